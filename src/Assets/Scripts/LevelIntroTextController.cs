/*
 * Plays a sequence of intro captions, one at a time, and then hands control to the game. Awake
 * gathers every descendant transform as a caption and hides them all. TextAnimation then, for each
 * caption, slides it in along inCurve, holds it for a time based on its length, and slides it out
 * along outCurve. After the last caption, or when the player taps and releases, it sets the game
 * state to TapToStart and asks the parent PanelManager to transition to no panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelIntroTextController : MonoBehaviour {
	public AnimationCurve inCurve;
	public AnimationCurve outCurve;

	float animationMoveTime = 0.5f;
	/// <summary>
	/// Hold time per visible character. Spaces are not counted, so "Get ready" (8 letters) stays
	/// 0.56 s.
	/// </summary>
	float animationStayTimePerChar = 0.07f;

	Transform[] textTransforms;
	int currentText;

	bool moveIn = true;

	PanelManager panelManager;
	
	void Awake()
	{
		List<Transform> tempList = new List<Transform>();
		// GetComponentsInChildren includes this object and every deeper descendant in hierarchy
		// order. Removing self leaves only the captions, and each of them needs a UILabel.
		tempList.AddRange(gameObject.GetComponentsInChildren<Transform>());
		tempList.Remove(transform);
		textTransforms = tempList.ToArray();
		foreach (Transform textTransform in textTransforms) {
			textTransform.gameObject.active = false;
		}

		// Walks up from the parent until an ancestor with a PanelManager is found. If the root is
		// passed, it logs a warning and panelManager stays null.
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
		StartCoroutine(TextAnimation());
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	bool skipPressed = false;
	void Update()
	{
		// The skip fires on the first frame with no touch or mouse button held after one was held,
		// so a tap counts when it is released.
		if (Input.touches.Length > 0 || Input.GetMouseButton(0)) {
			skipPressed = true;
		} else if (skipPressed) {
			PipeTimer.gameState = PipeTimer.GameState.TapToStart;
			panelManager.TransitionTo(null);
		}

	}
	
	
	IEnumerator TextAnimation()
	{
		Vector3 normalPos = Vector3.zero;
		// Both the in and out positions lie 75 units below the rest point, so a caption rises into
		// place and drops back down.
		Vector3 inPos = new Vector3(normalPos.x, normalPos.y-75f, normalPos.z);
		Vector3 outPos = new Vector3(normalPos.x, normalPos.y-75f, normalPos.z);

		float time = 0f;
		yield return new WaitForSeconds(0.5f);
		textTransforms[currentText].gameObject.active = true;
		while(true) 
		{
			// Once a move phase is longer than animationMoveTime, the phase flips. After moving
			// in, the coroutine waits through the hold time, and the next frames run the move-out.
			// After moving out, it hides the caption and advances to the next one.
			if (time > animationMoveTime) {
				time = 0f;
				if (moveIn) { // move out
					moveIn = false;
					int stringLength = textTransforms[currentText].GetComponent<UILabel>().text.Replace(" ", string.Empty).Length;
					yield return new WaitForSeconds(animationStayTimePerChar*stringLength);
					
				} else { // move in
					moveIn = true;
					textTransforms[currentText].gameObject.active = false;
					currentText++;
					// Running past the last caption ends the sequence the same way a skip does.
					if (currentText >= textTransforms.Length) {
						PipeTimer.gameState = PipeTimer.GameState.TapToStart;
						panelManager.TransitionTo(null);
						yield break;
					}
					yield return new WaitForSeconds(0.5f);
					textTransforms[currentText].gameObject.active = true;
				}
			}
			
			if (moveIn) {
				float lerp = inCurve.Evaluate(Mathf.InverseLerp(0f, animationMoveTime, time));
				// Unclamped lerp lets curve values outside 0..1 overshoot the rest point.
				textTransforms[currentText].localPosition = VectorEx.Vector3LerpUnclamped(inPos, normalPos, lerp);
			} else {
				float lerp = outCurve.Evaluate(Mathf.InverseLerp(0f, animationMoveTime, time));
				textTransforms[currentText].localPosition = VectorEx.Vector3LerpUnclamped(normalPos, outPos, lerp);
			}
			
			yield return null;
			time += Time.deltaTime;
		}
	}
}
