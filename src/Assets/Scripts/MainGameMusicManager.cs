/*
 * Picks one of three clips at random when the object wakes and gives it to the attached audio
 * source; Next(1, 4) yields 1, 2 or 3, seeded by the current UTC second.
 */
using UnityEngine;


public class MainGameMusicManager : MonoBehaviour {

	AudioSource _audioSource ;
	public AudioClip clip1;
	public AudioClip clip2 ;
	public AudioClip clip3 ;

	void Awake(){
		_audioSource = GetComponent<AudioSource> ();
		System.Random ran = new System.Random (System.DateTime.UtcNow.Second);
		int i = ran.Next (1, 4);
		if (i == 1){
			_audioSource.clip = clip1;
		}
		if (i == 2){
			_audioSource.clip = clip2;
		}
		if (i == 3) {
			_audioSource.clip = clip3;
		}

	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
