// The host's part of Unity for Kingdom Crossing: registers layers, Resources and scenes,
// and plays input (touches, keys, on-screen buttons) into the engine stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class HostGame
{
	static readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);

	// layers the scripts name (8: world, set by number in the menus; 10: the frame's hero layer)
	public static readonly string[] Layers = { "world", "tile_check", "hero", "ground_props" };

	public static void Boot()
	{
		EngineHost.Reset();
		for (int i = 0; i < Layers.Length; i++) EngineHost.RegisterLayer(8 + i, Layers[i]);
		Heroes.Register();
		Scene("splash", SplashScene.Build);
		Scene("game_startMenu", MenuScene.Build);
		Scene("character_selection", CharacterSelectionScene.Build);
		Scene("game_scene", GameScene.Build);
		Scene("lotto_gift_scene", LottoScene.Build);
		Scene("valley", ValleyScene.Build);
	}

	public static void Start()
	{
		UnityEngine.Random.seed = Environment.TickCount;   // Unity seeds its Random anew at each start
		EngineHost.LoadScene("splash");
	}

	static void Scene(string name, Action build)
	{
		EngineHost.RegisterScene(name, () => { buttons.Clear(); build(); SceneKit.Add<BackKeyListener>("BackKey"); });   // the phone's back key in every scene
	}

	// the scene's button binding: the public handler the button would call
	public static void Bind(string button, Action handler) { buttons[button] = handler; }

	// an on-screen button: it can only be clicked while its object is shown (and the camera it is seen through is on)
	public static void Bind(string button, GameObject shown, Action handler, Camera through = null)
	{
		Bind(button, () =>
		{
			if (shown == null || !shown.activeInHierarchy || (through != null && !through.enabled)) throw new ArgumentException(button + " is not on screen");
			handler();
		});
	}

	public static void Click(string button)
	{
		Action handler;
		if (!buttons.TryGetValue(button, out handler)) throw new ArgumentException("no button " + button + " in " + EngineHost.CurrentScene);
		handler();
		EngineHost.Frames(1);
	}

	public static void Wait(float seconds) { EngineHost.Seconds(seconds); }

	public static void Tap() { Tap(new Vector2(Screen.width / 2f, Screen.height / 2f)); }

	public static void Tap(Vector2 screen)
	{
		Touch(screen, TouchPhase.Began);
		Touch(screen, TouchPhase.Ended);
		EngineHost.Frames(1);
	}

	public static void Swipe(string dir)
	{
		Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
		float length = Screen.width / 6f;
		Vector2 end = dir == "up" ? new Vector2(start.x, start.y + length) : dir == "down" ? new Vector2(start.x, start.y - length)
			: dir == "left" ? new Vector2(start.x - length, start.y) : dir == "right" ? new Vector2(start.x + length, start.y) : start;
		if (end == start) throw new ArgumentException("swipe up|down|left|right");
		Touch(start, TouchPhase.Began);
		Touch(end, TouchPhase.Moved);
		Touch(end, TouchPhase.Ended);
		EngineHost.Frames(1);
	}

	static void Touch(Vector2 screen, TouchPhase phase)
	{
		EngineHost.Mouse(screen, false, false);
		EngineHost.Touch(screen, phase);
		EngineHost.Frames(1);
	}

	public static void Key(string name)
	{
		EngineHost.Key((KeyCode)Enum.Parse(typeof(KeyCode), name, true));
		EngineHost.Frames(2);
	}

	// a touch at the object's screen point, so the game's own raycast finds it
	public static void Tap3D(string objectName)
	{
		GameObject target = GameObject.Find(objectName);
		if (target == null) throw new ArgumentException("no object " + objectName);
		Camera camera = Camera.main;
		if (camera == null) throw new ArgumentException("no camera to touch through");
		Vector3 point = target.GetComponent<Collider>() != null ? target.GetComponent<Collider>().bounds.center : target.transform.position;
		Tap(camera.WorldToScreenPoint(point));
	}

	public static string Show()
	{
		StringBuilder text = new StringBuilder("scene: " + EngineHost.CurrentScene + "\n");
		foreach (GameObject go in EngineHost.LiveObjects.Where(o => o.activeInHierarchy))
		{
			foreach (UILabel label in go.GetComponents<UILabel>()) if (label.enabled) text.AppendLine("  " + go.name + ": " + label.text);
			foreach (EasyFontTextMesh mesh in go.GetComponents<EasyFontTextMesh>()) if (mesh.enabled) text.AppendLine("  " + go.name + ": " + mesh.Text);
			foreach (TextMesh mesh in go.GetComponents<TextMesh>()) text.AppendLine("  " + go.name + ": " + mesh.text);
		}
		foreach (string label in EngineHost.GuiLabels) text.AppendLine("  gui: " + label);
		if (buttons.Count > 0) text.AppendLine("  buttons: " + string.Join(", ", buttons.Keys));
		return text.ToString();
	}
}
