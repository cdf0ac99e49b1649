// The game scene (game_scene), Kingdom City: each test plays one of its jobs through the host's scene and input.
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using UnityEngine;
using Xunit;

public class GameSceneTests
{
	/// <summary>
	/// The row runs along +x and the side along -z, both in steps; At(1, 1) is one step ahead and
	/// one step to -z, which is where a right swipe goes.
	/// </summary>
	static void At(float row, float side)
	{
		Assert.True((TestKit.Player.position - new Vector3(row, 0f, -side) * GameScene.Step).magnitude < 0.01f, "player at " + TestKit.Player.position);
	}

	// the game played in Kingdom City: its sidewalks and roads only (the hazards have their own tests)
	static void PlayCity(Action before = null)
	{
		TestKit.PlayGame(before, level =>
		{
			level.GroundTilesList.RemoveAll(TestKit.Hazard);
			level.RoadTileList.RemoveAll(TestKit.Hazard);
			// No special vehicles, so only regular cars drive.
			level.SpecialVehicleList.Clear();
		});
	}

	sealed class Car
	{
		public float X, Z, Speed, HalfLength;
	}

	// the cars, with their speed along z seen over one frame
	static List<Car> Cars()
	{
		List<VehicleManager> found = TestKit.Live<VehicleManager>().ToList();
		List<float> before = found.Select(v => v.transform.position.z).ToList();
		EngineHost.Frames(1);
		return found.Select((v, i) => new Car { X = v.transform.position.x, Z = v.transform.position.z,
			Speed = (v.transform.position.z - before[i]) / EngineHost.FrameStep, HalfLength = v.GetComponent<Collider>().bounds.extents.z }).ToList();
	}

	// a car of the row at x meets a player at z between from and to seconds from now (a car past its lane's end starts it again)
	static bool Meets(List<Car> cars, float x, float z, float from, float to)
	{
		foreach (Car car in cars.Where(c => Mathf.Abs(c.X - x) < 1f))
		{
			float dir = Mathf.Sign(car.Speed), speed = Mathf.Abs(car.Speed);
			float start = -GameScene.RoadHalf + car.HalfLength, end = GameScene.RoadHalf + 10f + car.HalfLength;
			for (float t = from; t <= to + 0.001f; t += 0.025f)
			{
				float along = car.Z * dir + speed * t;
				// Past its end the car starts again, losing 0.1 s of travel: speed 100 with an
				// overshoot of 5 puts it at start - 5.
				if (along > end) along = start + along - end - 0.1f * speed;
				if (Mathf.Abs(along * dir - z) < car.HalfLength + 16f) return true;
			}
		}
		return false;
	}

	const float StepTime = 0.35f;

	// a swipe and the time the move takes
	static void Move(string dir)
	{
		HostGame.Swipe(dir);
		HostGame.Wait(StepTime - 4 * EngineHost.FrameStep);
	}

	// the road lanes right ahead of the row at x
	static int Lanes(float x)
	{
		int lanes = 0;
		while (TestKit.Live<RoadManager>().Any(r => Mathf.Abs(r.transform.position.x - x - (lanes + 1) * GameScene.Step) < 1f)) lanes++;
		return lanes;
	}

	// along the row to the nearest place, two steps at most from the middle, that suits; false when no tree-free way leads to one
	static bool Column(Func<float, bool> suits)
	{
		float x = TestKit.Player.position.x, z = TestKit.Player.position.z;
		// Tries 0 to 4 steps away, the -z side first, and never more than two steps plus 1 from
		// the middle.
		for (int d = 0; d <= 4; d++)
			foreach (float side in new[] { -1f, 1f })
			{
				float c = z + side * d * GameScene.Step;
				if (Mathf.Abs(c) > 2f * GameScene.Step + 1f || !suits(c)) continue;
				if (Enumerable.Range(1, d).Any(k => Tree(x, z + side * k * GameScene.Step))) continue;
				while (Mathf.Abs(TestKit.Player.position.z - c) > 1f) Move(c > TestKit.Player.position.z ? "left" : "right");
				return true;
			}
		return false;
	}

