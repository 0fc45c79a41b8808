// Stand-in for the NGUI user-interface toolkit: widgets, buttons, event listeners, tweens and the camera's click/press entry points.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
}

public class UILabel : UIWidget
{
	public string text;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UIButton : MonoBehaviour
{
	/// <summary>A disabled button takes no click or press from UICamera.</summary>
	public bool isEnabled = true;
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}

	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}

	void OnPress(bool pressed)
	{
		if (onPress != null) onPress(gameObject, pressed);
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	const float ScrollScale = 100;

	/// <summary>Each direct child of this panel moves up by delta * 100.</summary>
	public void Scroll(float delta)
	{
		float dy = delta * ScrollScale;
		for (int i = 0; i < transform.childCount; i++) Move(transform.GetChild(i), dy);
	}

	static void Move(Transform t, float dy)
	{
		Vector3 p = t.localPosition;
		p.y += dy;
		t.localPosition = p;
	}
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	public static void SetActiveChildren(GameObject go, bool state)
	{
		for (int i = 0; i < go.transform.childCount; i++) go.transform.GetChild(i).gameObject.SetActive(state);
	}
}

public class TweenScale : MonoBehaviour
{
	Vector3 from, to;
	float duration, startTime;

	/// <summary>Scales go from its current scale to scale over duration seconds of real time.</summary>
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = go.GetComponent<TweenScale>();
		if (tween == null) tween = go.AddComponent<TweenScale>();
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.duration = duration;
		tween.startTime = Time.realtimeSinceStartup;
		tween.enabled = duration > 0;
		if (duration <= 0) go.transform.localScale = scale;
		return tween;
	}

	void Update()
	{
		float t = duration > 0 ? (Time.realtimeSinceStartup - startTime) / duration : 1;
		if (t >= 1)
		{
			transform.localScale = to;
			enabled = false;
			return;
		}
		transform.localScale = Vector3.Lerp(from, to, t);
	}
}

/// <summary>The pointer side of NGUI, driven by the host: clicks and presses on objects.</summary>
public static class UICamera
{
	public static void Click(GameObject go)
	{
		if (Accepts(go)) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	public static void Press(GameObject go, bool pressed)
	{
		if (Accepts(go)) go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
	}

	static bool Accepts(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		UIButton button = go.GetComponent<UIButton>();
		return button == null || button.isEnabled;
	}
}
