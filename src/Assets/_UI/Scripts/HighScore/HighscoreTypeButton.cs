/*
 * One of a group of highscore-list tabs that act like radio buttons. A click broadcasts this tab's
 * list type, and each enabled tab colours its label with onColor if the type matches or offColor
 * otherwise.
 */
using UnityEngine;

public class HighscoreTypeButton : MonoBehaviour {

	public ScoreListManager.HighscoreListType buttonType;
	public bool activeOnEnable = false;
	public Color onColor;
	public Color offColor;
	
	private UILabel label;

	void Awake()
	{
		// Takes the first UILabel found on this object or its children.
		label = gameObject.GetComponentInChildren<UILabel>();
	}
	
	void OnEnable()
	{
		if (activeOnEnable) {
			label.color = onColor;
		} else {
			label.color = offColor;
		}
		EventDispatcher.AddHandler ("HIGHSCORE_TYPE_BUTTON_PRESSED", HandleEvent);
	}
	
	void OnDisable()
	{
		EventDispatcher.RemoveHandler ("HIGHSCORE_TYPE_BUTTON_PRESSED", HandleEvent);
	}
	
	void OnClick()
	{
		EventDispatcher.SendEvent("HIGHSCORE_TYPE_BUTTON_PRESSED", buttonType, false);
	}
	
	void HandleEvent(string eventName, object param)
	{
		if (eventName == "HIGHSCORE_TYPE_BUTTON_PRESSED")
		{
			// The payload must be a HighscoreListType, which OnClick sends.
			if (buttonType == (ScoreListManager.HighscoreListType)param)
			{
				label.color = onColor;
			}
			else
			{
				label.color = offColor;
			}
		}
	}
}
