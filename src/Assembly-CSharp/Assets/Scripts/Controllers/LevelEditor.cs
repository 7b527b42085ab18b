/*
 * Saves and loads levels as binary-serialized lists of LevelGameObject records. In the editor,
 * Start lists the .txt files in the persistent "levels" folder in a dropdown, saving records every
 * scene object that carries a prefab's tag, and loading rebuilds the chosen file. During play,
 * GameLoadLevel reads the same format from a TextAsset under Resources/Levels. Loading matches
 * each record's ObjectName against the prefab tags and instantiates the first match at the stored
 * position, so the saved names and the prefab tags must agree. Loading uses each record's position
 * and fade amount.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

/// <summary>
/// BinaryFormatter needs this attribute to serialize the records.
/// </summary>
[Serializable]
public class LevelGameObject
{
	/// <summary>
	/// Holds the object's tag, which is what loading matches against prefab tags.
	/// </summary>
	public string ObjectName { get; set;}
    public float PosX { get; set; }
	public float PosY { get; set; }
	public float ScaleX { get; set;}
	public float ScaleY { get; set;}
    /// <summary>
    /// Stays 0 for objects without a BrittleBrickController; loading turns 0 into 0.5.
    /// </summary>
    public float FadeAmount { get; set;}
}

public class LevelEditor : MonoBehaviour {

	/// <summary>
	/// File names with extension, e.g. "level3.txt", taken from the levels folder.
	/// </summary>
	private List<string> textFiles = new List<string>();
	public InputField inputField;
	public Dropdown ddlLevel;
	public GameObject[] objectPrefabs;

	// Use this for initialization
	void Start () {

		// With no dropdown assigned, as in a play scene, Start does nothing.
		if(ddlLevel != null)
		{
			ddlLevel.options.Clear();

			// The folder is created first so GetFiles has a folder to read and later saves can
			// write into it.
			if (!Directory.Exists(Application.persistentDataPath + "/levels"))
			{
				Directory.CreateDirectory(Application.persistentDataPath + "/levels");
			}

			var paths = Directory.GetFiles(Application.persistentDataPath + "/levels");

			//filter to get .txt files only
			foreach (var file in paths)
			{
				var info = new FileInfo(file);

				// FileInfo.Extension includes the dot and the comparison is case-sensitive, so
				// "level1.TXT" is not listed.
				if(info.Extension == ".txt")
				{
					textFiles.Add(info.Name);
				}
			}

			foreach(var file in textFiles)
			{
				ddlLevel.options.Add(new Dropdown.OptionData() { text = file});
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void SaveLevel()
	{
		var gameObjs = new List<LevelGameObject>();

		foreach(var obj in objectPrefabs)
		{
            // Objects are gathered once per prefab tag, so two prefabs with the same tag would
            // save their objects twice.
            gameObjs.AddRange(SaveObjects(obj.tag));
		}

        SaveLevelData(inputField.text, gameObjs);
	}

	private List<LevelGameObject> SaveObjects(string tagName)
	{
         var list = new List<LevelGameObject>();
		 // FindGameObjectsWithTag returns only active objects, so inactive ones are not saved.
		 var gameObjs = GameObject.FindGameObjectsWithTag(tagName);

		 foreach(var obj in gameObjs)
		 {
             var gObj = new LevelGameObject();
             gObj.ObjectName = tagName;
             gObj.PosX = obj.transform.position.x;
             gObj.PosY = obj.transform.position.y;
             gObj.ScaleX = obj.transform.localScale.x;
             gObj.ScaleY = obj.transform.localScale.y;

            // Only brittle bricks carry a fade amount; for other objects it stays 0.
            var b = obj.GetComponent<BrittleBrickController>();

            if(b != null)
            {
                gObj.FadeAmount = b.fadeAmount;    
            }

            list.Add(gObj);
         }
		 
		return list;
	}

    public void GameLoadLevel(string level)
    {
        // For example "3" becomes "level3.txt"; LoadResourceLevel then strips ".txt" to load
        // "Levels/level3".
        level = "level" + level + ".txt";
        LoadLevel(level);
    }

	private void EditorLoadLevel()
	{
		// Option text such as "level12.txt" becomes "12" in the input field, so saving writes back
		// to the same file.
		var level = ddlLevel.options[ddlLevel.value].text;

		var num = level.Replace("level", string.Empty);
		num = num.Replace(".txt", string.Empty);
		inputField.text = num;

		LoadLevel(level, true);
	}

    //load from resources, or from the saved levels for the editor
	private void LoadLevel(string levelFileName, bool saved = false)
	{
        List<LevelGameObject> list = null;

        // Saved levels come from the persistent folder by file name, others from Resources.
        list = saved ? LoadLevelData(levelFileName) : LoadResourceLevel(levelFileName);

        foreach(var obj in list)
        {
            GameObject g = null;

            foreach(var objPrefab in objectPrefabs)
            {
                // The first prefab whose tag equals the saved name is used.
                if (objPrefab.tag == obj.ObjectName)
                {
                    g = objPrefab;
                    break;
                }
            }

            if (g != null)
            {
                //Check to see if it's a BrittleBrick
                var bb = g.GetComponent<BrittleBrickController>();

                if (bb != null)
                {
                    // The value is written to the prefab's own component before Instantiate, so
                    // the clone copies it; a stored 0 falls back to 0.5.
                    if (obj.FadeAmount != 0)
                    {
                        bb.fadeAmount = obj.FadeAmount;
                    }
                    else
                    {
                        bb.fadeAmount = 0.5f;
                    }
                }
                
                // Z is fixed at 0 and rotation is reset, and the clone keeps the prefab's scale.
                Instantiate(g, new Vector3(obj.PosX, obj.PosY, 0), Quaternion.identity);

            }
            else
            {
                Debug.Log(obj.ObjectName + " doesn't exist");
            }
        }
	}

    public void SaveLevelData(string levelNumber, List<LevelGameObject> list)
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create overwrites any existing level with that number; the ".txt" file holds binary
        // data.
        FileStream file = File.Create(Application.persistentDataPath + "/levels/level" + levelNumber + ".txt");

        bf.Serialize(file, list);

        file.Close();
    }

    public List<LevelGameObject> LoadLevelData(string levelNumber)
    {
        List<LevelGameObject> list = null;

        // Here the argument is a full file name such as "level5.txt", not a bare number; a missing
        // file returns null.
        if (File.Exists(Application.persistentDataPath + "/levels/" + levelNumber))
        {
            
            BinaryFormatter bf = new BinaryFormatter();
            FileStream fs = File.Open(Application.persistentDataPath + "/levels/" + levelNumber, FileMode.Open);

            list = (List<LevelGameObject>)bf.Deserialize(fs);
            fs.Close();
        }

        return list;
    }

    public List<LevelGameObject> LoadResourceLevel(string levelNumber)
    {
        // Resources paths have no extension, so "level5.txt" loads "Levels/level5".
        levelNumber = levelNumber.Replace(".txt", string.Empty);
        
        List<LevelGameObject> list = null;

        BinaryFormatter bf = new BinaryFormatter();

        TextAsset levelFile = Resources.Load("Levels/" + levelNumber) as TextAsset;
        Stream stream = new MemoryStream(levelFile.bytes);

        list = (List<LevelGameObject>)bf.Deserialize(stream);

        return list;
    }

	public void OnSaveLevel()
	{
		SaveLevel();
	}

	public void OnLoadLevel()
	{
		EditorLoadLevel();
	}

}