	// up over the lanes ahead to the row after them as a careful player does it: the earliest plan of waits (3 frames) and
	// steps (StepTime) that no car meets, from where the cars are and how fast they go
	static void Cross(int lanes)
	{
		// 100 slots of 0.05 s plan up to 5 s ahead; a step takes 7 slots, 0.35 s, which is
		// StepTime.
		const int Slots = 100, StepSlots = 7;
		const float Slot = 0.05f;
		float x = TestKit.Player.position.x, z = TestKit.Player.position.z;
		for (int tries = 0; tries < 100; tries++)
		{
			List<Car> cars = Cars();
			if (cars.Any(c => c.X > x - 1f && c.X < x + lanes * GameScene.Step + 1f && (Mathf.Abs(c.Speed) < 1f || Mathf.Abs(c.Speed) > 300f))) continue;   // one at its lane's end: it starts again
			// Rows beyond the roads never hold a car.
			Func<int, float, float, bool> free = (row, from, to) => row > lanes || !Meets(cars, x + row * GameScene.Step, z, from, to);
			int[,] came = new int[lanes + 2, Slots + StepSlots + 1];   // how a row was reached at a slot: 1 waiting, 2 stepping
			// The plan starts on row 0 at slot 0.
			came[0, 0] = 1;
			int end = -1;
			for (int s = 0; s < Slots && end < 0; s++)
				for (int row = 0; row <= lanes; row++)
				{
					if (came[row, s] == 0) continue;
					// A wait holds the row for one slot.
					if (came[row, s + 1] == 0 && free(row, s * Slot, (s + 1) * Slot)) came[row, s + 1] = 1;
					// A step needs its own row clear for 0.2 s as it leaves, and the next row
					// clear from 0.05 s after the step starts until it lands.
					if (came[row + 1, s + StepSlots] == 0 && free(row, s * Slot, s * Slot + 0.2f) && free(row + 1, s * Slot + 0.05f, (s + StepSlots) * Slot))
					{
						came[row + 1, s + StepSlots] = 2;
						// The earliest slot that reaches the row after the roads.
						if (row + 1 > lanes && (end < 0 || s + StepSlots < end)) end = s + StepSlots;
					}
				}
			// With no plan inside 5 s the cars are sampled again; after 100 failed tries the
			// method returns without moving.
			if (end < 0) continue;
			List<bool> steps = new List<bool>();
			// Traced back from the end: a 2 goes back one row and 7 slots, anything else goes back
			// one slot. Each wait is played as 3 frames.
			for (int row = lanes + 1, s = end; s > 0; )
			{
				steps.Insert(0, came[row, s] == 2);
				if (came[row, s] == 2) { row--; s -= StepSlots; } else s--;
			}
			foreach (bool step in steps)
				if (step) Move("up"); else EngineHost.Frames(3);
			return;
		}
	}

	// forward until the player is rows ahead of the start, round the trees, across the roads
	static void Walk(int rows)
	{
		// At most 60 crossings, and it stops as soon as the player is hit.
		for (int i = 0; i < 60 && TestKit.Player.position.x < rows * GameScene.Step - 1f && !GameManagerScript.PLAYER_IS_HIT; i++)
		{
			float x = TestKit.Player.position.x;
			int lanes = Lanes(x);
			// Lines up on a column whose row after the roads has no tree to land on.
			Column(c => !Tree(x + (lanes + 1) * GameScene.Step, c));
			Cross(lanes);
		}
		Assert.False(GameManagerScript.PLAYER_IS_HIT);
	}

