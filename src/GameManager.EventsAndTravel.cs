/*
 * Lays out events across the star map and carries out a single move on it. AssignEvents fills each
 * node's eventHere from the current language's event pool, using weighted lists for nodes near
 * faction centres and a baseChance draw for the rest, and spawns station content on trade posts.
 * OnNodeButtonClick checks a clicked node and starts TravelRoutine, or hands the move to
 * ConquestManager. TravelRoutine animates the move and calls PassTime to advance one turn of
 * energy, construction and pursuer movement. It then resolves the destination by node type, or
 * applies damage or a pursuer event when the pursuer is within 100 units. The steps share state
 * through currentPosition, inAction, inBlackHole, inStation and currentEnergy.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Gives an event to every Normal node except the one the ship occupies, spawns station content
    /// on TradePost nodes and sets the ending event on Exit nodes. It reads Localization.language,
    /// createdFactions and createdFactionsCoords, so those must already be filled when it runs.
    /// </summary>
    private void AssignEvents()
    {
        // allEvents is replaced below by the selected language's eventsPool reference, so this new
        // list is only what remains if the language matches no case.
        List<BaseEvent> allEvents = new List<BaseEvent>();
        //Список событий обычных планет
        List<BaseEvent> planetEvents = new List<BaseEvent>();
        //Недружественные планеты
        List<BaseEvent> factionedPlanetEvents = new List<BaseEvent>();
        //Список событий погони
        List<BaseEvent> chaseEvents = new List<BaseEvent>();
        //Список шлюзов
        List<BaseEvent> gateEvents = new List<BaseEvent>();

        // Every language fills the four weighted lists with the same indices from its own pool, so
        // all pools must share one index layout and hold at least 63 entries, since index 62 is
        // read. A repeated index raises that event's odds: planetEvents holds index 31 three times
        // out of seven entries, so it is drawn 3/7 of the time.
        switch(Localization.language){
            case "English":
                allEvents = engEvents.eventsPool;

                planetEvents.Add(engEvents.eventsPool[31]);
                planetEvents.Add(engEvents.eventsPool[31]);
                planetEvents.Add(engEvents.eventsPool[31]);
                planetEvents.Add(engEvents.eventsPool[44]);
                planetEvents.Add(engEvents.eventsPool[49]);
                planetEvents.Add(engEvents.eventsPool[52]);
                planetEvents.Add(engEvents.eventsPool[52]);

                // This list has eight entries and index 5 appears three times, so it is drawn 3/8
                // of the time.
                factionedPlanetEvents.Add(engEvents.eventsPool[5]);//Цины
                factionedPlanetEvents.Add(engEvents.eventsPool[5]);
                factionedPlanetEvents.Add(engEvents.eventsPool[5]);
                factionedPlanetEvents.Add(engEvents.eventsPool[32]);//Ассасины
                factionedPlanetEvents.Add(engEvents.eventsPool[46]);//Терриконы
                factionedPlanetEvents.Add(engEvents.eventsPool[47]);//Наёмники
                factionedPlanetEvents.Add(engEvents.eventsPool[48]);//Медики
                factionedPlanetEvents.Add(engEvents.eventsPool[51]);//Охотники

                // Index 60 fills five of six slots, so it is drawn 5/6 of the time and index 61 is
                // drawn 1/6.
                chaseEvents.Add(engEvents.eventsPool[60]);
                chaseEvents.Add(engEvents.eventsPool[60]);
                chaseEvents.Add(engEvents.eventsPool[60]);
                chaseEvents.Add(engEvents.eventsPool[60]);
                chaseEvents.Add(engEvents.eventsPool[60]);
                chaseEvents.Add(engEvents.eventsPool[61]);

                // Odds here are 3/6 for index 30, 2/6 for index 26 and 1/6 for index 62.
                gateEvents.Add(engEvents.eventsPool[30]);
                gateEvents.Add(engEvents.eventsPool[30]);
                gateEvents.Add(engEvents.eventsPool[30]);
                gateEvents.Add(engEvents.eventsPool[26]);
                gateEvents.Add(engEvents.eventsPool[26]);
                gateEvents.Add(engEvents.eventsPool[62]);
            break;
                // Uses the same indices as the English case, so any change to one language's lists
                // has to be repeated in all six cases.
                case "Russian":
                allEvents = rusEvents.eventsPool;

                planetEvents.Add(rusEvents.eventsPool[31]);
                planetEvents.Add(rusEvents.eventsPool[31]);
                planetEvents.Add(rusEvents.eventsPool[31]);
                planetEvents.Add(rusEvents.eventsPool[44]);
                planetEvents.Add(rusEvents.eventsPool[49]);
                planetEvents.Add(rusEvents.eventsPool[52]);
                planetEvents.Add(rusEvents.eventsPool[52]);

                factionedPlanetEvents.Add(rusEvents.eventsPool[5]);
                factionedPlanetEvents.Add(rusEvents.eventsPool[5]);
                factionedPlanetEvents.Add(rusEvents.eventsPool[5]);
                factionedPlanetEvents.Add(rusEvents.eventsPool[32]);//Ассасины
                factionedPlanetEvents.Add(rusEvents.eventsPool[46]);//Терриконы
                factionedPlanetEvents.Add(rusEvents.eventsPool[47]);//Наёмники
                factionedPlanetEvents.Add(rusEvents.eventsPool[48]);//Медики
                factionedPlanetEvents.Add(rusEvents.eventsPool[51]);//Охотники

                chaseEvents.Add(rusEvents.eventsPool[60]);
                chaseEvents.Add(rusEvents.eventsPool[60]);
                chaseEvents.Add(rusEvents.eventsPool[60]);
                chaseEvents.Add(rusEvents.eventsPool[60]);
                chaseEvents.Add(rusEvents.eventsPool[60]);
                chaseEvents.Add(rusEvents.eventsPool[61]);

                gateEvents.Add(rusEvents.eventsPool[30]);
                gateEvents.Add(rusEvents.eventsPool[30]);
                gateEvents.Add(rusEvents.eventsPool[30]);
                gateEvents.Add(rusEvents.eventsPool[26]);
                gateEvents.Add(rusEvents.eventsPool[26]);
                gateEvents.Add(rusEvents.eventsPool[62]);
            break;
                case "French":
                allEvents = frEvents.eventsPool;

                planetEvents.Add(frEvents.eventsPool[31]);
                planetEvents.Add(frEvents.eventsPool[31]);
                planetEvents.Add(frEvents.eventsPool[31]);
                planetEvents.Add(frEvents.eventsPool[44]);
                planetEvents.Add(frEvents.eventsPool[49]);
                planetEvents.Add(frEvents.eventsPool[52]);
                planetEvents.Add(frEvents.eventsPool[52]);

                factionedPlanetEvents.Add(frEvents.eventsPool[5]);
                factionedPlanetEvents.Add(frEvents.eventsPool[5]);
                factionedPlanetEvents.Add(frEvents.eventsPool[5]);
                factionedPlanetEvents.Add(frEvents.eventsPool[32]);//Ассасины
                factionedPlanetEvents.Add(frEvents.eventsPool[46]);//Терриконы
                factionedPlanetEvents.Add(frEvents.eventsPool[47]);//Наёмники
                factionedPlanetEvents.Add(frEvents.eventsPool[48]);//Медики
                factionedPlanetEvents.Add(frEvents.eventsPool[51]);//Охотники

                chaseEvents.Add(frEvents.eventsPool[60]);
                chaseEvents.Add(frEvents.eventsPool[60]);
                chaseEvents.Add(frEvents.eventsPool[60]);
                chaseEvents.Add(frEvents.eventsPool[60]);
                chaseEvents.Add(frEvents.eventsPool[60]);
                chaseEvents.Add(frEvents.eventsPool[61]);

                gateEvents.Add(frEvents.eventsPool[30]);
                gateEvents.Add(frEvents.eventsPool[30]);
                gateEvents.Add(frEvents.eventsPool[30]);
                gateEvents.Add(frEvents.eventsPool[26]);
                gateEvents.Add(frEvents.eventsPool[26]);
                gateEvents.Add(frEvents.eventsPool[62]);
            break;
                case "German":
                allEvents = geEvents.eventsPool;

                planetEvents.Add(geEvents.eventsPool[31]);
                planetEvents.Add(geEvents.eventsPool[31]);
                planetEvents.Add(geEvents.eventsPool[31]);
                planetEvents.Add(geEvents.eventsPool[44]);
                planetEvents.Add(geEvents.eventsPool[49]);
                planetEvents.Add(geEvents.eventsPool[52]);
                planetEvents.Add(geEvents.eventsPool[52]);

                factionedPlanetEvents.Add(geEvents.eventsPool[5]);
                factionedPlanetEvents.Add(geEvents.eventsPool[5]);
                factionedPlanetEvents.Add(geEvents.eventsPool[5]);
                factionedPlanetEvents.Add(geEvents.eventsPool[32]);//Ассасины
                factionedPlanetEvents.Add(geEvents.eventsPool[46]);//Терриконы
                factionedPlanetEvents.Add(geEvents.eventsPool[47]);//Наёмники
                factionedPlanetEvents.Add(geEvents.eventsPool[48]);//Медики
                factionedPlanetEvents.Add(geEvents.eventsPool[51]);//Охотники

                chaseEvents.Add(geEvents.eventsPool[60]);
                chaseEvents.Add(geEvents.eventsPool[60]);
                chaseEvents.Add(geEvents.eventsPool[60]);
                chaseEvents.Add(geEvents.eventsPool[60]);
                chaseEvents.Add(geEvents.eventsPool[60]);
                chaseEvents.Add(geEvents.eventsPool[61]);

                gateEvents.Add(geEvents.eventsPool[30]);
                gateEvents.Add(geEvents.eventsPool[30]);
                gateEvents.Add(geEvents.eventsPool[30]);
                gateEvents.Add(geEvents.eventsPool[26]);
                gateEvents.Add(geEvents.eventsPool[26]);
                gateEvents.Add(geEvents.eventsPool[62]);
            break;
            case "Chinese":
                allEvents = cnEvents.eventsPool;

                planetEvents.Add(cnEvents.eventsPool[31]);
                planetEvents.Add(cnEvents.eventsPool[31]);
                planetEvents.Add(cnEvents.eventsPool[31]);
                planetEvents.Add(cnEvents.eventsPool[44]);
                planetEvents.Add(cnEvents.eventsPool[49]);
                planetEvents.Add(cnEvents.eventsPool[52]);
                planetEvents.Add(cnEvents.eventsPool[52]);

                factionedPlanetEvents.Add(cnEvents.eventsPool[5]);
                factionedPlanetEvents.Add(cnEvents.eventsPool[5]);
                factionedPlanetEvents.Add(cnEvents.eventsPool[5]);
                factionedPlanetEvents.Add(cnEvents.eventsPool[32]);//Ассасины
                factionedPlanetEvents.Add(cnEvents.eventsPool[46]);//Терриконы
                factionedPlanetEvents.Add(cnEvents.eventsPool[47]);//Наёмники
                factionedPlanetEvents.Add(cnEvents.eventsPool[48]);//Медики
                factionedPlanetEvents.Add(cnEvents.eventsPool[51]);//Охотники

                chaseEvents.Add(cnEvents.eventsPool[60]);
                chaseEvents.Add(cnEvents.eventsPool[60]);
                chaseEvents.Add(cnEvents.eventsPool[60]);
                chaseEvents.Add(cnEvents.eventsPool[60]);
                chaseEvents.Add(cnEvents.eventsPool[60]);
                chaseEvents.Add(cnEvents.eventsPool[61]);

                gateEvents.Add(cnEvents.eventsPool[30]);
                gateEvents.Add(cnEvents.eventsPool[30]);
                gateEvents.Add(cnEvents.eventsPool[30]);
                gateEvents.Add(cnEvents.eventsPool[26]);
                gateEvents.Add(cnEvents.eventsPool[26]);
                gateEvents.Add(cnEvents.eventsPool[62]);
            break;
            case "Spanish":
                allEvents = spEvents.eventsPool;

                planetEvents.Add(spEvents.eventsPool[31]);
                planetEvents.Add(spEvents.eventsPool[31]);
                planetEvents.Add(spEvents.eventsPool[31]);
                planetEvents.Add(spEvents.eventsPool[44]);
                planetEvents.Add(spEvents.eventsPool[49]);
                planetEvents.Add(spEvents.eventsPool[52]);
                planetEvents.Add(spEvents.eventsPool[52]);

                factionedPlanetEvents.Add(spEvents.eventsPool[5]);
                factionedPlanetEvents.Add(spEvents.eventsPool[5]);
                factionedPlanetEvents.Add(spEvents.eventsPool[5]);
                factionedPlanetEvents.Add(spEvents.eventsPool[32]);//Ассасины
                factionedPlanetEvents.Add(spEvents.eventsPool[46]);//Терриконы
                factionedPlanetEvents.Add(spEvents.eventsPool[47]);//Наёмники
                factionedPlanetEvents.Add(spEvents.eventsPool[48]);//Медики
                factionedPlanetEvents.Add(spEvents.eventsPool[51]);//Охотники

                chaseEvents.Add(spEvents.eventsPool[60]);
                chaseEvents.Add(spEvents.eventsPool[60]);
                chaseEvents.Add(spEvents.eventsPool[60]);
                chaseEvents.Add(spEvents.eventsPool[60]);
                chaseEvents.Add(spEvents.eventsPool[60]);
                chaseEvents.Add(spEvents.eventsPool[61]);

                gateEvents.Add(spEvents.eventsPool[30]);
                gateEvents.Add(spEvents.eventsPool[30]);
                gateEvents.Add(spEvents.eventsPool[30]);
                gateEvents.Add(spEvents.eventsPool[26]);
                gateEvents.Add(spEvents.eventsPool[26]);
                gateEvents.Add(spEvents.eventsPool[62]);
            break;
        }
        // The node the ship sits on is skipped even if it is Normal and falls to the else branch.
        // Being neither TradePost nor Exit, it gets nothing there.
        for(int i = 0; i < currentNods.Count; i++){
            if(currentNods[i].type == NodType.Normal && i != currentPosition){
                bool hasFaction = false;
                if(factions){
                    // The 75% roll is made once per Normal node. On a miss the node ignores
                    // faction zones entirely and takes the baseChance draw below.
                    if(UnityEngine.Random.Range(0,100f)<75){
                        for(int j = 0; j < createdFactionsCoords.Count;j++){
                            // Only the first faction centre within 15 units counts, because the
                            // break after the switch ends the search. Overlapping zones are
                            // therefore resolved by list order.
                            if(Vector3.Distance(currentNods[i].coords, createdFactionsCoords[j])<=15f){
                                hasFaction = true;
                                switch(createdFactions[j]){
                                    case 0:
                                    //Цины
                                        currentNods[i].eventHere = factionedPlanetEvents[UnityEngine.Random.Range(0,factionedPlanetEvents.Count)];
                                    break;
                                    case 1:
                                    //Ассасины
                                        currentNods[i].eventHere = chaseEvents[UnityEngine.Random.Range(0,chaseEvents.Count)];
                                    break;
                                    // Clearing hasFaction sends a node in a code 2 zone to the
                                    // general baseChance draw, as if no faction were near.
                                    case 2://Банда!
                                        hasFaction = false;
                                    break;
                                    case 3://Алиансс

                                        currentNods[i].eventHere = gateEvents[UnityEngine.Random.Range(0,gateEvents.Count)];

                                    break;
                                    case 4://Терриконы
                                        currentNods[i].eventHere = planetEvents[UnityEngine.Random.Range(0,planetEvents.Count)];
                                    break;
                                }
                                // currentVariation picks one of the event's mainTexts. Integer
                                // Random.Range excludes the upper bound, so three texts give 0, 1
                                // or 2.
                                if(hasFaction){
                                    currentNods[i].eventHere.currentVariation = UnityEngine.Random.Range(0,currentNods[i].eventHere.mainTexts.Length);
                                }
                                break;
                            }
                        }
                    }
                }
                
                if(!hasFaction)
                {
                    int triesLeft = 1000;
                    while(true){
                        // Picks a uniform index and accepts it with baseChance percent. The
                        // integer roll runs 0 to 99, so baseChance 30 passes on 30 of 100 rolls,
                        // 100 or more always passes, and 0 or less never does. Each event's
                        // overall odds are proportional to its baseChance clamped to 0–100.
                        int eventIndex = UnityEngine.Random.Range(0, allEvents.Count);
                        if(UnityEngine.Random.Range(0,100)< allEvents[eventIndex].baseChance){
                            currentNods[i].eventHere = allEvents[eventIndex];
                            currentNods[i].eventHere.currentVariation = UnityEngine.Random.Range(0,currentNods[i].eventHere.mainTexts.Length);
                            break;
                        }
                        triesLeft--;
                        // triesLeft starts at 1000 and the loop exits once it drops below 0, so there
                        // are at most 1001 tries. If all are rejected, the node keeps whatever
                        // eventHere it already had.
                        if(triesLeft <0){
                            break;
                        }
                    }
                }
            }else
            {
                // TradePost nodes get a station prefab parented to their node button. stationType
                // is stored on both the node and the spawned content, which GotoStationRoutine
                // later receives through the node and GetComponentInChildren.
                if(currentNods[i].type == NodType.TradePost){
                    currentNods[i].stationType = UnityEngine.Random.Range(0,stationRandomizationPrefabs.Length-1);
                    GameObject stationObject = Instantiate(stationRandomizationPrefabs[currentNods[i].stationType],nodsButtons[i].transform);
                    StationContentRandomization stationContent = stationObject.GetComponent<StationContentRandomization>();
                    stationContent.RandomizeObjects();
                    stationContent.type = currentNods[i].stationType;
                    ranomizedStations.Add(stationContent);
                }
                // Exit nodes get entry 0 of the language's ending pool with variation 0, so the
                // ending text is never randomized.
                if(currentNods[i].type == NodType.Exit){
                    switch(Localization.language){
                        case "English":
                        currentNods[i].eventHere = engEndingEvent.eventsPool[0];
                        break;
                        case "Russian":
                        currentNods[i].eventHere = rusEndingEvent.eventsPool[0];
                        break;
                        case "French":
                        currentNods[i].eventHere = frEndingEvent.eventsPool[0];
                        break;
                        case "German":
                        currentNods[i].eventHere = geEndingEvent.eventsPool[0];
                        break;
                        case "Chinese":
                        currentNods[i].eventHere = cnEndingEvent.eventsPool[0];
                        break;
                        case "Spanish":
                        currentNods[i].eventHere = spEndingEvent.eventsPool[0];
                        break;
                    }
                    currentNods[i].eventHere.currentVariation = 0;
                }
            }
        }
    }
    /// <summary>
    /// number indexes both currentNods and nodsButtons. The method returns without doing anything
    /// while the options panel's parent sits at local zero.
    /// </summary>
    public void OnNodeButtonClick(int number){
        bool shieldActivated = false;
        if(InterfaceManager.instance.optionsSubPanels[0].transform.parent.localPosition == Vector3.zero){
            return;
        }
        // Any activated EnergyShield lets a move start with zero fuel. Construction state is not
        // checked here, unlike the teleport test in TravelRoutine.
        for(int i = 0; i < systems.Count;i++){
            if(systems[i].type == ShipSystemType.EnergyShield){
                if(systems[i].isActivated){
                    shieldActivated = true;
                }
            }
        }
        // While inBlackHole is set, any other BlackHole node can be chosen regardless of distance,
        // fuel, inAction or inMenu.
        if(inBlackHole && currentNods[number].type == NodType.BlackHole && number != currentPosition){
            StartCoroutine(GetToBlackHole(number));
            return;
        }
        // An ordinary move needs the target within travelDist of the current node, a different
        // node, and no action or menu in progress. With travelDist 20, nodes 18 units apart pass,
        // while 21 units apart are ignored silently.
        if(Vector3.Distance(currentNods[currentPosition].coords, currentNods[number].coords) <= travelDist && number != currentPosition && !inAction && !inMenu){
            if(currentFuel > 0 || (shieldActivated && currentFuel == 0)){
                // In Conquest mode ConquestManager takes the move, so TravelRoutine, PassTime and
                // the pursuer check are not started from here.
                if(gameMode != GameMode.Conquest){
                    StartCoroutine(TravelRoutine(number));
                }else
                {
                    ConquestManager.instance.Travel(number);
                }
            }
        }
    }
    /// <summary>
    /// Moves the ship to node destination and runs one turn. It then resolves the destination, either
    /// normally or as a catch by the pursuer.
    /// </summary>
    IEnumerator TravelRoutine(int destination){
        // Any black-hole state is dropped on departure: the connection lines are destroyed and the
        // flag is cleared, so the next click follows the normal distance rule again. This also
        // runs when the move itself is a black-hole jump.
        if(inBlackHole){
            for(int i = 0; i < blackHolesLines.Count;i++){
                Destroy(blackHolesLines[i].gameObject);
            }
            blackHolesLines.Clear();
            inBlackHole = false;
        }
        // inAction makes OnNodeButtonClick ignore clicks until a destination branch below clears
        // it, or until the event or mission it starts does.
        inAction = true;
        yield return new WaitForEndOfFrame();
        GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(interfaceSounds[3]);
        // Travel always leaves any station. inStation and the station collider come back on only
        // if the destination is a trade post.
        inStation = false;
        stationToCollider.enabled = false;
        // A teleport needs an EnergyShield that is both activated and fully built, meaning
        // currentBuildTurn equals turnsToBuild.
        bool teleportedActivated = false;
        for(int i = 0; i < systems.Count;i++){
            if(systems[i].type == ShipSystemType.EnergyShield){
                if(systems[i].isActivated){
                    if(systems[i].turnsToBuild == systems[i].currentBuildTurn){
                        teleportedActivated = true;
                    }
                }
            }
        }
        // With zero fuel the 25% roll is bypassed, so a built, active shield always teleports when
        // energy is at least 3. A teleport costs 3 energy and no fuel. Otherwise the ship flies
        // and spends one fuel.
        if(teleportedActivated && (UnityEngine.Random.Range(0f,100f) < 25f || currentFuel == 0) && currentEnergy >= 3){
            GameObject effect = Instantiate(BattleManager.instance.interfaceEffects[10],nodsButtons[currentPosition].rotationObject.transform.position, Quaternion.identity);
                effect.SetActive(true);
            nodsButtons[currentPosition].rotationObject.SetActive(false);

            // A teleport moves the here marker at once and shows the destination's rotating object
            // only after the pause. The ship model is neither moved nor shown.
            nodsButtons[currentPosition].hereSprite.SetActive(false);
            nodsButtons[destination].hereSprite.SetActive(true);
            
            yield return new WaitForSeconds(0.5f);
            nodsButtons[destination].rotationObject.SetActive(true);
            effect = Instantiate(BattleManager.instance.interfaceEffects[10],nodsButtons[destination].rotationObject.transform.position, Quaternion.identity);
                effect.SetActive(true);
            currentEnergy -= 3;

        }else
        {
            nodsButtons[currentPosition].hereSprite.SetActive(false);
            nodsButtons[currentPosition].rotationObject.SetActive(false);
            // The ship model is placed at the departure point and turned toward the destination
            // before it is shown and tweened.
            gameSpaceship.transform.position = nodsButtons[currentPosition].rotationPoint.transform.position;
            gameSpaceship.transform.LookAt(nodsButtons[destination].rotationPoint.transform);

            nodsButtons[destination].hereSprite.SetActive(true);
            

            currentFuel--;
            fuelLabel.text = currentFuel.ToString();
            gameSpaceship.SetActive(true);
            // The tween lasts 0.9 s and the coroutine waits 1 s, so the ship has arrived before it
            // is hidden.
            iTween.MoveTo(gameSpaceship, new Hashtable(){{"position",nodsButtons[destination].rotationPoint.transform},{"easetype",iTween.EaseType.linear},{"time",0.9f}});
            yield return new WaitForSeconds(1f);
            gameSpaceship.SetActive(false);
            nodsButtons[destination].rotationObject.SetActive(true);
        }
        // PassTime runs once per move, before the destination is resolved. Energy, construction
        // and the pursuer's position therefore already reflect the new turn when the distance
        // check below runs.
        PassTime();
        // TravelHistory stores [from, to] pairs, so this entry must be added while currentPosition
        // is still the departure node.
        TravelHistory.Add(new int[2]{currentPosition,destination});
        // destination must be in the departure node's neigboursNods. The travel sprite is looked up by destination's
        // position in that list.
        currentNods[currentPosition].travelSprites[currentNods[currentPosition].neigboursNods.IndexOf(destination)].SetActive(true);
        currentPosition = destination;
        // The pursuer catches the ship only when it is within 100 units of the destination's
        // button. Farther away, the node is resolved normally by its type.
        if(Vector3.Distance(nodsButtons[currentPosition].transform.position, followerShip.position) > 100f){
            
                switch(currentNods[currentPosition].type){
                // Draws a line from this black hole to every other black hole and sets
                // inBlackHole, which lets OnNodeButtonClick accept a jump to any of them. The
                // lines are removed at the start of the next TravelRoutine.
                case NodType.BlackHole:
                    for(int i = 0; i < currentNods.Count; i++){
                        if(currentNods[i].type == NodType.BlackHole && i != currentPosition){
                            GameObject lineObject = Instantiate(blackHoleLine.gameObject, Vector3.zero, Quaternion.identity);
                            LineRenderer line = lineObject.GetComponent<LineRenderer>();
                            blackHolesLines.Add(line);
                            line.positionCount = 2;
                            line.SetPosition(0,nodsButtons[currentPosition].transform.position);
                            line.SetPosition(1,nodsButtons[i].transform.position);
                        }
                    }
                    inBlackHole = true;
                    inAction = false;
                break;
                case NodType.Normal:
                    // An event starts only when eventHere is set and the node has not been
                    // visited. WasHere is set after the switch, so a Normal node plays its event
                    // once, and a revisit only frees the player.
                    if(!currentNods[currentPosition].WasHere && currentNods[currentPosition].eventHere != null){
                       

                        StartEvent(currentNods[currentPosition].eventHere);
                        // Maps the node's x coordinate from [-galaxyLength, galaxyLength] linearly
                        // onto [difficultyMin, maxDifficulty]. For example, galaxyLength 100, x 50
                        // and a range of 1–10 give 150/200 = 0.75, so the difficulty is 1 + 0.75*9
                        // = 7.75.
                        currentDifficulty = ((currentNods[currentPosition].coords.x+galaxyLength)/(galaxyLength*2))*(maxDifficulty-difficultyMin)+difficultyMin;
                    }else
                    {
                        inAction = false;
                    }
                break;
                case NodType.TradePost:
                currentDifficulty = ((currentNods[currentPosition].coords.x+galaxyLength)/(galaxyLength*2))*(maxDifficulty-difficultyMin)+difficultyMin;
                inStation = true;
                inAction = false;
                stationToCollider.enabled = true;
                
                    // The weapon merchant's stock is rebuilt from GetRandomItem(-1) on every
                    // arrival at a trade post, so a revisit shows new items.
                    station.weaponMerchantassortiment = new List<InventoryItem>();
                    for(int j = 0; j < UnityEngine.Random.Range(12,15);j++){
                        InventoryItem item = GetRandomItem(-1);
                        station.weaponMerchantassortiment.Add(item);
                    }
                
                
                // Arriving passes true here, while OnStationButton makes the same call with false.
                StartCoroutine(GotoStationRoutine(currentNods[currentPosition].stationType,true, nodsButtons[currentPosition].GetComponentInChildren<StationContentRandomization>()));

                break;
                case NodType.Campaign:
                    // inAction stays true while a first-visit campaign mission runs. On a revisit
                    // the player is freed at once.
                    inAction = true;
                    if(!currentNods[currentPosition].WasHere){
                        CampaignManager.instance.StartCampaignMission(currentPosition);
                    }else
                    {
                        inAction = false;
                    }
                    currentDifficulty = ((currentNods[currentPosition].coords.x+galaxyLength)/(galaxyLength*2))*(maxDifficulty-difficultyMin)+difficultyMin;
                break;
                case NodType.Exit:
                    // Reaching the exit starts the end mission every time, with no WasHere check.
                    inAction = true;
                    CampaignManager.instance.StartEndMission();
                break;
            }
            // SaveGame runs only if WasHere was already true before this arrival. For Normal nodes
            // WasHere is set just below, so a first visit is not saved here, but any later visit
            // is.
            if(currentNods[currentPosition].WasHere){
                SaveGame();
            }
            CheckForShipStatus();
            // Only Normal nodes get WasHere set in this method.
            if(currentNods[currentPosition].type == NodType.Normal){
                currentNods[currentPosition].WasHere = true;
            }
            ScanNodsAround();

            // Hides the arrival node's preview icons now that the ship has reached it.
            for(int j = 0; j < nodsButtons[currentPosition].previewIcon.Length;j++){
                nodsButtons[currentPosition].previewIcon[j].SetActive(false);
            }
        }else{
            // Caught at a campaign node, the ship takes 17–26 hull damage (integer Random.Range
            // excludes 27), and the mission then starts as usual.
            if(currentNods[currentPosition].type == NodType.Campaign){
                int damage = UnityEngine.Random.Range(17,27);
                GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(interfaceSounds[10]);
                int shieldAbsorb = 0;
                    if(ContainsAndActiveShipSystem(ShipSystemType.EnergyShield)){
                        // An active shield absorbs the smallest of 10, current energy and the
                        // damage, and the absorbed amount is paid in energy. Damage 20 with energy
                        // 6 absorbs 6, so the hull loses 14. With energy 15 the shield absorbs 10
                        // and the hull loses 10.
                        shieldAbsorb = Mathf.Min(new int[]{10,currentEnergy,damage});
                        currentEnergy -= shieldAbsorb;
                    }
                    damage -= shieldAbsorb;
                    // Hull health is floored at 0.
                    shipHealth = Mathf.Max(0,shipHealth - damage);
                    RefreshShipSystems();
                    
                energyLabel.text = currentEnergy+"/"+GetMaxEnergy();
                inAction = true;
                    if(!currentNods[currentPosition].WasHere){
                        CampaignManager.instance.StartCampaignMission(currentPosition);
                    }else
                    {
                        inAction = false;
                    }
                    currentDifficulty = ((currentNods[currentPosition].coords.x+galaxyLength)/(galaxyLength*2))*(maxDifficulty-difficultyMin)+difficultyMin;
                // This path never calls SaveGame.
                CheckForShipStatus();
                ScanNodsAround();
                for(int j = 0; j < nodsButtons[currentPosition].previewIcon.Length;j++){
                    nodsButtons[currentPosition].previewIcon[j].SetActive(false);
                }
            }else{
                // Caught at the exit, the ship takes the same shielded 17–26 damage, and the end
                // mission starts anyway.
                if(currentNods[currentPosition].type == NodType.Exit){
                    int damage = UnityEngine.Random.Range(17,27);
                    GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(interfaceSounds[10]);
                    int shieldAbsorb = 0;
                        if(ContainsAndActiveShipSystem(ShipSystemType.EnergyShield)){
                            shieldAbsorb = Mathf.Min(new int[]{10,currentEnergy,damage});
                            currentEnergy -= shieldAbsorb;
                        }
                    damage -= shieldAbsorb;
                    shipHealth = Mathf.Max(0,shipHealth - damage);
                    RefreshShipSystems();
                        
                    energyLabel.text = currentEnergy+"/"+GetMaxEnergy();
                    inAction = true;
                        CampaignManager.instance.StartEndMission();
                        currentDifficulty = ((currentNods[currentPosition].coords.x+galaxyLength)/(galaxyLength*2))*(maxDifficulty-difficultyMin)+difficultyMin;
                    CheckForShipStatus();
                    ScanNodsAround();
                    for(int j = 0; j < nodsButtons[currentPosition].previewIcon.Length;j++){
                        nodsButtons[currentPosition].previewIcon[j].SetActive(false);
                    }
                }else
                {
                    // Any other node type, including Normal nodes already visited, gets a random
                    // pursuer event for the current language in place of its eventHere. Difficulty
                    // is then fixed at 10 rather than the position-based value.
                    switch(Localization.language){
                        case "English":
                            currentNods[currentPosition].eventHere = followerEvents.eventsPool[UnityEngine.Random.Range(0,followerEvents.eventsPool.Count)];
                        break;
                        case "Russian":
                            currentNods[currentPosition].eventHere = followerEventsRus.eventsPool[UnityEngine.Random.Range(0,followerEventsRus.eventsPool.Count)];
                        break;
                        case "French":
                            currentNods[currentPosition].eventHere = frFollowerEvents.eventsPool[UnityEngine.Random.Range(0,frFollowerEvents.eventsPool.Count)];
                        break;
                        case "German":
                            currentNods[currentPosition].eventHere = geFollowerEvents.eventsPool[UnityEngine.Random.Range(0,geFollowerEvents.eventsPool.Count)];
                        break;
                        case "Chinese":
                            currentNods[currentPosition].eventHere = cnFollowerEvents.eventsPool[UnityEngine.Random.Range(0,cnFollowerEvents.eventsPool.Count)];
                        break;
                        case "Spanish":
                            currentNods[currentPosition].eventHere = spFollowerEvents.eventsPool[UnityEngine.Random.Range(0,spFollowerEvents.eventsPool.Count)];
                        break;

                    }
                    // The variation is rolled over the chosen event's mainTexts before StartEvent
                    // reads it.
                    currentNods[currentPosition].eventHere.currentVariation = UnityEngine.Random.Range(0, currentNods[currentPosition].eventHere.mainTexts.Length);
                    StartEvent(currentNods[currentPosition].eventHere);
                    currentDifficulty = 10;
                    // Caught at a trade post, the station flag and collider are restored, but the
                    // merchant stock is not rebuilt and GotoStationRoutine is not started here.
                    if(currentNods[currentPosition].type == NodType.TradePost){
                        inStation = true;
                        stationToCollider.enabled = true;
                    }
                }
            }
        }

        
        
    }
    /// <summary>
    /// Reopens the station at the current node from its stationType and the
    /// StationContentRandomization spawned by AssignEvents, so it needs the ship to be on a
    /// TradePost.
    /// </summary>
    public void OnStationButton(){
        ActivatePanel(-1);
        StartCoroutine(GotoStationRoutine(currentNods[currentPosition].stationType, false, nodsButtons[currentPosition].GetComponentInChildren<StationContentRandomization>()));
    }
    /// <summary>
    /// Advances one turn. It builds unfinished systems, runs finished ones, adds base energy,
    /// applies nearby faction effects and moves the pursuer in Campaign mode. Systems are handled
    /// in list order, so earlier entries spend energy before later generators add any.
    /// </summary>
    public void PassTime()
    {
        // maxEnergy is read once, so every cap this turn uses the value from the start of the
        // turn.
        int maxEnergy = GetMaxEnergy();
        bool unkownRadarActivated = false;
        // Each unfinished system costs 3 energy per turn to advance, or 2 when a
        // ConstructionStation is present. With energy 5, cost 3 and two systems under
        // construction, the first advances and leaves 2, and the second stalls this turn.
        int maintainCost = 3;
        if(ContainsShipSystem(ShipSystemType.ConstructionStation)){
            maintainCost = 2;
        }
        for (int i = 0; i < systems.Count; i++)
        {
            if (systems[i].currentBuildTurn < systems[i].turnsToBuild)
            {
                if (currentEnergy >= maintainCost)
                {
                    currentEnergy -= maintainCost;

                    // The element is read, changed and written back, which stores the new build
                    // turn in the list.
                    ShipSystem system =systems[i];
                    system.currentBuildTurn++;
                    systems[i] = system;
                    
                    // On the turn construction completes, the ship flashes and a message is
                    // posted. The system starts working only from the next turn, because the else
                    // branch is skipped for it this time.
                    if (systems[i].currentBuildTurn == systems[i].turnsToBuild){
                        shipFlashing.SetActive(true);
                        switch(Localization.language){
                            case "English":
                                shipServiceMessages.Add(shipSystemsNames[(int)systems[i].type]+" finished construction.", Color.green,1f);
                            break;
                            case "Russian":
                                shipServiceMessages.Add(shipSystemsNamesRus[(int)systems[i].type]+" завершил строительство.", Color.green,1f);
                            break;
                            case "Chinese":
                                shipServiceMessages.Add(shipSystemsNames[(int)systems[i].type]+" 已完工.", Color.green,1f);
                            break;
                            case "French":
                                shipServiceMessages.Add(shipSystemsNamesFr[(int)systems[i].type]+" la construction terminée", Color.green,1f);
                            break;
                            case "German":
                                shipServiceMessages.Add(shipSystemsNamesGer[(int)systems[i].type]+" fertige Konstruktion.", Color.green,1f);
                            break;
                            case "Spanish":
                                shipServiceMessages.Add(shipSystemsNames[(int)systems[i].type]+" construcción terminada.", Color.green,1f);
                            break;
                        }
                        // A newly built Radar is switched off, so it drains no energy until it is
                        // activated.
                        if (systems[i].type == ShipSystemType.Radar){
                            ShipSystem radar = systems[i];
                            radar.isActivated = false;
                            systems[i] = radar;
                        }
                    }
                }
            }
            else
            {
                // An active Bank turns 2 energy into 5 credits and 20 experience for every squad
                // and reserve member. With ScientistOrganism researched this becomes 8 credits and
                // two AddExperience(20) calls. With less than 2 energy nothing happens.
                if (systems[i].type == ShipSystemType.Bank)
                {
                    if (systems[i].isActivated && currentEnergy >= 2)
                    {
                        currentEnergy -=2;
                        currentMoney+=5;
                        //Учёный организм
                        if(ResearchManager.instance.researched[(int)PossibleResears.ScientistOrganism]){
                            currentMoney+=3;
                        }
                        creditsLabel.text = currentMoney.ToString();
                        for(int j = 0; j < squad.Count;j++){
                            squad[j].AddExperience(20);
                            if(ResearchManager.instance.researched[(int)PossibleResears.ScientistOrganism]){
                                squad[j].AddExperience(20);
                            }
                        }
                        for(int j = 0; j < reserve.Count;j++){
                            reserve[j].AddExperience(20);
                            if(ResearchManager.instance.researched[(int)PossibleResears.ScientistOrganism]){
                                reserve[j].AddExperience(20);
                            }
                        }
                    }
                }
                if (systems[i].type == ShipSystemType.ImplantCraftSystem)
                {
                    // Implant orders advance only on turns when the system is active and 2 energy
                    // can be paid.
                    if (systems[i].isActivated && currentEnergy >= 2)
                    {
                        currentEnergy -= 2;
                        //Делаем процесс обработки заказов
                        ImplantCraftManager.instance.ProcessOrders();
                    }
                }
                if (systems[i].type == ShipSystemType.Radar)
                {
                    // An active Radar costs 10 energy per turn and, when paid, slows the pursuer
                    // at the end of this method. With less than 10 energy it has no effect that
                    // turn.
                    if (systems[i].isActivated && currentEnergy >= 10)
                    {
                        currentEnergy -= 10;
                        unkownRadarActivated = true;
                    }
                }
                // Robot building advances every turn with no energy cost and no activation check.
                if (systems[i].type == ShipSystemType.CyborgConstructionStation)
                {
                    //Конструирование роботов
                    CyborgCreatorManager.instance.ProcessRobotBuilding();
                }
                // A Generator gives +2, then +1 with addon2, then with ScientistOrganism a 50%
                // chance of +1 more, and each step is capped at maxEnergy. With max 10, energy 8
                // and addon2, energy reaches 10 after the +2 and stays 10 after the +1.
                if (systems[i].type == ShipSystemType.Generator)
                {
                    currentEnergy = Mathf.Min(maxEnergy, currentEnergy+2);
                    if(systems[i].addon2){
                        currentEnergy = Mathf.Min(maxEnergy, currentEnergy+1);
                    }
                    if(ResearchManager.instance.researched[(int)PossibleResears.ScientistOrganism] && UnityEngine.Random.Range(0f, 100f)<50f){
                        currentEnergy = Mathf.Min(maxEnergy, currentEnergy+1);
                    }
                }
                // An AdvancedGenerator gives +2 and +1 with addon2, capped the same way, without
                // the research bonus.
                if (systems[i].type == ShipSystemType.AdvancedGenerator)
                {
                    currentEnergy = Mathf.Min(maxEnergy, currentEnergy+2);
                    if(systems[i].addon2){
                        currentEnergy = Mathf.Min(maxEnergy, currentEnergy+1);
                    }
                }
            }
        }
        

        // Research advances once per turn, and then one base point of energy is added, capped at
        // maxEnergy.
        ResearchManager.instance.UpdateResearches();
        currentEnergy = Mathf.Min(maxEnergy, currentEnergy+1);
        // Unlike in AssignEvents, every faction centre within 15 units of the current node
        // applies, so overlapping zones stack.
        for(int i = 0; i < createdFactionsCoords.Count; i++){
            if(Vector3.Distance(createdFactionsCoords[i], currentNods[currentPosition].coords) <= 15f){
                switch(createdFactions[i]){
                    // Code 2 counts as an active radar for pursuer speed and, half the time,
                    // drains 2–4 energy, floored at 0.
                    case 2:
                        unkownRadarActivated = true;
                        //Электромагнитные помехи
                        if(UnityEngine.Random.Range(0f, 100f) < 50f){
                            int totalValue = UnityEngine.Random.Range(2,5);
                            currentEnergy = Mathf.Max(0, currentEnergy - totalValue);
                        }
                    break;
                    // Code 3 makes two independent 33% rolls. One deals 3–8 hull damage, reduced
                    // by an active shield as in TravelRoutine. The other gives a 2–4 energy gain
                    // capped at maxEnergy.
                    case 3:
                        if(UnityEngine.Random.Range(0f, 100f) < 33f){
                            int totalValue = UnityEngine.Random.Range(3,9);
                            GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(interfaceSounds[10]);
                            int shieldAbsorb = 0;
                            if(ContainsAndActiveShipSystem(ShipSystemType.EnergyShield)){
                                shieldAbsorb = Mathf.Min(new int[]{10,currentEnergy,totalValue});
                                currentEnergy -= shieldAbsorb;
                            }
                            totalValue -= shieldAbsorb;
                            shipHealth = Mathf.Max(0,shipHealth - totalValue);
                            RefreshShipSystems();
                        }
                        if(UnityEngine.Random.Range(0f,100)<33f){
                            int totalValue = UnityEngine.Random.Range(2,5);
                            currentEnergy = Mathf.Min(maxEnergy, currentEnergy + totalValue);
                        }
                    break;
                }
            }
        }
        // The energy label is refreshed once, after every change made this turn.
        energyLabel.text = currentEnergy+"/"+GetMaxEnergy();
        if (gameMode == GameMode.Campaign){
            if (!unkownRadarActivated)
            {
                // The pursuer moves toward (100,0,0) by 4*pursuitersSpeed per turn, or by
                // 1*pursuitersSpeed while a radar or faction 2 interference is active. This only
                // happens in Campaign mode.
                followerShip.position = Vector3.MoveTowards(followerShip.position, new Vector3(100,0,0), 4*pursuitersSpeed);
            }
            else
            {
                followerShip.position = Vector3.MoveTowards(followerShip.position, new Vector3(100,0,0), 1*pursuitersSpeed);
            }
        }
    }
}
