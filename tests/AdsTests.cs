using UnityEngine;
using Xunit;

public class AdsTests {
	static string FuseLog() {
		return Play.Get<string>(GlobalSettings.fuseController, "logOutput");
	}

	[Fact]
	public void TheSplashFuseboxxStartsTheSessionIsKeptAndCachesTheAnswer() {
		Play.Boot();
		Host.Wait(3.1f);
		Fuseboxx fuse = GlobalSettings.fuseController;
		Assert.NotNull(fuse);
		Assert.Same(fuse.gameObject, GameObject.Find("Fuseboxx"));
		Assert.Contains("Session started", FuseLog());
		Assert.False(fuse.HasCachedAd());
		FuseAPI.adAvailable = true;
		fuse.StartCheckCachedAd();
		Assert.True(fuse.HasCachedAd());
		fuse.ShowAd();
		Assert.False(fuse.HasCachedAd());
		Assert.True(Play.Printed("[Fuse] ad shown and closed"));

		Fuseboxx early = new GameObject("early").AddComponent<Fuseboxx>();
		early.StartCheckCachedAd();
		Assert.False(early.HasCachedAd());
		GlobalSettings.fuseEnabled = false;
		fuse.StartCheckCachedAd();
		Assert.False(fuse.HasCachedAd());
	}

	[Fact]
	public void WithFuseDisabledNoSessionStarts() {
		Play.Reset();
		GlobalSettings.fuseEnabled = false;
		Host.Boot();
		Host.Wait(0.1f);
		Assert.Null(GlobalSettings.fuseController);
		Assert.False(Play.Printed("[Fuse]"));
	}

	[Fact]
	public void TheUpsightHandlerSendsAppOpenAtStartAndOnEachResumeAcrossLoads() {
		Play.Boot();
		Host.Wait(0.1f);
		Assert.Equal(1, Upsight.appOpenRequests);
		Host.Run("pause");
		Assert.Equal(1, Upsight.appOpenRequests);
		Host.Run("resume");
		Assert.Equal(2, Upsight.appOpenRequests);
		Host.Wait(3.1f);
		Host.Run("resume");
		Assert.Equal(3, Upsight.appOpenRequests);
	}

	[Fact]
	public void RemoteSettingsReplaceTheDefaultsExceptBlanksAndFlagsAreOnOnlyForOne() {
		Play.Reset();
		FuseAPI.gameConfiguration["startFlyCount"] = "800";
		FuseAPI.gameConfiguration["turtleOfferPrice"] = "  ";
		FuseAPI.gameConfiguration["includeChartboostInWaterfall"] = "2";
		FuseAPI.gameConfiguration["includePlayHavenInWaterfallGameOver"] = "1";
		FuseAPI.gameConfiguration["frogPricesText"] = "0,100,x";
		Play.Menu();
		Assert.Equal(800, GlobalSettings.startFlyCount);
		Assert.Equal(520, GlobalSettings.turtleOfferPrice);
		Assert.False(GlobalSettings.includeChartboostInWaterfall);
		Assert.True(GlobalSettings.includePlayHavenInWaterfallGameOver);
		Assert.Equal(new[] { 0, 100, 0 }, GlobalSettings.GetFrogPrices());

		GlobalSettings.fuseEnabled = false;
		FuseAPI.gameConfiguration["startFlyCount"] = "900";
		GlobalSettings.RefreshFuseParameters();
		Assert.Equal(800, GlobalSettings.startFlyCount);
	}

	static void Menu(int games) {
		Play.Reset();
		PlayerPrefs.SetInt("TIMESPL", games);
	}

