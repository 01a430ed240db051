/*
 * Switches the nearest ancestor PanelManager to this object's own PanelTransition whenever
 * GAMEPLAY_SHOWPAUSEDPANEL is sent. The handler is added in Start and removed only in OnDestroy,
 * so it stays bound while the object is inactive.
 */
using UnityEngine;

/// <summary>
/// Binds to the EventDispatcher and shows a certain panel on event
/// </summary>
public class PausePanelController : MonoBehaviour 
{
	private PanelManager panelManager;
	
	private void Awake() 
	{
		Transform tempParent = transform.parent;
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
	}
	
    void Start () 
	{
		EventDispatcher.AddHandler( "GAMEPLAY_SHOWPAUSEDPANEL", HandleEvent );
    }
	
	void OnDestroy()
	{
		EventDispatcher.RemoveHandler( "GAMEPLAY_SHOWPAUSEDPANEL", HandleEvent );
	}
	
	void HandleEvent( string eventName, object param )
	{
		if( eventName == "GAMEPLAY_SHOWPAUSEDPANEL" )
		{
			// The PanelTransition on this same object is fetched again on each event.
			panelManager.TransitionTo( gameObject.GetComponent<PanelTransition>() );
		}
	}
}
