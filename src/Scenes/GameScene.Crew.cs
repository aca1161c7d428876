// Scene 1, the ship and its crew: the ship's system picker, the characters window with its
// inventory, and the consoles of the systems built on board (research, implant crafting, cyborg
// construction, weapon mods, traits). Finish gives every part not set here its blank.
using UnityEngine;

public static partial class GameScene
{
	static void Crew()
	{
		// The ship screen (panel 2) holds the system picker and the consoles its buttons open.
		Transform ship = gm.panels[2].transform;
		gm.availableSystemsWindow = Hidden("availableSystemsWindow", ship);
		// RefreshAvailableSystems names each clone after its database index and reads its icon.
		gm.avSystemPrefab = SceneKit.Prefab("avSystem", typeof(BoxCollider), typeof(Tooltip));
		SceneKit.Make("icon", gm.avSystemPrefab.transform, typeof(UISprite));
		SceneKit.Fill(gm.avSystemPrefab.GetComponent<Tooltip>(), 1);
		Characters(gm.panels[1].transform);
		Consoles(ship);
		Cyborg(gm.panels[9].transform);
		WeaponMods(gm.panels[6].transform);
	}

	/// <summary>
	/// The characters window (panel 1): stats, traits, equipment and the 18 inventory cells;
	/// sub-panels 4 (looks) and 7 (talents) open over the rest, 5 is the inventory.
	/// </summary>
	static void Characters(Transform win)
	{
		gm.nameLabel = Label("nameLabel", win, "");
		gm.descriptionLabel = Label("descriptionLabel", win, "");
		gm.pointsLeft = Label("pointsLeft", win, "");
		// Stats 0 level, 1 experience, 2 health, 3 speed, 4 armour, 5 dodge, 6 accuracy, 7 damage,
		// 8 crit, 9 resource, 10 resource name.
		gm.statsLabel = Parts<UILabel>("statsLabel", 11, win);
		gm.traits = Parts<UILabel>("traits", 4, win);
		foreach (UILabel t in gm.traits) SceneKit.Fill(t.gameObject.AddComponent<Tooltip>(), 1);
		gm.charactersSubPanels = Objects("subPanel", 8, win);
		gm.charactersSubPanels[4].SetActive(false);
		gm.charactersSubPanels[7].SetActive(false);
		gm.nameInput = SceneKit.Make("nameInput", gm.charactersSubPanels[4].transform, typeof(UIInput)).GetComponent<UIInput>();
		SceneKit.OnChange(gm, "OnChangeName", gm.nameInput);
		Transform cells = gm.charactersSubPanels[5].transform;
		gm.inventoryIcons = new UISprite[18];
		gm.inventoryColors = new UISprite[18];
		gm.inventoryTooltips = new Tooltip[18];
		for (int i = 0; i < 18; i++)
		{
			GameObject cell = SceneKit.Make(i.ToString(), cells, typeof(BoxCollider), typeof(Tooltip));
			gm.inventoryTooltips[i] = SceneKit.Fill(cell.GetComponent<Tooltip>(), 1);
			gm.inventoryIcons[i] = SceneKit.Make("icon", cell.transform, typeof(UISprite)).GetComponent<UISprite>();
			gm.inventoryColors[i] = SceneKit.Make("color", cell.transform, typeof(UISprite)).GetComponent<UISprite>();
		}
		gm.confirmDialog = Hidden("confirmDialog", win);
		// The item carried by a drag follows the mouse.
		gm.draggedTransform = SceneKit.Make("dragged", win, typeof(UISprite)).transform;
		// The experience each level needs, as Character.AddExperience counts it.
		gm.expTable = new int[] { 0, 150, 350, 500, 700, 900, 1200, 1500, 2000, 2500, 3500 };
	}

	/// <summary>The research, implant crafting and traits consoles, hidden until opened.</summary>
	static void Consoles(Transform ship)
	{
		ResearchManager rm = Object.FindObjectOfType<ResearchManager>();
		Transform res = (rm.resWindow = Hidden("resWindow", ship)).transform;
		rm.curREsProgress = Label("curREsProgress", res, "");
		rm.curResType = Label("curResType", res, "");
		rm.chosenDesc = Label("chosenDesc", res, "");
		rm.chosenTimeTo = Label("chosenTimeTo", res, "");
		rm.startButton = SceneKit.Make("startButton", res);
		// Nothing is being researched at the start.
		rm.currentReseacrhed = -1;

		ImplantCraftManager ic = Object.FindObjectOfType<ImplantCraftManager>();
		Transform craft = (ic.craftwindow = Hidden("craftWindow", ship)).transform;
		ic.chosenName = Label("chosenName", craft, "");
		ic.chosenReqTime = Label("chosenReqTime", craft, "");
		ic.currentOrdersLabel = Label("currentOrdersLabel", craft, "");
		ic.avStationsLabel = Label("avStationsLabel", craft, "");
		ic.progressLabel = Label("progressLabel", craft, "");
		ic.startCraftButton = SceneKit.Make("startCraftButton", craft);
		// Highlight i marks implant i + 1; the buttons offer implants 1 to 20.
		ic.highlights = Objects("highlight", 20, craft);

		TraitsControlManager tc = Object.FindObjectOfType<TraitsControlManager>();
		Transform traits = (tc.traitsWindow = Hidden("traitsWindow", ship)).transform;
		tc.chosenSoldierName = Label("chosenSoldierName", traits, "");
		tc.currentTraits = Parts<UILabel>("currentTraits", 4, traits);
		Transform chosen = (tc.chosenTWindow = Hidden("chosenTWindow", traits)).transform;
		tc.chosenTraitName = Label("chosenTraitName", chosen, "");
		tc.chosenTraitDescription = Label("chosenTraitDescription", chosen, "");
		tc.creditsToAcquire = Label("creditsToAcquire", chosen, "");
		tc.energyToAcquire = Label("energyToAcquire", chosen, "");
	}

