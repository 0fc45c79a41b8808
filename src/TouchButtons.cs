/*
 * Draws four direction buttons in the screen corners and records whether each is pressed, in
 * fields read by GetTorqueAxis and GetScaleAxis. The layout and press state are computed inside
 * OnGUI, which runs once per GUI event, so the fields hold whatever the last event decided. When
 * neither touch nor the editor applies, OnGUI returns early and the fields keep their previous
 * values, which are false after OnEnable. Update does nothing.
 */
using UnityEngine;
using System;

public class TouchButtons : ControlScheme 
{
	private const float buttonSizeInInches = 0.6f;
	
	public GUIStyle buttonStyle;
	public GUIContent downContent;
	public GUIContent upContent;
	public GUIContent leftContent;
	public GUIContent rightContent;
	
	private bool up;
	private bool down;
	private bool left;
	private bool right;
	
	private Rect downRect;
	private Rect upRect;
	private Rect leftRect;
	private Rect rightRect;
	
	private Rect downHitRect;
	private Rect upHitRect;
	private Rect leftHitRect;
	private Rect rightHitRect;
	
	private float buttonSizeInPixels = 256;
	
	void OnEnable()
	{
		up = down = left = right = false;
	}
	
	void OnDisable()
	{
		up = down = left = right = false;
	}
	
	void OnGUI()
	{
		// If touch is enabled or we're in the editor, let these buttons be displayed!
		// Otherwise, hide them.
		
		if (!Game.IsTouchEnabled && !Game.IsEditor) 
		{
			return;
		}
		
		// Do the Help Overlay thing...
		DrawHelpOverlay ();
		
		// Still here? Build and show buttons!
		
		buttonSizeInPixels = Screen.height/ 4.5f;
		
		downRect.height = buttonSizeInPixels;
		downRect.width = buttonSizeInPixels;
		
		upRect.height = buttonSizeInPixels;
		upRect.width = buttonSizeInPixels;
		
		leftRect.height = buttonSizeInPixels;
		leftRect.width = buttonSizeInPixels;
		
		rightRect.height = buttonSizeInPixels;
		rightRect.width = buttonSizeInPixels;
		
		// For a 160-pixel button, down sits at x W-272, y H-176; up at W-176, H-336; left at 16,
		// H-336; right at 112, H-176.
		downRect.x = Screen.width - (downRect.width * 1.7f);
		downRect.y = Screen.height - (downRect.height * 1.1f);
		upRect.x =   Screen.width - (upRect.width * 1.1f);
		upRect.y =   Screen.height - (upRect.height * 2.1f);
		leftRect.x = (leftRect.width * 0.1f);
		leftRect.y = Screen.height - (leftRect.height * 2.1f);
		rightRect.x = (rightRect.width * 0.7f);
		rightRect.y = Screen.height - (rightRect.height * 1.1f);
		
		// Hit rects grow each button toward its screen edge or by one button size: down extends
		// left and to the bottom, up to the right edge and upward, left to the left edge and
		// upward, and right rightward and to the bottom. Only mouse events use them, while touches
		// test the drawn rect.
		downHitRect = downRect;
		downHitRect.xMin -= downHitRect.width;
		downHitRect.yMax = Screen.height;
		upHitRect = upRect;
		upHitRect.xMax = Screen.width;
		upHitRect.yMin -= upHitRect.height;
		leftHitRect = leftRect;
		leftHitRect.xMin = 0;
		leftHitRect.yMin -= leftHitRect.height;
		rightHitRect = rightRect;
		rightHitRect.xMax += rightHitRect.width;
		rightHitRect.yMax = Screen.height;
		
		// The four calls keep a fixed order on every pass so that GetControlID returns a stable id
		// to each button across events.
		down = TouchButton(downRect, downHitRect, downContent, buttonStyle);
		up =   TouchButton(upRect, upHitRect, upContent, buttonStyle);
		left = TouchButton(leftRect, leftHitRect, leftContent, buttonStyle);
		right = TouchButton(rightRect, rightHitRect, rightContent, buttonStyle);
	}
	
    static bool TouchButton(Rect buttonRect, Rect hitboxRect, GUIContent content, GUIStyle style)
    {
        // Each call takes a fresh passive control id, used to claim and release
        // GUIUtility.hotControl.
        int controlID = GUIUtility.GetControlID(FocusType.Passive);
        Event e = Event.current;
		bool toReturn = false;
		
        // Any live touch inside the drawn rect marks the button pressed and makes it the hot
        // control.
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
            {
                Vector2 currentPosition = touch.position;
                currentPosition.y = Screen.height - currentPosition.y;

                if (buttonRect.Contains(currentPosition))
                {
                    // Make this control "well aware" that it is the active control
                    GUIUtility.hotControl = controlID;
					toReturn = true;
                }
            }
        }

        switch (e.type)
        {
            // A press inside the hit rect consumes the event and returns true at once.
            case EventType.MouseDown:
                if (hitboxRect.Contains(e.mousePosition))
                {
					// Make this control "well aware" that it is the active control
                    GUIUtility.hotControl = controlID;
					toReturn = true;
                    e.Use();
					return true;
                }

                break;

            // Dragging out of the hit rect releases hot status only if this button held it.
            case EventType.MouseDrag:
            {
                if (hitboxRect.Contains(e.mousePosition))
                {
                    // Make this control "well aware" that it is still the active control.
                    GUIUtility.hotControl = controlID;
					toReturn = true;
                    e.Use();
                }
                else if (GUIUtility.hotControl == controlID)
                {
                    // Remove control from "hot" status
                    GUIUtility.hotControl = 0;
                    e.Use();
                }

                break;
            }

            // Release clears hot status but does not set toReturn, so the result is false unless a
            // touch still holds the button.
            case EventType.MouseUp:
                if (GUIUtility.hotControl == controlID)
                {
                    // Remove control from "hot" status
                    GUIUtility.hotControl = 0;
                }

                break;

            // Uses the active style while a touch or the hot control presses the button, and the
            // normal style otherwise.
            case EventType.Repaint:
                // Draw the control with the "hover and hold" style
                GUIStyleState styleState = ((toReturn || GUIUtility.hotControl == controlID)
                    ? style.active
                    : style.normal);

                GUI.DrawTexture(buttonRect, styleState.background);
				
				// content.image must be a non-null Texture2D; it is drawn at its native size,
				// centred on the button.
				Texture2D img = (Texture2D)content.image;
				GUI.DrawTexture(new Rect(0, 0, img.width, img.height) { center=buttonRect.center }, img);
				
                break;
        }
		
        // Reports pressed if a touch hit the rect during this event or if the button still holds
        // hot control, so a mouse press carries across events until release or drag-out.
        return toReturn || (GUIUtility.hotControl == controlID);
    }
	
	/// <summary>
	/// Left and right held together cancel to 0, and GetScaleAxis treats down and up the same way.
	/// </summary>
	public override float GetTorqueAxis ()
	{
		float toReturn = 0;
		if (left)
		{
			toReturn -= 1.0f;
		}
		
		if (right)
		{
			toReturn += 1.0f;
		}
		
		return toReturn;
	}
	
	public override float GetScaleAxis ()
	{
		float toReturn = 0;
		if (down)
		{
			toReturn -= 1.0f;
		}
		
		if (up)
		{
			toReturn += 1.0f;
		}
		
		return toReturn;
	}
	
	public override void Update ()
	{
	}
}
