/*
 * Starts the "ingame" music track when this object receives OnClick.
 */
using UnityEngine;

public class IngameMusic : MonoBehaviour {
	
	
	void OnClick()
	{
		AudioController.PlayMusic("ingame");
	}
	
}
