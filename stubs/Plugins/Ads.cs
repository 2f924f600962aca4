// Stand-ins for the ad plug-ins (Fuse, Upsight, Chartboost, AdMob). No ad network is reached: each
// prints what a player would see and keeps the state that its callers read back.
using System;
using System.Collections.Generic;

public static class FuseAPI {
	public static event Action SessionStartReceived;
	public static event Action<int, int> AdAvailabilityResponse;
	public static event Action AdWillClose;

	/// <summary>
	/// The remote game configuration: empty unless a test's own call fills it.
	/// </summary>
	public static Dictionary<string, string> gameConfiguration = new Dictionary<string, string>();

	public static void StartSession(string appId) {
		Console.WriteLine("[Fuse] session started");
		if (SessionStartReceived != null) {
			SessionStartReceived();
		}
	}

	/// <summary>
	/// Whether an ad is ready: never, unless a test's own call sets it.
	/// </summary>
	public static bool adAvailable;

	public static void CheckAdAvailable() {
		Console.WriteLine(adAvailable ? "[Fuse] ad available" : "[Fuse] no ad available");
		if (AdAvailabilityResponse != null) {
			AdAvailabilityResponse(adAvailable ? 1 : 0, 0);
		}
	}

	public static void ShowAd() {
		Console.WriteLine("[Fuse] ad shown and closed");
		if (AdWillClose != null) {
			AdWillClose();
		}
	}

	public static string GetGameConfigurationValue(string key) {
		string value;
		return gameConfiguration.TryGetValue(key, out value) ? value : null;
	}

	public static void DisplayNotifications() {
		Console.WriteLine("[Fuse] no notifications");
	}
}

public enum UpsightAndroidPurchaseResolution {
	SUCCESSFUL,
	CANCELLED,
	FAILED
}

public static class Upsight {
	public static int appOpenRequests;

	public static void init(string key, string secret) {
	}

	public static void registerForPushNotifications() {
	}

	public static void requestAppOpen() {
		appOpenRequests++;
		Console.WriteLine("[Upsight] app open");
	}

	/// <summary>
	/// There is no content to show: the request fails.
	/// </summary>
	public static void sendContentRequest(string placementId, bool showsOverlayImmediately, bool shouldAnimate, Dictionary<string, object> parameters) {
		Console.WriteLine("[Upsight] no content for " + placementId);
		UpsightManager.contentRequestFailed(placementId, "no content");
	}

	public static void preloadContentRequest(string placementId, Dictionary<string, object> parameters) {
		Console.WriteLine("[Upsight] preload " + placementId);
	}

	public static void trackInAppPurchase(string productId, int quantity, UpsightAndroidPurchaseResolution resolution, double price, string orderId, string receipt) {
		Console.WriteLine("[Upsight] purchase tracked: " + productId);
	}
}

/// <summary>
/// The events of Upsight's content; the native side (here the host or a test) reports a display
/// or a dismissal through the two public calls.
/// </summary>
public static class UpsightManager {
	public static event Action<string> contentDidDisplayEvent;
	public static event Action<string, string> contentDismissedEvent;
	public static event Action<string, string> contentRequestFailedEvent;

	public static void contentDidDisplay(string placementId) {
		if (contentDidDisplayEvent != null) {
			contentDidDisplayEvent(placementId);
		}
	}

	public static void contentDismissed(string placementId, string dismissType) {
		if (contentDismissedEvent != null) {
			contentDismissedEvent(placementId, dismissType);
		}
	}

	internal static void contentRequestFailed(string placementId, string error) {
		if (contentRequestFailedEvent != null) {
			contentRequestFailedEvent(placementId, error);
		}
	}
}

public static class Chartboost {
	public static void init(string appId, string appSignature, string appId2, string appSignature2, bool shouldRequestInterstitials) {
	}

	public static void cacheInterstitial(string location) {
		ChartboostAndroid.cacheInterstitial(location);
	}
}

/// <summary>
/// One cache of locations: a shown interstitial uses up its location's cache.
/// </summary>
public static class ChartboostAndroid {
	static HashSet<string> cached = new HashSet<string>();

	public static void cacheInterstitial(string location) {
		cached.Add(location);
	}

	public static bool hasCachedInterstitial(string location) {
		return cached.Contains(location);
	}

	public static void showInterstitial(string location) {
		if (!cached.Remove(location)) {
			Console.WriteLine("[Chartboost] nothing cached for " + location);
			return;
		}
		Console.WriteLine("[Chartboost] interstitial shown and closed: " + location);
		ChartboostAndroidManager.didFinishInterstitial(location);
	}
}

public static class ChartboostAndroidManager {
	public static event Action<string, string> didFinishInterstitialEvent;

	internal static void didFinishInterstitial(string location) {
		if (didFinishInterstitialEvent != null) {
			didFinishInterstitialEvent(location, "closed");
		}
	}
}

public enum AdMobAndroidAd {
	smartBanner
}

public enum AdMobAdPlacement {
	BottomCenter
}

/// <summary>
/// A banner shown or not; an interstitial that requestInterstital loads is ready until shown.
/// </summary>
public static class AdMobAndroid {
	public static bool bannerShown;
	static bool interstitialReady;

	public static void init(string publisherId) {
	}

	public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement) {
		bannerShown = true;
		Console.WriteLine("[AdMob] banner shown");
	}

	public static void destroyBanner() {
		bannerShown = false;
	}

	public static void requestInterstital(string unitId) {
		interstitialReady = true;
	}

	public static bool isInterstitalReady() {
		return interstitialReady;
	}

	public static void displayInterstital() {
		Console.WriteLine("[AdMob] interstitial shown and closed");
		interstitialReady = false;
	}
}
