/*
 * Whenever enabled while the PlayerPrefs key isn't 1, swaps the button's target panel to
 * overRidePanel; it never restores it.
 */
using UnityEngine;

public class StartGameButtonController : MonoBehaviour {
	
	public PanelTransition overRidePanel;
	
	public string playerPrefsKey;
	
	PanelButton panelButton;
	
	void Awake () {
		panelButton = gameObject.GetComponent<PanelButton>();
	}
	
	void OnEnable () {
		if(PlayerPrefs.GetInt(playerPrefsKey, 0) != 1)
		{
			panelButton.panel = overRidePanel;
		}
	}
}
