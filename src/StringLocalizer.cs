using UnityEngine;
using System.Collections.Generic;
using System;
using SmartLocalization;

//DO NOT USE THIS SCRIPT UNLESS YOU TRULY UNDERSTAND WHAT YOU ARE DOING!!!
//THIS IS PURELY FOR DEBUG PURPOSES AND OPTIMISATION OF KEYS PASSED USING THIS CLASS!!!
//PLEASE USE "LocalizeWidget.cs" CLASS FOR GAMEOBJECT LOCALISATION, AS THIS IS ONLY FOR GAMEOBJECT / SCRIPT LOCALISATION THAT WILL
//BE INSTANTIATED AND DESTROYED UP ON RUNTIME

public class StringLocalizer : MonoBehaviour
{
	//The key maps will appear this variable
	public Key stringKey;

	//A variable to store the processed text string
	string text;

	//This is the Language Manager. We need to know both because we're accessing
	//the ChangeLanguage functionality from those scripts and also we want to know when
	//language changes
	LanguageManager thisLanguageManager;

	//List of available languages in our example
	List<SmartCultureInfo> availableLanguages;

	public string originalText;

	public bool didTranslate = false;


	void Start ()
	{		
		thisLanguageManager = LanguageManager.Instance;

		//Calling this way will allow us to run any code if
		//language is changed
		LanguageManager.Instance.OnChangeLanguage += new ChangeLanguageEventHandler(this.OnLanguageChanged);
	}

	void Update()
	{
		if(this.thisLanguageManager == null)
		{
			if(LanguageManager.HasInstance == true)
			{
				this.thisLanguageManager = LanguageManager.Instance;
			}
			else
			{
				Debug.LogError("LanguageManager does not have an instance");
			}
		}
	}

	public string TranslateString(string originalString)
	{

		// Reset on every call so a match from an earlier string does not carry over.
		didTranslate = false;

		// text could be original text or the key
		this.text = originalString;
		this.originalText = originalString;
		string translatedString = GetTranslatedText ();

		// Strings that match no key name are returned unchanged.
		if (didTranslate)
		{
			return translatedString;
		}


		return this.originalText;
	}
	
	// Get Localized Text, we want to get text outside of Update for optimization sake.
	string GetTranslatedText ()
	{

		SetStringKey ();

		if (this.thisLanguageManager == null)
		{
			this.thisLanguageManager = LanguageManager.Instance;
			if (this.thisLanguageManager == null)
			{
				Debug.Log (LanguageManager.HasInstance);
			}
		}


		// If nothing matched, stringKey keeps its last value, which is why the result is only used
		// when didTranslate is set.
		string stringToBeReturned = thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(stringKey));
		
		return stringToBeReturned;

	}

	void OnDestroy()
	{
		if (LanguageManager.HasInstance)
			LanguageManager.Instance.OnChangeLanguage -= OnLanguageChanged;
	}
	
	void OnLanguageChanged (LanguageManager thisLanguageManager)
	{
		// Retranslates only once TranslateString has given a text; before that text is null.
		if (this.text != null)
		{
			this.SetStringKey ();
			this.text = thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(this.stringKey));
		}
	}

	void SetStringKey ()
	{
		GetCorrectKey ();
	}

	//////////////////////////////////////////////////////////////////////
	void GetCorrectKey()
	{
		// Whitespace is stripped first, so "Main Menu" and "MainMenu" both match the key MainMenu.
		this.text = FormatStringKey (this.text);

		foreach(string s in Enum.GetNames(typeof(Key)))
		{
			if(text == s)
			{
				// update stringKey variable //
				stringKey = (Key) System.Enum.Parse (typeof(Key), text);
				// Return at the first match; enum names are unique, so at most one can match.
				didTranslate = true;
				return;
			}
		}
	}
	
	private string FormatStringKey( string keyWithSpaces )
	{
		return System.Text.RegularExpressions.Regex.Replace(keyWithSpaces, @"\s+", string.Empty);
	}
	/////////////////////////////////////////////////////////////

}
