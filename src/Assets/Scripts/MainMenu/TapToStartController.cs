/*
 * Fades a child label in while the game is in the TapToStart state and out otherwise. Update
 * compares that state with the last one shown and starts a fade coroutine on each change. Checks
 * are skipped while a fade runs, so fades never overlap.
 */
using UnityEngine;
using System.Collections;

public class TapToStartController : MonoBehaviour {
	bool state;
	
	UILabel label;
	
	float animationLength = 0.2f;
	bool animating;
	
	void Awake () {
		label = gameObject.GetComponentInChildren<UILabel>();
		
		label.enabled = false;
		label.color = new Color(label.color.r, label.color.g, label.color.b, 0);
	}
	
	void Update () {
		if(animating)
		{
			return;
		}
		
		if((PipeTimer.gameState == PipeTimer.GameState.TapToStart) != state)
		{
			state = !state;
			
			StartCoroutine(ToggleAnimation());
		}
	}
	
	IEnumerator ToggleAnimation () {
		Color fromColor = label.color;
		Color toColor = new Color(fromColor.r, fromColor.g, fromColor.b, state ? 1f : 0f);
		
		float t = 0;
		
		animating = true;
		
		if(state)
		{
			label.enabled = true;
		}
		
		while (t <= animationLength)
		{
			float lerp = Mathf.InverseLerp(0, animationLength, t);
			label.color = Color.Lerp(fromColor, toColor, lerp);
			
			t += Time.deltaTime;
			
			yield return null;
		}
		
		label.color = toColor;
		animating = false;
		
		// The label is disabled only after fading to transparent, so the fade-out stays visible.
		if(!state)
		{
			label.enabled = false;
		}
	}
}
