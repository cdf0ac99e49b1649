// The game scene's hazards and power-ups, Kingdom City: each test plays a hazard's job (or a case a job rests on)
// through the host's scene and input. Where the pool's random pick decides the tiles, a test fills the level's lists with the tile
// it needs. The scene's logs rest at their dip, so a lower log is built on its own.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameHazardsTests
{
	static PlayerManagerOpt Hero { get { return TestKit.Player.GetComponent<PlayerManagerOpt>(); } }

	static GameObject Panel { get { return GameObject.Find("GameOverPanel"); } }

	// the clip the audio manager's effects source (its fifth) was asked to play
	static string Sound { get { return GameObject.FindGameObjectWithTag("main_audioSource").GetComponents<AudioSource>()[4].clip.name; } }

	// the nearest one ahead of the player (the first road is two rows ahead)
	static T First<T>() where T : Component { return TestKit.Live<T>().OrderBy(c => c.transform.position.x).First(); }

	/// <summary>
	/// Every entry becomes the named tile and the count is kept, so the pool's random pick can only
	/// return that tile. Single throws when the name is missing or appears twice.
	/// </summary>
	static List<GameObject> Only(List<GameObject> tiles, string name)
	{
		return Enumerable.Repeat(tiles.Single(t => t.name == name), tiles.Count).ToList();
	}

	/// <summary>
	/// The list without its hazard tiles.
	/// </summary>
	static List<GameObject> Plain(List<GameObject> tiles) { return tiles.Where(t => !TestKit.Hazard(t)).ToList(); }

	[Fact]
	public void AfterSevenToElevenStepsAnEmergencyOrPartyVehicleIsCalledOntoARoadAheadWithItsSiren()
	{
		TestKit.PlayGame(arrange: level => { level.GroundTilesList = Plain(level.GroundTilesList); level.RoadTileList = Plain(level.RoadTileList); });
		HostGame.Tap();
		GameManagerScript.PLAYER_IS_HIT = true;   // the cars pass the player by
		int calledAt = 0;
		VehicleManager special = null;
		// At most 40 steps; the loop ends at the first vehicle that is not a regular one.
		for (int i = 0; i < 40 && special == null; i++)
		{
			float x = TestKit.Player.position.x;
			HostGame.Swipe("up");
			HostGame.Wait(0.3f);
			if (TestKit.Player.position.x == x)   // a tree: round it
			{
				HostGame.Swipe(TestKit.Player.position.z > 0f ? "right" : "left");
				HostGame.Wait(0.3f);
			}
			// Only the first road that raises the event is counted, and the score at that moment
			// is the step count.
			if (calledAt == 0 && TestKit.Live<RoadManager>().Any(r => r.can_SpecialEvent)) calledAt = int.Parse(TestKit.Label("ScoreLabel"));
			special = TestKit.Live<VehicleManager>().FirstOrDefault(v => v.VehicleType != Vehicle_type.REGULAR);
		}

		Assert.InRange(calledAt, 7, 11);
		Assert.NotNull(special);
		Assert.NotNull(special.transform.parent.GetComponent<RoadManager>());
		float ahead = special.transform.parent.position.x - TestKit.Player.position.x;
		// The called road is more than 32 and at most 95 ahead of the player.
		Assert.True(ahead > 32f && ahead <= 95f, "ahead " + ahead);
		Assert.Equal(special.VehicleType == Vehicle_type.EMERGENCY ? "Police02" : "Disco", Sound);
	}

	[Fact]
	public void TheRailTileWarnsAndSendsItsTrainAcross()
	{
		// Rails for the sidewalks and train lanes for the roads, so the nearest tile is a rail
		// tile with its train.
		TestKit.PlayGame(arrange: level => { level.GroundTilesList = Only(level.GroundTilesList, "kc_railRoad"); level.RoadTileList = Only(level.RoadTileList, "kc_trainLane"); });
		RailRoadManager rail = First<RailRoadManager>();
		Light light = rail.GetComponentInChildren<Light>();
		ParticleSystem flame = rail.GetComponentInChildren<ParticleSystem>();
		Transform train = rail.transform.parent.Find("red_train(Clone)");
		// The warning light stays off until a train is on its way.
		Assert.Equal(0f, light.intensity);

		Assert.True(TestKit.Until(() => light.intensity > 0f, 3f));
		Assert.Equal(7f, light.intensity);
		Assert.True(flame.isPlaying);
		Assert.Equal("TrainWhistle_Clip", Sound);   // a train tile passed the camera's start sound trigger
		Assert.True(TestKit.Until(() => train.localPosition.z > 0f, 3f));   // across the player's line

		Assert.True(TestKit.Until(() => light.intensity == 0f, 2f));
		Assert.False(flame.isPlaying);
		// -900 is where the train rests between crossings.
		Assert.Equal(-900f, train.localPosition.z);

		// disabled while the next train crosses, enabled and its engine started again: its trains come again
		Assert.True(TestKit.Until(() => train.localPosition.z > -900f, 6f));
		// Switching it off and on again does what the pool does on reuse; the train has to be back
		// at -900 before its engine starts again.
		rail.gameObject.SetActive(false);
		rail.gameObject.SetActive(true);
		rail.startTrainEngine();
		Assert.Equal(-900f, train.localPosition.z);
		Assert.True(TestKit.Until(() => train.localPosition.z > 0f, 6f));
	}

	[Fact]
	public void TheTrainLaneSignalsWhileItsTrainRunsAndTheTrainKillsThePlayer()
	{
		TestKit.PlayGame(arrange: level => level.RoadTileList = Only(level.RoadTileList, "kc_trainLane"));
		TrainSpawnManager lane = First<TrainSpawnManager>();
		Light[] lights = lane.TrainSignal.GetComponentsInChildren<Light>(true);
		HostGame.Tap();
		HostGame.Wait(0.3f);
		HostGame.Swipe("up");
		HostGame.Wait(0.3f);
		// The player stands on the lane's row, in the train's path.
		Assert.Equal(lane.transform.position.x, TestKit.Player.position.x, 3);

		Assert.True(TestKit.Until(() => GameManagerScript.PLAYER_IS_HIT, 8f));
		Assert.All(lights, l => Assert.True(l.gameObject.activeSelf && l.intensity > 0f));
		Assert.Equal(0.1f, TestKit.Player.GetChild(0).localScale.y, 3);   // squashed
		Assert.False(Hero.IS_PLAYER_ALIVE);

		Assert.True(TestKit.Until(() => !lights[0].gameObject.activeSelf, 2f));   // the train at its end of road
		Assert.All(lights, l => Assert.Equal(0f, l.intensity));
		Assert.True(TestKit.Until(() => Panel != null, 3f));
	}

	[Fact]
	public void ATrainLaneStartedInTheSceneRunsOneTrainAndItsSignalGoesOffAtItsEnd()
	{
		GameObject prefab = null;
		TestKit.PlayGame(arrange: level => prefab = level.RoadTileList.Single(t => t.name == "kc_trainLane"));
		// Placed 1000 units ahead, away from the laid level, so only the lane's own start can run
		// its train.
		TrainSpawnManager lane = ((GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.right * 1000f, Quaternion.identity)).GetComponentInChildren<TrainSpawnManager>();
		Light[] lights = lane.TrainSignal.GetComponentsInChildren<Light>(true);
		Assert.True(TestKit.Until(() => lights[0].gameObject.activeSelf, 5f));
		Assert.True(TestKit.Until(() => !lights[0].gameObject.activeSelf, 3f));   // the train at its end of road
	}

	[Fact]
	public void ALogLowerThanItsDipEndsItsBounceThere()
	{
		// Built alone, because the scene's logs already rest at their dip.
		TestKit.Boot();
		GameObject log = SceneKit.Obj("wood_log", null, Vector3.up * 2f);
		log.AddComponent<TreeTrunkManager>();
		log.SendMessage("WoodTrunkBounc");
		HostGame.Wait(0.5f);
		// The bounce ends at the log's own height of 2, not at the scene's dip.
		Assert.Equal(2f, log.transform.position.y);
		log.transform.position = Vector3.up * 3f;   // its bounce is over: nothing holds it any more
		HostGame.Wait(0.1f);
		Assert.Equal(3f, log.transform.position.y);
	}

	[Fact]
	public void LogsDriftAndWrapTheLogCarriesThePlayerAndTheWaterDrownsIt()
	{
		TestKit.PlayGame(arrange: level => level.RoadTileList = Only(level.RoadTileList, "kc_river"));
		RiverLaneManager river = First<RiverLaneManager>();   // flows to +z
		Transform ahead = river.TrunkListTransform.OrderByDescending(t => t.position.z).First();
		float z = ahead.position.z;
		HostGame.Wait(0.2f);
		Assert.True(ahead.position.z > z);
		// A smaller z means the log has wrapped.
		Assert.True(TestKit.Until(() => ahead.position.z < z, 10f));   // back at the lane's start

		HostGame.Tap();
		HostGame.Wait(0.3f);
		// A trunk part with negative local z is a log's -z end; within 8 of z 0 it lies on the
		// player's line.
		Func<Transform> end = () => river.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.tag == "tree_trunk" && t.localPosition.z < 0f && Mathf.Abs(t.position.z) < 8f);
		Assert.True(TestKit.Until(() => end() != null, 5f));   // a log's -z end in front of the player (before the camera leaves it)
		Transform log = end().parent;
		HostGame.Swipe("up");
		float low = log.position.y;
		// The lowest height over 30 frames after the landing, which catches the bounce.
		for (int i = 0; i < 30; i++, EngineHost.Frames(1)) low = Mathf.Min(low, log.position.y);
		Assert.Same(log, TestKit.Player.parent);
		Assert.True(low < GameScene.LogY - 4f);   // its bounce
		z = TestKit.Player.position.z;
		HostGame.Wait(0.2f);
		Assert.True(TestKit.Player.position.z > z);   // carried

		HostGame.Swipe("right");   // off the log's end
		HostGame.Wait(0.4f);
		Assert.Null(TestKit.Player.parent);
		Assert.True(TestKit.Live<ParticleSystem>().Single(p => p.name == "WaterSplash(Clone)").isPlaying);
		Assert.False(Hero.IS_PLAYER_ALIVE);
		float y = TestKit.Player.position.y;
		HostGame.Wait(0.2f);
		Assert.True(TestKit.Player.position.y < y);   // sinking
		Assert.True(TestKit.Until(() => Panel != null, 2f));
	}

	[Fact]
	public void ACreatureReachingThePlayerKillsItAndDances()
	{
		TestKit.PlayGame(arrange: level => level.RoadTileList = Only(level.RoadTileList, "kc_creatureLane"));
		creatureManager creature = First<creatureManager>();
		HostGame.Tap();
		HostGame.Wait(0.3f);
		// Waits until the creature is more than 60 away, so stepping onto its lane is not met at
		// once.
		Assert.True(TestKit.Until(() => Mathf.Abs(creature.transform.position.z) > 60f, 5f));
		HostGame.Swipe("up");
		HostGame.Wait(0.3f);
		float z = creature.transform.position.z;
		HostGame.Wait(0.2f);
		Assert.NotEqual(z, creature.transform.position.z);   // patrolling

		Assert.True(TestKit.Until(() => GameManagerScript.PLAYER_IS_HIT, 5f));
		z = creature.transform.position.z;
		// It met the player near the player's line at z 0.
		Assert.InRange(z, -25f, 25f);
		HostGame.Wait(0.3f);
		Assert.Equal(z, creature.transform.position.z);   // stopped
		Assert.NotEqual(Vector3.one, creature.transform.localScale);   // dancing
		Assert.True(TestKit.Until(() => Panel != null, 2f));
	}

	// the game with spike traps for its sidewalks; the first trap
	static SpikeTrapHeadManager SpikeTrap()
	{
		// Spike traps for every sidewalk and plain roads, so the first trap lies a few rows ahead.
		TestKit.PlayGame(arrange: level => { level.GroundTilesList = Only(level.GroundTilesList, "kc_spikeTrap"); level.RoadTileList = Plain(level.RoadTileList); });
		return First<SpikeTrapHeadManager>();
	}

	[Fact]
	public void ASpikeTrapPushesItsSpikesUpUnderThePlayerAndItFliesOff()
	{
		SpikeTrapHeadManager trap = SpikeTrap();
		SpikeManager[] spikes = trap.GetComponentsInChildren<SpikeManager>();
		float rest = spikes[0].transform.position.y;
		HostGame.Tap();
		GameManagerScript.PLAYER_IS_HIT = true;   // the cars of the road before it pass the player by
		// At most 8 steps; the loop stops the moment the player dies.
		for (int i = 0; i < 8 && Hero.IS_PLAYER_ALIVE; i++)
		{
			HostGame.Swipe("up");
			TestKit.Until(() => !Hero.IS_PLAYER_ALIVE, 0.3f);
		}

		Assert.False(Hero.IS_PLAYER_ALIVE);
		Assert.True(spikes.Max(s => s.transform.position.y) > rest + 2f);
		// The player died within 24 units behind the trap's x.
		Assert.InRange(TestKit.Player.position.x, trap.transform.position.x - 24f, trap.transform.position.x);
		HostGame.Wait(0.3f);
		Assert.True(TestKit.Player.position.y > 100f);   // off to the screen's corner
		Assert.All(spikes, s => Assert.True(TestKit.Until(() => Mathf.Abs(s.transform.position.y - rest) < 0.01f, 1f)));   // down once it is gone
		Assert.True(TestKit.Until(() => Panel != null, 2f));
	}

	[Fact]
	public void ASpikeTrapReenteredAtOnceFiresOneSpikeAtATimeAndItsReusedSpikesHitAgain()
	{
		SpikeTrapHeadManager trap = SpikeTrap();
		SpikeManager[] spikes = trap.GetComponentsInChildren<SpikeManager>();
		float rest = spikes[0].transform.position.y;
		int hits = 0;
		CrossingEvents.OnPlayerFeelSharpSpike += () => hits++;
		// A box with the player tag, 20 by 30 by 20 and centred 15 up, so it stands on the trap.
		GameObject body = SceneKit.Obj("body", null, trap.transform.position, "Player");   // the player's shape on the trap
		SceneKit.Box(body, new Vector3(20f, 30f, 20f), true).center = new Vector3(0f, 15f, 0f);
		SceneKit.Body(body);
		// Six frames on the trap, three frames away, then back onto it.
		EngineHost.Frames(6);
		body.transform.position += Vector3.up * 200f;   // out and in again
		EngineHost.Frames(3);
		body.transform.position -= Vector3.up * 200f;
		HostGame.Wait(0.5f);
		Assert.Equal(2, spikes.Count(s => s.transform.position.y > rest + 0.5f));   // one each 0.3 s

		HostGame.Wait(1f);
		// Four spikes, and each one hits once.
		Assert.Equal(4, hits);   // each spike once
		GroundTile tile = trap.transform.parent.GetComponent<GroundTile>();
		tile.Is_Free = true;   // the pool reuses the tile
		EngineHost.Frames(3);
		tile.Is_Free = false;
		Assert.True(TestKit.Until(() => hits > 4, 1.5f));
	}

	// the first road's power-up box, its pick made the given one on the player's way (z 0); the player on it
	static PWR Touch(PWR_TYPE type)
	{
		TestKit.PlayGame(arrange: level => level.RoadTileList = Only(level.RoadTileList, "kc_road_PWR"));
		PWR box = First<PWR>();
		// At most 300 re-picks, until the box holds the wanted type with its collider centred on z
		// 0.
		for (int i = 0; i < 300 && !(box.GetComponentInChildren<PWR_ChildManager>()._curPWR == type && box.GetComponent<BoxCollider>().center.z == 0f); i++)
		{
			box.gameObject.SetActive(false);   // picks again when enabled
			box.gameObject.SetActive(true);
			EngineHost.Frames(1);
		}
		HostGame.Tap();
		GameManagerScript.PLAYER_IS_HIT = true;   // the cars pass the player by
		HostGame.Wait(0.3f);
		Assert.Equal("02", TestKit.Label("GoldLabel"));   // the start row's coin
		HostGame.Swipe("up");
		HostGame.Wait(0.3f);
		// The player landed on the box.
		Assert.Equal(0f, (box.transform.position - TestKit.Player.position).magnitude, 3);
		return box;
	}

	[Fact]
	public void ASlowDownBoxSlowsTheCarsOfItsRoad()
	{
		PWR box = Touch(PWR_TYPE.CAR_SLOW_DOWN);
		Assert.False(box.GetComponentInChildren<PWR_ChildManager>()._child.gameObject.activeSelf);
		VehicleManager[] cars = box.transform.parent.GetComponentInChildren<RoadManager>().GetComponentsInChildren<VehicleManager>();
		Func<bool> slow = () =>
		{
			float[] before = cars.Select(c => c.transform.position.z).ToArray();
			EngineHost.Frames(1);
			// Every car moves 20 × FrameStep each frame, which means the slowed speed is 20 units
			// a second (to 0.01).
			return cars.Select((c, i) => c.transform.position.z - before[i]).All(dz => Mathf.Abs(dz - 20f * EngineHost.FrameStep) < 0.01f);
		};
		Assert.True(TestKit.Until(slow, 10f));   // from the first car through the box
	}

	[Fact]
	public void AStepGoldBoxGivesTwoGoldAMoveForFiveSeconds()
	{
		Touch(PWR_TYPE.STEP_GOLD);
		Assert.NotNull(GameObject.Find("StepGold_FX_G"));
		Assert.Equal("04", TestKit.Label("StepTimeLabel"));
		HostGame.Swipe("down");
		HostGame.Wait(0.3f);
		// A step back still pays during the effect: 02 + 2 = 04.
		Assert.Equal("04", TestKit.Label("GoldLabel"));

		HostGame.Wait(5f);
		Assert.Null(GameObject.Find("StepGold_FX_G"));
		HostGame.Swipe("up");
		HostGame.Wait(0.3f);
		// Once the five seconds are over, a step pays nothing and the gold stays 04.
		Assert.Equal("04", TestKit.Label("GoldLabel"));
	}

	[Fact]
	public void AStreetGoldBoxLaysCoinsToCollect()
	{
		PWR box = Touch(PWR_TYPE.STREET_COIN);
		HostGame.Wait(0.5f);
		Assert.True(box.GetComponentsInChildren<GameResourceManager>().Length >= 10);
		HostGame.Swipe("down");   // onto the coin laid on the row behind
		HostGame.Wait(0.3f);
		// The coin laid behind: 02 + 2 = 04.
		Assert.Equal("04", TestKit.Label("GoldLabel"));
	}
}
