/*
 * Sets the scene's background from the saved level when the scene starts. Start builds a table
 * from level number to sprite index, loads a new GameState to read CurrentLevel, looks that level
 * up, and puts the matching bckIMages entry into mainImage.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {

    public Dictionary<int, int> backGroundDictionary = new Dictionary<int, int>();
    public Sprite[] bckIMages;
    public Image mainImage;
    GameState _gameState;
    void Start() {
        BuildDic();
        _gameState = new GameState();
        _gameState.Load();
        int level = _gameState.CurrentLevel;
        // Only levels 1 to 20 are in the table, so any other level makes this indexer throw
        // KeyNotFoundException.
        int backGroundIndex = backGroundDictionary[level];

        mainImage.sprite = bckIMages[backGroundIndex];
    }

    /// <summary>
    /// Levels are grouped in fives, so level 7 maps to index 1, the second sprite in bckIMages.
    /// </summary>
    void BuildDic() {
        backGroundDictionary.Add(1, 0); // bg1
        backGroundDictionary.Add(2, 0); // bg1
        backGroundDictionary.Add(3, 0); // bg1
        backGroundDictionary.Add(4, 0); // bg1
        backGroundDictionary.Add(5, 0); // bg1

        backGroundDictionary.Add(6, 1); // bg2
        backGroundDictionary.Add(7, 1); // bg2
        backGroundDictionary.Add(8, 1); // bg2
        backGroundDictionary.Add(9, 1); // bg2
        backGroundDictionary.Add(10, 1); // bg2

        backGroundDictionary.Add(11, 2); // bg3
        backGroundDictionary.Add(12, 2); // bg3
        backGroundDictionary.Add(13, 2); // bg3
        backGroundDictionary.Add(14, 2); // bg3
        backGroundDictionary.Add(15, 2); // bg3

        backGroundDictionary.Add(16, 3); // bg4
        backGroundDictionary.Add(17, 3); // bg4
        backGroundDictionary.Add(18, 3); // bg4
        backGroundDictionary.Add(19, 3); // bg4
        backGroundDictionary.Add(20, 3); // bg4
    }
	// Update is called once per frame
	void Update () {
	
	}

    public void LoadBackground(int levelNo) {

    }
}
