using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The helpers of the battle tests: a battle started as the game does, and the squad's input.</summary>
public abstract class BattleTest : GameTest, System.IDisposable
{
	protected BattleManager bm { get { return BattleManager.instance; } }

	/// <summary>Who the generated battles are fought against.</summary>
	protected EnemiesType foes = EnemiesType.Bandits;

	/// <summary>The texts floating over units and the popups, as they appear.</summary>
	protected List<string> hud = new List<string>();

	protected BattleTest() { HUDText.Added += OnHud; }

	void OnHud(HUDText h, string text) { hud.Add(text); }

	public new void Dispose() { HUDText.Added -= OnHud; base.Dispose(); }

	/// <summary>A free run, then Fight.</summary>
	protected void StartGeneratedBattle(params System.Action<Character>[] setup)
	{
		StartRun(GameManager.GameMode.FreeMode);
		Fight(setup);
	}

	/// <summary>
	/// The battle an outpost's Attack choice starts: type 1 (generated) against the foes, killing
	/// everyone; waits until the squad has control. The squad is first fitted out (and hired up
	/// to the number of setups).
	/// </summary>
	protected void Fight(params System.Action<Character>[] setup)
	{
		Recruit(setup);
		GameManager.instance.StartBattle(1, new[] { new Result { type = Result.ResultType.Credits, amount = 50 } }, foes, MissionType.KillEveryone);
		Do("wait 8");
	}

	/// <summary>
	/// Flies from system to system (leaving the events on the way) to the nearest one whose event has
	/// that name, and takes its choice there: a fight. Waits until the squad has control.
	/// </summary>
	protected void FightAt(string eventName, int choice)
	{
		GameManager gm = GameManager.instance;
		System.Func<int, int> leave = n => System.Array.FindLastIndex(gm.currentNods[n].eventHere.GetActions(gm.currentEnergy), a => a.returnAction && a.battle < 0);
		Dictionary<int, int> from = new Dictionary<int, int> { { gm.currentPosition, -1 } };
		Queue<int> next = new Queue<int>(from.Keys);
		int goal = -1;
		while (goal < 0)
		{
			int n = next.Dequeue();
			foreach (int m in gm.currentNods[n].neigboursNods)
			{
				Nod nod = gm.currentNods[m];
				if (goal >= 0 || from.ContainsKey(m) || nod.type != NodType.Normal || nod.WasHere || nod.eventHere == null || Vector3.Distance(nod.coords, gm.currentNods[n].coords) > gm.travelDist) continue;
				from[m] = n;
				if (nod.eventHere.name == eventName) goal = m;
				else if (leave(m) >= 0) next.Enqueue(m);
			}
		}
		List<int> route = new List<int>();
		for (int n = goal; n != gm.currentPosition; n = from[n]) route.Insert(0, n);
		foreach (int n in route)
		{
			Do("click Nodes/" + n, "wait 2");
			Assert.Equal(n, gm.currentPosition);
			Do("call Code Action EventWindow/" + (n == goal ? choice : leave(n)), "wait 1");
		}
		Do("wait 8");
	}

	/// <summary>A free run, then a story battle on its fixed map, started as the campaign does.</summary>
	protected void StartFixedBattle(int slot, params System.Action<Character>[] setup)
	{
		StartRun(GameManager.GameMode.FreeMode);
		Recruit(setup);
		FixedBattleManager fbm = CampaignManager.instance.fbm;
		fbm.fBattlePrefabs[slot].model = (GameObject)Object.Instantiate(Resources.Load("StoryMissions/1MysteriousStorm"), Vector3.zero, Quaternion.identity);
		fbm.fBattlePrefabs[slot].fixedCellsParent = fbm.fBattlePrefabs[slot].model.transform.Find("Cells").gameObject;
		GameManager.instance.StartBattle(slot, new Result[0], EnemiesType.PsiAnomaly, MissionType.KillEveryone);
		Do("wait 6");
	}

	protected void Recruit(System.Action<Character>[] setup)
	{
		while (GameManager.instance.squad.Count < setup.Length) GameManager.instance.squad.Add(Character.GenerateRandomCharacter());
		for (int i = 0; i < setup.Length; i++) setup[i](GameManager.instance.squad[i]);
		Random.InitState(1);
	}

	/// <summary>Gives a soldier of the squad a class, a main weapon (and sidearm), skills, traits.</summary>
	protected static System.Action<Character> Arm(PlayerClass cls, int weapon, int sidearm = -1, int[] skills = null, params Trait[] traits)
	{
		return c =>
		{
			c.playerClass = cls;
			c.weaponMain = Character.GetNewWeapon(weapon);
			c.weaponSecondary = sidearm >= 0 ? Character.GetNewWeapon(sidearm) : new Weapon { id = -1 };
			c.currentSkills = new List<int>(skills ?? new int[0]);
			c.traits = new List<Trait>(traits);
		};
	}

	/// <summary>The same, wearing the helmet of that id.</summary>
	protected static System.Action<Character> Helmet(System.Action<Character> arm, int id)
	{
		return c => { arm(c); c.helmetItem = Character.GetArmor(id, true, 0); };
	}

	/// <summary>The same, wearing the body armor of that id.</summary>
	protected static System.Action<Character> Armor(System.Action<Character> arm, int id)
	{
		return c => { arm(c); c.armorItem = Character.GetArmor(id, false, 0); };
	}

	/// <summary>Picks a soldier by clicking it.</summary>
	protected void Pick(BattleCharacter c)
	{
		if (bm.chosenCharacter != c) Click(c.currentCell);
		Assert.Same(c, bm.chosenCharacter);
	}

	protected void Act(ChosenAction action) { Do("call InterfaceManager OnActionButton " + bm.chosenCharacter.availableActions.IndexOf(action)); }

	protected Cell CellAt(float x, float z) { return bm.GetCell(new Vector3(x, 0f, z)); }

	/// <summary>A left click on a cell, typed as the start takes it.</summary>
	protected void Click(Cell c) { Do("click cell " + c.x + "," + c.y); }

	/// <summary>The mouse onto a cell, then the right button: a move order.</summary>
	protected void RightClick(Cell c) { Do("hover cell " + c.x + "," + c.y, "key Mouse1", "leave cell " + c.x + "," + c.y); }

	/// <summary>Presses the ship ability button n and clicks a cell.</summary>
	protected void ShipAbility(int n, Cell target)
	{
		Do("call InterfaceManager OnChooseShipAbility InterfaceManager/BattlePanel/ShipAbilities/" + n);
		if (target == null) return;
		Engine.SendMouse(bm.cellsGos[target.x, target.y].gameObject, "OnMouseEnter");
		Click(target);
	}

	protected static GameManager.ShipSystem Built(GameManager.ShipSystemType type, bool addon1 = false)
	{
		return new GameManager.ShipSystem { type = type, turnsToBuild = 1, currentBuildTurn = 1, addon1 = addon1 };
	}
}

public class BattleTests : BattleTest
{
	[Fact]
	public void E1_GeneratedBattle()
	{
		StartGeneratedBattle();
		Assert.Equal(3, GeneratedBattleManager.gInstance.dungeonCreated.AllTiles.Count);
		// Three rooms of 6 cells in a row, with a cell of margin.
		Assert.Equal(20, bm.cells.GetLength(0));
		Assert.Equal(8, bm.cells.GetLength(1));
		Assert.Equal(3, bm.currentCharacters.Count);
		for (int i = 0; i < 3; i++)
		{
			BattleCharacter c = bm.currentCharacters[i];
			Assert.Same(CellAt(bm.playerSpawnPositions[i].x, bm.playerSpawnPositions[i].z), c.currentCell);
			Assert.Equal(CellContent.Character, c.currentCell.content);
			Assert.Same(GameManager.instance.squad[i], c.charact);
		}
		// Two bandits took the two covered cells of the field.
		Assert.Equal(2, bm.stageEnemies.Count);
		Assert.Same(CellAt(13f, -1f), bm.stageEnemies[0].currentCell);
		Assert.Same(CellAt(13f, 1f), bm.stageEnemies[1].currentCell);
		Assert.Equal(CellContent.Enemy, bm.stageEnemies[0].currentCell.content);
		Assert.True(bm.haveControl);
		Assert.Same(bm.currentCharacters[0], bm.chosenCharacter);
		string screen = ScreenText;
		Assert.Contains("missionType: Kill everyone", screen);
		Assert.Contains("Enemies remaining: 2", screen);
		Assert.Contains("soldierName: " + GameManager.instance.squad[0].name, screen);
		NoErrors();
	}

