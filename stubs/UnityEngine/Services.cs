// Stand-in for the Unity engine's services: Time, Input (fed by the host through EngineHost),
// Screen, Application's level loading, Resources, PlayerPrefs (in memory) and Debug (printed and
// kept in EngineHost.Log).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Home = 278
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
		internal static bool clicked;
		private static bool _mouseDown;
		internal static Vector3 mouse;
		internal static Vector3 lastMouse;

		public static Vector3 mousePosition { get { return mouse; } }

		public static bool anyKeyDown { get { return _down.Count > 0 || _mouseDown; } }

		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }

		/// <summary>
		/// Only button 0 can report a press here; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && _mouseDown; }

		/// <summary>"Mouse X" and "Mouse Y": the mouse's movement this frame, a tenth of its pixels.</summary>
		public static float GetAxis(string axisName) {
			if (axisName == "Mouse X") {
				return (mouse.x - lastMouse.x) * 0.1f;
			}
			if (axisName == "Mouse Y") {
				return (mouse.y - lastMouse.y) * 0.1f;
			}
			// Every other axis name gives 0 here, including names such as "Horizontal". Unity
			// reads the axes set up in its input manager and throws for an unknown name.
			return 0f;
		}

		internal static void BeginFrame() {
			_down.UnionWith(pressed);
			pressed.Clear();
			_mouseDown = clicked;
			clicked = false;
		}

		internal static void EndFrame() {
			_down.Clear();
			_mouseDown = false;
			lastMouse = mouse;
		}

		internal static void Clear() {
			pressed.Clear();
			clicked = false;
			EndFrame();
			mouse = lastMouse = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Application
	{
		/// <summary>The level loads at the end of the frame.</summary>
		public static void LoadLevel(string name) { EngineHost.RequestLevel(name); }

		public static void LoadLevel(int index) { EngineHost.RequestLevel(EngineHost.LevelNames[index]); }
	}

	public class TextAsset : Object
	{
		private readonly string _text;

		internal TextAsset(string text) { _text = text; }

		public string text { get { return _text; } }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		/// <summary>A prefab that the host registered, or a text file under the output's Resources/
		/// folder, named without its extension.</summary>
		public static Object Load(string path) {
			Object found;
			if (registered.TryGetValue(path, out found)) {
				return found;
			}
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			if (Directory.Exists(folder)) {
				foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*")) {
					return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
				}
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// The values live only in memory and vanish when the process ends, while Unity keeps them
		/// on disk between runs.
		/// </summary>
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static int GetInt(string key) {
			int value;
			return values.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value) { values[key] = value; }

		public static void DeleteAll() { values.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Write(Convert.ToString(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }

		public static void LogException(Exception exception) {
			string[] trace = (exception.StackTrace ?? string.Empty).Split('\n');
			Write("Error: " + exception.GetType().Name + ": " + exception.Message + " " + trace[0].Trim());
		}

		private static void Write(string line) {
			EngineHost.Log.Add(line);
		}
	}
}
