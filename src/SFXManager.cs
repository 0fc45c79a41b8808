/*
 * Plays sound effects from a SoundCollection, either as temporary one-shot objects or as looping
 * AudioSources cached by name so they can be stopped later. The singleton is created on first
 * access from a Resources prefab, and a PlayerPrefs-backed mute flag blocks new playback. The two
 * InOrder methods are called repeatedly: they play a start clip once, wait its length in real
 * time, then keep a loop running, sharing their timing and flags with StopRollSound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SFXManager : MonoBehaviour {

	//Sfx muting
	private const string MUTEKEY = "settings-sfx-mute";

	const string prefabPath = "SFXManager"; //Path in resources

	public SoundCollection soundCollection;

	/// <summary>
	/// Looping sources added by PlaySound, keyed by sound name; PlaySound(string) does not start a
	/// name already present, and StopSound and StopAllSFX remove entries.
	/// </summary>
	Dictionary<string,AudioSource> audioSources;

	private static SFXManager instance;
	private AudioSource activeAudio;
	private AudioSource inactiveAudio;

	private float start;
	private float end;

	/// <summary>
	/// engineStarting marks the start clip as launched, engineStarted that its length has passed;
	/// both InOrder methods share them.
	/// </summary>
	private bool engineStarted;
	private bool engineStarting;
	private bool mute;
	/// <summary>
	/// firstTime is cleared when a roll start clip plays and set again when rollEnd plays; unique
	/// is cleared by PlaySoundsInOrder and set by StopSound.
	/// </summary>
	private bool firstTime = true;
	private bool unique = true;

	public static SFXManager Instance {
		get {
			AssertExistence ();
			return instance;
		}
	}

	/// <summary>
	/// Resources.Load returns null when no prefab exists at prefabPath; the instantiated copy's
	/// Awake also assigns instance.
	/// </summary>
	static void AssertExistence(){
		if (instance == null) {
			GameObject prefab = (GameObject)Resources.Load (prefabPath, typeof(GameObject));
			SFXManager manager = prefab.GetComponent<SFXManager> ();

			//Instantiate
			instance = Instantiate (manager);
		}
	}

	void Awake(){
		if (SFXManager.instance != null) {
			Debug.LogError ("Multiple SFXManagers present in the scene!", this);
		}

		SFXManager.instance = this;
		// PlayerPrefs.GetInt returns 0 for a missing key, so sounds start unmuted until Mute is
		// set to true.
		mute = Mute;

		audioSources = new Dictionary<string, AudioSource> ();

		activeAudio = gameObject.AddComponent<AudioSource> ();
		activeAudio.volume = 0;
		activeAudio.loop = true;

		inactiveAudio = gameObject.AddComponent<AudioSource> ();
		inactiveAudio.volume = 0;
		inactiveAudio.loop = true;
	}

	/// <summary>
	/// The mute field gates playback; Awake reads the saved value into it and this setter changes
	/// it.
	/// </summary>
	public bool Mute{
		get{
			return PlayerPrefs.GetInt(MUTEKEY) == 0 ? false : true;
		}
		set{
			PlayerPrefs.SetInt(MUTEKEY, value ? 1 : 0);

			if (value) {
				mute = true;
			} else {
				mute = false;
			}
		}
	}

	/// <summary>
	/// Each paused frame stops and destroys every cached sound; PlayOneTime objects are not in the
	/// dictionary and keep playing.
	/// </summary>
	void Update(){
		if (LevelManager.Instance != null && LevelManager.Instance.IsLevelPauzed) {
			StopAllSFX ();
		}
	}
		
	/// <summary>
	/// Plays a sound once without stopping the rest.
	/// </summary>
	public AudioSource PlayOneTime(string soundName){
		if (!mute) {
			SoundEvent soundEvent = soundCollection [soundName];

			AudioClip clip = soundEvent.clip;

			GameObject go = new GameObject ("TempAudio");
			AudioSource audio = go.AddComponent<AudioSource> ();
			audio.clip = clip;
			audio.volume = soundEvent.defaultVolume;
			audio.pitch = soundEvent.defaultPitch;

			audioSources.Add (soundName, audio);

			audio.Play ();

			// The temporary object is destroyed after the clip's length, but its dictionary entry
			// is removed right away, so it cannot be stopped by name.
			Destroy (go, clip.length);
			audioSources.Remove (soundName);

			return audio;
		}
		return null;
	}

	/// <summary>
	/// volume and pitch are positions from 0 to 1 within the event's ranges, not absolute values:
	/// with volumeRange (0.2, 0.6), volume 0.5 gives 0.4.
	/// </summary>
	public AudioSource PlayOneTime(string soundName, float volume, float pitch){
		if (!mute) {
			SoundEvent soundEvent = soundCollection [soundName];

			AudioClip clip = soundEvent.clip;

			GameObject go = new GameObject ("TempAudio");
			
			AudioSource audio = go.AddComponent<AudioSource> ();
			audio.clip = clip;
			audio.volume = soundEvent.GetVolume (volume);
			audio.pitch = soundEvent.GetPitch (pitch);

			audioSources.Add (soundName, audio);

			audio.Play ();

			Destroy (go, clip.length);
			audioSources.Remove (soundName);

			return audio;
		}
		return null;
	}

	public void PlaySound(string soundName){
		//Will play an audio clip if it exists and we are not in mute mode
		if (!mute && !audioSources.ContainsKey (soundName)) {
			SoundEvent soundEvent = soundCollection [soundName];
			if (soundEvent != null) {
				// The defaults are passed on as those 0-to-1 positions, so the overload maps them
				// through the event's ranges.
				PlaySound (soundName, soundEvent.defaultVolume, soundEvent.defaultPitch);
			}
		}
	}

	public void PlaySound(string soundName, float volume, float pitch){
		if (!mute) {
			
			SoundEvent soundEvent = soundCollection [soundName];

			AudioSource audio = null;

			if (audioSources.TryGetValue (soundName, out audio)) {
				// If audio exists
				audio.volume = soundEvent.GetVolume (volume);
				audio.pitch = soundEvent.GetPitch (pitch);
			} else {
				// If not, let's cache it
				if (soundEvent != null) {
					audio = gameObject.AddComponent<AudioSource> ();
					audio.clip = soundEvent.clip;

					audio.volume = soundEvent.GetVolume (volume);
					audio.pitch = soundEvent.GetPitch (pitch);

					audio.loop = true; //Otherwise on a newly created game the sfx crashing sound is stopped before it leaves the player

					audio.Play ();

					audioSources.Add (soundName, audio);
				}
			}
		}
	}

	public void StopSound(string soundName){
		AudioSource audio = null;

		if (audioSources.TryGetValue (soundName, out audio)) {
			audio.Stop ();
			audioSources.Remove (soundName);
			Destroy (audio);
		}

		unique = true;
	}

	public void StopAllSFX(){
		//for every sound effect left in the dictionary, stop it and clear the list.

		foreach (KeyValuePair<string, AudioSource> pair in audioSources) {
			pair.Value.Stop ();
			Destroy (pair.Value);
		}

		audioSources.Clear ();
	}
	public void StopRollSound(){
		activeAudio.mute = true;
		activeAudio.Stop();

		// Check whether or not something is already playing
		if (!audioSources.ContainsKey ("rollEnd") && !firstTime) {
			PlayOneTime ("rollEnd");
			firstTime = true;
		}
		

		engineStarted = false;
		engineStarting = false;
	}

	public void PlayRollSoundsInOrder(string startSoundName, string loopSoundName){
		if (!mute) {
			activeAudio.mute = false;
			// The start clip is launched only while the loop source is idle and no start is
			// pending; end becomes its finish time in real seconds.
			if (!activeAudio.isPlaying && !engineStarting) {
				SoundEvent startClip = soundCollection [startSoundName];
				start = Time.realtimeSinceStartup;
				end = start + startClip.clip.length;
				PlayOneTime (startSoundName);
				engineStarting = true;

				firstTime = false;
			}

			if (!engineStarted && Time.realtimeSinceStartup > end) {
				engineStarted = true;
			}

			if (engineStarted && !activeAudio.isPlaying) {

				SoundEvent loopClip = soundCollection [loopSoundName];
				activeAudio.volume = loopClip.defaultVolume;
				activeAudio.clip = loopClip.clip;
				activeAudio.pitch = loopClip.defaultPitch;
				activeAudio.Play ();

			}
		}
	}

	public void PlaySoundsInOrder( string startSoundName, string loopSoundName){
		if (!mute) {
			if (!engineStarting && unique) {
				SoundEvent startClip = soundCollection [startSoundName];
				start = Time.realtimeSinceStartup;
				end = start + startClip.clip.length;
				PlayOneTime (startSoundName);
				engineStarting = true;
				unique = false;
			}

			if (!engineStarted && Time.realtimeSinceStartup > end) {
				engineStarted = true;
			}

			if (engineStarted) {
				PlaySound (loopSoundName);
			}
		}
	}

	/// <summary>
	/// Fades linearly by real time, unaffected by Time.timeScale: from 0 to 1 over 2 s gives 0.25
	/// after 0.5 s; a duration of 0 sets the target at once.
	/// </summary>
	IEnumerator FadeRoutine(AudioSource audio, float from, float to, float duration){
		float start = Time.realtimeSinceStartup;
		float end = start + duration;

		while (Time.realtimeSinceStartup < end) {
			float t = Mathf.InverseLerp(start, end, Time.realtimeSinceStartup);
			audio.volume = Mathf.Lerp(from, to, t);

			yield return null;
		}

		audio.volume = to;
	}
}
