using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashLoader : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void OnMainMenu(){
		SceneManager.LoadScene (1);
	}
}