	// seven rows straight up from a place with no tree in the way (walking on to find one), or until done
	static void StraightRun(Func<bool> done)
	{
		for (int i = 0; i < 10 && !done() && !GameManagerScript.PLAYER_IS_HIT; i++)
		{
			float x = TestKit.Player.position.x;
			// Needs seven tree-free rows ahead in one column; without one it walks one row on and
			// tries again.
			if (!Column(c => Enumerable.Range(1, 7).All(row => !Tree(x + row * GameScene.Step, c))))
			{
				Walk((int)(x / GameScene.Step) + 1);
				continue;
			}
			for (int k = 0; k < 7 && !done() && TestKit.Player.position.x < x + 7 * GameScene.Step - 1f; k++)
			{
				int lanes = Lanes(TestKit.Player.position.x);
				// Stops when a tree stands where the crossing would land.
				if (Tree(TestKit.Player.position.x + (lanes + 1) * GameScene.Step, TestKit.Player.position.z)) break;
				Cross(lanes);
			}
		}
	}

	// a tree in the row at x, at z
	static bool Tree(float x, float z)
	{
		// Trees are active objects on the ground_props layer, matched to within 1 unit.
		int props = LayerMask.NameToLayer("ground_props");
		return EngineHost.LiveObjects.Any(o => o.activeInHierarchy && o.layer == props && Mathf.Abs(o.transform.position.x - x) < 1f && Mathf.Abs(o.transform.position.z - z) < 1f);
	}

	// until the game-over panel shows (a player standing still is left behind by the camera)
	static GameObject WaitForGameOver()
	{
		GameObject panel = TestKit.Obj("GameOverPanel");
		Assert.True(TestKit.Until(() => panel.activeSelf, 20f));
		return panel;
	}

	// what the game asks the ad stand-in for while play runs (the stand-in answers each ask with a failure)
	static string AdsAsked(Action play)
	{
		string asked = "";
		Action<ChartboostSDK.CBLocation, ChartboostSDK.CBImpressionError> video = (l, e) => asked += "video ";
		Action<ChartboostSDK.CBLocation, ChartboostSDK.CBImpressionError> interstitial = (l, e) => asked += "interstitial ";
		ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += video;
		ChartboostSDK.Chartboost.didFailToLoadInterstitial += interstitial;
		// The handlers are removed even when play throws, so later games add nothing to this
		// count.
		try
		{
			play();
		}
		finally
		{
			ChartboostSDK.Chartboost.didFailToLoadRewardedVideo -= video;
			ChartboostSDK.Chartboost.didFailToLoadInterstitial -= interstitial;
		}
		// Trim drops the trailing space; the result is "" when nothing was asked for.
		return asked.Trim();
	}

	[Fact]
	public void StartLaysTheTilesSpawnsTheHeroAndATapStartsTheCamera()
	{
		TestKit.PlayGame();
		Assert.NotNull(GameObject.Find("KingdomCity"));
		Assert.Null(GameObject.Find("MotorCity"));
		// The first laid tile begins at 2 × Step - Step / 2 = 1.5 steps, and each later tile
		// begins at the previous collider's max x, so the tiles touch with no gap.
		float edge = 2f * GameScene.Step - GameScene.Step / 2f;
		List<GroundTile> laid = TestKit.Live<GroundTile>().Where(t => t.tag != "start_side_walk").OrderBy(t => t.transform.position.x).ToList();
		Assert.Equal(11, laid.Count);
		foreach (GroundTile tile in laid)
		{
			Assert.Equal(edge, tile.transform.position.x, 3);
			edge = tile.GetComponent<Collider>().bounds.max.x;
		}
		Assert.Equal("Viking_main(Clone)", TestKit.Player.GetChild(0).name);
		Assert.True(HOTween.IsTweening("startGameCharacterBounce"));
		UISprite hand = GameObject.Find("HandSprite").GetComponent<UISprite>();
		float alpha = hand.alpha;
		HostGame.Wait(0.2f);
		Assert.NotEqual(alpha, hand.alpha);
		Transform rig = GameObject.Find("CameraManagerObj").transform;
		float still = rig.position.x;
		HostGame.Wait(1f);
		// The camera does not move before the tap.
		Assert.Equal(still, rig.position.x);

		HostGame.Tap();
		HostGame.Wait(1f);

		Assert.Equal(0f, hand.alpha);
		Assert.False(HOTween.IsTweening("startGameCharacterBounce"));
		Assert.True(rig.position.x > still + 10f);
	}