	/// <summary>
	/// The cyborg console: panels 0 character, 1 inventory, 2 equipment, 3 improvements, 4 start
	/// construction, 5 construction progress; each improvement track has three tiers.
	/// </summary>
	static void Cyborg(Transform win)
	{
		CyborgCreatorManager cc = Object.FindObjectOfType<CyborgCreatorManager>();
		cc.cyborgPanels = Objects("cyborgPanel", 6, win);
		cc.robotBuildingTypeLabel = Label("robotBuildingTypeLabel", cc.cyborgPanels[4].transform, "");
		cc.robotProgressLabel = Label("robotProgressLabel", cc.cyborgPanels[5].transform, "");
		cc.statsLabel = Parts<UILabel>("statsLabel", 11, cc.cyborgPanels[0].transform);
		cc.carcassProgressLabels = Parts<UILabel>("carcassProgress", 3, cc.cyborgPanels[3].transform);
		cc.rocketsProgressLabels = Parts<UILabel>("rocketsProgress", 3, cc.cyborgPanels[3].transform);
		cc.aimedProgressLabels = Parts<UILabel>("aimedProgress", 3, cc.cyborgPanels[3].transform);
		cc.repairProgressLabels = Parts<UILabel>("repairProgress", 3, cc.cyborgPanels[3].transform);
		cc.draggedTransform = SceneKit.Make("dragged", win, typeof(UISprite)).transform;
		SceneKit.Fill(cc, 18, "carcassBgs", 3, "carcassIcons", 3, "carcassHighLines", 2, "rocketsBgs", 3, "rocketsIcons", 3, "rocketsHighLines", 2,
			"aimedBgs", 3, "aimedIcons", 3, "aimedHighLines", 2, "repairBgs", 3, "repairIcons", 3, "repairHighLines", 2, "equipTooltips", 9);
	}

	/// <summary>
	/// The weapon mod station (panel 6): a strip of the crew's and the inventory's weapons, the
	/// chosen one's four mod slots and stats, and the picker of mods for a slot. Weapon models
	/// 0..23 each carry an attachment per mod id 0..18.
	/// </summary>
	static void WeaponMods(Transform win)
	{
		WeaponsModManager wm = Object.FindObjectOfType<WeaponsModManager>();
		wm.invWeaponsParent = SceneKit.Make("invWeapons", win);
		wm.invWeaponPrefab = SceneKit.Prefab("invWeapon", typeof(BoxCollider));
		SceneKit.Make("icon", wm.invWeaponPrefab.transform, typeof(UISprite));
		SceneKit.Make("high", wm.invWeaponPrefab.transform, typeof(UISprite)).GetComponent<UISprite>().enabled = false;
		wm.availableModsPanel = Hidden("availableMods", win);
		wm.avParent = SceneKit.Make("avParent", wm.availableModsPanel.transform);
		wm.avPrefab = SceneKit.Prefab("avMod", typeof(BoxCollider));
		SceneKit.Make("icon", wm.avPrefab.transform, typeof(UISprite));
		foreach (string label in new[] { "name", "enRequire", "crRequire", "description" })
			SceneKit.Make(label, wm.avPrefab.transform, typeof(UILabel));
		wm.currentModsButtons = Objects("slot", 4, win);
		wm.currentModsBonusesLabels = Parts<UILabel>("slotLabel", 4, win);
		wm.weaponName = Label("weaponName", win, "");
		wm.damageLabel = Label("damageLabel", win, "");
		wm.accuracyLabel = Label("accuracyLabel", win, "");
		wm.bulletsLabel = Label("bulletsLabel", win, "");
		wm.ammoLabel = Label("ammoLabel", win, "");
		wm.turnsLabel = Label("turnsLabel", win, "");
		wm.currentEnergyLabel = Label("currentEnergyLabel", win, "");
		wm.currentMoneyLabel = Label("currentMoneyLabel", win, "");
		wm.models = Hidden("weaponModel", 24, wm.transform);
		wm.attachmentModels = new WeaponsModManager.AttachmentModels[24];
		for (int i = 0; i < 24; i++) wm.attachmentModels[i].attachments = Hidden("attachment", 19, wm.models[i].transform);
	}

	/// <summary>A window that starts closed.</summary>
	static GameObject Hidden(string name, Transform parent)
	{
		GameObject w = SceneKit.Make(name, parent);
		w.SetActive(false);
		return w;
	}

	/// <summary>count objects named name0, name1... with the given components.</summary>
	static GameObject[] Objects(string name, int count, Transform parent, params System.Type[] components)
	{
		GameObject[] all = new GameObject[count];
		for (int i = 0; i < count; i++) all[i] = SceneKit.Make(name + i, parent, components);
		return all;
	}

	static T[] Parts<T>(string name, int count, Transform parent) where T : Component
	{
		GameObject[] all = Objects(name, count, parent, typeof(T));
		T[] parts = new T[count];
		for (int i = 0; i < count; i++) parts[i] = all[i].GetComponent<T>();
		return parts;
	}
}
