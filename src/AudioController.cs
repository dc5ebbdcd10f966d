using UnityEngine;

public class AudioController
{
	public static void PlayStream (AudioSource source, AudioClip clip, bool loop = false)
	{
		source.clip = clip;
		source.loop = loop;
		source.Play ();
	}

	/// <summary>
	/// Leaves a source that already plays the clip alone, so the music does not start over.
	/// </summary>
	public static void PlayMusic (AudioSource source, AudioClip clip, bool loop)
	{
		if (source.isPlaying && source.clip == clip)
			return;
		PlayStream (source, clip, loop);
	}
}
