/*
 * Static touch helpers that gameplay code polls each frame: a one-finger virtual joystick that
 * reports horizontal drag, plus screen-region checks for steering, fire and pause. The joystick
 * state is shared by every caller. virtualJoystick() claims and releases the finger and records
 * where and when it started, and tapFireVirtualJoystick() uses that start time and position to
 * tell a quick tap from a drag. Fire checks also send a GAMEPLAY_SHOOTPRESS event carrying the
 * touch position, and reset() clears the shared state.
 */
using UnityEngine;

public class PipeRiderInputControl : MonoBehaviour {
	
    /// <summary>
    /// Time.time when the joystick finger went down; tap detection measures from here.
    /// </summary>
    static float virtualJoyStickTimeStamp = 0f;
    /// <summary>
    /// Seconds a touch may last and still count as a fire tap.
    /// </summary>
    public static float tapTreshold = 0.2f;
	
    static bool virtualJoystickActive = false;
    static int virtualJoystickFingerId = -1;
    static Vector2 virtualJoystickOrigo = Vector2.zero;
    /// <summary>
    /// Start position of the joystick touch; it stays fixed for tap detection while the other
    /// origin follows the finger.
    /// </summary>
    static Vector2 virtualJoystickOrigoHolder = Vector2.zero;
	
    public static bool isVirtualJoystickActive()
    {
        return virtualJoystickActive;
    }
    public static void reset()
    {
        virtualJoyStickTimeStamp = 0f;	
        virtualJoystickFingerId = -1;
        virtualJoystickActive = false;
        virtualJoystickOrigo = Vector2.zero;
        virtualJoystickOrigoHolder = Vector2.zero;
    }
	
    public static float virtualJoystick()
    {
        float turn = 0f;
		
		
        foreach (Touch touch in Input.touches) {
            if (!virtualJoystickActive)
            {
                // Only a newly begun touch can claim the joystick; a finger that was already down
                // when the joystick was released is ignored.
                if (touch.phase == TouchPhase.Began)
                {
                    virtualJoystickFingerId = touch.fingerId;
                    virtualJoystickActive = true;
                    virtualJoyStickTimeStamp = Time.time;
					
                    virtualJoystickOrigo = new Vector2(touch.position.x, touch.position.y);
                    virtualJoystickOrigoHolder = new Vector2(touch.position.x, touch.position.y);
                }
            }
            else
            {
                if(touch.phase == TouchPhase.Ended 
                || touch.phase == TouchPhase.Canceled)
                {
                    // Only the claimed finger releases the joystick; other fingers lifting do
                    // nothing.
                    if(touch.fingerId == virtualJoystickFingerId)
                    {
                        virtualJoystickActive = false;
                        continue;
                    }
                }
				
                if(touch.phase == TouchPhase.Moved 
                || touch.phase == TouchPhase.Stationary)
                {
                    if(touch.fingerId == virtualJoystickFingerId)
                    {
                        // Movement since the last call as a fraction of screen width, e.g. 48
                        // pixels on a 960-wide screen gives 0.05; moving the origin makes the next
                        // call report only new movement.
                        turn = (touch.position.x - virtualJoystickOrigo.x) / Screen.width ;
                        virtualJoystickOrigo = new Vector2(touch.position.x, touch.position.y);
                    }
                }
				
				
            }
			
        }
		
        // Zero when no joystick is held or the tracked finger did not move this frame.
        return turn;
    }

    public static bool pressLeft()
    {
        foreach (Touch touch in Input.touches)
        {
            if(touch.phase != TouchPhase.Ended 
            && touch.phase != TouchPhase.Canceled)
            {
                // Left half of the lower third, using integer screen division.
                if (touch.position.x < Screen.width/2 )
                {
                    if (touch.position.y <  Screen.height/3)
                    { 		
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public static bool pressRight()
    {
        foreach (Touch touch in Input.touches)
        {
			
            if(touch.phase != TouchPhase.Ended 
            && touch.phase != TouchPhase.Canceled )
            {
                if (touch.position.x > Screen.width/2 )
                {
                    if (touch.position.y <  Screen.height / 3)
                    { 		
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True for any touch in any phase, including touches ending this frame.
    /// </summary>
    public static bool pressAnywhere()
    {
        foreach (Touch touch in Input.touches)
        {
            return true;
            
        }
        return false;
    }

    public static bool tapAnywhere()
    {
        foreach (Touch touch in Input.touches)
        {
            if ( touch.phase == TouchPhase.Began )
            {
                return true;
            }
        }
        return false;
    }
    public static bool tapFire()
    {
        foreach (Touch touch in Input.touches)
        {
            if ( touch.phase == TouchPhase.Began )
            {
                // The fire band sits between the lower third used for steering and the top tenth
                // used for pause.
                if (touch.position.y > Screen.height/3f)
                {
                    if (touch.position.y <  9 *Screen.height/10f)
                    { 		
                        EventDispatcher.SendEvent("GAMEPLAY_SHOOTPRESS", touch.position);
                        return true;
                    }
                }
            }
        }
        return false;
    }
	
    public static bool tapFireVirtualJoystick()
    {
        float curTime = Time.time;
        float dt = curTime - virtualJoyStickTimeStamp;
        foreach (Touch touch in Input.touches)
        {
            // stepX compares each touch against the joystick's start point, not against that
            // touch's own start.
            float stepX = Mathf.Abs(touch.position.x - virtualJoystickOrigoHolder.x);

            if( virtualJoystickActive )
            {
                // A second finger landing while the joystick is held counts as fire.
                if (touch.phase == TouchPhase.Began 
                && touch.fingerId != virtualJoystickFingerId)
                {
                    EventDispatcher.SendEvent("GAMEPLAY_SHOOTPRESS", touch.position);
                    return true;
                }
                else if (touch.phase == TouchPhase.Ended
                && dt < tapTreshold
                && stepX <= 24)
                {
                    // A touch that lifts within tapTreshold seconds of the joystick start and at
                    // most 24 pixels sideways from it counts as a tap; e.g. lifting after 0.15 s
                    // and 10 px fires, but lifting after 0.25 s does not.
                    EventDispatcher.SendEvent("GAMEPLAY_SHOOTPRESS", touch.position);
                    return true;
                }
            }
            else if (touch.phase == TouchPhase.Ended
            && dt < tapTreshold
            && stepX <= 24)
            {
                EventDispatcher.SendEvent("GAMEPLAY_SHOOTPRESS", touch.position);
                return true;
            }
        }
        return false;
    }
    public static bool tapPause()
    {
        foreach (Touch touch in Input.touches)
        {
            if ( touch.phase == TouchPhase.Began )
            {
                if (touch.position.y > 9*Screen.height/10f)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Both cheat checks report false.
    /// </summary>
    public static bool timeCheat()
    {
        return false;
    }
    public static bool speedCheat()
    {
        return false;
    }
	
}
