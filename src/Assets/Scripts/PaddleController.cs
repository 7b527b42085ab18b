using UnityEngine;
public class PaddleController : MonoBehaviour {

	private float desiredAngle;
	private InputController _input;
	private float paddleRota;
	private TutorialController _tutorial;

	// Use this for initialization
	void Start () 
	{
		_input = new InputController ();
		_input.Init ();
		GameObject gameController = GameObject.FindGameObjectWithTag ("GameController");
		_tutorial = gameController.GetComponent<TutorialController> ();

		if (_tutorial == null) {
			// code to make sure paddle rotates during the main menu where there is no tutorial
			_tutorial = new TutorialController ();
			_tutorial.runTutorial = false;
		}
			
	}
	// Update is called once per frame
	void Update () 
	{
		_input.Update ();
		if (_tutorial != null) {
			if (_tutorial.runTutorial && !_tutorial.canSwipeDuringTutorial) {
			paddleRota = _tutorial.SwipePosX;
			} else {
				if (_input.TouchIsInProgress) {
					paddleRota = _input.GetViewportTouchPosX ();
				}
			}
				
			float angle = paddleRota * 90f;
			this.transform.rotation = Quaternion.identity;
			this.transform.Rotate (new Vector3 (0, 0, -angle));
		} else {
			// condition to run paddle rotations in the main menu
			if (_input.TouchIsInProgress) {
				paddleRota = _input.GetViewportTouchPosX ();
				float angle = paddleRota * 90f;
				this.transform.rotation = Quaternion.identity;
				this.transform.Rotate (new Vector3 (0, 0, -angle));
			}
		}
	}
}
