using System;
using System.Collections.Generic;
using UnityEngine;


public class ShopScript : MonoBehaviour {

	public enum MenuMode
	{
		MENU_MODE_SHOP = 0,
		MENU_MODE_ADD_FLIES = 1
	};


	private string purchaseProductId = string.Empty;
	private bool queryProductsOnly = true;


	private string rateButtonText = "Rate it now";
	
	// icons in shop
	public Transform[] frogButtons;
	
	// even icons materials
	public Material[] selectButtonMaterials;
	public Material[] selectedButtonMaterials;
	public Material[] buyButtonMaterials;
	
	public Transform[] buyButtonPrices;
	
	
	// sounds
	public Transform clickSound;
	public Transform purchaseSound;
	
	// back button
	public Transform shopBackButton;
	public Transform shopAddFliesButton;
	public Transform addFliesBackButton;
	public Transform addFliesRateButton;
	
	// for add flies screen
	public Transform addFliesMicroPackButton;
	public Transform addFliesMiniPackButton;
	public Transform addFliesBigPackButton;
	public Transform addFliesMegaPackButton;
	public Transform addFliesUltraPackButton;
	
	
	// IAP BUTTONS
	public Transform removeAdsButton;
	
	public Transform microPackPriceText;
	public Transform miniPackPriceText;
	public Transform bigPackPriceText;
	public Transform megaPackPriceText;
	public Transform ultraPackPriceText;
	
	// LOADER SCREEN
	public Transform blackScreen;
	
	public MenuMode currentMenuMode = MenuMode.MENU_MODE_SHOP;
	private int[] frogPrices;
	
	
	private int numberOfFrogs;
	
	// flies count
	public Transform numberOfFlies3DText;
	public Transform addFliesNumberOfFlies3DText;

	private bool showingLoadingScreen = false;
	

	private bool showFirstTimeWelcomeToShop = false;
	
	private Transform lastButtonPressed;
	private float buttonPressTimer = 0;
	
	private Color buttonDownColor = new Color(0.5f, 0.5f, 0.5f, 1);
	private Color buttonUpColor = new Color(1, 1, 1, 1);
	
	/// <summary>
	/// Starts true, so about 0.15 s after the shop opens ButtonUp runs once with no button
	/// recorded. That run only resets the button colors.
	/// </summary>
	private bool buttonPressed = true;
	private float buttonPressDelay = 0.15f;

	private float loadingTimer = 0;
	private float loadingDelay = 40f;
	
	private bool didComeFromTurtleRedirect = false;

	private bool showRedirectCantAffordTurtleMessageOnce = true;

	//-------------------------
	// SWITCH TO CONTROL STATES
	//-------------------------
	
	// the top left button in the shop is control states: SHOP <> ADD FLIES screen
	public void SetMenuMode(MenuMode nextMenu)
	{
		if(nextMenu == MenuMode.MENU_MODE_SHOP)
		{
			// Both panels sit in one scene at different heights. Only the camera's y changes; x
			// and z are kept.
			camera.transform.position = new Vector3(camera.transform.position.x, 0.40698F, camera.transform.position.z);
		}
		else if(nextMenu == MenuMode.MENU_MODE_ADD_FLIES)
		{
			camera.transform.position = new Vector3(camera.transform.position.x, -27.40698F, camera.transform.position.z);
		}
	}
	
	//-------------------------
	// IAB EVENT LISTENERS
	//-------------------------
	
	void OnEnable()
	{
		// Store listeners are registered only for Google Play, and OnDisable removes the same set
		// so no handler fires on a disabled shop. The alert listener is needed on every store for
		// the rate dialog.
		if(GlobalSettings.SelectedAndroidStore == GlobalSettings.AndroidStore.GOOGLE_PLAY)
		{
			// Listen to all events for illustration purposes
			GoogleIAB.init( GlobalSettings.GoogleIABKey );
			GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
			GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent += purchaseFailedEventGoogle;
		}
		
		EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonClicked;
	}
	
	
	void OnDisable()
	{
		if(GlobalSettings.SelectedAndroidStore == GlobalSettings.AndroidStore.GOOGLE_PLAY)
		{
			// Listen to all events for illustration purposes
			GoogleIAB.init( GlobalSettings.GoogleIABKey );
			GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
			GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent -= purchaseFailedEventGoogle;
		}
		
		EtceteraAndroidManager.alertButtonClickedEvent -= AlertButtonClicked;
	}
	
	
	private void AlertButtonClicked(string buttonText)
	{
		// The alert button is matched by its label, so the text passed to showAlert in ButtonUp
		// and rateButtonText must stay identical. Any other button, such as "No Thanks", does
		// nothing here.
		if(buttonText.Equals(rateButtonText))
		{
			// The rating is recorded first so Start will not offer the rate button again on a
			// later visit.
			GlobalSettings.SetHasRatedGame();
			
			// hide rate button
			Helpers.HideItem(addFliesRateButton);
			
			// show purchase button (ie don't do it twice)
			Helpers.ShowItem(addFliesMicroPackButton);
			
			// give the user 1000 flies for rating
			GlobalSettings.AddFlies(1000);
			
			// refresh fly count on both panels
			RefreshFliesPanel();
			

			// and open the URL for the build providing it's set to a URL that has internet
			String url = GlobalSettings.rateAppUrl;
			Application.OpenURL(url);
		}
	}

	
	
