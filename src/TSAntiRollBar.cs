/*
 * Each physics step, pushes the two wheels in opposite directions by their compression difference
 * times coefficient; a difference of 0.1 gives plus and minus 600.
 */
using UnityEngine;

public class TSAntiRollBar : MonoBehaviour {

	public TSSimpleCar_Wheel wheel1;
	public TSSimpleCar_Wheel wheel2;
	public float coefficient = 6000f;
	
	void FixedUpdate () {

		float antiRollBarForce = (wheel1.compression - wheel2.compression) * coefficient;

		wheel1.AntiRollBarForce = antiRollBarForce;
		wheel2.AntiRollBarForce = -antiRollBarForce;

	}
}
