/*
 * Slides a list of UI targets into or out of view. PlayTransitionCoroutine sets each TweenObject's
 * direction and length, then starts them one after another at even intervals. Meanwhile Update
 * advances every active tween each frame along PanelManager's in or out curve. The coroutine polls
 * until every started tween reports complete, then sends TRANSITION_DONE after a move-in or
 * deactivates this whole hierarchy after a move-out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Handles basic panel transistions
/// </summary>
public class PanelTransition : MonoBehaviour
{
	public enum TransitionFlag
	{
		Normal,
		IgnoreTransition
	}
	
	[System.Serializable]
	public class TweenObject
	{
		public bool fold = true;
		public Transform target;
		public TransitionFlag transitionFlag = TransitionFlag.Normal;
		public float delay = 1f;
		
		
		public Vector3 moveInVector = new Vector3( 0f, 0f, 2000f );
		public Vector3 moveOutVector = new Vector3( 0f, 0f, -2000f );
		public float tweenLength = 1f;
		
		private bool _active;
		public bool active
		{
			get
			{
				return _active;
			}
			set
			{
				// Activating restarts the clock and clears completion, so a finished tween can be
				// played again.
				if( value )
				{
					time = 0;
					_complete = false;
				}
				
				_active = value;
			}
		}
		
		private bool startedTweening;
		private bool _moveIn;
		public bool moveIn
		{
			get
			{
				return _moveIn;
			}
			set
			{
				if( value )
				{
					// Positions come from the target's current localPosition, so this must be set
					// while the target sits at its resting spot; a move-in starts offset by
					// moveInVector and ends at that spot.
					startPos = target.localPosition + moveInVector;
					goalPos = target.localPosition;
				}
				else
				{
					startPos = target.localPosition;
					goalPos = target.localPosition + moveOutVector;
				}
				_moveIn = value;
			}
		}
		
		private bool setup;
		private bool _complete;
		public bool complete{ get {return _complete;} }
		
		private float time;
		private Vector3 startPos;
		private Vector3 goalPos;
		
		private bool targetActivated;
		
		public void UpdateTween()
		{
			if( !_active )
				return;
			
			if( !targetActivated )
			{
				target.gameObject.SetActiveRecursively( true );
				targetActivated = true;
			}
				
			if( _complete )
				return;
			

			// Time is advanced after sampling, so the first frame is drawn at curve position 0;
			// once time reaches tweenLength, the next call snaps to the final position.
			if( time < tweenLength )
			{
				if( !startedTweening )
				{ 
					if( target.tag == "IgnoreTransition" )
						time = tweenLength ;
					startedTweening = true;
				}
				
				// Forcing time to tweenLength samples the end of the curve at once, so the target
				// jumps there and completes on the next frame.
				if( transitionFlag == TransitionFlag.IgnoreTransition )
					time = tweenLength ;
				
				
				float lv;
				if( _moveIn )
					lv = PanelManager.Instance.tweenInCurve.Evaluate( Mathf.InverseLerp( 0, tweenLength, time ) );
				else
					lv = PanelManager.Instance.tweenOutCurve.Evaluate( Mathf.InverseLerp( 0, tweenLength, time ) );
				
				// Unclamped, so curve values outside 0 to 1 overshoot past either endpoint.
				target.localPosition = VectorEx.Vector3LerpUnclamped( startPos, goalPos, lv );
				time += Time.deltaTime;
			}
			else
			{
				_complete = true;
				_active = false;

				startedTweening = false;

				if( _moveIn )
					target.localPosition = goalPos;
				else
				{
					// A move-out puts the target back at its resting position before hiding it, so
					// the next move-in offsets from the right spot.
					target.localPosition = startPos;
					target.gameObject.SetActiveRecursively( false );
					targetActivated = false;
				}
			}
		}
		
	}

	public float transitionLengthIn = 1f;
	public float tweenLengthIn = 0.5f;
	
	public float transitionLengthOut = 1f;
	public float tweenLengthOut = 0.5f;

	public List<TweenObject> tweenObjects = new List<TweenObject>();
	
	
	private void Update()
	{
		foreach( TweenObject tween in tweenObjects )
			tween.UpdateTween();
	}
	
	public IEnumerator PlayTransitionCoroutine( bool moveIn )
	{
		float delay;
		float length;
		if( moveIn )
		{
			// Starts are spread evenly over the transition, e.g. length 1 with 4 tweens starts one
			// every 0.25 s; delays of 0.01 s or less are not waited on.
			delay = transitionLengthIn / (float)tweenObjects.Count;
			length = transitionLengthIn;
		}
		else
		{
			delay = transitionLengthOut / (float)tweenObjects.Count;
			length = transitionLengthOut;
		}

		gameObject.active = true;

		foreach( TweenObject tween in tweenObjects )
		{
			tween.moveIn 		= moveIn;
			tween.tweenLength 	= length;
			
			if( delay > 0.01f )
				yield return new WaitForSeconds( delay );

			// ignore tag
			// handles target gameobjects that do not need to tween at all, but rather needs
			// to render during/after the transition is complete
			if( tween.target.tag != "IgnoreEnabeling" )
			{
				tween.active = true;
			}
		} // end foreach

		//Wait until all are done//
		while(true)
		{
			bool allFinished = true;
			foreach( TweenObject tween in tweenObjects )
			{
				// These targets are never activated above, so waiting on them would never end.
				if( tween.target.tag == "IgnoreEnabeling" )
					continue;

				if( !tween.complete )
				{
					allFinished = false;
					break;
				}
			}
			
			if( allFinished )
			{
				yield return null;
				break;
			}
			
			yield return null;
		}
		
		if( moveIn )
		{
			EventDispatcher.SendEvent( "TRANSITION_DONE", this, false );
		}
		else
		{
			// Sets every object in transition deactivated!
			this.gameObject.SetActiveRecursively( false );
		}
	}
}
