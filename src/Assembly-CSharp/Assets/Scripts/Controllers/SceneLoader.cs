using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour {

    private GameState _gameState = new GameState();

	// Use this for initialization
	void Start () 
    {
        _gameState.Load();
	}
	
	// Update is called once per frame
	void Update () 
    {

	}

    public void OnNextLevel()
    {
        _gameState.CurrentLevel++;
        _gameState.Save();
        SceneManager.LoadScene(2);
    }
}
