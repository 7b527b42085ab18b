using UnityEngine;

public class BouncyBlockController : MonoBehaviour {

    public float scale = 0.5f;

	// Use this for initialization
	void Start () {

        transform.localScale = new Vector3(scale, scale, 1);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
