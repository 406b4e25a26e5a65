/*
 * On Start, plays the named effect at this object and parents the sound to it.
 */
using UnityEngine;

public class PlaySFXOnStart : MonoBehaviour {

	public  string sfx;
	void Start ()
	{
		GlobalAudioPlayer.PlaySFXAtPosition (sfx, transform.position, transform);
	}

}
