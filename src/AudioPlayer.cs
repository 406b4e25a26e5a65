using UnityEngine;
using System;

[System.Serializable]
public class AudioItem
{
	public string name;
	public float MinTimeBetweenCall;
	public bool loop;
	public AudioClip[] clip ;
	[HideInInspector]
	public float lastTimePlayed;
	public float volume = 1;
}


/// <summary>
/// Static entry point for sound. Every call is skipped while audioPlayer is unset, and sound
/// effects with an empty name are skipped too.
/// </summary>
public static class GlobalAudioPlayer
{
	public  static BeatEmUpTemplate.AudioPlayer  audioPlayer;

	public  static void PlaySFX(string sfxName)
	{
		if (audioPlayer != null && sfxName != string.Empty)
		{
			audioPlayer.playSFX (sfxName);
		}
	}

	public  static void PlaySFXAtPosition(string sfxName,Vector3 position)
	{
		if (audioPlayer != null && sfxName != string.Empty)
		{
			audioPlayer.playSFXAtPosition (sfxName,position);
		}
	}


	public  static void PlaySFXAtPosition(string sfxName,Vector3 position,Transform parent)
	{
		if (audioPlayer != null && sfxName != string.Empty)
		{
			audioPlayer.playSFXAtPosition (sfxName,position,parent);
		}
	}

	public  static void PlayMusic(string musicName)
	{
		if (audioPlayer != null)
		{
			audioPlayer.playMusic(musicName);
		}
	}
}
