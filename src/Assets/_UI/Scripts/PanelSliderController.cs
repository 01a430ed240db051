/*
 * Moves currentTransform's x to one of five slots and keeps y and z; pos must be 0 to 4, and 2
 * gives x 0.
 */
using UnityEngine;

public class PanelSliderController : MonoBehaviour {

	public Transform currentTransform;
	
	float[] currentPositions = new float[] { -50f, -25f, 0f, 25f, 50f};

	public void SetCurrent(int pos)
	{
		currentTransform.localPosition = new Vector3 (currentPositions [pos], currentTransform.localPosition.y, currentTransform.localPosition.z);
	}
}
