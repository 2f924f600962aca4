// Stand-ins for the analytics (Flurry), alert (Etcetera), share and screen-capture plug-ins: they
// print what a player would see.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid {
	public static void onStartSession(string apiKey, bool captureUncaughtExceptions, bool useHttps) {
		Console.WriteLine("[Flurry] session started");
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters) {
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> pair in parameters) {
			pairs.Add(pair.Key + "=" + pair.Value);
		}
		Console.WriteLine("[Flurry] " + eventName + " " + string.Join(", ", pairs));
	}
}

/// <summary>
/// One alert at a time; pressing one of its buttons (the host's or a test's call) closes it and
/// raises alertButtonClickedEvent with that button's text.
/// </summary>
public static class EtceteraAndroid {
	public static string alertTitle;
	static List<string> alertButtons = new List<string>();

	public static void showAlert(string title, string message, string positiveButton) {
		showAlert(title, message, positiveButton, null);
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton) {
		alertTitle = title;
		alertButtons = new List<string> { positiveButton };
		if (negativeButton != null) {
			alertButtons.Add(negativeButton);
		}
		Console.WriteLine("[Alert] " + title + ": " + message + " [" + string.Join("] [", alertButtons) + "]");
	}

	public static void pressButton(string buttonText) {
		if (alertTitle == null || !alertButtons.Contains(buttonText)) {
			Console.WriteLine("[Alert] no button " + buttonText);
			return;
		}
		alertTitle = null;
		alertButtons.Clear();
		EtceteraAndroidManager.alertButtonClicked(buttonText);
	}
}

public static class EtceteraAndroidManager {
	public static event Action<string> alertButtonClickedEvent;

	internal static void alertButtonClicked(string buttonText) {
		if (alertButtonClickedEvent != null) {
			alertButtonClickedEvent(buttonText);
		}
	}
}

public static class iOS_PostToServices {
	public static bool CanPostToActivity() {
		return true;
	}

	public static void SetActivityPopoverToCenter_for_iPad() {
	}

	public static void SetActivityDisableFlags(uint flags) {
	}

	public static void PostToActivity(string text, string url, Texture2D image, string callbackObject, string callbackMethod) {
		Console.WriteLine("[Share] " + text + " (image " + image.width + "x" + image.height + ")");
	}
}

public static class ScreenCapture {
	public static Texture2D Capture() {
		return new Texture2D(Screen.width, Screen.height);
	}
}
