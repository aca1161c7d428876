/*
 * Moves the game between its map, station and battle states, and wipes the saved run.
 * GotoStationRoutine and StartBattleRoutine are coroutines that fade a black screen, can play a
 * premade cutscene model, and then set up the camera, lights, skybox and interface panels for the
 * new state. AfterBattle undoes the battle setup, rolls traits, and applies experience, deaths and
 * loot before saving. The station quick-button handlers forward pointer events to per-station
 * button arrays picked by quickNumber, which GotoStationRoutine sets. AfterBattle reads
 * afterBattleResultsSaved, which StartBattleRoutine assigns, so a battle must have been started
 * before AfterBattle runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Deletes the run keys only when CurrentPosition exists, so that key acts as the marker for a
    /// saved run; a save without it keeps all of its other keys. isVoctory is set true whether or
    /// not anything was deleted.
    /// </summary>
    public void ClearSaves()
    {
        if (FileBasedPrefs.HasKey("CurrentPosition"))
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

        isVoctory = true;
    }

    /// <summary>
    /// Fades to black, freezes the camera and hides all panels, and can play the landing cutscene
    /// for the station type. It then places the camera at that station's close-up view and opens
    /// panel 0 with the station quick menu. type is expected in 0..7; any other value skips both
    /// switches, so the camera is not moved but the station menu still opens. landing only matters
    /// when skipCutscenes is false.
    /// </summary>
    public IEnumerator GotoStationRoutine(int type, bool landing, StationContentRandomization content)
    {
        InterfaceManager.instance.blackScreen.PlayForward();

        // inAction stays true through the one-second fade and, when the landing cutscene plays,
        // through its extra six seconds too; it is cleared just before the close-up view is built.
        inAction = true;
        yield return new WaitForSeconds(1f);

        // Parks the first equipment tooltip at local (-2000, -2000) to move it out of view, so a
        // tooltip left open on the map does not stay visible over the station.
        equipTooltips[0].body.localPosition = new Vector3(-2000, -2000, 0);

        InterfaceManager.instance.blackScreen.PlayReverse();
        // -1 matches no panel index, so every panel is hidden while the station is being set up.
        ActivatePanel(-1);

        // Movement, rotation and zoom flags are turned off before the station view is built; each
        // close-up case below sets rotate and zoom false again along with its own bounds.
        cameraScript.moving = false;
        cameraScript.rotate = false;
        cameraScript.zoom = false;

        // quickNumber picks which entry of each station button array the quick-button handlers
        // forward to. tavernQuickButton starts enabled and is turned off only inside the landing
        // cutscene for types 2, 5 and 7; with cutscenes skipped or landing false it stays enabled
        // for every type.
        this.quickNumber = type;
        this.tavernQuickButton.enabled = true;

        // Each landing case activates one premade model and plays its Animation component. The
        // index must match the one hidden in the matching close-up case below: for example, type 0
        // shows model 1 here and hides it after close-up model 2 appears.
        if (landing && !skipCutscenes)
        {
            switch (type)
            {
                case 0:
                    premadeModels[1].SetActive(true);
                    premadeModels[1].GetComponent<Animation>().Play();
                    break;
                case 1:
                    premadeModels[6].SetActive(true);
                    premadeModels[6].GetComponent<Animation>().Play();
                    break;
                case 2:
                    premadeModels[14].SetActive(true);
                    premadeModels[14].GetComponent<Animation>().Play();
                    this.tavernQuickButton.enabled = false;
                    break;
                case 3:
                    premadeModels[15].SetActive(true);
                    premadeModels[15].GetComponent<Animation>().Play();
                    break;
                case 4:
                    premadeModels[23].SetActive(true);
                    premadeModels[23].GetComponent<Animation>().Play();
                    break;
                case 5:
                    premadeModels[28].SetActive(true);
                    premadeModels[28].GetComponent<Animation>().Play();
                    this.tavernQuickButton.enabled = false;
                    break;
                case 6:
                    premadeModels[32].SetActive(true);
                    premadeModels[32].GetComponent<Animation>().Play();
                    break;
                case 7:
                    premadeModels[39].SetActive(true);
                    premadeModels[39].GetComponent<Animation>().Play();
                    this.tavernQuickButton.enabled = false;
                    break;
                default:
                    break;
            }

            // The game camera object is switched off for the 5-second landing animation, which is
            // then covered by a 1-second fade to black. The camera is turned back on after this
            // block whether or not the cutscene ran.
            cameraScript.gameObject.SetActive(false);

            yield return new WaitForSeconds(5f);

            InterfaceManager.instance.blackScreen.PlayForward();
            yield return new WaitForSeconds(1f);
        }

        inAction = false;
        cameraScript.gameObject.SetActive(true);
        // Each case activates the station close-up model, copies the position and rotation of its
        // child named cameraPoint onto the game camera, and sets the camera bounds. transform.Find
        // returns null when that child is missing, which would throw on the next line. Each case
        // also hides the landing model, shown or not, and stores the close-up index in
        // sharedReturnButton.activationModel. Example for type 0: close-up 2, X limited to
        // 960..1000, Y to 976..980, height 12..200.
        switch (type)
        {
            case 0:
                premadeModels[2].SetActive(true);
                
                Transform closeupPoint = premadeModels[2].transform.Find("cameraPoint");
                GameCameraMovement.instance.gameObject.transform.position = closeupPoint.position;
                GameCameraMovement.instance.gameObject.transform.rotation = closeupPoint.rotation;
                cameraScript.rotate = false;
                cameraScript.zoom = false;
                cameraScript.maxX = 1000;
                cameraScript.minX = 960;
                cameraScript.maxY = 980;
                cameraScript.minY = 976;
                cameraScript.maxHeight = 200;
                cameraScript.minHeight = 12;

                premadeModels[1].SetActive(false);

                this.sharedReturnButton.activationModel = 2;
                break;
            case 1:
                premadeModels[7].SetActive(true);
                
                Transform closeupPoint2 = premadeModels[7].transform.Find("cameraPoint");
                GameCameraMovement.instance.gameObject.transform.position = closeupPoint2.position;
                GameCameraMovement.instance.gameObject.transform.rotation = closeupPoint2.rotation;
                cameraScript.rotate = false;
                cameraScript.zoom = false;
                // Type 1 uses a slightly wider box than type 0 (X 960..1010, Y 976..995); types 2
                // to 7 all share X and Y of 900..1100.
                cameraScript.maxX = 1010;
                cameraScript.minX = 960;
                cameraScript.maxY = 995;
                cameraScript.minY = 976;
                cameraScript.maxHeight = 200;
                cameraScript.minHeight = 12;

                premadeModels[6].SetActive(false);

                this.sharedReturnButton.activationModel = 7;
                break;
            // Here the close-up index (11) is lower than the landing index (14). The pairing is
            // not a fixed offset, so each case names both indices explicitly.
            case 2:
                premadeModels[11].SetActive(true);

                Transform closeupPoint3 = premadeModels[11].transform.Find("cameraPoint");
                GameCameraMovement.instance.gameObject.transform.position = closeupPoint3.position;
                GameCameraMovement.instance.gameObject.transform.rotation = closeupPoint3.rotation;
                cameraScript.rotate = false;
                cameraScript.zoom = false;
                cameraScript.maxX = 1100;
                cameraScript.minX = 900;
                cameraScript.maxY = 1100;
                cameraScript.minY = 900;
                cameraScript.maxHeight = 200;
                cameraScript.minHeight = 12;

                premadeModels[14].SetActive(false);

                this.sharedReturnButton.activationModel = 11;
                break;
            case 3:
                premadeModels[16].SetActive(true);

                Transform closeupPoint4 = premadeModels[16].transform.Find("cameraPoint");
                GameCameraMovement.instance.gameObject.transform.position = closeupPoint4.position;
                GameCameraMovement.instance.gameObject.transform.rotation = closeupPoint4.rotation;
                cameraScript.rotate = false;
                cameraScript.zoom = false;
                cameraScript.maxX = 1100;
                cameraScript.minX = 900;
                cameraScript.maxY = 1100;
                cameraScript.minY = 900;
                cameraScript.maxHeight = 200;
                cameraScript.minHeight = 12;

                premadeModels[15].SetActive(false);

                this.sharedReturnButton.activationModel = 16;
                break;
            case 4:
                premadeModels[24].SetActive(true);

                Transform closeupPoint5 = premadeModels[24].transform.Find("cameraPoint");
                GameCameraMovement.instance.gameObject.transform.position = closeupPoint5.position;
                GameCameraMovement.instance.gameObject.transform.rotation = closeupPoint5.rotation;
                cameraScript.rotate = false;
                cameraScript.zoom = false;
                cameraScript.maxX = 1100;
                cameraScript.minX = 900;
                cameraScript.maxY = 1100;
                cameraScript.minY = 900;
                cameraScript.maxHeight = 200;
                cameraScript.minHeight = 12;

                premadeModels[23].SetActive(false);

                this.sharedReturnButton.activationModel = 24;
                break;
            case 5:
                premadeModels[29].SetActive(true);

                Transform closeupPoint6 = premadeModels[29].transform.Find("cameraPoint");
                GameCameraMovement.instance.gameObject.transform.position = closeupPoint6.position;
                GameCameraMovement.instance.gameObject.transform.rotation = closeupPoint6.rotation;
                cameraScript.rotate = false;
                cameraScript.zoom = false;
                cameraScript.maxX = 1100;
                cameraScript.minX = 900;
                cameraScript.maxY = 1100;
                cameraScript.minY = 900;
                cameraScript.maxHeight = 200;
                cameraScript.minHeight = 12;

                premadeModels[28].SetActive(false);

                this.sharedReturnButton.activationModel = 29;
                break;
            case 6:
                premadeModels[33].SetActive(true);

                Transform closeupPoint7 = premadeModels[33].transform.Find("cameraPoint");
                GameCameraMovement.instance.gameObject.transform.position = closeupPoint7.position;
                GameCameraMovement.instance.gameObject.transform.rotation = closeupPoint7.rotation;
                cameraScript.rotate = false;
                cameraScript.zoom = false;
                cameraScript.maxX = 1100;
                cameraScript.minX = 900;
                cameraScript.maxY = 1100;
                cameraScript.minY = 900;
                cameraScript.maxHeight = 200;
                cameraScript.minHeight = 12;

                premadeModels[32].SetActive(false);

                this.sharedReturnButton.activationModel = 33;
                break;
            case 7:
                premadeModels[40].SetActive(true);

                Transform closeupPoint8 = premadeModels[40].transform.Find("cameraPoint");
                GameCameraMovement.instance.gameObject.transform.position = closeupPoint8.position;
                GameCameraMovement.instance.gameObject.transform.rotation = closeupPoint8.rotation;
                cameraScript.rotate = false;
                cameraScript.zoom = false;
                cameraScript.maxX = 1100;
                cameraScript.minX = 900;
                cameraScript.maxY = 1100;
                cameraScript.minY = 900;
                cameraScript.maxHeight = 200;
                cameraScript.minHeight = 12;

                premadeModels[39].SetActive(false);

                this.sharedReturnButton.activationModel = 40;
                break;
            default:
                break;
        }

        // No yield follows, so the rest of the setup completes in this same frame as the fade
        // starts to reverse.
        InterfaceManager.instance.blackScreen.PlayReverse();

        // The content object's stored seed is passed back into it, so the objects are rebuilt from
        // state the content already holds rather than from a new value.
        content.SetObjectsFromSeed(content.seed);

        stationQuickMenuGo.SetActive(true);

        // Enables the Collider on every randomizable object that has one; objects without a
        // Collider are skipped by the null check. These colliders are only ever turned on here,
        // not off.
        for (int i = 0; i < content.randomizableObjects.Length; i++)
        {
            Collider objectCollider = content.randomizableObjects[i].GetComponent<Collider>();
            if(objectCollider != null)
                objectCollider.enabled = true;
        }

        // Hides the main buttons, then shows panel 0, which also hides every other panel, before
        // CheckForShipStatus runs on the finished station view.
        mainButtonsPanel.SetActive(false);
        ActivatePanel(0);
        CheckForShipStatus();
    }
	
	/// <summary>
	/// Forwards a pointer-enter on a quick-menu button to the matching station button. go.name must
	/// be an integer string, because System.Convert.ToInt32 throws a FormatException otherwise. The
	/// name picks the array (0 weaponShopSButtons, 1 shipServiceSButtons, 2 tavernSButtons, 3
	/// returnShipSButtons) and quickNumber picks the entry; names outside 0..3 do nothing. Example:
	/// a button named "2" with quickNumber 3 calls tavernSButtons[3].OnMouseEnter().
	/// </summary>
	public void EnterStationQuickButton(GameObject go)
	{
        int buttonKind = System.Convert.ToInt32(go.name);

        // The range check uses weaponShopSButtons.Length for all four arrays, so the other three
        // must be at least that long for the index to be valid.
        if (quickNumber >= 0 && quickNumber < weaponShopSButtons.Length)
        {
            switch (buttonKind)
            {
                case 0:
                    weaponShopSButtons[quickNumber].OnMouseEnter();
                    break;
                case 1:
                    shipServiceSButtons[quickNumber].OnMouseEnter();
                    break;
                case 2:
                    tavernSButtons[quickNumber].OnMouseEnter();
                    break;
                case 3:
                    returnShipSButtons[quickNumber].OnMouseEnter();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Mirrors EnterStationQuickButton for pointer-exit, with the same name parsing, quickNumber
    /// range check and array mapping.
    /// </summary>
    public void ExitStationQuickButton(GameObject go)
    {
        int buttonKind = System.Convert.ToInt32(go.name);

        if (quickNumber >= 0 && quickNumber < weaponShopSButtons.Length)
        {
            switch (buttonKind)
            {
                case 0:
                    weaponShopSButtons[quickNumber].OnMouseExit();
                    break;
                case 1:
                    shipServiceSButtons[quickNumber].OnMouseExit();
                    break;
                case 2:
                    tavernSButtons[quickNumber].OnMouseExit();
                    break;
                case 3:
                    returnShipSButtons[quickNumber].OnMouseExit();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Same dispatch as the enter and exit handlers, but it forwards OnMouseDown. The tooltip is
    /// parked out of view first, the same way GotoStationRoutine does on arrival, so any tooltip
    /// shown while hovering is moved away before the click is handled.
    /// </summary>
    public void ClickStationQuickButton(GameObject go)
    {
        equipTooltips[0].body.localPosition = new Vector3(-2000, -2000, 0);

        int buttonKind = System.Convert.ToInt32(go.name);

        if (quickNumber >= 0 && quickNumber < weaponShopSButtons.Length)
        {
            switch (buttonKind)
            {
                case 0:
                    weaponShopSButtons[quickNumber].OnMouseDown();
                    break;
                case 1:
                    shipServiceSButtons[quickNumber].OnMouseDown();
                    break;
                case 2:
                    tavernSButtons[quickNumber].OnMouseDown();
                    break;
                case 3:
                    returnShipSButtons[quickNumber].OnMouseDown();
                    break;
                default:
                    break;
            }
        }
    }
	
	/// <summary>
	/// Starts StartBattleRoutine as a coroutine on this MonoBehaviour. When skipCutscenes is true
	/// the routine has no yield and finishes before StartCoroutine returns. Otherwise the battle is
	/// set up after the fades: about 1 second later, or 4.7 seconds when an intro model plays.
	/// </summary>
	public void StartBattle(int type, Result[] afterBattleResults, EnemiesType enemiesType, MissionType mission)
	{
        StartCoroutine(StartBattleRoutine(type, afterBattleResults, enemiesType, mission));
	}
	
	/// <summary>
	/// Saves afterBattleResults for AfterBattle and can play an intro cutscene. It then switches
	/// the interface from map to battle and sets difficulty for types below 11. Finally it picks
	/// lighting and skybox by type and starts either a generated dungeon or a fixed battle.
	/// </summary>
	private IEnumerator StartBattleRoutine(int type, Result[] afterBattleResults, EnemiesType enemiesType, MissionType mission)
	{
        afterBattleResultsSaved = afterBattleResults;

        if (!skipCutscenes)
        {
            // The cutscene path fades with BattleManager's own black screen, not
            // InterfaceManager's.
            BattleManager.instance.blackScreen.PlayForward();
            inAction = true;

            yield return new WaitForSeconds(1f);

            mainInterfacePanel.SetActive(false);
            nodsParent.SetActive(false);
            cameraScript.gameObject.SetActive(false);

            inAction = false;

            // Maps battle type to an intro model: 1, 2, 4, 7 and 9 share model 21; 6 and 11 share
            // 20; 3 uses 37; 5 and 8 use 38. Every other type keeps -1 and plays no intro.
            int introModel = -1;

            switch(type)
            {
                case 1:
                case 2:
                case 4:
                case 7:
                case 9:
                    introModel = 21;
                    break;
                case 6:
                case 11:
                    introModel = 20;
                    break;
                case 3:
                    introModel = 37;
                    break;
                case 5:
                case 8:
                    introModel = 38;
                    break;
                default:
                    break;
            }

            // The intro runs for 2.7 seconds after the fade lifts, then a 1-second fade to black
            // covers its removal. With no intro model, the setup below runs right after the first
            // 1-second wait and the screen is not faded back here.
            if (introModel >= 0)
            {
                premadeModels[introModel].SetActive(true);
                premadeModels[introModel].GetComponent<Animation>().Play();

                BattleManager.instance.blackScreen.PlayReverse();
                yield return new WaitForSeconds(2.7f);

                BattleManager.instance.blackScreen.PlayForward();
                yield return new WaitForSeconds(1f);

                premadeModels[introModel].SetActive(false);
            }
        }

        // These lines also run when cutscenes are skipped, so both paths end with the map
        // interface, nodes and campaign paths hidden and the battle panel and camera shown.
        nodsParent.SetActive(false);
        mainInterfacePanel.SetActive(false);
        cameraScript.gameObject.SetActive(true);
        battleInterfacePanel.SetActive(true);
        CampaignManager.instance.campaignPath.gameObject.SetActive(false);
        CampaignManager.instance.campaignPathGone.gameObject.SetActive(false);

        // Survival battles get no restart button; AfterBattle hides it again in every mode.
        if (gameMode != GameMode.Survival)
        {
            restartBattleButton.SetActive(true);
        }

        // Only types below 11 set BattleManager.difficulty. If the current node button is more
        // than 100 units from followerShip, currentDifficulty is used; otherwise difficulty is
        // forced to 5. Example: a node at (0,0,0) and followerShip at (60,0,80) are exactly 100
        // apart, which is not greater than 100, so difficulty becomes 5.
        if (type < 11)
        {
            if (Vector3.Distance(nodsButtons[currentPosition].transform.position, followerShip.position) > 100)
            {
                BattleManager.instance.difficulty = currentDifficulty;
            }
            else
            {
                BattleManager.instance.difficulty = 5;
            }
        }

        // Each case turns on one entry of lights by index (none for type 5) and sets the skybox
        // before starting the battle. Types 1 to 9 build a generated dungeon through
        // GeneratedBattleManager. Types 0 and 11 to 32 call BattleManager.StartBattle directly,
        // with an enemy type fixed here rather than enemiesType.
        switch (type)
        {
            case 0:
                // The loop compares each index with 2, so only lights[2] stays on and every other
                // light is switched off; lights needs at least three entries for any light to be
                // on.
                for (int i = 0; i < lights.Length; i++)
                {
                    lights[i].SetActive(i == 2);
                }

                RenderSettings.skybox = skyboxes[0];

                // Loads the SurvivalMap prefab from Resources and instantiates it at the origin.
                // The instance becomes fBattlePrefabs[0].model, and its child named Cells becomes
                // the fixed cell parent, before StartBattle is called with index 0. Resources.Load
                // returns null for a missing asset and Find returns null for a missing Cells
                // child, so both must exist.
                UnityEngine.Object survivalMapPrefab = Resources.Load("SurvivalMap");
                CampaignManager.instance.fbm.fBattlePrefabs[0].model = Instantiate(survivalMapPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                CampaignManager.instance.fbm.fBattlePrefabs[0].fixedCellsParent = CampaignManager.instance.fbm.fBattlePrefabs[0].model.transform.Find("Cells").gameObject;
                BattleManager.instance.StartBattle(squad.ToArray(), 0, true, EnemiesType.Police, mission);
                break;
            case 1:
            case 2:
            case 7:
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
            // Type 5 turns every light off and sets the skybox to null instead of picking one from
            // skyboxes.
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

                RenderSettings.skybox = skyboxes[0];
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.Police, mission);
                break;
            case 12:
                for (int i = 0; i < lights.Length; i++)
                {
                    lights[i].SetActive(i == 2);
                }

                RenderSettings.skybox = skyboxes[0];
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.PsiAnomaly, mission);
                break;
            // Types 13 to 32 leave lights and skybox as they were and only choose the enemy type:
            // PsiAnomaly for 13 to 15, Bandits for 16 to 32.
            case 13:
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.PsiAnomaly, mission);
                break;
            case 14:
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.PsiAnomaly, mission);
                break;
            case 15:
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.PsiAnomaly, mission);
                break;
            case 16:
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.Bandits, mission);
                break;
            case 17:
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.Bandits, mission);
                break;
            case 18:
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.Bandits, mission);
                break;
            case 19:
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.Bandits, mission);
                break;
            case 20:
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.Bandits, mission);
                break;
            case 21:
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.Bandits, mission);
                break;
            case 22:
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.Bandits, mission);
                break;
            case 23:
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.Bandits, mission);
                break;
            case 24:
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.Bandits, mission);
                break;
            case 25:
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.Bandits, mission);
                break;
            case 26:
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.Bandits, mission);
                break;
            case 27:
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.Bandits, mission);
                break;
            case 28:
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.Bandits, mission);
                break;
            case 29:
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.Bandits, mission);
                break;
            case 30:
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.Bandits, mission);
                break;
            case 31:
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.Bandits, mission);
                break;
            case 32:
                BattleManager.instance.StartBattle(squad.ToArray(), type, true, EnemiesType.Bandits, mission);
                break;
        }
    }
	
	/// <summary>
	/// Restores the map after a battle, then applies the outcome in a fixed order: trait rolls, the
	/// results message, experience, removal of dead members, robot reset, loot, and finally a save.
	/// Experience is given before dead members are removed, so those members also receive it just
	/// before they leave squad.
	/// </summary>
	public void AfterBattle(int addedExp, InventoryItem[] loot, List<int> deadIds)
	{
        // All lights are turned off and skybox 0 is restored, which undoes whatever
        // StartBattleRoutine selected.
        for (int i = 0; i < lights.Length; i++)
        {
            lights[i].SetActive(false);
        }

        RenderSettings.skybox = skyboxes[0];
        mainInterfacePanel.SetActive(true);
        battleInterfacePanel.SetActive(false);
        nodsParent.SetActive(true);
        CampaignManager.instance.campaignPath.gameObject.SetActive(true);
        CampaignManager.instance.campaignPathGone.gameObject.SetActive(true);

        // Places the camera 5 units back on X and 10 back on Z from the current node, at height
        // 17, looking down at 60° pitch and 45° yaw. Example: a node at (20, 0, 30) puts the
        // camera at (15, 17, 20).
        cameraScript.transform.position = new Vector3(instance.nodsButtons[instance.currentPosition].transform.position.x - 5, 17, instance.nodsButtons[instance.currentPosition].transform.position.z - 10);
        cameraScript.transform.rotation = Quaternion.Euler(60f, 45f, 0f);
        cameraScript.centerVector = nodsButtons[currentPosition].transform;
        cameraScript.maxX = 120;
        cameraScript.minX = -120;
        cameraScript.locked = false;
        // FreeMode gets a wider Y range (-135..120) than the other modes (-45..30); X stays
        // -120..120 and height 12..40 in every mode.
        if (this.gameMode == GameMode.FreeMode)
        {
            cameraScript.maxY = 120;
            cameraScript.minY = -135;
        }
        else
        {
            cameraScript.maxY = 30;
            cameraScript.minY = -45;
        }
        cameraScript.maxHeight = 40;
        cameraScript.minHeight = 12;
        cameraScript.moving = true;
        cameraScript.rotate = false;
        cameraScript.zoom = true;

        restartBattleButton.SetActive(false);

        // currentAngle is set to the same 45° yaw that was given to the transform.
        cameraScript.transform.eulerAngles = new Vector3(60f, 45f, 0);
        cameraScript.currentAngle = 45f;

        bool gainedTraits = false;
        string gainedTraitsMessage = string.Empty;

        // Traits are rolled only when the finished battle's savedType is below 11, the same
        // threshold used for difficulty when the battle started.
        if (BattleManager.instance.savedType < 11)
        {
            // For each id in traitsAssignedChars, the inner loop looks for a squad member with
            // that id, fewer than 4 traits and not in deadIds. If several match, the last one
            // wins; if none match, no trait is given for that id.
            for(int i = 0; i < BattleManager.instance.traitsAssignedChars.Count; i++)
            {
                Character character = null;

                for (int x = 0; x < squad.Count; x++)
                {
                    if (squad[x].traits.Count < 4 && !deadIds.Contains(squad[x].id) && squad[x].id == BattleManager.instance.traitsAssignedChars[i])
                    {
                        character = squad[x];
                    }
                }

                // gainedTraits is reassigned on every pass, so after the loop it reflects the last
                // id checked. It is also true whenever more than one id was assigned.
                gainedTraits = character != null || BattleManager.instance.traitsAssignedChars.Count > 1;

                if (character != null)
                {
                    List<Trait> traits = new List<Trait>();
                 
                    // isTraitsPositive is read at the same index i as traitsAssignedChars, so the
                    // two lists must stay aligned. A positive roll offers every listed trait the
                    // character lacks. Tenacious and ExperiencedGrenadier are limited to Soldier,
                    // ExperiencedHealer to Support, and each Master trait to specific weaponMain
                    // ids.
                    if (BattleManager.instance.isTraitsPositive[i])
                    {
                        if(!character.traits.Contains(Trait.SharpSight))
                            traits.Add(Trait.SharpSight);

                        if(!character.traits.Contains(Trait.Agile))
                            traits.Add(Trait.Agile);

                        if(!character.traits.Contains(Trait.Resilient))
                            traits.Add(Trait.Resilient);

                        if(!character.traits.Contains(Trait.Steady))
                            traits.Add(Trait.Steady);

                        if(!character.traits.Contains(Trait.Quick))
                            traits.Add(Trait.Quick);

                        if(!character.traits.Contains(Trait.ThickSkin))
                            traits.Add(Trait.ThickSkin);
                         
                        if(!character.traits.Contains(Trait.Focused))
                            traits.Add(Trait.Focused);

                        if(!character.traits.Contains(Trait.Tenacious) && character.playerClass == PlayerClass.Soldier)
                            traits.Add(Trait.Tenacious);

                        if(!character.traits.Contains(Trait.ExperiencedHealer) && character.playerClass == PlayerClass.Support)
                            traits.Add(Trait.ExperiencedHealer);

                        if(!character.traits.Contains(Trait.ExperiencedGrenadier) && character.playerClass == PlayerClass.Soldier)
                            traits.Add(Trait.ExperiencedGrenadier);

                        // Example: a Soldier with no traits whose weaponMain.id is 3 gets the
                        // seven general traits, Tenacious, ExperiencedGrenadier, RifleMaster and
                        // the six traits after the Master checks. That is 16 candidates in all, so
                        // traitIndex falls in 0..15.
                        if (!character.traits.Contains(Trait.ShotgunMaster))
                        {
                            if (character.weaponMain.id == 7 || character.weaponMain.id == 8 || character.weaponMain.id == 15 || character.weaponMain.id == 19)
                                traits.Add(Trait.ShotgunMaster);
                        }

                        if (!character.traits.Contains(Trait.RifleMaster))
                        {
                            if (character.weaponMain.id == 3 || character.weaponMain.id == 4 || character.weaponMain.id == 5 || character.weaponMain.id == 23)
                                traits.Add(Trait.RifleMaster);
                        }

                        if (!character.traits.Contains(Trait.PistolMaster))
                        {
                            if (character.weaponMain.id == 0 || character.weaponMain.id == 1 || character.weaponMain.id == 2 || character.weaponMain.id == 14)
                                traits.Add(Trait.PistolMaster);
                        }

                        if (!character.traits.Contains(Trait.HeavyMaster))
                        {
                            if (character.weaponMain.id == 18 || character.weaponMain.id == 20 || character.weaponMain.id == 21 || character.weaponMain.id == 22)
                                traits.Add(Trait.HeavyMaster);
                        }

                        if (!character.traits.Contains(Trait.RobotKiller))
                            traits.Add(Trait.RobotKiller);

                        if (!character.traits.Contains(Trait.SwarmKiller))
                            traits.Add(Trait.SwarmKiller);

                        if (!character.traits.Contains(Trait.Smart))
                            traits.Add(Trait.Smart);

                        if (!character.traits.Contains(Trait.Daredevil))
                            traits.Add(Trait.Daredevil);

                        if (!character.traits.Contains(Trait.Perceptive))
                            traits.Add(Trait.Perceptive);

                        if (!character.traits.Contains(Trait.Impulsive))
                            traits.Add(Trait.Impulsive);
                    }
                    else
                    {
                        // A negative roll draws only from the flaw traits below that the character
                        // lacks; class and weapon play no part in it.
                        if (!character.traits.Contains(Trait.InjuredEye))
                            traits.Add(Trait.InjuredEye);

                        if (!character.traits.Contains(Trait.InjuredLeg))
                            traits.Add(Trait.InjuredLeg);

                        if (!character.traits.Contains(Trait.Clumsy))
                            traits.Add(Trait.Clumsy);

                        if (!character.traits.Contains(Trait.Sickly))
                            traits.Add(Trait.Sickly);

                        if (!character.traits.Contains(Trait.Unlucky))
                            traits.Add(Trait.Unlucky);

                        if (!character.traits.Contains(Trait.WeakInSpirit))
                            traits.Add(Trait.WeakInSpirit);

                        if (!character.traits.Contains(Trait.Dumb))
                            traits.Add(Trait.Dumb);

                        if (!character.traits.Contains(Trait.Maniac))
                            traits.Add(Trait.Maniac);

                        if (!character.traits.Contains(Trait.Masochist))
                            traits.Add(Trait.Masochist);
                    }

                    // Random.Range with int arguments excludes the upper bound, so traitIndex is a valid
                    // index while traits is non-empty. The negative list always has all nine
                    // entries when a character has fewer than 4 traits, but the positive list
                    // narrows as traits are earned.
                    int traitIndex = UnityEngine.Random.Range(0, traits.Count);
                    // The message line depends on Localization.language. Each case indexes a names
                    // array by the trait's integer value, so every array must cover all Trait
                    // values. Chinese pairs a Chinese sentence with the English traitsNames array.
                    // A language that matches no case adds no line, but the trait is still added
                    // below.
                    switch(Localization.language)
	                   {
		                  case "English":
                            gainedTraitsMessage += "\n" + character.name + " has developed a new trait:"+traitsNames[(int)traits[traitIndex]];
		                  break;
                        case "Russian":
                            gainedTraitsMessage += "\n" + character.name + " выработал новую черту характера:"+traitsNamesRus[(int)traits[traitIndex]];
		                  break;
                        case "Chinese":
                            gainedTraitsMessage += "\n" + character.name + " 士兵已经开发出一种新特质:" + traitsNames[(int)traits[traitIndex]];
                          break;
                        case "French":
                            gainedTraitsMessage += "\n" + character.name + " a nouveau trait:"+traitsNamesFr[(int)traits[traitIndex]];
		                  break;
                        case "German":
                            gainedTraitsMessage += "\n" + character.name + " hat eine neue Eigenschaft:"+traitsNamesGer[(int)traits[traitIndex]];
                          break;
                        case "Spanish":
                            gainedTraitsMessage += "\n" + character.name + " ha desarrollado un nuevo rasgo:"+traitsNamesSP[(int)traits[traitIndex]];
		                  break;
	                    }

                    // The chosen trait is added after the message is built. That way the name and
                    // the stored trait always come from the same traitIndex.
                    character.traits.Add(traits[traitIndex]);
                    
                }
            }
        }
		
        // afterMessage is cleared and its tween played only when there are results or traits;
        // otherwise the lines below append to whatever text it already holds.
        if (afterBattleResultsSaved.Length > 0 || gainedTraits)
        {
            abMessageTween.PlayForward();
            afterMessage.text = string.Empty;
        }

        // Each saved result is passed to AddResult in order, together with afterMessage.
        for (int i = 0; i < afterBattleResultsSaved.Length; i++)
        {
            AddResult(afterBattleResultsSaved[i], afterMessage);
        }

        // The trait lines come after all results; when no trait was gained, this adds only a
        // newline.
        afterMessage.text += "\n" + gainedTraitsMessage;

        for (int i = 0; i < squad.Count; i++)
        {
            squad[i].AddExperience(addedExp);
        }

        // Removing at i shifts the next member into slot i, so i is decremented to check that slot
        // again. Without it, the second of two adjacent dead members would stay in squad.
        for (int i = 0; i < squad.Count; i++)
        {
            if (deadIds.Contains(squad[i].id))
            {
                squad.RemoveAt(i);
                i--;
            }
        }

        // If the robot's id is among the dead, the robot is cleared and its building progress is
        // reset to 0.
        if (CyborgCreatorManager.instance.haveRobot && deadIds.Contains(CyborgCreatorManager.instance.robotData.id))
        {
            CyborgCreatorManager.instance.haveRobot = false;
            CyborgCreatorManager.instance.robotBuildingProgress = 0;
        }

        // Loot is added in order only while inventory holds fewer than 18 items; anything past
        // that is not added. Example: with 16 items and 4 loot entries, only the first 2 are kept.
        for (int i = 0; i < loot.Length; i++)
        {
            if (inventory.Count < 18)
                inventory.Add(loot[i]);
        }

        RefreshAbFlashing();

        // abFlashing1 is switched on after RefreshAbFlashing whenever there was any loot, even if
        // none of it fit in inventory.
        if (loot.Length > 0)
        {
            abFlashing1.SetActive(true);
        }

        if (gameMode == GameMode.Conquest)
        {
            ConquestManager.instance.WinBattle();
        }

        InterfaceManager.instance.inButton = false;

        // Saving is the last step, after every change made above.
        SaveGame();
    }

    /// <summary>
    /// Returns the squad list itself when inSquad is true and the reserve list otherwise, so
    /// callers that change the result change that list.
    /// </summary>
    public List<Character> squadOrReserve
    {
        get
        {
            if (inSquad)
                return squad;
            else
                return reserve;
        }
    }

    /// <summary>
    /// Does nothing while the parent of the first options sub-panel sits at local position zero.
    /// Otherwise it opens panel 1 on the first squad member, with inSquad set so squadOrReserve
    /// returns squad, and refreshes the character and squad views. It then takes the camera out of
    /// script control and puts it at the fixed pose charCameraPos[0].
    /// </summary>
    public void OpenCharactersWindow()
    {
        if (InterfaceManager.instance.optionsSubPanels[0].transform.parent.localPosition == Vector3.zero)
        {
            return;
        }
        
        inMenu = true;

        ActivatePanel(1);
        chosenSoldier = 0;
        inSquad = true;
        RefreshCharacterWindow();
        RefreshSquadManagent();
        OpenInventory();

        premadeModels[0].SetActive(true);
        // cameraScript is disabled before its transform is moved, so its per-frame updates stop
        // and do not move the camera away from the character pose.
        cameraScript.enabled = false;
        cameraScript.transform.position = charCameraPos[0].position;
        cameraScript.transform.rotation = charCameraPos[0].rotation;

        RefreshAbFlashing();

        modelPreview.gameObject.SetActive(true);

        // Unity's object-to-bool check is false for null or destroyed objects, so these guards
        // also skip panels that were already destroyed. Panel 0 is destroyed only if it is still
        // active when panel 1 is shown.
        if(inTutorial && InterfaceManager.instance.tutorialPanels[1])
        {
            InterfaceManager.instance.tutorialPanels[1].SetActive(true);
            if(InterfaceManager.instance.tutorialPanels[0] && InterfaceManager.instance.tutorialPanels[0].activeSelf)
                Destroy(InterfaceManager.instance.tutorialPanels[0]);
        }

        // Every weapon mod model is hidden, so none of them shows next to the character preview.
        for (int i = 0; i < WeaponsModManager.instance.models.Length; i++)
        {
            WeaponsModManager.instance.models[i].SetActive(false);
        }
    }

    /// <summary>
    /// Shows only panel panelIndex and hides the rest. Passing -1 (or any index out of range) hides every
    /// panel.
    /// </summary>
    public void ActivatePanel(int panelIndex)
    {
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].SetActive(i == panelIndex);
        }

    }
	
	/// <summary>
	/// Fades to black and starts fading back after 0.25 seconds; the routine ends as soon as the
	/// reverse fade starts, without waiting for it to finish.
	/// </summary>
	private IEnumerator Transition(string message)
	{
        InterfaceManager.instance.blackScreen.PlayForward();

        yield return new WaitForSeconds(0.25f);

        InterfaceManager.instance.blackScreen.PlayReverse();
	}
}
