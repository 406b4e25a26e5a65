using System;
using System.IO;
using BeatEmUpTemplate;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	readonly StringWriter log = new StringWriter();

	public GameTests()
	{
		Console.SetOut(log);
	}

	[Fact]
	public void PlaySFXPlaysANamedItemAtItemVolumeTimesSFXVolume()
	{
		GameObject player = new GameObject("AudioPlayer");
		player.SetActive(false);
		player.AddComponent<AudioPlayer>().AudioList = new[] { new AudioItem { name = "Hit", volume = 0.5f, clip = new[] { new AudioClip { name = "hit" } } } };
		player.SetActive(true);
		GlobalAudioPlayer.PlaySFX("");
		Assert.Equal("", log.ToString());
		GlobalAudioPlayer.PlaySFX("Hit");
		Assert.Equal("Play hit at volume 0.45", log.ToString().Trim());
	}
}
