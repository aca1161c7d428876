using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
	BattleManager bm { get { return BattleManager.instance; } }

	/// <summary>
	/// A free run, then the battle an outpost's Attack choice starts: type 1 (generated) against
	/// bandits, killing everyone; waits until the squad has control.
	/// </summary>
	void StartGeneratedBattle(int seed = 1)
	{
		StartRun(GameManager.GameMode.FreeMode);
		Random.InitState(seed);
		GameManager.instance.StartBattle(1, new[] { new Result { type = Result.ResultType.Credits, amount = 50 } }, EnemiesType.Bandits, MissionType.KillEveryone);
		Do("wait 8");
	}

	Cell CellAt(float x, float z) { return bm.GetCell(new Vector3(x, 0f, z)); }

	/// <summary>A left click on a cell, as the start's click does.</summary>
	void Click(Cell c)
	{
		Engine.SendMouse(bm.cellsGos[c.x, c.y].gameObject, "OnMouseDown");
		Engine.RunFrame();
	}

	/// <summary>The mouse onto a cell, then the right button: a move order.</summary>
	void RightClick(Cell c)
	{
		Engine.SendMouse(bm.cellsGos[c.x, c.y].gameObject, "OnMouseEnter");
		Engine.RunFrame();
		Do("key Mouse1");
		Engine.SendMouse(bm.cellsGos[c.x, c.y].gameObject, "OnMouseExit");
	}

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
		Assert.Equal(10, bm.cells.GetLength(0));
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
		StartRun(GameManager.GameMode.FreeMode);
		// As the campaign starts its first story battle: the mission's map into slot 12.
		FixedBattleManager fbm = CampaignManager.instance.fbm;
		fbm.fBattlePrefabs[12].model = (GameObject)Object.Instantiate(Resources.Load("StoryMissions/1MysteriousStorm"), Vector3.zero, Quaternion.identity);
		fbm.fBattlePrefabs[12].fixedCellsParent = fbm.fBattlePrefabs[12].model.transform.Find("Cells").gameObject;
		GameManager.instance.StartBattle(12, new Result[0], EnemiesType.PsiAnomaly, MissionType.KillEveryone);
		Do("wait 6");
		Assert.Equal(10, bm.cells.GetLength(0));
		Assert.Equal(12, bm.savedType);
		// The cells come from the map in grid order, with their walls and covers.
		Assert.Same(fbm.fBattlePrefabs[12].fixedCellsParent.transform.Find("4,6").GetComponent<CellGo>(), bm.cellsGos[4, 6]);
		Assert.Equal(Cover.Big, bm.cells[4, 6].cover);
		Assert.Equal(CellContent.Unwalkable, bm.cells[6, 2].content);
		Assert.Equal(new Vector3(8f, 0f, 12f), bm.cells[4, 6].worldPosition);
		Assert.Same(CellAt(2f, 4f), bm.currentCharacters[0].currentCell);
		Assert.Equal(2, bm.stageEnemies.Count);
		Assert.Equal("Psi wraith", bm.stageEnemies[1].enemyName);
		Assert.Same(CellAt(16f, 10f), bm.stageEnemies[1].currentCell);
		Assert.True(bm.haveControl);
		Assert.Contains("Enemies remaining: 2", ScreenText);
		NoErrors();
	}
}
