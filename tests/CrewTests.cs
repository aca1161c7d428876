using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Ship systems, crew and the consoles built on board (jobs D1 to D11).</summary>
public class CrewTests : GameTest, IDisposable
{
	readonly List<string> hud = new List<string>();
	readonly Action<HUDText, string> onHud;
	int home = -1, away = -1;

	public CrewTests()
	{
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
	/// A run on a ship type that needs an unlock: the unlock is stored as the main menu stores a
	/// bought one, and the run started from the main menu.
	/// </summary>
	void StartShip(GameManager.ShipType ship, Unlock unlock, int bonus = 0)
	{
		FileBasedPrefs.SetString("Unlocks", (int)Unlock.FreeMode + "/" + (int)unlock + "/");
		Boot();
		// Without faction zones, whose effects would blur the energy counts.
		Do("wait 0.3", "call Code OpenModeChoose", "call Code ChooseFreeMode", "call Code OnNextOpenShipSystems", "call Code OnChooseShipType " + (int)ship,
			"call Code OnChooseShipSystem " + bonus, "call Code OnReturnToCrewScreen", "call Code OpenGameSettings", "call Code NextGameSetting 4", "call Code StartGame", "wait 1");
		Assert.Equal(ship, GM.shipType);
	}

	/// <summary>
	/// One turn passes per jump: the ship flies between its start node and a neighbouring normal
	/// node whose event can be left, leaving it on the first visit.
	/// </summary>
	void Turns(int n)
	{
		for (int k = 0; k < n; k++)
		{
			GameManager gm = GM;
			if (home < 0)
			{
				home = gm.currentPosition;
				away = gm.currentNods[home].neigboursNods.Find(i => gm.currentNods[i].type == NodType.Normal
					&& Array.Exists(gm.currentNods[i].eventHere.availableActions, a => a.returnAction && a.battle < 0));
			}
			Do("call Code OnNodeButtonClick " + (gm.currentPosition == home ? away : home), "wait 1.2");
			if (gm.inAction)
				Do("call Code Action " + Array.FindIndex(gm.currentNods[gm.currentPosition].eventHere.GetActions(gm.currentEnergy), a => a.returnAction && a.battle < 0));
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
		Assert.Contains("ShipSystems/0/progress: 0/6", ScreenText);
		Assert.Equal("-2", gm.powerBalanceLabel.text);
		Do("call Code CloseShipButton");
		Turns(3);
		Do("call Code ShipButton");
		Assert.Contains("ShipSystems/0/progress: 3/6", ScreenText);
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
		Assert.DoesNotContain("ShipSystems/0/progress", ScreenText);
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
		// A radar (6 turns) is switched off when finished; switched on it drains 10 energy a turn.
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
		Continue("1|2|1|1/");
		GameManager gm = GM;
		Assert.Equal(5, gm.inventory.Count);
		Assert.Equal(1, gm.inventory.Find(item => item.isHelmet).armorArchetype);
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
		// Body type 1 has four voices: the previous voice steps back by one.
		while (first.bodyType != 1) Do("call Code NextCustomization 5");
		while (first.voice != 2) Do("call Code NextCustomization 4");
		Do("call Code PrevCustomization 4");
		Assert.Equal(1, first.voice);
		// A new name typed in the name field.
		Do("set nameInput Vasquez", "call Code OnReturnToMainCharPanel");
		Assert.Equal("Vasquez", first.name);
		Assert.False(gm.charactersSubPanels[4].activeSelf);
		Assert.Contains("panel1/nameLabel: Vasquez", ScreenText);
		// Level 7 earns its achievement (F7): 3640 more experience from level 2 with 10.
		first.AddExperience(3639);
		Assert.Equal(6, first.level);
		Assert.DoesNotContain(6, SteamManager.Instance.achievements);
		first.AddExperience(1);
		Assert.Equal(7, first.level);
		Assert.Contains(6, SteamManager.Instance.achievements);
		// The new name is saved with the run.
		Continue();
		Assert.Equal("Vasquez", GM.squad[0].name);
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

	[Fact]
	public void D6_Research()
	{
		StartShip(GameManager.ShipType.Research, Unlock.ResearchShip);
		GameManager gm = GM;
		ResearchManager rm = ResearchManager.instance;
		Assert.False(gm.researchButton.activeSelf);
		Build(0, 15);
		Do("call Code ShipButton");
		Assert.True(gm.researchButton.activeSelf);
		Do("call ResearchManager OpenResWindow");
		Assert.True(rm.resWindow.activeInHierarchy);
		Assert.Contains("resWindow/curResType: none", ScreenText);
		// Genetics takes 9 turns, 2 less with a research system.
		Do("call ResearchManager PickResearch 1");
		Assert.True(rm.startButton.activeSelf);
		Assert.Contains("resWindow/chosenTimeTo: Time to research 7", ScreenText);
		Assert.Contains("resWindow/chosenDesc: Genetics / Soldiers get bonus health", ScreenText);
		Do("call ResearchManager StartResearch");
		Assert.False(rm.startButton.activeSelf);
		Assert.Contains("resWindow/curResType: Genetics", ScreenText);
		Assert.Contains("resWindow/curREsProgress: 0/7", ScreenText);
		Do("call ResearchManager CloseResWindow", "call Code CloseShipButton");
		Turns(6);
		Assert.Equal(6, rm.currentResProgress);
		Assert.False(rm.researched[1]);
		Turns(1);
		Assert.True(rm.researched[1]);
		Assert.Equal(-1, rm.currentReseacrhed);
		Assert.Contains("Genetics research completed.", hud);
		// Genetics: 5 more health per level.
		Do("call Code OpenCharactersWindow");
		Assert.Equal((100 + 5 * gm.squad[0].level).ToString(), gm.statsLabel[2].text);
		Do("call Code CloseCharacterWindow", "call Code ShipButton", "call ResearchManager OpenResWindow", "call ResearchManager PickResearch 1");
		Assert.False(rm.startButton.activeSelf);
		NoErrors();
	}

	[Fact]
	public void D7_ImplantCrafting()
	{
		Start(0, GameManager.ShipType.Crafting);
		GameManager gm = GM;
		ImplantCraftManager ic = ImplantCraftManager.instance;
		// An implant crafting station (6 turns) starts switched on.
		Build(0, 10);
		Do("call Code ShipButton");
		Assert.True(gm.implantsCraftButton.activeSelf);
		Do("call ImplantCraftManager OpenCraftWindow");
		Assert.True(ic.craftwindow.activeInHierarchy);
		Assert.Contains("craftWindow/currentOrdersLabel: 0/1", ScreenText);
		Assert.False(ic.mediumInplants.activeSelf);
		// Armour implants stay locked without their unlock.
		Do("call ImplantCraftManager OnChooseImplant 5");
		Assert.False(ic.startCraftButton.activeSelf);
		Do("call ImplantCraftManager OnChooseImplant 1");
		Assert.True(ic.startCraftButton.activeSelf);
		Assert.True(ic.highlights[0].activeSelf);
		Assert.Contains("craftWindow/chosenReqTime: 4 turns to craft", ScreenText);
		Do("call ImplantCraftManager StartCrafting");
		Assert.Equal(new List<int> { 1 }, ic.orders);
		Assert.Contains("craftWindow/currentOrdersLabel: 1/1", ScreenText);
		// One station crafts one order at a time.
		Do("call ImplantCraftManager OnChooseImplant 2");
		Assert.False(ic.startCraftButton.activeSelf);
		Do("call ImplantCraftManager CloseCraftWindow", "call Code CloseShipButton");
		int energy = gm.currentEnergy;
		Turns(3);
		// Crafting costs 2 energy a turn.
		Assert.Equal(energy - 3, gm.currentEnergy);
		Assert.Equal(new List<int> { 3 }, ic.progresses);
		Assert.Empty(gm.inventory);
		Turns(1);
		Assert.Empty(ic.orders);
		Assert.Equal(GameManager.InvItemType.secondaryEquip, gm.inventory[0].type);
		Assert.Equal((int)Equipment.SmallHealthImplant, gm.inventory[0].dataId);
		Assert.Contains("Small health implant is crafted", hud);
		Assert.True(gm.abFlashing1.activeSelf);
		// The first add-on offers medium implants; a station switched off crafts nothing.
		Do("call Code ShipButton", "call Code OnAddon1 0", "call ImplantCraftManager OpenCraftWindow");
		Assert.True(ic.mediumInplants.activeSelf);
		Assert.False(ic.bigImplants.activeSelf);
		Do("call Code OnActivateSystem 0", "call ImplantCraftManager OnChooseImplant 7");
		Assert.False(ic.startCraftButton.activeSelf);
		Assert.Contains("craftWindow/currentOrdersLabel: 0/0", ScreenText);
		NoErrors();
	}

	[Fact]
	public void D8_CyborgConstruction()
	{
		StartShip(GameManager.ShipType.Drone, Unlock.CyborgShip, 1);
		GameManager gm = GM;
		CyborgCreatorManager cc = CyborgCreatorManager.instance;
		Build(0, 11);
		Do("call Code ShipButton");
		Assert.True(gm.cyborgCraftButton.activeSelf);
		Do("call CyborgCreatorManager OpenCyborgPanel");
		Assert.True(gm.panels[9].activeSelf);
		Assert.True(gm.inMenu);
		Assert.True(cc.cyborgPanels[4].activeSelf);
		Assert.Contains("cyborgPanel4/robotBuildingTypeLabel: Start cyborg /  construction", ScreenText);
		// Construction takes four steps, one started here and one a turn.
		Do("call CyborgCreatorManager StartRobotBuilding");
		Assert.True(cc.cyborgPanels[5].activeSelf);
		Assert.Contains("cyborgPanel5/robotProgressLabel: 1/4", ScreenText);
		Do("call CyborgCreatorManager CloseCyborgPanel");
		Assert.False(gm.inMenu);
		Turns(2);
		Assert.False(cc.haveRobot);
		Turns(1);
		Assert.True(cc.haveRobot);
		Assert.Contains("Finished cyborg construction.", hud);
		// The cyborg is what BattleManager adds to the squad at the start of a battle.
		Assert.Equal(PlayerClass.Cyborg, cc.robotData.playerClass);
		Assert.Equal(0, cc.robotData.weaponMain.id);
		Assert.StartsWith("1/4/", FileBasedPrefs.GetString("CyborgData", ""));
		Do("call Code ShipButton", "call CyborgCreatorManager OpenCyborgPanel");
		Assert.True(cc.cyborgPanels[0].activeSelf);
		Assert.True(cc.cyborgPanels[1].activeSelf);
		Assert.False(cc.cyborgPanels[4].activeSelf);
		Assert.Contains("cyborgPanel0/statsLabel2: 120", ScreenText);
		// A carcass improvement takes four turns and raises the cyborg's health.
		Do("call CyborgCreatorManager OpenImprovementsPanel", "call CyborgCreatorManager StartCarcassCreation 0");
		Assert.True(cc.cyborgPanels[3].activeSelf);
		Assert.Contains("cyborgPanel3/carcassProgress0: 0/4", ScreenText);
		// One improvement at a time.
		Do("call CyborgCreatorManager StartRocketCreation 0");
		Assert.Equal(0, cc.currentImprovementType);
		Do("call CyborgCreatorManager CloseCyborgPanel");
		Turns(4);
		Assert.Equal(1, cc.currentcarcass);
		Assert.Equal(-1, cc.currentImprovementType);
		Do("call Code ShipButton", "call CyborgCreatorManager OpenCyborgPanel", "call CyborgCreatorManager OpenInventoryPanel");
		Assert.Contains("cyborgPanel0/statsLabel2: 180", ScreenText);
		// It wears armour from the ship's inventory (start bonus 1: three implants and a light armour).
		Assert.True(cc.cyborgPanels[1].activeSelf);
		Assert.Equal("0", cc.statsLabel[4].text);
		Do("call CyborgCreatorManager OnInventoryItemClick 3", "call CyborgCreatorManager OnArmorClick");
		Assert.Equal(0, cc.robotData.armorItem.id);
		Assert.Equal("3", cc.statsLabel[4].text);
		Assert.Equal(3, gm.inventory.Count);
		NoErrors();
	}

	[Fact]
	public void D9_WeaponMods()
	{
		Start(0, GameManager.ShipType.Crafting);
		GameManager gm = GM;
		WeaponsModManager wm = WeaponsModManager.instance;
		Build(0, 7);
		Do("call Code ShipButton");
		Assert.True(gm.weaponModButton.activeSelf);
		Do("call WeaponsModManager OpenModStation");
		Assert.True(gm.panels[6].activeSelf);
		// The strip lists the crew's weapons; the second soldier's main weapon is picked.
		Character second = gm.squad[1];
		int button = wm.weapons.FindIndex(w => !w.isInv && w.isMain && w.id == 1);
		Do("call WeaponsModManager OnChooseInventoryWeapon Code/mainInterfacePanel/panel6/invWeapons/" + button);
		Weapon weapon = second.weaponMain;
		Assert.Equal(weapon.name + " (" + second.name + ")", wm.weaponName.text);
		Assert.Equal(weapon.basicDamage.ToString(), wm.damageLabel.text);
		// The improved barrel (slot 0): +2 damage, +5 accuracy for 5 energy and 10 credits.
		Do("call WeaponsModManager OnCurrentModClick 0");
		Assert.True(wm.availableModsPanel.activeSelf);
		Assert.Contains("availableMods/avParent/0/name: Improved barrel", ScreenText);
		Do("call WeaponsModManager OnInstallMod 0");
		Assert.False(wm.availableModsPanel.activeSelf);
		Assert.Equal(0, gm.ModsFromString(second.weaponMain.mods)[0]);
		Assert.Equal(new[] { 2, 5, 0, 0, 0, 0, 0, 0 }, wm.GetModsBonuses(gm.ModsFromString(second.weaponMain.mods)));
		Assert.Equal((weapon.basicDamage + 2).ToString(), wm.damageLabel.text);
		Assert.Equal(weapon.basicAccuracyKoefficent * 100f + 5 + "%", wm.accuracyLabel.text);
		Assert.Equal(27, gm.currentEnergy);
		Assert.Equal(170, gm.currentMoney);
		Assert.Equal("27", wm.currentEnergyLabel.text);
		Assert.Equal("170", gm.creditsLabel.text);
		Do("call WeaponsModManager CloseModStation");
		Assert.False(gm.inMenu);
		NoErrors();
	}

	[Fact]
	public void D9_ModNeedsEnergyAndCredits()
	{
		Start(3, GameManager.ShipType.Crafting);
		GameManager gm = GM;
		WeaponsModManager wm = WeaponsModManager.instance;
		Build(0, 7);
		Do("call Code ShipButton", "call WeaponsModManager OpenModStation", "call WeaponsModManager OnCurrentModClick 0");
		// 32 energy pay for six barrels at 5 energy and 10 credits.
		for (int i = 0; i < 6; i++) Do("call WeaponsModManager OnInstallMod 0");
		Assert.Equal(2, gm.currentEnergy);
		Assert.Equal(40, gm.currentMoney);
		Do("call WeaponsModManager OnInstallMod 0");
		Assert.Equal(2, gm.currentEnergy);
		Assert.Equal(40, gm.currentMoney);
		Assert.Equal(0, gm.ModsFromString(gm.squad[0].weaponMain.mods)[0]);
		// Credits spent on clearing perks leave none for a magazine (2 energy, 2 credits).
		Do("call WeaponsModManager CloseModStation", "call Code OpenCharactersWindow");
		for (int i = 0; i < 8; i++) Do("call Code ClearPerks");
		Do("call Code CloseCharacterWindow", "call Code ShipButton", "call WeaponsModManager OpenModStation", "call WeaponsModManager OnCurrentModClick 1");
		Assert.Contains("availableMods/avParent/1/crRequire: 2", ScreenText);
		Do("call WeaponsModManager OnInstallMod 1");
		Assert.Equal(2, gm.currentEnergy);
		Assert.Equal(0, gm.currentMoney);
		Assert.True(wm.availableModsPanel.activeSelf);
		NoErrors();
	}

	[Fact]
	public void D10_Traits()
	{
		StartShip(GameManager.ShipType.Transport, Unlock.TransportShip);
		GameManager gm = GM;
		TraitsControlManager tc = UnityEngine.Object.FindObjectOfType<TraitsControlManager>();
		Build(0, 13);
		Assert.Equal(32, gm.currentEnergy);
		Do("call Code ShipButton");
		Assert.True(gm.traitsAddButton.activeSelf);
		Do("call TraitsControlManager OnTraitsWindow");
		Assert.True(tc.traitsWindow.activeInHierarchy);
		Assert.Contains("traitsWindow/chosenSoldierName: " + gm.squad[0].name, ScreenText);
		Do("call TraitsControlManager PrevSoldierTraits");
		Assert.Contains("traitsWindow/chosenSoldierName: " + gm.squad[2].name, ScreenText);
		Do("call TraitsControlManager NextSoldierTraits");
		Character first = gm.squad[0];
		// The first trait costs 5 energy and 10 credits, each further one 5 and 10 more.
		Do("call TraitsControlManager PickTrait 6");
		Assert.True(tc.chosenTWindow.activeSelf);
		Assert.Contains("chosenTWindow/chosenTraitName: Sharp sight", ScreenText);
		Assert.Contains("chosenTWindow/creditsToAcquire: 10", ScreenText);
		Do("call TraitsControlManager AcquireTrait", "call TraitsControlManager PickTrait 10");
		Assert.Contains("chosenTWindow/energyToAcquire: 10", ScreenText);
		Do("call TraitsControlManager AcquireTrait");
		Assert.Equal(new List<Trait> { Trait.SharpSight, Trait.Quick }, first.traits);
		Assert.Equal(17, gm.currentEnergy);
		Assert.Equal(150, gm.currentMoney);
		Assert.Contains("traitsWindow/currentTraits1: Quick", ScreenText);
		Assert.False(tc.chosenTWindow.activeSelf);
		// Removing all of them costs 10 energy.
		Do("call TraitsControlManager RemoveAllTraits");
		Assert.Empty(first.traits);
		Assert.Equal(7, gm.currentEnergy);
		Assert.Equal("7/40", gm.energyLabel.text);
		Do("call TraitsControlManager RemoveAllTraits");
		Assert.Equal(7, gm.currentEnergy);
		Assert.Contains("Not enough energy!", hud);
		NoErrors();
	}

	[Fact]
	public void D10_TraitLimits()
	{
		StartShip(GameManager.ShipType.Transport, Unlock.TransportShip);
		GameManager gm = GM;
		Build(0, 13);
		Do("call Code ShipButton", "call TraitsControlManager OnTraitsWindow");
		// Three traits cost 30 of the 32 energy; the fourth needs 20.
		foreach (Trait t in new[] { Trait.SharpSight, Trait.Agile, Trait.Quick })
			Do("call TraitsControlManager PickTrait " + (int)t, "call TraitsControlManager AcquireTrait");
		Assert.Equal(2, gm.currentEnergy);
		Do("call TraitsControlManager PickTrait 8", "call TraitsControlManager AcquireTrait");
		Assert.Equal(3, gm.squad[0].traits.Count);
		Assert.Contains("Not enough energy!", hud);
		Do("call Code CloseShipButton");
		Turns(18);
		Do("call Code ShipButton", "call TraitsControlManager OnTraitsWindow", "call TraitsControlManager PickTrait 8", "call TraitsControlManager AcquireTrait");
		Assert.Equal(4, gm.squad[0].traits.Count);
		Assert.Equal(0, gm.currentEnergy);
		Assert.Equal(80, gm.currentMoney);
		// No fifth trait.
		Do("call TraitsControlManager PickTrait 9", "call TraitsControlManager AcquireTrait");
		Assert.Equal(4, gm.squad[0].traits.Count);
		Assert.Contains("Can't aquire more than 4 traits!", hud);
		// Credits spent on clearing perks leave too few for the next soldier's first trait.
		Do("call Code CloseShipButton", "call Code OpenCharactersWindow");
		for (int i = 0; i < 15; i++) Do("call Code ClearPerks");
		Do("call Code CloseCharacterWindow");
		Turns(5);
		Do("call Code ShipButton", "call TraitsControlManager OnTraitsWindow", "call TraitsControlManager NextSoldierTraits", "call TraitsControlManager PickTrait 6", "call TraitsControlManager AcquireTrait");
		Assert.Empty(gm.squad[1].traits);
		Assert.Equal(5, gm.currentEnergy);
		Assert.Contains("Not enough money!", hud);
		NoErrors();
	}

	[Fact]
	public void D11_Bank()
	{
		Start();
		GameManager gm = GM;
		// A bank (6 turns) starts switched on.
		Build(0, 3);
		Assert.True(SystemAt(0).isActivated);
		Assert.Equal(28, gm.currentEnergy);
		Do("call Code OpenCharactersWindow", "call Code OnPickSquadMember 2", "call Code ToReserve", "call Code CloseCharacterWindow");
		Character reserved = gm.reserve[0];
		// Each turn it turns 2 energy into 5 credits and 20 experience for every soldier.
		Turns(1);
		Assert.Equal(27, gm.currentEnergy);
		Assert.Equal(185, gm.currentMoney);
		Assert.Equal("185", gm.creditsLabel.text);
		Assert.Equal(20, gm.squad[0].experience);
		Assert.Equal(20, reserved.experience);
		Turns(7);
		Assert.Equal(220, gm.currentMoney);
		Assert.Equal(20, gm.currentEnergy);
		Assert.Equal(2, gm.squad[1].level);
		Assert.Equal(10, gm.squad[1].experience);
		Assert.Equal(2, reserved.level);
		// Switched off, it makes nothing.
		Do("call Code ShipButton", "call Code OnActivateSystem 0", "call Code CloseShipButton");
		Turns(1);
		Assert.Equal(220, gm.currentMoney);
		Assert.Equal(21, gm.currentEnergy);
		Assert.Equal(10, gm.squad[1].experience);
		NoErrors();
	}

	[Fact]
	public void D11_BankNeedsEnergy()
	{
		Start();
		GameManager gm = GM;
		Build(0, 3);
		// A radar built meanwhile drains 3 more energy a turn.
		Build(1, 5);
		Assert.Equal(4, gm.currentEnergy);
		Assert.Equal(210, gm.currentMoney);
		Turns(3);
		Assert.Equal(1, gm.currentEnergy);
		Assert.Equal(225, gm.currentMoney);
		int experience = gm.squad[0].experience;
		// Below 2 energy the bank waits.
		Turns(1);
		Assert.Equal(2, gm.currentEnergy);
		Assert.Equal(225, gm.currentMoney);
		Assert.Equal(experience, gm.squad[0].experience);
		NoErrors();
	}
}
