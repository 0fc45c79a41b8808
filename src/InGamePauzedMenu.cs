/*
 * Pause menu with three fixed items: Next, Restart and Levels. Awake adds the item buttons and
 * their handlers in the same order as labels, so all three are matched by index. Enable pauses the
 * level, fills in the number, title, best-time caption, medal limits and current time, and
 * preselects Restart. Navigation callbacks rotate the selection; confirming runs the handler at
 * Selection, and cancel or start resumes play.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

/// <summary>
/// Level in-game pauzed menu
/// </summary>
public class InGamePauzedMenu : RotatingMenu
{
	// Icon sprite names
	public const string nextLevelIconSprite = "next_icon";
	public const string restartIconSprite = "retry_icon";
	public const string levelsIconSprite = "exit_icon";

	public const string titleLabelFormat = "{0}";
	private const string currentTimeLabelFormat = ":\n{0:0.00}";
	private const string timeLimitFormat = "{0:0.00}";
	private const string bestTimeLabelFormat = ": {0:0.00}";

	private const float delay = 0.01f;

	// Every UI element in here is part of the InGamePauzedMenu
	// The Camera that renders the background
	public Camera backgroundCamera;
	public SplashMenu splashMenu;

	public InGameButtons inGameButtons;
	public LevelSelectMenu levelSelectMenu;

	public UILabel numberLabel;
	public UILabel titleLabel;

    public UILabel captionLabel;
	
	public UILabel currentTimeLabel;
	public UILabel goldTimeLabel;
	public UILabel silverTimeLabel;
	public UILabel bronzeTimeLabel;

	private System.Collections.Generic.List<UIEventListener.VoidDelegate> handlers;
	private bool rotating;

	// The sprite names of the background on selected and unselected
	public string itemBackgroundSprite = "optional_graphic";
	public string itemBackgroundActiveSprite = "active_graphic";
	
	// The captions of the totem element
	public string captionLabelCompleted = "Completed";
	public string captionLabelUncompleted = "Uncompleted";

    // Preferred music track
    public AudioClip preferredMusicTrack;

	/// <summary>
	/// Must stay in the same order as the buttons and handlers added in Awake, because Select reads
	/// it by Selection.
	/// </summary>
	string[] labels = new string[]{"Next", "Restart", "Levels"};

	SmartLocalization.LanguageManager thisLanguageManager;
	Key stringKey;

	// Is called when the component is first loaded
	void Awake()
	{
		thisLanguageManager = SmartLocalization.LanguageManager.Instance;

		handlers = new System.Collections.Generic.List<UIEventListener.VoidDelegate>();

		this.AddItemButton(string.Empty, itemBackgroundSprite, OnItemClick, nextLevelIconSprite);
		this.handlers.Add(OnNextLevel);

		this.AddItemButton(string.Empty, itemBackgroundSprite, OnItemClick, restartIconSprite);
		this.handlers.Add(OnRestart);

		this.AddItemButton(string.Empty, itemBackgroundSprite, OnItemClick, levelsIconSprite);
		this.handlers.Add(OnLevels);

		UIEventListener.Get(mainButton.gameObject).onClick = OnMainButtonClick;
	}

	// Update is called once per frame
	protected override void Update()
	{
	}

	string FormatStringKey(string keyWithSpaces)
	{
		return Regex.Replace(keyWithSpaces, @"\s+", string.Empty);
	}

	/// <summary>
	/// Enable this instance.
	/// </summary>
	public void Enable()
	{
		NGUITools.SetActive(gameObject, true);
		LevelManager levelManager = LevelManager.Instance;

		levelManager.IsLevelPauzed = true;

		numberLabel.text = levelManager.CurrentLevel.number;

		if(levelManager.CurrentLevel.levelCollection.name == "Demo")
		{
			titleLabel.text = string.Format(titleLabelFormat, thisLanguageManager.GetTextValue("Localization." + FormatStringKey(levelManager.CurrentLevel.name)));
		}
		else
		{
			titleLabel.text = string.Format(titleLabelFormat, levelManager.CurrentLevel.name);
		}

        captionLabel.text = thisLanguageManager.GetTextValue("Localization." + "BestTime").ToString() + string.Format(bestTimeLabelFormat, levelManager.CurrentLevel.BestTime);

		// Snaps to index 1 so Restart starts selected; Select(1) plays no rotate sound if
		// Selection is already 1.
		this.RotateTowardsInstantly(1);
		this.Select(1);

		LevelInfo info = levelManager.CurrentLevel;
		// Unlike the completed menu, the time is not truncated here, so the 0.00 format rounds it.
		float elapsed = LevelTimer.Instance.Elapsed;
		
		// These lookups overwrite the inspector captions on each Enable.
		captionLabelCompleted = thisLanguageManager.GetTextValue("Localization." + "Completed");
		captionLabelUncompleted = thisLanguageManager.GetTextValue("Localization." + "Uncompleted");
		
		goldTimeLabel.text = string.Format(timeLimitFormat, info.timeLimitGold);
		silverTimeLabel.text = string.Format(timeLimitFormat, info.timeLimitSilver);
		bronzeTimeLabel.text = string.Format(timeLimitFormat, info.timeLimitBronze);
		currentTimeLabel.text = thisLanguageManager.GetTextValue("Localization." + "CurrentTime") + string.Format(currentTimeLabelFormat, elapsed);
	}

	/// <summary>
	/// Disable this instance.
	/// </summary>
	public void Disable()
	{
		if (backgroundCamera != null)
		{
			backgroundCamera.enabled = true;
		}
		NGUITools.SetActive(gameObject, false);
	}

	/// <summary>
	/// Works like the completed menu's Select, but takes the label key from labels by index.
	/// </summary>
	void Select(int index)
	{
		rotating = true;
		if(this.Selection == index) rotating = false;

		if (SFXManager.Instance != null && rotating == true) SFXManager.Instance.PlayOneTime("Rotate");

		itemButtons[Selection].transform.Find("Background").GetComponentInChildren<UISprite>().spriteName = itemBackgroundSprite;
		this.Selection = index;
		itemButtons[Selection].transform.Find("Background").GetComponentInChildren<UISprite>().spriteName = itemBackgroundActiveSprite;

		mainButton.GetComponentInChildren<UILabel>().text = thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(GetCorrectKey(labels[Selection])));
	}

	Key GetCorrectKey (string text)
	{
		text = FormatStringKey(text);
		
		foreach(string word in Enum.GetNames(typeof(Key)))
		{
			if (text == word) {
				return (Key)Enum.Parse (typeof(Key), text);
			}
		}
		
		return Key.none;
	}

	void OnItemClick(GameObject obj)
	{
		int index = this.itemButtons.IndexOf(obj);

		// Check if the clicked item is already active
		if(index != this.Selection)
		{
			this.Select(index);
		}
		else
		{
			OnMainButtonClick(gameObject);
		}
	}

	void OnMainButtonClick(GameObject obj)
	{
		// handlers is indexed by Selection, so it must match itemButtons in order and length.
		handlers[this.Selection](obj);
	}

	public void Forward()
	{
		this.Select((this.Selection + 1) % this.itemButtons.Count);
	}

	public void Reverse()
	{
		if(this.Selection > 0)
			this.Select(this.Selection - 1);
		else
			this.Select(itemButtons.Count - 1);
	}

	#region callbacks
	/// <summary>
	/// Hides the menu, reinitialises the level's MusicChooser, re-enables the in-game buttons and
	/// unpauses. Restart, Cancel and Start all end here.
	/// </summary>
	void OnResume(GameObject obj)
	{
		Disable();

        // Music fix :)
        MusicChooser musicchooser = (MusicChooser)LevelManager.Instance.currentLevelRoot.GetComponentInChildren(typeof(MusicChooser));
        musicchooser.Initialise();


        if (musicchooser != null)
        {
            musicchooser.Initialise();
        }
        else
        {
            musicchooser = (MusicChooser)LevelManager.Instance.currentLevelRoot.GetComponentInChildren(typeof(MusicChooser));
            musicchooser.Initialise();
        }

		inGameButtons.Enable();
		inGameButtons.UnPauzeGame();
	}

	/// <summary>
	/// Used after a next level loads. It hides the menu and reinitialises music without unpausing,
	/// and turns the background camera off unless a splash is showing.
	/// </summary>
	void OnResumeAlt(GameObject obj)
	{
		Disable ();

        // Music fix :)
        MusicChooser musicchooser = (MusicChooser)LevelManager.Instance.currentLevelRoot.GetComponentInChildren(typeof(MusicChooser));
        musicchooser.Initialise();

		if (!splashMenu.splashEnabled) {
			backgroundCamera.enabled = false;
		}
	}

	/// <summary>
	/// Unlike the completed menu, when there is no next level this goes straight to level select,
	/// with no splash or store.
	/// </summary>
	void OnNextLevel(GameObject obj)
	{
		backgroundCamera.enabled = true;
		if (SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("Confirm");

		if(LevelManager.Instance.LoadNextLevel())
		{
			OnResumeAlt(null);
		}
		else
		{
			this.OnLevels(null);
		}
	}

	void OnRestart(GameObject obj)
	{
		if (SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("Pause");

		LevelManager.Instance.LoadLevel(LevelManager.Instance.CurrentLevel);
		this.OnResume(null);
	}

	void OnLevels(GameObject obj)
	{
		if (SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("Cancel");

		Disable();
		inGameButtons.Disable();

		LevelInfo level = LevelManager.Instance.CurrentLevel;

		// Opens level select at the current level's index, then starts the preferred track after
		// delay through Invoke by name.
		levelSelectMenu.Enable(level.levelCollection, level.levelCollection.IndexOf(level));

		Invoke("Play", delay);
	}
    #endregion

    #region functions
    void OnSwipeLeft()
	{
		Forward();
	}
	
	void OnSwipeRight()
	{
		Reverse();
	}
	
	void OnRight()
	{
		Forward();
	}
	
	void OnLeft()
	{
		Reverse();
	}
	
	void OnConfirm()
	{
        // No confirm sound plays here; the handlers play their own sounds.
        this.OnMainButtonClick(gameObject);
	}
    #endregion

	void OnCancel()
	{
		// Cancel resumes play instead of leaving to level select.
		this.OnResume(gameObject);
	}
	
	void OnStart()
	{
		this.OnResume(gameObject);
	}

    /// <summary>
    /// Play the preferred track
    /// </summary>
    void Play()
    {
        MusicManager Music = MusicManager.Instance;
        if (Music != null && preferredMusicTrack != null)
        {
            Music.Play(preferredMusicTrack);
        }
    }
}
