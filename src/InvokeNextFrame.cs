using System;
using System.Collections;
using UnityEngine;

public static class InvokeNextFrameExtension
{
	/// <summary>
	/// Runs the action on the next frame, as a coroutine on the given behaviour.
	/// </summary>
	public static void InvokeNextFrame(this MonoBehaviour behaviour, Action action)
	{
		behaviour.StartCoroutine(InvokeNextFrameRoutine(action));
	}

	static IEnumerator InvokeNextFrameRoutine(Action action)
	{
		yield return null;
		action();
	}
}
