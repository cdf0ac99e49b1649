// Motor City in the game scene: each test plays one of its jobs through the host's scenes and input.
using System.Linq;
using UnityEngine;
using Xunit;

public class MotorCityTests
{
	/// <summary>
	/// The tests rely on this component order: index 0 plays the level music, index 1 carries the
	/// eagle clip and index 5 is the second source that plays on entry, at volume 0.10.
	/// </summary>
	static AudioSource[] Audio() { return TestKit.Obj("AudioManager").GetComponents<AudioSource>(); }

	// Motor City saved, the game scene loaded and set up
	static void Play() { TestKit.PlayGame(() => new GameDataManager().SetCurrentWorld(LEVEL_TYPE.MOTOR_CITY)); }

	[Fact]
	public void MotorCityChosenInTheMenuRunsItsLevelWithItsMusicAndCitySound()
	{
		// The test goes through the menu's world table and Play, so the saved world reaches the
		// game scene by the usual route rather than by a direct write.
		TestKit.Boot();
		TestKit.Load("game_startMenu");
		HostGame.Wait(0.5f);
		HostGame.Click("World Motor City");
		HostGame.Click("Play");
		HostGame.Wait(2f);

		Assert.Equal("game_scene", EngineHost.CurrentScene);
		Assert.False(TestKit.Obj("KingdomCity").activeSelf);
		Assert.True(TestKit.Obj("MotorCity").activeSelf);
		Assert.True(TestKit.Obj("MotorCity_Start").activeSelf);
		// Every active tile tagged game_tile must have a name starting with "mc_", so no Kingdom
		// City tile is laid.
		Assert.All(EngineHost.LiveObjects.Where(o => o.activeInHierarchy && o.tag == "game_tile"), tile => Assert.StartsWith("mc_", tile.name));
		AudioSource[] audio = Audio();
		Assert.Equal("ModernCity", audio[0].clip.name);
		Assert.True(audio[0].isPlaying);
		// The volumes are compared to three decimals: 0.42 for the music and 0.10 for the other
		// source.
		Assert.Equal(0.42f, audio[0].volume, 3);
		Assert.True(audio[5].isPlaying);
		Assert.Equal(0.10f, audio[5].volume, 3);

		HostGame.Tap();
		HostGame.Wait(0.3f);
		// One tap moves the player exactly one Step along x within 0.3 s and raises the score to
		// "01".
		Assert.Equal(GameScene.Step, TestKit.Player.position.x, 3);
		Assert.Equal("01", TestKit.Label("ScoreLabel"));
	}

	[Fact]
	public void AStreetTrainLaneWaitsSignalsAndRunsItsTramAndSpecialVehiclesFlashTheirLights()
	{
		Play();
		StreetTrainManager lane = TestKit.Live<StreetTrainManager>().First();
		GroundTile tile = lane.transform.parent.GetComponent<GroundTile>();
		tile.Is_Free = true;   // the pool takes the tile back and lays it, as it does ahead of the player
		tile.Is_Free = false;
		Transform tram = lane.GetComponentInChildren<TrainManager>().transform;
		Light signal = lane.TrainSignal.GetComponentsInChildren<Light>(true)[0];
		Vector3 start = tram.position;
		// The sequence is: signal dark at first, tram still at 0.25 s, signal lit by 0.85 s, then
		// the tram moves.
		Assert.Equal(0f, signal.intensity);
		HostGame.Wait(0.25f);
		Assert.Equal(start, tram.position);
		HostGame.Wait(0.6f);
		Assert.True(signal.intensity > 0f);
		Vector3 before = tram.position;
		EngineHost.Frames(6);
		// Speed is the move along the lane's forward axis over six frames, divided by their time.
		// For example, 30 units over 6 frames of 0.01 s each gives 500, which lies within 428 to
		// 678.
		float speed = Vector3.Dot(tram.position - before, lane.transform.forward) / (6 * EngineHost.FrameStep);
		Assert.InRange(speed, 428f, 678f);
		Assert.True(TestKit.Until(() => !signal.gameObject.activeSelf, 3f));   // off when the tram reaches the end of the road
		Assert.Equal(0f, signal.intensity);
		Assert.True(TestKit.Until(() => signal.intensity > 0f, 1f));   // on again before the next tram

		GameManagerScript level = TestKit.Obj("MotorCity").GetComponent<GameManagerScript>();
		CrossingEvents.On_Call_SP_VehicleFunc(Vehicle_type.EMERGENCY);   // the game's call after 7-11 steps
		RoadManager road = TestKit.Live<RoadManager>().First(r => r.can_SpecialEvent);
		CrossingEvents.On_PlayerMoveToNewPositionFunc(road.transform.position.x - 1.5f * GameScene.Step);   // a step that nears that lane
		// Exactly one emergency vehicle is active, and it is parented to the road whose special
		// event can run.
		GameObject car = level._emergencyVehicleList.Single(v => v.activeSelf);
		Assert.Equal(road.transform, car.transform.parent);
		Light siren = car.GetComponentsInChildren<Light>(true)[0];
		// The siren light starts inactive. After 0.3 s it is on, and two readings 0.05 s apart
		// differ, so it flashes rather than holding a steady intensity.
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
		GameObject player = TestKit.Player.gameObject;
		GameObject panel = TestKit.Obj("GameOverPanel");
		HostGame.Tap();
		// A single tap and then no further input lets the player fall off screen; the panel is
		// awaited for up to 10 s, frame by frame.
		Assert.True(TestKit.Until(() => panel.activeSelf, 10f));
		Assert.Equal("Eagle", Audio()[1].clip.name);
		HostGame.Wait(0.5f);

		Assert.False(player.activeSelf);
		// The eagle has passed the player's last position along x, and the player object is
		// inactive.
		Assert.True(EngineHost.LiveObjects.Single(o => o.name.StartsWith("SkyCreature")).transform.position.x < player.transform.position.x);
		Assert.Equal("Best Score 01", TestKit.Label("BestScoreLabel"));
		// The score of one step is saved as the best score and shown as "01".
		Assert.Equal(1, new GameDataManager().GetGameScore());
	}
}
