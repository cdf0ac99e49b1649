// The splash and the start menu's jobs, played through the host's scenes and bindings; a button the
// game hides or shows through a camera it turned off is refused.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds a new instance for every test, so the constructor's boot runs once per test and
/// each test starts with its own empty prefs file and reset static fields.
/// </summary>
public class MenuTests
{
	public MenuTests()
	{
		TestKit.Boot();
	}

	/// <summary>
	/// Looks the manager up among all live objects, so it works while the manager is inactive;
	/// First throws if no object has that name, so call it only after OpenMenu.
	/// </summary>
	static startMenuManager Menu() { return TestKit.Obj("MenuManager").GetComponent<startMenuManager>(); }

	// the hero table's item of that hero
	static Transform HeroItem(string path) { return TestKit.Obj("hero_item" + Array.IndexOf(NGUI_CharacterItemS.chracterArrayList_Path, path)).transform; }

	/// <summary>
	/// Index 5 among AudioManager's sources is the one the tests treat as the menu music, because
	/// the Music toggle drives it; if the component order changes, every music assertion reads the
	/// wrong source.
	/// </summary>
	static AudioSource Music() { return TestKit.Obj("AudioManager").GetComponents<AudioSource>()[5]; }

	/// <summary>
	/// Load runs only the first frame, and the half-second wait lets the menu's start-up run before
	/// tests read its labels, the spawned hero or the music.
	/// </summary>
	static void OpenMenu()
	{
		TestKit.Load("game_startMenu");
		HostGame.Wait(0.5f);
	}

	[Fact]
	public void SplashFadesThenLoadsTheStartMenu()
	{
		HostGame.Start();
		// The two waits bracket the start of the fade: at 2.9 s the splash's tween is still off,
		// and by 3.1 s it runs; by 3.6 s the start menu has replaced the splash.
		HostGame.Wait(2.9f);
		Assert.Equal("splash", EngineHost.CurrentScene);
		Assert.False(TestKit.Obj("black").GetComponent<TweenAlpha>().enabled);
		HostGame.Wait(0.2f);
		Assert.True(TestKit.Obj("black").GetComponent<TweenAlpha>().enabled);
		HostGame.Wait(0.5f);
		Assert.Equal("game_startMenu", EngineHost.CurrentScene);
	}

	// the program's own command loop: a wait with no number or with a word is answered, and the splash still runs
	[Fact]
	public void TheProgramAnswersAWaitWithoutANumber()
	{
		// The console streams are saved and restored in the finally block, so a failing Main
		// cannot leave later tests writing into the StringWriter.
		TextReader input = Console.In;
		TextWriter output = Console.Out;
		StringWriter printed = new StringWriter();
		// Scripted input: "wait" and "wait x" must both be answered with the .NET FormatException
		// text instead of ending the loop; "wait 4" passes the splash's 3.6 s, so "show" prints
		// the start menu; "quit" ends Main with exit code 0.
		Console.SetIn(new StringReader("wait\nwait x\nwait 4\nshow\nquit\n"));
		Console.SetOut(printed);
		try { Assert.Equal(0, Program.Main(new string[0])); }
		finally { Console.SetIn(input); Console.SetOut(output); }
		Assert.Contains("not in a correct format", printed.ToString());
		Assert.Contains("scene: game_startMenu", printed.ToString());
	}

	[Fact]
	public void MenuShowsSavedDataSpawnsTheHeroPlaysMusicAndShowsTheDueLotto()
	{
		// The saved values are written before the scene loads, so the menu reads them during its
		// own start-up.
		GameDataManager data = new GameDataManager();
		data.SetGameGold(1234);
		data.SetGameScore(56);
		data.SetSelectCurrentCharacter("/setHero01/Princes");
		OpenMenu();
		Assert.Equal("1234", TestKit.Label("GoldCoinNum"));
		Assert.Equal("56", TestKit.Label("BestScoreNum"));
		Assert.Equal("1234", TestKit.Obj("Gold3D").GetComponent<EasyFontTextMesh>().Text);
		Assert.Equal("56", TestKit.Obj("Best3D").GetComponent<EasyFontTextMesh>().Text);
		// The parent == null check picks the spawned root clone rather than any child object with
		// the same name.
		GameObject hero = EngineHost.LiveObjects.First(o => o.name == "Princes(Clone)" && o.transform.parent == null);
		Assert.Equal(TestKit.Obj("SpawnCube").transform.position, hero.transform.position);
		Assert.Equal(8, hero.layer);
		Assert.True(Music().isPlaying);
		// A fresh prefs file holds no lotto play, so the lotto badge counts as due.
		Assert.True(Menu().Lotto_NGUILebel.activeSelf);
	}

