// The host's part: what each scene holds, built as objects named after the fields that hold them.
// The art is missing; every sprite is a blank renderer. The view is 9.6 by 6.4 around the camera.
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// Depth of root-level buttons and texts: world z -2, between the camera at -10 and the play at
	/// 0.
	/// </summary>
	const float uiDepth = -2.0f;

	/// <summary>
	/// The parent is set before the local position, so x, y and z are read against the parent, or
	/// as world values when there is none.
	/// </summary>
	static GameObject Make(string name, Transform parent, float x, float y, float z) {
		GameObject item = new GameObject(name);
		if (parent != null) {
			item.transform.parent = parent;
		}
		item.transform.localPosition = new Vector3(x, y, z);
		return item;
	}

	static Transform Sprite(string name, Transform parent, float x, float y, float z) {
		GameObject item = Make(name, parent, x, y, z);
		item.AddComponent<Renderer>();
		return item.transform;
	}

	/// <summary>
	/// The box is centred on the item and is 1 deep.
	/// </summary>
	static BoxCollider Box(Transform item, float width, float height) {
		BoxCollider box = item.gameObject.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 1);
		return box;
	}

	/// <summary>
	/// A button nearer the camera than the play, with a box collider at its own place.
	/// </summary>
	static Transform Button(string name, Transform parent, float x, float y) {
		// Only a root item gets uiDepth; one with a parent gets local z 0 and takes its parent's
		// depth.
		return Button(name, parent, x, y, parent == null ? uiDepth : 0);
	}

	static Transform Button(string name, Transform parent, float x, float y, float z) {
		Transform button = Sprite(name, parent, x, y, z);
		Box(button, 0.9f, 0.6f);
		return button;
	}

	static Transform Sound(string name) {
		return Sound(name, null);
	}

	static Transform Sound(string name, Transform parent) {
		GameObject item = Make(name, parent, 0, 0, 0);
		item.AddComponent<AudioSource>();
		return item.transform;
	}

	static Transform Text(string name, Transform parent, float x, float y) {
		return Text(name, parent, x, y, parent == null ? uiDepth : 0);
	}

	/// <summary>
	/// A text is a sprite with a TextMesh added, so it also has a renderer.
	/// </summary>
	static Transform Text(string name, Transform parent, float x, float y, float z) {
		Transform text = Sprite(name, parent, x, y, z);
		text.gameObject.AddComponent<TextMesh>();
		return text;
	}

	/// <summary>
	/// Every camera starts at x 0 and z -10, tagged MainCamera; Game moves its camera afterwards.
	/// </summary>
	static Camera MainCamera(float y) {
		GameObject item = Make("Main Camera", null, 0, y, -10);
		item.tag = "MainCamera";
		return item.AddComponent<Camera>();
	}

	public static void Splash() {
		MainCamera(0);
		Make("SplashScene", null, 0, 0, 0).AddComponent<SplashSceneScript>();
		Make("Fuseboxx", null, 0, 0, 0).AddComponent<Fuseboxx>();
		Make("TCUpsightHandler", null, 0, 0, 0).AddComponent<TCUpsightHandler>();
	}

	public static void Menu() {
		MainCamera(0);
		StartScene menu = Make("StartScene", null, 0, 0, 0).AddComponent<StartScene>();
		menu.startButton = Button("startButton", null, 0, 0.5f);
		menu.shopButton = Button("shopButton", null, 0, -0.7f);
		// At uiDepth - 0.1 the counter is nearer the camera than the buttons. At (0.6, -0.4) it
		// sits by the top right corner of the shop button's box, which spans x -0.45 to 0.45 and y
		// -1.0 to -0.4.
		menu.shopCounterButton = Sprite("shopCounterButton", null, 0.6f, -0.4f, uiDepth - 0.1f);
		menu.shopCounterButton.gameObject.AddComponent<CounterFlasher>();
		menu.leaderboardButton = Button("leaderboardButton", null, 3.5f, 2.5f);
		menu.musicCreditsButton = Button("musicCreditsButton", null, -3.5f, 2.5f);
		menu.rateButton = Button("rateButton", null, -3.5f, -2.5f);
		// Both music buttons stand at the same place, one over the other.
		menu.musicOnButton = Button("musicOnButton", null, 3.5f, -2.5f);
		menu.musicOffButton = Button("musicOffButton", null, 3.5f, -2.5f);
		menu.loadingText = Text("loadingText", null, 0, 1.5f);
		menu.clickSound = Sound("clickSound");
	}
}
