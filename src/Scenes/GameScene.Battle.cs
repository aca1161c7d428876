// Scene 1, battles: the battle interface (InterfaceManager's battle panel, action and ship ability
// buttons, HUD prefabs), the battle manager's markers and prefabs (cells, the squad's soldier, one
// enemy of each EnemiesType), the generated maps' DunGen flows and the fixed maps (survival map,
// story missions). Units, maps and map objects are in GameScene.BattleUnits.cs,
// GameScene.BattleMaps.cs and GameScene.BattleObjects.cs.
using System;
using UnityEngine;

public static partial class GameScene
{
	static void Battle()
	{
		gen = UnityEngine.Object.FindObjectOfType<GeneratedBattleManager>();
		BattleInterface();
		bm.playerPrefab = SoldierPrefab();
		BattleMarkers();
		bm.walkablePrefab = CellPrefab("Floor");
		bm.unwalkablePrefab = CellPrefab("Wall");
		Enemies();
		Dungeons();
		FixedMaps();
		BattleObjects();
	}

	/// <summary>
	/// The battle panel (GameManager.battleInterfacePanel, hidden on the map) with the chosen
	/// soldier's panel, its action buttons (named by index, as OnActionButton reads them), the
	/// chosen action's panel, the enemy info, the ship abilities and the HUD prefabs.
	/// </summary>
	static void BattleInterface()
	{
		battleTip = TooltipSlot("battleTooltip");
		Transform panel = (gm.battleInterfacePanel = SceneKit.Make("BattlePanel", im.transform)).transform;
		bm.missionTypeLabel = Label("missionType", panel, "");
		bm.missionObjectiveLabel = Label("missionObjective", panel, "");
		bm.objectivesLabel = Label("objectives", panel, "");
		im.enemyTurnLabel = SceneKit.Make("enemyTurn", panel);
		im.enemyTurnLabel.SetActive(false);
		// The new turn banner fades in and out with its title (child 0).
		im.newTurnLabel = SceneKit.Make("newTurn", panel, typeof(TweenAlpha));
		SceneKit.Make("title", im.newTurnLabel.transform, typeof(TweenScale), typeof(TweenAlpha));
		im.newTurnLabel.SetActive(false);

		Transform chosen = (im.chosenPanelGo = SceneKit.Make("ChosenPanel", panel)).transform;
		im.pickedSoldierName = Label("soldierName", chosen, "");
		im.healthLabel = Label("health", chosen, "");
		im.resourceLabel = Label("resource", chosen, "");
		im.weaponName = Label("weapon", chosen, "");
		im.weaponIcon = Tip(SceneKit.Make("weaponIcon", chosen, typeof(UISprite))).GetComponent<UISprite>();
		// The ammo bar's frame (child 0) and fill (child 1) grow with the magazine.
		im.ammoBar = Tip(SceneKit.Make("ammoBar", chosen, typeof(UISlider))).GetComponent<UISlider>();
		SceneKit.Make("frame", im.ammoBar.transform, typeof(UISprite));
		SceneKit.Make("fill", im.ammoBar.transform, typeof(UISprite));
		im.resourceTypeTooltip = Tip(SceneKit.Make("resourceType", chosen)).GetComponent<Tooltip>();
		im.actionParent = SceneKit.Make("Actions", chosen);
		im.actionPrefab = ActionButtonPrefab();
		im.enemiesInSightGo = SceneKit.Make("EnemiesInSight", panel);
		im.enISPrefab = SceneKit.Prefab("EnemyInSight", typeof(BoxCollider));
		SceneKit.Make("icon", im.enISPrefab.transform, typeof(UISprite));
		SceneKit.Make("accuracy", im.enISPrefab.transform, typeof(UILabel));
		im.effectsParent = SceneKit.Make("Effects", chosen);
		// An effect's icon with the turns it has left.
		im.effectsPrefab = Tip(SceneKit.Prefab("Effect", typeof(UISprite)));
		SceneKit.Make("turns", im.effectsPrefab.transform, typeof(UILabel));

		Transform action = (im.chosenActionGo = SceneKit.Make("ChosenAction", panel)).transform;
		im.actionNameLabel = Label("actionName", action, "");
		im.actionDescriptionLabel = Label("actionDescription", action, "");
		im.apCostLabel = Label("apCost", action, "");
		im.accuracyActionLabel = Label("accuracy", action, "");
		im.accuracyCoverRedLabel = Label("coverBonus", action, "");
		im.confirmButton = SceneKit.Make("Confirm", action, typeof(BoxCollider));
		// The target's cover: textures 0 none, 1 small, 2 big.
		im.enemyCoverInfo = Tip(SceneKit.Make("enemyCover", action, typeof(UITexture)));
		im.coverInfosTextures = new Texture2D[] { new Texture2D { name = "NoCover" }, new Texture2D { name = "SmallCover" }, new Texture2D { name = "BigCover" } };
		im.chosenActionGo.SetActive(false);

		Transform enemy = (im.enemyInfoPanel = SceneKit.Make("EnemyInfo", panel)).transform;
		im.enemyNameLabel = Label("enemyName", enemy, "");
		im.enemyDescriptionPanel = Label("enemyDescription", enemy, "");
		im.enemyHealthLabel = Label("enemyHealth", enemy, "");
		im.enemyInfoPanel.SetActive(false);

		// Ship support buttons, named by index (OnChooseShipAbility reads the name): charges
		// ("price"), icon and the chosen marker ("high").
		Transform abilities = SceneKit.Make("ShipAbilities", panel).transform;
		im.shipAbilitiesGos = new GameObject[8];
		for (int i = 0; i < im.shipAbilitiesGos.Length; i++)
		{
			GameObject b = Tip(SceneKit.Make(i.ToString(), abilities, typeof(BoxCollider)));
			Label("price", b.transform, "");
			SceneKit.Make("icon", b.transform, typeof(UISprite));
			SceneKit.Make("high", b.transform, typeof(UISprite)).GetComponent<UISprite>().enabled = false;
			im.shipAbilitiesGos[i] = b;
		}
		im.scoutDrone = SceneKit.Prefab("ScoutDrone", typeof(DroneScout), typeof(FoW.FogOfWarUnit));
		// Shown in every battle but survival's.
		gm.restartBattleButton = SceneKit.Make("RestartBattle", panel, typeof(BoxCollider));
		gm.restartBattleButton.SetActive(false);
		gm.battleInterfacePanel.SetActive(false);

		// Floating texts and bars follow the units from the HUD root.
		im.hudParent = SceneKit.Make("HUD", im.transform);
		im.hudPrefab = SceneKit.Prefab("UnitText", typeof(HUDText), typeof(UIFollowTarget));
		im.effectAppliedPopup = SceneKit.Make("Popup", im.transform, typeof(HUDText)).GetComponent<HUDText>();
		// A soldier's bar: health, name and the two action markers move1 and move2.
		im.playerBarPrefab = SceneKit.Prefab("SoldierBar", typeof(UIWidget), typeof(UIFollowTarget));
		SceneKit.Make("health", im.playerBarPrefab.transform, typeof(UISlider));
		SceneKit.Make("name", im.playerBarPrefab.transform, typeof(UILabel));
		SceneKit.Make("move1", im.playerBarPrefab.transform, typeof(UISprite));
		SceneKit.Make("move2", im.playerBarPrefab.transform, typeof(UISprite));
		im.enemyBarPrefab = SceneKit.Prefab("EnemyBar", typeof(UIFollowTarget));
		SceneKit.Make("health", im.enemyBarPrefab.transform, typeof(UISlider));
		// A map object's marker: its icon and the turns it has left.
		im.destroyableObjectHudPrefab = SceneKit.Prefab("ObjectBar", typeof(UIFollowTarget), typeof(HUDText));
		SceneKit.Make("icon", im.destroyableObjectHudPrefab.transform, typeof(UISprite));
		SceneKit.Make("timer", im.destroyableObjectHudPrefab.transform, typeof(UILabel));
		im.bleedOutTimer = SceneKit.Prefab("BleedBar", typeof(UIFollowTarget));
		SceneKit.Make("timer", im.bleedOutTimer.transform, typeof(UILabel));

	}

