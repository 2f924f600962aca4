/*
 * Runs one round of an endless side-scroller in which a frog moves right at a fixed speed. It hops
 * between clouds and stretches of land over deadly water while a shark closes in from behind.
 * Start fills fixed-size object pools and lays the first terrain. Each Update frame then goes to
 * one of four places: a modal screen (pause, tips, turtle offer), the post-death wait, the
 * game-over buttons, or the gameplay pass of input, collisions, movement, terrain recycling,
 * platforms, camera, shark and turtle. Terrain is recycled rather than created: once the frog is
 * far enough past the oldest water slice, that slice moves to the far end, and a cloud, an eel or
 * a land piece from a round-robin pool is placed there. Collision results come from PlayerScript,
 * saved counters and flags from GlobalSettings, and the game-over ad waterfall carries on through
 * the ad SDK event handlers.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

/// <summary>
/// Public Transform and template fields are assigned in the Unity inspector; the templates are only
/// cloned and then hidden, never placed in the level themselves.
/// </summary>
public class GamePlay : MonoBehaviour {
	/// <summary>
	/// Default only: Start replaces it with the water template's x scale, and every slice step in
	/// CreateNextTerrainSections advances by this width.
	/// </summary>
	private float ground1SliceWidth = 3.0f;
	
	public Transform backgroundDay;
	public Transform backgroundNight;
	
	public Transform groundWaterMaster;
	
	/// <summary>
	/// Template for middle land pieces; its y and z also set the height and depth of every land
	/// piece that AddGround places.
	/// </summary>
	public Platform ground2SliceMaster;
	/// <summary>
	/// Templates for the two land ends: InitGround clones them into groundPoolLHS and
	/// groundPoolRHS, the left piece opening each land stretch and the right piece closing it.
	/// </summary>
	public Platform ground2SliceMasterLHS;
	public Platform ground2SliceMasterRHS;
	
	public Cloud cloudMaster;
	
	public Transform gameOverParent;
	public Transform gameOverOkButton;
	public Transform gameOverShareButton;
	public Transform gameOverRateButton;
	public Transform gameOverMenuButton;
	public Transform gameOverShopButton;
	public Transform gameOverScore3DText;
	public Transform gameOverScore3DTextShadow;
	public Transform gameOverBestScore3DText;
	public Transform gameOverBestScore3DTextShadow;
	public Transform gameOverScoreFrog;
	
	public Transform pauseMenuParent;
	public Transform pauseMenuResumeButton;
	public Transform pauseMenuMainMenuButton;
	public Transform pauseMenuRateButton;
	public Transform pauseMenuShopButton;
	
	public Transform parachuteTipIngame;
	
	public Transform eelTipIngame;
	
	public Transform scorpionTipIngame;
	
	public Transform popupTurtleParent;
	public Transform popupTurtlePriceText;
	public Transform popupTurtleGetitButton;
	public Transform popupTurtleCloseButton;

	public Transform playerFrog;
	
	public Transform soundJump;
	public Transform soundTurtleJump;
	public Transform soundDeath;
	public Transform soundMusic;
	public Transform pauseButton;
	public Transform soundClick;
	public Transform soundCatchFly;
	public Transform soundSharkCrunch;
	public Transform soundPurchased;
	public Transform soundTurtlePopup;
	
	public Transform turtleIcon;
	
	public Transform popupTip;
	public Transform popupTipFinger;
	
	public Transform shopCounterEndgameMenu;
	public Transform shopCounterPopupMenu;
	
	public Transform flyScoreIcon;
	
	public Eel eelMaster;
	public Spear spearMaster;
	public Fire fireMaster;
	public Fly flyMaster;
	public Scorpion scorpionMaster;
	public Turtle turtleMaster;
	
	public GameObject sharkGameObject;
	/// <summary>
	/// Shark component of sharkGameObject, looked up once in Start and driven every gameplay frame
	/// by UpdateShark.
	/// </summary>
	private Shark sharkScriptObject;
	
	public GameObject scoreText;
	public GameObject bestScoreText;
	public GameObject scoreTextShadow;
	public GameObject bestScoreTextShadow;
	
	private TextMesh scoreTextMesh;
	private TextMesh scoreTextShadowMesh;

	private TextMesh bestScoreTextMesh;
	private TextMesh bestScoreTextShadowMesh;

	private DelayTimerAction delayActionResetButtonPress;
	
	private Camera mainCamera;
	
	private int unityVersion;
	
	/// <summary>
	/// Frog velocity in units per second: x is the forward speed set in Start and zeroed by a
	/// deadly hit; y is set by jumps and turtle boosts and reduced by gravity in UpdateMovement.
	/// </summary>
	private Vector3 moveVelocity = new Vector3(0.0f, 0.0f, 0.0f);
	
	private TouchScreenKeyboard keyboard;
	/// <summary>
	/// Modal states: Update checks pause first, then the eel, scorpion and parachute tips, then the
	/// turtle popup, and acts on the first that is set.
	/// </summary>
	private bool showingTurtlePopup = false;
	private bool showingParachuteIngameTip = false;
	private bool showingEelIngameTip = false;
	private bool showingScorpionIngameTip = false;
	
	/// <summary>
	/// The x offset is applied every frame by UpdateCamera; the y offset is added to the camera
	/// only once, in Start.
	/// </summary>
	private float cameraXOffset = 1.0f;
	private float cameraYOffset = 0.5f;
	
	private float gravityForce = 22.0f;		//steepness of fall/gravity
	private float chuteGravityForce = 5.0f; //gravity while chute open
	private float normalGravityForce = 22.0f;

	private float startXVelocity = 4.0f;	//speed of movement
	private float jumpForce = 7.0f; //jump height
	/// <summary>
	/// Besides killing the frog, this height triggers the turtle's rise and is the base for eel and
	/// eel-fly placement.
	/// </summary>
	private float waterLevel = -2.25f; //height of deadly water stuff
	/// <summary>
	/// Downward speed caps applied in UpdateMovement: the normal cap always, the parachute cap only
	/// while the chute is open and the frog is alive.
	/// </summary>
	private float maxFallSpeed = -9.0f;
	private float maxParachuteSpeed = -2.0f;
	/// <summary>
	/// Set by whichever death is detected and sent as the value of the GAME_OVER analytics event.
	/// </summary>
	private string deathCause = string.Empty;

	/// <summary>
	/// bestScore is loaded in Start and raised live as flies are caught; ShowGameOver saves it only
	/// when it beats the stored value.
	/// </summary>
	private int bestScore = 0;
	private int currentScore = 0;
	
	private PlayerScript thePlayerScript;
	/// <summary>
	/// The oldest water slice; CheckReadyToCreateNewTerrain measures the frog's distance from it to
	/// decide when to recycle.
	/// </summary>
	private Transform firstGroundSlice;
	/// <summary>
	/// finishedCapture is raised by the CaptureScreen coroutine and consumed by UpdateGameOver,
	/// which then opens the share sheet.
	/// </summary>
	private bool capturedOnceAlready = false;
	private bool finishedCapture = false;
	private Transform[] waterSliceBuffer;
	private Eel[] eelBuffer;
	private Fire[] fireBuffer;
	private Scorpion[] scorpionBuffer;
	private Spear[] spearBuffer;
	/// <summary>
	/// Holds the live clouds and land pieces together, written round-robin through addPlatformCount
	/// by AddCloud and AddGround; slots stay null until first written, so every loop over it checks
	/// for null.
	/// </summary>
	private Platform[] platformBuffer;
	private Fly[] flyBuffer;
	private Cloud[] cloudPool;
	private Ground[] groundPool;
	
	private Ground[] groundPoolLHS;
	private Ground[] groundPoolRHS;
	/// <summary>
	/// segmentsAdded counts recycled slices only; a land stretch begins on the recycle where it
	/// equals segmentNextLand.
	/// </summary>
	private int segmentsAdded = 0;
	private int segmentNextLand = 5;
	
	/// <summary>
	/// Gates for the game-over ad waterfall: ShowGameOver sets all four together, and the handlers
	/// close the Fuse and Chartboost gates after using them.
	/// </summary>
	private bool allowChartboostWaterfall = true;
	private bool allowFuseWaterfall = true;
	private bool allowPlayHavenWaterfall = true;
	private bool allowAdmobInterstitialWaterfall = true;
	/// <summary>
	/// jumping is set on take-off and cleared when upward speed turns negative, where falling takes
	/// over; only falling lets CheckLandCollision test for land, and OnLand clears both.
	/// </summary>
	private bool firstJump = true;
	private bool jumping = false;
	private bool falling = false;
	
	/// <summary>
	/// Next write index into each round-robin buffer; each wraps to zero at its buffer's length.
	/// </summary>
	private int addEelCount = 0;
	private int addScorpionCount = 0;
	private int addSpearCount = 0;
	private int addFireCount = 0;
	private int addFlyCount = 0;
	private int addPlatformCount = 0;
	
	/// <summary>
	/// Finger flash timing for the tutorial tip. The first toggle comes after 0.5 s, then the
	/// finger is off for 0.3 s and on for 0.4 s; the tip hides on the fifth switch-off, at about
	/// 3.3 s.
	/// </summary>
	private float tipFlashDelayOn = 0.4f;
	private float tipFlashDelayOff = 0.3f;
	private float tipFlashDelay = 0.5f;
	private float tipFlashTimer = 0.0f;
	private bool tipFlashOn = true;
	private bool tipVisible = true;
	private int tipFlashCount = 0;
	private int tipFlashMaxCount = 4;

	private float terrainMarkerXPos = 0.0f;
	private float screenXBuffer = 0.0f;
	/// <summary>
	/// Right edge of the last placed slice; the next recycled water slice is placed here.
	/// </summary>
	private float lastSliceXPos = 0.0f;
	private bool chuteOpen = false;
	
	private bool gameOverMode = false;
	
	private float restartTimer = 0.0f;
	/// <summary>
	/// restartDelay is the wait between a death and ShowGameOver; chuteDelay is the least time an
	/// opened chute stays open before a released press closes it.
	/// </summary>
	private float restartDelay = 2.0f;
	private float chuteTimer = 0.0f;
	private float chuteDelay = 0.25f;
	private float chuteTimePerClick = 0.5f;
	
	/// <summary>
	/// Counts every chute activation this round, including taps while it is already open; stored at
	/// game over, it decides in the next round's Start whether the parachute tip shows.
	/// </summary>
	private int activatedParachuteCount = 0;
	
	/// <summary>
	/// While set, Update skips whole frames for disableButtonsForAdsDelay seconds after an ad is
	/// shown, so taps then reach no button.
	/// </summary>
	private bool disableButtonsForAds = false;
	
	private float disableButtonsForAdsTimer = 0.0f;
	private float disableButtonsForAdsDelay = 0.5f;
	
	private	bool pauseMenuMode = false;
	
	/// <summary>
	/// A pressed button is tinted with buttonDownColor by ButtonDown and restored to buttonUpColor
	/// by ButtonUpAllButtons buttonDownDelay seconds later.
	/// </summary>
	private Color buttonUpColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	private Color buttonDownColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
	private float buttonDownTimer = 0.0f;
	private bool buttonDown = false;
	private float buttonDownDelay = 0.2f;
	
	/// <summary>
	/// Kept so OnChuteClose can restore the death pose rather than the normal frame after a deadly
	/// hit.
	/// </summary>
	private PlayerScript.PlayerAnimation currentDeathFrame = PlayerScript.PlayerAnimation.FRAME_DEAD;
	
	/// <summary>
	/// Set by OnHitDeadlyObject; it stops chute use, keeps the frog moving through the death arc
	/// during the wait, and stops a later water hit from counting as a second death.
	/// </summary>
	private bool hitDeadlyObject = false;
	
	private bool editorPause = false;
	
	/// <summary>
	/// Stays false until one full gameplay pass has run, so modal screens and the editor pause let
	/// the first frame through the gameplay branch before they start blocking it.
	/// </summary>
	private bool firstFrameDrawn = false;
	
	/// <summary>
	/// Distance the frog must get past the oldest water slice before that slice is recycled.
	/// </summary>
	private float offscreenScrollBuffer = 8.0f;
	
	/// <summary>
	/// Clones of turtleIcon, one per turtle owned, laid out by CreateTurtleIcons and hidden one by
	/// one in UpdateTurtle.
	/// </summary>
	private Transform[] turtleIcons;
	
	private bool upDown = false;

	// Use this for initialization
	void Start () {
		// Start caches components, lays out the HUD, builds every pool, places the first terrain,
		// then picks at most one of the tips or the turtle popup for this round.
		scoreTextMesh = scoreText.GetComponent<TextMesh>();
		scoreTextShadowMesh = scoreTextShadow.GetComponent<TextMesh>();
		
		bestScoreTextMesh = bestScoreText.GetComponent<TextMesh>();
		bestScoreTextShadowMesh = bestScoreTextShadow.GetComponent<TextMesh>();
		
		scoreTextMesh.text = string.Empty;
		scoreTextShadowMesh.text = string.Empty;
		
		bestScoreTextMesh.text = string.Empty;
		bestScoreTextShadowMesh.text = string.Empty;
		
		GlobalSettings.RefreshFuseParameters();
		
		// First game only: the starting flies are granted once, and the applied flag stops a
		// second grant even while the played count stays zero.
		if (GlobalSettings.GetNumberOfGamesPlayed() == 0) {
			if (!GlobalSettings.GetAppliedInitFlies()) {
				GlobalSettings.SetAppliedInitFlies();
				GlobalSettings.AddFlies(GlobalSettings.startFlyCount);
			}
		}
		
		gravityForce = normalGravityForce;
		
		bestScore = GlobalSettings.GetBestScore();
		
		Helpers.HideItem(parachuteTipIngame);
		Helpers.HideItem(eelTipIngame);
		Helpers.HideItem(scorpionTipIngame);
		
		Helpers.HideItem(scorpionTipIngame);
		
		// Slice spacing must match the water template's width so that recycled slices butt up
		// against each other.
		ground1SliceWidth = groundWaterMaster.localScale.x;
		
		moveVelocity.x = startXVelocity;
		
		// This size also sets the water, platform, cloud and fly rings, so the number of clouds or
		// land pieces alive at once equals the number of water slices.
		int numSliceBuffer = 5;
		
		//this is how many objects are created that we recycle while travelling
		//so basically this is the recycled amount, to save us destroying and
		//instantiating new gameObjects
		eelBuffer = new Eel[4];
		spearBuffer = new Spear[6];
		fireBuffer = new Fire[6];
		scorpionBuffer = new Scorpion[2];
		platformBuffer = new Platform[numSliceBuffer];
		cloudPool = new Cloud[numSliceBuffer];
		flyBuffer = new Fly[numSliceBuffer];
		
		waterSliceBuffer = new Transform[numSliceBuffer];
		
		groundPool = new Ground[5];
		groundPoolLHS = new Ground[3];
		groundPoolRHS = new Ground[3];
		
		// segmentsAdded counts only recycled slices, so the five first-run slices are subtracted;
		// with segmentsBeforeLandStarts of 12, land begins on the eighth recycle. Negative results
		// are clamped to zero.
		segmentNextLand = GlobalSettings.segmentsBeforeLandStarts - waterSliceBuffer.Length;
		
		if (segmentNextLand < 0) {
			segmentNextLand = 0;
		}

		mainCamera = Camera.main;
		mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y + cameraYOffset, mainCamera.transform.position.z);
		
		Helpers.HideItem(gameOverParent);
		Helpers.HideItem(pauseMenuParent);
		
		// HUD items are placed relative to screen corners through the main camera, so they keep
		// their place whatever the aspect ratio.
		Helpers.SetTransformRelativeToCorner(Helpers.GUICorner.CORNER_TOP_LEFT, 0.5f, 0.5f, pauseButton, mainCamera);
		Helpers.SetTransformRelativeToCorner(Helpers.GUICorner.CORNER_TOP_LEFT, 1.2f, 0.5f, turtleIcon, mainCamera);
		
		Helpers.SetTransformRelativeToCorner(Helpers.GUICorner.CORNER_TOP_RIGHT, 0.9f, 0.45f, scoreText.transform, mainCamera);
		Helpers.SetTransformRelativeToCorner(Helpers.GUICorner.CORNER_TOP_RIGHT, 0.5f, 0.45f, flyScoreIcon.transform, mainCamera);
		Helpers.SetTransformRelativeToCorner(Helpers.GUICorner.CORNER_TOP_RIGHT, 0.4f, 1.1f, bestScoreText.transform, mainCamera);

		thePlayerScript = playerFrog.GetComponent<PlayerScript>();
		
		sharkScriptObject = sharkGameObject.GetComponent<Shark>();
		
		DateTime timeNow = DateTime.Now;
		
		// Local hours 5 to 19 count as day; from 20:00 to 4:59 the night background is kept.
		if (timeNow.Hour < 20 && timeNow.Hour > 4) {
			SetNightMode(false);
		}
		else {
			SetNightMode(true);
		}
		
		// The pools must exist before CreateNextTerrainSections(true), which positions the water
		// slices and takes clouds and flies from them.
		InitFlies();
		InitClouds();
		InitWater();
		InitGround();
		InitEels();
		InitSpears();
		InitFires();
		InitScorpions();
		// The scorpion template is disabled after InitScorpions has cloned it.
		scorpionMaster.DisableScorpion();
		
		
		
		// First run: lays all five water slices with clouds and sets lastSliceXPos and
		// firstGroundSlice for later recycling.
		CreateNextTerrainSections(true);
		
		RefreshScoreText();

		// The templates are hidden only after InitFlies through InitScorpions have cloned them.
		Helpers.HideItem(eelMaster.transform);
		Helpers.HideItem(fireMaster.transform);
		Helpers.HideItem(flyMaster.transform);
		Helpers.HideItem(spearMaster.transform);
		Helpers.HideItem(cloudMaster.transform);
		Helpers.HideItem(scorpionMaster.transform);
		Helpers.HideItem(popupTurtleParent);
		Helpers.HideItem(turtleIcon);
		
		Vector3 cloudStartPos = new Vector3(playerFrog.position.x + 3, playerFrog.position.y, cloudMaster.transform.position.z);

		char[] unityVersionTmp = Application.unityVersion.ToCharArray();
		
		// Reads the characters at positions 0, 2 and 4 of the version string as digits by
		// subtracting the code of '0'; a version starting "4.6.1" gives 461.
		unityVersion = (unityVersionTmp[0] - 48) * 100 + (unityVersionTmp[2] - 48) * 10 + (unityVersionTmp[4] - 48);
		
		// Where posting is unsupported, the share button is moved far out of view instead of being
		// hidden.
		if (!iOS_PostToServices.CanPostToActivity()) {
			gameOverShareButton.localPosition = new Vector3(-99999.0f, -99999.0f, -99999.0f);
		}
		
		// At most one tip is shown per round, in the order eel death, scorpion death, parachute
		// reminder. The eel and scorpion tips appear once ever, the parachute tip while the last
		// round had no chute use and it has been shown fewer than four times.
		if (GlobalSettings.diedByEelLastGame) {
			GlobalSettings.diedByEelLastGame = false;
			
			if (!GlobalSettings.GetHasShownEelTip()) {
				GlobalSettings.SetHasShownEelTip();
				Helpers.ShowItem(eelTipIngame);
				showingEelIngameTip = true;
				
				string eventType = "EEL_TIP";
				string paramType = "NULL_PARAM";
				string paramValue = "NULL_VALUE";
				
				Dictionary<string, int> tempProps = new Dictionary<string, int>();
				tempProps.Add("TIMES_PLAYED", GlobalSettings.GetNumberOfGamesPlayed());
				tempProps.Add("BEST_SCORE", GlobalSettings.GetBestScore());
				tempProps.Add("FLY_COUNT", GlobalSettings.GetFlyCount());
				
				Helpers.RegisterAppEventWithParameters(eventType, paramType, paramValue, tempProps);
			}
		}
		else if (GlobalSettings.diedByScorpionLastGame) {
			GlobalSettings.diedByScorpionLastGame = false;
			
			if (!GlobalSettings.GetHasShownScorpionTip()) {
				GlobalSettings.SetHasShownScorpionTip();
				Helpers.ShowItem(scorpionTipIngame);
				showingScorpionIngameTip = true;
				
				string eventType = "SCORPION_TIP";
				string paramType = "NULL_PARAM";
				string paramValue = "NULL_VALUE";
				
				Dictionary<string, int> tempProps = new Dictionary<string, int>();
				tempProps.Add("TIMES_PLAYED", GlobalSettings.GetNumberOfGamesPlayed());
				tempProps.Add("BEST_SCORE", GlobalSettings.GetBestScore());
				tempProps.Add("FLY_COUNT", GlobalSettings.GetFlyCount());
				
				Helpers.RegisterAppEventWithParameters(eventType, paramType, paramValue, tempProps);
			}
		}
		else if (GlobalSettings.GetTimesUsedParachuteLastGame() == 0 && GlobalSettings.GetTimesShownParachuteTip() < 4) {
			GlobalSettings.ShownParachuteTip();
			Helpers.ShowItem(parachuteTipIngame);
			showingParachuteIngameTip = true;
			
			string eventType = "PARACHUTE_TIP";
			string paramType = "TIMES_SHOWN";
			// Sent after ShownParachuteTip, so the value already includes this showing.
			string paramValue = string.Empty + GlobalSettings.GetTimesShownParachuteTip();
			
			Dictionary<string, int> tempProps = new Dictionary<string, int>();
			tempProps.Add("TIMES_PLAYED", GlobalSettings.GetNumberOfGamesPlayed());
			tempProps.Add("BEST_SCORE", GlobalSettings.GetBestScore());
			tempProps.Add("FLY_COUNT", GlobalSettings.GetFlyCount());
			
			Helpers.RegisterAppEventWithParameters(eventType, paramType, paramValue, tempProps);
		}
		
		// The game-over panel shows the chosen frog through a texture loaded by name with the
		// frog's index appended.
		int currentFrog = GlobalSettings.GetCurrentFrog();
		gameOverScoreFrog.renderer.material.mainTexture = (Texture2D)Resources.Load("FROG_STAND_" + currentFrog, typeof(Texture2D));
		
		// The turtle offer is only considered when no tip is up, so the two never share the
		// screen.
		if (!showingParachuteIngameTip && !showingEelIngameTip && !showingScorpionIngameTip && GlobalSettings.CheckIfShowTurtlePopup()) {
			soundMusic.audio.Pause();
			
			Helpers.ShowItem(popupTurtleParent);
			soundTurtlePopup.audio.Play();
		
			popupTurtlePriceText.GetComponent<TextMesh>().text = string.Empty + GlobalSettings.turtleOfferPrice;
			
			showingTurtlePopup = true;
			
			// Cleared on each showing; it is set only when the player taps Get it without enough
			// flies.
			GlobalSettings.redirectToShopCantAffordTurtle = false;
		}
		
		// Music starts only when nothing modal is showing; the tip and popup handlers start it
		// when they close.
		if (!showingTurtlePopup && !showingParachuteIngameTip && !showingEelIngameTip && !showingScorpionIngameTip) {
			if (GlobalSettings.musicEnabled) {
				soundMusic.audio.Play();
			}
		}
		else {
			soundMusic.audio.Stop();
		}
		
		// Turtle icons are built even while the popup is open; closing it or buying builds them
		// again from the updated count.
		CreateTurtleIcons();
	}
	
	/// <summary>
	/// Writes the same text into each mesh and its shadow so the pair stays in step; called from
	/// Start and on every fly caught.
	/// </summary>
	private void RefreshScoreText() {
		scoreTextMesh.text = string.Empty + currentScore;
		scoreTextShadowMesh.text = string.Empty + currentScore;
		
		bestScoreTextMesh.text = "BEST: " + bestScore;
		bestScoreTextShadowMesh.text = "BEST: " + bestScore;
	}
	
	/// <summary>
	/// Only the background that does not apply is hidden; the other is left as the scene has it.
	/// </summary>
	private void SetNightMode(bool nightMode) {
		if (nightMode) {
			Helpers.HideItem(backgroundDay);
		}
		else {
			Helpers.HideItem(backgroundNight);
		}
	}
	
	private void CreateNextTerrainSections() {
		CreateNextTerrainSections(false);
	}
	
	/// <summary>
	/// Each subscription here has a matching removal in OnDisable; the Fuse handler is added and
	/// removed only when fuseEnabled is set.
	/// </summary>
	private void OnEnable() {
		UpsightManager.contentDidDisplayEvent += PlayHavenContentShown;
		UpsightManager.contentDismissedEvent += PlayHavenContentDismissed;
		UpsightManager.contentRequestFailedEvent += PlayHavenContentRequestFailedEvent;
		
		if (GlobalSettings.fuseEnabled) {
			FuseAPI.AdAvailabilityResponse += AdAvailabilityResponse;
		}
		
		ChartboostAndroidManager.didFinishInterstitialEvent += ChartboostClosed;
	}
	
	private void OnDisable() {
		UpsightManager.contentDidDisplayEvent -= PlayHavenContentShown;
		UpsightManager.contentDismissedEvent -= PlayHavenContentDismissed;
		UpsightManager.contentRequestFailedEvent -= PlayHavenContentRequestFailedEvent;
		
		if (GlobalSettings.fuseEnabled) {
			FuseAPI.AdAvailabilityResponse -= AdAvailabilityResponse;
		}
		
		ChartboostAndroidManager.didFinishInterstitialEvent -= ChartboostClosed;
	}
	
	private void ChartboostShown(string location) {
	}
	
	/// <summary>
	/// Undoes any pause applied while an ad was up by restoring normal game speed.
	/// </summary>
	private void ChartboostClosed(string location, string secondParam) {
		Time.timeScale = 1.0f;
	}

	/// <summary>
	/// Next step of the game-over waterfall when the Upsight request fails. Fuse is asked next if
	/// still allowed, and its answer arrives in AdAvailabilityResponse; otherwise a cached
	/// Chartboost ad is shown, and failing that a ready AdMob interstitial, with a fresh one
	/// requested right after display.
	/// </summary>
	private void PlayHavenContentRequestFailedEvent(string placementID, string error) {
		Debug.Log("------------------------ PLAYHAVEN CONTENT REQUEST FAILED EVENT HERE");
		
		if (allowFuseWaterfall && GlobalSettings.includeFuseInWaterfallGameOver && GlobalSettings.fuseEnabled) {
			FuseAPI.CheckAdAvailable();
			allowFuseWaterfall = false;
		}
		else if (allowChartboostWaterfall && GlobalSettings.includeChartboostInWaterfallGameOver) {
			if (Helpers.HasCachedChartboostAd(GlobalSettings.CHARTBOOST_AD_GAMEOVERLEVEL)) {
				disableButtonsForAds = true;
				Helpers.ShowChartboostAd(GlobalSettings.CHARTBOOST_AD_GAMEOVERLEVEL);
			}
			else {
				if (AdMobAndroid.isInterstitalReady()) {
					AdMobAndroid.displayInterstital();
					AdMobAndroid.requestInterstital("ca-app-pub-0000000000000000/0000000000");
				}
			}
		}
	}
	
	/// <summary>
	/// Upsight content freezes the game while shown, so dismissal restores time; a back-button
	/// dismissal also preloads the main_menu_2 placement.
	/// </summary>
	private void PlayHavenContentDismissed(string placementID, string dismissType) {
		Time.timeScale = 1.0f;
		
		Debug.Log("------------------------ PLAYHAVEN DISMISSED TYPE STRING:" + dismissType + " FOR PLACEMENT:" + placementID);
		
		if (dismissType.ToLower().Equals("backbutton")) {
			Upsight.preloadContentRequest("main_menu_2", null);
		}
	}
	
	/// <summary>
	/// Freezes all time-scaled updates while Upsight content is on screen.
	/// </summary>
	private void PlayHavenContentShown(string placementID) {
		Time.timeScale = 0.0f;
	}

	/// <summary>
	/// Answer to FuseAPI.CheckAdAvailable. It is ignored while a button press is still being shown;
	/// if an ad is ready it is shown and input is blocked, otherwise the waterfall moves on to
	/// Chartboost.
	/// </summary>
	private void AdAvailabilityResponse(int isAdAvailable, int hasError)
	{
		if (buttonDown) {
			return;
		}
		
		if (isAdAvailable == 1){
			GlobalSettings.fuseController.LogOutput("Ad Available");
			if (!buttonDown && GlobalSettings.fuseEnabled) {
				disableButtonsForAds = true;
				FuseAPI.ShowAd();
			}
		}else{
			GlobalSettings.fuseController.LogOutput("No Ad");
			// ShowChartboostAd is called whether or not an ad is cached, but input is blocked only
			// when one is; the Chartboost gate is then closed for the round.
			if (allowChartboostWaterfall && GlobalSettings.includeChartboostInWaterfallGameOver) {
				if (Helpers.HasCachedChartboostAd(GlobalSettings.CHARTBOOST_AD_GAMEOVERLEVEL)) {
					disableButtonsForAds = true;
				}
				Helpers.ShowChartboostAd(GlobalSettings.CHARTBOOST_AD_GAMEOVERLEVEL);
				allowChartboostWaterfall = false;
			}
		}	
	}
	
	IEnumerator CaptureScreen() {
		// Waiting for the end of the frame lets the capture see the fully rendered frame.
		yield return new WaitForEndOfFrame();
		
		// The banner is taken down before the capture and recreated afterwards under the same
		// conditions used when a death is detected.
		AdMobAndroid.destroyBanner();
		
		texCaptureScreen = ScreenCapture.Capture();
		
		capturedOnceAlready = true;
		finishedCapture = true;
		
		if (!GlobalSettings.HasRemovedAds() && GlobalSettings.showAdmobAds == 1) {
			AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, AdMobAdPlacement.BottomCenter);
		}
	}
	
	Texture2D texCaptureScreen;
	
	/// <summary>
	/// Places terrain in slices of ground1SliceWidth. The first run lays every water slice; each
	/// later call recycles the oldest and fills its right edge. With width 3 and lastSliceXPos 0,
	/// the first run puts slices at 0, 3, 6, 9 and 12, clouds at 6, 9, 12 and 15, and leaves
	/// lastSliceXPos at 15.
	/// </summary>
	private void CreateNextTerrainSections(bool firstRun) {
		float sliceXPos = lastSliceXPos;
		
		float sliceYPos = groundWaterMaster.transform.position.y;
		float sliceZPos = groundWaterMaster.transform.position.z;
		
		float groundSliceYPos = ground2SliceMaster.transform.position.y;
		float groundZPos = groundWaterMaster.transform.position.z + 0.5f;
		
		if (firstRun) {
			for (int i = 0; i < waterSliceBuffer.Length; i++) {
				waterSliceBuffer[i].position = new Vector3(sliceXPos, sliceYPos, sliceZPos);
				
				sliceXPos += ground1SliceWidth;

				// Every slice except the first gets a cloud at its right edge, so the frog starts
				// over water with the first cloud one slice ahead.
				if (i == 1)
                {					
					AddRandomCloud(new Vector3(sliceXPos, GetRandomCloudYPos(), cloudMaster.transform.position.z));
				}
                else if (i > 1)
                {
					AddRandomCloud(new Vector3(sliceXPos, GetRandomCloudYPos(), cloudMaster.transform.position.z));
				}
			}
		}
		else {
			// The oldest slice at index 0 jumps to the far end; the loop shifts the rest down so
			// index 0 is again the oldest and the moved slice sits last.
			waterSliceBuffer[0].position = new Vector3(sliceXPos, sliceYPos, sliceZPos);
			sliceXPos += ground1SliceWidth;
			
			Transform firstObject = waterSliceBuffer[0];
			
			for (int i = 1; i < waterSliceBuffer.Length; i++) {
				waterSliceBuffer[i - 1] = waterSliceBuffer[i];
			}
			
			waterSliceBuffer[waterSliceBuffer.Length - 1] = firstObject;
			
			// Compared for equality, so a land stretch starts only on the exact recycle where the
			// count reaches segmentNextLand; AddGround sets the next target when a stretch ends.
			if (segmentsAdded == segmentNextLand) {
				currentGroundSegment = 0;
				addingGroundSection = true;
				
				// Stretch length grows with score. The integer Random.Range excludes its upper
				// bound, so the ranges are 5, 8 to 11, 10 to 14, 10 to 17 and 12 to 23 pieces.
				if (currentScore < 20) {
					groundSegmentsLength = 5;
				}
				else if (currentScore < 50) {
					groundSegmentsLength = Random.Range(8, 12);
				}
				else if (currentScore < 100) {
					groundSegmentsLength = Random.Range(10, 15);
				}
				else if (currentScore < 150) {
					groundSegmentsLength = Random.Range(10, 18);
				}
				else {
					groundSegmentsLength = Random.Range(12, 24);
				}
			}
			
			// Land waits while the previous slot was a dark cloud or an eel: a cloud goes there
			// instead and currentGroundSegment does not advance, so the stretch only starts later.
			if (addingGroundSection && currentGroundSegment < groundSegmentsLength && !lastWasDarkCloud && !lastWasEel) {
				AddGround(new Vector3(sliceXPos, ground2SliceMaster.transform.position.y, ground2SliceMaster.transform.position.z), true);
			}
			else {				
				AddRandomCloud(new Vector3(sliceXPos, GetRandomCloudYPos(), cloudMaster.transform.position.z));
			}
			
			segmentsAdded++;
		}
		
		lastSliceXPos = sliceXPos;
		
		// Index 0 now holds the oldest slice, which the next recycle check measures against.
		firstGroundSlice = waterSliceBuffer[0].transform;
	}
	
	/// <summary>
	/// Uses the integer overload of Random.Range, so the result is one of 0.0, 0.1 up to 0.9.
	/// </summary>
	private float GetRandomCloudYPos() {
		float ranVal = Random.Range(0, 10);
		return ranVal / 10.0f;
	}
	
	private void CheckForSharkAttack() {
		// When the shark's x reaches the frog's, the shark is snapped to the frog's x, its attack
		// starts, and all eels are grounded.
		if (sharkScriptObject.transform.position.x >= playerFrog.transform.position.x) {
			sharkScriptObject.transform.position = new Vector3(playerFrog.transform.position.x, sharkScriptObject.transform.position.y, sharkScriptObject.transform.position.z);
			sharkScriptObject.StartAttack();
			GroundAllEels();
		}
	}
	
	/// <summary>
	/// Counts one flash each time the finger switches off; once the count passes tipFlashMaxCount
	/// the whole tip hides instead of toggling again.
	/// </summary>
	private void UpdateTip() {
		tipFlashTimer += Time.deltaTime;
		
		if (tipFlashTimer >= tipFlashDelay) {
			tipFlashTimer = 0.0f;
			
			if (tipFlashOn) {
				tipFlashCount++;
				
				if (tipFlashCount > tipFlashMaxCount) {
					HideTip();
					return;
				}
				
				Helpers.HideItem(popupTipFinger);
				tipFlashDelay = tipFlashDelayOff;
			}
			else {
				Helpers.ShowItem(popupTipFinger);
				tipFlashDelay = tipFlashDelayOn;
			}
			
			tipFlashOn = !tipFlashOn;
		}
	}
	
	private void HideTip() {
		Helpers.HideItem(popupTip);
		Helpers.HideItem(popupTipFinger);
		
		tipVisible = false;
	}
	
	/// <summary>
	/// Decides what a gameplay tap does. The first tap also starts the shark, a tap while attached
	/// to a cloud releases it and jumps, and any tap while jumping or falling opens the chute
	/// instead. A jump sets upward speed to jumpForce; with gravity 22, a rise at 7 lasts about
	/// 0.32 s before OnFallStart.
	/// </summary>
	private void Jump() {
		if (tipVisible) {
			HideTip();
		}
		
		if (firstJump) {
			sharkScriptObject.StartShark();
			firstJump = false;
		}
		
		bool jumpedCloud = false;
		
		// Releasing every cloud the frog is attached to clears lockedToCloud, so UpdateMovement
		// applies gravity from the same frame.
		if (lockedToCloud) {
			for (int i = 0; i < platformBuffer.Length; i++) {
				if (platformBuffer[i] != null) {
					if (platformBuffer[i].GetLockedToPlatform()) {
						platformBuffer[i].SetLockedToPlatform(false, playerFrog);
						jumpedCloud = true;
						lockedToCloud = false;
					}
				}
			}
			
		}
		
		
		if (jumping && !jumpedCloud) {
			OnChuteOpen();
			return;
		}
		
		if (falling || jumping) {
			OnChuteOpen();
			return;
		}
		
		jumping = true;
		
		moveVelocity.y = jumpForce;
		
		soundJump.audio.Play();
		
		thePlayerScript.SetFrame(PlayerScript.PlayerAnimation.FRAME_JUMP, true);
	}
	
	/// <summary>
	/// Called from UpdateMovement once vertical speed turns negative; from here CheckLandCollision
	/// may detect land.
	/// </summary>
	private void OnFallStart() {
		falling = true;
		jumping = false;
	}

	/// <summary>
	/// Runs once, after the post-death delay. It saves the best score and round counters, grants
	/// the caught flies as currency, fills in the game-over panel, logs analytics and starts the
	/// interstitial waterfall; clearing waitingForGameOver and setting gameOverMode hands later
	/// frames to UpdateGameOver.
	/// </summary>
	private void ShowGameOver() {		
		int testBestScore = GlobalSettings.GetBestScore();
		
		if (bestScore > testBestScore) {
			GlobalSettings.SetBestScore(bestScore);
		}
		
		GlobalSettings.numberOfGamesPlayedThisSession += 1;
			
		GlobalSettings.SetTimesUsedParachuteLastGame(activatedParachuteCount);
		
		// A first-time player's first game over closes every ad gate; otherwise
		// CheckCanShowInterstitialGameOver opens or closes all four together.
		if (GlobalSettings.IsFirstTimePlayer()) {
			GlobalSettings.SetIsNotFirstTimePlayer();
			
			allowChartboostWaterfall = false;
			allowFuseWaterfall = false;
			allowPlayHavenWaterfall = false;
			allowAdmobInterstitialWaterfall = false;
		}
		else {
			if (GlobalSettings.CheckCanShowInterstitialGameOver()) {
				allowChartboostWaterfall = true;
				allowFuseWaterfall = true;
				allowPlayHavenWaterfall = true;
				allowAdmobInterstitialWaterfall = true;
			}
			else {
				allowChartboostWaterfall = false;
				allowFuseWaterfall = false;
				allowPlayHavenWaterfall = false;
				allowAdmobInterstitialWaterfall = false;
			}
		}

		// The score is the number of flies caught, so it is added straight to the fly currency.
		GlobalSettings.AddFlies(currentScore);
		
		gameOverScore3DText.GetComponent<TextMesh>().text = string.Empty + currentScore;
		gameOverScore3DTextShadow.GetComponent<TextMesh>().text = string.Empty + currentScore;
		
		// newBestScore is set in CheckCloudCollision only when a catch pushes the score past the
		// best loaded at Start.
		if (newBestScore) {
			gameOverBestScore3DText.GetComponent<TextMesh>().text = "NEW BEST: " + bestScore;
			gameOverBestScore3DTextShadow.GetComponent<TextMesh>().text = "NEW BEST: " + bestScore;
		}
		else {
			gameOverBestScore3DText.GetComponent<TextMesh>().text = "BEST SCORE: " + bestScore;
			gameOverBestScore3DTextShadow.GetComponent<TextMesh>().text = "BEST SCORE: " + bestScore;
		}
		
		waitingForGameOver = false;
		gameOverMode = true;
		
		Helpers.ShowItem(gameOverParent);
		
		GlobalSettings.IncrementNumberOfGamesPlayed();
		
		// The shop counter badge shows only if some frog not yet bought is affordable now.
		if (HasEnoughCoinsToPurchaseAnItem()) {
			Helpers.ShowItem(shopCounterEndgameMenu);
		}
		else {
			Helpers.HideItem(shopCounterEndgameMenu);
		}
		
		string playCount = GlobalSettings.GetPlayCountAsParamText();
		
		string gameOverEvent = "GAME_OVER";
		string gameOverParam = "CAUSE_DEATH";
		string gameOverValue = deathCause;

		Dictionary<string, int> tempProps = new Dictionary<string, int>();
		tempProps.Add("TIMES_PLAYED", GlobalSettings.GetNumberOfGamesPlayed());
		tempProps.Add("BEST_SCORE", GlobalSettings.GetBestScore());
		tempProps.Add("FLY_COUNT", GlobalSettings.GetFlyCount());
		
		Helpers.RegisterAppEventWithParameters(gameOverEvent, gameOverParam, gameOverValue, tempProps);

		string gameOverEvent2 = "GAME_OVER";
		string gameOverParam2 = "TOTAL_GAMES";
		string gameOverValue2 = playCount;
		
		tempProps = new Dictionary<string, int>();
		tempProps.Add("BEST_SCORE", GlobalSettings.GetBestScore());
		tempProps.Add("FLY_COUNT", GlobalSettings.GetFlyCount());
		
		Helpers.RegisterAppEventWithParameters(gameOverEvent2, gameOverParam2, gameOverValue2, tempProps);
		
		
		Debug.Log("***************** ERE 0 ***************");
		
		// Only the first eligible source is tried here; the rest are reached through the failure
		// and availability callbacks.
		if (GlobalSettings.GetShowInterstitials()) {
			Debug.Log("***************** ERE 0.2 ***************");
			if (GlobalSettings.includePlayHavenInWaterfallGameOver && allowPlayHavenWaterfall) {
				Debug.Log("***************** ERE 1 ***************");
				Upsight.sendContentRequest("game_over_2", false, true, null);
			}
			else if (GlobalSettings.includeFuseInWaterfallGameOver && allowFuseWaterfall && GlobalSettings.fuseEnabled) {
				Debug.Log("***************** ERE 2 ***************");
				FuseAPI.CheckAdAvailable();
			}
			else if (allowChartboostWaterfall && GlobalSettings.includeChartboostInWaterfallGameOver && Helpers.HasCachedChartboostAd(GlobalSettings.CHARTBOOST_AD_GAMEOVERLEVEL)) {
				Debug.Log("***************** ERE 3 ***************");
				disableButtonsForAds = true;
				Helpers.ShowChartboostAd(GlobalSettings.CHARTBOOST_AD_GAMEOVERLEVEL);
				Debug.Log("***************** ERE 4 ***************");
				allowChartboostWaterfall = false;
			}
			else if (allowAdmobInterstitialWaterfall) {
				// A new AdMob interstitial is requested whether or not one was shown, so a later
				// round can use it.
				if (AdMobAndroid.isInterstitalReady()) {
					Debug.Log("***************** ERE 5b ***************");
					AdMobAndroid.displayInterstital();
					AdMobAndroid.requestInterstital("ca-app-pub-0000000000000000/0000000000");
				}
				else {
					AdMobAndroid.requestInterstital("ca-app-pub-0000000000000000/0000000000");
				}
			}
		}
	}
	
	/// <summary>
	/// Returns true as soon as any frog not yet bought costs no more than the current flies; 40
	/// flies against an unbought frog priced at 30 gives true.
	/// </summary>
	private bool HasEnoughCoinsToPurchaseAnItem() {
		float flyCount = GlobalSettings.GetFlyCount();
		
		for (int i = 0; i < GlobalSettings.numberOfFrogsToPurchase; ++i) {
			if (!GlobalSettings.HasPurchasedItem(i)) {
				if (GlobalSettings.GetFrogPrices()[i] <= flyCount) {
					return true;
				}
			}
		}
		
		return false;
	}
	
	
	
	/// <summary>
	/// Pausing stops the shark and music; gameplay stops because Update sends every frame to
	/// UpdatePauseMenu while pauseMenuMode is set.
	/// </summary>
	private void ShowPauseMenu() {
		pauseMenuMode = true;
		
		Helpers.ShowItem(pauseMenuParent);
		
		sharkScriptObject.Pause();
		
		soundMusic.audio.Pause();
		
		if (HasEnoughCoinsToPurchaseAnItem()) {
			Helpers.ShowItem(shopCounterPopupMenu);
		}
		else {
			Helpers.HideItem(shopCounterPopupMenu);
		}
	}
	
	/// <summary>
	/// Resuming restarts the shark and, if enabled, the music from where it paused.
	/// </summary>
	private void HidePauseMenu() {
		pauseMenuMode = false;
		
		Helpers.HideItem(pauseMenuParent);
		
		sharkScriptObject.Resume();
		
		if (GlobalSettings.musicEnabled) {
			soundMusic.audio.Play();
		}
	}
	
	/// <summary>
	/// Called from Update buttonDownDelay seconds after a press to restore the listed buttons'
	/// colour and clear the timer.
	/// </summary>
	private void ButtonUpAllButtons() {
		pauseButton.renderer.material.color = buttonUpColor;
		
		gameOverShareButton.renderer.material.color = buttonUpColor;
		
		pauseMenuResumeButton.renderer.material.color = buttonUpColor;
		
		gameOverRateButton.renderer.material.color = buttonUpColor;
		
		gameOverShopButton.renderer.material.color = buttonUpColor;
		
		gameOverMenuButton.renderer.material.color = buttonUpColor;
		
		pauseMenuRateButton.renderer.material.color = buttonUpColor;
		
		pauseMenuShopButton.renderer.material.color = buttonUpColor;
		
		buttonDownTimer = 0.0f;
	}
	
	/// <summary>
	/// Handles the turtle offer modal. Close rebuilds the icons and starts the music. Get it buys
	/// the pack when the fly count covers turtleOfferPrice; otherwise it marks the shortfall and
	/// loads level 3.
	/// </summary>
	private void UpdateTurtlePopup() {
		if (Input.GetMouseButtonDown(0)) {
			if (Helpers.CheckButtonHit(popupTurtleCloseButton)) {
				if (GlobalSettings.soundEnabled) {
					soundClick.audio.Play();
				}
				
				CreateTurtleIcons();
				
				showingTurtlePopup = false;
				Helpers.HideItem(popupTurtleParent);
				
				if (GlobalSettings.musicEnabled) {
					soundMusic.audio.Play();
				}
			}
			else if (Helpers.CheckButtonHit(popupTurtleGetitButton)) {
				Debug.Log("GETIT 1");
				
				if (GlobalSettings.soundEnabled) {
					soundClick.audio.Play();
				}
				
				Debug.Log("GETIT 2");
				
				// The purchase is paid from flies inside PurchaseTurtlePack; hasTurtle makes
				// Update run UpdateTurtle.
				if (GlobalSettings.GetFlyCount() >= GlobalSettings.turtleOfferPrice) {
					Debug.Log("GETIT 3");
					GlobalSettings.hasTurtle = true;
					showingTurtlePopup = false;
					
					GlobalSettings.PurchaseTurtlePack();
					
					EtceteraAndroid.showAlert("SUCCESS!", "You have purchased x3 Rescue Turtles!", "Done");
					
					if (GlobalSettings.soundEnabled) {
						soundPurchased.audio.Play();
					}
					
					string purchaseTurtleRange = string.Empty;
					int purchaseTurtleCount = GlobalSettings.GetTimesPurchasedTurtlePack();
					
					// Buckets the purchase count for analytics: counts up to 10 are sent as they
					// are, larger ones as ranges; 15 gives "11-20", 350 gives "Over 300".
					if (purchaseTurtleCount <= 10) {
						purchaseTurtleRange = string.Empty + purchaseTurtleCount;
					}
					else if (purchaseTurtleCount > 10 && purchaseTurtleCount <= 20) {
						purchaseTurtleRange = "11-20";
					}
					else if (purchaseTurtleCount > 20 && purchaseTurtleCount <= 30) {
						purchaseTurtleRange = "21-30";
					}
					else if (purchaseTurtleCount > 30 && purchaseTurtleCount <= 40) {
						purchaseTurtleRange = "31-40";
					}
					else if (purchaseTurtleCount > 40 && purchaseTurtleCount <= 50) {
						purchaseTurtleRange = "41-50";
					}
					else if (purchaseTurtleCount > 50 && purchaseTurtleCount <= 80) {
						purchaseTurtleRange = "51-80";
					}
					else if (purchaseTurtleCount > 80 && purchaseTurtleCount <= 120) {
						purchaseTurtleRange = "81-120";
					}
					else if (purchaseTurtleCount > 120 && purchaseTurtleCount <= 150) {
						purchaseTurtleRange = "121-150";
					}
					else if (purchaseTurtleCount > 150 && purchaseTurtleCount <= 200) {
						purchaseTurtleRange = "151-200";
					}
					else if (purchaseTurtleCount > 200 && purchaseTurtleCount <= 300) {
						purchaseTurtleRange = "201-300";
					}
					else if (purchaseTurtleCount > 300) {
						purchaseTurtleRange = "Over 300";
					}
					else {
						purchaseTurtleRange = "Undefined";
					}
					
					string buyTurtleEvent = "BUY_TURTLE";
					string buyTurtleParam = "TIMES_BOUGHT";
					string buyTurtleValue = purchaseTurtleRange;
					
					Dictionary<string, int> tempProps = new Dictionary<string, int>();
					tempProps.Add("BEST_SCORE", GlobalSettings.GetBestScore());
					tempProps.Add("FLY_COUNT", GlobalSettings.GetFlyCount());
					tempProps.Add("ACTUAL_TIMES_BOUGHT", purchaseTurtleCount);

					Helpers.RegisterAppEventWithParameters(buyTurtleEvent, buyTurtleParam, buyTurtleValue, tempProps);
				}
				else {
					Debug.Log("GETIT 4");
					
					popupTurtleGetitButton.renderer.material.color = buttonDownColor;
					
					// The flag travels to the loaded level; the return skips the closing steps
					// below, since this scene is being replaced.
					GlobalSettings.redirectToShopCantAffordTurtle = true;
					
					string playCountTurtle = GlobalSettings.GetPlayCountAsParamText();
			
					string buyTurtleRedirectEvent = "BUY_TURTLE_REDIRECT";
					string buyTurtleRedirectParam = "TOTAL_GAMES";
					string buyTurtleRedirectValue = playCountTurtle;
					
					Dictionary<string, int> tempProps = new Dictionary<string, int>();
					tempProps.Add("BEST_SCORE", GlobalSettings.GetBestScore());
					tempProps.Add("FLY_COUNT", GlobalSettings.GetFlyCount());
					tempProps.Add("TIMES_BOUGHT", GlobalSettings.GetTimesPurchasedTurtlePack());
					
					Helpers.RegisterAppEventWithParameters(buyTurtleRedirectEvent, buyTurtleRedirectParam, buyTurtleRedirectValue, tempProps);
					
					Application.LoadLevel(3);
					return;
				}
				
				Debug.Log("GETIT 5");
				
				// Icons are rebuilt so the new turtles appear in the HUD.
				CreateTurtleIcons();
				popupTurtleGetitButton.renderer.material.color = buttonDownColor;
				
				Helpers.HideItem(popupTurtleParent);
				
				if (GlobalSettings.musicEnabled) {
					soundMusic.audio.Play();
				}
			}
		}
	}
	
	/// <summary>
	/// The tip is modal until it is tapped itself, and taps elsewhere do nothing; the camera keeps
	/// following the frog in the meantime. The scorpion and eel tips below behave the same way.
	/// </summary>
	private void UpdateParachuteTip() {
		if (Input.GetMouseButtonDown(0)) {
			bool hit = Helpers.CheckButtonHit(parachuteTipIngame);
			
			if (hit) {
				if (GlobalSettings.soundEnabled) {
					soundClick.audio.Play();
				}
				
				Helpers.HideItem(parachuteTipIngame);
				showingParachuteIngameTip = false;
				
				if (GlobalSettings.musicEnabled) {
					soundMusic.audio.Play();
				}
			}
		}
		
		UpdateCamera();
	}
	
	private void UpdateScorpionTip() {
		if (Input.GetMouseButtonDown(0)) {
			bool hit = Helpers.CheckButtonHit(scorpionTipIngame);
			
			if (hit) {
				if (GlobalSettings.soundEnabled) {
					soundClick.audio.Play();
				}
				
				Helpers.HideItem(scorpionTipIngame);
				showingScorpionIngameTip = false;
				
				if (GlobalSettings.musicEnabled) {
					soundMusic.audio.Play();
				}
			}
		}
		
		UpdateCamera();
	}
	
	private void UpdateEelTip() {
		if (Input.GetMouseButtonDown(0)) {
			bool hit = Helpers.CheckButtonHit(eelTipIngame);
			
			if (hit) {
				if (GlobalSettings.soundEnabled) {
					soundClick.audio.Play();
				}
				
				Helpers.HideItem(eelTipIngame);
				showingEelIngameTip = false;
				
				if (GlobalSettings.musicEnabled) {
					soundMusic.audio.Play();
				}
			}
		}
		
		UpdateCamera();
	}
	
	/// <summary>
	/// Buttons are tested in a fixed order and the first hit wins. Main menu loads level 1, Resume
	/// closes the menu, the rate button opens rateAppUrl, and shop removes the banner and loads
	/// level 3.
	/// </summary>
	private void UpdatePauseMenu() {
		if (Input.GetMouseButtonDown(0)) {
			bool hit = Helpers.CheckButtonHit(pauseMenuMainMenuButton);
			
			if (hit) {
				ButtonDown(pauseMenuMainMenuButton);
				
				if (GlobalSettings.soundEnabled) {
					soundClick.audio.Play();
				}
				
				Application.LoadLevel(1);
				return;
			}
			
			hit = Helpers.CheckButtonHit(pauseMenuResumeButton);
			
			if (hit) {
				ButtonDown(pauseMenuResumeButton);
				
				if (GlobalSettings.soundEnabled) {
					soundClick.audio.Play();
				}
				
				HidePauseMenu();
				return;
			}
			
			hit = Helpers.CheckButtonHit(pauseMenuRateButton);
			
			if (hit) {
				if (GlobalSettings.soundEnabled) {
					soundClick.audio.Play();
				}
				
				Application.OpenURL(GlobalSettings.rateAppUrl);
				return;
			}
			
			hit = Helpers.CheckButtonHit(pauseMenuShopButton);
			
			if (hit) {
				ButtonDown(pauseMenuShopButton);
				
				if (GlobalSettings.soundEnabled) {
					soundClick.audio.Play();
				}
				
				AdMobAndroid.destroyBanner();
				
				Application.LoadLevel(3);
				return;
			}
			
		}
	}
	
	/// <summary>
	/// Tints the button and starts the buttonDownDelay countdown in Update, which later restores
	/// every button colour.
	/// </summary>
	private void ButtonDown(Transform theButton) {
		theButton.renderer.material.color = buttonDownColor;
		buttonDown = true;
	}
	
	// Update is called once per frame
	void Update () {
		// Order each frame: the escape key, the ad input block, editor keys, the button tint
		// timer, modal screens, tip flashing, hazards, the death wait, then either the game-over
		// buttons or the gameplay pass. Escape loads level 0 at once.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel(0);
			return;
		}
		
		// Every other step, including gameplay, is skipped until the block has run for longer than
		// disableButtonsForAdsDelay.
		if (disableButtonsForAds) {
			disableButtonsForAdsTimer += Time.deltaTime;
			
			if (disableButtonsForAdsTimer > disableButtonsForAdsDelay) {
				disableButtonsForAdsTimer = 0.0f;
				disableButtonsForAds = false;
			}
			
			return;
		}
		
		// Editor only: B slows time to a fifth and Space toggles a full pause; once paused, frames
		// stop here after the first has been drawn.
		if (Application.isEditor) {
			if (Input.GetKeyDown(KeyCode.B)) { 
				Time.timeScale = 0.2f;
			}
			
			if (Input.GetKeyDown(KeyCode.B)) {
				Time.timeScale = 0.2f;
			}
			
			if (Input.GetKeyDown(KeyCode.Space)) { 
				editorPause = !editorPause;
				
				if (editorPause) {
					Time.timeScale = 0.0f;
				}
				else {
					Time.timeScale = 1.0f;
				}
			}
			
			if (editorPause && firstFrameDrawn) {
				return;
			}
		}
		
		if (buttonDown) {
			buttonDownTimer += Time.deltaTime;
			
			if (buttonDownTimer >= buttonDownDelay) {
				buttonDown = false;
				buttonDownTimer = 0.0f;
				ButtonUpAllButtons();
			}
		}
		
		// A modal screen handles its own input and then ends the frame, except on the very first
		// frame, which still runs one gameplay pass.
		if (pauseMenuMode) {
			UpdatePauseMenu();
			
			if (firstFrameDrawn) {
				return;
			}
		}
		else if (showingEelIngameTip) {
			UpdateEelTip();
			
			if (firstFrameDrawn) {
				return;
			}
		}
		else if (showingScorpionIngameTip) {
			UpdateScorpionTip();
			
			if (firstFrameDrawn) {
				return;
			}
		}
		else if (showingParachuteIngameTip) {
			UpdateParachuteTip();
			
			if (firstFrameDrawn) {
				return;
			}
		}
		else if (showingTurtlePopup) {
			UpdateTurtlePopup();
			
			if (firstFrameDrawn) {
				return;
			}
		}
		
		if (tipVisible) {
			UpdateTip();
		}
		
		// Hazards keep animating in every state that reaches here, including the death wait and
		// the game-over panel.
		UpdateEels();
		
		UpdateScorpions();
		UpdateSpears();
		
		if (sharkScriptObject.HasUnderwaterAttacked()) {
			if (GlobalSettings.soundEnabled) {
				soundSharkCrunch.audio.Play();
			}
		}
		
		// After a death the frog is hidden, unless it hit a deadly object, in which case it keeps
		// moving through its death arc. ShowGameOver runs once restartTimer passes restartDelay
		// and clears this flag.
		if (waitingForGameOver) {
			if (!hitDeadlyObject) {
				Helpers.HideItem(playerFrog);
			}
			else {
				UpdateMovement();
			}
			
			restartTimer += Time.deltaTime;
			
			if (restartTimer > restartDelay) {
		
				ShowGameOver();
			}
			
			return;
		}
		
		if (gameOverMode) {
			UpdateGameOver();
		}
		else {
			// A tap is a pause press if it lands on the pause button, and a jump or chute tap
			// otherwise.
			if (Input.GetMouseButtonDown(0)) {
				bool hitButton = Helpers.CheckButtonHit(pauseButton);
				
				if (hitButton) {
					ButtonDown(pauseButton);
					
					if (GlobalSettings.soundEnabled) {
						soundClick.audio.Play();
					}
					
					ShowPauseMenu();
					return;
				}
				else {
					Jump();
				}
			}
			
			// Collisions are checked before movement so a landing or death found this frame stops
			// the frog before it moves again.
			CheckCollisions();
			UpdateMovement();
			
			if (CheckReadyToCreateNewTerrain()) {
				CreateNextTerrainSections();
			}
			
			// Once the chute has been open for longer than chuteDelay, releasing the press closes
			// it; holding keeps the parachute frame.
			if (chuteOpen) {
				chuteTimer += Time.deltaTime;
				
				if (chuteTimer > chuteDelay) {
					if (!Input.GetMouseButton(0)) {
						chuteTimer = 0.0f;
						OnChuteClose();
					}
					else {
						thePlayerScript.SetFrame(PlayerScript.PlayerAnimation.FRAME_PARACHUTE);
					}
				}
			}
			
			UpdatePlatforms();	
				
			UpdateCamera();
			
			UpdateShark();
			
			// Without a turtle the turtle object is kept hidden every frame.
			if (GlobalSettings.hasTurtle) {
				UpdateTurtle();
			}
			else {
				Helpers.HideItem(turtleMaster.transform);
			}
			
			// Marks that one full gameplay pass has run, so modal screens and the editor pause
			// block later frames.
			if (!firstFrameDrawn) {
				firstFrameDrawn = true;
			}
		}
	}
	
	/// <summary>
	/// Shows the template, clones it once per turtle owned under the camera, spaced 0.5 to its
	/// right (three turtles give offsets 0, 0.5 and 1.0), then hides the template. Each call makes
	/// a new array of clones.
	/// </summary>
	private void CreateTurtleIcons() {
		Helpers.ShowItem(turtleIcon);
		int turtleCount = GlobalSettings.GetTurtleCount();
		
		turtleIcons = new Transform[turtleCount];
		
		float inc = 0.5f;
		
		for (int i = 0; i < turtleCount; ++i) {
			Debug.Log("CREATED TURTLE ICON:" + i);
			turtleIcons[i] = (Transform)Transform.Instantiate(turtleIcon);
			turtleIcons[i].parent = mainCamera.transform;
			turtleIcons[i].localPosition = new Vector3(turtleIcon.transform.localPosition.x + (inc * i), turtleIcon.transform.localPosition.y, turtleIcon.transform.localPosition.z);
		}
		
		Helpers.HideItem(turtleIcon);
	}
	
	private void UpdateShark() {
		// Land sets sharkDisabled, so the shark waits while the frog is on land and resumes when
		// it lands on a cloud.
		if (sharkDisabled) {
			sharkScriptObject.SetSharkSpeed(Shark.SharkSpeed.SPEED_PAUSED);
			return;
		}
		
		if (waitingForGameOver) {
			return;
		}
		
		if (hitDeadlyObject) {
			return;
		}
		
		// Shark speed follows its gap to the frog: above 8 fast, above 6 medium, otherwise slow;
		// frog at 20 and shark at 11 gives 9, so fast.
		if (playerFrog.transform.position.x - sharkScriptObject.transform.position.x > 8.0f) {
			sharkScriptObject.SetSharkSpeed(Shark.SharkSpeed.SPEED_FAST);
		}
		else if (playerFrog.transform.position.x - sharkScriptObject.transform.position.x > 6.0f) {
			sharkScriptObject.SetSharkSpeed(Shark.SharkSpeed.SPEED_MED);
		}
		else {
			sharkScriptObject.SetSharkSpeed(Shark.SharkSpeed.SPEED_SLOW);
		}
		
		CheckForSharkAttack();
	}
	
	private void UpdateGameOver() {
		// Game-over buttons are tested in order: share, rate, shop, main menu, OK. Share starts
		// the screen capture, whose result is picked up on a later frame without a tap.
		if (Input.GetMouseButtonDown(0)) {
			bool hitButton = Helpers.CheckButtonHit(gameOverShareButton);
			
			if (hitButton) {
				ButtonDown(gameOverShareButton);
				
				if (GlobalSettings.soundEnabled) {
					Debug.Log("PLAYING SOUND SHARE HERE");
					soundClick.audio.Play();
				}
				StartCoroutine(CaptureScreen());
				return;
			}
						
			hitButton = Helpers.CheckButtonHit(gameOverRateButton);
			
			if (hitButton) {
				if (GlobalSettings.soundEnabled) {
					soundClick.audio.Play();
				}
				
				Application.OpenURL(GlobalSettings.rateAppUrl);
				return;
			}
			
			hitButton = Helpers.CheckButtonHit(gameOverShopButton);
			
			if (hitButton) {
				ButtonDown(gameOverShopButton);
				
				if (GlobalSettings.soundEnabled) {
					soundClick.audio.Play();
				}
				
				AdMobAndroid.destroyBanner();
				
				Application.LoadLevel(3);
				return;
			}
			
			hitButton = Helpers.CheckButtonHit(gameOverMenuButton);
			
			if (hitButton) {
				ButtonDown(gameOverMenuButton);
				
				if (GlobalSettings.soundEnabled) {
					soundClick.audio.Play();
				}
				
				Application.LoadLevel(1);
				return;
			}
			
			hitButton = Helpers.CheckButtonHit(gameOverOkButton);
			
			if (hitButton) {
				ButtonDown(gameOverOkButton);
				
				if (GlobalSettings.soundEnabled) {
					soundClick.audio.Play();
				}
				
				AdMobAndroid.destroyBanner();
				
				// After enough games, the first OK while the shop has never been visited goes to
				// level 3 once; every other OK loads level 2.
				if (GlobalSettings.GetNumberOfGamesPlayed() >= GlobalSettings.gamesBeforeRedirectToShop) {
					if (!GlobalSettings.HasRedirectedToShopFromIngame() && !GlobalSettings.AlreadyVisitedShopFirstTime()) {
						GlobalSettings.SetHasRedirectedToShopFromIngame();
						Application.LoadLevel(3);
					}
					else {
						Debug.Log("Loading ingame here 2");
						Application.LoadLevel(2);
					}
				}
				else {
					Debug.Log("Loading ingame here 1");
					Application.LoadLevel(2);
				}
			}
			
		}
		else if (finishedCapture) {
			// Runs once per capture: the flag is cleared before the share sheet opens, with this
			// object's name passed for the completion callback.
			finishedCapture = false;
			
			iOS_PostToServices.SetActivityPopoverToCenter_for_iPad();
			uint flags = 0;
			
			iOS_PostToServices.SetActivityDisableFlags(flags);

			string shareText = "Check it out! I just scored " + currentScore + " points on #hoppyfrog -> https://apps.example/app/id000000000 Beat that!";
			iOS_PostToServices.PostToActivity( shareText, string.Empty, texCaptureScreen, name, "OnFinishedPostToService" );
		}	
	}
	
	/// <summary>
	/// Ignored after a deadly hit. Every call counts as a use and restarts chuteTimer, so each tap
	/// keeps the chute open at least chuteDelay more. The parachute frame is set when the chute
	/// opens, or when it is already open but the frame is back to normal.
	/// </summary>
	private void OnChuteOpen() {
		if (hitDeadlyObject) {
			return;
		}
		
		activatedParachuteCount += 1;
		
		if (!chuteOpen) {
			thePlayerScript.SetFrame(PlayerScript.PlayerAnimation.FRAME_PARACHUTE);
		}
		else {
			if (thePlayerScript.GetFrame() == PlayerScript.PlayerAnimation.FRAME_NORMAL) {
				thePlayerScript.SetFrame(PlayerScript.PlayerAnimation.FRAME_PARACHUTE);
			}
		}
		
		chuteTimer = 0.0f;
		chuteOpen = true;
		gravityForce = chuteGravityForce;
	}
	
	/// <summary>
	/// Closes the chute and restores normal gravity; after a deadly hit it keeps the death frame
	/// instead of the normal one.
	/// </summary>
	private void OnChuteClose() {
		chuteTimer = 0.0f;
		chuteOpen = false;
		
		if (hitDeadlyObject) {
			thePlayerScript.SetFrame(currentDeathFrame);
		}
		else {
			thePlayerScript.SetFrame(PlayerScript.PlayerAnimation.FRAME_NORMAL);
		}
		
		gravityForce = normalGravityForce;
	}
	
	private bool CheckReadyToCreateNewTerrain() {
		// With the default buffer of 8, the frog at x 8.1 while the oldest slice is at 0 triggers
		// one recycle, which moves firstGroundSlice one slice further on.
		if (playerFrog.position.x - firstGroundSlice.position.x > offscreenScrollBuffer) {
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Clones are parked 9999 units left of the template, out of view, until an Add method moves
	/// one into place. The spear, fire, scorpion, fly, cloud and water pools below are built the
	/// same way.
	/// </summary>
	private void InitEels() {
		//initialize the objects
		Vector3 startPos = eelMaster.transform.position;
		
		for (int i = 0; i < eelBuffer.Length; i++) {
			eelBuffer[i] = (Eel) Eel.Instantiate(eelMaster, new Vector3(startPos.x - 9999.0f, startPos.y, startPos.z), eelMaster.transform.rotation);
		}
	}
	
	private void InitSpears() {
		//initialize the objects
		Vector3 startPos = spearMaster.transform.position;
		
		for (int i = 0; i < spearBuffer.Length; i++) {
			spearBuffer[i] = (Spear) Spear.Instantiate(spearMaster, new Vector3(startPos.x - 9999.0f, startPos.y, startPos.z), spearMaster.transform.rotation);
		}
	}
	
	private void InitFires() {
		//initialize the objects
		Vector3 startPos = fireMaster.transform.position;
		
		for (int i = 0; i < fireBuffer.Length; i++) {
			fireBuffer[i] = (Fire) Fire.Instantiate(fireMaster, new Vector3(startPos.x - 9999.0f, startPos.y, startPos.z), fireMaster.transform.rotation);
		}
	}
	
	private void InitScorpions() {
		//initialize the objects
		Vector3 startPos = scorpionMaster.transform.position;
		
		for (int i = 0; i < scorpionBuffer.Length; i++) {
			scorpionBuffer[i] = (Scorpion) Scorpion.Instantiate(scorpionMaster, new Vector3(startPos.x - 9999.0f, startPos.y, startPos.z), scorpionMaster.transform.rotation);
		}
	}
	
	private void InitFlies() {
		//initialize the objects
		Vector3 startPos = flyMaster.transform.position;
		
		for (int i = 0; i < flyBuffer.Length; i++) {
			flyBuffer[i] = (Fly) Fly.Instantiate(flyMaster, new Vector3(startPos.x - 9999.0f, startPos.y, startPos.z), flyMaster.transform.rotation);
		}
	}
	
	private void InitClouds() {
		//initialize the objects
		Vector3 startPos = cloudMaster.transform.position;
		
		for (int i = 0; i < cloudPool.Length; i++) {
			cloudPool[i] = (Cloud) Cloud.Instantiate(cloudMaster, new Vector3(startPos.x - 9999.0f, startPos.y, startPos.z), cloudMaster.transform.rotation);
		}
	}
	
	private void InitWater() {
		Vector3 startPos = groundWaterMaster.transform.position;
		
		for (int i = 0; i < waterSliceBuffer.Length; i++) {
			waterSliceBuffer[i] = (Transform)Transform.Instantiate(groundWaterMaster, new Vector3(startPos.x - 9999.0f, startPos.y, startPos.z), groundWaterMaster.transform.rotation);
		}
	}
	
	/// <summary>
	/// Middle pieces are parked far left like the other pools, but the end pieces are cloned at
	/// their templates' own positions.
	/// </summary>
	private void InitGround() {
		Vector3 startPos = ground2SliceMaster.transform.position;
		
		for (int i = 0; i < groundPool.Length; i++) {
			groundPool[i] = (Ground) Ground.Instantiate(ground2SliceMaster, new Vector3(startPos.x - 9999.0f, startPos.y, startPos.z), ground2SliceMaster.transform.rotation);
		}
		
		startPos = ground2SliceMasterLHS.transform.position;
		
		for (int i = 0; i < groundPoolLHS.Length; i++) {
			groundPoolLHS[i] = (Ground) Ground.Instantiate(ground2SliceMasterLHS, new Vector3(startPos.x, startPos.y, startPos.z), ground2SliceMasterLHS.transform.rotation);
		}
		
		startPos = ground2SliceMasterRHS.transform.position;
		
		for (int i = 0; i < groundPoolRHS.Length; i++) {
			groundPoolRHS[i] = (Ground) Ground.Instantiate(ground2SliceMasterRHS, new Vector3(startPos.x, startPos.y, startPos.z), ground2SliceMasterRHS.transform.rotation);
		}
	}
	
	private void AddEel(Vector3 eelPos) {
		// Round-robin reuse: with four eels, the fifth AddEel moves and reinitialises the first
		// one, wherever it is.
		eelBuffer[addEelCount].transform.position = eelPos;
		eelBuffer[addEelCount].InitEel(eelPos, currentScore);
		
		addEelCount++;
		
		if (addEelCount >= eelBuffer.Length) {
			addEelCount = 0;
		}
	}
	
	/// <summary>
	/// Fires get no init call, only a new position; each also places a fly 1.2 above it.
	/// </summary>
	private void AddFire(Vector3 firePos) {
		fireBuffer[addFireCount].transform.position = firePos;
		
		addFireCount++;
		
		if (addFireCount >= fireBuffer.Length) {
			addFireCount = 0;
		}
		
		Vector3 flyPos = new Vector3(firePos.x, firePos.y + 1.2f, firePos.z);
		AddFly(flyPos);
	}
	
	private void AddFly(Vector3 flyPos) {
		AddFly(flyPos, null);
	}
	
	/// <summary>
	/// The fly is detached before it is moved so the position is set in world space, then
	/// re-parented when a parent is given, so a cloud's fly travels with the cloud.
	/// </summary>
	private void AddFly(Vector3 flyPos, Transform parentObject) {
		//remove from previous parent
		if (flyBuffer[addFlyCount].transform.parent != null) {
			flyBuffer[addFlyCount].transform.parent = null;
		}
		
		flyBuffer[addFlyCount].transform.parent = null;
		flyBuffer[addFlyCount].transform.position = flyPos;
		
		if (parentObject != null) {
			flyBuffer[addFlyCount].transform.parent = parentObject;
		}
		
		addFlyCount++;
		
		if (addFlyCount >= flyBuffer.Length) {
			addFlyCount = 0;
		}
	}
	
	/// <summary>
	/// The fly above a scorpion sits higher, 2.5 instead of 1.7, when the last cloud placed was an
	/// up-down cloud.
	/// </summary>
	private void AddScorpion(Vector3 scorpionPos) {
		scorpionBuffer[addScorpionCount].transform.position = scorpionPos;
		scorpionBuffer[addScorpionCount].InitScorpion(scorpionPos, currentScore);
		
		addScorpionCount++;
		
		if (addScorpionCount >= scorpionBuffer.Length) {
			addScorpionCount = 0;
		}
		
		if (lastWasUpDownCloud) {
			Vector3 flyPos = new Vector3(scorpionPos.x, scorpionPos.y + 2.5f, scorpionPos.z);
			AddFly(flyPos);
		}
		else {
			Vector3 flyPos = new Vector3(scorpionPos.x, scorpionPos.y + 1.7f, scorpionPos.z);
			AddFly(flyPos);
		}
	}
	
	private void AddSpear(Vector3 spearPos) {
		spearBuffer[addSpearCount].transform.position = spearPos;
		spearBuffer[addSpearCount].InitSpear(spearPos, currentScore);
		
		addSpearCount++;
		
		if (addSpearCount >= spearBuffer.Length) {
			addSpearCount = 0;
		}
		
		Vector3 flyPos = new Vector3(spearPos.x + 1.0f, spearPos.y + 1.3f, spearPos.z);
		AddFly(flyPos);
	}
	
	private bool firstCloudAdded = false;
	private bool lastWasEel = false;
	private bool lastWasDarkCloud = false;
	private bool lastWasUpDownCloud = false;
	
	/// <summary>
	/// Chooses what fills a slot that is not land. The first slot is always a left-right cloud.
	/// After an eel, the next slot is a left-right cloud below score 50 or a dark falling cloud
	/// below 80. Otherwise a roll of 0 to 6 gives up-down on 0 or 1, left-right on 2 to 4, and dark
	/// on 5. On 6 it gives an eel after an up-down cloud that was not followed by land, and up-down
	/// otherwise.
	/// </summary>
	private void AddRandomCloud(Vector3 cloudPos) {
		Cloud.CloudType cloudType;
		
		int random = Random.Range(0, 7);
		
		if (!firstCloudAdded) {
			firstCloudAdded = true;
			cloudType = Cloud.CloudType.CLOUD_LEFT_RIGHT;
			
			lastWasUpDownCloud = false;
			lastWasEel = false;
		}
		else if (lastWasEel && currentScore < 50) {
			cloudType = Cloud.CloudType.CLOUD_LEFT_RIGHT;
			
			lastWasUpDownCloud = false;
			lastWasEel = false;
			lastWasDarkCloud = false;
		}
		else if (lastWasEel && currentScore < 80) {
			cloudType = Cloud.CloudType.CLOUD_DARK_FALL;
			
			lastWasUpDownCloud = false;
			lastWasEel = false;
			lastWasDarkCloud = true;
		}
		else if (random == 0 || random == 1) {
			cloudType = Cloud.CloudType.CLOUD_UP_DOWN;
			
			lastWasUpDownCloud = true;
			lastWasEel = false;
			lastWasDarkCloud = false;
		}
		else if (random == 2 || random == 3 || random == 4) {
			cloudType = Cloud.CloudType.CLOUD_LEFT_RIGHT;
			
			lastWasUpDownCloud = false;
			lastWasEel = false;
			lastWasDarkCloud = false;
		}
		else if (random == 5) {
			cloudType = Cloud.CloudType.CLOUD_DARK_FALL;
			
			lastWasUpDownCloud = false;
			lastWasEel = false;
			lastWasDarkCloud = true;
		}
		else if (random == 6 && lastWasUpDownCloud && !lastWasGroundAdded) {
			if (currentScore > 10) {
				AddEel(new Vector3(cloudPos.x, waterLevel + 1.0f, eelMaster.transform.position.z));
				AddFly(new Vector3(cloudPos.x, waterLevel + 5.0f, eelMaster.transform.position.z));
				lastWasUpDownCloud = false;
				lastWasEel = true;
				
				lastWasDarkCloud = false;
				return;
			}
			else {
				cloudType = Cloud.CloudType.CLOUD_DARK_FALL;
				
				lastWasUpDownCloud = false;
				lastWasEel = false;
				lastWasDarkCloud = true;
			}
		}
		else {
			lastWasUpDownCloud = true;
			cloudType = Cloud.CloudType.CLOUD_UP_DOWN;
			lastWasEel = false;
			lastWasDarkCloud = false;
		}
		
		AddCloud(cloudPos, cloudType);
	}
	
	private void AddCloud(Vector3 cloudPos, Cloud.CloudType cloudType) {
		// Clearing lastWasGroundAdded lets a later roll of 6 place an eel again.
		lastWasGroundAdded = false;
		
		Vector3 flyPos = new Vector3(cloudPos.x, cloudPos.y + 0.85f, cloudPos.z);
		
		// The cloud ring and the platform ring are both five long and advance together, so the
		// cloud taken here is normally the one last held in this slot.
		platformBuffer[addPlatformCount] = GetCloudFromPool();
		
		platformBuffer[addPlatformCount].transform.position = cloudPos;
		((Cloud)platformBuffer[addPlatformCount]).InitCloud(cloudType, currentScore);
		
		// The fly sits 0.85 above the cloud and is parented to it.
		AddFly(flyPos, platformBuffer[addPlatformCount].transform);
		
		addPlatformCount++;
		
		if (addPlatformCount >= platformBuffer.Length) {
			addPlatformCount = 0;
		}
	}
	
	private Cloud GetCloudFromPool() {
		// Round-robin: returns the oldest pooled cloud and advances the index, wrapping to zero.
		Cloud returnCloud = cloudPool[cloudPoolCount];
		cloudPoolCount++;
		
		if (cloudPoolCount >= cloudPool.Length) {
			cloudPoolCount = 0;
		}
		
		return returnCloud;
	}
	
	private int cloudPoolCount = 0;
	
	private Ground GetGroundFromPool() {
		Ground returnGround = groundPool[groundPoolCount];
		groundPoolCount++;
		
		if (groundPoolCount >= groundPool.Length) {
			groundPoolCount = 0;
		}
		
		return returnGround;
	}
	
	private Ground GetGroundLHSFromPool() {
		Ground returnGround = groundPoolLHS[groundPoolLHSCount];
		groundPoolLHSCount++;
		
		if (groundPoolLHSCount >= groundPoolLHS.Length) {
			groundPoolLHSCount = 0;
		}
		
		return returnGround;
	}
	
	private Ground GetGroundRHSFromPool() {
		Ground returnGround = groundPoolRHS[groundPoolRHSCount];
		groundPoolRHSCount++;
		
		if (groundPoolRHSCount >= groundPoolRHS.Length) {
			groundPoolRHSCount = 0;
		}
		
		return returnGround;
	}
	
	private int groundPoolCount = 0;
	private int groundPoolLHSCount = 0;
	private int groundPoolRHSCount = 0;
	
	private int groundAddCount = 0;
	private int currentGroundSegment = 0;
	private int groundSegmentsLength = 8;
	
	private bool addingGroundSection = false;
	private bool lastWasGroundAdded = false;
	
	/// <summary>
	/// Places one land piece in the current stretch. Segment 0 is the left end with a scorpion; the
	/// last segment is the right end, which schedules the next stretch; segments 1 and 2 are always
	/// clear. With length 5 the pieces run left end, clear, clear, hazard, right end.
	/// </summary>
	private void AddGround(Vector3 groundPos, bool hasScorpion) {
		// The piece already in this platform slot is the oldest one and is hidden before the slot
		// is reused.
		if (platformBuffer[addPlatformCount] != null) {
			Helpers.HideItem(platformBuffer[addPlatformCount].transform);
		}
		
		if (currentGroundSegment == 0) {
			AddScorpion(new Vector3(groundPos.x - 0.5f, groundPos.y + 1.8f, scorpionMaster.transform.position.z));
			lastLandWasBlank = false;
			platformBuffer[addPlatformCount] = GetGroundLHSFromPool();
			platformBuffer[addPlatformCount].transform.position = new Vector3(groundPos.x, groundPos.y, ground2SliceMaster.transform.position.z);
		}
		else if (currentGroundSegment == (groundSegmentsLength - 1)) {
			platformBuffer[addPlatformCount] = GetGroundRHSFromPool();
			platformBuffer[addPlatformCount].transform.position = new Vector3(groundPos.x, groundPos.y, ground2SliceMaster.transform.position.z);
			
			// The next stretch starts 10 to 29 recycles later.
			segmentNextLand = segmentsAdded + Random.Range(10, 30);
			
			addingGroundSection = false;
		}
		else {
			if (currentGroundSegment != 1 && currentGroundSegment != 2) {
				int hazardLocation = Random.Range(0, 10);
				
				// Rolls 0 to 9: below 4 gives a spear, and so does any roll right after a clear
				// piece, so two clear pieces never follow each other. 4 and 5 give fire. In a
				// five-piece stretch 6 and 7 give a spear and 8 and 9 fire; in longer ones those
				// rolls leave the piece clear.
				if (hazardLocation < 4 || lastLandWasBlank) { //spear
					AddSpear(new Vector3(groundPos.x, groundPos.y + 1.2f, spearMaster.transform.position.z));
					lastLandWasBlank = false;
				}
				else if (hazardLocation == 4 || hazardLocation == 5) { //fire
					AddFire(new Vector3(groundPos.x, groundPos.y + 1.85f, fireMaster.transform.position.z));
					lastLandWasBlank = false;
				}
				else if (groundSegmentsLength == 5) {
					if (hazardLocation >= 8) {
						AddFire(new Vector3(groundPos.x, groundPos.y + 1.85f, fireMaster.transform.position.z));
					}
					else {
						AddSpear(new Vector3(groundPos.x, groundPos.y + 1.2f, spearMaster.transform.position.z));	
					}
					
					lastLandWasBlank = false;
				}
				else {
					lastLandWasBlank = true;
				}
			}
			
			platformBuffer[addPlatformCount] = GetGroundFromPool();
			
			platformBuffer[addPlatformCount].transform.position = new Vector3(groundPos.x, groundPos.y, ground2SliceMaster.transform.position.z);
		}
		
		addPlatformCount++;
		groundAddCount++;
		currentGroundSegment++;
		
		// Read by AddRandomCloud to keep an eel from following land straight away.
		lastWasGroundAdded = true;
		
		if (addPlatformCount >= platformBuffer.Length) {
			addPlatformCount = 0;
		}
	}
	
	private bool lastLandWasBlank = false;
	private bool lockedToCloud = false;
	private bool newBestScore = false;
	private bool sharkDisabled = false;
	private bool waitingForGameOver = false;
	
	private void OnLand() {
		// Closes the chute and clears both jump states, which stops UpdateMovement from moving the
		// frog.
		OnChuteClose();
		thePlayerScript.SetFrame(PlayerScript.PlayerAnimation.FRAME_NORMAL);
		jumping = false;
		falling = false;
	}
	
	private bool CheckCollisions() {
		// Land is checked first; a landing found there skips the cloud and death checks for this
		// frame.
		if (CheckLandCollision()) {
			return true;
		}
		
		if (CheckCloudCollision()) {
			return true;
		}
		
		return false;
	}
	
	private bool CheckLandCollision() {
		// Only a falling frog can land; PlayerScript reports the hit, ResetCrash clears it, and
		// theHit must carry a Ground component.
		if (!falling) {
			return false;
		}
		
		if (thePlayerScript.HasLandedOnGround()) {
			thePlayerScript.ResetCrash();
			
			GameObject ourHit = thePlayerScript.theHit;
			
			if (ourHit != null) {
				Ground hitGround = ourHit.GetComponent<Ground>();
				
				if (hitGround != null) {
					hitGround.SetLanded(true, playerFrog);
					
					// Landing on land pauses the shark through UpdateShark.
					sharkDisabled = true;
					lockedToCloud = false;
					OnLand();
					return true;
				}
			}
		}
		
		return false;
	}
	
	private void OnHitDeadlyObject(PlayerScript.PlayerAnimation deathFrame) {
		// Shared reaction to fire, scorpion, spear and eel hits. The frog stops moving forward and
		// pops up at 8 under normal gravity; jumping stays set so UpdateMovement keeps moving it
		// during the wait. The frog is also moved to z -0.55 and all eels are grounded.
		currentDeathFrame = deathFrame;
		
		soundMusic.audio.Stop();
		soundDeath.audio.Play();
		
		hitDeadlyObject = true;
		jumping = true;
		
		thePlayerScript.SetFrame(currentDeathFrame, true);
		moveVelocity.x = 0.0f;
		
		gravityForce = normalGravityForce;
		moveVelocity.y = 8.0f;
		
		playerFrog.position = new Vector3(playerFrog.position.x, playerFrog.position.y, -0.55f);
		
		GroundAllEels();
	}
	
	private bool CheckCloudCollision() {
		// Deaths are checked in this order: shark, fire, scorpion, spear, eel. Each sets
		// deathCause and waitingForGameOver and returns false. The shark death skips
		// OnHitDeadlyObject, so Update hides the frog during the wait.
		if (thePlayerScript.GetAttackedByShark()) {
			if (GlobalSettings.soundEnabled) {
				soundSharkCrunch.audio.Play();
			}
			
			deathCause = "shark_jump";
			waitingForGameOver = true;
			
			if (!GlobalSettings.HasRemovedAds() && GlobalSettings.showAdmobAds == 1) {
				AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, AdMobAdPlacement.BottomCenter);
			}
			
			soundMusic.audio.Stop();
			soundDeath.audio.Play();
			sharkScriptObject.CatchFrog();
			
			return false;
		}
		
		if (thePlayerScript.GetHitFire()) {
			deathCause = "hit_fire";
			waitingForGameOver = true;
			
			if (!GlobalSettings.HasRemovedAds() && GlobalSettings.showAdmobAds == 1) {
				AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, AdMobAdPlacement.BottomCenter);
			}
			
			OnHitDeadlyObject(PlayerScript.PlayerAnimation.FRAME_BURN);
			return false;
		}
		
		if (thePlayerScript.GetHitScorpion()) {
			deathCause = "hit_scorpion";
			waitingForGameOver = true;
			
			// The scorpion and eel deaths set flags that the next round's Start reads to show
			// their tip.
			GlobalSettings.diedByScorpionLastGame = true;
			
			if (!GlobalSettings.HasRemovedAds() && GlobalSettings.showAdmobAds == 1) {
				AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, AdMobAdPlacement.BottomCenter);
			}
			
			OnHitDeadlyObject(PlayerScript.PlayerAnimation.FRAME_DEAD);
			return false;
		}
		
		if (thePlayerScript.GetHitSpear()) {
			deathCause = "hit_spear";
			waitingForGameOver = true;
			
			if (!GlobalSettings.HasRemovedAds() && GlobalSettings.showAdmobAds == 1) {
				AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, AdMobAdPlacement.BottomCenter);
			}
			
			OnHitDeadlyObject(PlayerScript.PlayerAnimation.FRAME_DEAD);
			return false;
		}
		
		if (thePlayerScript.GetHitEel()) {
			deathCause = "hit_eel";
			GlobalSettings.diedByEelLastGame = true;
			waitingForGameOver = true;
			
			if (!GlobalSettings.HasRemovedAds() && GlobalSettings.showAdmobAds == 1) {
				AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, AdMobAdPlacement.BottomCenter);
			}
			
			OnHitDeadlyObject(PlayerScript.PlayerAnimation.FRAME_BURN);
			return false;
		}
		
		// While the turtle carries the frog, any cloud lock is dropped and vertical motion stops;
		// fly catches and cloud landings are not checked then.
		if (turtleMaster.GetIsLockedToTurtle() && GlobalSettings.hasTurtle) {
			for (int i = 0; i < platformBuffer.Length; i++) {
				if (platformBuffer[i] != null) {
					if (platformBuffer[i].GetLockedToPlatform()) {
						platformBuffer[i].SetLockedToPlatform(false, playerFrog);
						lockedToCloud = false;
					}
				}
			}
			
			falling = false;
			moveVelocity.y = 0.0f;
			
			return false;
		}
		
		// While attached to a cloud, fly catches and cloud landings are not checked.
		if (lockedToCloud) {
			return true;
		}
		
		if (thePlayerScript.HasCaughtFly()) {
			// Each fly adds one point; once the score passes the best, the best follows it and
			// newBestScore makes the game-over text read NEW BEST.
			currentScore += 1;
			
			if (currentScore > bestScore) {
				newBestScore = true;
				
				bestScore = currentScore;
			}
			
			RefreshScoreText();
		}
		
		if (thePlayerScript.HasLandedOnCloud()) {
			thePlayerScript.ResetCrash();
			
			GameObject ourHit = thePlayerScript.theHit;
			
			if (ourHit != null) {
				Cloud hitCloud = ourHit.GetComponent<Cloud>();
				
				if (hitCloud != null) {
					// Landing on a cloud lets the shark move again and attaches the frog, which
					// stops gravity in UpdateMovement.
					sharkDisabled = false;
					
					hitCloud.SetLockedToPlatform(true, playerFrog);
					
					lockedToCloud = true;
					OnLand();
					return true;
				}
			}
		}
		
		return false;
	}
	
	private void UpdatePlatforms() {
		if (platformBuffer == null) {
			Debug.Log("PLATFORM BUFFER IS NULL" + Time.time);
			return;
		}
		
		// Each live platform moves itself with the frog passed in.
		for (int i = 0; i < platformBuffer.Length; i++) {
			if (platformBuffer[i] != null) {
				platformBuffer[i].UpdateMovement(playerFrog);
			}
		}
	}
	
	private void UpdateSpears() {
		if (spearBuffer == null) {
			Debug.Log("SPEAR BUFFER IS NULL" + Time.time);
			return;
		}
		
		// Every pooled spear is updated each frame, whether or not it is on screen.
		for (int i = 0; i < spearBuffer.Length; i++) {
			if (spearBuffer[i] != null) {
				spearBuffer[i].UpdateMovement(playerFrog);
				
				if (spearBuffer[i].IsVisible()) {
					spearBuffer[i].EnableSpearSounds();
				}
				else {
					spearBuffer[i].EnableSpearSounds();
				}
			}
		}
	}
	
	private void UpdateTurtle() {
		// At or below the water the turtle starts rising. Before that, in the same frame,
		// UpdateMovement has already run its water check.
		if (playerFrog.position.y <= waterLevel) {
			turtleMaster.StartRiseAnimation();
		}
		
		turtleMaster.UpdateMovement(playerFrog);
		
		// A boost throws the frog up at 12 and releases it from any cloud; FinishBoosting clears
		// the boost, so it applies once.
		if (turtleMaster.IsBoosting()) {
			moveVelocity = new Vector3(moveVelocity.x, 12.0f, moveVelocity.z);
			soundTurtleJump.audio.Play();
			jumping = true;
			falling = false;
			lockedToCloud = false;
			
			turtleMaster.FinishBoosting();
		}
		
		if (turtleMaster.HasFinishedSinking()) {
			GlobalSettings.SubtractTurtles(1);
			int turtleCount = GlobalSettings.GetTurtleCount();
			// The count has already dropped, so it indexes the rightmost icon: three turtles
			// become two, and turtleIcons[2] is hidden.
			Helpers.HideItem(turtleIcons[turtleCount]);
			
			turtleMaster.ResetTurtle();
			
			if (GlobalSettings.GetTurtleCount() == 0) {
				GlobalSettings.SetFinishedTurtles();
			}
		}
	}
	
	private void UpdateScorpions() {
		if (scorpionBuffer == null) {
			return;
		}
		
		// Every pooled scorpion is updated each frame, whether or not it is on screen.
		for (int i = 0; i < scorpionBuffer.Length; i++) {
			if (scorpionBuffer[i] != null) {
				scorpionBuffer[i].UpdateMovement(playerFrog);
				
				if (scorpionBuffer[i].IsVisible()) {
					scorpionBuffer[i].EnableScorpionSounds();
				}
				else {
					scorpionBuffer[i].EnableScorpionSounds();
				}
			}
		}
	}
	
	private void UpdateEels() {
		if (eelBuffer == null) {
			Debug.Log("EEL BUFFER IS NULL" + Time.time);
			return;
		}
		
		for (int i = 0; i < eelBuffer.Length; i++) {
			if (eelBuffer[i] != null) {
				eelBuffer[i].UpdateMovement(playerFrog);
				
				// Eel sounds follow visibility: on while the eel is visible, off otherwise.
				if (eelBuffer[i].IsVisible()) {
					eelBuffer[i].EnableEelSounds();
				}
				else {
					eelBuffer[i].DisableEelSounds();
				}
			}
		}
	}
	
	private void GroundAllEels() {
		if (eelBuffer == null) {
			return;
		}
		
		// Every pooled eel is grounded; this happens on any death and when the shark attacks.
		for (int i = 0; i < eelBuffer.Length; i++) {
			if (eelBuffer[i] != null) {
				eelBuffer[i].GroundEel();
			}
		}
	}
	
	private void UpdateMovement() {
		// The turtle moves a living frog itself, so this method stops; after a deadly hit it runs
		// as usual.
		if (turtleMaster.GetIsLockedToTurtle() && !hitDeadlyObject) {
			return;
		}
		
		// Moves the frog by velocity times frame time only while it is in the air; on a cloud or
		// on land it is not moved here.
		if (jumping || falling) {
			playerFrog.position = new Vector3(playerFrog.position.x + moveVelocity.x * Time.deltaTime, playerFrog.position.y + moveVelocity.y * Time.deltaTime, playerFrog.position.z);
			
			if (moveVelocity.y < 0.0f && !falling) {
				OnFallStart();
			}
		}
		
		//we hit the water line
		//override velocity and set to water line
		if (playerFrog.position.y <= waterLevel) {
			// The frog is held at the water level. A living frog's fall starts the shark's
			// underwater attack at its x, ends the round as fall_in_water, and may show the
			// banner. The return skips gravity for this frame.
			playerFrog.position = new Vector3(playerFrog.transform.position.x, waterLevel, playerFrog.transform.position.z);
			
			if (!hitDeadlyObject) {
				GroundAllEels();
				soundMusic.audio.Stop();
				soundDeath.audio.Play();
				
				sharkScriptObject.SetSharkSpeed(Shark.SharkSpeed.SPEED_MED);
				sharkScriptObject.SetSharkUnderwaterAttack(playerFrog.transform.position.x);
				
				waitingForGameOver = true;
				deathCause = "fall_in_water";
				
				if (!GlobalSettings.HasRemovedAds() && GlobalSettings.showAdmobAds == 1) {
					AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, AdMobAdPlacement.BottomCenter);
				}
			}
			
			return;
		}
		
		// Gravity only acts when the frog is free. Falls are capped at -9 normally, and at
		// maxParachuteSpeed while a living frog's chute is open.
		if (playerFrog.position.y > waterLevel && !lockedToCloud && !turtleMaster.GetIsLockedToTurtle()) {
			// One frame at 60 fps takes about 0.37 from the upward speed under normal gravity.
			moveVelocity.y -= gravityForce * Time.deltaTime;
			
			if (moveVelocity.y < maxFallSpeed) {
				moveVelocity.y = maxFallSpeed;
			}
			
			// Opening the chute while falling at -6 first adds a little more downward speed, then
			// this clamp sets the speed to -2 in the same frame.
			if (chuteOpen && !hitDeadlyObject && moveVelocity.y < maxParachuteSpeed) {
				moveVelocity.y = maxParachuteSpeed;
			}
		}
	}
	
	private void UpdateCamera() {
		// Only x follows the frog, kept cameraXOffset ahead of it; y and z stay where Start put
		// them.
		mainCamera.transform.position = new Vector3(playerFrog.position.x + cameraXOffset, mainCamera.transform.position.y, mainCamera.transform.position.z);
	}
}
