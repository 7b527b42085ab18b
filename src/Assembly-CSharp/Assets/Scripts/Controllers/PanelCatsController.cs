using UnityEngine;

public class PanelCatsController : MonoBehaviour
{
    private Animator anim;

	// Use this for initialization
	void Awake ()
    {
	}

    void Start()
    {
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnAnimTrophy()
    {
        anim = GetComponent<Animator>();
        anim.SetTrigger("StartTrophyAnim");

    }
}
