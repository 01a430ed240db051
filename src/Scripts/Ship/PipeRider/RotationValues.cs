/*
 * Serializable bundle of turn-tuning numbers and two animation curves; it holds data only.
 */
using UnityEngine;

[System.Serializable]
public class RotationValues{
	public float turnPowerPeak;
	public float turnPower;
	public float currTurnT;
	public float speedOfStopCurve;
	public float speedOfDoCurve;
	
	public AnimationCurve turnDoCurve;
	public AnimationCurve turnStopCurve;
}
