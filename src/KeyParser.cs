using UnityEngine;
using SmartLocalization;

public class KeyParser : MonoBehaviour {
	
	//Reference to this LanguageManager
	LanguageManager thisLanguageManager;
	
	
	// Singleton Reference
	static KeyParser instance = null;
	
	//
	// Awake
	//
	void Awake() {
		
		// The object survives scene loads, so a second KeyParser in a later scene only logs an
		// error and does not replace the first.
		DontDestroyOnLoad(this);
		
		// Init Singleton Reference
		if (instance == null) 
        {
			instance = this;
		} 
        else 
        {
			Debug.LogError("It looks like there are two KeyParser in this scene. This should not happen!"); 			
		}
		
		// Cache it here for faster access
		thisLanguageManager = LanguageManager.Instance;
	}

	// Singleton Accessor
	public static KeyParser GetInstance() 
    {
		if (instance == null) {
			Debug.LogError("Could not get KeyParser instance because it does not exists! Are you sure there is a KeyParser in the scene?"); 			
		}
		return instance;
	}
	

	//
	// OnDestroy
	// The MonoBehavior function is called, when the GameObject this component is attached to is destroyed.
	//
	void OnDestroy() {
		
		// Reset Singleton on destruction
		instance = null;
	}
	
	//
	// Start
	// The MonoBehavior function called immediately after Awake (before update is called for the first time)
	//
	void Start() 
    {
		
		this.LoadLanguage ();
		
	}
	
	void OnLanguageChanged (LanguageManager thisLanguageManager)
    {	
		
	}
	
	//
	// OnEnable
	//
	void OnEnable() {
		// Subscribes on enable and unsubscribes on disable so the handler is never registered
		// twice.
		LanguageManager.Instance.OnChangeLanguage += new ChangeLanguageEventHandler(OnLanguageChanged);
	}
	
	//
	//	OnDisable
	//
	void OnDisable() {
		LanguageManager.Instance.OnChangeLanguage -= new ChangeLanguageEventHandler(OnLanguageChanged);
		// Disabling the object, including on shutdown, stores the current language as the saved
		// choice.
		SaveLanguage ();
	}
	
	// Returns the key itself as a string
	// e.g. converts Key.Level1 to "Localization.Level1", so it looks up the key in the current language
	public string GetKey(Key key) {
		
		// Example: Key.Level1 gives "Localization.Level1", the form the language files use for
		// keys.
		string returnString = "Localization.";
		returnString += key.ToString ();
		return returnString;
	}


	public void SaveLanguage()
	{
		// The code saved here is what LoadLanguage reads back from PlayerPrefs at the next start.
		PlayerPrefs.SetString("Language", thisLanguageManager.CurrentlyLoadedCulture.languageCode);
		LanguageManager.Instance.defaultLanguage = thisLanguageManager.CurrentlyLoadedCulture.languageCode;
	}

	public void LoadLanguage()
	{
		if(PlayerPrefs.GetString("Language", "en") != null)
		{
			// Switches language only when the saved code differs from the loaded one; "en" is the
			// fallback when nothing was saved.
			if(thisLanguageManager.CurrentlyLoadedCulture.languageCode != PlayerPrefs.GetString("Language", "en"))
			{
				LanguageManager.Instance.ChangeLanguage("en");
				Debug.LogError("loading default language: " + PlayerPrefs.GetString("Language", "en"));
				LanguageManager.Instance.ChangeLanguage(PlayerPrefs.GetString("Language", "en"));
			}
		}
	}
}
