// Builds the scene in code (see SceneList).
public static class GameScene
{
	public static void Build()
	{
	}
}
