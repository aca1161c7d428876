/*
 * Drives the main menu (scene 0) and the campaign intro (scene 2) through the command interface
 * that the GameTest base sets up. A test writes FileBasedPrefs or PlayerPrefs first, then boots
 * the menu through Menu or Boot, sends "call Code …" lines, and checks MainMenuManager fields
 * together with the screen text from `show`. The private start crew is read by reflection, so the
 * tests can see it before any scene takes it over. Prefs must be in place before the boot, because
 * the menu reads the save only after its short wait. Most tests end with NoErrors, which fails on
 * any error or exception the game logged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Jobs A1-A13 of the main menu (scene 0) and the campaign intro (scene 2).</summary>
public class MainMenuTests : GameTest
{
	/// <summary>
	/// The manager is looked up again on every access, so after Restart or a scene load MM returns
	/// the live instance and not one from the destroyed scene.
	/// </summary>
	static MainMenuManager MM { get { return Object.FindObjectOfType<MainMenuManager>(); } }

	/// <summary>
	/// Crew reads the private field startCrew. It stays null until a mode choice is accepted
	/// (RefusalsLeaveTheStateAsItWas expects null after three refused choices). It holds three
	/// characters for campaign and free mode, and five for survival (A6).
	/// </summary>
	static Character[] Crew { get { return (Character[])typeof(MainMenuManager).GetField("startCrew", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(MM); } }

	/// <summary>Boots the menu and lets WaitBeforeLoad read the save.</summary>
	void Menu(string unlocks = null, int glory = -1)
	{
		// A null unlock string or a negative glory leaves that key unwritten, so
		// RefusalsLeaveTheStateAsItWas can expect HasKey("Unlocks") to be false.
		if (unlocks != null) FileBasedPrefs.SetString("Unlocks", unlocks);
		if (glory >= 0) FileBasedPrefs.SetInt("Glory", glory);
		Boot();
		// The 0.3 second wait lets the delayed save read run. A1 shows Continue missing right
		// after Boot and present after this wait.
		Do("wait 0.3");
	}

	/// <summary>
	/// A missing object counts as hidden, and so does an active object under an inactive parent,
	/// because activeInHierarchy is checked rather than activeSelf.
	/// </summary>
	static bool Shown(string path) { GameObject go = GameObject.Find(path); return go != null && go.activeInHierarchy; }

	/// <summary>Scene 1 is built by its own builder; only its taking over of GameStartData may fail here.</summary>
	void NoErrorsBeforeGameScene() { Assert.All(errors, e => Assert.Contains("GameStartData.OnLevelWasLoaded", e)); }

	/// <summary>
	/// A saved position and SaveVersion 1 make Continue appear. Panel 1 is the main menu, and panel
	/// 5 is the mode choice that Submit opens from the selected New game button.
	/// </summary>
	[Fact]
	public void A1_MenuBoot()
	{
		FileBasedPrefs.SetInt("CurrentPosition", 4);
		FileBasedPrefs.SetInt("SaveVersion", 1);
		// The mod file goes into the fresh data folder before the boot. The PlayerPrefs entry
		// named after the file without ".xml" switches the mod on, so its "Medic" class becomes
		// the first player class of the first loaded mod.
		XmlParser.Write(new List<ModContentData> { new ModContentData("soldierClass", "Medic", "0/1/3/0/0/1/2/3/4/5/6") }, "MyMod.xml", true, true, true);
		PlayerPrefs.SetInt("MyMod", 1);
		Boot();
		Assert.DoesNotContain("Continue", ScreenText);
		Do("wait 0.3");
		Assert.Contains("UI Root/MainMenu/Continue: Continue", ScreenText);
		Assert.Contains("UI Root/MainMenu/NewGame: New game", ScreenText);
		Assert.Equal(1, MM.currentPanel);
		Assert.Equal("Medic", ModImplementationManager.instance.mods[0].playerClasses[0].name);
		Assert.Contains("Workshop/panels1/modsParent/0/name: MyMod", ScreenText);
		// Submit presses the chosen button, New game: the mode choice opens.
		Do("key Submit");
		Assert.Equal(5, MM.currentPanel);
		NoErrors();
	}

	/// <summary>
	/// Data -1 writes no SaveVersion key, while 0 and 2 write wrong versions; in all three cases
	/// Continue stays hidden. The unlock string "20/21//22/" also shows that an empty segment is
	/// skipped: it yields exactly three unlocks, in order.
	/// </summary>
	[Theory]
	[InlineData(-1)]
	[InlineData(0)]
	[InlineData(2)]
	public void ContinueOnlyForSaveVersion1(int version)
	{
		FileBasedPrefs.SetInt("CurrentPosition", 4);
		if (version >= 0) FileBasedPrefs.SetInt("SaveVersion", version);
		Menu("20/21//22/");
		Assert.DoesNotContain("Continue", ScreenText);
		Assert.Equal(new[] { Unlock.FreeMode, Unlock.SurvivalMode, Unlock.ConquerMode }, MM.currentUnlocks);
		NoErrors();
	}

	[Fact]
	public void A2_ChooseMode()
	{
		// With all three mode unlocks no Locked label shows. Conquest and free mode go to the crew
		// panel 2, campaign fills the crew's equipment labels, and survival goes to panel 6.
		Menu("20/21/22/");
		Do("call Code OpenModeChoose");
		Assert.Equal(5, MM.currentPanel);
		Assert.DoesNotContain("Locked", ScreenText);
		Do("call Code ChooseConquest");
		Assert.Equal(GameManager.GameMode.Conquest, MM.mode);
		Assert.Equal(2, MM.currentPanel);
		Do("call Code OpenModeChoose", "call Code ChooseFreeMode");
		Assert.Equal(GameManager.GameMode.FreeMode, MM.mode);
		Do("call Code OpenModeChoose", "call Code ChooSeCampaignMode");
		Assert.Equal(GameManager.GameMode.Campaign, MM.mode);
		Assert.Contains("UI Root/Crew/equipLabels0: ", ScreenText);
		Do("call Code OpenModeChoose", "call Code ChooseSurvival");
		Assert.Equal(GameManager.GameMode.Survival, MM.mode);
		Assert.Equal(6, MM.currentPanel);
		NoErrors();
	}

	[Fact]
	public void RefusalsLeaveTheStateAsItWas()
	{
		// With no unlocks, each locked mode is refused: the panel stays 5, the mode keeps its
		// Campaign default and no crew is built. Free mode costs 40 glory (A10), so with 30 the
		// purchase is refused too, leaving Glory, Unlocks and the open window as they were.
		Menu(null, 30);
		Do("call Code OpenModeChoose", "call Code ChooseFreeMode", "call Code ChooseConquest", "call Code ChooseSurvival");
		Assert.Equal(5, MM.currentPanel);
		Assert.Equal(GameManager.GameMode.Campaign, MM.mode);
		Assert.Null(Crew);
		Assert.Contains("UI Root/ModeChoose/Survival/modeLocks2: Locked", ScreenText);

		Do("call Code OnOpenUnlocks", "call Code OnChooseUnlockInShop 20", "call Code ConfirmUnlock");
		Assert.Equal(30, FileBasedPrefs.GetInt("Glory", 0));
		Assert.False(FileBasedPrefs.HasKey("Unlocks"));
		Assert.Empty(MM.currentUnlocks);
		Assert.True(Shown("BuyUnlockWindow"));
		Assert.Contains("UI Root/Unlocks/locks20: Locked", ScreenText);
		NoErrors();
	}

	[Fact]
	public void A3_StartingCrew()
	{
		// Four steps on slot 0 visit four different classes. Sorting them makes the check
		// independent of the class the slot started on.
		Menu("18/");
		Do("call Code OpenModeChoose", "call Code ChooSeCampaignMode");
		List<string> classes = new List<string>();
		for (int i = 0; i < 4; i++)
		{
			Do("call Code OnNextEquipmnet 0");
			classes.Add(MM.equipLabels[0].text);
		}
		classes.Sort();
		Assert.Equal(new[] { "Assault", "Psionic", "Shooter", "Support" }, classes);
		string before = MM.equipLabels[1].text;
		// Next followed by Prev must return the same label, for the field and for the rendered
		// screen text.
		Do("call Code OnNextEquipmnet 1", "call Code OnPrevEquipmnet 1");
		Assert.Equal(before, MM.equipLabels[1].text);
		Assert.Contains("UI Root/Crew/equipLabels1: " + before, ScreenText);

		// CustomizeLook opens panel 7 with the 3D preview for crew member 2.
		Do("call Code CustomizeLook 2");
		Assert.Equal(7, MM.currentPanel);
		Assert.True(MM.modelPreview.gameObject.activeSelf);
		while (Crew[2].bodyType != 0) Do("call Code NextCustomization 5");
		int head = Crew[2].headVariation;
		Do("call Code NextCustomization 0");
		Assert.Equal((head + 1) % 7, Crew[2].headVariation);
		Assert.True(MM.modelPreview.heads[(head + 1) % 7].activeSelf);
		Do("call Code PrevCustomization 0");
		Assert.Equal(head, Crew[2].headVariation);
		// After a randomized look, ReturnFromCustomize goes back to panel 2 and hides the preview.
		// Each name input must still show its crew member's current name.
		Do("call Code NextCustomization 4", "call Code RandomizeLook 2", "call Code ReturnFromCustomize");
		Assert.Equal(2, MM.currentPanel);
		Assert.False(MM.modelPreview.gameObject.activeSelf);
		for (int i = 0; i < 3; i++) Assert.Contains("UI Root/Crew/namesInputs" + i + ": " + Crew[i].name, ScreenText);
		NoErrors();
	}

	[Fact]
	public void A4_ShipAndBonus()
	{
		// Unlock "13/" leaves ship 4 locked (its shipLocks1 label), so choosing it keeps
		// shipChosen at 0, while ship 0 shows no lock at all. The chosen system's background turns
		// white and the others grey.
		Menu("13/");
		Do("call Code OpenModeChoose", "call Code ChooSeCampaignMode", "call Code OnNextOpenShipSystems");
		Assert.Equal(3, MM.currentPanel);
		Assert.DoesNotContain("shipLocks0", ScreenText);
		Assert.Contains("UI Root/Ship/shipLabels4/shipLocks1: Locked", ScreenText);
		Do("call Code OnChooseShipType 4");
		Assert.Equal(0, MM.shipChosen);
		Do("call Code OnChooseShipType 2", "call Code OnChooseShipSystem 3");
		Assert.Equal(2, MM.shipChosen);
		Assert.True(MM.shipModels[2].activeSelf);
		Assert.False(MM.shipModels[0].activeSelf);
		Assert.Equal(Color.white, MM.systemBackgroundSprites[3].color);
		Assert.Equal(Color.grey, MM.systemBackgroundSprites[0].color);
		Do("call Code OnReturnToCrewScreen");
		Assert.Equal(2, MM.currentPanel);
		NoErrors();
	}

	[Fact]
	public void A5_RunSettings()
	{
		Menu();
		// Panel 9 holds the run settings. The map width starts at 25.
		Do("call Code OpenModeChoose", "call Code ChooSeCampaignMode", "call Code OpenGameSettings");
		Assert.Equal(9, MM.currentPanel);
		Assert.Contains("UI Root/GameSettings/gameSettingsLabels0: Normal", ScreenText);
		Assert.Contains("UI Root/GameSettings/gameSettingsLabels1: 25", ScreenText);
		// Setting 0 stepped three times goes from Normal to Extreme. Setting 1 ends at 30: A7
		// shows a single Next from 25 giving 30, so the Prev here left 25 unchanged. Setting 6
		// shows 0.5 after one Prev, while A7's single Next gives a loot amount of 1.5.
		Do("call Code NextGameSetting 0", "call Code NextGameSetting 0", "call Code NextGameSetting 0", "call Code PrevGameSetting 1",
			"call Code NextGameSetting 1", "call Code NextGameSetting 2", "call Code NextGameSetting 3", "call Code PrevGameSetting 4",
			"call Code NextGameSetting 5", "call Code PrevGameSetting 6");
		string[] expected = { "Extreme", "30", "Enabled", "150%", "Disabled", "Disabled", "0.5", "", "260%" };
		for (int i = 0; i < expected.Length; i++) Assert.Equal(expected[i], MM.gameSettingsLabels[i].text);
		Assert.Contains("UI Root/GameSettings/gameSettingsLabels8: 260%", ScreenText);
		NoErrors();
	}

	[Fact]
	public void A6_SurvivalSquad()
	{
		// Survival opens panel 6 with five soldiers at level 10. PrevSoldier from 0 wraps to 4,
		// and two Nexts go 4 → 0 → 1.
		Menu("21/");
		Do("call Code OpenModeChoose", "call Code ChooseSurvival");
		Assert.Equal(6, MM.currentPanel);
		Assert.Equal(5, Crew.Length);
		Assert.Contains("UI Root/Survival/descriptionLabel: Level 10 ", ScreenText);
		Assert.Contains("UI Root/Survival/contentLocks0: Locked", ScreenText);
		Do("call Code PrevSoldier");
		Assert.Equal(4, MM.chosenSoldier);
		Do("call Code NextSoldier", "call Code NextSoldier");
		Assert.Equal(1, MM.chosenSoldier);
		Assert.Equal(Crew[1].name, MM.nameLabel.text);
		Character c = Crew[1];
		PlayerClass cls = c.playerClass;
		Do("call Code NextClassSurv", "call Code PrevClassSurv");
		Assert.Equal(cls, c.playerClass);
		// Adding perk 3 a second time adds nothing, so the skills are [3, 7]. The stat label is
		// expected at (int)(130 × 1.2f) = 156.
		Do("call Code OnEquipWeapon 1", "call Code OnEquipWeapon 0", "call Code OnEquipWeapon 2", "call Code OnEquipArmor 2", "call Code OnEquipArmor 0",
			"call Code OnEquipSecEquip 13", "call Code AddPerk 3", "call Code AddPerk 3", "call Code AddPerk 7");
		Assert.Equal(7, c.weaponMain.id);
		Assert.Equal(4, c.weaponSecondary.id);
		Assert.Equal(2, c.armorItem.id);
		Assert.Equal(Equipment.BigHealthImplant, c.secondaryEquipment[0]);
		Assert.Equal(new[] { 3, 7 }, c.currentSkills);
		Assert.Contains("UI Root/Survival/pointsLeft: 8", ScreenText);
		Assert.Contains("UI Root/Survival/statsLabel2: " + (int)(130 * 1.2f), ScreenText);
		// After ClearWeapon2, equipping weapon 1 leaves the secondary slot at id -1.
		Do("call Code ClearWeapon2", "call Code OnEquipWeapon 1");
		Assert.Equal(-1, c.weaponSecondary.id);
		Do("call Code ClearWeapon1", "call Code ClearPerks");
		Assert.Equal(-1, c.weaponMain.id);
		Assert.Empty(c.currentSkills);
		Assert.Equal(Equipment.Empty, c.secondaryEquipment[0]);
		// Once the weapons, perks and implant are cleared, the points are back at 10.
		Assert.Contains("UI Root/Survival/pointsLeft: 10", ScreenText);
		NoErrors();
	}

	[Fact]
	public void A7_StartGame()
	{
		// The expected PrefPlayer strings are name/class/body/head/skin/clothes/glasses, with slot
		// 0 named from the input set to "Ripley". Ship 1 arrives as Crafting, system 2 as
		// startSystem [2], and the width as 30 after one step from 25.
		Menu("20/");
		Do("call Code OpenModeChoose", "call Code ChooseFreeMode", "call Code OnNextOpenShipSystems", "call Code OnChooseShipType 1",
			"call Code OnChooseShipSystem 2", "call Code OnReturnToCrewScreen", "set namesInputs0 Ripley", "call Code OpenGameSettings",
			"call Code NextGameSetting 1", "call Code NextGameSetting 2", "call Code NextGameSetting 6");
		Character[] crew = Crew;
		string[] saved = new string[3];
		for (int i = 0; i < 3; i++)
			saved[i] = (i == 0 ? "Ripley" : crew[i].name) + "/" + (int)crew[i].playerClass + "/" + crew[i].bodyType + "/" + crew[i].headVariation + "/" + crew[i].skinColor + "/" + crew[i].clothes + "/" + crew[i].glasses;
		Do("call Code StartGame");
		GameStartData data = Object.FindObjectOfType<GameStartData>();
		Assert.Equal(1, Engine.activeScene);
		Assert.False(data.loading);
		// The squad array reaches GameStartData as the same reference, and GameManager later holds
		// the same first character.
		Assert.Same(crew, data.startSquad);
		Assert.Equal(GameManager.GameMode.FreeMode, data.mode);
		Assert.Equal(GameManager.ShipType.Crafting, data.savedShiptype);
		Assert.Equal(new[] { 2 }, data.startSystem);
		Assert.Equal(30, data.galaxyMapWidth);
		Assert.True(data.permadeath);
		for (int i = 0; i < 3; i++) Assert.Equal(saved[i], FileBasedPrefs.GetString("PrefPlayer" + i, ""));
		Assert.Equal(1.5f, data.lootAmount);
		Do("wait 1");
		Assert.Same(crew[0], GameManager.instance.squad[0]);
		Assert.Equal(1.5f, GameManager.instance.lootAmount);
		Assert.Equal(1.5f, FileBasedPrefs.GetFloat("lootAmnt", 1f));
		// Returning to the menu from the run writes Player0, which begins with the name.
		Do("call Code ReturnToMenu");
		Assert.StartsWith("Ripley/", FileBasedPrefs.GetString("Player0", ""));
		// A name with '/' is kept whole when the mode is chosen again on the next program start.
		Do("wait 0.3", "call Code OpenModeChoose", "call Code ChooseFreeMode", "set namesInputs0 Rip/ley", "call Code StartGame");
		Restart();
		Do("call Code OpenModeChoose", "call Code ChooseFreeMode");
		Assert.Equal("Rip/ley", Crew[0].name);
		Assert.Equal(crew[0].glasses, Crew[0].glasses);
		NoErrors();
	}

	[Fact]
	public void A7_StartCampaignThroughIntro()
	{
		// A campaign start goes to the intro scene 2 with the same crew. Exactly one head of the
		// first model is shown, and the third player model appears while the fourth stays hidden
		// for a three-person crew. The intro is still running after a second, and Cancel skips it
		// to scene 1.
		Menu();
		Do("call Code OpenModeChoose", "call Code ChooSeCampaignMode");
		Character[] crew = Crew;
		Do("call Code StartGame");
		Assert.Equal(2, Engine.activeScene);
		Assert.Same(crew, Object.FindObjectOfType<GameStartData>().startSquad);
		StartCutscene intro = Object.FindObjectOfType<StartCutscene>();
		CharacterModelRandomization first = intro.models.player1Models[0];
		Assert.Single(first.heads.Concat(first.womanHeads).Concat(first.alienHeads), head => head.activeSelf);
		Assert.True(intro.models.player3Models[0].gameObject.activeSelf);
		Assert.False(intro.models.player4Models[0].gameObject.activeSelf);
		Do("wait 1");
		Assert.Equal(2, Engine.activeScene);
		Do("key Cancel", "wait 1");
		Assert.Equal(1, Engine.activeScene);
		Assert.Same(crew[0], GameManager.instance.squad[0]);
		NoErrors();
	}

	[Fact]
	public void A8_Continue()
	{
		// With a valid save, LoadGame goes to scene 1 with loading set. NoErrorsBeforeGameScene
		// then accepts only GameStartData's own handover errors.
		FileBasedPrefs.SetInt("CurrentPosition", 4);
		FileBasedPrefs.SetInt("SaveVersion", 1);
		Menu();
		Do("call Code LoadGame");
		Assert.Equal(1, Engine.activeScene);
		Assert.True(Object.FindObjectOfType<GameStartData>().loading);
		NoErrorsBeforeGameScene();
	}

	[Fact]
	public void A9_DeleteSave()
	{
		// ClearSaves removes the run's keys (position, credits, players) but keeps Glory and
		// Unlocks. After a restart, Continue no longer appears.
		FileBasedPrefs.SetInt("CurrentPosition", 4);
		FileBasedPrefs.SetInt("SaveVersion", 1);
		FileBasedPrefs.SetInt("Credits", 300);
		FileBasedPrefs.SetString("Player1", "x");
		Menu("20/", 50);
		Do("call Code ClearSaves");
		Assert.False(FileBasedPrefs.HasKey("CurrentPosition"));
		Assert.False(FileBasedPrefs.HasKey("Credits"));
		Assert.False(FileBasedPrefs.HasKey("Player1"));
		Assert.Equal(50, FileBasedPrefs.GetInt("Glory", 0));
		Assert.Equal("20/", FileBasedPrefs.GetString("Unlocks", ""));
		Restart();
		Assert.DoesNotContain("Continue", ScreenText);
		NoErrors();
	}

	[Fact]
	public void A10_UnlockShop()
	{
		// With 100 glory, unlock 20 costs 40: buying it leaves 60 and writes "20/", and the Locked
		// mark disappears. Opening an owned unlock shows no Buy button, so Submit lands on the
		// close button. Afterwards free mode is accepted.
		Menu(null, 100);
		Do("call Code OnOpenUnlocks");
		Assert.Equal(8, MM.currentPanel);
		Assert.Contains("UI Root/Unlocks/myGloryAmount: 100", ScreenText);
		Do("call Code OnChooseUnlockInShop 20");
		Assert.Contains("UI Root/Unlocks/BuyUnlockWindow/buyUnlockName: Free mode", ScreenText);
		Assert.Contains("UI Root/Unlocks/BuyUnlockWindow/buyUnlockPrice: 40", ScreenText);
		Assert.Contains("UI Root/Unlocks/BuyUnlockWindow/Buy: Buy", ScreenText);
		Do("call Code ConfirmUnlock");
		Assert.Equal(60, FileBasedPrefs.GetInt("Glory", 0));
		Assert.Equal("20/", FileBasedPrefs.GetString("Unlocks", ""));
		Assert.False(Shown("BuyUnlockWindow"));
		Assert.DoesNotContain("locks20:", ScreenText);
		Assert.Contains("UI Root/Unlocks/myGloryAmount: 60", ScreenText);
		Do("call Code OnChooseUnlockInShop 20");
		Assert.DoesNotContain("Buy: Buy", ScreenText);
		// Submit clicks the highlighted button: the purchase window's close button.
		Do("key Submit");
		Assert.False(Shown("BuyUnlockWindow"));
		Do("call Code OnChooseUnlockInShop 20", "call Code CloseUnlockWindow", "call Code ChooseFreeMode");
		Assert.Equal(GameManager.GameMode.FreeMode, MM.mode);
		NoErrors();
	}

	[Fact]
	public void A11_Options()
	{
		// The defaults are 1920x1080, Ultra and Complex. One Minus step each gives 1600x900, Very
		// High and Simple, which are stored as Resolution 1, Quality 4 and PostProcessing 0 when
		// the menu is left. Simple uses postProfiles[0].
		Menu();
		Do("call Code OnOptionsPanel");
		Assert.Equal(4, MM.currentPanel);
		Assert.Contains("UI Root/Options/resolutionLabel: 1920x1080", ScreenText);
		Assert.Contains("UI Root/Options/currentQualityLabel: Ultra", ScreenText);
		Assert.Contains("UI Root/Options/ppLabel: Complex", ScreenText);
		Do("call Code OnResolutionMinus", "call Code OnQualityMinus", "call Code OnAddPostProcess", "set softCurs true", "set fscToggle false",
			"set musicSlider 0.5", "set soundSlider 0.25", "call Code ClosePressWindow", "call Code CloseErrorWindow");
		Assert.Same(MM.postProfiles[0], Camera.main.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().profile);
		Assert.False(MM.pressWindow.activeSelf);
		// A logged error opens the error window with its text. The base class also records it, so
		// errors is cleared before the final NoErrors.
		Debug.LogError("Test error");
		Assert.True(MM.errorWindow.activeSelf);
		Assert.Contains("Test error", MM.errorLog.text);
		Do("call Code CloseErrorWindow");
		Assert.False(MM.errorWindow.activeSelf);
		errors.Clear();
		Do("call Code OnReturnToMainMenu");
		Assert.Equal(1, MM.currentPanel);
		Assert.Equal(4, PlayerPrefs.GetInt("Quality"));
		Assert.Equal(1, PlayerPrefs.GetInt("Resolution"));
		Assert.Equal(0, PlayerPrefs.GetInt("PostProcessing"));
		Assert.Equal(1, PlayerPrefs.GetInt("softCursor"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("musicVol"));
		Assert.Equal(0, PlayerPrefs.GetInt("fullScreen"));

		// After a restart, the panel must read the stored values back, including the soft cursor
		// toggle and the chosen post-processing profile.
		Restart();
		Do("call Code OnOptionsPanel");
		Assert.Contains("UI Root/Options/resolutionLabel: 1600x900", ScreenText);
		Assert.Contains("UI Root/Options/currentQualityLabel: Very High", ScreenText);
		Assert.Contains("UI Root/Options/ppLabel: Simple", ScreenText);
		Assert.True(MM.softCurs.value);
		Assert.Same(MM.postProfiles[0], Camera.main.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().profile);
		Do("call Code OnReturnToMainMenu");
		Assert.Equal(4, PlayerPrefs.GetInt("Quality"));
		NoErrors();
	}

	[Fact]
	public void A12_Language()
	{
		// Each language button is followed by opening the game settings, whose label 2 reads
		// "Disabled" in English and must show that language's text.
		Menu();
		string[][] texts =
		{
			new[] { "OnRussian", "Неактивно" }, new[] { "OnFrench", "Désactivé" }, new[] { "OnChinese", "停用" },
			new[] { "OnGerman", " deaktiviert" }, new[] { "OnSpanish", "Deshabilitado" }, new[] { "OnEnglish", "Disabled" },
		};
		foreach (string[] t in texts)
		{
			Do("call Code " + t[0], "call Code OpenGameSettings");
			Assert.Equal(t[1], MM.gameSettingsLabels[2].text);
		}
		// In Russian, the crew's class label must be one of the translated class names, both in
		// the field and on screen.
		Do("call Code OnRussian", "call Code OpenModeChoose", "call Code ChooSeCampaignMode");
		Assert.Contains(MM.equipLabels[0].text, new[] { "Штурмовик", "Стрелок", "Поддержка" });
		Assert.Contains("UI Root/Crew/equipLabels0: " + MM.equipLabels[0].text, ScreenText);
		NoErrors();
	}

	[Fact]
	public void A13_Quit()
	{
		// Quitting is observed through Engine.quitRequested, with no errors logged.
		Menu();
		Do("call Code OnExitGame");
		Assert.True(Engine.quitRequested);
		NoErrors();
	}
}
