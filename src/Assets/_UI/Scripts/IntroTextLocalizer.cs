/*
 * Sets this label's text from a key built as the lower-cased scene name + "IntroText" +
 * introTextNum, for example "level1IntroText2".
 */
using UnityEngine;

public class IntroTextLocalizer : MonoBehaviour {
	public int introTextNum = 1;
	
	void Awake()
	{
		string locKey = string.Empty;
		locKey += Application.loadedLevelName.ToLower();
		locKey += "IntroText";
		locKey += introTextNum.ToString();
	
		gameObject.GetComponent<UILabel>().text = Localization.instance.Get(locKey);
	}
}
