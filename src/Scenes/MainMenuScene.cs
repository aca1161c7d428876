// Builds the scene in code (see SceneList).
public static class MainMenuScene
{
	public static void Build()
	{
	}
}
