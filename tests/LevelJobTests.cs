/*
 * Drives whole gameplay flows in level scenes through a scripted harness. Game.Start or Game.Ride
 * loads a scene, Engine.Frames advances time, and Player injects taps, swipes, touches and clicks.
 * Assertions then read back the level, the ship, the static PipeTimer state, HUD labels and the
 * record of played audio. Most tests ride and poll with Game.Until until the ship's t passes the
 * distance along the pipe where the level holds an item, zone or checkpoint. Several tests reach
 * the level through Level().
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The jobs in a level: scene LevelN with the HUD that it loads.
public class LevelJobTests
{
	/// <summary>
	/// Reaches the level through the ship the scene holds, so a scene with a PipeRiderShip must
	/// already be loaded.
	/// </summary>
	static PipeLevel Level() { return Object.FindObjectOfType<PipeRiderShip>().level; }

	/// <summary>
	/// Each case pairs a scene with the number of collision items its level should place, inactive
	/// ones included: 44 for Level1 and LevelTest, 4 for the rest.
	/// </summary>
	[Theory]
	[InlineData("Level1", 44)]
	[InlineData("Level1Super", 4)]
	[InlineData("Level2", 4)]
	[InlineData("Level3", 4)]
	[InlineData("Level4", 4)]
	[InlineData("Level5", 4)]
	[InlineData("LevelTest", 44)]
	public void LevelGeneration(string scene, int items)
	{
		Game.Start(scene);
		// The level is inspected only after three frames have run.
		Engine.Frames(3);
		PipeLevel level = Level();
		// The level must end exactly where its center line ends.
		Assert.Equal(level.centerPoints.totalLength, level.endT);
		Assert.All(level.pipePieces, p => Assert.True(p.GetComponent<MeshFilter>().mesh.vertices.Length > 0));
		MotherOfAllCollisions[] placed = level.GetComponentsInChildren<MotherOfAllCollisions>(true);
		Assert.Equal(items, placed.Length);
		// Every item must sit on the center line at its own t, within 0.01 units of pointFromT.
		Assert.All(placed, i => Assert.True(Vector3.Distance(i.transform.position, level.pointFromT(i.t)) < 0.01f));
		Transform left = Game.Under<ProgressbarController>("HUD Root").backgroundLeft;
		// The left bar is scaled to the first checkpoint's share of the level times 740, compared
		// to two places: a checkpoint at t 50 in a level ending at 200 gives 0.25 × 740 = 185.
		Assert.Equal(level.checkPointsT[0] / level.endT * 740f, left.localScale.x, 2);
	}

	[Fact]
	public void IntroAndStart()
	{
		Game.Start("Level1");
		Assert.True(Game.Until(() => GameObject.Find("IntroTexts/Text1") != null));
		Assert.Equal(Localization.instance.Get("level1IntroText1"), Game.Find<UILabel>("Text1").text);
		// The first tap ends the intro texts, and the state is TapToStart one frame later. Ten
		// frames after that, the prompt label is fully opaque.
		Player.Tap(new Vector2(100, 100));
		Engine.Frame();
		Assert.Equal(PipeTimer.GameState.TapToStart, PipeTimer.gameState);
		Engine.Frames(10);
		Assert.Equal(1f, Game.Find<UILabel>("TapToStart/Label").color.a);
		// The second tap moves to CountDown without a frame in between.
		Player.Tap(new Vector2(100, 100));
		Assert.Equal(PipeTimer.GameState.CountDown, PipeTimer.gameState);
		// The countdown must show its Go text within 30 polls and reach the Game state within 120.
		Assert.True(Game.Until(() => GameObject.Find("ReadySetGo/Go") != null, 30));
		Assert.True(Game.Until(() => PipeTimer.gameState == PipeTimer.GameState.Game, 120));
		Assert.Contains("go", AudioController.played);
		Engine.Frame();
		Assert.NotNull(GameObject.Find("HUD/Timer"));
		Assert.True(Game.Until(() => Game.Server.starts.Contains(1), 1000, true));
	}

	[Fact]
	public void Riding()
	{
		PipeRiderShip ship = Game.Ride("Level1", 6);
		PipeRiderCamera follow = Game.Find<PipeRiderCamera>("Main Camera");
		// Gives the camera one object to hide while it is inside the pipe mesh; its state is
		// checked after the ride.
		follow.DeactivateWhenCamEnterPipeMesh = new[] { new GameObject("Outside") };
		Engine.Frames(90);
		// After 90 frames the ship is at top speed and still exactly on the center line.
		Assert.Equal(ship.maxSpeed, ship.currentCombinedSpeed);
		Assert.True(Vector3.Distance(ship.transform.position, Level().pointFromT(ship.t)) < 0.01f);
		Assert.Same(Camera.main, Game.Find<Camera>("Main Camera"));
		Assert.True(Vector3.Distance(Camera.main.transform.position, ship.transform.position) < 6);
		Assert.Equal(0.05f, RenderSettings.fogDensity);
		Assert.False(Level().pipePieces[1].renderer.enabled);
		// The timer shows zero minutes, a two-digit second count starting with 0, and hundredths,
		// such as 0:07.25.
		Assert.Matches(@"^0:0\d\.\d\d$", Game.Find<UILabel>("Timer").text);
		Assert.True(Game.Find<Transform>("Point").localPosition.x > 17);
		Assert.False(follow.DeactivateWhenCamEnterPipeMesh[0].activeInHierarchy);
		// Moving the exit point one unit ahead of the ship and lowering the end density drops the
		// fog to 0.01 within 30 frames.
		follow.tValueForExitPipeMesh = ship.t + 1;
		follow.fogDensityEnd = 0.01f;
		Engine.Frames(30);
		Assert.Equal(0.01f, RenderSettings.fogDensity);
	}

	[Fact]
	public void Steering()
	{
		PipeRiderShip ship = Game.Ride("Level2");
		// The swipe turns the ship at once. After it ends, rot stays the same over the following
		// ten frames.
		Player.Swipe(new Vector2(300, 200), 20, 5);
		Assert.True(ship.rot > 0);
		Engine.Frames(10);
		float turned = ship.rot;
		Engine.Frames(10);
		Assert.Equal(turned, ship.rot);
		// With the virtual joystick off, stationary touches at x 100 must turn the ship the other
		// way. The input rule test counts a touch at (100, 100) as left.
		ship.virtualJoystick = false;
		for (int i = 0; i < 15; i++) Player.Touch(new Vector2(100, 50), TouchPhase.Stationary);
		Assert.True(ship.rot < 0);
	}

	[Fact]
	public void Firing()
	{
		PipeRiderShip ship = Game.Ride("Level2");
		Ice ice = Level().GetComponentsInChildren<Ice>(true)[0];
		// Past t 28, a tap at (600, 300) launches a projectile ahead of the ship and switches the
		// shoot sprite to a shoot_ name.
		Assert.True(Game.Until(() => ship.t > 28));
		Player.Tap(new Vector2(600, 300));
		Assert.True(Object.FindObjectOfType<Projectile>().t > ship.t);
		Assert.StartsWith("shoot_", Game.Find<UISprite>("Shoot/Sprite").spriteName);
		Assert.True(Game.Until(() => Object.FindObjectOfType<Projectile>() == null, 30));
		// The second shot near t 50 must leave the obstacle in place but not hitting. The audio
		// record must hold icegas and no icehit.
		PipeObstacle obstacle = Level().GetComponentsInChildren<PipeObstacle>()[0];
		Assert.True(Game.Until(() => ship.t > 50));
		Player.Tap(new Vector2(600, 300));
		Assert.True(Game.Until(() => Object.FindObjectOfType<Projectile>() == null, 30));
		Assert.True(obstacle != null && !obstacle.isHitting);
		Assert.Contains("icegas", AudioController.played);
		Assert.DoesNotContain("icehit", AudioController.played);
	}

	[Fact]
	public void PickupsAndObstacles()
	{
		// Without steering or firing, the ship meets each item in turn. Ice cuts speed to at most
		// 1 and leaves an IceCrush, and the metal crash cuts it to at most 0.5.
		PipeRiderShip ship = Game.Ride("Level2");
		Assert.True(Game.Until(() => AudioController.played.Contains("icehit")));
		Assert.True(ship.speed <= 1);
		Assert.NotNull(Object.FindObjectOfType<IceCrush>());
		Assert.True(Game.Until(() => AudioController.played.Contains("metallkrasj1")));
		Assert.True(ship.speed <= 0.5f);
		Assert.True(Game.Until(() => AudioController.played.Contains("speed_pu")));
		// The speed pickup starts a boost that the FovBooster also reports.
		Assert.True(ship.speedBoost > 0 && ship.GetComponent<FovBooster>().isInBoost());
		// Time left plus time used is the total time granted: 40 left plus 20 used is 60 before
		// the time pickup, and 65 after it.
		float timeGiven = PipeTimer.timeLeft + PipeTimer.timeUsed;
		Assert.True(Game.Until(() => AudioController.played.Contains("time_pu")));
		Assert.Equal(timeGiven + 5, PipeTimer.timeLeft + PipeTimer.timeUsed, 2);
		// No SpeedUp item remains in the level once it has been picked up.
		Assert.Empty(Level().GetComponentsInChildren<SpeedUp>(true));
	}

	[Fact]
	public void Zones()
	{
		PipeRiderShip ship = Game.Ride("Level2");
		// Speed sampled past t 115 is the baseline. Past t 125 a speed zone raises it, with its
		// particles and sound. Past t 160 a brake zone drops it below the baseline. By t 172 the
		// brake effects have stopped.
		Assert.True(Game.Until(() => ship.t > 115));
		float before = ship.currentCombinedSpeed;
		Assert.True(Game.Until(() => ship.t > 125));
		Assert.True(ship.currentCombinedSpeed > before && ship.speedZoneParticleSystem.enableEmission && AudioController.IsPlaying("speedZone"));
		Assert.True(Game.Until(() => ship.t > 160));
		Assert.True(ship.currentCombinedSpeed < before && ship.slowZoneParticleSystem.enableEmission && AudioController.IsPlaying("brakeZone"));
		Assert.True(Game.Until(() => ship.t > 172));
		Assert.False(AudioController.IsPlaying("brakeZone") || ship.slowZoneParticleSystem.enableEmission);
	}

	[Fact]
	public void Checkpoints()
	{
		PipeRiderShip ship = Game.Ride("Level1", 30);
		// Polls until half a unit before the first checkpoint and records the time left. Within 10
		// more polls the checkpoint index must advance and the time left must grow by more than
		// 29.
		Assert.True(Game.Until(() => ship.t >= Level().checkPointsT[0] - 0.5f));
		float timeLeft = PipeTimer.timeLeft;
		Assert.True(Game.Until(() => Level().checkPointIndex == 1, 10));
		Assert.True(PipeTimer.timeLeft > timeLeft + 29);
		Assert.Contains("checkpoint", AudioController.played);
	}

	[Fact]
	public void TimeOut()
	{
		PipeRiderShip ship = Game.Ride("Level1", 4);
		// The ride must fail on time within 2000 polls. Time left is then negative, the ship has
		// slowed to 0.2 or below, and Retry becomes touchable while the theme music plays.
		Assert.True(Game.Until(() => PipeTimer.gameState == PipeTimer.GameState.LevelFailed, 2000));
		Assert.True(PipeTimer.timeLeft < 0 && ship.speed <= 0.2f);
		Assert.True(Game.Until(() => Player.CanTouch(GameObject.Find("GameOverPanel/Retry")), 200));
		Assert.Equal("Theme", AudioController.music);
	}

	[Fact]
	public void LevelComplete()
	{
		PipeRiderShip ship = Game.Ride("Level1", 40);
		uint completedIn = 0;
		// The completion event carries the time used in hundredths, floored: 12.345 seconds gives
		// 1234.
		EventDispatcher.AddHandler("GAMEPLAY_LEVELCOMPLETE", (name, time) => completedIn = (uint)time);
		Assert.True(Game.Until(() => PipeTimer.gameState == PipeTimer.GameState.LevelCompleted));
		Assert.Equal((uint)Mathf.FloorToInt(PipeTimer.timeUsed * 100), completedIn);
		Assert.Equal(1, PlayerPrefs.GetInt("Level2Unlocked"));
		// The stored score line is the time, a tab, and the default player name.
		Assert.Equal(completedIn + "\tPipe Rider", PlayerPrefs.GetString("Level1Scores"));
		Engine.Frame();
		// One frame after completion, the completion camera has replaced the main camera.
		Assert.True(Game.Find<Camera>("Complete Camera").enabled && !Game.Find<Camera>("Main Camera").enabled);
		Assert.True(Game.Until(() => Game.ServerList().Contains("\"verdi\":" + completedIn), 1000, true));
		Assert.True(Game.Until(() => Player.CanTouch(GameObject.Find("LevelCompletePanel/Next")), 200));
	}

	[Fact]
	public void PauseAndResume()
	{
		Game.Ride("Level1");
		// Pausing and resuming the application leaves the game Paused with the theme music. Resume
		// goes through CountDown to Game and switches the music to ingame, and the Pause button
		// pauses again.
		Engine.ApplicationPause(true);
		Engine.ApplicationPause(false);
		Assert.Equal(PipeTimer.GameState.Paused, PipeTimer.gameState);
		Assert.Equal("Theme", AudioController.music);
		Player.WaitAndClick("PausePanel/Resume");
		Assert.Equal(PipeTimer.GameState.CountDown, PipeTimer.gameState);
		Assert.True(Game.Until(() => PipeTimer.gameState == PipeTimer.GameState.Game, 120));
		Assert.Equal("ingame", AudioController.music);
		Player.WaitAndClick("Pause");
		Assert.Equal(PipeTimer.GameState.Paused, PipeTimer.gameState);
	}

	[Fact]
	public void LoadingLevels()
	{
		Game.Ride("Level1", 40);
		Assert.True(Game.Until(() => Player.CanTouch(GameObject.Find("LevelCompletePanel/Next"))));
		Player.Click("LevelCompletePanel/Next");
		// Twenty frames after Next, the old scene is still loaded. Level2 must arrive within 200
		// polls in LevelIntro, and its title label is set two frames later.
		Engine.Frames(20);
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.True(Game.Until(() => Application.loadedLevelName == "Level2", 200));
		Assert.Equal(PipeTimer.GameState.LevelIntro, PipeTimer.gameState);
		Engine.Frames(2);
		Assert.Equal("LEVEL 2 - STOREGGA", Game.Find<UILabel>("LevelText").text);
	}
}
