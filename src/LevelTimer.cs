/*
 * Adds each frame's time to a total while started; StartTimer, Stop and Reset act independently,
 * so Reset zeroes the count without stopping it.
 */
using UnityEngine;

/// <summary>
/// Counts the seconds spent playing the current level while it runs.
/// </summary>
public class LevelTimer : MonoBehaviour
{
	private static LevelTimer instance;

	public static LevelTimer Instance {
		get { return instance; }
	}

	private bool running;
	private float elapsed;

	public float Elapsed {
		get { return elapsed; }
	}

	void Awake()
	{
		if (instance != null)
		{
			Debug.LogError("Multiple LevelTimers present in the scene!", this);
		}

		// A later timer still replaces the earlier one as Instance, after the error is logged.
		instance = this;
	}

	void Update()
	{
		if (running)
		{
			elapsed += Time.deltaTime;
		}
	}

	public void StartTimer()
	{
		running = true;
	}

	public void Stop()
	{
		running = false;
	}

	public void Reset()
	{
		elapsed = 0f;
	}
}
