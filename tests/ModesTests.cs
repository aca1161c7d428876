using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Jobs F3 (free mode), F5 (survival) and F6 (run victory and Glory).</summary>
public class ModesTests : GameTest
{
	static GameManager GM { get { return GameManager.instance; } }

	static BattleManager BM { get { return BattleManager.instance; } }

	static List<int> Achievements { get { return SteamManager.Instance.achievements; } }

	/// <summary>A node next to the ship made the exit, holding the event GenerateMap gives exits.</summary>
	static int ExitNext()
	{
		int n = GM.currentNods[GM.currentPosition].neigboursNods.Find(i => !GM.currentNods[i].WasHere && GM.currentNods[i].type == NodType.Normal);
		GM.currentNods[n].type = NodType.Exit;
		GM.currentNods[n].eventHere = GM.engEndingEvent.eventsPool[0];
		return n;
	}

	/// <summary>Flies to the exit and breaks through: the last battle, until the squad has control.</summary>
	void LastBattle()
	{
		Do("call Code OnNodeButtonClick " + ExitNext(), "wait 2", "call Code Action EventWindow/0", "wait 8");
	}

	/// <summary>The squad shoots down every enemy on the field (through the game's damage).</summary>
	static void KillEnemies()
	{
		foreach (EnemyAi e in BM.stageEnemies.ToArray()) e.Damage(1000, BM.currentCharacters[0]);
	}

	/// <summary>
	/// A survival run as the menu starts it (survival unlocked, the five soldiers of the survival
	/// squad), at the game's fastest speed and without cutscenes, until the squad has control.
	/// </summary>
	void Survival()
	{
		PlayerPrefs.SetFloat("gameSpeed", 3f);
		PlayerPrefs.SetInt("SkipCutscenes", 1);
		FileBasedPrefs.SetString("Unlocks", "21/");
		Boot();
		Do("wait 0.3", "call Code OpenModeChoose", "call Code ChooseSurvival", "call Code StartGame", "wait 3");
	}

	/// <summary>Ends the squad's turn and lets the enemies play until the squad has a new turn.</summary>
	void NextTurn()
	{
		int turn = BM.currentTurn;
		Do("call InterfaceManager OnSkipTurn");
		for (int i = 0; i < 5000 && !(BM.haveControl && BM.currentTurn > turn); i++) Engine.RunFrame();
		Assert.True(BM.haveControl && BM.currentTurn > turn, "the turn did not come back");
	}

	[Fact]
	public void F3_FreeModeEnding()
	{
		StartRun(GameManager.GameMode.FreeMode);
		int exit = ExitNext();
		Do("call Code OnNodeButtonClick " + exit, "wait 2");
		// No pursuer: the exit plays its ending event, and the hull is untouched.
		Assert.Equal(exit, GM.currentPosition);
		Assert.Equal(100, GM.shipHealth);
		string screen = ScreenText;
		Assert.Contains("EventWindow/text: A federation blockade guards the jump point out of the sector.", screen);
		Assert.Contains("EventWindow/0/label: Break through the blockade", screen);
		// Breaking through starts the last battle, type 11, on its own map against the federation.
		Do("call Code Action EventWindow/0", "wait 8");
		Assert.Equal(11, BM.savedType);
		Assert.True(CampaignManager.instance.fbm.fBattlePrefabs[11].model.activeSelf);
		Assert.Equal(2, BM.stageEnemies.Count);
		Assert.Equal("Federation trooper", BM.stageEnemies[0].enemyName);
		Assert.True(BM.haveControl);
		Assert.Contains("missionType: Kill everyone", ScreenText);
		// Its victory ends the run.
		KillEnemies();
		Do("wait 3");
		Assert.True(BM.ended);
		Assert.Equal(Vector3.zero, GM.gameVictoryWindow.transform.localPosition);
		Assert.False(CampaignManager.instance.fbm.fBattlePrefabs[11].model.activeSelf);
		NoErrors();
	}

	[Fact]
	public void F6_RunVictoryAndGlory()
	{
		FileBasedPrefs.SetInt("Glory", 5);
		StartRun(GameManager.GameMode.FreeMode);
		Assert.True(FileBasedPrefs.HasKey("CurrentPosition"));
		GM.enemiesKilled = 7;
		GM.battlesWon = 2;
		LastBattle();
		KillEnemies();
		Do("wait 3");
		// The record: 9 kills, 2 battles won, 1 event (the exit's), no one lost.
		string screen = ScreenText;
		Assert.Contains("Code/enKilledLabel: 9", screen);
		Assert.Contains("Code/bWonLabel: 2", screen);
		Assert.Contains("Code/evCompletedLabel: 1", screen);
		Assert.Contains("Code/soldLostLabel: 0", screen);
		// Glory: 9 / 3 + 2 + 1 / 2 + the 35 of a won run, at the run's multiplier of 1.
		Assert.Contains("Code/gloryLabel: 40", screen);
		Assert.Equal(45, FileBasedPrefs.GetInt("Glory", 0));
		Assert.False(FileBasedPrefs.HasKey("CurrentPosition"));
		Assert.Equal(new List<int> { 2 }, Achievements);
		// The won run is not saved again on the way out, and can't be continued.
		Do("call Code ReturnToMenu", "wait 0.3");
		Assert.Equal(0, Engine.activeScene);
		Assert.False(FileBasedPrefs.HasKey("CurrentPosition"));
		Assert.DoesNotContain("Continue", ScreenText);
		NoErrors();
	}

