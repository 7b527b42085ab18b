/*
 * Sets up the end-of-level cat display. At start it clones the current level's cat into the panel
 * and hides every tagged cat. OnEndGame then shows the clone as owned or sad, with the treats
 * collected toward unlocking it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CatPanelController : MonoBehaviour
{
    private GameObject LevelCat;
    public GameObject parentPanel;
    public Text fishText;
    
    private CatTreatManager _treats;
    private GameState _gs = new GameState();




    void Start()
    {
        _gs.Load();
        _treats = new CatTreatManager(_gs);

        var cats = GameObject.FindGameObjectsWithTag("Cat");

        foreach (var cat in cats)
        {
            var c = cat.GetComponent<Cat>();

            
            if(c.catID == _treats.GetCat())
            {
                // The clone is made before its source is hidden, so it starts active. SetParent
                // with false keeps its local scale and offset under the panel.
                LevelCat = (GameObject)Instantiate(cat);
                LevelCat.transform.localScale = new Vector3(75, 75, 0);
                LevelCat.transform.Translate(new Vector3(0, 20, 0));
                LevelCat.transform.SetParent(parentPanel.transform, false);
            }

            cat.SetActive(false);
        }

        LevelCat.SetActive(false);
    }

    void Update()
    {
 
    }

    public void OnEndGame()
    {
        LevelCat.SetActive(true);
        var c = LevelCat.GetComponent<Cat>();

        var isOwned = _gs.OwnedCats.Contains(_treats.GetCat());

        if (isOwned)
        {
            c.SetState(CatState.Owned);
        }
        else
        {
            c.SetState(CatState.Sad);
        }

        // The count is capped at the threshold: 5 treats with a threshold of 3 shows 3/3.
        var count = (_treats.GetCatTreatCount() > _gs.TreatTilCatUnlocked) ? _gs.TreatTilCatUnlocked : _treats.GetCatTreatCount();
        
        fishText.text =  count.ToString() + "/" + _gs.TreatTilCatUnlocked.ToString();
    }
}
