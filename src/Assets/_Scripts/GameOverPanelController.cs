/*
 * Switches to this object's own PanelTransition when a GAMEPLAY_FAILED event arrives. It listens
 * only while enabled and finds its PanelManager by walking up the parent chain once in Awake.
 */
using UnityEngine;

public class GameOverPanelController : MonoBehaviour {
	PanelManager panelManager;
	void Awake()
	{
		// Searches ancestors upward for the first PanelManager. If none is found, it logs a
		// warning and leaves panelManager null.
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

	void OnEnable()
	{
		EventDispatcher.AddHandler ("GAMEPLAY_FAILED", HandleEvent);
	}

	void OnDisable()
	{
		EventDispatcher.RemoveHandler ("GAMEPLAY_FAILED", HandleEvent);
	}


	void HandleEvent(string eventName, object param)
	{
		switch (eventName) {
		case "GAMEPLAY_FAILED" : DisplayGameOverScreen(); break;
		// Only GAMEPLAY_FAILED is subscribed, so this branch just logs any other event name.
		default: Debug.Log("Handeling of " + eventName + " is not implemented in this class."); break;
		}
	}

	void DisplayGameOverScreen()
	{
		panelManager.TransitionTo(gameObject.GetComponent<PanelTransition>());
	}

}