	[Fact]
	public void GloryOfAHardRunWithLosses()
	{
		FileBasedPrefs.SetString("Unlocks", "20/");
		Boot();
		Do("wait 0.3", "call Code OpenModeChoose", "call Code ChooseFreeMode", "call Code OpenGameSettings", "call Code NextGameSetting 0",
			"call Code NextGameSetting 2");
		// Hard (+0.5) with permadeath (+0.5 instead of +0.25): 1.75.
		Assert.Contains("UI Root/GameSettings/gameSettingsLabels8: 175%", ScreenText);
		Do("call Code StartGame", "wait 1");
		Assert.Equal(1.75f, GM.getGloryKoef(), 3);
		// Losses can take the bonus down to nothing, but not the 35 of a won run.
		GM.soldiersLost = 4;
		LastBattle();
		KillEnemies();
		Do("wait 3");
		Assert.Contains("Code/gloryLabel: 61", ScreenText);
		Assert.Equal(61, FileBasedPrefs.GetInt("Glory", 0));
		// A free run won at Hard or above.
		Assert.Equal(new List<int> { 2, 3 }, Achievements);
		NoErrors();
	}

	[Fact]
	public void FreeModeHasNoPursuer()
	{
		StartRun(GameManager.GameMode.FreeMode);
		Vector3 pursuer = GM.followerShip.position;
		Assert.False(GM.followerShip.gameObject.activeSelf);
		for (int i = 0; i < 2; i++)
		{
			int n = GM.currentNods[GM.currentPosition].neigboursNods.Find(j => !GM.currentNods[j].WasHere && GM.currentNods[j].type == NodType.Normal);
			GM.currentNods[n].eventHere = GM.engEvents.eventsPool.Find(e => e.name == "Quiet system 2");
			Do("call Code OnNodeButtonClick " + n, "wait 2");
			// The node's own event plays, and the pursuer stays where it was.
			Assert.Contains("EventWindow/text: Nothing here but stars.", ScreenText);
			Do("call Code Action EventWindow/0", "wait 0.5");
		}
		Assert.Equal(pursuer, GM.followerShip.position);
		Assert.False(GM.followerShip.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void F5_SurvivalWaves()
	{
		Survival();
		// Battle 0 on a clone of the survival map, with the menu's five soldiers.
		Assert.Equal(GameManager.GameMode.Survival, GM.gameMode);
		Assert.Equal(0, BM.savedType);
		Assert.Equal(MissionType.Survival, BM.currentMission);
		Assert.Equal("SurvivalMap(Clone)", CampaignManager.instance.fbm.fBattlePrefabs[0].model.name);
		Assert.Equal(5, BM.currentCharacters.Count);
		// The squad stands whatever the enemies do (the game's invincibility effect), so the waves
		// keep coming.
		foreach (BattleCharacter c in BM.currentCharacters) c.AddEffect(new Effect { name = "Invincibility", duration = 30, invincibility = true });
		HashSet<EnemyAi> seen = new HashSet<EnemyAi>(BM.stageEnemies);
		Assert.Equal(2, seen.Count);
		while (BM.currentTurn < 21)
		{
			NextTurn();
			int before = seen.Count;
			seen.UnionWith(BM.stageEnemies);
			// Waves from turn 3 on, every other turn; the first ones find room by the spawn point.
			if (BM.currentTurn <= 2) Assert.Equal(before, seen.Count);
			if (BM.currentTurn == 3 || BM.currentTurn == 5) Assert.True(seen.Count > before, "no wave at turn " + BM.currentTurn);
			// The achievements of turns 11 and 21.
			Assert.Equal(BM.currentTurn >= 11, Achievements.Contains(4));
			Assert.Equal(BM.currentTurn >= 21, Achievements.Contains(5));
		}
		// Each odd turn raised the difficulty by 0.3 from the 1.7 of turn 1.
		Assert.Equal(5f, BM.difficulty, 3);
		Assert.False(BM.ended);
		NoErrors();
	}

	[Fact]
	public void F5_SurvivalDefeat()
	{
		FileBasedPrefs.SetInt("Glory", 7);
		Survival();
		GM.enemiesKilled = 28;
		// Clearing the field does not win a survival.
		KillEnemies();
		Assert.Equal(30, GM.enemiesKilled);
		Assert.False(BM.ended);
		// The squad falls; the defeat comes with the next turn.
		foreach (BattleCharacter c in BM.currentCharacters) c.Damage(10000, null);
		Assert.True(BM.currentCharacters.TrueForAll(c => c.isDead));
		Do("call InterfaceManager OnSkipTurn", "wait 2");
		Assert.Equal(Vector3.zero, GM.shipDestroyed.transform.localPosition);
		string screen = ScreenText;
		Assert.Contains("ShipDestroyed/defeatCause: Your squad was defeated!", screen);
		Assert.Contains("ShipDestroyed/enKilledLabel: 30", screen);
		Assert.Contains("ShipDestroyed/soldLostLabel: 5", screen);
		// Glory: 30 / 3 - 5 lost, at the run's multiplier of 1 (no 35: the run was lost).
		Assert.Contains("ShipDestroyed/gloryLabel: 5", screen);
		Assert.Equal(12, FileBasedPrefs.GetInt("Glory", 0));
		NoErrors();
	}
}
