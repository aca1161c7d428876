using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
	[Theory]
	[InlineData(GameManager.GameMode.FreeMode)]
	[InlineData(GameManager.GameMode.Campaign)]
	public void B1_MapGeneration(GameManager.GameMode mode)
	{
		StartRun(mode);
		Do("wait 14");
		GameManager gm = GameManager.instance;
		Assert.Equal(3, gm.squad.Count);
		Assert.True(gm.currentNods.Count > 50);
		Assert.Equal(gm.currentNods.Count, gm.nodsButtons.Count);
		// The ship starts on the leftmost node.
		Nod start = gm.currentNods[gm.currentPosition];
		Assert.True(start.WasHere);
		Assert.True(gm.nodsButtons[gm.currentPosition].hereSprite.activeSelf);
		Assert.DoesNotContain(gm.currentNods, n => n.coords.x < start.coords.x);
		Assert.NotEmpty(start.neigboursNods);
		Assert.Contains(gm.currentNods, n => n.type == NodType.Exit && n.eventHere != null);
		int stations = 0;
		for (int i = 0; i < gm.currentNods.Count; i++)
		{
			if (gm.currentNods[i].type == NodType.TradePost)
			{
				stations++;
				Assert.NotNull(gm.nodsButtons[i].GetComponentInChildren<StationContentRandomization>());
			}
			if (gm.currentNods[i].type == NodType.Normal && i != gm.currentPosition) Assert.NotNull(gm.currentNods[i].eventHere);
		}
		Assert.True(stations > 0);
		if (mode == GameManager.GameMode.Campaign)
		{
			Assert.Equal(6, CampaignManager.instance.campaignNods.Count);
			Assert.Equal(6, gm.currentNods.FindAll(n => n.type == NodType.Campaign).Count);
		}
		else Assert.False(gm.followerShip.gameObject.activeSelf);
		// Bonus 0 adds 80 credits to the 100 a run starts with.
		Assert.Equal(180, gm.currentMoney);
		string screen = ScreenText;
		Assert.Contains("creditsLabel: 180", screen);
		Assert.Contains("fuelLabel: 40", screen);
		Assert.Contains("energyLabel: 40/40", screen);
		// The first save.
		Assert.Equal((int)mode, FileBasedPrefs.GetInt("Mode", -1));
		Assert.Equal(gm.currentPosition, FileBasedPrefs.GetInt("CurrentPosition", -1));
		Assert.Equal(gm.currentNods.Count, FileBasedPrefs.GetString("Nods", "").Split('/').Length - 1);
		Assert.True(FileBasedPrefs.HasKey("Player2"));
		NoErrors();
	}

	[Fact]
	public void MapWithoutFactionsOrBlackHoles()
	{
		StartRun(GameManager.GameMode.FreeMode, factions: false, blackHoles: false);
		Assert.DoesNotContain(GameManager.instance.currentNods, n => n.type == NodType.BlackHole);
		Assert.Equal("", FileBasedPrefs.GetString("fctnsD", ""));
		NoErrors();
	}

	[Fact]
	public void FuelBonusAndExplorerShip()
	{
		StartRun(GameManager.GameMode.FreeMode, 3, GameManager.ShipType.Explorer);
		GameManager gm = GameManager.instance;
		// Bonus 3 sets fuel to 60, the explorer adds 10 and reaches 32 units.
		Assert.Equal(70, gm.currentFuel);
		Assert.Contains("fuelLabel: 70", ScreenText);
		Assert.Equal(32f, gm.travelDist);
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
		// Leaving from the map saves the run.
		Assert.True(FileBasedPrefs.HasKey("Nods"));
		NoErrors();
	}
}
