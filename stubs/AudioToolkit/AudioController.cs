// Stand-in for ClockStone Audio Toolkit (AudioController): keeps which audio ids are playing or paused, by category; nothing is sounded.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Carried by the "Audio/AudioController" prefab; the static calls go to the live one. A sound
/// plays for SoundLength unpaused seconds, music loops until stopped; one music plays at a time.
/// </summary>
public class AudioController : MonoBehaviour
{
	/// <summary>Which audio ids belong to which category, as set on the prefab.</summary>
	public AudioCategory[] AudioCategories = new AudioCategory[0];
	public float SoundLength = 1f;

	private static AudioController instance;
	private List<AudioObject> playing;
	private float lastTime;

	private static AudioController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<AudioController>();
			}
			return instance;
		}
	}

	/// <summary>For the host: what is playing now (paused ones too).</summary>
	public static List<AudioObject> HostPlaying
	{
		get { return Instance == null ? new List<AudioObject>() : Instance.playing; }
	}

	void Awake()
	{
		instance = this;
		playing = new List<AudioObject>();
		lastTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float step = now - lastTime;
		lastTime = now;
		for (int i = playing.Count - 1; i >= 0; i--)
		{
			AudioObject a = playing[i];
			if (a.IsMusic || a.IsPaused)
			{
				continue;
			}
			a.TimeLeft -= step;
			if (a.TimeLeft <= 0)
			{
				playing.RemoveAt(i);
			}
		}
	}

	private string CategoryOf(string audioId)
	{
		foreach (AudioCategory c in AudioCategories)
		{
			if (System.Array.IndexOf(c.AudioItems, audioId) >= 0)
			{
				return c.Name;
			}
		}
		return null;
	}

	private AudioObject Add(string audioId, bool music)
	{
		AudioObject a = new AudioObject { audioID = audioId, category = CategoryOf(audioId), IsMusic = music, TimeLeft = SoundLength };
		playing.Add(a);
		return a;
	}

	public static AudioObject Play(string audioId, Transform parentObj)
	{
		return Instance.Add(audioId, false);
	}

	public static AudioObject PlayMusic(string audioId, Transform parentObj, float volume, float delay, float startTime)
	{
		StopMusic();
		return Instance.Add(audioId, true);
	}

	public static void Stop(string audioId)
	{
		Instance.playing.RemoveAll(a => a.audioID == audioId);
	}

	public static void StopMusic()
	{
		Instance.playing.RemoveAll(a => a.IsMusic);
	}

	public static void StopAll()
	{
		Instance.playing.Clear();
	}

	public static int GetPlayingAudioObjectsCount(string audioId, bool includePausedAudio)
	{
		return Instance.playing.FindAll(a => a.audioID == audioId && (includePausedAudio || !a.IsPaused)).Count;
	}

	public static void PauseMusic(float fadeOut)
	{
		SetPaused(a => a.IsMusic, true);
	}

	public static void UnpauseMusic(float fadeIn)
	{
		SetPaused(a => a.IsMusic, false);
	}

	public static void PauseCategory(string categoryName, float fadeOut)
	{
		SetPaused(a => a.category == categoryName, true);
	}

	public static void UnpauseCategory(string categoryName, float fadeIn)
	{
		SetPaused(a => a.category == categoryName, false);
	}

	public static void PauseAll(float fadeOut)
	{
		SetPaused(a => true, true);
	}

	public static void UnpauseAll(float fadeIn)
	{
		SetPaused(a => true, false);
	}

	private static void SetPaused(System.Predicate<AudioObject> which, bool paused)
	{
		foreach (AudioObject a in Instance.playing)
		{
			if (which(a))
			{
				a.IsPaused = paused;
			}
		}
	}
}

[System.Serializable]
public class AudioCategory
{
	public string Name;
	public string[] AudioItems;
}

/// <summary>One playing sound or music.</summary>
public class AudioObject
{
	public string audioID;
	public string category;
	public bool IsMusic;
	public bool IsPaused;
	public float TimeLeft;
}
