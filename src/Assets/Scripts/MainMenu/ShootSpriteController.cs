/*
 * Shows a sprite where a shoot press happened, then plays a short release animation and hides it.
 * Each GAMEPLAY_SHOOTPRESS event carries a screen position, which is converted to world space to
 * move this object. The press sprite is then shown, and the release coroutine is restarted; it
 * steps through the frames and hides the sprite at the end.
 */
using UnityEngine;
using System.Collections;

public class ShootSpriteController : MonoBehaviour {
	
	public Camera guiCamera;
	public string pressSprite;
	public int releaseAnimationFrames;
	public string [] releaseAnimation;
	public UISprite shootSprite;
	
	bool playing;
	
	float camDistance;
	
	void Awake () {
		shootSprite.gameObject.SetActiveRecursively(false);
		
		// The depth for screen-to-world conversion is fixed here, so later camera or object moves
		// are not reflected.
		camDistance = Vector3.Distance(guiCamera.transform.position, this.transform.position);
	}
	
	void OnEnable () {
		EventDispatcher.AddHandler("GAMEPLAY_SHOOTPRESS", HandleEvent);
	}
	
	void OnDisable () {	
		EventDispatcher.RemoveHandler("GAMEPLAY_SHOOTPRESS", HandleEvent);
	}
	
	void HandleEvent(string eventName, object param)
	{
		if(eventName == "GAMEPLAY_SHOOTPRESS")
		{			
			Vector2 position = (Vector2)param;
			Vector3 worldPosition = guiCamera.ScreenToWorldPoint(new Vector3(position.x, position.y, camDistance));
			this.transform.position = worldPosition;
			
			shootSprite.spriteName = pressSprite;
			shootSprite.gameObject.SetActiveRecursively(true);
			
			// Stopping the unfinished run keeps an older coroutine from hiding the sprite during
			// the new press.
			if(playing)
			{
				StopAllCoroutines();
			}
			
			StartCoroutine(PlayReleaseAnimation());
		}
	}
	
	IEnumerator PlayReleaseAnimation () {
		playing = true;
		
		float animationLength = 0.25f;
		// A 0.25 s total is split over releaseAnimationFrames, so 5 frames give 0.05 s each, but
		// the loop runs once per releaseAnimation entry.
		float frameLength = animationLength / releaseAnimationFrames;
		
		foreach (string frame in releaseAnimation)
		{
			shootSprite.spriteName = frame;
			yield return new WaitForSeconds(frameLength);
		}
		
		shootSprite.gameObject.SetActiveRecursively(false);
		playing = false;
	}
}
