using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Uses two AudioSources to cross-fade when a new song is selected.
/// </summary>

public class MusicManager : MonoBehaviour {

	//Music muting
	private const string MUTEKEY = "settings-music-mute";


	public SoundCollection musicCollection;

	public bool shuffle = true;
	public bool loop = true;
	public bool autoPlay;
	public float fadeDuration = 1f;


	private List<AudioClip> playlist;
	private bool unMute;
	private int selectedTrack;
	private AudioSource activeAudio;
	private AudioSource inactiveAudio; //for cross-fading

	public static MusicManager Instance{
		get { return instance;}
	}

	private static MusicManager instance;


	/// <summary>
	/// A second instance only logs an error; it still replaces Instance.
	/// </summary>
	void Awake(){
		if(MusicManager.instance != null){
			Debug.LogError("Multiple MusicManagers present in the scene!", this);
		}

		MusicManager.instance = this;

		playlist = new List<AudioClip>();
		// The playlist is built here so Start can shuffle it; musicCollection must be assigned or
		// the foreach throws.
		CreatePlayList();

		// Both sources start silent; Play swaps them and fades one in while the other fades out.
		activeAudio = gameObject.AddComponent<AudioSource>();
		activeAudio.volume = 0;
		activeAudio.loop = loop;

		inactiveAudio = gameObject.AddComponent<AudioSource>();
		inactiveAudio.volume = 0;
		inactiveAudio.loop = loop;
	}

	void Start(){
		if (shuffle) {
			Shuffle(playlist);
		}
		if (autoPlay) {
			PlayNextTrack ();
		}
	}

	/// <summary>
	/// Wrapping past the end reshuffles, so each pass plays every clip once in a new order.
	/// </summary>
	void NextTrack(){
		selectedTrack++;

		if (selectedTrack >= playlist.Count) {
			if (shuffle) {
				Shuffle (playlist);
			}
			selectedTrack = 0;
		}
	}


	public bool Mute{
		get{
			// An unset key reads as 0, so music starts unmuted.
			return PlayerPrefs.GetInt(MUTEKEY) == 0 ? false : true;
		}
		set{
			PlayerPrefs.SetInt(MUTEKEY, value ? 1 : 0);

			if (value) {
				activeAudio.Stop ();
				inactiveAudio.Stop ();
			} else {
				// unMute makes Play restart the current clip, which it would otherwise skip as
				// already active.
				unMute = true;
				PlayCurrentTrack ();
			}
		}
	}


	//We assure that the music always starts playing in a random order
	private void Shuffle(IList list)  
	{
		System.Random rng = new System.Random();
		int n = list.Count;
		// k runs from 0 to n, so an element may also stay at its own index.
		while (n > 1) {
			n--;
			int k = rng.Next(n + 1);
			object value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}

	void PlayCurrentTrack(){
		//Checks if we need to start the music when starting a new game or in unmute
		if (activeAudio.clip != null && !Mute) {
			Play(activeAudio.clip);
		}
	}


	[ContextMenu("PlayNextTrack")]
	/// <summary>
	/// For every clip in the playlist it will add a song that is played in a shuffle order or played in the order defined in the playlist.
	/// It will stop playing and go back to the first song in the list based on looping or not.
	/// </summary>
	public void PlayNextTrack(){
		// With an empty playlist nothing plays, and NextTrack keeps selectedTrack at 0.
		if (selectedTrack < playlist.Count) {
			Play(playlist[selectedTrack]);
		}
		NextTrack ();
	}


	public void Play(AudioClip track){
		// Asking for the clip that is already active does nothing unless an unmute is pending.
		if (track != activeAudio.clip || unMute) {
			// The musicmanager checks if a song has already been played before it starts playing.
			// During the loading screen at the start of the game we therefore unmute the song since the menu song is faded out upon playing.
			unMute = false;

			// Swap the audiosources for fading
			AudioSource cache = activeAudio;
			// The old active source becomes inactive and fades out from its current volume.
			activeAudio = inactiveAudio;
			inactiveAudio = cache;

			// Reset the fade state of the newly activated source
			activeAudio.volume = 0;

			// Assign the new track to play
			activeAudio.clip = track;

			// Get volume from the event if it is in the MusicCollection added to the inspector.
			float defaultVol = 0.5f;
			SoundEvent songVolume = FindSongInCollection(track);
			if (songVolume != null) {
				defaultVol = songVolume.defaultVolume;
			} 

			// While muted the clip is still assigned, so PlayCurrentTrack can restart it on
			// unmute.
			if (!Mute) {
				//Play audio and crossfade
				activeAudio.Play ();

				// Stops fades left from an earlier switch so they don't fight these two.
				StopAllCoroutines();
				StartCoroutine (FadeRoutine (activeAudio, activeAudio.volume, defaultVol, fadeDuration));
				StartCoroutine (FadeRoutine (inactiveAudio, inactiveAudio.volume, 0, fadeDuration));
			}

		}
	}

	IEnumerator FadeRoutine(AudioSource audio, float from, float to, float duration){
		// Uses real time, so fades still run while Time.timeScale is 0.
		float start = Time.realtimeSinceStartup;
		float end = start + duration;

		while (Time.realtimeSinceStartup < end) {
			float t = Mathf.InverseLerp(start, end, Time.realtimeSinceStartup);
			audio.volume = Mathf.Lerp(from, to, t);

			yield return null;
		}

		// Sets the exact target, since the last frame's t stays below 1; with zero duration this
		// is the only step.
		audio.volume = to;
	}

	SoundEvent FindSongInCollection(AudioClip track){
		for (int i = 0; i < musicCollection.sounds.Length; i++) {
			SoundEvent soundEvent = musicCollection.sounds [i];

			if (soundEvent.clip == track) {
				//found track
				return soundEvent;
			}
		}

		return null;
	}

	void CreatePlayList(){
		foreach (SoundEvent soundEvent in musicCollection) {
			playlist.Add(soundEvent.clip);
		}
	}
}
