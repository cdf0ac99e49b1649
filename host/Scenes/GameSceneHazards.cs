// The game scene's hazards and power-ups, Kingdom City: more tiles in the level's GameManagerScript lists (beside the
// sidewalks and roads of GameSceneCity.cs), its train vehicles and its special vehicles.
// Rail tile (a sidewalk): a RailRoadManager on the tile root, whose Resources red_train crosses the middle row along z.
// Train lane (a road): a TrainSpawnManager runs a TrainVehicleList train from -z to its end_of_road, the TrainSignal
// lights on meanwhile. Both are tagged train_tile, so the camera's sound triggers allow their sounds.
// River (a road): RiverLaneManager moves its logs ("wood") along the lane's local y within the imported model's bounds
// (about -0.05..0.08), so a lane is turned (local y is world +z) and scaled, and its logs turned and scaled back. The
// player lands on a log's tree_trunk spots, falls into the water box below them, and from a log (raised LogY above the
// ground, so a ray from the ground passes under them) lands on the river_side spots of both banks.
// Creature lane (a road): a creatureManager patrols to its end point. Spike trap (a sidewalk): a SpikeTrapHeadManager
// trigger over one place, its SpikeManagers under the ground; a spike pushes up 0.08 of its parent's units along its
// right, so they stand turned (right is up) in a scaled holder.
// Power-up road: a PWR box on a one-lane road, its Cube spots and the three PWR_ChildManager prefabs it picks from.
using UnityEngine;

public static partial class GameScene
{
	const float RiverScale = 6000f;   // world units in a river lane's local unit
	const float RiverZ = -90f;        // where a lane's local y is 0: the logs move at their normal speed over the view
	public const float LogY = 8f;     // a log's height: its bounce ends back there (TreeTrunkManager)
	const float SpikeScale = 250f;    // a spike rises 0.08 * SpikeScale

	static void KingdomHazards(GameManagerScript level)
	{
		level.GroundTilesList.Add(RailRoad("kc_railRoad"));
		level.GroundTilesList.Add(SpikeTrap("kc_spikeTrap"));
		level.RoadTileList.Add(TrainLane("kc_trainLane"));
		level.RoadTileList.Add(River("kc_river"));
		level.RoadTileList.Add(CreatureLane("kc_creatureLane"));
		level.RoadTileList.Add(PowerRoad("kc_road_PWR"));
		level.TrainVehicleList.Add(Train("kc_train", 20f));
		EngineHost.RegisterPrefab("sideWalks/railRoad/red_train", Train("red_train", -7f));   // placed at y 27
		level.SpecialVehicleList.Add(Special("kc_police", Vehicle_type.EMERGENCY, "police", new Vector3(24f, 22f, 44f)));
		level.SpecialVehicleList.Add(Special("kc_party_bus", Vehicle_type.PARTY, "party", new Vector3(26f, 30f, 70f)));
		level.SpecialVehicleList.Add(Special("kc_air_plane", Vehicle_type.AIR_PLANE, "jet", new Vector3(60f, 20f, 60f)));
	}

	// rows: sidewalk, track, sidewalk
	static GameObject RailRoad(string name)
	{
		GameObject tile = Tile(EngineHost.NewPrefab(name), 3, "train_tile");
		GameObject rail = SceneKit.Obj("railRoad", tile.transform, new Vector3(Step * 1.5f, 0f, Step * 3f));
		rail.AddComponent<RailRoadManager>();
		SceneKit.Add<ParticleSystem>("flame", rail.transform, new Vector3(0f, 40f, 0f));
		SceneKit.Add<Light>("flame_light", rail.transform, new Vector3(0f, 40f, 0f));
		return tile;
	}

	static GameObject TrainLane(string name)
	{
		GameObject tile = Tile(EngineHost.NewPrefab(name), 1, "train_tile");
		GameObject signal = Lights<TrainSignalManager>("train_signal", tile.transform, new Vector3(0f, 40f, Step * 1.5f));
		SceneKit.Add<TrainSpawnManager>("train_lane", tile.transform, new Vector3(Step / 2f, 0f, -RoadHalf)).TrainSignal = signal;
		EndOfRoad(tile, Step / 2f, RoadHalf);
		return tile;
	}

