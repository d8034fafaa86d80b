// Plain stand-in of the Unity engine's audio: blank placeholder clips of a given length, played by
// sources that keep their state; nothing is heard.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public readonly float length;

		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}
}
