/*
 * Wraps Unity's Input for one owner. It is a plain object, not a component, so the owner must call
 * Init once and then Update every frame to refresh the touch flags and positions from the first
 * touch. The keyboard queries report single key presses, and the arrow keys also set
 * TouchIsInProgress the way a touch does. The other methods turn touch positions into viewport or
 * world coordinates, or raycast against a given collider.
 */
using UnityEngine;

public class InputController {

    private bool _prevMouseDown = false;
    private bool _currMouseDown = false;
    public SwipeDirection SwipeDirectionX;
    public SwipeDirection SwipeDirectionY;

    private Ray _ray;
    private RaycastHit _hit = new RaycastHit();
    private Vector3 _touchPosition = new Vector3();
    private Vector2 _screenTouchPos = new Vector2();

    /// <summary>
    /// Clears the swipe and touch flags. Positions keep their values.
    /// </summary>
    public void Init() {
        SwipeDirectionX = SwipeDirection.Idle;
        SwipeDirectionY = SwipeDirection.Idle;
        TouchBegan = false;
        TouchMoved = false;
        TouchEnded = false;
        TouchIsInProgress = false;
    }

    public void Update() {
        CheckScreenTouchClickBeganEndedMoved();
    }

    public bool IsCycleDownPressed() {
        if (Input.GetKeyDown(KeyCode.A)) {
            return true;
        }
        return false;
    }

    public bool IsCycleUpPressed() {
        if (Input.GetKeyDown(KeyCode.D)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The arrow-key checks set TouchIsInProgress but never clear it. It is only reset when a touch
    /// ends or when Init runs.
    /// </summary>
    public bool IsMoveLeftPressed() {
        if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            TouchIsInProgress = true;
            return true;
        }
        return false;
    }
    public bool IsMoveRightPressed() {
        if (Input.GetKeyDown(KeyCode.RightArrow)) {
            TouchIsInProgress = true;
            return true;
        }
        return false;
    }

    public bool IsMoveUpPressed() {
        if (Input.GetKeyDown(KeyCode.UpArrow)) {
            TouchIsInProgress = true;
            return true;
        }
        return false;
    }
    public bool IsMoveDownPressed() {
        if (Input.GetKeyDown(KeyCode.DownArrow)) {
            TouchIsInProgress = true;
            return true;
        }
        return false;
    }

    public bool TouchIsInProgress { get; set; }

    public bool TouchBegan { get; set; }
    public bool TouchMoved { get; set; }
    public bool TouchEnded { get; set; }
    public Vector2 TouchStartPos { get; set; }
    public Vector2 TouchCurrentPos { get; set; }

    /// <summary>
    /// Casts from the position of the most recent Began touch, which is kept between calls, 100
    /// units into the scene. It returns true only while a touch exists and the first collider hit
    /// is the given one.
    /// </summary>
    public bool IsShapeTouched(Collider collider) {
        bool success = false;
        foreach (Touch touch in Input.touches) {
            if (touch.phase == TouchPhase.Began) {
                _touchPosition = touch.position;
            }
        }
        _ray = Camera.main.ScreenPointToRay(_touchPosition);
        if (Input.touchCount > 0 && Physics.Raycast(_ray, out _hit, 100)) {
            if (_hit.collider == collider) {
                success = true;
            }
        }
        return success;
    }

    /// <summary>
    /// Needs at least one active touch, since it reads Input.touches[0] directly.
    /// </summary>
    public float GetViewportTouchPosX() {
        Vector2 touchPos = Input.touches[0].position;
        return Camera.main.ScreenToViewportPoint(touchPos).x;
    }

    /// <summary>
    /// The z value sets how far from the camera ScreenToWorldPoint places the touch point.
    /// </summary>
    public Vector3 GetWorldTouchPos() {
        Vector3 touchPos = new Vector3(TouchCurrentPos.x, TouchCurrentPos.y, 13.74f);
        return Camera.main.ScreenToWorldPoint(touchPos);
    }

    // for clicking a screen position
    public bool IsScreenTouchedClicked(out Vector2 touchPosition) {
        bool success = false;
        touchPosition = _screenTouchPos;
        foreach (Touch touch in Input.touches) {
            if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved) {
                success = true;
                TouchIsInProgress = true;
                touchPosition = touch.position;
            }
        }
        return success;
    }

    private void CheckScreenTouchClickBeganEndedMoved() {
        // Only the first touch is read. TouchBegan and TouchMoved are cleared only on frames that
        // have a touch, so with no touch they keep their last values.
        TouchEnded = false;
        if (Input.touchCount > 0) {
            Touch theTouch = Input.GetTouch(0);
            TouchBegan = false;
            TouchMoved = false;
            switch (theTouch.phase) {
                case TouchPhase.Began:
                    // Screen y runs upward from the bottom. A touch that begins in the top quarter
                    // (y of 1440 or more on a 1920-pixel screen) does not start a touch in
                    // progress.
                    if (theTouch.position.y < Screen.height * 0.75) {
                        TouchIsInProgress = true;
                    }
                    TouchBegan = true;
                    TouchStartPos = theTouch.position;
                    TouchCurrentPos = theTouch.position; // for next update..
                    break;
                case TouchPhase.Moved:
                    TouchMoved = true;
                    TouchCurrentPos = theTouch.position;
                    break;
                case (TouchPhase.Ended):
                    TouchIsInProgress = false;
                    break;
            }
        }
    }
}
