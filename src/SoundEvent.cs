/*
 * Serializable description of one sound: the parameterless getters return the defaults, while the
 * float overloads pick a point in each range, so t = 0.25 on a range of (0.4, 0.8) gives 0.5.
 */
using UnityEngine;

/// <summary>
/// A simple class that handles random pitch / volume
/// </summary>

[System.Serializable]
public class SoundEvent {
	public string name;
	public AudioClip clip;

	public float defaultVolume;
	public float defaultPitch;

	public Vector2 volumeRange;
	public Vector2 pitchRange;

	public bool loop;

	public float GetVolume(){
		return defaultVolume;
	}

	public float GetPitch(){
		return defaultPitch;
	}

	public float GetVolume(float t){
		return Mathf.Lerp (volumeRange.x, volumeRange.y, t);
	}

	public float GetPitch(float t){
		return Mathf.Lerp (pitchRange.x, pitchRange.y, t);
	}
}
