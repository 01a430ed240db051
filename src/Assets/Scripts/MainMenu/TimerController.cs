/*
 * Shows the time from GAMEPLAY_TIME events as minutes:seconds.hundredths on a label.
 */
using UnityEngine;

public class TimerController : MonoBehaviour {

	public UILabel timerLabel;

	void OnEnable ()
	{
		EventDispatcher.AddHandler("GAMEPLAY_TIME", HandleEvent);
	}

	void OnDisable ()
	{	
		EventDispatcher.RemoveHandler("GAMEPLAY_TIME", HandleEvent);
	}

	void HandleEvent (string eventName, object param)
	{
		if(eventName == "GAMEPLAY_TIME")
		{
			SetTime((uint)param);
		}
	}

	void SetTime (uint time)
	{
		// Time counts hundredths of a second: 12345 gives 2 min, 3 sec and 45, shown as 2:03.45,
		// with minutes left unpadded.
		uint min = time / 6000;
		uint sec = time % 6000 / 100;
		uint centsec = time % 6000 % 100;
		
		string timeString = min.ToString() + ':' + sec.ToString("D2") + '.' + centsec.ToString("D2");
		
		timerLabel.text = timeString;
	}
}
