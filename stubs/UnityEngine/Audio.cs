// Stand-in for the engine's audio: sources and listeners hold their settings and play nothing.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public float pitch = 1f;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play() { playing = true; }

		public void Pause() { playing = false; }
	}

	public class AudioListener : Behaviour { }
}
