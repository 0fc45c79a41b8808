using System;
using System.Text.RegularExpressions;
using UnityEngine;
using SmartLocalization;


public class LevelGroupMenu : RotatingMenu
{
    public const string selectedItemSprite      = "active_graphic";
    public const string completedItemSprite     = "completed_graphic";
    public const string uncompletedItemSprite   = "uncomplete_graphic";
    public const string lockedItemSprite        = "locked_graphic";
    public const string lockedIconSprite        = "lock_icon";

    public const string selectedTextColor       = "ffffff";
    public const string completedTextColor      = "ffffff";
    public const string uncompletedTextColor    = "ffffff";
    public const string lockedTextColor         = "06262e";
    
    public const string titleFormat             = "{0}";
    public const string captionFormat           = " {0}/{1}";

    public MainMenu mainMenu;
    public LevelSelectMenu levelSelectMenu;
    public StoreMenu storeMenu;
    
    public GameObject backButton;
        
    public UILabel titleLabel;
    public UILabel captionLabel;

    bool mayPlaySound;


    #region Language Manager
    LanguageManager thisLanguageManager;
    #endregion

    protected override void Start()
    {
        base.Start();
        // Start runs once per component, so these handlers are not added twice.
        UIEventListener.Get(mainButton.gameObject).onClick += OnMainButtonClick;
        UIEventListener.Get(backButton.gameObject).onClick += OnBack;

        OnEnable();
    }

    protected override void Update()
    {
        base.Update();

        if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
        {
            OnBack(gameObject);
        }
    }

    private string FormatLevelString(string str)
    {
        /* 1.: Trim away the numbers that we do not want. */
        char[] charsToTrim = { '1', '2', '3', '4', '5', '6' };
        // TrimEnd keeps removing digits 1 to 6 until the last character is something else. For
        // example, "Dark Forest 12" becomes "Dark Forest " and then "DarkForest". The digits 0, 7,
        // 8 and 9 are kept.
        str = str.TrimEnd(charsToTrim);
        
        /* 2.: Remove all whitespace. */
        return Regex.Replace(str, @"\s+", String.Empty);
    }

    public void Enable()
    {
        NGUITools.SetActive(gameObject, true);
        // The Select call below then stays silent. Select sets this back to true, so later
        // rotations play the sound.
        mayPlaySound = false;    
        base.OnEnable();

        ClearItemButtons();

        LevelManager level = LevelManager.Instance;

        // Keep Selection within the buttons rebuilt below, since Select indexes itemButtons with
        // it.
        if (Selection >= level.GetLevelCollectionCount())
        {
            Selection = level.GetLevelCollectionCount() - 1;
        }

        for (int i = 0; i < level.GetLevelCollectionCount(); i ++)
        {
            LevelCollection levels = level.GetLevelCollection(i);

            string text = levels.IsLocked ? string.Empty : GetText(levels, false);
            string sprite = GetSprite(levels);
            string icon = levels.IsLocked ? lockedIconSprite : null;
            
            GameObject buttonObj = AddItemButton(text, sprite, OnItemClick, icon);
            
            if (levels.IsLocked)
            {
                // Locked groups show only the lock icon, so their label is hidden.
                buttonObj.GetComponentInChildren<UILabel>().enabled = false;
            }
        }

        Select(Selection);

		if (Game.IsJoystickEnabled) {
			// The back button is hidden for joystick play. Escape and OnCancel still go back.
			NGUITools.SetActive(backButton, false);
		}

    }

    public void Disable()
    {
        NGUITools.SetActive(gameObject, false);
    }

