// The start menu (game_startMenu): startMenuManager with the objects it reads, the hero table, the world table,
// the 3D corner info, AudioManager and the ad service; each on-screen button bound to the handler it calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Build is the only public entry point. It creates every object with SceneKit, hands the ones
/// startMenuManager reads to its fields, and ends with the HostGame.Bind calls. Those calls take
/// objects made earlier in the method, so any new object must be created above the binding block.
/// </summary>
public static class MenuScene
{
	// the market's gold packs: store id -> gold
	public static readonly Dictionary<string, int> GoldPacks = new Dictionary<string, int> {
		{ "gold1000", 1000 }, { "gold2500", 2500 }, { "gold4500", 4500 }, { "gold10k", 10000 }, { "gold100k", 100000 },
		{ "gold200k", 200000 }, { "gold400k", 400000 }, { "gold500k", 500000 }, { "gold1m", 1000001 } };
	/// <summary>
	/// WorldTable builds the third world with this name and this price; the other two worlds are
	/// built with a price of 0.
	/// </summary>
	public const string PricedWorld = "Goblin Kingdom";
	public const int PricedWorldGold = 5000;

	public static void Build()
	{
		Transform ui = SceneKit.Obj("UI Root").transform;

		// the scene's cameras (each with its UICamera); the 3D one is the main camera
		Camera main = Cam("Camera_3D", ui, "MainCamera");
		// The camera sits about 25 units behind SpawnCube on z (-130 against -104.95), at nearly
		// the same x and y.
		main.transform.position = new Vector3(-284f, 164f, -130f);
		// The main camera is first in SceneCameraList; the market camera stays out of the list and
		// goes to BigMarketCamera alone.
		List<Camera> cameras = new List<Camera> { main, Cam("Camera_NGUI", ui), Cam("Camera_bgs", ui), Cam("Camera_Store", ui) };
		Camera marketCamera = Cam("Camera_market", ui);

		startMenuManager menu = SceneKit.Add<startMenuManager>("MenuManager");
		menu.gameObject.AddComponent<KingdomStoreAgent>();
		// This is an empty array, not null, so the menu gets no GUITexture touch areas.
		menu.GUI_TextureTouch = new GUITexture[0];
		menu.StoreTypeCur = Store_Type.Google;
		menu.SceneCameraList = cameras;
		menu.BigMarketCamera = marketCamera;
		menu.SpawnCube = SceneKit.Obj("SpawnCube", null, new Vector3(-284.1504f, 163.7055f, -104.9494f));
		// Both sprites start with alpha 0 (Color.clear here, transparent black below), so neither
		// shows at start.
		menu.MessageBox_UISprite = Sprite("MessageBox", ui, Color.clear);
		SceneKit.Label("MessageBox_label", menu.MessageBox_UISprite.transform);
		menu.ColorTransitionSprite = Sprite("ColorTransition", ui, new Color(0f, 0f, 0f, 0f));
		menu.GoldCoinNum = SceneKit.Label("GoldCoinNum", ui);
		menu.BestScoreNum = SceneKit.Label("BestScoreNum", ui);
		menu.Play_Button = SceneKit.Obj("Play_BTN", ui).transform;
		menu.exitButtonSprite = Sprite("Exit_BTN", ui, Color.white);
		menu.RatingButton = SceneKit.Obj("Rating_BTN", ui);

		// hidden while the market shows
		menu.SceneGameObjectList = new List<GameObject> { SceneKit.Obj("menu_bg", ui) };
		menu.SceneDragCameraUIList = new List<UIDragCamera> { SceneKit.Add<UIDragCamera>("HeroTable_drag", ui), SceneKit.Add<UIDragCamera>("WorldTable_drag", ui) };
		GameObject market = SceneKit.Obj("Market", ui);
		SceneKit.Label("Market_title", market.transform, "Market");
		// The market starts inactive; the buy and restore bindings below are given this object.
		market.SetActive(false);
		menu.BigMarket_GameObject = new GameObject[] { market };

		// the lotto badge and its celebration, shown when the lotto is due
		menu.Lotto_NGUILebel = SceneKit.Label("Lotto_label", ui, "Free Gift!").gameObject;
		menu.Lotto_NGUILebel.SetActive(false);
		menu.Celeb_FX2D = SceneKit.Add<ParticleSystem>("Celeb_FX2D", ui);
		menu.Celeb_FX2D.gameObject.SetActive(false);

		// settings: sound effects and music buttons, each with its Sprite; close
		menu.Game_Setting_G = SceneKit.Add<UIWidget>("Game_Setting", ui);
		SettingButton("Audio_BTN", menu.Game_Setting_G.transform);
		SettingButton("Music_BTN", menu.Game_Setting_G.transform);
		SettingButton("Close_BTN", menu.Game_Setting_G.transform);

		// the cross-promotion ad: store logos and four images shown in turn
		GameObject ad = SceneKit.Obj("Galnorix_AD", ui);
		Logo("logo_google", ad.transform);
		Logo("logo_amz", ad.transform);
		// Each image gets an alpha fade from 1 to 0 that starts disabled, so nothing fades while
		// the scene is built.
		foreach (string image in new[] { "1s", "2s", "3s", "4s" })
		{
			TweenAlpha fade = Sprite(image, ad.transform, Color.white).gameObject.AddComponent<TweenAlpha>();
			fade.from = 1f;
			fade.to = 0f;
			fade.enabled = false;
		}
		// The ad is hidden only after its logos and images exist, so they start inactive with it.
		ad.SetActive(false);
		menu.Galnorix_AD_Obj = ad;
		menu.OtherGameDisableBTN = SceneKit.Obj("OtherGame_disable_BTN", ui);

		// The table is kept because the Unlock and Select bindings at the end of Build call its
		// methods.
		NGUI_CharacterTableHolderManager heroes = HeroTable(ui);
		WorldTable(ui);
		CornerInfo(main);

		SceneKit.Audio();
		SceneKit.Ads();

		HostGame.Bind("Play", menu.OnStartMenuPlayButton);
		HostGame.Bind("Settings", menu.OnStartMenuSettingButton);
		GameObject settings = menu.Game_Setting_G.gameObject;
		HostGame.Bind("Sound", settings, menu.Setting_TurnOFF_Audio);
		HostGame.Bind("Music", settings, menu.Setting_TurnOFF_Music);
		HostGame.Bind("SettingsClose", settings, menu.Setting_Hide);
		HostGame.Bind("Market", menu.ShowMarket);
		HostGame.Bind("MarketClose", menu.hideMarket);
		// Each pack binds an action named after its key, e.g. gold2500 binds "Buy gold2500" to a
		// purchase of the prefixed id ending in gold2500 for 2500 gold.
		foreach (KeyValuePair<string, int> pack in GoldPacks)
		{
			// The id and gold are copied into locals so each lambda keeps the values of its own
			// pack.
			string id = "com.galnorix.kingdomCrossing." + pack.Key;
			int gold = pack.Value;
			HostGame.Bind("Buy " + pack.Key, market, () => CrossingEvents.OnClickGoldItemToBuyFunc(id, gold));
		}
		HostGame.Bind("Restore", market, CrossingEvents.OnRestorePurchases_BTNCharacterSelFunc);
		HostGame.Bind("Rate", menu.RatingButton, menu.Rate5Stars);
		HostGame.Bind("OtherGames", menu.OpenStoreGame_URL);
		HostGame.Bind("Ad", ad, menu.Galnorix_AdsAction);
		HostGame.Bind("AdClose", ad, menu.HideGalnorix_AdsFunc);
		HostGame.Bind("Lotto", menu.OnLottoPlayButton);
		HostGame.Bind("Exit", menu.exitButtonSprite.gameObject, menu.OnExitApplicationKeyPressed);
		// These two bindings call the hero table returned by HeroTable, not the menu manager.
		HostGame.Bind("Unlock", heroes.UnlockThisCharacter);
		HostGame.Bind("Select", heroes.SelectThisCharacter);
	}

