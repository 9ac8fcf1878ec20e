using UnityEngine;

/// <summary>
/// The menu music, played from this object's AudioSource.
/// </summary>
public class MusicContainer : MonoBehaviour
{
	private static MusicContainer _instance;

	void Awake()
	{
		_instance = this;
		audio.Play();
	}

	public static void StopMusic()
	{
		if (_instance)
			_instance.audio.Stop();
	}
}
