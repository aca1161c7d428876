using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StationTests : GameTest
{
	GameManager gm { get { return GameManager.instance; } }

	void StartFreeRun(GameManager.ShipType ship = GameManager.ShipType.Bandit)
	{
		StartRun(GameManager.GameMode.FreeMode, ship: ship, factions: false, blackHoles: false);
	}

	/// <summary>Flies to the nearest trade post that wanted accepts (by node) and docks.</summary>
	void FlyToStation(Func<int, bool> wanted = null)
	{
		List<int> path = PathTo(n => gm.currentNods[n].type == NodType.TradePost && (wanted == null || wanted(n)));
		FlyTo(path[path.Count - 1]);
	}

	/// <summary>
	/// Flies hop by hop within range to node, back to the ship first when docked, leaving each
	/// event met by a choice that ends it (but node's own when kept); a trade post docks.
	/// </summary>
	void FlyTo(int node, bool keepEvent = false)
	{
		foreach (int n in PathTo(n => n == node))
		{
			if (gm.stationQuickMenuGo.activeSelf) Do("call Code ClickStationQuickButton 3", "wait 1.5");
			Do("call Code OnNodeButtonClick " + n, "wait 1.5");
			if (gm.currentNods[n].type == NodType.TradePost) Do("wait 7");
			if (!(keepEvent && n == node) && gm.currentNods[n].type == NodType.Normal && gm.inAction) LeaveEvent();
		}
	}

	/// <summary>The nodes to fly through to the nearest node found, by the fewest hops over normal nodes and trade posts.</summary>
	List<int> PathTo(Func<int, bool> found)
	{
		int count = gm.currentNods.Count;
		int[] from = new int[count];
		for (int i = 0; i < count; i++) from[i] = -1;
		Queue<int> open = new Queue<int>();
		open.Enqueue(gm.currentPosition);
		from[gm.currentPosition] = gm.currentPosition;
		while (open.Count > 0)
		{
			int n = open.Dequeue();
			if (n != gm.currentPosition && found(n))
			{
				List<int> path = new List<int>();
				for (int k = n; k != gm.currentPosition; k = from[k]) path.Insert(0, k);
				return path;
			}
			if (n != gm.currentPosition && gm.currentNods[n].type != NodType.Normal && gm.currentNods[n].type != NodType.TradePost) continue;
			for (int j = 0; j < count; j++)
				if (from[j] < 0 && Vector3.Distance(gm.currentNods[n].coords, gm.currentNods[j].coords) <= gm.travelDist)
				{
					from[j] = n;
					open.Enqueue(j);
				}
		}
		throw new Exception("no such node in reach");
	}

	/// <summary>Ends the event shown by its first choice that ends it without a fight.</summary>
	void LeaveEvent()
	{
		eventAction[] choices = gm.currentNods[gm.currentPosition].eventHere.GetActions(gm.currentEnergy);
		int leave = Array.FindIndex(choices, a => a.returnAction && a.battle < 0);
		// An event with no way out (an asteroid field) is gone through: its first choice, then Continue.
		Do(leave >= 0 ? "call Code Action " + leave : "call Code Action 0", leave >= 0 ? "wait 0" : "call Code SecondaryAction 0", "wait 1");
	}

	/// <summary>
	/// Builds the system of database index n on place 0 from the ship screen, then flies back and
	/// forth to a normal neighbour until it is finished (one turn a jump).
	/// </summary>
	void BuildSystem(int n)
	{
		Do("call Code ShipButton", "call Code OnShipAssignClick 0", "call Code OnInstallSystem " + n, "call Code CloseShipButton");
		int home = gm.currentPosition;
		int away = PathTo(j => gm.currentNods[j].type == NodType.Normal)[0];
		for (int turn = 0; turn < 10 && !gm.ContainsShipSystem(gm.systemsDatabase[n].type); turn++)
			FlyTo(gm.currentPosition == home ? away : home);
	}

	/// <summary>A trade post whose type has a bar, and whose seed shows the bar NPC named (or any).</summary>
	bool HasBar(int n, string npc = null)
	{
		StationButton bar = gm.tavernSButtons[gm.currentNods[n].stationType];
		if (bar == null) return false;
		if (npc == null) return true;
		StationContentRandomization content = gm.nodsButtons[n].GetComponentInChildren<StationContentRandomization>();
		int i = Array.FindIndex(content.randomizableObjects, o => o.name == npc);
		return content.isObjectActive(content.seed, i);
	}

	/// <summary>This station's button of a kind (by station type).</summary>
	StationButton Place(StationButton[] buttons) { return buttons[gm.currentNods[gm.currentPosition].stationType]; }

	/// <summary>Walks into this station's bar and starts talking to the NPC named.</summary>
	GameObject Talk(string npc)
	{
		GameObject bar = gm.premadeModels[Place(gm.tavernSButtons).activationModel];
		if (!bar.activeSelf) Do("call Code ClickStationQuickButton 2", "wait 1.5");
		Do("click " + bar.name + "/" + npc, "wait 1.5");
		return bar.transform.Find(npc).gameObject;
	}

	void Say(int line) { Do("call InterfaceManager OnDialogueButton " + line, "wait 1.5"); }

	/// <summary>The status messages shown while the lines are carried out.</summary>
	List<string> Messages(params string[] lines)
	{
		List<string> shown = new List<string>();
		Action<HUDText, string> onHud = (h, text) => shown.Add(text);
		HUDText.Added += onHud;
		Do(lines);
		HUDText.Added -= onHud;
		return shown;
	}

	[Fact]
	public void C1_DockAndWalk()
	{
		StartFreeRun();
		FlyToStation(n => HasBar(n));
		int station = gm.currentPosition;
		GameObject closeup = gm.premadeModels[Place(gm.returnShipSButtons).deactiovationModel];
		GameObject shop = gm.premadeModels[Place(gm.weaponShopSButtons).activationModel];
		GameObject service = gm.premadeModels[Place(gm.shipServiceSButtons).activationModel];
		GameObject bar = gm.premadeModels[Place(gm.tavernSButtons).activationModel];
		Assert.True(gm.inStation);
		Assert.True(closeup.activeSelf && gm.stationQuickMenuGo.activeSelf && gm.panels[0].activeSelf);
		Assert.False(gm.mainButtonsPanel.activeSelf);
		// Quick menu 0: the weapons shop.
		Do("call Code EnterStationQuickButton 0");
		Assert.True(Place(gm.weaponShopSButtons).selectionEffect.activeSelf);
		Do("call Code ExitStationQuickButton 0");
		Assert.False(Place(gm.weaponShopSButtons).selectionEffect.activeSelf);
		Do("call Code ClickStationQuickButton 0", "wait 2.5");
		Assert.True(shop.activeSelf && gm.panels[3].activeSelf);
		Assert.False(closeup.activeSelf || gm.stationQuickMenuGo.activeSelf);
		Assert.Contains("yourCredits: 180", ScreenText);
		Do("call ReturnToStation CLickByButton", "wait 1.5");
		Assert.True(closeup.activeSelf && gm.stationQuickMenuGo.activeSelf && gm.panels[0].activeSelf);
		Assert.False(shop.activeSelf);
		// The ship service by its place on the model.
		Do("click " + closeup.name + "/ShipService", "wait 2.5");
		Assert.True(service.activeSelf && gm.panels[4].activeSelf);
		Assert.Contains("hull: 100/100", ScreenText);
		Do("call ReturnToStation CLickByButton", "wait 1.5");
		Assert.True(closeup.activeSelf);
		Assert.False(service.activeSelf);
		// The bar, left by its door.
		Do("call Code ClickStationQuickButton 2", "wait 1.5");
		Assert.True(bar.activeSelf);
		Assert.False(closeup.activeSelf);
		Do("click " + bar.name + "/Exit", "wait 1.5");
		Assert.True(closeup.activeSelf && gm.stationQuickMenuGo.activeSelf);
		Assert.False(bar.activeSelf);
		// Back to the ship: the map returns and the run is saved with the station's content.
		FileBasedPrefs.DeleteKey("Stations");
		Do("click " + closeup.name + "/ReturnToShip", "wait 1.5");
		Assert.False(closeup.activeSelf || gm.stationQuickMenuGo.activeSelf);
		Assert.True(gm.nodsParent.activeSelf && gm.mainButtonsPanel.activeSelf && gm.panels[0].activeSelf);
		StationContentRandomization content = gm.nodsButtons[station].GetComponentInChildren<StationContentRandomization>();
		Assert.Contains(content.type + "|" + content.seed + "|" + station + "/", FileBasedPrefs.GetString("Stations", ""));
		Assert.Equal(station, FileBasedPrefs.GetInt("CurrentPosition", -1));
		// Docking again from the map.
		Do("call Code OnStationButton", "wait 2.5");
		Assert.True(closeup.activeSelf && gm.stationQuickMenuGo.activeSelf);
		NoErrors();
	}

	[Fact]
	public void C2_WeaponShop()
	{
		StartFreeRun();
		FlyToStation();
		Do("call Code ClickStationQuickButton 0", "wait 2.5");
		List<GameManager.InventoryItem> stock = gm.station.weaponMerchantassortiment;
		Assert.InRange(stock.Count, 12, 15);
		Assert.Contains("0/name: " + stock[0].name, ScreenText);
		// Buying a piece of equipment or a weapon.
		int pick = stock.FindIndex(it => it.type != GameManager.InvItemType.armor);
		GameManager.InventoryItem item = stock[pick];
		int owned = gm.inventory.Count, offered = stock.Count;
		Do("call Code OnWeaponItemButton " + pick);
		Assert.True(gm.wChosenItemWindow.activeSelf);
		Assert.Contains("itemName: " + item.name, ScreenText);
		int price = int.Parse(gm.wChosenItemPrice.text);
		Do("call Code OnBuyItem");
		Assert.Equal(180 - price, gm.currentMoney);
		Assert.Equal(owned + 1, gm.inventory.Count);
		Assert.Equal(item, gm.inventory[owned]);
		Assert.Equal(offered - 1, stock.Count);
		Assert.Contains("yourCredits: " + (180 - price), ScreenText);
		Assert.Contains("creditsLabel: " + (180 - price), ScreenText);
		// Selling it back: the rows list the inventory.
		Do("call Code OnSellSubPanel", "call Code OnWeaponItemButton " + owned);
		Assert.Contains(owned + "/name: " + item.name, ScreenText);
		int offer = int.Parse(gm.wChosenItemPrice.text);
		Assert.True(offer < price);
		Do("call Code OnSellItem");
		Assert.Equal(180 - price + offer, gm.currentMoney);
		Assert.Equal(owned, gm.inventory.Count);
		Assert.False(gm.wChosenItemWindow.activeSelf);
		Do("call Code OnBuySubPanel");
		Assert.Contains("0/name: " + stock[0].name, ScreenText);
		// Armour is charged the price shown too.
		int armour = stock.FindIndex(it => it.type == GameManager.InvItemType.armor);
		Do("call Code OnWeaponItemButton " + armour);
		int money = gm.currentMoney, shown = int.Parse(gm.wChosenItemPrice.text);
		Do("call Code OnBuyItem");
		Assert.Equal(money - shown, gm.currentMoney);
		NoErrors();
	}

	[Fact]
	public void ShopRefusesWithoutCreditsOrRoom()
	{
		StartFreeRun();
		FlyToStation();
		Do("call Code ClickStationQuickButton 0", "wait 2.5");
		List<GameManager.InventoryItem> stock = gm.station.weaponMerchantassortiment;
		int count = stock.Count;
		Do("call Code OnWeaponItemButton 0");
		int price = int.Parse(gm.wChosenItemPrice.text);
		gm.currentMoney = price / 2;
		Do("call Code OnBuyItem");
		Assert.Equal(price / 2, gm.currentMoney);
		Assert.Equal(count, stock.Count);
		// Eighteen items fill the inventory: the item stays and costs nothing.
		gm.currentMoney = 1000;
		while (gm.inventory.Count < 18) gm.inventory.Add(stock[1]);
		Assert.Contains("Inventory is full", Messages("call Code OnBuyItem"));
		Assert.Equal(1000, gm.currentMoney);
		Assert.Equal(18, gm.inventory.Count);
		Assert.Equal(count, stock.Count);
		NoErrors();
	}

	[Fact]
	public void C3_ShipService()
	{
		StartFreeRun();
		FlyToStation();
		Do("call Code ClickStationQuickButton 1", "wait 2.5");
		Assert.True(gm.panels[4].activeSelf);
		// Repair: a credit a hull point.
		gm.shipHealth = 70;
		Do("call Code OnRepairShip");
		Assert.Equal(100, gm.shipHealth);
		Assert.Equal(150, gm.currentMoney);
		Assert.Contains("hull: 100/100", ScreenText);
		Assert.Contains("repairPrice: 0", ScreenText);
		// Fuel: 3 credits a unit.
		int fuel = gm.currentFuel;
		Do("call Code OnBuyFuel");
		Assert.Equal(fuel + 1, gm.currentFuel);
		Assert.Equal(147, gm.currentMoney);
		Assert.Contains("fuel: " + (fuel + 1), ScreenText);
		// Generators recharged to the maximum for 50.
		gm.currentEnergy = 12;
		Do("call Code OnRechargeGenerators");
		Assert.Equal(40, gm.currentEnergy);
		Assert.Equal(97, gm.currentMoney);
		Assert.Contains("energyLabel: 40/40", ScreenText);
		// The extra system slot for 100, once.
		gm.currentMoney = 130;
		Do("call Code OnUnlockShip");
		Assert.True(gm.AdditionalSystemUnlocked);
		Assert.Equal(30, gm.currentMoney);
		Assert.False(gm.additonalSystemButton.activeSelf);
		Assert.Contains("credits: 30", ScreenText);
		NoErrors();
	}

	[Fact]
	public void ServiceRefusesWithoutCredits()
	{
		StartFreeRun();
		FlyToStation();
		Do("call Code ClickStationQuickButton 1", "wait 2.5");
		gm.shipHealth = 70;
		gm.currentEnergy = 12;
		gm.currentMoney = 2;
		Do("call Code OnBuyFuel", "call Code OnRechargeGenerators", "call Code OnUnlockShip");
		Assert.Equal(2, gm.currentMoney);
		Assert.Equal(12, gm.currentEnergy);
		Assert.False(gm.AdditionalSystemUnlocked);
		Assert.True(gm.additonalSystemButton.activeSelf);
		// Repair goes as far as the credits do, and stops at none.
		Do("call Code OnRepairShip");
		Assert.Equal(72, gm.shipHealth);
		Assert.Equal(0, gm.currentMoney);
		Do("call Code OnRepairShip");
		Assert.Equal(72, gm.shipHealth);
		NoErrors();
	}

	[Fact]
	public void C4_BarAndHiring()
	{
		StartFreeRun();
		FlyToStation(n => HasBar(n, "Mercenary"));
		GameObject merc = Talk("Mercenary");
		NPCMercenary npc = merc.GetComponent<NPCMercenary>();
		Assert.True(gm.panels[5].activeSelf);
		Assert.Equal(npc, InterfaceManager.instance.currentNpcTalking);
		string screen = ScreenText;
		Assert.Contains("answer: Looking for a gun, captain?", screen);
		Assert.Contains("0/text: What can you do?", screen);
		Assert.Contains("mercName: " + npc.thisCharacter.name, screen);
		Assert.Contains("mercPrice: " + npc.priceToHire, screen);
		Say(0);
		Assert.Contains("1/text: You're hired.", ScreenText);
		Say(1);
		Assert.Equal(4, gm.squad.Count);
		Assert.Same(npc.thisCharacter, gm.squad[3]);
		Assert.Equal(180 - npc.priceToHire, gm.currentMoney);
		Assert.Contains("answer: Glad to join your crew.", ScreenText);
		// Leaving the talk: the hired mercenary is gone from the bar.
		Say(2);
		Assert.False(merc.activeSelf);
		Assert.True(gm.panels[0].activeSelf);
		NoErrors();
	}

	[Fact]
	public void HiringNeedsCreditsAndAFreeSpot()
	{
		StartFreeRun();
		FlyToStation(n => HasBar(n, "Mercenary"));
		NPCMercenary npc = Talk("Mercenary").GetComponent<NPCMercenary>();
		gm.currentMoney = npc.priceToHire - 1;
		Assert.Contains("Not enough money!", Messages("call InterfaceManager OnDialogueButton 1"));
		Assert.Equal(3, gm.squad.Count);
		Assert.DoesNotContain("answer: Glad to join your crew.", ScreenText);
		// With a full squad the mercenary joins the reserve; with the reserve full too, nobody joins.
		gm.currentMoney = 500;
		while (gm.squad.Count < 5) gm.squad.Add(Character.GenerateRandomCharacter());
		Say(1);
		Assert.Same(npc.thisCharacter, gm.reserve[0]);
		while (gm.reserve.Count < 3) gm.reserve.Add(Character.GenerateRandomCharacter());
		int money = gm.currentMoney;
		Assert.Contains("No free spots in the squad!", Messages("call InterfaceManager OnDialogueButton 1"));
		Assert.Equal(money, gm.currentMoney);
		NoErrors();
	}

	[Fact]
	public void C5_Quests()
	{
		StartFreeRun();
		// The radar finds the quests offered around.
		BuildSystem(5);
		FlyToStation(n => HasBar(n, "QuestGiver"));
		int station = gm.currentPosition;
		NPC giver = Talk("QuestGiver").GetComponent<NPC>();
		int quest = giver.allDialogue[0].quest;
		Quest q = gm.questsDatabase[quest];
		Assert.Contains("0/text: Got any work for me?", ScreenText);
		Say(2);
		Assert.Equal(170, gm.currentMoney);
		Assert.Contains("line: -10 credits", ScreenText);
		// Taken in the bar: its target is a normal node nearby.
		Say(0);
		Assert.Single(gm.currentQuests);
		int target = gm.currentQuests[0].nodNumber;
		Assert.Equal(NodType.Normal, gm.currentNods[target].type);
		Assert.False(gm.currentNods[target].WasHere);
		Assert.True(gm.nodsButtons[target].questIcon.activeSelf);
		Assert.Same(gm.questEvents.eventsPool[quest], gm.currentNods[target].eventHere);
		Assert.Contains("Quests/0/header: " + q.name, ScreenText);
		Assert.DoesNotContain("0/text: Got any work for me?", ScreenText);
		// Cancelled from the quest list: offered again, and saved.
		Do("call InterfaceManager CancelQuest 0");
		Assert.Empty(gm.currentQuests);
		Assert.False(gm.nodsButtons[target].questIcon.activeSelf);
		Assert.True(giver.allDialogue[0].availableYet);
		Assert.Equal("", FileBasedPrefs.GetString("Quests", "x"));
		Say(3);
		// Taken by radar from the ship screen: 5 energy.
		int energy = gm.currentEnergy;
		Do("call Code ShipButton", "call Code OnOpenRadarQuests");
		Assert.True(gm.panels[7].activeSelf);
		Assert.Contains("RadarQuests/" + quest + "/name: " + q.name, ScreenText);
		Assert.Contains("RadarQuests/" + quest + "/type: !", ScreenText);
		Do("call Code DownListQuests");
		Assert.Equal(new Vector3(0, -133, 0), gm.radarQuestsParent.transform.localPosition);
		Do("call Code UpListQuests");
		Assert.Equal(Vector3.zero, gm.radarQuestsParent.transform.localPosition);
		Do("call Code OnContactQuest " + quest);
		Assert.Single(gm.currentQuests);
		target = gm.currentQuests[0].nodNumber;
		Assert.Equal(energy - 5, gm.currentEnergy);
		Assert.DoesNotContain("RadarQuests/" + quest + "/name", ScreenText);
		Do("call Code OnCloseRadarQuests");
		Assert.True(gm.panels[2].activeSelf);
		Do("call Code CloseShipButton");
		// At the target its event plays; searching there completes the quest, which is handed in
		// where its giver is.
		FlyTo(target, true);
		Assert.True(gm.inAction);
		Assert.Equal(gm.questEvents.eventsPool[quest].mainTexts[0], gm.mainTextLabel.text);
		Do("call Code Action 0");
		Assert.Contains("+60 credits\nQuest completed", gm.mainActionText.text);
		Do("call Code SecondaryAction 0", "wait 1");
		Assert.True(gm.currentQuests[0].isFinished);
		Assert.False(gm.nodsButtons[target].questIcon.activeSelf);
		Assert.True(gm.nodsButtons[station].questAnswerIcon.activeSelf);
		Assert.Contains("(Completed)", ScreenText);
		FlyTo(station);
		Talk("QuestGiver");
		Assert.Contains("4/text: The cargo is found.", ScreenText);
		int money = gm.currentMoney;
		Say(4);
		Assert.Equal(money + q.moneyRewards, gm.currentMoney);
		Assert.Empty(gm.currentQuests);
		Assert.Contains(q.id, gm.completedQuestsSaved);
		Assert.Contains(0, SteamManager.Instance.achievements);
		Assert.False(gm.nodsButtons[station].questAnswerIcon.activeSelf);
		Assert.Contains("answer: Well done. Here is your pay.", ScreenText);
		NoErrors();
	}

	[Fact]
	public void RadarContactNeedsEnergy()
	{
		StartFreeRun();
		BuildSystem(5);
		FlyToStation(n => HasBar(n, "QuestGiver"));
		int quest = Array.Find(gm.questsDatabase, q => q.stationType == gm.currentNods[gm.currentPosition].stationType + 1).id;
		gm.currentEnergy = 4;
		Assert.Contains("Not enough energy", Messages("call Code ShipButton", "call Code OnOpenRadarQuests", "call Code OnContactQuest " + quest));
		Assert.Empty(gm.currentQuests);
		Assert.Equal(4, gm.currentEnergy);
		NoErrors();
	}

	[Fact]
	public void C6_RemoteMercenaries()
	{
		StartFreeRun(GameManager.ShipType.Research);
		// The interstellar bridge (research ships only) reaches mercenaries from afar.
		BuildSystem(14);
		Do("call Code ShipButton");
		Assert.True(gm.mercContactsButton.activeSelf);
		Do("call Code OpenMercenariesList");
		Assert.True(gm.mercWindow.activeSelf);
		Transform rows = gm.mercenariesParent.transform;
		Assert.Equal(4, rows.childCount);
		string screen = ScreenText;
		Assert.Contains("Mercenaries/0/description: Level ", screen);
		int price = int.Parse(rows.Find("0/reward").GetComponent<UILabel>().text);
		string name = rows.Find("0/name").GetComponent<UILabel>().text;
		Do("call Code HireMercTech 0");
		Assert.Equal(4, gm.squad.Count);
		Assert.Equal(name, gm.squad[3].name);
		Assert.Equal(180 - price, gm.currentMoney);
		Assert.False(rows.Find("0").gameObject.activeSelf);
		// Too few credits: nobody joins, and the offer is gone all the same.
		gm.currentMoney = 20;
		Do("call Code HireMercTech 1");
		Assert.Equal(4, gm.squad.Count);
		Assert.Equal(20, gm.currentMoney);
		Assert.False(rows.Find("1").gameObject.activeSelf);
		// The list stays the same when opened again.
		Do("call Code CloseMercsWindow", "call Code OpenMercenariesList");
		Assert.Equal(4, rows.childCount);
		Assert.False(rows.Find("0").gameObject.activeSelf);
		Assert.True(rows.Find("2").gameObject.activeSelf);
		Do("call Code CloseMercsWindow");
		Assert.False(gm.mercWindow.activeSelf);
		NoErrors();
	}
}