	[Fact]
	public void E1_SurvivalMap()
	{
		StartRun(GameManager.GameMode.Survival);
		Do("wait 8");
		FixedBattleManager fbm = CampaignManager.instance.fbm;
		// A fresh clone of the resource, its cells under "Cells".
		Assert.Equal("SurvivalMap(Clone)", fbm.fBattlePrefabs[0].model.name);
		Assert.Same(fbm.fBattlePrefabs[0].model.transform.Find("Cells").gameObject, fbm.fBattlePrefabs[0].fixedCellsParent);
		Assert.Equal(18, bm.cells.GetLength(0));
		Assert.Equal(8, bm.cells.GetLength(1));
		Assert.Equal(MissionType.Survival, bm.currentMission);
		for (int i = 0; i < 3; i++) Assert.Same(CellAt(2f + 2f * (i / 3), 4f + 2f * (i % 3)), bm.currentCharacters[i].currentCell);
		Assert.Equal(2, bm.stageEnemies.Count);
		Assert.Equal("Federation trooper", bm.stageEnemies[0].enemyName);
		Assert.Same(CellAt(14f, 4f), bm.stageEnemies[0].currentCell);
		Assert.True(bm.haveControl);
		Assert.False(GameManager.instance.restartBattleButton.activeSelf);
		Assert.Contains("missionType: Survive", ScreenText);
		NoErrors();
	}

	[Fact]
	public void E1_FixedMap()
	{
		// As the campaign starts its first story battle: the mission's map into slot 12.
		StartFixedBattle(12);
		FixedBattleManager fbm = CampaignManager.instance.fbm;
		Assert.Equal(18, bm.cells.GetLength(0));
		Assert.Equal(12, bm.savedType);
		// The cells come from the map in grid order, with their walls and covers.
		Assert.Same(fbm.fBattlePrefabs[12].fixedCellsParent.transform.Find("6,6").GetComponent<CellGo>(), bm.cellsGos[6, 6]);
		Assert.Equal(Cover.Big, bm.cells[6, 6].cover);
		Assert.Equal(CellContent.Unwalkable, bm.cells[6, 2].content);
		Assert.Equal(new Vector3(12f, 0f, 12f), bm.cells[6, 6].worldPosition);
		Assert.Same(CellAt(2f, 4f), bm.currentCharacters[0].currentCell);
		Assert.Equal(2, bm.stageEnemies.Count);
		Assert.Equal("Psi wraith", bm.stageEnemies[1].enemyName);
		Assert.Same(CellAt(32f, 8f), bm.stageEnemies[1].currentCell);
		Assert.True(bm.haveControl);
		Assert.Contains("Enemies remaining: 2", ScreenText);
		NoErrors();
	}

	[Fact]
	public void E2_SelectUnits()
	{
		StartGeneratedBattle();
		List<BattleCharacter> squad = bm.currentCharacters;
		Do("key NextSoldier");
		Assert.Same(squad[1], bm.chosenCharacter);
		Assert.True(squad[1].selectionEffect.activeSelf);
		Assert.False(squad[0].selectionEffect.activeSelf);
		Assert.Contains("soldierName: " + squad[1].charact.name, ScreenText);
		Do("call InterfaceManager OnNextSoldier", "call InterfaceManager OnNextSoldier");
		Assert.Same(squad[0], bm.chosenCharacter);
		Do("call InterfaceManager OnPreviousSoldier");
		Assert.Same(squad[2], bm.chosenCharacter);
		// A click on a soldier picks it; the portrait button centres the camera on it.
		Click(squad[1].currentCell);
		Assert.Same(squad[1], bm.chosenCharacter);
		Do("call InterfaceManager OnPortraitButton");
		Assert.Same(squad[1].transform, bm.cameraScript.centerVector);
		Assert.Contains("health: " + squad[1].currentHealth + "/" + squad[1].maxHealth, ScreenText);
		// Defense spends the soldier's turn; the next soldier with turns is picked, and
		// NextSoldier skips the one without.
		Do("call InterfaceManager OnActionButton " + squad[1].availableActions.IndexOf(ChosenAction.Defense), "key Confirm", "wait 0.1");
		Assert.Equal(0, squad[1].currentTurns);
		Assert.Same(squad[0], bm.chosenCharacter);
		Do("key NextSoldier");
		Assert.Same(squad[2], bm.chosenCharacter);
		Do("key NextSoldier");
		Assert.Same(squad[0], bm.chosenCharacter);
		// A soldier without actions can be picked, but chooses nothing.
		Click(squad[1].currentCell);
		Assert.Same(squad[1], bm.chosenCharacter);
		hud.Clear();
		Do("key Action1");
		Assert.Equal(ChosenAction.None, squad[1].chosenAction);
		Assert.Contains("No action points!", hud);
		NoErrors();
	}

	[Fact]
	public void E3_MoveAndUseObject()
	{
		StartGeneratedBattle();
		BattleCharacter soldier = bm.chosenCharacter;
		Cell start = soldier.currentCell;
		Cell target = CellAt(-3f, -3f);
		int speed = soldier.movementSpeed;
		// The crate has registered itself on its cell.
		Assert.True(bm.cellsGos[target.x, target.y].haveMessage);
		// Hovering shows the path (green up to one move) and its end.
		Engine.SendMouse(bm.cellsGos[target.x, target.y].gameObject, "OnMouseEnter");
		Engine.RunFrame();
		Cell[] path = Pathfinding.instance.PathFinding(start.x, start.y, target.x, target.y, bm.GetLimitedCells(start.x, start.y, speed * 2));
		Assert.Equal(path.Length, bm.pathEffect.positionCount);
		Assert.Equal(target.worldPosition, bm.pathTransform.position);
		int credits = GameManager.instance.currentMoney;
		RightClick(target);
		Assert.Equal(CellContent.Walkable, start.content);
		Do("wait 3");
		Assert.Same(target, soldier.currentCell);
		Assert.Equal(CellContent.Character, target.content);
		Assert.Equal(1, soldier.currentTurns);
		// The crate paid out and is gone.
		Assert.InRange(GameManager.instance.currentMoney - credits, 25, 50);
		Assert.Equal(GameManager.instance.currentMoney.ToString(), GameManager.instance.creditsLabel.text);
		Do("wait 2");
		Assert.DoesNotContain(bm.levelObjects, o => o is MoneyCrate);
		NoErrors();
	}

	[Fact]
	public void MoveRefusals()
	{
		StartGeneratedBattle();
		BattleCharacter soldier = bm.chosenCharacter;
		Cell start = soldier.currentCell;
		// A wall (the yard's low cover), a soldier's cell and a cell out of reach stay refused.
		Cell[] refused = { CellAt(-3f, 1f), bm.currentCharacters[1].currentCell, CellAt(1f + 2f * (2 * soldier.movementSpeed + 1), 1f) };
		Assert.Equal(CellContent.Unwalkable, refused[0].content);
		foreach (Cell c in refused)
		{
			RightClick(c);
			Do("wait 0.5");
			Assert.Same(start, soldier.currentCell);
			Assert.Equal(2, soldier.currentTurns);
		}
		// A move of more than one move's length takes both actions.
		Cell far = CellAt(-1f + 2f * (soldier.movementSpeed + 1), 3f);
		RightClick(far);
		Do("wait 4");
		Assert.Same(far, soldier.currentCell);
		Assert.Equal(0, soldier.currentTurns);
		NoErrors();
	}

