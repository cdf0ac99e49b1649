// placeholder until the scene is built
public static class SplashScene
{
	public static void Build() { }
}
