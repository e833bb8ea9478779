using UnityEngine;
using UnityEngine.UI;
using System;

// detects taps and swipe gestures from touch input
// while the parental gate is active
public class GestureRecognizer : MonoBehaviour
{
    public static GestureRecognizer Instance { get; private set; }

    /// <summary>
    /// Returns the time the current touch began
    /// </summary>
    public float StartPressTime
    {
        get
        {
            return startPressTime;
        }
    }

    private float startPressTime;

    /// <summary>
    /// Minimum swipe distance (pixels) to register as swipe
    /// </summary>
    public float MinSwipeLength = 20f;

    /// <summary>
    /// Returns the last detected swipe direction
    /// </summary>
    public Swipe GetSwipeDirection
    {
        get
        {
            return SwipeDirection;
        }
    }

    public void resetSwipeDirection()
    {
        // The direction persists until reset or overwritten; a reader that does not reset sees the
        // same gesture again.
        SwipeDirection = Swipe.None;
    }

    Vector3 newScaleObject;

    // positions of the first and second press
    private Vector2 _firstPressPos;
    private Vector2 _secondPressPos;

    // length of the current swipe
    private Vector2 _currentSwipe;

    private Vector2 _firstClickPos;
    private Vector2 _secondClickPos;

    private Swipe SwipeDirection;

    public ParentalGate parentalGate;

    void Awake()
    {
        // The last instance to run Awake wins, and nothing here clears Instance.
        Instance = this;

        SwipeDirection = Swipe.None;
    }
		
	void Update()
	{
		// parentalGate must be assigned, since it is read every frame.
		if (parentalGate.ParentalGateOn) {
			DetectSwipe ();
		}
	}
		
    // called every frame while the parental gate is on
    void DetectSwipe()
    {
        if (Input.touches.Length > 0)
        {
            Touch t = Input.GetTouch(0);
            // touch began 
            if (t.phase == TouchPhase.Began)
            {
                startPressTime = Time.time;

                _firstPressPos = new Vector2(t.position.x, t.position.y);
            }

            // touch ended
            if (t.phase == TouchPhase.Ended)
            {
                startPressTime = 0;

                _secondPressPos = new Vector2(t.position.x, t.position.y);

                _currentSwipe = new Vector3(_secondPressPos.x - _firstPressPos.x, _secondPressPos.y - _firstPressPos.y);

                // too short to be a swipe: treat it as a tap
                if (_currentSwipe.magnitude < MinSwipeLength)
                {
                    SwipeDirection = Swipe.Tap;

                    return;
                }

                _currentSwipe.Normalize();

                // check the direction
                if (Input.touches.Length == 2) {

                    // Each test allows up to 30 degrees off its axis, so at most one matches. A
                    // diagonal like (0.6, 0.8) matches none.
                    if (_currentSwipe.y > 0 && _currentSwipe.x > -0.5f && _currentSwipe.x < 0.5f)
                    {
                        SwipeDirection = Swipe.Up;
                    }
                    if (_currentSwipe.y < 0 && _currentSwipe.x > -0.5f && _currentSwipe.x < 0.5f)
                    {
                        SwipeDirection = Swipe.Down;
                    }
                    if (_currentSwipe.x < 0 && _currentSwipe.y > -0.5f && _currentSwipe.y < 0.5f)
                    {
                        SwipeDirection = Swipe.Left;
                    }
                    if (_currentSwipe.x > 0 && _currentSwipe.y > -0.5f && _currentSwipe.y < 0.5f)
                    {
                        SwipeDirection = Swipe.Right;
                    }
                }
            }
        }
    }
}
