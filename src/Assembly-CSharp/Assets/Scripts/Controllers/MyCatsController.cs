/*
 * Loads saved state, shows each owned cat with its owned sprite, and writes each cat's name into
 * the matching label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MyCatsController : MonoBehaviour
{
    public Text[] catNames;
    public GameObject[] cats;
    
    private GameState _gameState;


	// Use this for initialization
	void Start ()
    {
        _gameState = new GameState();
        _gameState.Load();

        var ownedCats = _gameState.OwnedCats;

        foreach(int catId in ownedCats)
        {
            // Cat ids start at 1, so id 1 is cats[0]. An id beyond the array throws.
            var co = cats[catId - 1].GetComponent<Cat>();
            co.SetState(CatState.Owned);
        }

        for (int i = 0; i < cats.Length; i++)
        {
            var c = cats[i].GetComponent<Cat>();
            catNames[i].text = c.catName;
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    public void OnBack()
    {
        SceneManager.LoadScene(1);
    }
}
