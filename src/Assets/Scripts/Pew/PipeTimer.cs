/*
 * Runs a level's timing as a state machine held in static fields, which the static calls
 * setCountdown, reset, checkpoint and levelIsCompleted, dispatcher events and Update all change.
 * During play, Update drains timeLeft, adds to timeUsed, handles the warning sounds and decides
 * failure. During countdown it plays the start sounds and switches to play once the countdown
 * drops below zero. Each frame it broadcasts elapsed time, remaining time and ship progress.
 * Static values carry over between scenes until reset or setCountdown changes them.
 */
using UnityEngine;

public class PipeTimer : MonoBehaviour {
	
	public enum GameState{
		CountDown,
		Game,
		TapToStart,
		Paused, 
		LevelCompleted,
		LevelFailed,
		LevelIntro,
		PreIntro,
		PreGame
	}
		
	public static GameState gameState = GameState.LevelIntro;
	public PipeRiderShip ship;
	public static float timeLeft = 20;
	public static float timeUsed = 0;
	
	public static float countDownTime = 3;
	
	/// <summary>
	/// When true, play leaves timeLeft and timeUsed unchanged and skips the time-out failure check.
	/// </summary>
	public bool imortal = false;
	
	public static bool showCheckpointMessage = false;
	public static float showCheckpointTime = 2;
	
	/// <summary>
	/// Lets OnApplicationPause ignore the first resume it sees. Because the field is static, it
	/// stays false for the rest of the run.
	/// </summary>
	public static bool firstRun = true;
	
	public static int countDownSoundsPlayed = 0;
	
	public static void moreTime(float extraTime) {
		timeLeft += extraTime;
	}
	
	public static void setCountdown(float countDownFrom) {
		// Clearing this lets Update play both start sounds again for the new countdown.
		countDownSoundsPlayed = 0;
		countDownTime = countDownFrom;
		gameState = GameState.CountDown;
		EventDispatcher.SendEvent ("GAMEPLAY_READYSETGO");
	}
	
	public static void reset() {
		gameState = GameState.TapToStart;
		timeLeft = 20;
		timeUsed = 0;
		countDownTime = 3;
		
	}
	
	public static void checkpoint() {
		showCheckpointMessage = true;
		showCheckpointTime = 2;
		moreTime(30);
		EventDispatcher.SendEvent ("GAMEPLAY_CHECKPOINT");
	}
	
	public static int puHintsShown = 0;
	
	void OnApplicationPause(bool paused) {
		if (!paused) {
 
			if(firstRun) {
				firstRun = false;
				return;
			}			
			if(gameState == GameState.Game || gameState == GameState.CountDown) {
				gameState = GameState.Paused;
				AudioController.PlayMusic("Theme");
				EventDispatcher.SendEvent ("GAMEPLAY_SHOWPAUSEDPANEL");
			}
		}
	}
	
	void OnLevelWasLoaded() {
		gameState = GameState.LevelIntro;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (gameState == GameState.Game) {
				gameState = GameState.Paused;
				EventDispatcher.SendEvent ("GAMEPLAY_SHOWPAUSEDPANEL");
			} else {
				// Escape in any state other than active play, including paused, loads the scene
				// named here.
				Application.LoadLevel("meny");
			}
		}
		
