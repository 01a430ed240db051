/*
 * Checks the lower-level rules behind the level flows: center-line geometry, hit and zone tests,
 * item angles, touch input, hints, intro texts, timer format, pausing during the countdown,
 * projectile range and the last level. Several tests call level or input methods directly with
 * chosen t ranges, angles and touches instead of riding. The expected results therefore follow
 * from where the scene places its items and zones.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that the level's jobs rest on.
public class LevelRuleTests
{
	static PipeLevel Level() { return Object.FindObjectOfType<PipeRiderShip>().level; }

	[Fact]
	public void CenterLineLengthsAndPoints()
	{
		// The segments are 5 long (a 3-4-5 triangle) and 10 long, for a total of 15. pointFromT
		// walks by distance: t 2.5 is halfway along the first segment, (1.5, 2, 0), and t 10 is 5
		// into the second, (3, 4, 5).
		PolyLine3D line = new PolyLine3D(new Vector3(0, 0, 0), new Vector3(3, 4, 0), new Vector3(3, 4, 10));
		Assert.Equal(15f, line.totalLength);
		Assert.Equal(5f, line.lengthFromPointToPoint(0, 1));
		Assert.Equal(10f, line.lengthFromPointToPoint(1, 2));
		Assert.Equal(new Vector3(1.5f, 2, 0), line.pointFromT(2.5f));
		Assert.Equal(new Vector3(3, 4, 5), line.pointFromT(10));
		Assert.Equal(Vector3.zero, line.pointFromT(0));
	}

	[Fact]
	public void HitTestsSkipDestroyedItemsAndWrapAngles()
	{
		Game.Start("Level2");
		Engine.Frames(2);
		PipeLevel level = Level();
		Ice ice = level.GetComponentsInChildren<Ice>(true)[0];
		int type;
		float angle;
		// hittingSomething takes a t range and the ship's rotation, and returns the item's type
		// and angle. The ice counts only once its isHitting is set.
		Assert.False(level.hittingSomething(39, 41, 0, out type, out angle));
		ice.isHitting = true;
		// The range 41 to 43 misses the ice, while 39 to 41 finds it.
		Assert.False(level.hittingSomething(41, 43, 0, out type, out angle));
		// Rotation 350 hits the ice and reports angle 5 and type 0, so the check works across the
		// wrap between 360 and 0.
		Assert.True(level.hittingSomething(39, 41, 350, out type, out angle));
		Assert.Equal(0, type);
		Assert.Equal(5f, angle, 3);
		// A destroyed item no longer hits, and a miss reports type -1.
		Object.DestroyImmediate(ice.gameObject);
		Assert.False(level.hittingSomething(39, 41, 0, out type, out angle));
		Assert.Equal(-1, type);

		PipeObstacle obstacle = level.GetComponentsInChildren<PipeObstacle>(true)[0];
		// A projectile passing 59 to 61 reports the obstacle as type 4 and clears its isHitting
		// flag. The obstacle still exists a frame later.
		obstacle.isHitting = true;
		Assert.True(level.projectileHittingSomething(59, 61, 0, out type));
		Assert.Equal(4, type);
		Assert.False(obstacle.isHitting);
		Engine.Frame();
		Assert.True(obstacle != null);

		// At t 130, rotation 350 lies in a type 1 zone and 90 does not. At t 145, rotation 0 lies
		// in no zone. At t 160, rotation -40 lies in a type 0 zone.
		Assert.True(level.inZone(130, 350, out type));
		Assert.Equal(1, type);
		Assert.False(level.inZone(130, 90, out type));
		Assert.False(level.inZone(145, 0, out type));
		Assert.True(level.inZone(160, -40, out type));
		Assert.Equal(0, type);
		// With the first zone turned to 180, both 170 and -170 fall inside it and 0 falls outside,
		// since -170 is the same direction as 190.
		level.GetComponentsInChildren<MotherOfAllZones>(true)[0].rot = 180;
		Assert.True(level.inZone(130, 170, out type) && level.inZone(130, -170, out type));
		Assert.False(level.inZone(130, 0, out type));
	}

	[Fact]
	public void ItemsArePlacedAroundThePipe()
	{
		Game.Start("Level2");
		Engine.Frames(2);
		MoreTime item = Level().GetComponentsInChildren<MoreTime>(true)[0];
		// placeAndRotate stores rot 270 as -90 and spans the arc half its length on each side: -90
		// ± 45 gives -135 and -45. With rot 30 and a 180 arc, 30 ± 90 gives -60 and 120.
		item.rot = 270;
		item.arcLengthAngle = 90;
		item.placeAndRotate();
		Assert.Equal(-90f, item.rot);
		Assert.Equal(-135f, item.arcStartRot);
		Assert.Equal(-45f, item.arcEndRot);
		item.rot = 30;
		item.arcLengthAngle = 180;
		item.placeAndRotate();
		Assert.Equal(30f, item.rot);
		Assert.Equal(-60f, item.arcStartRot);
		Assert.Equal(120f, item.arcEndRot);
	}

	[Fact]
	public void SteeringAndFiringTouches()
	{
		Game.Start("meny");
		PipeRiderInputControl.reset();
		// Input.touches is set directly. A stationary touch at (100, 100) counts as left and not
		// right. A touch at (700, 300) and an ended touch at (700, 100) do not count as right.
		Input.touches = new[] { new Touch { position = new Vector2(100, 100), phase = TouchPhase.Stationary } };
		Assert.True(PipeRiderInputControl.pressLeft());
		Assert.False(PipeRiderInputControl.pressRight());
		Input.touches = new[] { new Touch { position = new Vector2(700, 300), phase = TouchPhase.Stationary } };
		Assert.False(PipeRiderInputControl.pressRight());
		Input.touches = new[] { new Touch { position = new Vector2(700, 100), phase = TouchPhase.Ended } };
		Assert.False(PipeRiderInputControl.pressRight());

		object pressedAt = null;
		EventDispatcher.AddHandler("GAMEPLAY_SHOOTPRESS", (name, position) => pressedAt = position);
		// A began touch at y 450 is not a fire tap, while one at y 300 is, and the shoot-press
		// event carries that touch's position.
		Input.touches = new[] { new Touch { position = new Vector2(500, 450), phase = TouchPhase.Began } };
		Assert.False(PipeRiderInputControl.tapFire());
		Input.touches = new[] { new Touch { position = new Vector2(500, 300), phase = TouchPhase.Began } };
		Assert.True(PipeRiderInputControl.tapFire());
		Assert.Equal(500f, ((Vector2)pressedAt).x);

		// While finger 1 holds the joystick, a tap by finger 2 fires. Once finger 1 has ended, no
		// fire is reported.
		Input.touches = new[] { new Touch { fingerId = 1, position = new Vector2(300, 200), phase = TouchPhase.Began } };
		PipeRiderInputControl.virtualJoystick();
		Input.touches = new[] { new Touch { fingerId = 2, position = new Vector2(600, 200), phase = TouchPhase.Began } };
		Assert.True(PipeRiderInputControl.tapFireVirtualJoystick());
		Engine.Frames(10);
		Input.touches = new[] { new Touch { fingerId = 1, position = new Vector2(300, 200), phase = TouchPhase.Ended } };
		Assert.False(PipeRiderInputControl.tapFireVirtualJoystick());
		Input.touches = new[] { new Touch { fingerId = 1, position = new Vector2(330, 200), phase = TouchPhase.Moved } };
		// The joystick value is the horizontal travel divided by 800: from x 300 to 330 gives 30 /
		// 800 = 0.0375.
		Assert.Equal(30f / 800, PipeRiderInputControl.virtualJoystick(), 4);
	}

	[Fact]
	public void HintsOnlyForANewPlayerOnLevelOne()
	{
		// On this ride of level 1 the hint label must show the swipe, powerup and tap hints in
		// that order.
		Game.Ride("Level1");
		UILabel hint = Game.Under<HintController>("HUD Root").GetComponentsInChildren<UILabel>(true)[0];
		Assert.True(Game.Until(() => hint.text == Localization.instance.Get("hintTextSwipe"), 300));
		Assert.True(Game.Until(() => hint.text == Localization.instance.Get("hintTextPowerup"), 600));
		Assert.True(Game.Until(() => hint.text == Localization.instance.Get("hintTextTap"), 900));

		Game.Start("Level1");
		// With level 2 unlocked, the hint label stays empty 600 frames into the ride.
		PlayerPrefs.SetInt("Level2Unlocked", 1);
		Engine.Frames(30);
		Player.Tap(new Vector2(400, 240));
		Game.Until(() => PipeTimer.gameState == PipeTimer.GameState.TapToStart);
		Player.Tap(new Vector2(400, 240));
		Engine.Frames(600);
		Assert.Equal("", Game.Under<HintController>("HUD Root").GetComponentsInChildren<UILabel>(true)[0].text);
	}

	[Fact]
	public void IntroTextsEndInTapToStart()
	{
		Game.Start("Level1");
		// The intro must end in TapToStart within 600 polls with no logged exception, and the
		// intro panel must be gone within 5 more polls.
		Assert.True(Game.Until(() => PipeTimer.gameState == PipeTimer.GameState.TapToStart, 600));
		Assert.DoesNotContain(Game.Log, line => line.StartsWith("Exception"));
		Assert.True(Game.Until(() => GameObject.Find("IntroPanel") == null, 5));

		Game.Start("LevelTest");
		Assert.True(Game.Until(() => GameObject.Find("IntroTexts/Text1") != null));
		// The LevelTest label shows its key as it stands.
		Assert.Equal("leveltestIntroText1", Game.Find<UILabel>("Text1").text);
	}

	[Fact]
	public void TimerShowsMinutesSecondsAndHundredths()
	{
		Game.Ride("Level1");
		// The time event is in hundredths: 6543 is 65.43 seconds, shown as 1:05.43. 360099 is
		// shown as 60:00.99, with the minutes counting past 59.
		EventDispatcher.SendEvent("GAMEPLAY_TIME", (uint)6543);
		Assert.Equal("1:05.43", Game.Find<UILabel>("Timer").text);
		EventDispatcher.SendEvent("GAMEPLAY_TIME", (uint)360099);
		Assert.Equal("60:00.99", Game.Find<UILabel>("Timer").text);
	}

	[Fact]
	public void CountdownPauseAndResume()
	{
		Game.Start("Level1");
		Engine.ApplicationPause(true);
		Engine.ApplicationPause(false);
		// Pausing during the intro leaves the state at LevelIntro rather than Paused.
		Assert.Equal(PipeTimer.GameState.LevelIntro, PipeTimer.gameState);
		Game.Ride("Level1");
		Assert.Equal(2, AudioController.played.Count(s => s == "readyset"));
		// Escape pauses the game, and one frame later the HUD timer is gone.
		Player.Key(KeyCode.Escape);
		Assert.Equal(PipeTimer.GameState.Paused, PipeTimer.gameState);
		Engine.Frame();
		Assert.Null(GameObject.Find("HUD/Timer"));
		Assert.True(Game.Until(() => Player.CanTouch(GameObject.Find("PausePanel/Resume")), 120));
		Player.Click("PausePanel/Resume");
		Assert.True(Game.Until(() => PipeTimer.gameState == PipeTimer.GameState.Game, 120));

		// Two Escape presses during play bring up the menu scene a frame later.
		Player.Key(KeyCode.Escape);
		Player.Key(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal("meny", Application.loadedLevelName);
	}

	[Fact]
	public void ProjectileEndsPastTheHorizon()
	{
		PipeRiderShip ship = Game.Ride("Level3");
		Assert.True(Game.Until(() => ship.t > 175));
		Player.Tap(new Vector2(600, 300));
		Projectile shot = Object.FindObjectOfType<Projectile>();
		float lead = 0;
		// The lead is updated on each poll while the shot exists, so it keeps the last distance
		// ahead of the ship. That distance must exceed tHorizonVisibility minus 1.
		Assert.True(Game.Until(() => { if (shot != null) lead = shot.t - ship.t; return shot == null; }, 300));
		Assert.True(lead > PipeLevel.tHorizonVisibility - 1);
	}

	[Fact]
	public void LastLevelCompletesTheGame()
	{
		PipeRiderShip ship = Game.Ride("Level5", 40);
		object completed = null;
		// The last level sends a game-complete event with the time in hundredths and unlocks no
		// Level6. It offers the GameCompletePanel share button rather than Next or the level share
		// button.
		EventDispatcher.AddHandler("GAMEPLAY_GAMECOMPLETE", (name, time) => completed = time);
		Assert.True(Game.Until(() => PipeTimer.gameState == PipeTimer.GameState.LevelCompleted, 3000));
		Assert.Equal((uint)Mathf.FloorToInt(PipeTimer.timeUsed * 100), completed);
		Assert.Equal(0, PlayerPrefs.GetInt("Level6Unlocked"));
		Assert.True(Game.Until(() => Player.CanTouch(GameObject.Find("GameCompletePanel/Share")), 200));
		Assert.Null(GameObject.Find("Next"));
		Assert.Null(GameObject.Find("LevelCompletePanel/Share"));
	}
}