	/// <summary>
	/// An action button: children 0 frame, 1 icon, 2 highlight, 3 the chosen tick, 4 the key
	/// number, and the ammo count "charges".
	/// </summary>
	static GameObject ActionButtonPrefab()
	{
		GameObject b = Tip(SceneKit.Prefab("Action", typeof(BoxCollider)));
		foreach (string part in new[] { "frame", "icon", "highlight", "tick" }) SceneKit.Make(part, b.transform, typeof(UISprite));
		SceneKit.Make("key", b.transform, typeof(UILabel));
		SceneKit.Make("charges", b.transform, typeof(UILabel));
		return b;
	}

	static Tooltip battleTip;

	/// <summary>Gives go a Tooltip shown in the battle's shared tooltip panel.</summary>
	static GameObject Tip(GameObject go)
	{
		Tooltip t = go.AddComponent<Tooltip>();
		t.body = battleTip.body;
		t.tooltipLabel = battleTip.tooltipLabel;
		return go;
	}

	static Tooltip TooltipSlot(string name)
	{
		Tooltip t = SceneKit.Make(name, gm.transform, typeof(Tooltip)).GetComponent<Tooltip>();
		t.body = SceneKit.Make("body", t.transform, typeof(UIPanel)).transform;
		t.tooltipLabel = Label("label", t.body, "");
		return t;
	}