	// the hero table: one item per hero of NGUI_CharacterItemS's list plus a spare; each item button is named after its hero
	static NGUI_CharacterTableHolderManager HeroTable(Transform ui)
	{
		NGUI_CharacterTableHolderManager table = SceneKit.Add<NGUI_CharacterTableHolderManager>("HeroTable", ui);
		table.CharTotalLabel = SceneKit.Label("CharTotal", ui);
		table.CharCurrentLabel = SceneKit.Label("CharCurrent", ui);
		// Each hero set gets a grey and a colour material, made fresh by Mat with only a name.
		table.CharSet01_grey = Mat("CharSet01_grey");
		table.CharSet01_color = Mat("CharSet01_color");
		table.CharSet02_grey = Mat("CharSet02_grey");
		table.CharSet02_color = Mat("CharSet02_color");
		table.CharSet03_grey = Mat("CharSet03_grey");
		table.CharSet03_color = Mat("CharSet03_color");
		string[] paths = NGUI_CharacterItemS.chracterArrayList_Path;
		// The loop runs paths.Length + 1 times: with 3 paths it makes hero_item0 to hero_item3,
		// and the last one is the spare.
		for (int i = 0; i <= paths.Length; i++)
		{
			NGUI_CharacterItemS item = SceneKit.Add<NGUI_CharacterItemS>("hero_item" + i, table.transform);
			SceneKit.Label("UILabel_gold", item.transform);
			SceneKit.Label("UILabel_name", item.transform);
			Sprite("blue_highlight", item.transform, new Color(0f, 0.5f, 1f, 1f));
			// The spare gets its labels and highlight but no press or hover binding.
			if (i == paths.Length) continue;
			// The hero name is the text after the last '/', e.g. /setHero01/Viking_main gives
			// "Hero Viking_main". A path without '/' is used whole, because LastIndexOf returns -1
			// and +1 makes the start 0.
			string hero = paths[i].Substring(paths[i].LastIndexOf('/') + 1);
			HostGame.Bind("Hero " + hero, item.gameObject, item.OnPressingDown);
			HostGame.Bind("HeroHover " + hero, item.gameObject, item.OnHoveringOver);
		}
		return table;
	}

