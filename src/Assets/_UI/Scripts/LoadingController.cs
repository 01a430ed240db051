/*
 * Loads a scene asynchronously once two events have arrived: LOAD_LEVEL, carrying a scene name or
 * build index, and TRANSITION_DONE. The load coroutine polls transitionDone every frame, so the
 * scene only begins loading after the panel transition finishes.
 */
using UnityEngine;
using System.Collections;

public class LoadingController : MonoBehaviour {
	bool transitionDone = false;

	void OnEnable()
	{
		// Cleared on each enable, so a completed transition from an earlier showing does not
		// count.
		transitionDone = false;
		EventDispatcher.AddHandler("LOAD_LEVEL", HandleEvent);
		EventDispatcher.AddHandler("TRANSITION_DONE", HandleEvent);
	}

	void OnDisable()
	{
		EventDispatcher.RemoveHandler("LOAD_LEVEL", HandleEvent);
		EventDispatcher.RemoveHandler("TRANSITION_DONE", HandleEvent);
	}

	void HandleEvent(string eventName, object param)
	{
		if (eventName == "LOAD_LEVEL") {
			// Payloads that are neither string nor int are ignored.
			if (param is string) {
				StartCoroutine (LoadLevelCoroutine ((string)param));
			} else if (param is int) {
				StartCoroutine (LoadLevelCoroutine ((int)param));
			}
		} else if (eventName == "TRANSITION_DONE") {
			transitionDone = true;
		}
	}

	IEnumerator LoadLevelCoroutine (string levelName)
	{
		while (!transitionDone) {
			yield return null;
		}
		AsyncOperation async = Application.LoadLevelAsync(levelName);
		yield return async;
	}

	IEnumerator LoadLevelCoroutine (int levelIndex)
	{
		while (!transitionDone) {
			yield return null;
		}
		AsyncOperation async = Application.LoadLevelAsync(levelIndex);
		yield return async;
	}
}
