/*
 * Checks the splash and the main menu: the splash's three-second hand-off to the menu, what it
 * reads and grants along the way, and where each menu button leads. Tests start through Play.Boot,
 * Play.ToMenu, or Play.Reset followed by Play.Menu, which lets a test write preferences or
 * settings between the reset and the boot so the menu comes up from that state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests {
	[Fact]
	public void SplashReadsTheMusicPrefOwnsFrogZeroAndLoadsTheMenuAfterThreeSeconds() {
		Play.Boot();
		// The splash is still at level 0 at 2.9 s and the menu is loaded by 3.1 s; with nothing
		// stored, music is on and frog 0 counts as purchased.
		Host.Wait(2.9f);
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(GlobalSettings.musicEnabled);
		Assert.True(GlobalSettings.HasPurchasedItem(0));
		Host.Wait(0.2f);
		Assert.Equal(1, Application.loadedLevel);

		Play.Reset();
		// MUSIC is stored inverted: 1 means off, so booting with it set turns the music off.
		PlayerPrefs.SetInt("MUSIC", 1);
		Host.Boot();
		Host.Wait(0.1f);
		Assert.False(GlobalSettings.musicEnabled);
	}

	[Fact]
	public void StartShowsLoadingAndLoadsTheGameAfterItsDelay() {
		Play.ToMenu();
		Assert.False(Play.Shown("loadingText"));
		// The loading text shows at once, but the game (level 2) loads only between 0.3 s and 0.5
		// s after the tap.
		Host.Run("tap startButton");
		Assert.True(Play.Shown("loadingText"));
		Host.Wait(0.3f);
		Assert.Equal(1, Application.loadedLevel);
		Host.Wait(0.2f);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void MusicButtonsSwitchTheMusicAndStoreItInverted() {
		Play.ToMenu();
		Assert.False(Play.Shown("musicOffButton"));
		Host.Run("tap musicOnButton");
		Assert.False(GlobalSettings.musicEnabled);
		// Switching the music off stores 1, and switching it back on stores 0.
		Assert.Equal(1, PlayerPrefs.GetInt("MUSIC"));
		Assert.True(Play.Shown("musicOffButton"));
		Assert.False(Play.Shown("musicOnButton"));
		Host.Run("wait 0.3");
		Host.Run("tap musicOffButton");
		Assert.True(GlobalSettings.musicEnabled);
		Assert.Equal(0, PlayerPrefs.GetInt("MUSIC"));
	}

	[Fact]
	public void RateOpensTheSelectedStoresUrlAndCreditsTheirs() {
		Play.Reset();
		// With Amazon selected as the store, rate opens the Amazon rate URL rather than the
		// default one.
		GlobalSettings.SelectedAndroidStore = GlobalSettings.AndroidStore.AMAZON;
		Play.Menu();
		Host.Run("tap rateButton");
		Assert.Equal(GlobalSettings.amaZonRateAppUrl, Engine.openedUrls.Last());
		Host.Run("wait 0.3");
		Host.Run("tap musicCreditsButton");
		Assert.Equal(GlobalSettings.musicCreditsURL, Engine.openedUrls.Last());
	}

	[Fact]
	public void ShopButtonLoadsTheShop() {
		Play.ToMenu();
		Host.Run("tap shopButton");
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void ShopBadgeShowsOnlyWhenAFrogIsAffordableAfterAGameAndBlinks() {
		// Of three setups (500 flies with no game played, one game with 499 flies, one game with
		// 500 flies), only the last shows the badge.
		Play.Reset();
		GlobalSettings.AddFlies(500);
		Play.Menu();
		Assert.False(Play.Shown("shopCounterButton"));

		Play.Reset();
		GlobalSettings.IncrementNumberOfGamesPlayed();
		GlobalSettings.AddFlies(499);
		Play.Menu();
		Assert.False(Play.Shown("shopCounterButton"));

		Play.Reset();
		GlobalSettings.IncrementNumberOfGamesPlayed();
		GlobalSettings.AddFlies(500);
		Play.Menu();
		Assert.True(Play.Shown("shopCounterButton"));
		Renderer badge = Play.Item("shopCounterButton").renderer;
		// Blinking is checked through the renderer's enabled flag, which flips after 0.55 s and
		// flips back after another 0.5 s.
		bool before = badge.enabled;
		Host.Wait(0.55f);
		Assert.NotEqual(before, badge.enabled);
		Host.Wait(0.5f);
		Assert.Equal(before, badge.enabled);
	}

	[Fact]
	public void EscapeQuits() {
		Play.ToMenu();
		Host.Run("key Escape");
		Assert.True(Engine.quit);
	}
}
