/*
 * Fades a brick with every hit, playing its sound each time, and hides the brick once it is fully
 * transparent.
 */
using UnityEngine;
using System.Collections;

public class BrittleBrickController : MonoBehaviour
{
    public float fadeAmount;

    private float _currentAlpha;
    private AudioSource audioSource;
    private SpriteRenderer _r;
    private Color _color;
    private BoxCollider2D _collider;

	// Use this for initialization
	void Start ()
    {
        _collider = GetComponent<BoxCollider2D>();
        audioSource = GetComponent<AudioSource>();
        _r = GetComponent<SpriteRenderer>();
	}
	
	void Update ()
    {
	}

    void OnCollisionEnter2D(Collision2D col)
    {
        audioSource.PlayOneShot(audioSource.clip);

        _color = _r.color;

        // With fadeAmount 0.34, alpha goes 1, 0.66, 0.32, then reaches zero or below on the third
        // hit.
        _color.a -= fadeAmount;

        _r.color = _color;

        if(_r.color.a <= 0)
        {
            // The collider goes off first so no more hits arrive during the last sound.
            // Deactivating the object waits for the clip, because deactivating it would cut the
            // clip off.
            _collider.enabled = false;
            StartCoroutine(OnKill());
        }
    }

    IEnumerator OnKill()
    {
        while (audioSource.isPlaying)
        {
            yield return new WaitForFixedUpdate();
        }

        gameObject.SetActive(false);
    }
}
