/*
 * Turns single-finger touch movement into swipe messages sent to this object's other components. A
 * frame counts only when exactly one touch is moving and at least swipeDelay of real time has
 * passed since the last swipe. The x and y checks are independent, so a diagonal move can send one
 * horizontal and one vertical swipe in the same frame.
 */
using UnityEngine;

public class GestureInput : MonoBehaviour
{
    // track swipes
    private Vector3 lastMousePos;
    private float lastSwipe;
    private float threshold = 10.0f;
    private float swipeDelay = 0.1f;


    void Update()
    {
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved && Time.realtimeSinceStartup - lastSwipe > swipeDelay)
            {
                // deltaPosition is the movement since the last frame only, so a slow drag under 10
                // pixels per frame never counts as a swipe.
                Vector2 vec = Input.GetTouch(0).deltaPosition;
                if (vec.x > threshold)
                {
                    SwipeRight();
                }
                else if (vec.x < -threshold)
                {
                    SwipeLeft();
                }
                if (vec.y > threshold)
                {
                    SwipeUp();
                }
                else if (vec.y < -threshold)
                {
                    SwipeDown();
                }
            }
        }
    }

    void SwipeLeft()
    {
        lastSwipe = Time.realtimeSinceStartup;
        SendMessage("OnSwipeLeft", SendMessageOptions.DontRequireReceiver);
    }

    void SwipeRight()
    {
        lastSwipe = Time.realtimeSinceStartup;
        SendMessage("OnSwipeRight", SendMessageOptions.DontRequireReceiver);
    }

    void SwipeDown()
    {
        lastSwipe = Time.realtimeSinceStartup;
        SendMessage("OnSwipeDown", SendMessageOptions.DontRequireReceiver);
    }

    void SwipeUp()
    {
        lastSwipe = Time.realtimeSinceStartup;
        SendMessage("OnSwipeUp", SendMessageOptions.DontRequireReceiver);
    }
}
