// The hero-selection scene (character_selection): FrameManager lays the 3D frame out from the camera's viewport
// and spawns the selected hero; CharacterSelection runs the hero carousel and its 3D buttons, which a tap reaches
// through its own OnTouch3DBegin raycast. Blank placeholders for the art.
using System.Collections.Generic;
using UnityEngine;

public static class CharacterSelectionScene
{
	const float Size = 100f;	// the camera's orthographicSize
	const float BarWidth = 4f, CornerWidth = 8f, ButtonSize = 12f;
	const float FrameZ = 100f, ButtonZ = 50f, TextZ = 40f;

	static Camera cam;

	public static void Build()
	{
		cam = SceneKit.Obj("Main Camera", null, new Vector3(0f, 0f, -10f), "MainCamera").AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = Size;
		float width = 2f * Size * Screen.width / Screen.height;

		// first in creation order: its Start reads Camera.main before FrameManager's Start hides the camera
		CharacterSelection selection = SceneKit.Add<CharacterSelection>("CharacterSelection");
		selection.gameObject.AddComponent<KingdomStoreAgent>();
		selection.GUI_TextureTouch = new GUITexture[0];
		selection.AllCharData = new List<PlayerPrefabDataHolder>();

		FrameManager frame = SceneKit.Add<FrameManager>("Frame");
		frame.MainCamera = cam;
		frame.Left_SideBar = Part("Left_SideBar", new Vector3(BarWidth, 2f * Size, 1f));
		frame.Right_SideBar = Part("Right_SideBar", new Vector3(BarWidth, 2f * Size, 1f));
		frame.Top_SideBar = Part("Top_SideBar", new Vector3(width, BarWidth, 1f));
		frame.Bottom_SideBar = Part("Bottom_SideBar", new Vector3(width, BarWidth, 1f));
		frame.MidVertical_SideBar = Part("MidVertical_SideBar", new Vector3(BarWidth, 2f * Size, 1f));
		frame.MidHorizontal_SideBar = Part("MidHorizontal_SideBar", new Vector3(width, BarWidth, 1f));
		frame.MidCross_SideBar = Part("MidCross_SideBar", Vector3.one * CornerWidth);
		frame.LeftBotCor = Part("LeftBotCor", Vector3.one * CornerWidth);
		frame.RightBotCor = Part("RightBotCor", Vector3.one * CornerWidth);
		frame.LeftTopCor = Part("LeftTopCor", Vector3.one * CornerWidth);
		frame.RightTopCor = Part("RightTopCor", Vector3.one * CornerWidth);
		frame.PlayBTN = Part("PlayBTN", Vector3.one * ButtonSize);
		frame.SettingBTN = Part("SettingBTN", Vector3.one * ButtonSize);
		frame.HeroSelectionFontText3D = SceneKit.Obj("HeroSelectionFontText3D", null, new Vector3(0f, 0f, TextZ)).transform;
		frame.playActionBg = SceneKit.Obj("playActionBg", null, new Vector3(0f, 0f, FrameZ + 10f)).transform;
		frame.HeroSelectionBg = SceneKit.Obj("HeroSelectionBg", null, new Vector3(0f, 0f, FrameZ + 10f)).transform;
		frame.UnderConstruction = SceneKit.Obj("UnderConstruction", null, new Vector3(0f, 0f, FrameZ)).transform;

		selection.bar = frame.Left_SideBar;
		selection.GoldCoinAmountNum = Text("GoldCoinAmountNum", 0.75f, 0.95f);
		selection.CharacterName_3DText = Text("CharacterName_3DText", 0.5f, 0.45f);
		selection.GoldPrice_3DText = Text("GoldPrice_3DText", 0.5f, 0.38f);
		selection.BuyNow_3DText = Text("BuyNow_3DText", 0.5f, 0.2f);
		selection.leftArrow = Button("LeftBTN", 0.15f, 0.25f, Vector3.one * ButtonSize);
		selection.rightArrow = Button("RightBTN", 0.85f, 0.25f, Vector3.one * ButtonSize);
		Button("BigOrangeBTN_Buy", 0.5f, 0.2f, new Vector3(3f * ButtonSize, ButtonSize, ButtonSize));
		Button("BlueBTN_unlockWithGoldCoin", 0.5f, 0.3f, new Vector3(3f * ButtonSize, ButtonSize, ButtonSize));
		Button("BackBTN", 0.2f, 0.85f, Vector3.one * ButtonSize);
		Button("BlueBTN_Restore", 0.7f, 0.8f, Vector3.one * ButtonSize);
	}

	// a frame part whose collider gives its size; FrameManager places it
	static Transform Part(string name, Vector3 size)
	{
		GameObject go = SceneKit.Obj(name, null, new Vector3(0f, 0f, FrameZ));
		SceneKit.Box(go, size);
		return go.transform;
	}

	static Vector3 At(float viewportX, float viewportY, float z)
	{
		Vector3 point = cam.ViewportToWorldPoint(new Vector3(viewportX, viewportY, 0f));
		return new Vector3(point.x, point.y, z);
	}

	static GameObject Text(string name, float viewportX, float viewportY)
	{
		GameObject go = SceneKit.Obj(name, null, At(viewportX, viewportY, TextZ));
		go.AddComponent<EasyFontTextMesh>();
		return go;
	}

	// a 3D button: CharacterSelection knows it by name when its raycast hits the collider
	static Transform Button(string name, float viewportX, float viewportY, Vector3 size)
	{
		GameObject go = SceneKit.Obj(name, null, At(viewportX, viewportY, ButtonZ));
		SceneKit.Box(go, size);
		HostGame.Bind(name, () => HostGame.Tap3D(name));
		return go.transform;
	}
}
