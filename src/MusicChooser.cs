/*
 * Initialise schedules Play after 0.1 seconds via Invoke; Play passes preferredMusicTrack to the
 * MusicManager singleton when both exist.
 */
using UnityEngine;

public class MusicChooser : MonoBehaviour {

	const float delay = .1f;

	public AudioClip preferredMusicTrack;

	public void Initialise(){
		Invoke("Play",delay);
	}

	void Play(){
		MusicManager musicManager = MusicManager.Instance;
		if (musicManager != null && preferredMusicTrack != null) {
			musicManager.Play(preferredMusicTrack);
		}
	}


}
