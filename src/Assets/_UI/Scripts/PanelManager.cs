/*
 * Holds a static reference to itself and switches UI panels. Each transition disables the UICamera
 * found on a parent, starts the current panel's out-transition and waits for the next panel's
 * in-transition. It then re-enables the camera and records the new panel.
 */
using UnityEngine;
using System.Collections;

public class PanelManager : MonoBehaviour {
	public static PanelManager Instance;

	public AnimationCurve tweenInCurve;
	public AnimationCurve tweenOutCurve;
	public PanelTransition startPanel;
	PanelTransition currentPanel;

	UICamera uiCamera;
	
	void Awake()
	{
		Instance = this;
		// Passing true includes inactive anchors, so every UIAnchor under this object is
		// activated.
		UIAnchor[] anchors = transform.GetComponentsInChildren<UIAnchor>(true);
		foreach (UIAnchor anchor in anchors)
		{
			anchor.gameObject.active = true;
		}

		Transform searchTransform = transform;
		// The search starts at the parent and walks upward. If no UICamera is found it only logs a
		// warning and leaves uiCamera null.
		while (uiCamera == null) {
			searchTransform = searchTransform.parent;
			if (searchTransform == null) {
				Debug.LogWarning("Warning! Unable to find UICamera script in any parent.");
				break;
			}
			uiCamera = searchTransform.GetComponent<UICamera>();
		}
	}

	void Start()
	{
		if (startPanel != null) {
			TransitionTo(startPanel);
		}
	}
	
	public void TransitionTo(PanelTransition nextPanel)
	{
		StartCoroutine(TransitionToCoroutine(nextPanel));
	}

	IEnumerator TransitionToCoroutine (PanelTransition nextPanel)
	{
		uiCamera.enabled = false;
		if (currentPanel != null) {
			// This is not awaited, so the out and in transitions run together, and only the
			// in-transition decides when the camera is re-enabled.
			StartCoroutine(currentPanel.PlayTransitionCoroutine(false));
		} else {
			Debug.LogWarning("WARNING! transition OUT panel is null. Make sure this is intended.");
		}
		if (nextPanel != null) {
			yield return StartCoroutine(nextPanel.PlayTransitionCoroutine(true));
		} else {
			Debug.LogWarning("WARNING! transition IN panel is null. Make sure this is intended.");
		}
		uiCamera.enabled = true;
		currentPanel = nextPanel;
	}
}
