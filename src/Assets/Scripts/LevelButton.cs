/*
 * Level-select button that reads a saved unlock flag whenever it is enabled and switches between a
 * locked and an unlocked look. On click it plays a short sprite flip-book and sends a LOAD_LEVEL
 * event carrying the scene name, which LoadingController picks up.
 */
using UnityEngine;
using System.Collections;

public class LevelButton : MonoBehaviour {
	public UISprite buttonSprite;
	
	[HideInInspector] public string onSprite;
	[HideInInspector] public string offSprite;

	/// <summary>
	/// Divides the fixed 0.25 s release animation, so each sprite in releaseAnimation shows for
	/// 0.25 / releaseAnimationFrames seconds.
	/// </summary>
	[HideInInspector] public int releaseAnimationFrames;
	[HideInInspector] public string[] releaseAnimation;

	public bool startUnlocked = false;
	public string playerPefsKey;
	public UISprite lockSprite;
	public UILabel buttonNumber;
	public UILabel buttonText;

	public string loadLevelName;

	BoxCollider inputCollider;
	Vector3 oldColliderSize;
	bool playing = false;
	
	void Awake()
	{
		// Awake runs before OnEnable, so the collider's designed size is saved here before locking
		// can shrink it to zero, and unlocking can restore it.
		inputCollider = gameObject.GetComponent<BoxCollider>();
		oldColliderSize = inputCollider.size;
	}

	void OnEnable()
	{
		// Unless startUnlocked is set, a missing key or a stored 0 locks the button, and any other
		// stored value unlocks it.
		if (!startUnlocked) {
			if (PlayerPrefs.GetInt (playerPefsKey, 0) == 0) {
				SetLockedState (true);
			} else {
				SetLockedState (false);            
			}
		} else {
			SetLockedState (false);
		}
	}
	
	void OnClick()
	{
		// The playing flag prevents overlapping animations, but the load event is still sent on
		// every click.
		if (!playing) {
			StartCoroutine(PlayReleaseAnimation());
		}
		EventDispatcher.SendEvent("LOAD_LEVEL", loadLevelName, true);
	}

	public void SetLockedState(bool locked)
	{
		if (locked) {
			// A zero-size collider cannot be hit by input, so a locked button never gets OnClick.
			inputCollider.size = Vector3.zero;
			buttonSprite.spriteName = offSprite;
			buttonSprite.MakePixelPerfect();
			lockSprite.color = new Color32 (255, 255, 255, 255);
			buttonNumber.color = new Color32 (255, 255, 255, 0);
			// Alpha 128 out of 255 dims the caption to about half opacity while it is locked.
			buttonText.color = new Color32 (163, 216, 0, 128);
		} else {
			inputCollider.size = oldColliderSize;
			buttonSprite.spriteName = onSprite;
			buttonSprite.MakePixelPerfect();
			lockSprite.color = new Color32 (255, 255, 255, 0);
			buttonNumber.color = new Color32 (255, 255, 255, 255);
			buttonText.color = new Color32 (163, 216, 0, 255);
		}
	}

	IEnumerator PlayReleaseAnimation()
	{
		playing = true;
		float animationLength = 0.25f; // in seconds;
		// For example, 5 frames gives 0.25 / 5 = 0.05 s per sprite.
		float frameLength = animationLength / releaseAnimationFrames;

		foreach (string frame in releaseAnimation) 
		{
			buttonSprite.spriteName = frame;
			buttonSprite.MakePixelPerfect();
			yield return new WaitForSeconds(frameLength);
		}

		// After the last frame the button returns to its normal unlocked sprite.
		buttonSprite.spriteName = onSprite;
		buttonSprite.MakePixelPerfect();
		playing = false;
	}
	
}