	[Fact]
	public void LottoPlayedTodayHidesTheBadgeAndTheButtonStaysIdle()
	{
		// Recording a lotto play now makes the lotto not due. The button stays on screen, because
		// Click does not throw, but after 0.1 s the scene is unchanged; the due case loads the
		// lotto scene within that time.
		new GameDataManager().SetLottoPlay_DateTime("/setHero01/sheep");
		OpenMenu();
		Assert.False(Menu().Lotto_NGUILebel.activeSelf);
		HostGame.Click("Lotto");
		HostGame.Wait(0.1f);
		Assert.Equal("game_startMenu", EngineHost.CurrentScene);
	}

	[Fact]
	public void PlayTurnsTheButtonThenLoadsTheGame()
	{
		OpenMenu();
		HostGame.Click("Play");
		HostGame.Wait(0.2f);
		// After 0.2 s the button has turned away from y = 0 and the scene is still the menu. The
		// load arrives between 0.2 s and 0.7 s.
		Assert.NotEqual(0f, TestKit.Obj("Play_BTN").transform.eulerAngles.y);
		Assert.Equal("game_startMenu", EngineHost.CurrentScene);
		HostGame.Wait(0.5f);
		Assert.Equal("game_scene", EngineHost.CurrentScene);
	}

	[Fact]
	public void Play3DTurnsTheButtonThenLoadsTheGame()
	{
		OpenMenu();
		HostGame.Click("Play3D");
		HostGame.Wait(0.2f);
		Assert.NotEqual(0f, TestKit.Obj("Play3D").transform.eulerAngles.y);
		HostGame.Wait(0.5f);
		Assert.Equal("game_scene", EngineHost.CurrentScene);
	}

	[Fact]
	public void CornerButtonsAreRefusedWhileTheSettingsAreOpenAndPlayWorksAfterClosing()
	{
		OpenMenu();
		HostGame.Click("Settings");
		// The settings panel hides the 3D corner buttons or turns off their camera, so
		// HostGame.Click refuses them with ArgumentException instead of pressing them.
		Assert.Throws<ArgumentException>(() => HostGame.Click("Heroes3D"));
		Assert.Throws<ArgumentException>(() => HostGame.Click("Play3D"));
		HostGame.Wait(0.6f);
		HostGame.Click("SettingsClose");
		// After closing, Play works as usual, and 0.7 s covers its 0.2 s turn plus the 0.5 s
		// before the load.
		HostGame.Click("Play");
		HostGame.Wait(0.7f);
		Assert.Equal("game_scene", EngineHost.CurrentScene);
	}

	[Fact]
	public void SettingsToggleSoundAndMusicSaveThemAndDriveTheAudio()
	{
		OpenMenu();
		GameDataManager data = new GameDataManager();
		HostGame.Click("Settings");
		HostGame.Wait(0.6f);
		Assert.True(Menu().Game_Setting_G.gameObject.activeSelf);
		// Each Music press flips the saved setting and starts or stops the music source in the
		// same call, with no wait needed.
		HostGame.Click("Music");
		Assert.False(data.GetAllGameMusicSetting());
		Assert.False(Music().isPlaying);
		HostGame.Click("Music");
		Assert.True(data.GetAllGameMusicSetting());
		Assert.True(Music().isPlaying);
		// Index 4 is the source the game's sound effects play through.
		AudioSource effects = TestKit.Obj("AudioManager").GetComponents<AudioSource>()[4];
		HostGame.Click("Sound");
		Assert.False(data.GetAllGameAudioSetting());
		// The water-splash event is raised straight on the static bus; the effect plays only while
		// the saved sound setting is on.
		CrossingEvents.OnWaterSplash_AudioFunc();
		Assert.False(effects.isPlaying);
		HostGame.Click("Sound");
		Assert.True(data.GetAllGameAudioSetting());
		CrossingEvents.OnWaterSplash_AudioFunc();
		Assert.True(effects.isPlaying);
		HostGame.Click("SettingsClose");
		Assert.False(Menu().Game_Setting_G.gameObject.activeSelf);
	}

