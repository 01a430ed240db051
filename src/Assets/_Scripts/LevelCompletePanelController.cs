using UnityEngine;

public class LevelCompletePanelController : MonoBehaviour {
	public string completeEvent = "GAMEPLAY_LEVELCOMPLETE";
	PanelManager panelManager;
	void Awake()
	{
		Transform searchTransform = transform.parent;
		while (true) {
			if (searchTransform.parent == null) {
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
		EventDispatcher.AddHandler (completeEvent, HandleEvent);
	}

	void OnDisable()
	{
		EventDispatcher.RemoveHandler (completeEvent, HandleEvent);
	}

	void HandleEvent(string eventName, object param)
	{
		panelManager.TransitionTo(gameObject.GetComponent<PanelTransition>());
	}

}
