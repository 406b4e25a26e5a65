/*
 * Destroys its own GameObject LifeTime seconds after Start.
 */
using UnityEngine;

public class TimeToLive : MonoBehaviour {

	public float LifeTime=1.0f;
	void Start ()
	{
		Invoke ("DestroyGO", LifeTime);
	}

	void DestroyGO()
	{
		Destroy (gameObject);
	}
}
