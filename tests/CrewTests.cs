using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>Ship systems, crew and the consoles built on board (jobs D1 to D11).</summary>
public class CrewTests : GameTest, IDisposable
{
	readonly ITestOutputHelper log;
	readonly List<string> hud = new List<string>();
	readonly Action<HUDText, string> onHud;
	int home = -1, away = -1;

	public CrewTests(ITestOutputHelper log)
	{
		this.log = log;
		onHud = (h, text) => hud.Add(text);
		HUDText.Added += onHud;
	}

	void IDisposable.Dispose()
	{
		HUDText.Added -= onHud;
		Dispose();
	}

	static GameManager GM { get { return GameManager.instance; } }

	/// <summary>A run without faction zones, whose effects would blur the energy counts.</summary>
	void Start(int bonus = 0, GameManager.ShipType ship = GameManager.ShipType.Bandit)
	{
		StartRun(GameManager.GameMode.FreeMode, bonus, ship, factions: false);
	}

	/// <summary>
	/// One turn passes per jump: the ship flies between its start node and a neighbouring normal
	/// node, leaving the event met there on the first visit.
	/// </summary>
	void Turns(int n)
	{
		for (int k = 0; k < n; k++)
		{
			GameManager gm = GM;
			if (home < 0)
			{
				home = gm.currentPosition;
				away = gm.currentNods[home].neigboursNods.Find(i => gm.currentNods[i].type == NodType.Normal);
			}
			Do("call Code OnNodeButtonClick " + (gm.currentPosition == home ? away : home), "wait 1.2");
			if (gm.inAction)
				Do("call Code Action " + Array.FindIndex(gm.currentNods[gm.currentPosition].eventHere.GetActions(gm.currentEnergy), a => a.returnAction && a.battle < 0));
			if (gm.inAction) log.WriteLine(gm.currentNods[gm.currentPosition].eventHere.name + " " + gm.currentNods[gm.currentPosition].type + " " + output + string.Join("\n", errors));
			Assert.False(gm.inAction);
		}
	}

	/// <summary>Builds the system of database index db on a free slot, then lets it finish.</summary>
	void Build(int slot, int db)
	{
		Do("call Code ShipButton", "call Code OnShipAssignClick " + slot, "call Code OnInstallSystem " + db, "call Code CloseShipButton");
		Turns(GM.systemsDatabase[db].turnsToBuild);
	}

	GameManager.ShipSystem SystemAt(int slot) { return GM.systems.Find(s => s.constructedPlace == slot); }

