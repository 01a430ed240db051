// Plays Pipe Rider as its host would: loads the menu and runs frames, and plays as a player would
// (language, name, instructions, level 1, riding to the end, sharing the time, on to level 2, highscores),
// printing a line for each thing that happens. Start the highscore server stand-in first; its address is the first argument.
using System;
using UnityEngine;

/// <summary>
/// Plays one scripted session through Player and prints what it sees; the four fields below
/// remember what Observe last printed, so each frame prints only what changed.
/// </summary>
public static class Program
{
	/// <summary>
	/// Empty at the start, so the first scene loaded differs from it and gets printed.
	/// </summary>
	static string scene = "";
	static PipeTimer.GameState state;
	/// <summary>
	/// How many entries of AudioController.played Observe has already read; each frame it goes on
	/// from this index.
	/// </summary>
	static int sounds;
	/// <summary>
	/// The five-second slot of PipeTimer.timeUsed last printed; starting at 0, the first riding
	/// line appears once 5 seconds are used.
	/// </summary>
	static int reportedSecond;

	public static int Main(string[] args)
	{
		Engine.Reset();
		Scenes.Register();
		// Only errors and exceptions are printed, so DataManager's warnings about unsent requests
		// stay quiet.
		Application.RegisterLogCallback((text, stackTrace, type) => {
			if (type == LogType.Error || type == LogType.Exception) Console.WriteLine("  [" + type + "] " + text);
		});
		DataManager.Instance.serverUrl = args.Length > 0 ? args[0] : "http://127.0.0.1:8080/";
		// Report tells these three events apart by name, so all three share one handler.
		EventDispatcher.AddHandler("GAMEPLAY_CHECKPOINT", Report);
		EventDispatcher.AddHandler("GAMEPLAY_LEVELCOMPLETE", Report);
		EventDispatcher.AddHandler("GAMEPLAY_FAILED", Report);
		Player.afterFrame = Observe;
		Application.LoadLevel("meny");
		Player.Frame();

		Player.WaitAndClick("English");
		Console.WriteLine("language: " + Localization.instance.currentLanguage);
		// The result is not checked: if Name never becomes touchable, GameObject.Find returns null
		// and the next line throws.
		Player.RunUntil(() => Player.CanTouch(GameObject.Find("Name")), 600);
		GameObject.Find("Name").GetComponent<UIInput>().text = "Kari <Nordmann>!";
		GameObject.Find("Name").SendMessage("OnSubmit");
		Console.WriteLine("player name: " + PlayerPrefs.GetString("player_name"));
		Player.WaitAndClick("Play");

		Player.RunUntil(() => Player.CanTouch(GameObject.Find("Pages")), 600);
		// Five frames of -40 move the drag 200 units to the left in all.
		Player.Drag("Pages", new Vector2(-40, 0), 5);
		Console.WriteLine("instructions: swiped to page " + GameObject.Find("Marker").transform.localPosition);
		Player.WaitAndClick("Continue");
		Player.WaitAndClick("Continue");
		Console.WriteLine("instructions: read to the last page");
		Player.WaitAndClick("LevelSelectPanel/Level1");
		Player.RunUntil(() => PipeTimer.gameState == PipeTimer.GameState.TapToStart, 3000);
		Player.Tap(new Vector2(400, 240));
		Player.RunUntil(() => PipeTimer.gameState == PipeTimer.GameState.Game, 600);

		// Riding: swipe now and then, tap to fire at what lies ahead.
		for (int i = 0; i < 6000 && PipeTimer.gameState == PipeTimer.GameState.Game; i++) {
			// i % 90 == 30 gives swipes at i = 30, 120, 210, and i % 180 == 30 alternates them:
			// +12 at 30 and 210, -12 at 120. Those i leave 30 when divided by 45, so they never
			// meet the taps at multiples of 45. A swipe runs 6 frames and a tap 2, so i counts
			// steps, not frames.
			if (i % 90 == 30) Player.Swipe(new Vector2(300, 200), i % 180 == 30 ? 12 : -12, 4);
			else if (i % 45 == 0) Player.Tap(new Vector2(600, 300));
			else Player.Frame();
		}
		// A condition that never holds just runs 60 frames, time for the level's end to be handled
		// and the score saved.
		Player.RunUntil(() => false, 60);
		// Scores are kept as lines of time, tab, name; tabs become spaces and the lines become a
		// comma-separated list.
		Console.WriteLine("score saved on this device: " + PlayerPrefs.GetString("Level1Scores").Replace("\t", " ").Replace("\n", ", "));

		Player.WaitAndClick("LevelCompletePanel/Share");
		UILabel shareText = GameObject.Find("Share/Label").GetComponent<UILabel>();
		Player.RunUntil(() => shareText.text == Localization.instance.Get("shareButtonSuccess"), 60);
		Console.WriteLine("shared: " + Facebook.instance.posts[Facebook.instance.posts.Count - 1] + "; the button says: " + shareText.text);
		Player.WaitAndClick("LevelCompletePanel/Next");
		Player.RunUntil(() => GameObject.Find("LevelText") != null, 600);
		Console.WriteLine("level text: " + GameObject.Find("LevelText").GetComponent<UILabel>().text);

		Player.Key(KeyCode.Escape);
		Player.WaitAndClick("Highscores");
		// realTime lets 5 ms pass between frames so the highscore request can be answered.
		Player.RunUntil(() => GameObject.Find("Grid") != null && GameObject.Find("Grid").GetComponentsInChildren<ListItemController>().Length > 0, 600, true);
		foreach (ListItemController row in GameObject.Find("Grid").GetComponentsInChildren<ListItemController>())
			Console.WriteLine("highscore: " + row.rankLabel.text + ". " + row.nameLabel.text + " " + row.timeLabel.text);
		Player.WaitAndClick("Types/Today");
		Player.RunUntil(() => false, 10);
		foreach (ListItemController row in GameObject.Find("Grid").GetComponentsInChildren<ListItemController>())
			Console.WriteLine("highscore today: " + row.rankLabel.text + ". " + row.nameLabel.text + " " + row.timeLabel.text);
		return 0;
	}

