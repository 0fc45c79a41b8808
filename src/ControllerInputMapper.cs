/// <summary>
/// Reads the sticks, d-pad and action buttons of the active controller.
/// </summary>
public static class ControllerInputMapper
{
	/// <summary>
	/// Reads the sticks, d-pad and first two action buttons of InControl's active device, looked up
	/// anew on each call so results follow whichever device is active; stick methods return axis
	/// values, d-pad methods held state, button methods single presses.
	/// </summary>
	public static float GetLHorizontal()
	{
		return InControl.InputManager.ActiveDevice.LeftStickX.Value;
	}

	public static float GetLVertical()
	{
		return InControl.InputManager.ActiveDevice.LeftStickY.Value;
	}

	public static float GetRVertical()
	{
		return InControl.InputManager.ActiveDevice.RightStickY.Value;
	}

	/// <summary>
	/// IsPressed stays true on every frame the direction is held.
	/// </summary>
	public static bool GetRight()
	{
		return InControl.InputManager.ActiveDevice.DPadRight.IsPressed;
	}

	public static bool GetLeft()
	{
		return InControl.InputManager.ActiveDevice.DPadLeft.IsPressed;
	}

	public static bool GetUp()
	{
		return InControl.InputManager.ActiveDevice.DPadUp.IsPressed;
	}

	public static bool GetDown()
	{
		return InControl.InputManager.ActiveDevice.DPadDown.IsPressed;
	}

	/// <summary>
	/// WasPressed is true only on the frame the press begins, so holding the button confirms once.
	/// </summary>
	public static bool GetConfirmButtonDown()
	{
		return InControl.InputManager.ActiveDevice.Action1.WasPressed;
	}

	public static bool GetCancelButtonDown()
	{
		return InControl.InputManager.ActiveDevice.Action2.WasPressed;
	}
}
