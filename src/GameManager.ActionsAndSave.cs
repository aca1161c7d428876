/*
 * Resolves the player's choices in event dialogs, ends a run when the ship is lost, and writes the
 * whole run into FileBasedPrefs. Action handles a first-level choice: it spends energy, rolls for
 * success, and fills the follow-up buttons. It then starts a battle or, for a returning action,
 * saves and checks ship status. SecondaryAction handles those follow-up buttons using
 * currentChosenAction and isSucceded, which only Action sets, so it depends on Action having run
 * first. CheckForShipStatus either offers the beacon wait, whose coroutine puts a random distress
 * event on the current node, or fills the defeat screen and banks glory scaled by getGloryKoef.
 * SaveGame stores each part of the state under its own key as delimited strings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class GameManager : MonoBehaviour {

    #region actions
    /// <summary>
    /// The clicked button's name is parsed as an integer and used as an index into the list
    /// GetActions(currentEnergy) returns, so action buttons must be named "0", "1", and so on; any
    /// other name makes Convert.ToInt32 throw before any state changes.
    /// </summary>
    public void Action(GameObject go)
    {
        // deep tracks the dialog level: 0 while choosing a first-level action, raised to 1 below
        // once a follow-up window opens.
        deep = 0;

        int actionNumber = System.Convert.ToInt32(go.name);
        // Kept so SecondaryAction can find this same action again when a follow-up button is
        // pressed later.
        currentChosenAction = actionNumber;
        eventAction currentAction = currentNods[currentPosition].eventHere.GetActions(currentEnergy)[actionNumber];
        eventWindow.PlayReverse();
        // The cost is found by casting the action's requiredSystem enum to an index into
        // eventSourcePrices; for example, 5 energy and a price of 2 leave 3.
        currentEnergy -= eventSourcePrices[(int)currentAction.requiredSystem];

        // Shows remaining energy over the maximum, e.g. "3/" followed by GetMaxEnergy().
        energyLabel.text = currentEnergy + "/" + GetMaxEnergy();

        // A returning action ends the event: input goes back to the camera and the event counts
        // toward the end-of-run glory.
        if (currentAction.returnAction)
        {
            inAction = false;
            cameraScript.enabled = true;
            eventWindow.PlayReverse();

            eventsCompleted++;
        }
        else {
            // A non-returning action opens the second-level window, and the hovered follow-up is
            // reset to the first slot.
            deep = 1;
            hoveredAction = 0;
            actionEventWindow.PlayForward();
            float successChance = currentAction.successChance;
            // successChance is a percentage: with successChance = 70, a roll in [0, 70) succeeds, so 0 never
            // succeeds and 100 or more always does.
            if (UnityEngine.Random.Range(0f, 100f) < successChance)
            {
                isSucceded = true;
               
                // The event's currentVariation picks the text, clamped to the last entry; with
                // variation 3 and only two success texts, index 1 is shown.
                mainActionText.text = currentAction.successTexts[Mathf.Min(currentNods[currentPosition].eventHere.currentVariation, currentAction.successTexts.Length - 1)];

                // Every success result goes through AddResult together with the main text label,
                // in array order.
                for (int ii = 0; ii < currentAction.successResults.Length; ii++)
                {
                    AddResult(currentAction.successResults[ii], mainActionText);
                }
                // Fills the follow-up buttons: slots below successActions.Length are shown and
                // labelled, and the remaining slots are hidden.
                for (int ii = 0; ii < actActionButtons.Length; ii++)
                {
                    if (ii < currentAction.successActions.Length)
                    {
                        actActionButtons[ii].SetActive(true);
                        // successActions holds indices into the secondaryActions of the current
                        // language's event set, so the same index must mean the same action in
                        // every language set. The label uses the same clamped variation rule as
                        // the main text.
                        switch (Localization.language)
                        {
                            case "English":
                                int engVariation = Mathf.Min(currentNods[currentPosition].eventHere.currentVariation, engEvents.secondaryActions[currentAction.successActions[ii]].baseTexts.Length - 1);
                                actActionLabels[ii].text = engEvents.secondaryActions[currentAction.successActions[ii]].baseTexts[engVariation];
                                break;
                            case "Russian":
                                int rusVariation = Mathf.Min(currentNods[currentPosition].eventHere.currentVariation, rusEvents.secondaryActions[currentAction.successActions[ii]].baseTexts.Length - 1);
                                actActionLabels[ii].text = rusEvents.secondaryActions[currentAction.successActions[ii]].baseTexts[rusVariation];
                                break;
                            case "Chinese":
                                int cnVariation = Mathf.Min(currentNods[currentPosition].eventHere.currentVariation, cnEvents.secondaryActions[currentAction.successActions[ii]].baseTexts.Length - 1);
                                actActionLabels[ii].text = cnEvents.secondaryActions[currentAction.successActions[ii]].baseTexts[cnVariation];
                                break;
                            case "French":
                                int frVariation = Mathf.Min(currentNods[currentPosition].eventHere.currentVariation, frEvents.secondaryActions[currentAction.successActions[ii]].baseTexts.Length - 1);
                                actActionLabels[ii].text = frEvents.secondaryActions[currentAction.successActions[ii]].baseTexts[frVariation];
                                break;
                            case "German":
                                int geVariation = Mathf.Min(currentNods[currentPosition].eventHere.currentVariation, geEvents.secondaryActions[currentAction.successActions[ii]].baseTexts.Length - 1);
                                actActionLabels[ii].text = geEvents.secondaryActions[currentAction.successActions[ii]].baseTexts[geVariation];
                                break;
                            case "Spanish":
                                int spVariation = Mathf.Min(currentNods[currentPosition].eventHere.currentVariation, spEvents.secondaryActions[currentAction.successActions[ii]].baseTexts.Length - 1);
                                actActionLabels[ii].text = spEvents.secondaryActions[currentAction.successActions[ii]].baseTexts[spVariation];
                                break;
                            default:
                                
                                break;

                        }
                    }
                    else {
                        actActionButtons[ii].SetActive(false);
                    }
                    // The energy-cost marker and type icon are hidden on every slot, whether or
                    // not the slot is shown.
                    minusEnergyGos[ii].SetActive(false);
                    typeIcons[ii].enabled = false;
                }
            }
            else {
                // Leaving isSucceded false makes SecondaryAction read failActions instead of
                // successActions.
                isSucceded = false;
                // The failure branch mirrors the success branch: a clamped text variation, each
                // fail result passed to AddResult, then the follow-up buttons filled from
                // failActions.
                mainActionText.text = currentAction.failTexts[Mathf.Min(currentNods[currentPosition].eventHere.currentVariation, currentAction.failTexts.Length - 1)];

                for (int ii = 0; ii < currentAction.failResults.Length; ii++)
                {
                    AddResult(currentAction.failResults[ii], mainActionText);

                }
                for (int ii = 0; ii < actionsButtons.Length; ii++)
                {
                    if (ii < currentAction.failActions.Length)
                    {
                        actActionButtons[ii].SetActive(true);
                        int variation;
                        switch (Localization.language) {
                            case "English":
                                variation = Mathf.Min(currentNods[currentPosition].eventHere.currentVariation, engEvents.secondaryActions[currentAction.failActions[ii]].baseTexts.Length - 1);
                                actActionLabels[ii].text = engEvents.secondaryActions[currentAction.failActions[ii]].baseTexts[variation];
                                break;
                            case "Russian":
                                variation = Mathf.Min(currentNods[currentPosition].eventHere.currentVariation, rusEvents.secondaryActions[currentAction.failActions[ii]].baseTexts.Length - 1);
                                actActionLabels[ii].text = rusEvents.secondaryActions[currentAction.failActions[ii]].baseTexts[variation];
                                break;
                            case "Chinese":
                                variation = Mathf.Min(currentNods[currentPosition].eventHere.currentVariation, cnEvents.secondaryActions[currentAction.failActions[ii]].baseTexts.Length - 1);
                                actActionLabels[ii].text = cnEvents.secondaryActions[currentAction.failActions[ii]].baseTexts[variation];
                                break;
                            case "French":
                                variation = Mathf.Min(currentNods[currentPosition].eventHere.currentVariation, frEvents.secondaryActions[currentAction.failActions[ii]].baseTexts.Length - 1);
                                actActionLabels[ii].text = frEvents.secondaryActions[currentAction.failActions[ii]].baseTexts[variation];
                                break;
                            case "German":
                                variation = Mathf.Min(currentNods[currentPosition].eventHere.currentVariation, geEvents.secondaryActions[currentAction.failActions[ii]].baseTexts.Length - 1);
                                actActionLabels[ii].text = geEvents.secondaryActions[currentAction.failActions[ii]].baseTexts[variation];
                                break;
                            case "Spanish":
                                variation = Mathf.Min(currentNods[currentPosition].eventHere.currentVariation, spEvents.secondaryActions[currentAction.failActions[ii]].baseTexts.Length - 1);
                                actActionLabels[ii].text = spEvents.secondaryActions[currentAction.failActions[ii]].baseTexts[variation];
                                break;
                        }
                    }
                    else
                    {
                        actActionButtons[ii].SetActive(false);
                    }
                    minusEnergyGos[ii].SetActive(false);
                    typeIcons[ii].enabled = false;
                }
            }
        }

        // A battle index of zero or more starts a battle, and this check runs before returnAction.
        // An action that has both therefore starts the battle and does not save here. The enemy
        // set is picked uniformly from possibleEnemies, which must not be empty. When no missions
        // are listed, the mission type falls back to KillEveryone.
        if (currentAction.battle >= 0)
        {
            if (currentAction.possibleMissions.Length == 0)
            {
                StartBattle(currentAction.battle, currentAction.afterBattleResults, currentAction.possibleEnemies[UnityEngine.Random.Range(0, currentAction.possibleEnemies.Length)], MissionType.KillEveryone);
            }
            else
            {
                // The integer overload of Random.Range excludes its upper bound, so both picks
                // stay within 0 to Length - 1.
                StartBattle(currentAction.battle, currentAction.afterBattleResults, currentAction.possibleEnemies[UnityEngine.Random.Range(0, currentAction.possibleEnemies.Length)], currentAction.possibleMissions[UnityEngine.Random.Range(0, currentAction.possibleMissions.Length)]);
            }
        }
        else if (currentAction.returnAction)
        {
            // The status check runs after saving, so a destroyed ship's saves stay cleared.
            SaveGame();
            CheckForShipStatus();
        }
    }
    #endregion

    /// <summary>
    /// Runs after each save from a returning action. While the ship has health it only decides
    /// whether the beacon wait button is offered; at zero or below it ends the run.
    /// </summary>
    public void CheckForShipStatus()
    {
        if (shipHealth > 0)
        {
            //check for beacon possibility
            bool energySourceIsOK = false;
            // Any activated EnergyShield system counts as a working energy source; the loop keeps
            // going after a match, but the result is the same.
            for (int i = 0; i < systems.Count; i++)
            {
                if (systems[i].type == ShipSystemType.EnergyShield)
                {
                    if (systems[i].isActivated)
                    {
                        energySourceIsOK = true;
                    }
                }
            }
            // The wait button appears only when the ship is stranded: fuel at 0 or less, no active
            // energy shield and not at a station. Fuel 0 with the shield off away from a station
            // shows it; any fuel, an active shield or being docked hides it.
            if (currentFuel <= 0 && !energySourceIsOK && !inStation)
            {
                waitButton.SetActive(true);
            }
            else {
                waitButton.SetActive(false);
            }
        }
        else {
            // Defeat path: the destruction animation plays and the save is cleared before the
            // statistics are shown.
            shipDestroyed.PlayForward();
            
            ClearSaves();

            // The four run counters fill the defeat screen; the same counters feed the glory total
            // below.
            InterfaceManager.instance.enKilledLabel.text = enemiesKilled.ToString();
            InterfaceManager.instance.soldLostLabel.text = soldiersLost.ToString();
            InterfaceManager.instance.evCompletedLabel.text = eventsCompleted.ToString();
            InterfaceManager.instance.bWonLabel.text = battlesWon.ToString();

            // Only the six listed languages set a defeat cause; for any other value the label
            // keeps its previous text.
            switch (Localization.language)
            {
                case "English":
                    InterfaceManager.instance.defeatCause.text = "Your ship was destroyed!";
                    break;
                case "Russian":
                    InterfaceManager.instance.defeatCause.text = "Ваш корабль был уничтожен!";
                    break;
                case "Chinese":
                    InterfaceManager.instance.defeatCause.text = "你的飞船被毁了";
                    break;
                case "French":
                    InterfaceManager.instance.defeatCause.text = "votre bateau a été détruit!";
                    break;
                case "German":
                    InterfaceManager.instance.defeatCause.text = "Ihr Schiff wurde zerstört!";
                    break;
                case "Spanish":
                    InterfaceManager.instance.defeatCause.text = "¡Tu nave fue destruida!";
                    break;
            }

            //record
            int glory = 0;
            // Glory is built from the run counters with integer truncation. For example, 10 kills
            // give 2 (10/4 = 2.5), 3 battles won give 3, 7 events give 3 (3.5), and 2 soldiers
            // lost subtract 2, for 6. With a coefficient of 1.2 that becomes 7.
            glory += (int)(enemiesKilled / 4f);
            glory += battlesWon;
            glory += (int)(eventsCompleted / 2f);
            glory -= soldiersLost;
            // A negative total is clamped to zero before scaling, so a run never lowers the banked
            // glory.
            glory = Mathf.Max(glory, 0);
            glory = (int)(glory * getGloryKoef());
            InterfaceManager.instance.gloryLabel.text = glory.ToString();

            // Glory accumulates across runs: this run's amount is added to the stored "Glory"
            // value rather than replacing it.
            FileBasedPrefs.SetInt("Glory", FileBasedPrefs.GetInt("Glory", 0) + glory);
            isVoctory = true;
        }
    }

    /// <summary>
    /// The coefficient rises with harder settings and falls with more loot. The base is 0.45, plus
    /// 0.5 per isHardcore, plus 0.5 with permadeath or 0.25 without, plus 0.5 times
    /// pursuitersSpeed, minus 0.2 times lootAmount, never below 0.3. Hardcore 1, permadeath on,
    /// speed 1 and loot 1 give 1.75; hardcore 0, no permadeath, speed 0 and loot 2 give 0.3.
    /// </summary>
    public float getGloryKoef() {
        float koef = 0.45f + isHardcore * 0.5f + (permadeath ? 0.5f : 0.25f) + pursuitersSpeed * 0.5f - lootAmount * 0.2f;
        koef = Mathf.Max(0.3f, koef);
        Debug.Log(koef);
        return koef;
    }

    /// <summary>
    /// isWaiting stays true for the whole coroutine, so repeated clicks during a wait start no
    /// second routine.
    /// </summary>
    public void WaitWithBeacon()
    {
        if (isWaiting)
            return;

        StartCoroutine(WaitRoutine());
    }

    /// <summary>
    /// Fades to black, passes time while the screen is covered, fades back, then puts a random
    /// distress event on the current node and opens it.
    /// </summary>
    IEnumerator WaitRoutine()
    {
        // The button is hidden at once so it can't be pressed again during the fade.
        waitButton.SetActive(false);

        isWaiting = true;

        InterfaceManager.instance.blackScreen.PlayForward();

        // Waiting one second lets the fade finish before PassTime changes the game state behind
        // the black screen.
        yield return new WaitForSeconds(1f);

        PassTime();

        InterfaceManager.instance.blackScreen.PlayReverse();

        yield return new WaitForSeconds(1f);

        // isWaiting is cleared before the event opens, so the wait is counted as done once the
        // screen is visible again.
        isWaiting = false;
        // The distress pool matches the current language; with any other language the node keeps
        // the event it already had.
        switch (Localization.language)
        {
            case "English":
                currentNods[currentPosition].eventHere = waitDistressEvents.eventsPool[UnityEngine.Random.Range(0, waitDistressEvents.eventsPool.Count)];
                break;
            case "Russian":
                currentNods[currentPosition].eventHere = waitDistressEventsRus.eventsPool[UnityEngine.Random.Range(0, waitDistressEventsRus.eventsPool.Count)];
                break;
            case "Chinese":
                currentNods[currentPosition].eventHere = cnDistressEvents.eventsPool[UnityEngine.Random.Range(0, cnDistressEvents.eventsPool.Count)];
                break;
            case "French":
                currentNods[currentPosition].eventHere = frDistressEvents.eventsPool[UnityEngine.Random.Range(0, frDistressEvents.eventsPool.Count)];
                break;
            case "German":
                currentNods[currentPosition].eventHere = geDistressEvents.eventsPool[UnityEngine.Random.Range(0, geDistressEvents.eventsPool.Count)];
                break;
            case "Spanish":
                currentNods[currentPosition].eventHere = spDistressEvents.eventsPool[UnityEngine.Random.Range(0, spDistressEvents.eventsPool.Count)];
                break;
        }
        // The text variation is drawn from 0 up to mainTexts.Length - 1, and the clamping in
        // Action later relies on this value.
        currentNods[currentPosition].eventHere.currentVariation = UnityEngine.Random.Range(0, currentNods[currentPosition].eventHere.mainTexts.Length);
        StartEvent(currentNods[currentPosition].eventHere);

        // Difficulty grows linearly with the node's x coordinate: x = -galaxyLength gives
        // difficultyMin, and x = +galaxyLength gives maxDifficulty. With galaxyLength 100, a
        // minimum of 1, a maximum of 5 and x = 50, the result is (150/200)*4 + 1 = 4.
        currentDifficulty = ((currentNods[currentPosition].coords.x + galaxyLength) / (galaxyLength * 2f)) * (maxDifficulty - difficultyMin) + difficultyMin;
    }

    /// <summary>
    /// Handles a follow-up button from the second-level window. Its index selects from
    /// successActions or failActions according to the roll Action made, and it costs no energy.
    /// </summary>
    public void SecondaryAction(GameObject go)
    {
        int actionNumber = System.Convert.ToInt32(go.name);

        // The first-level action is found again through the index that Action stored in
        // currentChosenAction.
        eventAction currentAction = currentNods[currentPosition].eventHere.availableActions[currentChosenAction];
        eventAction targetAction;

        if (isSucceded)
        {
            targetAction = engEvents.secondaryActions[currentAction.successActions[actionNumber]];
        }
        else {
            targetAction = engEvents.secondaryActions[currentAction.failActions[actionNumber]];
        }

        // The second-level window is closed whatever the follow-up does.
        actionEventWindow.PlayReverse();

        // A returning follow-up ends the event, just as in Action.
        if (targetAction.returnAction)
        {
            inAction = false;
            cameraScript.enabled = true;

            eventsCompleted++;
        }

        // This uses the same order as Action: a battle takes precedence, and only a returning
        // follow-up without a battle saves and checks ship status.
        if (targetAction.battle >= 0)
        {
            if (targetAction.possibleMissions.Length == 0)
            {
                StartBattle(targetAction.battle, targetAction.afterBattleResults, targetAction.possibleEnemies[UnityEngine.Random.Range(0, targetAction.possibleEnemies.Length)], MissionType.KillEveryone);
            }
            else
            {
                StartBattle(targetAction.battle, targetAction.afterBattleResults, targetAction.possibleEnemies[UnityEngine.Random.Range(0, targetAction.possibleEnemies.Length)], targetAction.possibleMissions[UnityEngine.Random.Range(0, targetAction.possibleMissions.Length)]);
            }
        }
        else if (targetAction.returnAction)
        {
            SaveGame();
            CheckForShipStatus();
        }
    }

    /// <summary>
    /// Writes the run state key by key. Records inside a string end with "/" and fields are
    /// separated by "|", or ":" for x and z coordinates. Any loader has to split the strings in
    /// exactly the field order written here.
    /// </summary>
    public void SaveGame()
    {
        FileBasedPrefs.SetFloat("Difficulty", currentDifficulty);

        FileBasedPrefs.SetInt("Hardcore", isHardcore);
        FileBasedPrefs.SetInt("Credits", currentMoney);
        FileBasedPrefs.SetInt("Fuel", currentFuel);
        FileBasedPrefs.SetInt("Energy", currentEnergy);
        FileBasedPrefs.SetInt("CurrentPosition", currentPosition);
        FileBasedPrefs.SetInt("Mode", (int)gameMode);

        // One record per node: "x:z|type|eventName/", with coordinates rounded to two decimals and
        // an empty name when the node has no event. nodsButtons is indexed in parallel with
        // currentNods, so it needs at least as many entries.
        string saveNods = string.Empty;
        for (int i = 0; i < currentNods.Count; i++)
        {
            saveNods += System.Math.Round(nodsButtons[i].transform.position.x, 2) + ":" + System.Math.Round(nodsButtons[i].transform.position.z, 2) + "|";
            saveNods += ((int)currentNods[i].type).ToString() + "|" + (currentNods[i].eventHere != null ? currentNods[i].eventHere.name : string.Empty) + "/";
        }
        FileBasedPrefs.SetString("Nods", saveNods);

        string travelHistoryString = string.Empty;
        // Each travel history entry stores its first two elements as "a|b/".
        for (int i = 0; i < TravelHistory.Count; i++)
        {
            travelHistoryString += TravelHistory[i][0] + "|" + TravelHistory[i][1] + "/";
        }
        FileBasedPrefs.SetString("TravelHistory", travelHistoryString);

        // Only the x and z of the follower ship are kept, rounded to two decimals.
        FileBasedPrefs.SetString("Followers", (System.Math.Round(followerShip.position.x, 2) + ":" + System.Math.Round(followerShip.position.z, 2)));

        // One key per squad slot up to squadCapacity(). Slots with no member have their key
        // deleted, so a record left from an earlier, larger squad can't be loaded again.
        for (int i = 0; i < squadCapacity(); i++)
        {
            if (i < squad.Count)
            {
                string characterRecord = string.Empty;
                // "/" is stripped from the name because it ends fields; a name "A/B" is saved as
                // "AB".
                characterRecord += squad[i].name.Replace("/", string.Empty) + "/";
                characterRecord += squad[i].level + "/";
                characterRecord += ((int)squad[i].playerClass).ToString() + "/";
                characterRecord += squad[i].experience + "/";

                characterRecord += squad[i].bodyType + "/";
                characterRecord += squad[i].headVariation + "/";
                characterRecord += squad[i].glasses + "/";
                characterRecord += squad[i].skinColor + "/";
                characterRecord += squad[i].clothes + "/";

                // The weapon id comes first. Mods follow, each ending in "|", only when the id is
                // 0 or more. A negative id is written alone, for example "-1", while a modded
                // weapon looks like "5|m1|m2|".
                string mainWeaponRecord = squad[i].weaponMain.id.ToString();
                if (squad[i].weaponMain.id >= 0)
                {
                    mainWeaponRecord += "|";
                    for (int j = 0; j < ModsFromString(squad[i].weaponMain.mods).Length; j++)
                    {
                        mainWeaponRecord += ModsFromString(squad[i].weaponMain.mods)[j] + "|";
                    }
                }
                characterRecord += mainWeaponRecord + "/";

                string secondaryWeaponRecord = squad[i].weaponSecondary.id.ToString();
                if (squad[i].weaponSecondary.id >= 0)
                {
                    secondaryWeaponRecord += "|";
                    for (int j = 0; j < ModsFromString(squad[i].weaponSecondary.mods).Length; j++)
                    {
                        secondaryWeaponRecord += ModsFromString(squad[i].weaponSecondary.mods)[j] + "|";
                    }
                }
                characterRecord += secondaryWeaponRecord + "/";
                // Body armor is saved as "id|mods|archetype", with its mods string written as it
                // is.
                characterRecord += squad[i].armorItem.id + "|" + squad[i].armorItem.mods + "|" + squad[i].armorItem.archetype + "/";
                // Equipment, skills and traits each take one field of "|"-terminated entries; an
                // empty list leaves an empty field between two "/" marks.
                for (int j = 0; j < squad[i].secondaryEquipment.Count; j++)
                {
                    characterRecord += ((int)squad[i].secondaryEquipment[j]) + "|";
                }
                characterRecord += "/";
                for (int j = 0; j < squad[i].currentSkills.Count; j++)
                {
                    characterRecord += squad[i].currentSkills[j] + "|";
                }
                characterRecord += "/";
                // Helmets keep only id and archetype, without mods.
                characterRecord += squad[i].helmetItem.id + "|" + squad[i].helmetItem.archetype + "/";
                for (int j = 0; j < squad[i].traits.Count; j++)
                {
                    characterRecord += ((int)squad[i].traits[j]) + "|";
                }
                characterRecord += "/";
                // Voice is the last field and has no trailing "/".
                characterRecord += squad[i].voice;

                // Keys are numbered by slot: "Player0", "Player1", and so on.
                FileBasedPrefs.SetString("Player" + i, characterRecord);
            }
            else {
                FileBasedPrefs.DeleteKey("Player" + i);
            }
        }
        
        // The reserve uses three fixed slots with the same record layout as the squad. Members
        // beyond the third aren't written, and empty slots have their keys deleted.
        for (int i = 0; i < 3; i++)
        {
            if (i < reserve.Count)
            {
                string characterRecord = string.Empty;
                characterRecord += reserve[i].name.Replace("/", string.Empty) + "/";
                characterRecord += reserve[i].level + "/";
                characterRecord += ((int)reserve[i].playerClass).ToString() + "/";
                characterRecord += reserve[i].experience + "/";

                characterRecord += reserve[i].bodyType + "/";
                characterRecord += reserve[i].headVariation + "/";
                characterRecord += reserve[i].glasses + "/";
                characterRecord += reserve[i].skinColor + "/";
                characterRecord += reserve[i].clothes + "/";

                string mainWeaponRecord = reserve[i].weaponMain.id.ToString();
                if (reserve[i].weaponMain.id >= 0)
                {
                    mainWeaponRecord += "|";
                    for (int j = 0; j < ModsFromString(reserve[i].weaponMain.mods).Length; j++)
                    {
                        mainWeaponRecord += ModsFromString(reserve[i].weaponMain.mods)[j] + "|";
                    }
                }
                characterRecord += mainWeaponRecord + "/";

                string secondaryWeaponRecord = reserve[i].weaponSecondary.id.ToString();
                if (reserve[i].weaponSecondary.id >= 0)
                {
                    secondaryWeaponRecord += "|";
                    for (int j = 0; j < ModsFromString(reserve[i].weaponSecondary.mods).Length; j++)
                    {
                        secondaryWeaponRecord += ModsFromString(reserve[i].weaponSecondary.mods)[j] + "|";
                    }
                }
                characterRecord += secondaryWeaponRecord + "/";
                characterRecord += reserve[i].armorItem.id + "|" + reserve[i].armorItem.mods + "|" + reserve[i].armorItem.archetype + "/";
                for (int j = 0; j < reserve[i].secondaryEquipment.Count; j++)
                {
                    characterRecord += ((int)reserve[i].secondaryEquipment[j]) + "|";
                }
                characterRecord += "/";
                for (int j = 0; j < reserve[i].currentSkills.Count; j++)
                {
                    characterRecord += reserve[i].currentSkills[j] + "|";
                }
                characterRecord += "/";
                characterRecord += reserve[i].helmetItem.id + "|" + reserve[i].helmetItem.archetype + "/";
                for (int j = 0; j < reserve[i].traits.Count; j++)
                {
                    characterRecord += ((int)reserve[i].traits[j]) + "|";
                }
                characterRecord += "/";
                
                characterRecord += reserve[i].voice;

                FileBasedPrefs.SetString("Reserve" + i, characterRecord);
            }
            else {
                FileBasedPrefs.DeleteKey("Reserve" + i);
            }
        }

        FileBasedPrefs.SetInt("ShipHealth", shipHealth);
        FileBasedPrefs.SetInt("ShipMaxHealth", shipMaxHealth);

        // One record per system: "type|place|buildTurn|activated|addon1|addon2/", with each flag
        // written as 1 or 0.
        string systemsString = string.Empty;
        for (int i = 0; i < systems.Count; i++)
        {
            systemsString += ((int)systems[i].type) + "|" + systems[i].constructedPlace + "|" + systems[i].currentBuildTurn
                + "|" + (systems[i].isActivated ? "1" : "0")
                + "|" + (systems[i].addon1 ? "1" : "0")
                + "|" + (systems[i].addon2 ? "1" : "0") + "/";
        }
        FileBasedPrefs.SetString("ShipSystems2", systemsString);

        FileBasedPrefs.SetInt("ShipType", (int)shipType);

        FileBasedPrefs.SetInt("AddSysUnl", AdditionalSystemUnlocked ? 1 : 0);

        // Inventory records come in three shapes, and a loader must choose by type and helmet
        // flag. Weapons are "type|id|0|mod|...|/". Body armor is "type|id|0|mods|archetype/". All
        // others are "type|id|helmetFlag|archetype/".
        string inventoryString = string.Empty;
        for (int i = 0; i < inventory.Count; i++)
        {
            if (inventory[i].type == InvItemType.weapon)
            {
                string itemRecord = ((int)inventory[i].type) + "|" + inventory[i].dataId + "|" + (0) + "|";
                for (int j = 0; j < ModsFromString(inventory[i].mods).Length; j++)
                {
                    itemRecord += ModsFromString(inventory[i].mods)[j] + "|";
                }
                itemRecord += "/";
                inventoryString += itemRecord;
            }
            else if (inventory[i].type == InvItemType.armor && !inventory[i].isHelmet){
                inventoryString += ((int)inventory[i].type) + "|" + inventory[i].dataId + "|" + (inventory[i].isHelmet ? "1" : "0") + "|" + inventory[i].mods + "|" + inventory[i].armorArchetype + "/";
            } else {
                inventoryString += ((int)inventory[i].type) + "|" + inventory[i].dataId + "|" + (inventory[i].isHelmet ? "1" : "0") + "|" + inventory[i].armorArchetype + "/";
            }
        }
        FileBasedPrefs.SetString("Inventory", inventoryString);

        string questsString = string.Empty;
        for (int i = 0; i < currentQuests.Count; i++)
        {
            // Each quest stores its id, its finished flag as 1 or 0, and the node number it
            // belongs to.
            questsString += currentQuests[i].id + "|" + (currentQuests[i].isFinished ? "1" : "0") + "|" + currentQuests[i].nodNumber + "/";
        }
        FileBasedPrefs.SetString("Quests", questsString);

        string completedQuestsString = string.Empty;
        for (int i = 0; i < completedQuestsSaved.Count; i++)
        {
            completedQuestsString += completedQuestsSaved[i] + "/";
        }
        FileBasedPrefs.SetString("QuestsCompleted", completedQuestsString);

        // Only TradePost nodes get a record: "type|seed|nodeIndex/". The node index ties the
        // station back to its node. A node button without a StationContentRandomization child
        // writes 0 for type and seed.
        string stationsString = string.Empty;
        for (int i = 0; i < currentNods.Count; i++)
        {
            if ((currentNods[i]).type == NodType.TradePost)
            {
                StationContentRandomization stationContent = nodsButtons[i].GetComponentInChildren<StationContentRandomization>();
                if (stationContent != null)
                {
                    stationsString += (stationContent.type + "|" + stationContent.seed + "|" + i + "/");
                }
                else {
                    stationsString += ((0) + "|" + (0) + "|" + i + "/");
                }
            }
        }

        FileBasedPrefs.SetString("Stations", stationsString);

        // Fixed order: kills, battles won, soldiers lost, events completed; the same counters
        // later feed glory.
        FileBasedPrefs.SetString("Scores", enemiesKilled + "/" + battlesWon + "/" + soldiersLost + "/" + eventsCompleted);

        // One "1" or "0" per research entry, then the current research and its progress. With
        // three entries and only the first done, this gives "1|0|0|current|progress".
        if (shipType == ShipType.Research)
        {
            string researchData = string.Empty;
            for (int i = 0; i < ResearchManager.instance.researched.Length; i++)
            {
                researchData += (ResearchManager.instance.researched[i] ? "1" : "0") + "|";
            }
            researchData += ResearchManager.instance.currentReseacrhed + "|" + ResearchManager.instance.currentResProgress;
            FileBasedPrefs.SetString("ResearchData", researchData);
        }

        //campaign
        if (gameMode == GameMode.Campaign)
        {
            // Campaign record: every campaign node number, the opened mission, then three choices.
            // Traitor data is appended only when it isn't empty, so the string can have either
            // length.
            string campaignString = string.Empty;
            for (int i = 0; i < CampaignManager.instance.campaignNods.Count; i++)
            {
                campaignString += CampaignManager.instance.campaignNods[i].number + "/";
            }
            campaignString += CampaignManager.instance.currentOpenedMission + "/";

            campaignString += CampaignManager.instance.choices[0] + "/" + CampaignManager.instance.choices[1] + "/" + CampaignManager.instance.choices[2];
            string traitorData = CampaignManager.instance.GetTraitorData();
            if (traitorData != string.Empty)
            {
                campaignString += "/" + traitorData;
            }

            FileBasedPrefs.SetString("Campaign", campaignString);
        }

        // The save version number goes into every save.
        FileBasedPrefs.SetInt("SaveVersion", saveVersion);

        //crafts
        string craftsSaved = string.Empty;
        // orders and progresses are read by the same index, one "order|progress/" record each, so
        // the two lists must stay the same length.
        for (int i = 0; i < ImplantCraftManager.instance.orders.Count; i++)
        {
            craftsSaved += ImplantCraftManager.instance.orders[i] + "|" + ImplantCraftManager.instance.progresses[i] + "/";
        }
        FileBasedPrefs.SetString("ImpantCrafts", craftsSaved);

        // Only Drone ships fill this; the "CyborgData" key is still written, as an empty string,
        // for every other ship type.
        string cyborgData = string.Empty;
        if (shipType == ShipType.Drone)
        {
            cyborgData += (CyborgCreatorManager.instance.haveRobot ? "1" : "0") + "/";
            cyborgData += CyborgCreatorManager.instance.robotBuildingProgress + "/";
            cyborgData += CyborgCreatorManager.instance.currentImprovementType + "/" + CyborgCreatorManager.instance.currentImprovementProgress + "/";
            cyborgData += CyborgCreatorManager.instance.currentcarcass + "/"
                + CyborgCreatorManager.instance.rockets + "/"
                + CyborgCreatorManager.instance.aimed + "/"
                + CyborgCreatorManager.instance.repair + "/";
            // The robot's loadout follows only when robotData exists: main weapon and mods,
            // secondary weapon and mods, then armor id and archetype.
            if (CyborgCreatorManager.instance.robotData != null) {
                cyborgData += CyborgCreatorManager.instance.robotData.weaponMain.id + "|";
                if (CyborgCreatorManager.instance.robotData.weaponMain.id >= 0)
                {
                    for (int i = 0; i < ModsFromString(CyborgCreatorManager.instance.robotData.weaponMain.mods).Length; i++)
                    {
                        cyborgData += ModsFromString(CyborgCreatorManager.instance.robotData.weaponMain.mods)[i] + "|";
                    }
                }

                cyborgData += "/" + CyborgCreatorManager.instance.robotData.weaponSecondary.id + "|";
                if (CyborgCreatorManager.instance.robotData.weaponSecondary.id >= 0)
                {
                    for (int i = 0; i < ModsFromString(CyborgCreatorManager.instance.robotData.weaponSecondary.mods).Length; i++)
                    {
                        cyborgData += ModsFromString(CyborgCreatorManager.instance.robotData.weaponSecondary.mods)[i] + "|";
                    }
                }
                cyborgData += "/" + CyborgCreatorManager.instance.robotData.armorItem.id + "|" + CyborgCreatorManager.instance.robotData.armorItem.archetype + "/";
            }
        }
        FileBasedPrefs.SetString("CyborgData", cyborgData);

        // Permadeath, pursuer speed and loot amount are saved here, and the same settings drive
        // getGloryKoef.
        FileBasedPrefs.SetInt("pmd", permadeath ? 1 : 0);

        FileBasedPrefs.SetFloat("prsSpeed", pursuitersSpeed);

        FileBasedPrefs.SetFloat("lootAmnt", lootAmount);
        
        string factionsData = string.Empty;
        // Faction records "name|x|z/" pair createdFactions with createdFactionsCoords by index.
        // When factions is off, this key isn't written at all.
        if (factions)
        {
            for (int i = 0; i < createdFactions.Count; i++)
            {
                factionsData += createdFactions[i] + "|" + createdFactionsCoords[i].x + "|" + createdFactionsCoords[i].z + "/";
            }
            FileBasedPrefs.SetString("fctnsD", factionsData);
        }

        // In Conquest mode ConquestManager saves its own state as well.
        if (gameMode == GameMode.Conquest)
        {
            ConquestManager.instance.SaveGame();
        }

        //saving only if we have research module
        if (shipType == ShipType.Research)
        {
            string researchData = string.Empty;
            for (int i = 0; i < ResearchManager.instance.researched.Length; i++)
            {
                researchData += (ResearchManager.instance.researched[i] ? "1" : "0") + "|";
            }
            researchData += ResearchManager.instance.currentReseacrhed + "|" + ResearchManager.instance.currentResProgress;
            FileBasedPrefs.SetString("ResearchData", researchData);
        }
    }
}
