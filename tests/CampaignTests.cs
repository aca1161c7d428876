using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Jobs F1 (campaign story, its choices and endings, the intro) and F2 (the campaign tutorial).</summary>
public class CampaignTests : GameTest
{
	static CampaignManager cm { get { return CampaignManager.instance; } }
	static GameManager gm { get { return GameManager.instance; } }
	static BattleManager bm { get { return BattleManager.instance; } }
	static InterfaceManager im { get { return InterfaceManager.instance; } }

	/// <summary>The briefings' titles and the story battles' slots, as the walk meets them.</summary>
	readonly List<string> titles = new List<string>();
	readonly List<int> battles = new List<int>();

	/// <summary>A campaign run whose tutorial was seen in an earlier campaign.</summary>
	void Begin()
	{
		FileBasedPrefs.SetInt("Tutorial", 1);
		StartRun(GameManager.GameMode.Campaign);
	}

	/// <summary>Opens the open mission's briefing, as arriving at its node does.</summary>
	void Brief()
	{
		Do("call CampaignManager StartCampaignMission " + cm.campaignNods[cm.currentOpenedMission].number, "wait 0.5");
		titles.Add(cm.startMissionName.text);
	}

	bool OnMap { get { return gm.nodsParent.activeSelf && !cm.enabled && !cm.storyChoiceDialog.activeSelf && !gm.battleInterfacePanel.activeSelf; } }

	/// <summary>
	/// Starts the briefed mission and plays it until done: each cutscene skipped (Cancel, which the
	/// campaign manager reads while a cutscene runs), each story battle won as the game's victory
	/// does (BattleManager.Victory, which CheckForEnemies and the objectives call; inBattle looks
	/// at the battle first), the story choice answered with choice.
	/// </summary>
	void Run(int choice, System.Func<bool> done, System.Action inBattle = null)
	{
		Do("call CampaignManager StartMission", "wait 2");
		Continue(choice, done, inBattle);
	}

	/// <summary>Plays on the mission under way until done, as Run does.</summary>
	void Continue(int choice, System.Func<bool> done, System.Action inBattle = null)
	{
		for (int i = 0; i < 100 && !done(); i++)
		{
			// The dialog closes 1.5 s after the answer.
			if (cm.storyChoiceDialog.activeSelf) Do("call CampaignManager MakeChoice" + choice, "wait 2");
			else if (gm.battleInterfacePanel.activeSelf && !bm.ended)
			{
				// The squad gets control 2 s after the battle is built.
				Do("wait 2.5");
				Assert.True(bm.haveControl);
				battles.Add(bm.savedType);
				if (inBattle != null) inBattle();
				if (!bm.ended) Do("call BattleManager Victory");
				Do("wait 2");
			}
			else if (cm.enabled) Do("key Cancel", "wait 1");
			else Do("wait 1");
		}
		Assert.True(done());
	}

	/// <summary>The open mission from its briefing back to the map.</summary>
	void Play(int choice = 0)
	{
		Brief();
		Run(choice, () => OnMap);
	}

	/// <summary>Missions 0..5, answering the three story choices.</summary>
	void Walk(int first, int second, int third)
	{
		Play();
		Play(first);
		Play();
		Play(second);
		Play();
		Play(third);
	}

	/// <summary>The ending's briefing at the exit, then the ending played to the run's victory.</summary>
	void End(System.Action inBattle = null)
	{
		Do("call CampaignManager StartEndMission", "wait 0.5");
		titles.Add(cm.startMissionName.text);
		Run(0, () => FileBasedPrefs.GetInt("Glory", 0) > 0, inBattle);
		Do("wait 1");
	}