	[Fact]
	public void ASwipeMovesOneTileTheForwardOnesScoreATreeBlocksAndTilesComeFromThePool()
	{
		PlayCity();
		HostGame.Tap();
		Transform model = TestKit.Player.GetComponentInChildren<PlayerPrefabDataHolder>().transform;
		Assert.NotEqual(Vector3.zero, model.localPosition);   // in its jump
		HostGame.Wait(0.3f);
		At(1, 0);
		Assert.True(model.localPosition.magnitude < 0.01f);
		Assert.Equal("01", TestKit.Label("ScoreLabel"));

		HostGame.Swipe("left");   // the start row's tree
		HostGame.Wait(0.3f);
		At(1, 0);
		HostGame.Swipe("right");
		HostGame.Wait(0.3f);
		At(1, 1);
		Assert.Equal("01", TestKit.Label("ScoreLabel"));

		GameObject start = GameObject.FindGameObjectWithTag("start_side_walk");
		float laidTo = TestKit.Live<GroundTile>().Max(t => t.GetComponent<Collider>().bounds.max.x);
		Walk(16);
		// The score is the number of rows ahead, in two digits.
		Assert.Equal((TestKit.Player.position.x / GameScene.Step).ToString("00"), TestKit.Label("ScoreLabel"));
		Assert.False(start.activeSelf);   // freed behind
		Assert.True(TestKit.Live<GroundTile>().Max(t => t.GetComponent<Collider>().bounds.max.x) > laidTo);   // placed ahead
	}

	[Fact]
	public void CarsDriveTheirLaneWrapAndSquashThePlayerTheyReachAndTheBestScoreIsSaved()
	{
		PlayCity();
		HostGame.Tap();
		HostGame.Wait(0.3f);
		float lane = 2f * GameScene.Step;   // the first road's first lane, ahead
		for (int i = 0; i < 600; i++)
		{
			List<Car> cars = Cars();
			// Up to 600 frames, until no car reaches the lane within 0.3 s but one does between
			// 0.4 and 1.5 s.
			if (!Meets(cars, lane, 0f, 0f, 0.3f) && Meets(cars, lane, 0f, 0.4f, 1.5f)) break;   // one is coming
		}
		HostGame.Swipe("up");

		Assert.True(TestKit.Until(() => GameManagerScript.PLAYER_IS_HIT, 5f));
		Assert.Equal(new Vector3(1.4f, 0.1f, 1.4f), TestKit.Player.GetChild(0).localScale);
		HostGame.Wait(1.5f);
		Assert.Equal(60f, Camera.main.orthographicSize);
		Assert.True(GameObject.Find("GameOverPanel").activeSelf);
		// The saved best equals the score of this game.
		Assert.Equal(int.Parse(TestKit.Label("ScoreLabel")), new GameDataManager().GetGameScore());
		Assert.True(new GameDataManager().GetGameScore() > 0);

		Transform car = TestKit.Live<VehicleManager>().First(v => Mathf.Abs(v.transform.position.x - lane) < 1f).transform;
		float last = car.position.z, heading = -car.forward.z;
		bool wrapped = false;
		for (int i = 0; i < 300 && !wrapped; i++)
		{
			HostGame.Wait(0.05f);
			Assert.Equal(lane, car.position.x, 3);
			// A move against its heading means the car has wrapped.
			wrapped = (car.position.z - last) * heading < 0f;
			last = car.position.z;
		}
		Assert.True(wrapped);
		Assert.True(Mathf.Abs(last + heading * GameScene.RoadHalf) < 40f, "wrapped to " + last);   // back at its lane's start
	}

	[Fact]
	public void AGoldCoinAddsTwoAndTheGameSavesIt()
	{
		TestKit.PlayGame();
		Assert.Equal("00", TestKit.Label("GoldLabel"));
		HostGame.Tap();   // onto the start row's coin
		HostGame.Wait(0.5f);
		Assert.Equal("02", TestKit.Label("GoldLabel"));
		Assert.Equal(0, new GameDataManager().GetGameGold());

		WaitForGameOver();

		Assert.Equal(2, new GameDataManager().GetGameGold());   // score 1: no bonus
	}

