using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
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
		// An earlier run's faction zones go with its deleted save.
		FileBasedPrefs.SetInt("CurrentPosition", 3);
		FileBasedPrefs.SetString("fctnsD", "2|10|5/");
		Boot();
		Do("call Code ClearSaves");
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

	/// <summary>
	/// A node in reach of the ship, not visited yet, made a plain one (a campaign node or the exit
	/// only when there is no other), plain ones and those with most routes first; given an event
	/// name, the node holds that event of the main pool.
	/// </summary>
	static int NextNode(string eventName = null)
	{
		GameManager gm = GameManager.instance;
		List<int> near = gm.currentNods[gm.currentPosition].neigboursNods.FindAll(i => !gm.currentNods[i].WasHere
			&& gm.currentNods[i].type != NodType.Campaign && gm.currentNods[i].type != NodType.Exit);
		if (near.Count == 0) near = gm.currentNods[gm.currentPosition].neigboursNods.FindAll(i => !gm.currentNods[i].WasHere);
		System.Func<int, int> rank = i => (gm.currentNods[i].type == NodType.Normal ? 0 : 100) - gm.currentNods[i].neigboursNods.Count;
		near.Sort((a, b) => rank(a).CompareTo(rank(b)));
		int n = near[0];
		gm.currentNods[n].type = NodType.Normal;
		if (eventName != null) gm.currentNods[n].eventHere = gm.engEvents.eventsPool.Find(e => e.name == eventName);
		return n;
	}

	/// <summary>Sets the dice so that the next roll of Random.Range(0f, 100f) falls under chance, or not.</summary>
	static void NextRoll(float chance, bool under)
	{
		for (int seed = 0; ; seed++)
		{
			Random.InitState(seed);
			if (Random.Range(0f, 100f) < chance == under)
			{
				Random.InitState(seed);
				return;
			}
		}
	}

	/// <summary>A ship system from the game's list, turnsLeft turns short of built.</summary>
	static void AddSystem(GameManager.ShipSystemType type, int turnsLeft, bool active)
	{
		GameManager gm = GameManager.instance;
		GameManager.ShipSystem s = System.Array.Find(gm.systemsDatabase, d => d.type == type);
		s.currentBuildTurn = s.turnsToBuild - turnsLeft;
		s.isActivated = active;
		gm.systems.Add(s);
	}

	/// <summary>A node `show` lists: the name `click` takes, its kind, its screen place, and whether the ship is there.</summary>
	static readonly Regex nodeLine = new Regex(@"^(Nodes/\d+): ([a-z ]+) at (\d+),(\d+)(, ship here)?$", RegexOptions.Multiline);

	/// <summary>The screen place of a node line.</summary>
	static Vector2 Place(Match node) { return new Vector2(float.Parse(node.Groups[3].Value), float.Parse(node.Groups[4].Value)); }

	[Fact]
	public void B2_TravelAndTurn()
	{
		StartRun(GameManager.GameMode.FreeMode, factions: false);
		GameManager gm = GameManager.instance;
		int start = gm.currentPosition;
		// A node out of range is refused.
		int far = gm.currentNods.FindIndex(n => Vector3.Distance(n.coords, gm.currentNods[start].coords) > gm.travelDist);
		Do("call Code OnNodeButtonClick " + far, "wait 2");
		Assert.Equal(start, gm.currentPosition);
		Assert.Equal(40, gm.currentFuel);
		// A radar a turn short of built, an active bank, a generator (+20 maximum energy) and an active implant workshop.
		AddSystem(GameManager.ShipSystemType.Radar, 1, true);
		AddSystem(GameManager.ShipSystemType.Bank, 0, true);
		AddSystem(GameManager.ShipSystemType.Generator, 0, false);
		AddSystem(GameManager.ShipSystemType.ImplantCraftSystem, 0, true);
		AddSystem(GameManager.ShipSystemType.CyborgConstructionStation, 0, false);
		CyborgCreatorManager.instance.robotBuildingProgress = 1;
		gm.currentEnergy = 20;
		int xp = gm.squad[0].experience;
		// The player finds the ship's node in the map's list and picks the plain node nearest it on screen.
		List<Match> nodes = new List<Match>(nodeLine.Matches(ScreenText));
		Match ship = nodes.Find(m => m.Groups[5].Success);
		Assert.Equal("Nodes/" + start, ship.Groups[1].Value);
		System.Func<Match, float> apart = m => Vector2.Distance(Place(m), Place(ship));
		nodes.RemoveAll(m => m == ship || m.Groups[2].Value != "plain");
		nodes.Sort((a, b) => apart(a).CompareTo(apart(b)));
		string next = nodes[0].Groups[1].Value;
		int n1 = int.Parse(next.Substring(6));
		gm.currentNods[n1].eventHere = gm.engEvents.eventsPool.Find(e => e.name == "Derelict 0");
		// Panned forward, the map shows it on the bottom strip of the screen, where a press is taken
		// for the interface; panned back, it is clicked.
		Do("key UpArrow 1");
		Assert.Matches(next + @": plain at \d+,[0-7]?\d\n", ScreenText);
		Do("click " + next, "wait 2");
		Assert.Equal(start, gm.currentPosition);
		Do("key DownArrow 1", "click " + next, "wait 2");
		Assert.Equal(n1, gm.currentPosition);
		Assert.Equal(39, gm.currentFuel);
		Assert.True(gm.nodsButtons[n1].hereSprite.activeSelf);
		Assert.False(gm.nodsButtons[start].hereSprite.activeSelf);
		Assert.Contains(gm.TravelHistory, t => t[0] == start && t[1] == n1);
		// The turn: the radar's last building turn -3 (it is built, switched off), the bank -2 for 5
		// credits and experience, the workshop -2, the generator +2, and 1 free.
		Assert.Equal(16, gm.currentEnergy);
		Assert.Equal(185, gm.currentMoney);
		Assert.True(gm.squad[0].experience > xp || gm.squad[0].level > 1);
		Assert.Equal(2, CyborgCreatorManager.instance.robotBuildingProgress);
		Assert.True(gm.ContainsShipSystem(GameManager.ShipSystemType.Radar));
		Assert.False(gm.ContainsAndActiveShipSystem(GameManager.ShipSystemType.Radar));
		// A plain node plays its event.
		string screen = ScreenText;
		Assert.Contains("fuelLabel: 39", screen);
		Assert.Contains("energyLabel: 16/60", screen);
		Assert.Contains("EventWindow/text: A derelict drifts in the dark.", screen);
		Do("call Code Action EventWindow/2", "wait 1");
		Assert.False(gm.inAction);
		Assert.DoesNotContain("EventWindow", ScreenText);
		// With an active energy shield and no fuel, the jump costs 3 energy.
		AddSystem(GameManager.ShipSystemType.EnergyShield, 0, true);
		gm.currentFuel = 0;
		int n2 = NextNode();
		gm.currentNods[n2].WasHere = true;
		Do("call Code OnNodeButtonClick " + n2, "wait 2");
		Assert.Equal(n2, gm.currentPosition);
		Assert.Equal(0, gm.currentFuel);
		Assert.Equal(12, gm.currentEnergy);
		// A node seen before has no event, and arriving there saves.
		Assert.False(gm.inAction);
		Assert.Equal(n2, FileBasedPrefs.GetInt("CurrentPosition", -1));
		NoErrors();
	}

	[Fact]
	public void B3_EventWithChoices()
	{
		StartRun(GameManager.GameMode.FreeMode, factions: false);
		GameManager gm = GameManager.instance;
		Do("call Code OnNodeButtonClick " + NextNode("Derelict 0"), "wait 2");
		Assert.True(gm.inAction);
		Assert.Equal(Vector3.zero, gm.eventWindow.transform.localPosition);
		string screen = ScreenText;
		Assert.Contains("EventWindow/text: A derelict drifts in the dark.", screen);
		Assert.Contains("EventWindow/0/label: Salvage it", screen);
		Assert.Contains("EventWindow/1/label: Board it", screen);
		Assert.Contains("EventWindow/2/label: Leave", screen);
		// Boarding succeeds: its result is applied and listed, and the follow-up closes the event.
		NextRoll(50f, true);
		Do("call Code Action EventWindow/1", "wait 1");
		Assert.Equal(220, gm.currentMoney);
		Assert.Equal(Vector3.zero, gm.actionEventWindow.transform.localPosition);
		screen = ScreenText;
		Assert.Contains("ActionWindow/text: The crew's stash is still aboard. / +40 credits", screen);
		Assert.Contains("creditsLabel: 220", screen);
		Assert.Contains("ActionWindow/0/label: Continue", screen);
		Assert.False(gm.actActionButtons[1].activeSelf);
		Do("call Code SecondaryAction ActionWindow/0", "wait 1");
		Assert.False(gm.inAction);
		Assert.Equal(1, gm.eventsCompleted);
		Assert.Equal(220, FileBasedPrefs.GetInt("Credits", 0));
		Assert.NotEqual(Vector3.zero, gm.actionEventWindow.transform.localPosition);
		// Boarding the next derelict fails: the hull is hit and the drones can be fought.
		Do("call Code OnNodeButtonClick " + NextNode("Derelict 3"), "wait 2");
		NextRoll(50f, false);
		Do("call Code Action EventWindow/1", "wait 1");
		Assert.Equal(90, gm.shipHealth);
		screen = ScreenText;
		Assert.Contains("ActionWindow/text: Its guard drones wake up. / -10 hull", screen);
		Assert.Contains("ActionWindow/0/label: Fight the drones", screen);
		Assert.Contains("ActionWindow/1/label: Continue", screen);
		NoErrors();
		// The fight goes to the battle: the map's interface goes away as its intro starts.
		Do("call Code SecondaryAction ActionWindow/0", "wait 1.2");
		Assert.False(gm.mainInterfacePanel.activeSelf);
		Assert.False(gm.nodsParent.activeSelf);
		Assert.True(gm.premadeModels[21].activeSelf);
	}

	[Fact]
	public void EventChoiceNeedsItsSystemAndEnergy()
	{
		StartRun(GameManager.GameMode.FreeMode, factions: false);
		GameManager gm = GameManager.instance;
		// Without a photon cannon the derelict offers three choices.
		Do("call Code OnNodeButtonClick " + NextNode("Derelict 0"), "wait 2");
		Assert.Equal("Leave", gm.actionsLabels[2].text);
		Assert.False(gm.actionsButtons[3].activeSelf);
		Do("call Code Action EventWindow/2");
		// With a built cannon and energy to spare, the cannon's choice is offered at its price.
		AddSystem(GameManager.ShipSystemType.PhotonCannon, 0, false);
		Do("call Code OnNodeButtonClick " + NextNode("Derelict 3"), "wait 2");
		string screen = ScreenText;
		Assert.Contains("EventWindow/2/label: Cut it open with the photon cannon", screen);
		Assert.Contains("EventWindow/2/price/label: 15", screen);
		Assert.DoesNotContain("EventWindow/1/price", screen);
		Do("call Code Action EventWindow/2");
		Assert.Equal(25, gm.currentEnergy);
		Assert.Equal(240, gm.currentMoney);
		Assert.Contains("energyLabel: 25/40", ScreenText);
		Do("call Code SecondaryAction ActionWindow/0");
		// At 15 energy (14 and the turn's free one) it is refused.
		gm.currentEnergy = 14;
		Do("call Code OnNodeButtonClick " + NextNode("Derelict 6"), "wait 2");
		Assert.Equal(15, gm.currentEnergy);
		Assert.Equal("Leave", gm.actionsLabels[2].text);
		Assert.False(gm.actionsButtons[3].activeSelf);
		NoErrors();
	}

	[Fact]
	public void B4_Pursuit()
	{
		// The tutorial was seen in an earlier campaign.
		FileBasedPrefs.SetInt("Tutorial", 1);
		StartRun(GameManager.GameMode.Campaign, factions: false);
		GameManager gm = GameManager.instance;
		Assert.True(gm.followerShip.gameObject.activeSelf);
		float x = gm.followerShip.position.x;
		int n = NextNode();
		gm.currentNods[n].WasHere = true;
		Do("call Code OnNodeButtonClick " + n, "wait 2");
		// The pursuer closes in by 4 a turn, by 1 while an active radar hides the ship.
		Assert.Equal(x + 4f, gm.followerShip.position.x, 3);
		AddSystem(GameManager.ShipSystemType.Radar, 0, true);
		n = NextNode();
		gm.currentNods[n].WasHere = true;
		Do("call Code OnNodeButtonClick " + n, "wait 2");
		Assert.Equal(x + 5f, gm.followerShip.position.x, 3);
		Assert.Equal(31, gm.currentEnergy);
		gm.systems.Clear();
		// Within 100 of the pursuer, a campaign node (not the mission open now) costs 17 to 26 hull.
		int campaign = CampaignManager.instance.campaignNods[1].number;
		gm.currentPosition = gm.currentNods.FindIndex(d => d.neigboursNods.Contains(campaign) && d.type == NodType.Normal);
		gm.followerShip.position = gm.nodsButtons[campaign].transform.position - new Vector3(60f, 0f, 0f);
		Do("call Code OnNodeButtonClick " + campaign, "wait 2");
		Assert.Equal(campaign, gm.currentPosition);
		Assert.InRange(gm.shipHealth, 74, 83);
		Assert.Contains("shipHullStatus: " + gm.shipHealth + "/100", ScreenText);
		Assert.False(gm.inAction);
		// On a plain node, the pursuers' event takes the place of the node's.
		Do("call Code OnNodeButtonClick " + NextNode("Derelict 0"), "wait 2");
		Assert.Contains("EventWindow/text: The federation fleet has caught up with you.", ScreenText);
		Assert.Contains("EventWindow/0/label: Fight", ScreenText);
		Assert.Equal(10f, gm.currentDifficulty);
		NoErrors();
	}

	[Fact]
	public void InterferenceZoneSlowsThePursuer()
	{
		FileBasedPrefs.SetInt("Tutorial", 1);
		StartRun(GameManager.GameMode.Campaign, factions: false);
		// A zone of faction 2 (interference) around the ship's node, as the save keeps zones.
		Vector3 here = GameManager.instance.currentNods[GameManager.instance.currentPosition].coords;
		Do("call Code ReturnToMenu");
		FileBasedPrefs.SetString("fctnsD", "2|" + here.x.ToString(CultureInfo.InvariantCulture) + "|" + here.z.ToString(CultureInfo.InvariantCulture) + "/");
		Do("call Code LoadGame", "wait 1");
		GameManager gm = GameManager.instance;
		float x = gm.followerShip.position.x;
		int n = NextNode();
		gm.currentNods[n].WasHere = true;
		Do("call Code OnNodeButtonClick " + n, "wait 2");
		// Leaving the zone, the pursuer loses the ship's trail (1 instead of 4) and half the time the
		// interference drains 2 to 4 energy.
		Assert.Equal(x + 1f, gm.followerShip.position.x, 3);
		Assert.True(gm.currentEnergy == 40 || gm.currentEnergy >= 36 && gm.currentEnergy <= 38, gm.currentEnergy.ToString());
		NoErrors();
	}

	[Fact]
	public void B5_DistressBeacon()
	{
		StartRun(GameManager.GameMode.FreeMode, factions: false);
		GameManager gm = GameManager.instance;
		gm.currentFuel = 1;
		int n = NextNode();
		gm.currentNods[n].WasHere = true;
		Do("call Code OnNodeButtonClick " + n, "wait 2");
		Assert.Equal(0, gm.currentFuel);
		Assert.Contains("WaitButton: Wait for help", ScreenText);
		// Without fuel the ship stays.
		Do("call Code OnNodeButtonClick " + NextNode(), "wait 2");
		Assert.Equal(n, gm.currentPosition);
		// Waiting passes a turn (1 free energy) and someone answers.
		gm.currentEnergy = 30;
		Do("call Code WaitWithBeacon", "wait 2.5");
		Assert.Equal(31, gm.currentEnergy);
		Assert.False(gm.waitButton.activeSelf);
		Assert.Contains("EventWindow/text: A trader answers your distress beacon.", ScreenText);
		Do("call Code Action EventWindow/0", "call Code SecondaryAction ActionWindow/0");
		Assert.Equal(3, gm.currentFuel);
		Assert.Contains("fuelLabel: 3", ScreenText);
		Assert.False(gm.waitButton.activeSelf);
		NoErrors();
	}

	[Fact]
	public void B6_ShipDestroyed()
	{
		FileBasedPrefs.SetInt("Glory", 5);
		StartRun(GameManager.GameMode.FreeMode, factions: false);
		GameManager gm = GameManager.instance;
		gm.shipHealth = 10;
		gm.enemiesKilled = 8;
		gm.battlesWon = 1;
		Do("call Code OnNodeButtonClick " + NextNode("Asteroid field 11"), "wait 2", "call Code Action EventWindow/0", "wait 1");
		Assert.Equal(0, gm.shipHealth);
		Assert.Contains("ActionWindow/text: Rocks batter the hull. / -10 hull", ScreenText);
		Do("call Code SecondaryAction ActionWindow/0", "wait 1");
		Assert.Equal(Vector3.zero, gm.shipDestroyed.transform.localPosition);
		string screen = ScreenText;
		Assert.Contains("ShipDestroyed/defeatCause: Your ship was destroyed!", screen);
		Assert.Contains("ShipDestroyed/enKilledLabel: 8", screen);
		Assert.Contains("ShipDestroyed/evCompletedLabel: 1", screen);
		// Glory: 8 kills / 4 + 1 battle won + 1 event / 2, at the run's multiplier of 1.
		Assert.Contains("ShipDestroyed/gloryLabel: 3", screen);
		Assert.Equal(8, FileBasedPrefs.GetInt("Glory", 0));
		Assert.False(FileBasedPrefs.HasKey("CurrentPosition"));
		// The run can't be continued.
		Do("call Code ReturnToMenu", "wait 0.3");
		Assert.Equal(0, Engine.activeScene);
		Assert.DoesNotContain("Continue", ScreenText);
		NoErrors();
	}

	[Fact]
	public void B7_SaveAndContinue()
	{
		StartRun(GameManager.GameMode.FreeMode);
		GameManager gm = GameManager.instance;
		Do("call Code OnNodeButtonClick " + NextNode("Derelict 0"), "wait 2", "call Code Action EventWindow/0", "call Code SecondaryAction ActionWindow/0");
		gm.inventory.Add(new GameManager.InventoryItem { type = GameManager.InvItemType.armor, dataId = 1, isHelmet = true, armorArchetype = 2 });
		int position = gm.currentPosition, money = gm.currentMoney, fuel = gm.currentFuel, energy = gm.currentEnergy;
		List<string> crew = gm.squad.ConvertAll(c => c.name + c.level + c.playerClass + c.weaponMain.id);
		List<string> items = gm.inventory.ConvertAll(i => i.type + " " + i.dataId + " " + i.armorArchetype);
		List<Vector3> coords = gm.currentNods.ConvertAll(d => d.coords);
		List<NodType> types = gm.currentNods.ConvertAll(d => d.type);
		Do("call Code ReturnToMenu");
		Restart();
		Assert.Contains("Continue", ScreenText);
		Do("call Code LoadGame", "wait 1");
		Assert.Equal(1, Engine.activeScene);
		gm = GameManager.instance;
		Assert.Equal(position, gm.currentPosition);
		Assert.True(gm.nodsButtons[position].hereSprite.activeSelf);
		Assert.Equal(money, gm.currentMoney);
		Assert.Equal(fuel, gm.currentFuel);
		Assert.Equal(energy, gm.currentEnergy);
		Assert.Equal(crew, gm.squad.ConvertAll(c => c.name + c.level + c.playerClass + c.weaponMain.id));
		Assert.Equal(items, gm.inventory.ConvertAll(i => i.type + " " + i.dataId + " " + i.armorArchetype));
		Assert.Equal(types, gm.currentNods.ConvertAll(d => d.type));
		for (int i = 0; i < coords.Count; i++)
			Assert.True(Vector3.Distance(coords[i], gm.currentNods[i].coords) < 0.01f);
		Assert.Equal(1, gm.eventsCompleted);
		Assert.Empty(gm.currentQuests);
		string screen = ScreenText;
		Assert.Contains("creditsLabel: " + money, screen);
		Assert.Contains("fuelLabel: " + fuel, screen);
		// The visited node keeps its event done; travel goes on from there.
		Assert.True(gm.currentNods[position].WasHere);
		Do("call Code OnNodeButtonClick " + NextNode(), "wait 2");
		Assert.Equal(fuel - 1, gm.currentFuel);
		NoErrors();
	}

	/// <summary>Every key SaveGame writes (quests need the stations' quest list and stay empty here).</summary>
	static readonly string[] saveKeys = { "Difficulty", "Hardcore", "Credits", "Fuel", "Energy", "CurrentPosition", "Mode", "TravelHistory",
		"Followers", "Player0", "Player1", "Player2", "Reserve0", "ShipHealth", "ShipMaxHealth", "ShipSystems2", "ShipType", "AddSysUnl",
		"Inventory", "Quests", "QuestsCompleted", "Stations", "Scores", "ResearchData", "Campaign", "SaveVersion", "ImpantCrafts",
		"CyborgData", "pmd", "prsSpeed", "lootAmnt", "fctnsD" };

	[Theory]
	[InlineData(GameManager.ShipType.Research)]
	[InlineData(GameManager.ShipType.Drone)]
	public void SavedRunLoadsBackEqual(GameManager.ShipType ship)
	{
		FileBasedPrefs.SetInt("Tutorial", 1);
		StartRun(GameManager.GameMode.Campaign, 0, ship);
		GameManager gm = GameManager.instance;
		Do("call Code OnNodeButtonClick " + NextNode("Derelict 0"), "wait 2", "call Code Action EventWindow/0", "call Code SecondaryAction ActionWindow/0");
		// Gear, crew, systems, records and the ship type's own data, of every form the save writes.
		Character c = gm.squad[0];
		c.weaponMain = Character.GetNewWeapon(2);
		c.weaponMain.mods = "3/-1/";
		c.armorItem = Character.GetArmor(1, false, 2);
		c.armorItem.mods = "17";
		c.helmetItem = Character.GetArmor(1, true, 1);
		c.secondaryEquipment.Add(Equipment.SmallHealthImplant);
		c.currentSkills.Add(3);
		c.traits.Add(Trait.Agile);
		c.level = 3;
		c.experience = 120;
		gm.reserve.Add(Character.GenerateRandomCharacter());
		gm.inventory.Add(new GameManager.InventoryItem { type = GameManager.InvItemType.weapon, dataId = 2, mods = "1/-1/" });
		gm.inventory.Add(new GameManager.InventoryItem { type = GameManager.InvItemType.armor, dataId = 1, mods = "17", armorArchetype = 1 });
		gm.inventory.Add(new GameManager.InventoryItem { type = GameManager.InvItemType.armor, dataId = 1, isHelmet = true, armorArchetype = 2 });
		gm.inventory.Add(new GameManager.InventoryItem { type = GameManager.InvItemType.secondaryEquip, dataId = 2 });
		AddSystem(GameManager.ShipSystemType.Bank, 0, true);
		AddSystem(GameManager.ShipSystemType.Radar, 2, false);
		gm.shipHealth = 80;
		gm.enemiesKilled = 7;
		gm.battlesWon = 2;
		gm.soldiersLost = 1;
		ImplantCraftManager.instance.orders.Add(7);
		ImplantCraftManager.instance.progresses.Add(2);
		ImplantCraftManager.instance.completionsTimes.Add(7);
		ResearchManager.instance.researched[1] = true;
		ResearchManager.instance.currentReseacrhed = 2;
		ResearchManager.instance.currentResProgress = 1;
		CyborgCreatorManager cyborg = CyborgCreatorManager.instance;
		cyborg.haveRobot = true;
		cyborg.robotBuildingProgress = 3;
		cyborg.rockets = 1;
		cyborg.robotData = new Character { weaponMain = Character.GetNewWeapon(2), weaponSecondary = new Weapon { id = -1 }, armorItem = Character.GetArmor(1, false, 1) };
		cyborg.robotData.weaponMain.mods = "3/-1/";
		Do("call Code ReturnToMenu", "call Code LoadGame", "wait 1");
		Dictionary<string, string> saved = new Dictionary<string, string>();
		foreach (string key in saveKeys) saved[key] = FileBasedPrefs.GetString(key, null);
		string[] nodes = FileBasedPrefs.GetString("Nods", "").Split('/');
		Do("call Code ReturnToMenu");
		foreach (string key in saveKeys) Assert.True(saved[key] == FileBasedPrefs.GetString(key, null), key + ": " + saved[key] + " -> " + FileBasedPrefs.GetString(key, null));
		// Nodes: place, type and event; one whose event is not in the main pool (stations, campaign,
		// exit) loads with the pool's first.
		string[] again = FileBasedPrefs.GetString("Nods", "").Split('/');
		Assert.Equal(nodes.Length, again.Length);
		for (int i = 0; i < nodes.Length - 1; i++)
		{
			string[] a = nodes[i].Split('|', ':'), b = again[i].Split('|', ':');
			Assert.True(float.Parse(a[0], CultureInfo.InvariantCulture) == float.Parse(b[0], CultureInfo.InvariantCulture)
				&& float.Parse(a[1], CultureInfo.InvariantCulture) == float.Parse(b[1], CultureInfo.InvariantCulture)
				&& a[2] == b[2] && (a[3] == "" || a[3] == b[3]), nodes[i] + " -> " + again[i]);
		}
		NoErrors();
	}

	[Fact]
	public void B9_InGameOptions()
	{
		StartRun(GameManager.GameMode.FreeMode);
		GameManager gm = GameManager.instance;
		InterfaceManager im = InterfaceManager.instance;
		Do("key Cancel", "wait 1");
		Assert.Contains("PauseMenu/options0/speedLabel: 100%", ScreenText);
		// The game page: battle speed (the slider dragged halfway) and skipping cutscenes.
		Do("set speedSlider 0.5", "set skipToggle true");
		Assert.Equal(2f, gm.gameSpeed);
		Assert.True(gm.skipCutscenes);
		Assert.Contains("PauseMenu/options0/speedLabel: 200%", ScreenText);
		// The graphics page.
		Do("call InterfaceManager OpenOptionsSubPanel 1", "call InterfaceManager OnResolutionMinus", "call InterfaceManager OnQualityMinus",
			"call InterfaceManager OnAddPostProcess", "set fscToggle false");
		Assert.False(im.optionsSubPanels[0].activeSelf);
		string screen = ScreenText;
		Assert.Contains("PauseMenu/options1/resolutionLabel: 1600x900", screen);
		Assert.Contains("PauseMenu/options1/currentQualityLabel: Very High", screen);
		Assert.Contains("PauseMenu/options1/ppLabel: Simple", screen);
		Assert.Same(gm.cameraScript.postProfiles[0], Camera.main.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().profile);
		// Sound and camera.
		Do("call InterfaceManager OpenOptionsSubPanel 2", "set musicSlider 0.1", "call InterfaceManager NextCameraMode");
		float db;
		Assert.True(im.mainAudio.GetFloat("musicVol", out db));
		Assert.Equal(-20f, db, 3);
		Assert.Contains("PauseMenu/options2/cameraModeLabel: Mouse, Keyboard", ScreenText);
		Assert.Equal(1, gm.cameraScript.cameraMovementType);
		// Closing keeps the settings, applies the resolution and opens on the first page next time.
		Do("call InterfaceManager CloseOptions", "key Cancel", "wait 1");
		Assert.NotEqual(Vector3.zero, BattleManager.instance.pauseTween.transform.localPosition);
		Assert.True(im.optionsSubPanels[0].activeSelf);
		Assert.False(im.optionsSubPanels[2].activeSelf);
		Assert.Equal(1600, Screen.currentResolution.width);
		Assert.Equal(2f, PlayerPrefs.GetFloat("gameSpeed", 0f));
		Assert.Equal(4, PlayerPrefs.GetInt("Quality"));
		Assert.Equal(0, PlayerPrefs.GetInt("PostProcessing"));
		Assert.Equal(0.1f, PlayerPrefs.GetFloat("musicVol", 0f));
		Assert.Equal(0, PlayerPrefs.GetInt("fullScreen"));
		Assert.Equal(1, PlayerPrefs.GetInt("SkipCutscenes"));
		Assert.Equal(1, PlayerPrefs.GetInt("CamMove"));
		// The next run starts with them.
		Do("call Code ReturnToMenu");
		StartRun(GameManager.GameMode.FreeMode);
		Assert.Equal(2f, GameManager.instance.gameSpeed);
		Do("key Cancel", "wait 1");
		Assert.Contains("PauseMenu/options0/speedLabel: 200%", ScreenText);
		Assert.True(GameManager.instance.skipCutscenes);
		NoErrors();
	}

	[Theory]
	[InlineData("ChooseFreeMode")]
	[InlineData("ChooseConquest")]
	public void ContinueShowsTheShipAndTheStoredOptions(string mode)
	{
		FileBasedPrefs.SetString("Unlocks", (int)Unlock.FreeMode + "/" + (int)Unlock.ConquerMode + "/");
		Boot();
		Do("wait 0.3", "call Code OpenModeChoose", "call Code " + mode, "call Code StartGame", "wait 1");
		GameManager gm = GameManager.instance;
		// The plain node in reach farthest from the map's centre line; then the quality lowered and the camera mode changed.
		List<int> near = gm.currentNods[gm.currentPosition].neigboursNods.FindAll(i => gm.currentNods[i].type == NodType.Normal);
		near.Sort((a, b) => Mathf.Abs(gm.nodsButtons[b].transform.position.x).CompareTo(Mathf.Abs(gm.nodsButtons[a].transform.position.x)));
		int n = near[0];
		Do("click Nodes/" + n, "wait 2");
		// A free run saves when the node's event (an outpost) is left, a conquest run on arrival.
		if (mode == "ChooseFreeMode") Do("call Code Action EventWindow/2", "wait 1");
		Do("key Cancel", "wait 1", "call InterfaceManager OpenOptionsSubPanel 1", "call InterfaceManager OnQualityMinus",
			"call InterfaceManager OpenOptionsSubPanel 2", "call InterfaceManager NextCameraMode", "call InterfaceManager CloseOptions",
			"call Code ReturnToMenu", "wait 0.5", "call Code LoadGame", "wait 2");
		Assert.Matches("Nodes/" + n + @": [a-z ]+ at \d+,\d+, ship here\n", ScreenText);
		Transform camera = Camera.main.transform;
		float x = camera.position.x;
		Do("key LeftArrow 0.5");
		Assert.True(camera.position.x < x);
		x = camera.position.x;
		Do("key RightArrow 1");
		Assert.True(camera.position.x > x);
		Do("key Cancel", "wait 1", "call InterfaceManager OpenOptionsSubPanel 1");
		Assert.Contains("currentQualityLabel: Very High", ScreenText);
		Do("call InterfaceManager OpenOptionsSubPanel 2");
		Assert.Contains("cameraModeLabel: Mouse, Keyboard", ScreenText);
		Do("call InterfaceManager CloseOptions");
		Assert.Equal(4, PlayerPrefs.GetInt("Quality"));
		NoErrors();
	}

	/// <summary>The nodes `show` lists, by name, at their screen places.</summary>
	Dictionary<string, Vector2> NodesShown()
	{
		Dictionary<string, Vector2> nodes = new Dictionary<string, Vector2>();
		foreach (Match m in nodeLine.Matches(ScreenText)) nodes[m.Groups[1].Value] = Place(m);
		return nodes;
	}

	[Fact]
	public void TheWheelZoomsTheMapBetweenItsBounds()
	{
		FileBasedPrefs.SetString("Unlocks", (int)Unlock.FreeMode + "/");
		Boot();
		Do("wait 0.3", "call Code OpenModeChoose", "call Code ChooseFreeMode", "call Code StartGame", "wait 1");
		Transform camera = Camera.main.transform;
		Dictionary<string, Vector2> before = NodesShown();
		// Forward, the camera comes down to its bound (12, passed by under a step): fewer nodes, farther apart.
		Do("wheel forward 1");
		Dictionary<string, Vector2> near = NodesShown();
		Assert.True(near.Count < before.Count);
		List<string> both = new List<string>(near.Keys).FindAll(before.ContainsKey);
		Assert.True(Vector2.Distance(near[both[0]], near[both[1]]) > Vector2.Distance(before[both[0]], before[both[1]]));
		Do("wheel forward 1");
		Assert.InRange(camera.position.y, 11.2f, 12f);
		// Backward, it goes up to its top, 40: every node shown before is shown again.
		Do("wheel backward 3");
		float top = camera.position.y;
		Assert.InRange(top, 40f, 40.8f);
		Assert.Subset(new HashSet<string>(NodesShown().Keys), new HashSet<string>(before.Keys));
		Do("wheel backward 1");
		Assert.Equal(top, camera.position.y);
		NoErrors();
	}
}
