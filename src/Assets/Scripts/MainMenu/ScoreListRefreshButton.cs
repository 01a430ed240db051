/*
 * On click, broadcasts the high-score refresh event and logs it.
 */
using UnityEngine;

public class ScoreListRefreshButton : MonoBehaviour
{
	void OnClick()
	{
		EventDispatcher.SendEvent("HIGHSCORE_REFRESH_BUTTON_PRESSED", null);
		Debug.Log("refresh");
	}
}
