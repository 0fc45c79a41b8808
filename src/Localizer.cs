using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;


public class Localizer : MonoBehaviour 
{

	public Key stringKey;	
	
	TextMesh tMesh;

	//Reference to the LanguageManager itself
	LanguageManager thisLanguageManager;
	
	//List of available languages in our example
	List<SmartCultureInfo> availableLanguages;

	//
	// Start
	// The MonoBehavior function called immediately after Awake (before update is called for the first time)
	//
	void Start() 
	{	
		
		//We want to know about language changes
		tMesh = this.gameObject.transform.GetComponent<TextMesh> ();
		thisLanguageManager = LanguageManager.Instance;
		LanguageManager.Instance.OnChangeLanguage += new ChangeLanguageEventHandler(this.OnLanguageChanged);
		

		// Only the two Localizer components of this object with a TextMesh get their text set;
		// others are left as they are.
		thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(this.stringKey));
	

		// The mesh is only written when its text differs from the translation.
		if (this.tMesh != null)
		if (this.tMesh.text != thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(this.stringKey)))
		{
			this.tMesh.text = thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(this.stringKey));
		}
			
	}
	

	

	
	//
	// OnDestroy
	// The MonoBehavior function is called, when the GameObject this component is attached to is destroyed.
	//
	void OnDestroy() 
	{		
		if (LanguageManager.HasInstance)
			LanguageManager.Instance.OnChangeLanguage -= OnLanguageChanged;
	}
	
	//
	// OnLanguageChanged
	// Callback function that is called after the current language is changed
	//
	void OnLanguageChanged (LanguageManager thisLanguageManager) 
	{		
		if(this.tMesh != null)
		{
			this.tMesh.text = thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(this.stringKey));
		}
	}
	
}
