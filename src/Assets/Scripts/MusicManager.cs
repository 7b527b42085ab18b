/*
 * Keeps one music player alive across scene loads; a later duplicate passes its clip and volume to
 * the surviving player, then destroys itself.
 */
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
			var existingAudioSource = instance.GetComponent<AudioSource>();
			// The same clip keeps playing without a restart.
			if (existingAudioSource.clip != audioSource.clip)
			{
				existingAudioSource.clip = audioSource.clip;
				existingAudioSource.volume = audioSource.volume;
				existingAudioSource.Play();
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