	[Fact]
	public void E4_ShootAndReload()
	{
		StartGeneratedBattle(Arm(PlayerClass.Soldier, 0));
		BattleCharacter soldier = bm.chosenCharacter;
		// A click on an enemy in sight aims at it; the cancel button and the right button drop the
		// aim.
		EnemyAi target = bm.stageEnemies[1];
		Click(target.currentCell);
		Assert.Equal(ChosenAction.Attack, soldier.chosenAction);
		Do("call InterfaceManager OnCancelAction");
		Assert.Equal(ChosenAction.None, soldier.chosenAction);
		Click(target.currentCell);
		Do("key Mouse1");
		Assert.Equal(ChosenAction.None, soldier.chosenAction);
		Click(target.currentCell);
		Assert.Equal(ChosenAction.Attack, soldier.chosenAction);
		Assert.Same(target.currentCell, soldier.cellToAttack);
		string screen = ScreenText;
		Assert.Contains("actionName: Attack", screen);
		Assert.Contains("apCost: -1AP", screen);
		Assert.Contains("accuracy: " + Mathf.Clamp(Mathf.RoundToInt(soldier.GetAccuracy(soldier.cellToAttack)), 0, 100) + "%", screen);
		int health = target.currentHealth;
		hud.Clear();
		Do("key Confirm", "wait 4");
		// One shot of the pistol: one action, one round; a hit takes 10 (15 on a critical),
		// a miss says so.
		Assert.Equal(1, soldier.currentTurns);
		Assert.Equal(5, soldier.currentAmmos[0]);
		if (health == target.currentHealth) Assert.True(hud.Contains("Missed!") || hud.Contains("Dodged!"));
		else Assert.Contains(health - target.currentHealth, new[] { 10, 15 });
		Assert.True(bm.haveControl);
		Assert.Same(soldier, bm.chosenCharacter);
		// The first action key aims the attack at the likeliest hit in sight.
		Do("key Action1");
		Assert.Equal(ChosenAction.Attack, soldier.chosenAction);
		Assert.Contains(soldier.cellToAttack.unit, soldier.enemiesInSight);
		Do("key Mouse1");
		// Reloading fills the magazine and takes the rest of the turn.
		Do("call InterfaceManager OnActionButton " + soldier.availableActions.IndexOf(ChosenAction.Reload), "call InterfaceManager OnConfirmButton", "wait 0.2");
		Assert.Equal(6, soldier.currentAmmos[0]);
		Assert.Equal(0, soldier.currentTurns);
		Assert.NotSame(soldier, bm.chosenCharacter);
		NoErrors();
	}

	[Fact]
	public void PointBlankShotHitsThroughCover()
	{
		// Quick adds a cell of movement; Sharp sight and skill 10 add 20 to the hit chance.
		StartGeneratedBattle(Arm(PlayerClass.Soldier, 1, -1, new[] { 10 }, Trait.Quick, Trait.SharpSight));
		BattleCharacter soldier = bm.chosenCharacter;
		Assert.Equal(6, soldier.movementSpeed);
		RightClick(CellAt(11f, 3f));
		Do("wait 3");
		Assert.Equal(1, soldier.currentTurns);
		// Next to the covered enemy, cover no longer counts: 100 * 1.25 * 0.7 * 1 + 20.
		EnemyAi target = bm.stageEnemies[1];
		Assert.Equal(107.5f, soldier.GetAccuracy(target.currentCell), 3);
		Click(target.currentCell);
		Do("key Confirm", "wait 4");
		Assert.Contains(target.maxHealth - target.currentHealth, new[] { 24, 36 });
		Assert.Equal(0, soldier.currentTurns);
		Assert.Equal(2, soldier.currentAmmos[0]);
		NoErrors();
	}

