/*
 * Runs the end of a battle and its per-turn checks. VictoryWindow turns leftover pickups into
 * rewards and reveals the results window step by step, ending with a star rating.
 * CheckForMissionEndTurn spawns waves, raises difficulty or declares victory based on mission type
 * and turn number. CheckBattleEvents may roll a random event for the location type and then
 * applies it. The methods share currentTurn, difficulty, currentEvent with its eventExecuted flag,
 * the cells grid, and the character and stage enemy lists. A nested DistanceCell caches a grid
 * distance to the chosen character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public partial class BattleManager : MonoBehaviour
{
    /// <summary>
    /// A coroutine that shows the victory screen. It waits 2 seconds, then settles rewards for
    /// pickups still on the map, clears the battle, and reveals the statistics rows and up to three
    /// stars with short pauses between them. The yields only pace the animation, so all rewards are
    /// applied before any result row appears.
    /// </summary>
    IEnumerator VictoryWindow()
    {
        // Set first, before any wait, so the flag is already up while the coroutine is paused in
        // its opening delays.
        victoryActivated = true;
        InterfaceManager.instance.portrait.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        victoryWindow.gameObject.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(1.5f);
        // A fresh list on each victory. A dead character is listed when it has no bleed left
        // (bleedAmount zero or below), or in any case when permadeath is on. A dead character
        // still bleeding without permadeath is left off.
        deadIds = new List<int>();
        for (int i = 0; i < currentCharacters.Count; i++)
        {
            if (currentCharacters[i].isDead)
            {
                if (currentCharacters[i].bleedAmount <= 0 || GameManager.instance.permadeath)
                {
                    deadIds.Add(currentCharacters[i].charact.id);
                }
            }
        }
        victoryLootLabel.text = string.Empty;
        // Read before ClearBattle runs further down, so it holds the number of enemies still on
        // the stage at the moment of victory. The kill ratio and the rating both use it.
        int enemiesLeft = stageEnemies.Count;
        // Loot crates, capsules, weapons and the other pickups found here were never collected
        // during the battle. Each one is rewarded at the end instead, and each one adds to
        // uncollectedBonuses.
        LootCrate[] lootCrates = FindObjectsOfType<LootCrate>();
        int uncollectedBonuses = lootCrates.Length;
        for (int i = 0; i < lootCrates.Length; i++)
        {
            // GetRandomItem(-1) supplies each item. It is appended to loot, and the name is always
            // read back from the last entry. If the language matches no case, the item is still
            // added but no line is written for it.
            loot.Add(GameManager.instance.GetRandomItem(-1));
            switch (loot[loot.Count-1].type)
            {
                case GameManager.InvItemType.weapon:
                    switch (Localization.language)
                    {
                        case "English":
                            victoryLootLabel.text += "\n" + Character.weaponsData[loot[loot.Count - 1].dataId].name;
                            break;
                        case "Russian":
                            victoryLootLabel.text += "\n" + Character.weaponsData[loot[loot.Count - 1].dataId].rusName;
                            break;
                        case "French":
                            victoryLootLabel.text += "\n" + Character.weaponsData[loot[loot.Count - 1].dataId].frenchName;
                            break;
                        case "German":
                            victoryLootLabel.text += "\n" + Character.weaponsData[loot[loot.Count - 1].dataId].germanName;
                            break;
                        case "Chinese":
                            victoryLootLabel.text += "\n" + Character.weaponsData[loot[loot.Count - 1].dataId].chinesename;
                            break;
                        case "Spanish":
                            victoryLootLabel.text += "\n" + Character.weaponsData[loot[loot.Count - 1].dataId].spanishName;
                            break;
                    }
                    break;
                case GameManager.InvItemType.armor:
                    // Armor names come from GetArmor with the item's id, helmet flag and
                    // archetype, and are used as they are, with no switch on language.
                    victoryLootLabel.text += "\n" + Character.GetArmor(loot[loot.Count - 1].dataId, loot[loot.Count-1].isHelmet, loot[loot.Count-1].armorArchetype).name;
                    break;
                case GameManager.InvItemType.secondaryEquip:
                    switch (Localization.language)
                    {
                        case "English":
                            victoryLootLabel.text += "\n" + GameManager.instance.equipmentNames[loot[loot.Count - 1].dataId];
                            break;
                        case "Russian":
                            victoryLootLabel.text += "\n" + GameManager.instance.equipmentNamesRus[loot[loot.Count - 1].dataId];
                            break;
                        case "French":
                            victoryLootLabel.text += "\n" + GameManager.instance.equipmentNamesFr[loot[loot.Count - 1].dataId];
                            break;
                        case "German":
                            victoryLootLabel.text += "\n" + GameManager.instance.equipmentNamesGer[loot[loot.Count - 1].dataId];
                            break;
                        case "Chinese":
                            victoryLootLabel.text += "\n" + GameManager.instance.equipmentNamesCN[loot[loot.Count - 1].dataId];
                            break;
                        case "Spanish":
                            victoryLootLabel.text += "\n" + GameManager.instance.equipmentNamesSP[loot[loot.Count - 1].dataId];
                            break;
                    }
                    break;
            }
            // A 25% roll per crate adds a second random item, labelled the same way. A crate
            // therefore yields one or two items.
            if (Random.Range(0f, 100f) < 25f)
            {
                loot.Add(GameManager.instance.GetRandomItem(-1));
                switch (loot[loot.Count - 1].type)
                {
                    case GameManager.InvItemType.weapon:
                        switch (Localization.language)
                        {
                            case "English":
                                victoryLootLabel.text += "\n" + Character.weaponsData[loot[loot.Count - 1].dataId].name;
                                break;
                            case "Russian":
                                victoryLootLabel.text += "\n" + Character.weaponsData[loot[loot.Count - 1].dataId].rusName;
                                break;
                            case "French":
                                victoryLootLabel.text += "\n" + Character.weaponsData[loot[loot.Count - 1].dataId].frenchName;
                                break;
                            case "German":
                                victoryLootLabel.text += "\n" + Character.weaponsData[loot[loot.Count - 1].dataId].germanName;
                                break;
                            case "Chinese":
                                victoryLootLabel.text += "\n" + Character.weaponsData[loot[loot.Count - 1].dataId].chinesename;
                                break;
                            case "Spanish":
                                victoryLootLabel.text += "\n" + Character.weaponsData[loot[loot.Count - 1].dataId].spanishName;
                                break;
                        }
                        break;
                    case GameManager.InvItemType.armor:
                        victoryLootLabel.text += "\n" + Character.GetArmor(loot[loot.Count - 1].dataId, loot[loot.Count - 1].isHelmet, loot[loot.Count - 1].armorArchetype).name;
                        break;
                    case GameManager.InvItemType.secondaryEquip:
                        switch (Localization.language)
                        {
                            case "English":
                                victoryLootLabel.text += "\n" + GameManager.instance.equipmentNames[loot[loot.Count - 1].dataId];
                                break;
                            case "Russian":
                                victoryLootLabel.text += "\n" + GameManager.instance.equipmentNamesRus[loot[loot.Count - 1].dataId];
                                break;
                            case "French":
                                victoryLootLabel.text += "\n" + GameManager.instance.equipmentNamesFr[loot[loot.Count - 1].dataId];
                                break;
                            case "German":
                                victoryLootLabel.text += "\n" + GameManager.instance.equipmentNamesGer[loot[loot.Count - 1].dataId];
                                break;
                            case "Chinese":
                                victoryLootLabel.text += "\n" + GameManager.instance.equipmentNamesCN[loot[loot.Count - 1].dataId];
                                break;
                            case "Spanish":
                                victoryLootLabel.text += "\n" + GameManager.instance.equipmentNamesSP[loot[loot.Count - 1].dataId];
                                break;
                        }
                        break;
                }
            }
        }
        // Healing capsules and one-time weapons are counted into uncollectedBonuses here but add
        // no reward lines.
        HealingCapsule[] healingCapsules = FindObjectsOfType<HealingCapsule>();
        uncollectedBonuses += healingCapsules.Length;
        OneTimeWeapon[] oneTimeWeapons = FindObjectsOfType<OneTimeWeapon>();
        uncollectedBonuses += oneTimeWeapons.Length;
        MoneyCrate[] moneyCrates = FindObjectsOfType<MoneyCrate>();
        uncollectedBonuses += moneyCrates.Length;
        for (int i = 0; i < moneyCrates.Length; i++)
        {
            // The int overload of Random.Range excludes its upper bound, so each money crate gives
            // 20 to 39 credits. The credits label is refreshed after each crate.
            int money = Random.Range(20, 40);
            GameManager.instance.currentMoney += money;
            GameManager.instance.creditsLabel.text = GameManager.instance.currentMoney.ToString();
            switch (Localization.language)
            {
                case "English":
                    victoryLootLabel.text += "\n+" + money + " credits";
                    break;
                case "Russian":
                    victoryLootLabel.text += "\n+" + money + " кредитов";
                    break;
                case "French":
                    victoryLootLabel.text += "\n+" + money + " credits";
                    break;
                case "German":
                    victoryLootLabel.text += "\n+" + money + " credits";
                    break;
                case "Chinese":
                    victoryLootLabel.text += "\n+" + money + " 个金币";
                    break;
                case "Spanish":
                    victoryLootLabel.text += "\n+" + money + " créditos";
                    break;
            }
            
        }
        DataTerminal[] dataTerminals = FindObjectsOfType<DataTerminal>();
        uncollectedBonuses += dataTerminals.Length;
        for(int i = 0; i < dataTerminals.Length; i++)
        {
            // Each data terminal adds 25 to 59 to addedExp. The upper bound is excluded.
            int exp = Random.Range(25, 60);
            addedExp += exp;
            switch (Localization.language)
            {
                case "English":
                    victoryLootLabel.text += "\n+" + exp + " experience";
                    break;
                case "Russian":
                    victoryLootLabel.text += "\n+" + exp + " опыта";
                    break;
                case "French":
                    victoryLootLabel.text += "\n+" + exp + " expérience";
                    break;
                case "German":
                    victoryLootLabel.text += "\n+" + exp + " erfahrung";
                    break;
                case "Chinese":
                    victoryLootLabel.text += "\n+" + exp + " 经验";
                    break;
                case "Spanish":
                    victoryLootLabel.text += "\n+" + exp + " experiencia";
                    break;
            }
        }
        BonusBattery[] bonusBatteries = FindObjectsOfType<BonusBattery>();
        uncollectedBonuses += bonusBatteries.Length;
        for (int i = 0; i < bonusBatteries.Length; i++)
        {
            // Each battery gives 6 to 11 energy, capped at GetMaxEnergy. For example, with 95
            // energy, a max of 100 and a roll of 8, energy becomes min(103, 100) = 100. The label
            // still shows the rolled 8.
            int energy = Random.Range(6, 12);
            GameManager.instance.currentEnergy = Mathf.Min(GameManager.instance.currentEnergy + energy, GameManager.instance.GetMaxEnergy());
            GameManager.instance.energyLabel.text = GameManager.instance.currentEnergy + "/" + GameManager.instance.GetMaxEnergy();
            switch (Localization.language)
            {
                case "English":
                    victoryLootLabel.text += "\n+" + energy  + " ship energy";
                    break;
                case "Russian":
                    victoryLootLabel.text += "\n+" + energy + " энергии корабля";
                    break;
                case "French":
                    victoryLootLabel.text += "\n+" + energy + " énergie de vaisseau spatial";
                    break;
                case "German":
                    victoryLootLabel.text += "\n+" + energy + " Raumschiffenergie";
                    break;
                case "Chinese":
                    victoryLootLabel.text += "\n+" + energy + " 船舶能源";
                    break;
                case "Spanish":
                    victoryLootLabel.text += "\n+" + energy + " nave de energía";
                    break;
            }
        }
        // Runs only after every leftover pickup has been found and rewarded, so the
        // FindObjectsOfType calls above still see them.
        ClearBattle();
        GameManager.instance.battlesWon++;
        blackScreen.PlayForward();
        victoryWindow.PlayForward();
        // Every result row and star is hidden before the window animates in, and each is then
        // switched on one at a time below.
        for(int i = 0; i < victoryActivationObjects.Length; i++)
        {
            victoryActivationObjects[i].SetActive(false);
        }
        for(int i = 0; i < victoryStars.Length; i++)
        {
            victoryStars[i].SetActive(false);
        }
        yield return new WaitForSeconds(1f);
        AudioSource tickSound = victoryActivationObjects[0].GetComponent<AudioSource>();
        victoryActivationObjects[0].SetActive(true);
        // Shows kills against the total. For example, 7 killed with 2 left reads "7/9".
        victoryEnKilled.text = enKilledThisBattle + "/" + (enKilledThisBattle + enemiesLeft);
        tickSound.Play();
        yield return new WaitForSeconds(0.25f);
        victoryActivationObjects[2].SetActive(true);
        victoryDamRec.text = (damageReceivedThisBattle).ToString();
        tickSound.Play();
        yield return new WaitForSeconds(0.25f);
        tickSound.Play();
        yield return new WaitForSeconds(0.4f);
        victoryActivationObjects[3].SetActive(true);
        tickSound.Play();
        // The rating starts at 2 and gains one point for taking under 100 damage and one for
        // clearing every enemy. It ranges from 2 to 4.
        int rating = 2;
        if (damageReceivedThisBattle < 100)
            rating++;
        if (enemiesLeft == 0)
            rating++;
        yield return new WaitForSeconds(0.25f);
        victoryActivationObjects[4].SetActive(true);
        // The first star is shown with no rating check. Every star's pop plays the AudioSource on
        // victoryActivationObjects[4].
        victoryStars[0].SetActive(true);
        victoryActivationObjects[4].GetComponent<TweenScale>().PlayForward();
        victoryActivationObjects[4].GetComponent<TweenRotation>().PlayForward();
        victoryActivationObjects[4].GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(0.25f);
        victoryActivationObjects[5].SetActive(true);
        // Each star's slot object is switched on either way, but the star itself and its tweens
        // appear only when the rating reaches the threshold.
        if (rating >= 2)
        {
            victoryStars[1].SetActive(true);
            victoryActivationObjects[5].GetComponent<TweenScale>().PlayForward();
            victoryActivationObjects[5].GetComponent<TweenRotation>().PlayForward();
            victoryActivationObjects[4].GetComponent<AudioSource>().Play();
        } else
        {
            victoryStars[1].SetActive(false);
        }
        yield return new WaitForSeconds(0.25f);
        victoryActivationObjects[6].SetActive(true);
        // The third star needs a rating of 3 or more, so one of the two bonuses is enough. For
        // example, 80 damage with 2 enemies left gives 2 + 1 = 3, and the star shows.
        if (rating >= 3)
        {
            victoryStars[2].SetActive(true);
            victoryActivationObjects[6].GetComponent<TweenScale>().PlayForward();
            victoryActivationObjects[6].GetComponent<TweenRotation>().PlayForward();
            victoryActivationObjects[4].GetComponent<AudioSource>().Play();
        }
        else
        {
            victoryStars[2].SetActive(false);
        }
    }

    /// <summary>
    /// Passes straight to the level object at index id in levelObjects. There is no bounds check,
    /// so id must be a valid index.
    /// </summary>
    public void UseObject(int id)
    {
        levelObjects[id].Use();
    }

    /// <summary>
    /// Evaluates mission rules for the current turn. Only Defense can call Victory here. The other
    /// missions spawn enemies, refresh objectives or scale difficulty.
    /// </summary>
    private void CheckForMissionEndTurn()
    {
        switch (currentMission)
        {
            case MissionType.KillEveryone:
                break;
            case MissionType.Defense:
                // Defense waves come on turns 2 and 4, and on turn 6 only when difficulty is above
                // 2. Turns 0 to 7 never end the mission.
                switch (currentTurn)
                {
                    case 2:
                    case 4:
                        GeneratedBattleManager.gInstance.SpawnEnemies(savedEnType);
                        UpdateCurrentObjectives();
                        InterfaceManager.instance.effectAppliedPopup.Add("New wave spawned!", Color.white, 1);
                        break;
                    case 6:
                        if(difficulty > 2)
                        {
                            GeneratedBattleManager.gInstance.SpawnEnemies(savedEnType);
                            UpdateCurrentObjectives();
                            InterfaceManager.instance.effectAppliedPopup.Add("New wave spawned!", Color.white, 1);
                        }
                        break;
                    // Turns listed here do nothing, which keeps them out of the default branch and
                    // its victory check.
                    case 0:
                    case 1:
                    case 3:
                    case 5:
                    case 7:
                        break;
                    // Reached on turn 8 and later (or a negative turn). The mission is won on the
                    // first such check that finds no stage enemies left.
                    default:
                        if(stageEnemies.Count == 0)
                        {
                            Victory();
                        }
                        break;
                }
                
                break;
            case MissionType.SavePeople:
            case MissionType.InteractWithCrates:
            case MissionType.DestroyObject:
                // Reinforcements arrive on turns 4, 9, 14 and so on, whenever the turn leaves
                // remainder 4 after division by 5. The objectives are refreshed every turn
                // regardless.
                if(Mathf.Repeat(currentTurn, 5) == 4)
                {
                    GeneratedBattleManager.gInstance.SpawnEnemies(savedEnType);
                    InterfaceManager.instance.effectAppliedPopup.Add("reinforcements spawned!", Color.white, 1);
                }
                UpdateCurrentObjectives();
                break;
            case MissionType.Survival:
                // Survival resets difficulty to 1.7 on turn 1. Because turn 1 is odd, the branch
                // below then raises it to 2.0, and each later odd turn adds another 0.3 (2.3 on
                // turn 3).
                if (currentTurn == 1)
                {
                    difficulty = 1.7f;
                    GameManager.instance.currentDifficulty = 1.7f;
                }
                if (currentTurn >= 1 && Mathf.Repeat(currentTurn, 2) == 1)
                {
                    // The int overload of Random.Range picks one of the first five EnemiesType
                    // values, 0 to 4. Survival ignores savedEnType.
                    EnemiesType enemyType = (EnemiesType)Random.Range(0, 5);
                    difficulty += 0.3f;
                    GameManager.instance.currentDifficulty += 0.3f;
                    GeneratedBattleManager.gInstance.SpawnEnemies(enemyType);
                    // Achievements 4 and 5 fire on reaching turns 11 and 21. Both are odd, so they
                    // fall inside this spawning branch.
                    switch (currentTurn)
                    {
                        case 11:
                            SteamManager.Instance.GetAchievement(4);
                            break;
                        case 21:
                            SteamManager.Instance.GetAchievement(5);
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// With no event active, this may choose one and then calls itself so the new event takes
    /// effect in the same call. Solar flare, seismic activity and space anomaly act again on every
    /// call. The other events guard their one-time spawn with eventExecuted.
    /// </summary>
    private void CheckBattleEvents()
    {
        switch (currentEvent)
        {
            case BattleEvent.None:
                // An event needs difficulty of at least 1.2, turn 3 or later, a roll of 15 or less
                // out of 100, and a savedType from 1 to 10.
                if (difficulty >= 1.2f && currentTurn > 2 && Random.Range(0f, 100f) <= 15 && savedType > 0 && savedType < 11)
                {
                    List<BattleEvent> possibleBattleEvents = new List<BattleEvent>();
                    // The event pool depends on savedType. Type 8 returns at once, and type 10
                    // leaves the pool empty, so neither ever gets an event.
                    switch (savedType)
                    {
                        case 1:
                        case 2:
                        case 4:
                        case 9:
                            possibleBattleEvents.Add(BattleEvent.AncientArtifact);
                            possibleBattleEvents.Add(BattleEvent.PoisonousCloud);
                            possibleBattleEvents.Add(BattleEvent.SeismicActivity);
                            possibleBattleEvents.Add(BattleEvent.WildFauna);
                            break;
                        case 3:
                            possibleBattleEvents.Add(BattleEvent.TerroristAttack);
                            possibleBattleEvents.Add(BattleEvent.AncientArtifact);
                            possibleBattleEvents.Add(BattleEvent.SolarFlare);
                            possibleBattleEvents.Add(BattleEvent.Militia);
                            break;
                        case 5:
                        case 7:
                            possibleBattleEvents.Add(BattleEvent.AncientArtifact);
                            possibleBattleEvents.Add(BattleEvent.SeismicActivity);
                            break;
                        case 6:
                            possibleBattleEvents.Add(BattleEvent.AncientArtifact);
                            possibleBattleEvents.Add(BattleEvent.SolarFlare);
                            possibleBattleEvents.Add(BattleEvent.ShipDefenseSystems);
                            possibleBattleEvents.Add(BattleEvent.SpaceAnomaly);
                            break;
                        case 8:
                            return;
                        case 10:
                            break;
                    }
                    if (possibleBattleEvents.Count == 0)
                        return;
                    // The int Random.Range excludes its upper bound, so every entry in the pool is
                    // equally likely.
                    currentEvent = possibleBattleEvents[Random.Range(0, possibleBattleEvents.Count)];
                    // Event names and descriptions are indexed by the enum value of currentEvent.
                    // French and German show a name with an empty description.
                    switch (Localization.language)
                    {
                        case "English":
                            battleEventName.text = battleEventsNames[(int)currentEvent];
                            battleEventDescription.text = battleEventsDescriptions[(int)currentEvent];
                            break;
                        case "Russian":
                            battleEventName.text = battleEventsNamesRus[(int)currentEvent];
                            battleEventDescription.text = battleEventsDescriptionsRus[(int)currentEvent];
                            break;
                        case "French":
                            battleEventName.text = battleEventsNamesFr[(int)currentEvent];
                            battleEventDescription.text = string.Empty;
                            break;
                        case "German":
                            battleEventName.text = battleEventsNamesGer[(int)currentEvent];
                            battleEventDescription.text = string.Empty;
                            break;
                        case "Chinese":
                            battleEventName.text = battleEventsNamesCN[(int)currentEvent];
                            battleEventDescription.text = battleEventsDescriptionsCN[(int)currentEvent];
                            break;
                        case "Spanish":
                            battleEventName.text = battleEventsNamesSp[(int)currentEvent];
                            battleEventDescription.text = battleEventsDescriptionsSp[(int)currentEvent];
                            break;
                    }
                    battleEventTexture.mainTexture = battleEventsPreviews[(int)currentEvent];
                    battleEventWindow.PlayForward();
                    // Cleared so that the chosen event's one-time spawn runs in the recursive call
                    // below.
                    eventExecuted = false;
                    // currentEvent is no longer None at this point, so the recursion goes straight
                    // to the event's own case and goes no deeper.
                    CheckBattleEvents();//call self
                }
                break;
            // Places neutralEventObjects[0] once on every EventSpawn-tagged object, as a child of
            // the generator root.
            case BattleEvent.ShipDefenseSystems:
                if (!eventExecuted)
                {
                    eventExecuted = true;
                    GameObject[] spawns = GameObject.FindGameObjectsWithTag("EventSpawn");
                    if (spawns.Length > 0)
                    {
                        for(int i= 0; i < spawns.Length; i++)
                        {
                            Instantiate(neutralEventObjects[0], spawns[i].transform.position,Quaternion.identity,GeneratedBattleManager.gInstance.generator.Root.transform);
                        }
                    }
                }
                break;
            // Runs on every call. It drops a flare object at one random EventSpawn, and each
            // character and enemy has a 25% chance to take 3 to 5 damage and gain a 2-turn Burning
            // effect doing 3 per turn.
            case BattleEvent.SolarFlare:
                GameObject[] zones = GameObject.FindGameObjectsWithTag("EventSpawn");
                if (zones.Length > 0)
                {
                    Instantiate(neutralEventObjects[1], zones[Random.Range(0, zones.Length)].transform.position, Quaternion.identity);
                }
                for(int i = 0; i < currentCharacters.Count; i++)
                {
                    if (Random.Range(0f, 100f) < 25)
                    {
                        currentCharacters[i].Damage(Random.Range(3, 6), null);
                        // The burn glow is parented to the unit and attached to the effect as
                        // associatedSpecEffect.
                        GameObject burnGlow = Instantiate(neutralEventObjects[7], currentCharacters[i].currentCell.worldPosition + new Vector3(0, 1, 0), Quaternion.identity, currentCharacters[i].transform);
                        Effect burning = new Effect();
                        burning.duration = 2;
                        burning.damageOnTurn = 3;
                        burning.name = "Burning";
                        burning.associatedSpecEffect = burnGlow;
                        currentCharacters[i].AddEffect(burning);
                    }
                }
                for (int i = 0; i < stageEnemies.Count; i++)
                {
                    if (Random.Range(0f, 100f) < 25)
                    {
                        GameObject burnGlow = Instantiate(neutralEventObjects[7], stageEnemies[i].currentCell.worldPosition + new Vector3(0, 1, 0), Quaternion.identity, stageEnemies[i].tr);
                        Effect burning = new Effect();
                        burning.duration = 2;
                        burning.damageOnTurn = 3;
                        burning.name = "Burning";
                        burning.associatedSpecEffect = burnGlow;
                        stageEnemies[i].AddEffect(burning);
                        stageEnemies[i].Damage(Random.Range(3, 6), null);
                    }
                }
                break;
            // Runs on every call. Each unit has a 25% chance to be Dizzy for 1 turn, with accuracy
            // -30 and speed -2. A fresh Effect is built for each unit, so no two units share one.
            case BattleEvent.SeismicActivity:
                for (int i = 0; i < currentCharacters.Count; i++)
                {
                    if (Random.Range(0f, 100f) < 25)
                    {
                        Effect dizzy = new Effect();
                        dizzy.duration = 1;
                        dizzy.accuracyAdd = -30;
                        dizzy.name = "Dizzy";
                        dizzy.speedAdd = -2;
                        currentCharacters[i].AddEffect(dizzy);
                    }
                }
                for (int i = 0; i < stageEnemies.Count; i++)
                {
                    if (Random.Range(0f, 100f) < 25)
                    {
                        Effect dizzy = new Effect();
                        dizzy.duration = 1;
                        dizzy.accuracyAdd = -30;
                        dizzy.name = "Dizzy";
                        dizzy.speedAdd = -2;
                        stageEnemies[i].AddEffect(dizzy);
                    }
                }
                break;
            // Places neutralEventObjects[2] once on every EventSpawn.
            case BattleEvent.WildFauna:
                if (!eventExecuted)
                {
                    eventExecuted = true;
                    GameObject[] spawns = GameObject.FindGameObjectsWithTag("EventSpawn");
                    for (int i = 0; i < spawns.Length; i++)
                    {
                        Instantiate(neutralEventObjects[2], spawns[i].transform.position, Quaternion.identity, GeneratedBattleManager.gInstance.generator.Root.transform);
                    }
                }
                break;
            // Places neutralEventObjects[3] once on every EventSpawn.
            case BattleEvent.TerroristAttack:
                if (!eventExecuted)
                {
                    eventExecuted = true;
                    GameObject[] spawns = GameObject.FindGameObjectsWithTag("EventSpawn");
                    for (int i = 0; i < spawns.Length; i++)
                    {
                        Instantiate(neutralEventObjects[3], spawns[i].transform.position, Quaternion.identity, GeneratedBattleManager.gInstance.generator.Root.transform);
                    }
                }
                break;
            case BattleEvent.Militia:
                if (!eventExecuted)
                {
                    eventExecuted = true;
                    GameObject[] spawns = GameObject.FindGameObjectsWithTag("EventSpawn");
                    for (int i = 0; i < spawns.Length; i++)
                    {
                        // Below difficulty 1.5, one militia unit appears on each spawn point. At
                        // higher difficulty, a small group is scattered on walkable cells around
                        // each point.
                        if(difficulty < 1.5f)
                            Instantiate(neutralEventObjects[4], spawns[i].transform.position, Quaternion.identity, GeneratedBattleManager.gInstance.generator.Root.transform);
                        else
                        {
                            List<Cell> possibleCells = new List<Cell>();
                            Cell spawnCell = GetCell(spawns[i].transform.position);
                            // Scans the 7 by 7 square from -3 to +3 around the spawn cell. The ">
                            // 0" checks leave out row and column 0 of the grid, and only content
                            // is checked, not unit.
                            for (int x = -3; x < 4; x++)
                                for (int y = -3; y < 4; y++)
                                {
                                    if (spawnCell.x + x > 0 && spawnCell.x + x < cells.GetLength(0) && spawnCell.y + y > 0 && spawnCell.y + y < cells.GetLength(1))
                                        if (cells[spawnCell.x + x, spawnCell.y + y].content == CellContent.Walkable)
                                        {
                                            possibleCells.Add(cells[spawnCell.x + x, spawnCell.y + y]);
                                        }
                                }
                            // Random.Range(2,4) is rolled again at each loop test. Passes 0 and 1
                            // always run, and pass 2 runs only if that roll gives 3, so each spawn
                            // point gets 2 or 3 militia, or fewer if cells run out.
                            for(int x = 0; x < Random.Range(2,4); x++)
                            {
                                if (possibleCells.Count > 0)
                                {
                                    int pick = Random.Range(0, possibleCells.Count);
                                    GameObject militia = Instantiate(neutralEventObjects[4], possibleCells[pick].worldPosition, Quaternion.identity, GeneratedBattleManager.gInstance.generator.Root.transform);
                                    // Removing the chosen cell keeps two militia from landing on
                                    // the same cell.
                                    possibleCells.RemoveAt(pick);
                                }
                            }
                        }
                    }
                }
                break;
            // Drops neutralEventObjects[5] once, 10 units above a random EventSpawn, turned -90
            // degrees about X.
            case BattleEvent.AncientArtifact:
                if (!eventExecuted)
                {
                    eventExecuted = true;
                    GameObject[] artifactZones = GameObject.FindGameObjectsWithTag("EventSpawn");
                    if (artifactZones.Length > 0)
                    {
                        Instantiate(neutralEventObjects[5], artifactZones[Random.Range(0, artifactZones.Length)].transform.position + new Vector3(0, 10, 0), Quaternion.Euler(-90,0,0));
                    }
                }
                break;
            // Places neutralEventObjects[6] once, at one random EventSpawn.
            case BattleEvent.PoisonousCloud:
                if (!eventExecuted)
                {
                    eventExecuted = true;
                    GameObject[] cloudZones = GameObject.FindGameObjectsWithTag("EventSpawn");
                    if (cloudZones.Length > 0)
                    {
                        Instantiate(neutralEventObjects[6], cloudZones[Random.Range(0, cloudZones.Length)].transform.position,Quaternion.identity);
                    }
                }
                break;
            // Runs on every call. Each character, and then each enemy, has a 15% chance to
            // teleport to a random free walkable cell within 10 cells on each axis of where it
            // stands.
            case BattleEvent.SpaceAnomaly:
                for (int i = 0; i < currentCharacters.Count; i++)
                {
                    if (Random.Range(0f, 100f) < 15)
                    {
                        List<Cell> possibleCells = new List<Cell>();
                        // The 21 by 21 square runs from -10 to +10. The "> 0" bounds checks leave
                        // out row and column 0, and occupied cells are skipped.
                        for (int x = -10; x < 11; x++)
                            for (int y = -10; y < 11; y++)
                            {
                                if (currentCharacters[i].currentCell.x + x > 0 && currentCharacters[i].currentCell.x + x < cells.GetLength(0) && currentCharacters[i].currentCell.y + y > 0 && currentCharacters[i].currentCell.y + y < cells.GetLength(1))
                                    if (cells[currentCharacters[i].currentCell.x + x, currentCharacters[i].currentCell.y + y].content == CellContent.Walkable && cells[currentCharacters[i].currentCell.x + x, currentCharacters[i].currentCell.y + y].unit == null)
                                    {
                                        possibleCells.Add(cells[currentCharacters[i].currentCell.x + x, currentCharacters[i].currentCell.y + y]);
                                    }
                            }
                        // As with enemies, only free cells are picked, and the character stays put
                        // when none is found.
                        if (possibleCells.Count == 0)
                            continue;
                        Cell destination = possibleCells[Random.Range(0, possibleCells.Count)];
                        // Flashes appear at both the old and the new cell, each made visible with
                        // SetActive(true).
                        GameObject teleportFlash = Instantiate(interfaceEffects[9], currentCharacters[i].currentCell.worldPosition + new Vector3(0, 0.5f, 0), Quaternion.identity);
                        teleportFlash.SetActive(true);
                        teleportFlash = Instantiate(interfaceEffects[9], destination.worldPosition + new Vector3(0, 0.5f, 0), Quaternion.identity);
                        teleportFlash.SetActive(true);
                        currentCharacters[i].transform.position = destination.worldPosition;
                        // The old cell is cleared through currentCell before currentCell is
                        // reassigned. In the other order the unit would lose its link to the old
                        // cell, which would stay marked as occupied.
                        currentCharacters[i].currentCell.unit = null;
                        currentCharacters[i].currentCell.content = CellContent.Walkable;
                        destination.content = CellContent.Character;
                        destination.unit = currentCharacters[i];
                        currentCharacters[i].currentCell = destination;
                        // The character's path is cleared, since any stored path started from the
                        // cell it just left.
                        currentCharacters[i].NullifyPath();
                        GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.interfaceSounds[8]);
                    }
                }
                for (int i = 0; i < stageEnemies.Count; i++)
                {
                    if (Random.Range(0f, 100f) < 15)
                    {
                        List<Cell> possibleCells = new List<Cell>();
                        for (int x = -10; x < 11; x++)
                            for (int y = -10; y < 11; y++)
                            {
                                if (stageEnemies[i].currentCell.x + x > 0 && stageEnemies[i].currentCell.x + x < cells.GetLength(0) && stageEnemies[i].currentCell.y + y > 0 && stageEnemies[i].currentCell.y + y < cells.GetLength(1))
                                    if (cells[stageEnemies[i].currentCell.x + x, stageEnemies[i].currentCell.y + y].content == CellContent.Walkable && cells[stageEnemies[i].currentCell.x + x, stageEnemies[i].currentCell.y + y].unit == null)
                                    {
                                        possibleCells.Add(cells[stageEnemies[i].currentCell.x + x, stageEnemies[i].currentCell.y + y]);
                                    }
                            }
                        if (possibleCells.Count > 0)
                        {
                            Cell destination = possibleCells[Random.Range(0, possibleCells.Count)];
                            GameObject teleportFlash = Instantiate(interfaceEffects[9], stageEnemies[i].currentCell.worldPosition + new Vector3(0, 0.5f, 0), Quaternion.identity);
                            teleportFlash.SetActive(true);
                            teleportFlash = Instantiate(interfaceEffects[9], destination.worldPosition + new Vector3(0, 0.5f, 0), Quaternion.identity);
                            teleportFlash.SetActive(true);
                            stageEnemies[i].transform.position = destination.worldPosition;
                            stageEnemies[i].currentCell.unit = null;
                            stageEnemies[i].currentCell.content = CellContent.Walkable;
                            // Enemies follow the same steps but mark the cell as Enemy, and no
                            // path is cleared for them.
                            destination.content = CellContent.Enemy;
                            destination.unit = stageEnemies[i];
                            stageEnemies[i].currentCell = destination;
                            GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.interfaceSounds[8]);
                        }
                    }
                }
                break;
        }
    }
    public partial class DistanceCell
    {
        /// <summary>
        /// Grid coordinates of this cell, compared with the chosen character's cell.
        /// </summary>
        public int x, y;
        /// <summary>
        /// The value -1 means "not computed yet"; a real distance is never negative.
        /// </summary>
        float savedDist = -1;
        float savedProfDist = -1;
        float savedHDist = -1;
        /// <summary>
        /// Straight-line Euclidean distance in cells from this cell to
        /// BattleManager.instance.chosenCharacter's current cell. For example, (3,4) against a
        /// character at (0,0) gives 5.
        /// </summary>
        public float distance
        {
            get
            {
                // The distance is computed on the first read only and then returned from
                // savedDist. If the chosen character later moves or changes, this instance keeps
                // returning the old value.
                if (savedDist < 0)
                {
                    float dist = Vector2.Distance(new Vector2(x, y), new Vector2(BattleManager.instance.chosenCharacter.currentCell.x, BattleManager.instance.chosenCharacter.currentCell.y));
                    savedDist = dist;
                    return dist;
                }
                else
                {
                    return savedDist;
                }
            }
        }
    }
}
