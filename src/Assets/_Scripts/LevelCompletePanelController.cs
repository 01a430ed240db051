/*
 * While enabled, listens for completeEvent and, when it comes, asks PanelManager to switch to this
 * object's PanelTransition; enabling also receives any such event sent earlier with
 * waitForHandler.
 */
using UnityEngine;

public class LevelCompletePanelController : MonoBehaviour {
	public string completeEvent = "GAMEPLAY_LEVELCOMPLETE";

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
		PanelManager.Instance.TransitionTo(gameObject.GetComponent<PanelTransition>());
	}

}
