/*
 * Plays a clip at the origin and does nothing when the clip is null.
 */
using UnityEngine;

public static class SoundUtils
{
	public static void PlaySound(AudioClip clip)
	{
		if (clip != null)
		{
			AudioSource.PlayClipAtPoint(clip, Vector3.zero);
		}
	}
}
