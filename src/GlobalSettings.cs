/*
 * Keeps the game's process-wide settings in static fields and wraps PlayerPrefs to store player
 * progress: fly and turtle counts, owned frogs, games played, tips shown, and ad and rating flags.
 * Defaults come from the field initialisers. RefreshFuseParameters can replace most tuning values
 * with remote configuration, so it must run before those values are read for the remote ones to
 * take effect. Helpers such as CheckIfShowTurtlePopup and CheckCanShowInterstitialGameOver compare
 * stored game counts against these thresholds, and they write back to storage or static fields
 * when they return true. Flies are stored under the key SFX_VOL and turtles under MUSIC.
 */
using System;
using UnityEngine;

public class GlobalSettings : MonoBehaviour 
{	
	public static bool soundEnabled = true;
	public static bool musicEnabled = true;

	public static bool[] purchasedFrogStatus;

	/// <summary>
	/// Starts at -9999, which is far more than minimumChartboostInterval (120) below any
	/// non-negative time, so an elapsed-time check against it passes from the start.
	/// </summary>
	public static float timeLastChartboostAdd = -9999;
	public static float minimumChartboostInterval = 120;
	
	public static string CHARTBOOST_AD_PAUSEDLEVEL = "CBLocationPause";
	public static string CHARTBOOST_AD_GAMEOVERLEVEL = "CBLocationLevelComplete";
	public static string CHARTBOOST_AD_MAINMENU = "CBLocationMainMenu";
	
	public static string remoteSettingsText = string.Empty;
	
	public static string GoogleIABKey = "GOOGLE_PLAY_LICENSE_KEY_PLACEHOLDER";
	
	public enum AndroidStore{
			AMAZON,
			GOOGLE_PLAY
	}
		public static AndroidStore SelectedAndroidStore = AndroidStore.GOOGLE_PLAY;										
	
	/// <summary>
	/// The default frogNamesText and frogPricesText each hold 9 entries, matching this count; a
	/// remote frogPricesText can hold a different number.
	/// </summary>
	public static int numberOfFrogsToPurchase = 9;
	
	public static int currentSelectedFrog = 0;
	
	public static bool diedByEelLastGame = false;
	public static bool diedByScorpionLastGame = false;

	public static string iapMicroPackID = "HFIAPMICROPACK";
	public static string iapMiniPackID = "HFIAPMINIPACK";
	public static string iapBigPackID = "HFIAPBIGPACK";
	public static string iapMegaPackID = "HFIAPMEGAPACK";
	public static string iapUltraPackID = "HFIAPULTRAPACK";
	public static string iapRemoveAdsID = "HFIAPREMOVEADS";
	
	public static string IAP_MICRO_PACK_PRICE = string.Empty;
	public static string IAP_MINI_PACK_PRICE = string.Empty;
	public static string IAP_BIG_PACK_PRICE = string.Empty;
	public static string IAP_MEGA_PACK_PRICE = string.Empty;
	public static string IAP_ULTRA_PACK_PRICE = string.Empty;
	public static string IAP_REMOVE_ADS_PRICE = string.Empty;
	
	//Fuse variables
	public static bool fuseEnabled = true;
	/// <summary>
	/// Within this class, only GetTurtleCount, AddTurtles, SubtractTurtles and SetFinishedTurtles
	/// set this. It starts false on every launch, so it reflects the stored count only after one of
	/// them has run.
	/// </summary>
	public static bool hasTurtle = false;
	/// <summary>
	/// When true, CheckIfShowTurtlePopup returns true before it checks anything else, including
	/// whether the player already has turtles.
	/// </summary>
	public static bool redirectToShopCantAffordTurtle = false;
	public static bool pricesLoadedThisSession = false;
	
	public static Fuseboxx fuseController = null;
	public static string[] frogNamesText = {"HOPPY","TRUCKA","SPIKE","JIMMY","DEVAN","BALLA","FREDDY","CRAMBO","NUGGET"};
	
	
	//default values to be loaded from fuse in production
	public static int startFlyCount = 500;
	
	public static int gamesFirstTurtleOffer = 6;
	public static int gamesBetweenTurtleOffer = 6;
	public static int turtleOfferPrice = 520;
	
	public static int gamesBeforeRedirectToShop = 10;
	public static int gamesBeforeInterstitialsMainMenu = 1;
	public static int gamesBeforeInterstitialsGameOver = 5;
	
