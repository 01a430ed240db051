/*
 * Clicking this object calls PipeTimer.setCountdown with three seconds.
 */
using UnityEngine;

public class ResumeButtonController : MonoBehaviour {
	void OnClick()
	{
		PipeTimer.setCountdown(3f);	
	}
}
