/*
 * Shared harness for the xunit tests. The static constructor starts one HighscoreServer on a free
 * loopback port for the whole run. Start resets the engine and the game's static state before
 * loading a scene. The helpers find objects, wait on conditions, ride into a level, and read the
 * server's list and the grid's rows. Because this state is static and shared, the assembly
 * attribute turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the player afresh on a scene of the example's, with the highscore server stand-in on this
// machine, and plays as the example's player does.
static class Game
{
	public static readonly HighscoreServer Server;
	public static readonly string ServerUrl;
	public static readonly List<string> Log = new List<string>();

	static Game()
	{
		// Port 0 lets the system choose a free port. The listener is stopped at once so that
		// HighscoreServer can bind that port.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		ServerUrl = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop();
		Server = new HighscoreServer(ServerUrl);
		Server.Start();
	}

	public static void Start(string scene, bool editMode = false)
	{
		Engine.Reset();
		Application.isEditor = editMode;
		Application.isPlaying = !editMode;
		Scenes.Register(
			Tuple.Create<string, Action>("Level1Super", () => Scenes.Level<Level1Super>()),
			Tuple.Create<string, Action>("LevelTest", () => Scenes.Level<LevelTest>()));
		Action<string, object> none = (name, param) => { };
		// AddHandler hands any events queued with waitForHandler under this name to the no-op
		// handler and drops the queue. Removing the handler again means an event left waiting by
		// an earlier test never reaches the new scene.
		foreach (string waiting in new[] { "LOAD_LEVEL", "GAMEPLAY_SETCHECKPOINT" }) {
			EventDispatcher.AddHandler(waiting, none);
			EventDispatcher.RemoveHandler(waiting, none);
		}
		PipeTimer.puHintsShown = 0;
		PipeTimer.firstRun = true;
		AudioController.playing.Clear();
		AudioController.played.Clear();
		Log.Clear();
		Application.RegisterLogCallback((text, stackTrace, type) => Log.Add(type + ": " + text));
		DataManager.Instance.serverUrl = ServerUrl;
		Localization.instance.currentLanguage = "English";
		Application.LoadLevel(scene);
		Engine.Frame();
	}

	public static bool Until(Func<bool> condition, int maxFrames = 3000, bool realTime = false)
	{
		return Player.RunUntil(condition, maxFrames, realTime);
	}

	public static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	// Anything under an active root, shown or hidden.
	public static T Under<T>(string root) where T : Component
	{
		// Passing true also returns inactive descendants. With no match, indexing [0] throws
		// instead of returning null.
		return GameObject.Find(root).GetComponentsInChildren<T>(true)[0];
	}

	// Into a level's game: the intro skipped by a tap, a tap to start, the countdown.
	public static PipeRiderShip Ride(string level, float maxSpeed = 12)
	{
		Start(level);
		PipeRiderShip ship = UnityEngine.Object.FindObjectOfType<PipeRiderShip>();
		ship.maxSpeed = maxSpeed;
		Engine.Frames(30);
		Player.Tap(new Vector2(400, 240));
		Until(() => PipeTimer.gameState == PipeTimer.GameState.TapToStart);
		Player.Tap(new Vector2(400, 240));
		// Only the wait for the Game state is asserted; the earlier wait for TapToStart just stops
		// after its frame limit.
		Assert.True(Until(() => PipeTimer.gameState == PipeTimer.GameState.Game));
		Engine.Frame();
		return ship;
	}

	public static string ServerList()
	{
		using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient()) return client.GetStringAsync(ServerUrl + "list").Result;
	}

	public static List<string> Rows()
	{
		List<string> rows = new List<string>();
		// Only active rows are read, in child-list order depth first, and each becomes "rank name
		// time".
		foreach (ListItemController row in GameObject.Find("Grid").GetComponentsInChildren<ListItemController>())
			rows.Add(row.rankLabel.text + " " + row.nameLabel.text + " " + row.timeLabel.text);
		return rows;
	}
}
