// Stand-in for the Unity engine (not Unity itself): time, input, screen, cursor, application,
// PlayerPrefs, logging and scene loading. Input is set by the host each frame (Host.cs); quitting,
// links, cursors and scene loads are only recorded, so a run can read what the game asked for.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		static float scale = 1f;

		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		public static float time { get { return (float)now; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get { return scale; } set { scale = value; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		internal static readonly HashSet<string> keysDown = new HashSet<string>();
		internal static readonly bool[] buttonsHeld = new bool[3];
		internal static readonly bool[] buttonsDown = new bool[3];
		internal static readonly bool[] buttonsUp = new bool[3];
		internal static Touch[] currentTouches = new Touch[0];

		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }
		public static int touchCount { get { return currentTouches.Length; } }

		public static bool GetKeyDown(string name) { return keysDown.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key.ToString().ToLowerInvariant()); }
		public static bool GetMouseButton(int button) { return buttonsHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return buttonsDown[button]; }
		public static bool GetMouseButtonUp(int button) { return buttonsUp[button]; }
	}

	public static class Screen
	{
		// Host-only setters: the size of the window the game is shown in.
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public enum CursorMode { Auto, ForceSoftware }

	public static class Cursor
	{
		// Host-only: the cursor texture last set.
		public static Texture2D current { get; private set; }

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
			current = texture;
		}
	}

	public static class Application
	{
		// Host-only: what the game asked the player for.
		public static bool quitRequested { get; internal set; }
		public static string openedURL { get; internal set; }

		public static void Quit() { quitRequested = true; }
		public static void OpenURL(string url) { openedURL = url; }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

		public static void SetString(string key, string value) { strings[key] = value; }

		public static string GetString(string key)
		{
			return strings.TryGetValue(key, out string value) ? value : "";
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Host.log.WriteLine(message);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Host-only: the scene the game asked to load; the host builds it.
		public static string requestedScene { get; internal set; }

		public static void LoadScene(string sceneName) { requestedScene = sceneName; }
	}
}
