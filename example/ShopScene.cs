// The host's part: scene 3, the shop. ShopScript sits on the camera, which moves between the SHOP
// screen (y 0.40698) and the ADD FLIES screen (y -27.40698); each screen's buttons stand in its view.
using UnityEngine;

public static partial class Scenes {
	public static void Shop() {
		// The script sits on the camera, which starts over the SHOP screen.
		ShopScript shop = MainCamera(0.40698f).gameObject.AddComponent<ShopScript>();
		// Each frog gets one button, one price text and three materials; with no frogs the arrays
		// are empty.
		int frogs = GlobalSettings.numberOfFrogsToPurchase;
		shop.frogButtons = new Transform[frogs];
		shop.buyButtonPrices = new Transform[frogs];
		shop.selectButtonMaterials = new Material[frogs];
		shop.selectedButtonMaterials = new Material[frogs];
		shop.buyButtonMaterials = new Material[frogs];
		for (int i = 0; i < frogs; i++) {
			// There are three buttons per row: i % 3 picks x -2.4, 0 or 2.4, and i / 3 steps y
			// down 1.3 from 2.2, so frog 4 stands at (0, 0.9). The view, y -2.79 to 3.61, holds
			// each row's middle down to the fourth row at y -1.7 (frogs 9 to 11).
			shop.frogButtons[i] = Button("frogButtons" + i, null, -2.4f + 2.4f * (i % 3), 2.2f - 1.3f * (i / 3));
			// Each price text hangs 0.45 below its button's middle and 0.1 nearer the camera.
			shop.buyButtonPrices[i] = Text("buyButtonPrices" + i, shop.frogButtons[i], 0, -0.45f, -0.1f);
			shop.selectButtonMaterials[i] = new Material();
			shop.selectedButtonMaterials[i] = new Material();
			shop.buyButtonMaterials[i] = new Material();
		}
		shop.shopBackButton = Button("shopBackButton", null, -4.0f, 3.0f);
		shop.shopAddFliesButton = Button("shopAddFliesButton", null, 4.0f, 3.0f);
		shop.removeAdsButton = Button("removeAdsButton", null, 0, -2.0f);
		shop.numberOfFlies3DText = Text("numberOfFlies3DText", null, 1.5f, 3.0f);

		// With the camera at y -27.40698 the view spans y -30.6 to -24.2, so these buttons and
		// texts stand inside the ADD FLIES screen.
		shop.addFliesBackButton = Button("addFliesBackButton", null, -4.0f, -24.8f);
		shop.addFliesNumberOfFlies3DText = Text("addFliesNumberOfFlies3DText", null, 1.5f, -24.8f);
		shop.addFliesRateButton = Button("addFliesRateButton", null, -2.4f, -25.8f);
		shop.addFliesMicroPackButton = Button("addFliesMicroPackButton", null, 0, -25.8f);
		shop.addFliesMiniPackButton = Button("addFliesMiniPackButton", null, 2.4f, -25.8f);
		shop.addFliesBigPackButton = Button("addFliesBigPackButton", null, -2.4f, -27.4f);
		shop.addFliesMegaPackButton = Button("addFliesMegaPackButton", null, 0, -27.4f);
		shop.addFliesUltraPackButton = Button("addFliesUltraPackButton", null, 2.4f, -27.4f);
		shop.microPackPriceText = Text("microPackPriceText", shop.addFliesMicroPackButton, 0, -0.45f, -0.1f);
		shop.miniPackPriceText = Text("miniPackPriceText", shop.addFliesMiniPackButton, 0, -0.45f, -0.1f);
		shop.bigPackPriceText = Text("bigPackPriceText", shop.addFliesBigPackButton, 0, -0.45f, -0.1f);
		shop.megaPackPriceText = Text("megaPackPriceText", shop.addFliesMegaPackButton, 0, -0.45f, -0.1f);
		shop.ultraPackPriceText = Text("ultraPackPriceText", shop.addFliesUltraPackButton, 0, -0.45f, -0.1f);

		// The black screen is a root sprite at z -3, nearer the camera than every button and text,
		// and centred on the SHOP screen.
		shop.blackScreen = Sprite("blackScreen", null, 0, 0.40698f, -3);
		shop.clickSound = Sound("clickSound");
		shop.purchaseSound = Sound("purchaseSound");
	}
}