	public static bool includeChartboostInWaterfall = true;
	public static bool includePlayHavenInWaterfall = true;
	public static bool includeFuseInWaterfall = true;
	
	public static bool includeChartboostInWaterfallGameOver = true;
	public static bool includePlayHavenInWaterfallGameOver = false;
	public static bool includeFuseInWaterfallGameOver = true;
	
	
	/// <summary>
	/// A comma-separated price per frog, in frog order. GetFrogPrices parses it on each call, and
	/// RefreshFuseParameters can replace it wholesale.
	/// </summary>
	public static string frogPricesText = "0,500,1500,2000,3500,5500,9000,15000,22000";
	
	
	
	public static int mediumDifficultyScore = 25;
	public static int hardDifficultyScore = 50;
	
	public static int segmentsBeforeLandStarts = 10;
	
	public static int showAdmobAds = 1;
	
	public static int enableRateAppFlyPurchase = 1;
	
	public static int gamesBeforeInterstitialsGameOverFirstTimeUser = 3;
	
	/// <summary>
	/// These session counters are static and not persisted, so they restart at 0 on each launch;
	/// CheckCanShowInterstitialGameOver compares them to space out game-over interstitials.
	/// </summary>
	public static int numberOfGamesPlayedThisSession = 0;
	public static int lastInterstitialGameThisSessionGameOver = 0;

	public static string musicCreditsURL = "http://www.music-credits.example/music";

	public static string rateAppUrl = "https://play.google.com/store/apps/details?id=com.fendaro.hoppyfrog";
	
	public static string googlePlayRateAppUrl = "https://play.google.com/store/apps/details?id=com.fendaro.hoppyfrog";
	public static string amaZonRateAppUrl = "amzn://apps/android?p=com.fendaro.hoppyfrog";
	
	public static bool doubleFlies = true;
	
	/// <summary>
	/// Only the presence of the DINT key matters, not its stored value; once RemoveInterstitials
	/// has run, this returns false from then on.
	/// </summary>
	public static bool GetShowInterstitials() {
		if(PlayerPrefs.HasKey("DINT")) {
			return false;
		}
		return true;
	}
	
