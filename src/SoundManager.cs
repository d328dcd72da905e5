using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays sounds and music through AudioSources on its own object, reusing the idle ones.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager instance { get; private set; }

	/// <summary>
	/// Indexed by SoundEnum.
	/// </summary>
	public AudioClip[] soundClips;

	private List<AudioSource> audioSources = new List<AudioSource>();

	private void Awake()
	{
		instance = this;
	}

	public void PlaySound(SoundEnum iSound)
	{
		PlaySound(soundClips[(int)iSound], Vector3.zero);
	}

	/// <summary>
	/// Sounds are not placed in space, so the position is not used.
	/// </summary>
	public void PlaySound(AudioClip iClip, Vector3 iPosition)
	{
		PlayMusic(iClip, MusicChannel.None, 1f, false, null);
	}

	/// <summary>
	/// Returns the playing AudioSource, so the caller can fade or stop it.
	/// </summary>
	public object PlayMusic(AudioClip iClip, MusicChannel iMusicChannel, float iVolume, bool iLoop, AudioSource iReuseSource)
	{
		AudioSource source = iReuseSource;
		if(source == null)
		{
			source = GetIdleAudioSource();
		}
		source.clip = iClip;
		source.volume = iVolume;
		source.loop = iLoop;
		source.mute = GameModel.gameMuted;
		source.Play();
		return source;
	}

	public void SetSoundMute(bool iIsMuted)
	{
		foreach(AudioSource source in audioSources)
		{
			source.mute = iIsMuted;
		}
	}

	private AudioSource GetIdleAudioSource()
	{
		foreach(AudioSource source in audioSources)
		{
			if(!source.isPlaying)
			{
				return source;
			}
		}
		AudioSource newSource = gameObject.AddComponent<AudioSource>();
		audioSources.Add(newSource);
		return newSource;
	}
}
