/*
 * Slides a single gameplay hint banner in and out in response to swipe, tap or power-up hint
 * events. A hint rises from y = -50 to y = 75 over 0.25 s, stays for 3 s, then drops back over 0.5
 * s and deactivates. The flags animating, hintShowing and currentHint are shared by the two
 * coroutines. Animating makes each coroutine wait until the other has finished its slide, which
 * queues a new hint behind the hide of the current one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HintController : MonoBehaviour {
	
	public Transform hintTransform;

	UILabel label;

	/// <summary>
	/// Holds the localization key of the hint on screen, or empty when none is shown. It is used to
	/// ignore a repeat request for the same hint.
	/// </summary>
	string currentHint = string.Empty;

	bool hintShowing = false;
	bool animating = false;
	float hintStayTime = 3f;
	float hintInTime = 0.25f;
	float hintOutTime = 0.5f;

	void Awake()
	{
		label = gameObject.GetComponentInChildren<UILabel>();
		// The banner starts hidden until the first hint is requested.
		hintTransform.gameObject.SetActiveRecursively(false);
	}


	void OnEnable()
	{
		EventDispatcher.AddHandler("GAMEPLAY_SHOWSWIPEHINT", HandleEvent);
		EventDispatcher.AddHandler("GAMEPLAY_SHOWTAPHINT", HandleEvent);
		EventDispatcher.AddHandler("GAMEPLAY_SHOWPOWERUPHINT", HandleEvent);
	}
	
	void OnDisable()
	{
		EventDispatcher.RemoveHandler("GAMEPLAY_SHOWSWIPEHINT", HandleEvent);
		EventDispatcher.RemoveHandler("GAMEPLAY_SHOWTAPHINT", HandleEvent);
		EventDispatcher.RemoveHandler("GAMEPLAY_SHOWPOWERUPHINT", HandleEvent);
	}
	
	void HandleEvent(string eventName, object param)
	{
		switch(eventName)
		{
		case "GAMEPLAY_SHOWSWIPEHINT":
		{
			// A repeat event for the hint already shown is ignored, so its 3 s stay time is not
			// restarted.
			if (currentHint == "hintTextSwipe") return;

			if (hintShowing) {
				// Stops the running show or hide and clears animating, so HideHint starts sliding
				// out at once. ShowHint then waits on animating until that slide has finished.
				StopAllCoroutines();
				animating = false;
				StartCoroutine(HideHint());
			}
			StartCoroutine(ShowHint("hintTextSwipe"));
			break;
		}
		case "GAMEPLAY_SHOWTAPHINT":
			{
			if (currentHint == "hintTextTap") return;

			if (hintShowing) {
				StopAllCoroutines();
				animating = false;
				StartCoroutine(HideHint());
			}
			StartCoroutine(ShowHint("hintTextTap"));
			break;
		}
		case "GAMEPLAY_SHOWPOWERUPHINT":
		{
			if (currentHint == "hintTextPowerup") return;

			if (hintShowing) {
				StopAllCoroutines();
				animating = false;
				StartCoroutine(HideHint());
			}
			StartCoroutine(ShowHint("hintTextPowerup"));
			break;
		}
		}
	}
	
	IEnumerator ShowHint(string hintLocKey)
	{
		// Waits for any slide in progress, for example a HideHint started just before this
		// coroutine.
		while (animating) {
			yield return null;
		}

		// The key is translated through Localization, and the key itself is kept as the current
		// hint.
		label.text = Localization.instance.Get(hintLocKey);
		currentHint = hintLocKey;

		Vector3 outPos = new Vector3(0f, -50f, 0f);
		Vector3 inPos = new Vector3(0f, 75f, 0f);

		float t = 0f;
		hintShowing = true;
		hintTransform.gameObject.SetActiveRecursively(true);
		animating = true;
		while (t <= hintInTime) 
		{
			// t runs from 0 past hintInTime. InverseLerp clamps to 1, so the last frame lands
			// exactly at inPos.
			float lerp = Mathf.InverseLerp(0f, hintInTime, t);
			hintTransform.localPosition = Vector3.Lerp(outPos, inPos, lerp);
			yield return null;
			t += Time.deltaTime;
		}
		animating = false;
		yield return new WaitForSeconds(hintStayTime);
		// Runs the hide as a separate coroutine, so the hint leaves on its own after the stay
		// time.
		StartCoroutine(HideHint());
	}

	IEnumerator HideHint()
	{
		while (animating) {
			yield return null;
		}

		Vector3 outPos = new Vector3(0f, -50f, 0f);
		Vector3 inPos = new Vector3(0f, 75f, 0f);
		
		float t = 0f;

		animating = true;
		while (t <= hintOutTime) 
		{
			float lerp = Mathf.InverseLerp(0f, hintOutTime, t);
			hintTransform.localPosition = Vector3.Lerp(inPos, outPos, lerp);
			yield return null;
			t += Time.deltaTime;
		}
		animating = false;
		// Clearing these flags lets the same hint be shown again and lets a waiting ShowHint
		// proceed.
		hintShowing = false;
		hintTransform.gameObject.SetActiveRecursively(false);
		currentHint = string.Empty;
	}
	
}
