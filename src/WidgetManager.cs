/*
 * Each frame this keeps lw enabled exactly when its GameObject is active in the hierarchy.
 */
using UnityEngine;

public class WidgetManager : MonoBehaviour {

	public LocalizeWidget lw;

	// Update is called once per frame
	void Update () {

		if(lw.gameObject.activeInHierarchy == false && lw.enabled == true)
		{
			lw.enabled =false;
		}
		if(lw.gameObject.activeInHierarchy == true && lw.enabled == false)
		{
			lw.enabled =true;
		}
	
	}
}
