// Builds scene 2, the campaign intro (see SceneList): "Code" with StartCutscene, whose models
// show the squad GameStartData hands over (one model per squad member, five slots).
public static class IntroScene
{
	public static void Build()
	{
		StartCutscene intro = SceneKit.Make("Code", null, typeof(StartCutscene), typeof(CutscenePlayerModels)).GetComponent<StartCutscene>();
		CutscenePlayerModels models = intro.GetComponent<CutscenePlayerModels>();
		intro.models = models;
		models.player1Models = new[] { MainMenuScene.Model("Player1", intro.transform) };
		models.player2Models = new[] { MainMenuScene.Model("Player2", intro.transform) };
		models.player3Models = new[] { MainMenuScene.Model("Player3", intro.transform) };
		models.player4Models = new[] { MainMenuScene.Model("Player4", intro.transform) };
		models.player5Models = new[] { MainMenuScene.Model("Player5", intro.transform) };
	}
}
