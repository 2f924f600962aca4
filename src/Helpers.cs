using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared static helpers: hiding and showing items, placing items against a corner of the view,
/// button hits, analytics events and the Chartboost interstitials.
/// </summary>
public class Helpers {

	public enum GUICorner {
		CORNER_TOP_LEFT,
		CORNER_TOP_RIGHT,
		CORNER_BOTTOM_LEFT,
		CORNER_BOTTOM_RIGHT
	}

	/// <summary>
	/// As PlayerScript's own: the item moves 999999 left, and the -900 check keeps a second hide
	/// from moving it again.
	/// </summary>
	public static void HideItem(Transform theItem) {
		if (theItem.localPosition.x > -900) {
			theItem.localPosition = new Vector3(theItem.localPosition.x - 999999, theItem.localPosition.y, theItem.localPosition.z);
		}
	}

	public static void ShowItem(Transform theItem) {
		if (theItem.localPosition.x < -900) {
			theItem.localPosition = new Vector3(theItem.localPosition.x + 999999, theItem.localPosition.y, theItem.localPosition.z);
		}
	}

	/// <summary>
	/// Puts the item xOffset in from the corner's side edge and yOffset in from its top or bottom
	/// edge of the camera's view; z stays.
	/// </summary>
	public static void SetTransformRelativeToCorner(GUICorner corner, float xOffset, float yOffset, Transform item, Camera cam) {
		bool left = corner == GUICorner.CORNER_TOP_LEFT || corner == GUICorner.CORNER_BOTTOM_LEFT;
		bool top = corner == GUICorner.CORNER_TOP_LEFT || corner == GUICorner.CORNER_TOP_RIGHT;
		Vector3 cornerPos = cam.ViewportToWorldPoint(new Vector3(left ? 0 : 1, top ? 1 : 0, 0));
		item.position = new Vector3(left ? cornerPos.x + xOffset : cornerPos.x - xOffset, top ? cornerPos.y - yOffset : cornerPos.y + yOffset, item.position.z);
	}

	public static bool CheckButtonHit(Transform button) {
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		return button.collider != null && button.collider.Raycast(ray, out hit, 1000.0f);
	}

	public static void RegisterAppEventWithParameters(string eventName, string paramName, string paramValue, Dictionary<string, int> props) {
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add(paramName, paramValue);
		foreach (KeyValuePair<string, int> prop in props) {
			parameters.Add(prop.Key, string.Empty + prop.Value);
		}
		FlurryAndroid.logEvent(eventName, parameters);
	}

	public static bool HasCachedChartboostAd(string location) {
		return ChartboostAndroid.hasCachedInterstitial(location);
	}

	/// <summary>
	/// At most one interstitial every minimumChartboostInterval seconds.
	/// </summary>
	public static void ShowChartboostAd(string location) {
		if (Time.time - GlobalSettings.timeLastChartboostAdd >= GlobalSettings.minimumChartboostInterval) {
			GlobalSettings.timeLastChartboostAdd = Time.time;
			ChartboostAndroid.showInterstitial(location);
		}
	}

	public static bool HasInternetConnection() {
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