	/// <summary>
	/// The battle manager's markers: interface effects 0..24 (3 and 5 are lines, the others marks;
	/// those the battle clones stay hidden: 8 orbital strike, 9 drop, 10 aggro, 13 energy shield,
	/// 16 psionic shock, 17 aid station, 18 the ship's turret, 19 rare, 20 shock strike, 23 stun,
	/// 24 enemy overwatch), the cursor with its eight neighbour cover previews of eight marks each,
	/// the path's end (child 0 green, 1 yellow), the sight line, the reach outlines, the victory
	/// window and the battle event window.
	/// </summary>
	static void BattleMarkers()
	{
		Transform root = SceneKit.Make("BattleMarkers", bm.transform).transform;
		bm.interfaceEffects = new GameObject[25];
		for (int i = 0; i < bm.interfaceEffects.Length; i++)
		{
			bm.interfaceEffects[i] = i == 18 ? Turret("Ship turret", true) : SceneKit.Make("effect" + i, root, i == 3 || i == 5 ? new[] { typeof(LineRenderer) } : new Type[0]);
			if (Array.IndexOf(new[] { 8, 9, 10, 13, 16, 17, 18, 19, 20, 23, 24 }, i) >= 0) bm.interfaceEffects[i].SetActive(false);
		}
		bm.cursor = SceneKit.Make("Cursor", root).transform;
		Transform future = SceneKit.Make("futureCell", bm.cursor).transform;
		for (int i = 0; i < 8; i++)
		{
			Transform side = SceneKit.Make("side" + i, future).transform;
			for (int j = 0; j < 8; j++) SceneKit.Make((j < 4 ? "small" : "big") + j % 4, side).SetActive(false);
		}
		bm.pathTransform = SceneKit.Make("PathEnd", root).transform;
		SceneKit.Make("green", bm.pathTransform, typeof(MeshRenderer));
		SceneKit.Make("yellow", bm.pathTransform, typeof(MeshRenderer));
		bm.pathEffect = SceneKit.Make("path", root, typeof(LineRenderer)).GetComponent<LineRenderer>();
		bm.pathEffectYellow = SceneKit.Make("pathYellow", root, typeof(LineRenderer)).GetComponent<LineRenderer>();
		// The sight line's markers: 0 big cover, 1 small, 2 none, 3 blocked.
		bm.visibilityRay = SceneKit.Prefab("SightLine", typeof(LineRenderer));
		foreach (string mark in new[] { "big", "small", "none", "blocked" }) SceneKit.Make(mark, bm.visibilityRay.transform).SetActive(false);
		bm.yellowLinePrefab = SceneKit.Prefab("ReachLineYellow", typeof(LineRenderer));
		bm.blueLinePrefab = SceneKit.Prefab("ReachLine", typeof(LineRenderer));
		bm.lowShoelds = Hidden("lowShield", 4, root);
		bm.highShields = Hidden("highShield", 4, root);
		VictoryWindow();
		// A battle event's window: its name, description and picture.
		Transform events = (bm.battleEventWindow = Window("BattleEventWindow", im.transform)).transform;
		bm.battleEventName = Label("name", events, "");
		bm.battleEventDescription = Label("description", events, "");
		bm.battleEventTexture = SceneKit.Make("picture", events, typeof(UITexture)).GetComponent<UITexture>();
		bm.enemiesRoot = SceneKit.Make("Enemies", null).transform;
		// What a mod ability shows where it acts (CustomModAbility loads "ModEffects/" + the name the editor offers).
		foreach (string[] names in new[] { SteamWorkshopManager.BuffSpecEffectsNames, SteamWorkshopManager.DirectSpecEffectsNames, SteamWorkshopManager.GrenadeEffectsResourceNames })
			foreach (string name in names) Engine.RegisterResource("ModEffects/" + name, SceneKit.Prefab(name));
	}

