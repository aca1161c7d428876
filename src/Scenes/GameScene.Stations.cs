// Scene 1, stations: each station type's models (close-up, weapons shop, ship service, bar) with
// their StationButtons, the bar's NPCs (a quest giver and a mercenary) that the station content
// switches on and off, the quests they give, and the windows of the shop, the ship service, the
// dialogue, the quest list, the radar quests and the remote mercenaries.
using System.Collections.Generic;
using UnityEngine;
using B = StationButton.StationButtonType;

public static partial class GameScene
{
	/// <summary>
	/// premadeModels of station types 0..7: the close-up GotoStationRoutine shows, the weapons shop,
	/// the ship service and the bar (-1: types 2, 5 and 7 have no tavern).
	/// </summary>
	static readonly int[,] StationModels = { { 2, 3, 4, 5 }, { 7, 8, 9, 10 }, { 11, 12, 13, -1 }, { 16, 17, 18, 19 },
		{ 24, 25, 26, 27 }, { 29, 30, 31, -1 }, { 33, 34, 35, 36 }, { 40, 30, 31, -1 } };

	static void Stations()
	{
		Transform hud = gm.mainInterfacePanel.transform;
		gm.weaponShopSButtons = new StationButton[8];
		gm.shipServiceSButtons = new StationButton[8];
		gm.tavernSButtons = new StationButton[8];
		gm.returnShipSButtons = new StationButton[8];
		List<Quest> quests = new List<Quest>();
		for (int t = 0; t < 8; t++)
		{
			int closeup = StationModels[t, 0], shop = StationModels[t, 1], service = StationModels[t, 2], bar = StationModels[t, 3];
			Transform model = Place(closeup);
			Place(shop);
			Place(service);
			gm.weaponShopSButtons[t] = Door("WeaponsShop", model, B.WeaponsShop, shop, closeup);
			gm.shipServiceSButtons[t] = Door("ShipService", model, B.ShipService, service, closeup);
			gm.returnShipSButtons[t] = Door("ReturnToShip", model, B.ReturnToShip, 0, closeup);
			GameObject[] npcs = new GameObject[0];
			if (bar >= 0)
			{
				Transform tavern = Place(bar);
				gm.tavernSButtons[t] = Door("Bar", model, B.Bar, bar, closeup);
				Door("Exit", tavern, B.ReturnToStation, closeup, bar);
				NPC giver = QuestGiver(tavern, quests.Count);
				// A quest's stationType is its station's type plus one.
				quests.Add(new Quest { id = quests.Count, name = "Lost cargo " + quests.Count, description = "Find the cargo lost near the marked station and bring word back.",
					npc = giver, lockedDialogue = 0, unlockedDialogue = 4, stationType = t + 1, moneyRewards = 100 });
				npcs = new GameObject[] { giver.gameObject, Mercenary(tavern).gameObject };
			}
			// The station on each trade post node switches these on and off by its seed.
			gm.stationRandomizationPrefabs[t].GetComponent<StationContentRandomization>().randomizableObjects = npcs;
		}
		gm.questsDatabase = quests.ToArray();
		// TakeQuest puts quest n's target event, questEvents.eventsPool[n], on a node; searching
		// there completes quest n.
		List<BaseEvent> targets = gm.questEvents.eventsPool;
		targets.Clear();
		for (int i = 0; i < quests.Count; i++)
		{
			eventAction search = Act("Search it", "You take what you came for.", Result.ResultType.Credits, 60);
			search.successResults = new[] { search.successResults[0], new Result { type = Result.ResultType.Quest, amount = i } };
			targets.Add(Ev("Quest target " + i, 0, BaseEvent.PreviewType.Ship, "You found the place the contract named.", search, Choice("Leave", true)));
		}

		// The quick menu's buttons 0..3 (weapons shop, ship service, tavern, back to the ship), the
		// UI button back from the shop and the service, and the map's button to dock again.
		gm.stationQuickMenuGo = SceneKit.Make("StationQuickMenu", hud);
		for (int i = 0; i < 4; i++) SceneKit.Make(i.ToString(), gm.stationQuickMenuGo.transform, typeof(BoxCollider));
		gm.tavernQuickButton = gm.stationQuickMenuGo.transform.GetChild(2).GetComponent<Collider>();
		gm.stationQuickMenuGo.SetActive(false);
		gm.sharedReturnButton = Door("ReturnToStation", hud, B.ReturnToStation, 0, 0);
		gm.stationToCollider = SceneKit.Make("ToStation", hud, typeof(BoxCollider)).GetComponent<Collider>();
		gm.stationToCollider.enabled = false;
		// Status lines: NPC results fill the label of the last line (GameManager.AddResult), and the
		// parent plays the message sound.
		Transform messages = SceneKit.Make("StatusMessages", hud, typeof(AudioSource)).transform;
		gm.statusMessage = SceneKit.Make("statusMessage", messages, typeof(HUDText)).GetComponent<HUDText>();
		Label("line", gm.statusMessage.transform, "");
		ShopWindow(gm.panels[3].transform);
		ServiceWindow(gm.panels[4].transform);
		DialogueWindow(gm.panels[5].transform);
		// Active quests: header (child 1, the first label), reward (child 3), bonus marker (child 5).
		im.questsParent = SceneKit.Make("Quests", hud);
		im.questPrefab = Row("Quest", "", "header", "", "reward", "", "bonus");
		im.hideQuestButton = SceneKit.Make("hideQuestButton", hud, typeof(BoxCollider));
		// Radar quests (panel 7) and remote mercenaries: rows the code fills by child name.
		gm.radarQuestsParent = SceneKit.Make("RadarQuests", gm.panels[7].transform);
		gm.radarQuestsPrefab = Row("RadarQuest", "name", "description", "reward", "type");
		gm.mercWindow = SceneKit.Make("MercenariesWindow", hud);
		gm.mercenariesParent = SceneKit.Make("Mercenaries", gm.mercWindow.transform);
		gm.mercenaryPrefab = Row("Mercenary", "name", "description", "reward");
		gm.mercWindow.SetActive(false);
	}

