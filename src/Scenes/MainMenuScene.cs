// Builds scene 0, the main menu (see SceneList): "Code" with MainMenuManager and the screens it
// switches between (panels, in ActivatePanel's order), the mod loader, the mod editor
// ("Workshop"), the crew's model previews and the main camera with its post-processing. Each
// interface part sits under the panel that shows it, so the screen lists only the open panel.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MainMenuScene
{
	static readonly string[] panelNames = { "Loading", "MainMenu", "Crew", "Ship", "Options", "ModeChoose", "Survival", "Customize", "Unlocks", "GameSettings" };

	// Which of MainMenuManager's parts each panel holds (by panel index).
	static readonly string[][] panelParts =
	{
		new[] { "loadingProgress" },
		new string[0],
		new[] { "equipLabels", "namesInputs" },
		new[] { "systemBackgroundSprites", "systemIconSprites", "systemLabels", "shipButtonsBackgrounds", "shipTextures", "shipLabels", "shipModels", "shipLocks" },
		new[] { "resolutionLabel", "currentQualityLabel", "musicSlider", "soundSlider", "ppLabel", "fscToggle", "softCurs" },
		new[] { "modeColors", "modeLocks" },
		new[] { "nameLabel", "descriptionLabel", "statsLabel", "classSpriteSurv", "classLabelSurv", "talentsBackgrounds", "classTalentsSubpanels", "pointsLeft",
			"weaponMainSprite", "weaponSecondarySprite", "armorSprite", "secondaryEquipmentSprites", "contentLocks" },
		new string[0],
		new[] { "locks", "myGloryAmount" },
		new[] { "gameSettingsLabels" },
	};

	public static void Build()
	{
		SceneKit.MainCamera();
		SceneKit.Make("ModImplementation", null, typeof(ModImplementationManager));
		Transform ui = SceneKit.Make("UI Root", null).transform;

		// The one tooltip panel every hover text is shown in; hidden until hovered.
		Transform tipBody = SceneKit.Make("Tooltip", ui, typeof(UIPanel)).transform;
		tipBody.GetComponent<UIPanel>().alpha = 0f;
		tipBody.localPosition = new Vector3(2000f, 2000f, 2000f);
		UILabel tipLabel = SceneKit.Make("text", tipBody, typeof(UILabel)).GetComponent<UILabel>();

		MainMenuManager mm = SceneKit.Make("Code", null, typeof(MainMenuManager)).GetComponent<MainMenuManager>();
		mm.panels = new GameObject[panelNames.Length];
		for (int i = 0; i < panelNames.Length; i++)
			mm.panels[i] = SceneKit.Make(panelNames[i], ui);
		Transform main = mm.panels[1].transform, crew = mm.panels[2].transform;

		mm.mainMenuButtons = new[] { Button(main, "NewGame", "New game", mm, "OpenModeChoose"), Button(main, "Continue", "Continue", mm, "LoadGame"),
			Button(main, "UnlocksButton", "Unlocks", mm, "OnOpenUnlocks"), Button(main, "OptionsButton", "Options", mm, "OnOptionsPanel"), Button(main, "Exit", "Exit", mm, "OnExitGame") };
		mm.loadingButton = mm.mainMenuButtons[1];
		mm.loadingButton.SetActive(false);
		mm.chosenButton = mm.mainMenuButtons[0];

		mm.classSprites = new UISprite[3];
		mm.models = new CharacterModelRandomization[3];
		for (int i = 0; i < 3; i++)
		{
			mm.classSprites[i] = SceneKit.Make("classSprites" + i, crew, typeof(UISprite)).GetComponent<UISprite>();
			Tip(mm.classSprites[i].gameObject, tipBody, tipLabel);
			mm.models[i] = Model("models" + i, crew);
		}
		mm.modelPreview = Model("ModelPreview", null);
		mm.modelPreview.gameObject.SetActive(false);

		mm.advEqTooltips = new Tooltip[24];
		for (int i = 0; i < mm.advEqTooltips.Length; i++)
			mm.advEqTooltips[i] = Tip(SceneKit.Make("advEqTooltips" + i, mm.panels[6].transform), tipBody, tipLabel);
		mm.difficultyTooltip = Tip(SceneKit.Make("difficultyTooltip", mm.panels[9].transform), tipBody, tipLabel);

		GameObject window = SceneKit.Make("BuyUnlockWindow", mm.panels[8].transform);
		window.SetActive(false);
		mm.buyUnlockWindow = window;
		mm.buyUnlockButton = Button(window.transform, "Buy", "Buy");
		mm.closeUnlockWButton = Button(window.transform, "Close", "Close", mm, "CloseUnlockWindow");
		mm.errorWindow = SceneKit.Make("ErrorWindow", ui);
		mm.errorWindow.SetActive(false);
		mm.pressWindow = SceneKit.Make("PressWindow", ui);

		mm.shipTextureColors = new Color[6];
		for (int i = 0; i < 6; i++) mm.shipTextureColors[i] = Color.white;

		SceneKit.Fill(mm, 0, "equipLabels", 3, "namesInputs", 3, "statsLabel", 11, "systemBackgroundSprites", 4, "systemIconSprites", 4, "systemLabels", 4,
			"shipButtonsBackgrounds", 6, "shipTextures", 6, "shipLabels", 6, "shipModels", 6, "shipLocks", 3, "modeColors", 3, "modeLocks", 3,
			"contentLocks", 10, "talentsBackgrounds", 12, "classTalentsSubpanels", 6, "secondaryEquipmentSprites", 4, "locks", 25,
			"gameSettingsLabels", 9, "postProfiles", 2, "voicePreviewSounds", 10, "voicePreviewFemale", 4, "voicePreviewAlien", 2);
		for (int i = 0; i < panelParts.Length; i++)
			Under(mm, mm.panels[i].transform, panelParts[i]);
		Under(mm, window.transform, "buyUnlockIcon", "buyUnlockName", "buyUnlockDescription", "buyUnlockPrice");
		Under(mm, mm.errorWindow.transform, "errorLog");
		SceneKit.OnChange(mm, "OnFullScreen", mm.fscToggle);
		SceneKit.OnChange(mm, "OnSoftwareCursor", mm.softCurs);
		SceneKit.OnChange(mm, "OnMusicVolume", mm.musicSlider);
		SceneKit.OnChange(mm, "OnSoundVolume", mm.soundSlider);
		for (int i = 0; i < 6; i++) mm.shipLabels[i].text = ((GameManager.ShipType)i).ToString();
		foreach (GameObject[] group in new[] { mm.modeLocks, mm.shipLocks, mm.contentLocks, mm.locks })
			foreach (GameObject lockSign in group) lockSign.AddComponent<UILabel>().text = "Locked";
		// Each lock sits on what it locks: modes 1-3 (Free mode, Conquest, Survival) and ship types 2, 4 and 5.
		Button(mm.panels[5].transform, "Campaign", "Campaign");
		string[] modes = { "Free mode", "Conquest", "Survival" };
		for (int i = 0; i < 3; i++)
		{
			mm.modeLocks[i].transform.SetParent(Button(mm.panels[5].transform, modes[i].Replace(" ", ""), modes[i]).transform, false);
			mm.shipLocks[i].transform.SetParent(mm.shipLabels[new[] { 2, 4, 5 }[i]].transform, false);
		}

		BuildWorkshop();
	}

	// What each of the mod editor's panels holds (by panel index, see its ActivatePanel), and what
	// each of the ability panel's sub-panels holds (by AbilityType; Self and Ally share one).
	static readonly string[][] workshopParts =
	{
		new string[0],
		new[] { "modsParent" },
		new[] { "modNameInput", "modContentParent" },
		new[] { "pClassICon", "pclassColorSprite", "pCLassNameInput", "classweaponLabel", "classResourceLabel", "classabilitiesLabels" },
		new[] { "abilityNameInput", "resourceCost", "abilityIconSprite", "abilityApCostLabel", "abilityTypeLabel", "abOneTimeUse" },
		new[] { "effectInputs", "effectStun", "effectInv", "effectone", "effectRemDam" },
		new[] { "weapInputs", "weapToggles", "weapLabels", "weaponIcon", "weaponModels" },
		new[] { "armorInputs", "isAHelmetToggle", "armorModelLabel", "armorAbilitylabel", "armorIcon", "armorModels", "helmetModels" },
	};
	static readonly string[][] abilityTypeParts =
	{
		new[] { "abAttackAmount", "abAttackAddEffect", "abAccBonus", "abDamagebonus", "abCritChance" },
		new[] { "abBuffHeal", "abBuffResrest", "abABuffAddEffect", "abBuffSpecEffectLabel", "specEffectsBuff" },
		null, // Ally: the same sub-panel as Self; the loop that shows a type's sub-panel hides it again for Self, and the code then shows it
		new[] { "abDirectDamage", "abDirectPsi", "abDirectAddEffect", "abDirectSpecEffectLabel", "SpecEffectsDirect" },
		new[] { "abGrenadeDamage", "abGrenadeRadius", "abGrenadeThrowRange", "abGreanadeAddEffect", "abGrenadeAreaEffect", "abGrenadeSpecEffectLabel", "SpecEffectsGrenade" },
		new[] { "abPassiveStats" },
	};

	/// <summary>
	/// The mod editor: its eight panels (0 start, 1 mod list, 2 mod content, 3 class, 4 ability, 5
	/// effect, 6 weapon, 7 armour) with their inputs, the mod and content buttons, the weapon, armour
	/// and helmet previews (as many as the game's models), and the icon and effect names it offers.
	/// </summary>
	static void BuildWorkshop()
	{
		SteamWorkshopManager swm = SceneKit.Make("Workshop", null, typeof(SteamWorkshopManager)).GetComponent<SteamWorkshopManager>();
		swm.modsPrefab = SceneKit.Prefab("ModButton");
		SceneKit.Make("name", swm.modsPrefab.transform, typeof(UILabel));
		SceneKit.OnChange(swm, "OnModActive", SceneKit.Make("active", swm.modsPrefab.transform, typeof(UIToggle)).GetComponent<UIToggle>());
		swm.modContentPrefab = SceneKit.Prefab("ModContentButton");
		SceneKit.Make("name", swm.modContentPrefab.transform, typeof(UILabel));
		swm.buffSPecEffectsNames = SteamWorkshopManager.BuffSpecEffectsNames;
		swm.directSpecEffectNames = SteamWorkshopManager.DirectSpecEffectsNames;
		swm.grenadeSpecEffectNames = SteamWorkshopManager.GrenadeEffectsResourceNames;
		SceneKit.Fill(swm, 1, "panels", 8, "classabilitiesLabels", 7, "abPassiveStats", 8, "effectInputs", 9, "weapInputs", 7, "weapToggles", 3, "weapLabels", 5,
			"weaponModels", 24, "armorInputs", 8, "armorModels", 9, "helmetModels", 4, "abTypesSubPanels", 0, "specEffectsBuff", swm.buffSPecEffectsNames.Length,
			"SpecEffectsDirect", swm.directSpecEffectNames.Length, "SpecEffectsGrenade", swm.grenadeSpecEffectNames.Length);
		for (int i = 0; i < workshopParts.Length; i++)
			Under(swm, swm.panels[i].transform, workshopParts[i]);
		swm.abTypesSubPanels = new GameObject[abilityTypeParts.Length];
		for (int i = 0; i < abilityTypeParts.Length; i++)
		{
			if (abilityTypeParts[i] == null) { swm.abTypesSubPanels[i] = swm.abTypesSubPanels[i - 1]; continue; }
			swm.abTypesSubPanels[i] = SceneKit.Make(i == 1 ? "Buff" : ((ModData.AbilityType)i).ToString(), swm.panels[4].transform);
			Under(swm, swm.abTypesSubPanels[i].transform, abilityTypeParts[i]);
		}
		SceneKit.OnChange(swm, "AddEffectWeapon", swm.weapToggles[2]);
		SceneKit.OnChange(swm, "AddEffectAbility", swm.abAttackAddEffect, swm.abABuffAddEffect, swm.abDirectAddEffect, swm.abGreanadeAddEffect);
		SceneKit.OnChange(swm, "HelmetToggle", swm.isAHelmetToggle);
		for (int i = 0; i < swm.weaponModels.Length; i++)
		{
			SceneKit.Fill(swm.weaponModels[i].AddComponent<WeaponSkin>(), 1, "materials", 24);
			swm.possibleModels.Add(i);
		}
		swm.weaponIconsNames = Icons(Array.ConvertAll(Character.weaponsData, w => w.icon));
		swm.armorIconsNames = Icons(Array.ConvertAll(Character.armorData, a => a.icon), Array.ConvertAll(Character.helmetsData, a => a.icon));
	}

	/// <summary>The icon names of the game's items, each once.</summary>
	static string[] Icons(params string[][] lists)
	{
		List<string> icons = new List<string>();
		foreach (string[] list in lists)
			foreach (string icon in list)
				if (!string.IsNullOrEmpty(icon) && !icons.Contains(icon)) icons.Add(icon);
		return icons.ToArray();
	}

	/// <summary>A labelled button; given a handler, a click (Submit on the chosen button) calls it on target.</summary>
	static GameObject Button(Transform parent, string name, string text, MonoBehaviour target = null, string handler = null)
	{
		GameObject go = SceneKit.Make(name, parent, typeof(UILabel));
		go.GetComponent<UILabel>().text = text;
		if (handler != null) go.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, handler));
		return go;
	}

	static Tooltip Tip(GameObject go, Transform body, UILabel label)
	{
		Tooltip tip = go.AddComponent<Tooltip>();
		tip.body = body;
		tip.tooltipLabel = label;
		return tip;
	}

	/// <summary>Moves the named parts of c (single parts or arrays) under parent.</summary>
	static void Under(Component c, Transform parent, params string[] fields)
	{
		foreach (string f in fields)
		{
			object v = c.GetType().GetField(f).GetValue(c);
			foreach (object part in v is Array ? (Array)v : new[] { v })
				(part is GameObject ? ((GameObject)part).transform : ((Component)part).transform).SetParent(parent, false);
		}
	}

	/// <summary>
	/// A soldier's model: the blank parts ActivateSkin switches, as many as it indexes (7 male
	/// heads, 5 clothes, 5 female heads, 3 female clothes, 3 alien heads and clothes, 4 glasses,
	/// 4 helmets, 6 skins), those it tints carrying a Renderer. The campaign intro uses it too.
	/// </summary>
	public static CharacterModelRandomization Model(string name, Transform parent)
	{
		return SceneKit.SoldierModel(name, parent, "heads", 7, "clothes", 5, "womanHeads", 5, "womanClothes", 3, "alienHeads", 3, "alienClothes", 3, "headWear", 4, "helmetsGos", 4, "skinsMaterials", 6);
	}
}
