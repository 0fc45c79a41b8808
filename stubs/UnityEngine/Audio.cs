// Stand-in for the Unity engine's scripting API: sound clips, sources and the listener; nothing is heard.
namespace UnityEngine
{
	/// <summary>A blank placeholder clip with a length in seconds.</summary>
	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool mute;
		bool playing;
		float playStart;

		/// <summary>A non-looping source stops once its clip's length has passed since Play.</summary>
		public bool isPlaying
		{
			get
			{
				if (playing && !loop && (clip == null || Time.time - playStart >= clip.length))
					playing = false;
				return playing;
			}
		}

		public void Play()
		{
			if (clip == null)
				return;
			playing = true;
			playStart = Time.time;
		}

		public void Stop() { playing = false; }
	}

	public class AudioListener : Behaviour
	{
	}
}
