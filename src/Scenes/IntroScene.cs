// Builds the scene in code (see SceneList).
public static class IntroScene
{
	public static void Build()
	{
	}
}
