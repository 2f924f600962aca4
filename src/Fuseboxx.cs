using UnityEngine;


/// <summary>
/// Ad session wrapper; every Fuse call is skipped when fuseEnabled is off.
/// </summary>
public class Fuseboxx : MonoBehaviour {

	private string logOutput;
	private bool sessionHasStarted = false;
	private bool adCached = false;

	/* -------------- Game specific code ------------------- */

	void Start() {
		if (!GlobalSettings.fuseEnabled)
            return;
		RegisterActions();
		Debug.Log("STARTING FUSE SESSION HERE 101");
		FuseAPI.StartSession("YOUR_FUSE_APP_ID");
		// It survives scene loads so the session and its event handlers persist for the whole run.
		DontDestroyOnLoad(this);
		GlobalSettings.fuseController = this;
	}

	void RegisterActions() {
		if (!GlobalSettings.fuseEnabled)
            return;
		FuseAPI.SessionStartReceived += sessionStarted;
		FuseAPI.AdWillClose += adWillClose;
		FuseAPI.AdAvailabilityResponse += adAvailabilityResponse;

		logOutput = logOutput + "Actions registered \n";
	}

	public void StartCheckCachedAd() {
		if (!GlobalSettings.fuseEnabled)
            return;
		logOutput = logOutput + "Caching Ad \n";
		// Before SessionStartReceived fires, the check is silently skipped, and adCached stays as
		// it was.
		if (sessionHasStarted) {
			FuseAPI.CheckAdAvailable();
		}
	}

	public bool HasCachedAd() {
		if (!GlobalSettings.fuseEnabled)
            return false;
		return adCached;
	}
	
	public void ShowAd () {
		logOutput = logOutput + "Showing ad \n";
		// Each shown ad uses up the cache flag, so a new availability check is needed before the
		// next one.
		adCached = false;
		FuseAPI.ShowAd();
	}

	private void sessionStarted() {
		logOutput = logOutput + "Session started \n";
		sessionHasStarted = true;
	}

	private void adAvailabilityResponse(int isAdAvailable, int hasError) {
		/* This callback just tells us wether an ad is available for display at this moment.
		 * You should call FuseAPI.showAd() only if this callback tells you that there actually is an ad ready. Usually you'll want to call FuseAPI.checkAdAvailability() and hold off on pausing your game (and showing ad) until after you get a positive response.
		 */
		logOutput = logOutput + "Caching Ad Response\n";
		if (isAdAvailable == 1) {
			logOutput = logOutput + "Ad availability response: isAdAvailable = " + isAdAvailable + ", hasError = " + hasError + "\n";
			adCached = true;
		} else {
			logOutput = logOutput + "No Add to supply\n";
			adCached = false;
		}
	}

	public void LogOutput(string logText) {
		logOutput = logOutput + logText;
	}

	private void adWillClose() {
		logOutput = logOutput + "AdWillClose \n";
	}

	/// <summary>
	/// The FuseAPI events are static, so handlers are removed to stop callbacks reaching a
	/// destroyed object.
	/// </summary>
	void UnRegisterActions() {
		FuseAPI.SessionStartReceived -= sessionStarted;
		FuseAPI.AdWillClose -= adWillClose;
		FuseAPI.AdAvailabilityResponse -= adAvailabilityResponse;
	}
	
	void OnDestroy() {
		UnRegisterActions();
	}

	void OnGUI () {
	}


}
