/*
 * Derives torque from device tilt and derives scale and brake from touches. Each Update remaps the
 * gyro gravity vector into a frame chosen by the last accepted orientation, scales its x by
 * sensitivity and applies the dead zone. Touches then override those values. OnEnable turns the
 * gyro on and reads the orientation, OnDisable turns it off, and OnGUI can show a debug box of raw
 * and transformed gravity.
 */
using UnityEngine;
using System;

public class TiltControlScheme : ControlScheme
{
	public float deadZone = 0.2f;		// After tilt, Torque must be this strong to react 
	public float sensitivity = 5;		// Tilt strength multiplier.
	
	public bool debug = false;
	public Rect debugRect = new Rect( 100, 100, 400, 400 );
	
	float torque;
	float scale;
	float brake;
	
	DeviceOrientation currentOrientation;
	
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
	
	public override void Update()
	{
		
		// Other orientations leave the previous one in place, so passing through portrait or
		// face-down does not change the mapping.
		if (Input.deviceOrientation == DeviceOrientation.FaceUp ||
			Input.deviceOrientation == DeviceOrientation.LandscapeLeft ||
			Input.deviceOrientation == DeviceOrientation.LandscapeRight)
		{
			currentOrientation = Input.deviceOrientation;
		}
		
		Vector3 gravity = TransformGyroToWorld(Input.gyro.gravity);
		// With sensitivity 5, gravity.x -0.1 gives torque -0.5, while 0.03 gives 0.15, which is
		// under the 0.2 dead zone and becomes 0.
		torque = Adjust(CalcTorque(gravity));
		scale = 0;
		brake = 0;
		
		foreach (Touch touch in Input.touches)
		{
			// A touch on the left half cancels tilt torque and brakes, whatever its order. On the
			// right half the touch y is bottom-up, so the lower half sets scale -1 and the upper
			// half +1, and the last such touch wins.
			if (touch.position.x < Screen.width/2)
			{
				torque = 0;
				brake = 1;
			}
			else if (touch.position.y < Screen.height/2)
			{
				scale = -1;
			}
			else
			{
				scale = 1;
			}
		}
	}
	
	void OnGUI()
	{
		DrawHelpOverlay();

		if (debug)
		{
			Vector3 rawGravity = Input.gyro.gravity;
			Vector3 gravity = TransformGyroToWorld(rawGravity);
			
			string text = string.Empty;
			
			text += "gyro support:  " + SystemInfo.supportsGyroscope + Environment.NewLine;
			text += "gyro interval: " + Input.gyro.updateInterval + Environment.NewLine;
			text += "gravity: " + Environment.NewLine;
			text += rawGravity.x + Environment.NewLine;
			text += rawGravity.y + Environment.NewLine;
			text += rawGravity.z + Environment.NewLine;
			text += "transformed: " + Environment.NewLine;
			text += gravity.x + Environment.NewLine;
			text += gravity.y + Environment.NewLine;
			text += gravity.z + Environment.NewLine;
			
			text += "results: " + Environment.NewLine;
			text += torque + Environment.NewLine;
			text += scale + Environment.NewLine;
			text += brake;
	
	        GUI.Box(debugRect, text);
		}
	}
	
	Vector3 TransformGyroToWorld(Vector3 input)
	{
		Vector3 output = Vector3.zero;
		// If the orientation is none of the three cases, such as one read in OnEnable, the output
		// stays zero, so torque reads 0.
		switch(currentOrientation)
		{
		case DeviceOrientation.FaceUp:
			output.x = -input.y;
			output.y = input.z;
			output.z = input.x;
			break;
			
		case DeviceOrientation.LandscapeLeft:
			output.x = -input.y;
			output.y = input.x;
			output.z = -input.z;
			break;
			
		case DeviceOrientation.LandscapeRight:
			output.x = -input.y;
			output.y = -input.x;
			output.z = -input.z;
			break;
		}
		
		return output;
	}
	
	float CalcTorque(Vector3 gravity)
	{
		return gravity.x * sensitivity;
	}
	
	float CalcScale(Vector3 gravity)
	{
		return gravity.z * sensitivity;
	}

	float Adjust(float value)
	{
		if (Mathf.Abs(value) < deadZone)
		{
			value = 0;
		}
		
		return value;
	}
	
	void Start()
	{
		OnEnable();
	}
	
	void OnEnable()
	{
		Input.gyro.enabled = true;
		currentOrientation = Input.deviceOrientation;
	}
	
	void OnDisable()
	{
		Input.gyro.enabled = false;
	}
}