    void Select(int index)
    {
        if (SFXManager.Instance != null && mayPlaySound)
        {
            SFXManager.Instance.PlayOneTime("Rotate");
        }

        mayPlaySound = true;

        /* Restore the look of the previously selected level group. */
        LevelManager level = LevelManager.Instance;

        // Restore the old item using the old Selection. This must run before Selection is
        // reassigned.
        LevelCollection levels = level.GetLevelCollection(Selection);

        UISprite background = itemButtons[Selection].transform.Find("Background").GetComponentInChildren<UISprite>();

        /* Set the background sprite according to the level group's state. */
        background.spriteName = GetSprite(levels);
        itemButtons[Selection].GetComponentInChildren<UILabel>().text = GetText(levels, false);

        Selection = index;


        /* Get  the current levelsgroup */
        levels = level.GetLevelCollection(index);

        /* Get the sprite and set it on the background */
        background = itemButtons[Selection].transform.Find("Background").GetComponentInChildren<UISprite>();

        /* Set the background sprite to be the right one! */
        background.spriteName = selectedItemSprite;
        itemButtons[Selection].GetComponentInChildren<UILabel>().text = GetText(levels, true);

        /* Language Manager! */
        thisLanguageManager = LanguageManager.Instance;


        /* The title is used to build the localization key; FormatLevelString turns it into that key. */
        string titleKey = levels.title;


        // Take the last character of the untouched title before titleKey is replaced by the
        // trimmed key. An empty title makes Substring throw.
        string groupNumber = titleKey.Substring(titleKey.Length-1);

        /* 3.: Strip the trailing number and whitespace from the title to get the localization key. */
        titleKey = FormatLevelString(levels.title);

        /* 3.5.: Remove any whitespaces from the detection string at the end! */
        groupNumber = groupNumber.Replace(" ", String.Empty);


        /* Resets the level index */
        int number = 0;


        /* Check whether the last character of the title is one of the possible level numbers; it
         * represents the number of the level group name the player selected (ex: 1 from 1-1). */
        if (groupNumber.Contains("1") ||
            groupNumber.Contains("2") ||
            groupNumber.Contains("3") ||
            groupNumber.Contains("4") ||
            groupNumber.Contains("5") ||
            groupNumber.Contains("6"))
        {
            // Once the space is removed this is a single character that matched 1 to 6, so the
            // conversion cannot fail. A trailing space leaves it empty and number stays 0.
            number = Convert.ToInt32(groupNumber);            
        }


        /* Only a level index between 1 and 6 is shown after the title. */
        if (number >= 1 && number <= 6)
        {
            groupNumber = number.ToString();
        }
        /* Otherwise no number is shown. */
        else
        {
            groupNumber = string.Empty;
        }

        /* Set the two texts, one for the buttons level group name in the right language and the other line to display the 
         * number of how many swords you have found and the amount of level in the group. */
        titleLabel.text = string.Format(titleFormat, thisLanguageManager.GetTextValue("Localization." + titleKey) + " " + groupNumber);
        // The leading space in captionFormat separates the numbers from the localized "Completed"
        // text. Progress 4 of Length 10 gives " 4/10".
        string caption = string.Format(captionFormat, levels.Progress, levels.Length);

        /* Shows the localized progress text to the player */
        captionLabel.text = thisLanguageManager.GetTextValue("Localization." + "Completed") + caption;
    
    }


    void OnItemClick(GameObject obj)
    {
        int index = itemButtons.IndexOf(obj);
            
        // A click on another item only rotates to it. A click on the current item opens it.
        if(index != Selection)
        {
            Select(index);
        }
        else
        {
            OnMainButtonClick(gameObject);
        }
    }

    public void Forward()
    {
        // This wraps around: with 5 items, index 4 moves to 0.
        Select((Selection + 1) % itemButtons.Count);
    }

    public void Reverse()
    {
        if(Selection > 0)
        {
            Select(Selection - 1);
        }
        else
        {
            // This wraps from the first item to the last.
            Select(itemButtons.Count -1);
        }
    }

    void OnMainButtonClick(GameObject obj)
    {
        if (SFXManager.Instance != null)
        {
            SFXManager.Instance.PlayOneTime("Confirm");
        }

        LevelCollection levels = LevelManager.Instance.GetLevelCollection(Selection);

        Disable();

        // Locked groups open the store with that group instead of its level list.
        if (levels.IsLocked)
        {
            storeMenu.Enable(levels);
        }
        else
        {
            levelSelectMenu.Enable(levels, 0);
        }
    }

    void OnBack(GameObject obj)
    {
        if (SFXManager.Instance != null)
        {
            SFXManager.Instance.PlayOneTime("Cancel");
        }

        // Show the main menu before this one is hidden.
        NGUITools.SetActive(mainMenu.gameObject, true);

        Disable();
    }

    string GetSprite(LevelCollection levels)
    {
        string sprite = uncompletedItemSprite;

        // Locked takes priority over completed.
        if(levels.IsLocked)
        {
            sprite = lockedItemSprite;
        }
        else if(levels.Completed)
        {
            sprite = completedItemSprite;
        }

        return sprite;
    }
        
    string GetText(LevelCollection levels, bool selected)
    {
        string color = uncompletedTextColor;

        // The selected color wins over the locked and completed colors.
        if(selected)
        {
            color = selectedTextColor;
        }
        else if(levels.IsLocked)
        {
            color = lockedTextColor;
        }
        else if(levels.Completed)
        {
            color = completedTextColor;
        }

        // NGUI reads the leading [rrggbb] as a text color tag.
        return string.Format("[{0}]{1}", color, levels.title);
    }

    void OnSwipeLeft()
    {
        Forward();
    }

    void OnSwipeRight()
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
        OnMainButtonClick(gameObject);
    }

    void OnCancel()
    {
        OnBack(gameObject);
    }
}