	public static void RemoveInterstitials() {
		Debug.Log(" --------------------- REMOVING INTERSTITIALS HERE ------------");
		PlayerPrefs.SetInt("DINT",1);
	}
	/// <summary>
	/// Reads each tuning key from remote configuration and overwrites the matching static field; a
	/// key whose value is blank or whitespace keeps its current value. Integer keys go through
	/// int.TryParse straight into the field. Flag keys become true only for the integer 1. Returns
	/// at once, keeping every default, when fuseEnabled is false.
	/// </summary>
	public static void RefreshFuseParameters() {
		
		if (!fuseEnabled) {
			return;
		}
		
		Debug.Log("REFRESHING FUSE PARAMETERS HERE --------------");
		string tempVal = string.Empty;
			// Concatenating with string.Empty turns a null result into an empty string, so the
			// Trim call below cannot hit a null reference.
			tempVal = string.Empty+FuseAPI.GetGameConfigurationValue("startFlyCount");
			if (!tempVal.Trim().Equals(string.Empty)) {
				// int.TryParse writes 0 into its out argument when parsing fails, so a non-blank,
				// non-numeric value such as "abc" sets startFlyCount to 0 rather than keeping 500.
				// The same applies to every integer key below.
				if(int.TryParse(tempVal,out startFlyCount)) {
					Debug.Log("LOADED FUSE VALUE startFlyCount:"+startFlyCount);
				} else {
					
				}
			}
			
			tempVal = string.Empty+FuseAPI.GetGameConfigurationValue("gamesFirstTurtleOffer");
			if (!tempVal.Trim().Equals(string.Empty)) {
				if(int.TryParse(tempVal,out gamesFirstTurtleOffer)) {
					Debug.Log("LOADED FUSE VALUE gamesFirstTurtleOffer:"+gamesFirstTurtleOffer);
				} else {
					
				}
			}
			
			tempVal = string.Empty+FuseAPI.GetGameConfigurationValue("gamesBetweenTurtleOffer");
			if (!tempVal.Trim().Equals(string.Empty)) {
				if(int.TryParse(tempVal,out gamesBetweenTurtleOffer)) {
					Debug.Log("LOADED FUSE VALUE gamesBetweenTurtleOffer:"+gamesBetweenTurtleOffer);
				} else {
					
				}
			}
			
			tempVal = string.Empty+FuseAPI.GetGameConfigurationValue("turtleOfferPrice");
			if (!tempVal.Trim().Equals(string.Empty)) {
				if(int.TryParse(tempVal,out turtleOfferPrice)) {
					Debug.Log("LOADED FUSE VALUE turtleOfferPrice:"+turtleOfferPrice);
				} else {
					
				}
			}
			
			tempVal = string.Empty+FuseAPI.GetGameConfigurationValue("gamesBeforeRedirectToShop");
			if (!tempVal.Trim().Equals(string.Empty)) {
				if(int.TryParse(tempVal,out gamesBeforeRedirectToShop)) {
					Debug.Log("LOADED FUSE VALUE gamesBeforeRedirectToShop:"+gamesBeforeRedirectToShop);
				} else {
					
				}
			}
			
			tempVal = string.Empty+FuseAPI.GetGameConfigurationValue("gamesBeforeInterstitialsMainMenu");
			if (!tempVal.Trim().Equals(string.Empty)) {
				if(int.TryParse(tempVal,out gamesBeforeInterstitialsMainMenu)) {
					Debug.Log("LOADED FUSE VALUE gamesBeforeInterstitialsMainMenu:"+gamesBeforeInterstitialsMainMenu);
				} else {
					
				}
			}
			
			tempVal = string.Empty+FuseAPI.GetGameConfigurationValue("gamesBeforeInterstitialsGameOver");
			if (!tempVal.Trim().Equals(string.Empty)) {
				if(int.TryParse(tempVal,out gamesBeforeInterstitialsGameOver)) {
					Debug.Log("LOADED FUSE VALUE gamesBeforeInterstitialsGameOver:"+gamesBeforeInterstitialsGameOver);
				} else {
					
				}
			}
			
			tempVal = string.Empty+FuseAPI.GetGameConfigurationValue("includeChartboostInWaterfall");
			if (!tempVal.Trim().Equals(string.Empty)) {
				// tempIntVal stays 0 when the text does not parse, so a value like "yes" turns the
				// flag off; "1" is the only value that turns it on.
				int tempIntVal = 0;
				if(int.TryParse(tempVal,out tempIntVal)) {
					Debug.Log("LOADED FUSE VALUE includeChartboostInWaterfall:"+includeChartboostInWaterfall);
				} else {
					
				}
				
				if(tempIntVal == 1) {
					includeChartboostInWaterfall = true;
				} else {
					includeChartboostInWaterfall = false;
				}
			}
			
			tempVal = string.Empty+FuseAPI.GetGameConfigurationValue("includePlayHavenInWaterfall");
			if (!tempVal.Trim().Equals(string.Empty)) {
				int tempIntVal = 0;
				if(int.TryParse(tempVal,out tempIntVal)) {
					Debug.Log("LOADED FUSE VALUE includePlayHavenInWaterfall:"+includePlayHavenInWaterfall+" THEVAL:"+tempVal+" intValue:"+tempIntVal);
				} else {
					
				}
				
				if(tempIntVal == 1) {
					Debug.Log("****************** PH IN WATERFALL HERE");
					includePlayHavenInWaterfall = true;
				} else {
					Debug.Log("****************** PH NOT IN WATERFALL HERE");
					includePlayHavenInWaterfall = false;
				}
			}
			
			tempVal = string.Empty+FuseAPI.GetGameConfigurationValue("includeFuseInWaterfall");
			if (!tempVal.Trim().Equals(string.Empty)) {
				int tempIntVal = 0;
				if(int.TryParse(tempVal,out tempIntVal)) {
					Debug.Log("LOADED FUSE VALUE includeFuseInWaterfall:"+includeFuseInWaterfall);
				} else {
					
				}
				
				if(tempIntVal == 1) {
					includeFuseInWaterfall = true;
				} else {
					includeFuseInWaterfall = false;
				}
			}
			
			
			tempVal = string.Empty+FuseAPI.GetGameConfigurationValue("includeChartboostInWaterfallGameOver");
			if (!tempVal.Trim().Equals(string.Empty)) {
				int tempIntVal = 0;
				if(int.TryParse(tempVal,out tempIntVal)) {
					Debug.Log("LOADED FUSE VALUE includeChartboostInWaterfallGameOver:"+includeChartboostInWaterfallGameOver);
				} else {
					
				}
				
				if(tempIntVal == 1) {
					includeChartboostInWaterfallGameOver = true;
				} else {
					includeChartboostInWaterfallGameOver = false;
				}
			}
			
			tempVal = string.Empty+FuseAPI.GetGameConfigurationValue("includePlayHavenInWaterfallGameOver");
			if (!tempVal.Trim().Equals(string.Empty)) {
				int tempIntVal = 0;
				if(int.TryParse(tempVal,out tempIntVal)) {
					Debug.Log("LOADED FUSE VALUE includePlayHavenInWaterfallGameOver:"+includePlayHavenInWaterfallGameOver);
				} else {
					
				}
				
				if(tempIntVal == 1) {
					includePlayHavenInWaterfallGameOver = true;
				} else {
					includePlayHavenInWaterfallGameOver = false;
				}
			}
			
			tempVal = string.Empty+FuseAPI.GetGameConfigurationValue("includeFuseInWaterfallGameOver");
			if (!tempVal.Trim().Equals(string.Empty)) {
				int tempIntVal = 0;
				if(int.TryParse(tempVal,out tempIntVal)) {
					Debug.Log("LOADED FUSE VALUE includeFuseInWaterfallGameOver:"+includeFuseInWaterfallGameOver);
				} else {
					
				}
				
				if(tempIntVal == 1) {
					includeFuseInWaterfallGameOver = true;
				} else {
					includeFuseInWaterfallGameOver = false;
				}
			}
			
			
			// Taken as raw text without validation; bad entries only become 0 later, when
			// GetFrogPrices parses the list.
			tempVal = string.Empty+FuseAPI.GetGameConfigurationValue("frogPricesText");
			if (!tempVal.Trim().Equals(string.Empty)) {
					frogPricesText = tempVal;
			}
			
			tempVal = string.Empty+FuseAPI.GetGameConfigurationValue("mediumDifficultyScore");
			if (!tempVal.Trim().Equals(string.Empty)) {
				if(int.TryParse(tempVal,out mediumDifficultyScore)) {
					Debug.Log("LOADED FUSE VALUE mediumDifficultyScore:"+mediumDifficultyScore);
				} else {
					
				}
			}
			
			tempVal = string.Empty+FuseAPI.GetGameConfigurationValue("hardDifficultyScore");
			if (!tempVal.Trim().Equals(string.Empty)) {
				if(int.TryParse(tempVal,out hardDifficultyScore)) {
					Debug.Log("LOADED FUSE VALUE hardDifficultyScore:"+hardDifficultyScore);
				} else {
					
				}
			}
			
			tempVal = string.Empty+FuseAPI.GetGameConfigurationValue("enableRateAppFlyPurchase");
			if (!tempVal.Trim().Equals(string.Empty)) {
				if(int.TryParse(tempVal,out enableRateAppFlyPurchase)) {
					Debug.Log("LOADED FUSE VALUE enableRateAppFlyPurchase:"+enableRateAppFlyPurchase);
				} else {
					
				}
			}
			
			tempVal = string.Empty+FuseAPI.GetGameConfigurationValue("showAdmobAds");
			if (!tempVal.Trim().Equals(string.Empty)) {
				if(int.TryParse(tempVal,out showAdmobAds)) {
					Debug.Log("LOADED FUSE VALUE showAdmobAds:"+showAdmobAds);
				} else {
					
				}
			}
			
			tempVal = string.Empty+FuseAPI.GetGameConfigurationValue("gamesBeforeInterstitialsGameOverFirstTimeUser");
			if (!tempVal.Trim().Equals(string.Empty)) {
				if(int.TryParse(tempVal,out gamesBeforeInterstitialsGameOverFirstTimeUser)) {
					Debug.Log("LOADED FUSE VALUE gamesBeforeInterstitialsGameOverFirstTimeUser:"+gamesBeforeInterstitialsGameOverFirstTimeUser);
				} else {
					
				}
			}
	}
	
