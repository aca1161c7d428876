// Scene 1, the campaign: the mission briefing window (StartCampaignMission, StartMission,
// CancelMission), the story choice dialog (MakeChoice1/2), the missions' titles and level
// requirements, and the story cutscenes CampaignManager loads from "StoryCutscenes/..." (the story
// battles' maps, "StoryMissions/...", are in GameScene.BattleMaps.cs).
using UnityEngine;

public static partial class GameScene
{
	/// <summary>
	/// Briefing titles by the index StartCampaignMission and StartEndMission pick: missions 0..13
	/// as the choices lead, then the eight endings 14..21 (each named after its story coroutine).
	/// </summary>
	static readonly string[] missionTitles = { "A job well done", "A mysterious storm", "Altestra", "A silent attack", "An obelisk",
		"Too much trouble", "Revenge of the dead", "An unexpected attack", "Redemption", "A warm welcome", "Hiding in garbage",
		"Mission completed", "A deal", "Chasing a traitor", "Settling a score", "Gratitude", "A raid", "A discord", "Justice",
		"Crushing a deal", "Consequences", "Running from a deal" };

	static readonly string[] cutscenes = { "1Ajobwelldone", "2Amysteriousstorm", "3AltestraAnimStart", "3AltestraAnimContinue",
		"4SilentAttackStart", "4SilentAttackContinue", "5ObeliskAnim", "6ToomuchtroubleAnimStart", "6TooMuchTroubleContinue",
		"7Revengeofthedead", "8AnUnexpectedAttackStart", "8AnUnexpectedAttackEnd", "9RedemptionStart", "9RedemptionEnd",
		"10AWarmWelcome", "11HidingInGarbage", "11HidingInGarbageContinue", "12MissionCompleted", "12MissionCompletedContinue",
		"13ADeal", "14ChasingATraitor", "15SettlingAScore", "16Gratitude", "17ARaid", "18Adiscord", "19Justice", "20CrushingADeal",
		"21AcceptingADeal", "22RunningFromADeal" };

	static void Campaign()
	{
		cm.cutscenesNames = cm.cutscenesNamesRus = missionTitles;
		// Missions 0..5, then the ending at the exit (level 6 and more for the last one).
		cm.levelRequirements = new[] { 1, 2, 3, 4, 5, 6, 7 };
		Briefing();
		ChoiceDialog();
		GameObject cutscene = Cutscene();
		foreach (string c in cutscenes) Engine.RegisterResource("StoryCutscenes/" + c, cutscene);
		// The endings' duel (slot 28) and the fight with the traitor (29) are against bandits the
		// story dresses as former squad members: the bandit wears a soldier's model.
		CharacterModel("model", bm.fBattlePrefabs[28].enemiesPrefabs[0].transform);
	}

	/// <summary>
	/// The briefing window: the mission's title and preview, the level it asks for and the squad's
	/// best level; its buttons are wired to StartMission and CancelMission.
	/// </summary>
	static void Briefing()
	{
		cm.StartMissionEventWindow = Window("MissionWindow", cm.transform);
		Transform w = cm.StartMissionEventWindow.transform;
		cm.startMissionName = Label("missionName", w, "");
		cm.levelRequirementsLabel = Label("levelRequired", w, "");
		cm.yourLevel = Label("yourLevel", w, "");
		cm.preview = SceneKit.Make("preview", w, typeof(UITexture)).GetComponent<UITexture>();
		Label("StartMission", w, "Start").gameObject.AddComponent<BoxCollider>();
		Label("CancelMission", w, "Cancel").gameObject.AddComponent<BoxCollider>();
	}

	/// <summary>
	/// The story choice (hidden until a cutscene asks): the panel fades in, its two buttons (wired
	/// to MakeChoice1 and MakeChoice2) grow and slide in, each with its label.
	/// </summary>
	static void ChoiceDialog()
	{
		cm.storyChoiceDialog = SceneKit.Make("StoryChoice", cm.transform, typeof(TweenAlpha));
		cm.choice1 = SceneKit.Make("Choice1", cm.storyChoiceDialog.transform, typeof(BoxCollider), typeof(TweenScale), typeof(TweenPosition));
		cm.choice2 = SceneKit.Make("Choice2", cm.storyChoiceDialog.transform, typeof(BoxCollider), typeof(TweenScale), typeof(TweenPosition));
		cm.choice1Text = Label("label", cm.choice1.transform, "");
		cm.choice2Text = Label("label", cm.choice2.transform, "");
		cm.storyChoiceDialog.SetActive(false);
	}

	/// <summary>
	/// A story cutscene: its animation (played, or driven by the Begin/Continue/Choice/Skip
	/// triggers), two sounds (1 before a battle, 0 after) and one model for each squad member,
	/// whose Animator the skip stops.
	/// </summary>
	static GameObject Cutscene()
	{
		GameObject c = SceneKit.Prefab("Cutscene", typeof(Animation), typeof(Animator), typeof(AudioSource), typeof(AudioSource), typeof(CutscenePlayerModels));
		CutscenePlayerModels models = c.GetComponent<CutscenePlayerModels>();
		CharacterModelRandomization[][] slots = new CharacterModelRandomization[5][];
		for (int i = 0; i < 5; i++)
		{
			slots[i] = new[] { CharacterModel("player" + (i + 1), c.transform) };
			slots[i][0].gameObject.AddComponent<Animator>();
		}
		models.player1Models = slots[0];
		models.player2Models = slots[1];
		models.player3Models = slots[2];
		models.player4Models = slots[3];
		models.player5Models = slots[4];
		return c;
	}
}
