// placeholder until the scene is built
public static class MenuScene
{
	public static void Build() { }
}
