/*
 * Checks the rules under the menu flows. These are event dispatch with waiting events and handlers
 * changed during a send, local score storage, highscore fallbacks, name filtering, page snapping,
 * deferred scene loading, and UI height and atlas choice by screen size and platform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that the menu's jobs rest on: events, scores, names, pages, loading, resolution.
public class MenuRuleTests
{
	static void Menu()
	{
		LanguageScreenSkipper.languageSet = true;
		Game.Start("meny");
	}

	[Fact]
	public void WaitingEventsAndHandlersChangedWhileSending()
	{
		List<string> got = new List<string>();
		Action<string, object> first = (name, param) => got.Add("first " + param);
		Action<string, object> second = (name, param) => got.Add("second " + param);
		Action<string, object> late = (name, param) => got.Add("late " + param);
		Action<string, object> changing = null;
		changing = (name, param) => {
			got.Add("changing " + param);
			EventDispatcher.RemoveHandler("TEST_WAITS", changing);
			EventDispatcher.RemoveHandler("TEST_WAITS", second);
			EventDispatcher.AddHandler("TEST_WAITS", late);
		};
		// An event sent with no handler is dropped unless it is sent with true. A waiting event
		// reaches the first handler added later, giving "first 2".
		EventDispatcher.SendEvent("TEST_DROPPED", 1);
		EventDispatcher.SendEvent("TEST_WAITS", 2, true);
		EventDispatcher.AddHandler("TEST_DROPPED", first);
		EventDispatcher.AddHandler("TEST_WAITS", first);
		EventDispatcher.AddHandler("TEST_WAITS", changing);
		EventDispatcher.AddHandler("TEST_WAITS", second);
		// While 3 is being sent, changing removes itself and second and adds late. Second still
		// receives 3 and late does not, so the handlers for a send are fixed when it starts. Event
		// 4 then reaches only first and late.
		EventDispatcher.SendEvent("TEST_WAITS", 3, true);
		EventDispatcher.SendEvent("TEST_WAITS", 4);
		Assert.Equal(new[] { "first 2", "first 3", "changing 3", "second 3", "first 4", "late 4" }, got);
		EventDispatcher.RemoveHandler("TEST_WAITS", first);
		EventDispatcher.RemoveHandler("TEST_WAITS", late);
		// Adding a handler afterwards delivers nothing more, so the waiting event 3 was used up.
		EventDispatcher.AddHandler("TEST_WAITS", second);
		Assert.Equal(6, got.Count);
		EventDispatcher.RemoveHandler("TEST_WAITS", second);
	}

	[Fact]
	public void LocalScoresRankedBestFirstPerLevel()
	{
		Game.Start("meny");
		// Before any score is saved, local data is a NULL JSON value.
		Assert.Equal(JSONObject.Type.NULL, DataManager.Instance.GetLocalData().type);
		PlayerPrefs.SetString("player_name", "Ola");
		DataManager.Instance.SaveScore(5000, 2);
		DataManager.Instance.SaveScore(900, 2);
		PlayerPrefs.SetString("player_name", "Kari");
		DataManager.Instance.SaveScore(4000, 2);
		JSONObject local = DataManager.Instance.GetLocalData();
		// Local data holds five entries, and the first has an empty list. The modus-2 entry ranks
		// scores from both names by ascending verdi: 900, 4000, 5000.
		Assert.Equal(5, local.list.Count);
		Assert.Empty(local.list[0].GetField("list").list);
		Assert.Equal(2f, local.list[1].GetField("modus").n);
		Assert.Equal(new[] { "1 Ola 900", "2 Kari 4000", "3 Ola 5000" }, local.list[1].GetField("list").list.Select(
			e => e.GetField("plassering").n + " " + e.GetField("nick").str + " " + e.GetField("verdi").n));
	}

	[Fact]
	public void HighscoreListWithoutServerOrNetwork()
	{
		Menu();
		// A port that refuses connections makes the server fetch fail. The list still shows the
		// one local score and the loading marker clears. Today has no local rows, so Empty shows
		// and a warning is logged.
		DataManager.Instance.serverUrl = "http://127.0.0.1:1/";
		DataManager.Instance.SaveScore(1234, 1);
		Player.WaitAndClick("Highscores");
		Assert.True(Game.Until(() => GameObject.Find("List/Loading") != null));
		Assert.True(Game.Until(() => GameObject.Find("Grid") != null && Game.Rows().Count == 1, 1000, true));
		Assert.Null(GameObject.Find("List/Loading"));
		Assert.True(Player.Click("Types/Today"));
		Assert.Empty(Game.Rows());
		Assert.NotNull(GameObject.Find("List/Empty"));
		Assert.Contains(Game.Log, line => line.StartsWith("Warning: DataManager: no highscore list"));

		// With no network, the Today tab shows NoNetwork instead of Empty.
		Application.internetReachability = NetworkReachability.NotReachable;
		Player.WaitAndClick("HighscorePanel/Back");
		Player.WaitAndClick("Highscores");
		Assert.True(Game.Until(() => GameObject.Find("Grid") != null && Game.Rows().Count == 1, 1000, true));
		Assert.True(Player.Click("Types/Today"));
		Assert.NotNull(GameObject.Find("List/NoNetwork"));
		Assert.Null(GameObject.Find("List/Empty"));
	}

	[Fact]
	public void NameKeepsOnlyAllowedLetters()
	{
		Menu();
		Assert.True(Game.Until(() => Player.CanTouch(GameObject.Find("Name"))));
		UIInput input = Game.Find<UIInput>("Name");
		// A name with no allowed characters keeps the stored default. Letters such as Å, Ø and æ,
		// digits, spaces and hyphens are kept.
		input.text = "<>!?";
		input.gameObject.SendMessage("OnSubmit");
		Assert.Equal("Pipe Rider", PlayerPrefs.GetString("player_name"));
		input.text = "Åse Ø-Berg 2æ";
		input.gameObject.SendMessage("OnSubmit");
		Assert.Equal("Åse Ø-Berg 2æ", PlayerPrefs.GetString("player_name"));
	}

	[Fact]
	public void InstructionPagesSwipeOrSnap()
	{
		Menu();
		Player.WaitAndClick("Play");
		Assert.True(Game.Until(() => Player.CanTouch(GameObject.Find("Pages"))));
		Transform marker = Game.Find<Transform>("Marker");
		// A 2-unit drag leaves the marker at -50. A 15-unit drag over 45 steps turns one page. Two
		// 40-unit drags reach the last page at 0, and a drag back returns one page.
		Player.Drag("Pages", new Vector2(-2, 0), 3);
		Assert.Equal(-50f, marker.localPosition.x);
		Player.Drag("Pages", new Vector2(-15, 0), 45);
		Assert.Equal(-25f, marker.localPosition.x);
		Player.Drag("Pages", new Vector2(-40, 0), 5);
		Player.Drag("Pages", new Vector2(-40, 0), 5);
		Assert.Equal(0f, marker.localPosition.x);
		Assert.True(Game.Find<SnapPanelController>("Pages").AtFinalPanel());
		Player.Drag("Pages", new Vector2(40, 0), 5);
		Assert.Equal(-25f, marker.localPosition.x);
	}

	[Fact]
	public void LoadingWaitsForTheLoadingPanel()
	{
		Game.Start("Level1");
		Engine.Frames(3);
		PipeRiderShip ship = UnityEngine.Object.FindObjectOfType<PipeRiderShip>();
		// After a failure, Retry keeps the old ship alive for 20 frames with the scene still
		// Level1. A reload must replace it within 200 polls.
		EventDispatcher.SendEvent("GAMEPLAY_FAILED");
		Player.WaitAndClick("GameOverPanel/Retry");
		Engine.Frames(20);
		Assert.True(ship != null);
		Assert.True(Game.Until(() => ship == null, 200));
		Assert.Equal("Level1", Application.loadedLevelName);

		Game.Start("Level1");
		Game.Ride("Level1");
		Player.Click("Pause");
		// Going to the menu from pause also waits: the scene is still Level1 after 20 frames, and
		// meny must load within 200 polls.
		Player.WaitAndClick("PausePanel/Menu");
		Engine.Frames(20);
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.True(Game.Until(() => Application.loadedLevelName == "meny", 200));
	}

	[Fact]
	public void ResolutionByScreenSizeAndPlatform()
	{
		Menu();
		UIAtlas sd = ((GameObject)Resources.Load("Atlases/SD", typeof(GameObject))).GetComponent<UIAtlas>();
		// Each triple is width, height and the expected UIRoot manualHeight: 480×320 gives 640,
		// and 1280×800 gives 800.
		foreach (int[] size in new[] { new[] { 480, 320, 640 }, new[] { 1280, 800, 800 } }) {
			Screen.width = size[0];
			Screen.height = size[1];
			Application.LoadLevel("meny");
			Engine.Frame();
			Assert.Equal(size[2], Game.Find<UIRoot>("UI Root").manualHeight);
		}
		// Without the HD prefab, the atlas falls back to the SD one loaded above and logs a
		// warning.
		Resources.prefabs.Remove("Atlases/HD");
		Application.LoadLevel("meny");
		Engine.Frame();
		Assert.Same(sd, Game.Find<UIAtlas>("Atlas").replacement);
		Assert.Contains("Warning: WARNING! Unable to find HD atlas, falling back to SD", Game.Log);
		// On iPhone with a height of 320, manualHeight is 320 and no replacement atlas is set.
		Application.platform = RuntimePlatform.IPhonePlayer;
		Screen.height = 320;
		Application.LoadLevel("meny");
		Engine.Frame();
		Assert.Equal(320, Game.Find<UIRoot>("UI Root").manualHeight);
		Assert.Null(Game.Find<UIAtlas>("Atlas").replacement);
	}
}