		if (gameState == GameState.Game) {
			if(imortal) {
			} else {
				timeLeft -= Time.deltaTime;
				timeUsed += Time.deltaTime;
				// The warning sound plays only while remaining time is in [0, 5). Outside that
				// range, including after time runs out, it is stopped.
				if (timeLeft < 5 && timeLeft >= 0f) {
					if(!AudioController.IsPlaying("nedtelling")) {
						AudioController.Play("nedtelling");
					}
				} else {
					if (AudioController.IsPlaying("nedtelling")) {
						AudioController.Stop("nedtelling");
					}
				}
				if(timeLeft < 0f) {
					if(!AudioController.IsPlaying("failed")) {
						AudioController.Play ("failed");
					}
				}
			
				// Running out of time does not end the level by itself. Failure waits until the
				// ship's speed is 0.2 or less, and until then only the failed sound plays.
				if(timeLeft < 0f && ship.speed <= 0.2f) {
					if(AudioController.IsPlaying("speedZone")) {
						AudioController.Stop("speedZone");
					}
					if(AudioController.IsPlaying("brakeZone")) {
						AudioController.Stop("brakeZone");
					}
					AudioController.PlayMusic("Theme");
					EventDispatcher.SendEvent ("GAMEPLAY_FAILED");
					gameState = GameState.LevelFailed;
				} 
			
				
			}
		
			EventDispatcher.SendEvent ("GAMEPLAY_SETPROGRESS", ship.progress());
		} else if (gameState == GameState.CountDown) {
			
			// Each start sound fires once. The check runs before the decrement, so with a
			// countdown from 3 the first sound plays on the second frame (below 3) and the second
			// plays once below 2. Nothing plays for the last second.
			if(countDownSoundsPlayed == 0) {
				if(countDownTime<3f) {
					AudioController.Play("readyset");
					countDownSoundsPlayed++;
				}
			} else if(countDownSoundsPlayed == 1) {
				if(countDownTime<2f) {
					AudioController.Play("readyset");
					countDownSoundsPlayed++;
				}
			}
			
			countDownTime -= Time.deltaTime;
			if (countDownTime < 0) {
				gameState = GameState.Game;
			}
		}
		
		if (showCheckpointMessage) {
			showCheckpointTime -= Time.deltaTime;
			if (showCheckpointTime < 0) {
				showCheckpointMessage = false;
			}
		}
		
		if(gameState==GameState.LevelCompleted ||gameState==GameState.Paused) {
			if(AudioController.IsPlaying("nedtelling")) {
				AudioController.Stop("nedtelling");
			}
		}
		// Elapsed time is sent as hundredths of a second in a uint, so 12.345 s becomes 1234.
		// Remaining time is rounded up, so 4.2 s is sent as 5.
		EventDispatcher.SendEvent ("GAMEPLAY_TIME", (uint)Mathf.FloorToInt(timeUsed*100));
		EventDispatcher.SendEvent ("GAMEPLAY_TIMELEFT", Mathf.CeilToInt(timeLeft));
		EventDispatcher.SendEvent ("GAMEPLAY_SETPROGRESS", ship.progress ());
	}
	
	
	public static void levelIsCompleted (int levelNumber) {
		gameState = GameState.LevelCompleted;
		DataManager.Instance.SaveScore((uint)Mathf.FloorToInt(timeUsed * 100), levelNumber);

		// Level number 5 sends the game-complete event instead of the level-complete event, with
		// the same hundredths time.
		if (levelNumber == 5) {
			EventDispatcher.SendEvent ("GAMEPLAY_GAMECOMPLETE", (uint)Mathf.FloorToInt(timeUsed*100));
		} else {
			EventDispatcher.SendEvent ("GAMEPLAY_LEVELCOMPLETE", (uint)Mathf.FloorToInt(timeUsed*100));
		}
	}
	
	void OnGUI () {
	}
	
	private void OnEnable()
	{
		EventDispatcher.AddHandler ("GAMPLAY_PAUSE", EventHandler);
		EventDispatcher.AddHandler ("GAMEPLAY_STARTLEVEL", EventHandler);
	}
	private void OnDisable()
	{
		EventDispatcher.RemoveHandler ("GAMPLAY_PAUSE", EventHandler);
		EventDispatcher.RemoveHandler ("GAMEPLAY_STARTLEVEL", EventHandler);
	}
	
	
	private void EventHandler(string eventName, object param)
	{
		if(eventName == "GAMPLAY_PAUSE")
		{
			if ((bool)param)
			{
				gameState = GameState.Paused;
			}
			else
			{
				gameState = GameState.Game;
			}
		}
		
		if(eventName == "GAMEPLAY_STARTLEVEL")
		{
			gameState = GameState.Game;
		}
	}
}
