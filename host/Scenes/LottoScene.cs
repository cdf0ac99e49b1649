// The lotto gift scene (lotto_gift_scene): LottoManager with what it reads: the coloured gift box that opens to a gold
// prize, the lotto card, the doors, the machine (handle, arrow, a column of boxes the arrow's ray always meets while
// it runs), the gift with a door, the NGUI sprites, label and play button (its tween, on enable, ends by calling
// setPlayButtonReady). Blank placeholders for the art.
using System.Collections.Generic;
using UnityEngine;

public static class LottoScene
{
	const float PrizeY = 1.894699f;	// the height LottoManager brings the prize to: the arrow's
	const float BoxSize = 2f;
	const int BoxCount = 200;	// the column runs down about 220 units before it stops

	public static void Build()
	{
		GameObject manager = SceneKit.Obj("LottoManager");
		manager.AddComponent<AudioSource>();
		LottoManager lotto = manager.AddComponent<LottoManager>();
		SceneKit.Clips(lotto);

		SceneKit.Add<Camera>("CameraMaskOverNGUI", null, new Vector3(2.259052f, 3.141462f, -17f)).orthographic = true;
		SceneKit.Add<ParticleSystem>("celeb_red_yellow_fx");
		lotto.Celeb_FX02 = SceneKit.Add<ParticleSystem>("celeb_fx");
		lotto.Exploding_FX = SceneKit.Add<ParticleSystem>("exploding_fx");

		// the machine: hidden until the card goes in
		Transform machine = SceneKit.Obj("SceneObjects_container").transform;
		lotto._handle = SceneKit.Obj("handle", machine, new Vector3(7.2f, -1.19f, -1f));
		SceneKit.Obj("arrow", machine, new Vector3(0f, PrizeY, 0f), "arrow");	// its ray: transform.right
		Transform column = SceneKit.Obj("gift_container", machine, new Vector3(2.259052f, 0f, 0f), "gc").transform;
		for (int i = 0; i < BoxCount; i++)
			SceneKit.Box(SceneKit.Obj("Box", column, new Vector3(0f, i * BoxSize, 0f)), Vector3.one * BoxSize);

		// the coloured gift boxes (one is picked) and the gift with a door the prize becomes
		lotto.ColorGiftBoxes_list = new List<GameObject> { GiftBox("gift_box_red"), GiftBox("gift_box_blue"), GiftBox("gift_box_green") };
		GameObject giftWithDoor = EngineHost.NewPrefab("gift_with_door");
		SceneKit.Obj("CharacterGiftSpawner", giftWithDoor.transform, new Vector3(0f, 0.05f, 0f));
		SceneKit.Obj("door", giftWithDoor.transform, new Vector3(0f, 0.1f, 0f));
		lotto.GiftWithDoorPrefab = giftWithDoor;

		lotto.Lotto_Card = SceneKit.Obj("lotto_card", null, new Vector3(3f, 1f, 0f)).transform;
		lotto.Lotto_Card.gameObject.SetActive(false);
		lotto.DoorContainer = SceneKit.Obj("doors", null, new Vector3(2.259052f, 1f, -9f)).transform;
		SceneKit.Obj("left_door", lotto.DoorContainer, new Vector3(-1f, 0f, 0f));
		SceneKit.Obj("right_door", lotto.DoorContainer, new Vector3(1f, 0f, 0f));
		lotto.DoorContainer.gameObject.SetActive(false);

		// NGUI
		Transform ui = SceneKit.Obj("UI Root").transform;
		lotto._NGUI_yellowSprite = SceneKit.Add<UISprite>("yellow_sprite", ui).gameObject;
		lotto._NGUI_GlowSunSprite = Hidden(SceneKit.Add<UISprite>("glow_sun_sprite", ui).gameObject);
		lotto._NGUI_Character_NameLabel = Hidden(SceneKit.Label("Character_NameLabel", ui).gameObject);
		GameObject play = SceneKit.Add<UISprite>("Play_BTN", ui).gameObject;
		EventDelegate.Set(play.AddComponent<TweenScale>().onFinished, new EventDelegate(lotto, "setPlayButtonReady"));
		lotto._NGUI_PlayButton = Hidden(play);
		lotto.GoldContainer = SceneKit.Add<UIWidget>("GoldContainer", ui);
		SceneKit.Label("Gold_Label", lotto.GoldContainer.transform);
		Hidden(lotto.GoldContainer.gameObject);
		lotto.GoldCoin_FX = SceneKit.Add<ParticleSystem>("GoldCoin_FX", ui);
		Hidden(lotto.GoldCoin_FX.gameObject);

		HostGame.Bind("Play", lotto.PlayPrizedCharacter);
	}

	static GameObject GiftBox(string name)
	{
		GameObject box = EngineHost.NewPrefab(name);
		box.transform.position = new Vector3(3f, 1f, -5f);
		SceneKit.Obj("gift_box_top", box.transform, new Vector3(0f, 1f, 0f));
		SceneKit.Obj("gift_box", box.transform);
		return box;
	}

	static GameObject Hidden(GameObject go)
	{
		go.SetActive(false);
		return go;
	}
}
