/*
 * On GAMEPLAY_READYSETGO, plays the attached animation and reveals every child; once the clip
 * passes startTime seconds it plays the start sounds and sends GAMEPLAY_STARTLEVEL, and it hides
 * the children again when the animation ends. Children start hidden from Awake.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the "Ready Set Go" animation for the games they are a few frames long
/// It also does sound and it signals the game to start
/// </summary>
public class ReadySetGoController : MonoBehaviour
{
	Transform[] children;
	
	private float startTime = 2f;

	private void Awake()
	{
		children = gameObject.GetComponentsInChildren<Transform>();
		foreach( Transform child in children )
		{
			if( child != gameObject.transform )
				child.gameObject.SetActiveRecursively( false );
		}
	}
	
	private void OnEnable()
	{
		EventDispatcher.AddHandler( "GAMEPLAY_READYSETGO", HandleEvent );
	}
	
	private void OnDisable()
	{
		EventDispatcher.RemoveHandler( "GAMEPLAY_READYSETGO", HandleEvent );
	}
	
	private void OnApplicationPause( bool paused )
	{
		// reset the animation if we pause mid-playback
		if( !paused && animation.isPlaying )
		{
			animation.Stop();
			StopAllCoroutines();
			foreach( Transform child in children )
			{
				if( child != gameObject.transform )
					child.gameObject.SetActiveRecursively( false );
			}
		}
	}
	
	void HandleEvent( string eventName, object param )
	{
		if( eventName == "GAMEPLAY_READYSETGO" )
		{
			StartCoroutine( ReadySetGoCoroutine() );
		}
	}
	
	IEnumerator ReadySetGoCoroutine()
	{
		animation.Play();
		yield return null;

		foreach( Transform child in children )
		{
			if( child != gameObject.transform )
				child.gameObject.SetActiveRecursively( true );
		}
		
		// Polls the clip's own time each frame; with the default of 2 seconds, the level starts
		// two seconds into the clip while the animation plays on.
		while( animation[animation.clip.name].time < startTime )
		{
			yield return null;
		}
		
		AudioController.Play( "go" );
		AudioController.PlayMusic( "ingame" );
		AudioController.Play( "shipStart" );
		EventDispatcher.SendEvent( "GAMEPLAY_STARTLEVEL", null, false );
		
		while( animation.isPlaying )
		{
			yield return null;
		}

		foreach( Transform child in children )
		{
			if( child != gameObject.transform )
				child.gameObject.SetActiveRecursively( false );
		}
	}
}
