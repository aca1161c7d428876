using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EnemyTests : BattleTest
{
	/// <summary>A free run, then a generated battle of a map type and mission against the foes.</summary>
	void Battle(int type, MissionType mission, params System.Action<Character>[] setup)
	{
		StartRun(GameManager.GameMode.FreeMode);
		Recruit(setup);
		GameManager.instance.StartBattle(type, new[] { new Result { type = Result.ResultType.Credits, amount = 50 } }, foes, mission);
		Do("wait 8");
	}

	/// <summary>Ends the squad's turn and lets the enemies play theirs.</summary>
	void EnemyTurn()
	{
		int turn = bm.currentTurn;
		Do("call InterfaceManager OnSkipTurn");
		for (int i = 0; i < 60 && bm.currentTurn == turn && !bm.ended; i++) Do("wait 0.5");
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

	static bool Covered(Cell cell, BattleUnit from)
	{
		BattleManager b = BattleManager.instance;
		return b.CoverFrom(cell, b.GetCoverShootingCell(from.currentCell, cell)).cover != Cover.None;
	}

	[Fact]
	public void E7_EnemyTurn()
	{
		StartGeneratedBattle(Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0), Arm(PlayerClass.Soldier, 0));
		List<BattleCharacter> squad = bm.currentCharacters;
		EnemyAi inCover = bm.stageEnemies[0], inOpen = bm.stageEnemies[1];
		Cell coverCell = inCover.currentCell;
		// Idle enemies let the turn pass.
		Assert.Equal(EnemyAi.EnemyState.Idle, inCover.state);
		EnemyTurn();
		Assert.Equal(1, bm.currentTurn);
		Assert.Same(coverCell, inCover.currentCell);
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
		EnemyTurn();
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

	/// <summary>Makes an ability the only one its owner has ready (the others wait for turn 99).</summary>
	static void Only(EnemyAbility a)
	{
		foreach (EnemyAbility other in a.owner.abilities) other.lastUse = other == a ? 0 : 99;
	}

	static void NoAbilities(EnemyAi e)
	{
		foreach (EnemyAbility a in e.abilities) a.lastUse = 99;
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
}
