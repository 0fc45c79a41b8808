// Stand-in for the Everyplay gameplay-recording service: keeps the recording state and metadata, records nothing.
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
	static bool recording, paused;

	/// <summary>The metadata set since start, for tests to read.</summary>
	public static Dictionary<string, object> Metadata = new Dictionary<string, object>();

	public static bool IsSupported() { return true; }
	public static bool IsRecording() { return recording; }
	public static bool IsPaused() { return paused; }

	public static void StartRecording() { recording = true; paused = false; Debug.Log("Everyplay: start recording"); }
	public static void StopRecording() { recording = false; paused = false; Debug.Log("Everyplay: stop recording"); }

	public static void PauseRecording()
	{
		if (recording) paused = true;
		Debug.Log("Everyplay: pause recording");
	}

	public static void ResumeRecording()
	{
		paused = false;
		Debug.Log("Everyplay: resume recording");
	}

	public static void SetMetadata(string key, object value)
	{
		Metadata[key] = value;
		Debug.Log("Everyplay: metadata " + key + " = " + value);
	}

	public static void PlayLastRecording() { Debug.Log("Everyplay: play last recording (nothing was recorded)"); }
}