	[Fact]
	public void TheMenuWaterfallGoesFromUpsightToFuseToChartboostOrAdMob() {
		Menu(0);
		Play.Menu();
		Assert.False(Play.Printed("[Upsight] no content"));
		Assert.False(AdMobAndroid.bannerShown);

		Menu(1);
		Play.Menu();
		Assert.True(Play.Printed("[Upsight] no content for main_menu_2"));
		Assert.True(Play.Printed("[Fuse] no ad available"));
		Assert.True(Play.Printed("[Chartboost] interstitial shown and closed: CBLocationMainMenu"));
		Assert.True(AdMobAndroid.bannerShown);

		Menu(1);
		FuseAPI.adAvailable = true;
		Play.Menu();
		Assert.True(Play.Printed("[Fuse] ad shown and closed"));
		Assert.False(Play.Printed("[Chartboost] interstitial shown"));

		Menu(1);
		FuseAPI.gameConfiguration["includeFuseInWaterfallGameOver"] = "0";
		FuseAPI.gameConfiguration["includeChartboostInWaterfallGameOver"] = "0";
		Play.Menu();
		Assert.True(Play.Printed("[AdMob] interstitial shown and closed"));
		Assert.True(AdMobAndroid.isInterstitalReady());

		Menu(1);
		GlobalSettings.RemoveInterstitials();
		GlobalSettings.RemoveAds();
		Play.Menu();
		Assert.False(Play.Printed("[Upsight] no content"));
		Assert.False(AdMobAndroid.bannerShown);
	}

	[Fact]
	public void UpsightContentFreezesTheMenuUntilDismissedAndABackButtonPreloads() {
		Menu(0);
		Play.Menu();
		UpsightManager.contentDidDisplay("main_menu_2");
		Assert.Equal(0, Time.timeScale);
		UpsightManager.contentDismissed("main_menu_2", "BackButton");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Play.Printed("[Upsight] preload main_menu_2"));
	}

	static GamePlay GameOverAfterGates() {
		Play.Reset();
		Play.Played(3);
		GlobalSettings.SetIsNotFirstTimePlayer();
		GlobalSettings.numberOfGamesPlayedThisSession = 4;
		return Play.Game();
	}

	[Fact]
	public void PastTheGatesAGameOverShowsACachedChartboostAdAndHoldsTheButtonsHalfASecond() {
		GamePlay game = GameOverAfterGates();
		Assert.True(Play.Printed("[Chartboost] interstitial shown and closed: CBLocationMainMenu"));
		Play.Die(game);
		Assert.True(Play.Printed("[Fuse] no ad available"));
		Assert.False(Play.Printed("CBLocationLevelComplete"));

		game = GameOverAfterGates();
		GlobalSettings.timeLastChartboostAdd = -9999;
		Time.timeScale = 0.5f;
		Play.Get<Fire[]>(game, "fireBuffer")[0].transform.position = Play.Item("playerFrog").position;
		Host.Wait(4.2f);
		Assert.True(Play.Printed("[Chartboost] interstitial shown and closed: CBLocationLevelComplete"));
		Assert.Equal(1, Time.timeScale);
		Host.Run("tap gameOverMenuButton");
		Assert.Equal(2, Application.loadedLevel);
		Host.Wait(0.5f);
		Host.Run("tap gameOverMenuButton");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void PastTheGatesUpsightOrAFuseAdComeFirstAndAdMobIsTheLast() {
		GamePlay game = GameOverAfterGates();
		FuseAPI.adAvailable = true;
		FuseAPI.gameConfiguration["includePlayHavenInWaterfallGameOver"] = "1";
		GlobalSettings.RefreshFuseParameters();
		Play.Die(game);
		Assert.True(Play.Printed("[Upsight] no content for game_over_2"));
		Assert.True(Play.Printed("[Fuse] ad shown and closed"));
		Host.Run("tap gameOverMenuButton");
		Assert.Equal(2, Application.loadedLevel);

		game = GameOverAfterGates();
		FuseAPI.gameConfiguration["includeFuseInWaterfallGameOver"] = "0";
		FuseAPI.gameConfiguration["includeChartboostInWaterfallGameOver"] = "0";
		GlobalSettings.RefreshFuseParameters();
		Play.Die(game);
		Assert.True(Play.Printed("ERE 5b"));
	}
}
