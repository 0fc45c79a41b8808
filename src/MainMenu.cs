using UnityEngine;

/// <summary>
/// The title screen. Play opens the level groups, Controls and Info open their screens, and the
/// music and sound buttons toggle muting. The other menus return here by activating this object.
/// </summary>
public class MainMenu : MonoBehaviour
{
	public LevelGroupMenu levelGroupMenu;
	public ControlsSelectionMenu controlsMenu;
	public InfoMenu infoMenu;

	public UIButton playButton;
	public UIButton controlsButton;
	public UIButton infoButton;
	public UIButton musicButton;
	public UIButton sfxButton;

	void Start()
	{
		UIEventListener.Get(playButton.gameObject).onClick = OnPlay;
		UIEventListener.Get(controlsButton.gameObject).onClick = OnControls;
		UIEventListener.Get(infoButton.gameObject).onClick = OnInfo;
		UIEventListener.Get(musicButton.gameObject).onClick = OnMusic;
		UIEventListener.Get(sfxButton.gameObject).onClick = OnSFX;
	}

	void OnPlay(GameObject obj)
	{
		PlaySound("Confirm");

		levelGroupMenu.Enable();
		NGUITools.SetActive(gameObject, false);
	}

	void OnControls(GameObject obj)
	{
		PlaySound("Confirm");

		NGUITools.SetActive(controlsMenu.gameObject, true);
		NGUITools.SetActive(gameObject, false);
	}

	void OnInfo(GameObject obj)
	{
		PlaySound("Confirm");

		NGUITools.SetActive(infoMenu.gameObject, true);
		NGUITools.SetActive(gameObject, false);
	}

	void OnMusic(GameObject obj)
	{
		if (MusicManager.Instance != null)
		{
			MusicManager.Instance.Mute = !MusicManager.Instance.Mute;
		}

		PlaySound("Confirm");
	}

	/// <summary>
	/// The sound plays after the toggle, so it is heard only when sound was just turned on.
	/// </summary>
	void OnSFX(GameObject obj)
	{
		if (SFXManager.Instance != null)
		{
			SFXManager.Instance.Mute = !SFXManager.Instance.Mute;
		}

		PlaySound("Confirm");
	}

	void OnConfirm()
	{
		OnPlay(gameObject);
	}

	static void PlaySound(string soundName)
	{
		if (SFXManager.Instance != null)
		{
			SFXManager.Instance.PlayOneTime(soundName);
		}
	}
}
