// Stand-in for the traffic system asset: the AI hands the steering, brake and throttle that its route would give to OnUpdateAI, and the wheels carry their anti-roll force.
using UnityEngine;

public class TSTrafficAI : MonoBehaviour
{
	public delegate void OnUpdateAIDelegate(float steering, float brake, float throttle, bool isUpSideDown);
	public delegate void GetCarSpeedDelegate(out float carSpeed);

	public OnUpdateAIDelegate OnUpdateAI;
	public GetCarSpeedDelegate UpdateCarSpeed;
	public float steering, brake, throttle, speed;

	void FixedUpdate()
	{
		UpdateCarSpeed?.Invoke(out speed);
		OnUpdateAI?.Invoke(steering, brake, throttle, false);
	}
}

public class TSSimpleCar_Wheel : MonoBehaviour
{
	public float compression, AntiRollBarForce;
}
