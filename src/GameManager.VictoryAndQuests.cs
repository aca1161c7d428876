 /*
  * Runs the shop purchases of fuel and generator recharge, the end-of-game victory screen with its
  * glory score and ending arcs, the quest life cycle, battle restarts and the radar quest list on
  * the shared GameManager. A quest moves from TakeQuest, which places it on a map node and locks
  * the NPC's offer dialogue, to CompleteQuest, which marks it finished, opens its unlocked
  * dialogue and flags trade posts. ReturnQuest then pays the reward and moves the id into
  * completedQuestsSaved, while CancelQuest removes the quest and rerolls the node's event. The
  * quest methods share currentQuests, questsDatabase, nodsButtons and currentNods, and the last
  * two are read with the same node index.
  */
 using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public partial class GameManager : MonoBehaviour 
{
    /// <summary>
    /// Costs 50 credits and refills energy to the cap from GetMaxEnergy, so the cap is recomputed
    /// from the generators that are built at the moment of purchase. With fewer than 50 credits
    /// nothing changes except the shop money label, which is refreshed either way.
    /// </summary>
    public void OnRechargeGenerators()
    {
        if (currentMoney >= 50)
        {
            currentMoney -= 50;
            creditsLabel.text = currentMoney.ToString();
            currentEnergy = GetMaxEnergy();
            energyLabel.text = currentEnergy + "/" + GetMaxEnergy();
            GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(interfaceSounds[16]);
            // Runs only on a successful purchase, after energy and labels already hold their new
            // values.
            RefreshShipSystems();
        }
        shipShopMoney.text = currentMoney.ToString();
    }

    /// <summary>
    /// Energy cap is a base of 40, plus 20 per finished Generator and 30 per finished
    /// AdvancedGenerator, each with 5 more if addon1 is set. Example: one finished Generator with
    /// addon1 and one finished AdvancedGenerator give 40 + 20 + 5 + 30 = 95.
    /// </summary>
    public int GetMaxEnergy()
    {
        int maxEnergy = 40;

        for (int i = 0; i < systems.Count; i++)
        {
            if (systems[i].type == ShipSystemType.Generator) 
            {
                // A system counts only when currentBuildTurn equals turnsToBuild, so generators
                // still under construction add no capacity.
                if (systems[i].turnsToBuild == systems[i].currentBuildTurn)
                {
                    maxEnergy += 20;
                    if (systems[i].addon1)
                    {
                        maxEnergy += 5;
                    }
                }
            }
            if (systems[i].type == ShipSystemType.AdvancedGenerator)
            {
                if (systems[i].turnsToBuild == systems[i].currentBuildTurn)
                {
                    maxEnergy += 30;
                    if (systems[i].addon1)
                    {
                        maxEnergy += 5;
                    }
                }
            }
        }
        return maxEnergy;
    }
    /// <summary>
    /// Each call trades 3 credits for 1 fuel. Below 3 credits it does nothing, not even a label
    /// refresh. Both the HUD labels and the ship-shop labels are updated so the two views agree
    /// before CheckForShipStatus runs with the new fuel value.
    /// </summary>
    public void OnBuyFuel()
    {
        if (currentMoney >= 3)
        {
            currentMoney -= 3;
            currentFuel += 1;
            fuelLabel.text = currentFuel.ToString();
            creditsLabel.text = currentMoney.ToString();
            GameCameraMovement.instance.GetComponent<AudioSource>().PlayOneShot(interfaceSounds[11]);
            shipShopMoney.text = currentMoney.ToString();
            shipShipFuel.text = currentFuel.ToString();

            CheckForShipStatus();
        }
    }

    /// <summary>
    /// Coroutine for winning the game. It plays the victory sound, waits 1 s, clears the battle
    /// unless in Conquest mode, locks and parks the camera, waits another second, then shows the
    /// stats window and awards glory. It ends by setting isVoctory, which ReturnToMenu reads to
    /// skip saving.
    /// </summary>
    public IEnumerator GameVictory()
    {
        gameVictoryWindow.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(1);
        // In Conquest mode the battle is not cleared here.
        if (gameMode!=GameMode.Conquest)
        BattleManager.instance.ClearBattle();
        InterfaceManager.instance.blackScreen.PlayReverse();
        // Camera movement, rotation and zoom are all switched off and the camera is moved to a
        // fixed point, so player input cannot move it while the window is shown.
        GameCameraMovement.instance.moving = false;
        GameCameraMovement.instance.rotate = false;
        GameCameraMovement.instance.zoom = false;
        GameCameraMovement.instance.transform.position = new Vector3(100, 100, 100);
        GameCameraMovement.instance.transform.rotation = Quaternion.identity;

        yield return new WaitForSeconds(1);
        gameVictoryWindow.PlayForward();
        enKilledLabel.text = enemiesKilled.ToString();
        soldLostLabel.text = soldiersLost.ToString();
        evCompletedLabel.text = eventsCompleted.ToString();
        bWonLabel.text = battlesWon.ToString();
        int glory=0;

        // Glory is kills/3 + battles won + events/2 - soldiers lost, with the divisions truncated.
        // Example: 10 kills, 4 battles, 5 events and 2 losses give 3 + 4 + 2 - 2 = 7, which
        // becomes 42 after the bonus below, before scaling.
        glory += (int)(enemiesKilled /3f);
        glory += (battlesWon);
        glory += (int)(eventsCompleted / 2f);
        glory -= (soldiersLost);

        // The clamp at 0 is applied before the flat 35 is added, so even a run with heavy losses
        // scores 35 before getGloryKoef scales it, and the cast back to int truncates.
        glory = Mathf.Max(glory, 0);
        glory += 35;
        glory = (int)(((float)glory) * getGloryKoef());
        gloryLabel.text = glory.ToString();
        // Glory accumulates across runs in FileBasedPrefs instead of replacing the stored total.
        FileBasedPrefs.SetInt("Glory",FileBasedPrefs.GetInt("Glory")+glory);
        ClearSaves();// сохранения стёрты т.к. мы прошли игру

        // Four ending flags are kept across runs as a slash-separated string, defaulting to
        // "0/0/0/0". The string written below ends with a slash, so Split returns an empty fifth
        // field, but only the first four fields are read.
        bool[] arcs = new bool[4];
        string[] arcFields = FileBasedPrefs.GetString("arcs", "0/0/0/0").Split(new char[] { '/' });
        for (int i = 0; i < 4; i++)
        {
            arcs[i] = arcFields[i] == "1";
        }

        // In Campaign mode, CampaignManager's first two choices select one of four arcs: 1 and 1
        // give arc 0, 1 and other give arc 1, other and 1 give arc 2, other and other give arc 3.
        // Each arc has its own achievement, and achievement 14 is also requested once all four
        // flags are set.
        if (gameMode==GameManager.GameMode.Campaign)
        {
            SteamManager.Instance.GetAchievement(1);
            

            if (CampaignManager.instance.choices[0]==1)
            {
                if (CampaignManager.instance.choices[1] == 1)
                {
                    SteamManager.Instance.GetAchievement(10);
                    arcs[0] = true;
                }
                else
                {
                    SteamManager.Instance.GetAchievement(11);
                    arcs[1] = true;
                }
            }
            else
            {
                if (CampaignManager.instance.choices[1] == 1)
                {
                    SteamManager.Instance.GetAchievement(12);
                    arcs[2] = true;
                }
                else
                {
                    SteamManager.Instance.GetAchievement(13);
                    arcs[3] = true;
                }
            }
            if (arcs[0] && arcs[1] && arcs[2] && arcs[3])
            {
                SteamManager.Instance.GetAchievement(14);
            }
            // The arcs string is rebuilt and saved only in Campaign mode, so other modes leave the
            // stored flags untouched.
            string arcsString = string.Empty;
            for (int i = 0; i < 4; i++)
            {
                arcsString += arcs[i] ? "1/" : "0/";
            }
            FileBasedPrefs.SetString("arcs", arcsString);
        }

        if (gameMode == GameMode.FreeMode)
        {
            SteamManager.Instance.GetAchievement(2);
        }

        // Any positive isHardcore value qualifies.
        if (isHardcore>0)
        {
            SteamManager.Instance.GetAchievement(3);
        }

        isVoctory = true;
    }

    /// <summary>
    /// Saves before loading scene 0 only when the battle has ended, no action is in progress and
    /// the game has not been won. After victory the saves have already been cleared, and skipping
    /// SaveGame keeps them cleared.
    /// </summary>
    public void ReturnToMenu()
    {
        if (BattleManager.instance.ended && !inAction && !isVoctory)
        SaveGame();
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Places quest questId on a random Normal node that has no quest icon yet, searching outward from the
    /// current node.
    /// </summary>
    public void TakeQuest(int questId)
    {
        // The search radius starts at 30 and grows by 30 each pass until a candidate is found, so
        // a node from the nearest band that has any wins. Candidates must lie more than 10 units
        // away, be Normal and show no quest icon. Example: with nothing within 30 but two nodes
        // within 60, the second pass picks one of the two.
        List<int> closeNodes = new List<int>();
        float lineRange = 30;
        int passes=0;
        while (closeNodes.Count == 0)
        {
            for (int i = 0; i < nodsButtons.Count; i++)
            {

                if (Vector3.Distance(nodsButtons[currentPosition].transform.position, nodsButtons[i].transform.position) < lineRange
                    && Vector3.Distance(nodsButtons[currentPosition].transform.position, nodsButtons[i].transform.position) > 10
                    && currentPosition != i && currentNods[i].type == NodType.Normal
                    && !nodsButtons[i].questIcon.activeSelf)
                {
                    closeNodes.Add(i);
                }
            }
            lineRange += 30;
            passes++;
            // Capped at 100 passes, a radius of up to 3000, so a map with no eligible node cannot
            // loop forever. The early return below then leaves the quest untaken.
            if (passes >= 100)
            {
                break;
            }
        }
        if (closeNodes.Count == 0)
        {
            return;
        }
        int chosen = Random.Range(0, closeNodes.Count);

        // The quest icon takes the place of every preview icon on the chosen node.
        nodsButtons[closeNodes[chosen]].questIcon.SetActive(true);
        for (int i = 0; i < nodsButtons[closeNodes[chosen]].previewIcon.Length; i++)
        {
            nodsButtons[closeNodes[chosen]].previewIcon[i].SetActive(false);
        }
        Quest newQuest = new Quest();

        // For each language, the node's event comes from that language's quest event pool at index
        // questId, and the quest name comes from the matching localized name. Every language
        // except Russian uses the English description. A language not listed leaves the node's
        // event and the quest name unset.
        switch (Localization.language)
        {
            case "English":
                currentNods[closeNodes[chosen]].eventHere = questEvents.eventsPool[questId];
                newQuest.description = questsDatabase[questId].description;
                newQuest.name = questsDatabase[questId].name;
                statusMessage.Add("New quest added!", Color.yellow, 1);
                statusMessage.transform.parent.GetComponent<AudioSource>().Play();
                nodsButtons[closeNodes[chosen]].tooltipText = newQuest.name + "\n";
                break;
            case "Russian":
                currentNods[closeNodes[chosen]].eventHere = questEventsRus.eventsPool[questId];
                newQuest.descriptionRus = questsDatabase[questId].descriptionRus;
                newQuest.name = questsDatabase[questId].nameRus;
                newQuest.nameRus = questsDatabase[questId].nameRus;
                statusMessage.Add("Новый квест добавлен!", Color.yellow, 1);
                statusMessage.transform.parent.GetComponent<AudioSource>().Play();
                nodsButtons[closeNodes[chosen]].tooltipText = newQuest.nameRus + "\n";
                break;
            case "Chinese":
                currentNods[closeNodes[chosen]].eventHere = cnQuestEvents.eventsPool[questId];
                newQuest.description = questsDatabase[questId].description;
                newQuest.name = questsDatabase[questId].nameChinese;
                newQuest.nameChinese = questsDatabase[questId].nameChinese;
                statusMessage.Add("已添加新任务!", Color.yellow, 1);
                statusMessage.transform.parent.GetComponent<AudioSource>().Play();
                nodsButtons[closeNodes[chosen]].tooltipText = newQuest.name + "\n";
                break;
			case "French":
				currentNods[closeNodes[chosen]].eventHere = frQuestEvents.eventsPool[questId];
				newQuest.description = questsDatabase[questId].description;
				newQuest.name = questsDatabase[questId].nameFr;
				newQuest.nameFr = questsDatabase[questId].nameFr;
				statusMessage.Add("nouvelle quête ajoutée!", Color.yellow, 1);
				statusMessage.transform.parent.GetComponent<AudioSource>().Play();
				nodsButtons[closeNodes[chosen]].tooltipText = newQuest.nameFr + "\n";
				break;

			case "German":
				currentNods[closeNodes[chosen]].eventHere = geQuestEvents.eventsPool[questId];
				newQuest.description = questsDatabase[questId].description;
				newQuest.name = questsDatabase[questId].nameGer;
				newQuest.nameGer = questsDatabase[questId].nameGer;
				statusMessage.Add("Neue Quest hinzugefügt", Color.yellow, 1);
				statusMessage.transform.parent.GetComponent<AudioSource>().Play();
				nodsButtons[closeNodes[chosen]].tooltipText = newQuest.nameGer + "\n";
				break;

			case "Spanish":
				currentNods[closeNodes[chosen]].eventHere = spQuestEvents.eventsPool[questId];
				newQuest.description = questsDatabase[questId].description;
				newQuest.name = questsDatabase[questId].nameSp;
				newQuest.nameSp = questsDatabase[questId].nameSp;
				statusMessage.Add("Nueva búsqueda añadida!", Color.yellow, 1);
				statusMessage.transform.parent.GetComponent<AudioSource>().Play();
				nodsButtons[closeNodes[chosen]].tooltipText = newQuest.name + "\n";
				break;
        }

        // WasHere is reset so the chosen node reads as unvisited.
        currentNods[closeNodes[chosen]].WasHere = false;
        newQuest.id = questsDatabase[questId].id;
        newQuest.isFinished = false;
        newQuest.lockedDialogue = questsDatabase[questId].lockedDialogue;
        newQuest.moneyRewards = questsDatabase[questId].moneyRewards;
        newQuest.npc = questsDatabase[questId].npc;
        newQuest.nodNumber = closeNodes[chosen];
        newQuest.unlockedDialogue = questsDatabase[questId].unlockedDialogue;

        // Locks the NPC's lockedDialogue while the quest is active. CancelQuest reopens it, and
        // CompleteQuest opens unlockedDialogue instead.
        newQuest.npc.allDialogue[newQuest.lockedDialogue].availableYet = false;
        newQuest.stationType = questsDatabase[questId].stationType;

        currentQuests.Add(newQuest);
        // The NPC's offer effect is hidden until the quest is cancelled or, in Conquest mode,
        // reset after hand-in.
        newQuest.npc.questEffect.SetActive(false);
        InterfaceManager.instance.RefreshQuests();
    }
    /// <summary>
    /// Marks the quest with the same id as database entry questId as finished, then flags the stations
    /// where its NPC is active so the player can hand it in.
    /// </summary>
    public void CompleteQuest(int questId)
    {
        // Expects the quest to be in currentQuests. myQuest starts at 0 and becomes the index of
        // the first entry whose id matches the database entry.
        int myQuest = 0;
        for (int i = 0; i < currentQuests.Count; i++)
        {
            if (currentQuests[i].id == questsDatabase[questId].id)
            {
                myQuest = i;
                break;
            }
        }
        nodsButtons[currentQuests[myQuest].nodNumber].questIcon.SetActive(false);
        nodsButtons[currentQuests[myQuest].nodNumber].tooltipText = string.Empty;
        Quest quest = currentQuests[myQuest];
        // The NPC shows its done effect and the quest is stored back as finished before the quest
        // list is refreshed.
        quest.npc.questEffectDone.SetActive(true);
        quest.isFinished = true;
        currentQuests[myQuest] = quest;
        // Opens the NPC's unlockedDialogue so the hand-in conversation becomes available.
        currentQuests[myQuest].npc.allDialogue[currentQuests[myQuest].unlockedDialogue].availableYet = true;
        InterfaceManager.instance.RefreshQuests();


        // Flags every trade post whose station content type equals the quest's stationType minus 1
        // and whose seed keeps the quest NPC active, so the map marks where to hand the quest in.
        // The name is appended to the tooltip at most once per station, and the inner loop stops
        // at the first matching object.
        for (int i = 0; i < nodsButtons.Count; i++)
        {
            if (currentNods[i].type == NodType.TradePost)
            {
                StationContentRandomization stationContent = nodsButtons[i].GetComponentInChildren<StationContentRandomization>();
                if (stationContent.type == quest.stationType - 1)
                {
                    for (int j = 0; j < stationContent.randomizableObjects.Length; j++)
                    {
                        if (stationContent.randomizableObjects[j] == currentQuests[myQuest].npc.gameObject && stationContent.isObjectActive(stationContent.seed, j))
                        {
                            nodsButtons[i].questAnswerIcon.SetActive(true);
                            switch (Localization.language)
                            {
                                case "English":
                                    if (!nodsButtons[i].tooltipText.Contains(currentQuests[myQuest].name))
                                        nodsButtons[i].tooltipText += currentQuests[myQuest].name + "\n";
                                    break;
                                case "Russian":
                                    if (!nodsButtons[i].tooltipText.Contains(currentQuests[myQuest].nameRus))
                                        nodsButtons[i].tooltipText += currentQuests[myQuest].nameRus + "\n";
                                    break;
                                case "Chinese":
                                    if (!nodsButtons[i].tooltipText.Contains(currentQuests[myQuest].nameChinese))
                                        nodsButtons[i].tooltipText += currentQuests[myQuest].nameChinese + "\n";
                                    break;
								case "French":
									if (!nodsButtons[i].tooltipText.Contains(currentQuests[myQuest].nameFr))
										nodsButtons[i].tooltipText += currentQuests[myQuest].nameFr + "\n";
									break;
								case "German":
									if (!nodsButtons[i].tooltipText.Contains(currentQuests[myQuest].nameGer))
										nodsButtons[i].tooltipText += currentQuests[myQuest].nameGer + "\n";
									break;
								case "Spanish":
									if (!nodsButtons[i].tooltipText.Contains(currentQuests[myQuest].nameSp))
										nodsButtons[i].tooltipText += currentQuests[myQuest].nameSp + "\n";
									break;
                            }

                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Undoes TakeQuest for the entry at list index questIndex, not a database id. It reopens the
    /// locked dialogue, closes the unlocked one, restores the offer effect and clears the target
    /// node's icon and tooltip. The node then gets a random regular event with a random text
    /// variation, and the change is saved.
    /// </summary>
    public void CancelQuest(int questIndex)
    {
        currentQuests[questIndex].npc.allDialogue[currentQuests[questIndex].lockedDialogue].availableYet = true;
        currentQuests[questIndex].npc.allDialogue[currentQuests[questIndex].unlockedDialogue].availableYet = false;
        currentQuests[questIndex].npc.questEffect.SetActive(true);
        currentQuests[questIndex].npc.questEffectDone.SetActive(false);
        nodsButtons[currentQuests[questIndex].nodNumber].questIcon.SetActive(false);
        nodsButtons[currentQuests[questIndex].nodNumber].tooltipText = string.Empty;
        List<BaseEvent> pool = new List<BaseEvent>();
        // The replacement pool comes from the regular event lists of the current language, not
        // from the quest event lists.
        switch (Localization.language)
        {
            case "English":
                pool = engEvents.eventsPool;
                break;
            case "Russian":
                pool = rusEvents.eventsPool;
                break;
            case "Chinese":
                pool = cnEvents.eventsPool;
                break;
			case "French":
				pool = frEvents.eventsPool;
				break;
			case "German":
				pool = geEvents.eventsPool;
				break;
			case "Spanish":
				pool = spEvents.eventsPool;
				break;
        }
        currentNods[currentQuests[questIndex].nodNumber].eventHere = pool[UnityEngine.Random.Range(0, pool.Count)];
        // The variation is drawn over the length of the chosen event's mainTexts, so it always
        // indexes one of that event's texts.
        currentNods[currentQuests[questIndex].nodNumber].eventHere.currentVariation = UnityEngine.Random.Range(0, currentNods[currentQuests[questIndex].nodNumber].eventHere.mainTexts.Length);

		// Clears hand-in markers at trade posts whose type matches a randomized station that has
		// the quest NPC active. Unlike CompleteQuest, this test reads activeSelf on the
		// ranomizedStations objects rather than the station seed.
		for (int i = 0; i < nodsButtons.Count; i++)
		{
			if (currentNods[i].type == NodType.TradePost)
			{
				for (int j = 0; j < ranomizedStations.Count; j++)
				{
					if (ranomizedStations[j].type == currentNods[i].stationType)
					{
						for (int k = 0; k < ranomizedStations[j].randomizableObjects.Length; k++)
						{
							if (ranomizedStations[j].randomizableObjects[k] == currentQuests[questIndex].npc.gameObject && ranomizedStations[j].randomizableObjects[k].activeSelf)
							{
								nodsButtons[i].questAnswerIcon.SetActive(false);
								nodsButtons[i].tooltipText = string.Empty;
							}
						}
					}
				}
			}
		}

		// Removed only after every earlier line has finished reading currentQuests[questIndex].
		currentQuests.RemoveAt(questIndex);

        // The quest has already been removed, so both the save and the refreshed quest UI see the
        // shortened list.
        SaveGame();
        InterfaceManager.instance.RefreshQuests();
    }

    //============ huge numbers of varaibles - quest migth be from any point of Nod network, and we have to refresh its' correct objects

    public void ReturnQuest(int questId)
    {
        // Hands in database quest questId: pays the reward, turns off the NPC's quest markers and
        // dialogue, and moves the quest into completedQuestsSaved.
        currentMoney += questsDatabase[questId].moneyRewards;
        // The reward was already added above, and each language branch only reports that same
        // amount. A language not listed shows no message, but the credits are still added.
        switch(Localization.language)
        {
            case "English":
                statusMessage.Add("+ " + questsDatabase[questId].moneyRewards + " credits.", Color.green, 1);
                statusMessage.transform.parent.GetComponent<AudioSource>().Play();
                break;
            case "Russian":
                statusMessage.Add("+ " + questsDatabase[questId].moneyRewards + " кредитов.", Color.green, 1);
                statusMessage.transform.parent.GetComponent<AudioSource>().Play();
                break;
            case "Chinese":
                statusMessage.Add("+ " + questsDatabase[questId].moneyRewards + " 个金币.", Color.green, 1);
                statusMessage.transform.parent.GetComponent<AudioSource>().Play();
                break;
			case "French":
				statusMessage.Add("+ " + questsDatabase[questId].moneyRewards + " credits.", Color.green, 1);
				statusMessage.transform.parent.GetComponent<AudioSource>().Play();
				break;
			case "German":
				statusMessage.Add("+ " + questsDatabase[questId].moneyRewards + " credits.", Color.green, 1);
				statusMessage.transform.parent.GetComponent<AudioSource>().Play();
				break;
			case "Spanish":
				statusMessage.Add("+ " + questsDatabase[questId].moneyRewards + " créditos.", Color.green, 1);
				statusMessage.transform.parent.GetComponent<AudioSource>().Play();
				break;
        }
        creditsLabel.text = currentMoney.ToString();
        // Closes the hand-in dialogue and hides both NPC quest effects. In Conquest mode
        // DelayBeforeCRest reopens the offer shortly afterward.
        questsDatabase[questId].npc.allDialogue[questsDatabase[questId].unlockedDialogue].availableYet = false;
        questsDatabase[questId].npc.questEffect.SetActive(false);
        questsDatabase[questId].npc.questEffectDone.SetActive(false);

        // Matches nodes by currentNods[i].stationType against stationType minus 1. A matching
        // node's markers are cleared if any randomized station, of any type, has the NPC active.
        for (int i = 0; i < nodsButtons.Count; i++)
        {
            if (currentNods[i].type == NodType.TradePost && currentNods[i].stationType == questsDatabase[questId].stationType - 1)
            {
                for (int j = 0; j < ranomizedStations.Count; j++)
                {
                    for (int k = 0; k < ranomizedStations[j].randomizableObjects.Length; k++)
                    {
                        if (ranomizedStations[j].randomizableObjects[k] == questsDatabase[questId].npc.gameObject && ranomizedStations[j].randomizableObjects[k].activeSelf)
                        {
                            nodsButtons[i].questAnswerIcon.SetActive(false);
                            nodsButtons[i].tooltipText = string.Empty;
                        }
                    }
                }
            }
        }

        // Only the first entry with a matching id is recorded in completedQuestsSaved and removed.
        // If none matches, nothing is recorded, but the reward above has still been paid.
        for (int i = 0; i < currentQuests.Count; i++)
        {
            if (currentQuests[i].id == questsDatabase[questId].id)
            {
				completedQuestsSaved.Add(questsDatabase[questId].id);
                currentQuests.RemoveAt(i);
                break;
            }
        }

        InterfaceManager.instance.RefreshQuests();
        SteamManager.Instance.GetAchievement(0);

        // In Conquest mode a handed-in quest is reset so it can be taken again.
        if (gameMode == GameMode.Conquest)
        {
            StartCoroutine(DelayBeforeCRest(questId));
        }
    }

    /// <summary>
    /// After 0.2 s, reopens the quest's locked dialogue and offer effect, counts one Conquest
    /// mission, and, if the player is in a station, replaces the weapon merchant's stock.
    /// </summary>
    IEnumerator DelayBeforeCRest(int questId)
    {
        yield return new WaitForSeconds(0.2f);

        questsDatabase[questId].npc.allDialogue[questsDatabase[questId].lockedDialogue].availableYet = true;
        questsDatabase[questId].npc.questEffect.SetActive(true);

        ConquestManager.instance.missionsCompleted++;

        if (inStation)
        {
            station.weaponMerchantassortiment = new List<InventoryItem>();

            // Random.Range(12, 15) is evaluated again on every loop test, so the loop stops the
            // first time i reaches a freshly drawn bound between 12 and 14, and the final item
            // count varies with those draws.
            for (int i = 0; i < UnityEngine.Random.Range(12, 15); i++)
            {
                InventoryItem item = instance.GetRandomItem(-1);
                instance.station.weaponMerchantassortiment.Add(item);
            }
        }
    }

    /// <summary>
    /// Ignored when the battle has already ended or when no character in it is still alive.
    /// Otherwise the battle restarts behind the black-screen fade.
    /// </summary>
    public void OnRestartBattle()
    {
        if (BattleManager.instance.ended) return;
        
        
        // Stays true on an empty character list, so a battle with no characters cannot be
        // restarted either.
        bool allAlliesAreDied = true;
        for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++)
        {
            if (!BattleManager.instance.currentCharacters[i].isDead)
            {
                allAlliesAreDied = false;
            }
        }

        if (allAlliesAreDied) return;

        StartCoroutine(restartBRoutine(true));
    }
 
    /// <summary>
    /// Rebuilds the current battle from the state saved in BattleManager. Control is removed, the
    /// camera is freed, the old battle is cleared after a 1 s fade, energy is restored from
    /// savedenergy, and the saved battle type, mission and enemy type are recreated.
    /// </summary>
    public IEnumerator restartBRoutine(bool blackScreen)
    {
        BattleManager.instance.haveControl = false;

        BattleManager.instance.FreeCamera();
        if (blackScreen)
        InterfaceManager.instance.blackScreen.PlayForward();

        yield return new WaitForSeconds(1);
        currentEnergy = BattleManager.instance.savedenergy;

        BattleManager.instance.ClearBattle();
        // These saved values are read after ClearBattle, so ClearBattle has to leave savedType,
        // currentMission and savedEnType in place.
        int type=BattleManager.instance.savedType;
        MissionType mission = BattleManager.instance.currentMission;
        EnemiesType enemiesType = BattleManager.instance.savedEnType;
        // Difficulty is set to 10 when the follower ship is within 100 units of the current node.
        // Farther away, currentDifficulty applies.
        if (Vector3.Distance(nodsButtons[currentPosition].transform.position, followerShip.position) > 100)
        {
            BattleManager.instance.difficulty = currentDifficulty;
        }
        else
        {
            BattleManager.instance.difficulty = 10;
        }
        // Types 1, 2, 7 and 9 use light 1 with skybox 1, type 4 uses light 4 with skybox 4, and
        // types 3, 6 and 8 use light 2 with skybox 0. Type 5 turns off all lights and clears the
        // skybox. All of these build a dungeon with the saved enemy type. Types 11 and 12 use
        // light 2 and skybox 2 against Police or PsiAnomaly, 13 to 15 fight PsiAnomaly with
        // lighting untouched, and 16 to 31 fight Bandits. Any other type starts nothing.
        switch (type)
        {
            case 1:
            case 2:
            case 9:
                for (int i = 0; i < lights.Length; i++)
                {
                    lights[i].SetActive(i == 1);
                }
                RenderSettings.skybox = skyboxes[1];
                GeneratedBattleManager.gInstance.CreateDungeon(squad.ToArray(), type, enemiesType, mission);
                break;
            case 4:
                for (int i = 0; i < lights.Length; i++)
                {
                    lights[i].SetActive(i == 4);
                }
                RenderSettings.skybox = skyboxes[4];
                GeneratedBattleManager.gInstance.CreateDungeon(squad.ToArray(), type, enemiesType, mission);
                break;
            case 3:
            case 6:
            case 8:
                for (int i = 0; i < lights.Length; i++)
                {
                    lights[i].SetActive(i == 2);
                }
                RenderSettings.skybox = skyboxes[0];
                GeneratedBattleManager.gInstance.CreateDungeon(squad.ToArray(), type, enemiesType, mission);
                break;
							
				case 7:
				for (int i = 0; i < lights.Length; i++)
				{
					lights[i].SetActive(i == 1);
				}
				RenderSettings.skybox = skyboxes[1];
				GeneratedBattleManager.gInstance.CreateDungeon(squad.ToArray(), type, enemiesType, mission);
				break;
		
			case 5:
                for (int i = 0; i < lights.Length; i++)
                {
                    lights[i].SetActive(false);
                }
                RenderSettings.skybox = null;
                GeneratedBattleManager.gInstance.CreateDungeon(squad.ToArray(), type, enemiesType, mission);
                break;
            case 11:
                for (int i = 0; i < lights.Length; i++)
                {
                    lights[i].SetActive(i == 2);
                }
                RenderSettings.skybox = skyboxes[2];
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.Police, mission);
                break;
                case 12:
                    for (int i = 0; i < lights.Length; i++)
                    {
                        lights[i].SetActive(i == 2);
                    }
                    RenderSettings.skybox = skyboxes[2];
                    BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.PsiAnomaly, mission);
                    break;
            case 13:
            case 14:
            case 15:
            BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.PsiAnomaly, mission);
            break;
            case 16:
            case 17:
            case 18:
            case 19:
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 25:
            case 26:
            case 27:
            case 28:
            case 29:
            case 30:
            case 31:
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.Bandits, mission);
                break;
        }
    }

    /// <summary>
    /// Resets the list's scroll position, opens panel 7 and rebuilds the rows.
    /// </summary>
    public void OnOpenRadarQuests()
    {
        radarQuestsParent.transform.localPosition = Vector3.zero;
        ActivatePanel(7);
        RefreshRadarQuests();
    }
    private void RefreshRadarQuests()
    {
        // Rows from the previous opening are destroyed first, so reopening the panel does not
        // duplicate them.
        for (int i = 0; i < createdRadarQuests.Count; i++)
        {
            Destroy(createdRadarQuests[i]);
        }
        createdRadarQuests.Clear();

        // The radius is 25, or 35 if any Radar system has addon1, plus 10 once research 4 is done.
        // Example: a radar addon plus that research give 45. Unlike GetMaxEnergy, the radar does
        // not need to be finished building to count.
        float questRange = 25;

        for (int i = 0; i < systems.Count; i++)
        {
            if (systems[i].type == ShipSystemType.Radar)
            {
                if (systems[i].addon1)
                {
                    questRange = 35;
                }
            }
        }

        if (ResearchManager.instance.researched[4])
        {
            questRange += 10;
        }

        List<int> ids = new List<int>();
        List<int> nods = new List<int>();

        // Collects NPCs from trade posts within range of the current node. An NPC qualifies when
        // its name contains "Quest", it is active under the station seed, and dialogue 0 or 4 is
        // available. Its quest id comes from dialogue 0, and each id is listed once even if
        // several stations offer it.
        for (int i = 0; i < currentNods.Count; i++)
        {
            if (currentNods[i].type == NodType.TradePost && Vector3.Distance(currentNods[currentPosition].coords, currentNods[i].coords) < questRange)
            {
                StationContentRandomization stationContent = nodsButtons[i].GetComponentInChildren<StationContentRandomization>();
                for (int j = 0; j < stationContent.randomizableObjects.Length; j++)
                {
                    if (stationContent.randomizableObjects[j].name.Contains("Quest") && stationContent.isObjectActive(stationContent.seed, j))
                    {
                        NPC npc = stationContent.randomizableObjects[j].GetComponent<NPC>();
                        if (npc.allDialogue[0].availableYet || npc.allDialogue[4].availableYet)

                            if (!ids.Contains(npc.allDialogue[0].quest))
                            {
                                ids.Add(npc.allDialogue[0].quest);
                                nods.Add(i);
                            }
                    }
                }
            }
        }

        for (int i = 0; i < ids.Count; i++)
        {
            // Rows are stacked 130 units apart starting at y = 133. Example: the third row, i = 2,
            // sits at 133 - 260 = -127.
            GameObject row = NGUITools.AddChild(radarQuestsParent, radarQuestsPrefab);
            row.transform.localPosition = new Vector3(0, 133 - i * 130, 0);
            row.SetActive(true);
            UILabel questNameLabel = row.transform.Find("name").GetComponent<UILabel>();
            UILabel questDescriptionLabel = row.transform.Find("description").GetComponent<UILabel>();
            UILabel rewardLabel = row.transform.Find("reward").GetComponent<UILabel>();
            // Reward and name labels are read from questsDatabase by quest id. The Russian branch
            // also uses the Russian description, and every other language uses the English one.
            rewardLabel.text = questsDatabase[ids[i]].moneyRewards.ToString();
            switch (Localization.language)
            {
                case "English":
                    questNameLabel.text = questsDatabase[ids[i]].name;
                    questDescriptionLabel.text = questsDatabase[ids[i]].description;
                    break;
                case "Russian":
                    questNameLabel.text = questsDatabase[ids[i]].nameRus;
                    questDescriptionLabel.text = questsDatabase[ids[i]].descriptionRus;
                    break;
                case "Chinese":
                    questNameLabel.text = questsDatabase[ids[i]].nameChinese;
                    questDescriptionLabel.text = questsDatabase[ids[i]].description;
                    break;
				case "French":
					questNameLabel.text = questsDatabase[ids[i]].nameFr;
					questDescriptionLabel.text = questsDatabase[ids[i]].description;
					break;
				case "German":
					questNameLabel.text = questsDatabase[ids[i]].nameGer;
					questDescriptionLabel.text = questsDatabase[ids[i]].description;
					break;
				case "Spanish":
					questNameLabel.text = questsDatabase[ids[i]].nameSp;
					questDescriptionLabel.text = questsDatabase[ids[i]].description;
					break;
            }
            // Each row is named after its quest id.
            row.name = ids[i].ToString();
            createdRadarQuests.Add(row);

            UILabel typeLabel = row.transform.Find("type").GetComponent<UILabel>();
            // Shows "!" when the NPC's dialogue 0 is available. Rows listed only because dialogue
            // 4 is available show "?".
            typeLabel.text = questsDatabase[ids[i]].npc.allDialogue[0].availableYet ? "!" : "?";
        }
    }
}
