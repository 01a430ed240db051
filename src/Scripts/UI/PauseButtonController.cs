/*
 * Shows the pause button only while PipeTimer is in the Game state; a click sends a pause event
 * and switches the nearest ancestor PanelManager to the assigned panel.
 */
using UnityEngine;

public class PauseButtonController : MonoBehaviour {
	
	BoxCollider boxCollider;
	UISprite sprite;
	
	Vector3 oldColSize;
	
	public PanelTransition panel;
	private PanelManager panelManager;
	
	private void Awake() 
	{
		Transform tempParent = transform.parent;
		// Searches upward from the parent for the first PanelManager; at the root it logs a
		// warning and leaves panelManager null.
		while( true )
		{
			if( tempParent == null )
			{
				Debug.LogWarning( "Warning! PanelButton " + transform.name + " was unbable to find a panel manager." );
				break;
			}
			
			panelManager = tempParent.GetComponent<PanelManager>();
			
			if ( panelManager != null )
				break;
			
			tempParent = tempParent.parent;
		}
		
		boxCollider = gameObject.GetComponent<BoxCollider>();
		sprite = gameObject.GetComponentInChildren<UISprite>();
		
		oldColSize = boxCollider.size;
	}
	
	private void Update()
	{
		if( PipeTimer.gameState == PipeTimer.GameState.Game )
		{
			boxCollider.size = oldColSize;
			sprite.gameObject.active = true;
		}
		else
		{
			// A zero-size collider cannot be hit, so the hidden button takes no clicks.
			boxCollider.size = Vector3.zero;
			sprite.gameObject.active = false;
		}
	}
	
	void OnClick()
	{
		EventDispatcher.SendEvent( "GAMPLAY_PAUSE", true, false );
		panelManager.TransitionTo( panel );
	}
}
