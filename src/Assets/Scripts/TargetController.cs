/*
 * Makes a target react to a ball: on a trigger hit from an object tagged Ball it reports to the
 * game controller, plays its sound, and shrinks while the sound plays before deactivating itself.
 */
using UnityEngine;
using System.Collections;

public class TargetController : MonoBehaviour {

	public int pointsValue;
	AudioSource audioSource;
	GameController _gc;
	Animator _anim;

	// Use this for initialization
	void Start () {
		_anim = GetComponent<Animator> ();
		audioSource = GetComponent<AudioSource> ();
		GameObject gameController = GameObject.FindGameObjectWithTag ("GameController");
		if (gameController != null) {
			_gc = gameController.GetComponent<GameController> ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter2D(Collider2D col)
	{

		if (col.tag == "Ball") {
			_gc.IncrementTargetAcquiredCount ();
			audioSource.PlayOneShot (audioSource.clip);
			StartCoroutine (OnKill ());
		}
	}

	IEnumerator OnKill(){
		// Scale drops by 5% each physics step, so a longer clip leaves a smaller target.
		_anim.Stop();
		while (audioSource.isPlaying == true){
			this.gameObject.transform.localScale *= 0.95f;
			yield return new WaitForFixedUpdate ();
		}
		this.gameObject.SetActive (false);
	}
}
