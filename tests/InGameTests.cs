/*
 * Drives whole games with the host's scripted taps and waits, and checks the in-game screens:
 * where the game-over buttons lead, sharing, pausing, the tips shown after certain deaths, the
 * turtle offer and a turtle rescue. Each test starts from Play.Reset through GameAfter or
 * TurtleOffer, which write stored preferences before booting so that the splash, menu and start
 * button lead into a game in a known state. Play.Die then puts a hazard on the frog and waits for
 * the game-over screen, after which a tap picks a button and the loaded level (1 menu, 2 game, 3
 * shop) or the printed output is checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InGameTests {
	/// <summary>
	/// Reset must run before Played, because Reset deletes all preferences and Played writes the
	/// ones that keep popups and tips out of the next game; the result is the GamePlay script of a
	/// freshly started game.
	/// </summary>
	static GamePlay GameAfter(int games) {
		Play.Reset();
		Play.Played(games);
		return Play.Game();
	}

	[Fact]
	public void OkGoesToTheShopOnceEnoughGamesArePlayedAndElseRestarts() {
		// After nine games, OK on the game-over screen loads the shop (level 3) and records that
		// the redirect happened.
		GamePlay game = GameAfter(9);
		Play.Die(game);
		Host.Run("tap gameOverOkButton");
		Assert.Equal(3, Application.loadedLevel);
		Assert.True(GlobalSettings.HasRedirectedToShopFromIngame());

		// No Reset runs here, so the recorded redirect carries over, and OK now restarts the game
		// (level 2) instead of sending the player to the shop a second time.
		Engine.LoadLevelNow(2);
		// The short wait lets the newly loaded game run before its GamePlay object is looked up.
		Host.Wait(0.1f);
		Play.Die(GameObject.Find("GamePlay").GetComponent<GamePlay>());
		Host.Run("tap gameOverOkButton");
		Assert.Equal(2, Application.loadedLevel);

		game = GameAfter(9);
		// With the first shop visit already marked, the same nine games lead OK back into the game
		// rather than to the shop.
		GlobalSettings.SetFirstTimeInShop();
		Play.Die(game);
		Host.Run("tap gameOverOkButton");
		Assert.Equal(2, Application.loadedLevel);
	}

	/// <summary>
	/// Each row pairs a game-over button with the level expected afterwards; the rate button leaves
	/// the game loaded (level 2) and opens the rate page instead.
	/// </summary>
	[Theory]
	[InlineData("gameOverMenuButton", 1)]
	[InlineData("gameOverShopButton", 3)]
	[InlineData("gameOverRateButton", 2)]
	public void GameOverButtonsLeadToTheMenuTheShopAndTheRatePage(string button, int level) {
		Play.Die(GameAfter(1));
		Host.Run("tap " + button);
		Host.Wait(0.1f);
		Assert.Equal(level, Application.loadedLevel);
		// Only the rate row expects the rate URL among the opened URLs; for the menu and shop rows
		// the expected value is false.
		Assert.Equal(button == "gameOverRateButton", Engine.openedUrls.Contains(GlobalSettings.rateAppUrl));
	}

	[Fact]
	public void ShareCapturesTheScreenThenPostsTheScore() {
		GamePlay game = GameAfter(1);
		// A tap and a second of play come before the death; the share text below expects a score
		// of 1.
		Host.Run("tap");
		Host.Wait(1.0f);
		Play.Die(game);
		Host.Run("tap gameOverShareButton");
		// Nothing is printed straight after the tap: the share is posted only once a further frame
		// runs, which is why Engine.Frame sits between the two checks.
		Assert.False(Play.Printed("[Share]"));
		Engine.Frame();
		Assert.True(Play.Printed("[Share] Check it out! I just scored 1 points on"));
		Assert.True(Play.Printed("(image 960x640)"));
	}

	[Fact]
	public void ThePauseMenuFreezesTheGameAndItsButtonsWork() {
		GamePlay game = GameAfter(1);
		Transform shark = Play.Item("sharkGameObject");
		AudioSource music = Play.Item("soundMusic").audio;
		Host.Run("tap");
		Host.Wait(1.2f);
		// Music is confirmed to be playing before the pause, so its stopping below can be put down
		// to the pause.
		Assert.True(music.isPlaying);
		Host.Run("tap pauseButton");
		Assert.True(Play.Shown("pauseMenuResumeButton"));
		// With no flies added, the pause menu shows no shop badge; after AddFlies(500) further
		// down it does.
		Assert.False(Play.Shown("shopCounterPopupMenu"));
		Assert.False(music.isPlaying);
		// The shark's x is taken before a one-second wait; equality to four decimals shows the
		// pause stops its movement, and after resuming, half a second is enough for it to move
		// again.
		float sharkX = shark.position.x;
		Host.Wait(1.0f);
		Assert.Equal(sharkX, shark.position.x, 4);
		Host.Run("tap pauseMenuRateButton");
		Assert.Equal(GlobalSettings.rateAppUrl, Engine.openedUrls.Last());
		Host.Run("tap pauseMenuResumeButton");
		Assert.False(Play.Shown("pauseMenuResumeButton"));
		Assert.True(music.isPlaying);
		Host.Wait(0.5f);
		Assert.NotEqual(sharkX, shark.position.x);

		GlobalSettings.AddFlies(500);
		Host.Run("tap pauseButton");
		Assert.True(Play.Shown("shopCounterPopupMenu"));
		Host.Run("tap pauseMenuShopButton");
		Assert.Equal(3, Application.loadedLevel);
		// The shop button left the game, so a fresh game is started before the main menu button is
		// tried.
		GameAfter(1);
		Host.Run("tap pauseButton");
		Host.Run("tap pauseMenuMainMenuButton");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void AnEelDeathShowsTheEelTipOnceAndATapHidesIt() {
		// An eel death makes the next game open with the eel tip, which holds the music until a
		// tap on the tip hides it.
		Play.Die(GameAfter(1), "eelBuffer");
		GamePlay game = Play.Again();
		Assert.True(Play.Shown("eelTipIngame"));
		Assert.True(Play.Printed("[Flurry] EEL_TIP"));
		Assert.False(Play.Item("soundMusic").audio.isPlaying);
		Host.Run("tap eelTipIngame");
		Assert.False(Play.Shown("eelTipIngame"));
		Assert.True(Play.Item("soundMusic").audio.isPlaying);

		// A second eel death does not bring the tip back.
		Play.Die(game, "eelBuffer");
		Play.Again();
		Assert.False(Play.Shown("eelTipIngame"));
	}

	[Fact]
	public void AScorpionDeathShowsTheScorpionTipAndAGameWithoutParachuteTheParachuteTip() {
		Play.Die(GameAfter(1), "scorpionBuffer");
		GamePlay game = Play.Again();
		Assert.True(Play.Shown("scorpionTipIngame"));
		Assert.True(Play.Printed("[Flurry] SCORPION_TIP"));
		Host.Run("tap scorpionTipIngame");
		Assert.False(Play.Shown("scorpionTipIngame"));

		// Played(1) stored PARATIP as 4, which keeps the tip away; lowering it to 3 makes the next
		// game show the parachute tip, logged as TIMES_SHOWN=4.
		PlayerPrefs.SetInt("PARATIP", 3);
		Play.Die(game);
		game = Play.Again();
		Assert.True(Play.Shown("parachuteTipIngame"));
		Assert.True(Play.Printed("[Flurry] PARACHUTE_TIP TIMES_SHOWN=4"));
		Host.Run("tap parachuteTipIngame");
		Assert.False(Play.Shown("parachuteTipIngame"));

		// After that showing, the next game opens without the parachute tip.
		Play.Die(game);
		Play.Again();
		Assert.False(Play.Shown("parachuteTipIngame"));
	}

	[Fact]
	public void TheFingerTipBlinksAndHidesAfterItsBlinksOrTheFirstJump() {
		// Counting from GameAfter's return, the finger is hidden at 0.5 s and shown by 0.8 s, and
		// the whole popupTip is hidden by 3.3 s once its blinks have run.
		GameAfter(1);
		Host.Wait(0.5f);
		Assert.False(Play.Shown("popupTipFinger"));
		Host.Wait(0.3f);
		Assert.True(Play.Shown("popupTipFinger"));
		Host.Wait(2.5f);
		Assert.False(Play.Shown("popupTip"));

		// In a fresh game the tip is up at once, and the first tap hides it well before the blinks
		// would end.
		GameAfter(1);
		Assert.True(Play.Shown("popupTip"));
		Host.Run("tap");
		Assert.False(Play.Shown("popupTip"));
	}

	/// <summary>
	/// Sets the preferences under which the turtle offer opens the next game: six games played,
	/// PARATIP at 4 so the parachute tip stays away, the given fly count and IFL set to 1. It then
	/// checks that the offer is up at a price of 520 with the music held.
	/// </summary>
	static GamePlay TurtleOffer(int flies) {
		Play.Reset();
		PlayerPrefs.SetInt("TIMESPL", 6);
		PlayerPrefs.SetInt("PARATIP", 4);
		GlobalSettings.AddFlies(flies);
		PlayerPrefs.SetInt("IFL", 1);
		GamePlay game = Play.Game();
		Assert.True(Play.Shown("popupTurtleGetitButton"));
		Assert.Equal("520", Play.Item("popupTurtlePriceText").GetComponent<TextMesh>().text);
		Assert.False(Play.Item("soundMusic").audio.isPlaying);
		return game;
	}

	[Fact]
	public void GetItBuysThreeTurtlesWhenAffordableAndElseRedirectsToTheShop() {
		// 600 flies cover the 520 price: buying leaves 80 flies and three turtles, shows a success
		// alert and logs the purchase with those numbers.
		GamePlay game = TurtleOffer(600);
		Host.Run("tap popupTurtleGetitButton");
		Assert.Equal("SUCCESS!", EtceteraAndroid.alertTitle);
		Assert.Equal(3, GlobalSettings.GetTurtleCount());
		Assert.Equal(80, GlobalSettings.GetFlyCount());
		Assert.True(Play.Printed("[Flurry] BUY_TURTLE TIMES_BOUGHT=1, BEST_SCORE=0, FLY_COUNT=80, ACTUAL_TIMES_BOUGHT=1"));
		Transform[] icons = Play.Get<Transform[]>(game, "turtleIcons");
		Assert.Equal(3, icons.Length);
		// Every turtle icon is on screen after the purchase, shown by an x above the hidden offset
		// the tests use.
		Assert.All(icons, icon => Assert.True(icon.position.x > -500000));
		Assert.False(Play.Shown("popupTurtleGetitButton"));

		// 100 flies fall short of 520, so Get it sets the can't-afford flag and loads the shop
		// (level 3).
		TurtleOffer(100);
		Host.Run("tap popupTurtleGetitButton");
		Host.Wait(0.1f);
		Assert.True(GlobalSettings.redirectToShopCantAffordTurtle);
		Assert.Equal(3, Application.loadedLevel);

		// Closing instead of buying hides the offer and starts the music again.
		TurtleOffer(100);
		Host.Run("tap popupTurtleCloseButton");
		Assert.False(Play.Shown("popupTurtleGetitButton"));
		Assert.True(Play.Item("soundMusic").audio.isPlaying);
	}

	[Fact]
	public void ATurtleRescuesAFallingFrogAndIsUsedUp() {
		Play.Reset();
		Play.Played(1);
		// Played(1) keeps popups away, and AddTurtles gives one turtle before the game starts.
		GlobalSettings.AddTurtles(1);
		GamePlay game = Play.Game();
		Transform frog = Play.Item("playerFrog");
		// The frog starts at y 0.5 and jumps once; 90 frames of 1/60 s (1.5 s) are then sampled.
		frog.position = new Vector3(0, 0.5f, 0);
		Host.Run("tap");
		float lowest = frog.position.y;
		float highest = lowest;
		for (int i = 0; i < 90; i++) {
			Host.Wait(1 / 60f);
			lowest = System.Math.Min(lowest, frog.position.y);
			// The highest point counts only after the frog has dropped below -0.5, so it measures
			// the rise after the rescue, not the jump itself.
			highest = lowest < -0.5f ? System.Math.Max(highest, frog.position.y) : highest;
		}
		// Never falling below -2.25 and climbing back above 1.5 shows that the turtle caught and
		// lifted the frog.
		Assert.True(lowest > -2.25f);
		Assert.True(highest > 1.5f);
		Assert.Equal(0, GlobalSettings.GetTurtleCount());
		Assert.False(GlobalSettings.hasTurtle);
		// LST ends at 1, the game count Played(1) stored, and the first turtle icon is hidden
		// because the only turtle is used up.
		Assert.Equal(1, PlayerPrefs.GetInt("LST"));
		Assert.False(Play.Get<Transform[]>(game, "turtleIcons")[0].position.x > -500000);
	}
}
