/*
 * One of a group of level tabs that act like radio buttons. Pressing a tab broadcasts its level
 * number, and every enabled tab then shows its first release frame if the number matches or its
 * off sprite otherwise. Releasing the press plays the flip-book, which ends on onSprite.
 */
using UnityEngine;
using System.Collections;

public class HighscoreLevelButton : MonoBehaviour {

	public UISprite buttonSprite;
	public string offSprite;
	public string onSprite;

	public int releaseAnimationFrames;
	public string[] releaseAnimation;
	
	public int level = 1;
	public bool activeOnEnable = false;
	bool playing = false;
	
	void OnEnable()
	{
		if (activeOnEnable) {
			buttonSprite.spriteName = onSprite;
			buttonSprite.MakePixelPerfect ();
		} else {
			buttonSprite.spriteName = offSprite;
			buttonSprite.MakePixelPerfect ();
		}
		// Every enabled tab subscribes, which is how a press on one tab updates all the others.
		EventDispatcher.AddHandler ("HIGHSCORE_LEVEL_BUTTON_PRESSED", HandleEvent);
	}
	
	void OnDisable()
	{
		EventDispatcher.RemoveHandler ("HIGHSCORE_LEVEL_BUTTON_PRESSED", HandleEvent);
		// Stopping the animation here also clears playing, so the tab can animate again after it
		// is re-enabled.
		StopAllCoroutines();
		playing = false;
	}
	
	void OnPress(bool isDown)
	{
		if (isDown) {
			EventDispatcher.SendEvent("HIGHSCORE_LEVEL_BUTTON_PRESSED", level, false);
		} else if (!playing) {
			StartCoroutine(PlayReleaseAnimation());
		}
	}
	

	void HandleEvent(string eventName, object param)
	{
		if (eventName == "HIGHSCORE_LEVEL_BUTTON_PRESSED")
		{
			// The payload must be an int, which OnPress sends as level.
			if ((int)param == level)
			{
				buttonSprite.spriteName = releaseAnimation[0];
				buttonSprite.MakePixelPerfect();
			}
			else
			{
				buttonSprite.spriteName = offSprite;
			}
		}
	}

	
	IEnumerator PlayReleaseAnimation()
	{
		playing = true;
		float animationLength = 0.25f; // in seconds;
		// Each frame lasts 0.25 / releaseAnimationFrames seconds, for example 0.0625 s with 4
		// frames.
		float frameLength = animationLength / releaseAnimationFrames;
		
		foreach (string frame in releaseAnimation) 
		{
			buttonSprite.spriteName = frame;
			buttonSprite.MakePixelPerfect();
			yield return new WaitForSeconds(frameLength);
		}
		
		buttonSprite.spriteName = onSprite;
		buttonSprite.MakePixelPerfect();
		playing = false;
	}
}
