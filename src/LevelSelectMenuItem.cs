/*
 * One entry in the level picker. Init links the entry to its LevelSelectMenu and wires two
 * buttons: the background button asks the menu to select this item, and the main button plays it
 * once focused. Focus and UnFocus swap the main button sprite, toggle the background button and
 * tween the scale. While unfocused, the inner wheel spins by real elapsed time.
 */
using UnityEngine;

public class LevelSelectMenuItem : MonoBehaviour
{
	public UIButton mainButton;
	public UIButton backGroundButton;
	public UILabel titleLabel;
	public UILabel numberLabel;
	public UILabel captionLabel;
	public UISprite awardSprite;
	public Transform outerWheel;
	public Transform innerWheel;
	public string focusedMainButtonSprite = "playbutton_action_graphic";
	public string unfocusedMainButtonSprite = "playbutton_active_graphic";
	public float innerWheelRotationSpeed = 10.0f;
	
	public Vector3 normalSize = new Vector3(1.0f, 1.0f, 1.0f);
	public Vector3 focusedSize = new Vector3(1.1f, 1.1f, 1.1f);
	
	float tweenDuration = 0.5f;
	
	LevelSelectMenu parent;
	
	bool focused = false;
		
	void Update()
	{
		// Real time keeps the wheel turning even when Time.timeScale is 0.
		float delta = Time.realtimeSinceStartup - lastRealTime;
		
		if(!focused)
			innerWheel.Rotate(0.0f, 0.0f, innerWheelRotationSpeed * delta, Space.Self);
		
		lastRealTime = Time.realtimeSinceStartup;
	}
	
	float lastRealTime = 0.0f;
	
	public void Init(LevelSelectMenu parent)
	{
		this.parent = parent;
		// The first Update turns the wheel by the time since now, not since 0.
		lastRealTime = Time.realtimeSinceStartup;
		UIEventListener.Get(backGroundButton.gameObject).onClick = OnFocus;
		UIEventListener.Get(mainButton.gameObject).onClick = OnPlay;
		
		UnFocus();
	}
	
	public void Focus()
	{
		NGUITools.SetActive(gameObject, true);
		focused = true;
		// Disabled while focused, so the background button cannot select this item again.
		backGroundButton.isEnabled = false;
		mainButton.GetComponentInChildren<UISprite>().spriteName = focusedMainButtonSprite;
		TweenScale.Begin(gameObject, tweenDuration, focusedSize);
	}
	
	public void UnFocus()
	{
		focused = false;
		backGroundButton.isEnabled = true;
		UISprite tmpSpr = mainButton.GetComponentInChildren<UISprite>();
		if(tmpSpr != null)
		{
			tmpSpr.spriteName = unfocusedMainButtonSprite;
		}
		TweenScale.Begin(gameObject, tweenDuration, normalSize);
	}
	
	void OnFocus(GameObject obj)
	{
		parent.OnItemClick(this);
	}
	
	public void OnPlay(GameObject obj)
	{
		// The first tap on an unfocused item only selects it; a second tap plays it.
		if(focused)
		{
			parent.OnPlay();
		}
		else
		{
			OnFocus(obj);
		}
	}
}
