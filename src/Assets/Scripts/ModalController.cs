using UnityEngine;

public class ModalController : MonoBehaviour {

	public Canvas canvas;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
