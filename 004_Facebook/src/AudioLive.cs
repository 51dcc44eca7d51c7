using UnityEngine;

/// <summary>
/// Plays the game's sound clips.
/// </summary>
public class AudioLive : MonoSingleton<AudioLive>
{
	/// <summary>
	/// Plays the clip at Sounds/name once; with isOneShot it overlaps what is playing.
	/// </summary>
	public static void PlayClip(string name, bool isOneShot = false)
	{
		AudioClip clip = Resources.Load<AudioClip>("Sounds/" + name);
		AudioSource source = instance.GetComponent<AudioSource>();
		if (source == null)
			source = instance.gameObject.AddComponent<AudioSource>();
		if (isOneShot)
		{
			source.PlayOneShot(clip);
		}
		else
		{
			source.clip = clip;
			source.Play();
		}
	}

	/// <summary>
	/// Plays the sound effect at Sounds/name over whatever is playing.
	/// </summary>
	public static void PlayFxMusic(string name)
	{
		PlayClip(name, true);
	}
}
