using UnityEngine;

/// <summary>
/// Shows a texture over the whole screen until it is clicked or confirmed, then hides and runs the
/// action it was given.
/// </summary>
public class SplashMenu : MonoBehaviour
{
	public UIButton closeButton;
	public bool splashEnabled;

	Texture texture;
	System.Action onClose;

	void Awake()
	{
		UIEventListener.Get(closeButton.gameObject).onClick = OnClose;
	}

	public void Enable(Texture texture, System.Action onClose)
	{
		this.texture = texture;
		this.onClose = onClose;
		splashEnabled = true;

		NGUITools.SetActive(gameObject, true);
	}

	void OnGUI()
	{
		if (splashEnabled && texture != null)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture, ScaleMode.ScaleToFit);
		}
	}

	void OnClose(GameObject obj)
	{
		Close();
	}

	void OnConfirm()
	{
		Close();
	}

	/// <summary>
	/// The action is cleared before it runs, so it runs once even if it opens another splash.
	/// </summary>
	void Close()
	{
		splashEnabled = false;
		texture = null;
		NGUITools.SetActive(gameObject, false);

		System.Action action = onClose;
		onClose = null;

		if (action != null)
		{
			action();
		}
	}
}
