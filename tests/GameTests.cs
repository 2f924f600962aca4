using UnityEngine;
using Xunit;

public class GameTests {
	static Transform Frog {
		get { return Play.Item("playerFrog"); }
	}

	static PlayerScript.PlayerAnimation Frame {
		get { return Frog.GetComponent<PlayerScript>().GetFrame(); }
	}

	[Fact]
	public void ATapJumpsStartsTheSharkAndTheCameraFollows() {
		Play.ToGame();
		Transform shark = Play.Item("sharkGameObject");
		Host.Wait(1.5f);
		Assert.Equal(-2.5f, shark.position.x, 3);
		Host.Run("tap");
		Host.Wait(0.2f);
		Assert.True(Frog.position.y > 1.0f && Frog.position.x > 3.5f);
		Assert.Equal(PlayerScript.PlayerAnimation.FRAME_JUMP, Frame);
		Assert.Equal(Frog.position.x + 1, Camera.main.transform.position.x, 3);
		Host.Wait(1.2f);
		Assert.True(shark.position.x > -2.5f);
	}

	[Fact]
	public void ATapInTheAirOpensTheParachuteWhichSlowsTheFallWhileHeld() {
		Play.ToGame();
		Frog.position = new Vector3(3.5f, 6, 0);
		Host.Run("tap");
		Host.Wait(0.35f);
		Host.Run("hold");
		Host.Wait(0.3f);
		Assert.Equal(PlayerScript.PlayerAnimation.FRAME_PARACHUTE, Frame);
		float before = Frog.position.y;
		Host.Wait(0.2f);
		float chuteDrop = before - Frog.position.y;
		Assert.Equal(0.4f, chuteDrop, 2);
		Host.Run("release");
		Host.Wait(0.05f);
		Assert.Equal(PlayerScript.PlayerAnimation.FRAME_NORMAL, Frame);
		before = Frog.position.y;
		Host.Wait(0.2f);
		Assert.True(chuteDrop < 0.7f * (before - Frog.position.y));

		Host.Run("tap");
		Assert.Equal(PlayerScript.PlayerAnimation.FRAME_PARACHUTE, Frame);
		Host.Wait(0.2f);
		Assert.Equal(PlayerScript.PlayerAnimation.FRAME_PARACHUTE, Frame);
		Host.Wait(0.1f);
		Assert.Equal(PlayerScript.PlayerAnimation.FRAME_NORMAL, Frame);
	}

