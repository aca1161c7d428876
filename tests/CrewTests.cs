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

	/// <summary>
	/// Quits to the main menu (which saves the run), adds the given records to the saved inventory
	/// and continues the run, as the player does.
	/// </summary>
	void Continue(string inventory = "")
	{
		Do("call Code ReturnToMenu", "wait 0.3");
		FileBasedPrefs.SetString("Inventory", FileBasedPrefs.GetString("Inventory", "") + inventory);
		Do("call Code LoadGame", "wait 1");
	}

	int InventoryIndex(Predicate<GameManager.InventoryItem> match) { return GM.inventory.FindIndex(match); }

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

	[Fact]
	public void D2_CharactersAndEquipment()
	{
		// Start bonus 1 stocks the inventory with three implants and a light armour; a light helmet
		// is put in the saved inventory the way SaveGame writes one, and the run continued.
		Start(1);
		Continue("1|2|1|0/");
		GameManager gm = GM;
		Assert.Equal(5, gm.inventory.Count);
		Character first = gm.squad[0];
		Do("call Code OpenCharactersWindow");
		Assert.True(gm.panels[1].activeSelf);
		Assert.Contains("panel1/nameLabel: " + first.name, ScreenText);
		Do("call Code NextSoldier");
		Assert.Contains("panel1/nameLabel: " + gm.squad[1].name, ScreenText);
		Do("call Code PreviousSoldier", "call Code PreviousSoldier");
		Assert.Contains("panel1/nameLabel: " + gm.squad[2].name, ScreenText);
		Do("call Code NextSoldier", "call Code OpenTalents");
		Assert.True(gm.charactersSubPanels[7].activeSelf);
		Assert.False(gm.charactersSubPanels[5].activeSelf);
		Do("call Code OpenInventory");
		Assert.True(gm.charactersSubPanels[5].activeSelf);
		Assert.Equal(gm.inventory[0].Icon, gm.inventoryIcons[0].spriteName);
		Assert.False(gm.inventoryIcons[5].enabled);
		// An implant: picked up in the inventory, dropped on the first implant slot (+10 health).
		Assert.Equal("100", gm.statsLabel[2].text);
		Do("call Code OnInventoryItemClick 0", "call Code OnEquipButtonClick 0");
		Assert.Equal(Equipment.SmallHealthImplant, first.secondaryEquipment[0]);
		Assert.Equal("110", gm.statsLabel[2].text);
		// Armour and helmet: 3 and 2 armour.
		Do("call Code OnInventoryItemClick " + InventoryIndex(i => i.type == GameManager.InvItemType.armor && !i.isHelmet), "call Code OnArmorClick");
		Do("call Code OnInventoryItemClick " + InventoryIndex(i => i.isHelmet), "call Code OnHelmetClick");
		Assert.Equal(0, first.armorItem.id);
		Assert.Equal(2, first.helmetItem.id);
		Assert.Equal("5", gm.statsLabel[4].text);
		Assert.Equal(2, gm.inventory.Count);
		// The main weapon goes to the secondary slot (a secondary weapon there goes to the
		// inventory), from there to the inventory, and back to the main slot.
		int weapon = first.weaponMain.id, items = first.weaponSecondary.id >= 0 ? 3 : 2;
		Do("call Code OnMainWeaponClick", "call Code OnSecondaryWeaponClick");
		Assert.Equal(-1, first.weaponMain.id);
		Assert.Equal(weapon, first.weaponSecondary.id);
		Do("call Code OnSecondaryWeaponClick", "call Code OnInventoryItemClick 17");
		Assert.Equal(-1, first.weaponSecondary.id);
		Assert.Equal(weapon, gm.inventory[items].dataId);
		Assert.Equal(GameManager.InvItemType.weapon, gm.inventory[items].type);
		Do("call Code OnInventoryItemClick " + items, "call Code OnMainWeaponClick");
		Assert.Equal(weapon, first.weaponMain.id);
		Assert.Equal(items, gm.inventory.Count);
		// A right click drops a carried item back where it was.
		Do("call Code OnInventoryItemClick 0");
		Assert.True(gm.isDragging);
		Do("key Mouse1");
		Assert.False(gm.isDragging);
		Assert.Equal(new Vector3(1000f, 1000f, 1000f), gm.draggedTransform.localPosition);
		Do("call Code OnEquipButtonClick 1");
		Assert.Equal(Equipment.Empty, first.secondaryEquipment[1]);
		Do("call Code CloseCharacterWindow");
		Assert.False(gm.panels[1].activeSelf);
		Assert.False(gm.inMenu);
		NoErrors();
	}

	[Fact]
	public void D3_PerksLooksNameExperience()
	{
		Start();
		GameManager gm = GM;
		Character first = gm.squad[0];
		Do("call Code OpenCharactersWindow");
		// A level 1 soldier has one perk to pick; passive perk 7 gives 20% more health.
		Assert.Contains("panel1/pointsLeft: 1", ScreenText);
		Do("call Code AddPerk 7", "call Code AddPerk 8");
		Assert.Equal(new List<int> { 7 }, first.currentSkills);
		Assert.Equal("120", gm.statsLabel[2].text);
		Assert.Equal("0", gm.pointsLeft.text);
		// 150 experience make level 2 and a new perk point.
		first.AddExperience(100);
		Assert.Equal(1, first.level);
		first.AddExperience(60);
		Assert.Equal(2, first.level);
		Assert.Equal(10, first.experience);
		Do("call Code OnPickSquadMember 0");
		Assert.Equal("2", gm.statsLabel[0].text);
		Assert.Equal("10/350", gm.statsLabel[1].text);
		Assert.Contains("panel1/pointsLeft: 1", ScreenText);
		Assert.True(gm.plusAbSquad[0].activeSelf);
		Do("call Code AddPerk 8");
		Assert.Equal(new List<int> { 7, 8 }, first.currentSkills);
		Assert.False(gm.plusAbSquad[0].activeSelf);
		// Clearing the perks costs 5 credits.
		Do("call Code ClearPerks");
		Assert.Empty(first.currentSkills);
		Assert.Equal(175, gm.currentMoney);
		Assert.Equal("2", gm.pointsLeft.text);
		// Looks: only the personalisation sub-panel shows; the preview follows each change.
		Do("call Code OnCustomization");
		Assert.True(gm.charactersSubPanels[4].activeSelf);
		Assert.False(gm.charactersSubPanels[5].activeSelf);
		while (first.bodyType != 0) Do("call Code NextCustomization 5");
		int head = first.headVariation;
		Do("call Code NextCustomization 0");
		Assert.Equal((head + 1) % 7, first.headVariation);
		Assert.True(gm.modelPreview.heads[(head + 1) % 7].activeSelf);
		Do("call Code PrevCustomization 0", "call Code PrevCustomization 2");
		Assert.Equal(head, first.headVariation);
		Assert.True(gm.modelPreview.heads[head].activeSelf);
		// A new name typed in the name field.
		gm.nameInput.value = "Vasquez";
		Do("call Code OnChangeName nameInput", "call Code OnReturnToMainCharPanel");
		Assert.Equal("Vasquez", first.name);
		Assert.False(gm.charactersSubPanels[4].activeSelf);
		Assert.Contains("panel1/nameLabel: Vasquez", ScreenText);
		NoErrors();
	}

	[Fact]
	public void D3_ClearPerksNeedsCredits()
	{
		Start(3);
		GameManager gm = GM;
		Do("call Code OpenCharactersWindow");
		for (int i = 0; i < 20; i++) Do("call Code ClearPerks");
		Assert.Equal(0, gm.currentMoney);
		Assert.Equal("0", gm.creditsLabel.text);
		Do("call Code AddPerk 3", "call Code ClearPerks");
		Assert.Equal(new List<int> { 3 }, gm.squad[0].currentSkills);
		Assert.Equal(0, gm.currentMoney);
		NoErrors();
	}

	[Fact]
	public void D4_DismissSoldier()
	{
		Start();
		GameManager gm = GM;
		Character second = gm.squad[1];
		Do("call Code OpenCharactersWindow", "call Code NextSoldier", "call Code OnDeleteSoldierRequest");
		Assert.True(gm.confirmDialog.activeSelf);
		Do("call Code CancelDeletion");
		Assert.False(gm.confirmDialog.activeSelf);
		Assert.Equal(3, gm.squad.Count);
		Do("call Code OnDeleteSoldierRequest", "call Code ConfirmDeletion");
		Assert.False(gm.confirmDialog.activeSelf);
		Assert.DoesNotContain(second, gm.squad);
		Assert.Equal(2, gm.squad.Count);
		Assert.Contains("panel1/nameLabel: " + gm.squad[0].name, ScreenText);
		// The run is saved at once.
		Assert.False(FileBasedPrefs.HasKey("Player2"));
		Assert.StartsWith(gm.squad[1].name + "/", FileBasedPrefs.GetString("Player1", ""));
		// The last soldier stays.
		Do("call Code OnDeleteSoldierRequest", "call Code ConfirmDeletion", "call Code OnDeleteSoldierRequest", "call Code ConfirmDeletion");
		Assert.Single(gm.squad);
		NoErrors();
	}

	[Fact]
	public void D5_SquadAndReserve()
	{
		Start();
		GameManager gm = GM;
		Character second = gm.squad[1];
		Do("call Code OpenCharactersWindow", "call Code OnPickSquadMember 1", "call Code ToReserve");
		Assert.Equal(new[] { second }, gm.reserve.ToArray());
		Assert.Equal(2, gm.squad.Count);
		Assert.True(gm.reservePortraitsMan[0].gameObject.activeSelf);
		Assert.False(gm.squadPortraitsMan[2].gameObject.activeSelf);
		// A second move within a quarter of a second is ignored.
		Do("call Code ToReserve");
		Assert.Equal(2, gm.squad.Count);
		Do("wait 0.3", "call Code OnPickReservedMember 0");
		Assert.Contains("panel1/nameLabel: " + second.name, ScreenText);
		Assert.True(gm.reserveManagerHighlights[0].enabled);
		Do("call Code ToSquad");
		Assert.Empty(gm.reserve);
		Assert.Same(second, gm.squad[2]);
		// The squad keeps at least one soldier.
		Do("wait 0.3", "call Code OnPickSquadMember 0", "call Code ToReserve", "wait 0.3", "call Code ToReserve", "wait 0.3", "call Code ToReserve");
		Assert.Single(gm.squad);
		Assert.Equal(2, gm.reserve.Count);
		// Without a living room the sixth squad place stays locked.
		Assert.True(gm.locksixthSquadMemeber.activeSelf);
		Assert.Equal(5, gm.squadCapacity());
		NoErrors();
	}
}
