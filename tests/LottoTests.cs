// The lotto gift scene's jobs, played through the host's scene and bindings.
using System.Linq;
using UnityEngine;
using Xunit;

public class LottoTests
{
	const string Hero = "/setHero01/Princes";	// the only lotto hero still locked

	/// <summary>
	/// Every lotto hero except Hero is unlocked before each test, so the lotto can only award Hero,
	/// and the "Princes" checks rely on that.
	/// </summary>
	public LottoTests()
	{
		TestKit.Boot();
		GameDataManager data = new GameDataManager();
		foreach (string path in NGUI_CharacterItemS.Lotto_ChArrayList_Path)
			if (path != Hero) data.UnlockACharacter(path);
	}

	// the taps of a whole lotto: the gift box opens to the gold, the card goes in, the handle, the gift with a door;
	// arrange run on the scene before its first frame
	static int PlayTheLotto(System.Action arrange = null)
	{
		TestKit.Load("lotto_gift_scene", arrange);
		HostGame.Wait(3f);
		HostGame.Tap();
		HostGame.Wait(5f);
		// The gold is read once the box has opened, before the card, handle and gift taps; each
		// wait gives its animation time to finish.
		int gold = int.Parse(TestKit.Label("Gold_Label"));
		HostGame.Tap();
		HostGame.Wait(3f);
		HostGame.Tap();
		HostGame.Wait(12f);
		HostGame.Tap();
		HostGame.Wait(7f);
		return gold;
	}

	[Fact]
	public void TapsWinTheLockedHeroAndTheGoldAndSaveTheLotto()
	{
		// The count is taken first so that only the notification the lotto adds is checked.
		int shown = NativeToolkit.Shown.Count;
		int gold = PlayTheLotto();
		GameDataManager data = new GameDataManager();
		Assert.Contains(gold, new[] { 500, 400, 450, 350, 375, 425 });
		Assert.Equal("Princes", TestKit.Label("Character_NameLabel"));
		Assert.Equal(gold, data.GetGameGold());
		Assert.True(data.getThisCharacterUnlockedState(Hero));
		Assert.Equal(Hero, data.GetSelectCurrentCharacter());
		Assert.Equal(Hero, data.GetLottoChar());
		Assert.False(data.CanWePlayLotto());
		Assert.StartsWith("Notification 361", NativeToolkit.Shown.Skip(shown).Single());
	}

	[Fact]
	public void PlayTakesTheWonHeroIntoTheGameScene()
	{
		PlayTheLotto();
		HostGame.Click("Play");
		HostGame.Wait(1f);
		Assert.Equal("game_scene", EngineHost.CurrentScene);
		Assert.Equal("Princes", TestKit.Player.GetComponentInChildren<PlayerPrefabDataHolder>().Name);
	}

	[Fact]
	public void ArrowMissingEveryBoxStopsTheMachineWithoutAnError()
	{
		// The arrow is turned before the scene's first frame, so the machine never sees its
		// original direction.
		PlayTheLotto(() => TestKit.Obj("arrow").transform.rotation = Quaternion.Euler(0f, 180f, 0f));	// its ray points away from the boxes
		Assert.True(TestKit.Obj("yellow_sprite").activeSelf);
		Assert.True(new GameDataManager().CanWePlayLotto());
	}
}