	[Fact]
	public void LandingOnACloudLocksTheFrogToItAndCatchingAFlyScores() {
		GamePlay game = Play.ToGame();
		Host.Run("tap");
		Host.Wait(0.8f);
		Cloud cloud = (Cloud)Play.Get<Platform[]>(game, "platformBuffer")[0];
		Assert.True(cloud.GetLockedToPlatform());
		float offset = Frog.position.x - cloud.transform.position.x;
		float cloudX = cloud.transform.position.x;
		Host.Wait(0.3f);
		Assert.NotEqual(cloudX, cloud.transform.position.x);
		Assert.Equal(offset, Frog.position.x - cloud.transform.position.x, 3);
		Assert.Equal(cloud.transform.position.y + 0.7f, Frog.position.y, 3);

		Host.Run("text scoreText");
		Assert.True(Play.Printed("scoreText: 1"));
		Assert.Equal("1", Play.Item("scoreTextShadow").GetComponent<TextMesh>().text);
		Assert.Equal("BEST: 1", Play.Item("bestScoreText").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void WaterSlicesAreRecycledAndLandFollowsItsCloudsWithAScorpionAndHazards() {
		GamePlay game = Play.ToGame();
		Transform[] water = Play.Get<Transform[]>(game, "waterSliceBuffer");
		Transform first = water[0];
		Frog.position = new Vector3(3.5f, 10, 0);
		for (int i = 0; i < 12; i++) {
			Frog.position = new Vector3(Frog.position.x + 3, 10, 0);
			Host.Wait(1 / 60f);
		}
		for (int i = 1; i < water.Length; i++) {
			Assert.Equal(water[i - 1].position.x + 3, water[i].position.x, 3);
		}
		Assert.True(first.position.x > 12);

		Ground[] starts = Play.Get<Ground[]>(game, "groundPoolLHS");
		Ground[] ends = Play.Get<Ground[]>(game, "groundPoolRHS");
		float landX = starts[0].transform.position.x;
		Assert.True(landX > 15 && landX < 60);
		Assert.Equal(-1.5f, starts[0].transform.position.y, 3);
		Assert.Equal(landX + 12, ends[0].transform.position.x, 3);
		Scorpion scorpion = Play.Get<Scorpion[]>(game, "scorpionBuffer")[0];
		Assert.Equal(0.3f, scorpion.transform.position.y, 3);
		Assert.True(scorpion.transform.position.x >= landX - 0.5f && scorpion.transform.position.x < landX + 12);
		bool hazardOnFourth = false;
		foreach (Spear spear in Play.Get<Spear[]>(game, "spearBuffer")) {
			hazardOnFourth |= System.Math.Abs(spear.transform.position.x - (landX + 9)) < 0.01f;
		}
		foreach (Fire fire in Play.Get<Fire[]>(game, "fireBuffer")) {
			hazardOnFourth |= System.Math.Abs(fire.transform.position.x - (landX + 9)) < 0.01f;
		}
		Assert.True(hazardOnFourth);

		typeof(GamePlay).GetField("currentScore", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(game, 20);
		for (int i = 0; i < 40; i++) {
			Frog.position = new Vector3(Frog.position.x + 3, 10, 0);
			Host.Wait(1 / 60f);
		}
		Assert.Contains(Play.Get<Eel[]>(game, "eelBuffer"), eel => eel.transform.position.x > 40);
	}

	[Fact]
	public void LandingOnLandHoldsTheFrogAndPausesTheShark() {
		GamePlay game = Play.ToGame();
		Transform shark = Play.Item("sharkGameObject");
		Host.Run("tap");
		for (int i = 0; i < 14; i++) {
			Frog.position = new Vector3(Frog.position.x + 3, 10, 0);
			Host.Wait(1 / 60f);
		}
		Ground land = Play.Get<Ground[]>(game, "groundPool")[1];
		Frog.position = new Vector3(land.transform.position.x - 1.5f, 1.5f, 0);
		Host.Wait(1.0f);
		Assert.Equal(-1.5f + 1.74f, Frog.position.y, 3);
		float frogX = Frog.position.x;
		float sharkX = shark.position.x;
		Host.Wait(0.5f);
		Assert.Equal(-1.5f + 1.74f, Frog.position.y, 3);
		Assert.Equal(frogX, Frog.position.x, 3);
		Assert.Equal(sharkX, shark.position.x, 3);
	}

	[Theory]
	[InlineData("eelBuffer", "hit_eel")]
	[InlineData("fireBuffer", "hit_fire")]
	[InlineData("spearBuffer", "hit_spear")]
	[InlineData("scorpionBuffer", "hit_scorpion")]
	public void TouchingAHazardKillsTheFrogWithItsCause(string pool, string cause) {
		Play.Die(Play.ToGame(), pool);
		Assert.True(Play.Printed("GAME_OVER CAUSE_DEATH=" + cause));
		Assert.Equal(cause == "hit_eel", GlobalSettings.diedByEelLastGame);
		Assert.Equal(cause == "hit_scorpion", GlobalSettings.diedByScorpionLastGame);
	}

	[Fact]
	public void FallingIntoTheWaterKillsAndTheSharkAttacksFromBelow() {
		Play.ToGame();
		Frog.position = new Vector3(0, 0.5f, 0);
		Host.Run("tap");
		Host.Wait(1.3f);
		Assert.True(Frog.position.x < -500000);
		Transform caught = Play.Item("sharkAttackCaught");
		Host.Wait(1.8f);
		Assert.True(Play.Printed("GAME_OVER CAUSE_DEATH=fall_in_water"));
		Assert.True(caught.position.x > -500000);
	}

	[Fact]
	public void TheSharksJumpCatchesTheFrog() {
		Play.ToGame();
		Transform shark = Play.Item("sharkGameObject");
		Host.Run("tap");
		Host.Wait(2.0f);
		shark.position = new Vector3(Frog.position.x - 0.1f, shark.position.y, 0);
		Host.Wait(2.5f);
		Assert.True(Play.Printed("GAME_OVER CAUSE_DEATH=shark_jump"));
	}

	[Fact]
	public void GameOverComesTwoSecondsAfterADeathAndRecordsTheGame() {
		GamePlay game = Play.ToGame();
		Host.Run("tap");
		Host.Wait(1.0f);
		Play.Get<Eel[]>(game, "eelBuffer")[0].transform.position = Frog.position;
		Host.Wait(1.9f);
		Assert.False(Play.Shown("gameOverOkButton"));
		Host.Wait(0.2f);
		Assert.True(Play.Shown("gameOverOkButton"));
		Assert.Equal(1, GlobalSettings.GetBestScore());
		Assert.Equal(501, GlobalSettings.GetFlyCount());
		Assert.Equal(1, GlobalSettings.GetNumberOfGamesPlayed());
		Assert.Equal("NEW BEST: 1", Play.Item("gameOverBestScore3DText").GetComponent<TextMesh>().text);
		Assert.Equal("1", Play.Item("gameOverScore3DText").GetComponent<TextMesh>().text);
		Assert.True(Play.Printed("[Flurry] GAME_OVER CAUSE_DEATH=hit_eel, TIMES_PLAYED=1, BEST_SCORE=1, FLY_COUNT=501"));
		Assert.True(Play.Printed("[Flurry] GAME_OVER TOTAL_GAMES=Game_1, BEST_SCORE=1, FLY_COUNT=501"));
		Assert.False(Play.Printed("ERE 1 ") || Play.Printed("ERE 2 ") || Play.Printed("ERE 3 ") || Play.Printed("ERE 5b"));
		Assert.False(GlobalSettings.IsFirstTimePlayer());

		game = Play.Again();
		Host.Run("tap eelTipIngame");
		Play.Die(game, "eelBuffer");
		Assert.Equal("BEST SCORE: 1", Play.Item("gameOverBestScore3DText").GetComponent<TextMesh>().text);
		Assert.Equal(2, GlobalSettings.GetNumberOfGamesPlayed());
	}

	[Fact]
	public void EscapeInTheGameLoadsTheSplash() {
		Play.ToGame();
		Host.Run("key Escape");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void GroundSliceLandSnapsThePlayerWhenOneOfItsRaysHitsTheSlice() {
		Play.Reset();
		GameObject slice = new GameObject("slice");
		slice.transform.position = new Vector3(10, -1, -1);
		slice.AddComponent<BoxCollider>().size = new Vector3(3, 1, 1);
		GroundSliceLand land = slice.AddComponent<GroundSliceLand>();
		Transform player = new GameObject("player").transform;
		Transform point = new GameObject("point").transform;
		Engine.Frame();
		player.position = new Vector3(10.4f, 0.5f, 0);
		point.position = new Vector3(10.4f, -3.0f, 0);
		Assert.False(land.CheckCollision(player, point));
		Assert.Equal(0.5f, player.position.y, 3);
		point.position = new Vector3(10.4f, -1.6f, 0);
		Assert.True(land.CheckCollision(player, point));
		Assert.Equal(new Vector3(10, -0.3f, 0).ToString(), player.position.ToString());
	}
}