	[Fact]
	public void MusicSavedOffStaysSilentUntilTurnedOnInSettings()
	{
		// With the music saved as off, the menu starts silent. The first Music press flips that
		// saved value to on, and no wait is needed after opening Settings.
		new GameDataManager().SetAllGameMusicSetting(false);
		OpenMenu();
		Assert.False(Music().isPlaying);
		HostGame.Click("Settings");
		HostGame.Click("Music");
		Assert.True(new GameDataManager().GetAllGameMusicSetting());
		Assert.True(Music().isPlaying);
	}

	[Fact]
	public void HeroTableHighlightsUnlocksAndSelects()
	{
		// Worked numbers: 1500 gold, minus Princes' price of 1000, leaves 500. Bunny_pink then
		// costs more than the 500 left, so its unlock is refused.
		new GameDataManager().SetGameGold(1500);
		OpenMenu();
		GameDataManager data = new GameDataManager();
		Transform princes = HeroItem("/setHero01/Princes");
		Transform bunny = HeroItem("/setHero01/Bunny_pink");
		UILabel message = TestKit.Obj("MessageBox_label").GetComponent<UILabel>();

		HostGame.Click("Hero Princes");
		// Only the pressed item shows a coloured blue_highlight; the others stay clear.
		Assert.NotEqual(Color.clear, princes.FindChild("blue_highlight").GetComponent<UISprite>().color);
		Assert.Equal(Color.clear, bunny.FindChild("blue_highlight").GetComponent<UISprite>().color);
		HostGame.Click("Unlock");
		Assert.Equal(500, data.GetGameGold());
		Assert.Equal("500", TestKit.Label("GoldCoinNum"));
		// Once a hero is unlocked, its price label turns to "Select".
		Assert.Equal("Select", princes.FindChild("UILabel_gold").GetComponent<UILabel>().text);

		HostGame.Click("Hero Bunny_pink");
		HostGame.Click("Unlock");
		// A refused unlock shows the message and leaves both the gold and the lock state
		// unchanged.
		Assert.Equal("Not enough Gold,get some from Market", message.text);
		Assert.False(data.getThisCharacterUnlockedState("/setHero01/Bunny_pink"));

		// Pressing an unlocked hero selects it and saves the choice. After 0.1 s its clone
		// replaces the previously spawned Viking_main.
		HostGame.Click("Hero Princes");
		Assert.Equal("/setHero01/Princes", data.GetSelectCurrentCharacter());
		HostGame.Wait(0.1f);
		Assert.Contains(EngineHost.LiveObjects, o => o.name == "Princes(Clone)" && o.transform.parent == null);
		Assert.DoesNotContain(EngineHost.LiveObjects, o => o.name == "Viking_main(Clone)" && o.transform.parent == null);
		// Unlock on a hero that is already unlocked only shows the message: the gold stays at 500.
		HostGame.Click("Unlock");
		Assert.Equal("It is Already Unlocked,Click on \"Select Warrior\"", message.text);
		Assert.Equal(500, data.GetGameGold());
	}

	[Fact]
	public void UnlockPressedTwiceSpendsThePriceOnce()
	{
		// 2500 minus 1000 leaves 1500, so the second press neither charges again nor unlocks
		// again; it only shows the already-unlocked message.
		new GameDataManager().SetGameGold(2500);
		OpenMenu();
		HostGame.Click("Hero Princes");
		HostGame.Click("Unlock");
		HostGame.Click("Unlock");
		Assert.Equal(1500, new GameDataManager().GetGameGold());
		Assert.Equal("It is Already Unlocked,Click on \"Select Warrior\"", TestKit.Label("MessageBox_label"));
	}

