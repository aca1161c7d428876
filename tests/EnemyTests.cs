using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The enemies' side of battles (scene 1): their turn and AI, each kind's and boss's abilities, map
/// objects and hazards, battle events, mission rules, the battle's end, restarts, death and traits.
/// </summary>
public class EnemyTests : BattleTest
{
	/// <summary>A free run, then the fight at the nearest system with that event (its choice).</summary>
	void Battle(string eventName, int choice, params System.Action<Character>[] setup)
	{
		StartRun(GameManager.GameMode.FreeMode);
		Recruit(setup);
		FightAt(eventName, choice);
	}

	/// <summary>Ends the squad's turn and lets the enemies play theirs.</summary>
	void EnemyTurn()
	{
		int turn = bm.currentTurn;
		Assert.True(bm.haveControl);
		Do("call InterfaceManager OnSkipTurn");
		TurnBack(turn);
	}

	/// <summary>Lets the enemies play out the turn that followed the squad's turn.</summary>
	void TurnBack(int turn)
	{
		for (int i = 0; i < 120 && bm.currentTurn == turn && !bm.ended; i++) Do("wait 0.5");
		Assert.True(bm.currentTurn != turn || bm.ended, "the enemies' turn did not end\n" + string.Join("\n", errors));
	}

	/// <summary>Moves a unit to a cell, as setup (its old cell freed, the new one taken).</summary>
	static void Place(BattleUnit u, Cell c)
	{
		u.currentCell.content = CellContent.Walkable;
		u.currentCell.unit = null;
		c.content = u is BattleCharacter ? CellContent.Character : CellContent.Enemy;
		c.unit = u;
		u.currentCell = c;
		u.transform.position = c.worldPosition;
	}

	/// <summary>Whether a cell has cover against a unit shooting at it.</summary>
	static bool Covered(Cell cell, BattleUnit from)
	{
		BattleManager b = BattleManager.instance;
		return b.CoverFrom(cell, b.GetCoverShootingCell(from.currentCell, cell)).cover != Cover.None;
	}

	/// <summary>Makes an ability the only one its owner has ready (the others wait for turn 99).</summary>
	static void Only(EnemyAbility a)
	{
		foreach (EnemyAbility other in a.owner.abilities) other.lastUse = other == a ? 0 : 99;
	}

	/// <summary>Leaves an enemy no ability ready.</summary>
	static void NoAbilities(EnemyAi e)
	{
		foreach (EnemyAbility a in e.abilities) a.lastUse = 99;
	}

	/// <summary>
	/// Hands the turn to the enemies with a's owner the only one in action, a its only ability ready
	/// and its AI switched off; once its turn has begun (its target chosen, or the given one), the
	/// owner uses a as its AI's choice, after a's CanBeUsed agrees (random-gated abilities roll
	/// until they do), and the turn plays out.
	/// </summary>
	void UseInEnemyTurn(EnemyAbility a, BattleUnit target = null)
	{
		EnemyAi e = a.owner;
		Only(a);
		foreach (EnemyAi other in bm.stageEnemies) other.state = other == e ? EnemyAi.EnemyState.Aggressive : EnemyAi.EnemyState.Idle;
		e.aiCLient.enabled = false;
		int turn = bm.currentTurn;
		Do("call InterfaceManager OnSkipTurn");
		for (int i = 0; i < 200 && !e.selectionEffect.activeSelf; i++) Engine.RunFrame();
		Assert.True(e.selectionEffect.activeSelf, e.enemyName + "'s turn did not begin");
		e.PauseAi();
		e.aiCLient.enabled = true;
		if (target != null) e.currentAttackTarget = target;
		int tries = 0;
		while (!a.CanBeUsed()) Assert.True(++tries < 500, a.GetType().Name + " is never ready");
		a.UseAbility();
		TurnBack(turn);
	}

	/// <summary>What a unit's armor lets through of a hit.</summary>
	static int Through(BattleUnit u, int amount)
	{
		return u.armor > 0 ? (int)Mathf.Max(1f, amount - (amount * u.armor * 0.02f + 0.1f)) : amount;
	}

	/// <summary>A unit's health after a hit, from health before.</summary>
	static int After(BattleUnit u, int health, int amount)
	{
		return Mathf.Max(0, health - Through(u, amount));
	}

	static T Ability<T>(EnemyAi e) where T : EnemyAbility { return e.GetComponent<T>(); }


	/// <summary>A free run with a squad of n soldiers, then a generated battle against the kind.</summary>
	void Versus(EnemiesType kind, MissionType mission, int n)
	{
		StartRun(GameManager.GameMode.FreeMode);
		foes = kind;
		System.Action<Character>[] setup = new System.Action<Character>[n];
		for (int i = 0; i < n; i++) setup[i] = Arm(PlayerClass.Soldier, 0);
		GameManager.instance.squad.RemoveRange(n, GameManager.instance.squad.Count - n);
		Recruit(setup);
		GameManager.instance.StartBattle(1, new Result[0], kind, mission);
		Do("wait 8");
	}

	/// <summary>
	/// Walks a soldier to a cell (a right click there) and lets the move play out; a watching
	/// enemy's shot stops a move where it hits, and the soldier then walks on.
	/// </summary>
	void Walk(BattleCharacter s, float x, float z)
	{
		for (int i = 0; i < 2 && s.currentCell != CellAt(x, z) && s.currentTurns > 0; i++)
		{
			Pick(s);
			RightClick(CellAt(x, z));
			Do("wait 3");
		}
		Assert.Same(CellAt(x, z), s.currentCell);
	}

	/// <summary>The map object of that kind still in the battle (null once used up).</summary>
	static T Find<T>() where T : TimedDungeonObject
	{
		return (T)BattleManager.instance.levelObjects.Find(o => o is T);
	}

	/// <summary>A free cell next to c, the east side first.</summary>
	Cell FreeNeighbour(Cell c)
	{
		int[][] sides = { new[] { 1, 0 }, new[] { 0, 1 }, new[] { 0, -1 }, new[] { 1, 1 }, new[] { 1, -1 }, new[] { -1, 0 } };
		foreach (int[] d in sides)
		{
			Cell n = bm.cells[c.x + d[0], c.y + d[1]];
			if (n.content == CellContent.Walkable) return n;
		}
		throw new System.InvalidOperationException("no free cell next to " + c.worldPosition);
	}

	/// <summary>Passes turns (the enemies' too) until the condition holds, at most max turns.</summary>
	void TurnsUntil(System.Func<bool> done, int max)
	{
		for (int i = 0; i < max && !done(); i++) EnemyTurn();
		Assert.True(done());
	}

	/// <summary>Begins an event, as CheckBattleEvents does when it rolls one, and passes a turn.</summary>
	void Start(BattleEvent e)
	{
		bm.currentEvent = e;
		bm.eventExecuted = false;
		EnemyTurn();
		Do("wait 1");
	}

	/// <summary>The living soldiers and the enemies.</summary>
	List<BattleUnit> Units()
	{
		List<BattleUnit> all = new List<BattleUnit>();
		foreach (BattleCharacter c in bm.currentCharacters) if (!c.isDead) all.Add(c);
		foreach (EnemyAi e in bm.stageEnemies) all.Add(e);
		return all;
	}

	/// <summary>Where each mission is fought, by MissionType: an outpost's attack, or the raid of its depot.</summary>
	static readonly string[] outposts = { "Medic outpost", "Assassin outpost", "Medic outpost", "Crian outpost", null, "Terricon outpost" };

