// Stand-in for Unity's static services (Application, Time, Input, Screen, PlayerPrefs, Resources, Debug,
// GUI, Gizmos, RenderSettings, LayerMask), the attributes and the enums the game uses.
// What a device or the player would decide (touches, keys, screen, platform, reachability) the host sets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static bool isEditor;
		public static bool isPlaying = true;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate = -1;
		public static int loadedLevel = -1;
		public static string loadedLevelName = "";

		public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndex(name), false); }
		public static void LoadLevel(int index) { Engine.RequestLoad(index, false); }
		public static void LoadLevelAdditive(string name) { Engine.RequestLoad(Engine.SceneIndex(name), true); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(Engine.SceneIndex(name), false); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(index, false); }
		/// <summary>
		/// Only logs the address here, whereas Unity opens it in the device's browser or handler
		/// app.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static void RegisterLogCallback(LogCallback handler) { Debug.callback = handler; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	// The host sets the input of the next frame; it is cleared after the frame.
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static readonly HashSet<int> mouseButtons = new HashSet<int>();
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return mouseButtons.Contains(button); }
		internal static void Clear()
		{
			touches = new Touch[0];
			keysDown.Clear();
			mouseButtons.Clear();
		}
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	// Text files that the game ships in a Resources folder, and prefabs that the host puts under a path.
	public static class Resources
	{
		public static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			Object prefab;
			if (prefabs.TryGetValue(path, out prefab)) return type.IsInstanceOfType(prefab) ? prefab : null;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!type.IsAssignableFrom(typeof(TextAsset)) || !File.Exists(file)) return null;
			return new TextAsset { name = path, text = File.ReadAllText(file) };
		}

		/// <summary>
		/// Does nothing here, whereas Unity unloads assets that nothing references any more.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	// To the console, or to the handler that the host registered.
	public static class Debug
	{
		internal static Application.LogCallback callback;
		public static void Log(object message) { Write(message, LogType.Log); }
		public static void LogWarning(object message) { Write(message, LogType.Warning); }
		public static void LogError(object message) { Write(message, LogType.Error); }
		public static void LogException(Exception exception) { Write(exception, LogType.Exception); }
		/// <summary>
		/// Draws nothing here, whereas Unity draws the line in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

		static void Write(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			// The handler always gets an empty stack trace here, whereas Unity can pass the stack
			// trace of the logging call.
			if (callback != null) callback(text, "", type);
			else Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
		}
	}

	// Keeps the frame's labels for the host to read.
	public static class GUI
	{
		public static readonly List<KeyValuePair<Rect, string>> labels = new List<KeyValuePair<Rect, string>>();
		public static void Label(Rect position, string text) { labels.Add(new KeyValuePair<Rect, string>(position, text)); }
	}

	public static class Gizmos
	{
		/// <summary>
		/// Draws nothing here, whereas Unity shows the icon in the editor's Scene view.
		/// </summary>
		public static void DrawIcon(Vector3 center, string name) { }
	}

	public static class RenderSettings
	{
		public static Color fogColor;
		public static float fogDensity;
		public static Color ambientLight;
	}

	public static class LayerMask
	{
		/// <summary>
		/// Only Unity's built-in layer names are known here, so any other name gives -1, whereas
		/// Unity also returns the index of layers named in the project's settings.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			switch (layerName) {
			case "Default": return 0;
			case "TransparentFX": return 1;
			case "Ignore Raycast": return 2;
			case "Water": return 4;
			default: return -1;
			}
		}
	}

	public enum KeyCode { None = 0, Escape = 27 }
	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