	[Fact]
	public void WorldTableSavesTheFreeWorldsAndRefusesThePricedOne()
	{
		OpenMenu();
		GameDataManager data = new GameDataManager();
		// A free world updates both the CurrentWorld label and the saved world. The priced world
		// leaves both as they were.
		HostGame.Click("World Motor City");
		Assert.Equal("Motor City", TestKit.Label("CurrentWorld"));
		Assert.Equal(LEVEL_TYPE.MOTOR_CITY, data.GetCurrentWorld());
		HostGame.Click("World " + MenuScene.PricedWorld);
		Assert.Equal("Motor City", TestKit.Label("CurrentWorld"));
		Assert.Equal(LEVEL_TYPE.MOTOR_CITY, data.GetCurrentWorld());
		HostGame.Click("World Kingdom City");
		Assert.Equal(LEVEL_TYPE.KINGDOM_CITY, data.GetCurrentWorld());
	}

	[Fact]
	public void HeroAndWorldTablesTurnedOffAndOnAgainStillTakePresses()
	{
		new GameDataManager().SetGameGold(1500);
		OpenMenu();
		// Turning each table off and on runs its disable and enable paths. The presses below check
		// that the items still react, that only one highlight stays lit, and that a single price
		// of 1000 is taken from the 1500.
		foreach (string table in new[] { "HeroTable", "WorldTable" })
		{
			TestKit.Obj(table).SetActive(false);
			TestKit.Obj(table).SetActive(true);
		}
		HostGame.Click("Hero Bunny_pink");
		HostGame.Click("Hero Princes");
		Assert.Equal(Color.clear, HeroItem("/setHero01/Bunny_pink").FindChild("blue_highlight").GetComponent<UISprite>().color);
		HostGame.Click("Unlock");
		Assert.Equal(500, new GameDataManager().GetGameGold());

		HostGame.Click("World Motor City");
		Assert.Equal("Motor City", TestKit.Label("CurrentWorld"));
		Assert.Equal(LEVEL_TYPE.MOTOR_CITY, new GameDataManager().GetCurrentWorld());
		Assert.NotEqual(Color.clear, TestKit.Obj("world_item Motor City").transform.FindChild("blueHighlightSprite").GetComponent<UISprite>().color);
	}

	[Fact]
	public void MarketSwitchesTheViewAndTheUnpaidStoreAddsNoGold()
	{
		OpenMenu();
		// The camera reference is taken before opening, because after closing the market its
		// object is inactive and is checked through this reference.
		Camera market = Menu().BigMarketCamera;
		HostGame.Click("Market");
		HostGame.Wait(0.2f);
		Assert.False(TestKit.Obj("Camera_3D").GetComponent<Camera>().enabled);
		Assert.False(TestKit.Obj("menu_bg").activeSelf);
		Assert.True(market.enabled && market.gameObject.activeSelf);
		Assert.True(TestKit.Obj("Market").activeSelf);
		// While the 3D camera is off, Tap3D has no camera to cast through and throws with this
		// message.
		Assert.Equal("no camera to touch through", Assert.Throws<ArgumentException>(() => HostGame.Tap3D("Play3D")).Message);
		HostGame.Click("Buy gold1000");
		HostGame.Wait(0.2f);
		Assert.Equal(0, new GameDataManager().GetGameGold());
		// The store is unpaid here, so the gold stays 0; the label shows zero padded to two
		// digits.
		Assert.Equal("00", TestKit.Label("GoldCoinNum"));
		HostGame.Click("MarketClose");
		HostGame.Wait(0.2f);
		Assert.True(TestKit.Obj("Camera_3D").GetComponent<Camera>().enabled);
		Assert.True(TestKit.Obj("menu_bg").activeSelf);
		Assert.False(market.gameObject.activeSelf);
	}

	[Fact]
	public void RestoreUnlocksAndSavesAHeroBoughtInTheStore()
	{
		// Store records are cleared by the engine reset inside Boot, so the purchase is marked
		// after the constructor's boot and before the menu opens.
		KingdomStore.MarkPurchasedForTest("Bunny_pink");
		OpenMenu();
		HostGame.Click("Market");
		HostGame.Wait(0.2f);
		HostGame.Click("Restore");
		Assert.True(new GameDataManager().getThisCharacterUnlockedState("/setHero01/Bunny_pink"));
		Assert.Equal("Select", HeroItem("/setHero01/Bunny_pink").FindChild("UILabel_gold").GetComponent<UILabel>().text);
	}

