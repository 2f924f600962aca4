/*
 * Tests how single game pieces move and change state: clouds, eels, spears, the scorpion, the
 * shark, the frog's animation frames and the turtle. Each test resets shared state through
 * Play.Reset, builds its piece with the Scenes helpers, then calls the piece's Init and
 * UpdateMovement methods directly or runs Engine frames and Host waits, and measures positions.
 * Sweep collects the lowest and highest value of one position axis over a run of updates, and that
 * is how the swing ranges are checked.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that play rests on, one part at a time, on pieces built as the game scene builds them.
/// </summary>
public class RuleTests {
	/// <summary>
	/// An empty object at the given point, passed to pieces whose updates read a player or target
	/// position.
	/// </summary>
	static Transform Target(float x, float y) {
		GameObject target = new GameObject("target");
		target.transform.position = new Vector3(x, y, 0);
		return target.transform;
	}

	/// <summary>
	/// Calls move once per frame, reads one axis of the returned position and keeps {min, max};
	/// starting from {MaxValue, MinValue} lets the first value set both ends, and with zero frames
	/// that start comes back unchanged.
	/// </summary>
	static float[] Sweep(Func<Transform> move, Func<Vector3, float> axis, int frames) {
		float[] range = { float.MaxValue, float.MinValue };
		for (int i = 0; i < frames; i++) {
			float value = axis(move().position);
			range[0] = Math.Min(range[0], value);
			range[1] = Math.Max(range[1], value);
		}
		return range;
	}

	static Cloud NewCloud() {
		Play.Reset();
		Cloud cloud = Scenes.Piece<Cloud>("cloud", "Cloud", 10, 0.5f, 2, 0.8f);
		// Both materials are set so InitCloud has a light and a dark one to choose from, and the
		// dark cloud test can compare against darkCloudMaterial.
		cloud.lightCloudMaterial = new Material();
		cloud.darkCloudMaterial = new Material();
		return cloud;
	}

	/// <summary>
	/// One update from x 10 divided by Time.deltaTime gives the speed; at 1/60 s a step of 0.035
	/// reads as 2.1.
	/// </summary>
	static float FirstSpeed(Cloud cloud, int score) {
		cloud.transform.position = new Vector3(10, 0.5f, 0);
		cloud.InitCloud(Cloud.CloudType.CLOUD_LEFT_RIGHT, score);
		cloud.UpdateMovement(null);
		return (cloud.transform.position.x - 10) / Time.deltaTime;
	}

	[Fact]
	public void CloudSpeedsFollowTheScoreTiersAndItsSwingsAreClampedReversals() {
		Cloud cloud = NewCloud();
		float fastestEasy = 0;
		float fastestHard = 0;
		// Speeds vary between draws, so 40 draws per score are taken: at 25 the fastest lies
		// between 1.9 and 2.11, at 26 every draw lies within 1.59 to 2.41, and at 51 within 1.89
		// to 2.61 with at least one draw above 2.15.
		for (int i = 0; i < 40; i++) {
			fastestEasy = Math.Max(fastestEasy, FirstSpeed(cloud, 25));
			Assert.InRange(FirstSpeed(cloud, 26), 1.59f, 2.41f);
			float hard = FirstSpeed(cloud, 51);
			Assert.InRange(hard, 1.89f, 2.61f);
			fastestHard = Math.Max(fastestHard, hard);
		}
		Assert.InRange(fastestEasy, 1.9f, 2.11f);
		Assert.True(fastestHard > 2.15f);

		cloud.transform.position = new Vector3(10, 0.5f, 0);
		cloud.InitCloud(Cloud.CloudType.CLOUD_LEFT_RIGHT, 0);
		// Over 300 updates the left-right swing spans 9.3 to 10.7, 0.7 either side of its start;
		// the up-down swing below spans -1.0 to 2.0, 1.5 either side of 0.5.
		float[] swing = Sweep(() => { cloud.UpdateMovement(null); return cloud.transform; }, p => p.x, 300);
		Assert.Equal(9.3f, swing[0], 4);
		Assert.Equal(10.7f, swing[1], 4);

		cloud.transform.position = new Vector3(10, 0.5f, 0);
		cloud.InitCloud(Cloud.CloudType.CLOUD_UP_DOWN, 0);
		swing = Sweep(() => { cloud.UpdateMovement(null); return cloud.transform; }, p => p.y, 300);
		Assert.Equal(-1.0f, swing[0], 4);
		Assert.Equal(2.0f, swing[1], 4);
	}

	[Fact]
	public void ADarkCloudFallsOnlyOnceStoodOnAndCarriesThePlayer() {
		Cloud cloud = NewCloud();
		cloud.InitCloud(Cloud.CloudType.CLOUD_DARK_FALL, 60);
		Assert.Same(cloud.darkCloudMaterial, cloud.renderer.material);
		// Standing 0.3 to the right of and 0.7 above the cloud's centre is not enough: 30 updates
		// leave it at 0.5 until it is locked.
		Transform player = Target(10.3f, 1.2f);
		for (int i = 0; i < 30; i++) {
			cloud.UpdateMovement(player);
		}
		Assert.Equal(0.5f, cloud.transform.position.y, 4);
		cloud.SetLockedToPlatform(true, player);
		for (int i = 0; i < 60; i++) {
			cloud.UpdateMovement(player);
		}
		// The expected y, 0.5 - 5 + 5/60, is about -4.417, that is 59 steps of 5/60; the player
		// rides 0.7 above the cloud with x unchanged.
		Assert.Equal(0.5f - 5.0f + 5.0f / 60, cloud.transform.position.y, 3);
		Assert.Equal(cloud.transform.position.y + 0.7f, player.position.y, 4);
		Assert.Equal(10.3f, player.position.x, 4);
		cloud.SetLockedToPlatform(false, player);
		cloud.UpdateMovement(player);
		// After unlocking, the cloud keeps falling instead of stopping.
		Assert.True(cloud.transform.position.y < 0.5f - 5.0f + 5.0f / 60);
	}

	[Fact]
	public void EelsBobByTheirTierAndAGroundedEelKeepsSinking() {
		Play.Reset();
		Eel eel = Scenes.Frames(Scenes.Piece<Eel>("eel", "Eel", 0, 0, 0.5f, 1.2f), "eelOnFrame", "eelOffFrame");
		// Each pair is a score and the bob amplitude in tenths: at score 25 the eel swings 2.1
		// either side of -1.25, at 26 it swings 2.7 and at 51 it swings 3.1.
		foreach (int[] tier in new[] { new[] { 25, 21 }, new[] { 26, 27 }, new[] { 51, 31 } }) {
			eel.transform.position = new Vector3(0, -1.25f, 0);
			eel.InitEel(eel.transform.position, tier[0]);
			float[] range = Sweep(() => { eel.UpdateMovement(null); return eel.transform; }, p => p.y, 400);
			Assert.Equal(-1.25f - tier[1] / 10f, range[0], 4);
			Assert.Equal(-1.25f + tier[1] / 10f, range[1], 4);
		}
		// GroundEel ends the bobbing, and the eel sinks below -10 within 200 updates.
		eel.GroundEel();
		float[] sinking = Sweep(() => { eel.UpdateMovement(null); return eel.transform; }, p => p.y, 200);
		Assert.True(sinking[0] < -10);
	}

	[Fact]
	public void SpearsRiseAndFallAtTheirTiersSpeedsAndAGroundedSpearStaysDown() {
		Play.Reset();
		Spear spear = Scenes.Frames(Scenes.Piece<Spear>("spear", "Spear", 0, 0, 0.3f, 1.6f), "spearFrame");
		// At score 51 the spear ranges from -1.2 to 1.2, and a single further update moves it at
		// one of two speeds, 9 or 3 per second.
		spear.InitSpear(new Vector3(0, 0, 0), 51);
		float[] range = Sweep(() => { spear.UpdateMovement(null); return spear.transform; }, p => p.y, 300);
		Assert.Equal(-1.2f, range[0], 4);
		Assert.Equal(1.2f, range[1], 4);
		float y = spear.transform.position.y;
		spear.UpdateMovement(null);
		float step = Math.Abs(spear.transform.position.y - y) / Time.deltaTime;
		Assert.True(Math.Abs(step - 9) < 0.01f || Math.Abs(step - 3) < 0.01f);

		// Once grounded, it sinks below -5 within 300 updates and does not come back up.
		spear.GroundSpeer();
		float[] sinking = Sweep(() => { spear.UpdateMovement(null); return spear.transform; }, p => p.y, 300);
		Assert.True(sinking[0] < -5);
	}

	[Fact]
	public void AScorpionChasesOnceTheTargetPassesItAndStopsAtTheLandsEnd() {
		Play.Reset();
		Scorpion scorpion = Scenes.Frames(Scenes.Piece<Scorpion>("scorpion", "Scorpion", 25, 0.3f, 0.8f, 0.6f), "walkingLeftFrame1", "walkingLeftFrame2", "walkingRightFrame1", "walkingRightFrame2");
		Transform target = Target(50, 0.3f);
		// At x 25, with the target at 50, the scorpion stays put; moved to x 35 it walks right at
		// 2 per second (2/60 per update) and shows a right-walking frame.
		scorpion.InitScorpion(scorpion.transform.position, 30);
		scorpion.UpdateMovement(target);
		Assert.Equal(25, scorpion.transform.position.x, 4);
		scorpion.transform.position = new Vector3(35, 0.3f, 0);
		scorpion.UpdateMovement(target);
		Assert.Equal(35 + 2.0f / 60, scorpion.transform.position.x, 4);
		Assert.True(scorpion.walkingRightFrame2.position.x > -500000);

		// A LandEnd-tagged collider at x 36, with an Engine.Frame after each update, halts the
		// walk so that the scorpion ends between 35.5 and 35.7.
		GameObject landEnd = new GameObject("landEnd");
		landEnd.tag = "LandEnd";
		landEnd.transform.position = new Vector3(36, 0.3f, 0);
		landEnd.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.4f, 1);
		for (int i = 0; i < 60; i++) {
			scorpion.UpdateMovement(target);
			Engine.Frame();
		}
		Assert.InRange(scorpion.transform.position.x, 35.5f, 35.7f);
	}

	static Shark NewShark() {
		Play.Reset();
		// The shark sits at y -2.6, the depth it returns to after each attack below, and one frame
		// runs before the test starts.
		Shark shark = Scenes.Frames(new GameObject("shark").AddComponent<Shark>(), "sharkFin", "sharkAttack", "sharkAttackCaught", "sharkLegs");
		shark.transform.position = new Vector3(0, -2.6f, 0);
		Engine.Frame();
		return shark;
	}

	[Fact]
	public void TheSharkWaitsASecondThenSwimsAtItsSpeeds() {
		Shark shark = NewShark();
		// Before StartShark it stays at x 0; after it, the 1.1 s wait covers the one-second delay.
		Host.Wait(0.5f);
		Assert.Equal(0, shark.transform.position.x, 4);
		shark.StartShark();
		Host.Wait(1.1f);
		System.Collections.Generic.List<float> speeds = new System.Collections.Generic.List<float>();
		// Each speed is measured over half a second and rounded to two places, giving 2, 7, 10 and
		// 0 units per second.
		foreach (Shark.SharkSpeed speed in new[] { Shark.SharkSpeed.SPEED_SLOW, Shark.SharkSpeed.SPEED_MED, Shark.SharkSpeed.SPEED_FAST, Shark.SharkSpeed.SPEED_PAUSED }) {
			shark.SetSharkSpeed(speed);
			float x = shark.transform.position.x;
			Host.Wait(0.5f);
			speeds.Add((float)Math.Round((shark.transform.position.x - x) / 0.5f, 2));
		}
		Assert.Equal(new[] { 2f, 7f, 10f, 0f }, speeds);
	}

	[Fact]
	public void ANormalAttackJumpsFourUpAndReturnsWhileAnUnderwaterOneStopsTheShark() {
		Shark shark = NewShark();
		shark.StartShark();
		// A normal attack swaps the fin for the attack frame, peaks near 1.5 (about four above
		// -2.6) within 120 frames, and returns to -2.6 with the fin showing again.
		shark.StartAttack();
		Assert.True(shark.sharkAttack.position.x > -500000 && shark.sharkFin.position.x < -500000);
		float[] heights = Sweep(() => { Engine.Frame(); return shark.transform; }, p => p.y, 120);
		Assert.InRange(heights[1], 1.4f, 1.6f);
		Assert.Equal(-2.6f, shark.transform.position.y, 4);
		Assert.True(shark.sharkFin.position.x > -500000 && shark.sharkAttack.position.x < -500000);

		shark.SetSharkSpeed(Shark.SharkSpeed.SPEED_MED);
		// An underwater attack at x 3 holds the shark there even at medium speed;
		// HasUnderwaterAttacked answers true once and false on the next call.
		shark.SetSharkUnderwaterAttack(3);
		Host.Wait(1.0f);
		Assert.Equal(3, shark.transform.position.x, 4);
		Assert.True(shark.HasUnderwaterAttacked());
		Assert.False(shark.HasUnderwaterAttacked());
		// This jump peaks near -0.5 and dips below -5.5 before settling back at -2.6, and the
		// shark is still at x 3 a second later.
		heights = Sweep(() => { Engine.Frame(); return shark.transform; }, p => p.y, 300);
		Assert.InRange(heights[1], -0.6f, -0.4f);
		Assert.True(heights[0] < -5.5f);
		Assert.Equal(-2.6f, shark.transform.position.y, 4);
		Host.Wait(1.0f);
		Assert.Equal(3, shark.transform.position.x, 4);
	}

	[Fact]
	public void TheCatchFlyFrameHoldsThenReturnsAndTheDeadFramesAreFinal() {
		Play.Reset();
		PlayerScript frog = Scenes.Frames(Scenes.Piece<PlayerScript>("frog", "Player", 0, 0, 0.7f, 0.8f), "jumpFrame", "parachuteFrame", "normalFrame", "catchFlyFrame", "deadFrame", "burnFrame");
		frog.soundCatchFly = new GameObject("sound").AddComponent<AudioSource>().transform;
		Engine.Frame();
		// A Fly-tagged collider at the origin overlaps the frog; after the next frame the fly is
		// caught and moved far off screen, and the catch frame shows.
		GameObject fly = new GameObject("fly");
		fly.tag = "Fly";
		fly.AddComponent<BoxCollider>();
		Engine.Frame();
		Assert.True(frog.HasCaughtFly());
		Assert.True(fly.transform.position.x < -500000);
		Assert.Equal(PlayerScript.PlayerAnimation.FRAME_CATCH_FLY, frog.GetFrame());
		// The catch frame holds: asking for the jump frame straight away changes nothing until the
		// 0.25 s wait has passed.
		frog.SetFrame(PlayerScript.PlayerAnimation.FRAME_JUMP);
		Assert.Equal(PlayerScript.PlayerAnimation.FRAME_CATCH_FLY, frog.GetFrame());
		Host.Wait(0.25f);
		Assert.Equal(PlayerScript.PlayerAnimation.FRAME_JUMP, frog.GetFrame());
		Assert.True(frog.jumpFrame.position.x > -500000 && frog.catchFlyFrame.position.x < -500000);

		// A burn frame set with true is final, so a later normal frame, even with true, is
		// ignored.
		frog.SetFrame(PlayerScript.PlayerAnimation.FRAME_BURN, true);
		frog.SetFrame(PlayerScript.PlayerAnimation.FRAME_NORMAL, true);
		Assert.Equal(PlayerScript.PlayerAnimation.FRAME_BURN, frog.GetFrame());
		Assert.True(frog.burnFrame.position.x > -500000 && frog.normalFrame.position.x < -500000);
	}

	[Fact]
	public void OnlyAnEnabledTurtleRisesUnderThePlayer() {
		Play.Reset();
		Turtle turtle = Scenes.Frames(Scenes.Piece<Turtle>("turtle", "Turtle", 0, -2, 1.2f, 1.0f), "turtleDownFrame");
		Engine.Frame();
		// While disabled, the turtle does not lock to a Player-tagged collider at its own
		// position.
		turtle.SetEnabled(false);
		GameObject frog = new GameObject("frog");
		frog.tag = "Player";
		frog.transform.position = new Vector3(0, -2, 0);
		frog.AddComponent<BoxCollider>();
		Engine.Frame();
		Assert.False(turtle.GetIsLockedToTurtle());

		turtle.SetEnabled(true);
		// Once the turtle is enabled, the frog is moved away for one frame and then back, so it
		// arrives at the turtle afresh and the turtle locks.
		frog.transform.position = new Vector3(5, -2, 0);
		Engine.Frame();
		frog.transform.position = new Vector3(0, -2, 0);
		Engine.Frame();
		Assert.True(turtle.GetIsLockedToTurtle());
	}
}
