/*
 * Wraps the AudioController API behind a lazily created singleton. The first read of Instance
 * instantiates the Audio/AudioController prefab, keeps it across scene loads and attaches this
 * component to it. Each play, stop, pause and unpause call first checks the matching music or
 * sound-effect switch in PlayerData and returns without acting when it is off. StopAll, PauseAll
 * and UnPauseAll skip that check.
 */
using UnityEngine;

public class AudioManger : MonoBehaviour 
{
	/// <summary>
	/// Played sounds and music are attached to this object's transform, so they follow it across
	/// scene loads.
	/// </summary>
	private static GameObject AudioPool = null;
	private static AudioManger instance;
	
	/// <summary>
	/// Cap on simultaneous copies of one sound id: with 3 copies of an id already playing, a fourth
	/// Play call for that id is dropped.
	/// </summary>
	private int MaxSoundNum = 3;
	
	public static AudioManger Instance
	{
		get
		{
			if (instance == null)
			{
				AudioPool = (GameObject)Instantiate(Resources.Load("Audio/AudioController"));
				AudioPool.name = "AudioController";
				DontDestroyOnLoad(AudioPool);
				instance = AudioPool.AddComponent<AudioManger>();
			}
			return instance;
		}
	}
	
	private int GetPlayingAudioNumber(string audioId)
	{
		return AudioController.GetPlayingAudioObjectsCount(audioId, false);
	}
	
	public void Play(string audioId)
	{
		// If the settings check or the count throws, the catch still plays the sound, skipping
		// both the switch and the cap.
		try {
			if (!PlayerData.Instance.GetSoundEffectOn())
			{
				return;
			}
			
			if (GetPlayingAudioNumber(audioId) >= MaxSoundNum)
			{
				return;
			}
			
			
			AudioController.Play(audioId, AudioPool.transform);
		}
		catch {
			AudioController.Play(audioId, AudioPool.transform);
		}
	}

	public void Stop(string audioId)
	{
		try {
			if (!PlayerData.Instance.GetSoundEffectOn())
			{
				return;
			}
			AudioController.Stop(audioId);
		}
		catch {
			AudioController.Stop(audioId);
		}
	}
	
	public void StopMusic()
	{
		if (!PlayerData.Instance.GetMusicOn())
		{
			return;
		}
		AudioController.StopMusic();
	}
	
	public void StopAll()
	{
		AudioController.StopAll();
	}
	
	// PlayMusic
	public void PlayMusic(string audioId)
	{
		try {
			if (!PlayerData.Instance.GetMusicOn())
			{
				return;
			}
			AudioController.PlayMusic(audioId, AudioPool.transform, 1f, 0f, 0f);
		}
		catch {
			AudioController.PlayMusic(audioId, AudioPool.transform, 1f, 0f, 0f);
		}
	}
	
	// PauseMusic
	public void PauseMusic()
	{
		if (!PlayerData.Instance.GetMusicOn())
		{
			return;
		}
		AudioController.PauseMusic(0);
	}
	
	// UnPauseMusic
	public void UnPauseMusic()
	{
		if (!PlayerData.Instance.GetMusicOn())
		{
			return;
		}
		AudioController.UnpauseMusic(0);
	}
	
	// PauseSound
	public void PauseSound()
	{
		if (!PlayerData.Instance.GetSoundEffectOn())
		{
			return;
		}
		AudioController.PauseCategory("Sound", 0);
	}
	
	// UnPauseSound
	public void UnPauseSound()
	{
		if (!PlayerData.Instance.GetSoundEffectOn())
		{
			return;
		}
		AudioController.UnpauseCategory("Sound", 0);
	}
	
	// PauseAll
	public void PauseAll()
	{
		AudioController.PauseAll(0);
	}
	
	// UnPauseAll
	public void UnPauseAll()
	{
		AudioController.UnpauseAll(0);
	}
	
	public void ButtonClick()
	{
		Play("ButtonClick");
	}
}
