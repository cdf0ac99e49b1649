// The host's part of Unity for Kingdom Crossing: the game scene (game_scene), built with what its scripts look up.
// GameHeadManagerS turns on the saved world's level object (KingdomCity or MotorCity: a GameManagerScript with its
// tile and vehicle lists, GameSceneCity.cs) and that level's start sidewalk; the rest is shared: the camera rig, the
// player, the HUD, the game-over panel, audio and ads.
// Geometry: the player starts at the origin facing +x; a tile row is 32 units along +x; roads run along z; the
// orthographic camera looks down with +x up the screen and -z to its right.
using System;
using UnityEngine;

public static partial class GameScene
{
	/// <summary>
	/// One tile row along +x.
	/// </summary>
	public const float Step = 32f;
	public const float CameraSize = 150f;   // half the view height (about 9 rows); across, two side steps stay on screen

	// the shared UI a level's GameManagerScript writes to
	sealed class Hud
	{
		public UILabel Score, Best, Collected, Bonus, Total;
		public GameObject Panel, TextData;
	}

	public static void Build()
	{
		ScreenTap tapToStart = SceneKit.Add<ScreenTap>("TapToStart");   // first, so it sees a touch before the player does

		GameObject rig = SceneKit.Obj("CameraManagerObj", null, new Vector3(CameraSize / 2f, 0f, 0f));   // player a quarter up the view
		Camera cam = SceneKit.Add<Camera>("Main Camera", rig.transform, new Vector3(0f, 500f, 0f), "MainCamera");
		cam.transform.localRotation = Quaternion.Euler(90f, 90f, 0f);
		cam.orthographic = true;
		cam.orthographicSize = CameraSize;
		// World x 75 + 182 = 257: one row past the top edge of the view at 75 + 150 = 225.
		SceneKit.Add<CameraTileSpawnManager>("CameraTileSpawnManager", rig.transform, new Vector3(CameraSize + Step, 300f, 0f));
		// World x 75 - 330 = -255, 180 below the bottom edge at -75; GroundTile frees itself when
		// this trigger enters it.
		Trigger(SceneKit.Obj("gc", rig.transform, new Vector3(-CameraSize - 180f, 0f, 0f), "gc"));   // frees a tile once all of it is off screen
		// At the top and bottom edges of the view (world 225 and -75); only the top one is flagged
		// as the start.
		Trigger(SceneKit.Obj("SoundType_Start", rig.transform, new Vector3(CameraSize, 0f, 0f))).gameObject.AddComponent<GameSoundType_Detector>().IS_THIS_START_TRIGGER = true;
		Trigger(SceneKit.Obj("SoundType_End", rig.transform, new Vector3(-CameraSize, 0f, 0f))).gameObject.AddComponent<GameSoundType_Detector>();
		SceneKit.Box(SceneKit.Obj("empty_space", rig.transform, new Vector3(0f, -100f, 0f), "empty_space", SceneKit.Layer("tile_check")), new Vector3(4000f, 10f, 4000f));
		SceneKit.Add<Light>("Directional Light", null, new Vector3(0f, 300f, 0f), "dir_light");

		GameObject player = SceneKit.Obj("Player", null, Vector3.zero, "Player");
		player.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		// The box is 30 high with its centre 15 up, so it stands on the ground from y 0 to 30.
		SceneKit.Box(player, new Vector3(20f, 30f, 20f), true).center = new Vector3(0f, 15f, 0f);   // a trigger: coins have plain colliders
		SceneKit.Body(player);
		player.AddComponent<PlayerManagerOpt>()._waterSplash = EngineHost.NewPrefab("WaterSplash").AddComponent<ParticleSystem>();
		SceneKit.Add<GameSuperPowerManager>("GameSuperPowerManager").SkyCreature = EngineHost.NewPrefab("SkyCreature_Bat");

		GameObject ui = SceneKit.Obj("UI Root");
		Hud hud = new Hud();
		hud.Score = SceneKit.Label("ScoreLabel", ui.transform, "00");
		GameResourceAccountManager account = SceneKit.Add<GameResourceAccountManager>("AccountManager", ui.transform);
		account.goldNumText = SceneKit.Label("GoldLabel", account.transform, "00");
		TweenAlpha title = SceneKit.Add<UISprite>("StartTitle", ui.transform).gameObject.AddComponent<TweenAlpha>();
		title.from = 0f;
		// Fades in from transparent, but stays off until something enables it.
		title.enabled = false;
		GameOverNGUI_Manager hint = SceneKit.Add<GameOverNGUI_Manager>("GameOverNGUI_Manager", ui.transform);
		hint.HandSprite = SceneKit.Add<UISprite>("HandSprite", hint.transform);
		hint.keyboardArrowSprite = SceneKit.Add<UISprite>("KeyboardArrowSprite", hint.transform);
		hint.keyboard_WSDASprite = SceneKit.Add<UISprite>("Keyboard_WSDASprite", hint.transform);
		SceneKit.Label("motivate_label", ui.transform).gameObject.tag = "motivate_label";
		UIWidget stepGold = SceneKit.Add<UIWidget>("StepGold_FX_G", ui.transform);
		SceneKit.Add<ParticleSystem>("StepGoldCoin_2dFX", stepGold.transform);
		SceneKit.Add<UISprite>("Sprite_StepGold", stepGold.transform);
		SceneKit.Label("StepTimeLabel", stepGold.transform);
		GameFX_Manager fx = SceneKit.Add<GameFX_Manager>("GameFX_Manager", ui.transform);
		fx.gameObject.AddComponent<AudioSource>();
		SceneKit.Clips(fx);
		fx.GoldCoin_Small_FX = SceneKit.Add<ParticleSystem>("GoldCoin_Small_FX", fx.transform);
		fx.GoldCoin_Small_FX.gameObject.SetActive(false);

		hud.Panel = SceneKit.Obj("GameOverPanel", ui.transform);
		TweenAlpha panelTween = hud.Panel.AddComponent<TweenAlpha>();   // plays when the panel is turned on
		panelTween.from = 0f;
		hud.Best = SceneKit.Label("BestScoreLabel", hud.Panel.transform);
		hud.Collected = SceneKit.Label("GoldCollectedLabel", hud.Panel.transform, "00");
		hud.Bonus = SceneKit.Label("GoldScoreBonusLabel", hud.Panel.transform, "00");
		hud.Total = SceneKit.Label("TotalGoldRewardLabel", hud.Panel.transform, "00");
		UILabel playLotto = SceneKit.Label("Play_Lotto_Label", hud.Panel.transform, "Play Free Lotto");
		UILabel lottoTime = SceneKit.Label("TimeLeft_Lotto_Label", hud.Panel.transform);
		GameObject restart = SceneKit.Obj("RestartButton", hud.Panel.transform);
		GameObject home = SceneKit.Obj("HomeButton", hud.Panel.transform);
		// Hidden after its children are added; turning it on again plays panelTween.
		hud.Panel.SetActive(false);

		hud.TextData = EngineHost.NewPrefab("TextData");
		hud.TextData.transform.position = new Vector3(0f, 2f, 0f);
		// 48 is a step and a half to each side of the player's lane; +z is the left of the screen.
		SceneKit.Add<TextMesh>("Text_Left", hud.TextData.transform, new Vector3(0f, 0f, 48f));
		SceneKit.Add<TextMesh>("Text_Right", hud.TextData.transform, new Vector3(0f, 0f, -48f));
		EngineHost.RegisterPrefab("game_resources/gold_coin", EngineHost.NewPrefab("gold_coin"));
		GameObject pickUp = EngineHost.NewPrefab("pickUp_GoldCoinfx");
		SceneKit.Add<ParticleSystem>("Particles", pickUp.transform);
		EngineHost.RegisterPrefab("game_resources/pickUp_GoldCoinfx", pickUp);

		GameHeadManagerS head = SceneKit.Add<GameHeadManagerS>("GameHeadManager");
		head.AccountManager = account.gameObject;
		head.Play_Lotto_Label = playLotto;
		head.TimeLeft_Lotto_Label = lottoTime;
		head.StartTitle_TweenAlpha = title;
		// Both levels are wired to the same Hud labels and panel.
		head.KingdomCity = Level("KingdomCity", hud, out head.KingdomCity_Start);
		KingdomCity(head.KingdomCity.GetComponent<GameManagerScript>());
		head.MotorCity = Level("MotorCity", hud, out head.MotorCity_Start);
		MotorCity(head.MotorCity.GetComponent<GameManagerScript>());
		// Bound by method name: when the panel's fade-in finishes, head runs
		// DoCalculateFinalGoldEarned, and a rename breaks only at run time.
		EventDelegate.Set(panelTween.onFinished, new EventDelegate(head, "DoCalculateFinalGoldEarned"));

		SceneKit.Audio();
		SceneKit.Ads();

		// A screen touch and the host's start command go to the same handler.
		tapToStart.Press = head.Start_MainGame;
		HostGame.Bind("start", head.Start_MainGame);
		HostGame.Bind("restart", restart, hint.OnRestartButtonGameOver);
		HostGame.Bind("home", home, hint.OnHomeButtonGameOver);
		HostGame.Bind("lotto", playLotto.gameObject, head.Play_FreeLottoNow);
	}

