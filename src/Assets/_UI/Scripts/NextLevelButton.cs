/*
 * Button that shows a loading panel and asks LoadingController to load the scene after the current
 * one in build order.
 */
using UnityEngine;

public class NextLevelButton : MonoBehaviour {
	
	public PanelTransition loadingPanel;
	
	PanelManager panelManager;
	
	void Awake()
	{
		// Walks up the parents to the nearest PanelManager and logs a warning if none is found.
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
		panelManager.TransitionTo(loadingPanel);
		// An int payload selects load-by-index, for example current index 3 loads index 4.
		EventDispatcher.SendEvent("LOAD_LEVEL", Application.loadedLevel + 1, true);
	}
}
