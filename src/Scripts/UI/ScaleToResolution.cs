/*
 * Scales this object once in Awake so it fills the screen as seen by guiCamera at the given depth.
 */
using UnityEngine;

public class ScaleToResolution : MonoBehaviour {
	
	public Camera guiCamera;
	public float depth = 1.8f;
	
    void Awake () {
		Vector3 lowerLeft = guiCamera.ScreenToWorldPoint( new Vector3( 0, 0, depth ) );
		Vector3 lowerRight = guiCamera.ScreenToWorldPoint( new Vector3( Screen.width, 0, depth ) );
		Vector3 upperLeft = guiCamera.ScreenToWorldPoint( new Vector3( 0, Screen.height, depth ) );
		
		// Distances between projected screen corners give the visible world width and height at
		// that depth.
		float width = Vector3.Distance( lowerLeft, lowerRight );
		float height = Vector3.Distance( lowerLeft, upperLeft );
		
		
		//Annihilate scaling set up my UIRoot
		width /= transform.parent.lossyScale.x;
		height /= transform.parent.lossyScale.y;
		
		transform.localScale = new Vector3( width, height, 1 );
    }
}
