// placeholder until the scene is built
public static class GameScene
{
	public static void Build() { }
}