	/// <summary>GameVictory: the window, Glory paid, the save cleared, the campaign's achievements and ending arc.</summary>
	void Won(int arcAchievement, string arcs, bool allArcs = false)
	{
		Assert.Equal(35, FileBasedPrefs.GetInt("Glory", 0));
		Assert.Contains("Code/gloryLabel: 35", ScreenText);
		Assert.Equal(Vector3.zero, gm.gameVictoryWindow.transform.localPosition);
		Assert.False(FileBasedPrefs.HasKey("CurrentPosition"));
		Assert.Equal(allArcs ? new[] { 1, arcAchievement, 14 } : new[] { 1, arcAchievement }, SteamManager.Instance.achievements.ToArray());
		Assert.Equal(arcs, FileBasedPrefs.GetString("arcs", ""));
		NoErrors();
	}

	/// <summary>The names of the stage enemies the ending's battle is fought against.</summary>
	static string Foes()
	{
		string s = "";
		foreach (EnemyAi e in bm.stageEnemies) s += e.enemyName + ";";
		return s;
	}

	[Fact]
	public void F1_CampaignStory()
	{
		Begin();
		Play();
		// Arriving at the second story node opens its briefing.
		int node = cm.campaignNods[1].number;
		gm.currentPosition = gm.currentNods.FindIndex(d => d.neigboursNods.Contains(node) && d.type == NodType.Normal);
		Do("call Code OnNodeButtonClick " + node, "wait 2");
		Assert.Equal(node, gm.currentPosition);
		string screen = ScreenText;
		Assert.Contains("MissionWindow/missionName: A mysterious storm", screen);
		Assert.Contains("MissionWindow/levelRequired: 2", screen);
		Assert.Contains("MissionWindow/yourLevel: 1", screen);
		Assert.Equal(Vector3.zero, cm.StartMissionEventWindow.transform.localPosition);
		Assert.True(gm.inAction);
		// The cutscene: the map goes, the mission counts as begun, a squad member speaks.
		Do("call CampaignManager StartMission", "wait 7");
		Assert.NotNull(GameObject.Find("Cutscene(Clone)"));
		Assert.False(gm.nodsParent.activeSelf);
		Assert.Equal(2, cm.currentOpenedMission);
		Assert.True(gm.currentNods[node].WasHere);
		Assert.Contains("dialogLabel: Sensors detected powerful psi-disturbance", ScreenText);
		Assert.Contains("dialogName: " + gm.squad[1].name, ScreenText);
		// Its end starts the story battle on the mission's map, against psionic anomalies.
		Do("wait 13");
		FixedBattleManager fbm = cm.fbm;
		Assert.Equal(12, bm.savedType);
		Assert.Equal("StoryMap(Clone)", fbm.fBattlePrefabs[12].model.name);
		Assert.Equal(3, bm.currentCharacters.Count);
		Assert.Same(bm.GetCell(fbm.fBattlePrefabs[12].playerStartPositions[0]), bm.currentCharacters[0].currentCell);
		Assert.Equal(2, bm.stageEnemies.Count);
		Assert.Equal(EnemyAi.EnemyMindType.PsiAnomaly, bm.stageEnemies[0].enemyMindType);
		Assert.True(bm.haveControl);
		Assert.Contains("objectives: Kill all enemies  / Enemies remaining: 2", ScreenText);
		// The victory hands on to the story: the battle is cleared, the cutscene goes on.
		Do("call BattleManager Victory", "wait 14");
		Assert.Empty(bm.currentCharacters);
		Assert.False(gm.battleInterfacePanel.activeSelf);
		Assert.Contains("dialogLabel: Whoever you are, you must listen to me.", ScreenText);
		Assert.Contains("dialogName: Mysterious figure", ScreenText);
		// It ends in the story choice; the answer leads back to the map with the next node open.
		Do("wait 50");
		Assert.True(cm.storyChoiceDialog.activeSelf);
		Assert.Contains("StoryChoice/Choice1/label: Listen to the warning and travel to Altestra", ScreenText);
		Do("call CampaignManager MakeChoice1", "wait 10");
		Assert.True(OnMap);
		Assert.False(gm.inAction);
		Assert.Equal(1, cm.choices[0]);
		Assert.False(cm.campaignNods[2].campaignLockMesh.activeSelf);
		Assert.True(cm.campaignNods[3].campaignLockMesh.activeSelf);
		Assert.Equal(cm.campaignNods[2].transform.position, cm.campaignPathGone.GetPosition(1));
		// Saved: the six story nodes, the missions begun, the three answers.
		string[] saved = FileBasedPrefs.GetString("Campaign", "").Split('/');
		Assert.Equal(new[] { node.ToString(), "2", "1", "-1", "-1" }, new[] { saved[1], saved[6], saved[7], saved[8], saved[9] });
		NoErrors();
	}

