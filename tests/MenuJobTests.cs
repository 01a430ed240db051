/*
 * Drives menu flows through the harness: language choice, instruction pages, level select,
 * highscores, player name, web link and UI sounds, plus sharing a time from a completed level.
 * Menu() sets languageSet before starting the scene, so the language choice is skipped. Panels
 * clears languageSet to go through that choice.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The jobs in the menu, and sharing from a level.
public class MenuJobTests
{
	static void Menu()
	{
		LanguageScreenSkipper.languageSet = true;
		Game.Start("meny");
	}

	[Fact]
	public void Panels()
	{
		LanguageScreenSkipper.languageSet = false;
		Game.Start("meny");
		// Choosing Norsk switches localization, checked through the share button's text.
		Player.WaitAndClick("Norsk");
		Assert.Equal("Del tiden din", Localization.instance.Get("shareButtonNormal"));
		Assert.True(Game.Until(() => Player.CanTouch(GameObject.Find("Play"))));
		// Holding Play for 12 frames gives every stripe sprite a green value of 0.85.
		GameObject.Find("Play").SendMessage("OnPress", true);
		Engine.Frames(12);
		Assert.All(Game.Find<Transform>("Stripe").GetComponentsInChildren<UISprite>(), s => Assert.Equal(0.85f, s.color.g, 3));
		Player.Click("Play");
		Assert.True(Game.Until(() => Player.CanTouch(GameObject.Find("Pages"))));
		// The page marker starts at x -50 and moves 25 per page: -25 after a drag and 0 after
		// Continue.
		Assert.Equal(-50f, Game.Find<Transform>("Marker").localPosition.x);
		Player.Drag("Pages", new Vector2(-40, 0), 5);
		Assert.Equal(-25f, Game.Find<Transform>("Marker").localPosition.x);
		Player.WaitAndClick("Continue");
		Assert.Equal(0f, Game.Find<Transform>("Marker").localPosition.x);
		Player.WaitAndClick("Continue");
		Assert.True(Game.Until(() => Player.CanTouch(GameObject.Find("LevelSelectPanel/Level1"))));
		Game.Start("meny");
		Assert.True(Game.Until(() => Player.CanTouch(GameObject.Find("Play"))));
		// On the second start the language choice does not appear.
		Assert.Null(GameObject.Find("Norsk"));
		// Without a snap panel controller, one Continue leads straight to level select.
		Game.Under<InstructionContinueController>("UI Root").snapPanelController = null;
		Player.Click("Play");
		Player.WaitAndClick("Continue");
		Assert.True(Game.Until(() => Player.CanTouch(GameObject.Find("LevelSelectPanel/Level1"))));
	}

	[Fact]
	public void LevelSelect()
	{
		Menu();
		// With level 2 unlocked, its button is touchable and its lock hidden. Level 3 stays
		// untouchable with an opaque lock. Picking level 2 switches its sprite to a level_release
		// name and loads Level2.
		PlayerPrefs.SetInt("Level2Unlocked", 1);
		Player.WaitAndClick("Play");
		Assert.True(Game.Until(() => Player.CanTouch(GameObject.Find("LevelSelectPanel/Level2"))));
		Assert.False(Player.CanTouch(GameObject.Find("LevelSelectPanel/Level3")));
		Assert.Equal(1f, Game.Find<UISprite>("Level3/Lock").color.a);
		Assert.Equal(0f, Game.Find<UISprite>("Level2/Lock").color.a);
		Player.Click("LevelSelectPanel/Level2");
		Assert.StartsWith("level_release", Game.Find<UISprite>("Level2/Sprite").spriteName);
		Assert.True(Game.Until(() => Application.loadedLevelName == "Level2", 300));
	}

	[Fact]
	public void Highscores()
	{
		Menu();
		PlayerPrefs.SetString("player_name", "Kari");
		// Scores are hundredths, so 4321 shows as 0:43.21 and 1234 as 0:12.34. Rows are ranked
		// with the lowest time first.
		DataManager.Instance.SaveScore(4321, 1);
		DataManager.Instance.SaveScore(1234, 1);
		Player.WaitAndClick("Highscores");
		Assert.True(Game.Until(() => GameObject.Find("Grid") != null && Game.Rows().Count == 2, 1000, true));
		Assert.Equal(new[] { "1 Kari 0:12.34", "2 Kari 0:43.21" }, Game.Rows());
		Assert.Equal("LEVEL 1 - ORMEN LANGE", Game.Find<UILabel>("List/Title").text);
		// The all-time tab still shows the 0:12.34 row, and the level 2 tab changes the title.
		// Refresh shows the loading marker until the list comes back.
		Assert.True(Player.Click("Types/AllTime"));
		Assert.Contains(Game.Rows(), row => row.EndsWith(" Kari 0:12.34"));
		Assert.True(Player.Click("Levels/Level2"));
		Assert.Equal("LEVEL 2 - STOREGGA", Game.Find<UILabel>("List/Title").text);
		Assert.True(Player.Click("Refresh"));
		Assert.NotNull(GameObject.Find("List/Loading"));
		Assert.True(Game.Until(() => GameObject.Find("List/Loading") == null, 1000, true));
	}

	[Fact]
	public void PlayerName()
	{
		Menu();
		Assert.True(Game.Until(() => Player.CanTouch(GameObject.Find("Name"))));
		UIInput input = Game.Find<UIInput>("Name");
		Assert.Equal("Pipe Rider", input.text);
		// Submitting removes the angle brackets and the exclamation mark. The cleaned nick is then
		// sent to the server together with the saved score.
		input.text = "Kari <Nordmann>!";
		input.gameObject.SendMessage("OnSubmit");
		Assert.Equal("Kari Nordmann", input.text);
		DataManager.Instance.SaveScore(99999, 3);
		Assert.True(Game.Until(() => Game.ServerList().Contains("\"nick\":\"Kari Nordmann\",\"verdi\":99999"), 1000, true));
	}

	[Fact]
	public void ShareAScore()
	{
		Game.Ride("Level1", 40);
		Assert.True(Game.Until(() => Player.CanTouch(GameObject.Find("LevelCompletePanel/Share"))));
		Assert.Equal("Share your time", Game.Find<UILabel>("Share/Label").text);
		GameObject share = GameObject.Find("LevelCompletePanel/Share");
		// The button is reactivated after each reachability change, so it can be touched only if
		// the network was reachable when it became active.
		Application.internetReachability = NetworkReachability.NotReachable;
		share.SetActiveRecursively(false);
		share.SetActiveRecursively(true);
		Assert.False(Player.CanTouch(share));
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		share.SetActiveRecursively(false);
		share.SetActiveRecursively(true);
		Assert.True(Player.CanTouch(share));
		Player.Click("Share");
		Assert.True(Game.Until(() => Game.Find<UILabel>("Share/Label").text == "Time shared!", 10));
		string time = Game.Under<TimerController>("HUD Root").timerLabel.text;
		// The posted text embeds the HUD timer text at completion.
		Assert.Equal("I rode LEVEL 1 - ORMEN LANGE in Pipe Rider in " + time + "! https://example.com/piperider (Pipe Rider)", Facebook.instance.posts.Last());
	}

	[Fact]
	public void WebLink()
	{
		Menu();
		// The web button goes through Application.OpenURL and records a web click on the test
		// server.
		Player.WaitAndClick("Web");
		Assert.Contains("Log: Application.OpenURL: https://example.com/piperider", Game.Log);
		Assert.True(Game.Until(() => Game.Server.clicks.Contains("web"), 1000, true));
	}

	[Fact]
	public void MusicAndSound()
	{
		Menu();
		Engine.Frame();
		Assert.Equal("Theme", AudioController.music);
		Player.WaitAndClick("Highscores");
		Player.WaitAndClick("HighscorePanel/Back");
		// Opening and leaving highscores plays exactly ui_highscore and then ui_out, and a page
		// drag plays ui_swipe.
		Assert.Equal(new[] { "ui_highscore", "ui_out" }, AudioController.played.Where(s => s.StartsWith("ui_")));
		Player.WaitAndClick("Play");
		Assert.True(Game.Until(() => Player.CanTouch(GameObject.Find("Pages"))));
		Player.Drag("Pages", new Vector2(-40, 0), 5);
		Assert.Equal("ui_swipe", AudioController.played.Last());
	}
}