	/// <summary>
	/// Decides whether to offer turtles after a game and records the game count in LSS whenever it
	/// returns true. With the defaults of 6 and 6, the first offer comes at 6 games played (STO
	/// set, LSS = 6). If SetFinishedTurtles has never run, LST is 0, so at 12 games both gaps are
	/// at least 6 and it returns true again.
	/// </summary>
	public static bool CheckIfShowTurtlePopup() {
		if (redirectToShopCantAffordTurtle) {
			return true;
		}
		
		if (hasTurtle) {
			return false;
		}
		
		int lastTimeOfferedTurtle = PlayerPrefs.GetInt("LST");
		int lastTimeShowPopup = PlayerPrefs.GetInt("LSS");
		int gamesPlayed = GetNumberOfGamesPlayed();
		// LST is written only by SetFinishedTurtles, and a missing key reads as 0, so before the
		// first call this counts every game played.
		int gamesSinceClaimed = gamesPlayed - lastTimeOfferedTurtle;
		int gamesSincePopup = gamesPlayed - lastTimeShowPopup;
		bool hasShownFirstTurtlePopup = PlayerPrefs.HasKey("STO");
		
		// The one-time first offer depends only on the total game count, not on the gaps, and the
		// STO key stops it from firing twice.
		if(gamesPlayed >= gamesFirstTurtleOffer && hasShownFirstTurtlePopup == false)
		{
			//yep, reset.
			PlayerPrefs.SetInt("STO",1);
			PlayerPrefs.SetInt("LSS", gamesPlayed);
			return true;
		}
		
		// Both gaps must reach gamesBetweenTurtleOffer: since turtles were last used up, and since
		// the popup was last shown.
		if (gamesSinceClaimed >= gamesBetweenTurtleOffer && gamesSincePopup >= gamesBetweenTurtleOffer) 
		{
			PlayerPrefs.SetInt("LSS",gamesPlayed);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Also sets hasTurtle to true when the stored count is positive, but never sets it back to
	/// false; only SubtractTurtles and SetFinishedTurtles clear it.
	/// </summary>
	public static int GetTurtleCount() {
		if(PlayerPrefs.HasKey("MUSIC")) {
			int theAmount = PlayerPrefs.GetInt("MUSIC");
			if (theAmount > 0) {
				hasTurtle = true;
			}
			return theAmount;
		} else {
			return 0;
		}
	}
	
	/// <summary>
	/// No clamping here, unlike SubtractTurtles, and hasTurtle becomes true whatever amt is.
	/// </summary>
	public static void AddTurtles(int amt) {
		int currentAmount = 0;
		if(PlayerPrefs.HasKey("MUSIC")) {
			currentAmount = PlayerPrefs.GetInt("MUSIC");
		} 
		
		int newAmount = currentAmount + amt;
		PlayerPrefs.SetInt("MUSIC",newAmount);
		hasTurtle = true;
	}
	
	public static void SubtractTurtles(int amt) {
		int currentAmount = 0;
		if(PlayerPrefs.HasKey("MUSIC")) {
			currentAmount = PlayerPrefs.GetInt("MUSIC");
		} 
		
		int newAmount = currentAmount - amt;
		// Clamps at zero, so with 2 stored and amt 3 the result is 0 and hasTurtle becomes false.
		newAmount = Mathf.Max(0,newAmount);
		if (newAmount == 0) {
			hasTurtle = false;
		} else {
			hasTurtle = true;
		}
		PlayerPrefs.SetInt("MUSIC",newAmount);
	}
	
	public static int GetTimesPurchasedTurtlePack() {


		if(PlayerPrefs.HasKey("TURTBUYS")) {
			return PlayerPrefs.GetInt("TURTBUYS");
		} else {
			return 0;
		}
	}
	
	/// <summary>
	/// Buckets the total games played into a label, exact for 0 to 25 and ranged after that. For
	/// example, 17 gives "Game_17", 30 gives "Game_26_to_50", and 250000 gives
	/// "Game_Greater_Than_200000".
	/// </summary>
	public static string GetPlayCountAsParamText() {
		int nGames = GetNumberOfGamesPlayed();
		
		string returnText = string.Empty;
		
		if (nGames <= 25) {
			returnText = "Game_"+nGames;
		} else if(nGames > 25 && nGames <= 50) {
			returnText = "Game_26_to_50";
		} else if(nGames > 50 && nGames <= 75) {
			returnText = "Game_51_to_75";
		} else if(nGames > 75 && nGames <= 100) {
			returnText = "Game_76_to_100";
		} else if(nGames > 100 && nGames <= 150) {
			returnText = "Game_101_to_150";
		} else if(nGames > 150 && nGames <= 200) {
			returnText = "Game_151_to_200";
		} else if(nGames > 200 && nGames <= 250) {
			returnText = "Game_201_to_250";
		} else if(nGames > 250 && nGames <= 300) {
			returnText = "Game_251_to_300";
		} else if(nGames > 300 && nGames <= 500) {
			returnText = "Game_301_to_500";
		} else if(nGames > 500 && nGames <= 800) {
			returnText = "Game_501_to_800";
		} else if(nGames > 800 && nGames <= 1500) {
			returnText = "Game_801_to_1500";
		} else if(nGames > 1500 && nGames <= 2000) {
			returnText = "Game_1501_to_2000";
		} else if(nGames > 2000 && nGames <= 2500) {
			returnText = "Game_2001_to_2500";
		} else if(nGames > 2500 && nGames <= 3000) {
			returnText = "Game_2501_to_3000";
		} else if(nGames > 3000 && nGames <= 6000) {
			returnText = "Game_3001_to_6000";
		} else if(nGames > 6000 && nGames <= 12000) {
			returnText = "Game_6001_to_12000";
		} else if(nGames > 12000 && nGames <= 24000) {
			returnText = "Game_12001_to_24000";
		} else if(nGames > 24000 && nGames <= 50000) {
			returnText = "Game_24001_to_50000";
		} else if(nGames > 50000 && nGames <= 100000) {
			returnText = "Game_50001_to_100000";
		} else if(nGames > 100000 && nGames <= 200000) {
			returnText = "Game_100001_to_200000";
		} else if( nGames > 200000) {
			returnText = "Game_Greater_Than_200000";
		} else {
			returnText = "Error_Undefined";
		}
		return returnText;
	}
	
	/// <summary>
	/// Grants 3 turtles, charges turtleOfferPrice flies and counts the purchase in TURTBUYS.
	/// SubtractFlies clamps the fly count at 0, so this does not check that the player can afford
	/// the pack; callers decide that beforehand.
	/// </summary>
	public static void PurchaseTurtlePack() {
		
		AddTurtles(3);
		
		SubtractFlies(turtleOfferPrice);
		
		if(PlayerPrefs.HasKey("TURTBUYS")) {
			int currentPurchases = PlayerPrefs.GetInt("TURTBUYS");
			currentPurchases++;
			PlayerPrefs.SetInt("TURTBUYS", currentPurchases);
		} else {
			PlayerPrefs.SetInt("TURTBUYS", 1);
		}
	}
	
	public static bool GetHasShownEelTip() {
		if(PlayerPrefs.HasKey("EELTIP")) {
			return true;
		} else {
			return false;
		}
	}
	
	public static void SetHasShownEelTip() {
		PlayerPrefs.SetInt("EELTIP",1);
	}
	
	public static bool GetHasShownScorpionTip() {
		if(PlayerPrefs.HasKey("SCOTIP")) {
			return true;
		} else {
			return false;
		}
	}
	
	public static bool HasAutoRestoreAndroidPurchases() {
		return PlayerPrefs.HasKey("ARANDPURCH");
	}
	
	public static void DisableAutoRestoreAndroidPurchases() {
		PlayerPrefs.SetInt("ARANDPURCH",1);
	}
	
	public static void SetHasShownScorpionTip() {
		PlayerPrefs.SetInt("SCOTIP",1);
	}
	
	/// <summary>
	/// Returns 0 when the LINTGO key is absent.
	/// </summary>
	public static int GetLastInterstitialGameOver() {
		if(PlayerPrefs.HasKey("LINTGO")) {
			return PlayerPrefs.GetInt("LINTGO");
		} else {
			return 0;
		}
	}
	
	/// <summary>
	/// Records the session game count at which the last game-over interstitial was allowed.
	/// </summary>
	public static void SetLastInterstitialGameOver() {
		
		lastInterstitialGameThisSessionGameOver = numberOfGamesPlayedThisSession;
	}
	
	/// <summary>
	/// Allows a game-over interstitial only after the lifetime threshold and then every
	/// gamesBeforeInterstitialsGameOver games in this session. A true result also records the
	/// current game as the last one. With defaults 3 and 5: at session game 5 with last 0, 5 - 0
	/// &gt;= 5 returns true and sets last to 5; the next true comes at session game 10.
	/// </summary>
	public static bool CheckCanShowInterstitialGameOver() {
		if (GetNumberOfGamesPlayed() < gamesBeforeInterstitialsGameOverFirstTimeUser) {
			return false;
		}
		
		if (numberOfGamesPlayedThisSession - lastInterstitialGameThisSessionGameOver >= gamesBeforeInterstitialsGameOver) {
			SetLastInterstitialGameOver();
			return true;
		} else {
			return false;
		}
	}
	
	//Game helpers
	public static int GetBestScore() {
		// PlayerPrefs.GetInt returns 0 for a missing key, so a new player's best score is 0.
		return PlayerPrefs.GetInt("BEST_SCORE");
	}
	
	public static void SetBestScore(int theScore) {
		PlayerPrefs.SetInt("BEST_SCORE",theScore);
	}
	
	/// <summary>
	/// Splits frogPricesText on commas, so "0,500,1500" gives [0, 500, 1500]. An entry that does
	/// not parse, such as " x", becomes 0 in its slot, so the array length always matches the
	/// number of comma-separated parts.
	/// </summary>
	public static int[] GetFrogPrices() {
		string[] theSplits = frogPricesText.Split(',');
		int[] returnArray = new int[theSplits.Length];
		for (int i = 0; i < theSplits.Length; i++) {
			string theVal = theSplits[i];
			int.TryParse(theVal,out returnArray[i]);
		}
		
		return returnArray;
	}
	

	
	/// <summary>
	/// Clears hasTurtle and stores the current game count in LST, which restarts the gap
	/// CheckIfShowTurtlePopup measures in gamesSinceClaimed.
	/// </summary>
	public static void SetFinishedTurtles() {
		hasTurtle = false;
		int gamesPlayed = GetNumberOfGamesPlayed();
		PlayerPrefs.SetInt("LST", gamesPlayed);
	}
	
	
	/// <summary>
	/// Uses its own key, ARM, separate from the DINT key that RemoveInterstitials sets.
	/// </summary>
	public static void RemoveAds() {
		PlayerPrefs.SetInt("ARM",1);
	}
	
	public static bool HasRemovedAds() {
		if(PlayerPrefs.HasKey("ARM")) {
			return true;
		} else {
			return false;
		}
	}
	
	public static int GetNumberOfGamesPlayed() {
		if (!PlayerPrefs.HasKey("TIMESPL")) {
			return 0;
		} else {
			return PlayerPrefs.GetInt("TIMESPL");
		}
	}
	
	public static bool GetAppliedInitFlies() {
		if (PlayerPrefs.HasKey("IFL")) {
			return true;
		} else {
			return false;
		}
	}
	
	public static void SetAppliedInitFlies() {
		PlayerPrefs.SetInt("IFL",1);
	}
	
	/// <summary>
	/// A missing key counts as 0, so the first call stores 1.
	/// </summary>
	public static void IncrementNumberOfGamesPlayed() {
		int currentTime = 0;
		if(PlayerPrefs.HasKey("TIMESPL")) {
			currentTime = PlayerPrefs.GetInt("TIMESPL");
		}
		currentTime++;
		PlayerPrefs.SetInt("TIMESPL",currentTime);
	}
	
	public static bool AlreadyVisitedShopFirstTime() {
		return (PlayerPrefs.HasKey("SHOPFIRST"));
	}
	
	public static void SetFirstTimeInShop() {
		PlayerPrefs.SetInt("SHOPFIRST",1);
	}
	
	public static bool HasRedirectedToShopFromIngame() {
		return (PlayerPrefs.HasKey("SHOPREDIR"));
	}
	
	public static void SetHasRedirectedToShopFromIngame() {
		PlayerPrefs.SetInt("SHOPREDIR",1);
	}
	
	public static bool HasShownGetToShopMessage() {
		return (PlayerPrefs.HasKey("SHOPMSG"));
	}
	
	public static void ShownGetToShopMessage() {
		PlayerPrefs.SetInt("SHOPMSG",1);
	}
	
	/// <summary>
	/// A missing PARATIP key reads as 0 through PlayerPrefs.GetInt's default.
	/// </summary>
	public static int GetTimesShownParachuteTip() {
		int currentVal = PlayerPrefs.GetInt("PARATIP");
		return currentVal;
	}
	
	public static void SetTimesUsedParachuteLastGame(int timesUsed) {
		PlayerPrefs.SetInt("PARAUSED",timesUsed);
	}
	
	/// <summary>
	/// Returns -1 when nothing has been stored, which keeps "never recorded" apart from a stored
	/// count of 0.
	/// </summary>
	public static int GetTimesUsedParachuteLastGame() {
		if (!PlayerPrefs.HasKey("PARAUSED")) {
			return -1;
		} else {
			return PlayerPrefs.GetInt("PARAUSED");
		}
	}
	
	/// <summary>
	/// Read, increment, write: a missing key reads as 0, so the first call stores 1.
	/// </summary>
	public static void ShownParachuteTip() {
		int currentVal = PlayerPrefs.GetInt("PARATIP");
		currentVal++;
		PlayerPrefs.SetInt("PARATIP",currentVal);
	}
	
	/// <summary>
	/// Ownership of each item is a separate key, "PF" followed by the number, for example PF3 for
	/// item 3; only the key's presence counts.
	/// </summary>
	public static bool HasPurchasedItem(int itemNumber) {
		if(PlayerPrefs.HasKey("PF"+itemNumber)) {
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// The price is taken before the key is checked, so it is charged whether or not the item is
	/// already owned; the PF key is only ever set to 1.
	/// </summary>
	public static void PurchaseItem(int itemNumber,int price) {
		
		SubtractFlies(price);
		
		if(PlayerPrefs.HasKey("PF"+itemNumber)) {
			//this has already been purchased
		} else {
			PlayerPrefs.SetInt("PF"+itemNumber,1);
		}
	}

	// Update is called once per frame
	void Update()
	{
	}
	
	/// <summary>
	/// Persists the choice under CF; this is separate from the static currentSelectedFrog field,
	/// which this method does not change.
	/// </summary>
	public static void SetCurrentFrog(int frogNumber)
	{
		PlayerPrefs.SetInt("CF",frogNumber);
	}
	
	public static int GetCurrentFrog()
	{
		if(!PlayerPrefs.HasKey("CF"))
		{
			return 0;
		}else
			return PlayerPrefs.GetInt("CF");
	}
	
	
	/// <summary>
	/// Stays true until SetIsNotFirstTimePlayer writes FIRST_TIME_PLAY.
	/// </summary>
	public static bool IsFirstTimePlayer()
	{
		if(!PlayerPrefs.HasKey("FIRST_TIME_PLAY"))
		{
			return true;
		}else
			return false;
	}
	
	public static void SetIsNotFirstTimePlayer()
	{
		PlayerPrefs.SetInt("FIRST_TIME_PLAY",1);
	}
	
	public static void SetHasRatedGame()
	{
		PlayerPrefs.SetInt("RATED",1);
	}
	
	public static bool GetHasRatedGame()
	{
		if(PlayerPrefs.HasKey("RATED"))
		{
			return true;
		}else
			return false;
	}
	
	/// <summary>
	/// When no count is stored yet, flyCount is written as is, which equals 0 + flyCount; otherwise
	/// it is added to the stored count. Negative values are not clamped here.
	/// </summary>
	public static void AddFlies(int flyCount)
	{
		int currentVal = 0;
		if(!PlayerPrefs.HasKey("SFX_VOL"))
		{
			PlayerPrefs.SetInt("SFX_VOL",flyCount);
		} else {
			currentVal = PlayerPrefs.GetInt("SFX_VOL");
			currentVal = currentVal + flyCount;
			PlayerPrefs.SetInt("SFX_VOL",currentVal);
		}
		
		
	}
	
	/// <summary>
	/// Does nothing when no fly count is stored, since that already reads as 0 through GetFlyCount.
	/// Otherwise it clamps at zero, so 300 stored minus 520 stores 0.
	/// </summary>
	public static void SubtractFlies(int flyCount) {
		
		int currentVal = 0;
		if(!PlayerPrefs.HasKey("SFX_VOL"))
		{
			
		} else {
			currentVal = PlayerPrefs.GetInt("SFX_VOL");
			currentVal = currentVal - flyCount;
			if (currentVal < 0) {
				currentVal = 0;
			}
			PlayerPrefs.SetInt("SFX_VOL",currentVal);
		}
	}
	
	public static int GetFlyCount()
	{
		if(PlayerPrefs.HasKey("SFX_VOL"))
		{
			return PlayerPrefs.GetInt("SFX_VOL");
		}
		else
			return 0;
	}
	
	
}
