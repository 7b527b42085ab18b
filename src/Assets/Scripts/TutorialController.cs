/*
 * Runs the in-game tutorial as a small state machine: a hand image swipes across to teach
 * steering, then a tap prompt flashes until the player taps. While it runs it exposes the hand's
 * viewport x for the paddle to follow and a flag saying whether the player may steer instead. The
 * saved tutorial setting decides in Start whether any of this shows, and the player can close it
 * or switch it off for later games.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour {

	public GameObject tutorialCanvas;
	public Image handImage;
	public Image tappingImage;
	public Image tappingUpImage;
	public GameObject pnlTutorial;
	public Text txtSwipe;
	public Text txtTap;
	public GameObject goPaggle;
	public GameObject goPipe;
	public Button btnClose;
	public Button btnDisableTutorial;
	public float swipeInitPosX;
	public float moveEndYPos;
	public float swipeEndPosx;
	public float swipeSpeed;
	public float tapFlashSpeed;
	public int tapFlashCount;

	private AnimationStage _animStage;
	private Vector3 _swipePos;
	private bool reverseSwipe;
	private InputController _input;
	private Color _paddleColor;
	private Color _tapColour;
	private SpriteRenderer _srPaddle;
	private Image _srTap;
	private GameState _gs = new GameState();
	/// <summary>
	/// Cleared when the tutorial ends; the paddle steers from the swipe position only while this is
	/// set and canSwipeDuringTutorial is not.
	/// </summary>
	public bool runTutorial{get;set;}
	/// <summary>
	/// Set on the player's first touch, handing steering back to touch input while the tap prompt
	/// stays up.
	/// </summary>
	public bool canSwipeDuringTutorial{ get; set;}
	public float SwipePosX { get;set; }
	// Use this for initialization
	void Start () {
		_gs.Load ();
		// Starting colours are kept so StopTutorial can undo the red tints.
		_srPaddle = goPaggle.GetComponent<SpriteRenderer> ();
		_srTap = goPipe.GetComponent<Image> ();
		_paddleColor = _srPaddle.color;
		_tapColour = _srTap.color;
		tappingImage.gameObject.SetActive (false);
		tappingUpImage.gameObject.SetActive (false);
		txtSwipe.gameObject.SetActive (false);
		txtTap.gameObject.SetActive (false);
		btnClose.gameObject.SetActive (false);
		btnDisableTutorial.gameObject.SetActive (false);
		_animStage = AnimationStage.Swiping;
		runTutorial = true;
		canSwipeDuringTutorial = false;
		_input = new InputController ();
		// With the tutorial off in saved state, every prompt is hidden and Update runs no stage.
		if (!_gs.EnableTutorial) {
			runTutorial = false;
			handImage.gameObject.SetActive (false);
			tappingUpImage.gameObject.SetActive (false);
			tappingImage.gameObject.SetActive (false);
			pnlTutorial.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		_input.Update ();
		if (_gs.EnableTutorial && runTutorial) {
			switch (_animStage) {
			case AnimationStage.Swiping:
				RunHandSwipe ();
				break;
			case AnimationStage.Moving:
				RunHandTapMove ();
				break;
			case AnimationStage.Tapping:
				RunHandTapping ();
				break;
			}
			// The first touch during the swipe jumps straight to the tap stage; a touch in the tap
			// stage ends the tutorial.
			if (_input.TouchBegan) {
				if (_animStage == AnimationStage.Swiping) {
					StartCoroutine (TappingFlash());
					RunHandTapping ();
					_animStage = AnimationStage.Tapping;
					canSwipeDuringTutorial = true;
				} else if (_animStage == AnimationStage.Tapping) {
					runTutorial = false;
					StopTutorial ();
				}
			}
		}
	}

	/// <summary>
	/// Restores the paddle and pipe colours captured in Start, which the swipe and tap stages tint
	/// red.
	/// </summary>
	void StopTutorial(){
		tutorialCanvas.gameObject.SetActive (false);
		_srPaddle.color = _paddleColor;
		_srTap.color = _tapColour;
	}
	void RunHandTapMove(){
		_swipePos = handImage.rectTransform.anchoredPosition;
		float amount = Time.deltaTime * -swipeSpeed;
		if (_swipePos.y >= moveEndYPos) {
			amount = 0;
			StartCoroutine (TappingFlash());
			_animStage = AnimationStage.Tapping;
		}
		_swipePos.y += amount;
		handImage.rectTransform.anchoredPosition = _swipePos;
	}

	public void CloseTutorial(){
		// Setting Stopped and clearing runTutorial keeps Update from running any stage again.
		_animStage = AnimationStage.Stopped;
		runTutorial = false;
		StopTutorial ();
	}
	/// <summary>
	/// Hides the hand, restores the paddle colour, tints the pipe image red and swaps the swipe
	/// text for the tap text.
	/// </summary>
	void RunHandTapping(){
		handImage.gameObject.SetActive (false);
		_srPaddle.color = _paddleColor;
		_srTap.color = Color.red;
		txtSwipe.gameObject.SetActive (false);
		txtTap.gameObject.SetActive (true);
	}

	/// <summary>
	/// Each step the up image takes the tap image's state and the tap image toggles, so the two
	/// alternate. With a count of 4 and a speed of 0.5 it runs two seconds, ending with the up
	/// image shown and the tap image hidden.
	/// </summary>
	IEnumerator TappingFlash(){
		for(int i = 0; i < tapFlashCount; i++){
			tappingUpImage.gameObject.SetActive (tappingImage.gameObject.activeSelf);
			tappingImage.gameObject.SetActive (!tappingImage.gameObject.activeSelf);
			yield return new WaitForSeconds (tapFlashSpeed);
		}
	}
	void RunHandSwipe(){
		_swipePos = handImage.rectTransform.anchoredPosition3D;
		// The hand's position goes through the main camera's screen-to-viewport mapping; the
		// paddle multiplies this x by 90 degrees.
		SwipePosX = Camera.main.ScreenToViewportPoint (_swipePos).x;
		_srPaddle.color = Color.red;
		txtSwipe.gameObject.SetActive (true);
		txtTap.gameObject.SetActive (false);
		btnClose.gameObject.SetActive (true);
		btnDisableTutorial.gameObject.SetActive (true);

		// Example: starting between the bounds with positive speed, the hand moves right until x
		// reaches swipeEndPosx, the stored speed's sign flips so it moves left, and it halts once
		// x is at or below swipeInitPosX.
		if (!reverseSwipe && _swipePos.x >= swipeEndPosx) {
			reverseSwipe = true;
		}

		if (reverseSwipe) {
			swipeSpeed = -swipeSpeed;
			reverseSwipe = false;
		}
		float amount = Time.deltaTime * swipeSpeed;
		if (_swipePos.x <= swipeInitPosX) {
			amount = 0;
		}
		_swipePos.x += amount;
		handImage.rectTransform.anchoredPosition = _swipePos;
	}

	public void OnDisableTutorial(){
		// Flips the saved setting rather than forcing it off, then closes the tutorial; Start
		// reads the saved value the next time it runs.
		_gs.EnableTutorial = !_gs.EnableTutorial;
		_gs.Save ();
		CloseTutorial ();
	}
}
