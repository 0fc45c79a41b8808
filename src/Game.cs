/*
 * Static platform flags: joystick counts as enabled when Unity reports at least one joystick name,
 * touch is its opposite, and IsEditor always returns false.
 */
using UnityEngine;

public static class Game
{
    public static bool IsJoystickEnabled
    {
        get
        {
            string[] cs = Input.GetJoystickNames();
            return cs.Length > 0;
        }
    }
    public static bool IsTouchEnabled
    {
        get
        {
            return !IsJoystickEnabled;
        }
    }

    public static bool IsEditor
    {
        get
        {
            return false;
        }
    }
}