	[Fact]
	public void GameOverShowsTheBestScoreCountsUpTheGoldAndBonusAsksForAVideoAndRestarts()
	{
		// A best of 50 is saved before the scene loads, so the panel shows it.
		PlayCity(() => new GameDataManager().SetGameScore(50));
		Chartboost_GalnorixAd.curAmountOfPlay = 0;   // the app's first game over
		HostGame.Tap();
		HostGame.Wait(0.3f);
		Walk(2);   // over the first road
		// The bonus is half the score, rounded down: a score of 5 gives 2.
		int gold = int.Parse(TestKit.Label("GoldLabel")), bonus = int.Parse(TestKit.Label("ScoreLabel")) / 2;

		Assert.Equal("video", AdsAsked(() => WaitForGameOver()));
		Assert.Equal("Best Score 50", TestKit.Label("BestScoreLabel"));
		Assert.Null(GameObject.Find("TimeLeft_Lotto_Label"));
		Assert.NotNull(GameObject.Find("Play_Lotto_Label"));
		HostGame.Wait(1.1f);   // the panel's tween, then the count
		GameFX_Manager fx = GameObject.Find("GameFX_Manager").GetComponent<GameFX_Manager>();
		Assert.True(fx.GoldCoin_Small_FX.gameObject.activeSelf);
		Assert.Same(fx.Coin_soundClip, fx.GetComponent<AudioSource>().clip);
		Assert.True(fx.GetComponent<AudioSource>().isPlaying);
		HostGame.Wait(1f);
		Assert.Equal(gold.ToString("00"), TestKit.Label("GoldCollectedLabel"));
		Assert.Equal(bonus.ToString("00"), TestKit.Label("GoldScoreBonusLabel"));
		Assert.Equal((gold + bonus).ToString("00"), TestKit.Label("TotalGoldRewardLabel"));
		Assert.False(fx.GoldCoin_Small_FX.loop);
		Assert.Equal(gold + bonus, new GameDataManager().GetGameGold());

		HostGame.Click("restart");

		Assert.Equal("game_scene", EngineHost.CurrentScene);
		Assert.Equal("00", TestKit.Label("ScoreLabel"));
		At(0, 0);
	}

	[Fact]
	public void TheThirdGameAsksForARatingAndNoAdAndHomeGoesToTheMenu()
	{
		TestKit.PlayGame(() =>
		{
			// Two games are saved as played, so this one is the third.
			new GameDataManager().SetNumberOfGame_Played();
			new GameDataManager().SetNumberOfGame_Played();
		});
		int shown = NativeToolkit.Shown.Count;
		HostGame.Tap();

		Assert.Equal("", AdsAsked(() => WaitForGameOver()));
		Assert.StartsWith("RateApp: Rate Kingdom Crossing", NativeToolkit.Shown.Last());
		Assert.Equal(shown + 1, NativeToolkit.Shown.Count);

		HostGame.Click("home");
		HostGame.Wait(0.1f);
		Assert.Equal("game_startMenu", EngineHost.CurrentScene);
	}

	[Fact]
	public void TheFifthAdCountAsksForAnInterstitial()
	{
		TestKit.PlayGame();
		// This game over is the fifth count.
		Chartboost_GalnorixAd.curAmountOfPlay = 4;
		HostGame.Tap();

		Assert.Equal("interstitial", AdsAsked(() => WaitForGameOver()));
	}

	[Fact]
	public void AfterALottoTheGameOverCountsDownToTheNextOne()
	{
		TestKit.PlayGame(() => new GameDataManager().SetLottoPlay_DateTime(GameDataManager.FREE_CHARACTER));
		HostGame.Tap();

		WaitForGameOver();

		// The lotto was just played, so close to a full day is left: 23 h 59 min and some seconds.
		Assert.Matches("^Lotto Is Coming 23 59 [0-5][0-9]$", TestKit.Label("TimeLeft_Lotto_Label"));
		Assert.Null(GameObject.Find("Play_Lotto_Label"));
		// The lotto button is gone, so clicking it throws.
		Assert.Throws<ArgumentException>(() => HostGame.Click("lotto"));
	}

