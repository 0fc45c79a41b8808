// Stand-in for the SmartLocalization library: a language manager reading key=value language files from Resources/Localization.
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
	public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

	public class SmartCultureInfo
	{
		public string languageCode;

		public SmartCultureInfo(string languageCode)
		{
			this.languageCode = languageCode;
		}
	}

	public class LanguageManager : MonoBehaviour
	{
		static LanguageManager instance;

		public string defaultLanguage = "en";
		public event ChangeLanguageEventHandler OnChangeLanguage;

		Dictionary<string, string> texts = new Dictionary<string, string>();

		public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

		/// <summary>Made on first use, kept across scene loads; it loads defaultLanguage at once.</summary>
		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject("LanguageManager");
					Object.DontDestroyOnLoad(go);
					instance = go.AddComponent<LanguageManager>();
					instance.Load(instance.defaultLanguage);
				}
				return instance;
			}
		}

		public static bool HasInstance
		{
			get { return instance != null; }
		}

		public void ChangeLanguage(string languageCode)
		{
			if (Load(languageCode) && OnChangeLanguage != null) OnChangeLanguage(this);
		}

		/// <summary>The text of key in the loaded language, or null for an unknown key.</summary>
		public string GetTextValue(string key)
		{
			string value;
			return key != null && texts.TryGetValue(key, out value) ? value : null;
		}

		/// <summary>
		/// This stub reads plain key=value lines and turns a literal \n into a newline, whereas
		/// SmartLocalization itself loads its languages from .resx files.
		/// </summary>
		bool Load(string languageCode)
		{
			TextAsset file = Resources.Load("Localization/" + languageCode) as TextAsset;
			if (file == null)
			{
				Debug.LogError("LanguageManager: no language file for '" + languageCode + "'");
				return false;
			}
			var loaded = new Dictionary<string, string>();
			foreach (string line in file.text.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq <= 0) continue;
				loaded[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
			texts = loaded;
			CurrentlyLoadedCulture = new SmartCultureInfo(languageCode);
			return true;
		}
	}
}
