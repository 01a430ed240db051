/*
 * Sets the app's target frame rate once at start and shows a frame rate reading in the chosen
 * screen corner.
 */
using UnityEngine;

public class FPS : MonoBehaviour {
	
	public Placement placement = Placement.TopRight;
	
	public int targetFrameRate = 60;
	
	public enum Placement
	{
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
	}
	
	void Start() {
		Application.targetFrameRate = targetFrameRate;
	}
	
	void OnGUI() {
		// The reading is 1 / Time.deltaTime for the last frame only, rounded and not averaged, so
		// 0.02 s shows as 50 fps.
		if (placement == Placement.TopRight)
			GUI.Label(new Rect(Screen.width-50, 5, 50, 20), Mathf.Round(1/Time.deltaTime) + " fps");
		else if (placement == Placement.TopLeft)
			GUI.Label(new Rect(5, 5, 50, 20), Mathf.Round(1/Time.deltaTime) + " fps");
		else if (placement == Placement.BottomLeft)
			GUI.Label(new Rect(5, Screen.height-20, 50, 20), Mathf.Round(1/Time.deltaTime) + " fps");
		else if (placement == Placement.BottomRight)
			GUI.Label(new Rect(Screen.width-50, Screen.height-20, 50, 20), Mathf.Round(1/Time.deltaTime) + " fps");
	}
}
