/*
 * Turns touch swipes into torque and scale axes. Each finger id gets a TouchHistory when it
 * begins, is updated while it moves, and is removed when it ends or is cancelled. The dictionary
 * persists across frames and is cleared in OnEnable. After the touches are processed, each tracked
 * finger's offset from its start is normalised against half the swipe area, clamped to [-1, 1],
 * dead-zoned and summed, so two fingers can push an axis past 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwipeControls : ControlScheme
{	
	public const float swipeAreaInInches = 3;	// The linear distance the player has to swipe to get maximum torque and scale.
	public const float deadZone = 0.2f;			// After swipe, the axis must be this strong to react 
	const float deltaThreshold = 4.0f;			// Distance required for manual swipe reset.
	
	float torque;
	float scale;
	
	/// <summary>
	/// Fallback kept where Screen.dpi is unknown (0); otherwise OnEnable replaces it from Screen.dpi.
	/// </summary>
	float swipeArea = 256;
	
	class TouchHistory
	{
		public Vector2 startPosition;
		public Vector2 currentPosition;
		public Vector2 previousDelta;
	}
	
	Dictionary<int, TouchHistory> touches = new Dictionary<int, TouchHistory>();
		
	void OnEnable()
	{
		// At 160 dpi the swipe area becomes 480 pixels, so a full-strength swipe is 240 pixels
		// from the start.
		if (Screen.dpi > 0)
			swipeArea = Screen.dpi * swipeAreaInInches;
		touches.Clear();
	}
	
	public override void Update()
	{
		DoSwipes();
	}
	
	void DoSwipes()
	{
		for (int i = 0; i < Input.touchCount; i++) 
		{
			Touch touch = Input.touches[i];
			bool tracked = touches.ContainsKey(touch.fingerId);
			
			Vector2 currentPosition = touch.position;
			// Flips y so it grows downward, matching GUI coordinates; an upward swipe therefore
			// gives a negative delta.y, which the scale sum negates back to positive.
			currentPosition.y = Screen.height - currentPosition.y;
			
			if (touch.phase == TouchPhase.Began && !tracked)
			{
				TouchHistory history = new TouchHistory();
				history.startPosition = currentPosition;
				history.currentPosition = currentPosition;
				touches.Add(touch.fingerId, history);
			}
			else if (touch.phase == TouchPhase.Moved && tracked)
			{
				TouchHistory history = touches[touch.fingerId];
				Vector2 delta = currentPosition - history.startPosition;
				
				// A fast reversal against the current offset moves the start to the finger on that
				// axis, so the axis drops to zero at once instead of waiting for the finger to
				// travel back past the old start.
				if (Mathf.Abs(touch.deltaPosition.y) > deltaThreshold)
				{
					// touch.deltaPosition is still in bottom-up screen space, so its y is negated
					// here to compare it with the flipped delta; x needs no flip.
					if (delta.y > 0 && -touch.deltaPosition.y < 0 || delta.y < 0 && -touch.deltaPosition.y > 0)
					{
						history.startPosition.y = currentPosition.y;
					}
				}
				
				if (Mathf.Abs(touch.deltaPosition.x) > deltaThreshold)
				{
					if (delta.x > 0 && touch.deltaPosition.x < 0 || delta.x < 0 && touch.deltaPosition.x > 0)
					{
						history.startPosition.x = currentPosition.x;
					}
				}
				
				history.currentPosition = currentPosition;
				history.previousDelta = touch.deltaPosition;
			}
			else if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
			{
				if (tracked)
				{
					touches.Remove(touch.fingerId);
				}
			}
		}
		
		torque = 0;
		scale = 0;
		foreach(TouchHistory history in touches.Values)
		{
			Vector2 delta = history.currentPosition - history.startPosition;
			// With the 256 fallback the divisor is 128: delta.x 64 gives 0.5 torque, while delta.x
			// 20 gives about 0.16, which falls under the dead zone and becomes 0.
			torque += DeadZoneAdjust(Mathf.Clamp(delta.x / (swipeArea/2), -1, 1));
			scale += DeadZoneAdjust(Mathf.Clamp(-delta.y / (swipeArea/2), -1, 1));
		}
	}
	
	float DeadZoneAdjust(float value)
	{
		if (Mathf.Abs(value) < deadZone)
		{
			value = 0;
		}
		return value;
	}
	
	public override float GetTorqueAxis ()
	{
		return torque;
	}
	
	public override float GetScaleAxis ()
	{
		return scale;
	}
	
	void OnGUI()
	{
		DrawHelpOverlay();
	}
}
