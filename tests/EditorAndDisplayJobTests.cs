/*
 * Checks a level in the editor's edit mode and the menu's display setup. After a frame, moved
 * items and checkpoints sit on the spline, and the zone and item-editor helpers build or replace
 * children. Setting shouldReCreatePipe swaps in new pipe pieces, and switching to play mode clears
 * the debug children. The menu scene's root height, atlas replacement, background aspect, frame
 * rate and corner labels are checked against fixed values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Level editing in the editor's edit mode, and the display helpers.
public class EditorAndDisplayJobTests
{
	[Fact]
	public void LevelEditing()
	{
		Game.Start("Level5", editMode: true);
		Engine.Frame();
		Level5 level = Object.FindObjectOfType<Level5>();
		Ice ice = level.GetComponentsInChildren<Ice>()[0];
		// The new t only shows up after the next Engine.Frame, which is why the distance to
		// pointFromT(90) is checked after that frame and not straight away.
		ice.t = 90;
		Engine.Frame();
		Assert.True(Vector3.Distance(level.pointFromT(90), ice.transform.position) < 0.01f);
		Assert.True(Vector3.Distance(level.pointFromT(200), level.checkPoints[0].transform.position) < 0.01f);
		level.checkPoints[0].arcLengthAngle = 180;
		Engine.Frames(2);
		Assert.Equal(0f, level.checkPoints[0].rot);

		MotherOfAllZones zone = level.GetComponentsInChildren<MotherOfAllZones>()[0];
		zone.makeDuringEditMode = true;
		Engine.Frame();
		Assert.Equal(zone.stepsZ + 1 + 3, zone.transform.Cast<Transform>().Count());
		Assert.Equal(2, zone.transform.Cast<Transform>().Count(t => t.name == "delete_me_debug"));

		PipeItemEditor editor = Scenes.Add<PipeItemEditor>("Editor", level.transform);
		editor.itemFab = level.moreTime;
		editor.startT = 10;
		editor.endT = 40;
		Engine.Frame();
		// Three items are added between startT 10 and endT 40; the asserts below expect them at t
		// 10, 20 and 30 with rot 0, -120 and 120.
		for (int i = 0; i < 3; i++) editor.addItem();
		editor.layoutAlongSpline();
		editor.rotateAlongSpline();
		editor.itemFab = level.speedUp;
		// After itemFab is switched to speedUp, updating is expected to replace every MoreTime
		// item with a SpeedUp at the same t and rot.
		editor.updateToPrefabbed();
		Engine.Frame();
		SpeedUp[] items = editor.GetComponentsInChildren<SpeedUp>();
		Assert.Equal(new[] { 10f, 20f, 30f }, items.Select(i => i.t));
		Assert.Equal(new[] { 0f, -120f, 120f }, items.Select(i => i.rot));
		Assert.Empty(editor.GetComponentsInChildren<MoreTime>());
		Assert.True(Vector3.Distance(level.pointFromT(20), items[1].transform.position) < 0.01f);

		PipePiece piece = level.pipePieces[0];
		level.shouldReCreatePipe = true;
		Engine.Frame();
		Assert.False(level.shouldReCreatePipe);
		Assert.NotSame(piece, level.pipePieces[0]);

		// Turning isPlaying on for one frame is expected to leave no delete_me_debug children
		// under the zone.
		Application.isPlaying = true;
		Engine.Frame();
		Assert.DoesNotContain(zone.transform.Cast<Transform>(), t => t.name == "delete_me_debug");
	}

	[Fact]
	public void Resolution()
	{
		LanguageScreenSkipper.languageSet = true;
		Game.Start("meny");
		Assert.Equal(638, Game.Find<UIRoot>("UI Root").manualHeight);
		Assert.Same(((GameObject)Resources.Load("Atlases/HD", typeof(GameObject))).GetComponent<UIAtlas>(), Game.Find<UIAtlas>("Atlas").replacement);
		Transform background = Game.Find<Transform>("Background");
		// The precision argument rounds both values to three decimals, so the background's x to y
		// scale must match 800 / 480 = 1.667.
		Assert.Equal(800f / 480f, background.localScale.x / background.localScale.y, 3);
	}

	[Fact]
	public void FpsAndBetaLabels()
	{
		Game.Start("meny");
		Engine.Frame();
		Assert.Equal(60, Application.targetFrameRate);
		// Each GUI.labels entry pairs a screen position with its text, so the assert checks the
		// text and the x and y values together.
		Assert.Contains(GUI.labels, l => l.Value == "30 fps" && l.Key.x == 750 && l.Key.y == 5);
		Assert.Contains(GUI.labels, l => l.Value == "Pre-Beta 1" && l.Key.x == 5 && l.Key.y == 5);
	}
}