	[Fact]
	public void F1_CancelMission()
	{
		Begin();
		Brief();
		Do("call CampaignManager CancelMission", "wait 1");
		Assert.Equal(new Vector3(0f, 2000f, 0f), cm.StartMissionEventWindow.transform.localPosition);
		Assert.False(gm.inAction);
		Assert.True(gm.panels[0].activeSelf);
		Assert.True(GameCameraMovement.instance.enabled);
		Assert.Equal(0, cm.currentOpenedMission);
		Assert.Equal(180, gm.currentMoney);
		// The mission stays open: the briefing comes again.
		Brief();
		Assert.Equal(Vector3.zero, cm.StartMissionEventWindow.transform.localPosition);
		Assert.True(gm.inAction);
		NoErrors();
	}

	[Fact]
	public void StoryNodesOutOfTurnAreRefused()
	{
		Begin();
		// A later story node, and the exit before the six missions are done, open nothing.
		Do("call CampaignManager StartCampaignMission " + cm.campaignNods[2].number, "wait 1");
		Assert.False(gm.inAction);
		Do("call CampaignManager StartEndMission", "wait 1");
		Assert.False(gm.inAction);
		Assert.Equal(new Vector3(0f, 2000f, 0f), cm.StartMissionEventWindow.transform.localPosition);
		Assert.Equal("", cm.startMissionName.text);
		Assert.True(cm.campaignNods[2].campaignLockMesh.activeSelf);
		Assert.True(cm.exitNod.campaignLockMesh.activeSelf);
		NoErrors();
	}

	[Fact]
	public void F1_CutsceneSkipped()
	{
		Begin();
		Brief();
		Do("call CampaignManager StartMission", "wait 3");
		Assert.True(cm.enabled);
		// Cancel jumps to the cutscene's end: Crian's advance is paid, the map is back and saved.
		Do("key Cancel", "wait 1");
		Assert.Null(GameObject.Find("Cutscene(Clone)"));
		Assert.True(OnMap);
		Assert.False(gm.inAction);
		Assert.Equal(280, gm.currentMoney);
		Assert.Contains("creditsLabel: 280", ScreenText);
		Assert.Equal(280, FileBasedPrefs.GetInt("Credits", 0));
		Assert.False(cm.campaignNods[1].campaignLockMesh.activeSelf);
		// A second press does nothing more.
		Do("key Cancel", "wait 1");
		Assert.Equal(280, gm.currentMoney);
		NoErrors();
	}

	[Fact]
	public void AdvanceIsPaidOnceWhenSkippedLate()
	{
		Begin();
		Brief();
		Do("call CampaignManager StartMission", "wait 40");
		Assert.Equal(280, gm.currentMoney);
		Do("key Cancel", "wait 1");
		Assert.True(OnMap);
		Assert.Equal(280, gm.currentMoney);
		NoErrors();
	}

