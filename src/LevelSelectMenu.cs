/*
 * Drives a scrolling level picker. Enable builds one item per level in a collection and places
 * them along deltaPos from itemOrigin. It then focuses the chosen index, preloads that level into
 * a preview camera, and shows the store button only for locked collections. Setting Selection
 * unfocuses the old item, plays a direction sound, preloads the new level and starts a smooth
 * slide. Held up/down buttons set flags that Update turns into one step per 0.21 s, gated by
 * coroutineUpDownStarted. OnPlay sends locked collections to the store; otherwise it disables the
 * menu and loads the level, directly or after a splash screen.
 */
using UnityEngine;
using System.Collections;
using SmartLocalization;
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class LevelSelectMenu : MonoBehaviour
{
	public const string titleLabelFormat = "{0}";
	/// <summary>
	/// Appended after the localized best-time text, so a best time of 12.3 shows as ": 12.30".
	/// </summary>
	public const string captionLabelCompleted = ": {0:0.00}";
	public const string captionLabelUncompleted = "";

	const string goldAwardSprite = "medal_gold";
	const string silverAwardSprite = "medal_silver";
	const string bronzeAwardSprite = "medal_bronze";
	
	public Camera backgroundCamera;
	public LevelGroupMenu levelGroupMenu;
	public StoreMenu storeMenu;
	public InGameButtons inGameButtons;
	public SplashMenu splashMenu;
	
	public UIButton backButton;
	public UIButton levelSelectUpButton;
	public UIButton levelSelectDownButton;
    public UIButton storeButton;
	
	public LevelSelectMenuItem itemPrefab;
	
	public Transform itemOrigin;
	/// <summary>
	/// Normalized viewport rect given to the preview camera: it starts 20% in from the left and
	/// bottom and spans 80% of the width and height.
	/// </summary>
	public Rect previewArea = new Rect(0.2f, 0.2f, 0.8f, 0.8f);
	
	public float slideDuration = 0.2f;
	/// <summary>
	/// Offset per step of distance from the focused slot; an item i steps away sits at itemOrigin
	/// plus i times this.
	/// </summary>
	public Vector3 deltaPos = Vector3.one;
	/// <summary>
	/// Multiplied by the squared distance, so items shrink the same amount on either side of the
	/// focused one.
	/// </summary>
	public float deltaScale = -0.2f;
	
	public UISprite lockedSprite;	
	
	List<LevelSelectMenuItem> items = new List<LevelSelectMenuItem>();
	
	LevelCollection currentLevelCollection;
	
	/// <summary>
	/// Index into both items and currentLevelCollection, which line up one to one because Enable
	/// adds one item per level in order.
	/// </summary>
	int selection = 0;
	/// <summary>
	/// Fractional scroll position that SlideTowardsRoutine animates; it passes through values such
	/// as 2.5 between whole indices.
	/// </summary>
	float currentPosition = 0.0f;
	
	public AudioClip preferredMusicTrack;
	
	const float delay = 0.01f;
	
	bool upPressed = false;
	bool downPressed = false;
	/// <summary>
	/// True while an up/down step coroutine is waiting out its 0.21 s; it also stops SlideTowards
	/// from calling StopAllCoroutines and killing that step.
	/// </summary>
	bool coroutineUpDownStarted = false;
	
	SmartLocalization.LanguageManager thisLanguageManager;
	
	void Awake()
	{
		thisLanguageManager = LanguageManager.Instance;
		
		UIEventListener.Get(backButton.gameObject).onClick= OnBack;
		UIEventListener.Get(storeButton.gameObject).onClick = OnStore;
		UIEventListener.Get(levelSelectUpButton.gameObject).onPress = OnLevelSelectUpPressed;
		UIEventListener.Get(levelSelectDownButton.gameObject).onPress = OnLevelSelectDownPressed;
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			OnBack(gameObject);
		}
		
		// The flag is cleared only when the step coroutine ends, so holding a button repeats one
		// step every 0.21 s.
		if(upPressed && !coroutineUpDownStarted)
		{
			coroutineUpDownStarted = true;
			StartCoroutine(OnLevelSelectUp());
		}
		
		if(downPressed && !coroutineUpDownStarted)
		{
			coroutineUpDownStarted = true;
			StartCoroutine(OnLevelSelectDown());
		}		
	}
	
	public void Enable(LevelCollection levels, int selection)
	{
		NGUITools.SetActive(gameObject, true);
		
		if(Game.IsJoystickEnabled)
		{
			NGUITools.SetActive(backButton.gameObject, false);
			NGUITools.SetActive(levelSelectUpButton.gameObject, false);
			NGUITools.SetActive(levelSelectDownButton.gameObject, false);
		}
		
		RemoveAll();
		currentLevelCollection = levels;
		
		for(int i = 0; i < levels.Length; ++i)
		{
			AddLevel(levels[i]);
		}
		
		// this.selection still holds the previous selection here; if the new list is shorter, both
		// it and the requested index are reset to 0 so the UnFocus below has a valid item.
		if(this.selection >= items.Count)
		{
			this.selection = 0;
			selection = 0;
		}
		
		items[this.selection].UnFocus();

		this.selection = selection;
		// Places items at once without animation; an offset of -selection puts the selected item
		// at itemOrigin.
		RepositionItems(-selection);
		currentPosition = selection;
		items[selection].Focus();
		
		Preview();

		lockedSprite.enabled = levels.IsLocked;
        NGUITools.SetActive(storeButton.gameObject, levels.IsLocked);
		
        Invoke("Play", delay);
	}
	
	public void Disable()
	{
		// Deactivating stops a running up/down step before it clears its flag, so it is cleared here.
		coroutineUpDownStarted = false;
		LevelManager.Instance.UnloadLevel();
		NGUITools.SetActive(gameObject, false);
	}
	
	string FormatStringKey(string keyWithSpaces)
	{
		// Strips all whitespace, so a level named "Level One" is looked up under
		// "Localization.LevelOne".
		return Regex.Replace(keyWithSpaces, @"\s+", string.Empty);
	}
	
	void AddLevel(LevelInfo level)
	{
		LevelSelectMenuItem newLevel = (LevelSelectMenuItem)Instantiate(itemPrefab);
		newLevel.transform.parent = this.transform;
		newLevel.transform.localScale = Vector3.one;
		newLevel.numberLabel.text = level.number;
		
		// Only levels of the collection named "Demo" take their titles from localization; other
		// levels show the raw name.
		if(level.levelCollection.name == "Demo")
		{
			newLevel.titleLabel.text = string.Format(titleLabelFormat, thisLanguageManager.GetTextValue("Localization." + FormatStringKey(level.name)));
		}
		else
		{
			newLevel.titleLabel.text = string.Format(titleLabelFormat, level.name);
		}
		
		// An uncompleted level gets an empty caption.
		newLevel.captionLabel.text = level.Completed ? thisLanguageManager.GetTextValue("Localization.BestTime") + string.Format(captionLabelCompleted, level.BestTime) : string.Empty;
			
		SetAwardSprite(newLevel.awardSprite, level.Award);		
		items.Add(newLevel);
		newLevel.Init(this);
	}
	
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
			
		default:
			sprite.enabled = false;
			break;
		}
	}
	
	void RemoveAll()
	{
		for(int i = 0; i < items.Count; ++i)
		{
			Destroy(items[i].gameObject);
		}
		
		// Destroy takes effect later, but clearing the list now makes new items start again at
		// index 0.
		items.Clear();
	}
	
	void RepositionItems(float offset)
	{
		for(int i = 0; i < items.Count; ++i)
		{
			Vector3 newLocalPos = itemOrigin.localPosition + deltaPos * (i + offset);
			
			// With itemOrigin at z 0 and deltaPos.z of 1, selecting index 3 gives item 1 a z of
			// -2, so it is hidden, while item 2 at -1 stays shown. Items two or more steps behind
			// the focus are hidden this way.
			if(newLocalPos.z < deltaPos.z * -1.5f)
			{
				NGUITools.SetActive(items[i].gameObject, false);
			}
			else
			{
				NGUITools.SetActive(items[i].gameObject, true);
				
			    items[i].transform.localPosition = newLocalPos;
			
				// With deltaScale -0.2, a neighbour one step away gets origin scale minus 0.2 and
				// one two steps away gets minus 0.8.
				Vector3 newLocalSize = itemOrigin.localScale + Vector3.one * deltaScale * Mathf.Pow(i + offset, 2);
			    items[i].transform.localScale = newLocalSize;
			}
		}
	}
	
	public int Selection
	{
		get
		{
			return selection;
		}
		
		// Order matters: the old index is unfocused before it is overwritten. Setting the current
		// value plays no sound but still reloads the preview and restarts the slide.
		set
		{			
			items[selection].UnFocus();
			
			if(selection > value && SFXManager.Instance != null)
			{
				SFXManager.Instance.PlayOneTime("NavigateDown");
			}
			
			if(selection < value && SFXManager.Instance != null)
			{
				SFXManager.Instance.PlayOneTime("NavigateUp");
			}			
			
			selection = value;
			Preview();
			SlideTowards(selection);
			items[selection].Focus();
		}
	}
	
	public void OnItemClick(LevelSelectMenuItem item)
	{
		Selection = items.IndexOf(item);
	}
		
	public void Preview()
	{	
		// Loads the selected level for preview and turns on its preview camera in previewArea if
		// LevelManager returns one.
		LevelManager.Instance.PreLoadLevel(currentLevelCollection[selection]);
		
		PreviewCamera previewCamera = LevelManager.Instance.GetPreviewCamera();
		
		if(previewCamera != null)
		{
			previewCamera.camera.rect = previewArea;
			previewCamera.camera.enabled = true;
		}
	}
		
	public void OnPlay()
	{
		coroutineUpDownStarted = false;
		upPressed = false;
		downPressed = false;

		if ( currentLevelCollection.IsLocked )
		{
			OnStore( gameObject );
			return;
		}
		
		// Disable runs before loading, so the preview level is unloaded first.
		Disable();
		
		// Reads Selection when it runs, which can be after a splash screen rather than now.
		System.Action Loader = delegate() {
			
			LevelInfo thisLevel = currentLevelCollection[Selection];
			LevelManager.Instance.LoadLevel(thisLevel);
			
			inGameButtons.Enable();
			inGameButtons.UnPauzeGame();
			
			MusicChooser musicChooser = (MusicChooser)LevelManager.Instance.currentLevelRoot.GetComponentInChildren(typeof(MusicChooser));
			musicChooser.Initialise();
		};
		
		if(currentLevelCollection.startSplash == null)
		{
			Loader();
			return;
		}
		
		// The level number, parsed as a 1-based index into startSplash, decides the case. With
		// number "3" and two entries it loads directly; with five entries it uses startSplash[2]
		// if that entry is set.
		if(currentLevelCollection.startSplash.Length < Convert.ToInt16(currentLevelCollection[Selection].number))
		{
			Loader();
			return;
		}
		
		if(currentLevelCollection.startSplash[(Convert.ToInt16(currentLevelCollection[Selection].number))-1] != null)
		{
			// Loader is handed to the splash menu rather than run here.
			splashMenu.Enable(currentLevelCollection.startSplash[(Convert.ToInt16(currentLevelCollection[Selection].number))-1], Loader);
		}
		else
		{
			Loader();
		}
	}
	
	void OnBack(GameObject obj)
	{
		coroutineUpDownStarted = false;
		upPressed = false;
		downPressed = false;
		if(SFXManager.Instance != null)
		{
			SFXManager.Instance.PlayOneTime("Cancel");				
		}
		
		levelGroupMenu.Enable();
		Disable();
	}
	
	IEnumerator OnLevelSelectUp()
	{
		Forward();
		// Slightly longer than the default 0.2 s slideDuration, so a held button steps again only
		// after the previous slide's time has passed.
		yield return new WaitForSeconds(0.21f);
		coroutineUpDownStarted = false;
	}
	
	IEnumerator OnLevelSelectDown()
	{
		Reverse();
		yield return new WaitForSeconds(0.21f);
		coroutineUpDownStarted = false;
	}
	
	/// <summary>
	/// NGUI passes true on press and false on release; Update polls the flag rather than acting
	/// here.
	/// </summary>
	void OnLevelSelectUpPressed(GameObject obj,  bool state)
	{
		upPressed = state;
	}
	
	void OnLevelSelectDownPressed(GameObject obj,  bool state)
	{
		downPressed = state;
	}

	void OnStore(GameObject obj)
	{
		Disable();
		storeMenu.Enable(currentLevelCollection);
	}
	
	public void OnFocus(LevelSelectMenuItem obj)
	{
		int index= items.IndexOf(obj);
		Selection = index;
	}
	
	public void Forward()
	{
		// Does nothing at the last level; Reverse likewise does nothing at index 0.
		if(selection < currentLevelCollection.Length - 1)
		{
			SlideTowards(Selection + 1);
			Selection++;
		}
	}

	public void Reverse()
	{
		if(selection > 0)
		{
			SlideTowards(Selection - 1);					
			Selection--;
		}
	}
	
	void SlideTowards(int index)
	{
		// While a held-button step is running, earlier slides are not stopped and keep running
		// alongside the new one.
		if(!coroutineUpDownStarted)
		{
			StopAllCoroutines();
		}
		
		StartCoroutine(SlideTowardsRoutine(index));
	}
	
	/// <summary>
	/// Uses real time, so the slide runs even if Time.timeScale is 0. SmoothStep eases the motion:
	/// going from 2 to 3, halfway through gives 2.5.
	/// </summary>
	IEnumerator SlideTowardsRoutine(float index)
	{
		float from = currentPosition;
		float to = index;
		float start = Time.realtimeSinceStartup;
		float end = start + slideDuration;
		
		while(Time.realtimeSinceStartup < end)
		{
			float t = Mathf.InverseLerp(start, end, Time.realtimeSinceStartup);
			currentPosition = Mathf.SmoothStep(from, to, t);
			RepositionItems(-currentPosition);
			yield return null;
		}
		
		// The loop can end short of the target on its last frame, so the position snaps to the
		// exact index.
		currentPosition = to;
		RepositionItems(-currentPosition);
	}
	
	void OnSwipeDown()
	{
		Forward();
	}
	
	void OnSwipeUp()
	{
		Reverse();
	}
	
	void OnNext()
	{
		Forward();
	}
	
	void OnPrevious()
	{
		Reverse();
	}
	
	void OnConfirm()
	{
		// Confirming plays a sound that tapping the item's main button does not.
		if(SFXManager.Instance != null)
		{
			SFXManager.Instance.PlayOneTime("Confirm");
		}
		
		OnPlay();
	}
	
	void OnCancel()
	{
		OnBack(gameObject);
	}
	
	/// <summary>
	/// Called through Invoke from Enable after a short delay; it does nothing without a
	/// MusicManager or preferredMusicTrack.
	/// </summary>
	void Play()
	{
		MusicManager musicManager = MusicManager.Instance;
		
		if(musicManager != null && preferredMusicTrack != null)
		{
			musicManager.Play(preferredMusicTrack);
		}
	}
}
