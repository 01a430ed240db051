/*
 * On click, records the button name with DataManager, then opens the configured URL.
 */
using UnityEngine;

public class OpenWebPageOnClick : MonoBehaviour {

	public string buttonName;
	public string url;

	void OnClick()
	{
		DataManager.Instance.RegisterClick(buttonName);
		Application.OpenURL(url);
	}
}
