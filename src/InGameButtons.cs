/*
 * Connects the pause and restart buttons, the R key and the level-completed event to
 * LevelManager's paused flag. Pausing sets the flag, pauses any Everyplay recording and
 * deactivates the input manager's object. Unpausing reverses this, disables the background camera
 * and resumes or starts recording. Start registers all handlers, so clicks and completion are only
 * handled after it runs.
 */
using UnityEngine;

public class InGameButtons : MonoBehaviour {

	public Camera backgroundCamera;

	public InGamePauzedMenu inGamePauzedMenu;
	
	public InGameCompletedMenu inGameCompletedMenu;

	public UIButton pauzeButton;
	public UIButton restartButton;

	// Use this for initialization
	void Start () {
		// Assigning onClick with "=" replaces any handler already set on these buttons rather than
		// adding to it.
		UIEventListener.Get(pauzeButton.gameObject).onClick = OnPauze;
		UIEventListener.Get(restartButton.gameObject).onClick = OnRestart;
       
		LevelManager.Instance.Completed += OnCompleted;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.R))
        	OnRestart();
	}
	
	/// <summary>
	/// Runs on going to the background and on returning; going to the background pauses the level,
	/// so the return call only logs and play stays paused until resumed.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		Debug.Log(pauseStatus);
		if (pauseStatus && !LevelManager.Instance.IsLevelPauzed)
			OnPauze(gameObject);
		else if (LevelManager.Instance.IsLevelPauzed)
			Debug.Log ("Game is paused");
	}
	
	void OnPauze(GameObject obj) {
		if (SFXManager.Instance != null)
			SFXManager.Instance.PlayOneTime("Pause");
			
		// One handler toggles: a paused level closes the menu and resumes, otherwise the menu
		// opens and play pauses.
		if (LevelManager.Instance.IsLevelPauzed) {
			inGamePauzedMenu.Disable();
			UnPauzeGame();
		}
		else {
			inGamePauzedMenu.Enable();
            PauzeGame();
		}
	} 
	
	void OnRestart() {
    	
		// Unpausing first resets the flag and reactivates input before the level reloads.
		if (LevelManager.Instance.IsLevelPauzed) {
			inGamePauzedMenu.Disable();
			UnPauzeGame();
        }
		
        LevelManager.Instance.LoadLevel(LevelManager.Instance.CurrentLevel);
    }
	
	void OnRestart(GameObject obj) {
		if (SFXManager.Instance != null)
			SFXManager.Instance.PlayOneTime("Pause");
			
        OnRestart();
    }
	
	public void Enable() {
		NGUITools.SetActive(gameObject, true);

		// Without touch and outside the web player, the object stays active but every child is
		// hidden.
		if (!Game.IsTouchEnabled && !Application.isWebPlayer)
			NGUITools.SetActiveChildren(gameObject, false);
	}
	public void Disable() {
		NGUITools.SetActive(gameObject, false);
	}
	
	void OnCompleted() {	
		// Setting the flag directly, not through PauzeGame, leaves input and recording as they
		// are.
		LevelManager.Instance.IsLevelPauzed = true;
					
		inGameCompletedMenu.Enable();
		
		Disable();
	}
	
	void OnCancel() {
		// Routes through OnPauze, so cancel toggles pause just like the button.
		OnPauze(gameObject);
	}
	
	public void PauzeGame() {
		LevelManager.Instance.IsLevelPauzed = true;
		
		if (Everyplay.IsRecording()) {
			Everyplay.PauseRecording();
		}
		
		iO.InputManager.Instance.gameObject.SetActive(false);
	}
	
	public void UnPauzeGame() {
    	LevelManager.Instance.IsLevelPauzed = false;

        iO.InputManager.Instance.gameObject.SetActive(true);
        backgroundCamera.enabled = false;
		
		// A paused recording is resumed; otherwise, where supported, a new one starts, even if
		// none was running before the pause.
		if (Everyplay.IsPaused()) {
			Everyplay.ResumeRecording();
		}
		else if (Everyplay.IsSupported()) {
			Everyplay.StartRecording();
		}
	}
}
