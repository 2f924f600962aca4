/*
 * Calls GlobalSettings' checks directly, with no scene booted: when the turtle offer shows, what
 * buying a turtle pack does, how play counts are bucketed into names, and when a game-over
 * interstitial may show. Each test resets through Play.Reset, and Games writes TIMESPL to set the
 * number of games played.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The GlobalSettings rules that the turtle offer, the tips and the interstitials rest on.
/// </summary>
public class SettingsTests {
	static void Games(int games) {
		PlayerPrefs.SetInt("TIMESPL", games);
	}

	[Fact]
	public void TheTurtleOfferComesFirstByTheRedirectThenOnceAtTheFirstOfferThenSpaced() {
		Play.Reset();
		// Owning a turtle blocks the offer even at 20 games, unless the can't-afford redirect flag
		// is set.
		GlobalSettings.AddTurtles(1);
		Games(20);
		Assert.False(GlobalSettings.CheckIfShowTurtlePopup());
		GlobalSettings.redirectToShopCantAffordTurtle = true;
		Assert.True(GlobalSettings.CheckIfShowTurtlePopup());

		Play.Reset();
		// Without turtles, the offer first shows at game 6, not 5, and writes that count to LSS;
		// it then returns at 12, six games later, but not at 11.
		Games(5);
		Assert.False(GlobalSettings.CheckIfShowTurtlePopup());
		Games(6);
		Assert.True(GlobalSettings.CheckIfShowTurtlePopup());
		Assert.Equal(6, PlayerPrefs.GetInt("LSS"));
		Games(11);
		Assert.False(GlobalSettings.CheckIfShowTurtlePopup());
		Games(12);
		Assert.True(GlobalSettings.CheckIfShowTurtlePopup());
		Assert.Equal(12, PlayerPrefs.GetInt("LSS"));

		// With LST at 14, game 18 gets no offer, but game 20, six after LST, does.
		PlayerPrefs.SetInt("LST", 14);
		Games(18);
		Assert.False(GlobalSettings.CheckIfShowTurtlePopup());
		Games(20);
		Assert.True(GlobalSettings.CheckIfShowTurtlePopup());
	}

	[Fact]
	public void ATurtlePackAddsThreeTakesItsPriceAndIsCountedWhileTurtlesFloorAtZero() {
		Play.Reset();
		// Two packs bought from 600 flies leave no flies, six turtles and a purchase count of 2.
		GlobalSettings.AddFlies(600);
		GlobalSettings.PurchaseTurtlePack();
		GlobalSettings.PurchaseTurtlePack();
		Assert.Equal(6, GlobalSettings.GetTurtleCount());
		Assert.Equal(0, GlobalSettings.GetFlyCount());
		Assert.Equal(2, GlobalSettings.GetTimesPurchasedTurtlePack());

		GlobalSettings.SubtractTurtles(5);
		Assert.True(GlobalSettings.hasTurtle);
		// Subtracting more turtles than remain stops at zero and clears hasTurtle.
		GlobalSettings.SubtractTurtles(5);
		Assert.Equal(0, GlobalSettings.GetTurtleCount());
		Assert.False(GlobalSettings.hasTurtle);
	}

	[Theory]
	[InlineData(0, "Game_0")]
	[InlineData(25, "Game_25")]
	[InlineData(26, "Game_26_to_50")]
	[InlineData(50, "Game_26_to_50")]
	[InlineData(51, "Game_51_to_75")]
	[InlineData(1500, "Game_801_to_1500")]
	[InlineData(200000, "Game_100001_to_200000")]
	[InlineData(200001, "Game_Greater_Than_200000")]
	public void PlayCountsFallIntoTheirBuckets(int games, string text) {
		Play.Reset();
		// Zero games leaves TIMESPL unset, so the Game_0 row checks the bucket for a missing
		// preference.
		if (games > 0) {
			Games(games);
		}
		Assert.Equal(text, GlobalSettings.GetPlayCountAsParamText());
	}

	[Fact]
	public void GameOverInterstitialsNeedTheFirstTimeGamesThenASessionGap() {
		Play.Reset();
		// At two games the interstitial is refused even ten games into the session; from three
		// games it shows at the session's fifth game, records 5, and is refused at 9, four games
		// after that.
		Games(2);
		GlobalSettings.numberOfGamesPlayedThisSession = 10;
		Assert.False(GlobalSettings.CheckCanShowInterstitialGameOver());
		Games(3);
		GlobalSettings.numberOfGamesPlayedThisSession = 4;
		Assert.False(GlobalSettings.CheckCanShowInterstitialGameOver());
		GlobalSettings.numberOfGamesPlayedThisSession = 5;
		Assert.True(GlobalSettings.CheckCanShowInterstitialGameOver());
		Assert.Equal(5, GlobalSettings.lastInterstitialGameThisSessionGameOver);
		GlobalSettings.numberOfGamesPlayedThisSession = 9;
		Assert.False(GlobalSettings.CheckCanShowInterstitialGameOver());
	}
}