	[Fact]
	public void RatingOpensTheStoreAndLaterGivesGoldOnce()
	{
		OpenMenu();
		HostGame.Click("Rate");
		Assert.Contains("https://apps.example/details?id=com.example.kingdomCrossing", EngineHost.OpenedUrls);
		// After the 4.3 s wait, 20000 gold is granted and saved, the button is hidden and the
		// rating flag is stored. A click on a hidden button throws "is not on screen".
		HostGame.Wait(4.3f);
		GameDataManager data = new GameDataManager();
		Assert.Equal(20000, data.GetGameGold());
		Assert.Equal("20000", TestKit.Label("GoldCoinNum"));
		Assert.False(Menu().RatingButton.activeSelf);
		Assert.True(data.GetRatingGiven());
		Assert.Equal("Rate is not on screen", Assert.Throws<ArgumentException>(() => HostGame.Click("Rate")).Message);
		// Reloading without Boot keeps the prefs file, so the saved rating keeps the button hidden
		// and no second grant is paid.
		OpenMenu();   // the game started again
		Assert.Throws<ArgumentException>(() => HostGame.Click("Rate"));
		Assert.Equal(20000, data.GetGameGold());
	}

	[Fact]
	public void OtherGamesAndTheRotatingAdOpenTheirPages()
	{
		OpenMenu();
		HostGame.Click("OtherGames");
		Assert.Contains("https://apps.example/details?id=com.example.evilclowns.demo", EngineHost.OpenedUrls);
		// The rotating ad starts on "1s" with logo_amz off and shows "2s" after 2.2 s.
		Assert.False(TestKit.Obj("logo_amz").activeSelf);
		Assert.True(TestKit.Obj("1s").activeSelf);
		HostGame.Wait(2.2f);
		Assert.False(TestKit.Obj("1s").activeSelf);
		Assert.True(TestKit.Obj("2s").activeSelf);
		// The list is cleared so that only pages opened by the Ad press are counted.
		EngineHost.OpenedUrls.Clear();
		// The Ad press opens one page and removes its Galnorix_AD object, so a second press is
		// refused and opens nothing.
		HostGame.Click("Ad");
		Assert.Single(EngineHost.OpenedUrls);
		Assert.DoesNotContain(EngineHost.LiveObjects, o => o.name == "Galnorix_AD");
		Assert.Throws<ArgumentException>(() => HostGame.Click("Ad"));
		Assert.Single(EngineHost.OpenedUrls);
	}

	[Fact]
	public void BackKeyQuits()
	{
		OpenMenu();
		HostGame.Key("Escape");
		Assert.True(EngineHost.QuitCalled);
	}

	[Fact]
	public void ExitIsHiddenOnAPhoneAndQuitsOnADesktop()
	{
		OpenMenu();
		// After Boot the platform is a phone, so Exit is not on screen and quit is never called.
		Assert.Throws<ArgumentException>(() => HostGame.Click("Exit"));
		Assert.False(EngineHost.QuitCalled);
		TestKit.Boot();
		// Boot resets the engine, so the platform is set after the second Boot and before the menu
		// loads.
		EngineHost.Platform = RuntimePlatform.WindowsPlayer;
		OpenMenu();
		HostGame.Click("Exit");
		Assert.True(EngineHost.QuitCalled);
	}

	[Fact]
	public void DueLottoButtonLoadsTheLottoScene()
	{
		OpenMenu();
		HostGame.Click("Lotto");
		HostGame.Wait(0.1f);
		Assert.Equal("lotto_gift_scene", EngineHost.CurrentScene);
	}

	[Fact]
	public void HeroButtonLoadsHeroSelection()
	{
		OpenMenu();
		HostGame.Click("Heroes3D");
		HostGame.Wait(0.1f);
		Assert.Equal("character_selection", EngineHost.CurrentScene);
	}
}
