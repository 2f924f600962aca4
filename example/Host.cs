// The host's part: the typed commands a player uses, each run through the engine stand-in's frames.
using System;
using System.Globalization;
using UnityEngine;

public static class Host {
	/// <summary>
	/// Indexed by scene number in the order Boot registers them; a load of any other index prints
	/// an empty name.
	/// </summary>
	static readonly string[] sceneNames = { "splash", "menu", "game", "shop" };

	public static void Boot() {
		Engine.RegisterScene(0, Scenes.Splash);
		Engine.RegisterScene(1, Scenes.Menu);
		Engine.RegisterScene(2, Scenes.Game);
		Engine.RegisterScene(3, Scenes.Shop);
		// Removing the handler first keeps a second Boot from printing each load twice.
		Engine.levelLoaded -= PrintLoad;
		Engine.levelLoaded += PrintLoad;
		Engine.LoadLevelNow(0);
	}

	static void PrintLoad(int index) {
		Console.WriteLine("[Scene] " + index + " " + (index < sceneNames.Length ? sceneNames[index] : string.Empty));
	}

	/// <summary>
	/// tap [NAME], hold [NAME], release, wait SECONDS, key KEY, alert BUTTON_TEXT, text NAME,
	/// pause, resume, quit.
	/// </summary>
	public static void Run(string line) {
		// At most two parts: the command word and the rest, so "alert Not now" gives the argument
		// "Not now". A line of only spaces is ignored.
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		string argument = words.Length > 1 ? words[1].Trim() : null;
		switch (words[0]) {
			case "tap":
				// tap presses, runs one frame and releases; hold stays pressed until release.
				if (Press(argument)) {
					Engine.Frame();
					Engine.Release();
				}
				break;
			case "hold":
				if (Press(argument)) {
					Engine.Frame();
				}
				break;
			case "release":
				Engine.Release();
				break;
			case "wait":
				// A missing or malformed number throws out of Run; the invariant culture makes the
				// dot the decimal mark.
				Wait(float.Parse(argument, CultureInfo.InvariantCulture));
				break;
			case "key":
				// The key must be a KeyCode name spelt as declared, such as Escape.
				Engine.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), argument));
				Engine.Frame();
				break;
			case "alert":
				EtceteraAndroid.pressButton(argument);
				break;
			case "text":
				GameObject item = GameObject.Find(argument);
				TextMesh mesh = item == null ? null : item.GetComponent<TextMesh>();
				Console.WriteLine(mesh == null ? "no text " + argument : argument + ": " + mesh.text);
				break;
			case "pause":
				Engine.Pause(true);
				break;
			case "resume":
				Engine.Pause(false);
				break;
			case "quit":
				Engine.quit = true;
				break;
			default:
				Console.WriteLine("unknown command " + words[0]);
				break;
		}
	}

	public static void Wait(float seconds) {
		// If frameSeconds were 0.02, wait 0.5 would run 25 frames. A wait under half a frame runs
		// none, and quit stops the loop early.
		for (int frames = (int)Math.Round(seconds / Time.frameSeconds); frames > 0 && !Engine.quit; frames--) {
			Engine.Frame();
		}
	}

	/// <summary>
	/// Presses over the named object, or the middle of the screen.
	/// </summary>
	static bool Press(string name) {
		Vector3 screen = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		if (name != null) {
			GameObject item = GameObject.Find(name);
			if (item == null) {
				Console.WriteLine("no object " + name);
				return false;
			}
			// The press lands on the object's position, which is the middle of a button's box.
			screen = Camera.main.WorldToScreenPoint(item.transform.position);
		}
		Engine.Press(screen);
		return true;
	}
}
