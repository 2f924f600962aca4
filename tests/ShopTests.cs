/*
 * Drives the shop scene through scripted taps, waits and store stubs, and checks flies, purchased
 * frogs, camera position, alerts and store side effects. Each test starts from Play.Reset and
 * reaches the shop through OpenShop. The shop's two screens are told apart by camera height:
 * 0.40698 for the frog screen and -27.40698 for the add-flies screen. Buy and the waits let each
 * tap finish before the asserts run.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ShopTests {
	/// <summary>
	/// Goes from the menu to level 3 and returns the ShopScript on the main camera; the 0.2 s wait
	/// lets the level load before the level index is checked.
	/// </summary>
	static ShopScript OpenShop() {
		Play.Menu();
		Host.Run("tap shopButton");
		Host.Wait(0.2f);
		Assert.Equal(3, Application.loadedLevel);
		return Camera.main.GetComponent<ShopScript>();
	}

	static int Alerts(string title) {
		// Counts occurrences of "[Alert] " plus the title in the captured output. Regex.Escape
		// makes titles such as "(response: 6:Error)" match literally instead of as regex groups.
		return Regex.Matches(Play.output.ToString(), Regex.Escape("[Alert] " + title)).Count;
	}

	[Fact]
	public void OpeningGrantsTheStartFliesAndShowsFrogsPricesAndTheShopScreen() {
		Play.Reset();
		PlayerPrefs.SetInt("PF2", 1);
		ShopScript shop = OpenShop();
		// With the start grant of 500 flies, frog 1 at its shown price of 500 is affordable but
		// later frogs are not.
		Assert.Equal(500, GlobalSettings.GetFlyCount());
		Assert.True(GlobalSettings.HasPurchasedItem(0));
		Assert.Same(shop.selectedButtonMaterials[0], shop.frogButtons[0].renderer.material);
		Assert.Same(shop.selectButtonMaterials[2], shop.frogButtons[2].renderer.material);
		Assert.Same(shop.buyButtonMaterials[1], shop.frogButtons[1].renderer.material);
		Assert.Equal("500", shop.buyButtonPrices[1].GetComponent<TextMesh>().text);
		Assert.True(Play.Shown("buyButtonPrices1") && !Play.Shown("buyButtonPrices2"));
		Assert.Equal("500", Play.Item("addFliesNumberOfFlies3DText").GetComponent<TextMesh>().text);
		Assert.Equal(0.40698f, Camera.main.transform.position.y, 4);
		Assert.Equal(1, Alerts("FLY SHOP"));
		// Reloading the shop without a reset must not repeat the FLY SHOP alert.
		Engine.LoadLevelNow(3);
		Host.Wait(0.2f);
		Assert.Equal(1, Alerts("FLY SHOP"));

		Play.Reset();
		// With this flag the shop opens on the add-flies screen and shows NEED MORE FLIES! in
		// place of FLY SHOP.
		GlobalSettings.redirectToShopCantAffordTurtle = true;
		OpenShop();
		Assert.Equal(-27.40698f, Camera.main.transform.position.y, 4);
		Assert.Equal(1, Alerts("NEED MORE FLIES!"));
		Assert.Equal(0, Alerts("FLY SHOP"));
	}

	[Fact]
	public void AFrogTapSelectsBuysOrAsksForMoreFlies() {
		Play.Reset();
		PlayerPrefs.SetInt("PF2", 1);
		OpenShop();
		Host.Run("tap frogButtons2");
		Assert.Equal(2, GlobalSettings.GetCurrentFrog());
		// Buying frog 1 costs its full 500 flies (500 - 500 = 0), selects it and marks it
		// purchased.
		Host.Run("tap frogButtons1");
		Assert.Equal(1, GlobalSettings.GetCurrentFrog());
		Assert.True(GlobalSettings.HasPurchasedItem(1));
		Assert.Equal(0, GlobalSettings.GetFlyCount());
		Assert.Equal(1, Alerts("SUCCESS!"));
		Assert.True(Play.Printed("[Flurry] FROG_PURCHASE FROG_ID=1"));
		// Frog 3 cannot be afforded with 0 flies, so the shop alerts and moves the camera to the
		// add-flies screen.
		Host.Run("tap frogButtons3");
		Assert.False(GlobalSettings.HasPurchasedItem(3));
		Assert.Equal(1, Alerts("NOT ENOUGH FLIES!"));
		Assert.Equal(-27.40698f, Camera.main.transform.position.y, 4);
	}

	[Fact]
	public void TheScreensSwitchAndTheBackButtonsLeave() {
		Play.Reset();
		OpenShop();
		Host.Run("tap shopAddFliesButton");
		Host.Wait(0.2f);
		Assert.Equal(-27.40698f, Camera.main.transform.position.y, 4);
		Host.Run("tap addFliesBackButton");
		Host.Wait(0.2f);
		Assert.Equal(0.40698f, Camera.main.transform.position.y, 4);
		Host.Run("tap shopBackButton");
		Host.Wait(0.2f);
		Assert.Equal(2, Application.loadedLevel);

		Play.Reset();
		GlobalSettings.redirectToShopCantAffordTurtle = true;
		OpenShop();
		// In redirect mode the add-flies back button leaves to level 2 rather than returning to
		// the frog screen.
		Host.Run("tap addFliesBackButton");
		Host.Wait(0.2f);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void RatingGivesAThousandFliesOnceWhenOnline() {
		Play.Reset();
		Application.internetReachability = NetworkReachability.NotReachable;
		OpenShop();
		Host.Run("tap shopAddFliesButton");
		Host.Wait(0.2f);
		Host.Run("tap addFliesRateButton");
		Host.Wait(0.2f);
		// Offline, the rate button only shows the No Internet alert and grants nothing.
		Assert.Equal("No Internet", EtceteraAndroid.alertTitle);

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Host.Run("tap addFliesRateButton");
		Host.Wait(0.2f);
		Assert.Equal("RATE APP", EtceteraAndroid.alertTitle);
		Host.Run("alert Rate it now");
		// Rating adds 1000 flies (500 + 1000 = 1500), hides the rate button, shows the micro pack
		// button and opens the rate URL.
		Assert.Equal(1500, GlobalSettings.GetFlyCount());
		Assert.False(Play.Shown("addFliesRateButton"));
		Assert.True(Play.Shown("addFliesMicroPackButton"));
		Assert.Equal(GlobalSettings.rateAppUrl, Engine.openedUrls.Last());
		// A second rating answer leaves the count at 1500.
		Host.Run("alert Rate it now");
		Assert.Equal(1500, GlobalSettings.GetFlyCount());
	}

	static void Buy(string button) {
		Host.Run("tap " + button);
		Host.Wait(0.2f);
	}

	[Fact]
	public void UnpaidPurchasesFailWithTheirAlerts() {
		Play.Reset();
		// Marks rating as done, the state in which the rate button is hidden and the micro pack
		// button is shown.
		PlayerPrefs.SetInt("RATED", 1);
		OpenShop();
		Host.Run("tap shopAddFliesButton");
		Host.Wait(0.2f);
		Buy("addFliesMiniPackButton");
		Assert.True(Play.Printed("[GoogleIAB] purchase hfiapminipack: not paid"));
		Assert.Equal(1, Alerts("Purchase Failed: Error: Purchase declined (response: 6:Error) "));
		GoogleIAB.declineError = "Item already owned (response: 7:Item Already Owned)";
		Buy("addFliesMiniPackButton");
		Assert.Equal(1, Alerts("Purchase Failed: Error: Item already owned (response: 7:Item Already Owned). Select Restore Purchases option in main menu."));
		GoogleIAB.declineError = "Signature failed (response: -1005:User cancelled)";
		Buy("addFliesMiniPackButton");
		// The -1005 error produces only the short ": Error -1005" alert.
		Assert.Equal(1, Alerts(": Error -1005"));
		// None of the three failed purchases changes flies or ads, and the black screen is not
		// left showing.
		Assert.Equal(500, GlobalSettings.GetFlyCount());
		Assert.False(GlobalSettings.HasRemovedAds());
		Assert.False(Play.Shown("blackScreen"));
	}

	[Fact]
	public void PaidPacksAddTheirFliesAndRemoveAdsAndAreConsumed() {
		Play.Reset();
		PlayerPrefs.SetInt("RATED", 1);
		GoogleIAB.pays = true;
		OpenShop();
		Host.Run("tap shopAddFliesButton");
		Host.Wait(0.2f);
		Buy("addFliesMicroPackButton");
		// The micro pack adds 1000 flies and also removes ads. The empty purchase list shows the
		// pack was consumed.
		Assert.Equal(1500, GlobalSettings.GetFlyCount());
		Assert.True(GlobalSettings.HasRemovedAds());
		Assert.Empty(GoogleIAB.purchases);
		Assert.True(Play.Printed("[Flurry] IAP_PURCHASE IAP_NAME=hfiapmicropack"));
		Assert.Equal("1500", Play.Item("addFliesNumberOfFlies3DText").GetComponent<TextMesh>().text);
		Buy("addFliesUltraPackButton");
		// The ultra pack adds 65000 flies: 1500 + 65000 = 66500.
		Assert.Equal(66500, GlobalSettings.GetFlyCount());

		Host.Run("tap addFliesBackButton");
		Host.Wait(0.2f);
		Buy("removeAdsButton");
		Assert.Equal(1, Alerts("CONGRATULATIONS!"));
		Assert.False(Play.Shown("removeAdsButton"));
	}

	[Fact]
	public void StoreQueriesSetThePricesReapplyRemoveAdsAndConsumeOwnedPacks() {
		Play.Reset();
		GoogleIAB.storeProducts["hfiapmicropack"] = "$0.99";
		GoogleIAB.storeProducts["hfiapultrapack"] = "$19.99";
		GoogleIAB.purchases.Add(new GooglePurchase { productId = "hfiapremoveads" });
		GoogleIAB.purchases.Add(new GooglePurchase { productId = "hfiapminipack" });
		Play.Menu();
		// The menu query copies store prices into GlobalSettings and reapplies an owned remove-ads
		// purchase. It consumes the owned mini pack but keeps remove-ads, leaving one purchase.
		Assert.Equal("$0.99", GlobalSettings.IAP_MICRO_PACK_PRICE);
		Assert.True(GlobalSettings.HasRemovedAds());
		Assert.Single(GoogleIAB.purchases);

		// Opening the shop queries again and consumes this new mini pack too.
		GoogleIAB.purchases.Add(new GooglePurchase { productId = "hfiapminipack" });
		Host.Run("tap shopButton");
		Host.Wait(0.2f);
		Assert.Equal("$19.99", Play.Item("ultraPackPriceText").GetComponent<TextMesh>().text);
		Assert.False(Play.Shown("removeAdsButton"));
		Assert.Single(GoogleIAB.purchases);

		Play.Reset();
		GoogleIAB.queryError = "IAB helper is not set up";
		OpenShop();
		// This query error raises no alert, while Service unavailable alerts on each menu load and
		// again on opening the shop.
		Assert.Equal(0, Alerts("Purchase Get Product Failed"));
		GoogleIAB.queryError = "Service unavailable";
		Engine.LoadLevelNow(1);
		Host.Wait(0.1f);
		Assert.Equal(1, Alerts("Purchase Get Product Failed: Error: Service unavailable"));
		Host.Run("tap shopButton");
		Host.Wait(0.2f);
		Assert.Equal(2, Alerts("Purchase Get Product Failed: Error: Service unavailable"));
	}
}
