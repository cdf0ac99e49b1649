// The host's part of Unity for Kingdom Crossing: the valley level (scene "valley"; the game names no scene for it),
// run by the sensor player PlayerManager (a TouchManagerLogic) that FloatingStoneManager and ValleyManager work with.
// Geometry: rows of 32 along +x (the player and the arrow turned 90 so their forward is +x, up the screen), lanes at
// z = 16 + 32k (+z to the left of the screen). Row 0 (x = 0): the start, a river bank with a can_not_walk wall to
// the player's left; row 1: the valley with a floating stone; row 2: ground; row -1: a river with a drifting log;
// row -2: the far bank.
using UnityEngine;

public static class ValleyScene
{
	public const float Step = 32f;
	public const float Lane = 16f;				// the player's lane (z)
	public const float RiverScale = 10000f;	// the river model's import scale: its lane runs along its local y in 1/10000 units

	public static void Build()
	{
		Camera cam = SceneKit.Add<Camera>("Main Camera", null, new Vector3(0f, 500f, Lane), "MainCamera");   // TouchManagerLogic's ray
		cam.transform.rotation = Quaternion.Euler(90f, 90f, 0f);
		cam.orthographic = true;
		cam.orthographicSize = 150f;
		SceneKit.Obj("arrow", null, Vector3.zero, "arrow").transform.rotation = Quaternion.Euler(0f, 90f, 0f);

		GameObject player = SceneKit.Obj("Player", null, new Vector3(0f, 0f, Lane), "Player");
		player.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		// 8 by 20 by 8, centred 10 up so it stands on the ground; smaller than a 32 cell.
		SceneKit.Box(player, new Vector3(8f, 20f, 8f)).center = new Vector3(0f, 10f, 0f);
		SceneKit.Body(player);
		PlayerManager manager = player.AddComponent<PlayerManager>();
		manager._sk = new GUISkin();
		manager.PlayerTurning_EaseType = Holoville.HOTween.EaseType.Linear;
		manager.PlayerJump_EaseType = Holoville.HOTween.EaseType.EaseOutSine;
		manager.PlayerJumpComingDown_EaseType = Holoville.HOTween.EaseType.EaseInSine;
		manager.PlayerAnticipation_EaseType = Holoville.HOTween.EaseType.EaseOutQuad;
		manager.WaterSplashFX = EngineHost.NewPrefab("WaterSplash").AddComponent<ParticleSystem>();
		SceneKit.Obj("hero_model", player.transform, Vector3.zero, "player_fab").transform.localRotation = Quaternion.Euler(0f, 270f, 0f);   // facing up
		GameObject head = SceneKit.Obj("SensorsHead", player.transform);   // unturned in the world: its children sit one step off
		SceneKit.Body(head);   // its own body: the sensors' triggers reach the sensors, not the player
		head.AddComponent<PlayerSensorManager>();
		// One step to each side: front is +x up the screen, left is +z.
		Sensor("SensorFront", head, new Vector3(Step, 0f, 0f));
		Sensor("SensorBack", head, new Vector3(-Step, 0f, 0f));
		Sensor("SensorLeft", head, new Vector3(0f, 0f, Step));
		Sensor("SensorRight", head, new Vector3(0f, 0f, -Step));

		// z = 16 + 32 = 48, the cell to the player's left at the start; 28 wide leaves a gap of 4
		// to the next cell.
		SceneKit.Box(SceneKit.Obj("wall", null, new Vector3(0f, 0f, Lane + Step), "can_not_walk"), new Vector3(28f, 40f, 28f)).center = new Vector3(0f, 20f, 0f);

		// the valley: its zone spans row 1; the stone goes 100 to the left and back
		SceneKit.Box(SceneKit.Add<ValleyManager>("Valley_Manager", null, new Vector3(Step, 0f, Lane)).gameObject, new Vector3(Step, 200f, 1000f), true);
		FloatingStoneManager stone = SceneKit.Add<FloatingStoneManager>("FloatingStone", null, new Vector3(Step, 0f, Lane));
		// A 28 wide trigger inside the 32 cell, like the wall.
		SceneKit.Box(stone.gameObject, new Vector3(28f, 60f, 28f), true);
		SceneKit.Obj("floatingStone01", stone.transform);

		// the river: a GroundTile placed by hand (Is_Debug starts its lane), its lane drifting the log to the left
		Strip("river_side", 0f);
		GroundTile river = Strip("river", -Step).AddComponent<GroundTile>();
		// GroundTile.Start then sets Is_Free to false, which turns on its children and starts the
		// lane.
		river.Is_Debug = true;
		GameObject lane = SceneKit.Obj("lane", river.transform);
		lane.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);   // local y along world +z
		lane.transform.localScale = Vector3.one * RiverScale;
		lane.AddComponent<RiverLaneManager>().RiverNormalSpeed = 40f;
		// z = 16 - 0.015 * 10000 = -134, 150 short of the player's lane; at speed 40 that is 3.75
		// s.
		GameObject log = LaneObj("log", lane, -0.015f, "wood");   // reaches the player's lane about 4 s in
		SceneKit.Box(SceneKit.Obj("tree_trunk", log.transform, Vector3.zero, "tree_trunk"), new Vector3(28f, 20f, 60f), true);
		// z = 16 - 300 = -284; the left end below is at 16 + 900 = 916.
		LaneObj("end_of_river_right", lane, -0.03f, "end_of_river_right");
		LaneObj("end_of_river_left", lane, 0.09f, "end_of_river_left");
		Strip("river_side", -2f * Step);

		SceneKit.Add<TextMesh>("view", null).gameObject.AddComponent<ValleyView>().Player = manager;
	}

	static void Sensor(string name, GameObject head, Vector3 position)
	{
		GameObject sensor = SceneKit.Obj(name, head.transform, position);
		SceneKit.Box(sensor, new Vector3(8f, 20f, 8f), true).center = new Vector3(0f, 10f, 0f);
		sensor.AddComponent<PlayerSensor>();
	}

	// a trigger strip across row x
	static GameObject Strip(string tag, float x)
	{
		GameObject strip = SceneKit.Obj(tag, null, new Vector3(x, 0f, Lane), tag);
		// 1000 along z covers every lane of the row.
		SceneKit.Box(strip, new Vector3(Step, 40f, 1000f), true);
		return strip;
	}

	// at y along the lane (world z = Lane + y * RiverScale), world-sized and unturned
	static GameObject LaneObj(string name, GameObject lane, float y, string tag)
	{
		GameObject go = SceneKit.Obj(name, lane.transform, new Vector3(0f, y, 0f), tag);
		// Undo the lane's 90 turn and 10000 scale, so the child is world-sized and faces as the
		// world does.
		go.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
		go.transform.localScale = Vector3.one / RiverScale;
		return go;
	}
}

// The host's text screen of the 3D scene: where the player is, what carries it, whether it is alive.
public class ValleyView : MonoBehaviour
{
	public PlayerManager Player;

	void Update()
	{
		Transform t = Player.transform;
		// A player with no parent shows as on ground; otherwise it shows the name of what it is
		// parented to.
		GetComponent<TextMesh>().text = string.Format("player at ({0:0.#}, {1:0.#}, {2:0.#}) facing {3} on {4}, {5}", t.position.x, t.position.y, t.position.z,
			Player._playerFacing, t.parent != null ? t.parent.name : "ground", Player.Is_Player_Alive ? "alive" : "dead");
	}
}