	/// <summary>
	/// The answers go into choices and pick the later missions: the second path's missions, the
	/// traitor who leaves the squad, and all of it kept through a save and load.
	/// </summary>
	[Fact]
	public void F1_Choices()
	{
		Begin();
		Play();
		Play(2);
		Assert.Equal(new[] { 2, -1, -1 }, cm.choices);
		Play();
		Play(2);
		Assert.Equal(new[] { 2, 2, -1 }, cm.choices);
		string first = gm.squad[0].name;
		Play();
		Assert.Equal(new[] { "A job well done", "A mysterious storm", "A silent attack", "Too much trouble", "An unexpected attack" }, titles.ToArray());
		Assert.Equal(new[] { 12, 14, 16, 18 }, battles.ToArray());
		// An unexpected attack ends with the first soldier unmasked as the traitor, gone from the squad.
		Assert.Equal(2, gm.squad.Count);
		Assert.DoesNotContain(gm.squad, c => c.name == first);
		Assert.StartsWith(first + "|", cm.GetTraitorData());
		// Saved and loaded back: the missions done, the answers and the traitor.
		Do("call Code ReturnToMenu", "wait 0.5", "call Code LoadGame", "wait 1");
		Assert.Equal(5, cm.currentOpenedMission);
		Assert.Equal(new[] { 2, 2, -1 }, cm.choices);
		Assert.StartsWith(first + "|", cm.GetTraitorData());
		Assert.False(cm.campaignNods[5].campaignLockMesh.activeSelf);
		// Chasing a traitor: the traitor's model in the cutscene wears the traitor's looks.
		Brief();
		Assert.Equal("Chasing a traitor", cm.startMissionName.text);
		Do("call CampaignManager StartMission", "wait 2");
		Assert.True(GameObject.Find("Cutscene(Clone)/player5").activeSelf);
		Assert.Null(GameObject.Find("Cutscene(Clone)/player3"));
		Continue(1, () => OnMap);
		Assert.Equal(new[] { 2, 2, 1 }, cm.choices);
		Assert.False(cm.exitNod.campaignLockMesh.activeSelf);
		Do("call CampaignManager StartEndMission", "wait 0.5");
		Assert.Equal("Justice", cm.startMissionName.text);
		NoErrors();
	}

	[Fact]
	public void F1_Ending1()
	{
		Begin();
		Walk(1, 1, 1);
		Assert.Equal(new[] { 12, 13, 15, 19, 21 }, battles.ToArray());
		// Settling a score: the boss fight, against the Bandit leader (in the far enemy's place) and a bandit.
		End(() =>
		{
			Assert.Equal(MissionType.KillBoss, bm.currentMission);
			Do("hover cell 16,4");
			Assert.Contains("EnemyInfo/enemyName: Bandit leader", ScreenText);
			Assert.Contains("EnemyInfo/enemyHealth: 300/300", ScreenText);
			Do("leave cell 16,4");
			// Won when the leader and the rest have fallen.
			bm.stageEnemies.Find(e => e.enemyName == "Bandit leader").Damage(1000, bm.currentCharacters[0]);
			Do("wait 1");
			Assert.False(bm.ended);
			foreach (EnemyAi e in bm.stageEnemies.ToArray()) e.Damage(1000, bm.currentCharacters[0]);
			Do("wait 1");
			Assert.True(bm.ended);
		});
		Assert.Equal("Settling a score", titles[6]);
		Assert.Equal(25, battles[5]);
		Won(10, "1/0/0/0/");
	}

	[Fact]
	public void F1_Ending2()
	{
		Begin();
		Walk(1, 1, 2);
		string first = gm.squad[0].name;
		// Gratitude: the first soldier stays behind; the others fight.
		End(() => Assert.Equal(2, bm.currentCharacters.Count));
		Assert.Equal("Gratitude", titles[6]);
		Assert.Equal(26, battles[5]);
		Assert.DoesNotContain(gm.squad, c => c.name == first);
		Won(10, "1/0/0/0/");
	}

