/*
 * Turns controller stick and button readings from ControllerInputMapper into navigation messages
 * sent to this object's other components. A stick direction fires only while it is past the
 * threshold and still moving outward from last frame's value, while the direction buttons fire
 * directly. Each direction also sends OnNext or OnPrevious. Rate limiting uses real time since
 * startup, not scaled game time. Enabling the component resets the timer, so input is ignored for
 * repeatDelay afterwards.
 */
using UnityEngine;

public class GamepadInput : MonoBehaviour
{
    public const string horizontalAxis = "Horizontal";
    public const string verticalAxis = "Vertical";
    public const string confirmButton = "Confirm";
    public const string cancelButton = "Cancel";
    public const string startButton = "Start";
    public const string restartButton = "Restart";

    public const float axisThreshold = 0.5f;
    private float lastInput;
    private float prev_h, prev_v, prev_lv;
    private float repeatDelay = 0.2f;

    void Start()
    {
        OnEnable();
    }

    void Update()
    {
        float h = ControllerInputMapper.GetLHorizontal();
        float v = ControllerInputMapper.GetRVertical();
        float lv = ControllerInputMapper.GetLVertical();
        bool r = ControllerInputMapper.GetRight();
        bool l = ControllerInputMapper.GetLeft();
        bool u = ControllerInputMapper.GetUp();
        bool d = ControllerInputMapper.GetDown();
        bool confirm = ControllerInputMapper.GetConfirmButtonDown();
        bool cancel = ControllerInputMapper. GetCancelButtonDown();

        // Confirm and cancel share this gate, but only the direction handlers refresh lastInput,
        // so only directions restart the 0.2-second wait.
        if (Time.realtimeSinceStartup - lastInput > repeatDelay)
        {
            // joystick axis
            if ((h > axisThreshold && h > prev_h) || r)
            {
                // Right fires when h is past 0.5 and still rising, e.g. 0.6 after 0.4 but not 0.6
                // after 0.7; the right button fires regardless.
                Invoke("Right", 0);
            }
            else if ((h < -axisThreshold && h < prev_h) || l)
            {
                Invoke("Left", 0);
            }
            // Up is sent by the right stick v, the left stick lv, or the up button. Horizontal and
            // vertical are separate checks, so a diagonal can send two directions in one frame.
            if ((v > axisThreshold && v > prev_v) || (lv > axisThreshold && lv > prev_lv) || u)
            {
                Invoke("Up", 0);
            }
            else if ((v < -axisThreshold && v < prev_v) || (lv < -axisThreshold && lv < prev_lv) || d)
            {
                Invoke("Down", 0);
            }

            if (confirm)
            {
                // The constant strings match the Confirm and Cancel method names, so Invoke by
                // name reaches them.
                Invoke(confirmButton, 0);
            }
            if (cancel)
            {
                Invoke(cancelButton, 0);
            }
        }
    
        // Previous values are stored every frame, even during the delay, so the rising check
        // always compares against the latest frame.
        prev_h = h;
        prev_v = v;
        prev_lv = lv;
    }

    void OnEnable()
    {
        lastInput = Time.realtimeSinceStartup;
    }

    void Left()
    {
        lastInput = Time.realtimeSinceStartup;
        SendMessage("OnLeft", SendMessageOptions.DontRequireReceiver);
        SendMessage("OnPrevious", SendMessageOptions.DontRequireReceiver);
    }

    void Right()
    {
        lastInput = Time.realtimeSinceStartup;
        SendMessage("OnRight", SendMessageOptions.DontRequireReceiver);
        SendMessage("OnNext", SendMessageOptions.DontRequireReceiver);
    }

    void Down()
    {
        lastInput = Time.realtimeSinceStartup;
        SendMessage("OnDown", SendMessageOptions.DontRequireReceiver);
        SendMessage("OnPrevious", SendMessageOptions.DontRequireReceiver);
    }

    void Up()
    {
        lastInput = Time.realtimeSinceStartup;
        SendMessage("OnUp", SendMessageOptions.DontRequireReceiver);
        SendMessage("OnNext", SendMessageOptions.DontRequireReceiver);
    }

    void Confirm()
    {
        SendMessage("OnConfirm", SendMessageOptions.DontRequireReceiver);
    }

    void Cancel()
    {
        SendMessage("OnCancel", SendMessageOptions.DontRequireReceiver);
    }
}