	// a signal (TrainSignalManager or Sp_Veh_LightManager) with two lights under it
	static GameObject Lights<T>(string name, Transform parent, Vector3 position) where T : TrainSignalManager
	{
		GameObject lights = SceneKit.Add<T>(name, parent, position).gameObject;
		SceneKit.Add<Light>("light", lights.transform, new Vector3(0f, 0f, -8f));
		SceneKit.Add<Light>("light", lights.transform, new Vector3(0f, 0f, 8f));
		return lights;
	}

	static GameObject Train(string name, float centerY)
	{
		GameObject train = EngineHost.NewPrefab(name);
		SceneKit.Box(train, new Vector3(24f, 40f, 300f)).center = new Vector3(0f, centerY, 0f);
		train.AddComponent<TrainManager>();
		return train;
	}

	// lane 0 flows left (+z), lane 1 right, with a green moss among its logs; a lane's logs a third of its round apart
	static GameObject River(string name)
	{
		GameObject tile = Tile(EngineHost.NewPrefab(name), 2, "river_tile");
		SceneKit.Box(SceneKit.Obj("water", tile.transform, new Vector3(Step, -8f, 0f), "water", SceneKit.Layer("ground_props")),
			new Vector3(2f * Step, 8f, 2f * RoadHalf + 100f));
		for (int k = -3; k <= 3; k++)
			foreach (float x in new[] { -Step / 2f, 2f * Step + Step / 2f })
				SceneKit.Box(SceneKit.Obj("river_side", tile.transform, new Vector3(x, 0f, Step * k), "river_side", SceneKit.Layer("ground_props")),
					new Vector3(Step, 16f, Step)).center = new Vector3(0f, LogY + 12f, 0f);
		GameObject left = RiverLane(tile, 0, TOUCH_DIR.LEFT, 50f);
		foreach (float z in new[] { -170f, -10f, 150f }) Log(left, z, 3);
		GameObject right = RiverLane(tile, 1, TOUCH_DIR.RIGHT, 70f);
		foreach (float z in new[] { -210f, 170f }) Log(right, z, 3);
		GameObject moss = Log(right, -20f, 1);
		moss.AddComponent<water_greenMoss>().moss_obj = SceneKit.Obj("moss", moss.transform).transform;
		return tile;
	}

	static GameObject RiverLane(GameObject tile, int row, TOUCH_DIR flow, float speed)
	{
		GameObject lane = SceneKit.Obj("river_lane", tile.transform, new Vector3(Step * row + Step / 2f, 0f, RiverZ));
		lane.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
		lane.transform.localScale = Vector3.one * RiverScale;
		RiverLaneManager river = lane.AddComponent<RiverLaneManager>();
		river.RiverWaterDirection = flow;
		river.RiverNormalSpeed = speed;
		SceneKit.Obj("left_end", lane.transform, new Vector3(0f, 0.07f, 0f), "end_of_river_left");
		SceneKit.Obj("right_end", lane.transform, new Vector3(0f, -0.045f, 0f), "end_of_river_right");
		return lane;
	}

	// a log at z with its spots 32 apart along z; its box reaches from under the water line to above a ray cast from the ground
	static GameObject Log(GameObject lane, float z, int spots)
	{
		GameObject log = SceneKit.Obj("wood_log", lane.transform, new Vector3(0f, (z - RiverZ) / RiverScale, -LogY / RiverScale), "wood");
		log.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
		log.transform.localScale = Vector3.one / RiverScale;
		for (int i = 0; i < spots; i++)
			SceneKit.Box(SceneKit.Obj("tree_trunk", log.transform, new Vector3(0f, 0f, Step * (i - (spots - 1) / 2f)), "tree_trunk", SceneKit.Layer("ground_props")),
				new Vector3(28f, 21f, 30f)).center = new Vector3(0f, -1.5f, 0f);
		return log;
	}

