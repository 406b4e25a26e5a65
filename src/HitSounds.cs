/*
 * Each public method plays its assigned clip once through AudioSource.PlayClipAtPoint at the main
 * camera's position; Start and Update are empty.
 */
using UnityEngine;

public class HitSounds : MonoBehaviour {

	public AudioClip RPunch;
	public AudioClip LPunch;
	public AudioClip RKick;


	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}

	public void RightPunch()
	{
		AudioSource.PlayClipAtPoint (RPunch,Camera.main.transform.position);
	}

	public void LeftPunch()
	{
		AudioSource.PlayClipAtPoint (LPunch,Camera.main.transform.position);
	}

	public void Kick ()
	{
		AudioSource.PlayClipAtPoint (RKick,Camera.main.transform.position);
	}
}
