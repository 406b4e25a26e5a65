/*
 * Plays named sounds through one scene AudioPlayer, which finds an AudioItem by name in AudioList,
 * picks one of its clips at random and plays it. GlobalAudioPlayer's PlaySFX, PlaySFXAtPosition
 * and PlayMusic wrappers forward calls only after an AudioPlayer's Awake has registered itself, so
 * calls before that are dropped. Each effect gets a new GameObject with its own AudioSource, while
 * music reuses the AudioSource on the object named Music. Volume is the item's volume times the
 * matching value from the GameSettings resource.
 */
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


public static class GlobalAudioPlayer
{
	public  static BeatEmUpTemplate.AudioPlayer  audioPlayer;

	public  static void PlaySFX(string sfxName)
	{
		// Only empty names are filtered here; a name that is not in AudioList is dropped inside
		// AudioPlayer.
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

namespace BeatEmUpTemplate
{
	/// <summary>
	/// Plays the items of AudioList by name, sound effects at SFXVolume and music on the "Music"
	/// object at MusicVolume, both from the GameSettings asset.
	/// </summary>
	public class AudioPlayer : MonoBehaviour
	{
		public AudioItem[] AudioList;
		GameSettings settings;

		void Awake()
		{
			// The last AudioPlayer to wake becomes the static target and replaces any earlier one.
			GlobalAudioPlayer.audioPlayer = this;
			settings = Resources.Load("GameSettings", typeof(GameSettings)) as GameSettings;
		}

		public void playSFX(string name)
		{
			playSFXAtPosition(name, transform.position);
		}

		public void playSFXAtPosition(string name, Vector3 position)
		{
			playSFXAtPosition(name, position, null);
		}

		/// <summary>
		/// A call within MinTimeBetweenCall of the item's last one is skipped; its first call always plays.
		/// </summary>
		public void playSFXAtPosition(string name, Vector3 position, Transform parent)
		{
			AudioItem item = Array.Find(AudioList, a => a.name == name);
			// Example: with MinTimeBetweenCall 0.5 and a play at time 2.0, a call at 2.3 returns
			// here and a call at 2.6 plays.
			if (item == null || (item.lastTimePlayed > 0 && Time.time - item.lastTimePlayed < item.MinTimeBetweenCall))
			{
				return;
			}
			item.lastTimePlayed = Time.time;
			GameObject sfx = new GameObject(name);
			sfx.transform.position = position;
			sfx.transform.parent = parent;
			AudioSource source = sfx.AddComponent<AudioSource>();
			Play(source, item, settings.SFXVolume);
			if (!item.loop)
			{
				// The delay is the length of the clip Play just picked, so the object lasts one
				// playthrough; looping effects are kept.
				Destroy(sfx, source.clip.length);
			}
		}

		public void playMusic(string name)
		{
			AudioItem item = Array.Find(AudioList, a => a.name == name);
			if (item != null)
			{
				Play(GameObject.Find("Music").GetComponent<AudioSource>(), item, settings.MusicVolume);
			}
		}

		void Play(AudioSource source, AudioItem item, float volume)
		{
			// Random.Range with int bounds excludes the maximum, so any clip can be picked; the
			// item needs at least one clip.
			source.clip = item.clip[UnityEngine.Random.Range(0, item.clip.Length)];
			source.volume = item.volume * volume;
			source.loop = item.loop;
			source.Play();
		}
	}
}
