/*
 * Button that asks the nearest ancestor PanelManager to transition to its assigned panel when
 * clicked.
 */
using UnityEngine;

public class PanelButton : MonoBehaviour {

	public PanelTransition panel;
	
	PanelManager panelManager;
	
	void Awake()
	{
		// Walks up the parents to the first PanelManager. If none exists, a warning is logged.
		Transform searchTransform = transform.parent;
		while (true) {
			if (searchTransform == null) {
				Debug.LogWarning ("Warning! PanelButton " + transform.name + " was unbable to find a panel manager.");
				break;
			} 
			panelManager = searchTransform.GetComponent<PanelManager> ();
			if (panelManager != null) {
				break; 
			} 
			searchTransform = searchTransform.parent;
		}
	}

	void OnClick()
	{
		panelManager.TransitionTo (panel);
	}
}
