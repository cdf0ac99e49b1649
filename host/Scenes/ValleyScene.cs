// placeholder until the scene is built
public static class ValleyScene
{
	public static void Build() { }
}