	/// <summary>
	/// The victory window, sliding in with the battle's results; its rows appear one by one
	/// (victoryActivationObjects 0..6: 0 enemies killed, 1 objects used, 2 damage received, 3 the
	/// rating, 4..6 the stars) and the loot is listed.
	/// </summary>
	static void VictoryWindow()
	{
		Transform w = (bm.victoryWindow = Window("VictoryWindow", bm.transform)).transform;
		w.gameObject.AddComponent<AudioSource>();
		bm.victoryLootLabel = Label("loot", w, "");
		bm.victoryActivationObjects = new GameObject[7];
		for (int i = 0; i < 7; i++) bm.victoryActivationObjects[i] = SceneKit.Make("row" + i, w, typeof(AudioSource), typeof(TweenScale), typeof(TweenRotation));
		bm.victoryEnKilled = Label("killed", bm.victoryActivationObjects[0].transform, "");
		bm.victoryObjAct = Label("objects", bm.victoryActivationObjects[1].transform, "");
		bm.victoryDamRec = Label("damage", bm.victoryActivationObjects[2].transform, "");
		bm.victoryStars = new GameObject[3];
		for (int i = 0; i < 3; i++) bm.victoryStars[i] = SceneKit.Make("star", bm.victoryActivationObjects[4 + i].transform, typeof(UISprite));
	}

	/// <summary>
	/// A cell of the battle grid: its floor highlights (distance, one per reach and subtle ones) and
	/// the borders of the reach outline on its four sides, in two colours.
	/// </summary>
	static GameObject CellPrefab(string name)
	{
		GameObject c = SceneKit.Prefab(name, typeof(BoxCollider), typeof(CellGo));
		CellGo cell = SceneKit.Fill(c.GetComponent<CellGo>(), 4);
		foreach (GameObject part in new[] { cell.distanceGo, cell.distance2, cell.distanceSubtle, cell.distance2Subtle }) part.SetActive(false);
		foreach (GameObject border in cell.borders) border.SetActive(false);
		foreach (GameObject border in cell.bordersBlue) border.SetActive(false);
		return c;
	}
}