	//-------------------------
	// HANDLE GOOGLE IAB
	//-------------------------
	
	private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		HideLoadingScreen();
		
		foreach(GoogleSkuInfo sku in skus)
		{
			// Product ids are compared case-insensitively. SKUs that match no pack are ignored and
			// keep their stored price.
			if(sku.productId.ToLowerInvariant().Equals(GlobalSettings.iapMicroPackID.ToLowerInvariant()))
			{
				// The price is kept as the store's display string in GlobalSettings, which
				// RefreshPriceLabels copies onto the labels.
				GlobalSettings.IAP_MICRO_PACK_PRICE = ""+sku.price;
			}
			else if(sku.productId.ToLowerInvariant().Equals(GlobalSettings.iapMiniPackID.ToLowerInvariant()))
			{
				GlobalSettings.IAP_MINI_PACK_PRICE = ""+sku.price;
			}
			else if(sku.productId.ToLowerInvariant().Equals(GlobalSettings.iapBigPackID.ToLowerInvariant()))
			{
				GlobalSettings.IAP_BIG_PACK_PRICE = ""+sku.price;
			}
			else if(sku.productId.ToLowerInvariant().Equals(GlobalSettings.iapMegaPackID.ToLowerInvariant()))
			{
				GlobalSettings.IAP_MEGA_PACK_PRICE = ""+sku.price;
			}
			else if(sku.productId.ToLowerInvariant().Equals(GlobalSettings.iapUltraPackID.ToLowerInvariant()))
			{
				GlobalSettings.IAP_ULTRA_PACK_PRICE = ""+sku.price;
			}
		}
		
		
		foreach(GooglePurchase purchaseHistoryItem in purchases)
		{
			string productPurchaseID =  purchaseHistoryItem.productId;
			
			// Remove-ads found in the purchase history is reapplied. Fly packs found there are
			// consumed so the store lets them be bought again.
			if(productPurchaseID.ToLowerInvariant().Equals(GlobalSettings.iapRemoveAdsID.ToLowerInvariant()))
			{
				GlobalSettings.RemoveAds();
				Helpers.HideItem(removeAdsButton);
			}
			else if(productPurchaseID.ToLowerInvariant().Equals(GlobalSettings.iapMicroPackID.ToLowerInvariant()))
			{
				// Consume the last purchase of the product with the given sku
				GoogleIAB.consumeProduct(GlobalSettings.iapMicroPackID.ToLowerInvariant());
			}
			else if(productPurchaseID.ToLowerInvariant().Equals(GlobalSettings.iapMiniPackID.ToLowerInvariant()))
			{
				// Consume the last purchase of the product with the given sku
				GoogleIAB.consumeProduct(GlobalSettings.iapMiniPackID.ToLowerInvariant());
			}
			else if(productPurchaseID.ToLowerInvariant().Equals(GlobalSettings.iapBigPackID.ToLowerInvariant()))
			{
				// Consume the last purchase of the product with the given sku
				GoogleIAB.consumeProduct(GlobalSettings.iapBigPackID.ToLowerInvariant());
			}
			else if(productPurchaseID.ToLowerInvariant().Equals(GlobalSettings.iapMegaPackID.ToLowerInvariant()))
			{
				// Consume the last purchase of the product with the given sku
				GoogleIAB.consumeProduct(GlobalSettings.iapMegaPackID.ToLowerInvariant());
			}
			else if(productPurchaseID.ToLowerInvariant().Equals(GlobalSettings.iapUltraPackID.ToLowerInvariant()))
			{
				// Consume the last purchase of the product with the given sku
				GoogleIAB.consumeProduct(GlobalSettings.iapUltraPackID.ToLowerInvariant());
			}
		}