	[Fact]
	public void TheBackKeyReturnsToTheMenu()
	{
		TestKit.PlayGame();
		HostGame.Tap();

		HostGame.Key("Escape");

		Assert.Equal("game_startMenu", EngineHost.CurrentScene);
	}

	[Fact]
	public void StandingStillTheSkyCreatureCarriesThePlayerOffAndTheGameEnds()
	{
		TestKit.PlayGame();
		HostGame.Tap();
		Transform player = TestKit.Player;

		WaitForGameOver();
		HostGame.Wait(1f);

		Assert.Equal("SkyCreature_Bat(Clone)", player.parent.name);
		Assert.True(player.position.y > 300f);
	}

	[Fact]
	public void ThreeDTextFollowsTheCameraPastTheGamesHundredthSecond()
	{
		TestKit.PlayGame();
		Transform early = new GameObject("early_text").AddComponent<Text3DManager>().transform;
		// The second text is made after the game's hundredth second; both texts have to follow the
		// camera.
		HostGame.Wait(100f);
		Transform late = new GameObject("late_text").AddComponent<Text3DManager>().transform;
		HostGame.Wait(0.1f);
		Transform cam = Camera.main.transform;
		Vector3 earlyOff = cam.position - early.position, lateOff = cam.position - late.position, from = cam.position;

		HostGame.Tap();
		HostGame.Wait(1f);

		Assert.True(cam.position.x > from.x + 10f);
		Assert.True(Vector3.Distance(earlyOff, cam.position - early.position) < 0.01f);
		Assert.True(Vector3.Distance(lateOff, cam.position - late.position) < 0.01f);
	}

	[Fact]
	public void LeavingByTheSideEndsTheGame()
	{
		TestKit.PlayGame();
		HostGame.Tap();
		HostGame.Wait(0.3f);
		Transform player = TestKit.Player;
		HostGame.Swipe("right");
		HostGame.Wait(0.3f);
		HostGame.Swipe("right");
		HostGame.Wait(0.3f);
		// Two side steps keep the player on the board; the third takes it off.
		Assert.True(player.gameObject.activeSelf);

		HostGame.Swipe("right");
		HostGame.Wait(0.6f);

		Assert.False(player.gameObject.activeSelf);
		Assert.True(GameObject.Find("GameOverPanel").activeSelf);
	}

	[Fact]
	public void MarkersShowNearTheBestScoreAndAtFiftyStepsAndAStraightRunMotivates()
	{
		PlayCity(() => new GameDataManager().SetGameScore(13));
		HostGame.Wait(5.3f);   // motivation comes 5 s after the feedback starts
		List<GameObject> markers = EngineHost.LiveObjects.Where(o => o.name == "TextData(Clone)").ToList();
		GameObject best = markers[0], steps = markers[1];
		Assert.False(best.activeSelf);
		Assert.False(steps.activeSelf);
		// The fifty-step marker stands at 50 steps.
		Assert.Equal(50f * GameScene.Step, steps.transform.position.x);
		Assert.Contains(" 50 ", steps.transform.GetChild(0).GetComponent<TextMesh>().text);
		UILabel motivate = GameObject.FindGameObjectWithTag("motivate_label").GetComponent<UILabel>();
		Assert.Equal("", motivate.text);

		HostGame.Tap();
		HostGame.Wait(0.3f);

		Assert.True(best.activeSelf);
		// The best-score marker stands at row 13.
		Assert.Equal(13f * GameScene.Step, best.transform.position.x);
		Assert.StartsWith("Best Score", best.transform.GetChild(0).GetComponent<TextMesh>().text);

		StraightRun(() => motivate.text != "");

		Assert.Contains(motivate.text, PlayerDataFeedBack._motivateArr_Level01);
		Assert.True(motivate.alpha > 0f);
	}
}
