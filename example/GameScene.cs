// The host's part: scene 2, the game. Play stands at z 0; the camera looks from z -10 and carries the
// buttons, texts, tips and popups at z -2, nearer than the play, so that they never touch it.
// Slices are 3 wide from x 0, the water line is at -2.25, land stands at y -1.5 (the frog on it at
// 0.24) and the frog waits at x 3.5 for its first jump to the first cloud at x 6.
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// The camera stands at z -10, so an item hung on it at local z 8 lands at world z -2, between
	/// the camera and the play at z 0.
	/// </summary>
	const float cameraUi = 8.0f;

	/// <summary>
	/// Each piece is a root object on the play plane, tagged and given a renderer and a box of
	/// width by height by 1 centred on it; the script T is added last and returned.
	/// </summary>
	public static T Piece<T>(string name, string tag, float x, float y, float width, float height) where T : Component {
		GameObject item = Make(name, null, x, y, 0);
		item.tag = tag;
		item.AddComponent<Renderer>();
		Box(item.transform, width, height);
		return item.AddComponent<T>();
	}

	/// <summary>
	/// Each name becomes a blank sprite child at the piece's place, stored by reflection in T's
	/// public field of that exact name. A name that is no such field makes GetField give null, and
	/// SetValue then throws.
	/// </summary>
	public static T Frames<T>(T script, params string[] names) where T : Component {
		foreach (string name in names) {
			typeof(T).GetField(name).SetValue(script, Sprite(name, script.transform, 0, 0, 0));
		}
		return script;
	}

	public static void Game() {
		// At x 4.5 the 9.6-wide view spans x -0.3 to 9.3, so the frog at 3.5 and the first cloud
		// at 6 both start in sight.
		Camera camera = MainCamera(0);
		camera.transform.position = new Vector3(4.5f, 0, -10);
		Transform view = camera.transform;
		GamePlay game = Make("GamePlay", null, 0, 0, 0).AddComponent<GamePlay>();

		// At local z 15 the backgrounds stand at world z 5, behind the play, and move with the
		// camera.
		game.backgroundDay = Sprite("backgroundDay", view, 0, 0, 15);
		game.backgroundNight = Sprite("backgroundNight", view, 0, 0, 15);
		game.groundWaterMaster = Sprite("groundWaterMaster", null, 0, -2.8f, 1);
		game.groundWaterMaster.localScale = new Vector3(3, 1, 1);

		game.ground2SliceMaster = Piece<Ground>("ground2SliceMaster", "Land", -30, -1.5f, 3, 1.7f);
		game.ground2SliceMasterLHS = Piece<Ground>("ground2SliceMasterLHS", "Land", -30, -1.5f, 3, 1.7f);
		game.ground2SliceMasterRHS = Piece<Ground>("ground2SliceMasterRHS", "Land", -30, -1.5f, 3, 1.7f);
		foreach (Platform ground in new[] { game.ground2SliceMaster, game.ground2SliceMasterLHS, game.ground2SliceMasterRHS }) {
			// Raised 0.9, each slice's box spans y -1.45 to 0.25 (-1.5 + 0.9 ± 0.85), so its top
			// sits just above the frog's 0.24.
			ground.GetComponent<BoxCollider>().center = new Vector3(0, 0.9f, 0);
		}
		// On the right-hand slice, landEnd's 0.1-wide box spans local x 1.4 to 1.5, ending on the
		// slice's edge. It spans world y 0.1 to 0.5, across the land's top.
		Transform landEnd = Make("landEnd", game.ground2SliceMasterRHS.transform, 1.45f, 1.8f, 0).transform;
		landEnd.gameObject.tag = "LandEnd";
		Box(landEnd, 0.1f, 0.4f);

		Cloud cloud = Piece<Cloud>("cloudMaster", "Cloud", 0, 0, 2, 0.8f);
		cloud.lightCloudMaterial = new Material();
		cloud.darkCloudMaterial = new Material();
		cloud.darkCloudMaterial.color = new Color(0.3f, 0.3f, 0.3f, 1);
		game.cloudMaster = cloud;

		game.eelMaster = Frames(Piece<Eel>("eelMaster", "Eel", 0, 0, 0.5f, 1.2f), "eelOnFrame", "eelOffFrame");
		game.eelMaster.buzzSound = Sound("buzzSound", game.eelMaster.transform);
		game.spearMaster = Frames(Piece<Spear>("spearMaster", "Spear", 0, 0, 0.3f, 1.6f), "spearFrame");
		game.spearMaster.buzzSound = Sound("buzzSound", game.spearMaster.transform);
		game.fireMaster = Frames(Piece<Fire>("fireMaster", "Fire", 0, 0, 0.6f, 0.6f), "fireFrame1", "fireFrame2");
		game.fireMaster.buzzSound = Sound("buzzSound", game.fireMaster.transform);
		game.flyMaster = Frames(Piece<Fly>("flyMaster", "Fly", 0, 0, 0.6f, 0.6f), "flyFrame1", "flyFrame2");
		game.scorpionMaster = Frames(Piece<Scorpion>("scorpionMaster", "Scorpion", 0, 0, 0.8f, 0.6f), "walkingLeftFrame1", "walkingLeftFrame2", "walkingRightFrame1", "walkingRightFrame2");
		game.scorpionMaster.buzzSound = Sound("buzzSound", game.scorpionMaster.transform);
		// Raised 0.2, the turtle's box spans y -2.3 to -1.3, across the water line at -2.25.
		game.turtleMaster = Frames(Piece<Turtle>("turtleMaster", "Turtle", 0, -2, 1.2f, 1.0f), "turtleDownFrame");
		game.turtleMaster.GetComponent<BoxCollider>().center = new Vector3(0, 0.2f, 0);

		PlayerScript frog = Frames(Piece<PlayerScript>("playerFrog", "Player", 3.5f, 0.5f, 0.7f, 0.8f), "jumpFrame", "parachuteFrame", "normalFrame", "catchFlyFrame", "deadFrame", "burnFrame");
		// A second object named soundCatchFly is made at the scene root below; only their parents
		// tell the two apart.
		frog.soundCatchFly = Sound("soundCatchFly", frog.transform);
		game.playerFrog = frog.transform;

		// Made with Make, not Piece, the shark's root has no tag, renderer or collider. Only its
		// sharkAttack child gets the Shark tag and a box, which spans world y -2.7 to -1.3 once
		// raised 0.6.
		Shark shark = Frames(Make("sharkGameObject", null, -2.5f, -2.6f, 0).AddComponent<Shark>(), "sharkFin", "sharkAttack", "sharkAttackCaught", "sharkLegs");
		shark.sharkAttack.localPosition = new Vector3(0, 0.6f, 0);
		shark.sharkAttack.gameObject.tag = "Shark";
		Box(shark.sharkAttack, 1.0f, 1.4f);
		game.sharkGameObject = shark.gameObject;

		// Menu parents hang on the camera at cameraUi; their children take local z 0 and so share
		// world z -2.
		game.gameOverParent = Make("gameOverParent", view, 0, 0, cameraUi).transform;
		Transform gameOver = game.gameOverParent;
		game.gameOverOkButton = Button("gameOverOkButton", gameOver, 0, -1.2f);
		game.gameOverShareButton = Button("gameOverShareButton", gameOver, -2.4f, -1.2f);
		game.gameOverRateButton = Button("gameOverRateButton", gameOver, 2.4f, -1.2f);
		game.gameOverMenuButton = Button("gameOverMenuButton", gameOver, -1.2f, -2.2f);
		game.gameOverShopButton = Button("gameOverShopButton", gameOver, 1.2f, -2.2f);
		// Local z -0.1 puts the counter nearer the camera than the buttons, by the top right
		// corner of the shop button's box, which spans x 0.75 to 1.65 and y -2.5 to -1.9.
		game.shopCounterEndgameMenu = Sprite("shopCounterEndgameMenu", gameOver, 1.6f, -1.9f, -0.1f);
		game.gameOverScore3DText = Text("gameOverScore3DText", gameOver, 0, 1.2f);
		// Each shadow sits 0.05 right and down and 0.1 further from the camera, so it shows behind
		// its text.
		game.gameOverScore3DTextShadow = Text("gameOverScore3DTextShadow", gameOver, 0.05f, 1.15f, 0.1f);
		game.gameOverBestScore3DText = Text("gameOverBestScore3DText", gameOver, 0, 0.4f);
		game.gameOverBestScore3DTextShadow = Text("gameOverBestScore3DTextShadow", gameOver, 0.05f, 0.35f, 0.1f);
		game.gameOverScoreFrog = Sprite("gameOverScoreFrog", gameOver, -2.2f, 0.8f, 0);

		game.pauseMenuParent = Make("pauseMenuParent", view, 0, 0, cameraUi).transform;
		Transform pause = game.pauseMenuParent;
		game.pauseMenuResumeButton = Button("pauseMenuResumeButton", pause, 0, 0.8f);
		game.pauseMenuMainMenuButton = Button("pauseMenuMainMenuButton", pause, 0, -0.1f);
		game.pauseMenuRateButton = Button("pauseMenuRateButton", pause, -1.5f, -1.0f);
		game.pauseMenuShopButton = Button("pauseMenuShopButton", pause, 1.5f, -1.0f);
		game.shopCounterPopupMenu = Sprite("shopCounterPopupMenu", pause, 1.9f, -0.7f, -0.1f);

		// Items hung straight on the camera pass cameraUi themselves, since the four-argument
		// Button and Text give any item with a parent local z 0.
		game.parachuteTipIngame = Button("parachuteTipIngame", view, -1.5f, 1.0f, cameraUi);
		game.eelTipIngame = Button("eelTipIngame", view, 0, 1.0f, cameraUi);
		game.scorpionTipIngame = Button("scorpionTipIngame", view, 1.5f, 1.0f, cameraUi);

		game.popupTurtleParent = Make("popupTurtleParent", view, 0, 0, cameraUi).transform;
		game.popupTurtlePriceText = Text("popupTurtlePriceText", game.popupTurtleParent, 0, 0.6f);
		game.popupTurtleGetitButton = Button("popupTurtleGetitButton", game.popupTurtleParent, -1.0f, -1.0f);
		game.popupTurtleCloseButton = Button("popupTurtleCloseButton", game.popupTurtleParent, 1.8f, 1.6f);

		game.pauseButton = Button("pauseButton", view, 0, 0, cameraUi);
		game.turtleIcon = Sprite("turtleIcon", view, 0, 0, cameraUi);
		game.popupTip = Sprite("popupTip", view, 0, -1.2f, cameraUi);
		// The finger is 0.1 nearer the camera, so it shows over the tip.
		game.popupTipFinger = Sprite("popupTipFinger", view, 0.5f, -1.6f, cameraUi - 0.1f);
		game.flyScoreIcon = Sprite("flyScoreIcon", view, 0, 0, cameraUi);
		game.scoreText = Text("scoreText", view, 0, 0, cameraUi).gameObject;
		game.scoreTextShadow = Text("scoreTextShadow", view, 0, 0, cameraUi + 0.1f).gameObject;
		game.bestScoreText = Text("bestScoreText", view, 0, 0, cameraUi).gameObject;
		game.bestScoreTextShadow = Text("bestScoreTextShadow", view, 0, 0, cameraUi + 0.1f).gameObject;

		game.soundJump = Sound("soundJump");
		game.soundTurtleJump = Sound("soundTurtleJump");
		game.soundDeath = Sound("soundDeath");
		game.soundMusic = Sound("soundMusic");
		game.soundClick = Sound("soundClick");
		game.soundCatchFly = Sound("soundCatchFly");
		game.soundSharkCrunch = Sound("soundSharkCrunch");
		game.soundPurchased = Sound("soundPurchased");
		game.soundTurtlePopup = Sound("soundTurtlePopup");
	}
}
