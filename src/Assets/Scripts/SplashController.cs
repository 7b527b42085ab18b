using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashController : MonoBehaviour {

	Animator anim;
	AnalyticsManager _analytics = new AnalyticsManager ();
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
		_analytics.OnSplashScreenEntered ();
	}

	// Update is called once per frame
	void Update () {
		// if the splash screen is not blocking anymore, end the current animation
		if (Application.isShowingSplashScreen == false){
			anim.SetTrigger ("StartGame");
		}
	}

	public void OnSytartGame(){
		SceneManager.LoadScene (1);
	}
}
