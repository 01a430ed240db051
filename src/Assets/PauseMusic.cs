/*
 * When OnClick is invoked, plays the "Theme" music through AudioController.
 */
using UnityEngine;

public class PauseMusic : MonoBehaviour {
	
	void OnClick() {
		AudioController.PlayMusic("Theme");
	}
}
