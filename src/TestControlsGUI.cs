/*
 * Draws one button per ControlScheme component on this GameObject, labelled with its type name.
 * Pressing a button enables that scheme and disables the rest. The list is gathered once in Start.
 */
using UnityEngine;

public class TestControlsGUI : MonoBehaviour
{
	ControlScheme[] controlSchemes;

	void Start ()
	{		
		controlSchemes = GetComponents<ControlScheme>();
	}
	
	void OnGUI()
	{
		GUILayout.BeginHorizontal();
		for(int i = 0; i < controlSchemes.Length; i++)
		{
			ControlScheme control = controlSchemes[i];
			if (GUILayout.Button(control.GetType().Name, GUILayout.MinHeight(50), GUILayout.MinWidth(50)))
			{
				EnableControlScheme(i);
			}
		}
		GUILayout.EndHorizontal();
	}
	
	void EnableControlScheme(int index)
	{
		// Disabling every scheme first leaves only the chosen index enabled, even if it was
		// already on.
		foreach(ControlScheme control in controlSchemes)
		{
			control.enabled = false;
		}
		
		controlSchemes[index].enabled = true;
	}
}
