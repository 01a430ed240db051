/*
 * Runs a share-score button that is only usable when the device reports internet reachability.
 * When offline, OnEnable hides its children and shrinks its collider to zero so it cannot be
 * clicked; when online, it restores the collider size captured in Awake and slides the button in.
 * A click sends FACEBOOK_SHARESCORE with the time and level, then Update animates dots on the
 * label until a success or failure event arrives. A success sets scoreShared, which is never
 * cleared, so later clicks send nothing; a failure allows another try.
 */
using UnityEngine;
using System.Collections;

public class ShareButtonController : MonoBehaviour {
	
	UILabel buttonText;
	string[] sharingIndicators = {".","..","..."};
	
	string shareTimeString;
	string shareTimeSharingString;
	string shareTimeSuccessString;
	string shareTimeFailedString;
	
	/// <summary>
	/// Starts above the 0.3 s threshold so the first sharing frame updates the label at once
	/// instead of waiting.
	/// </summary>
	float t = 3f;
	
	bool awaitingShareResult;
	bool scoreShared;
	int sharingAnim;
	Vector3 oldColSize;
	
	void Awake ()
	{
		buttonText = gameObject.GetComponentInChildren<UILabel>();
		oldColSize = gameObject.GetComponent<BoxCollider>().size;
		
		shareTimeString = Localization.instance.Get("shareButtonNormal");
		shareTimeSharingString = Localization.instance.Get("shareButtonSharing");
		shareTimeSuccessString = Localization.instance.Get("shareButtonSuccess");
		shareTimeFailedString = Localization.instance.Get("shareButtonFailed");
	}
	
	void Update ()
	{
		if (awaitingShareResult)
		{
			// Every 0.3 seconds the label steps through one, two and three dots and then wraps to
			// one.
			if (t > .3f)
			{
				buttonText.text = shareTimeSharingString + sharingIndicators[sharingAnim];
			
				sharingAnim++;
				if (sharingAnim >= 3)
					sharingAnim = 0;
				
				t = 0;
			}
			
			t += Time.deltaTime;
		}
	}
	
	void OnEnable ()
	{	
		foreach(Transform child in transform)
			child.gameObject.active = false;
		
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{	
			foreach(Transform child in transform)
				child.gameObject.active = true;
			gameObject.GetComponent<BoxCollider>().size = oldColSize;
			
			StartCoroutine(SlideIn());
		}
		else
			gameObject.GetComponent<BoxCollider>().size = Vector3.zero;
		
		buttonText.text = shareTimeString;
		
		EventDispatcher.AddHandler("FACEBOOK_SHARESUCCESSFUL", HandleEvent);
		EventDispatcher.AddHandler("FACEBOOK_SHAREFAILED", HandleEvent);
	}
	
	void OnDisable ()
	{
		EventDispatcher.RemoveHandler("FACEBOOK_SHARESUCCESSFUL", HandleEvent);
		EventDispatcher.RemoveHandler("FACEBOOK_SHAREFAILED", HandleEvent);
		
		// Clearing this lets a share that was pending when disabled be started again after
		// re-enabling, since its result event would no longer be received.
		awaitingShareResult = false;
	}
	
	void HandleEvent (string eventName, object param)
	{
		if(eventName == "FACEBOOK_SHARESUCCESSFUL")
		{
			buttonText.text = shareTimeSuccessString;
			awaitingShareResult = false;
			scoreShared = true;
		}
		else if(eventName == "FACEBOOK_SHAREFAILED")
		{
			buttonText.text = shareTimeFailedString;
			awaitingShareResult = false;
		}
	}
	
	IEnumerator SlideIn ()
	{
		Vector3 moveFrom = new Vector3(0, 110, 0);
		Vector3 moveTo = new Vector3(0, 0, 0);
		
		float slideTime = 0.8f;
		float t = 0f;
		while(t < slideTime)
		{
			// Ease-out-quart progress over 0.8 seconds moves the button from 110 units up down to
			// its rest position.
			float lerp = Easing.easing(Easing.EasingType.easeOutQuart, 0, 1, Mathf.InverseLerp(0, slideTime, t));			
			transform.localPosition = VectorEx.Vector3LerpUnclamped(moveFrom, moveTo, lerp);
			
			yield return null;
			t += Time.deltaTime;
		}
	}
	
	void OnClick ()
	{
		if(!awaitingShareResult)
		{
			if(!scoreShared)
			{
				// FloorToInt of timeUsed × 100 gives hundredths of a second, so 61.237 seconds
				// becomes 6123.
				uint time = (uint)Mathf.FloorToInt(PipeTimer.timeUsed*100); //Can't trust the UI with current level time, so use pipetimers
				int level = GetCurrentLevel();
	
				EventDispatcher.SendEvent("FACEBOOK_SHARESCORE",new object[]{time,level});
				
				Debug.Log("Sharing to facebook");
			
				awaitingShareResult = true;
			}
		}
	}
	
	int GetCurrentLevel ()
	{
		// Scene names other than Level1 to Level5 return 0.
		switch(Application.loadedLevelName)
		{
			case "Level1":
				return 1;
			case "Level2":
				return 2;
			case "Level3":
				return 3;
			case "Level4":
				return 4;
			case "Level5":
				return 5;
		}
		
		return 0;
	}
}
