// placeholder until the scene is built
public static class LottoScene
{
	public static void Build() { }
}
