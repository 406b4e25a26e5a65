/*
 * Runs a menu screen. Awake loads a settings asset from Resources and copies its volumes into two
 * sliders, and the slider callbacks write changes back to that asset. Button handlers play a click
 * sound and then load a scene after asking for a rewarded ad, or open a store page. Escape quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements; 

public class GameStart : MonoBehaviour 
{
	public Slider musicSlider, soundSlider;
	GameSettings settings;
	public string levelToLoad = "LevelSelection";	
	
	public void Awake()
	{	
		// If the asset is missing, settings stays null, the sliders keep their editor values, and
		// both change handlers skip writing.
		settings = Resources.Load("GameSettings", typeof(GameSettings)) as GameSettings;
		
		if(settings != null)
		{
			musicSlider.value = settings.MusicVolume;
			soundSlider.value = settings.SFXVolume;
		}
		
		
		
	}

	void Start ()
	{
		// Sets game time back to normal speed in case an earlier scene left it changed.
		Time.timeScale = 1;
	}
	
	void Update () 
	{
		if (Input.GetKey(KeyCode.Escape))
	    { 
			Exit();
			
		}
	}
	
	public void PlaySound ()
	{
		
		GlobalAudioPlayer.audioPlayer.playSFX("ButtonSound");
	}
	
	public void ChangeMusisVolume ()
	{
		if(settings != null)   settings.MusicVolume = musicSlider.value;
		
		GameObject music = GameObject.Find("Music");
		if(music)
		{
			AudioSource  musicSource = music.GetComponent<AudioSource>();
			AudioItem item = GlobalAudioPlayer.audioPlayer.AudioList[6];
			// The music volume is that list entry's base volume scaled by the slider. For example,
			// 0.8 * 0.5 gives 0.4.
			musicSource.volume = item.volume * musicSlider.value;
		}
		
	}
	
	public void ChangeSoundVolume ()
	{
		if(settings != null) settings.SFXVolume = soundSlider.value;
	}
	
	public void PlayLevel ()
	{
		PlaySound();
		ConsoliAds.Instance.ShowRewardedVideo(0);
		// The scene load follows straight after the ad request within the same call.
		SceneManager.LoadScene(levelToLoad);
	}
	
	public void Rate ()
	{
		PlaySound();
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.brawler");
	}
	
	public void More ()
	{
		PlaySound();
		Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
		
	}
	
	public void Exit ()
	{
		Application.Quit();
	}
}