	static void Report(string eventName, object param)
	{
		// Only three events are registered, so the last branch is GAMEPLAY_FAILED; the
		// level-complete parameter must be a boxed uint or the unboxing cast throws.
		if (eventName == "GAMEPLAY_CHECKPOINT") Console.WriteLine("checkpoint: time left " + Format(PipeTimer.timeLeft));
		else if (eventName == "GAMEPLAY_LEVELCOMPLETE") Console.WriteLine("level completed in " + Hundredths((uint)param));
		else Console.WriteLine("level failed: time ran out after " + Format(PipeTimer.timeUsed));
	}

	// What changed in the frame: the scene, the game state, the sounds of hits and pickups, the time.
	static void Observe()
	{
		if (Application.loadedLevelName != scene) Console.WriteLine("scene loaded: " + (scene = Application.loadedLevelName));
		if (PipeTimer.gameState != state) Console.WriteLine("game state: " + (state = PipeTimer.gameState));
		for (; sounds < AudioController.played.Count; sounds++) {
			string what = Sound(AudioController.played[sounds]);
			if (what != null) Console.WriteLine(what);
		}
		// Integer division by 5 buckets the time: 9.9 s gives 1 and 10.0 s gives 2, so one line is
		// printed for each 5 seconds of riding.
		if (state == PipeTimer.GameState.Game && (int)PipeTimer.timeUsed / 5 != reportedSecond) {
			reportedSecond = (int)PipeTimer.timeUsed / 5;
			PipeRiderShip ship = UnityEngine.Object.FindObjectOfType<PipeRiderShip>();
			Console.WriteLine("riding: time used " + Format(PipeTimer.timeUsed) + ", left " + Format(PipeTimer.timeLeft) + ", at " + ship.progressPercent() + "% of the pipe, " + ship.rot.ToString("F0") + "° around it, speed " + ship.currentCombinedSpeed.ToString("F1"));
		}
	}

	static string Sound(string id)
	{
		switch (id) {
		case "icehit": return "hit: ice, slowed down";
		case "speed_pu": return "pickup: speed-up";
		case "time_pu": return "pickup: clock, +5 s";
		case "icegas": return "hit: ice gas, boosted";
		case "metallkrasj1": return "hit: pipe obstacle, crashed";
		case "skudd": return "fired a projectile";
		default: return null;
		}
	}

	// m:ss.cc, as the game shows times
	static string Format(float seconds)
	{
		// Negative times show as 0:00.00; 75.456 s floors to 7545 hundredths.
		return Hundredths((uint)Mathf.FloorToInt(Math.Max(0, seconds) * 100));
	}

	static string Hundredths(uint time)
	{
		// 7545 gives 7545 / 6000 = 1 minute, 1545 / 100 = 15 seconds and 45 hundredths, "1:15.45";
		// minutes are neither padded nor capped.
		return time / 6000 + ":" + (time % 6000 / 100).ToString("D2") + "." + (time % 100).ToString("D2");
	}
}
