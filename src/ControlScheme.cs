/*
 * Abstract base for input schemes: subclasses supply the torque and scale axis values and Update,
 * the brake axis defaults to 0, and DrawHelpOverlay draws the help texture fitted to the screen
 * when it is enabled.
 */
using UnityEngine;

public abstract class ControlScheme : MonoBehaviour {

	public bool showGUI = true;

	public abstract float GetTorqueAxis();
	public abstract float GetScaleAxis();

	public virtual float GetBrakeAxis(){
		return 0f;
	}

	public abstract void Update();

	//Displaying the control overlay
	public bool showHelpOverlay;
	public Texture2D helpOverlay;

	protected void DrawHelpOverlay(){
		if (helpOverlay != null && showHelpOverlay) {
			Rect r = new Rect (0, 0, Screen.width, Screen.height);
			GUI.DrawTexture (r, helpOverlay, ScaleMode.ScaleToFit);
		}
	}
}