	static GameObject CreatureLane(string name)
	{
		GameObject tile = Tile(EngineHost.NewPrefab(name), 1, "game_tile");
		GameObject end = SceneKit.Obj("creature_end", tile.transform, new Vector3(Step / 2f, 0f, 120f));
		GameObject creature = SceneKit.Obj("creature", tile.transform, new Vector3(Step / 2f, 0f, -120f));
		SceneKit.Box(creature, new Vector3(20f, 30f, 20f)).center = new Vector3(0f, 15f, 0f);
		creatureManager patrol = creature.AddComponent<creatureManager>();
		patrol.EndPointTr = end.transform;
		patrol.speed = 60;
		return tile;
	}

	// the trap on the first row's middle place, four spikes under it
	static GameObject SpikeTrap(string name)
	{
		GameObject tile = Tile(EngineHost.NewPrefab(name), 2, "game_tile");
		GameObject trap = SceneKit.Obj("spike_trap", tile.transform, new Vector3(Step / 2f, 0f, 0f));
		SceneKit.Box(trap, new Vector3(28f, 20f, 28f), true).center = new Vector3(0f, 10f, 0f);
		trap.AddComponent<SpikeTrapHeadManager>();
		Transform holder = SceneKit.Obj("spikes", trap.transform).transform;
		holder.localScale = Vector3.one * SpikeScale;
		foreach (Vector2 at in new[] { new Vector2(-6f, -6f), new Vector2(-6f, 6f), new Vector2(6f, -6f), new Vector2(6f, 6f) })
		{
			GameObject spike = SceneKit.Obj("spike", holder, new Vector3(at.x, -12f, at.y) / SpikeScale);
			spike.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
			spike.transform.localScale = Vector3.one / SpikeScale;
			SceneKit.Box(spike, new Vector3(20f, 5f, 5f));
			spike.AddComponent<SpikeManager>();
		}
		return tile;
	}

	// a one-lane road with the power-up box on its row, its spots at z -32, 0 and 32
	static GameObject PowerRoad(string name)
	{
		GameObject tile = Road(name, "L");
		GameObject box = SceneKit.Obj("PWR_box", tile.transform, new Vector3(Step / 2f, 0f, 0f));
		SceneKit.Box(box, new Vector3(20f, 30f, 20f)).center = new Vector3(0f, 15f, 0f);
		for (int k = -1; k <= 1; k++) SceneKit.Obj("Cube", box.transform, new Vector3(0f, 0f, Step * k));
		box.AddComponent<PWR>().PWR_Prefabs = new[] { PowerUp("PWR_carMinus", PWR_TYPE.CAR_SLOW_DOWN), PowerUp("PWR_goldStep", PWR_TYPE.STEP_GOLD), PowerUp("PWR_streetGold", PWR_TYPE.STREET_COIN) };
		return tile;
	}

	// the slow-down one is a PWR trigger the cars drive into; the street-gold one lays coins
	static GameObject PowerUp(string name, PWR_TYPE type)
	{
		GameObject power = EngineHost.NewPrefab(name);
		PWR_ChildManager child = power.AddComponent<PWR_ChildManager>();
		child._curPWR = type;
		child._child = SceneKit.Obj("box", power.transform).transform;
		if (type == PWR_TYPE.CAR_SLOW_DOWN)
		{
			power.tag = "PWR";
			SceneKit.Box(power, new Vector3(20f, 40f, 20f), true).center = new Vector3(0f, 20f, 0f);
		}
		else if (type == PWR_TYPE.STREET_COIN)
		{
			child.CoinObj = EngineHost.NewPrefab("PWR_coin");
			child.CoinObj.AddComponent<GameResourceManager>().Is_PWR_COIN = true;
		}
		return power;
	}

	static GameObject Special(string name, Vehicle_type type, string sound, Vector3 size)
	{
		GameObject car = Car(name, size);
		VehicleManager vehicle = car.GetComponent<VehicleManager>();
		vehicle.VehicleType = type;
		vehicle.SP_NAME = sound;
		return car;
	}
}
