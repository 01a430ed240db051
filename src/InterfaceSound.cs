/*
 * Plays one interface sound on click, chosen in order swipe, highscore, then inSound; since
 * inSound defaults to true, "ui_out" plays only when it is cleared.
 */
using UnityEngine;

public class InterfaceSound : MonoBehaviour {


	public bool swipe;
	public bool highscore;
	public bool inSound = true;
			
	void OnClick()
	{
		if(swipe){
			AudioController.Play("ui_swipe");
		} else if (highscore){
			AudioController.Play("ui_highscore");
		} else if(inSound){
			AudioController.Play("ui_in");
		} else {
			AudioController.Play("ui_out");
		}
	}
	
}
