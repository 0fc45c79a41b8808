using UnityEngine;
using SmartLocalization;
using System;

//
// LocalizeWidget
// Automatically updates string to the current language
//
[RequireComponent(typeof(UIWidget))] 
public class LocalizeWidget : MonoBehaviour 
{		

	// Key for Translation
	public Key stringKey;

	
	// Cache reference
	UILabel label;

	string tempLabel;

	//Reference to this LanguageManager
	LanguageManager thisLanguageManager;
	
	// Raw String
	string originalText;
	
	string oldString;
	string newString;
	
	bool retranslate = false;
	bool translateActive = false;

	string[] exceptions = new string[]
	{"[ffffff]Trial\nPack",
		string.Empty

	};


	//
	// Awake
	// The MonoBehavior function called as soon as the object is initialized
	//
	void Awake() {
		
		thisLanguageManager = LanguageManager.Instance;
		LanguageManager.Instance.OnChangeLanguage += new ChangeLanguageEventHandler(this.OnLanguageChanged);
	}
	
	//
	// Start
	// The MonoBehavior function called immediately after Awake (before update is called for the first time)
	//
	void Start() 
	{
		
		// store incase we skip init translation
		this.FindLabel();
		// Keeps the label text from before any translation.
		oldString = label.text;

		
		#region Check Locatlizations (Debug only)
		// Keys set to DoNotTranslate or none skip the lookup by label text.
		if (stringKey == Key.DoNotTranslate || stringKey == Key.none)
        {
			Debug.LogError("String == null/empty, from gameObject: " + this.gameObject.transform.name + ", with parent: "+  gameObject.transform.parent.name); 
		} 
		else 
		{	
			GetCorrectKey();
		}
		#endregion

		if(this.stringKey == Key.none)
		{
			this.label.text = thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(this.stringKey));
		}

		this.Translate ();
	}

	private void FindLabel()
	{
	

		UIWidget temp = this.GetComponent<UIWidget> ();
		// The label is null when the widget is not a UILabel, and the label.text reads below need
		// it set.
		label = temp as UILabel;
		// The first look keeps the label's untranslated text, which later looks restore.
		if (originalText == null) originalText = label.text;

		// Labels whose text matches an entry here are marked Key.none so they keep their own text.
		for(int i = 0; i<exceptions.Length; i++)
		{
			if(label.text == exceptions[i])
			{
				Debug.Log("Exception found");
				stringKey = Key.none;
			}
		}
		if (label.text == null)
		{
			this.stringKey = Key.none;
		}
		else
		{
			this.label.text = this.originalText;
		}

	}

	// This function searches through the Key enum
	// to find an identical key to the current label. it then uses that key
	// in translating the label.
	void GetCorrectKey()
	{
		// The current language is kept so it can be restored after the temporary switch to
		// English.
		string languageReset = thisLanguageManager.CurrentlyLoadedCulture.languageCode.ToString();

	
		if(this.stringKey == Key.DoNotTranslate)
			return;

		// Label text is matched against key names in English, so the language is switched to "en"
		// before reading it.
		if (this.thisLanguageManager.CurrentlyLoadedCulture.languageCode != "en")
		{
			LanguageManager.Instance.ChangeLanguage("en");
		}

		// Spaces and line breaks are removed so "Level 1" matches the enum name "Level1".
		tempLabel = FormatStringKey(label.text);
		
		foreach(string s in Enum.GetNames(typeof(Key)))
		{
			if(tempLabel == s)
			{
				// update stringKey variable //
				this.stringKey = (Key) System.Enum.Parse (typeof(Key), FormatStringKey(label.text));

				LanguageManager.Instance.ChangeLanguage(languageReset);
				
				// is it registered in inspector or are we on runtime?//
				if (this.enabled)
				{
					this.UpdateString();
				}
					
				

			}
		
		}

		// Restores the player's language when no key matched and the loop did not switch it back.
		if (this.thisLanguageManager.CurrentlyLoadedCulture.languageCode != languageReset)
		{
			LanguageManager.Instance.ChangeLanguage(languageReset);
		}
	}
	
	private string FormatStringKey( string keyWithSpaces )
	{
		return System.Text.RegularExpressions.Regex.Replace(keyWithSpaces, @"\s+", string.Empty);
	}


	//
	// UpdateString
	// Updates text label with latest value from the LanguageManager
	// Called from GetCorrectKey and when the language is changed
	//
	void UpdateString() 
	{
		// The label is only written when the text differs, so an unchanged label is not rewritten.
		if (this.label.text != thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(this.stringKey)))
		{
			this.label.text = thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(this.stringKey));
		}
	}

	void Translate()
	{
		FindLabel ();
		this.oldString = label.text;

		GetCorrectKey ();
	}

	void FixedUpdate()
	{

		this.newString = this.label.text;

		if (this.oldString != this.newString && this.newString != string.Empty)
		{
		}
	
	}
	
	void OnEnable()
	{
		// OnEnable can run before the managers exist; translation waits until both are available.
		if (LanguageManager.HasInstance && KeyParser.GetInstance() != null)
		{
			this.Translate();
		}

	}

	//
	// OnDestroy
	// The MonoBehavior function is called, when the GameObject this component is attached to is destroyed.
	//
	void OnDestroy() 
	{		
		// HasInstance keeps the manager from being created during teardown just to unsubscribe.
		if (LanguageManager.HasInstance)
			LanguageManager.Instance.OnChangeLanguage -= OnLanguageChanged;
	}
	
	//
	// OnLanguageChanged
	// Callback function that is called after the current language is changed
	//
	void OnLanguageChanged (LanguageManager thisLanguageManager) 
	{		
		if (this.label != null)
			if (this.enabled && this.stringKey != Key.none)
			{
				this.UpdateString ();
			}
	}
	
}
