/*
 * Sets up a new run and builds its galaxy map. Start restores saved unlocks and routes error logs
 * into an on-screen window. AssignStartGameStats turns the chosen start options into difficulty,
 * money, fuel, items and levels, then hands off by game mode. For Campaign, FreeMode and Survival
 * it calls GenerateMap, which runs GenerateNods and then AssignEvents; Conquest goes to
 * ConquestManager instead. GenerateNods fills currentNods and nodsButtons in step, so nod j and
 * button j always describe the same map point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Cs2mod;
using System.Xml.Serialization;
using System.Linq;

public partial class GameManager : MonoBehaviour {

	void Awake() {
		// Set in Awake, which Unity runs before any Start, so other objects can reach instance
		// from their own Start.
		instance = this;
	}

	// Use this for initialization
	void Start () {
		// Unlocks are saved as integers that each end in '/'. For example "3/7/" splits into "3",
		// "7" and "", and the check below skips the empty last field. A field that is not a number
		// makes Convert.ToInt32 throw.
		string savedUnlocks = FileBasedPrefs.GetString("Unlocks", string.Empty);
		if (!string.IsNullOrEmpty (savedUnlocks)) {
			string[] unlockFields = savedUnlocks.Split (new char[] { '/' });
			for (int i = 0; i < unlockFields.Length; i++) {
				if (!string.IsNullOrEmpty (unlockFields [i])) {
					Unlock unlock = (Unlock)Convert.ToInt32 (unlockFields [i]);
					currentUnlocks.Add (unlock);
				}
			}
		}
		// From here on, every Error, Assert or Exception log opens the error window through
		// HandleLog.
		Application.logMessageReceived += HandleLog;
		ActivatePanel (0);
		battleInterfacePanel.SetActive(false);
		mainInterfacePanel.SetActive (true);
	}
	/// <summary>
	/// Places each event of geEvents.eventsPool on the current nod in turn and starts it. It then
	/// presses every action button whose action is not a return action, with 0.3 seconds between
	/// steps. Before that it adds systemsDatabase[6] to systems with its build turn set to 4.
	/// </summary>
	IEnumerator TestEvents () {
		yield return new WaitForSeconds (5f);
		ShipSystem testSystem = systemsDatabase [6];
		testSystem.currentBuildTurn = 4;
		systems.Add (testSystem);
		for (int i = 0; i < geEvents.eventsPool.Count; i++) {
			currentNods [currentPosition].eventHere = geEvents.eventsPool [i];
			StartEvent (currentNods [currentPosition].eventHere);
			yield return new WaitForSeconds (0.3f);
			for (int j = 0; j < currentNods [currentPosition].eventHere.GetActions (100f).Length; j++) {
				if (!currentNods [currentPosition].eventHere.availableActions [j].returnAction) {
					Debug.Log (i + "," + j);
					Action (actionsButtons [j]);
					yield return new WaitForSeconds (0.3f);
				}
			}
		}
	}
	void HandleLog(string logString, string stackTrace, LogType type) {
		// Plain logs and warnings are ignored. Other types add their message and stack trace to
		// errorLog, and the text keeps growing because CloseErrorWindow only hides the window.
		if (type == LogType.Log || type == LogType.Warning) {return;}
		errorWindow.SetActive (true);
		errorLog.text += logString + ", ";
		errorLog.text += stackTrace;
	}
	public void CloseErrorWindow () {
		errorWindow.SetActive (false);
	}
	/// <summary>
	/// isHardcore is expected to be 2, 1, 0 or -1. Any other value, or a mode other than FreeMode
	/// or Campaign, leaves the three difficulty fields as they were. For example, 0 with Campaign
	/// gives a minimum of 0.6, a maximum of 5 and a start of 0.45. Levels 2 and 1 set the same
	/// values.
	/// </summary>
	public void AssignStartGameStats(Character[] startSquad, List<int> system, int isHardcoreS, GameMode mode, ShipType shipTypeCh, int mapWidth, bool permadeathS, bool factionsS, bool blackholesS, float pursuit) {
        for (int i = 0; i < startSquad.Length; i++) {
			squad.Add (startSquad[i]);
		}
		shipType = shipTypeCh;
		isHardcore = isHardcoreS;
		gameMode = mode;
		galaxyMapWidth = mapWidth;
		permadeath = permadeathS;
		factions = factionsS;
		blackHoles = blackholesS;
		pursuitersSpeed = pursuit;
		switch (isHardcore) {
		case 2:
			switch (mode) {
			case GameMode.FreeMode:
				difficultyMin = 0.8f;
				maxDifficulty = 6f;
				currentDifficulty = 0.8f;
				break;
			case GameMode.Campaign:
				difficultyMin = 0.8f;
				maxDifficulty = 6f;
				currentDifficulty = 0.8f;
				break;
			}
			break;
		case 1:
			switch (mode) {
			case GameMode.FreeMode:
				difficultyMin = 0.8f;
				maxDifficulty = 6f;
				currentDifficulty = 0.8f;
				break;
			case GameMode.Campaign:
				difficultyMin = 0.8f;
				maxDifficulty = 6f;
				currentDifficulty = 0.8f;
				break;
			}
			break;
		case 0:
			switch (mode) {
			case GameMode.FreeMode:
				difficultyMin = 0.6f;
				maxDifficulty = 5f;
				currentDifficulty = 0.5f;
				break;
			case GameMode.Campaign:
				difficultyMin = 0.6f;
				maxDifficulty = 5f;
				currentDifficulty = 0.45f;
				break;
			}
			break;
		case -1:
			switch (mode) {
			case GameMode.FreeMode:
				difficultyMin = 0.6f;
				maxDifficulty = 4f;
				currentDifficulty = 0.4f;
				break;
			case GameMode.Campaign:
				difficultyMin = 0.6f;
				maxDifficulty = 4f;
				currentDifficulty = 0.45f;
				break;
			}
			break;
		}
		// Each entry is a start bonus id. 0 adds 80 credits, 1 adds three implants and light
		// armor, 2 sets every squad member to level 3, and 3 sets fuel to 60. Because fuel is set
		// rather than added, a duplicate 3 changes nothing, while a duplicate 0 gives 160 credits.
		// Unknown ids are ignored.
		for (int i = 0; i < system.Count; i++) {
			switch (system [i]) {
			case 0:
				currentMoney += 80;
				creditsLabel.text = currentMoney.ToString ();
				break;
			case 1:
                    inventory.Add(new InventoryItem() { type = InvItemType.secondaryEquip, Icon = Equipment.SmallHealthImplant.ToString(), dataId = 1 });
                    inventory.Add(new InventoryItem() { type = InvItemType.secondaryEquip, Icon = Equipment.SmallAccuracyImplant.ToString(), dataId = 2 });
                    inventory.Add(new InventoryItem() { type = InvItemType.secondaryEquip, Icon = Equipment.SmallResourceImplant.ToString(), dataId = 6 });
                    inventory.Add(new InventoryItem() { type = InvItemType.armor, dataId = 0, Icon = "Armor1", name = "Light armor" });
				break;
			case 2:
				for (int j = 0;j < squad.Count; j++) {
					squad [j].level = 3;
				}
				break;
			case 3:
				currentFuel = 60;
				fuelLabel.text = currentFuel.ToString ();
				break;
			}
		}
		// This runs after the bonuses, so bonus 3 plus an Explorer ship ends at 70 fuel.
		if (shipType == ShipType.Explorer) {
			currentFuel += 10;
			fuelLabel.text = currentFuel.ToString ();
		}
		
		RefreshShipSystems ();

		// Campaign and FreeMode build the map and save at once. Survival builds a small map,
		// blocks input through inAction, and starts its battle half a second later. Conquest skips
		// GenerateMap entirely.
		switch (gameMode) {
		case GameMode.Campaign:
		case GameMode.FreeMode:
			GenerateMap ();
			SaveGame ();
			break;
		case GameMode.Survival:
			GenerateMap ();
			inAction = true;
			StartCoroutine (WaitBeforeStartSurvival ());
			break;
		case GameMode.Conquest:
			ConquestManager.instance.GenerateMap ();
			break;
		}
		// The flag is written before the language check, so a Russian player's first campaign
		// marks the tutorial as shown without running it.
		if (FileBasedPrefs.GetInt("Tutorial", 0) == 0 && gameMode == GameMode.Campaign) {
			FileBasedPrefs.SetInt ("Tutorial", 1);
			if (Localization.language != "Russian") {
				StartCoroutine (StartTutorial ());
				inTutorial = true;
			}
		}
		if (gameMode == GameMode.Campaign) {
			galaxyLength = 100f;
		}
	}
	IEnumerator WaitBeforeStartSurvival () {
		yield return new WaitForSeconds (0.5f);
		StartBattle (0, new Result[0], EnemiesType.Police, MissionType.Survival);
	}
	/// <summary>
	/// This is a timed script. It locks the camera, then shows two dialog lines for 7 and 5 seconds
	/// while pointing the camera at the first campaign nod and then the follower ship. After that
	/// it gives camera control back and opens tutorial panel 0. squad must hold at least one
	/// character, or squad[0] throws. A language outside the six listed leaves the dialog label
	/// unchanged.
	/// </summary>
	IEnumerator StartTutorial () {
		cameraScript.moving = false;
		cameraScript.zoom = false;
		yield return new WaitForSeconds (1f);
		CampaignManager.instance.dialogWindow.SetActive (true);
		switch (Localization.language) {
		case "English":
			CampaignManager.instance.dialogLabel.text = "We've got the package, now we need to get to the contact point to report about our success.";
			break;
		case "Russian":
			CampaignManager.instance.dialogLabel.text = "Груз у нас, теперь нам нужно добраться до точки контакта чтобы рассказать о нашем успехе";
			break;
		case "Chinese":
			CampaignManager.instance.dialogLabel.text = "我们已经得到了包裹，现在我们需要到联络点报告我们的成功。";
			break;
		case "French":
			CampaignManager.instance.dialogLabel.text = "Nous avons le package, nous devons maintenant nous rendre au point de contact pour rendre compte de notre succès.";
			break;
		case "German":
			CampaignManager.instance.dialogLabel.text = "Wir haben das Paket, jetzt müssen wir zur Kontaktstelle, um über unseren Erfolg zu berichten.";
			break;
		case "Spanish":
			CampaignManager.instance.dialogLabel.text = "Conseguimos el paquete, ahora tenemos que ir al punto de contacto y reportarnos.";
			break;
		}
		for (int i = 0; i < CampaignManager.instance.fixedDialogModels.Length; i++) {
			// i is never -1, so this hides every fixed dialog model.
			CampaignManager.instance.fixedDialogModels[i].SetActive(i == -1);
		}
		CampaignManager.instance.dialogWindowModel.gameObject.SetActive (true);
		CampaignManager.instance.dialogWindowModel.ActivateSkin (instance.squad[0]);
		CampaignManager.instance.dialogName.text = instance.squad[0].name;
        cameraScript.centerVector = CampaignManager.instance.campaignNods[0].transform;
		yield return new WaitForSeconds (7f);
		switch (Localization.language) {
		case "English":
			CampaignManager.instance.dialogLabel.text = "Federation sent their fleet to capture us. " +
				"We can't stay in one place for too long";
			break;
		case "Russian":
			CampaignManager.instance.dialogLabel.text = "Федерация послала свой флот чтобы захватить нас. Нельзя оставаться на месте слишком долго.";
			break;
		case "Chinese":
			CampaignManager.instance.dialogLabel.text = "联邦派遣他们的舰队来抓我们。 我们不能在一个地方逗留太久";
			break;
		case "French":
			CampaignManager.instance.dialogLabel.text = "La fédération a envoyé sa flotte pour nous capturer. Nous ne pouvons pas rester au même endroit trop longtemps";
			break;
		case "German":
			CampaignManager.instance.dialogLabel.text = "Die Föderation hat ihre Flotte geschickt, um uns zu fangen. Wir können nicht zu lange an einem Ort bleiben";
			break;
		case "Spanish":
			CampaignManager.instance.dialogLabel.text = "La federación envió a su flota para capturarnos. No podemos quedarnos en un solo lugar por mucho tiempo.";
			break;
		}
		cameraScript.centerVector = followerShip;
		yield return new WaitForSeconds (5f);
		CampaignManager.instance.dialogWindow.SetActive (false);
		cameraScript.centerVector = nodsButtons [currentPosition].transform;
		cameraScript.moving = true;
		cameraScript.zoom = true;
		InterfaceManager.instance.tutorialPanels [0].SetActive (true);
		// French, German and Chinese swap the default tutorial panels for their own. Every other
		// language keeps origTtPan.
		switch (Localization.language) {
		case "French":
			for (int i = 0; i < origTtPan.Length; i++) {
				origTtPan [i].SetActive (false);
			}
			for (int i = 0; i < frenchTutPanels.Length; i++) {
				frenchTutPanels [i].SetActive (true);
			}
			break;
		case "German":
			for (int i = 0; i < origTtPan.Length; i++) {
				origTtPan [i].SetActive (false);
			}
			for (int i = 0; i < gerTutPanels.Length; i++) {
				gerTutPanels [i].SetActive (true);
			}
			break;
		}
		if (Localization.language == "Chinese") {
			for (int i = 0; i < origTtPan.Length; i++) {
				origTtPan [i].SetActive (false);
			}
			for (int i = 0; i < chineseTutPan.Length; i++) {
				chineseTutPan [i].SetActive (true);
			}
		}
	}
	// Update is called once per frame
	void Update () {
		// The dragged item follows the mouse. Pixel coordinates become clamped viewport fractions,
		// so (960, 540) on a 1920x1080 screen becomes (0.5, 0.5, -1) before the UI camera maps it
		// to the world. A right click cancels the drag: it parks the item far off screen and
		// resets both drag indexes to -1.
		if (isDragging) {
			Vector3 pos = Input.mousePosition;
			pos.x = Mathf.Clamp01 (pos.x / Screen.width);
			pos.y = Mathf.Clamp01 (pos.y / Screen.height);
			pos.z = -1;
			draggedTransform.position = uiCamera.ViewportToWorldPoint (pos);
			if (Input.GetMouseButtonDown(1)) {
				isDragging = false;
				draggedTransform.localPosition = new Vector3(1000, 1000, 1000);
				draggedFrom = -1;
				draggedId = -1;
			}
		}
		// This is an editor-only key that refills the weapon merchant. The loop bound is drawn
		// again on each pass, so the stock ends up with 12 to 14 items.
		if (Input.GetKeyDown (KeyCode.M) && Application.isEditor) {
            station.weaponMerchantassortiment = new List<InventoryItem>();
            for (int i = 0; i < UnityEngine.Random.Range(12, 15); i++) {
                var item = GetRandomItem();
                station.weaponMerchantassortiment.Add(item);
            }
            RefreshWeaponShop();
        }
		// This is an editor-only key that closes the event window and gives back input and camera
		// control.
		if (Input.GetKeyDown (KeyCode.K) && Application.isEditor ) {
			eventWindow.PlayReverse ();
			inAction = false;
			cameraScript.enabled = true;
		}
        
        // This works only after a battle has ended and while CampaignManager is disabled. If a
        // character-type panel is open, Cancel closes it. Otherwise it toggles the pause menu,
        // which counts as open when its tween sits at the local origin.
        if (Input.GetButtonDown("Cancel") && BattleManager.instance.ended && !CampaignManager.instance.enabled) {
            if ((panels[1].activeSelf && !panels[3].activeSelf) || (panels[2].activeSelf || panels[6].activeSelf || panels[7].activeSelf || panels[8].activeSelf || panels[9].activeSelf)) {
                CloseCharacterWindow();
            }
            else {
                if (BattleManager.instance.pauseTween.transform.localPosition == Vector3.zero) {
                    BattleManager.instance.pauseTween.PlayReverse();
                }
                else {
                    BattleManager.instance.pauseTween.PlayForward();
                }
            }
        }
    }

	/// <summary>
	/// The input must end with '/'. "4/0/7/" splits into four fields and yields three values.
	/// Without the trailing slash the last value is dropped, and an empty string yields an empty
	/// array.
	/// </summary>
	public int[] ModsFromString (string mods) {
		string[] modFields = mods.Split (new char[] { '/' });
		int[] returnedMods = new int[modFields.Length - 1];
		for (int i = 0; i < returnedMods.Length; i++) {
			returnedMods [i] = Convert.ToInt32 (modFields [i]);
		}
		return returnedMods;
	}
	/// <summary>
	/// This is the inverse of ModsFromString: every value gets a trailing '/', and an empty array
	/// gives an empty string.
	/// </summary>
	public string ModsToString (int[] mods) {
		string modsString = string.Empty;
		for (int i = 0; i < mods.Length; i++) {
			modsString += mods [i] + "/";
		}
		return modsString;
	}
	/// <summary>
	/// Example: InsertMods("4/0/7/", 9, 1) parses 4, 0, 7, sets index 1, and returns "4/9/7/".
	/// </summary>
	public string InsertMods(string original, int value, int slot) {
		int[] mods = ModsFromString (original);
		// slot must be below the count of parsed values, or this throws.
		mods [slot] = value;
		return ModsToString (mods);
	}
	public void RefreshInterface () {

	}
	/// <summary>
	/// Appends three random characters to squad.
	/// </summary>
	void GenerateStartCharacters() {
		for (int i = 0; i < 3; i++) {
			squad.Add (Character.GenerateRandomCharacter ());
		}
	}

	void GenerateMap () {
		GenerateNods ();
		// Four tries at 50% each, so zero to four zones appear. The faction index comes from 0 to
		// 4, may repeat, and must be a valid index into factionsZonesPrefabs. createdFactions and
		// createdFactionsCoords are filled in parallel.
		if (factions) {
			for (int i = 0; i < 4; i++) {
				if (UnityEngine.Random.Range (0f, 100f) < 50) {
					Vector3 factionCoords = new Vector3 (UnityEngine.Random.Range (-70f, 70f), 0f, UnityEngine.Random.Range (-galaxyMapWidth + 5f, galaxyMapWidth - 5f));
                    int faction = UnityEngine.Random.Range(0, 5);
					GameObject factionZone = Instantiate (factionsZonesPrefabs[faction], factionCoords, Quaternion.Euler (-90, 0, 0), nodsParent.transform);
					createdFactions.Add (faction);
					createdFactionsCoords.Add (factionCoords);
				}
			}
		}

		// Runs only after the nods and faction zones exist.
		AssignEvents ();
		// FreeMode hides the follower ship and lets the camera travel much further in y (-135 to
		// 120) than the other modes (-45 to 30).
		if (gameMode == GameMode.FreeMode) {
			followerShip.gameObject.SetActive (false);
			cameraScript.maxX = 120;
			cameraScript.minX = -120;
			cameraScript.maxY = 120;
			cameraScript.minY = -135;
		}
		else {
			cameraScript.maxX = 120;
			cameraScript.minX = -120;
			cameraScript.maxY = 30;
			cameraScript.minY = -45;
		}
		// The chosen nebula index is saved under "skybox". randomNebulas must not be empty.
		int nebulaIndex = UnityEngine.Random.Range (0, randomNebulas.Length);
		skyboxes [0] = randomNebulas [nebulaIndex];
		RenderSettings.skybox = skyboxes [0];
		FileBasedPrefs.SetInt("skybox", nebulaIndex);
	}
	/// <summary>
	/// Candidate points depend on the mode. Campaign and FreeMode each draw 1000 points, in a wider
	/// z band for FreeMode. Survival draws 10 points near the origin. minNods is a floor the
	/// thinning pass will not go below; landPoints sets how many trade posts are tried; filterDist
	/// is their search radius.
	/// </summary>
	void GenerateNods() {
		currentNods.Clear ();
		List<Vector3> freeLocations = new List<Vector3> ();
		int minNods = 70;
		int landPoints = 10;
		int filterDist = 17;
		switch (gameMode) {
		case GameMode.Campaign:
			for (int i = 0; i < 1000; i++) {
				freeLocations.Add (new Vector3 (UnityEngine.Random.Range (-100f, 100f), 0f, UnityEngine.Random.Range (-galaxyMapWidth + 5, galaxyMapWidth - 5)));
			}
			minNods = 70;
			landPoints = 9;
			filterDist = 17;
			break;
		case GameMode.FreeMode:
			for (int i = 0; i < 1000; i++) {
				freeLocations.Add (new Vector3 (UnityEngine.Random.Range (-75f, 75f), 0f, UnityEngine.Random.Range (-galaxyMapWidth - 25, galaxyMapWidth + 25)));
			}
			minNods = 200;
			landPoints = 14;
			filterDist = 40;
			break;
		case GameMode.Survival:
			for (int i = 0; i < 10; i++) {
				freeLocations.Add (new Vector3 (UnityEngine.Random.Range (-10f, 10f), 0f, UnityEngine.Random.Range (-10f, 10f)));
			}
			minNods = 3;
			landPoints = 0;
			filterDist = 0;
			break;
		}
			
		// travelDist is 16 while the points are thinned. Each of the five passes removes a point
		// lying within 5.76 units (16 x 0.36) of another, as long as more than minNods remain.
		// After a removal, the point that slides into index j is not checked until the next pass.
		travelDist = 16;
		for (int i = 0; i < 5; i++) {
			for (int j = 0; j < freeLocations.Count; j++) {
				for (int k = 0; k < freeLocations.Count; k++) {
					if (Vector3.Distance (freeLocations [j], freeLocations [k]) < travelDist * 0.36f && freeLocations.Count > minNods && j != k) {
						freeLocations.RemoveAt (j);
						break;
					}
				}
			}
		}
		// Removing a point here also shifts the next one into index j, and that shifted point is
		// not checked for isolation.
		for (int j = 0; j < freeLocations.Count; j++) {
			bool isIsolated = true;
			for (int k = 0; k < freeLocations.Count; k++) {
				// A point counts as isolated when no other point lies within 12.96 units (16 *
				// 0.81) on the map's plane.
				if (Vector3.Distance (freeLocations [j], freeLocations [k]) < travelDist * 0.81f && j != k) {
					isIsolated = false;
					break;
				}
			}
			if (isIsolated) {
				freeLocations.RemoveAt (j);
			}
		}
		// Points are drawn in random order. For each index j, nod j, button j, the object name and
		// NodeButton.number all use j, which keeps currentNods and nodsButtons aligned.
		int locationCount = freeLocations.Count;
		for (int j = 0; j < locationCount; j++) {
			int randomLocationId = UnityEngine.Random.Range (0, freeLocations.Count);
			Vector3 secondCoords = freeLocations[randomLocationId];
			freeLocations.RemoveAt (randomLocationId);
			currentNods.Add (new Nod {
				WasHere = false,
				coords = secondCoords,
				type = NodType.Normal
			});
			GameObject newNod = Instantiate (NodePrefab, secondCoords, Quaternion.identity);
			newNod.transform.parent = nodsParent.transform;
			newNod.name = j.ToString ();
			nodsButtons.Add (newNod.GetComponent<NodeButton>());
			newNod.GetComponent<NodeButton> ().number = j;
		}
		// Land points are spread evenly along x from -100 with a spacing of 200/landPoints. With
		// Campaign's 9 that is -100, about -77.8, and so on up to about 77.8. Campaign takes the
		// nearest Normal nod within filterDist, while other modes pick one at random. Two land
		// points can choose the same nod, which gives fewer trade posts.
		for (int i = 0; i < landPoints; i++) {
			Vector3 newLandPoint = new Vector3 (-100 + i * (200f / landPoints), 0, 0);
			List<int> nearbyNods = new List<int> ();
			for (int j = 0; j < currentNods.Count; j++) {
				if (Vector3.Distance (newLandPoint, currentNods [j].coords) < filterDist && currentNods [j].type == NodType.Normal) {
					nearbyNods.Add (j);
				}
			}
			// If no Normal nod lies within filterDist of a land point, Campaign falls back to nod
			// 0. Any other mode indexes an empty nearbyNods list and throws.
			int randomNodId = 0;
			if (gameMode == GameMode.Campaign) {
				float distanceFromLP = 999;
				for (int j = 0; j < nearbyNods.Count; j++) {
					if (Vector3.Distance (instance.currentNods [nearbyNods [j]].coords, newLandPoint) < distanceFromLP) {
						distanceFromLP = Vector3.Distance (instance.currentNods [nearbyNods [j]].coords, newLandPoint);
						randomNodId = nearbyNods [j];
					}
				}	
			}
			else {
				randomNodId = nearbyNods [UnityEngine.Random.Range (0, nearbyNods.Count)];
			}
			currentNods [randomNodId].type = NodType.TradePost;
			// A language outside the six listed keeps the prefab's tooltip.
			switch (Localization.language) {
			case "English":
				nodsButtons [randomNodId].tooltipText = "Space station\n";
				break;
			case "Russian":
				nodsButtons [randomNodId].tooltipText = "Космическая станция\n";
				break;
			case "Chinese":
				nodsButtons [randomNodId].tooltipText = "空间站\n";
				break;
			case "French":
				nodsButtons [randomNodId].tooltipText = "Station spatiale\n";
				break;
			case "German":
				nodsButtons [randomNodId].tooltipText = "Raumstation\n";
				break;
			case "Spanish":
				nodsButtons [randomNodId].tooltipText = "Estación espacial\n";
				break;
			}
		}

		// The start is the nod with the smallest x. The seed of 99 leaves the start at nod 0 if no
		// nod lies below x = 99.
		float leftmostX = 99;
		int startLoc = 0;
		for (int i = 0; i < currentNods.Count; i++) {
			if (currentNods [i].coords.x < leftmostX) {
				leftmostX = currentNods [i].coords.x;
				startLoc = i;
			}
		}

		float rightmostX = -99;
		int endLoc = 0;
		for (int i = 0; i < currentNods.Count; i++) {
			if (currentNods [i].coords.x > rightmostX) {
				rightmostX = currentNods [i].coords.x;
				endLoc = i;
			}
		}
			
		// The rightmost nod becomes the exit, replacing any trade post there.
		currentNods [endLoc].type = NodType.Exit;
		CampaignManager.instance.exitNod = nodsButtons [endLoc];
		if (gameMode == GameMode.Campaign) {
			// Story points sit at x = -75, -50, -25, 0, 25 and 50, and each takes the nearest
			// Normal nod. Because that nod stops being Normal, later points cannot reuse it. If no
			// Normal nod is left, the index stays -1 and this throws.
			for (int i = 0; i < 6; i++) {
				Vector3 storyPoint = new Vector3 (-75 + i * (50 / 2f), 0, 0);
				float distanceFromLP = 999;
				int randomNewNodId = -1;
				for (int j = 0; j < currentNods.Count; j++) {
					if (Vector3.Distance (storyPoint, currentNods [j].coords) < distanceFromLP && currentNods [j].type == NodType.Normal) {
						distanceFromLP = Vector3.Distance (storyPoint, currentNods [j].coords);
						randomNewNodId = j;
					}
				}	
				currentNods [randomNewNodId].type = NodType.Campaign;
				switch (Localization.language) {
				case "English":
					nodsButtons[randomNewNodId].tooltipText = "Story campaign mission";
					break;
				case "Russian":
					nodsButtons[randomNewNodId].tooltipText = "Сюжетная миссия";
					break;
				case "Chinese":
					nodsButtons[randomNewNodId].tooltipText = "故事竞选任务";
					break;
				case "French":
					nodsButtons[randomNewNodId].tooltipText = "mission de l'histoire";
					break;
				case "German":
					nodsButtons[randomNewNodId].tooltipText = "Story Mission";
					break;
				case "Spanish":
					nodsButtons[randomNewNodId].tooltipText = "Misión de la campaña";
					break;
				}
				CampaignManager.instance.campaignNods.Add (nodsButtons [randomNewNodId]);
			}
			CampaignManager.instance.RefreshCampaignNods ();
		}
		if (blackHoles) {
			// The attempt count (5 to 7) is drawn again on each pass. Picks that land on a
			// non-Normal nod, or on one already turned into a black hole, change nothing.
			for (int i = 0; i < UnityEngine.Random.Range (5, 8); i++) {
				int randomNewNodId = UnityEngine.Random.Range (0, currentNods.Count);
				if (currentNods [randomNewNodId].type == NodType.Normal) {
					currentNods [randomNewNodId].type = NodType.BlackHole;
					switch (Localization.language) {
					case "English":
						nodsButtons[randomNewNodId].tooltipText = "Black hole";
						break;
					case "Russian":
						nodsButtons[randomNewNodId].tooltipText = "Черная дыра";
						break;
					case "Chinese":
						nodsButtons[randomNewNodId].tooltipText = "黑洞";
						break;
					case "French":
						nodsButtons[randomNewNodId].tooltipText = "trou noir";
						break;
					case "German":
						nodsButtons[randomNewNodId].tooltipText = "schwarzes Loch";
						break;
					case "Spanish":
						nodsButtons[randomNewNodId].tooltipText = "Hoyo negro ";
						break;
					}
				}
			}
		}
		// Explorer ships link nods up to 32 units apart, twice the range used for thinning.
		if (shipType == ShipType.Explorer) {
			travelDist = 32f;
		}
		// Every ordered pair within travelDist adds j to nod k's neighbour lists. The first side
		// to see a pair creates hidden path and travel lines under button j. The reverse side
		// reuses those same objects through IndexOf, so both nods share one pair of lines. The
		// three lists on each nod stay index-aligned.
		for (int k = 0; k < currentNods.Count; k++) {
			for (int j = 0; j < currentNods.Count; j++) {
				if (k != j && Vector3.Distance (currentNods [k].coords, currentNods [j].coords) <= travelDist) {
					if(!currentNods[j].neigboursNods.Contains(k)){
						GameObject path = NGUITools.AddChild (nodsButtons [j].gameObject, pathPrefab);
						LineRenderer line = path.GetComponent<LineRenderer> ();
						line.positionCount = 2;
						line.SetPosition (0, nodsButtons [k].transform.position);
						line.SetPosition (1, nodsButtons [j].transform.position);
						currentNods [k].neigboursNods.Add (j);
						currentNods [k].neigboursSprites.Add (path);
						path.gameObject.SetActive (false);

						GameObject travelPath = NGUITools.AddChild (nodsButtons [j].gameObject, travelPrefab);
						line = travelPath.GetComponent<LineRenderer> ();
						line.positionCount = 2;
						line.SetPosition (0, nodsButtons [k].transform.position);
						line.SetPosition (1, nodsButtons [j].transform.position);
						currentNods [k].travelSprites.Add (travelPath);
						travelPath.gameObject.SetActive (false);
					}else {
						currentNods [k].neigboursNods.Add (j);
						currentNods [k].neigboursSprites.Add (currentNods[j].neigboursSprites[currentNods[j].neigboursNods.IndexOf(k)]);
						currentNods [k].travelSprites.Add (currentNods[j].travelSprites[currentNods[j].neigboursNods.IndexOf(k)]);
					}
				}
			}
		}
		// The start nod is marked visited and reset to Normal, which clears any trade post or
		// story mission placed there. The camera is then set 5 units left of it, 10 units back and
		// 17 units up, and centred on it.
		currentPosition = startLoc;
		currentNods [currentPosition].WasHere = true;
		currentNods [currentPosition].type = NodType.Normal;
		nodsButtons [currentPosition].hereSprite.SetActive (true);
		nodsButtons [currentPosition].rotationObject.SetActive (true);
        cameraScript.transform.position = new Vector3(instance.nodsButtons[instance.currentPosition].transform.position.x - 5, 17, instance.nodsButtons[instance.currentPosition].transform.position.z - 10);
		cameraScript.centerVector = nodsButtons [currentPosition].transform;
	}
}
