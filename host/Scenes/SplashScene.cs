// The first scene (splash): Splash waits DelayTime, then enables its black TweenAlpha; the fade's onFinished calls
// Splash.LoadStartMenu, as the scene's binding does.
using UnityEngine;

public static class SplashScene
{
	public static void Build()
	{
		Splash splash = SceneKit.Add<Splash>("Splash");
		UISprite black = SceneKit.Add<UISprite>("black", splash.transform);
		black.color = new Color(0f, 0f, 0f, 0f);
		TweenAlpha fade = black.gameObject.AddComponent<TweenAlpha>();
		fade.from = 0f;
		fade.to = 1f;
		fade.duration = 0.5f;
		fade.enabled = false;
		EventDelegate.Set(fade.onFinished, new EventDelegate(splash, "LoadStartMenu"));
		splash.TwAlphaBlack = fade;
	}
}
