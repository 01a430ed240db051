// The player's hands, as the host gives them to the engine stand-in a frame at a time: touches on the
// screen, keys, and the messages that NGUI's UICamera sends a widget under a finger.
using System;
using System.Threading;
using UnityEngine;

public static class Player
{
	// Called after each frame that the player's actions run (the example reports from it).
	public static Action afterFrame;

	public static void Frame()
	{
		Engine.Frame();
		if (afterFrame != null) afterFrame();
	}

	// UICamera reaches a widget only while it is enabled, and only through a collider with a size.
	public static bool CanTouch(GameObject widget)
	{
		if (widget == null || !widget.activeInHierarchy) return false;
		BoxCollider box = widget.GetComponent<BoxCollider>();
		// A widget with no BoxCollider passes; one whose box has zero size can't be touched.
		if (box != null && box.size == Vector3.zero) return false;
		// The nearest UICamera above the widget decides, by whether it is enabled. With none on
		// the way up, the widget counts as touchable.
		for (Transform t = widget.transform; t != null; t = t.parent) {
			UICamera camera = t.GetComponent<UICamera>();
			if (camera != null) return camera.enabled;
		}
		return true;
	}

	// Press, then release and click on the next frame; false where the widget can't be touched.
	public static bool Click(string widgetName)
	{
		GameObject widget = GameObject.Find(widgetName);
		if (!CanTouch(widget)) return false;
		widget.SendMessage("OnPress", true);
		Frame();
		// The release and the click come in the same frame, release first.
		widget.SendMessage("OnPress", false);
		widget.SendMessage("OnClick");
		Frame();
		return true;
	}

	// Waits until the widget can be touched, then clicks it.
	public static void WaitAndClick(string widgetName)
	{
		// Throws if the widget isn't touchable within 600 frames, or if the click returns false.
		if (!RunUntil(() => CanTouch(GameObject.Find(widgetName)), 600) || !Click(widgetName))
			throw new InvalidOperationException("no " + widgetName + " to click");
	}

	// A drag across a widget: pressed, moved by delta each frame, released.
	public static void Drag(string widgetName, Vector2 delta, int frames)
	{
		GameObject widget = GameObject.Find(widgetName);
		widget.SendMessage("OnPress", true);
		for (int i = 0; i < frames; i++) {
			widget.SendMessage("OnDrag", delta);
			Frame();
		}
		widget.SendMessage("OnPress", false);
		Frame();
	}

	public static void Touch(Vector2 position, TouchPhase phase)
	{
		// Each call replaces all touches with a single finger, id 1, and runs one frame.
		Input.touches = new[] { new Touch { fingerId = 1, position = position, phase = phase } };
		Frame();
	}

	public static void Tap(Vector2 position)
	{
		Touch(position, TouchPhase.Began);
		Touch(position, TouchPhase.Ended);
	}

	// A finger put down, moved sideways by dx a frame, and lifted.
	public static void Swipe(Vector2 from, float dx, int frames)
	{
		Touch(from, TouchPhase.Began);
		// With dx 12 and 4 frames from x 300, the finger moves to 312, 324, 336 and 348 and is
		// lifted at 348: six frames in all.
		for (int i = 1; i <= frames; i++) Touch(new Vector2(from.x + dx * i, from.y), TouchPhase.Moved);
		Touch(new Vector2(from.x + dx * frames, from.y), TouchPhase.Ended);
	}

	public static void Key(KeyCode key)
	{
		Input.keysDown.Add(key);
		Frame();
	}

	// Runs frames until the condition holds; with realTime, lets a moment pass between frames for the network.
	public static bool RunUntil(Func<bool> condition, int maxFrames, bool realTime = false)
	{
		// The condition is checked before each frame, so one already true runs no frame. After
		// maxFrames frames it is checked once more, and that last check is the result.
		for (int i = 0; i < maxFrames; i++) {
			if (condition()) return true;
			if (realTime) Thread.Sleep(5);
			Frame();
		}
		return condition();
	}
}
