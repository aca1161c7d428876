/*
 * Runs the main-menu controls for a starting crew member's perks and class, the unlock shop, the
 * new-game settings panel and the software-cursor toggle, and handles per-frame submit input. UI
 * callbacks receive the clicked GameObject and read a numeric id from its name, so perk ids,
 * unlock indices and setting rows come from object names in the scene. Crew edits go to
 * startCrew[chosenSoldier] and are followed by RefreshCharacterWindow. Unlock purchases spend the
 * "Glory" value in FileBasedPrefs and save the owned list as a slash-separated string. Settings
 * changes update shared fields, redraw every label in the current Localization language and
 * recompute a reward estimate, while chosenButton and currentPanel track controller focus for
 * Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MainMenuManager : MonoBehaviour
{
    /// <summary>
    /// Adds the perk whose id is the clicked object's name to the chosen crew member, but only if
    /// that perk is not already taken and a slot is free.
    /// </summary>
    public void AddPerk(GameObject go)
    {
        // Convert.ToInt32 throws on a name that is not a whole number, so every perk button has to
        // be named by its id.
        int perkId = Convert.ToInt32(go.name);
        // A perk the crew member already has is ignored, so the skill list holds no duplicates.
        if (startCrew[chosenSoldier].currentSkills.Contains(perkId))
        {
            return;
        }
        // There is one slot per level. For example, level 3 with 2 skills leaves 1 free slot,
        // while at zero or below the click does nothing.
        int freeSlots = startCrew[chosenSoldier].level - startCrew[chosenSoldier].currentSkills.Count;
        if (freeSlots > 0)
        {
            startCrew[chosenSoldier].currentSkills.Add(perkId);
            // The window is redrawn only when a perk was actually added.
            RefreshCharacterWindow();
        }
    }

    /// <summary>
    /// Resets the chosen crew member: ClearEquip runs first, then every perk is removed and the
    /// window is redrawn once.
    /// </summary>
    public void ClearPerks()
    {
        ClearEquip();
        startCrew[chosenSoldier].currentSkills.Clear();
        RefreshCharacterWindow();
    }

    /// <summary>
    /// Moves the chosen crew member to the next class among the three base classes plus any
    /// unlocked Psionic, Engineer or Tinkerer class, wrapping at the end.
    /// </summary>
    public void NextClassSurv()
    {
        // List order is the cycle order, and PrevClassSurv builds the same list, so both
        // directions walk one sequence.
        List<PlayerClass> availableClasses = new List<PlayerClass>
        {
            PlayerClass.Assault,
            PlayerClass.Soldier,
            PlayerClass.Support
        };
        if (currentUnlocks.Contains(Unlock.PsionicClass))
        {
            availableClasses.Add(PlayerClass.Psionic);
        }
        if (currentUnlocks.Contains(Unlock.EngineerClass))
        {
            availableClasses.Add(PlayerClass.Engineer);
        }
        if (currentUnlocks.Contains(Unlock.TinkererClass))
        {
            availableClasses.Add(PlayerClass.Tinkerer);
        }
        // Mathf.Repeat wraps the index: with three classes, Support (2) gives Repeat(3,3)=0, which
        // is Assault. A class missing from the list gives IndexOf -1, so the step lands on index
        // 0.
        startCrew[chosenSoldier].playerClass = availableClasses[(int)Mathf.Repeat(availableClasses.IndexOf(startCrew[chosenSoldier].playerClass) + 1, availableClasses.Count)];
        RefreshCharacterWindow();
    }

    /// <summary>
    /// Mirror of NextClassSurv that steps backwards through the same list.
    /// </summary>
    public void PrevClassSurv()
    {
        List<PlayerClass> availableClasses = new List<PlayerClass>
        {
            PlayerClass.Assault,
            PlayerClass.Soldier,
            PlayerClass.Support
        };
        if (currentUnlocks.Contains(Unlock.PsionicClass))
        {
            availableClasses.Add(PlayerClass.Psionic);
        }
        if (currentUnlocks.Contains(Unlock.EngineerClass))
        {
            availableClasses.Add(PlayerClass.Engineer);
        }
        if (currentUnlocks.Contains(Unlock.TinkererClass))
        {
            availableClasses.Add(PlayerClass.Tinkerer);
        }
        // Repeat maps negatives back into range: from Assault, Repeat(-1,3)=2 picks Support. A
        // class not in the list gives -2, so with three classes it lands on index 1, Soldier.
        startCrew[chosenSoldier].playerClass = availableClasses[(int)Mathf.Repeat(availableClasses.IndexOf(startCrew[chosenSoldier].playerClass) - 1, availableClasses.Count)];
        RefreshCharacterWindow();
    }

    /// <summary>
    /// Called when the toggle changes. A ticked toggle selects the software cursor (as Start ticks
    /// it for a stored one) and a clear one the default mode. The choice is stored in "softCursor"
    /// as 1 for software and 0 otherwise, and the hotspot is 12 pixels in from the left edge.
    /// </summary>
    public void OnSoftwareCursor(GameObject go)
    {
        UIToggle toggle = go.GetComponent<UIToggle>();
        if (toggle.value)
        {
            Cursor.SetCursor(cursorT, new Vector2(12f, 0f), CursorMode.ForceSoftware);
            PlayerPrefs.SetInt("softCursor", 1);
            return;
        }
        Cursor.SetCursor(cursorT, new Vector2(12f, 0f), CursorMode.Auto);
        PlayerPrefs.SetInt("softCursor", 0);
    }

    /// <summary>
    /// Opens the purchase window for the unlock whose index is the clicked object's name, and moves
    /// controller focus to the window's close button.
    /// </summary>
    public void OnChooseUnlockInShop(GameObject go)
    {
        // The same index selects the icon, names, description, price and the Unlock enum value, so
        // these arrays and the enum share one order.
        int unlockIndex = Convert.ToInt32(go.name);
        // ConfirmUnlock reads the price and enum value from this stored index.
        chosenUnlock = unlockIndex;
        buyUnlockWindow.SetActive(true);
        buyUnlockIcon.spriteName = unlockIcons[unlockIndex];
        string language = Localization.language;
        // English and Spanish show the description from unlockDescriptions, and the other listed
        // languages show only the name. Any other language leaves both texts as they were.
        switch (language)
        {
            case "English":
                buyUnlockName.text = unlockNames[unlockIndex];
                buyUnlockDescription.text = unlockDescriptions[unlockIndex];
                break;
            case "Russian":
                buyUnlockName.text = unlockNamesRus[unlockIndex];
                buyUnlockDescription.text = string.Empty;
                break;
            case "Chinese":
                buyUnlockName.text = unlockNamesCN[unlockIndex];
                buyUnlockDescription.text = string.Empty;
                break;
            case "French":
                buyUnlockName.text = unlockNamesFr[unlockIndex];
                buyUnlockDescription.text = string.Empty;
                break;
            case "German":
                buyUnlockName.text = unlockNamesGer[unlockIndex];
                buyUnlockDescription.text = string.Empty;
                break;
            case "Spanish":
                buyUnlockName.text = unlockNamesSp[unlockIndex];
                buyUnlockDescription.text = unlockDescriptions[unlockIndex];
                break;
        }
        // This is the same price that ConfirmUnlock later checks against the stored Glory.
        buyUnlockPrice.text = uncloksPrices[unlockIndex].ToString();
        // The buy button is hidden when the unlock is already owned.
        buyUnlockButton.SetActive(!currentUnlocks.Contains((Unlock)unlockIndex));
        // Panel 15 is the purchase window, and CloseUnlockWindow returns to panel 8, the unlocks
        // panel that OnOpenUnlocks opens.
        currentPanel = 15;
        // Hover is cleared on the old button before chosenButton moves, so only one button shows
        // as hovered.
        chosenButton.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
        chosenButton = closeUnlockWButton;
        chosenButton.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Buys the unlock picked in OnChooseUnlockInShop when enough Glory is stored, then saves the
    /// whole owned list.
    /// </summary>
    public void ConfirmUnlock()
    {
        // With too little Glory the method returns at once, leaving the window open and
        // chosenUnlock set; for example, 250 Glory against a price of 300 does nothing.
        if (FileBasedPrefs.GetInt("Glory", 0) < uncloksPrices[chosenUnlock])
        {
            return;
        }
        CloseUnlockWindow();
        currentUnlocks.Add((Unlock)chosenUnlock);
        // Glory is reduced before RefreshUnlocks runs, so the label it redraws shows the new
        // balance.
        FileBasedPrefs.SetInt("Glory", FileBasedPrefs.GetInt("Glory", 0) - uncloksPrices[chosenUnlock]);
        // -1 marks that no unlock is picked, and it is set only after the index's last use above.
        chosenUnlock = -1;
        RefreshUnlocks();
        // Owned unlocks are saved as enum ints each followed by a slash, so [2, 5] becomes "2/5/"
        // with a trailing slash.
        string savedUnlocks = string.Empty;
        for (int i = 0; i < currentUnlocks.Count; i++)
        {
            savedUnlocks = savedUnlocks + (int)currentUnlocks[i] + "/";
        }
        FileBasedPrefs.SetString("Unlocks", savedUnlocks);
    }

    /// <summary>
    /// Hides the purchase window and sets currentPanel back to 8, leaving chosenButton and
    /// chosenUnlock as they are.
    /// </summary>
    public void CloseUnlockWindow()
    {
        buyUnlockWindow.SetActive(false);
        currentPanel = 8;
    }

    /// <summary>
    /// Activates panel 8, redraws the locks and the Glory amount, and hides any purchase window
    /// left open.
    /// </summary>
    public void OnOpenUnlocks()
    {
        ActivatePanel(8);
        RefreshUnlocks();
        buyUnlockWindow.SetActive(false);
    }

    public void RefreshUnlocks()
    {
        // Lock i stays visible while Unlock value i is not owned, so the locks array follows the
        // enum order.
        for (int i = 0; i < locks.Length; i++)
        {
            locks[i].SetActive(!currentUnlocks.Contains((Unlock) i));
        }
        myGloryAmount.text = FileBasedPrefs.GetInt("Glory", 0).ToString();
    }

    /// <summary>
    /// Opens panel 9 and fills setting labels 0 to 6 from the current fields in the active
    /// language; a language not listed here leaves the labels unchanged.
    /// </summary>
    public void OpenGameSettings()
    {
        ActivatePanel(9);
        string language = Localization.language;
        switch (language)
        {
            case "English":
            {
                string[] difficultyNames = { "Easy", "Normal", "Hard", "Extreme" };
                // The step methods keep isHardcore between -1 and 2, so adding 1 maps it to names
                // 0 to 3: -1 is the easiest and 2 the hardest.
                gameSettingsLabels[0].text = difficultyNames[isHardcore + 1];
                gameSettingsLabels[1].text = galaxyMapWidth.ToString();
                gameSettingsLabels[2].text = (permadeath ? "Enabled" : "Disabled");
                // Speed is shown as a percent, so 1.5 shows as "150%".
                gameSettingsLabels[3].text = pursuitSpeed * 100f + "%";
                gameSettingsLabels[4].text = (factionTerritories ? "Enabled" : "Disabled");
                gameSettingsLabels[5].text = (blackHoles ? "Enabled" : "Disabled");
                gameSettingsLabels[6].text = lootAmount.ToString();
                break;
            }
            case "Russian":
            {
                string[] difficultyNames = { "Легко", "Нормально", "Сложно", "Экстремально" };
                gameSettingsLabels[0].text = difficultyNames[isHardcore + 1];
                gameSettingsLabels[1].text = galaxyMapWidth.ToString();
                gameSettingsLabels[2].text = (permadeath ? "Активно" : "Неактивно");
                gameSettingsLabels[3].text = pursuitSpeed * 100f + "%";
                gameSettingsLabels[4].text = (factionTerritories ? "Активно" : "Неактивно");
                gameSettingsLabels[5].text = (blackHoles ? "Активно" : "Неактивно");
                gameSettingsLabels[6].text = lootAmount.ToString();
                break;
            }
            case "Chinese":
            {
                string[] difficultyNames = { "简单", "正常", "硬", "极端" };
                gameSettingsLabels[0].text = difficultyNames[isHardcore + 1];
                gameSettingsLabels[1].text = galaxyMapWidth.ToString();
                gameSettingsLabels[2].text = (permadeath ? "活性" : "停用");
                gameSettingsLabels[3].text = pursuitSpeed * 100f + "%";
                gameSettingsLabels[4].text = (factionTerritories ? "活性" : "停用");
                gameSettingsLabels[5].text = (blackHoles ? "活性" : "停用");
                gameSettingsLabels[6].text = lootAmount.ToString();
                break;
            }
            case "French":
            {
                string[] difficultyNames = { "Facile", "Normal", "Difficile", "Extrême" };
                gameSettingsLabels[0].text = difficultyNames[isHardcore + 1];
                gameSettingsLabels[1].text = galaxyMapWidth.ToString();
                gameSettingsLabels[2].text = (permadeath ? "Activé" : "Désactivé");
                gameSettingsLabels[3].text = pursuitSpeed * 100f + "%";
                gameSettingsLabels[4].text = (factionTerritories ? "Activé" : "Désactivé");
                gameSettingsLabels[5].text = (blackHoles ? "Activé" : "Désactivé");
                gameSettingsLabels[6].text = lootAmount.ToString();
                break;
            }
            case "German":
            {
                string[] difficultyNames = { "Einfach", "Normal", "Schwer", "Extrem" };
                gameSettingsLabels[0].text = difficultyNames[isHardcore + 1];
                gameSettingsLabels[1].text = galaxyMapWidth.ToString();
                gameSettingsLabels[2].text = (permadeath ? "Aktiviert" : " deaktiviert");
                gameSettingsLabels[3].text = pursuitSpeed * 100f + "%";
                gameSettingsLabels[4].text = (factionTerritories ? "Aktiviert" : " deaktiviert");
                gameSettingsLabels[5].text = (blackHoles ? "Aktiviert" : " deaktiviert");
                gameSettingsLabels[6].text = lootAmount.ToString();
                break;
            }
            case "Spanish":
            {
                string[] difficultyNames = { "Fácil", "Normal", "Difícil", "Extremo" };
                gameSettingsLabels[0].text = difficultyNames[isHardcore + 1];
                gameSettingsLabels[1].text = galaxyMapWidth.ToString();
                gameSettingsLabels[2].text = (permadeath ? "Habilitado " : "Deshabilitado");
                gameSettingsLabels[3].text = pursuitSpeed * 100f + "%";
                gameSettingsLabels[4].text = (factionTerritories ? "Habilitado " : "Deshabilitado");
                gameSettingsLabels[5].text = (blackHoles ? "Habilitado " : "Deshabilitado");
                gameSettingsLabels[6].text = lootAmount.ToString();
                break;
            }
        }
    }

    /// <summary>
    /// Raises the setting whose row number is the clicked object's name, clamps it, redraws all
    /// labels and recomputes the reward estimate.
    /// </summary>
    public void NextGameSetting(GameObject go)
    {
        switch (Convert.ToInt32(go.name))
        {
            case 0:
                // Difficulty is capped at 2, the last entry of the four-name arrays.
                if (isHardcore < 2)
                {
                    isHardcore++;
                }
                // The tooltip follows the level after the step, so pressing at the cap rewrites
                // the same text; only the English and Russian texts are set.
                switch (isHardcore)
                {
                    case -1:
                        difficultyTooltip.text = "Choose this if you have little experience with gaming in general";
                        difficultyTooltip.russianText = "Выберите если у вас мало опыта в играх в целом";
                        break;
                    case 0:
                        difficultyTooltip.text = "Choose this if you have experience with games in general, but little experience with tactical games";
                        difficultyTooltip.russianText = "Выберите если у вас есть опыт в играх но мало опыта в тактических играх";
                        break;
                    case 1:
                        difficultyTooltip.text = "Choose this if you are experienced with tactical games";
                        difficultyTooltip.russianText = "Выберите если у вас есть опыт в тактических играх";
                        break;
                    case 2:
                        difficultyTooltip.text = "Choose this if you want extreme challenge";
                        difficultyTooltip.russianText = "Выберите если вам нужен серьёзный вызов";
                        break;
                }
                break;
            case 1:
                // Width grows in steps of 5 while it is below 50, and PrevGameSetting stops at 25,
                // so a width starting on a multiple of 5 in that range stays between 25 and 50.
                if (galaxyMapWidth < 50)
                {
                    galaxyMapWidth += 5;
                }
                break;
            // On/off settings simply flip, so the next and previous arrows act the same on them.
            case 2:
                permadeath = !permadeath;
                break;
            case 3:
                // Speed steps by 0.5 up to 1.5, and PrevGameSetting stops at 0.5.
                if (pursuitSpeed < 1.5f)
                {
                    pursuitSpeed += 0.5f;
                }
                break;
            case 4:
                factionTerritories = !factionTerritories;
                break;
            case 5:
                blackHoles = !blackHoles;
                break;
            case 6:
                // Loot steps by 0.5 up to 2, and PrevGameSetting stops at 0.5.
                if (lootAmount < 2f)
                {
                    lootAmount += 0.5f;
                }
                break;
        }
        // This label code is the same as in OpenGameSettings and PrevGameSetting, so the three
        // stay in step only when edited together.
        string language = Localization.language;
        switch (language)
        {
            case "English":
            {
                string[] difficultyNames = { "Easy", "Normal", "Hard", "Extreme" };
                gameSettingsLabels[0].text = difficultyNames[isHardcore + 1];
                gameSettingsLabels[1].text = galaxyMapWidth.ToString();
                gameSettingsLabels[2].text = (permadeath ? "Enabled" : "Disabled");
                gameSettingsLabels[3].text = pursuitSpeed * 100f + "%";
                gameSettingsLabels[4].text = (factionTerritories ? "Enabled" : "Disabled");
                gameSettingsLabels[5].text = (blackHoles ? "Enabled" : "Disabled");
                gameSettingsLabels[6].text = lootAmount.ToString();
                break;
            }
            case "Russian":
            {
                string[] difficultyNames = { "Легко", "Нормально", "Сложно", "Экстремально" };
                gameSettingsLabels[0].text = difficultyNames[isHardcore + 1];
                gameSettingsLabels[1].text = galaxyMapWidth.ToString();
                gameSettingsLabels[2].text = (permadeath ? "Активно" : "Неактивно");
                gameSettingsLabels[3].text = pursuitSpeed * 100f + "%";
                gameSettingsLabels[4].text = (factionTerritories ? "Активно" : "Неактивно");
                gameSettingsLabels[5].text = (blackHoles ? "Активно" : "Неактивно");
                gameSettingsLabels[6].text = lootAmount.ToString();
                break;
            }
            case "Chinese":
            {
                string[] difficultyNames = { "简单", "正常", "硬", "极端" };
                gameSettingsLabels[0].text = difficultyNames[isHardcore + 1];
                gameSettingsLabels[1].text = galaxyMapWidth.ToString();
                gameSettingsLabels[2].text = (permadeath ? "活性" : "停用");
                gameSettingsLabels[3].text = pursuitSpeed * 100f + "%";
                gameSettingsLabels[4].text = (factionTerritories ? "活性" : "停用");
                gameSettingsLabels[5].text = (blackHoles ? "活性" : "停用");
                gameSettingsLabels[6].text = lootAmount.ToString();
                break;
            }
            case "French":
            {
                string[] difficultyNames = { "Facile", "Normal", "Difficile", "Extrême" };
                gameSettingsLabels[0].text = difficultyNames[isHardcore + 1];
                gameSettingsLabels[1].text = galaxyMapWidth.ToString();
                gameSettingsLabels[2].text = (permadeath ? "Activé" : "Désactivé");
                gameSettingsLabels[3].text = pursuitSpeed * 100f + "%";
                gameSettingsLabels[4].text = (factionTerritories ? "Activé" : "Désactivé");
                gameSettingsLabels[5].text = (blackHoles ? "Activé" : "Désactivé");
                gameSettingsLabels[6].text = lootAmount.ToString();
                break;
            }
            case "German":
            {
                string[] difficultyNames = { "Einfach", "Normal", "Schwer", "Extrem" };
                gameSettingsLabels[0].text = difficultyNames[isHardcore + 1];
                gameSettingsLabels[1].text = galaxyMapWidth.ToString();
                gameSettingsLabels[2].text = (permadeath ? "Aktiviert" : " deaktiviert");
                gameSettingsLabels[3].text = pursuitSpeed * 100f + "%";
                gameSettingsLabels[4].text = (factionTerritories ? "Aktiviert" : " deaktiviert");
                gameSettingsLabels[5].text = (blackHoles ? "Aktiviert" : " deaktiviert");
                gameSettingsLabels[6].text = lootAmount.ToString();
                break;
            }
            case "Spanish":
            {
                string[] difficultyNames = { "Fácil", "Normal", "Difícil", "Extremo" };
                gameSettingsLabels[0].text = difficultyNames[isHardcore + 1];
                gameSettingsLabels[1].text = galaxyMapWidth.ToString();
                gameSettingsLabels[2].text = (permadeath ? "Habilitado " : "Deshabilitado");
                gameSettingsLabels[3].text = pursuitSpeed * 100f + "%";
                gameSettingsLabels[4].text = (factionTerritories ? "Habilitado " : "Deshabilitado");
                gameSettingsLabels[5].text = (blackHoles ? "Habilitado " : "Deshabilitado");
                gameSettingsLabels[6].text = lootAmount.ToString();
                break;
            }
        }
        // Harder difficulty, permadeath and faster pursuit raise the estimate, and more loot
        // lowers it. For example, isHardcore 0, permadeath off, speed 1 and loot 1 give 0.45 + 0 +
        // 0.25 + 0.5 - 0.2 = 1.0.
        var rewardEstimate = (0.45f + isHardcore * 0.5f + (permadeath ? 0.5f : 0.25f) + pursuitSpeed * 0.5f - lootAmount * 0.2f);
        // The floor is 0.3: the easiest mix (-1, off, 0.5, 2) gives 0.05 and is raised to 0.3,
        // which shows as 30%. The hardest mix (2, on, 1.5, 0.5) gives 2.6.
        rewardEstimate = Mathf.Max(0.3f, rewardEstimate);
        // The int cast truncates, so label 8 shows a whole percent.
        gameSettingsLabels[8].text = (int)(rewardEstimate * 100f) + "%";
    }

    /// <summary>
    /// Mirror of NextGameSetting that lowers the chosen setting to its lower stop, then redraws the
    /// same labels and estimate.
    /// </summary>
    public void PrevGameSetting(GameObject go)
    {
        switch (Convert.ToInt32(go.name))
        {
            case 0:
                // Difficulty stops at -1, which becomes index 0 of the name arrays once 1 is
                // added.
                if (isHardcore > -1)
                {
                    isHardcore--;
                }
                switch (isHardcore)
                {
                    case -1:
                        difficultyTooltip.text = "Choose this if you have little experience with gaming in general";
                        difficultyTooltip.russianText = "Выберите если у вас мало опыта в играх в целом";
                        break;
                    case 0:
                        difficultyTooltip.text = "Choose this if you have experience with games in general, but little experience with tactical games";
                        difficultyTooltip.russianText = "Выберите если у вас есть опыт в играх но мало опыта в тактических играх";
                        break;
                    case 1:
                        difficultyTooltip.text = "Choose this if you are experienced with tactical games";
                        difficultyTooltip.russianText = "Выберите если у вас есть опыт в тактических играх";
                        break;
                    case 2:
                        difficultyTooltip.text = "Choose this if you want extreme challenge";
                        difficultyTooltip.russianText = "Выберите если вам нужен серьёзный вызов";
                        break;
                }
                break;
            case 1:
                // Width shrinks by 5 while it is above 25.
                if (galaxyMapWidth > 25)
                {
                    galaxyMapWidth -= 5;
                }
                break;
            case 2:
                permadeath = !permadeath;
                break;
            case 3:
                if (pursuitSpeed > 0.5f)
                {
                    pursuitSpeed -= 0.5f;
                }
                break;
            case 4:
                factionTerritories = !factionTerritories;
                break;
            case 5:
                blackHoles = !blackHoles;
                break;
            case 6:
                if (lootAmount > 0.5f)
                {
                    lootAmount -= 0.5f;
                }
                break;
        }
        string language = Localization.language;
        switch (language)
        {
            case "English":
            {
                string[] difficultyNames = { "Easy", "Normal", "Hard", "Extreme" };
                gameSettingsLabels[0].text = difficultyNames[isHardcore + 1];
                gameSettingsLabels[1].text = galaxyMapWidth.ToString();
                gameSettingsLabels[2].text = (permadeath ? "Enabled" : "Disabled");
                gameSettingsLabels[3].text = pursuitSpeed * 100f + "%";
                gameSettingsLabels[4].text = (factionTerritories ? "Enabled" : "Disabled");
                gameSettingsLabels[5].text = (blackHoles ? "Enabled" : "Disabled");
                gameSettingsLabels[6].text = lootAmount.ToString();
                break;
            }
            case "Russian":
            {
                string[] difficultyNames = { "Легко", "Нормально", "Сложно", "Экстремально" };
                gameSettingsLabels[0].text = difficultyNames[isHardcore + 1];
                gameSettingsLabels[1].text = galaxyMapWidth.ToString();
                gameSettingsLabels[2].text = (permadeath ? "Активно" : "Неактивно");
                gameSettingsLabels[3].text = pursuitSpeed * 100f + "%";
                gameSettingsLabels[4].text = (factionTerritories ? "Активно" : "Неактивно");
                gameSettingsLabels[5].text = (blackHoles ? "Активно" : "Неактивно");
                gameSettingsLabels[6].text = lootAmount.ToString();
                break;
            }
            case "Chinese":
            {
                string[] difficultyNames = { "简单", "正常", "硬", "极端" };
                gameSettingsLabels[0].text = difficultyNames[isHardcore + 1];
                gameSettingsLabels[1].text = galaxyMapWidth.ToString();
                gameSettingsLabels[2].text = (permadeath ? "活性" : "停用");
                gameSettingsLabels[3].text = pursuitSpeed * 100f + "%";
                gameSettingsLabels[4].text = (factionTerritories ? "活性" : "停用");
                gameSettingsLabels[5].text = (blackHoles ? "活性" : "停用");
                gameSettingsLabels[6].text = lootAmount.ToString();
                break;
            }
            case "French":
            {
                string[] difficultyNames = { "Facile", "Normal", "Difficile", "Extrême" };
                gameSettingsLabels[0].text = difficultyNames[isHardcore + 1];
                gameSettingsLabels[1].text = galaxyMapWidth.ToString();
                gameSettingsLabels[2].text = (permadeath ? "Activé" : "Désactivé");
                gameSettingsLabels[3].text = pursuitSpeed * 100f + "%";
                gameSettingsLabels[4].text = (factionTerritories ? "Activé" : "Désactivé");
                gameSettingsLabels[5].text = (blackHoles ? "Activé" : "Désactivé");
                gameSettingsLabels[6].text = lootAmount.ToString();
                break;
            }
            case "German":
            {
                string[] difficultyNames = { "Einfach", "Normal", "Schwer", "Extrem" };
                gameSettingsLabels[0].text = difficultyNames[isHardcore + 1];
                gameSettingsLabels[1].text = galaxyMapWidth.ToString();
                gameSettingsLabels[2].text = (permadeath ? "Aktiviert" : " deaktiviert");
                gameSettingsLabels[3].text = pursuitSpeed * 100f + "%";
                gameSettingsLabels[4].text = (factionTerritories ? "Aktiviert" : " deaktiviert");
                gameSettingsLabels[5].text = (blackHoles ? "Aktiviert" : " deaktiviert");
                gameSettingsLabels[6].text = lootAmount.ToString();
                break;
            }
            case "Spanish":
            {
                string[] difficultyNames = { "Fácil", "Normal", "Difícil", "Extremo" };
                gameSettingsLabels[0].text = difficultyNames[isHardcore + 1];
                gameSettingsLabels[1].text = galaxyMapWidth.ToString();
                gameSettingsLabels[2].text = (permadeath ? "Habilitado " : "Deshabilitado");
                gameSettingsLabels[3].text = pursuitSpeed * 100f + "%";
                gameSettingsLabels[4].text = (factionTerritories ? "Habilitado " : "Deshabilitado");
                gameSettingsLabels[5].text = (blackHoles ? "Habilitado " : "Deshabilitado");
                gameSettingsLabels[6].text = lootAmount.ToString();
                break;
            }
        }
        // This uses the same formula and floor as NextGameSetting, so the estimate does not depend
        // on which arrow was pressed.
        var rewardEstimate = (0.45f + isHardcore * 0.5f + (permadeath ? 0.5f : 0.25f) + pursuitSpeed * 0.5f - lootAmount * 0.2f);
        rewardEstimate = Mathf.Max(0.3f, rewardEstimate);
        gameSettingsLabels[8].text = (int)(rewardEstimate * 100f) + "%";
    }

    /// <summary>
    /// Runs every frame, and a Submit press sends OnClick to the focused button.
    /// </summary>
    private void Update()
    {
        if (Input.GetButtonDown("Submit"))
        {
            chosenButton.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            // On panel 2, a button in grid row 0 also gets OnSelect after the click.
            if (currentPanel == 2 && gridY == 0)
            {
                chosenButton.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
            }
        }

        // Only in the editor, the M key adds 400 to the stored Glory.
        if (Input.GetKeyDown(KeyCode.M) && Application.isEditor)
        {
            FileBasedPrefs.SetInt("Glory", FileBasedPrefs.GetInt("Glory", 0) + 400);
        }
    }
}
