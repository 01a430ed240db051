/*
 * Runs a horizontal carousel of panels that snaps to one panel at a time. OnEnable measures the
 * screen width in this object's local units and places panel i at i times that width. While the
 * finger is down, drags feed inputDelta, which LateUpdate subtracts from the scroll position. On
 * release, OnPress picks a target panel from a quick swipe or from the nearest panel position.
 * LateUpdate then eases toward that target and positions the current panel and its neighbours,
 * which SetCurrentPanel keeps active while deactivating the rest.
 */
using UnityEngine;

public class SnapPanelController : MonoBehaviour {
	
	public Camera guiCamera;
	public Transform[] panels;
	public PanelSliderController panelSliderController; 
	
	int startPanel;
	public float friction = 15f;
	public float snapForce = 5f;

	public float maxInertia = 70f;
	/// <summary>
	/// -1 means no panel has been chosen yet, which lets SetCurrentPanel skip the swipe sound on
	/// the first selection.
	/// </summary>
	int currentPanel = -1;
	
	float position;
	float[] panelPositions;
	float worldScreenWidth;
	
	Vector2 inputDelta;
	Vector2 swipeDelta = Vector2.zero;
	
	float pixelToWorldUnitRatio;
	bool inputActive;
	
	float touchStartTime;
	
	float maxSwipeTime = 1f;
	float minSwipeLength = 10f;
	
	void OnEnable() {
		currentPanel = -1;
		
		float camDistance = Vector3.Distance(guiCamera.transform.position, this.transform.position);
		Vector2 panelEdgeLeft = new Vector2(0, Screen.height/2);
		Vector2 panelEdgeRight = new Vector2(Screen.width, Screen.height/2);
		
		Vector3 panelWorldLeft = guiCamera.ScreenToWorldPoint(new Vector3(panelEdgeLeft.x, panelEdgeLeft.y, camDistance));
		Vector3 panelWorldRight = guiCamera.ScreenToWorldPoint(new Vector3(panelEdgeRight.x, panelEdgeRight.y, camDistance));
		
		panelWorldLeft = this.transform.InverseTransformPoint(panelWorldLeft);
		panelWorldRight = this.transform.InverseTransformPoint(panelWorldRight);
		
		worldScreenWidth = Vector3.Distance(panelWorldLeft, panelWorldRight);
		
		panelPositions = new float[panels.Length];
		
		for(int i = 0; i < panels.Length; i++)
		{
			panelPositions[i] = worldScreenWidth * i;
		}
		
		// Converts drag pixels to local units: a width of 1000 units on an 800-pixel screen gives
		// 1.25 units per pixel.
		pixelToWorldUnitRatio = worldScreenWidth / (float)Screen.width;
		
		position = panelPositions[startPanel];
		SetCurrentPanel(startPanel);
	}
	
	void OnDrag (Vector2 delta)
	{
		float dragWeight = 1;
		
		// Past either end, drag weight falls linearly to zero at half a screen width beyond the
		// edge; a position a quarter width below 0 gives a weight of 0.5.
		if(position < 0)
		{
			dragWeight = Mathf.InverseLerp(-worldScreenWidth * 0.5f, 0, position);
		}
		else if(position > panelPositions[panelPositions.Length - 1])
		{
			dragWeight = Mathf.InverseLerp(panelPositions[panelPositions.Length - 1] + worldScreenWidth * 0.5f, panelPositions[panelPositions.Length - 1] , position);
		}
		
		inputDelta = delta * pixelToWorldUnitRatio * dragWeight;
		
		swipeDelta += inputDelta;
	}
	