	[Fact]
	public void E5_CoverAndOverwatch()
	{
		StartFixedBattle(12, Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0));
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi near = bm.stageEnemies[0], far = bm.stageEnemies[1];
		// The first soldier watches; the third stirs the far enemy up with a shot.
		Act(ChosenAction.Overwatch);
		Assert.Contains("actionName: Overwatch", ScreenText);
		Do("key Confirm");
		Assert.True(squad[0].onOverwatch);
		Assert.Equal(0, squad[0].currentTurns);
		Do("key NextSoldier");
		Assert.Same(squad[2], bm.chosenCharacter);
		Click(far.currentCell);
		Do("key Confirm", "wait 4");
		Assert.Equal(EnemyAi.EnemyState.Aggressive, far.state);
		// In its turn the far enemy, out of range, walks in, and the watcher fires once.
		int farHealth = far.currentHealth;
		Cell farStart = far.currentCell;
		hud.Clear();
		Do("call InterfaceManager OnSkipTurn", "wait 12");
		Assert.True(far.currentCell.x < farStart.x);
		Assert.False(squad[0].onOverwatch);
		Assert.True(far.currentHealth < farHealth || hud.Contains("Missed!") || hud.Contains("Dodged!"));
		Assert.Equal(1, bm.currentTurn);
		Assert.True(bm.haveControl);
		Assert.Equal(2, squad[1].currentTurns);
		// The near enemy watches the open ground (as its AI's overwatch does): the second soldier
		// runs under its fire into the low cover east of it.
		near.onOverwatch = true;
		while (bm.chosenCharacter != squad[1]) Do("key NextSoldier");
		int health = squad[1].currentHealth;
		hud.Clear();
		RightClick(CellAt(10f, 4f));
		Do("wait 6");
		Assert.False(near.onOverwatch);
		Assert.True(squad[1].currentHealth < health || hud.Contains("Miss!"));
		Assert.Same(CellAt(10f, 4f), squad[1].currentCell);
		Assert.Equal(new[] { Cover.None, Cover.Small, Cover.None, Cover.None }, squad[1].currentCovers);
		Assert.True(squad[1].anim.GetBool("CoverSmall"));
		// Seen from the soldier, the enemy's cover is the cell between them.
		Assert.Same(CellAt(12f, 4f), bm.CoverFrom(near.currentCell, squad[1].currentCell));
		// For the enemy's move to cover, a spot from which the soldier hides behind that cover
		// scores less than one from which the soldier stands in the open.
		near.currentAttackTarget = squad[1];
		CoverReachableTarget scorer = new CoverReachableTarget { score = 1 };
		Assert.True(scorer.Score(near.GetContext(System.Guid.Empty), CellAt(20f, 4f)) < scorer.Score(near.GetContext(System.Guid.Empty), CellAt(4f, 4f)));
		NoErrors();
	}

	[Fact]
	public void E6_ShipSupport()
	{
		StartRun(GameManager.GameMode.FreeMode);
		GameManager gm = GameManager.instance;
		gm.systems.AddRange(new[] { Built(GameManager.ShipSystemType.PhotonCannon), Built(GameManager.ShipSystemType.ShockCannon),
			Built(GameManager.ShipSystemType.EnergyShield), Built(GameManager.ShipSystemType.DroneConstructionStation, true) });
		Fight();
		List<BattleCharacter> squad = bm.currentCharacters;
		InterfaceManager im = InterfaceManager.instance;
		Assert.Equal(new[] { InterfaceManager.ShipAbility.OrbitalStrike, InterfaceManager.ShipAbility.ShockStrike, InterfaceManager.ShipAbility.EnergyShield,
			InterfaceManager.ShipAbility.Evacuation, InterfaceManager.ShipAbility.RemoteDefibrilator, InterfaceManager.ShipAbility.DroneScouting,
			InterfaceManager.ShipAbility.AidStation, InterfaceManager.ShipAbility.Turret }, im.shipAbilities);
		Assert.Equal(new[] { 1, 2, 1, 1, 1, 1, 1, 1 }, bm.shipAbilitiesCharges);
		Assert.Contains("ShipAbilities/1/price: 2", ScreenText);
		// Orbital strike: both enemies next to the target take 15 + 5 per difficulty, the
		// barricade within 3.5 units breaks.
		EnemyAi first = bm.stageEnemies[0], second = bm.stageEnemies[1];
		Cell barricade = CellAt(11f, -1f);
		Assert.Equal(Cover.Small, barricade.cover);
		ShipAbility(0, first.currentCell);
		int strike = (int)(15f + gm.currentDifficulty * 5f);
		Assert.Equal(first.maxHealth - strike, first.currentHealth);
		Assert.Equal(second.maxHealth - strike, second.currentHealth);
		Assert.Equal(Cover.None, barricade.cover);
		Assert.Equal(CellContent.Walkable, barricade.content);
		Assert.Equal(0, bm.shipAbilitiesCharges[0]);
		Assert.Contains("ShipAbilities/0/price: 0", ScreenText);
		// Without charges the ability is not chosen.
		ShipAbility(0, null);
		Assert.Equal(InterfaceManager.ShipAbility.None, bm.chosenShipAbility);
		// Shock strike stuns an enemy for 2 turns.
		ShipAbility(1, second.currentCell);
		Assert.True(second.isStunned);
		Assert.Equal(1, bm.shipAbilitiesCharges[1]);
		// Energy shield: 20 armor for the units within two cells.
		int armor = squad[1].armor;
		ShipAbility(2, squad[0].currentCell);
		Assert.Equal(armor + 20, squad[1].armor);
		// Aid station: a small cover that heals and protects the cells around it.
		Cell station = CellAt(1f, 3f);
		ShipAbility(6, station);
		Assert.Equal(CellContent.Unwalkable, station.content);
		Assert.Equal(Cover.Small, station.cover);
		Assert.Contains(squad[1].effects, e => e.name == "AidStation");
		// The turret lands on a free cell and joins the neutral units.
		ShipAbility(7, CellAt(3f, 3f));
		Do("wait 1");
		Assert.Contains(bm.neutralTargets, n => n is FriendlyTurret && n.currentCell == CellAt(3f, 3f));
		// Hovered, it shows its name as the other neutral units do.
		Do("hover cell " + CellAt(3f, 3f).x + "," + CellAt(3f, 3f).y);
		Assert.Contains("EnemyInfo/enemyName: Ship turret", ScreenText);
		// Scouting drones fly over the map at once.
		ShipAbility(5, null);
		Assert.NotNull(Object.FindObjectOfType<DroneScout>());
		Assert.Equal(0, bm.shipAbilitiesCharges[5]);
		// The remote defibrilator brings a fallen soldier back with full health and one action; the
		// fallen one was chosen, so no soldier is.
		Pick(squad[2]);
		squad[2].Damage(1000, first);
		Assert.True(squad[2].isDead);
		Assert.Null(bm.chosenCharacter);
		ShipAbility(4, squad[2].currentCell);
		Assert.False(squad[2].isDead);
		Assert.Equal(squad[2].maxHealth, squad[2].currentHealth);
		Assert.Equal(1, squad[2].currentTurns);
		Assert.Equal(CellContent.Character, squad[2].currentCell.content);
		// In the enemies' turn the turret shoots one of them.
		int health = first.currentHealth + second.currentHealth;
		Do("call InterfaceManager OnSkipTurn", "wait 10");
		Assert.True(bm.haveControl);
		Assert.Equal(health - (int)(20f + gm.currentDifficulty * 8f), first.currentHealth + second.currentHealth);
		// Evacuation ends the battle with nothing gained, back on the map.
		int exp = squad[0].charact.experience;
		ShipAbility(3, null);
		Do("wait 1");
		Assert.True(bm.ended);
		Assert.Null(bm.cells);
		Assert.True(gm.mainInterfacePanel.activeSelf);
		Assert.False(gm.battleInterfacePanel.activeSelf);
		Assert.Equal(exp, gm.squad[0].experience);
		NoErrors();
	}

	[Fact]
	public void E4_SoldierAbilities()
	{
		StartGeneratedBattle(Arm(PlayerClass.Soldier, 0, -1, new[] { 0, 1, 2 }), Arm(PlayerClass.Soldier, 0, -1, new[] { 3, 4, 6 }), Arm(PlayerClass.Soldier, 0, -1, new[] { 5 }));
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi first = bm.stageEnemies[0], second = bm.stageEnemies[1];
		int hp1 = first.currentHealth, hp2 = second.currentHealth;
		Assert.True(squad[0].ArmorPiercingBullets);
		// Grenade (75 focus, the whole turn): 20 + 5 per level to all within 3.5, and the
		// barricade beside the first enemy breaks.
		Pick(squad[0]);
		Act(ChosenAction.ThrowGrenade);
		Click(first.currentCell);
		Do("wait 4");
		int blast = 20 + 5 * squad[0].charact.level;
		Assert.Equal(hp1 - blast, first.currentHealth);
		Assert.Equal(hp2 - blast, second.currentHealth);
		Assert.Equal(Cover.None, CellAt(11f, -1f).cover);
		Assert.Equal(25, squad[0].currentResource);
		Assert.Equal(0, squad[0].currentTurns);
		// Charged bullets (once a battle): +30 damage for 3 turns, focus costs halved.
		Pick(squad[1]);
		Act(ChosenAction.ChargedBullets);
		Do("key Confirm");
		Assert.Contains(squad[1].effects, e => e.name == "ChargedBullets");
		Assert.DoesNotContain(ChosenAction.ChargedBullets, squad[1].availableActions);
		Assert.Equal(0.5f, squad[1].focusRequirementsKoef);
		Assert.Equal(2, squad[1].currentTurns);
		// Mobile cover (20 focus, halved; one action): a high cover where it lands.
		Act(ChosenAction.MobileCover);
		Click(CellAt(3f, 3f));
		Do("wait 3");
		Assert.Equal(Cover.Big, CellAt(3f, 3f).cover);
		Assert.Equal(CellContent.Unwalkable, CellAt(3f, 3f).content);
		Assert.Equal(90, squad[1].currentResource);
		Assert.Equal(1, squad[1].currentTurns);
		// Crippling attack (90 focus): 5 damage and a crippling effect on all within 6 units.
		hp1 = first.currentHealth;
		Act(ChosenAction.CripplingAttack);
		Click(second.currentCell);
		Do("wait 4");
		Assert.Equal(hp1 - 5, first.currentHealth);
		Assert.Contains(first.effects, e => e.name == "Cripple");
		Assert.Equal(0, squad[1].currentResource);
		Assert.Equal(0, squad[1].currentTurns);
		// Barrage (100 focus, the whole turn): the whole magazine at one target. With no soldier
		// left to act, the turn passes; the next gives 25 focus back.
		Pick(squad[2]);
		Act(ChosenAction.Barrage);
		Assert.Equal(ChosenAction.Barrage, squad[2].chosenAction);
		Do("key Confirm", "wait 8");
		Assert.Equal(0, squad[2].currentAmmos[0]);
		Assert.Equal(1, bm.currentTurn);
		Assert.Equal(25, squad[2].currentResource);
		Assert.Equal(50, squad[0].currentResource);
		// An empty magazine refuses the attack.
		Pick(squad[2]);
		hud.Clear();
		Act(ChosenAction.Attack);
		Assert.Equal(ChosenAction.None, squad[2].chosenAction);
		Assert.Contains("No ammo, please reload", hud);
		// An aimed shot (50 focus) adds 30 to the hit chance.
		Pick(squad[0]);
		Act(ChosenAction.AimedShot);
		Assert.Equal(ChosenAction.AimedShot, squad[0].chosenAction);
		Do("key Confirm", "wait 5");
		Assert.Equal(0, squad[0].currentResource);
		Assert.Equal(5, squad[0].currentAmmos[0]);
		NoErrors();
	}

	[Fact]
	public void E4_AssaultAbilities()
	{
		// Each assault wears the stimulating vizor: 40 + 20 rage. The fourth, next to an enemy,
		// hits for sure (revolver, Sharp sight and skill 10; skill 11 adds a cell of movement).
		const int Vizor = 4;
		StartRun(GameManager.GameMode.FreeMode);
		foes = EnemiesType.Robots;
		Fight(Helmet(Arm(PlayerClass.Assault, 0, -1, new[] { 1, 0 }), Vizor), Helmet(Arm(PlayerClass.Assault, 0, -1, new[] { 3 }), Vizor),
			Helmet(Arm(PlayerClass.Assault, 0, -1, new[] { 2, 5 }), Vizor), Helmet(Arm(PlayerClass.Assault, 1, -1, new[] { 4, 6, 10, 11 }, Trait.SharpSight), Vizor));
		List<BattleCharacter> squad = bm.currentCharacters;
		Assert.Equal(4, squad.Count);
		Assert.Equal(60, squad[0].currentResource);
		// Improved reflexes (60 rage): one more action.
		Pick(squad[0]);
		Act(ChosenAction.ImprovedReflexes);
		Do("key Confirm");
		Assert.Equal(3, squad[0].currentTurns);
		Assert.Equal(0, squad[0].currentResource);
		// Taking fire (one action): draws fire, +5 armor and healing for 3 turns; not twice.
		int armor = squad[0].armor;
		Act(ChosenAction.TakingFire);
		Do("key Confirm");
		Assert.True(squad[0].priorityTarget);
		Assert.Equal(armor + 5, squad[0].armor);
		Assert.Equal(2, squad[0].currentTurns);
		Act(ChosenAction.TakingFire);
		Assert.Equal(ChosenAction.None, squad[0].chosenAction);
		// Melee master (30 rage, the whole turn): +60 dodge, counter-attacks in melee.
		Pick(squad[1]);
		int dodge = squad[1].dodgeChance;
		Act(ChosenAction.MeleeMaster);
		Do("key Confirm");
		Assert.True(squad[1].meleeDefending);
		Assert.Equal(dodge + 60, squad[1].dodgeChance);
		Assert.Equal(30, squad[1].currentResource);
		Assert.Equal(0, squad[1].currentTurns);
		// Furious attack (50 rage): a shot dealing 150%; a hit gives 25 rage back.
		Pick(squad[2]);
		Do("call InterfaceManager OnNextSoldier", "call InterfaceManager OnPreviousSoldier");
		Act(ChosenAction.FuriousAttack);
		Assert.Equal(ChosenAction.FuriousAttack, squad[2].chosenAction);
		BattleUnit target = squad[2].cellToAttack.unit;
		int hp = target.currentHealth;
		Do("key Confirm", "wait 4");
		Assert.Equal(hp == target.currentHealth ? 10 : 35, squad[2].currentResource);
		Assert.Equal(1, squad[2].currentTurns);
		// Survival reflexes (at least 10 rage): all rage turns into healing at 80%.
		int rage = squad[2].currentResource;
		hud.Clear();
		Act(ChosenAction.SurvivalReflexes);
		Do("key Confirm");
		Assert.Equal(0, squad[2].currentResource);
		Assert.Contains(((int)(rage * 0.8f)).ToString(), hud);
		// Without rage nothing more is chosen.
		Act(ChosenAction.FuriousAttack);
		Assert.Equal(ChosenAction.None, squad[2].chosenAction);
		Assert.Contains("Not enough resource!", hud);
		// The fourth closes in and hits: 60 + 25 rage.
		EnemyAi robot = bm.stageEnemies[1];
		Pick(squad[3]);
		RightClick(CellAt(11f, 3f));
		Do("wait 3");
		Click(robot.currentCell);
		Do("key Confirm", "wait 4");
		Assert.Equal(85, squad[3].currentResource);
		// The others are done: the turn passes.
		foreach (BattleCharacter a in squad) if (a.currentTurns > 0) { Pick(a); Act(ChosenAction.Defense); Do("key Confirm"); }
		Do("wait 8");
		Assert.Equal(1, bm.currentTurn);
		// Lasso (50 rage, the whole turn): the other enemy is pulled next to the assault and shot.
		Pick(squad[3]);
		EnemyAi pulled = bm.stageEnemies[0];
		Act(ChosenAction.Lasso);
		Assert.Same(pulled.currentCell, squad[3].cellToAttack);
		Do("key Confirm", "wait 6");
		Assert.Equal(1, bm.GetDistance(squad[3].currentCell, pulled.currentCell));
		Assert.Equal(CellContent.Enemy, pulled.currentCell.content);
		Assert.Equal(0, squad[3].currentTurns);
		Assert.Equal(60, squad[3].currentResource);
		// Two more turns, two more hits: 110 of 120 rage. Invincibility (100 rage, the whole turn,
		// once).
		for (int turn = 2; turn <= 3; turn++)
		{
			Do("call InterfaceManager OnSkipTurn", "wait 8");
			Assert.Equal(turn, bm.currentTurn);
			Pick(squad[3]);
			Click(robot.currentCell);
			Do("key Confirm", "wait 4");
		}
		Assert.Equal(110, squad[3].currentResource);
		Act(ChosenAction.Invincibility);
		Do("key Confirm");
		Assert.True(squad[3].invincible);
		Assert.Equal(10, squad[3].currentResource);
		Assert.Equal(0, squad[3].currentTurns);
		Assert.DoesNotContain(ChosenAction.Invincibility, squad[3].availableActions);
		NoErrors();
	}

	[Fact]
	public void E4_SupportAbilities()
	{
		StartRun(GameManager.GameMode.FreeMode);
		Fight(Arm(PlayerClass.Support, 14, 0, new[] { 0, 5 }), Arm(PlayerClass.Support, 14, 0, new[] { 1, 2, 6 }), Arm(PlayerClass.Support, 14, 0, new[] { 3, 4 }), Arm(PlayerClass.Support, 14, 0));
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi first = bm.stageEnemies[0];
		// Enemy fire has hurt the second soldier and felled the fourth.
		squad[1].Damage(50, first);
		squad[3].Damage(1000, first);
		Assert.True(squad[3].isDead);
		// Medkit (40 energy, the whole turn): the first hurt ally in 12 units heals 60% of its health.
		Pick(squad[0]);
		Act(ChosenAction.Medkit);
		Do("key Confirm", "wait 2");
		Assert.Equal(100, squad[1].currentHealth);
		Assert.Equal(60, squad[0].currentResource);
		Assert.Equal(0, squad[0].currentTurns);
		// Scanner (10 energy, one action) clears the fog where it lands.
		Pick(squad[1]);
		Act(ChosenAction.ThrowScanner);
		Click(CellAt(21f, 3f));
		Do("wait 4");
		Assert.Equal(90, squad[1].currentResource);
		Assert.Equal(1, squad[1].currentTurns);
		Assert.False(bm.fowScript.IsInFog(CellAt(21f, 3f).worldPosition, 0f));
		// Stun grenade (50 energy, the rest of the turn): each enemy within 3.7 units is stunned for
		// a turn, 4 times in 5.
		hud.Clear();
		Act(ChosenAction.StunGrenade);
		Click(first.currentCell);
		Do("wait 4");
		Assert.Equal(40, squad[1].currentResource);
		Assert.Equal(0, squad[1].currentTurns);
		Assert.Equal(bm.stageEnemies.FindAll(e => e.isStunned).Count, hud.FindAll(t => t == "Stunned!").Count);
		// Defibrilator (50 energy, the whole turn): a bleeding ally in 15 units gets up with 30 health
		// and one action.
		Pick(squad[2]);
		Act(ChosenAction.Defibrilator);
		Do("key Confirm", "wait 2");
		Assert.False(squad[3].isDead);
		Assert.Equal(30, squad[3].currentHealth);
		Assert.Equal(50, squad[2].currentResource);
		Assert.Equal(0, squad[2].currentTurns);
		// The revived soldier switches to the pistol, then spends the action.
		Assert.Same(squad[3], bm.chosenCharacter);
		Assert.Equal(14, squad[3].currentWeapon.id);
		Do("call InterfaceManager OnSwitchWeaponButton");
		Assert.Equal(0, squad[3].currentWeapon.id);
		Assert.Equal(new[] { 6, Character.weaponsData[14].maxAmmo }, squad[3].currentAmmos);
		Assert.Contains("weapon: Pistol", ScreenText);
		Act(ChosenAction.Defense);
		Do("key Confirm", "wait 8");
		// Next turn (2 energy a turn). Charge ally (30 energy, one action): the second press moves
		// from the caster to the next ally, which gets +20 damage.
		Assert.Equal(1, bm.currentTurn);
		Pick(squad[0]);
		int bonus = squad[1].damageBonus;
		Act(ChosenAction.ChargeAlly);
		Act(ChosenAction.ChargeAlly);
		Do("key Confirm", "wait 1");
		Assert.Equal(bonus + 20, squad[1].damageBonus);
		Assert.Equal(32, squad[0].currentResource);
		Assert.Equal(1, squad[0].currentTurns);
		// Spare battery (once): full energy, the whole turn.
		Pick(squad[1]);
		Act(ChosenAction.SpareBattery);
		Do("key Confirm");
		Assert.Equal(squad[1].maxResource, squad[1].currentResource);
		Assert.Equal(0, squad[1].currentTurns);
		Assert.DoesNotContain(ChosenAction.SpareBattery, squad[1].availableActions);
		// Protective field (40 energy, the whole turn): +10 armor and 20 healing a turn within two
		// cells of where it is placed.
		Pick(squad[2]);
		int armor = squad[0].armor;
		Act(ChosenAction.ProtectiveField);
		Click(CellAt(-1f, 3f));
		Assert.Equal(armor + 10, squad[0].armor);
		Assert.Contains(squad[0].effects, e => e.name == "ProtectiveShield");
		Assert.Equal(12, squad[2].currentResource);
		Assert.Equal(0, squad[2].currentTurns);
		NoErrors();
	}

	[Fact]
	public void E4_PsionicAbilities()
	{
		StartRun(GameManager.GameMode.FreeMode);
		foes = EnemiesType.Police;
		Fight(Arm(PlayerClass.Psionic, 1, 0, new[] { 0, 2 }), Arm(PlayerClass.Psionic, 1, 0, new[] { 1, 3 }), Arm(PlayerClass.Psionic, 1, 0, new[] { 5 }),
			Arm(PlayerClass.Psionic, 1, 0, new[] { 6 }), Arm(PlayerClass.Psionic, 1, 0, new[] { 4 }));
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi a = bm.stageEnemies[0], b = bm.stageEnemies[1];
		// Psionic charge (60 energy, the whole turn): the second press moves from the caster to the
		// next ally, who gets +5 damage and +10 accuracy.
		Pick(squad[0]);
		Act(ChosenAction.PsionicCharge);
		Act(ChosenAction.PsionicCharge);
		int bonus = squad[1].damageBonus;
		Do("key Confirm", "wait 2");
		Assert.Contains(squad[1].effects, e => e.name == "Psionic Charge");
		Assert.Equal(bonus + 5, squad[1].damageBonus);
		Assert.Equal(40, squad[0].currentResource);
		Assert.Equal(0, squad[0].currentTurns);
		// Mental attack (20 energy, one action): 15 + 4 per level, and psionic pressure.
		Pick(squad[1]);
		int hp = b.currentHealth;
		Act(ChosenAction.MentalAttack);
		Click(b.currentCell);
		Do("wait 3");
		Assert.True(b.currentHealth < hp);
		Assert.Equal(80, squad[1].currentResource);
		Assert.Equal(1, squad[1].currentTurns);
		// Drain energy (free, the rest of the turn): 25 damage (23 through the trooper's armor), 60
		// energy back.
		hp = a.currentHealth;
		Act(ChosenAction.DrainEnergy);
		Click(a.currentCell);
		Do("wait 1");
		Assert.Equal(hp - 23, a.currentHealth);
		Assert.Equal(100, squad[1].currentResource);
		Assert.Equal(0, squad[1].currentTurns);
		// Psi storm (80 energy, the whole turn): 25 and half the psionic pressure to each enemy
		// within 5.5 units of where it lands.
		Pick(squad[2]);
		hp = a.currentHealth;
		int hpB = b.currentHealth;
		int storm = 25 + (int)(a.psiSumm / 2f);
		Act(ChosenAction.PsiStorm);
		Click(CellAt(9f, -3f));
		Do("wait 1");
		Assert.Equal(hp - (int)Mathf.Max(1f, storm - (storm * 2 * 0.02f + 0.1f)), a.currentHealth);
		Assert.Equal(hpB, b.currentHealth);
		Assert.Equal(20, squad[2].currentResource);
		Assert.Equal(0, squad[2].currentTurns);
		// Mind control (80 energy needed, 40 spent, the whole turn): the enemy turns on its own.
		Pick(squad[3]);
		Act(ChosenAction.MindControl);
		Click(b.currentCell);
		Do("wait 1");
		Assert.True(b.mindControlled);
		Assert.Equal(60, squad[3].currentResource);
		// Knockout (40 energy, the whole turn): stunned until hurt.
		Pick(squad[4]);
		Act(ChosenAction.Knockout);
		Click(a.currentCell);
		Do("wait 1");
		Assert.True(a.isStunned);
		Assert.Equal(60, squad[4].currentResource);
		// The turn passes: the stunned enemy does nothing, the controlled one takes aim at its ally.
		Do("wait 8");
		Assert.Equal(1, bm.currentTurn);
		Assert.Same(a, b.currentAttackTarget);
		// Psionic regeneration (30 energy, the whole turn): the whole squad heals 5% a turn for
		// 5 turns. Psionics get no energy back.
		Assert.Equal(40, squad[0].currentResource);
		Pick(squad[0]);
		Act(ChosenAction.PsionicRegeneration);
		Do("key Confirm");
		foreach (BattleCharacter p in squad) Assert.Contains(p.effects, e => e.name == "Regeneration");
		Assert.Equal(10, squad[0].currentResource);
		NoErrors();
	}

	[Fact]
	public void E4_EngineerAbilities()
	{
		StartRun(GameManager.GameMode.FreeMode);
		Fight(Arm(PlayerClass.Engineer, 11, 0, new[] { 0, 1, 4 }), Arm(PlayerClass.Engineer, 11, 0, new[] { 2, 5 }), Arm(PlayerClass.Engineer, 11, 0, new[] { 6 }));
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi a = bm.stageEnemies[0];
		// Drones cost energy, not actions. A protection drone (30) and an assault drone (25) on the
		// engineer himself, the first ally in reach.
		Pick(squad[0]);
		Act(ChosenAction.DroneProtector);
		Do("key Confirm", "wait 2");
		Act(ChosenAction.DroneShooter);
		Do("key Confirm", "wait 2");
		Assert.Single(squad[0].assignedDefender);
		Assert.Single(squad[0].assignedShooters);
		Assert.True(squad[0].assignedShooters[0].enabled);
		Assert.Equal(45, squad[0].currentResource);
		Assert.Equal(2, squad[0].currentTurns);
		// Two drones at most on one soldier.
		hud.Clear();
		Act(ChosenAction.DroneProtector);
		Do("key Confirm", "wait 2");
		Assert.Contains("Too many drones assigned!", hud);
		Assert.Equal(45, squad[0].currentResource);
		// A charging drone (40) on the next ally (the second press), a suppressing drone (25) on
		// an enemy.
		Pick(squad[1]);
		Act(ChosenAction.DroneCharger);
		Act(ChosenAction.DroneCharger);
		Do("key Confirm", "wait 2");
		Assert.Single(squad[1].assignedChargers);
		Act(ChosenAction.DroneShocker);
		Click(a.currentCell);
		Do("wait 3");
		Assert.Single(a.AssignedShockers);
		Assert.Equal(35, squad[1].currentResource);
		// The heavy assault drone (40, once) goes to the second soldier too.
		Pick(squad[2]);
		Act(ChosenAction.HeavyDrone);
		Act(ChosenAction.HeavyDrone);
		Do("key Confirm", "wait 2");
		Assert.Single(squad[1].assignedShooters);
		Assert.DoesNotContain(ChosenAction.HeavyDrone, squad[2].availableActions);
		Assert.Equal(60, squad[2].currentResource);
		// Drone suicide (40 energy, the whole turn): every drone bursts. Protection gives armor and
		// dodge, assault drones damage, chargers energy and health, suppressors stun their enemy.
		Pick(squad[0]);
		int armor = squad[0].armor, bonus = squad[1].damageBonus, energy = squad[1].currentResource;
		Act(ChosenAction.DroneSuicide);
		Do("key Confirm", "wait 1");
		Assert.Equal(armor + 4, squad[0].armor);
		Assert.Equal(bonus + 1, squad[1].damageBonus);
		Assert.Equal(energy + 5, squad[1].currentResource);
		Assert.True(a.isStunned);
		Assert.Empty(squad[0].assignedDefender);
		Assert.Empty(a.AssignedShockers);
		Assert.Equal(5, squad[0].currentResource);
		Assert.Equal(0, squad[0].currentTurns);
		NoErrors();
	}

	[Fact]
	public void E4_TinkererAbilities()
	{
		StartRun(GameManager.GameMode.FreeMode);
		foes = EnemiesType.Robots;
		Fight(Arm(PlayerClass.Tinkerer, 14, 0, new[] { 0, 1 }), Arm(PlayerClass.Tinkerer, 14, 0, new[] { 2, 3 }), Arm(PlayerClass.Tinkerer, 14, 0, new[] { 4, 5 }),
			Arm(PlayerClass.Tinkerer, 14, 0, new[] { 6 }));
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi a = bm.stageEnemies[0], b = bm.stageEnemies[1];
		// Trap zone (50 focus, the whole turn): the ring two cells around where it lands is blocked.
		Pick(squad[0]);
		Act(ChosenAction.TrapZone);
		Click(CellAt(7f, 3f));
		Do("wait 4");
		Assert.Equal(CellContent.Unwalkable, CellAt(11f, 3f).content);
		Assert.Equal(CellContent.Unwalkable, CellAt(7f, 7f).content);
		Assert.Equal(CellContent.Walkable, CellAt(9f, 3f).content);
		Assert.Equal(50, squad[0].currentResource);
		Assert.Equal(0, squad[0].currentTurns);
		// Flak grenade (70 focus, the whole turn): heavy damage to all within 5.7 units.
		Pick(squad[1]);
		int hpA = a.currentHealth, hpB = b.currentHealth;
		Act(ChosenAction.FlakGrenade);
		Click(a.currentCell);
		Do("wait 4");
		Assert.True(a.currentHealth < hpA && b.currentHealth < hpB);
		Assert.Equal(30, squad[1].currentResource);
		// Molotov cocktail (50 focus, the whole turn): a burning square of 3 by 3 cells.
		Pick(squad[2]);
		Act(ChosenAction.MolotovCocktail);
		Click(CellAt(13f, 3f));
		Do("wait 3");
		Assert.Contains(b.effects, e => e.name == "Fire");
		Assert.DoesNotContain(a.effects, e => e.name == "Fire");
		Assert.Equal(50, squad[2].currentResource);
		// Nuclear bomb (100 focus, once): it goes off in the next enemy turn, 150 damage within
		// 5.7 units.
		Pick(squad[3]);
		Act(ChosenAction.NuclearBomb);
		Click(CellAt(9f, 5f));
		Do("wait 4");
		NuclearBomb bomb = Object.FindObjectOfType<NuclearBomb>();
		Assert.Contains(bomb, bm.neutralTargets);
		Assert.DoesNotContain(ChosenAction.NuclearBomb, squad[3].availableActions);
		Assert.Equal(0, squad[3].currentResource);
		Do("call InterfaceManager OnSkipTurn", "wait 8");
		Assert.True(b.isDead);
		Assert.False(a.isDead);
		Assert.True(bomb == null);
		Assert.Equal(1, bm.currentTurn);
		// Next turn, 25 focus more. Flashbang (30 focus, the whole turn): -50 accuracy around.
		Pick(squad[0]);
		Act(ChosenAction.Flashbang);
		Click(a.currentCell);
		Do("wait 3");
		Assert.Contains(a.effects, e => e.name == "Desorientation");
		Assert.Equal(45, squad[0].currentResource);
		// Smoke grenade (30 focus, the whole turn): +33 dodge within two cells.
		Pick(squad[1]);
		int dodge = squad[1].dodgeChance;
		Act(ChosenAction.SmokeGrenade);
		Click(CellAt(1f, 3f));
		Do("wait 3");
		Assert.Equal(dodge + 33, squad[1].dodgeChance);
		Assert.Equal(25, squad[1].currentResource);
		// Gravitational stabilizer (50 focus, the whole turn).
		Pick(squad[2]);
		Act(ChosenAction.GravitationalPull);
		Click(a.currentCell);
		Do("wait 3");
		Assert.Equal(25, squad[2].currentResource);
		Assert.Equal(0, squad[2].currentTurns);
		NoErrors();
	}

	[Fact]
	public void E4_CyborgAbilities()
	{
		StartGeneratedBattle(Arm(PlayerClass.Cyborg, 0, -1, new[] { 0, 2 }), Arm(PlayerClass.Cyborg, 0, -1, new[] { 1 }));
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi a = bm.stageEnemies[0], b = bm.stageEnemies[1];
		// Rocket shot (50 energy, the whole turn): the area shown grows with the rockets' level.
		Pick(squad[0]);
		CyborgCreatorManager.instance.rockets = 2;
		Act(ChosenAction.RocketShot);
		Assert.Equal(new Vector3(9f, 9f, 9f), bm.interfaceEffects[6].transform.localScale);
		Do("call InterfaceManager OnCancelAction");
		// At level 1, 20 damage within 2.2 units of where it lands.
		CyborgCreatorManager.instance.rockets = 1;
		int hpA = a.currentHealth, hpB = b.currentHealth;
		Act(ChosenAction.RocketShot);
		Click(CellAt(15f, 1f));
		Do("wait 4");
		Assert.Equal(hpB - 20, b.currentHealth);
		Assert.Equal(hpA, a.currentHealth);
		Assert.Equal(50, squad[0].currentResource);
		Assert.Equal(0, squad[0].currentTurns);
		// Calculated shot (25 energy): a shot with +15 critical chance.
		Pick(squad[1]);
		Act(ChosenAction.CalculatedShot);
		Assert.Equal(ChosenAction.CalculatedShot, squad[1].chosenAction);
		Do("key Confirm", "wait 4");
		Assert.Equal(75, squad[1].currentResource);
		Assert.Equal(5, squad[1].currentAmmos[0]);
		Assert.Equal(1, squad[1].currentTurns);
		// Mobile repair (50 energy, the whole turn), next turn: 40% of health now and for 2 turns.
		Do("call InterfaceManager OnSkipTurn", "wait 8");
		Pick(squad[0]);
		hud.Clear();
		Act(ChosenAction.MobileRepair);
		Do("key Confirm");
		Assert.Contains(squad[0].effects, e => e.name == "Repair" && e.healOnTurn == (int)(squad[0].maxHealth * 0.4f));
		Assert.Contains(((int)(squad[0].maxHealth * 0.4f)).ToString(), hud);
		Assert.Equal(0, squad[0].currentResource);
		Assert.Equal(0, squad[0].currentTurns);
		NoErrors();
	}

	[Fact]
	public void E4_WeaponAndArmorActions()
	{
		StartRun(GameManager.GameMode.FreeMode);
		foes = EnemiesType.Robots;
		Fight(Arm(PlayerClass.Soldier, 23), Arm(PlayerClass.Soldier, 22), Arm(PlayerClass.Soldier, 24), Arm(PlayerClass.Assault, 26),
			Armor(Arm(PlayerClass.Soldier, 0), 6), Armor(Arm(PlayerClass.Soldier, 0), 8));
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi a = bm.stageEnemies[0], b = bm.stageEnemies[1];
		// The XMXG rifle's grenade launcher (once, the whole turn): 5 damage within 6.5 units,
		// disorientation within 3.7.
		Pick(squad[0]);
		int hpA = a.currentHealth, hpB = b.currentHealth;
		Act(ChosenAction.GrenadeSub);
		Click(a.currentCell);
		Do("wait 4");
		Assert.Equal(hpA - 4, a.currentHealth);
		Assert.Equal(hpB - 4, b.currentHealth);
		Assert.Contains(b.effects, e => e.name == "Desorientation");
		Assert.DoesNotContain(ChosenAction.GrenadeSub, squad[0].availableActions);
		Assert.Equal(0, squad[0].currentTurns);
		// The minigun's suppressing fire (a round, the whole turn) sweeps a 15 degree cone.
		Pick(squad[1]);
		hud.Clear();
		Act(ChosenAction.SupressingFire);
		Click(b.currentCell);
		Do("wait 4");
		Assert.Equal(Character.weaponsData[22].maxAmmo - 1, squad[1].currentAmmos[0]);
		Assert.Equal(0, squad[1].currentTurns);
		// The flamethrower (no plain attack; a round, the whole turn): 20 damage and fire in a 25
		// degree cone.
		Pick(squad[2]);
		Assert.Equal(ChosenAction.FlamethrowerAttack, squad[2].availableActions[0]);
		hpA = a.currentHealth;
		Act(ChosenAction.FlamethrowerAttack);
		Click(a.currentCell);
		Do("wait 4");
		Assert.Equal(hpA - 17, a.currentHealth);
		Assert.Contains(a.effects, e => e.name == "Fire");
		Assert.Equal(1, squad[2].currentAmmos[0]);
		// A knife (the whole turn): next to the enemy, a click and a confirm strike it, for 80% to
		// 120% of 20 (less the robot's armor), 150% on a critical.
		Pick(squad[3]);
		RightClick(CellAt(11f, 3f));
		Do("wait 3");
		hpB = b.currentHealth;
		Click(b.currentCell);
		Assert.Equal(ChosenAction.Attack, squad[3].chosenAction);
		Do("key Confirm", "wait 4");
		Assert.InRange(hpB - b.currentHealth, 0, 32);
		Assert.Equal(0, squad[3].currentTurns);
		// Transporting armor: a teleport (once, the whole turn) to any free cell.
		Pick(squad[4]);
		Act(ChosenAction.Teleportation);
		Click(CellAt(5f, 5f));
		Assert.Same(CellAt(5f, 5f), squad[4].currentCell);
		Assert.Equal(CellContent.Character, CellAt(5f, 5f).content);
		Assert.DoesNotContain(ChosenAction.Teleportation, squad[4].availableActions);
		// Accelerating armor: +2 movement for 2 turns (once).
		Pick(squad[5]);
		int speed = squad[5].movementSpeed;
		Act(ChosenAction.Accelerate);
		Do("key Confirm");
		Assert.Equal(speed + 2, squad[5].movementSpeed);
		Assert.DoesNotContain(ChosenAction.Accelerate, squad[5].availableActions);
		NoErrors();
	}

	[Fact]
	public void E4_OneShotWeapons()
	{
		StartRun(GameManager.GameMode.FreeMode);
		foes = EnemiesType.Robots;
		Fight(Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 12));
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi a = bm.stageEnemies[0], b = bm.stageEnemies[1];
		// Each soldier walks onto a weapon cache and takes what it holds: here a rocket, then a
		// minigun burst.
		Pick(squad[1]);
		RightClick(CellAt(3f, -3f));
		Do("wait 3");
		Assert.Contains(ChosenAction.OneRocket, squad[1].availableActions);
		Pick(squad[0]);
		RightClick(CellAt(5f, -3f));
		Do("wait 3");
		Assert.Contains(ChosenAction.OneMinigun, squad[0].availableActions);
		Assert.Null(bm.levelObjects.Find(o => o != null && o is OneTimeWeapon));
		// The minigun burst (the rest of the turn): 8 rounds at 90%, 10 damage a hit.
		int hpA = a.currentHealth, hpB = b.currentHealth;
		Act(ChosenAction.OneMinigun);
		Assert.Equal(ChosenAction.OneMinigun, squad[0].chosenAction);
		BattleUnit target = squad[0].cellToAttack.unit;
		Do("key Confirm", "wait 5");
		Assert.True(target.currentHealth < (target == a ? hpA : hpB));
		Assert.DoesNotContain(ChosenAction.OneMinigun, squad[0].availableActions);
		Assert.Equal(0, squad[0].currentTurns);
		// The rocket (the rest of the turn): 40 damage (35 through armor) within 7.5 units.
		hpA = a.currentHealth;
		hpB = b.currentHealth;
		Pick(squad[1]);
		Act(ChosenAction.OneRocket);
		Click(CellAt(15f, 1f));
		Do("wait 4");
		Assert.Equal(Mathf.Max(0, hpA - 35), a.currentHealth);
		Assert.Equal(Mathf.Max(0, hpB - 35), b.currentHealth);
		Assert.DoesNotContain(ChosenAction.OneRocket, squad[1].availableActions);
		// The freezing gun (both actions, 4 rounds of 6, 5 through armor): each hit slows the
		// robot left by 1 (to no less than 1) until the effect runs out; here one hits.
		Pick(squad[2]);
		int speed = b.movementSpeed;
		hpB = b.currentHealth;
		Click(b.currentCell);
		Do("key Confirm", "wait 5");
		Assert.Equal(hpB - 5, b.currentHealth);
		Assert.Equal(speed - 1, b.movementSpeed);
		Do("wait 10", "call InterfaceManager OnSkipTurn", "wait 12", "call InterfaceManager OnSkipTurn", "wait 12");
		Assert.Equal(speed, b.movementSpeed);
		NoErrors();
	}

	[Fact]
	public void AccuracyByRangeCoverAndTraits()
	{
		// The pistol (0.7) suits the support class (+5); the soldiers see sharper or worse.
		StartGeneratedBattle(Arm(PlayerClass.Support, 0), Arm(PlayerClass.Soldier, 0, -1, null, Trait.SharpSight), Arm(PlayerClass.Soldier, 0, -1, null, Trait.InjuredEye));
		List<BattleCharacter> squad = bm.currentCharacters;
		// Without a target: 100 * 0.7 (soldier) * 0.7 (pistol) + bonus.
		Assert.Equal(54f, squad[0].GetAccuracy(), 3);
		Assert.Equal(59f, squad[1].GetAccuracy(), 3);
		Assert.Equal(39f, squad[2].GetAccuracy(), 3);
		// From (-1, 1), by range (StandartAccuracy) and the target's cover beyond 2 cells:
		// low cover -40, none +25, high cover -80 (not below 0); within 2 cells cover is ignored.
		BattleCharacter s = squad[0];
		Assert.Equal(100f * 0.85f * 0.49f + 5f - 40f, s.GetAccuracy(CellAt(13f, 1f)), 3);
		Assert.Equal(100f * 0.83f * 0.49f + 5f + 25f, s.GetAccuracy(CellAt(15f, 5f)), 3);
		Assert.Equal(0f, s.GetAccuracy(CellAt(21f, 3f)), 3);
		Assert.Equal(100f * 1.25f * 0.49f + 5f, s.GetAccuracy(CellAt(1f, 3f)), 3);
		// The aim shows the rounded chance.
		Click(bm.stageEnemies[1].currentCell);
		Assert.Contains("accuracy: 7%", ScreenText);
		NoErrors();
	}

	[Fact]
	public void AttackRefusals()
	{
		// A sniper rifle needs both actions; a wall blocks the line of sight.
		StartFixedBattle(12, Arm(PlayerClass.Soldier, 9), Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0));
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi near = bm.stageEnemies[0], far = bm.stageEnemies[1];
		RightClick(CellAt(4f, 2f));
		Do("wait 2");
		Assert.Equal(1, squad[0].currentTurns);
		hud.Clear();
		Click(near.currentCell);
		Assert.Equal(ChosenAction.None, squad[0].chosenAction);
		Assert.Contains("This weapon requires 2 full actions to use", hud);
		Pick(squad[2]);
		RightClick(CellAt(10f, 12f));
		Do("wait 3");
		hud.Clear();
		Click(far.currentCell);
		Assert.Equal(ChosenAction.None, squad[2].chosenAction);
		Assert.Contains("No line of sight!", hud);
		NoErrors();
	}
}
