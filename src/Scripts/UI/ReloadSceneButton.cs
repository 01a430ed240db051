/*
 * On click, shows the loading panel through the nearest ancestor PanelManager, then sends
 * LOAD_LEVEL with the index of the currently loaded scene.
 */
using UnityEngine;

/// <summary>
/// This reloads a scene.
/// </summary>
public class ReloadSceneButton : MonoBehaviour
{
	public PanelTransition loadingPanel;
	
	private PanelManager panelManager;

	private void Awake() 
	{
		Transform tempParent = transform.parent;
		// Upward search from the parent for the first PanelManager; it stays null, with a warning,
		// if none is found.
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
	
	private void OnClick()
	{
		panelManager.TransitionTo( loadingPanel );
		
		EventDispatcher.SendEvent( "LOAD_LEVEL", Application.loadedLevel, true );
	}
}
