// Builds scene 1, the game: galaxy map, stations, ship and battles (see SceneList). Core makes the
// managers, each area part then sets what its jobs read, and Finish gives every field still empty
// its blank value, as the scene file would.
public static partial class GameScene
{
	public static void Build()
	{
		Core();
		Hud();
		Map();
		EventPools();
		Crew();
		Stations();
		Battle();
		Conquest();
		Campaign();
		Finish();
	}
}
