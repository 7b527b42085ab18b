/*
 * Holds per-cat treat data and a cat sprite component that swaps between locked, owned and sad
 * images.
 */
using UnityEngine;

[System.Serializable]
public class CatTreats
{
    public int CatID { get; set; }
    public int TreatCount { get; set; }
}

public class Cat : MonoBehaviour
{
    public int catID;
    public string catName;
    public Sprite lockedSprite;
    public Sprite ownedSprite;
    public Sprite sadSprite;
    public SpriteRenderer _sr;

    private CatState _catState;


	// Use this for initialization
	void Start () 
    {
        _sr = GetComponent<SpriteRenderer>();
	}

	// Update is called once per frame
	void Update () 
    {
	
	}

    public void SetState(CatState state)
    {
        // SetState may be called by another script before this object's Start runs, so the
        // renderer is fetched here if it is still missing.
        if(_sr == null)
        {
            _sr = GetComponent<SpriteRenderer>();
        }

        if (state == CatState.Locked)
        {
            _sr.sprite = lockedSprite;
        }

        if (state == CatState.Owned)
        {
            _sr.sprite = ownedSprite;
        }

        // Any other state leaves the sprite as it was.
        if (state == CatState.Sad)
        {
            _sr.sprite = sadSprite;
        }
    }
}
