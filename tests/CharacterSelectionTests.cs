// The hero-selection scene's jobs, played through the host's scene and the game's own touch raycast.
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterSelectionTests
{
	/// <summary>
	/// The price text the scene shows for a hero still locked; the unlock tests expect 1000 to be
	/// the gold price.
	/// </summary>
	const string Locked = "1000 coins\n To Unlock";

	/// <summary>
	/// Saved selection, gold and unlock are all written before the scene loads, so the scene can
	/// only see them through saved data; gold is always set, 0 by default.
	/// </summary>
	static GameDataManager Open(int gold = 0, string unlocked = null, string selected = null)
	{
		TestKit.Boot();
		GameDataManager data = new GameDataManager();
		if (selected != null) data.SetSelectCurrentCharacter(selected);
		data.SetGameGold(gold);
		if (unlocked != null) data.UnlockACharacter(unlocked);
		Enter();
		return data;
	}

	static void Enter()
	{
		// Loads the scene, then runs one second of simulated frames before any assertion.
		TestKit.Load("character_selection");
		HostGame.Wait(1f);
	}

	static string Text(string name) { return GameObject.Find(name).GetComponent<EasyFontTextMesh>().Text; }

	static void Tap(string button)
	{
		// Every tap is followed by half a second of frames so the move it starts has ended before
		// the next check.
		HostGame.Tap3D(button);
		HostGame.Wait(0.5f);
	}

	[Fact]
	public void Opens_WithTheFrameTheSelectedHeroAndTwelveHeroes()
	{
		Open(120, selected: "/setHero01/Bruno");

		// World point of the screen's left edge at mid height; the sidebar is expected 2 units to
		// its right, to 3 decimals.
		Vector3 left = Camera.main.ViewportToWorldPoint(new Vector3(0f, 0.5f));
		Assert.Equal(left.x + 2f, GameObject.Find("Left_SideBar").transform.position.x, 3);
		Assert.Contains(EngineHost.LiveObjects, o => o.name == "Bruno(Clone)" && o.layer == 10);
		Assert.Equal(12, EngineHost.LiveObjects.Count(o => o.layer == 8 && o.name.EndsWith("(Clone)")));
		Assert.Equal("Viking_main", Text("CharacterName_3DText"));
		Assert.Equal("Available", Text("GoldPrice_3DText"));
		Assert.Equal("Select", Text("BuyNow_3DText"));
		Assert.Equal("120", Text("GoldCoinAmountNum"));
	}

	[Fact]
	public void Arrows_MoveTheCarouselOneHero_NotPastEitherEnd()
	{
		Open();
		Transform arrow = GameObject.Find("RightBTN").transform;
		HostGame.Tap3D("RightBTN");
		// Read with no wait after the tap: the arrow is expected to be turned while its press is
		// still playing.
		Assert.NotEqual(0f, arrow.eulerAngles.y);
		HostGame.Wait(0.5f);
		Assert.Equal("Ape_lightBrown", Text("CharacterName_3DText"));
		Assert.Equal(Locked, Text("GoldPrice_3DText"));

		// Each loop taps more often than there are heroes on that side, so the names prove the
		// carousel stops at Princes and at Bruno instead of wrapping.
		for (int i = 0; i < 5; i++) Tap("LeftBTN");
		Assert.Equal("Princes", Text("CharacterName_3DText"));
		for (int i = 0; i < 12; i++) Tap("RightBTN");
		Assert.Equal("Bruno", Text("CharacterName_3DText"));
	}

	[Fact]
	public void UnlockWithGold_SpendsThePriceAndSavesTheHero()
	{
		GameDataManager data = Open(1500);
		Tap("RightBTN");
		Tap("BlueBTN_unlockWithGoldCoin");

		// 1500 minus the 1000 price leaves 500, in saved data and on screen.
		Assert.Equal(500, data.GetGameGold());
		Assert.True(data.getThisCharacterUnlockedState("/setHero01/Ape_lightBrown"));
		Assert.Equal("500", Text("GoldCoinAmountNum"));
		Assert.Equal("Available", Text("GoldPrice_3DText"));
		Assert.Equal("Select", Text("BuyNow_3DText"));
	}

	[Fact]
	public void UnlockWithGold_NotEnoughGold_ChangesNothing()
	{
		// One coin short of the 1000 price.
		GameDataManager data = Open(999);
		Tap("RightBTN");
		Tap("BlueBTN_unlockWithGoldCoin");

		Assert.Equal(999, data.GetGameGold());
		Assert.False(data.getThisCharacterUnlockedState("/setHero01/Ape_lightBrown"));
		Assert.Equal(Locked, Text("GoldPrice_3DText"));
	}

	[Fact]
	public void Select_SavesTheHeroAndReturnsToTheStartMenu()
	{
		// The hero one step right is already unlocked, so Buy selects it instead of buying.
		GameDataManager data = Open(0, "/setHero01/Ape_lightBrown");
		Tap("RightBTN");
		Tap("BigOrangeBTN_Buy");

		Assert.Equal("/setHero01/Ape_lightBrown", data.GetSelectCurrentCharacter());
		Assert.Equal("game_startMenu", EngineHost.CurrentScene);
	}

	[Fact]
	public void BackButtonAndBackKey_ReturnToTheStartMenu()
	{
		Open();
		Tap("BackBTN");
		Assert.Equal("game_startMenu", EngineHost.CurrentScene);

		Enter();
		HostGame.Key("Escape");
		Assert.Equal("game_startMenu", EngineHost.CurrentScene);
	}

	[Fact]
	public void Buy_OnALockedHero_TheStoreAnswersUnpaid()
	{
		// No gold and the hero locked, so Buy goes to the store, whose unpaid answer must leave
		// the hero locked and the scene open.
		GameDataManager data = Open();
		Tap("RightBTN");
		Tap("BigOrangeBTN_Buy");

		Assert.False(data.getThisCharacterUnlockedState("/setHero01/Ape_lightBrown"));
		Assert.Equal(Locked, Text("GoldPrice_3DText"));
		Assert.Equal("character_selection", EngineHost.CurrentScene);
	}

	[Fact]
	public void Restore_ReloadsStorePurchases_KeepsHeroesUnlockedWithGold()
	{
		GameDataManager data = Open(0, "/setHero01/Ape_lightBrown");
		// Marks a store product as bought before Restore, which must unlock Bruno without dropping
		// the hero unlocked with gold.
		KingdomStore.MarkPurchasedForTest("com.galnorix.kingdomCrossing.bruno");
		Tap("BlueBTN_Restore");

		Assert.True(data.getThisCharacterUnlockedState("/setHero01/Bruno"));
		Assert.True(data.getThisCharacterUnlockedState("/setHero01/Ape_lightBrown"));
		Assert.Equal("Viking_main", Text("CharacterName_3DText"));
		Assert.Equal("Available", Text("GoldPrice_3DText"));
	}
}
