/*
 * Drives the rotating menu shown when a level ends. Enable pauses the level, fills in the level
 * number, title and medal time limits, then records the run through UpdateBestTime, which keeps a
 * new best time, grants a medal and saves PlayerPrefs. Awake builds the item buttons in ring order
 * and maps each button object to a label key and a click handler through two dictionaries, and
 * Select and OnMainButtonClick look both up by the selected button. Input callbacks rotate the
 * selection or run the selected handler, and the handlers pass control to level loading, level
 * select, the store or the splash.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class InGameCompletedMenu : RotatingMenu
{
	// Icon sprite names
	public const string nextLevelIconSprite = "next_icon";
	public const string restartIconSprite = "retry_icon";
	public const string levelsIconSprite = "exit_icon";
	public const string storeIconSprite = "shopcart_icon";
	public const string everyplayIconSprite = "everyplay_icon";

	private const string titleLabelFormat = "{0}";
	private const string bestTimeLabelFormat = ": {0:0.00}";
	private const string currentTimeLabelFormat = ":\n{0:0.00}";
	private const string timeLimitFormat = "{0:0.00}";
	private const string goldAwardSprite = "medal_gold";
	private const string silverAwardSprite = "medal_silver";
	private const string bronzeAwardSprite = "medal_bronze";
	/// <summary>
	/// Seconds before Play runs through Invoke after the level select menu opens.
	/// </summary>
	private const float delay = 0.01f;

	// Every UI element in here is part of the InGameCompletedMenu
	// The Camera that renders the background of the game
	public Camera backgroundCamera;
	public InGameButtons inGameButtons;
	public LevelSelectMenu levelSelectMenu;
	public StoreMenu storeMenu;
	public SplashMenu splashMenu;

	public UILabel numberLabel;
	public UILabel titleLabel;
	public UILabel captionLabel;
	public string itemBackgroundSprite = "optional_graphic";
	public string itemBackgroundActiveSprite = "active_graphic";
	public UIButton everyplayButton;
	public UILabel elapsedTimeLabel;
	public UISprite awardSprite;

	public UILabel currentTimeLabel;
	public UILabel goldTimeLabel;
	public UILabel silverTimeLabel;
	public UILabel bronzeTimeLabel;

	/// <summary>
	/// Keyed by the GameObject that AddItemButton returns, so lookups do not depend on a button's
	/// position in itemButtons.
	/// </summary>
	private System.Collections.Generic.Dictionary<GameObject, UIEventListener.VoidDelegate> handlers;
	/// <summary>
	/// Label keys per button; Select strips their spaces and matches them against Key enum names
	/// before localizing.
	/// </summary>
	private System.Collections.Generic.Dictionary<GameObject, string> labels;
	private bool rotating;
	/// <summary>
	/// Rest scale captured in Awake, so the award pop-in can tween back to it after being scaled up
	/// 20 times.
	/// </summary>
	private Vector3 awardSpriteScale;

    // Preferred music track
    public AudioClip preferredMusicTrack;

	/// <summary>
	/// Set only when the main content pack was locked at Awake; Update removes the entry once the
	/// pack is unlocked.
	/// </summary>
	GameObject storeButton;

	SmartLocalization.LanguageManager thisLanguageManager;

	// Is called when the component is first loaded
	void Awake()
	{
		thisLanguageManager = SmartLocalization.LanguageManager.Instance;

		labels = new System.Collections.Generic.Dictionary<GameObject, string>();
		handlers = new System.Collections.Generic.Dictionary<GameObject, UIEventListener.VoidDelegate>();

		GameObject obj;

		// Button order sets the ring order: Next, Restart, the optional store entry, Levels, then
		// the optional Everyplay entry. Enable selects index 0, so Next starts selected.
		obj = AddItemButton(string.Empty, itemBackgroundSprite, OnItemClick, nextLevelIconSprite);
		labels.Add(obj, "Next");
		handlers.Add(obj, OnNextLevel);

		obj = AddItemButton(string.Empty, itemBackgroundSprite, OnItemClick, restartIconSprite);
		labels.Add(obj, "Restart");
		handlers.Add(obj, OnRestart);

		if(LevelManager.Instance.mainContent != null && LevelManager.Instance.mainContent.IsLocked)
		{
			storeButton = AddItemButton(string.Empty, itemBackgroundSprite, OnItemClick, storeIconSprite);
			labels.Add(storeButton, "Unlock Full\nGame");
			handlers.Add(storeButton, OnShop);
		}

		obj = AddItemButton(string.Empty, itemBackgroundSprite, OnItemClick, levelsIconSprite);
		labels.Add(obj, "Levels");
		handlers.Add(obj, OnLevels);

		// The Everyplay entry and the separate everyplay button are also shown in the editor, even
		// where Everyplay is not supported.
		if(Everyplay.IsSupported() || Application.isEditor)
		{
			obj = AddItemButton(string.Empty, itemBackgroundSprite, OnItemClick, everyplayIconSprite);
			labels.Add(obj, "Everyplay");
			handlers.Add(obj, OnEveryplay);

			NGUITools.SetActive(everyplayButton.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(everyplayButton.gameObject, false);
		}

		// The main button and a second click on the selected item both end in OnMainButtonClick,
		// which runs the selected button's handler.
		UIEventListener.Get(mainButton.gameObject).onClick = OnMainButtonClick;
		UIEventListener.Get(everyplayButton.gameObject).onClick = OnEveryplay;

		awardSpriteScale = awardSprite.transform.localScale;
	}

	// Update is called once per frame
	protected override void Update()
	{
		base.Update ();
		// Checked every frame, so the store entry goes away as soon as the content pack unlocks
		// while the menu is open. storeButton is only set when mainContent was non-null in Awake,
		// so IsLocked is read here only in that case.
		if(storeButton != null && !LevelManager.Instance.mainContent.IsLocked)
		{
			RemoveItemButton(storeButton);
		}

		// Escape works as the back button
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			OnLevels(gameObject);
		}

		if(!Everyplay.IsSupported() && !Application.isEditor)
		{
			NGUITools.SetActive(everyplayButton.gameObject, false);
		}
	}

	public void Enable()
	{
		// Input manager object is switched off and the in-game buttons are enabled before the menu
		// is shown.
		iO.InputManager.Instance.gameObject.SetActive(false);
		inGameButtons.Enable();

		NGUITools.SetActive(gameObject, true);
		// Snaps the ring to item 0 with no animation; Select(0) then highlights it and sets the
		// main button label, with no rotate sound if Selection was already 0.
		RotateTowardsInstantly(0);
		Select(0);


		LevelManager levelManager = LevelManager.Instance;
		levelManager.IsLevelPauzed = true;

		LevelInfo info = levelManager.CurrentLevel;

		numberLabel.text = levelManager.CurrentLevel.number;

		// check if this is the demo level and parses its name to localize it
		if(info.levelCollection.name == "Demo")
		{
			titleLabel.text = string.Format(titleLabelFormat, thisLanguageManager.GetTextValue("Localization." + FormatStringKey(levelManager.CurrentLevel.name)));
		}
		else
		{
			titleLabel.text = string.Format(titleLabelFormat, levelManager.CurrentLevel.name);
		}
		
		goldTimeLabel.text = string.Format(timeLimitFormat, info.timeLimitGold);
		silverTimeLabel.text = string.Format(timeLimitFormat, info.timeLimitSilver);
		bronzeTimeLabel.text = string.Format(timeLimitFormat, info.timeLimitBronze);

		// Runs after the limit labels are set; it records the run and writes the current time,
		// best time and award.
		UpdateBestTime();

		// Recording stops when the level completes; OnEveryplay later plays back the last
		// recording.
		if(Everyplay.IsSupported() && Everyplay.IsRecording())
		{
			Everyplay.StopRecording();
		}
	}

	// format a string without spaces
	string FormatStringKey(string keyWithSpaces)
	{
		// Removes every whitespace run, so "Unlock Full\nGame" becomes "UnlockFullGame".
		return Regex.Replace(keyWithSpaces, @"\s+", string.Empty);
	}

	/// <summary>
	/// Cuts rather than rounds to the given number of decimals: 12.349 with 2 digits gives
	/// Truncate(1234.9) / 100 = 12.34. Negative values are cut toward zero.
	/// </summary>
	static float Truncate(float value, int digits)
	{
		double stepper = Mathf.Pow(10f, digits);
		double truncated = Math.Truncate(stepper * value) / stepper;
 
		return (float)truncated;
	}

	void UpdateBestTime()
	{
		LevelInfo info = LevelManager.Instance.CurrentLevel;
		
		// Two-decimal truncation keeps the stored best time, the medal check and the 0.00 labels
		// on the same value.
		float elapsed = Truncate(LevelTimer.Instance.Elapsed, 2);



		// A run is recorded when the level was never completed, when no best time exists (0), or
		// when this run is faster. With a best of 20.50, an elapsed 19.99 replaces it and an
		// elapsed 20.50 does not. Only a recorded run can change the award.
		if(!info.Completed || info.BestTime == 0f || info.BestTime > elapsed)
		{
			info.Completed = true;
			info.BestTime = elapsed;

			// The medal drops in from 20 times scale over 0.5 seconds only when the medal tier
			// changed.
			bool awardGranted = GrantAward(info, elapsed);
			if(awardGranted)
			{
				awardSprite.transform.localScale = awardSpriteScale * 20f;
				TweenScale.Begin(awardSprite.gameObject, 0.5f, awardSpriteScale);
			}

			// Writes PlayerPrefs to disk once a new best time and award have been set.
			PlayerPrefs.Save();
		}

		currentTimeLabel.text = thisLanguageManager.GetTextValue("Localization." + "CurrentTime") + string.Format(currentTimeLabelFormat, elapsed);
		captionLabel.text = thisLanguageManager.GetTextValue("Localization." + "BestTime").ToString() + string.Format(bestTimeLabelFormat, info.BestTime);
		// Shows the stored award, so a slower run still displays the medal earned before.
		SetAwardSprite(awardSprite, info.Award);

	}
	
	/// <summary>
	/// Picks the best tier whose limit the time meets, checking gold first; limits are inclusive.
	/// With gold 10.00 and silver 15.00, a time of 10.00 earns gold and 12.50 earns silver. Plays
	/// that medal's sound and stores the award on the level even when it is None. Returns true only
	/// if the tier differs from the previous one.
	/// </summary>
	static bool GrantAward(LevelInfo level, float time)
	{
		time = Truncate(time, 2);
		
		LevelInfo.AwardType award = LevelInfo.AwardType.None;
		if(time <= level.timeLimitGold)
		{
			if (SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("GoldMedal");
			award = LevelInfo.AwardType.Gold;
		}
		else if(time <= level.timeLimitSilver)
		{
			if (SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("SilverMedal");
			award = LevelInfo.AwardType.Silver;
		}
		else if(time <= level.timeLimitBronze)
		{
			if (SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("BronsMedal");
			award = LevelInfo.AwardType.Bronze;
		}
		
		bool diff = award != level.Award;
		level.Award = award;
		return diff;
	}
	
	/// <summary>
	/// None and any unlisted value hide the sprite; each medal tier enables it with that tier's
	/// sprite name.
	/// </summary>
	static void SetAwardSprite(UISprite sprite, LevelInfo.AwardType award)
	{
		switch(award)
		{
		case LevelInfo.AwardType.Gold:
			sprite.enabled = true;
			sprite.spriteName = goldAwardSprite;
			break;
		case LevelInfo.AwardType.Silver:
			sprite.enabled = true;
			sprite.spriteName = silverAwardSprite;
			break;
		case LevelInfo.AwardType.Bronze:
			sprite.enabled = true;
			sprite.spriteName = bronzeAwardSprite;
			break;
		case LevelInfo.AwardType.None:
		default:
			Debug.Log("TEST");
			sprite.enabled = false;
			break;
		}
	}

	/// <summary>
	/// Turns the background camera back on, if one is assigned, before hiding the menu.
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
	/// Strips whitespace and returns the Key member whose name matches exactly, case included. Text
	/// that matches no member yields Key.none.
	/// </summary>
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

	/// <summary>
	/// rotating only records whether the index changes, which decides whether the rotate sound
	/// plays. The old item's background is reset before Selection changes. The new item is then
	/// marked active, and the main button shows the localized text that KeyParser finds for the
	/// item's label key.
	/// </summary>
	void Select(int index)
	{
		rotating = true;
		if(this.Selection == index) rotating = false;

		if (SFXManager.Instance != null && rotating == true) SFXManager.Instance.PlayOneTime("Rotate");

		itemButtons[Selection].transform.Find("Background").GetComponentInChildren<UISprite>().spriteName = itemBackgroundSprite;
		this.Selection = index;
		itemButtons[Selection].transform.Find("Background").GetComponentInChildren<UISprite>().spriteName = itemBackgroundActiveSprite;
		mainButton.GetComponentInChildren<UILabel>().text = labels[itemButtons[Selection]];

		mainButton.GetComponentInChildren<UILabel>().text = thisLanguageManager.GetTextValue(KeyParser.GetInstance().GetKey(GetCorrectKey(labels[itemButtons[Selection]])));
	}

	void OnItemClick(GameObject obj)
	{
		// Clicking an unselected item only selects it; clicking the selected item runs its
		// handler, as the main button does.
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
		// Each button added in Awake registers a handler, so every selectable button has an entry
		// here.
		handlers[itemButtons[Selection]](obj);
	}

	public void Forward()
	{
		// Wraps around: with 5 items, index 4 moves to 0.
		Select((Selection + 1) % itemButtons.Count);
	}

	public void Reverse()
	{
		// Wraps from index 0 to the last item.
		if(Selection > 0)
			Select(Selection - 1);
		else
			Select(itemButtons.Count - 1);
	}

    /// <summary>
    /// Finds a MusicChooser under the current level root and reinitialises it; if none exists it
    /// only logs a warning.
    /// </summary>
    void InitMusic()
    {
        // Get current music source

        MusicChooser musicChooser = (MusicChooser)LevelManager.Instance.currentLevelRoot.GetComponentInChildren(typeof(MusicChooser));

        if (musicChooser == null)
        {
            Debug.LogWarning("This level does not have a MusicChooser!");
        }
        else
        {
            musicChooser.Initialise();
        }
    }

    #region callbacks
    /// <summary>
    /// Hides the menu, restarts the level music, and unpauses through inGameButtons. OnRestart
    /// calls it after reloading the level.
    /// </summary>
    void OnResume(GameObject obj)
	{
		Disable();

        // Music fix :)
        InitMusic();

		inGameButtons.Enable();
		inGameButtons.UnPauzeGame();
	}

	/// <summary>
	/// Used after the next level loads. It hides the menu and reinitialises music, then turns the
	/// background camera off unless a splash is showing. It does not unpause.
	/// </summary>
	void OnResumeRestart(GameObject obj)
	{
		Disable();

        // Music fix :)
        InitMusic();

        if (!splashMenu.splashEnabled)
		{
			backgroundCamera.enabled = false;
		}
	}

	/// <summary>
	/// If LoadNextLevel returns true, the loaded level is resumed. Otherwise the menu closes and an
	/// action opens either the store with the collection's buy link or level select at the current
	/// level, shown after the end splash when there is one.
	/// </summary>
	void OnNextLevel(GameObject obj)
	{
		backgroundCamera.enabled = true;
		if (SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("Confirm");

		if(LevelManager.Instance.LoadNextLevel())
		{
			OnResumeRestart(obj);
		}
		else
		{
			LevelInfo currentLevel = LevelManager.Instance.CurrentLevel;
			// The splash and store path stay on when mainContent is null or locked.
			bool showSplash = true;
			ContentPack mainContent = LevelManager.Instance.mainContent;
			if(mainContent != null && !mainContent.IsLocked)
			{
				showSplash = false;
			}

			Texture splashTexture = null;
			if(showSplash)
			{
				splashTexture = currentLevel.levelCollection.endSplash;
			}

			// The action captures currentLevel and showSplash. The splash menu runs it when given
			// a texture; otherwise it runs right away.
			Action action = new Action(() =>
			{
				if(currentLevel.levelCollection.linkBuy != null && showSplash)
				{
					storeMenu.Enable(currentLevel.levelCollection.linkBuy);
				}
				else
				{
					levelSelectMenu.Enable(
						currentLevel.levelCollection,
						currentLevel.levelCollection.IndexOf(currentLevel)
					);
				}
			});
			Disable();
			inGameButtons.Disable();

			if(splashTexture != null)
			{
				splashMenu.Enable(
					splashTexture,
					action
				);
			}
			else
			{
				action();
			}
		}
	}

	/// <summary>
	/// Reloads the current level, then resumes it through OnResume.
	/// </summary>
	void OnRestart(GameObject obj)
	{
		if (SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("Pause");

		LevelManager.Instance.LoadLevel(LevelManager.Instance.CurrentLevel);
		OnResume(obj);
	}

	void OnShop(GameObject obj)
	{
		Disable();
		storeMenu.Enable(LevelManager.Instance.mainContent);
	}

	/// <summary>
	/// Hides this menu and the in-game buttons and opens level select at the current level's index
	/// in its collection. Invoke finds Play by its name string, so renaming Play stops the track
	/// from starting.
	/// </summary>
	void OnLevels(GameObject obj)
	{
		if (SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("Cancel");

		Disable();
		inGameButtons.Disable();

		LevelInfo level = LevelManager.Instance.CurrentLevel;

		levelSelectMenu.Enable(level.levelCollection, level.levelCollection.IndexOf(level));

		Invoke("Play", delay);
	}

	void OnEveryplay(GameObject obj)
	{
		// Level name and elapsed time are attached as metadata before playback.
		Everyplay.SetMetadata("level_name", LevelManager.Instance.CurrentLevel.name);
		Everyplay.SetMetadata("time_elapsed", LevelTimer.Instance.Elapsed);

		Everyplay.PlayLastRecording();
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
	
	/// <summary>
	/// Confirm plays its own sound and then runs the selected handler.
	/// </summary>
	void OnConfirm()
	{
		if (SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("Confirm");

		this.OnMainButtonClick(gameObject);
	}	
    #endregion

	/// <summary>
	/// Cancel leaves to level select, as Escape does in Update.
	/// </summary>
	void OnCancel()
	{
		if (SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("Cancel");

		this.OnLevels(gameObject);
	}

	void OnStart()
	{
		OnLevels(gameObject);
	}

    /// <summary>
    /// Play the preferred track
    /// </summary>
    void Play()
    {
        // Does nothing if there is no MusicManager or no preferred track.
        MusicManager Music = MusicManager.Instance;
        if (Music != null && preferredMusicTrack != null)
        {
            Music.Play(preferredMusicTrack);
        }
    }
}
