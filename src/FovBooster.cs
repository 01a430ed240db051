/*
 * Drives a one-shot field-of-view boost: playBoost sets t to 0, Update advances t by
 * tSpeedOfFovBoost per second until it passes 1 and then parks it at -5, below the -3 threshold,
 * and getBoost gives the curve value or 0.
 */
using UnityEngine;

public class FovBooster : MonoBehaviour {
	public float tSpeedOfFovBoost;
	public float t;
	public AnimationCurve fovOnBoostCurve;
	float tWhenNoBoost = -5;
	float tWhenNoBoostCheck = -3;

	// Use this for initialization
	void Start () {
		t = tWhenNoBoost;		
	}
	
	public bool isInBoost(){
		return (t >= tWhenNoBoostCheck);
	}
	
	// Update is called once per frame
	void Update () {
	    if(isInBoost()){
			t += Time.deltaTime * tSpeedOfFovBoost;
			if(t > 1){
				t = tWhenNoBoost;
			}
		}
	}
	
	public float getBoost(){
		if(isInBoost()){
			return fovOnBoostCurve.Evaluate(t);
		}
		return 0;
	}
	
	public void playBoost(){
		t = 0;
	}
}