	/// <summary>A battle of the mission: survival on its own map, the others on a generated one.</summary>
	void Mission(MissionType mission)
	{
		if (mission == MissionType.Survival)
		{
			StartRun(GameManager.GameMode.Survival);
			Do("wait 8");
		}
		else if (mission == MissionType.KillBoss) Versus(foes, mission, 3);
		else Battle(outposts[(int)mission], mission == MissionType.KillEveryone ? 0 : 1, Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0));
		Assert.Equal(mission, bm.currentMission);
		Assert.True(bm.haveControl);
	}

	/// <summary>Every enemy takes a fatal hit from the first soldier.</summary>
	void KillEnemies()
	{
		foreach (EnemyAi e in bm.stageEnemies.ToArray()) e.Damage(1000, bm.currentCharacters[0]);
		Do("wait 0.5");
	}

	/// <summary>The text of the bleed-out timer over a fallen soldier.</summary>
	static string BleedTimer(BattleCharacter c)
	{
		return c.bleedBar.transform.Find("timer").GetComponent<UILabel>().text;
	}

	[Fact]
	public void E7_EnemyTurn()
	{
		StartGeneratedBattle(Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0));
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi inCover = bm.stageEnemies[0], inOpen = bm.stageEnemies[1];
		Cell coverCell = inCover.currentCell, patrolCell = inOpen.currentCell;
		// Idle enemies let the turn pass, and so does a patrol with no patrol points.
		Assert.Equal(EnemyAi.EnemyState.Idle, inCover.state);
		inOpen.state = EnemyAi.EnemyState.Patrolling;
		EnemyTurn();
		Assert.Equal(1, bm.currentTurn);
		Assert.Same(coverCell, inCover.currentCell);
		Assert.Same(patrolCell, inOpen.currentCell);
		Assert.Equal(0, inOpen.currentTurns);
		Assert.Equal(squad[0].maxHealth * 3, squad[0].currentHealth + squad[1].currentHealth + squad[2].currentHealth);
		// One bandit has left its cover; a soldier's move puts the squad in their sight, and both
		// turn aggressive.
		Place(inOpen, CellAt(9f, 3f));
		RightClick(CellAt(-1f, 3f));
		Do("wait 3");
		Assert.Equal(EnemyAi.EnemyState.Aggressive, inCover.state);
		Assert.Equal(EnemyAi.EnemyState.Aggressive, inOpen.state);
		// Their turn: the one in cover shoots (or watches), the one in the open runs for cover.
		hud.Clear();
		int health = squad[0].currentHealth + squad[1].currentHealth + squad[2].currentHealth;
		Do("call InterfaceManager OnSkipTurn");
		Assert.True(InterfaceManager.instance.enemyTurnLabel.activeSelf);
		Assert.False(bm.haveControl);
		TurnBack(1);
		Assert.Same(coverCell, inCover.currentCell);
		Assert.True(squad[0].currentHealth + squad[1].currentHealth + squad[2].currentHealth < health || hud.Contains("Missed!") || inCover.onOverwatch);
		Assert.NotSame(CellAt(9f, 3f), inOpen.currentCell);
		Assert.True(Covered(inOpen.currentCell, inOpen.currentAttackTarget));
		Assert.Equal(0, inCover.currentTurns + inOpen.currentTurns);
		// The turn comes back to the squad.
		Assert.Equal(2, bm.currentTurn);
		Assert.True(bm.haveControl);
		Assert.False(InterfaceManager.instance.enemyTurnLabel.activeSelf);
		Assert.True(InterfaceManager.instance.newTurnLabel.activeSelf);
		Assert.All(squad, s => Assert.Equal(2, s.currentTurns));
		Assert.Same(squad[0], bm.chosenCharacter);
		NoErrors();
	}

	[Fact]
	public void E7_MeleeEnemiesCloseInAndStrike()
	{
		StartRun(GameManager.GameMode.FreeMode);
		foes = EnemiesType.Swarm;
		Fight(Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0));
		List<EnemyAi> crawlers = new List<EnemyAi>(bm.stageEnemies);
		foreach (EnemyAi c in crawlers) NoAbilities(c);
		RightClick(CellAt(-1f, 3f));
		Do("wait 3");
		hud.Clear();
		int health = 0;
		foreach (BattleCharacter s in bm.currentCharacters) health += s.currentHealth;
		EnemyTurn();
		// Each crawler ran up to the nearest soldier and struck: a hit, a miss or a dodge.
		foreach (EnemyAi c in crawlers)
		{
			Assert.True(bm.GetDistance(c.currentCell, c.currentAttackTarget.currentCell) <= 1);
			Assert.Equal(0, c.currentTurns);
		}
		int after = 0;
		foreach (BattleCharacter s in bm.currentCharacters) after += s.currentHealth;
		int misses = hud.FindAll(t => t == "Missed!" || t == "Dodged!").Count;
		Assert.True(health - after >= (2 - misses) * 9);
		Assert.Equal(1, bm.currentTurn);
		NoErrors();
	}

	[Fact]
	public void BanditAbilities()
	{
		Versus(EnemiesType.Bandits, MissionType.KillEveryone, 2);
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi a = bm.stageEnemies[0], b = bm.stageEnemies[1];
		// The two soldiers run up to the field's covers, next to the bandits behind them.
		RightClick(CellAt(9f, -1f));
		Do("wait 3");
		Pick(squad[1]);
		RightClick(CellAt(9f, 1f));
		Do("wait 3");
		Assert.Equal(EnemyAi.EnemyState.Aggressive, b.state);
		// Grenade (once): with its targets in cover, the bandit's AI throws it between them: 50 to
		// all within a cell.
		EnemyGrenade grenade = Ability<EnemyGrenade>(b);
		Only(grenade);
		a.state = EnemyAi.EnemyState.Idle;
		int hp0 = squad[0].currentHealth, hp1 = squad[1].currentHealth;
		EnemyTurn();
		Assert.Equal(After(squad[0], hp0, 50), squad[0].currentHealth);
		Assert.Equal(After(squad[1], hp1, 50), squad[1].currentHealth);
		Assert.Equal(0, grenade.grenadesAmount);
		Assert.False(grenade.CanBeUsed());
		// First aid: only below 70% of health; it heals 15 and the bandit acts on.
		EnemyFirstAid aid = Ability<EnemyFirstAid>(a);
		Assert.False(aid.CanBeUsed());
		a.currentHealth = 10;
		int turn = bm.currentTurn;
		UseInEnemyTurn(aid);
		Assert.Equal(25, a.currentHealth);
		Assert.Equal(turn + aid.cooldown, aid.lastUse);
		NoErrors();
	}

	/// <summary>F7: the queen, the psi leader and the drone leader each earn their achievement when they fall.</summary>
	[Theory]
	[InlineData(EnemiesType.Swarm, 7)]
	[InlineData(EnemiesType.PsiAnomaly, 8)]
	[InlineData(EnemiesType.Robots, 9)]
	public void F7_BossAchievements(EnemiesType kind, int achievement)
	{
		Versus(kind, MissionType.KillBoss, 2);
		EnemyAi boss = bm.stageEnemies.Find(e => e.bossAchievement > 0);
		boss.Damage(1000, bm.currentCharacters[0]);
		Do("wait 1");
		Assert.Contains(achievement, SteamManager.Instance.achievements);
	}

	[Fact]
	public void BanditLeaderAbilities()
	{
		Versus(EnemiesType.Bandits, MissionType.KillBoss, 2);
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi boss = bm.stageEnemies[0];
		Assert.Equal("Bandit leader", boss.enemyName);
		// Rocket salvo: one turn the leader marks where each soldier stands...
		Pick(squad[1]);
		RightClick(CellAt(3f, 3f));
		Do("wait 3");
		EnemyCrianMinigunAttack salvo = Ability<EnemyCrianMinigunAttack>(boss);
		int hp0 = squad[0].currentHealth, hp1 = squad[1].currentHealth;
		UseInEnemyTurn(salvo);
		Assert.Equal(hp0, squad[0].currentHealth);
		Assert.Equal(hp1, squad[1].currentHealth);
		// ...the next, a rocket lands on each mark: 80 to whoever is still within a cell of it.
		Pick(squad[0]);
		RightClick(CellAt(-1f, 5f));
		Do("wait 3");
		UseInEnemyTurn(salvo);
		Assert.Equal(hp0, squad[0].currentHealth);
		Assert.Equal(After(squad[1], hp1, 80), squad[1].currentHealth);
		Assert.Equal(bm.currentTurn - 1 + salvo.cooldown, salvo.lastUse);
		// War scream (a chance in four): +5 armor and +10 damage for 3 turns to allies within 8
		// units, the leader too.
		int armor = boss.armor, damage = boss.basicWeaponDamage;
		UseInEnemyTurn(Ability<EnemyWarscream>(boss));
		Assert.Contains(boss.effects, e => e.name == "warscream");
		Assert.Equal(armor + 5, boss.armor);
		Assert.Equal(damage + 10, boss.basicWeaponDamage);
		// Rage, below 40% of health (a chance in two): it heals 10 now and 10 a turn, +15 damage,
		// and the leader acts on.
		EnemyRage rage = Ability<EnemyRage>(boss);
		Assert.False(rage.CanBeUsed());
		boss.currentHealth = 100;
		UseInEnemyTurn(rage);
		Assert.Equal(110, boss.currentHealth);
		Assert.Contains(boss.effects, e => e.name == "enrage");
		Assert.Equal(damage + 25, boss.basicWeaponDamage);
		NoErrors();
	}

	[Fact]
	public void FederationAbilities()
	{
		Versus(EnemiesType.Police, MissionType.KillEveryone, 2);
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi a = bm.stageEnemies[0], b = bm.stageEnemies[1];
		// Shield: +10 armor for 2 turns, a cell less of movement.
		int armor = a.armor, speed = a.movementSpeed;
		UseInEnemyTurn(Ability<EnemyShield>(a));
		Assert.Contains(a.effects, e => e.name == "armor");
		Assert.Equal(armor + 10, a.armor);
		Assert.Equal(speed - 1, a.movementSpeed);
		// Taser (2 charges): the nearest soldier within 10 units takes 10 and is slowed by 2 cells.
		Pick(squad[1]);
		RightClick(CellAt(5f, 1f));
		Do("wait 3");
		EnemyShockImmobilize taser = Ability<EnemyShockImmobilize>(b);
		int hp1 = squad[1].currentHealth;
		speed = squad[1].movementSpeed;
		UseInEnemyTurn(taser);
		Assert.Equal(After(squad[1], hp1, 10), squad[1].currentHealth);
		Assert.Equal(speed - 2, squad[1].movementSpeed);
		Assert.Contains(squad[1].effects, e => e.name == "Shock");
		Assert.Equal(1, taser.shocksAmount);
		// Shock baton: a soldier next to the trooper is stunned.
		Pick(squad[1]);
		RightClick(CellAt(11f, 3f));
		Do("wait 3");
		UseInEnemyTurn(Ability<EnemyShockStun>(b), squad[1]);
		Assert.True(squad[1].isStunned);
		Assert.Equal(0, squad[1].currentTurns);
		// Gravity grenade: 10 to every soldier within 3 cells of where it lands (and a stun half the
		// time).
		Pick(squad[0]);
		RightClick(CellAt(5f, 3f));
		Do("wait 3");
		int hp0 = squad[0].currentHealth;
		hp1 = squad[1].currentHealth;
		UseInEnemyTurn(Ability<EnemyGravityGrenade>(a));
		Assert.Equal(After(squad[0], hp0, 10), squad[0].currentHealth);
		Assert.Equal(After(squad[1], hp1, 10), squad[1].currentHealth);
		NoErrors();
	}

	[Fact]
	public void FederationCrusaderAbilities()
	{
		Versus(EnemiesType.Police, MissionType.KillBoss, 2);
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyCrusader boss = (EnemyCrusader)bm.stageEnemies[0];
		Assert.Equal("Federation crusader", boss.enemyName);
		// Block, with nobody within 6 units: blows from in front are blocked, others land.
		EnemyBlock block = Ability<EnemyBlock>(boss);
		UseInEnemyTurn(block);
		Assert.True(boss.isInBlock);
		int health = boss.currentHealth;
		hud.Clear();
		boss.Damage(20, squad[0]);
		Assert.Equal(health, boss.currentHealth);
		Assert.Contains("blocked", hud);
		boss.Damage(20, null);
		Assert.Equal(After(boss, health, 20), boss.currentHealth);
		// The next use ends the block, and the crusader acts on.
		UseInEnemyTurn(block);
		Assert.False(boss.isInBlock);
		Assert.Equal(bm.currentTurn - 1 + block.cooldown, block.lastUse);
		// Sword throw: one turn he aims between the soldiers, the next the sword flies 24 units that
		// way and back: 80 to each soldier it passes. Aiming blocks the block.
		EnemyThrowSword sword = Ability<EnemyThrowSword>(boss);
		int hp0 = squad[0].currentHealth, hp1 = squad[1].currentHealth;
		UseInEnemyTurn(sword);
		Assert.True(sword.haveSpot);
		Assert.True(sword.jumpArrow.activeSelf);
		Assert.False(block.CanBeUsed());
		Assert.Equal(hp0, squad[0].currentHealth);
		UseInEnemyTurn(sword);
		Assert.False(sword.haveSpot);
		Assert.Equal(After(squad[0], hp0, 80), squad[0].currentHealth);
		Assert.Equal(After(squad[1], hp1, 80), squad[1].currentHealth);
		NoErrors();
	}

	[Fact]
	public void SwarmAbilities()
	{
		Versus(EnemiesType.Swarm, MissionType.KillEveryone, 3);
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi a = bm.stageEnemies[0], b = bm.stageEnemies[1];
		// Acid spit, the crawler's AI's first choice: a pool of acid 5 cells wide where two soldiers
		// stand together: -2 cells of movement and 10 a turn while in it.
		RightClick(CellAt(-1f, 3f));
		Do("wait 3");
		Only(Ability<EnemyAcidSpit>(a));
		b.state = EnemyAi.EnemyState.Idle;
		int speed = squad[1].movementSpeed;
		EnemyTurn();
		Assert.Contains(bm.areaEffects, e => e.effect.name == "AcidSlow" && e.effect.damageOnTurn == 10);
		Assert.Contains(squad[1].effects, e => e.name == "AcidSlow");
		Assert.Equal(speed - 2, squad[1].movementSpeed);
		// Blood suck, within 5 cells: 30% of the soldier's health, and the crawler heals as much.
		Pick(squad[2]);
		RightClick(CellAt(5f, -3f));
		Do("wait 3");
		b.currentHealth = 5;
		int hp = squad[2].currentHealth;
		UseInEnemyTurn(Ability<EnemyBloodSuckStart>(b), squad[2]);
		Assert.Equal(After(squad[2], hp, 30), squad[2].currentHealth);
		Assert.Equal(35, b.currentHealth);
		// Its victim dead, the crawler lets go.
		squad[2].Damage(1000, b);
		EnemyBloodSuckEnd end = Ability<EnemyBloodSuckEnd>(b);
		UseInEnemyTurn(end, squad[2]);
		Assert.False(end.startScript.isSucking);
		Assert.False(end.CanBeUsed());
		// A crawler leaves a cloud of acid where it dies: 8 a turn for 5 turns.
		a.Damage(1000, squad[0]);
		Assert.Contains(bm.areaEffects, e => e.effect.name == "AcidSlow" && e.effect.damageOnTurn == 8 && e.area.Contains(a.currentCell));
		NoErrors();
	}

	[Fact]
	public void SwarmQueenAbilities()
	{
		Versus(EnemiesType.Swarm, MissionType.KillBoss, 3);
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi boss = bm.stageEnemies[0];
		Assert.Equal("Swarm queen", boss.enemyName);
		// Larvae: difficulty (1 to 4) + 1 of them crawl out next to the queen and join the fight.
		UseInEnemyTurn(Ability<EnemyLarvaCreate>(boss));
		List<EnemyAi> larvae = bm.stageEnemies.FindAll(e => e.enemyName == "Larva");
		Assert.Equal(2, larvae.Count);
		Assert.All(larvae, l => Assert.Equal(EnemyAi.EnemyState.Aggressive, l.state));
		Assert.All(larvae, l => Assert.Same(l, l.currentCell.unit));
		// Leap: one turn the queen marks a spot between two soldiers, the next she lands there: a
		// stun and 50 to every soldier within 3 cells.
		Pick(squad[2]);
		RightClick(CellAt(9f, 5f));
		Do("wait 3");
		EnemyJumpAttack jump = Ability<EnemyJumpAttack>(boss);
		UseInEnemyTurn(jump);
		Assert.True(jump.haveSpot);
		int hp0 = squad[0].currentHealth, hp1 = squad[1].currentHealth, hp2 = squad[2].currentHealth;
		UseInEnemyTurn(jump);
		Assert.False(jump.haveSpot);
		Assert.Equal(After(squad[0], hp0, 50), squad[0].currentHealth);
		Assert.Equal(After(squad[1], hp1, 50), squad[1].currentHealth);
		Assert.Equal(hp2, squad[2].currentHealth);
		Assert.True(squad[0].isStunned && squad[1].isStunned);
		Assert.True(bm.GetDistance(boss.currentCell, squad[0].currentCell) <= 3);
		// A larva next to a soldier bursts: 50 to all within 2 cells, and it dies.
		EnemyAi larva = larvae[0];
		Place(larva, CellAt(11f, 5f));
		UseInEnemyTurn(Ability<EnemySuicideExplosion>(larva), squad[2]);
		Assert.Equal(After(squad[2], hp2, 50), squad[2].currentHealth);
		Assert.True(larva.isDead);
		Assert.DoesNotContain(larva, bm.stageEnemies);
		NoErrors();
	}

	[Fact]
	public void PsiAbilities()
	{
		Versus(EnemiesType.PsiAnomaly, MissionType.KillEveryone, 2);
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi a = bm.stageEnemies[0], b = bm.stageEnemies[1];
		// Psi lightning at a soldier next to the wraith (a sure hit): it jumps to every soldier
		// within 7 units of the last one struck, 12 and psi pressure each.
		RightClick(CellAt(9f, -3f));
		Do("wait 3");
		Pick(squad[1]);
		RightClick(CellAt(11f, -3f));
		Do("wait 3");
		int hp0 = squad[0].currentHealth, hp1 = squad[1].currentHealth;
		UseInEnemyTurn(Ability<EnemyPsiLightning>(a), squad[1]);
		Assert.Equal(After(squad[0], hp0, 12), squad[0].currentHealth);
		Assert.Equal(After(squad[1], hp1, 12), squad[1].currentHealth);
		Assert.True(squad[0].psiSumm > 0 && squad[1].psiSumm > 0);
		// Psi suppression: 15 and 60 psi pressure, no roll.
		hp0 = squad[0].currentHealth;
		int psi = squad[0].psiSumm;
		UseInEnemyTurn(Ability<EnemyPsiSupression>(b), squad[0]);
		Assert.Equal(After(squad[0], hp0, 15), squad[0].currentHealth);
		Assert.True(squad[0].psiSumm >= psi + 50 || squad[0].psiSumm < 0);
		// Psi shield (half the time): +9 armor for 2 turns on the first ally within 10 units.
		int armor = b.armor;
		UseInEnemyTurn(Ability<EnemyPsiShield>(a));
		Assert.Contains(b.effects, e => e.name == "PsiShield");
		Assert.Equal(armor + 9, b.armor);
		// Psi healing: 20 to the most hurt ally within 10 units.
		b.currentHealth = 20;
		UseInEnemyTurn(Ability<EnemyPsiHealing>(a));
		Assert.Equal(40, b.currentHealth);
		NoErrors();
	}

	[Fact]
	public void PsiLeaderAbilities()
	{
		Versus(EnemiesType.PsiAnomaly, MissionType.KillBoss, 2);
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi boss = bm.stageEnemies[0];
		Assert.Equal("Psi wraith leader", boss.enemyName);
		// Tentacles rise on free cells around the leader.
		List<EnemyAi> tentacles = bm.stageEnemies.FindAll(e => e.enemyName == "Tentacle");
		Assert.InRange(tentacles.Count, 1, 4);
		Assert.All(tentacles, t => Assert.True(bm.GetDistance(t.currentCell, boss.currentCell) <= 1 && t.currentCell.unit == t));
		// Lightning blast: one turn it marks the soldier's cell, the next it strikes the cell: twice
		// the weapon's damage to whoever stands there.
		RightClick(CellAt(5f, 5f));
		Do("wait 3");
		EnemyLightningBlast blast = Ability<EnemyLightningBlast>(boss);
		int hp0 = squad[0].currentHealth;
		UseInEnemyTurn(blast, squad[0]);
		Assert.Equal(hp0, squad[0].currentHealth);
		UseInEnemyTurn(blast, squad[0]);
		Assert.Equal(After(squad[0], hp0, 2 * boss.basicWeaponDamage), squad[0].currentHealth);
		// Teleport: next to a soldier it picks as its target, then it acts on; then it cools down.
		EnemyTeleport teleport = Ability<EnemyTeleport>(boss);
		UseInEnemyTurn(teleport, squad[1]);
		Assert.True(bm.GetDistance(boss.currentCell, boss.currentAttackTarget.currentCell) <= 1);
		Assert.Same(boss, boss.currentCell.unit);
		Assert.True(bm.currentTurn < teleport.lastUse);
		// Psi burst, with the target next to it: 50 and psi pressure to all within 2 cells.
		BattleUnit target = boss.currentAttackTarget;
		int hp = target.currentHealth;
		UseInEnemyTurn(Ability<EnemyPsiExplosion>(boss), target);
		Assert.Equal(After(target, hp, 50), target.currentHealth);
		// A tentacle hurls a psi rock at a soldier within 8 cells, and crumbles.
		EnemyAi tentacle = tentacles[0];
		Place(squad[1], CellAt(9f, 3f));
		UseInEnemyTurn(Ability<EnemyRockSuicide>(tentacle), squad[1]);
		Assert.True(tentacle.isDead);
		Assert.DoesNotContain(tentacle, bm.stageEnemies);
		Assert.False(Ability<EnemyRockSuicide>(tentacle).modelD.activeSelf);
		NoErrors();
	}

	[Fact]
	public void RobotAbilities()
	{
		Versus(EnemiesType.Robots, MissionType.KillEveryone, 2);
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi a = bm.stageEnemies[0], b = bm.stageEnemies[1];
		// Rocket salvo (once), at two soldiers in its line of fire: 50 to all within 3 cells.
		RightClick(CellAt(5f, 5f));
		Do("wait 3");
		Pick(squad[1]);
		RightClick(CellAt(5f, 3f));
		Do("wait 3");
		EnemyRockets rockets = Ability<EnemyRockets>(b);
		int hp0 = squad[0].currentHealth, hp1 = squad[1].currentHealth;
		UseInEnemyTurn(rockets);
		Assert.Equal(After(squad[0], hp0, 50), squad[0].currentHealth);
		Assert.Equal(After(squad[1], hp1, 50), squad[1].currentHealth);
		Assert.Equal(0, rockets.rocketsAmount);
		// Repair: 20 to the most hurt ally in reach (next to it; else the drone goes there first).
		b.currentHealth = 40;
		UseInEnemyTurn(Ability<EnemyRepair>(a));
		Assert.Equal(60, b.currentHealth);
		// Laser pull: a soldier 6 to 16 units away is dragged next to the drone.
		UseInEnemyTurn(Ability<EnemyLaserPull>(a));
		Assert.True(squad.Exists(s => bm.GetDistance(s.currentCell, a.currentCell) <= 1 && s.currentCell.unit == s));
		NoErrors();
	}

	[Fact]
	public void RobotLeaderAbilities()
	{
		Versus(EnemiesType.Robots, MissionType.KillBoss, 2);
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi boss = bm.stageEnemies[0];
		Assert.Equal("Combat drone leader", boss.enemyName);
		// Burning ground: fire (20 a turn) under 1 to 3 of the soldiers in its sight within 10 cells.
		RightClick(CellAt(5f, 5f));
		Do("wait 3");
		UseInEnemyTurn(Ability<EnemyBurnGround>(boss));
		Assert.Contains(bm.areaEffects, e => e.effect.name == "Fire" && e.effect.damageOnTurn == 20);
		Assert.Contains(squad, s => s.effects.Exists(e => e.name == "Fire"));
		// Armor plating: +10 armor for 2 turns, a cell less of movement.
		int armor = boss.armor;
		UseInEnemyTurn(Ability<EnemyShield>(boss));
		Assert.Equal(armor + 10, boss.armor);
		NoErrors();
	}

	[Fact]
	public void E8_DungeonObjects()
	{
		// The raid of the medics' depot: the survivors are to be saved.
		Battle("Medic outpost", 1, Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0));
		Assert.Equal(3, bm.savedType);
		Assert.Contains("objectives: Save all people  /  People remaining: 1", ScreenText);
		GameManager gm = GameManager.instance;
		gm.currentEnergy = 20;
		List<BattleCharacter> squad = bm.currentCharacters;
		DataTerminal terminal = Find<DataTerminal>();
		Assert.Equal("3", terminal.timerLeft.text);
		// The healing plant: full health, then 10 a turn, +3 armor, +5 damage, a cell of movement.
		int armor = squad[2].armor, speed = squad[2].movementSpeed;
		Walk(squad[2], -1f, -5f);
		Assert.Contains(squad[2].effects, e => e.name == "PlantRegeneration" && e.healOnTurn == 10);
		Assert.Equal(armor + 3, squad[2].armor);
		Assert.Equal(speed + 1, squad[2].movementSpeed);
		Assert.Null(Find<HealingPlant>());
		// The healing capsule: +50 health, and full health.
		int max = squad[2].maxHealth;
		Walk(squad[2], -3f, -5f);
		Assert.Equal(max + 50, squad[2].maxHealth);
		Assert.Equal(max + 50, squad[2].currentHealth);
		// The battery: 6 to 11 ship energy.
		Walk(squad[1], 1f, -5f);
		Do("wait 1");
		Assert.InRange(gm.currentEnergy, 26, 31);
		Assert.Equal(gm.currentEnergy + "/" + gm.GetMaxEnergy(), gm.energyLabel.text);
		// The loot crate: 1 to 3 items for the battle's loot.
		Walk(squad[1], -5f, -5f);
		Do("wait 1");
		Assert.InRange(bm.loot.Count, 1, 3);
		// The cannon, used from a cell next to it, fires once at the first bandit in its sight (20 x
		// 1.25 per difficulty, if it hits) and is gone; its cell is free again.
		int shot = (int)(Find<NeutralCannon>().damageKoef * gm.currentDifficulty * 1.25f);
		hud.Clear();
		int enemies = bm.stageEnemies[0].currentHealth + bm.stageEnemies[1].currentHealth;
		Walk(squad[0], 3f, -1f);
		Do("wait 2");
		int dealt = enemies - bm.stageEnemies[0].currentHealth - bm.stageEnemies[1].currentHealth;
		Assert.True(dealt == shot || (dealt == 0 && hud.Contains("Missed!")));
		Assert.Null(Find<NeutralCannon>());
		Assert.Equal(CellContent.Walkable, CellAt(5f, -1f).content);
		// The training protocol: the soldiers within 3.5 units will get a trait after the battle.
		Walk(squad[0], 5f, -5f);
		Do("wait 1");
		Assert.Equal(new List<int> { squad[0].charact.id }, bm.traitsAssignedChars);
		Assert.Equal(new List<bool> { true }, bm.isTraitsPositive);
		// The plant, the capsule and the crate count as objects activated (the victory window shows it).
		Assert.Equal(3, bm.objectsActivated);
		// Every action spent, the turn passes. The terminal, seen, counts down; used, it gives 45 to
		// 80 experience.
		TurnBack(0);
		Assert.Equal(1, bm.currentTurn);
		Assert.Equal("2", terminal.timerLeft.text);
		int exp = bm.addedExp;
		Walk(squad[1], 3f, -5f);
		Do("wait 1");
		Assert.InRange(bm.addedExp - exp, 45, 80);
		NoErrors();
	}

	[Fact]
	public void E8_SwitchesAndHazards()
	{
		foes = EnemiesType.Bandits;
		Battle("Medic outpost", 1, Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0, -1, new[] { 0 }), Arm(PlayerClass.Soldier, 0));
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi a = bm.stageEnemies[0], b = bm.stageEnemies[1];
		// The bridge switch extends the bridge over the gap.
		Assert.Equal(CellContent.Unwalkable, CellAt(-3f, 5f).content);
		Walk(squad[0], -5f, 3f);
		Assert.Equal(CellContent.Walkable, CellAt(-3f, 5f).content);
		Assert.True(Find<ActivatableBridge>().bridge.activeSelf);
		// The laser switch fires the laser over two cells: a soldier walking in stops there and
		// burns 10 a turn per difficulty.
		Walk(squad[2], -3f, 5f);
		Walk(squad[0], -3f, 3f);
		Assert.Contains(bm.areaEffects, e => e.effect.name == "Laser Damage" && e.area.Contains(CellAt(-1f, 5f)));
		Pick(squad[2]);
		RightClick(CellAt(1f, 5f));
		Do("wait 3");
		Assert.Same(CellAt(-1f, 5f), squad[2].currentCell);
		Assert.Contains(squad[2].effects, e => e.name == "Laser Damage");
		// A grenade on the barrel: it blows up, 50 to everyone within 6.5 units.
		int hpA = a.currentHealth, hpB = b.currentHealth;
		Walk(squad[1], 1f, 3f);
		Act(ChosenAction.ThrowGrenade);
		Click(CellAt(15f, 3f));
		Do("wait 4");
		Assert.DoesNotContain(bm.neutralTargets, n => n is ExplodingBarrel);
		Assert.True(hpA - a.currentHealth >= 50 && hpB - b.currentHealth >= 50);
		int hp2 = squad[2].currentHealth;
		TurnBack(0);
		Assert.Equal(1, bm.currentTurn);
		Assert.True(squad[2].currentHealth <= After(squad[2], hp2, (int)(GameManager.instance.currentDifficulty * 10f)));
		// The switch again: the bridge folds, and whoever stands on it falls to death.
		Walk(squad[2], -3f, 5f);
		Assert.DoesNotContain(squad[2].effects, e => e.name == "Laser Damage");
		Walk(squad[0], -5f, 1f);
		Walk(squad[0], -5f, 3f);
		Assert.Equal(CellContent.Unwalkable, CellAt(-3f, 5f).content);
		Assert.True(squad[2].isDead);
		NoErrors();
	}

	[Fact]
	public void E8_DepotMine()
	{
		// These dice place an enemy within 5 units of the field's cell (-3, 5), where a mine would go off at once.
		Random.InitState(9);
		Battle("Medic outpost", 1);
		// The first turn: the mine in the storage is there, and no enemy was hurt.
		Assert.Contains(bm.neutralTargets, n => n is NeutralMine);
		Assert.All(bm.stageEnemies, e => Assert.Equal(e.maxHealth, e.currentHealth));
		// The mine goes off as a soldier comes within 5 units: 50 to all that near.
		KillEnemies();
		BattleCharacter s = bm.currentCharacters[0];
		int hp = s.currentHealth;
		Walk(s, 9f, 3f);
		Assert.Contains(bm.neutralTargets, n => n is NeutralMine);
		EnemyTurn();
		Walk(s, 21f, 1f);
		Assert.DoesNotContain(bm.neutralTargets, n => n is NeutralMine);
		Assert.Equal(After(s, hp, 50), s.currentHealth);
		NoErrors();
	}

	[Fact]
	public void E8_BlackHoleAndEnemyLoot()
	{
		// The black hole generator at point blank (Sharp sight and skill 10 make it a sure hit).
		StartRun(GameManager.GameMode.FreeMode);
		GameManager gm = GameManager.instance;
		gm.squad.RemoveRange(1, gm.squad.Count - 1);
		Recruit(new[] { Arm(PlayerClass.Soldier, 18, -1, new[] { 10 }, Trait.SharpSight) });
		FightAt("Medic outpost", 0);
		BattleCharacter soldier = bm.currentCharacters[0];
		EnemyAi a = bm.stageEnemies[0], b = bm.stageEnemies[1];
		Place(soldier, FreeNeighbour(a.currentCell));
		Cell bCell = b.currentCell;
		Click(a.currentCell);
		Do("key Confirm", "wait 4");
		// The black hole opens where the bolt hits: the other bandit, 2.1 to 10 units off, is
		// pulled a cell in, and every enemy within 3.5 units takes 25 (the bolt itself 20).
		Assert.Equal(a.maxHealth - 20 - 25, a.currentHealth);
		Assert.Equal(b.maxHealth - 25, b.currentHealth);
		Assert.NotSame(bCell, b.currentCell);
		Assert.True(b.currentCell.unit == b && bCell.unit == null);
		Assert.True(Vector3.Distance(b.currentCell.worldPosition, a.currentCell.worldPosition) < Vector3.Distance(bCell.worldPosition, a.currentCell.worldPosition));
		// Rare enemies drop loot as they die: up to 2 finds each, 6 to 9 credits or an item. With
		// reinforcements in, six rare bandits fall.
		for (int i = 0; i < 2; i++) GeneratedBattleManager.gInstance.SpawnEnemies(EnemiesType.Bandits);
		Assert.Equal(6, bm.stageEnemies.Count);
		int money = gm.currentMoney;
		hud.Clear();
		foreach (EnemyAi e in bm.stageEnemies.ToArray())
		{
			e.isRare = true;
			e.Damage(1000, soldier);
		}
		Do("wait 1");
		int credits = gm.currentMoney - money;
		List<string> drops = hud.FindAll(t => t.EndsWith(" credits"));
		int sum = 0;
		for (int i = 0; i < drops.Count; i += 2)
		{
			Assert.InRange(int.Parse(drops[i].Trim('+').Split(' ')[0]), 6, 9);
			sum += int.Parse(drops[i].Trim('+').Split(' ')[0]);
		}
		Assert.Equal(sum, credits);
		Assert.InRange(drops.Count / 2 + bm.loot.Count, 1, 12);
		NoErrors();
	}

	static int Count<T>() where T : Object { return Object.FindObjectsOfType<T>().Length; }

	[Fact]
	public void E8_NeutralUnitsAct()
	{
		Battle("Medic outpost", 0, Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0));
		// A mad turret of the ship's defense systems (brought by that event) shoots the first enemy
		// within 8 cells in its sight, each enemy turn: 20 + 8 per difficulty.
		Start(BattleEvent.ShipDefenseSystems);
		FriendlyTurret turret = (FriendlyTurret)bm.neutralTargets.Find(n => n is FriendlyTurret);
		Assert.True(turret.isAggro);
		int health = bm.stageEnemies[0].currentHealth + bm.stageEnemies[1].currentHealth;
		hud.Clear();
		bm.currentEvent = BattleEvent.None;
		EnemyTurn();
		int dealt = health - bm.stageEnemies[0].currentHealth - bm.stageEnemies[1].currentHealth;
		Assert.True(dealt >= (int)(20f + GameManager.instance.currentDifficulty * 8f) || hud.Contains("Missed!"));
		// A wild beast wakes when anyone comes within 6 units, then walks up to whoever is nearest
		// and strikes.
		Start(BattleEvent.WildFauna);
		bm.currentEvent = BattleEvent.None;
		NeutralAI beast = (NeutralAI)bm.neutralTargets.Find(n => n is NeutralAI);
		Assert.False(beast.isAggro);
		BattleCharacter soldier = bm.currentCharacters[0];
		Place(soldier, CellAt(beast.currentCell.worldPosition.x - 8f, beast.currentCell.worldPosition.z));
		Do("wait 1");
		Assert.False(beast.isAggro);
		Place(soldier, CellAt(beast.currentCell.worldPosition.x - 4f, beast.currentCell.worldPosition.z));
		Do("wait 1");
		Assert.True(beast.isAggro);
		health = soldier.currentHealth;
		hud.Clear();
		EnemyTurn();
		Assert.Same(soldier, beast.currentAttackTarget);
		Assert.True(bm.GetDistance(beast.currentCell, soldier.currentCell) <= 1);
		Assert.True(soldier.currentHealth < health || hud.Contains("Missed!"));
		NoErrors();
	}

	[Fact]
	public void E9_BattleEvents()
	{
		// From turn 3, at difficulty 1.2 or more (the crians' outpost lies far enough east), an event
		// may begin (15% a turn): in their depot (map type 3), a terrorist attack, an artifact, a
		// solar flare or militia.
		Battle("Crian outpost", 1, Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0));
		Assert.Equal(3, bm.savedType);
		// The squad stands it all (what the events do to it is seen on the enemies).
		foreach (BattleCharacter c in bm.currentCharacters) c.invincible = true;
		TurnsUntil(() => bm.currentEvent != BattleEvent.None, 40);
		Assert.True(bm.currentTurn > 2);
		Assert.Contains(bm.currentEvent, new[] { BattleEvent.TerroristAttack, BattleEvent.AncientArtifact, BattleEvent.SolarFlare, BattleEvent.Militia });
		Do("wait 1");
		Assert.Equal(Vector3.zero, bm.battleEventWindow.transform.localPosition);
		string[] names = { "", "Ship defense systems", "Solar flare", "Seismic activity", "Wild fauna", "Terrorist attack", "Militia", "Space anomaly", "Ancient artifact", "Poisonous cloud" };
		Assert.Contains("BattleEventWindow/name: " + names[(int)bm.currentEvent], ScreenText);
		int artifacts = Count<NeutralArtifact>(), clouds = System.Array.FindAll(Object.FindObjectsOfType<NeutralArtifact>(), n => n.isCloud).Length;
		Start(BattleEvent.AncientArtifact);
		Start(BattleEvent.PoisonousCloud);
		Assert.Equal(artifacts + 2, Count<NeutralArtifact>());
		Assert.Equal(clouds + 1, System.Array.FindAll(Object.FindObjectsOfType<NeutralArtifact>(), n => n.isCloud).Length);
		// The solar flare burns a unit in four each turn: 3 to 5, and 3 a turn for 2 turns.
		Start(BattleEvent.SolarFlare);
		Assert.True(GameObject.Find("SolarFlare(Clone)") != null);
		foreach (EnemyAi u in bm.stageEnemies) if (u.effects.Exists(e => e.name == "Burning")) Assert.True(u.currentHealth < u.maxHealth);
		// The earthquake makes a unit in four dizzy: -30 accuracy, -2 movement.
		Dictionary<BattleUnit, int> speeds = new Dictionary<BattleUnit, int>();
		foreach (BattleUnit u in Units()) speeds[u] = u.movementSpeed;
		Start(BattleEvent.SeismicActivity);
		foreach (BattleUnit u in Units())
			if (speeds.ContainsKey(u)) Assert.Equal(speeds[u] - (u.effects.Exists(e => e.name == "Dizzy") ? 2 : 0), u.movementSpeed);
		// The space anomaly moves a unit in seven to a random free cell; every unit holds its cell.
		Start(BattleEvent.SpaceAnomaly);
		foreach (BattleUnit u in Units()) Assert.Same(u, u.currentCell.unit);
		// What the events bring on would soon see the bandits off: from here they stand it all.
		foreach (EnemyAi e in bm.stageEnemies) e.invincible = true;
		// Each event at work, from the next turn on: mines (one at each event spot; it goes off at
		// once if anyone stands within 5 units), militia (below difficulty 1.5, one on each event
		// spot), mad turrets, wild beasts.
		Start(BattleEvent.TerroristAttack);
		Assert.True(bm.neutralTargets.Exists(n => n is NeutralMine) || GameObject.Find("explosion(Clone)") != null);
		Start(BattleEvent.Militia);
		Assert.Single(bm.neutralTargets.FindAll(n => n.objectName == "Militia"));
		Start(BattleEvent.ShipDefenseSystems);
		Assert.Contains(bm.neutralTargets, n => n is FriendlyTurret && !((FriendlyTurret)n).friendly);
		Start(BattleEvent.WildFauna);
		Assert.Contains(bm.neutralTargets, n => n is NeutralAI && n.objectName == "Wild beast");
		NoErrors();
	}

	[Fact]
	public void E9_GateFight()
	{
		// Forcing an alliance gate, midway across the map, is a battle of map type 6 with one of the
		// four missions and its objectives.
		Battle("Gate 26", 1, Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0));
		Assert.Equal(6, bm.savedType);
		Assert.Contains(bm.currentMission, new[] { MissionType.Defense, MissionType.SavePeople, MissionType.InteractWithCrates, MissionType.DestroyObject });
		Assert.Contains("BattlePanel/objectives: ", ScreenText);
		NoErrors();
	}

	/// <summary>Every mission a battle can have.</summary>
	public static readonly TheoryData<MissionType> missions = new TheoryData<MissionType> { MissionType.KillEveryone, MissionType.Defense,
		MissionType.SavePeople, MissionType.InteractWithCrates, MissionType.KillBoss, MissionType.DestroyObject, MissionType.Survival };

	[Theory]
	[MemberData(nameof(missions))]
	public void E9_MissionWinRule(MissionType mission)
	{
		Mission(mission);
		switch (mission)
		{
			case MissionType.KillEveryone:
				// Won when the last enemy falls.
				bm.stageEnemies[0].Damage(1000, bm.currentCharacters[0]);
				Assert.False(bm.ended);
				Assert.Contains("objectives: Kill all enemies  / Enemies remaining: 1", ScreenText);
				KillEnemies();
				break;
			case MissionType.KillBoss:
				// The boss alone; won when it falls.
				Assert.Single(bm.stageEnemies);
				Assert.Contains("objectives: Kill the boss", ScreenText);
				KillEnemies();
				break;
			case MissionType.Defense:
				// Waves come on turns 2 and 4 (and 6 above difficulty 2); won once they are beaten,
				// from turn 4 on.
				Assert.Empty(bm.stageEnemies);
				Assert.Contains("objectives: Defeat enemy waves  / Waves remaining: 2", ScreenText);
				EnemyTurn();
				Assert.Empty(bm.stageEnemies);
				hud.Clear();
				EnemyTurn();
				Assert.Contains("New wave spawned!", hud);
				Assert.NotEmpty(bm.stageEnemies);
				Assert.All(bm.stageEnemies, e => Assert.Equal(EnemyAi.EnemyState.Aggressive, e.state));
				KillEnemies();
				Assert.False(bm.ended);
				TurnsUntil(() => bm.currentTurn == 4, 2);
				Assert.NotEmpty(bm.stageEnemies);
				KillEnemies();
				break;
			case MissionType.SavePeople:
			case MissionType.InteractWithCrates:
				// Won once each survivor (or case) at the objective spots is reached; the enemies'
				// fall does not end it.
				Assert.Single(bm.objectivesObjects);
				Assert.Contains(mission == MissionType.SavePeople ? "People remaining: 1" : "Items remaining: 1", ScreenText);
				KillEnemies();
				Assert.False(bm.ended);
				Place(bm.currentCharacters[0], CellAt(25f, -3f));
				Walk(bm.currentCharacters[0], 27f, -3f);
				Do("wait 2.5");
				Assert.Empty(bm.objectivesObjects);
				Assert.Contains("+20 bonus experience", hud);
				break;
			case MissionType.DestroyObject:
				// Won when the objective (here the cannon) is destroyed, not by killing enemies.
				ObjectiveDestroyable target = (ObjectiveDestroyable)bm.neutralTargets.Find(n => n is ObjectiveDestroyable);
				Assert.Equal("Cannon", target.objectName);
				Assert.Equal(80 + (int)(GameManager.instance.currentDifficulty * 50f), target.maxHealth);
				Assert.Contains("objectives: Destroy the objective.", ScreenText);
				KillEnemies();
				Assert.False(bm.ended);
				target.Damage(target.maxHealth, bm.currentCharacters[0]);
				break;
			case MissionType.Survival:
				// Never won: waves come on odd turns from 3 on, each at 0.3 more difficulty.
				KillEnemies();
				Assert.False(bm.ended);
				TurnsUntil(() => bm.currentTurn == 3, 3);
				Assert.Equal(2.3f, bm.difficulty, 3);
				Assert.NotEmpty(bm.stageEnemies);
				KillEnemies();
				Assert.False(bm.ended);
				return;
		}
		Assert.True(bm.ended);
		Do("wait 3");
		Assert.Equal(Vector3.zero, bm.victoryWindow.transform.localPosition);
		Assert.Contains("VictoryWindow/row0/killed: ", ScreenText);
		NoErrors();
	}

	[Theory]
	[MemberData(nameof(missions))]
	public void E9_MissionLossRule(MissionType mission)
	{
		// Whatever the mission, it is lost when the whole squad is down as a turn begins.
		Mission(mission);
		foreach (BattleCharacter c in bm.currentCharacters) c.Damage(1000, null);
		EnemyTurn();
		Do("wait 1");
		Assert.Equal(Vector3.zero, GameManager.instance.shipDestroyed.transform.localPosition);
		Assert.Contains("defeatCause: Your squad was defeated!", ScreenText);
		Assert.False(FileBasedPrefs.HasKey("CurrentPosition"));
		NoErrors();
	}

	[Fact]
	public void E10_Victory()
	{
		// On the depot map, with the ship's energy low.
		StartRun(GameManager.GameMode.FreeMode);
		GameManager gm = GameManager.instance;
		gm.currentEnergy = 20;
		Recruit(new[] { Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0) });
		gm.StartBattle(3, new[] { new Result { type = Result.ResultType.Credits, amount = 50 } }, foes, MissionType.KillEveryone);
		Do("wait 8");
		List<BattleCharacter> squad = bm.currentCharacters;
		int money = gm.currentMoney, items = gm.inventory.Count, won = gm.battlesWon;
		int[] exp = new int[3], level = new int[3];
		for (int i = 0; i < 3; i++)
		{
			exp[i] = squad[i].charact.experience;
			level[i] = squad[i].charact.level;
		}
		// A crate opened in the battle: its loot goes with the squad.
		Walk(squad[1], -5f, -5f);
		Do("wait 1");
		int loot = bm.loot.Count;
		// The last enemy falls: the battle is won, and the window shows the results.
		KillEnemies();
		Assert.True(bm.ended);
		Assert.False(bm.haveControl);
		Do("wait 5");
		Assert.Equal(Vector3.zero, bm.victoryWindow.transform.localPosition);
		string screen = ScreenText;
		Assert.Contains("VictoryWindow/row0/killed: 2/2", screen);
		Assert.Contains("VictoryWindow/row2/damage: 0", screen);
		// Three stars: no enemy left, and less than 100 damage taken.
		Assert.Equal(3, System.Array.FindAll(bm.victoryStars, st => st.activeInHierarchy).Length);
		Assert.Equal(won + 1, gm.battlesWon);
		// The pickups left behind are counted in: the terminal's experience, the battery's energy.
		Assert.Contains(" experience", bm.victoryLootLabel.text);
		Assert.Contains(" ship energy", bm.victoryLootLabel.text);
		Assert.InRange(gm.currentEnergy, 26, 31);
		Assert.InRange(bm.addedExp, 20 + 25, 20 + 59);
		Assert.Null(bm.cells);
		// Back to the map: the results, the experience and the loot are the squad's; the run is saved.
		int added = bm.addedExp;
		FileBasedPrefs.DeleteKey("CurrentPosition");
		Do("call BattleManager ReturnToGame", "wait 1");
		Assert.True(gm.mainInterfacePanel.activeSelf);
		Assert.False(gm.battleInterfacePanel.activeSelf);
		Assert.Equal(money + 50, gm.currentMoney);
		for (int i = 0; i < 3; i++) Assert.True(gm.squad[i].experience == exp[i] + added || gm.squad[i].level > level[i]);
		Assert.Equal(items + loot, gm.inventory.Count);
		Assert.Empty(bm.loot);
		Assert.True(FileBasedPrefs.HasKey("CurrentPosition"));
		Assert.Contains("afterMessage: +50 credits", ScreenText);
		NoErrors();
	}

	[Fact]
	public void E10_Defeat()
	{
		Battle("Medic outpost", 0, Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0));
		GameManager gm = GameManager.instance;
		gm.enemiesKilled = 9;
		gm.battlesWon = 2;
		gm.eventsCompleted = 4;
		int glory = FileBasedPrefs.GetInt("Glory", 0);
		// The squad falls; as the next turn begins, the run is lost.
		foreach (BattleCharacter c in bm.currentCharacters) c.Damage(1000, bm.stageEnemies[0]);
		Assert.Equal(3, gm.soldiersLost);
		EnemyTurn();
		Do("wait 1");
		Assert.Equal(Vector3.zero, gm.shipDestroyed.transform.localPosition);
		// Glory: 9 kills / 3 + 2 battles won + 4 events / 2 - 3 soldiers lost, by the run's factor.
		int gained = (int)((3 + 2 + 2 - 3) * gm.getGloryKoef());
		Assert.Equal(glory + gained, FileBasedPrefs.GetInt("Glory", 0));
		string screen = ScreenText;
		Assert.Contains("defeatCause: Your squad was defeated!", screen);
		Assert.Contains("gloryLabel: " + gained, screen);
		Assert.Contains("enKilledLabel: 9", screen);
		Assert.False(FileBasedPrefs.HasKey("CurrentPosition"));
		NoErrors();
	}

	[Fact]
	public void E10_Evacuation()
	{
		StartRun(GameManager.GameMode.FreeMode);
		GameManager gm = GameManager.instance;
		gm.systems.Add(Built(GameManager.ShipSystemType.EnergyShield));
		Fight(Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0));
		Assert.Equal(InterfaceManager.ShipAbility.Evacuation, InterfaceManager.instance.shipAbilities[1]);
		int money = gm.currentMoney, won = gm.battlesWon, exp = gm.squad[0].experience;
		// A bandit falls (10 experience), then the squad is taken off: the experience and any loot
		// are given up, the event's results still come, no battle is won.
		bm.stageEnemies[0].Damage(1000, bm.currentCharacters[0]);
		Assert.Equal(10, bm.addedExp);
		ShipAbility(1, null);
		Do("wait 1");
		Assert.True(bm.ended);
		Assert.True(gm.mainInterfacePanel.activeSelf);
		Assert.Equal(exp, gm.squad[0].experience);
		Assert.Equal(3, gm.squad.Count);
		Assert.Equal(won, gm.battlesWon);
		Assert.Equal(money + 50, gm.currentMoney);
		NoErrors();
	}

	[Fact]
	public void E11_RestartBattle()
	{
		StartRun(GameManager.GameMode.FreeMode);
		GameManager gm = GameManager.instance;
		Fight(Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0));
		Assert.True(gm.restartBattleButton.activeSelf);
		int energy = gm.currentEnergy;
		Vector3 start = bm.currentCharacters[0].currentCell.worldPosition;
		// The battle goes on a while: a soldier moves, a bandit falls, the other is hurt, energy is
		// spent, a turn passes.
		Walk(bm.currentCharacters[0], -1f, 3f);
		bm.stageEnemies[0].Damage(1000, bm.currentCharacters[0]);
		bm.stageEnemies[0].Damage(20, bm.currentCharacters[0]);
		gm.currentEnergy = energy - 10;
		EnemyTurn();
		Assert.Equal(1, bm.currentTurn);
		// Restarted: the same map type, mission and foes from the beginning, with the energy back.
		Do("call Code OnRestartBattle", "wait 10");
		Assert.True(bm.haveControl);
		Assert.Equal(0, bm.currentTurn);
		Assert.Equal(1, bm.savedType);
		Assert.Equal(MissionType.KillEveryone, bm.currentMission);
		Assert.Equal(energy, gm.currentEnergy);
		Assert.Equal(2, bm.stageEnemies.Count);
		Assert.All(bm.stageEnemies, e => Assert.Equal(e.maxHealth, e.currentHealth));
		Assert.All(bm.stageEnemies, e => Assert.Equal("Bandit", e.enemyName));
		Assert.Equal(3, bm.currentCharacters.Count);
		Assert.Equal(start, bm.currentCharacters[0].currentCell.worldPosition);
		Assert.Contains("Enemies remaining: 2", ScreenText);
		// Refused once the squad is down, and once the battle is over.
		foreach (BattleCharacter c in bm.currentCharacters) c.Damage(1000, null);
		EnemyAi first = bm.stageEnemies[0];
		Do("call Code OnRestartBattle", "wait 3");
		Assert.Same(first, bm.stageEnemies[0]);
		Assert.True(bm.currentCharacters[0].isDead);
		NoErrors();
	}

	[Fact]
	public void E11_NoRestartOnceWon()
	{
		StartGeneratedBattle(Arm(PlayerClass.Soldier, 0));
		KillEnemies();
		Assert.True(bm.ended);
		Do("call Code OnRestartBattle", "wait 3");
		Assert.Empty(bm.stageEnemies);
		Assert.Null(bm.cells);
		Assert.True(bm.ended);
		NoErrors();
	}

	[Fact]
	public void E12_DeathBleedingRevival()
	{
		StartRun(GameManager.GameMode.FreeMode);
		GameManager gm = GameManager.instance;
		Fight(Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Support, 14, 0, new[] { 3 }), Arm(PlayerClass.Soldier, 0));
		List<BattleCharacter> squad = bm.currentCharacters;
		Character lost = squad[1].charact, bleeding = squad[3].charact;
		// Felled, a soldier bleeds: 5 turns at this difficulty, the timer shows what is left.
		hud.Clear();
		squad[0].Damage(1000, bm.stageEnemies[0]);
		squad[1].Damage(1000, bm.stageEnemies[0]);
		Assert.True(squad[0].isDead);
		Assert.Equal(CellContent.Walkable, squad[0].currentCell.content);
		Assert.Equal(5, squad[0].bleedAmount);
		Assert.Equal("4", BleedTimer(squad[0]));
		Assert.Contains(squad[0].charact.name + " is bleeding to death!", hud);
		Assert.Equal(2, gm.soldiersLost);
		EnemyTurn();
		Assert.Equal(4, squad[0].bleedAmount);
		Assert.Equal("4", BleedTimer(squad[0]));
		// The support's defibrillator brings the first back, with 30 health and an action.
		Pick(squad[2]);
		Act(ChosenAction.Defibrilator);
		Do("key Confirm", "wait 2");
		Assert.False(squad[0].isDead);
		Assert.Equal(30, squad[0].currentHealth);
		Assert.Equal(1, squad[0].currentTurns);
		Assert.True(squad[0].bleedBar == null);
		Assert.Same(squad[0], squad[0].currentCell.unit);
		// The second bleeds out.
		TurnsUntil(() => squad[1].bleedAmount == 0, 5);
		Assert.Contains(lost.name + " has died!", hud);
		// A third falls just before the battle is won: still bleeding, he is carried off alive.
		squad[3].Damage(1000, bm.stageEnemies[0]);
		KillEnemies();
		Do("wait 3", "call BattleManager ReturnToGame", "wait 1");
		Assert.DoesNotContain(lost, gm.squad);
		Assert.Contains(bleeding, gm.squad);
		Assert.Equal(3, gm.squad.Count);
		NoErrors();
	}

	[Fact]
	public void E12_Permadeath()
	{
		// With permadeath, a soldier down when the battle is won is lost, bleeding or not.
		StartRun(GameManager.GameMode.FreeMode);
		GameManager gm = GameManager.instance;
		gm.permadeath = true;
		Fight(Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0));
		Character fallen = bm.currentCharacters[2].charact;
		bm.currentCharacters[2].Damage(1000, bm.stageEnemies[0]);
		Assert.True(bm.currentCharacters[2].bleedAmount > 0);
		KillEnemies();
		Do("wait 3", "call BattleManager ReturnToGame", "wait 1");
		Assert.DoesNotContain(fallen, gm.squad);
		Assert.Equal(2, gm.squad.Count);
		NoErrors();
	}

	[Fact]
	public void D10_TrainingProtocolTraits()
	{
		// At the medics' depot (a survivor to save); the third soldier already has four traits.
		StartRun(GameManager.GameMode.FreeMode);
		GameManager gm = GameManager.instance;
		gm.squad.Add(Character.GenerateRandomCharacter());
		Recruit(new[] { Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0, -1, null, Trait.Quick, Trait.Agile, Trait.Steady, Trait.Smart), Arm(PlayerClass.Soldier, 0) });
		FightAt("Medic outpost", 1);
		List<BattleCharacter> squad = bm.currentCharacters;
		Character[] trained = { squad[0].charact, squad[1].charact };
		Character full = squad[2].charact, other = squad[3].charact;
		// Three train at the protocol: one uses it, the others stand within 3.5 units of it.
		Walk(squad[1], 3f, -3f);
		Walk(squad[2], 5f, -3f);
		Walk(squad[0], 5f, -5f);
		Do("wait 2.5");
		Assert.Equal(new List<int> { full.id, trained[1].id, trained[0].id }.Count, bm.traitsAssignedChars.Count);
		Assert.Equal(new List<bool> { true, true, true }, bm.isTraitsPositive);
		// Won (the survivor saved) and back on the map: each who trained develops a positive trait; one with four traits
		// already, or one who did not train, gets none.
		KillEnemies();
		Place(squad[3], CellAt(25f, -3f));
		Walk(squad[3], 27f, -3f);
		Do("wait 3", "call BattleManager ReturnToGame", "wait 1");
		Trait[] positive = { Trait.SharpSight, Trait.Agile, Trait.Resilient, Trait.Steady, Trait.Quick, Trait.ThickSkin, Trait.Focused, Trait.Tenacious,
			Trait.ExperiencedGrenadier, Trait.PistolMaster, Trait.RobotKiller, Trait.SwarmKiller, Trait.Smart, Trait.Daredevil, Trait.Perceptive, Trait.Impulsive };
		foreach (Character c in trained)
		{
			Assert.Single(c.traits);
			Assert.Contains(c.traits[0], positive);
			Assert.Contains(c.name + " has developed a new trait:", gm.afterMessage.text);
		}
		Assert.Equal(4, full.traits.Count);
		Assert.Empty(other.traits);
		NoErrors();
	}
}
