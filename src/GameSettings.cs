/*
 * Asset loaded from Resources as GameSettings; AudioPlayer scales effect and music volume by its
 * two volume fields.
 */
using UnityEngine;

public class GameSettings : ScriptableObject
{
	public bool  showFPSCounter;
	
	[Header("Application Settings")]
	public float timeScale = 1;
	public int framerate = 60;

	[Header("Audio Settings")]
	[Range(0, 1)] public float MusicVolume = 0.7f;
	[Range(0, 1)] public float SFXVolume = 0.9f;
}
