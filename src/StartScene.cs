/*
 * Drives the main menu. Start lays out and shows or hides buttons, queries in-app products, and,
 * once enough games have been played and interstitials are allowed, starts an ad waterfall:
 * Upsight first, else Fuse, else Chartboost, else AdMob. Callbacks subscribed in OnEnable carry
 * the waterfall on when a network has nothing to show. allowFuseWaterfall and
 * allowChartboostWaterfall limit how often those fallbacks fire, and buttonDown keeps Fuse ads
 * from appearing during a press. Update reads taps, tints a pressed button for 0.2 s, and after
 * the start tap loads scene 2 once 0.4 s have passed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StartScene : MonoBehaviour {
		
	/// <summary>
	/// Full white leaves a button's material untinted, and the half grey below darkens it while
	/// pressed.
	/// </summary>
	Color buttonUpColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	Color buttonDownColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
	
	public Transform startButton;
	
	public Transform clickSound;
	
	public Transform rateButton;
	
	public Transform leaderboardButton;
	
	public Transform musicCreditsButton;
	
	public Transform musicOnButton;
	public Transform musicOffButton;
	
	/// <summary>
	/// Set by the start tap. Update only advances buttonPressedTimer while this is true.
	/// </summary>
	bool doLoadIngame = false;
	
	//time delay in seconds to press button before loading in next scene
	float buttonPressedTimer = 0.0f;
	float buttonPressedDelay = 0.4f;
	
	//delay before changing button color back
	float buttonDownTimer = 0.0f;
	float buttonDownDelay = 0.2f;
	/// <summary>
	/// Set by ButtonDown and cleared by Update after buttonDownDelay. While set,
	/// AdAvailabilityResponse ignores every Fuse reply.
	/// </summary>
	bool buttonDown = false;
	
	
	
	public Transform loadingText;
	
	public Transform shopButton;
	public Transform shopCounterButton;

	private bool queryProductsOnly = true;
	
	/// <summary>
	/// Both flags are set only when Start finds interstitials allowed. A PlayHaven failure clears
	/// the Fuse flag, and a Fuse "no ad" reply clears the Chartboost flag after showing Chartboost.
	/// </summary>
	bool allowFuseWaterfall = false;
	bool allowChartboostWaterfall = false;

	public static bool initFlurry = true;
	// Use this for initialization
	void Start () {
		
		// Stays hidden until the start tap shows it.
		Helpers.HideItem(loadingText);
		
		//setup fuse 
		GlobalSettings.RefreshFuseParameters();
		
		// Any store other than Amazon gets the Google Play rating link.
		if (GlobalSettings.SelectedAndroidStore == GlobalSettings.AndroidStore.AMAZON) {
			
			GlobalSettings.rateAppUrl = GlobalSettings.amaZonRateAppUrl;			
		}
		else {
			
			GlobalSettings.rateAppUrl = GlobalSettings.googlePlayRateAppUrl;
		}


		// The banner needs ads not removed, at least one game played, and showAdmobAds equal to 1,
		// so the very first menu visit has none. Update destroys it before moving to scene 2 or 3.
		if (!GlobalSettings.HasRemovedAds() && GlobalSettings.GetNumberOfGamesPlayed() != 0 && GlobalSettings.showAdmobAds == 1) {
			
			AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, AdMobAdPlacement.BottomCenter);
		}
		
		Helpers.HideItem(leaderboardButton);
		
		Debug.Log ("START in Menu here");
		
		// OnEnable runs before Start in Unity, so GoogleIAB is already initialised and the
		// inventory handlers are already subscribed when this query goes out.
		LoadIAPs();

		// Cache an interstitial at a specific Location
		Chartboost.cacheInterstitial (GlobalSettings.CHARTBOOST_AD_GAMEOVERLEVEL); 


		// Both music buttons share one spot near the bottom-right corner. The branch below leaves
		// only the one matching the current setting visible.
		Helpers.SetTransformRelativeToCorner (Helpers.GUICorner.CORNER_BOTTOM_LEFT, 0.3f, 0.6f, rateButton, Camera.main);
		
		Helpers.SetTransformRelativeToCorner (Helpers.GUICorner.CORNER_BOTTOM_RIGHT, 0.3f, 0.58f, musicOffButton, Camera.main);
		Helpers.SetTransformRelativeToCorner (Helpers.GUICorner.CORNER_BOTTOM_RIGHT, 0.3f, 0.58f, musicOnButton, Camera.main);
		
		if (GlobalSettings.musicEnabled) {
			
			Helpers.HideItem(musicOffButton);
		}
		else {
			
			Helpers.HideItem(musicOnButton);
		}
		
		// Only the first network enabled in this chain is asked for an ad here. Upsight failures
		// continue through PlayHavenContentRequestFailedEvent, and Fuse replies continue through
		// AdAvailabilityResponse.
		if (GlobalSettings.GetNumberOfGamesPlayed() >= GlobalSettings.gamesBeforeInterstitialsMainMenu && GlobalSettings.GetShowInterstitials()) {
			
			allowFuseWaterfall = true;
			allowChartboostWaterfall = true;
			
			Debug.Log ("**************** CHECKING IF CAN INCLUDE PLAYHAVEN MAIN MENU HERE ****");
			if (GlobalSettings.includePlayHavenInWaterfall) {

				Debug.Log ("REQUESTING PLAYHAVEN CONTENT");
				
				Upsight.sendContentRequest("main_menu_2", false, true, null);
			}

			//fuse enabled
			else if (GlobalSettings.includeFuseInWaterfall && GlobalSettings.fuseEnabled) {
				
				FuseAPI.CheckAdAvailable();
				
			}
			
			//else try chartboost
			else if (GlobalSettings.includeChartboostInWaterfall) {
				
				Helpers.ShowChartboostAd(GlobalSettings.CHARTBOOST_AD_MAINMENU);
				
			}
			//else try admob
			else {
				
				// A ready interstitial is shown and a new one requested at once. Otherwise only
				// the request is made, so a later visit may have one ready.
				if (AdMobAndroid.isInterstitalReady()) {
					
					Debug.Log ("***************** MENU ADMOB HERE ***************");
					
					AdMobAndroid.displayInterstital();
					AdMobAndroid.requestInterstital ("ADMOB_INTERSTITIAL_ID_PLACEHOLDER");
				}
				else {
					
					
					AdMobAndroid.requestInterstital ("ADMOB_INTERSTITIAL_ID_PLACEHOLDER");
				}
			}
						
			
		}
		
		// The shop badge needs at least one game played and at least one unowned item the player
		// can afford.
		if (HasEnoughCoinsToPurchaseAnItem() && GlobalSettings.GetNumberOfGamesPlayed() > 0) {
			
			Helpers.ShowItem(shopCounterButton);
		}
		else {
			
			Helpers.HideItem(shopCounterButton);
		}

		if (GlobalSettings.GetNumberOfGamesPlayed() > 0 && GlobalSettings.fuseEnabled) {

			FuseAPI.DisplayNotifications();
		}
	}
	
	/// <summary>
	/// Each subscription here is removed in OnDisable. The Fuse handler is added and removed under
	/// the same fuseEnabled test, so that flag has to keep its value while the menu is enabled for
	/// the pair to match.
	/// </summary>
	void OnEnable () {
		
		UpsightManager.contentDidDisplayEvent += PlayHavenContentShown;
		UpsightManager.contentDismissedEvent += PlayHavenContentDismissed;
		UpsightManager.contentRequestFailedEvent += PlayHavenContentRequestFailedEvent;

		if (GlobalSettings.fuseEnabled) {
		
			FuseAPI.AdAvailabilityResponse += AdAvailabilityResponse;
		}
		
		GoogleIAB.init( GlobalSettings.GoogleIABKey );
		
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		
	}

	void OnDisable () {
		
		UpsightManager.contentDidDisplayEvent -= PlayHavenContentShown;
		UpsightManager.contentDismissedEvent -= PlayHavenContentDismissed;
		UpsightManager.contentRequestFailedEvent -= PlayHavenContentRequestFailedEvent;

		if (GlobalSettings.fuseEnabled) {
			
			FuseAPI.AdAvailabilityResponse -= AdAvailabilityResponse;
		}
		
		GoogleIAB.init( GlobalSettings.GoogleIABKey );
		
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		
	}
	
	//FUSE STUFF
	void AdAvailabilityResponse (int isAdAvailable, int hasError) {
		
		// Replies to FuseAPI.CheckAdAvailable from Start or from the Upsight failure path. During
		// a button press the reply is dropped entirely: no Fuse ad and no Chartboost fallback. A
		// value of 1 shows the Fuse ad, and anything else falls back to Chartboost.
		if (buttonDown) {
			
			return;
		}
		
		if (isAdAvailable == 1) {
			
			GlobalSettings.fuseController.LogOutput("Ad Available");
			
			if (!buttonDown && GlobalSettings.fuseEnabled) {
				FuseAPI.ShowAd();
			}
		}
		else {
			
			GlobalSettings.fuseController.LogOutput ("No Ad");
			
			if (allowChartboostWaterfall && GlobalSettings.includeChartboostInWaterfall) {
				
				Helpers.ShowChartboostAd(GlobalSettings.CHARTBOOST_AD_MAINMENU);
				// Cleared so a further "no ad" reply cannot show Chartboost a second time.
				allowChartboostWaterfall = false;
				
			}
			
		}
	}
	
	/// <summary>
	/// An Upsight request failed. Fuse is tried once (its answer arrives in
	/// AdAvailabilityResponse), else a cached Chartboost main menu ad, else AdMob as in Start. This
	/// path tests the game-over waterfall flags rather than the main menu ones.
	/// </summary>
	void PlayHavenContentRequestFailedEvent (String placementID, String error) {

		Debug.Log ("********************************** MAIN MENU PH REQUEST FAILED");

		if (allowFuseWaterfall && GlobalSettings.includeFuseInWaterfallGameOver && GlobalSettings.fuseEnabled) {
			
			FuseAPI.CheckAdAvailable();
			allowFuseWaterfall = false;
			
		}
		else if (allowChartboostWaterfall && Helpers.HasCachedChartboostAd (GlobalSettings.CHARTBOOST_AD_MAINMENU) && GlobalSettings.includeChartboostInWaterfallGameOver) {
			
			Helpers.ShowChartboostAd(GlobalSettings.CHARTBOOST_AD_MAINMENU);
			
		}
		else {

			if (AdMobAndroid.isInterstitalReady()) {
				
				Debug.Log ("***************** MENU ADMOB HERE 2 ***************");
				
				AdMobAndroid.displayInterstital();
				AdMobAndroid.requestInterstital ("ADMOB_INTERSTITIAL_ID_PLACEHOLDER");
			}
			else {
				
				
				AdMobAndroid.requestInterstital ("ADMOB_INTERSTITIAL_ID_PLACEHOLDER");
			}

			
		}
	}
	
	/// <summary>
	/// Undoes the pause set in PlayHavenContentShown. A back-button dismissal, matched in any
	/// letter case, preloads the same placement again.
	/// </summary>
	void PlayHavenContentDismissed (String placementID, String dismissType) {

		Debug.Log ("*************************************** MAIN MENU PH REQUEST CONTENT DISMISSED");


		Time.timeScale = 1.0f;

		Debug.Log("PLAYHAVEN DISMISSED TYPE STRING:" + dismissType + " FOR PLACEMENT:" + placementID);
		
		if (dismissType.ToLower().Equals("backbutton")) {
			
			Upsight.preloadContentRequest("main_menu_2", null);
		}

	}
	
	/// <summary>
	/// Freezes scaled time while Upsight content is on screen. PlayHavenContentDismissed sets it
	/// back to 1.
	/// </summary>
	void PlayHavenContentShown (String placementID) {

		Time.timeScale = 0.0f;
		
	}	
	
	/// <summary>
	/// Product IDs are lowercased, and the result handler compares in lowercase too. Only the
	/// Google Play store issues a query, and its answer comes back through
	/// queryInventorySucceededEvent or queryInventoryFailedEvent.
	/// </summary>
	void LoadIAPs () {
		
		string[] iapIDs = new string[] {
			
			GlobalSettings.iapRemoveAdsID.ToLowerInvariant (),
			GlobalSettings.iapMicroPackID.ToLowerInvariant (),
			GlobalSettings.iapMiniPackID.ToLowerInvariant (),
			GlobalSettings.iapBigPackID.ToLowerInvariant (),
			GlobalSettings.iapMegaPackID.ToLowerInvariant (),
			GlobalSettings.iapUltraPackID.ToLowerInvariant()
		};
		
		
		if (GlobalSettings.SelectedAndroidStore == GlobalSettings.AndroidStore.GOOGLE_PLAY) {
			
			GoogleIAB.queryInventory (iapIDs);					
		}
		else if (GlobalSettings.SelectedAndroidStore == GlobalSettings.AndroidStore.AMAZON) {
			
		}
	}
	
	/// <summary>
	/// Prices from the store are kept as strings in GlobalSettings. An owned remove-ads product
	/// turns ads off, and any coin pack still listed as purchased is consumed so Google Play lets
	/// it be bought again.
	/// </summary>
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{

		foreach (GoogleSkuInfo skuInfo in skus) {
			
			if (skuInfo.productId.ToLowerInvariant().Equals(GlobalSettings.iapMicroPackID.ToLowerInvariant())) {
				
				GlobalSettings.IAP_MICRO_PACK_PRICE = "" + skuInfo.price;
			}
			else if (skuInfo.productId.ToLowerInvariant().Equals(GlobalSettings.iapMiniPackID.ToLowerInvariant())) {
				
				GlobalSettings.IAP_MINI_PACK_PRICE = "" + skuInfo.price;
			}
			else if (skuInfo.productId.ToLowerInvariant().Equals(GlobalSettings.iapBigPackID.ToLowerInvariant())) {
				
				GlobalSettings.IAP_BIG_PACK_PRICE = "" + skuInfo.price;
			}
			else if (skuInfo.productId.ToLowerInvariant().Equals(GlobalSettings.iapMegaPackID.ToLowerInvariant())) {
				
				GlobalSettings.IAP_MEGA_PACK_PRICE = "" + skuInfo.price;
			}
			else if (skuInfo.productId.ToLowerInvariant().Equals(GlobalSettings.iapUltraPackID.ToLowerInvariant())) {
				
				GlobalSettings.IAP_ULTRA_PACK_PRICE = "" + skuInfo.price;
			}
			
		}
		
		
		foreach (GooglePurchase purchase in purchases) {
			
			string id = purchase.productId;
			
			if (id.ToLowerInvariant().Equals(GlobalSettings.iapRemoveAdsID.ToLowerInvariant())) {
				
				GlobalSettings.RemoveAds();
			}
			else if (id.ToLowerInvariant().Equals(GlobalSettings.iapMicroPackID.ToLowerInvariant())) {
				
				GoogleIAB.consumeProduct (GlobalSettings.iapMicroPackID.ToLowerInvariant ());
			}
			else if (id.ToLowerInvariant().Equals(GlobalSettings.iapMiniPackID.ToLowerInvariant())) {
				
				GoogleIAB.consumeProduct (GlobalSettings.iapMiniPackID.ToLowerInvariant ());
			}
			else if (id.ToLowerInvariant().Equals(GlobalSettings.iapBigPackID.ToLowerInvariant())) {
				
				GoogleIAB.consumeProduct (GlobalSettings.iapBigPackID.ToLowerInvariant ());
			}
			else if (id.ToLowerInvariant().Equals(GlobalSettings.iapMegaPackID.ToLowerInvariant())) {
				
				GoogleIAB.consumeProduct (GlobalSettings.iapMegaPackID.ToLowerInvariant ());
			}
			else if (id.ToLowerInvariant().Equals(GlobalSettings.iapUltraPackID.ToLowerInvariant())) {
				
				GoogleIAB.consumeProduct (GlobalSettings.iapUltraPackID.ToLowerInvariant ());
			}	
			
		}
		
		
		if (!GlobalSettings.HasAutoRestoreAndroidPurchases()) {
			
			GlobalSettings.DisableAutoRestoreAndroidPurchases();
			
			
		}
		
	}
	
	void queryInventoryFailedEvent (string error) {
		
		// A null error, or one whose text contains "iab helper is not set up" in any case, is
		// ignored silently. Every other error is shown in an alert.
		if (error != null && !error.ToLowerInvariant().Contains("iab helper is not set up")) {
			
			EtceteraAndroid.showAlert("Purchase Get Product Failed", "Error: " + error, "Done");
		}
	}
	
	
	/// <summary>
	/// Returns true at the first unowned item index whose price is at or below the fly count.
	/// Example: 120 flies with prices {100, 250} and item 0 owned gives false, because 250 &gt;
	/// 120.
	/// </summary>
	bool HasEnoughCoinsToPurchaseAnItem () {
		
		float playerFlyCount = GlobalSettings.GetFlyCount();
		
		for (int i = 0; i < GlobalSettings.numberOfFrogsToPurchase; i++) {
			
			if (!GlobalSettings.HasPurchasedItem(i) && GlobalSettings.GetFrogPrices()[i] <= playerFlyCount) {
				
				return true;
			}
		}
		
		
		return false;
	}
	
	//for activation by the player
  	void ButtonDown (Transform theButton) {
		// Starts the 0.2 s tint that Update reverts through ButtonUpAllButtons. That method resets
		// only the leaderboard and rate button colours.
		theButton.renderer.material.color = buttonDownColor;
		buttonDown = true;
	}
	
	void  ButtonUpAllButtons ()
	{
		leaderboardButton.renderer.material.color = buttonUpColor;
		rateButton.renderer.material.color = buttonUpColor;

		buttonDownTimer = 0.0f;
	}

	
	// Update is called once per frame
	void Update () {
	
		// Escape is the Android back key, so backing out of the menu quits the app.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			
			Application.Quit();
		}
		
		
		// Example: at 60 fps each frame adds about 0.0167 s, so the tint reverts after about 12
		// frames.
		if (buttonDown) {
			buttonDownTimer += Time.deltaTime;
			
			if (buttonDownTimer >= buttonDownDelay) {
				
				buttonDown = false;
				buttonDownTimer = 0.0f;
				
				ButtonUpAllButtons ();
				
			}
		}
		
		if (doLoadIngame) {
			
			buttonPressedTimer += Time.deltaTime;
			
			
			
			// The comparison is strict, so loading starts on the first frame after more than 0.4 s
			// have passed. The banner is removed just before the scene change.
			if (buttonPressedTimer > buttonPressedDelay) {
				
				AdMobAndroid.destroyBanner ();
				
				Debug.Log ("LOADING LEVEL 2: Here");
							
				Application.LoadLevel(2);				
			}
			
		}

		// Only one button is handled per tap, tested in this order. The music credits and music
		// toggle buttons do not call ButtonDown, so they never set buttonDown.
		if (Input.GetMouseButtonDown(0)) {
			//check if hitting button
			if (Helpers.CheckButtonHit (startButton)) {
				
				ButtonDown(startButton);
				Debug.Log ("CHANGED BUTTON COLOR");				
				
				if (GlobalSettings.soundEnabled) {
					
					clickSound.audio.Play();
				}
				
				Helpers.ShowItem(loadingText);
				
				doLoadIngame = true;
			}
			else if (Helpers.CheckButtonHit (rateButton)) {
				
				ButtonDown(rateButton);
				Debug.Log ("CHANGED BUTTON COLOR");

				if (GlobalSettings.soundEnabled) {
					
					clickSound.audio.Play();
				}
				
				
				Application.OpenURL(GlobalSettings.rateAppUrl);
				
				
				
			}
			else if (Helpers.CheckButtonHit (shopButton)) {
				
				ButtonDown(shopButton);
				Debug.Log ("CHANGED BUTTON COLOR");

				if (GlobalSettings.soundEnabled) {
					
					clickSound.audio.Play();
				}
				
				
				
				
				AdMobAndroid.destroyBanner ();
				
				Application.LoadLevel(3);
			}
			else if (Helpers.CheckButtonHit(musicCreditsButton)) {
				
				if (GlobalSettings.soundEnabled) {
					
					clickSound.audio.Play();
				}
				
				Application.OpenURL(GlobalSettings.musicCreditsURL);
				
			}
			else if (Helpers.CheckButtonHit(musicOffButton)) {
				
				Helpers.HideItem(musicOffButton);
				Helpers.ShowItem (musicOnButton);
				
				GlobalSettings.musicEnabled = true;
				
				if (GlobalSettings.soundEnabled) {
					
					clickSound.audio.Play();
				}
				
				// 0 means music on, matching how SplashSceneScript reads the key at startup.
				PlayerPrefs.SetInt("MUSIC", 0);
			}
			else if (Helpers.CheckButtonHit (musicOnButton)) {
				
				Helpers.ShowItem(musicOffButton);
				Helpers.HideItem (musicOnButton);
				
				if (GlobalSettings.soundEnabled) {
					
					clickSound.audio.Play();
				}
				
				GlobalSettings.musicEnabled = false;
				
				PlayerPrefs.SetInt("MUSIC", 1);
			}
			else if (Helpers.CheckButtonHit (leaderboardButton)) {
				
				ButtonDown(leaderboardButton);
				Debug.Log ("CHANGED BUTTON COLOR");

				if (GlobalSettings.soundEnabled) {
					
					clickSound.audio.Play();
				}
			}

		}
	
	}
	
	void OnDestroy () {
		
		Debug.Log ("Destroying menu scene here");
		
		
	}
}
