// placeholder until the scene is built
public static class CharacterSelectionScene
{
	public static void Build() { }
}
