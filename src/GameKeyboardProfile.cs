using InControl;
using UnityEngine;

/// <summary>
/// InControl profile that maps the keyboard to menu actions and move axes on desktop platforms.
/// </summary>
public class GameKeyboardProfile : UnityInputDeviceProfile
{
	public GameKeyboardProfile()
	{
		Name = "Keyboard/Mouse";
		Meta = "A keyboard and mouse combination profile appropriate for iO.";

		SupportedPlatforms = new [] {
			"Windows",
			"Mac",
			"Linux"
		};

		Sensitivity = 1.0f;
		// A lower dead zone of 0 and upper of 1 pass key axis values through unchanged.
		LowerDeadZone = 0.0f;
		UpperDeadZone = 1.0f;
		
		ButtonMappings = new [] {
			new InputControlMapping {
				Handle = "Confirm",			// Confirm: enter button             
				Target = InControl.InputControlType.Action1,
				Source = KeyCodeButton( UnityEngine.KeyCode.Return )
			},
			new InputControlMapping {
				Handle = "Cancel",			// Cancel: escape button
				Target = InControl.InputControlType.Action2,
				Source = KeyCodeButton( UnityEngine.KeyCode.Escape )
			}

		};
		
		AnalogMappings = new [] {
			// move on the horizontal axis
			// (NOTE: the target InputControl is not specified for this mapping,
							//        allowing it to be a member of the move sticks also)
			new InputControlMapping {
				// No target is set here, so this mapping can also count as a member of the move
				// sticks.
				Handle = "Move X",
				Source = KeyCodeAxis( KeyCode.A, KeyCode.D )
			},
			
			// move on the vertical axis
			new InputControlMapping {
				Handle = "Move Y",
				Target = InputControlType.LeftStickY,
				Source = KeyCodeAxis( KeyCode.S, KeyCode.W )
			},
			
			// move on the horizontal axis
			// (NOTE: the target InputControl is not specified for this mapping,
							//        allowing it to be a member of the move sticks also)
			new InputControlMapping {
				Handle = "Move X Alternate",
				Source = KeyCodeAxis( KeyCode.LeftArrow, KeyCode.RightArrow )
			},
			
			// move on the vertical axis
			new InputControlMapping {
				Handle = "Move Y Alternate",
				Target = InputControlType.LeftStickY,
				Source = KeyCodeAxis( KeyCode.DownArrow, KeyCode.UpArrow )
			},
			
			// move on the horizontal axis
			new InputControlMapping {
				Handle = "Move X",
				Target = InputControlType.RightStickX,
				Source = KeyCodeAxis( KeyCode.A, KeyCode.D )
			},
			
			// move on the vertical axis
			new InputControlMapping {
				Handle = "Move Y",
				Target = InputControlType.RightStickY,
				Source = KeyCodeAxis( KeyCode.S, KeyCode.W )
			},
			
			// move on the horizontal axis
			new InputControlMapping {
				Handle = "Move X Alternate",
				Target = InputControlType.RightStickX,
				Source = KeyCodeAxis( KeyCode.LeftArrow, KeyCode.RightArrow )
			},
			
			// move on the vertical axis
			new InputControlMapping {
				Handle = "Move Y Alternate",
				Target = InputControlType.RightStickY,
				Source = KeyCodeAxis( KeyCode.DownArrow, KeyCode.UpArrow )
			},
		};
	}
};
