// The game scene's levels: the tile prefabs (GroundTile) and vehicle prefabs in a level's GameManagerScript lists.
// The lists hold one prefab per pooled tile (the pool instantiates each once). A sidewalk has trees (ground_props,
// they block a move) and coin spots (GameResourceManager); a road has lanes along z (RoadManager) 700 units long,
// each with an end_of_road trigger where its cars wrap.
using System.Collections.Generic;
using UnityEngine;

public static partial class GameScene
{
	public const float RoadHalf = 350f;   // a lane runs from -RoadHalf to RoadHalf

	// Kingdom City: sidewalks and roads with cars
	static void KingdomCity(GameManagerScript level)
	{
		SideWalks(level.GroundTilesList, "kc");
		Roads(level.RoadTileList, "kc");
		Cars(level.VehicleList, "kc");
		KingdomHazards(level);
	}

	// Motor City: roads as in Kingdom City
	static void MotorCity(GameManagerScript level)
	{
		SideWalks(level.GroundTilesList, "mc");
		Roads(level.RoadTileList, "mc");
		Cars(level.VehicleList, "mc");
		MotorHazards(level);
	}

	// (row, z step) pairs of trees and of coin spots
	static void SideWalks(List<GameObject> list, string prefix)
	{
		list.Add(SideWalk(prefix + "_sideWalk1", 1, new[] { 0, 2 }, new[] { 0, 0 }));
		list.Add(SideWalk(prefix + "_sideWalk2", 1, new[] { 0, -1, 0, 3 }, new[] { 0, 1 }));
		list.Add(SideWalk(prefix + "_sideWalk3", 2, new[] { 0, 1, 1, -2 }, new[] { 1, 0 }));
		list.Add(SideWalk(prefix + "_sideWalk4", 1, new[] { 0, 0 }, new[] { 0, -2 }));
		list.Add(SideWalk(prefix + "_sideWalk5", 2, new[] { 1, 1, 0, -3 }, new[] { 0, -1 }));
		list.Add(SideWalk(prefix + "_sideWalk6", 1, new[] { 0, -2 }, new[] { 0, 2 }));
		list.Add(SideWalk(prefix + "_sideWalk7", 1, new[] { 0, 3, 0, -3 }, new[] { 0, 0 }));
		list.Add(SideWalk(prefix + "_sideWalk8", 2, new[] { 0, -1, 1, 2 }, new[] { 1, -1 }));
		list.Add(SideWalk(prefix + "_sideWalk9", 1, new[] { 0, 1 }, new[] { 0, -1 }));
	}

	// a lane per letter: L traffic from right to left (toward +z), R from left to right
	static void Roads(List<GameObject> list, string prefix)
	{
		foreach (string lanes in new[] { "L", "RL", "LRL", "RLRL", "LL", "R", "RRL", "RL", "L" })
			list.Add(Road(prefix + "_road_" + lanes, lanes));
	}

	static void Cars(List<GameObject> list, string prefix)
	{
		list.Add(Car(prefix + "_car", new Vector3(24f, 20f, 40f)));
		list.Add(Car(prefix + "_van", new Vector3(24f, 24f, 48f)));
		list.Add(Car(prefix + "_truck", new Vector3(26f, 30f, 60f)));
	}

	static GameObject SideWalk(string name, int rows, int[] trees, int[] coins)
	{
		GameObject tile = Tile(EngineHost.NewPrefab(name), rows, "game_tile");
		for (int i = 0; i < trees.Length; i += 2) Tree(tile, trees[i], trees[i + 1]);
		for (int i = 0; i < coins.Length; i += 2) Coin(tile, coins[i], coins[i + 1]);
		return tile;
	}

	static GameObject Road(string name, string lanes)
	{
		GameObject tile = Tile(EngineHost.NewPrefab(name), lanes.Length, "game_tile");
		for (int i = 0; i < lanes.Length; i++)
		{
			float x = Step * i + Step / 2f, z = lanes[i] == 'L' ? -RoadHalf : RoadHalf;
			GameObject lane = SceneKit.Obj("lane" + i, tile.transform, new Vector3(x, 0f, z));
			lane.transform.localRotation = Quaternion.Euler(0f, lanes[i] == 'L' ? 0f : 180f, 0f);
			lane.AddComponent<RoadManager>();
			EndOfRoad(tile, x, -z);
		}
		return tile;
	}

	// where a lane's vehicles wrap
	static void EndOfRoad(GameObject tile, float x, float z)
	{
		GameObject end = SceneKit.Obj("end_of_road", tile.transform, new Vector3(x, 0f, z), "end_of_road");
		SceneKit.Box(end, new Vector3(10f, 40f, 20f), true).center = new Vector3(0f, 20f, 0f);
	}

	static GameObject Car(string name, Vector3 size)
	{
		GameObject car = EngineHost.NewPrefab(name);
		SceneKit.Box(car, size).center = new Vector3(0f, size.y / 2f, 0f);
		SceneKit.Body(car);
		car.AddComponent<VehicleManager>();
		return car;
	}

	// rows along +x from the tile's origin; its box (tile_check) tells the next tile where to go
	static GameObject Tile(GameObject tile, int rows, string tag)
	{
		tile.tag = tag;
		tile.layer = SceneKit.Layer("tile_check");
		SceneKit.Box(tile, new Vector3(rows * Step, 10f, 2f * RoadHalf + 100f)).center = new Vector3(rows * Step / 2f, -5f, 0f);
		tile.AddComponent<GroundTile>();
		return tile;
	}

	static void Tree(GameObject tile, int row, int z)
	{
		GameObject tree = SceneKit.Obj("tree", tile.transform, new Vector3(Step * row + Step / 2f, 0f, Step * z), null, SceneKit.Layer("ground_props"));
		SceneKit.Box(tree, new Vector3(20f, 40f, 20f)).center = new Vector3(0f, 20f, 0f);
	}

	static GameResourceManager Coin(GameObject tile, int row, int z)
	{
		return SceneKit.Add<GameResourceManager>("coin_spot", tile.transform, new Vector3(Step * row + Step / 2f, 0f, Step * z));
	}
}
