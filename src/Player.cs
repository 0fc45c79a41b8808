using UnityEngine;

/// <summary>
/// The ball: the active control scheme rolls it, brakes it and grows or shrinks it between
/// minScale and maxScale.
/// </summary>
public class Player : MonoBehaviour
{
	private const string GROWCOUNTKEY = "player-grow-count";
	private const string SHRINKCOUNTKEY = "player-shrink-count";

	public float torque = 10f;
	public float brake = 5f;
	public float minScale = 0.5f;
	public float maxScale = 2f;
	public float scaleSpeed = 1f;		// Scale change per second at full input.

	public string rollStartSound = "rollStart";
	public string rollLoopSound = "rollLoop";

	public bool ended;
	public bool firstMoveDone;

	private bool died;
	private bool pauzed;
	private bool rolling;

	private bool hasTempScaleLimit;
	private float tempScaleLimit;

	private float torqueInput;
	private float brakeInput;
	private float scaleInput;

	public bool Died {
		get { return died; }
	}

	/// <summary>
	/// The uniform scale, read from the x axis.
	/// </summary>
	public float Scale {
		get { return transform.localScale.x; }
	}

	/// <summary>
	/// Input is read every frame; growing and shrinking happen here, turning and braking in
	/// FixedUpdate.
	/// </summary>
	void Update()
	{
		if (pauzed || ended || died)
		{
			return;
		}

		float torqueAxis = 0f;
		float brakeAxis = 0f;
		float scaleAxis = 0f;

		iO.InputManager inputManager = iO.InputManager.Instance;
		ControlScheme scheme = inputManager != null ? inputManager.ActiveControlScheme : null;
		if (scheme != null)
		{
			torqueAxis = scheme.GetTorqueAxis();
			brakeAxis = scheme.GetBrakeAxis();
			scaleAxis = scheme.GetScaleAxis();
		}

		// The level timer only starts with the first input, so waiting at the start is not
		// counted.
		if (!firstMoveDone && (torqueAxis != 0f || brakeAxis != 0f || scaleAxis != 0f))
		{
			firstMoveDone = true;
			if (LevelTimer.Instance != null)
			{
				LevelTimer.Instance.StartTimer();
			}
		}

		// Only the start of a grow or a shrink is counted, not every frame of it.
		if (scaleAxis > 0f && scaleInput <= 0f)
		{
			CountScaleStart(GROWCOUNTKEY, true);
		}
		else if (scaleAxis < 0f && scaleInput >= 0f)
		{
			CountScaleStart(SHRINKCOUNTKEY, false);
		}

		torqueInput = torqueAxis;
		brakeInput = brakeAxis;
		scaleInput = scaleAxis;

		UpdateScale();

		if (torqueInput != 0f)
		{
			rolling = true;
			if (SFXManager.Instance != null)
			{
				SFXManager.Instance.PlayRollSoundsInOrder(rollStartSound, rollLoopSound);
			}
		}
		else
		{
			StopRolling();
		}
	}

	void FixedUpdate()
	{
		if (pauzed || ended || died)
		{
			return;
		}

		// A positive axis rolls the ball to the right, which is a clockwise turn about z.
		if (torqueInput != 0f)
		{
			rigidbody.AddTorque(new Vector3(0f, 0f, -torqueInput * torque), ForceMode.Force);
		}

		if (brakeInput != 0f)
		{
			rigidbody.angularVelocity = Vector3.Lerp(rigidbody.angularVelocity, Vector3.zero, brakeInput * brake * Time.fixedDeltaTime);
		}
	}

	/// <summary>
	/// Grows or shrinks with the scale input; above the current maximum, such as after a new
	/// temporary limit, it shrinks down to that maximum.
	/// </summary>
	void UpdateScale()
	{
		float max = maxScale;
		if (hasTempScaleLimit && tempScaleLimit < max)
		{
			max = tempScaleLimit;
		}

		float scale = Scale;
		float step = scaleSpeed * Time.deltaTime;
		float newScale;

		if (scale > max)
		{
			newScale = Mathf.Max(max, scale - step);
		}
		else
		{
			newScale = Mathf.Clamp(scale + scaleInput * step, Mathf.Min(minScale, scale), max);
		}

		if (newScale != scale)
		{
			transform.localScale = new Vector3(newScale, newScale, newScale);
		}
	}

	/// <summary>
	/// Adds one to the running total kept under key and passes it to the achievements.
	/// </summary>
	void CountScaleStart(string key, bool grow)
	{
		int count = PlayerPrefs.GetInt(key, 0) + 1;
		PlayerPrefs.SetInt(key, count);

		AchievementManager achievementManager = LevelManager.Instance != null ? AchievementManager.GetInstance() : null;
		if (achievementManager != null)
		{
			if (grow)
			{
				achievementManager.OnPlayerGrow(count);
			}
			else
			{
				achievementManager.OnPlayerShrink(count);
			}
		}
	}

	void StopRolling()
	{
		if (rolling)
		{
			rolling = false;
			if (SFXManager.Instance != null)
			{
				SFXManager.Instance.StopRollSound();
			}
		}
	}

	/// <summary>
	/// Input held when the player stops taking it is forgotten, so it does not carry over.
	/// </summary>
	void ClearInput()
	{
		torqueInput = 0f;
		brakeInput = 0f;
		scaleInput = 0f;
		StopRolling();
	}

	void OnDisable()
	{
		ClearInput();
	}

	public void Die()
	{
		if (died)
		{
			return;
		}

		died = true;
		ClearInput();

		if (LevelManager.Instance != null && LevelManager.Instance.CurrentLevel != null)
		{
			LevelManager.Instance.LoadLevel(LevelManager.Instance.CurrentLevel);
		}
	}

	public void Pauze()
	{
		pauzed = true;
		ClearInput();
	}

	public void UnPauze()
	{
		pauzed = false;
	}

	public void SetTempScaleLimit(float max)
	{
		hasTempScaleLimit = true;
		tempScaleLimit = max;
	}

	public void RemoveTempScaleLimit()
	{
		hasTempScaleLimit = false;
	}

	/// <summary>
	/// Puts the player at the destination; without keepVelocity it also comes to a stop.
	/// </summary>
	public void Teleport(Vector3 from, Vector3 to, bool keepVelocity)
	{
		transform.position = to;
		rigidbody.position = to;

		if (!keepVelocity)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
	}
}
