// The scenes of the build in build order (0 main menu, 1 game, 2 campaign intro, 3 battle test).
// Unity scenes are not in the repository: each builder creates in code what the scripts expect to
// find in its scene.
using System;

public static class SceneList
{
	public static readonly Action[] BuildOrder = { MainMenuScene.Build, GameScene.Build, IntroScene.Build, BattleTestScene.Build };
}
