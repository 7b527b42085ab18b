using UnityEngine;
using UnityEngine.UI;

public class SignUpController : MonoBehaviour {

	public Text signupText;
	// Use this for initialization
	void Start () {
		signupText.text = "Free Coins";
	}
	
	// Update is called once per frame
	void Update () {
	}
}
