/*
 * Startup scene: restores the music preference, fixes the frame rate at 60, initialises the ad,
 * analytics and purchase services, and caches the first interstitials. Update then loads scene
 * index 1 once three seconds have passed.
 */
using UnityEngine;

public class SplashSceneScript : MonoBehaviour {
	
	float loadingHideTimer;
	float loadingHideDelay = 3.0f;
	// Use this for initialization
	void Start () {
		
		// GetInt returns 0 for a missing key, so a fresh install starts with music on. StartScene
		// writes 0 for on and 1 for off to the same key.
		int i = PlayerPrefs.GetInt("MUSIC");
		if (i == 0) {
			
			GlobalSettings.musicEnabled = true;
		}
		else {
			
			GlobalSettings.musicEnabled = false;
		}
		
		Application.targetFrameRate = 60;
		
		AdMobAndroid.init("ADMOB_PUBLISHER_ID_PLACEHOLDER");
		
		Chartboost.init("CHARTBOOST_APP_ID_PLACEHOLDER", "CHARTBOOST_APP_SIGNATURE_PLACEHOLDER", 
							"CHARTBOOST_APP_ID_2_PLACEHOLDER", "CHARTBOOST_APP_SIGNATURE_2_PLACEHOLDER", true);
		FlurryAndroid.onStartSession ("FLURRY_API_KEY_PLACEHOLDER", false, false);
		
		Upsight.init("UPSIGHT_ANDROID_KEY_PLACEHOLDER", "UPSIGHT_ANDROID_SECRET_PLACEHOLDER"); 
		
        // Cache an interstitial at a specific Location
        ChartboostAndroid.cacheInterstitial (GlobalSettings.CHARTBOOST_AD_MAINMENU); 
		
		GlobalSettings.PurchaseItem(0, 0);
		
		AdMobAndroid.requestInterstital("ADMOB_INTERSTITIAL_ID_PLACEHOLDER");
		
    }
    
    // Update is called once per frame
    void Update () {
		
		loadingHideTimer += Time.deltaTime;
		if (loadingHideTimer >= loadingHideDelay) {
			
			Application.LoadLevel(1);
		}
    }
}
