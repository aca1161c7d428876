using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
	/// <summary>Starts a run as MainMenuManager.StartGame hands it to scene 1, without the menu.</summary>
	void StartRun(GameManager.GameMode mode)
	{
		GameObject data = new GameObject("Data");
		Object.DontDestroyOnLoad(data);
		GameStartData starterData = data.AddComponent<GameStartData>();
		starterData.startSquad = new Character[] { Character.GenerateRandomCharacter(), Character.GenerateRandomCharacter(), Character.GenerateRandomCharacter() };
		starterData.loading = false;
		starterData.startSystem = new List<int> { 0 };
		starterData.isHardcore = 0;
		starterData.mode = mode;
		starterData.savedShiptype = (GameManager.ShipType)0;
		starterData.permadeath = false;
		starterData.galaxyMapWidth = 25;
		starterData.pursuitSpeed = 1f;
		starterData.factionTerritories = true;
		starterData.blackHoles = true;
		starterData.lootAmount = 1f;
		Boot(1);
		Do("wait 15");
	}

	[Theory]
	[InlineData(GameManager.GameMode.FreeMode)]
	[InlineData(GameManager.GameMode.Campaign)]
	public void B1_MapGeneration(GameManager.GameMode mode)
	{
		StartRun(mode);
		GameManager gm = GameManager.instance;
		Assert.Equal(3, gm.squad.Count);
		Assert.True(gm.currentNods.Count > 50);
		Assert.Equal(gm.currentNods.Count, gm.nodsButtons.Count);
		Assert.True(gm.currentNods[gm.currentPosition].WasHere);
		Assert.True(gm.nodsButtons[gm.currentPosition].hereSprite.activeSelf);
		Assert.Contains(gm.currentNods, n => n.type == NodType.Exit);
		Assert.Contains(gm.currentNods, n => n.type == NodType.TradePost);
		Assert.Equal(180, gm.currentMoney);
		Assert.Contains("creditsLabel: 180", ScreenText);
		Assert.Contains("fuelLabel: 40", ScreenText);
		Assert.Contains("energyLabel: 40/40", ScreenText);
		Assert.Equal((int)mode, FileBasedPrefs.GetInt("Mode", -1));
		Assert.Equal(gm.currentPosition, FileBasedPrefs.GetInt("CurrentPosition", -1));
		NoErrors();
	}

	[Fact]
	public void B8_PauseAndReturnToMenu()
	{
		StartRun(GameManager.GameMode.FreeMode);
		Transform pause = BattleManager.instance.pauseTween.transform;
		Do("key Cancel", "wait 1");
		Assert.Equal(Vector3.zero, pause.localPosition);
		Do("key Cancel", "wait 1");
		Assert.NotEqual(Vector3.zero, pause.localPosition);
		FileBasedPrefs.DeleteKey("Nods");
		Do("call Code ReturnToMenu");
		Assert.Equal(0, Engine.activeScene);
		Assert.True(FileBasedPrefs.HasKey("Nods"));
		NoErrors();
	}
}
