/*
 * Drives torque, scale and brake from four TouchButtons. OnEnable builds the buttons from the
 * inspector rects, contents and style. Each Update lays them out in a row along the bottom edge,
 * polls them and turns their held state into axes. OnGUI draws the help overlay and then the
 * buttons.
 */
using UnityEngine;

public class SylanoControls2 : ControlScheme
{
	public GUIContent left;
	public GUIContent right;
	public GUIContent top;
	public GUIContent bottom;
	
	public GUIStyle style;
	
	public float margin;
	
	public Rect leftButtonRect;
	public Rect rightButtonRect;
	public Rect topButtonRect;
	public Rect bottomButtonRect;
	
	TouchButton leftButton;
	TouchButton rightButton;
	TouchButton topButton;
	TouchButton bottomButton;
	
	float torque;
	float scale;
	float brake;
		
	void OnEnable()
	{
		// Only each rect's width and height survive, because DoButtons overwrites x and y every
		// frame.
		leftButton = new TouchButton(leftButtonRect, left, style);
		rightButton = new TouchButton(rightButtonRect, right, style);
		topButton = new TouchButton(topButtonRect, top, style);
		bottomButton = new TouchButton(bottomButtonRect, bottom, style);
	}
	
	public override void Update()
	{
		DoButtons();
	}
	
	void DoButtons()
	{
		// Each button is placed one margin to the right of the previous one; with a margin of 10
		// and a left width of 100, left sits at x 10 and right at x 120.
		leftButton.Area.x = 0 + margin;
		rightButton.Area.x = leftButton.Area.xMax + margin;
		
		leftButton.Area.y = Screen.height - margin - leftButton.Area.height;
		rightButton.Area.y = Screen.height - margin - rightButton.Area.height;
		
		topButton.Area.x = rightButton.Area.xMax + margin;
		topButton.Area.y = Screen.height - margin - topButton.Area.height;
		
		bottomButton.Area.x = topButton.Area.xMax + margin;
		bottomButton.Area.y = Screen.height - margin - bottomButton.Area.height;
		
		torque = 0;
		scale = 0;
		brake = 0;
		
		leftButton.Update();
		rightButton.Update();
		topButton.Update();
		bottomButton.Update();
		
		// Holding left and right together brakes with torque 0; otherwise each adds -1 or +1. Top
		// and bottom held together cancel to a scale of 0.
		if(leftButton.GetButton() && rightButton.GetButton())
		{
			brake = 1;
		}
		else
		{
			if (leftButton.GetButton())
			{
				torque--;
			}
			if (rightButton.GetButton())
			{
				torque++;
			}
		}

		if (topButton.GetButton())
		{
			scale++;
		}
		if (bottomButton.GetButton())
		{
			scale--;
		}
	}
	
	public override float GetTorqueAxis ()
	{
		return torque;
	}
	
	public override float GetScaleAxis ()
	{
		return scale;
	}
	
	public override float GetBrakeAxis ()
	{
		return brake;
	}
	
	void OnGUI()
	{
		DrawHelpOverlay();
		
		leftButton.OnGUI();
		rightButton.OnGUI();
		topButton.OnGUI();
		bottomButton.OnGUI();
	}
}
