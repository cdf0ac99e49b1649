// Motor City in the game scene: each test plays a job of issue 11 (part A) through the host's scenes and input.
using System.Linq;
using UnityEngine;
using Xunit;

public class MotorCityTests
{
	static GameObject Obj(string name) { return EngineHost.LiveObjects.First(o => o.name == name); }

	static AudioSource[] Audio() { return Obj("AudioManager").GetComponents<AudioSource>(); }

	// Motor City saved, the game scene loaded and set up
	static void Play()
	{
		TestKit.Boot();
		new GameDataManager().SetCurrentWorld(LEVEL_TYPE.MOTOR_CITY);
		TestKit.Load("game_scene");
		HostGame.Wait(1.2f);
	}

	[Fact]
	public void MotorCityChosenInTheMenuRunsItsLevelWithItsMusicAndCitySound()
	{
		TestKit.Boot();
		TestKit.Load("game_startMenu");
		HostGame.Wait(0.5f);
		HostGame.Click("World Motor City");
		HostGame.Click("Play");
		HostGame.Wait(2f);

		Assert.Equal("game_scene", EngineHost.CurrentScene);
		Assert.False(Obj("KingdomCity").activeSelf);
		Assert.True(Obj("MotorCity").activeSelf);
		Assert.True(Obj("MotorCity_Start").activeSelf);
		Assert.All(EngineHost.LiveObjects.Where(o => o.activeInHierarchy && o.tag == "game_tile"), tile => Assert.StartsWith("mc_", tile.name));
		AudioSource[] audio = Audio();
		Assert.Equal("ModernCity", audio[0].clip.name);
		Assert.True(audio[0].isPlaying);
		Assert.Equal(0.42f, audio[0].volume, 3);
		Assert.True(audio[5].isPlaying);
		Assert.Equal(0.10f, audio[5].volume, 3);

		HostGame.Tap();
		HostGame.Wait(0.3f);
		Assert.Equal(GameScene.Step, GameObject.FindGameObjectWithTag("Player").transform.position.x, 3);
		Assert.Equal("01", Obj("ScoreLabel").GetComponent<UILabel>().text);
	}

	[Fact]
	public void AStreetTrainLaneWaitsSignalsAndRunsItsTramAndSpecialVehiclesFlashTheirLights()
	{
		Play();
		StreetTrainManager lane = EngineHost.LiveObjects.Select(o => o.GetComponent<StreetTrainManager>()).First(l => l != null);
		GroundTile tile = lane.transform.parent.GetComponent<GroundTile>();
		tile.Is_Free = true;   // the pool takes the tile back and lays it, as it does ahead of the player
		tile.Is_Free = false;
		Transform tram = lane.GetComponentInChildren<TrainManager>().transform;
		Light signal = lane.TrainSignal.GetComponentsInChildren<Light>(true)[0];
		Vector3 start = tram.position;
		Assert.Equal(0f, signal.intensity);
		HostGame.Wait(0.25f);
		Assert.Equal(start, tram.position);
		HostGame.Wait(0.6f);
		Assert.True(signal.intensity > 0f);
		Vector3 before = tram.position;
		EngineHost.Frames(6);
		float speed = Vector3.Dot(tram.position - before, lane.transform.forward) / (6 * EngineHost.FrameStep);
		Assert.InRange(speed, 428f, 678f);

		GameManagerScript level = Obj("MotorCity").GetComponent<GameManagerScript>();
		CrossingEvents.On_Call_SP_VehicleFunc(Vehicle_type.EMERGENCY);   // the game's call after 7-11 steps
		RoadManager road = EngineHost.LiveObjects.Select(o => o.GetComponent<RoadManager>()).First(r => r != null && r.can_SpecialEvent);
		CrossingEvents.On_PlayerMoveToNewPositionFunc(road.transform.position.x - 1.5f * GameScene.Step);   // a step that nears that lane
		GameObject car = level._emergencyVehicleList.Single(v => v.activeSelf);
		Assert.Equal(road.transform, car.transform.parent);
		Light siren = car.GetComponentsInChildren<Light>(true)[0];
		Assert.False(siren.gameObject.activeSelf);
		HostGame.Wait(0.3f);
		float flash = siren.intensity;
		HostGame.Wait(0.05f);
		Assert.True(siren.gameObject.activeSelf && flash > 0f && siren.intensity != flash);
	}

	[Fact]
	public void OffScreenSummonsTheEagleWhichTakesThePlayerOutAndTheGameEnds()
	{
		Play();
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		GameObject panel = Obj("GameOverPanel");
		HostGame.Tap();
		for (int i = 0; i < 100 && !panel.activeSelf; i++) HostGame.Wait(0.1f);
		Assert.True(panel.activeSelf);
		Assert.Equal("Eagle", Audio()[1].clip.name);
		HostGame.Wait(0.5f);

		Assert.False(player.activeSelf);
		Assert.True(EngineHost.LiveObjects.Single(o => o.name.StartsWith("SkyCreature")).transform.position.x < player.transform.position.x);
		Assert.Equal("Best Score 01", Obj("BestScoreLabel").GetComponent<UILabel>().text);
		Assert.Equal(1, new GameDataManager().GetGameScore());
	}
}
