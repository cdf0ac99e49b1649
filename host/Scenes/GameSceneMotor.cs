// The host's part of Unity for Kingdom Crossing: Motor City's own lists in the game scene (the MotorCity level object,
// turned on when the saved world is MOTOR_CITY). Besides the roads of GameSceneCity.cs: street-train tiles (a
// StreetTrainManager lane runs a StreetTrainVehicleList tram toward its end_of_road, after lighting its
// TrainSignalManager signal as Kingdom City's train lane does) and the special vehicles (emergency, president, party,
// air plane), each carrying Sp_Veh_LightManager emergency lights. Trains and special vehicles are built as Kingdom
// City's (GameSceneHazards.cs).
using UnityEngine;

public static partial class GameScene
{
	static void MotorHazards(GameManagerScript level)
	{
		level.RoadTileList.Add(StreetTrainTile("mc_streetTrain_L", 'L'));
		level.RoadTileList.Add(StreetTrainTile("mc_streetTrain_R", 'R'));
		level.StreetTrainVehicleList.Add(Train("mc_tram", 20f));
		level.SpecialVehicleList.Add(Lit(Special("mc_police", Vehicle_type.EMERGENCY, "police", new Vector3(24f, 22f, 44f))));
		level.SpecialVehicleList.Add(Lit(Special("mc_president", Vehicle_type.PRESIDENT, "president", new Vector3(24f, 22f, 56f))));
		level.SpecialVehicleList.Add(Lit(Special("mc_party_car", Vehicle_type.PARTY, "party", new Vector3(26f, 30f, 70f))));
		level.SpecialVehicleList.Add(Lit(Special("mc_air_plane", Vehicle_type.AIR_PLANE, "jet", new Vector3(60f, 20f, 60f))));
	}

	// one row: a tram lane along z (L: toward +z, R: toward -z) with its end_of_road, and its signal beside the row
	static GameObject StreetTrainTile(string name, char dir)
	{
		GameObject tile = Tile(EngineHost.NewPrefab(name), 1, "game_tile");
		float z = dir == 'L' ? -RoadHalf : RoadHalf;
		GameObject lane = SceneKit.Obj("streetTrain_lane", tile.transform, new Vector3(Step / 2f, 0f, z));
		lane.transform.localRotation = Quaternion.Euler(0f, dir == 'L' ? 0f : 180f, 0f);
		lane.AddComponent<StreetTrainManager>().TrainSignal = Lights<TrainSignalManager>("streetTrain_signal", tile.transform, new Vector3(0f, 40f, Step * 1.5f));
		EndOfRoad(tile, Step / 2f, -z);
		return tile;
	}

	static GameObject Lit(GameObject vehicle)
	{
		Lights<Sp_Veh_LightManager>("emergency_lights", vehicle.transform, new Vector3(0f, vehicle.GetComponent<BoxCollider>().size.y, 0f));
		return vehicle;
	}
}