	// an inactive level object tagged GameManagerObj, and its start sidewalk (inactive too)
	static GameObject Level(string name, Hud hud, out GameObject start)
	{
		GameObject level = SceneKit.Obj(name, null, Vector3.zero, "GameManagerObj");
		GameManagerScript game = level.AddComponent<GameManagerScript>();
		game.GameOverObject = hud.Panel;
		game.BestScoreLabel = hud.Best;
		game.GoldCollectedLabel = hud.Collected;
		game.GoldScoreBonusLabel = hud.Bonus;
		game.TotalGoldRewardLabel = hud.Total;
		game.SCORE_GUI_TEXT = hud.Score;
		game.TextData = hud.TextData;
		// Built inactive, so its scripts wait until GameHeadManagerS turns it on.
		level.SetActive(false);
		start = StartSideWalk(name + "_Start");
		return level;
	}

	// the start rows x = -96..32 (the player on row 0): the row ahead has a coin, with a tree to its left
	static GameObject StartSideWalk(string name)
	{
		// -3 * 32 - 16 = -112, half a row behind row -96, the first of the five rows.
		GameObject start = Tile(SceneKit.Obj(name, null, new Vector3(-3f * Step - Step / 2f, 0f, 0f)), 5, "start_side_walk");
		Tree(start, 4, 1);
		// Row index 4 is x = 32, the row ahead of the player.
		Coin(start, 4, 0).Is_PWR_COIN = true;   // always a gold coin
		start.SetActive(false);
		return start;
	}

	// a kinematic trigger box across the play area (z) carried by the camera rig
	static BoxCollider Trigger(GameObject go)
	{
		SceneKit.Body(go);
		// 1000 along z spans the play area across the screen.
		return SceneKit.Box(go, new Vector3(20f, 400f, 1000f), true);
	}
}

// NGUI's part for the full-screen "tap to start" button: a touch anywhere presses it.
public class ScreenTap : MonoBehaviour
{
	/// <summary>
	/// Null until set; Update then ignores touches.
	/// </summary>
	public Action Press;

	void Update()
	{
		// Counts only touches that began this frame, so holding a finger presses once; two new
		// touches in one frame press twice.
		for (int i = 0; i < Input.touchCount; i++)
			if (Input.GetTouch(i).phase == TouchPhase.Began && Press != null) Press();
	}
}