	/// <summary>Station model n, with the "cameraPoint" the camera is put on when it shows.</summary>
	static Transform Place(int n)
	{
		Transform model = gm.premadeModels[n].transform;
		if (model.Find("cameraPoint") == null) SceneKit.Make("cameraPoint", model);
		return model;
	}

	/// <summary>A clickable place: it hides model `from` and shows model `to` (by premadeModels index).</summary>
	static StationButton Door(string name, Transform parent, B type, int to, int from)
	{
		StationButton b = SceneKit.Make(name, parent, typeof(BoxCollider), typeof(StationButton)).GetComponent<StationButton>();
		b.type = type;
		b.activationModel = to;
		b.deactiovationModel = from;
		SceneKit.Fill(b, 1);
		b.selectionEffect.SetActive(false);
		return b;
	}

	/// <summary>
	/// The quest giver (its name holds "Quest" for the radar). Dialogue 0 offers quest n and 4 hands
	/// it in (the radar reads these two), 3 ends the talk.
	/// </summary>
	static NPC QuestGiver(Transform bar, int quest)
	{
		NPC npc = Npc<NPC>("QuestGiver", bar, "Welcome to the station bar, captain.", new[] { 0, 1, 2, 4, 3 },
			Line("Got any work for me?", "A cargo pod of mine went missing. Find it and I will pay.", true, 1, 3),
			Line("What is this place?", "A trading post at the edge of the sector.", true, 0, 4, 3),
			Line("Buy the crew a round.", "Your crew cheers.", true, 1, 3),
			Line("Goodbye.", "", true),
			Line("The cargo is found.", "Well done. Here is your pay.", false, 1, 3));
		npc.allDialogue[0].quest = npc.allDialogue[4].quest = quest;
		npc.allDialogue[4].questReturn = true;
		npc.allDialogue[2].results = new[] { new Result { type = Result.ResultType.Credits, amount = -10 } };
		npc.allDialogue[3].isReturn = true;
		return npc;
	}

	/// <summary>A mercenary for hire: dialogue 1 hires, 2 ends the talk.</summary>
	static NPCMercenary Mercenary(Transform bar)
	{
		NPCMercenary npc = Npc<NPCMercenary>("Mercenary", bar, "Looking for a gun, captain?", new[] { 0, 2 },
			Line("What can you do?", "Anything you pay for. My price is on the contract.", true, 1, 2),
			Line("You're hired.", "Glad to join your crew.", true, 2),
			Line("Goodbye.", "", true));
		npc.allDialogue[2].isReturn = true;
		npc.isMercenary = true;
		npc.hiringDialogue = 1;
		npc.model = CharacterModel("model", npc.transform);
		npc.questEffect.SetActive(false);
		return npc;
	}

	static T Npc<T>(string name, Transform bar, string greeting, int[] questions, params NPC.DialogiePoint[] dialogue) where T : NPC
	{
		T npc = SceneKit.Make(name, bar, typeof(BoxCollider), typeof(Animator), typeof(T)).GetComponent<T>();
		npc.parentStation = bar.gameObject;
		npc.anim = npc.GetComponent<Animator>();
		npc.defaultAnswer = npc.defaultAnswerRus = npc.defaultAnswerChinese = npc.defaultAnswerFrench = npc.defaultAnswerGerman = npc.defaultAnswerSpanish = greeting;
		npc.defaultQuestions = questions;
		npc.allDialogue = dialogue;
		SceneKit.Fill(npc, 1);
		npc.selectionEffect.SetActive(false);
		npc.questEffectDone.SetActive(false);
		return npc;
	}

