using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Job F4, conquest mode: the map and its fronts, travel, orders, battles won, the end of a run, save and load.</summary>
public class ConquestTests : GameTest
{
	static GameManager GM { get { return GameManager.instance; } }
	static ConquestManager CQ { get { return ConquestManager.instance; } }

	/// <summary>The forces standing on each node (ConquestManager keeps them to itself).</summary>
	static List<int> Forces(string side)
	{
		return (List<int>)typeof(ConquestManager).GetField(side + "ForcesInNods", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(CQ);
	}

	static float Distance(int a, int b) { return Vector3.Distance(GM.nodsButtons[a].transform.position, GM.nodsButtons[b].transform.position); }

	static bool Normal(int n) { return GM.currentNods[n].type == NodType.Normal; }

	/// <summary>A system next to n that matches (there must be one).</summary>
	static int Neighbour(int n, System.Predicate<int> match)
	{
		int i = GM.currentNods[n].neigboursNods.FindIndex(match);
		Assert.True(i >= 0, "no such neighbour of " + n);
		return GM.currentNods[n].neigboursNods[i];
	}

	/// <summary>
	/// A neighbour of n that an order can point at: with the mouse on it (away from the screen's
	/// edges), the neighbour of n nearest in direction to the point under the mouse is that one.
	/// </summary>
	static int Target(int n, params int[] not)
	{
		Vector3 p = GM.nodsButtons[n].transform.position;
		return Neighbour(n, m =>
		{
			Vector3 s = Camera.main.WorldToScreenPoint(GM.nodsButtons[m].transform.position);
			RaycastHit hit;
			if (!Normal(m) || System.Array.IndexOf(not, m) >= 0 || Distance(n, m) > 16 || s.x < 30f || s.x > Screen.width - 30f || s.y < 100f || s.y > Screen.height - 30f
				|| !Physics.Raycast(Camera.main.ScreenPointToRay(s), out hit, 1000)) return false;
			return GM.currentNods[n].neigboursNods.TrueForAll(k => k == m || Distance(n, k) > 16
				|| Vector3.Angle(GM.nodsButtons[k].transform.position - p, hit.point - p) > Vector3.Angle(GM.nodsButtons[m].transform.position - p, hit.point - p) + 1f);
		});
	}

	/// <summary>The player points from one of their nodes at a neighbour and clicks (ConquestNodControl).</summary>
	void Order(int from, int to, string button = "Mouse0")
	{
		Do("hover Nodes/" + from, "hover Nodes/" + to, "leave Nodes/" + to, "key " + button, "leave Nodes/" + from);
	}

	/// <summary>Sets a node's owner (0 ally, 1 neutral, 3 enemy) with the matching status, no order and no bonus.</summary>
	static void Own(int n, int side)
	{
		CQ.nodsLeadership[n] = side;
		CQ.nodsConquestStatus[n] = side == 0 ? 100 : side == 3 ? -100 : 0;
		CQ.nodsAttackDestinations[n] = -1;
		CQ.nodTypes[n] = ConquestManager.ConquestNodType.Normal;
	}

	/// <summary>Every node neutral but the ship's, which stays allied.</summary>
	static void NeutralMap()
	{
		for (int i = 0; i < GM.currentNods.Count; i++) Own(i, 1);
		Own(GM.currentPosition, 0);
	}

	static string Tooltip(int n) { return GM.nodsButtons[n].tooltipText; }

	[Fact]
	public void F4_ConquestMap()
	{
		StartRun(GameManager.GameMode.Conquest);
		int n = GM.currentNods.Count, start = GM.currentPosition;
		Assert.Equal(GameManager.GameMode.Conquest, GM.gameMode);
		Assert.True(n >= 30);
		Assert.Equal(new[] { n, n, n, n }, new[] { CQ.nodsLeadership.Count, CQ.nodsConquestStatus.Count, CQ.nodsAttackDestinations.Count, CQ.nodTypes.Count });
		// The ally base is the leftmost node, a station; the enemy base the rightmost.
		Assert.Equal(start, CQ.allyBaseNumber);
		Assert.Equal(NodType.TradePost, GM.currentNods[start].type);
		Assert.Equal(NodType.Exit, GM.currentNods[CQ.enemyBaseNumber].type);
		for (int i = 0; i < n; i++)
		{
			Assert.True(GM.currentNods[i].coords.x >= GM.currentNods[start].coords.x && GM.currentNods[i].coords.x <= GM.currentNods[CQ.enemyBaseNumber].coords.x);
			Assert.NotNull(GM.nodsButtons[i].GetComponent<ConquestNodControl>());
			Assert.NotEmpty(GM.currentNods[i].neigboursNods);
			if (Distance(start, i) < 15) Assert.Equal(0, CQ.nodsLeadership[i]);
		}
		Assert.Equal(4, GM.currentNods.FindAll(x => x.type == NodType.TradePost).Count);
		Assert.Equal(-100f, CQ.nodsConquestStatus[CQ.enemyBaseNumber]);
		Assert.Equal(3, CQ.nodsLeadership[CQ.enemyBaseNumber]);
		Assert.Contains("ConquestTutorial/text: Conquest", ScreenText);
		Do("call InterfaceManager CloseTutPanel ConquestTutorial");
		Assert.DoesNotContain("ConquestTutorial", ScreenText);
		Assert.Equal((int)GameManager.GameMode.Conquest, FileBasedPrefs.GetInt("Mode", -1));
		Assert.Equal(string.Join("/", CQ.nodsLeadership) + "/", FileBasedPrefs.GetString("nodsLeadership", ""));

		// Hovering a node shows its owner and forces.
		Do("hover Nodes/" + start);
		Assert.Contains("TooltipWindow/body/label: [00ff00]Ally controlled territory", ScreenText);
		Do("leave Nodes/" + start);

		// An order: the start's forces go where the player points.
		int b = Target(start);
		Order(start, b);
		Assert.Equal(b, CQ.nodsAttackDestinations[start]);
		Assert.True(GM.nodsButtons[start].campaignMesh.activeSelf);

		// Travel to an allied system: a jump costs 1 fuel, every allied system pays 1 credit (2 with
		// the money bonus), and the fronts move by the forces on them.
		int next = Neighbour(start, Normal);
		Own(next, 0);
		CQ.CalculateForces();
		int income = 0;
		for (int i = 0; i < n; i++)
			if (CQ.nodsLeadership[i] == 0) income += CQ.nodTypes[i] == ConquestManager.ConquestNodType.BonusMoney ? 2 : 1;
		List<float> status = new List<float>(CQ.nodsConquestStatus);
		List<int> allies = new List<int>(Forces("allied")), enemies = new List<int>(Forces("enemy"));
		int money = GM.currentMoney, fuel = GM.currentFuel;
		Do("click Nodes/" + next, "wait 1.5");
		Assert.Equal(next, GM.currentPosition);
		Assert.Equal(fuel - 1, GM.currentFuel);
		Assert.Equal(money + income, GM.currentMoney);
		Assert.Contains("creditsLabel: " + (money + income), ScreenText);
		Assert.True(GM.nodsButtons[next].hereSprite.activeSelf);
		Assert.False(GM.nodsButtons[start].hereSprite.activeSelf);
		Assert.False(GM.inAction);
		bool moved = false;
		for (int i = 0; i < n; i++)
		{
			int diff = allies[i] - enemies[i];
			bool defense = CQ.nodTypes[i] == ConquestManager.ConquestNodType.BonusDefense;
			float expected = diff > 0 && status[i] < 100 ? Mathf.Min(100, status[i] + diff * (defense ? 3 : 6))
				: diff < 0 && status[i] > -100 ? Mathf.Max(-100, status[i] + diff * (defense ? 4 : 8)) : status[i];
			Assert.Equal(expected, CQ.nodsConquestStatus[i]);
			moved |= expected != status[i];
		}
		Assert.True(moved);
		Assert.Equal(GM.currentPosition, FileBasedPrefs.GetInt("CurrentPosition", -1));
		NoErrors();
	}

	[Fact]
	public void OrdersMoveForcesAndFrontsMove()
	{
		StartRun(GameManager.GameMode.Conquest);
		int s = GM.currentPosition, b = Target(s);
		NeutralMap();
		Own(b, 0);
		int c = Target(b, s);
		// An enemy system with double troops presses an allied one with double defense.
		int e = Enumerable.Range(0, GM.currentNods.Count).First(i => Normal(i) && i != s && i != b && i != c);
		int d = Neighbour(e, m => m != s && m != b && m != c);
		Own(e, 3);
		Own(d, 0);
		CQ.nodTypes[e] = ConquestManager.ConquestNodType.BonusTroops;
		CQ.nodTypes[d] = ConquestManager.ConquestNodType.BonusDefense;
		CQ.nodsAttackDestinations[e] = d;
		CQ.nodTypes[b] = ConquestManager.ConquestNodType.BonusTroops;
		// Orders chain: the forces pass through the player's systems and gather at the first other one.
		Order(s, b);
		Order(b, c);
		Assert.Equal(new[] { b, c }, new[] { CQ.nodsAttackDestinations[s], CQ.nodsAttackDestinations[b] });
		Assert.Equal(new[] { 0, 0, 3, 1 }, new[] { Forces("allied")[s], Forces("allied")[b], Forces("allied")[c], Forces("allied")[d] });
		Assert.Equal(2, Forces("enemy")[d]);
		Assert.Contains("Allied Forces: 3", Tooltip(c));
		Assert.Contains("Enemy Forces: 2", Tooltip(d));
		// A right click takes an order back: the forces stay home.
		Order(s, b, "Mouse1");
		Assert.Equal(-1, CQ.nodsAttackDestinations[s]);
		Assert.Equal(new[] { 1, 2 }, new[] { Forces("allied")[s], Forces("allied")[c] });
		Order(s, b);

		int money = GM.currentMoney;
		Do("click Nodes/" + b, "wait 1.5");
		Assert.Equal(b, GM.currentPosition);
		// Three allied systems pay; 3 allied units take 18 points of the neutral one; 1 enemy unit more
		// takes 4 points of the doubly defended one.
		Assert.Equal(money + 3, GM.currentMoney);
		Assert.Equal(18f, CQ.nodsConquestStatus[c]);
		Assert.Equal(1, CQ.nodsLeadership[c]);
		Assert.Equal(96f, CQ.nodsConquestStatus[d]);
		Assert.Equal(0, CQ.nodsLeadership[d]);
		Assert.Contains("Conquest status: [00ff00]18%", Tooltip(c));
		NoErrors();
	}

	[Fact]
	public void TravelRefused()
	{
		StartRun(GameManager.GameMode.Conquest);
		int s = GM.currentPosition, fuel = GM.currentFuel;
		// Out of range (16 units), or out of fuel.
		int far = GM.currentNods.FindIndex(x => Vector3.Distance(x.coords, GM.currentNods[s].coords) > GM.travelDist);
		Do("call Code OnNodeButtonClick " + far, "wait 1.5");
		Assert.Equal(s, GM.currentPosition);
		int next = GM.currentNods[s].neigboursNods[0];
		GM.currentFuel = 0;
		Do("call Code OnNodeButtonClick " + next, "wait 1.5");
		Assert.Equal(s, GM.currentPosition);
		// No jump while an event is open.
		GM.currentFuel = fuel;
		Own(next, 1);
		Do("click Nodes/" + next, "wait 1.5");
		Assert.Equal(next, GM.currentPosition);
		Assert.True(GM.inAction);
		Do("call Code OnNodeButtonClick " + s, "wait 1.5");
		Assert.Equal(next, GM.currentPosition);
		Assert.Equal(fuel - 1, GM.currentFuel);
		NoErrors();
	}

	/// <summary>Travels from the start to a neighbouring system held by side (0 ally, 1 neutral, 3 enemy): its event opens.</summary>
	int Arrive(int side)
	{
		int t = GM.currentNods[GM.currentPosition].neigboursNods[0];
		Own(t, side);
		CQ.CalculateForces();
		Do("click Nodes/" + t, "wait 1.5");
		Assert.Equal(t, GM.currentPosition);
		Assert.True(GM.inAction);
		return t;
	}

	/// <summary>Takes the event's attack: a type 1 battle is requested, its intro hides the map.</summary>
	void Attack()
	{
		Do("call Code Action 0", "wait 1.2");
		Assert.False(GM.nodsParent.activeSelf);
		Assert.False(GM.mainInterfacePanel.activeSelf);
		Assert.True(GM.premadeModels[21].activeSelf);
	}

	[Fact]
	public void F4_AttackNodes()
	{
		StartRun(GameManager.GameMode.Conquest);
		// An enemy system: its faction's event, whose attack fights that faction, at the run's
		// difficulty (0.4 + 0.05 a jump) + 2, + 20 / the distance to the enemy base (at most 2), + half
		// the enemy's lead in forces.
		int t = Arrive(3);
		BaseEvent ev = GM.currentNods[t].eventHere;
		Assert.Same(CQ.eventsEnemyEng.eventsPool[(int)CQ.enemyFaction], ev);
		Assert.Contains("EventWindow/text: The enemy holds this system.", ScreenText);
		Assert.Contains("EventWindow/0/label: Attack", ScreenText);
		Assert.Equal(new[] { CQ.enemyFaction }, ev.availableActions[0].possibleEnemies);
		Assert.Equal(new[] { MissionType.KillEveryone, MissionType.KillBoss }, ev.availableActions[0].possibleMissions);
		float diff = Mathf.Clamp(0.45f + Mathf.Clamp(20 / Distance(CQ.enemyBaseNumber, t), 0, 2) + (Forces("enemy")[t] - Forces("allied")[t]) * 0.5f + 2, 1, 7);
		Assert.Equal(diff, GM.currentDifficulty, 3);
		Attack();
		NoErrors();
	}

	[Fact]
	public void F4_BossBattle()
	{
		// Under these dice the enemy is the Psi anomaly, and the attack on its first system rolls the boss mission.
		Random.InitState(5);
		StartRun(GameManager.GameMode.Conquest);
		Assert.Equal(EnemiesType.PsiAnomaly, CQ.enemyFaction);
		// The ship flies toward the enemy base, leaving the systems on the way, to the first enemy one.
		while (CQ.nodsLeadership[GM.currentPosition] != 3)
		{
			if (GM.inAction) Do("call Code Action 1", "wait 1");
			int here = GM.currentPosition;
			int next = GM.currentNods[here].neigboursNods.Where(m => Normal(m) && Distance(here, m) <= GM.travelDist)
				.OrderBy(m => Distance(m, CQ.enemyBaseNumber)).First();
			Do("click Nodes/" + next, "wait 1.5");
		}
		// Its attack rolls the boss mission: the psi wraith leader is the objective; it falls, its achievement is earned.
		Attack();
		Do("wait 7");
		BattleManager bm = BattleManager.instance;
		Assert.Equal(MissionType.KillBoss, bm.currentMission);
		Assert.Contains("objectives: Kill the boss", ScreenText);
		EnemyAi boss = bm.stageEnemies[0];
		Assert.Equal("Psi wraith leader", boss.enemyName);
		boss.Damage(1000, bm.currentCharacters[0]);
		Do("wait 1");
		Assert.Contains(8, SteamManager.Instance.achievements);
		NoErrors();
	}

	[Fact]
	public void F4_WinBattle()
	{
		StartRun(GameManager.GameMode.Conquest);
		int t = Arrive(1);
		Assert.Contains(GM.currentNods[t].eventHere, CQ.eventsNeutralsEng.eventsPool);
		Attack();
		int units = Forces("allied").Sum();
		// The battle is won: its victory window hands back to the map as BattleManager.ReturnToGame does.
		GM.AfterBattle(0, new GameManager.InventoryItem[0], new List<int>());
		Do("wait 0.1");
		Assert.True(GM.nodsParent.activeSelf);
		Assert.Equal(0, CQ.nodsLeadership[t]);
		Assert.Equal(200f, CQ.nodsConquestStatus[t]);
		NodeButton nb = GM.nodsButtons[t];
		Assert.True(nb.standartMeshes[0].activeSelf);
		Assert.False(nb.standartMeshes[1].activeSelf);
		Assert.True(nb.standartMeshes[4].activeSelf);
		Assert.NotNull(GameObject.Find("AllyControlEffect(Clone)"));
		Assert.StartsWith("[00ff00]Ally controlled territory", Tooltip(t));
		// The system's forces now count for the player.
		Assert.Equal(units + (CQ.nodTypes[t] == ConquestManager.ConquestNodType.BonusTroops ? 2 : 1), Forces("allied").Sum());
		Assert.Equal(string.Join("/", CQ.nodsLeadership) + "/", FileBasedPrefs.GetString("nodsLeadership", ""));
		Assert.Contains("/200/", "/" + FileBasedPrefs.GetString("nodsConquer", ""));
		NoErrors();
	}

	[Fact]
	public void F4_WinGame()
	{
		StartRun(GameManager.GameMode.Conquest);
		int s = GM.currentPosition, home = Neighbour(s, Normal), hq = CQ.enemyBaseNumber;
		NeutralMap();
		Own(home, 0);
		// The last push: two allied units against the headquarters' one, at 99 points.
		Own(hq, 3);
		CQ.nodsConquestStatus[hq] = 99;
		int x = GM.currentNods[hq].neigboursNods[0];
		Own(x, 0);
		CQ.nodTypes[x] = ConquestManager.ConquestNodType.BonusTroops;
		CQ.nodsAttackDestinations[x] = hq;
		CQ.CalculateForces();
		Do("click Nodes/" + home, "wait 1.5");
		Assert.Equal(0, CQ.nodsLeadership[hq]);
		Assert.Equal(100f, CQ.nodsConquestStatus[hq]);
		Do("wait 2");
		// The victory window, Glory paid (35 for a won run at a multiplier of 1), saves cleared.
		Assert.True(GM.gameVictoryWindow.enabled);
		Assert.Equal(35, FileBasedPrefs.GetInt("Glory", 0));
		Assert.Contains("Code/gloryLabel: 35", ScreenText);
		Assert.False(FileBasedPrefs.HasKey("CurrentPosition"));
		NoErrors();
	}

	[Fact]
	public void F4_LoseGame()
	{
		StartRun(GameManager.GameMode.Conquest);
		int s = GM.currentPosition, z = GM.currentNods[s].neigboursNods[0];
		NeutralMap();
		// The home base, nearly taken, is left by its own unit while an enemy one comes in.
		CQ.nodsConquestStatus[s] = -99;
		Own(z, 3);
		CQ.nodsAttackDestinations[z] = s;
		CQ.nodsAttackDestinations[s] = z;
		CQ.CalculateForces();
		GM.enemiesKilled = 8;
		GM.battlesWon = 3;
		GM.eventsCompleted = 4;
		Do("click Nodes/" + z, "wait 1.5");
		Assert.Equal(3, CQ.nodsLeadership[s]);
		Assert.Equal(Vector3.zero, GM.shipDestroyed.transform.localPosition);
		// Glory: 8 kills / 4 + 3 battles + 4 events / 2 = 7, at a multiplier of 1.
		Assert.Equal(7, FileBasedPrefs.GetInt("Glory", 0));
		string screen = ScreenText;
		Assert.Contains("ShipDestroyed/defeatCause: Base of your faction was captured!", screen);
		Assert.Contains("ShipDestroyed/gloryLabel: 7", screen);
		Assert.Contains("ShipDestroyed/bWonLabel: 3", screen);
		NoErrors();
	}

	[Fact]
	public void F4_SaveAndLoad()
	{
		// Under these dice the enemy is the Psi anomaly.
		Random.InitState(5);
		StartRun(GameManager.GameMode.Conquest);
		Assert.Equal(EnemiesType.PsiAnomaly, CQ.enemyFaction);
		int next = Neighbour(GM.currentPosition, Normal);
		Own(next, 0);
		Do("click Nodes/" + next, "wait 1.5");
		CQ.missionsCompleted = 2;
		List<Vector3> coords = GM.currentNods.ConvertAll(x => x.coords);
		List<NodType> types = GM.currentNods.ConvertAll(x => x.type);
		List<int> owners = new List<int>(CQ.nodsLeadership);
		List<float> status = new List<float>(CQ.nodsConquestStatus);
		List<ConquestManager.ConquestNodType> bonus = new List<ConquestManager.ConquestNodType>(CQ.nodTypes);
		int money = GM.currentMoney, fuel = GM.currentFuel, hq = CQ.enemyBaseNumber, home = CQ.allyBaseNumber;
		Do("call Code ReturnToMenu", "wait 0.5");
		Assert.Contains("UI Root/MainMenu/Continue: Continue", ScreenText);
		// Continue: the saved mode hands the load to ConquestManager.
		Do("call Code LoadGame", "wait 1");
		Assert.Equal(1, Engine.activeScene);
		Assert.Equal(GameManager.GameMode.Conquest, GM.gameMode);
		Assert.Equal(coords.Count, GM.currentNods.Count);
		for (int i = 0; i < coords.Count; i++)
		{
			Assert.True(Vector3.Distance(coords[i], GM.currentNods[i].coords) < 0.01f);
			Assert.NotNull(GM.nodsButtons[i].GetComponent<ConquestNodControl>());
		}
		Assert.Equal(types, GM.currentNods.ConvertAll(x => x.type));
		Assert.Equal(owners, CQ.nodsLeadership);
		Assert.Equal(status, CQ.nodsConquestStatus);
		Assert.Equal(bonus, CQ.nodTypes);
		Assert.Equal(home, CQ.allyBaseNumber);
		Assert.Equal(new[] { next, money, fuel, hq, 2 }, new[] { GM.currentPosition, GM.currentMoney, GM.currentFuel, CQ.enemyBaseNumber, CQ.missionsCompleted });
		Assert.Equal(3, GM.squad.Count);
		Assert.True(GM.nodsButtons[next].hereSprite.activeSelf);
		Assert.Contains("creditsLabel: " + money, ScreenText);
		// Orders and forces are made anew; the run goes on, and its enemy systems fight the same faction.
		Assert.Equal(coords.Count, Forces("allied").Count);
		int after = Neighbour(next, Normal);
		Own(after, 3);
		CQ.CalculateForces();
		Do("click Nodes/" + after, "wait 1.5");
		Assert.Equal(after, GM.currentPosition);
		Assert.Same(CQ.eventsEnemyEng.eventsPool[(int)EnemiesType.PsiAnomaly], GM.currentNods[after].eventHere);
		Attack();
		Do("wait 7");
		Assert.Equal(EnemiesType.PsiAnomaly, BattleManager.instance.savedEnType);
		NoErrors();
	}

	[Fact]
	public void ConquestFromTheMenu()
	{
		FileBasedPrefs.SetString("Unlocks", (int)Unlock.ConquerMode + "/");
		Boot();
		Do("wait 0.3", "call Code OpenModeChoose", "call Code ChooseConquest", "call Code StartGame", "wait 1");
		Assert.Equal(1, Engine.activeScene);
		Assert.Equal(GameManager.GameMode.Conquest, GM.gameMode);
		Assert.Equal(3, GM.squad.Count);
		Assert.Equal(GM.currentNods.Count, CQ.nodsLeadership.Count);
		Assert.Equal(0, CQ.nodsLeadership[GM.currentPosition]);
		NoErrors();
	}
}
