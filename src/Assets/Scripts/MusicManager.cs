using UnityEngine;

public class MusicManager : MonoBehaviour {

	private static MusicManager instance = null;
    public static MusicManager Instance
    {
        get { return instance; }
    }

	void Awake ()
	{
		AudioSource audioSource = GetComponent<AudioSource>();
		if (instance != null && instance != this)
		{
			var existingMusicManager = instance.GetComponent<AudioSource>();
			if (existingMusicManager.clip != audioSource.clip)
			{
				existingMusicManager.clip = audioSource.clip;
				existingMusicManager.volume = audioSource.volume;
				existingMusicManager.Play();
			}
			Destroy(gameObject);
		}
		else
		{
			instance = this;
			audioSource.Play();
			DontDestroyOnLoad(gameObject);
		}
	}
}
