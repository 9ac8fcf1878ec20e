// Stand-in for the Unity engine (UnityEngine): sound plays nowhere; a source only knows whether it plays.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void PlayDelayed(float delay)
		{
			isPlaying = true;
		}

		public void PlayOneShot(AudioClip clip)
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public partial class Component
	{
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}
}
