using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sound clips: effects over one another, and one background music that loops.
/// </summary>
public class AudioLive : MonoSingleton<AudioLive>
{
	// Clips loaded from Sounds/, kept until UnloadClips.
	Dictionary<string, AudioClip> m_Clips = new Dictionary<string, AudioClip>();
	AudioSource m_Fx;
	AudioSource m_Bgm;
	string m_BgmName;

	AudioSource Fx
	{
		get
		{
			if (m_Fx == null)
				m_Fx = gameObject.AddComponent<AudioSource>();
			return m_Fx;
		}
	}

	AudioSource Bgm
	{
		get
		{
			if (m_Bgm == null)
			{
				m_Bgm = gameObject.AddComponent<AudioSource>();
				m_Bgm.loop = true;
			}
			return m_Bgm;
		}
	}

	static AudioClip GetClip(string name)
	{
		AudioClip clip;
		if (!instance.m_Clips.TryGetValue(name, out clip) || clip == null)
		{
			clip = Resources.Load<AudioClip>("Sounds/" + name);
			instance.m_Clips[name] = clip;
		}
		return clip;
	}

	/// <summary>
	/// Plays the clip at Sounds/name once; with isOneShot it overlaps what is playing.
	/// </summary>
	public static void PlayClip(string name, bool isOneShot = false)
	{
		PlayClip(GetClip(name), isOneShot);
	}

	public static void PlayClip(AudioClip clip, bool isOneShot = false)
	{
		AudioSource source = instance.Fx;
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
	/// Plays the sound effect at Sounds/name, over whatever is playing unless isOneShot is false.
	/// </summary>
	public static void PlayFxMusic(string name, bool isOneShot = true)
	{
		PlayClip(name, isOneShot);
	}

	public static void PlayFxMusic(AudioClip clip)
	{
		PlayClip(clip, true);
	}

	/// <summary>
	/// Changes the background music to Sounds/name: the one playing fades out over fadeOutTime, the new one loops
	/// and fades in over fadeInTime. The music already playing goes on.
	/// </summary>
	public static void PlayBgMusic(string name, float fadeOutTime, float fadeInTime = 0f)
	{
		if (instance.m_BgmName == name)
			return;
		instance.m_BgmName = name;
		instance.StopAllCoroutines();
		instance.StartCoroutine(instance.ChangeBgm(GetClip(name), fadeOutTime, fadeInTime));
	}

	IEnumerator ChangeBgm(AudioClip clip, float fadeOutTime, float fadeInTime)
	{
		AudioSource source = Bgm;
		if (source.clip != null)
			yield return Fade(source, source.volume, 0f, fadeOutTime);
		source.clip = clip;
		source.volume = 0f;
		source.Play();
		yield return Fade(source, 0f, 1f, fadeInTime);
	}

	static IEnumerator Fade(AudioSource source, float from, float to, float time)
	{
		for (float t = 0f; t < time; t += Time.unscaledDeltaTime)
		{
			source.volume = Mathf.Lerp(from, to, t / time);
			yield return null;
		}
		source.volume = to;
	}

	/// <summary>
	/// Drops the loaded clips but the background music's; they load again when played.
	/// </summary>
	public static void UnloadClips()
	{
		AudioClip bgm = instance.Bgm.clip;
		foreach (AudioClip clip in instance.m_Clips.Values)
		{
			if (clip != null && clip != bgm)
				Resources.UnloadAsset(clip);
		}
		instance.m_Clips.Clear();
		if (instance.m_BgmName != null && bgm != null)
			instance.m_Clips[instance.m_BgmName] = bgm;
	}
}