	[Fact]
	public void D1_ShipSystems()
	{
		Start();
		GameManager gm = GM;
		Do("call Code ShipButton", "call Code OnShipAssignClick 0");
		Assert.True(gm.panels[2].activeSelf);
		Assert.True(gm.availableSystemsWindow.activeSelf);
		// A Bandit ship is offered the systems of any ship and its own.
		List<string> offered = new List<string>();
		foreach (Transform b in gm.availableSystemsWindow.transform) if (b.gameObject.activeSelf) offered.Add(b.name);
		Assert.Equal(new[] { "0", "1", "2", "3", "4", "5", "6", "9" }, offered);
		Do("call Code CloseAvailableSystemsWindow");
		Assert.False(gm.availableSystemsWindow.activeSelf);
		// The additional generator: 6 turns, two add-ons.
		Do("call Code OnShipAssignClick 0", "call Code OnInstallSystem 0");
		Assert.False(gm.availableSystemsWindow.activeSelf);
		Assert.Equal(GameManager.ShipSystemType.Generator, SystemAt(0).type);
		Assert.Contains("panel2/0/progress: 0/6", ScreenText);
		Assert.Equal("-2", gm.powerBalanceLabel.text);
		Do("call Code CloseShipButton");
		Turns(3);
		Do("call Code ShipButton");
		Assert.Contains("panel2/0/progress: 3/6", ScreenText);
		Do("call Code CloseShipButton");
		Turns(3);
		// Each turn of building costs 3 energy and the standard generator gives 1 back.
		Assert.Equal(6, SystemAt(0).currentBuildTurn);
		Assert.Equal(28, gm.currentEnergy);
		Assert.Contains("Additional generator finished construction.", hud);
		Assert.Equal("28/60", gm.energyLabel.text);
		// Add-ons cost 5 energy each: more capacity, more output.
		Do("call Code ShipButton", "call Code OnAddon1 0", "call Code OnAddon2 0");
		Assert.True(SystemAt(0).addon1 && SystemAt(0).addon2);
		Assert.Equal(18, gm.currentEnergy);
		Assert.Equal("18/65", gm.energyLabel.text);
		Assert.Equal("+4", gm.powerBalanceLabel.text);
		Assert.DoesNotContain("panel2/0/progress", ScreenText);
		// The finished generator opens slots 1 to 4: a defence system (4 turns, switched on) goes on 1.
		Do("call Code OnShipAssignClick 1", "call Code OnInstallSystem 1", "call Code CloseShipButton");
		Turns(4);
		Assert.Equal(22, gm.currentEnergy);
		Assert.True(SystemAt(1).isActivated);
		Do("call Code ShipButton", "call Code OnActivateSystem 1");
		Assert.False(SystemAt(1).isActivated);
		Do("call Code OnActivateSystem 1");
		Assert.True(SystemAt(1).isActivated);
		Do("call Code OnUninstallSystem 1");
		Assert.Single(gm.systems);
		Assert.True(gm.shipSystemButtons[1].GetComponent<Collider>().enabled);
		NoErrors();
	}

	[Fact]
	public void D1_SlotsAndBuilders()
	{
		Start();
		GameManager gm = GM;
		// Slot 1 waits for a finished system on slot 0.
		Do("call Code ShipButton", "call Code OnShipAssignClick 1");
		Assert.False(gm.availableSystemsWindow.activeSelf);
		Do("call Code OnShipAssignClick 0", "call Code OnInstallSystem 4", "call Code CloseShipButton");
		Turns(2);
		// A taken slot is not offered again.
		Do("call Code ShipButton", "call Code OnShipAssignClick 0");
		Assert.False(gm.availableSystemsWindow.activeSelf);
		// One builder, plus one per finished construction system: two builds at once, not three.
		Do("call Code OnShipAssignClick 1", "call Code OnInstallSystem 0", "call Code OnShipAssignClick 2", "call Code OnInstallSystem 3", "call Code OnShipAssignClick 3");
		Assert.False(gm.availableSystemsWindow.activeSelf);
		Assert.Equal(3, gm.systems.Count);
		Assert.Contains("Need more construction systems!", hud);
		// With a construction system a build turn costs 2 energy.
		int energy = gm.currentEnergy;
		Do("call Code CloseShipButton");
		Turns(1);
		Assert.Equal(energy - 4 + 1, gm.currentEnergy);
		NoErrors();
	}

	[Fact]
	public void D1_AddonNeedsEnergy()
	{
		Start();
		GameManager gm = GM;
		// A radar (6 turns) starts switched off; switched on it drains 10 energy a turn.
		Build(0, 5);
		Assert.False(SystemAt(0).isActivated);
		Assert.Equal(28, gm.currentEnergy);
		Do("call Code ShipButton", "call Code OnActivateSystem 0", "call Code CloseShipButton");
		Turns(3);
		Assert.Equal(1, gm.currentEnergy);
		Do("call Code ShipButton", "call Code OnAddon1 0");
		Assert.False(SystemAt(0).addon1);
		Assert.Equal(1, gm.currentEnergy);
		// Switched off, the radar costs nothing and energy comes back.
		Do("call Code OnActivateSystem 0", "call Code CloseShipButton");
		Turns(4);
		Do("call Code ShipButton", "call Code OnAddon1 0", "call Code OnAddon1 0");
		Assert.True(SystemAt(0).addon1);
		Assert.Equal(0, gm.currentEnergy);
		NoErrors();
	}
}
