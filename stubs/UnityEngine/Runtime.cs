// Stand-in for the Unity engine (UnityEngine): application, time, input, screen, stored preferences,
// log and resources.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public enum KeyCode {
		None,
		B,
		Space,
		Escape
	}

	public enum NetworkReachability {
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application {
		public static int targetFrameRate;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static bool isEditor {
			get { return false; }
		}

		public static string unityVersion {
			get { return "4.6.1"; }
		}

		public static int loadedLevel {
			get { return Engine.loadedLevel; }
		}

		/// <summary>
		/// The level loads at the end of the frame.
		/// </summary>
		public static void LoadLevel(int index) {
			Engine.pendingLevel = index;
		}

		public static void OpenURL(string url) {
			Console.WriteLine("[OpenURL] " + url);
			Engine.openedUrls.Add(url);
		}

		public static void Quit() {
			Console.WriteLine("[Quit]");
			Engine.quit = true;
		}
	}

	public static class Time {
		public const float frameSeconds = 1.0f / 60.0f;
		public static float timeScale = 1.0f;
		public static float time;

		public static float deltaTime {
			get { return frameSeconds * timeScale; }
		}
	}

	public static class Screen {
		public static int width = 960;
		public static int height = 640;
	}

	/// <summary>
	/// Fed by the host: a press shows in GetMouseButtonDown in its own frame only.
	/// </summary>
	public static class Input {
		public static Vector3 mousePosition;
		internal static bool pressedThisFrame;
		internal static bool held;
		internal static HashSet<KeyCode> keysThisFrame = new HashSet<KeyCode>();

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && pressedThisFrame;
		}

		public static bool GetMouseButton(int button) {
			return button == 0 && held;
		}

		public static bool GetKeyDown(KeyCode key) {
			return keysThisFrame.Contains(key);
		}
	}

	/// <summary>
	/// In memory.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key) {
			int value;
			return values.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value) {
			Console.WriteLine("[PlayerPrefs] " + key + " = " + value);
			values[key] = value;
		}

		public static bool HasKey(string key) {
			return values.ContainsKey(key);
		}

		public static void DeleteAll() {
			values.Clear();
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	/// <summary>
	/// The game's art is missing: every texture loads as a blank placeholder named after its path.
	/// </summary>
	public static class Resources {
		public static Object Load(string path, Type systemTypeInstance) {
			Texture2D texture = new Texture2D(1, 1);
			texture.name = path;
			return texture;
		}
	}
}