	[Fact]
	public void F1_Ending3()
	{
		Begin();
		Walk(1, 2, 1);
		Assert.Equal(new[] { 12, 13, 15, 17, 22 }, battles.ToArray());
		// A raid: the crates are the objective.
		End(() => Assert.Equal(MissionType.InteractWithCrates, bm.currentMission));
		Assert.Equal("A raid", titles[6]);
		Assert.Equal(27, battles[5]);
		Won(11, "0/1/0/0/");
	}

	[Fact]
	public void F1_Ending4()
	{
		Begin();
		Walk(1, 2, 2);
		string third = gm.squad[2].name;
		// A discord: the third soldier turns against the first two, who fight with weapon 25.
		End(() =>
		{
			Assert.Equal(2, bm.currentCharacters.Count);
			Assert.Equal(25, bm.currentCharacters[1].charact.weaponMain.id);
			Assert.StartsWith(third + ";", Foes());
		});
		Assert.Equal("A discord", titles[6]);
		Assert.Equal(28, battles[5]);
		Won(11, "0/1/0/0/");
	}

	[Fact]
	public void F1_DiscordAlone()
	{
		Begin();
		Walk(1, 2, 2);
		// A discord with two soldiers dismissed: no battle, the skip wins the run, once however
		// often Cancel is pressed.
		Do("call Code OpenCharactersWindow", "call Code OnDeleteSoldierRequest", "call Code ConfirmDeletion", "call Code OnDeleteSoldierRequest", "call Code ConfirmDeletion", "call Code CloseCharacterWindow");
		Assert.Single(gm.squad);
		End();
		Do("key Cancel", "wait 3");
		Assert.Equal(5, battles.Count);
		Won(11, "0/1/0/0/");
	}

	[Fact]
	public void F1_Ending5()
	{
		Begin();
		Walk(2, 1, 1);
		Assert.Equal(new[] { "A warm welcome", "A deal" }, titles.GetRange(4, 2).ToArray());
		// Taking Crian's money in A deal pays 1500 credits.
		Assert.Equal(280 + 1500, gm.currentMoney);
		// Consequences.
		End();
		Assert.Equal("Consequences", titles[6]);
		Assert.Equal(new[] { 12, 14, 16, 20, 30 }, battles.ToArray());
		Won(12, "0/0/1/0/");
	}

	[Fact]
	public void F1_Ending6()
	{
		Begin();
		Walk(2, 1, 2);
		// Refusing the deal is fought out (slot 23); running from it ends the run without a battle.
		Assert.Equal(new[] { 12, 14, 16, 20, 23 }, battles.ToArray());
		Assert.Equal(280, gm.currentMoney);
		Do("call CampaignManager StartEndMission", "wait 0.5");
		Assert.Equal("Running from a deal", cm.startMissionName.text);
		// Watched to its end: the ancient order's pilot has the last word.
		Do("call CampaignManager StartMission", "wait 10");
		Assert.Contains("dialogName: Vengeance pilot", ScreenText);
		Assert.True(cm.fixedDialogModels[8].activeSelf);
		Do("wait 23");
		Assert.Equal(5, battles.Count);
		Won(12, "0/0/1/0/");
	}

	[Fact]
	public void F1_Ending7()
	{
		Begin();
		Walk(2, 2, 1);
		// Justice ends the run after its cutscene.
		End();
		Assert.Equal("Justice", titles[6]);
		Assert.Equal(new[] { 12, 14, 16, 18, 24 }, battles.ToArray());
		Won(13, "0/0/0/1/");
	}

	[Fact]
	public void F1_Ending8()
	{
		// The three other endings were reached in earlier runs: this one completes the set (F7).
		FileBasedPrefs.SetString("arcs", "1/1/1/0/");
		Begin();
		Walk(2, 2, 2);
		string traitor = cm.GetTraitorData().Split('|')[0];
		// Crushing a deal: the traitor leads the enemies.
		End(() => Assert.StartsWith(traitor + ";", Foes()));
		Assert.Equal("Crushing a deal", titles[6]);
		Assert.Equal(29, battles[5]);
		Won(13, "1/1/1/1/", true);
	}