		// DISABLE RESTORE PURCHASES IN FUTURE
		if(!GlobalSettings.HasAutoRestoreAndroidPurchases())
		{
			GlobalSettings.DisableAutoRestoreAndroidPurchases();
		}
	}
	
	
	private void queryInventoryFailedEvent(string error)
	{
		HideLoadingScreen();
		
		// No alert is shown for a null error, or for one saying the IAB helper is not set up.
		if(error != null
		   && !error.ToLowerInvariant().Contains("iab helper is not set up"))
		{
			EtceteraAndroid.showAlert("Purchase Get Product Failed", "Error: "+error, "Done");
		}
	}
	
	
	private void purchaseSucceededEvent(GooglePurchase purchase)
	{
		HideLoadingScreen();
		
		string productPurchaseID =  purchase.productId;
		string signature = purchase.signature;
		int quantity = 1;
		// Analytics errors are swallowed so a tracking failure cannot stop the flies from being
		// granted below.
		try
		{
			// STATISTICS ARTIFACT : UPSIGHT
			Upsight.trackInAppPurchase(productPurchaseID, quantity, UpsightAndroidPurchaseResolution.SUCCESSFUL, 0, purchase.orderId, signature);
		}
		catch
		{
		}
		
		
		// APSALAR EVENTS
		String eventName = "IAP_PURCHASE";
		String parameterString1 = "IAP_NAME";
		String parameterValue1 = productPurchaseID;
		
		Dictionary<String, int> parameterDictionaryInt = new Dictionary<String, int>();
		parameterDictionaryInt.Add("TIMES_PLAYED", GlobalSettings.GetNumberOfGamesPlayed());
		parameterDictionaryInt.Add("BEST_SCORE", GlobalSettings.GetBestScore());
		parameterDictionaryInt.Add("FLY_COUNT", GlobalSettings.GetFlyCount());
		
		Helpers.RegisterAppEventWithParameters(eventName, parameterString1, parameterValue1, parameterDictionaryInt);
		
	
		int flyIncrement = 0;

		// FOR IN APP PURCHASES (AND SET THEIR FLY VALUES)
		if(productPurchaseID.ToLowerInvariant().Equals(GlobalSettings.iapMicroPackID.ToLowerInvariant()))
		{
			// Pack sizes are micro 1000, mini 5000, big 15000, mega 30000 and ultra 65000 flies.
			// Every fly pack also removes ads.
			flyIncrement = 1000;
			GlobalSettings.AddFlies(flyIncrement);

			EtceteraAndroid.showAlert("SUCCESS!", "You have purchased a Micro Pack of "+flyIncrement+" flies!", "Done");

			if(GlobalSettings.soundEnabled)
			{
				purchaseSound.audio.Play();
			}
			
			// Call to actually consume the product
			GoogleIAB.consumeProduct(productPurchaseID.ToLowerInvariant());
			
			GlobalSettings.RemoveAds();
		}
		else if(productPurchaseID.ToLowerInvariant().Equals(GlobalSettings.iapMiniPackID.ToLowerInvariant()))
		{
			flyIncrement = 5000;
			GlobalSettings.AddFlies(flyIncrement);

			EtceteraAndroid.showAlert("SUCCESS!", "You have purchased a Mini Pack of "+flyIncrement+" flies!", "Done");

			if(GlobalSettings.soundEnabled)
			{
				purchaseSound.audio.Play();
			}
			
			// Call to actually consume the product
			GoogleIAB.consumeProduct(productPurchaseID.ToLowerInvariant());
			
			GlobalSettings.RemoveAds();
		}
		else if(productPurchaseID.ToLowerInvariant().Equals(GlobalSettings.iapBigPackID.ToLowerInvariant()))
		{
			flyIncrement = 15000;
			GlobalSettings.AddFlies(flyIncrement);

			EtceteraAndroid.showAlert("SUCCESS!", "You have purchased a BIG Pack of "+flyIncrement+" flies!", "Done");

			if(GlobalSettings.soundEnabled)
			{
				purchaseSound.audio.Play();
			}
			
			// Call to actually consume the product
			GoogleIAB.consumeProduct(productPurchaseID.ToLowerInvariant());
			
			GlobalSettings.RemoveAds();
		}
		else if(productPurchaseID.ToLowerInvariant().Equals(GlobalSettings.iapMegaPackID.ToLowerInvariant()))
		{
			flyIncrement = 30000;
			GlobalSettings.AddFlies(flyIncrement);

			EtceteraAndroid.showAlert("SUCCESS!", "You have purchased a MEGA Pack of "+flyIncrement+" flies!", "Done");

			if(GlobalSettings.soundEnabled)
			{
				purchaseSound.audio.Play();
			}
			
			// Call to actually consume the product
			GoogleIAB.consumeProduct(productPurchaseID.ToLowerInvariant());
			
			GlobalSettings.RemoveAds();
		}
		else if(productPurchaseID.ToLowerInvariant().Equals(GlobalSettings.iapUltraPackID.ToLowerInvariant()))
		{
			flyIncrement = 65000;
			GlobalSettings.AddFlies(flyIncrement);

			EtceteraAndroid.showAlert("SUCCESS!", "You have purchased a ULTRA Pack of "+flyIncrement+" flies!", "Done");

			if(GlobalSettings.soundEnabled)
			{
				purchaseSound.audio.Play();
			}
			
			// Call to actually consume the product
			GoogleIAB.consumeProduct(productPurchaseID.ToLowerInvariant());
			
			GlobalSettings.RemoveAds();
		}
		else if(productPurchaseID.ToLowerInvariant().Equals(GlobalSettings.iapRemoveAdsID.ToLowerInvariant()))
		{
			// UPDATE APP NOT TO SHOW ADS
			GlobalSettings.RemoveAds();
			Helpers.HideItem(removeAdsButton);
			
			EtceteraAndroid.showAlert("CONGRATULATIONS!", "You have removed all 3rd party ads.", "Done");

			if(GlobalSettings.soundEnabled)
			{
				purchaseSound.audio.Play();
			}
			
			// Call to actually consume the product
			GoogleIAB.consumeProduct(productPurchaseID.ToLowerInvariant());
		}
	
		// update screen buttons
		RefreshButtons();
		RefreshFliesPanel();

		HideLoadingScreen();
	}
	
	private void purchaseFailedEventGoogle(string error)
	{
		HideLoadingScreen();
		
		
		string extendedError = string.Empty;
		
		// Error text containing "response: 7" gets a restore-purchases hint appended. Text
		// containing "response: -1005" gets a bare code alert instead of the full message. A null
		// error falls through to the generic alert.
		if(error != null 
		   && error.ToLowerInvariant().Contains("response: 7"))
		{
			extendedError = ". Select Restore Purchases option in main menu.";
		}
		if(error != null 
		   && error.ToLowerInvariant().Contains("response: -1005"))
		{
			EtceteraAndroid.showAlert("", "Error -1005", "OK");
		}
		else
		{
			EtceteraAndroid.showAlert("Purchase Failed", "Error: "+error+extendedError, "Done");
		}
	}
	
	private void LoadIAPs()
	{
		// Once prices are loaded this session, the store query is skipped and the labels keep the
		// values held in GlobalSettings.
		if(GlobalSettings.pricesLoadedThisSession)
		{
			queryProductsOnly = false;
			
			return;
		}

		
		
		// Remove-ads is part of the query so queryInventorySucceededEvent can restore it from the
		// purchase history.
		String[] itemSKUs =
		{
			GlobalSettings.iapRemoveAdsID.ToLowerInvariant(),
			GlobalSettings.iapMicroPackID.ToLowerInvariant(),
			GlobalSettings.iapMiniPackID.ToLowerInvariant(),
			GlobalSettings.iapBigPackID.ToLowerInvariant(),
			GlobalSettings.iapMegaPackID.ToLowerInvariant(),
			GlobalSettings.iapUltraPackID.ToLowerInvariant()
		};
		
		
		// GET IAPs real time, first time user sees market
		if(GlobalSettings.SelectedAndroidStore == GlobalSettings.AndroidStore.GOOGLE_PLAY)
		{
			// Only Google Play is queried. On any other store the labels keep their stored prices.
			GoogleIAB.queryInventory(itemSKUs);
		}
	}
	
	
	private void ShowLoadingScreen()
	{
		showingLoadingScreen = true;
		Helpers.ShowItem(blackScreen);
	}
	
	
	private void HideLoadingScreen()
	{
		showingLoadingScreen = false;
		Helpers.HideItem(blackScreen);
	}
	
	
	private void RefreshPriceLabels()
	{
		microPackPriceText.GetComponent<TextMesh>().text = GlobalSettings.IAP_MICRO_PACK_PRICE;
		miniPackPriceText.GetComponent<TextMesh>().text = GlobalSettings.IAP_MINI_PACK_PRICE;
		bigPackPriceText.GetComponent<TextMesh>().text = GlobalSettings.IAP_BIG_PACK_PRICE;
		megaPackPriceText.GetComponent<TextMesh>().text = GlobalSettings.IAP_MEGA_PACK_PRICE;
		ultraPackPriceText.GetComponent<TextMesh>().text = GlobalSettings.IAP_ULTRA_PACK_PRICE;
	}

	
	// Use this for initialization
	void Start () {

		// L O A D   R E M O T E   C O N F I G S
		GlobalSettings.RefreshFuseParameters();

		// APPLY INITIAL FROG BALANCE
		if(GlobalSettings.GetNumberOfGamesPlayed() == 0 
			&& !GlobalSettings.GetAppliedInitFlies())
		{
			// The flag is set before the grant, so the starting flies are added only once and only
			// before the first game is played.
			GlobalSettings.SetAppliedInitFlies();
			GlobalSettings.AddFlies(GlobalSettings.startFlyCount);
		}
		
		// LOAD IN APP PURCHASES
		LoadIAPs();
		
		
		// USE ABLILITIES BASED ON INAPP REMOVE
		frogPrices = GlobalSettings.GetFrogPrices();
		// Prices are read before RefreshFrogPrices, which indexes into them.
		RefreshFrogPrices();
		
		
		if(GlobalSettings.HasRemovedAds())
		{
			Helpers.HideItem(removeAdsButton);
		}
		
		
		// FOR FREE FLIES FUSE ON AND INITIAL CONDITIONS.
		if(!GlobalSettings.GetHasRatedGame() 
			&& GlobalSettings.enableRateAppFlyPurchase == 1)
		{
			// The rate button and the micro pack button share a slot, so exactly one is shown. The
			// rate offer appears only while the game is unrated and enableRateAppFlyPurchase
			// equals 1.
			Helpers.ShowItem(addFliesRateButton);
			Helpers.HideItem(addFliesMicroPackButton);
		}
		else
		{
			Helpers.HideItem(addFliesRateButton);
			Helpers.ShowItem(addFliesMicroPackButton);
		}

		// REFRESH PRICE LABELS FROM LOCAL STORE
		RefreshPriceLabels();


		// If we come in here from a turtle redirect take straight to the add flies area
		if(GlobalSettings.redirectToShopCantAffordTurtle)
		{
			// A turtle redirect opens straight on the add-flies panel, and the back button there
			// then leaves the shop.
			SetMenuMode(MenuMode.MENU_MODE_ADD_FLIES);
		}
		else
		{
			// show the shop screen by default
			SetMenuMode(MenuMode.MENU_MODE_SHOP);
		}

		HideLoadingScreen();
		
		
		// numberOfFrogs bounds RefreshButtons and the tap loop, so it must be set before
		// RefreshButtons runs. frogButtons and the three material arrays need at least this many
		// entries.
		numberOfFrogs = GlobalSettings.numberOfFrogsToPurchase;


		// ENABLE DEFAULT
		GlobalSettings.PurchaseItem(0, 0);

		RefreshButtons();
		RefreshFliesPanel();


		showFirstTimeWelcomeToShop = true;
	}
	
	public void RefreshFliesPanel()
	{
		// Both panels show the same count, so every grant or spend refreshes both labels.
		numberOfFlies3DText.GetComponent<TextMesh>().text = ""+GlobalSettings.GetFlyCount();
		addFliesNumberOfFlies3DText.GetComponent<TextMesh>().text = ""+GlobalSettings.GetFlyCount();
	}
	
	public void RefreshFrogPrices()
	{
		for(int i = 0; i < buyButtonPrices.Length; i++)
		{
			// Null price labels are skipped.
			if(buyButtonPrices[i] != null)
			{
				// frogPrices is indexed with the same i, so it needs at least
				// buyButtonPrices.Length entries.
				buyButtonPrices[i].GetComponent<TextMesh>().text = ""+frogPrices[i];
			}
		}
	}
	
	public void RefreshButtons()
	{
		int currentFrog = GlobalSettings.GetCurrentFrog();
		
		Debug.Log ("CURRENT FROG:"+currentFrog);


		
		for(int i = 0; i < numberOfFrogs; i++)
		{
			if(GlobalSettings.HasPurchasedItem(i))
			{
				if(currentFrog == i)
				{
					frogButtons[i].renderer.material = selectedButtonMaterials[i];
				}
				else
				{
					frogButtons[i].renderer.material = selectButtonMaterials[i];
				}
				
				// HIDE PRICE
				Helpers.HideItem(buyButtonPrices[i]);
			}
			else
			{
				Debug.Log ("SHOULD BE SETTING TO BUY MATERIAL HERE?");
				frogButtons[i].renderer.material = buyButtonMaterials[i];
				
				// SHOW PRICE
				Helpers.ShowItem(buyButtonPrices[i]);
			}
		}
	}
	
	private void ButtonDown(int frogButtonID)
	{
		// HAS THE USER BOUGHT THE FROG CURRENTLY?
		if(GlobalSettings.HasPurchasedItem(frogButtonID))
		{
			// An owned frog is only selected; no flies are spent.
			GlobalSettings.SetCurrentFrog(frogButtonID);
			RefreshButtons();
			RefreshFliesPanel();
		}
		else
		{
			// A fly count equal to the price is enough, and the purchase can leave the count at
			// zero.
			if(GlobalSettings.GetFlyCount() >= frogPrices[frogButtonID])
			{
				// take the money out of the bank and give the user the good!
				GlobalSettings.PurchaseItem(frogButtonID, frogPrices[frogButtonID]);

				
				// EXPLAIN WHAT THEY PURCHASED AND THEN UPDATE INTERFACE
				EtceteraAndroid.showAlert("SUCCESS!", "You have unlocked a new frog - "+GlobalSettings.frogNamesText[frogButtonID]+"!", "Done");
				if(GlobalSettings.soundEnabled)
				{
					purchaseSound.audio.Play();
				}
				
				GlobalSettings.SetCurrentFrog(frogButtonID);
				RefreshButtons();
				RefreshFliesPanel();
				
				// In-game APSALAR EVENT
				String eventName = "FROG_PURCHASE";
				String parameterString1 = "FROG_ID";
				String parameterValue1 = ""+frogButtonID;
				
				Dictionary<String, int> parameterDictionaryInt = new Dictionary<String, int>();
				parameterDictionaryInt.Add("TIMES_PLAYED", GlobalSettings.GetNumberOfGamesPlayed());
				parameterDictionaryInt.Add("BEST_SCORE", GlobalSettings.GetBestScore());
				parameterDictionaryInt.Add("FLY_COUNT", GlobalSettings.GetFlyCount());
				
				Helpers.RegisterAppEventWithParameters(eventName, parameterString1, parameterValue1, parameterDictionaryInt);
			}
			else
			{
				// REDIRECT TO BUY FLIES SCREEN
				SetMenuMode(MenuMode.MENU_MODE_ADD_FLIES);

				// OTHERWISE SET TO USER (DISPLAY ALERT AND LOAD ADS TO GET FLIES)
				EtceteraAndroid.showAlert("NOT ENOUGH FLIES!", "You do not have enough flies to unlock this item!", "Done");
			}
		}
	}


	private void ButtonPressed(Transform theButton)
	{
		lastButtonPressed = theButton;
		
		// The darkened color stays until ResetButtons restores every button's color on release.
		theButton.transform.renderer.material.color = buttonDownColor;
		
		buttonPressed = true;
		
		// sound
		if(GlobalSettings.soundEnabled)
		{
			clickSound.audio.Play();
		}
	}


	private void ResetButtons()
	{
		// RESET TIMER & STOP CHECKING BUTTON STATE
		buttonPressTimer = 0;
		// Clearing buttonPressed stops Update from calling ButtonUp again until the next press.
		buttonPressed = false;
		
		// RESET ALL BUTTONS
		shopAddFliesButton.renderer.material.color = buttonUpColor;
		addFliesBackButton.renderer.material.color = buttonUpColor;
		addFliesRateButton.renderer.material.color = buttonUpColor;
		addFliesMicroPackButton.renderer.material.color = buttonUpColor;
		addFliesMiniPackButton.renderer.material.color = buttonUpColor;
		addFliesBigPackButton.renderer.material.color =  buttonUpColor;
		addFliesMegaPackButton.renderer.material.color = buttonUpColor;
		addFliesUltraPackButton.renderer.material.color = buttonUpColor;
		removeAdsButton.renderer.material.color = buttonUpColor;
	}
	
	private void ButtonUp()
	{
		// RESET
		ResetButtons();
		
		// SWAP
		if(lastButtonPressed == shopAddFliesButton)
		{
			SetMenuMode(MenuMode.MENU_MODE_ADD_FLIES);
		}
		else if(lastButtonPressed == addFliesBackButton)
		{
			// If user came here via the turtle redirect thread the back button should go to menu
			if(GlobalSettings.redirectToShopCantAffordTurtle)
			{
				// After a turtle redirect, back leaves the shop for scene index 2 instead of
				// returning to the frog panel.
				Application.LoadLevel(2);
			}
			else
			{
				// by default the back button takes you to the turtle side of the shop
				SetMenuMode(MenuMode.MENU_MODE_SHOP);
			}
		}
		else if(lastButtonPressed == shopBackButton)
		{
			
			if(!GlobalSettings.HasShownGetToShopMessage())
			{
				GlobalSettings.ShownGetToShopMessage();
			}
			
			
			// go back to the menu without an ad
			Application.LoadLevel(2);
		}
		else if(lastButtonPressed == addFliesRateButton)
		{
			if(!Helpers.HasInternetConnection())
			{
				EtceteraAndroid.showAlert("No Internet", "You must be connected to the internet to rate the game on the app store.", "Done");
			}
			else
			{
				// build alert to ask user to rate (free fly grant action)
				EtceteraAndroid.showAlert("RATE APP", "To earn FREE FLIES, rate the app on the app store and then return to the game.", rateButtonText, "No Thanks");
			}
		}
		else if(lastButtonPressed == addFliesMicroPackButton)
		{
			// The loading screen blocks taps until a store callback or the 40 s timeout in Update
			// hides it.
			ShowLoadingScreen();			
				
			// flag product id in game
			purchaseProductId = GlobalSettings.iapMicroPackID.ToLowerInvariant();


			if(GlobalSettings.SelectedAndroidStore == GlobalSettings.AndroidStore.GOOGLE_PLAY)
			{
				GoogleIAB.purchaseProduct(purchaseProductId);
			}
		}
		else if(lastButtonPressed == addFliesMiniPackButton)
		{
			ShowLoadingScreen();

			// flag product id in game
			purchaseProductId = GlobalSettings.iapMiniPackID.ToLowerInvariant();
			
			if(GlobalSettings.SelectedAndroidStore == GlobalSettings.AndroidStore.GOOGLE_PLAY)
			{
				GoogleIAB.purchaseProduct(purchaseProductId);
			}
		}
		else if(lastButtonPressed == addFliesBigPackButton)
		{
			ShowLoadingScreen();

			// flag product id in game
			purchaseProductId = GlobalSettings.iapBigPackID.ToLowerInvariant();
			
			if(GlobalSettings.SelectedAndroidStore == GlobalSettings.AndroidStore.GOOGLE_PLAY)
			{
				GoogleIAB.purchaseProduct(purchaseProductId);
			}
		}
		else if(lastButtonPressed == addFliesMegaPackButton)
		{
			ShowLoadingScreen();

			// flag product id in game
			purchaseProductId = GlobalSettings.iapMegaPackID.ToLowerInvariant();
			
			if(GlobalSettings.SelectedAndroidStore == GlobalSettings.AndroidStore.GOOGLE_PLAY)
			{
				GoogleIAB.purchaseProduct(purchaseProductId);
			}
		}
		else if(lastButtonPressed == addFliesUltraPackButton)
		{
			ShowLoadingScreen();

			// flag product id in game
			purchaseProductId = GlobalSettings.iapUltraPackID.ToLowerInvariant();
			
			if(GlobalSettings.SelectedAndroidStore == GlobalSettings.AndroidStore.GOOGLE_PLAY)
			{
				GoogleIAB.purchaseProduct(purchaseProductId);
			}
		}
		else if(lastButtonPressed == removeAdsButton)
		{			
			ShowLoadingScreen();
				
			// flag product id in game
			purchaseProductId = GlobalSettings.iapRemoveAdsID.ToLowerInvariant();
			
			if(GlobalSettings.SelectedAndroidStore == GlobalSettings.AndroidStore.GOOGLE_PLAY)
			{
				GoogleIAB.purchaseProduct(purchaseProductId);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {


		// shows the shop a user is redirected to in correlation with the game
		if(GlobalSettings.redirectToShopCantAffordTurtle && showRedirectCantAffordTurtleMessageOnce)
		{
			// The once-flag limits this alert to one per shop instance while the redirect flag
			// stays set. The else-if keeps the welcome alert out of the same frame.
			didComeFromTurtleRedirect = true;
			
			showRedirectCantAffordTurtleMessageOnce = false;
			
			// dialogue to the user to explain that the turtle is not shown
			GlobalSettings.SetFirstTimeInShop();
			
			EtceteraAndroid.showAlert("NEED MORE FLIES!", "Not enough flies to buy the Rescue Turtle. You can get extra packs of flies here in the shop.", "Ok");
		}
		else
		if(showFirstTimeWelcomeToShop
			&& !GlobalSettings.AlreadyVisitedShopFirstTime())
		{
			// dialogue to the user to explain that the turtle is not shown
			GlobalSettings.SetFirstTimeInShop();
			
			// This repeats until SetFirstTimeInShop makes AlreadyVisitedShopFirstTime true,
			// because showFirstTimeWelcomeToShop is never cleared.
			EtceteraAndroid.showAlert("FLY SHOP", "You can customise your frog's appearance here in the shop.", "Got it!");
		}

		// While the loading screen is up, taps and a pending button release are ignored. After
		// loadingDelay (40 s) with no store callback, the screen is hidden so the shop cannot stay
		// locked.
		if(showingLoadingScreen)
		{
			loadingTimer += Time.deltaTime;
			
			// Escape the loop after 40s of no response
			if(loadingTimer > loadingDelay)
			{
				loadingTimer = 0;

				HideLoadingScreen();
			}
			
			return;
		}

		if(buttonPressed)
		{
			buttonPressTimer += Time.deltaTime;
			
			// Actions fire on release, not on tap. The 0.15 s buttonPressDelay lets the darkened
			// color show before ButtonUp resets it and runs the action.
			if(buttonPressTimer > buttonPressDelay)
			{				
				ButtonUp();
			}
		}
		
		if (Input.GetMouseButtonDown(0)) 
		{
			bool frogButtonPressed = false;
			
			// Frog buttons act at once through ButtonDown rather than through the delayed press.
			// Any frog hit ends the tap handling, so no other button is checked that frame.
			for(int i = 0; i < numberOfFrogs; i++)
			{
				if(Helpers.CheckButtonHit(frogButtons[i]))
				{
					ButtonDown(i);
					
					Debug.Log ("PRESSED BUTTON "+i);
					
					// sound
					if(GlobalSettings.soundEnabled)
					{
						clickSound.audio.Play();
					}
					
					frogButtonPressed = true;
				}
			}
			
			if(frogButtonPressed)
			{
				return;
			}
			
			// The else-if chain presses only the first hit button in this order, because
			// lastButtonPressed holds a single button.
			if(Helpers.CheckButtonHit(shopAddFliesButton))
			{
				ButtonPressed(shopAddFliesButton);
			}
			else
			if(Helpers.CheckButtonHit(removeAdsButton))
			{
				ButtonPressed(removeAdsButton);
			}
			else
			if(Helpers.CheckButtonHit(addFliesBackButton))
			{
				ButtonPressed(addFliesBackButton);
			}
			else
			if(Helpers.CheckButtonHit(shopBackButton))
			{
				ButtonPressed(shopBackButton);
			}
			else
			if(Helpers.CheckButtonHit(addFliesRateButton))
			{
				ButtonPressed(addFliesRateButton);
			}
			else
			if(Helpers.CheckButtonHit(addFliesMicroPackButton))
			{
				ButtonPressed(addFliesMicroPackButton);
			}
			else
			if(Helpers.CheckButtonHit(addFliesMiniPackButton))
			{
				ButtonPressed(addFliesMiniPackButton);
			}
			else
			if(Helpers.CheckButtonHit(addFliesBigPackButton))
			{
				ButtonPressed(addFliesBigPackButton);
			}
			else
			if(Helpers.CheckButtonHit(addFliesMegaPackButton))
			{
				ButtonPressed(addFliesMegaPackButton);
			}
			else
			if(Helpers.CheckButtonHit(addFliesUltraPackButton))
			{
				ButtonPressed(addFliesUltraPackButton);
			}
		}
	}
}