	/// <summary>A dialogue line (English in every language's field) offering the given lines next.</summary>
	static NPC.DialogiePoint Line(string question, string answer, bool available, params int[] next)
	{
		return new NPC.DialogiePoint { name = question, questionText = question, questionRus = question, questionChinese = question, questionFr = question,
			QuestionGerman = question, questionSpanish = question, answerText = answer, answerRus = answer, answerChinese = answer, AnswerFr = answer,
			AnswerGerman = answer, answerSpanish = answer, followingQuestions = next, availableYet = available, quest = -1, results = new Result[0] };
	}

	/// <summary>A list row prefab: children with these names (labels; "" makes a blank child).</summary>
	static GameObject Row(string name, params string[] labels)
	{
		GameObject row = SceneKit.Prefab(name, typeof(BoxCollider));
		for (int i = 0; i < labels.Length; i++)
			SceneKit.Make(labels[i] == "" ? "part" + i : labels[i], row.transform, labels[i] == "" ? typeof(UISprite) : typeof(UILabel));
		return row;
	}

	/// <summary>Weapons shop (panel 3): 15 item rows named by index, the chosen item's window, the credits.</summary>
	static void ShopWindow(Transform panel)
	{
		gm.wItems = new GameObject[15];
		gm.wItemsIcons = new UISprite[15];
		gm.wItemsHighs = new UISprite[15];
		gm.wItemsNames = new UILabel[15];
		for (int i = 0; i < 15; i++)
		{
			gm.wItems[i] = SceneKit.Make(i.ToString(), panel, typeof(BoxCollider));
			gm.wItemsIcons[i] = SceneKit.Make("icon", gm.wItems[i].transform, typeof(UISprite)).GetComponent<UISprite>();
			gm.wItemsHighs[i] = SceneKit.Make("highlight", gm.wItems[i].transform, typeof(UISprite)).GetComponent<UISprite>();
			gm.wItemsNames[i] = Label("name", gm.wItems[i].transform, "");
		}
		Transform chosen = (gm.wChosenItemWindow = SceneKit.Make("ChosenItem", panel)).transform;
		gm.wChosenItemSprite = SceneKit.Make("icon", chosen, typeof(UISprite)).GetComponent<UISprite>();
		gm.wChosenItemName = Label("itemName", chosen, "");
		gm.wChosenItemDesc = Label("itemDescription", chosen, "");
		gm.wChosenItemPrice = Label("itemPrice", chosen, "");
		gm.buyButton = SceneKit.Make("Buy", chosen, typeof(BoxCollider));
		gm.sellButton = SceneKit.Make("Sell", chosen, typeof(BoxCollider));
		gm.wChosenItemWindow.SetActive(false);
		gm.YourCreditsLabel1 = Label("yourCredits", panel, "");
	}

	/// <summary>Ship service (panel 4): hull, repair price, credits, fuel, the slot unlock button.</summary>
	static void ServiceWindow(Transform panel)
	{
		gm.SSshipColor = SceneKit.Make("ship", panel, typeof(UITexture)).GetComponent<UITexture>();
		gm.SSshipHealth = Label("hull", panel, "");
		gm.SSshipRepairPriceLabel = Label("repairPrice", panel, "");
		gm.shipShopMoney = Label("credits", panel, "");
		gm.shipShipFuel = Label("fuel", panel, "");
		gm.additonalSystemButton = SceneKit.Make("UnlockSlot", panel, typeof(BoxCollider));
	}

	/// <summary>Dialogue (panel 5): the answer, the question buttons, the hiring card.</summary>
	static void DialogueWindow(Transform panel)
	{
		im.answerLabel = Label("answer", panel, "");
		im.dialogueParent = SceneKit.Make("Questions", panel);
		im.dialogueButton = Row("Question", "text", "quest");
		Transform card = (im.mercWindow = SceneKit.Make("HireCard", panel)).transform;
		im.mercName = Label("mercName", card, "");
		im.mercLevel = Label("mercLevel", card, "");
		im.mercPrice = Label("mercPrice", card, "");
		im.mercEquip = new[] { SceneKit.Make("class", card, typeof(UISprite)).GetComponent<UISprite>() };
		im.mercWindow.SetActive(false);
	}
}
