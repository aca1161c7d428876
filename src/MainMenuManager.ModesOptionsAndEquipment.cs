/*
 * Handles the main menu's mode choice, the jump to a saved game, the options controls, and the
 * crew editor used before a survival run. Conquest and survival are refused unless their entry is
 * in currentUnlocks. Conquest fills startCrew from saved prefs and starts at once. Survival builds
 * a crew and opens panel 6, where the equip and clear handlers change startCrew[chosenSoldier] and
 * then call RefreshCharacterWindow. The options handlers move bounded indices and apply the chosen
 * setting.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Linq;

public partial class MainMenuManager : MonoBehaviour
{
    public void ChooseConquest()
    {
        if(!currentUnlocks.Contains(Unlock.ConquerMode))
        {
            return;
        }
        mode = GameManager.GameMode.Conquest;
        // The three crew slots start empty and stay that way unless PrefPlayer0 exists. When it
        // does, PrefPlayer0 to PrefPlayer2 are read, and any of them that is absent comes back as
        // an empty string.
        startCrew = new Character[] { Character.GenerateEmptyCharacter(), Character.GenerateEmptyCharacter(), Character.GenerateEmptyCharacter() };
        if (FileBasedPrefs.HasKey("PrefPlayer0"))
        {
            for (int i =0; i < 3; i++)
            {
                string savestring = FileBasedPrefs.GetString("PrefPlayer" + i, string.Empty);
                // Field order: name/class/bodyType/headVariation/skinColor/clothes/glasses; a name
                // containing '/' is rejoined.
                string[] fields = SplitSaveString(savestring);
                startCrew[i].name = fields[0];
                startCrew[i].playerClass = (PlayerClass)Convert.ToInt32(fields[1]);
                startCrew[i].bodyType = Convert.ToInt32(fields[2]);
                startCrew[i].headVariation = Convert.ToInt32(fields[3]);
                startCrew[i].skinColor = Convert.ToInt32(fields[4]);
                startCrew[i].clothes = Convert.ToInt32(fields[5]);
                startCrew[i].glasses = Convert.ToInt32(fields[6]);
            }
        }
        // Moving the tooltip body to -2000 on each axis puts it far off-screen, so it doesn't stay
        // visible once the menu moves on.
        classSprites[0].gameObject.GetComponent<Tooltip>().body.localPosition = new Vector3(-2000, -2000, -2000);
        OnStartNewGame();
    }

    public void ChooseSurvival()
    {
        if (!currentUnlocks.Contains(Unlock.SurvivalMode))
        {
            return;
        }
        mode = GameManager.GameMode.Survival;
        // Survival always uses five random characters. Each is set to level 10 with both weapon
        // slots and all four equipment slots empty, so the player equips them in panel 6.
        startCrew = new Character[] { Character.GenerateRandomCharacter(), Character.GenerateRandomCharacter(), Character.GenerateRandomCharacter(), Character.GenerateRandomCharacter(), Character.GenerateRandomCharacter() };
        for (int i = 0; i < startCrew.Length; i++)
        {
            startCrew[i].level = 10;
            // An id below zero marks an empty weapon slot; OnEquipWeapon checks for this to decide
            // which slot to fill.
            startCrew[i].weaponMain.id = -1;
            startCrew[i].weaponSecondary.id = -1;
            startCrew[i].secondaryEquipment = new List<Equipment> { Equipment.Empty, Equipment.Empty, Equipment.Empty, Equipment.Empty };
        }
        // An active lock overlay hides content that isn't unlocked yet. Overlays 1 and 2 are
        // always hidden here.
        contentLocks[0].SetActive(!currentUnlocks.Contains(Unlock.PlazmaSword));
        contentLocks[1].SetActive(false);
        contentLocks[2].SetActive(false);
        contentLocks[3].SetActive(!currentUnlocks.Contains(Unlock.FederalSniperRifle));
        contentLocks[5].SetActive(!currentUnlocks.Contains(Unlock.MobilityArmor));
        contentLocks[6].SetActive(!currentUnlocks.Contains(Unlock.ExoSuit));
        contentLocks[7].SetActive(!currentUnlocks.Contains(Unlock.Railgun));
        contentLocks[8].SetActive(!currentUnlocks.Contains(Unlock.BlackHoleGenerator));
        contentLocks[9].SetActive(!currentUnlocks.Contains(Unlock.LightningCannon));
        RefreshCharacterWindow();
        ActivatePanel(6);
        classSprites[0].gameObject.GetComponent<Tooltip>().body.localPosition = new Vector3(-2000, -2000, -2000);

        // The slots follow the weaps array in OnEquipWeapon: tooltips 0 to 8 match weaps[0] to
        // weaps[8], and tooltips 20 to 22 match weaps[9] to weaps[11]. Each tooltip writes one
        // string to both text fields.
        advEqTooltips[0].text = advEqTooltips[0].russianText = GetTooltip(GameManager.InvItemType.weapon, 7, false, "-1/-1/-1/-1", 0);
        advEqTooltips[1].text = advEqTooltips[1].russianText = GetTooltip(GameManager.InvItemType.weapon, 13, false, "-1/-1/-1/-1", 0);
        advEqTooltips[2].text = advEqTooltips[2].russianText = GetTooltip(GameManager.InvItemType.weapon, 4, false, "-1/-1/-1/-1", 0);
        advEqTooltips[3].text = advEqTooltips[3].russianText = GetTooltip(GameManager.InvItemType.weapon, 24, false, "-1/-1/-1/-1", 0);
        advEqTooltips[4].text = advEqTooltips[4].russianText = GetTooltip(GameManager.InvItemType.weapon, 6, false, "-1/-1/-1/-1", 0);
        advEqTooltips[5].text = advEqTooltips[5].russianText = GetTooltip(GameManager.InvItemType.weapon, 19, false, "-1/-1/-1/-1", 0);
        advEqTooltips[6].text = advEqTooltips[6].russianText = GetTooltip(GameManager.InvItemType.weapon, 22, false, "-1/-1/-1/-1", 0);
        advEqTooltips[7].text = advEqTooltips[7].russianText = GetTooltip(GameManager.InvItemType.weapon, 9, false, "-1/-1/-1/-1", 0);
        advEqTooltips[8].text = advEqTooltips[8].russianText = GetTooltip(GameManager.InvItemType.weapon, 10, false, "-1/-1/-1/-1", 0);
        advEqTooltips[20].text = advEqTooltips[20].russianText = GetTooltip(GameManager.InvItemType.weapon, 16, false, "-1/-1/-1/-1", 0);
        advEqTooltips[21].text = advEqTooltips[21].russianText = GetTooltip(GameManager.InvItemType.weapon, 18, false, "-1/-1/-1/-1", 0);
        advEqTooltips[22].text = advEqTooltips[22].russianText = GetTooltip(GameManager.InvItemType.weapon, 20, false, "-1/-1/-1/-1", 0);

        // Tooltips 11 to 13 use the same ids, 2 to 4, as the armors array in OnEquipArmor.
        advEqTooltips[11].text = advEqTooltips[11].russianText = GetTooltip(GameManager.InvItemType.armor, 2, false, "-1/-1/-1/-1", 0);
        advEqTooltips[12].text = advEqTooltips[12].russianText = GetTooltip(GameManager.InvItemType.armor, 3, false, "-1/-1/-1/-1", 0);
        advEqTooltips[13].text = advEqTooltips[13].russianText = GetTooltip(GameManager.InvItemType.armor, 4, false, "-1/-1/-1/-1", 0);

        advEqTooltips[14].text = advEqTooltips[14].russianText = GetTooltip(GameManager.InvItemType.secondaryEquip, 13, false, "-1/-1/-1/-1", 0);
        advEqTooltips[15].text = advEqTooltips[15].russianText = GetTooltip(GameManager.InvItemType.secondaryEquip, 14, false, "-1/-1/-1/-1", 0);
        advEqTooltips[16].text = advEqTooltips[16].russianText = GetTooltip(GameManager.InvItemType.secondaryEquip, 15, false, "-1/-1/-1/-1", 0);
        advEqTooltips[17].text = advEqTooltips[17].russianText = GetTooltip(GameManager.InvItemType.secondaryEquip, 16, false, "-1/-1/-1/-1", 0);
        advEqTooltips[18].text = advEqTooltips[18].russianText = GetTooltip(GameManager.InvItemType.secondaryEquip, 17, false, "-1/-1/-1/-1", 0);
        advEqTooltips[19].text = advEqTooltips[19].russianText = GetTooltip(GameManager.InvItemType.secondaryEquip, 18, false, "-1/-1/-1/-1", 0);
    }

    public void OpenModeChoose()
    {
        ActivatePanel(5);
        // Slots 0, 1 and 2 stand for free, conquest and survival. A locked mode shows grey with
        // its lock overlay on; an unlocked one shows white with the overlay off.
        modeColors[0].color = currentUnlocks.Contains(Unlock.FreeMode) ? Color.white : Color.grey;
        modeColors[1].color = currentUnlocks.Contains(Unlock.ConquerMode) ? Color.white : Color.grey;
        modeColors[2].color = currentUnlocks.Contains(Unlock.SurvivalMode) ? Color.white : Color.grey;

        modeLocks[0].SetActive(!currentUnlocks.Contains(Unlock.FreeMode));
        modeLocks[1].SetActive(!currentUnlocks.Contains(Unlock.ConquerMode));
        modeLocks[2].SetActive(!currentUnlocks.Contains(Unlock.SurvivalMode));
    }

    public void LoadGame()
    {
        // DontDestroyOnLoad keeps the new "Data" object alive through the scene load started
        // below. Its loading flag is set before that load begins.
        GameObject gameDataGameObject = new GameObject("Data");
        DontDestroyOnLoad(gameDataGameObject);
        GameStartData gameData = gameDataGameObject.AddComponent<GameStartData>();
        gameData.loading = true;
        ActivatePanel(0);

        StartCoroutine(LoadingGame(1));
    }


    IEnumerator LoadingGame(int sceneIndex)
    {
        // LoadSceneAsync reports progress up to 0.9 while it loads and reaches 0.9 once loading
        // ends. The loop therefore stops there, and the slider never shows the final activation
        // step.
        AsyncOperation loadOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneIndex);
        while (loadOperation.progress < 0.9f)
        {
            yield return null;
            // The bar is updated after each yield, so it shows the progress as of the latest
            // frame.
            loadingProgress.value = loadOperation.progress;
        }
        yield break;
    }

    public void ClearSaves()
    {
        // The keys are only deleted when CurrentPosition exists. If CurrentPosition is absent, the
        // other keys are left in place even if they exist.
        if(FileBasedPrefs.HasKey("CurrentPosition"))
        {
            FileBasedPrefs.DeleteKey("CurrentPosition");
            FileBasedPrefs.DeleteKey("Difficulty");
            FileBasedPrefs.DeleteKey("Credits");
            FileBasedPrefs.DeleteKey("Fuel");
            FileBasedPrefs.DeleteKey("Energy");
            FileBasedPrefs.DeleteKey("Nods");
            FileBasedPrefs.DeleteKey("TravelHistory");
            FileBasedPrefs.DeleteKey("Followers");
            FileBasedPrefs.DeleteKey("ShipHealth");
            FileBasedPrefs.DeleteKey("ShipSystems");
            FileBasedPrefs.DeleteKey("Inventory");
            FileBasedPrefs.DeleteKey("Quests");
            FileBasedPrefs.DeleteKey("QuestsCompleted");
            FileBasedPrefs.DeleteKey("Stations");
            FileBasedPrefs.DeleteKey("Player1");
            FileBasedPrefs.DeleteKey("Player2");
            FileBasedPrefs.DeleteKey("Player3");
            FileBasedPrefs.DeleteKey("Player4");
            FileBasedPrefs.DeleteKey("Player5");
            FileBasedPrefs.DeleteKey("FreeMode");
            FileBasedPrefs.DeleteKey("fctnsD");
            FileBasedPrefs.DeleteKey("Scores");
            FileBasedPrefs.DeleteKey("Hardcore");
        }
    }

    public void OnFullScreen (GameObject go)
    {
        // The toggle comes from the passed GameObject, so it needs a UIToggle component.
        UIToggle toggle = go.GetComponent<UIToggle>();
        Screen.fullScreen = toggle.value;

        // Stores the chosen value: Screen.fullScreen may not yet reflect the change made on the
        // line above in the same frame.
        PlayerPrefs.SetInt("fullScreen", (toggle.value) ? 1 : 0);
    }

    public void OnResolutionPlus ()
    {
        // The index stays between 0 and Screen.resolutions.Length - 1. Only the label changes
        // here; the resolution itself isn't applied.
        if(currentResolution < Screen.resolutions.Length-1)
        {
            currentResolution += 1;
            resolutionLabel.text = Screen.resolutions[currentResolution].width + "x" + Screen.resolutions[currentResolution].height;
        }
    }

    public void OnResolutionMinus ()
    {
        if(currentResolution > 0)
        {
            currentResolution -= 1;
            resolutionLabel.text = Screen.resolutions[currentResolution].width + "x" + Screen.resolutions[currentResolution].height;
        }
    }

    public void OnQualityPlus ()
    {
        // The cap of 5 allows indices 0 to 5, which means QualitySettings.names must hold at least
        // six entries. Each step applies the new level at once.
        if(currentQuality < 5)
        {
            currentQuality += 1;
            currentQualityLabel.text = QualitySettings.names[currentQuality];
            QualitySettings.SetQualityLevel(currentQuality);
        }
    }

    public void OnQualityMinus ()
    {
        if(currentQuality > 0)
        {
            currentQuality -= 1;
            currentQualityLabel.text = QualitySettings.names[currentQuality];
            QualitySettings.SetQualityLevel(currentQuality);
        }
    }

    public void OnMusicVolume(GameObject go)
    {
        UISlider slider = go.GetComponent<UISlider>();

        // The linear slider value from the musicSlider field is turned into decibels with
        // 20·log10(v). For example, 1 gives 0 dB, 0.5 gives about -6 dB, and 0 is clamped to
        // 0.0001, giving -80 dB instead of negative infinity.
        mainAudio.SetFloat("musicVol", Mathf.Log10(Mathf.Max(musicSlider.value, 0.0001f)) * 20);
    }

    public void OnSoundVolume(GameObject go)
    {
        UISlider slider = go.GetComponent<UISlider>();

        // Uses the same decibel mapping as the music handler, reading soundSlider and writing the
        // "soundVol" parameter.
        mainAudio.SetFloat("soundVol", Mathf.Log10(Mathf.Max(soundSlider.value, 0.0001f)) * 20);
    }

    public void OnAddPostProcess ()
    {
        // The setting toggles between 0 and 1, and any value other than 1 becomes 1. It is used as
        // an index into two parallel arrays, postProcProfNames and postProfiles.
        if(postProcessing == 1)
        {
            postProcessing = 0;
        }
        else
        {
            postProcessing = 1;
        }
        ppLabel.text = postProcProfNames[postProcessing];
        // Requires a main camera that has a PostProcessingBehaviour; the chosen profile replaces
        // its current one.
        Camera.main.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().profile = postProfiles[postProcessing];
    }

    public void OnReducePostProcess ()
    {
        // Does the same toggle as OnAddPostProcess, so both buttons switch between profiles 0 and
        // 1.
        if(postProcessing == 1)
        {
            postProcessing = 0;
        }
        else
        {
            postProcessing = 1;
        }
        ppLabel.text = postProcProfNames[postProcessing];
        Camera.main.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().profile = postProfiles[postProcessing];
    }

    public void OnEnglish()
    {
        // The value assigned to Localization.language selects which language the localization
        // system uses for its text.
        Localization.language = "English";
    }

    public void OnRussian()
    {
        Localization.language = "Russian";
    }

    public void OnFrench()
    {
        Localization.language = "French";
    }

    public void OnChinese()
    {
        Localization.language = "Chinese";
    }

    public void OnGerman()
    {
        Localization.language = "German";
    }

    public void OnSpanish()
    {
        Localization.language = "Spanish";
    }

    public void ClosePressWindow()
    {
        pressWindow.SetActive(false);
    }


    public void ClearWeapon1 ()
    {
        // Clears the slot with id -1, so the next OnEquipWeapon fills main before secondary again.
        startCrew[chosenSoldier].weaponMain = new Weapon { id = -1 };

        RefreshCharacterWindow();
    }

    public void ClearWeapon2 ()
    {
        startCrew[chosenSoldier].weaponSecondary = new Weapon { id = -1 };

        RefreshCharacterWindow();
    }

    public void ClearEquip ()
    {
        // Resets the list to four empty slots. OnEquipSecEquip fills up to as many entries as this
        // list holds.
        startCrew[chosenSoldier].secondaryEquipment = new List<Equipment> { Equipment.Empty, Equipment.Empty, Equipment.Empty, Equipment.Empty };

        RefreshCharacterWindow();
    }

    public void OnEquipWeapon (GameObject go)
    {
        // The button's GameObject name must be an integer string, because Convert.ToInt32 throws
        // on anything else. That integer is an index into weaps below, not a weapon id.
        int weaponIndex = Convert.ToInt32(go.name);

        // Button indices 1, 8, 9, 10 and 11 each need a matching unlock. Any other index in 0 to
        // 11 is always allowed.
        if (weaponIndex == 1 && !currentUnlocks.Contains(Unlock.PlazmaSword))
        {
            return;
        }
        if (weaponIndex == 8 && !currentUnlocks.Contains(Unlock.FederalSniperRifle))
        {
            return;
        }
        if (weaponIndex == 9 && !currentUnlocks.Contains(Unlock.Railgun))
        {
            return;
        }
        if (weaponIndex == 10 && !currentUnlocks.Contains(Unlock.BlackHoleGenerator))
        {
            return;
        }
        if (weaponIndex == 11 && !currentUnlocks.Contains(Unlock.LightningCannon))
        {
            return;
        }

        int[] weaps = new int[] { 7, 13, 4, 24, 6, 19, 22, 9, 10, 16, 18, 20 };

        // Fills the main slot first, then the secondary one. With an empty crew member, the first
        // click fills main and the second fills secondary. A third click changes nothing, because
        // both ids are then 0 or above.
        if (startCrew[chosenSoldier].weaponMain.id < 0)
        {
            startCrew[chosenSoldier].weaponMain = Character.GetNewWeapon(weaps[weaponIndex]);
        }
        else if (startCrew[chosenSoldier].weaponSecondary.id < 0)
        {
            startCrew[chosenSoldier].weaponSecondary = Character.GetNewWeapon(weaps[weaponIndex]);
        }

        RefreshCharacterWindow();
    }

    public void OnEquipArmor (GameObject go)
    {
        // The button name is an index into armors. Indices 1 and 2 need unlocks, and index 0 is
        // always allowed.
        int armorIndex = Convert.ToInt32(go.name);
        if (armorIndex == 1 && !currentUnlocks.Contains(Unlock.MobilityArmor))
        {
            return;
        }
        if (armorIndex == 2 && !currentUnlocks.Contains(Unlock.ExoSuit))
        {
            return;
        }
        int[] armors = new int[] { 2, 3, 4 };

        // Armor replaces whatever the soldier wore before, unlike weapons, which only fill empty
        // slots.
        startCrew[chosenSoldier].armorItem = Character.GetArmor(armors[armorIndex], false, 0);


        RefreshCharacterWindow();
    }

    public void OnEquipSecEquip(GameObject go)
    {
        // The button name is cast straight to Equipment, so it must be the numeric value of the
        // wanted item rather than an index.
        int equipIndex = Convert.ToInt32(go.name);
        for(int i  = 0; i < startCrew[chosenSoldier].secondaryEquipment.Count; i++)
        {
            // Only the first Equipment.Empty slot is filled. When no slot is empty, the loop ends
            // without a change.
            if (startCrew[chosenSoldier].secondaryEquipment[i] == Equipment.Empty)
            {
                startCrew[chosenSoldier].secondaryEquipment[i] = (Equipment)equipIndex;
                break;
            }
        }


        RefreshCharacterWindow();
    }

    public void NextSoldier ()
    {
        // Mathf.Repeat wraps the index. With five soldiers, 4 + 1 gives Repeat(5, 5) = 0.
        chosenSoldier = (int)Mathf.Repeat(chosenSoldier+1, startCrew.Length);
        
        RefreshCharacterWindow();
    }

    public void PrevSoldier()
    {
        // Wraps downward the same way. From soldier 0 with five soldiers, Repeat(-1, 5) gives 4.
        chosenSoldier = (int)Mathf.Repeat(chosenSoldier - 1, startCrew.Length);
        RefreshCharacterWindow();
    }
}