	void OnPress (bool isDown)
	{
		if(isDown)
		{
			inputActive = true;
			touchStartTime = Time.realtimeSinceStartup;
		}
		else
		{
			inputActive = false;
			
			// A swipe counts only if it is released within maxSwipeTime seconds and moved more
			// than minSwipeLength local units horizontally. A positive delta goes to the previous
			// panel, and the result is clamped to a valid index.
			if(touchStartTime + maxSwipeTime >= Time.realtimeSinceStartup && Mathf.Abs(swipeDelta.x) > minSwipeLength)
			{
				int swipePanel = currentPanel - (int)Mathf.Sign(swipeDelta.x);
				swipePanel = Mathf.Clamp(swipePanel, 0, panels.Length - 1);
				
				SetCurrentPanel(swipePanel);
			}
			else
			{
				// Negative infinity lets the first panel win the first comparison, and the strict
				// less-than keeps the earlier panel on ties.
				float shortestDistance = float.NegativeInfinity;
				int index = -1;
				
				for(int i = 0; i < panelPositions.Length; i++)
				{
					float pos = panelPositions[i];
					
					if(Mathf.Abs(pos - position) < Mathf.Abs(shortestDistance - position))
					{
						shortestDistance = pos;
						index = i;
					}
				}
				
				SetCurrentPanel(index);
			}
			
			swipeDelta = Vector2.zero;
		}
	}
	
	void LateUpdate ()
	{
		if(inputActive)
		{
			// Dragging right lowers position, and since panels sit at panelPositions minus
			// position, the content follows the finger.
			position -= (inputDelta.x);
		}
		else
		{
			// Scaling the lerp factor by frame time gives an exponential ease toward the target
			// panel.
			position = Mathf.Lerp(position, panelPositions[currentPanel], snapForce * Time.deltaTime);
		}
		
		// Only the current panel and its immediate neighbours are moved, matching the ones
		// SetCurrentPanel leaves active.
		if(currentPanel - 1 >= 0)
		{
			Vector3 oldMiddlePos = panels[currentPanel - 1].localPosition;
			float newPos = panelPositions[currentPanel - 1] - position;
			
			panels[currentPanel - 1].localPosition = new Vector3(newPos, oldMiddlePos.y, oldMiddlePos.z);
		}
		
		Vector3 oldPos = panels[currentPanel].localPosition;
		float newCurrentPos = panelPositions[currentPanel] - position;
		
		panels[currentPanel].localPosition = new Vector3(newCurrentPos, oldPos.y, oldPos.z);
		
		if(currentPanel + 1 < panels.Length)
		{
			Vector3 oldRightPos = panels[currentPanel + 1].localPosition;
			float newRightPos = panelPositions[currentPanel + 1] - position;
			
			panels[currentPanel + 1].localPosition = new Vector3(newRightPos, oldRightPos.y, oldRightPos.z);
		}
		
		// Cleared so each drag step is applied once; OnDrag fills it again.
		inputDelta = Vector2.zero;
	}

	public void NextPanel ()
	{
		if(currentPanel < panels.Length - 1)
		{
			SetCurrentPanel(currentPanel + 1);
		}
	}
	
	public bool AtFinalPanel ()
	{
		if(currentPanel == panels.Length - 1)
			return true;
		
		return false;
	}
	
	private void SetCurrentPanel (int currentPanelIndex)
	{
		// Reselecting the same panel does nothing, with no sound, slider update or activation
		// changes.
		if(currentPanel == currentPanelIndex)
		{
			return;
		}
		
		for(int panelIndex = 0; panelIndex < panels.Length; panelIndex++)
		{
			if(panelIndex == currentPanelIndex - 1 || panelIndex == currentPanelIndex || panelIndex == currentPanelIndex + 1)
			{
				panels[panelIndex].gameObject.SetActiveRecursively(true);
			}
			else
			{
				panels[panelIndex].gameObject.SetActiveRecursively(false);
			}
		}
		
		if(currentPanel != -1)
		{
			AudioController.Play("ui_swipe");
		}
		
		panelSliderController.SetCurrent(currentPanelIndex);
		currentPanel = currentPanelIndex;
	}
}
