/*
 * Feeds the two axes straight from controller input: torque from
 * ControllerInputMapper.GetLHorizontal and scale from ControllerInputMapper.GetRVertical, with no
 * state kept between frames.
 */
using UnityEngine;

public class StandardControlScheme : ControlScheme
{
	public const string torqueAxis = "Horizontal";		// The L Stick.
	public const string scaleAxis = "Vertical";			// The R Stick.
	
	public override float GetTorqueAxis ()
	{
		return ControllerInputMapper.GetLHorizontal();
	}
	
	public override float GetScaleAxis ()
	{
		return ControllerInputMapper.GetRVertical();
	}
	
	public override void Update ()
	{
	}	
}