	// the world table: Kingdom City and Motor City for free, one priced world
	static void WorldTable(Transform ui)
	{
		NGUI_WorldTableHolderManager table = SceneKit.Add<NGUI_WorldTableHolderManager>("WorldTable", ui);
		table.CurrentWorldLabel = SceneKit.Label("CurrentWorld", ui);
		World(table.transform, "Kingdom City", 0);
		World(table.transform, "Motor City", 0);
		World(table.transform, PricedWorld, PricedWorldGold);
	}

	/// <summary>
	/// Each world item holds a child "model" whose worldPrefabDataHolder carries the name and
	/// price; the press binding is keyed by the name, e.g. "World Goblin Kingdom".
	/// </summary>
	static void World(Transform table, string name, int price)
	{
		NGUI_WorldItemS item = SceneKit.Add<NGUI_WorldItemS>("world_item " + name, table);
		worldPrefabDataHolder data = SceneKit.Add<worldPrefabDataHolder>("model", item.transform);
		data.Name = name;
		data.GoldPrice = price;
		Sprite("blueHighlightSprite", item.transform, new Color(0f, 0.5f, 1f, 1f));
		HostGame.Bind("World " + name, item.gameObject, item.OnPressingDown);
	}

	// the 3D corner: best score and gold, play, settings and hero buttons, pressed through the 3D camera
	static void CornerInfo(Camera main)
	{
		MenuTopCornerInfoManager corner = SceneKit.Add<MenuTopCornerInfoManager>("TopCornerInfo");
		corner.PlayButton3D = SceneKit.Obj("Play3D", corner.transform).transform;
		corner.settingButton3D = SceneKit.Obj("Setting3D", corner.transform).transform;
		// Gold and best score are EasyFontTextMesh objects, stored as their GameObjects.
		corner.GoldCoinNum = SceneKit.Add<EasyFontTextMesh>("Gold3D", corner.transform).gameObject;
		corner.BestScoreNum = SceneKit.Add<EasyFontTextMesh>("Best3D", corner.transform).gameObject;
		// Each of the three 3D bindings also gets the main camera, unlike the bindings in Build.
		HostGame.Bind("Play3D", corner.PlayButton3D.gameObject, CrossingEvents.OnStartMenuPlayButtonFunc, main);
		HostGame.Bind("Settings3D", corner.settingButton3D.gameObject, CrossingEvents.OnStartMenuSettingButtonFunc, main);
		HostGame.Bind("Heroes3D", SceneKit.Obj("Heroes3D", corner.transform), CrossingEvents.OnStartMenuCharacterSelectionButtonFunc, main);
	}

	/// <summary>
	/// Every camera is created with position Vector3.zero and gets a UICamera; only Camera_3D is
	/// given a tag.
	/// </summary>
	static Camera Cam(string name, Transform parent, string tag = null)
	{
		Camera cam = SceneKit.Add<Camera>(name, parent, Vector3.zero, tag);
		cam.gameObject.AddComponent<UICamera>();
		return cam;
	}

	static UISprite Sprite(string name, Transform parent, Color color)
	{
		UISprite sprite = SceneKit.Add<UISprite>(name, parent);
		sprite.color = color;
		return sprite;
	}

	/// <summary>
	/// The button gets a box of size one and a white child sprite. Its action is bound in Build
	/// with the settings panel object, not with the button.
	/// </summary>
	static void SettingButton(string name, Transform panel)
	{
		GameObject button = SceneKit.Obj(name, panel);
		SceneKit.Box(button, Vector3.one);
		Sprite("Sprite", button.transform, Color.white);
	}

	/// <summary>
	/// Each logo is a disabled TweenScale, so it does not scale until it is enabled.
	/// </summary>
	static void Logo(string name, Transform ad)
	{
		TweenScale pulse = SceneKit.Add<TweenScale>(name, ad, Vector3.zero, "tree_trunk");
		pulse.enabled = false;
	}

	/// <summary>
	/// Each call makes a new Material on the built-in Diffuse shader, carrying only the given name.
	/// </summary>
	static Material Mat(string name)
	{
		return new Material(Shader.Find("Diffuse")) { name = name };
	}
}
