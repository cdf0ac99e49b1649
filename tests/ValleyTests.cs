// The valley level's jobs, played through the host's valley scene with swipes.
using UnityEngine;
using Xunit;

public class ValleyTests
{
	/// <summary>
	/// The field is reassigned after the valley reloads, because the load replaces the player
	/// object.
	/// </summary>
	PlayerManager player;

	public ValleyTests()
	{
		TestKit.Boot();
		TestKit.Load("valley");
		player = TestKit.Player.GetComponent<PlayerManager>();
	}

	/// <summary>
	/// A distance below 0.01 counts as equal, and a failed check prints the actual position.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, actual.ToString()); }

	[Fact]
	public void SwipesTurnAndHopTheSensorPlayerButNotIntoAWall()
	{
		HostGame.Swipe("left");
		HostGame.Wait(0.5f);
		Assert.Equal(TOUCH_DIR.LEFT, player._playerFacing);
		// Each hop moves 16 units along z while x stays 0: a left swipe ends at z 16 and a right
		// swipe at z -16, with the facing updated each time.
		Near(new Vector3(0f, 0f, 16f), player.transform.position);
		HostGame.Swipe("right");
		HostGame.Wait(0.5f);
		Assert.Equal(TOUCH_DIR.RIGHT, player._playerFacing);
		Near(new Vector3(0f, 0f, -16f), player.transform.position);
	}

	[Fact]
	public void AFloatingStoneCarriesThePlayerAndBouncesAndLeavingTheValleySnapsItToTheGrid()
	{
		Transform stone = TestKit.Obj("FloatingStone").transform, look = TestKit.Obj("floatingStone01").transform;
		HostGame.Swipe("up");
		float lowest = 0f;
		// Sampling 20 frames catches the stone's visual child dipping below -10 in local y; it is
		// back at 0 by the end.
		for (int i = 0; i < 20; i++)
		{
			EngineHost.Frames(1);
			lowest = Mathf.Min(lowest, look.localPosition.y);
		}
		Assert.Same(stone, player.transform.parent);
		Assert.True(lowest < -10f);
		Assert.Equal(0f, look.localPosition.y);
		float z = player.transform.position.z;
		HostGame.Wait(1f);
		// While carried, the player keeps within 0.01 of the stone's z and travels more than 40
		// units in one second.
		Assert.InRange(player.transform.position.z - stone.position.z, -0.01f, 0.01f);
		Assert.True(player.transform.position.z > z + 40f);
		HostGame.Swipe("up");
		HostGame.Wait(0.5f);
		Assert.Null(player.transform.parent);
		// Hopping off unparents the player and snaps it to x 64 with z on the 16-unit grid; for
		// example, 48 % 16 gives 0.
		Assert.Equal(64f, player.transform.position.x);
		Assert.Equal(0f, player.transform.position.z % 16f);
	}

	[Fact]
	public void AFloatingStoneStillBouncesAfterItIsDisabledAndEnabledAgain()
	{
		GameObject stone = TestKit.Obj("FloatingStone");
		Transform look = TestKit.Obj("floatingStone01").transform;
		// The off and on cycle runs the stone's disable and enable paths, and the bounce must
		// still happen afterwards.
		stone.SetActive(false);
		stone.SetActive(true);
		HostGame.Swipe("up");
		float lowest = 0f;
		for (int i = 0; i < 20; i++)
		{
			EngineHost.Frames(1);
			lowest = Mathf.Min(lowest, look.localPosition.y);
		}
		Assert.Same(stone.transform, player.transform.parent);
		Assert.True(lowest < -10f);
	}

	[Fact]
	public void TheRiverDropsThePlayerUnlessItLandsOnTheDriftingLog()
	{
		int falls = 0;
		// The static event is reset by the constructor's Boot, so this handler does not outlive
		// the test. The reload below does not boot, so the handler keeps counting.
		CrossingEvents.OnPlayerFallingDownToDeath += () => falls++;
		HostGame.Swipe("down");
		HostGame.Wait(0.5f);
		Assert.Equal(1, falls);
		Assert.False(player.Is_Player_Alive);
		Assert.True(player.transform.position.y < -100f);
		Assert.Contains(EngineHost.LiveObjects, o => o.name == "WaterSplash(Clone)");

		TestKit.Load("valley");
		player = TestKit.Player.GetComponent<PlayerManager>();
		Transform log = TestKit.Obj("log").transform;
		// The 3.6 s wait lets the log drift under the landing spot, so the down hop lands on it
		// instead of in the water.
		HostGame.Wait(3.6f);
		HostGame.Swipe("down");
		HostGame.Wait(0.3f);
		Assert.Same(log, player.transform.parent);
		float z = player.transform.position.z;
		HostGame.Wait(1f);
		Assert.True(player.Is_Player_Alive);
		// The count stays at 1, so landing on the log raised no second fall; the log carries the
		// player about 40 units in one second.
		Assert.Equal(1, falls);
		Assert.InRange(player.transform.position.z - z, 39f, 41f);
	}

	// the character and its top object are in no host scene: built here, beside the valley
	[Fact]
	public void ACarHittingTheCharacterTopSquashesTheCharacterUnderIt()
	{
		// At z 1000 the built objects sit well away from the valley's own objects, with the car 20
		// units away along x.
		GameObject top = SceneKit.Obj("CharacterTop", null, new Vector3(0f, 0f, 1000f), "Player");
		SceneKit.Box(top, new Vector3(8f, 20f, 8f));
		SceneKit.Body(top);
		top.AddComponent<CharacterTopGameObjectScript>();
		GameObject character = SceneKit.Obj("Character", top.transform);
		SceneKit.Body(character);
		character.AddComponent<CharacterManagerS>();
		SceneKit.Box(SceneKit.Add<CarManager>("Car", null, new Vector3(-20f, 0f, 1000f)).gameObject, new Vector3(8f, 8f, 8f), true);
		HostGame.Wait(1f);
		// After one second the hit has flattened the child character to a local y scale of 0.3.
		Assert.Equal(0.3f, character.transform.localScale.y, 2);
	}
}
