using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A ring of item buttons around a main button. Items sit evenly spaced on a circle and the ring
/// turns, in real time, until the selected item is at the top.
/// </summary>
public class RotatingMenu : MonoBehaviour
{
	public UIButton mainButton;
	public GameObject itemTemplate;
	public Transform ring;

	public float radius = 200;
	public float turnSpeed = 8;

	public List<GameObject> itemButtons = new List<GameObject>();

	public int Selection { get; set; }

	// Current turn of the ring in degrees; item i is at the top when this is i * 360 / count.
	float angle;
	float lastRealtime;

	/// <summary>
	/// Items are parented to the ring, or to the menu itself when no ring is set.
	/// </summary>
	Transform Ring
	{
		get { return ring != null ? ring : transform; }
	}

	protected virtual void Start()
	{
	}

	protected void OnEnable()
	{
		// Real time keeps the ring turning while the game's time scale is 0.
		lastRealtime = Time.realtimeSinceStartup;
	}

	protected virtual void Update()
	{
		float now = Time.realtimeSinceStartup;
		float delta = now - lastRealtime;
		lastRealtime = now;

		if (itemButtons.Count == 0)
		{
			return;
		}

		// Turn the short way round, e.g. from the last item to the first.
		float difference = GetAngle(Selection) - angle;
		while (difference > 180f) difference -= 360f;
		while (difference < -180f) difference += 360f;

		if (Mathf.Abs(difference) < 0.01f)
		{
			angle += difference;
		}
		else
		{
			angle = Mathf.Lerp(angle, angle + difference, turnSpeed * delta);
		}

		ApplyRotation();
	}

	/// <summary>
	/// Adds a copy of itemTemplate to the ring and places all items again. A null iconSprite hides
	/// the icon. Called from the subclasses' Awake, so it only uses the serialized fields.
	/// </summary>
	public GameObject AddItemButton(string text, string backgroundSprite, UIEventListener.VoidDelegate onClick, string iconSprite)
	{
		GameObject item = (GameObject)Instantiate(itemTemplate);
		item.transform.parent = Ring;
		item.transform.localScale = itemTemplate.transform.localScale;

		item.transform.Find("Background").GetComponent<UISprite>().spriteName = backgroundSprite;
		item.GetComponentInChildren<UILabel>().text = text;

		Transform icon = item.transform.Find("Icon");
		if (icon != null)
		{
			if (iconSprite != null)
			{
				icon.GetComponent<UISprite>().spriteName = iconSprite;
			}
			else
			{
				NGUITools.SetActive(icon.gameObject, false);
			}
		}

		UIEventListener.Get(item).onClick = onClick;

		itemButtons.Add(item);
		PlaceItems();

		return item;
	}

	/// <summary>
	/// Removes one item. Selection stays on the same item; if that item was removed, the index is
	/// kept within the remaining items.
	/// </summary>
	public void RemoveItemButton(GameObject item)
	{
		int index = itemButtons.IndexOf(item);
		if (index < 0)
		{
			return;
		}

		itemButtons.RemoveAt(index);
		Destroy(item);

		if (index < Selection)
		{
			Selection--;
		}
		if (Selection >= itemButtons.Count && itemButtons.Count > 0)
		{
			Selection = itemButtons.Count - 1;
		}

		PlaceItems();
	}

	/// <summary>
	/// Removes every item. Selection is left as it was, for the caller to rebuild around.
	/// </summary>
	public void ClearItemButtons()
	{
		for (int i = 0; i < itemButtons.Count; i++)
		{
			Destroy(itemButtons[i]);
		}

		itemButtons.Clear();
	}

	/// <summary>
	/// Turns the ring at once so item index sits at the top.
	/// </summary>
	public void RotateTowardsInstantly(int index)
	{
		angle = GetAngle(index);
		ApplyRotation();
	}

	float GetAngle(int index)
	{
		if (itemButtons.Count == 0)
		{
			return 0f;
		}

		return index * 360f / itemButtons.Count;
	}

	/// <summary>
	/// Item i goes clockwise from the top at i * 360 / count degrees.
	/// </summary>
	void PlaceItems()
	{
		int count = itemButtons.Count;
		for (int i = 0; i < count; i++)
		{
			float radians = GetAngle(i) * Mathf.Deg2Rad;
			itemButtons[i].transform.localPosition = new Vector3(Mathf.Sin(radians) * radius, Mathf.Cos(radians) * radius, 0f);
		}

		ApplyRotation();
	}

	/// <summary>
	/// Turning the ring counter-clockwise by the item's angle brings it to the top. Items turn back
	/// by the same amount so their labels stay upright.
	/// </summary>
	void ApplyRotation()
	{
		Ring.localRotation = Quaternion.Euler(0f, 0f, angle);

		for (int i = 0; i < itemButtons.Count; i++)
		{
			itemButtons[i].transform.localRotation = Quaternion.Euler(0f, 0f, -angle);
		}
	}
}
