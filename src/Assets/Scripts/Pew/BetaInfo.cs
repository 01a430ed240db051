/*
 * Shows type and bundleId together as a label in the screen's top-left corner.
 */
using UnityEngine;

public class BetaInfo : MonoBehaviour {
	
	public string type = "Pre-Beta";
	public int bundleId;
	

	void OnGUI () {
		GUI.Label (new Rect (5, 5, 400, 20), type + " " + bundleId);
	}
}