	[Fact]
	public void F1_IntroLeadsToMap()
	{
		Boot();
		Do("wait 0.3", "call Code OpenModeChoose", "call Code ChooSeCampaignMode", "call Code StartGame");
		Assert.Equal(2, Engine.activeScene);
		Character[] crew = Object.FindObjectOfType<GameStartData>().startSquad;
		// Played to its end, the intro hands the squad to the galaxy map and its first story node.
		Do("wait 19");
		Assert.Equal(2, Engine.activeScene);
		Do("wait 1.5");
		Assert.Equal(1, Engine.activeScene);
		Assert.Equal(GameManager.GameMode.Campaign, gm.gameMode);
		Assert.Same(crew[0], gm.squad[0]);
		Assert.Equal(6, cm.campaignNods.Count);
		Assert.False(cm.campaignNods[0].campaignLockMesh.activeSelf);
		Assert.True(cm.campaignNods[1].campaignLockMesh.activeSelf);
		Assert.True(cm.campaignPath.gameObject.activeInHierarchy);
		Assert.Equal(cm.campaignNods[0].transform.position, cm.campaignPath.GetPosition(0));
		Assert.Equal(cm.exitNod.transform.position, cm.campaignPath.GetPosition(6));
		NoErrors();
	}

	[Fact]
	public void F2_CampaignTutorial()
	{
		StartRun(GameManager.GameMode.Campaign);
		Assert.Equal(1, FileBasedPrefs.GetInt("Tutorial", 0));
		Assert.True(gm.inTutorial);
		// The first soldier explains the run while the camera shows the first story node, then the pursuer.
		Do("wait 0.5");
		Assert.Contains("dialogLabel: We've got the package, now we need to get to the contact point", ScreenText);
		Assert.Contains("dialogName: " + gm.squad[0].name, ScreenText);
		Assert.Same(cm.campaignNods[0].transform, gm.cameraScript.centerVector);
		Do("wait 7");
		Assert.Contains("dialogLabel: Federation sent their fleet to capture us.", ScreenText);
		Assert.Same(gm.followerShip, gm.cameraScript.centerVector);
		// Then the first tutorial panel, closed by its button.
		Do("wait 5");
		Assert.False(cm.dialogWindow.activeSelf);
		Assert.True(gm.cameraScript.moving);
		Assert.True(im.tutorialPanels[0].activeSelf);
		Do("call InterfaceManager CloseTutPanel tutorialPanel0");
		Assert.True(im.tutorialPanels[0] == null);
		// The crew window, the ship screen and the first story battle open the next ones.
		Do("call Code OpenCharactersWindow");
		Assert.True(im.tutorialPanels[1].activeSelf);
		Do("call Code ShipButton");
		Assert.True(im.tutorialPanels[2].activeSelf);
		Assert.True(im.tutorialPanels[1] == null);
		Do("call Code CloseShipButton");
		Play();
		Brief();
		Run(1, () => bm.currentCharacters.Count > 0);
		Do("wait 2.5");
		Assert.True(im.tutorialPanels[3].activeSelf);
		NoErrors();
	}

	[Theory]
	[InlineData("English", 1)]
	[InlineData("Russian", 0)]
	public void TutorialOnlyOnTheFirstCampaign(string language, int tutorialSeen)
	{
		// The tutorial was seen before, or the game speaks Russian (the flag is set, nothing shown).
		FileBasedPrefs.SetInt("Tutorial", tutorialSeen);
		Localization.language = language;
		StartRun(GameManager.GameMode.Campaign);
		Do("wait 14");
		Assert.False(gm.inTutorial);
		Assert.False(cm.dialogWindow.activeSelf);
		Assert.False(im.tutorialPanels[0].activeSelf);
		Assert.Equal(1, FileBasedPrefs.GetInt("Tutorial", 0));
		NoErrors();
	}
}
