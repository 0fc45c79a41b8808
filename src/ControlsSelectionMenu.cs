/*
 * Lets the player pick a control scheme from a row of buttons cloned from one template, one clone
 * per entry in InputManager's selectable schemes. The chosen index lives in a field and is
 * mirrored into InputManager.PreferredControlScheme by the Selection setter, which also
 * re-highlights the buttons. Forward and Reverse cycle through the schemes with wrap-around. While
 * enabled, the menu loads the controls level, unpauses it, shows the help overlay and hides the
 * background camera, and OnDisable undoes those steps. Back, by button or Escape, unloads the
 * level and hands control back to the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using iO;

public class ControlsSelectionMenu : MonoBehaviour
{
    public Camera backgroundCamera;
    public MainMenu mainMenu;

    public GameObject backButton;


    public GameObject itemButton;


    public string normalItemSprite = "optional_graphic";

    public string activeItemSprite = "active_graphic";

    public float itemButtonOffset = 300f;

	//----------------------------------------------------------------------------
	void Start() {
		
		// The buttons must exist before click handlers and focus are applied below, because both
		// index into itemButtons.
		SpawnItemButtons();
		
		UIEventListener.Get(backButton.gameObject).onClick = OnBack;

		// Forward and Reverse step from the stored scheme.
		selection = InputManager.Instance.PreferredControlScheme;

        for (int i = 0; i < itemButtons.Count; i++)
        {
            // Every clone shares OnItemButton, which tells them apart by their position in
            // itemButtons.
            UIEventListener.Get(itemButtons[i].gameObject).onClick = OnItemButton;

            FocusButton(InputManager.Instance.PreferredControlScheme);
        }	

		OnEnable();
	}

    //----------------------------------------------------------------------------
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape takes the same path as the back button.
            OnBack(this.gameObject);
        }
    }

    //----------------------------------------------------------------------------
    public void OnEnable()
    {
        LevelManager levelManager = LevelManager.Instance;

        levelManager.LoadControlsLevel();
        levelManager.IsLevelPauzed = false;

        InputManager.Instance.ShowHelpOverlay = true;
        InputManager.Instance.gameObject.SetActive(true);
        // The background camera stays off while the controls level is shown and is turned back on
        // in OnDisable.
        backgroundCamera.enabled = false;
    }


    //----------------------------------------------------------------------------
    public void OnDisable()
    {

        InputManager.Instance.gameObject.SetActive(false);
        InputManager.Instance.ShowHelpOverlay = false;
        LevelManager.Instance.UnloadLevel();
        backgroundCamera.enabled = true;

    }
	
    //----------------------------------------------------------------------------
	private void SpawnItemButtons()
    {
        int count = InputManager.Instance.selectableControlSchemes.Length;
        itemButtons = new List<GameObject>(count);
        for (int i = 0; i < count; i++)
        {
            GameObject button = (GameObject) Instantiate(itemButton.gameObject);
            // Clones copy the template's parent, local position and scale, so only their x
            // position differs.
            button.transform.parent = itemButton.transform.parent;
            button.transform.localPosition = itemButton.transform.localPosition;
            button.transform.localScale = itemButton.transform.localScale;
            Vector3 position = button.transform.localPosition;
            // This centres the row on local x 0. For example, with 3 schemes and an offset of 300
            // the buttons sit at -300, 0 and 300.
            position.x = i * itemButtonOffset - (count - 1) * itemButtonOffset * 0.5f;
            button.transform.localPosition = position;
            itemButtons.Insert(i, button);
        }
        Destroy(itemButton.gameObject);
        FocusButton(InputManager.Instance.PreferredControlScheme);
        NGUITools.SetActive(this.itemButton.gameObject, false);
    }

	//----------------------------------------------------------------------------
	private List<GameObject> itemButtons;

	//----------------------------------------------------------------------------
	public void OnBack(GameObject sender)
    {
		if (SFXManager.Instance != null) SFXManager.Instance.PlayOneTime("Cancel");

		LevelManager.Instance.UnloadLevel();
		NGUITools.SetActive(mainMenu.gameObject, true);
		NGUITools.SetActive(gameObject, false);

	}

    //----------------------------------------------------------------------------
    private int selection;

    //----------------------------------------------------------------------------
    private int Selection
    {
        get
        {
            return this.selection;
        }

        set
        {
            // Every change made through this property also saves the preference in InputManager
            // and moves the highlight.
            this.selection = value;
            InputManager.Instance.PreferredControlScheme = value;
            this.FocusButton(value);
        }
	}

    //----------------------------------------------------------------------------
    public void OnItemButton(GameObject sender)
    {
        // The button's index is the scheme index, because the buttons were inserted in scheme
        // order.
        this.Selection = this.itemButtons.IndexOf(sender);
    }

	//----------------------------------------------------------------------------
	private void FocusButton(int index) {
		
		// All buttons are reset to normal scale and sprite first, so only one stays highlighted.
		for (int i = 0; i < itemButtons.Count; i++) {
			
			TweenScale.Begin(itemButtons[i], 0.2f, Vector3.one);
            itemButtons[i].GetComponentInChildren<UISprite>().spriteName = normalItemSprite;
		}
		
		// The chosen button tweens to twice its size over 0.2 seconds. Index must be a valid
		// position in itemButtons.
		TweenScale.Begin(itemButtons[index], 0.2f, Vector3.one * 2);
        itemButtons[index].GetComponentInChildren<UISprite>().spriteName = activeItemSprite;
	}

    //----------------------------------------------------------------------------
    public void Forward()
	{
		// This wraps past the last button: with 3 buttons, 2 becomes (2+1)%3 = 0.
		this.Selection = ((this.Selection + 1) % this.itemButtons.Count);
	}
	
	//----------------------------------------------------------------------------
	public void Reverse()
	{
		if (this.Selection > 0)
		{
			this.Selection = this.Selection - 1;
		}
		else
		{
			// Stepping back from 0 wraps to the last index, for example 2 when there are 3
			// buttons.
			this.Selection = this.itemButtons.Count - 1;
		}
	}
}
