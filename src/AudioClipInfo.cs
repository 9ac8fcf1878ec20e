/*
 * Wraps a serialized AudioClip, and the implicit conversion returns it wherever an AudioClip is
 * expected.
 */
using UnityEngine;

[System.Serializable]
public class AudioClipInfo
{
	[SerializeField] private AudioClip _clip;

	public static implicit operator AudioClip(AudioClipInfo info)
	{
		return info._clip;
	}
}
