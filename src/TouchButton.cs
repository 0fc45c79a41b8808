/*
 * Tracks whether any live touch lies inside Area, with one-frame press and release flags. Update
 * must be called once per frame for GetButtonDown and GetButtonUp to act as edges, and OnGUI draws
 * Area as a box.
 */
using UnityEngine;

public class TouchButton
{
	public Rect Area;
	public GUIContent Content;
	public GUIStyle Style;
	
	bool lastFrame;
	bool currentFrame;

	bool down;
	bool up;
	
	public TouchButton(Rect area, GUIContent content, GUIStyle style)
	{
		Area = area;
		Content = content;
		Style = style;
		
		Reset();
	}
	
	public bool GetButtonDown()
	{
		return down;
	}
	
	public bool GetButtonUp()
	{
		return up;
	}
	
	public bool GetButton()
	{
		return currentFrame;
	}
	
	public void Update()
	{
		lastFrame = currentFrame;
		currentFrame = false;
		for (int i = 0; i < Input.touchCount; i++) 
		{
			Touch touch = Input.touches[i];

			if (touch.phase == TouchPhase.Stationary ||
				touch.phase == TouchPhase.Moved ||
				touch.phase == TouchPhase.Began)
			{
				Vector2 currentPosition = touch.position;
				// Touch y is bottom-up, while Area is in GUI space with y growing downward, which
				// is the same rect OnGUI draws, so y is flipped before the test.
				currentPosition.y = Screen.height - currentPosition.y;

				if (Area.Contains(currentPosition))
				{
					currentFrame = true;
					break;
				}
			}
		}
		
		// Held last frame but not now sets up for exactly one Update; pressed now but not before
		// sets down.
		down = !lastFrame && currentFrame;
		up = lastFrame && !currentFrame;
	}
	
	public void Reset()
	{
		lastFrame = false;
		currentFrame = false;
		
		down = false;
		up = false;
	}
	
	public void OnGUI()
	{
		GUI.Box(Area, Content, Style);
	}
}
