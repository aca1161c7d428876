/*
 * Runs a turn-based territory war on a randomly generated star map. GenerateMap scatters and thins
 * random points into nodes, links nearby nodes, and places the trade posts and the two bases.
 * AssignStartConquest then sets each node's owner, bonus type and attack direction. Per-node state
 * lives in parallel lists (leadership, conquest status, attack destination, force counts, bonus
 * type) that share the node index used by GameManager's currentNods and nodsButtons. Each move
 * runs TravelRoutine, which flies the ship, pays income, advances conquest, recomputes where
 * forces gather and picks the event for the arrival node. LoadGame rebuilds the map, squad,
 * inventory, quests and conquest lists from FileBasedPrefs strings, and SaveGame writes the
 * conquest lists back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConquestManager : MonoBehaviour
{
	/// <summary>
	/// Bonus kind per node. SaveGame stores each value as its int and LoadGame casts it back, so
	/// reordering or inserting members changes what existing saves mean.
	/// </summary>
	public enum ConquestNodType
	{
		Normal,
		BonusMoney,
		BonusTroops,
		BonusDefense
	}

	/// <summary>
	/// Singleton reference assigned in Awake; the most recent instance to wake replaces any earlier
	/// one.
	/// </summary>
	public static ConquestManager instance;

	/// <summary>
	/// This class assigns only 0, 1 and 3, and every switch on these values handles just those
	/// three, so a 2 would match no branch at all.
	/// </summary>
	public List<int> nodsLeadership = new List<int>(); //0 - ally, 1 - neutral, 3 - enemies
	/// <summary>
	/// WinBattle writes 200, which lies outside the contested band, so that node needs 300 points
	/// of enemy pressure before it falls to -100. CalculateConquest changes leadership only when a
	/// value reaches +100 or -100, so a node between the bounds keeps its previous owner.
	/// </summary>
	public List<float> nodsConquestStatus = new List<float>(); //float >= 100 - conquered by ally, float <= -100 - conquered by enemy [-100; 100] - neutrals
	/// <summary>
	/// Per node, the index of the neighbour its forces march toward, or -1 to keep them at home.
	/// CalculateForces follows these links from node to node, so they form chains through a side's
	/// own territory.
	/// </summary>
	public List<int> nodsAttackDestinations = new List<int>();

	/// <summary>
	/// Index of the rightmost node, typed Exit. Allied nodes aim toward it, and capturing it calls
	/// WinGame.
	/// </summary>
	public int enemyBaseNumber;
	/// <summary>
	/// Index of the leftmost node, where the player starts. Enemy nodes aim toward it, and losing
	/// it calls LoseGame.
	/// </summary>
	public int allyBaseNumber;

	public GameObject tutorialPanel;
	public GameObject tutPanelChinese;
	public GameObject tutPanelRussian;

	public LineRenderer alliedTerritory;
	public LineRenderer enemyTerritory;

	/// <summary>
	/// Tuning for the smoothing stage of CreateTerritory. Each iteration inserts midpoints, then
	/// averages windows of 2 × smoothReach points and blends them toward that average by
	/// smoothPower, where 1 replaces the points outright.
	/// </summary>
	[Header("Smoothening")]
	bool smooth = true;
	int smoothIterations;
	int smoothReach = 8;
	float smoothPower = 1;

	/// <summary>
	/// Distance in world units that CreateTerritory pushes each outer point away from the centre,
	/// so the border passes outside the node itself.
	/// </summary>
	float radius = 2;
	float roundAngle = 90;


	public GameObject NodePrefab;

	public Events eventsNeutralsEng;
	public Events eventsNeutralRus;
	public Events eventsEnemyEng;
	public Events eventsEnemyRus;
	public Events enemyBaseEvent;

	public GameObject allyControlEffect;
	public GameObject enemyControlEffect;

	/// <summary>
	/// Grows by 0.05 per travel and feeds every event difficulty formula in TravelRoutine; starting
	/// from 0.4, ten travels bring it to 0.9. SaveGame stores it as Difficulty, and LoadGame reads
	/// it back with 0.5 as the default.
	/// </summary>
	float concreteDifficulty=0.4f; //increasing with each turn

	/// <summary>
	/// How many force units stand at each node. CalculateForces rebuilds these from scratch;
	/// CalculateConquest, the tooltips and the difficulty formulas read them. They are not saved.
	/// </summary>
	List<int> alliedForcesInNods = new List<int>();
	List<int> enemyForcesInNods = new List<int>();

	/// <summary>
	/// Selects the trade-post difficulty tier in TravelRoutine and WinBattle: 0–1 gives 1, 2–3
	/// gives 2, anything higher gives 4. SaveGame persists it.
	/// </summary>
	public int missionsCompleted=0;

	/// <summary>
	/// Cast to int to index the enemy event pools, so those pools need an entry for every value
	/// that can be rolled (0 to 4) or loaded.
	/// </summary>
	public EnemiesType enemyFaction = EnemiesType.Swarm;

	/// <summary>
	/// Drives doubled income in TravelRoutine, doubled unit output in CalculateForces and halved
	/// capture speed in CalculateConquest.
	/// </summary>
	public List<ConquestNodType> nodTypes = new List<ConquestNodType>();//0 - default, 1 - bonus money, 2 - bonus forces, 3 - bonus defense

	/// <summary>
	/// Publishes the singleton during Awake, so other components can use ConquestManager.instance
	/// from their Start.
	/// </summary>
	void Awake()
	{
		instance = this;
	}



	#region SETUP
	/// <summary>
	/// Builds a fresh map and calls AssignStartConquest itself near the end; the conquest lists are
	/// sized from the nodes created here. currentNods is cleared first, but nodsButtons is only
	/// appended to, so button indices match node indices only if that list is empty on entry.
	/// </summary>
	public void GenerateMap()
	{
		GameManager.instance.currentNods.Clear();
		List<Vector3> coordsPool = new List<Vector3>();
		int nodsAmountMin = 30;
		for (int i = 0; i <1000; i++) {
			// 1000 candidate points spread uniformly over x in -40..40 and z in -30..30 on the XZ
			// plane.
			coordsPool.Add (new Vector3 (Random.Range(-40f,40f),0, Random.Range(-30f,30f)));
		}
		// travelDist is also the neighbour link range. It is 16 here to set the thinning
		// thresholds, 5.76 for crowding and 12.96 for isolation, and may be raised to 32 before
		// links are built.
		GameManager.instance.travelDist = 16;

		//with 36% tolerance
		for (int pass = 0; pass < 5; pass++) {
			for (int k = 0; k < coordsPool.Count; k++) {
				for (int m = 0; m < coordsPool.Count; m++) {
					// A point is removed as soon as another lies within 5.76 units, but only while
					// more than 30 remain, so this stage never takes the pool below 30. After
					// RemoveAt, k still advances, and five passes repeat the sweep.
					if (Vector3.Distance (coordsPool [k], coordsPool [m]) < GameManager.instance.travelDist*0.36f && coordsPool.Count>nodsAmountMin && k!=m) {
						coordsPool.RemoveAt (k);
						break;
					}
				}
			}
		}
		//now with 81%

		for (int i = 0; i < coordsPool.Count; i++) {
			bool shouldBreak = true;
			for (int j = 0; j < coordsPool.Count; j++) {
				// Drops any point with no other point within 12.96 units. The i-- re-tests the
				// slot that the removal shifted a new point into.
				if (Vector3.Distance (coordsPool [i], coordsPool [j]) < GameManager.instance.travelDist*0.81f && i!=j) {
					shouldBreak = false;
					break;
				}

			}
			if (shouldBreak) {
				coordsPool.RemoveAt (i--);
			}
		}



		//configure nods
		for (int i = 0, max=coordsPool.Count; i < max; i++) {
			// Points are taken in random order, but i, the node name and nodeButton.number always equal
			// the index in both currentNods and nodsButtons. Every other list relies on this.
			int randomX = Random.Range (0, coordsPool.Count); 
			// max was captured before the loop, so drawing without replacement empties coordsPool
			// by the end.
			Vector3 nodCoord = coordsPool[randomX];
			coordsPool.RemoveAt (randomX);
			// Nodes start as Normal and unvisited. The Exit, trade-post and start types are
			// applied later by overwriting this field.
			GameManager.instance.currentNods.Add(new Nod(){coords=nodCoord, type=NodType.Normal, WasHere=false});
			GameObject nodeObject = Instantiate (NodePrefab, nodCoord, Quaternion.identity) as GameObject;
			nodeObject.transform.parent = GameManager.instance.nodsParent.transform;
			// The GameObject name and nodeButton.number both equal i, so a button can be mapped
			// back to its node.
			nodeObject.name = i.ToString ();
			NodeButton nodeButton = nodeObject.GetComponent<NodeButton> ();
			GameManager.instance.nodsButtons.Add (nodeButton);
			nodeButton.number = i;


		}


		// minX starts at 99, above the largest possible x of 40, so the first node always replaces
		// it. The leftmost node becomes the start and the ally base.
		float minX=99;
		int leftmostNod=0;
		for (int i=0;i<GameManager.instance.currentNods.Count;i++)
		{
			if (GameManager.instance.currentNods [i].coords.x < minX) {
				minX = GameManager.instance.currentNods [i].coords.x;
				leftmostNod = i;
			}
		}

		// -99 lies below every possible x, so the rightmost node is always found.
		float maxX = -99;
		int rightmostNod = 0;
		for (int i=0;i<GameManager.instance.currentNods.Count;i++)
		{
			if (GameManager.instance.currentNods [i].coords.x > maxX) {
				maxX = GameManager.instance.currentNods [i].coords.x;
				rightmostNod = i;
			}
		}
		// Marking the enemy base as Exit also removes it from the trade-post candidates below,
		// which accept only Normal nodes.
		enemyBaseNumber = rightmostNod;
		GameManager.instance.currentNods [rightmostNod].type =NodType.Exit;



		//TRADE POSTS BEFORE NEIGHBORS
		if (GameManager.instance.shipType == GameManager.ShipType.Explorer) {
			// travelDist is raised for Explorer ships before the neighbour links are built, so
			// Explorer maps link nodes up to 32 apart instead of 16.
			GameManager.instance.travelDist = 32;
		}
		//generate trade points
		for (int post = 0; post < 3; post++) {
			// Random.Range with int arguments excludes the maximum, so the anchor x is -10, 0 or
			// 10, while z steps through -15, 0 and 15 for the three posts. Each post goes to the
			// Normal node nearest its anchor within 20 units.
			Vector3 tradePostPosition = new Vector3 (Random.Range (-1, 2) * 10, 0, -15 + post * 15);
			List<int> possiblePoints = new List<int> ();
			for (int n = 0; n < GameManager.instance.currentNods.Count; n++) {
				if (Vector3.Distance(tradePostPosition, GameManager.instance.currentNods[n].coords)<20) {
					// Requiring Normal stops an earlier trade post or the Exit node from being
					// picked again.
					if (GameManager.instance.currentNods [n].type == NodType.Normal) {
						possiblePoints.Add (n);
					}
				}
			}

			float nearestDistance = 999;
			// If no Normal node lies within 20 units of the anchor, nearestNod stays 0 and node 0
			// becomes the trade post.
			int nearestNod = 0;

			for (int n = 0; n < possiblePoints.Count; n++) {
				if (Vector3.Distance(GameManager.instance.currentNods[possiblePoints[n]].coords, tradePostPosition)<nearestDistance) {
					nearestDistance = Vector3.Distance(GameManager.instance.currentNods[possiblePoints[n]].coords, tradePostPosition);
					nearestNod =  possiblePoints[n];
				}

			}
			GameManager.instance.currentNods [nearestNod].type = NodType.TradePost;
			// Only English and Russian get a station tooltip here; other languages leave
			// tooltipText unchanged.
			switch (Localization.language) {
			case "English":
				GameManager.instance.nodsButtons [nearestNod].tooltipText = "Space station";
				break;
			case "Russian":
				GameManager.instance.nodsButtons [nearestNod].tooltipText = "Космическая станция";
				break;
			}
		

			// Every generated trade post uses station prefab 7. The randomized station is parented
			// to the node's button, randomized, and registered in ranomizedStations.
			GameManager.instance.currentNods [nearestNod].stationType = 7;
			GameObject station = Instantiate (GameManager.instance.stationRandomizationPrefabs [7], GameManager.instance.nodsButtons [nearestNod].transform) as GameObject;
			StationContentRandomization stationContent = station.GetComponent<StationContentRandomization> ();
			stationContent.RandomizeObjects ();
			stationContent.type = GameManager.instance.currentNods [nearestNod].stationType;
			GameManager.instance.ranomizedStations.Add (stationContent);
		}

		//discover neigbor (close) nodes
		for (int i = 0; i < GameManager.instance.currentNods.Count; i++) {
			for (int k = 0; k < GameManager.instance.currentNods.Count; k++) {
				if (i != k) {
					if (Vector3.Distance (GameManager.instance.currentNods [i].coords, GameManager.instance.currentNods [k].coords) <= GameManager.instance.travelDist) {
						if (!GameManager.instance.currentNods[k].neigboursNods.Contains(i)) {
							GameObject pathObject = NGUITools.AddChild (GameManager.instance.nodsButtons [k].gameObject, GameManager.instance.pathPrefab);
							LineRenderer line = pathObject.GetComponent<LineRenderer> ();
							line.positionCount = 2;
							line.SetPosition (0, GameManager.instance.nodsButtons [i].transform.position);
							line.SetPosition (1, GameManager.instance.nodsButtons [k].transform.position);
							GameManager.instance.currentNods [i].neigboursNods.Add(k);
							GameManager.instance.currentNods [i].neigboursSprites.Add (pathObject);
							pathObject.gameObject.SetActive (false);

							GameObject travelObject = NGUITools.AddChild (GameManager.instance.nodsButtons [k].gameObject, GameManager.instance.travelPrefab);
							line = travelObject.GetComponent<LineRenderer> ();
							line.positionCount = 2;
							line.SetPosition (0, GameManager.instance.nodsButtons [i].transform.position);
							line.SetPosition (1, GameManager.instance.nodsButtons [k].transform.position);
							GameManager.instance.currentNods [i].travelSprites.Add (travelObject);
							travelObject.gameObject.SetActive (false);
						} else {
							GameManager.instance.currentNods [i].neigboursNods.Add (k);
							GameManager.instance.currentNods [i].neigboursSprites.Add (GameManager.instance.currentNods[k].neigboursSprites[GameManager.instance.currentNods[k].neigboursNods.IndexOf(i)]);
							GameManager.instance.currentNods [i].travelSprites.Add (GameManager.instance.currentNods[k].travelSprites[GameManager.instance.currentNods[k].neigboursNods.IndexOf(i)]);
						}
					}
				}
			}
		}

		//standart event assign
		for (int i = 0; i < GameManager.instance.currentNods.Count; i++) {
			// Every node gets the first generic event as a placeholder. TravelRoutine replaces
			// eventHere on arrival in the cases it handles.
			GameManager.instance.currentNods [i].eventHere = GameManager.instance.engEvents.eventsPool [0];
		}

		// The leftmost node is both the starting position and the ally base. It is marked visited
		// and made a trade post with its own station, so it is also the leftmost trade post that
		// LoadGame looks for.
		GameManager.instance.currentPosition = leftmostNod; 
		allyBaseNumber = leftmostNod;
		GameManager.instance.currentNods [GameManager.instance.currentPosition].WasHere = true;
		GameManager.instance.currentNods [GameManager.instance.currentPosition].type = NodType.TradePost;

		GameManager.instance.currentNods [GameManager.instance.currentPosition].stationType = 7;
		GameObject startStation = Instantiate (GameManager.instance.stationRandomizationPrefabs [GameManager.instance.currentNods [GameManager.instance.currentPosition].stationType], GameManager.instance.nodsButtons [GameManager.instance.currentPosition].transform) as GameObject;
		StationContentRandomization startStationContent = startStation.GetComponent<StationContentRandomization> ();
		startStationContent.RandomizeObjects ();
		startStationContent.type = GameManager.instance.currentNods [GameManager.instance.currentPosition].stationType;
		GameManager.instance.ranomizedStations.Add (startStationContent);

		GameManager.instance.nodsButtons [GameManager.instance.currentPosition].hereSprite.SetActive (true);
		GameManager.instance.nodsButtons [GameManager.instance.currentPosition].rotationObject.SetActive (true);


		// The camera centres on the start node; the limits set below bound its movement.
		GameManager.instance.cameraScript.centerVector = GameManager.instance.nodsButtons [GameManager.instance.currentPosition].transform;

		// AssignStartConquest needs currentPosition and enemyBaseNumber already set, because it
		// assigns owners by distance from both bases.
		AssignStartConquest ();

		GameManager.instance.followerShip.gameObject.SetActive (false);



		GameManager.instance.cameraScript.maxX = 60;
		GameManager.instance.cameraScript.minX = -60;
		GameManager.instance.cameraScript.maxY = 60;
		GameManager.instance.cameraScript.minY = -75;



		// The nebula index is stored under skybox so LoadGame can restore the same skybox.
		int nebulaIndex = Random.Range (0, GameManager.instance.randomNebulas.Length);
		GameManager.instance.skyboxes [0] = GameManager.instance.randomNebulas [nebulaIndex];
		RenderSettings.skybox = GameManager.instance.skyboxes [0];
		FileBasedPrefs.SetInt ("skybox", nebulaIndex);

		// The save happens after AssignStartConquest has filled the conquest lists.
		GameManager.instance.SaveGame ();


		// Each language opens its own tutorial panel; French and any other language show none.
		switch (Localization.language) {
		case "English":
			tutorialPanel.SetActive (true);
			break;
		case "Russian":
			tutPanelRussian.SetActive (true);
			break;
		case "Chinese":
			tutPanelChinese.SetActive (true);
			break;
		}
	}

	/// <summary>
	/// Appends one entry per node to each conquest list rather than resetting them, so the lists
	/// must be empty on entry for indices to match currentNods.
	/// </summary>
	void AssignStartConquest()
	{
		//setup default borders
		for (int i = 0; i < GameManager.instance.currentNods.Count; i++) {
			nodsLeadership.Add (1);
			nodsConquestStatus.Add (0);
			nodsAttackDestinations.Add (-1);
			alliedForcesInNods.Add (0);
			enemyForcesInNods.Add (0);

			// roll is in [0, 100): below 85 gives Normal, 85–90 BonusMoney, 90–95 BonusTroops and
			// the rest BonusDefense. Each bonus shows its preview icon, using icon 0, 1 and 2
			// respectively.
			float roll = Random.Range (0, 100f);
			if (roll < 85) {
				nodTypes.Add (ConquestNodType.Normal);
			} else if (roll < 90) {
				nodTypes.Add (ConquestNodType.BonusMoney);
				GameManager.instance.nodsButtons [i].previewIcon [0].SetActive (true);
			} else if (roll < 95) {
				nodTypes.Add (ConquestNodType.BonusTroops);
				GameManager.instance.nodsButtons [i].previewIcon [1].SetActive (true);
			} else {
				nodTypes.Add (ConquestNodType.BonusDefense);
				GameManager.instance.nodsButtons [i].previewIcon [2].SetActive (true);
			}

		}



		//configure neutrals
		for (int i = 0; i < GameManager.instance.nodsButtons.Count; i++) {

			// Owners by distance: within 15 of the start node is always ally, within 25 is ally
			// with a 25% chance, and otherwise within 22 of the enemy base is enemy. The ally
			// tests come first, so a node close to both bases goes to the player, and the start
			// node itself, at distance 0, is always ally.
			if (Vector3.Distance (GameManager.instance.nodsButtons [GameManager.instance.currentPosition].transform.position, GameManager.instance.nodsButtons [i].transform.position) < 15) {
				nodsConquestStatus [i] = 100;
				nodsLeadership [i] = 0;
			} else if (Vector3.Distance (GameManager.instance.nodsButtons [GameManager.instance.currentPosition].transform.position, GameManager.instance.nodsButtons [i].transform.position) < 25 && Random.Range(0,100f)<25f) {
				nodsConquestStatus [i] = 100;
				nodsLeadership [i] = 0;
			} else if (Vector3.Distance (GameManager.instance.nodsButtons [enemyBaseNumber].transform.position, GameManager.instance.nodsButtons [i].transform.position) < 22) {
				nodsConquestStatus [i] = -100;
				nodsLeadership [i] = 3;
			}
		}

		// Directions are chosen only after every owner is known, because scoring looks at
		// neighbours' leadership. All force counts are still 0 here, so the hold branches of
		// DecideAttackDirection, which need more than 3 units, cannot fire.
		for (int i = 0; i < GameManager.instance.currentNods.Count; i++) {
			if (nodsLeadership[i]==0) {
				DecideAttackDirection (i, enemyBaseNumber);
			}
			if (nodsLeadership[i]==3) {
				DecideAttackDirection (i, GameManager.instance.currentPosition);
			}
		}

		// The int Random.Range excludes 5, so the faction is one of the first five EnemiesType
		// values.
		enemyFaction = (EnemiesType)Random.Range (0, 5);


		// Forces are computed before tooltips because the tooltips print the force counts.
		CalculateForces ();
		AssignNodsTooltips ();
		RefreshTerritoryRenderers ();

		GameManager.instance.stationToCollider.enabled = true;
		GameManager.instance.station.weaponMerchantassortiment = new List<GameManager.InventoryItem> ();
		// The bound is re-rolled on every loop check. At j = 12 the loop stops with chance 1/3
		// (roll 12), at j = 13 with chance 2/3, and at j = 14 always, so the stock holds 12 to 14
		// items, weighted toward fewer.
		for (int j = 0; j < Random.Range (12, 15); j++) {
			GameManager.InventoryItem item = GameManager.instance.GetRandomItem (-1);
			GameManager.instance.station.weaponMerchantassortiment.Add (item);
		}
	}


	void RefreshTerritoryRenderers ()
	{
	}

	/// <summary>
	/// Turns a set of node positions into a border outline on a LineRenderer. It averages the
	/// centre, keeps the outermost point in each 6° sector, pushes those outward by radius, orders
	/// them by bearing, optionally smooths them, and drops points closer than 2 units to another.
	/// It needs at least one point, because the centre is divided by points.Length.
	/// </summary>
	public void CreateTerritory(Vector3[] points, LineRenderer border){
		
		Vector3 center = Vector3.zero;
		for (int i = 0; i < points.Length; i++) {
			center += points [i];
		}

		center /= points.Length;

		List<Vector3> firstLine = new List<Vector3> ();

		for (int i = 0; i < 60; i++) {
			// 60 rays at 6° steps around the centre. For each ray, the point farthest from the
			// centre within 3° of it is taken; a ray with no point inside its window contributes
			// nothing.
			Vector3 findVector = center + Quaternion.Euler (0, i * 6, 0) * Vector3.forward;
			float maxDist = 0;
			int farestPoint = -1;
			for (int j = 0; j < points.Length; j++) {
				if (Vector3.Angle (points [j] - center, findVector - center) < 3 && Vector3.Distance(points[j], center)>maxDist) {
					maxDist = Vector3.Distance (points [j], center);
					farestPoint = j;
				}
			}

			if (farestPoint >= 0) {
				Vector3 direction = (points [farestPoint] - center).normalized;
				firstLine.Add (points [farestPoint] + direction * radius);
			}
		}
			

		// Removes entries that appear more than once in firstLine.
		for (int i = 0; i < firstLine.Count; i++) {
			for (int j = 0; j < firstLine.Count; j++) {
				if (firstLine [i] == firstLine [j] && i != j) {
					firstLine.RemoveAt (i);
				}
			}
		}

		List<Vector3> thirdLine = new List<Vector3>();
		for (int i = 0; i < firstLine.Count; i++) {
			Vector3 tempCenter = firstLine [i] - center;
			for (int j = 0; j < 20; j++) {
				Vector3 neighbourVector = firstLine [i]+Quaternion.Euler (0, j * 18, 0) * Vector3.forward * radius;
				if (Vector3.Angle (neighbourVector-firstLine[i],tempCenter) < roundAngle) {
					thirdLine.Add (neighbourVector);
				}
			}
		}

		thirdLine = firstLine;

		List<Vector3> forthLine = new List<Vector3> ();
		// Orders the outline by bearing. A 1° sweep appends each point within 1° of the current
		// ray unless it is already present; every bearing is within 0.5° of some step, so each
		// point gets placed.
		for (int i = 0; i < 360; i++) {
			Vector3 findVector = center + Quaternion.Euler (0, i, 0) * Vector3.forward;
			Vector3 findVectorRight = center + Quaternion.Euler (0, i, 0) * Vector3.left;
			for (int j = 0; j < thirdLine.Count; j++) {
				if (Vector3.Angle (thirdLine [j]-center, findVector-center)<=1 && !forthLine.Contains(thirdLine[j])) {
					forthLine.Add (thirdLine [j]);
				}
			}

		}


		thirdLine = forthLine;

		// Each smoothing iteration inserts a midpoint on each side of every interior point, then
		// pulls non-overlapping windows of 2 × smoothReach points toward their average. Whenever
		// smoothing is enabled, the first point is removed afterward.
		if (smooth && smoothReach>0) {
			for (int k = 0; k < smoothIterations; k++) {
				Vector3[] snapshot = thirdLine.ToArray ();
				for (int i = 1; i < snapshot.Length - 1; i++) {
					if (thirdLine.IndexOf (snapshot [i]) > 0) {
						thirdLine.Insert (thirdLine.IndexOf (snapshot [i]) - 1, (snapshot [i - 1] + snapshot [i]) / 2);
						thirdLine.Insert (thirdLine.IndexOf (snapshot [i]) + 1, (snapshot [i + 1] + snapshot [i]) / 2);
					}
				}

				for (int i = smoothReach; i < thirdLine.Count-smoothReach; i+=smoothReach*2) {
					Vector3 average = Vector3.zero;
					for (int j = 0; j < smoothReach*2; j++) {
						average += thirdLine [j-smoothReach+ i];
					}

					average /= (smoothReach * 2);

					for (int j = 0; j < smoothReach*2; j++) {
						thirdLine [j - smoothReach + i] = Vector3.Lerp (thirdLine [j - smoothReach + i], average, smoothPower);
					}

				}
			}

			thirdLine.RemoveAt (0);
		}


		for (int i = 0; i < thirdLine.Count; i++) {
			for (int j = 0; j < thirdLine.Count; j++) {
				// Removes any point within 2 units of another point in the list.
				if (Vector3.Distance (thirdLine [i], thirdLine [Mathf.Min (j, thirdLine.Count - 1)]) < 2 && i!=j ) {
					thirdLine.RemoveAt(j);
				}
			}
		}


		// The LineRenderer gets exactly the surviving points, in bearing order.
		border.positionCount = thirdLine.Count;

		for (int i = 0; i < thirdLine.Count; i++) {
			border.SetPosition (i, thirdLine [i]);
		}
	}
	#endregion





	/// <summary>
	/// Moving to another node runs as a coroutine on this component, so the flight or teleport
	/// animation can play across frames before the turn resolves.
	/// </summary>
	public void Travel (int destination){
		StartCoroutine (TravelRoutine (destination));
	}

	IEnumerator TravelRoutine(int destination)
	{
		// inAction stays raised through the move. Only arrivals on an ally-held node or an
		// ally-held trade post lower it here; the other arrivals hand control to an event.
		GameManager.instance.inAction = true;
		yield return new WaitForEndOfFrame ();
		GameCameraMovement.instance.gameObject.GetComponent<AudioSource> ().PlayOneShot (GameManager.instance.interfaceSounds [3]);
		GameManager.instance.stationToCollider.enabled = false;


		// The teleport is used only if a Teleport system is activated and fully built, meaning its
		// currentBuildTurn equals turnsToBuild.
		bool teleportedActivated = false;
		for (int i = 0; i < GameManager.instance.systems.Count; i++) {
			if (GameManager.instance.systems [i].type == GameManager.ShipSystemType.Teleport) {
				if (GameManager.instance.systems [i].isActivated) {
					if(GameManager.instance.systems[i].turnsToBuild==GameManager.instance.systems[i].currentBuildTurn){
						teleportedActivated = true;
					}
				}
			}
		}


		// A normal flight costs one fuel; the teleport path spends none.
		if (!teleportedActivated) {
			GameManager.instance.nodsButtons [GameManager.instance.currentPosition].hereSprite.SetActive (false);
			GameManager.instance.nodsButtons [GameManager.instance.currentPosition].rotationObject.SetActive (false);

			GameManager.instance.gameSpaceship.transform.position = GameManager.instance.nodsButtons [GameManager.instance.currentPosition].rotationPoint.transform.position;

			GameManager.instance.gameSpaceship.transform.LookAt(GameManager.instance.nodsButtons [destination].rotationPoint.transform);

			GameManager.instance.nodsButtons [destination].hereSprite.SetActive (true);


			GameManager.instance.currentFuel--;
			GameManager.instance.fuelLabel.text = GameManager.instance.currentFuel.ToString ();

			GameManager.instance.gameSpaceship.SetActive (true);
			// The tween takes 0.9 s and the coroutine waits 1 s, so the ship reaches the
			// destination before it is hidden and the rotation marker appears there.
			iTween.MoveTo (GameManager.instance.gameSpaceship, new Hashtable () { { "position", GameManager.instance.nodsButtons [destination].rotationPoint.transform }, { "easetype", iTween.EaseType.linear }, { "time", 0.9f } });
			yield return new WaitForSeconds (1f);
			GameManager.instance.gameSpaceship.SetActive (false);
			GameManager.instance.nodsButtons [destination].rotationObject.SetActive (true);
		} else {
			// The teleport plays interface effect 10 at the departure node and again at the
			// destination, 0.5 s apart.
			GameObject teleportEffect = Instantiate (BattleManager.instance.interfaceEffects[10], GameManager.instance.nodsButtons [GameManager.instance.currentPosition].rotationObject.transform.position,Quaternion.identity) as GameObject;
			teleportEffect.SetActive (true);
			GameManager.instance.nodsButtons [GameManager.instance.currentPosition].rotationObject.SetActive (false);
			GameManager.instance.nodsButtons [GameManager.instance.currentPosition].hereSprite.SetActive (false);
			GameManager.instance.nodsButtons [destination].hereSprite.SetActive (true);
			yield return new WaitForSeconds (0.5f);
			GameManager.instance.nodsButtons [destination].rotationObject.SetActive (true);
			teleportEffect = Instantiate (BattleManager.instance.interfaceEffects [10], GameManager.instance.nodsButtons [destination].rotationObject.transform.position, Quaternion.identity) as GameObject;
			teleportEffect.SetActive (true);
		}
		// Income is one credit per ally node plus one more for each ally BonusMoney node; 10 ally
		// nodes, 2 of them BonusMoney, give 12.
		int moneySupply = 0;
		for (int i = 0; i < nodsLeadership.Count; i++) {
			if (nodsLeadership[i]==0) {
				moneySupply += 1;
				if (nodTypes [i] == ConquestNodType.BonusMoney) {
					moneySupply += 1;
				}
			}
		}

		GameManager.instance.currentMoney += moneySupply;
		GameManager.instance.creditsLabel.text = GameManager.instance.currentMoney.ToString ();

		// The turn resolves before currentPosition moves to the destination, so CalculateConquest
		// and DecideAttackDirection still treat the departure node as the player's position.
		// CalculateConquest uses the counts from the previous CalculateForces; the fresh counts
		// affect this arrival's difficulty and the next turn.
		GameManager.instance.PassTime ();
		CalculateConquest ();
		CalculateForces ();
		AssignNodsTooltips ();
		RefreshTerritoryRenderers ();

		GameManager.instance.currentPosition = destination;


		// The increase comes after conquest but before the arrival switch, so this arrival already
		// uses the raised value.
		concreteDifficulty += 0.05f;

		GameManager.instance.SaveGame ();


		switch (GameManager.instance.currentNods [GameManager.instance.currentPosition].type) {
		case NodType.Normal:
			// Only the first quest in currentQuests is checked. When it targets this node,
			// difficulty is 1.8 × concreteDifficulty + 0.3, clamped to 1..7 (0.9 gives 1.92), and
			// the break leaves the node-type switch, skipping the owner events.
			if (GameManager.instance.currentQuests.Count > 0) {
				if (GameManager.instance.currentQuests [0].nodNumber == GameManager.instance.currentPosition) {
					GameManager.instance.currentDifficulty = Mathf.Clamp(concreteDifficulty*1.8f+0.3f,1,7);
					GameManager.instance.currentNods [GameManager.instance.currentPosition].eventHere = GameManager.instance.questEvents.eventsPool [30];
					GameManager.instance.StartEvent (GameManager.instance.currentNods [GameManager.instance.currentPosition].eventHere);

					break;
				}
			}
			switch (nodsLeadership [GameManager.instance.currentPosition]) {
			case 0:
				// Arriving on an ally-held normal node starts no event and hands control back at
				// once.
				GameManager.instance.inAction = false;
				break;
			case 1:
				// Neutral node: difficulty is concreteDifficulty + 1 + 0.5 per unit of enemy
				// advantage, clamped to 1..7. With 0.6 and 3 enemy units against 1 allied unit,
				// that is 0.6 + 1 + 1 = 2.6; an allied advantage lowers it down to the floor of 1.
				int forcesDiff = enemyForcesInNods [GameManager.instance.currentPosition] - alliedForcesInNods [GameManager.instance.currentPosition];
				GameManager.instance.currentDifficulty = Mathf.Clamp(concreteDifficulty+1+forcesDiff*0.5f,1,7);
				// Russian uses the Russian pool, and every other language falls back to the
				// English pool; the same rule applies to the enemy events below.
				switch (Localization.language) {
				case "Russian":
					GameManager.instance.currentNods [GameManager.instance.currentPosition].eventHere = eventsNeutralRus.eventsPool[Random.Range (0, eventsNeutralRus.eventsPool.Count)];
					break;
				default:
					GameManager.instance.currentNods [GameManager.instance.currentPosition].eventHere = eventsNeutralsEng.eventsPool[Random.Range (0, eventsNeutralsEng.eventsPool.Count)];
					break;
				}
				GameManager.instance.StartEvent (GameManager.instance.currentNods [GameManager.instance.currentPosition].eventHere);
				break;
			case 3:
				int hostileForcesDiff = enemyForcesInNods [GameManager.instance.currentPosition] - alliedForcesInNods [GameManager.instance.currentPosition];
				// Enemy node: a base of 2, plus a proximity bonus of 20 ÷ distance to the enemy
				// base capped at 2, plus 0.5 per unit of enemy advantage. A node 10 units away
				// adds 2 and one 40 away adds 0.5; with concreteDifficulty 0.6 and equal forces at
				// 40 units the result is 3.1.
				float distanceToEnemyBase = Vector3.Distance (GameManager.instance.nodsButtons [enemyBaseNumber].transform.position, GameManager.instance.nodsButtons [GameManager.instance.currentPosition].transform.position);
				float baseProximityBonus = Mathf.Clamp (20 / distanceToEnemyBase, 0, 2);
				GameManager.instance.currentDifficulty = Mathf.Clamp(concreteDifficulty+baseProximityBonus+hostileForcesDiff*0.5f+2,1,7);
				switch (Localization.language) {
				case "Russian":
					// Enemy nodes get the event matching enemyFaction rather than a random one.
					GameManager.instance.currentNods [GameManager.instance.currentPosition].eventHere = eventsEnemyRus.eventsPool[(int)enemyFaction];
					break;
				default:
					GameManager.instance.currentNods [GameManager.instance.currentPosition].eventHere = eventsEnemyEng.eventsPool[(int)enemyFaction];
					break;
				}
				GameManager.instance.StartEvent (GameManager.instance.currentNods [GameManager.instance.currentPosition].eventHere);
				break;
			}


			break;
		case NodType.TradePost:
			// An ally-held trade post opens the station instead of starting an event.
			if (nodsLeadership [GameManager.instance.currentPosition] == 0) {
				switch (missionsCompleted) {
				case 0:
				case 1:
					GameManager.instance.currentDifficulty = 1;
					break;
				case 2:
				case 3:
					GameManager.instance.currentDifficulty = 2;
					break;
				default:
					GameManager.instance.currentDifficulty = 4;
					break;
				}
				// Arriving at the station lowers inAction, marks the player as docked and restocks
				// the merchant, using the same 12–14 item loop as at the start.
				GameManager.instance.inStation = true;
				GameManager.instance.inAction = false;
				GameManager.instance.stationToCollider.enabled = true;
				GameManager.instance.station.weaponMerchantassortiment = new List<GameManager.InventoryItem> ();
				for (int j = 0; j < Random.Range (12, 15); j++) {
					GameManager.InventoryItem item = GameManager.instance.GetRandomItem (-1);
					GameManager.instance.station.weaponMerchantassortiment.Add (item);
				}

				// GotoStationRoutine runs on GameManager. It receives this node's station type and
				// the StationContentRandomization found under its button.
				GameManager.instance.StartCoroutine (GameManager.instance.GotoStationRoutine (GameManager.instance.currentNods [GameManager.instance.currentPosition].stationType, true, GameManager.instance.nodsButtons [GameManager.instance.currentPosition].GetComponentInChildren<StationContentRandomization> ()));
			
			} else {
				switch (nodsLeadership [GameManager.instance.currentPosition]) {
				case 0:
					break;
				// Trade posts not held by the player work like normal nodes, except that neutral
				// ones always get neutral event 4.
				case 1:
					int forcesDiff = enemyForcesInNods [GameManager.instance.currentPosition] - alliedForcesInNods [GameManager.instance.currentPosition];
					GameManager.instance.currentDifficulty = Mathf.Clamp(concreteDifficulty+1+forcesDiff*0.5f,1,7);
					switch (Localization.language) {
					case "Russian":
						GameManager.instance.currentNods [GameManager.instance.currentPosition].eventHere = eventsNeutralRus.eventsPool[4];
						break;
					default:
						GameManager.instance.currentNods [GameManager.instance.currentPosition].eventHere = eventsNeutralsEng.eventsPool[4];
						break;
					}
					GameManager.instance.StartEvent (GameManager.instance.currentNods [GameManager.instance.currentPosition].eventHere);
					break;
				case 3:
					int hostileForcesDiff = enemyForcesInNods [GameManager.instance.currentPosition] - alliedForcesInNods [GameManager.instance.currentPosition];
					float distanceToEnemyBase = Vector3.Distance (GameManager.instance.nodsButtons [enemyBaseNumber].transform.position, GameManager.instance.nodsButtons [GameManager.instance.currentPosition].transform.position);
					float baseProximityBonus = Mathf.Clamp (20 / distanceToEnemyBase, 0, 2);
					GameManager.instance.currentDifficulty = Mathf.Clamp(concreteDifficulty+baseProximityBonus+hostileForcesDiff*0.5f+2,1,7);
					switch (Localization.language) {
					case "Russian":
						GameManager.instance.currentNods [GameManager.instance.currentPosition].eventHere = eventsEnemyRus.eventsPool[(int)enemyFaction];
						break;
					default:
						GameManager.instance.currentNods [GameManager.instance.currentPosition].eventHere = eventsEnemyEng.eventsPool[(int)enemyFaction];
						break;
					}
					GameManager.instance.StartEvent (GameManager.instance.currentNods [GameManager.instance.currentPosition].eventHere);
					break;

				}
			}
			break;

		// The enemy base always plays its fixed base event (index 1 for Russian, 0 otherwise) and
		// does not set currentDifficulty here.
		case NodType.Exit:
			switch (Localization.language) {
			case "Russian":
				GameManager.instance.currentNods [GameManager.instance.currentPosition].eventHere = enemyBaseEvent.eventsPool[1];
				break;
			default:
				GameManager.instance.currentNods [GameManager.instance.currentPosition].eventHere = enemyBaseEvent.eventsPool[0];
				break;
			}
			GameManager.instance.StartEvent (GameManager.instance.currentNods [GameManager.instance.currentPosition].eventHere);
			break;
		}



		// Runs once the arrival has been resolved, after any event has been started.
		GameManager.instance.CheckForShipStatus ();
	}



	/// <summary>
	/// Counts where each side's units gather. Every owned node produces one unit, or two with
	/// BonusTroops, and sends it along its chain of attack destinations while the chain stays on
	/// that side's nodes. The unit lands on the first node held by another owner, or on an own node
	/// whose destination is -1. For example, with ally nodes 4 → 7 → 9 and node 9 neutral, node 4's
	/// unit lands on 9. The 100-step cap ends walks that loop, such as two nodes pointing at each
	/// other.
	/// </summary>
	public void CalculateForces ()
	{
		// The allied list's length bounds the reset of both lists, which are built side by side
		// with one entry per node.
		for (int i = 0; i < alliedForcesInNods.Count; i++) {
			alliedForcesInNods[i] = 0;
			enemyForcesInNods [i] = 0;
		}

		for (int i = 0; i < nodsLeadership.Count; i++) {
			if (nodsLeadership[i]==0) {
				int pos = i;
				int steps = 0;
				while (nodsAttackDestinations [pos] >= 0 && nodsLeadership[pos]==0) {
					pos = nodsAttackDestinations [pos];
					steps += 1;
					if (steps >= 100) {
						break;
					}
				}
				alliedForcesInNods [pos] += 1;
				if (nodTypes[i]==ConquestNodType.BonusTroops) {
					alliedForcesInNods [pos] += 1;
				}
			}
			if (nodsLeadership[i]==3) {
				int pos = i;
				int steps = 0;
				while (nodsAttackDestinations [pos] >= 0 && nodsLeadership[pos]==3) {
					pos = nodsAttackDestinations [pos];
					steps += 1;
					if (steps >= 100) {
						break;
					}
				}
				enemyForcesInNods [pos] += 1;
				if (nodTypes[i]==ConquestNodType.BonusTroops) {
					enemyForcesInNods [pos] += 1;
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds every node's tooltip from an empty string and toggles the per-node markers; it
	/// prints the force counts, so it runs after CalculateForces. Only English and Russian get
	/// text, so other languages end with empty tooltips. Tags such as [00ff00]…[-] are NGUI colour
	/// markup.
	/// </summary>
	public void AssignNodsTooltips()
	{
		for (int i = 0; i < nodsLeadership.Count; i++) {
			GameManager.instance.nodsButtons [i].tooltipText = string.Empty;

			switch (Localization.language) {
			case "English":
				switch (nodsLeadership [i]) {
				case 0:
					GameManager.instance.nodsButtons [i].tooltipText += "[00ff00]Ally controlled territory[-]\n ";
					break;
				case 1:
					GameManager.instance.nodsButtons [i].tooltipText += "[ffff00]Neutral territory[-]\n ";
					break;
				case 3:
					GameManager.instance.nodsButtons [i].tooltipText += "[ff0000]Enemy controlled territory[-]\n ";
					break;
				}

				if (alliedForcesInNods [i] > 0) {
					GameManager.instance.nodsButtons [i].tooltipText += "Allied Forces: " + alliedForcesInNods [i].ToString () + "\n";
				}

				if (enemyForcesInNods [i] > 0) {
					GameManager.instance.nodsButtons [i].tooltipText += "Enemy Forces: " + enemyForcesInNods [i].ToString () + "\n";
				}

				// Status appears only while the value is strictly inside -100..100. Its colour
				// follows the sign: yellow at 0, green when positive and red when negative.
				if (nodsConquestStatus [i] < 100 && nodsConquestStatus [i] > -100) {
					if (nodsConquestStatus [i] == 0) {
						GameManager.instance.nodsButtons [i].tooltipText += "Conquest status: [ffff00]" + nodsConquestStatus [i].ToString () + "%[-] ";
					} else if (nodsConquestStatus [i] > 0) {
						GameManager.instance.nodsButtons [i].tooltipText += "Conquest status: [00ff00]" + nodsConquestStatus [i].ToString () + "%[-] ";
					} else {
						GameManager.instance.nodsButtons [i].tooltipText += "Conquest status: [ff0000]" + nodsConquestStatus [i].ToString () + "%[-] ";
					}
				}

				switch (nodTypes [i]) {
				case ConquestNodType.BonusMoney:
					GameManager.instance.nodsButtons [i].tooltipText += "\nDouble money income.";
					break;
				case ConquestNodType.BonusTroops:
					GameManager.instance.nodsButtons [i].tooltipText += "\nDouble forces production.";
					break;
				case ConquestNodType.BonusDefense:
					GameManager.instance.nodsButtons [i].tooltipText += "\nDouble capturing defense.";
					break;
				}
				break;
			case "Russian":
				switch (nodsLeadership [i]) {
				case 0:
					GameManager.instance.nodsButtons [i].tooltipText += "[00ff00]Территория союзников[-]\n ";
					break;
				case 1:
					GameManager.instance.nodsButtons [i].tooltipText += "[ffff00]Нейтральная территория[-]\n ";
					break;
				case 3:
					GameManager.instance.nodsButtons [i].tooltipText += "[ff0000]Вражеская территория[-]\n ";
					break;
				}

				if (alliedForcesInNods [i] > 0) {
					GameManager.instance.nodsButtons [i].tooltipText += "Силы союзников: " + alliedForcesInNods [i].ToString () + "\n";
				}

				if (enemyForcesInNods [i] > 0) {
					GameManager.instance.nodsButtons [i].tooltipText += "Вражеские силы: " + enemyForcesInNods [i].ToString () + "\n";
				}

				if (nodsConquestStatus [i] < 100 && nodsConquestStatus [i] > -100) {
					if (nodsConquestStatus [i] == 0) {
						GameManager.instance.nodsButtons [i].tooltipText += "Статус захвата: [ffff00]" + nodsConquestStatus [i].ToString () + "%[-] ";
					} else if (nodsConquestStatus [i] > 0) {
						GameManager.instance.nodsButtons [i].tooltipText += "Статус захвата: [00ff00]" + nodsConquestStatus [i].ToString () + "%[-] ";
					} else {
						GameManager.instance.nodsButtons [i].tooltipText += "Статус захвата: [ff0000]" + nodsConquestStatus [i].ToString () + "%[-] ";
					}
				}

				switch (nodTypes [i]) {
				case ConquestNodType.BonusMoney:
					GameManager.instance.nodsButtons [i].tooltipText += "\nДвойной приток денег.";
					break;
				case ConquestNodType.BonusTroops:
					GameManager.instance.nodsButtons [i].tooltipText += "\nДвойная продукция войск.";
					break;
				case ConquestNodType.BonusDefense:
					GameManager.instance.nodsButtons [i].tooltipText += "\nДвойная защита от захвата.";
					break;
				}
				break;

			}

			// campaignMesh points an ally node toward its target and campaignLockMesh points an
			// enemy node toward its target; a node holding at -1 shows neither.
			if ((nodsLeadership [i] == 0 && nodsAttackDestinations [i] >= 0)) {
				GameManager.instance.nodsButtons [i].campaignMesh.SetActive (true);
				GameManager.instance.nodsButtons [i].campaignMesh.transform.LookAt (GameManager.instance.nodsButtons [nodsAttackDestinations [i]].transform.position);
			} else {
				GameManager.instance.nodsButtons [i].campaignMesh.SetActive (false);
			}

			if ((nodsLeadership[i]==3 && nodsAttackDestinations[i]>= 0)) {
				GameManager.instance.nodsButtons [i].campaignLockMesh.SetActive (true);
				GameManager.instance.nodsButtons [i].campaignLockMesh.transform.LookAt (GameManager.instance.nodsButtons [nodsAttackDestinations [i]].transform.position);
			} else {
				GameManager.instance.nodsButtons [i].campaignLockMesh.SetActive (false);
			}


			// blackHole marks a contested node: its status is strictly inside ±100 and at least
			// one unit of either side stands there.
			if (nodsConquestStatus [i] < 100 && nodsConquestStatus [i] > -100) {
				if (alliedForcesInNods [i] > 0 || enemyForcesInNods [i] > 0) {
					GameManager.instance.nodsButtons [i].blackHole.SetActive (true);
				} else {
					GameManager.instance.nodsButtons [i].blackHole.SetActive (false);
				}
			} else {
				GameManager.instance.nodsButtons [i].blackHole.SetActive (false);
			}

			// standartMeshes[4] marks ally ownership; CalculateConquest and WinBattle switch
			// meshes 0, 1 and 3.
			if (nodsLeadership[i]==0) {
				GameManager.instance.nodsButtons [i].standartMeshes [4].SetActive (true);
			} else {
				GameManager.instance.nodsButtons [i].standartMeshes [4].SetActive (false);
			}
		}
	}

	/// <summary>
	/// Moves each node's status by the force difference at that node. Allied superiority adds 6 per
	/// unit (3 on BonusDefense) up to 100; enemy superiority subtracts 8 per unit (4 on
	/// BonusDefense) down to -100; equal forces change nothing. From 0, allies 3 against enemies 1
	/// gives +12. Reaching +100 or -100 hands the node to that side, and the fall of a base ends
	/// the game.
	/// </summary>
	void CalculateConquest ()
	{
		for (int i = 0; i < nodsLeadership.Count; i++) {
			if (alliedForcesInNods [i] > 0 || enemyForcesInNods [i] > 0) {
				if (alliedForcesInNods[i] != enemyForcesInNods[i]) {
					if (alliedForcesInNods [i] > enemyForcesInNods [i]) {
						int diff = alliedForcesInNods [i] - enemyForcesInNods [i];
						// Nodes already at 100 or above, including 200 after WinBattle, are not
						// advanced further by allies.
						if (nodsConquestStatus [i] < 100) {
							if (nodTypes [i] != ConquestNodType.BonusDefense) {
								// Mathf.Min makes a capped value exactly 100, so the equality
								// check below catches every capture.
								nodsConquestStatus [i] = Mathf.Min (100, nodsConquestStatus [i] + diff*6);
							} else {
								nodsConquestStatus [i] = Mathf.Min (100, nodsConquestStatus [i] + diff*3);
							}
							if (nodsConquestStatus [i] == 100) {
								nodsLeadership [i] = 0;
								GameManager.instance.nodsButtons [i].standartMeshes [0].SetActive (true);
								GameManager.instance.nodsButtons [i].standartMeshes [1].SetActive (false);
								GameManager.instance.nodsButtons [i].standartMeshes [3].SetActive (false);
								// A freshly captured node aims at the enemy base immediately,
								// before the next CalculateForces.
								DecideAttackDirection (i, enemyBaseNumber);

								GameObject controlEffect = Instantiate (allyControlEffect, GameManager.instance.nodsButtons [i].transform.position, Quaternion.Euler (-90, 0, 0)) as GameObject;
								DestroyAfter destroyAfter = controlEffect.AddComponent<DestroyAfter> ();
								destroyAfter.timeD = 2;
							
								if (i == enemyBaseNumber) {
									WinGame ();
								}
							}
						}
					} else {
						int diff = enemyForcesInNods [i] - alliedForcesInNods [i];
						// Mathf.Max likewise lands captures on exactly -100.
						if (nodsConquestStatus [i] > -100) {
							if (nodTypes [i] != ConquestNodType.BonusDefense) {
								nodsConquestStatus [i] = Mathf.Max (-100, nodsConquestStatus [i] - diff*8);
							} else {
								nodsConquestStatus [i] = Mathf.Max (-100, nodsConquestStatus [i] - diff*4);
							}
							if (nodsConquestStatus [i] == -100) {
								nodsLeadership [i] = 3;
								GameManager.instance.nodsButtons [i].standartMeshes [0].SetActive (false);
								GameManager.instance.nodsButtons [i].standartMeshes [1].SetActive (false);
								GameManager.instance.nodsButtons [i].standartMeshes [3].SetActive (true);

								GameObject controlEffect = Instantiate (enemyControlEffect, GameManager.instance.nodsButtons [i].transform.position, Quaternion.Euler (-90, 0, 0)) as GameObject;
								DestroyAfter destroyAfter = controlEffect.AddComponent<DestroyAfter> ();
								destroyAfter.timeD = 2;

								if (i == allyBaseNumber) {
									LoseGame ();
								}
							}
						}
					}
				}
			}



			// Enemy nodes re-pick their target every turn. Ally nodes keep theirs until they are
			// captured anew or WinBattle runs on them.
			switch (nodsLeadership [i]) {
			case 0:
				break;
			case 3:
				DecideAttackDirection (i, allyBaseNumber);
				break;
			}

		}


	}

	/// <summary>
	/// Scores the nearby neighbours and stores the best one in nodsAttackDestinations, or -1 to
	/// hold. targetBase identifies the side: enemyBaseNumber means an ally node, allyBaseNumber an
	/// enemy node. It reads both force lists, so they must already hold one entry per node.
	/// </summary>
	void DecideAttackDirection (int nod, int targetBase)
	{
		// An ally node facing more than 3 enemy units holds with a chance of 10% per enemy unit; 5
		// units give 50%, and 10 or more always hold.
		if (targetBase == enemyBaseNumber && enemyForcesInNods [nod] > 3 && Random.Range (0, 100f) < 10 * enemyForcesInNods [nod]) {
			nodsAttackDestinations [nod] = -1;
			return;
		}

		// An enemy node faced with more than 3 allied units holds by the same rule, and an enemy
		// node at the player's current position always holds.
		if (targetBase == allyBaseNumber) {
			if (alliedForcesInNods [nod] > 3 && Random.Range (0, 100f) < 10 * alliedForcesInNods [nod]) {
				nodsAttackDestinations [nod] = -1;
				return;
			}
			if (nod == GameManager.instance.currentPosition) {
				nodsAttackDestinations [nod] = -1;
				return;
			}
		}

		List<int> possibleAttackPositions = new List<int> ();//U konkretnoy nody est vozmoznosti atakovat
		List<float> scorePossibility = new List<float> ();
		// Candidates are neighbours within a fixed 16 units, so links longer than that on Explorer
		// maps are not used for attacks. scorePossibility is indexed below without a size check,
		// so at least one such neighbour is expected.
		for (int n = 0; n < GameManager.instance.currentNods [nod].neigboursNods.Count; n++) {
			if (Vector3.Distance (GameManager.instance.nodsButtons [nod].transform.position, GameManager.instance.nodsButtons [GameManager.instance.currentNods [nod].neigboursNods [n]].transform.position) <= 16) {
				possibleAttackPositions.Add (GameManager.instance.currentNods [nod].neigboursNods [n]);
				scorePossibility.Add (0f);
			}
		}


		// +0.5 goes to the candidate nearest the target base.
		float minDistance = 999;
		int minLocation = 0;
		for (int n = 0; n < possibleAttackPositions.Count; n++) {
			if (Vector3.Distance(GameManager.instance.nodsButtons[possibleAttackPositions[n]].transform.position, GameManager.instance.nodsButtons[targetBase].transform.position)<minDistance){
				minLocation = n;
				minDistance = Vector3.Distance(GameManager.instance.nodsButtons[possibleAttackPositions[n]].transform.position, GameManager.instance.nodsButtons[targetBase].transform.position); //search for min distance to target base
			}
		}
		scorePossibility[minLocation] += 0.5f;

		for (int n = 0; n < possibleAttackPositions.Count; n++) {
			if (nodsLeadership [possibleAttackPositions [n]] == 1) {
				// +1.1 for a neutral neighbour; -0.6 if that neighbour already targets this node,
				// which discourages two nodes from feeding each other.
				scorePossibility [n] += 1.1f; //score for conquest opportunity
			}
			if (nodsAttackDestinations [possibleAttackPositions [n]] == nod) {
				scorePossibility [n] -= 0.6f;
			}
			// The side whose nodes count as opponents: the player's side (0) for enemy nodes, the
			// enemy side (3) for ally nodes.
			int opponentLeadership = 0;
			if (targetBase == allyBaseNumber) {
				opponentLeadership = 0;
			} else {
				opponentLeadership = 3;
			}

			// When the target base itself is a candidate, every candidate held by the opposing
			// side gets +1 and the base gets -2; if none is held by that side, the base gets +2.
			if (possibleAttackPositions [n] == targetBase) {
				bool enemyFound = false;
				for (int other = 0; other < possibleAttackPositions.Count; other++) {
					if (nodsLeadership [possibleAttackPositions [other]] == opponentLeadership) {
						scorePossibility [other] += 1;
						enemyFound = true;
					}
				}
				if (enemyFound) {
					scorePossibility [n] -= 2;
				} else {
					scorePossibility [n] += 2;
				}
			}
		}

		// +0.5 also goes to the candidate nearest this node, which may be the same one that got
		// the target-base bonus.
		minDistance = 999;
		for (int n = 0; n < possibleAttackPositions.Count; n++) {
			if (Vector3.Distance(GameManager.instance.nodsButtons[possibleAttackPositions[n]].transform.position, GameManager.instance.nodsButtons[nod].transform.position)<minDistance){
				minLocation = n;
				minDistance = Vector3.Distance(GameManager.instance.nodsButtons[possibleAttackPositions[n]].transform.position, GameManager.instance.nodsButtons[nod].transform.position);
			}
		}
		scorePossibility[minLocation] += 0.5f;
		//global search for scorePossibility max
		int bestIndex = 0;
		// Takes the highest score strictly above 0, with the earliest index winning ties; if no
		// score is positive, candidate 0 is used. Example: a neutral neighbour nearest the target
		// (0.5 + 1.1 = 1.6) beats an own neighbour nearest this node (0.5).
		float scoreMax = 0;
		for (int n = 0; n < scorePossibility.Count; n++) {
			if (scorePossibility [n] > scoreMax) {
				scoreMax = scorePossibility [n];
				bestIndex = n;
			}
		}
		nodsAttackDestinations [nod] = possibleAttackPositions [bestIndex];
	}

	/// <summary>
	/// Applies a won fight at the player's node. It becomes ally-held at status 200, outside the
	/// contested band, so no status or black hole shows until enemies push it below 100. It then
	/// gets a target, its meshes and the capture effect, and the force counts and tooltips are
	/// refreshed.
	/// </summary>
	public void WinBattle ()
	{
		nodsLeadership [GameManager.instance.currentPosition] = 0;
		nodsConquestStatus [GameManager.instance.currentPosition] = 200;
		DecideAttackDirection (GameManager.instance.currentPosition, enemyBaseNumber);
		GameManager.instance.nodsButtons [GameManager.instance.currentPosition].standartMeshes [0].SetActive (true);
		GameManager.instance.nodsButtons [GameManager.instance.currentPosition].standartMeshes [1].SetActive (false);
		GameManager.instance.nodsButtons [GameManager.instance.currentPosition].standartMeshes [3].SetActive (false);

		GameObject controlEffect = Instantiate (allyControlEffect, GameManager.instance.nodsButtons [GameManager.instance.currentPosition].transform.position, Quaternion.Euler (-90, 0, 0)) as GameObject;
		DestroyAfter destroyAfter = controlEffect.AddComponent<DestroyAfter> ();
		destroyAfter.timeD = 2;
		CalculateForces ();
		AssignNodsTooltips ();
		RefreshTerritoryRenderers ();


		// On a trade post the difficulty tier, docking flags and merchant restock follow
		// TravelRoutine's ally-held trade-post arrival, but GotoStationRoutine is not started
		// here.
		if (GameManager.instance.currentNods [GameManager.instance.currentPosition].type == NodType.TradePost) {
			switch (missionsCompleted) {
			case 0:
			case 1:
				GameManager.instance.currentDifficulty = 1;
				break;
			case 2:
			case 3:
				GameManager.instance.currentDifficulty = 2;
				break;
			default:
				GameManager.instance.currentDifficulty = 4;
				break;
			}
			GameManager.instance.inStation = true;
			GameManager.instance.inAction = false;
			GameManager.instance.stationToCollider.enabled = true;
			GameManager.instance.station.weaponMerchantassortiment = new List<GameManager.InventoryItem> ();
			for (int j = 0; j < Random.Range (12, 15); j++) {
				GameManager.InventoryItem item = GameManager.instance.GetRandomItem (-1);
				GameManager.instance.station.weaponMerchantassortiment.Add (item);
			}
		}


	}

	public void WinGame()
	{
		// The victory sequence runs as a coroutine on GameManager.
		GameManager.instance.StartCoroutine (GameManager.instance.GameVictory ());
	}

	/// <summary>
	/// Ends the run when the ally base falls. It plays the destruction tween, clears saves, fills
	/// the summary labels and adds glory. French and Chinese show an English text, and any other
	/// language leaves defeatCause as it was.
	/// </summary>
	public void LoseGame()
	{
		GameManager.instance.shipDestroyed.PlayForward ();
		GameManager.instance.ClearSaves ();
		InterfaceManager.instance.enKilledLabel.text = GameManager.instance.enemiesKilled.ToString ();
		InterfaceManager.instance.soldLostLabel.text = GameManager.instance.soldiersLost.ToString ();
		InterfaceManager.instance.evCompletedLabel.text = GameManager.instance.eventsCompleted.ToString ();
		InterfaceManager.instance.bWonLabel.text = GameManager.instance.battlesWon.ToString ();
		switch (Localization.language) {
		case "English":
			InterfaceManager.instance.defeatCause.text = "Base of your faction was captured!";
			break;
		case "Russian":
			InterfaceManager.instance.defeatCause.text = "База вышей фракции была захвачена!";
			break;
		case "French":
			InterfaceManager.instance.defeatCause.text = "Your ship was destroyed";
			break;
		case "Chinese":
			InterfaceManager.instance.defeatCause.text = "Your ship was destroyed";
			break;
		}


		int gloryEarned = 0;
		// Glory is kills ÷ 4 + battles won + events ÷ 2 − soldiers lost, floored at 0 and then
		// scaled. For example, 30 kills, 5 battles, 9 events and 4 losses give 7 + 5 + 4 − 4 = 12,
		// and a factor of 1.5 makes 18.
		gloryEarned += (int)(GameManager.instance.enemiesKilled / 4f);
		gloryEarned += GameManager.instance.battlesWon;
		gloryEarned += (int)(GameManager.instance.eventsCompleted / 2f);
		gloryEarned -= GameManager.instance.soldiersLost;
		gloryEarned = Mathf.Max (gloryEarned, 0);
		gloryEarned = (int)(gloryEarned * GameManager.instance.getGloryKoef ());
		InterfaceManager.instance.gloryLabel.text = gloryEarned.ToString ();
		// Glory accumulates across runs under the Glory key.
		FileBasedPrefs.SetInt ("Glory", FileBasedPrefs.GetInt ("Glory", 0) + gloryEarned);
	}

	/// <summary>
	/// Restores a run from FileBasedPrefs. Nodes come first, then the ship type, which sets
	/// travelDist, before links are rebuilt. Squad, systems, inventory, stations, quests, campaign,
	/// crafting and the conquest lists follow; the destination and force lists are filled before
	/// DecideAttackDirection reads them. Records are '/'-separated with '|'-separated fields, and
	/// System.Convert throws on a malformed number.
	/// </summary>
	public void LoadGame ()
	{
		concreteDifficulty = FileBasedPrefs.GetFloat ("Difficulty", 0.5f);
		string nodsString = FileBasedPrefs.GetString ("Nods", string.Empty);
		// Each node record is x:z|type. i counts every '/' segment, so node names and numbers
		// follow the saved order.
		string[] nodsWhole = nodsString.Split ('/');
		for (int i = 0; i < nodsWhole.Length; i++) {
			if (!string.IsNullOrEmpty (nodsWhole [i])) {
				string[] nodData = nodsWhole [i].Split ('|');
				string[] coordsEl = nodData [0].Split (':');
				Vector3 coords = new Vector3 ((float)System.Convert.ToDouble (coordsEl [0]), 0, (float)System.Convert.ToDouble (coordsEl [1]));
				NodType nodType = (NodType)System.Convert.ToInt32 (nodData [1]);
				GameManager.instance.currentNods.Add (new Nod () {WasHere = false, coords = coords, type = nodType, eventHere = null });
				GameObject nodeObject = Instantiate (NodePrefab, coords, Quaternion.identity) as GameObject;
				nodeObject.transform.parent = GameManager.instance.nodsParent.transform;
				nodeObject.name = i.ToString ();
				NodeButton nodeButton = nodeObject.GetComponent<NodeButton> ();
				GameManager.instance.nodsButtons.Add (nodeButton);
				nodeButton.number = i;

				// The Exit node marks the enemy base.
				if (nodType == NodType.Exit) {
					enemyBaseNumber = i;
				}
				// The ally base is the leftmost trade post, the node the conquest began on.
				if (nodType == NodType.TradePost && (GameManager.instance.currentNods [allyBaseNumber].type != NodType.TradePost || coords.x < GameManager.instance.currentNods [allyBaseNumber].coords.x)) {
					allyBaseNumber = i;
				}
			}
		}

		// The ship type is read before links are rebuilt, so Explorer saves link nodes up to 32
		// apart.
		GameManager.instance.shipType = (GameManager.ShipType)FileBasedPrefs.GetInt ("ShipType", 0);
		if (GameManager.instance.shipType == GameManager.ShipType.Explorer) {
			GameManager.instance.travelDist = 32;
		}

		// Neighbour links are not saved; they are rebuilt from coordinates exactly as in
		// GenerateMap.
		for (int i = 0; i < GameManager.instance.currentNods.Count; i++) {
			for (int k = 0; k < GameManager.instance.currentNods.Count; k++) {
				if (i != k) {
					if (Vector3.Distance (GameManager.instance.currentNods [i].coords, GameManager.instance.currentNods [k].coords) <= GameManager.instance.travelDist) {
						if (!GameManager.instance.currentNods[k].neigboursNods.Contains(i)) {
							GameObject pathObject = NGUITools.AddChild (GameManager.instance.nodsButtons [k].gameObject, GameManager.instance.pathPrefab);
							LineRenderer line = pathObject.GetComponent<LineRenderer> ();
							line.positionCount = 2;
							line.SetPosition (0, GameManager.instance.nodsButtons [i].transform.position);
							line.SetPosition (1, GameManager.instance.nodsButtons [k].transform.position);
							GameManager.instance.currentNods [i].neigboursNods.Add(k);
							GameManager.instance.currentNods [i].neigboursSprites.Add (pathObject);
							pathObject.gameObject.SetActive (false);

							GameObject travelObject = NGUITools.AddChild (GameManager.instance.nodsButtons [k].gameObject, GameManager.instance.travelPrefab);
							line = travelObject.GetComponent<LineRenderer> ();
							line.positionCount = 2;
							line.SetPosition (0, GameManager.instance.nodsButtons [i].transform.position);
							line.SetPosition (1, GameManager.instance.nodsButtons [k].transform.position);
							GameManager.instance.currentNods [i].travelSprites.Add (travelObject);
							travelObject.gameObject.SetActive (false);
						} else {
							GameManager.instance.currentNods [i].neigboursNods.Add (k);
							GameManager.instance.currentNods [i].neigboursSprites.Add (GameManager.instance.currentNods[k].neigboursSprites[GameManager.instance.currentNods[k].neigboursNods.IndexOf(i)]);
							GameManager.instance.currentNods [i].travelSprites.Add (GameManager.instance.currentNods[k].travelSprites[GameManager.instance.currentNods[k].neigboursNods.IndexOf(i)]);
						}
					}
				}
			}
		}



		GameManager.instance.isHardcore = FileBasedPrefs.GetInt ("Hardcore", 0);
		GameManager.instance.currentMoney = FileBasedPrefs.GetInt ("Credits", 0);
		GameManager.instance.currentFuel = FileBasedPrefs.GetInt ("Fuel", 0);
		GameManager.instance.currentEnergy = FileBasedPrefs.GetInt ("Energy", 0);
		// The saved position must be a valid node index, because it immediately indexes
		// nodsButtons.
		GameManager.instance.currentPosition = FileBasedPrefs.GetInt ("CurrentPosition", 0);
		GameManager.instance.nodsButtons [GameManager.instance.currentPosition].hereSprite.SetActive (true);
		GameManager.instance.nodsButtons [GameManager.instance.currentPosition].rotationObject.SetActive (true);

		GameManager.instance.CheckForShipStatus ();
		// Merchant stock is not saved; a player docked at a trade post gets a freshly rolled 12–14
		// items.
		if (GameManager.instance.currentNods [GameManager.instance.currentPosition].type == NodType.TradePost) {
			GameManager.instance.inStation = true;
			GameManager.instance.stationToCollider.enabled = true;
			GameManager.instance.station.weaponMerchantassortiment = new List<GameManager.InventoryItem> ();
			for (int j = 0; j < Random.Range (12, 15); j++) {
				GameManager.InventoryItem item = GameManager.instance.GetRandomItem (-1);
				GameManager.instance.station.weaponMerchantassortiment.Add (item);
			}
		}
	
		GameManager.instance.creditsLabel.text = GameManager.instance.currentMoney.ToString ();
		GameManager.instance.fuelLabel.text = GameManager.instance.currentFuel.ToString ();
		// The energy label shows current energy over the maximum from GetMaxEnergy.
		GameManager.instance.energyLabel.text = GameManager.instance.currentEnergy.ToString ()+"/"+GameManager.instance.GetMaxEnergy();


		string followersString = FileBasedPrefs.GetString ("Followers", string.Empty);
		string[] followersWhole = followersString.Split (':');
		GameManager.instance.squad.Clear ();
		// Loads up to six squad members from keys Player0 to Player5, stopping at the first
		// missing key. The '/' fields are name, level, class, experience, body, head, glasses,
		// skin, clothes, main weapon, secondary weapon, armor, equipment and skills. Longer
		// records add helmet, traits and voice.
		for (int i = 0; i < 6; i++) {
			if (FileBasedPrefs.HasKey ("Player" + i)) {
				Character newPlayer = new Character ();
				string[] pDataWhole = FileBasedPrefs.GetString ("Player" + i, string.Empty).Split ('/');
				newPlayer.name = pDataWhole [0];
				newPlayer.level = System.Convert.ToInt32 (pDataWhole [1]);
				newPlayer.playerClass = (PlayerClass)System.Convert.ToInt32 (pDataWhole [2]);
				newPlayer.experience = System.Convert.ToInt32 (pDataWhole [3]);
				newPlayer.bodyType = System.Convert.ToInt32 (pDataWhole [4]);
				newPlayer.headVariation = System.Convert.ToInt32 (pDataWhole [5]);
				newPlayer.glasses = System.Convert.ToInt32 (pDataWhole [6]);
				newPlayer.skinColor = System.Convert.ToInt32 (pDataWhole [7]);
				// A clothes field containing '|' is skipped, and clothes keeps the Character
				// default.
				if (!pDataWhole [8].Contains ("|")) {
					newPlayer.clothes = System.Convert.ToInt32 (pDataWhole [8]);
				}
				// Ids are not saved; each load draws a new one from 0 to 99998.
				newPlayer.id = Random.Range(0,99999);
				string mainWeaponData = pDataWhole [9];
				// In the weapon field, -1 means none, up to two characters is a bare weapon id,
				// and longer text is id|mod|…| with a trailing separator. The last split element
				// is skipped and empty mods become -1, so 12|3|| yields mods 3 and -1.
				if (mainWeaponData == "-1") {
					newPlayer.weaponMain = new Weapon () { id = -1 };
				} else if (mainWeaponData.Length <= 2) {
					newPlayer.weaponMain = Character.GetNewWeapon (System.Convert.ToInt32 (mainWeaponData));
				} else {
					string[] weapSplit = mainWeaponData.Split ('|');
					newPlayer.weaponMain = Character.GetNewWeapon (System.Convert.ToInt32 (weapSplit [0]));
					int[] modIDs = new int[weapSplit.Length - 2];
					for (int k = 0; k < weapSplit.Length - 2; k++) {
						if (weapSplit [k + 1] != string.Empty) {
							modIDs [k] = System.Convert.ToInt32 (weapSplit [k + 1]);
						} else {
							modIDs [k] = -1;
						}
					}
					newPlayer.weaponMain.mods = GameManager.instance.ModsToString (modIDs);
				}
				string secondaryWeaponData = pDataWhole [10];
				// The secondary weapon also treats an empty field as none.
				if (secondaryWeaponData == "-1" || secondaryWeaponData == string.Empty) {
					newPlayer.weaponSecondary = new Weapon () { id = -1 };
				} else if (secondaryWeaponData.Length <= 2) {
					newPlayer.weaponSecondary = Character.GetNewWeapon (System.Convert.ToInt32 (secondaryWeaponData));
				} else {
					string[] weapSplit = secondaryWeaponData.Split ('|');
					newPlayer.weaponSecondary = Character.GetNewWeapon (System.Convert.ToInt32 (weapSplit [0]));
					int[] modIDs = new int[weapSplit.Length - 2];
					for (int k = 0; k < weapSplit.Length - 2; k++) {
						if (weapSplit [k + 1] != string.Empty) {
							modIDs [k] = System.Convert.ToInt32 (weapSplit [k + 1]);
						} else {
							modIDs [k] = -1;
						}
					}
					newPlayer.weaponSecondary.mods = GameManager.instance.ModsToString (modIDs);
				}

				int armorID = -1;
				string armorMods = "-1";
				int armorArche = 0;
				// The armor field is id|mods with an optional archetype third. A negative id
				// leaves the empty armor item, and mods are kept as the raw string.
				string[] armorFields = pDataWhole [11].Split ('|');
				armorID = System.Convert.ToInt32 (armorFields [0]);
				armorMods = armorFields [1];
				if (armorFields.Length > 2) {
					armorArche = System.Convert.ToInt32 (armorFields [2]);
				}
				Character.ArmorItem newArmor = new Character.ArmorItem () { id = -1 };
				if (armorID >= 0) {
					newArmor = Character.GetArmor (armorID, false, armorArche);
					newArmor.mods = armorMods;
				}
				newPlayer.armorItem = newArmor;

				// Equipment and skills are '|' lists; empty entries from trailing separators are
				// skipped.
				string[] newEqs = pDataWhole [12].Split ('|');
				newPlayer.secondaryEquipment = new List<Equipment> ();
				newPlayer.currentSkills = new List<int> ();
				for (int k = 0; k < newEqs.Length; k++) {
					if (!string.IsNullOrEmpty (newEqs [k])) {
						Equipment equipment = (Equipment)System.Convert.ToInt32 (newEqs [k]);
						newPlayer.secondaryEquipment.Add (equipment);
					}
				}
				string[] newSkills = pDataWhole [13].Split ('|');
				for (int k = 0; k < newSkills.Length; k++) {
					if (!string.IsNullOrEmpty (newSkills [k])) {
						int skill = System.Convert.ToInt32 (newSkills [k]);
						newPlayer.currentSkills.Add (skill);
					}
				}


				// The helmet field is optional. -1 or any single character is read as a bare id
				// with archetype 0; longer text is read as id|archetype.
				Character.ArmorItem helmet = new Character.ArmorItem () { id = -1 };
				if (pDataWhole.Length > 14 && pDataWhole [14] != string.Empty) {
					if (pDataWhole [14] != "-1" && pDataWhole [14].Length>1) {
						string[] helmetSplit = pDataWhole [14].Split ('|');
						int helmetID = System.Convert.ToInt32 (helmetSplit [0]);
						if (helmetID >= 0) {
							int helmetArc = System.Convert.ToInt32 (helmetSplit [1]);
							helmet = Character.GetArmor (helmetID, true, helmetArc);
						}
					} else {
						int helmetID = System.Convert.ToInt32 (pDataWhole [14]);
						if (helmetID >= 0) {
							helmet = Character.GetArmor (helmetID, true, 0);
						}
					}
				}
				newPlayer.helmetItem = helmet;

				// Traits and voice are read only when the record is long enough to hold them.
				newPlayer.traits = new List<Trait> ();
				if (pDataWhole.Length > 15 && pDataWhole [15] != string.Empty) {

					string[] allTraits = pDataWhole [15].Split ('|');
					for (int l = 0; l < allTraits.Length; l++) {
						if (allTraits [l] != string.Empty) {
							newPlayer.traits.Add ((Trait)System.Convert.ToInt32 (allTraits [l]));
						}					
					}
				}

				if (pDataWhole.Length > 16 && pDataWhole [16] != string.Empty) {
					newPlayer.voice = System.Convert.ToInt32 (pDataWhole [16]);
				}


				GameManager.instance.squad.Add (newPlayer);
			} else {
				break;
			}
		}
		GameManager.instance.reserve.Clear ();
		// Loads up to three reserve members from Reserve0 to Reserve2 with the squad layout
		// through the helmet field; traits and voice are not read.
		for (int i = 0; i < 3; i++) {
			if (FileBasedPrefs.HasKey ("Reserve" + i)) {
				Character newPlayer = new Character ();
				string[] pDataWhole = FileBasedPrefs.GetString ("Reserve" + i, string.Empty).Split ('/');
				newPlayer.name = pDataWhole [0];
				newPlayer.level = System.Convert.ToInt32 (pDataWhole [1]);
				newPlayer.playerClass = (PlayerClass)System.Convert.ToInt32 (pDataWhole [2]);
				newPlayer.experience = System.Convert.ToInt32 (pDataWhole [3]);
				newPlayer.bodyType = System.Convert.ToInt32 (pDataWhole [4]);
				newPlayer.headVariation = System.Convert.ToInt32 (pDataWhole [5]);
				newPlayer.glasses = System.Convert.ToInt32 (pDataWhole [6]);
				newPlayer.skinColor = System.Convert.ToInt32 (pDataWhole [7]);
				if (!pDataWhole [8].Contains ("|")) {
					newPlayer.clothes = System.Convert.ToInt32 (pDataWhole [8]);
				}
				newPlayer.id = Random.Range(0,99999);
				string mainWeaponData = pDataWhole [9];
				if (mainWeaponData == "-1") {
					newPlayer.weaponMain = new Weapon () { id = -1 };
				} else if (mainWeaponData.Length <= 2) {
					newPlayer.weaponMain = Character.GetNewWeapon (System.Convert.ToInt32 (mainWeaponData));
				} else {
					string[] weapSplit = mainWeaponData.Split ('|');
					newPlayer.weaponMain = Character.GetNewWeapon (System.Convert.ToInt32 (weapSplit [0]));
					int[] modIDs = new int[weapSplit.Length - 2];
					for (int k = 0; k < weapSplit.Length - 2; k++) {
						if (weapSplit [k + 1] != string.Empty) {
							modIDs [k] = System.Convert.ToInt32 (weapSplit [k + 1]);
						} else {
							modIDs [k] = -1;
						}
					}
					newPlayer.weaponMain.mods = GameManager.instance.ModsToString (modIDs);
				}
				string secondaryWeaponData = pDataWhole [10];
				if (secondaryWeaponData == "-1" || secondaryWeaponData == string.Empty) {
					newPlayer.weaponSecondary = new Weapon () { id = -1 };
				} else if (secondaryWeaponData.Length <= 2) {
					newPlayer.weaponSecondary = Character.GetNewWeapon (System.Convert.ToInt32 (secondaryWeaponData));
				} else {
					string[] weapSplit = secondaryWeaponData.Split ('|');
					newPlayer.weaponSecondary = Character.GetNewWeapon (System.Convert.ToInt32 (weapSplit [0]));
					int[] modIDs = new int[weapSplit.Length - 2];
					for (int k = 0; k < weapSplit.Length - 2; k++) {
						if (weapSplit [k + 1] != string.Empty) {
							modIDs [k] = System.Convert.ToInt32 (weapSplit [k + 1]);
						} else {
							modIDs [k] = -1;
						}
					}
					newPlayer.weaponSecondary.mods = GameManager.instance.ModsToString (modIDs);
				}

				int armorID = -1;
				string armorMods = "-1";
				int armorArche = 0;
				string[] armorFields = pDataWhole [11].Split ('|');
				armorID = System.Convert.ToInt32 (armorFields [0]);
				armorMods = armorFields [1];
				if (armorFields.Length > 2) {
					armorArche = System.Convert.ToInt32 (armorFields [2]);
				}
				Character.ArmorItem newArmor = new Character.ArmorItem () { id = -1 };
				if (armorID >= 0) {
					newArmor = Character.GetArmor (armorID, false, armorArche);
					newArmor.mods = armorMods;
				}
				newPlayer.armorItem = newArmor;

				string[] newEqs = pDataWhole [12].Split ('|');
				newPlayer.secondaryEquipment = new List<Equipment> ();
				newPlayer.currentSkills = new List<int> ();
				for (int k = 0; k < newEqs.Length; k++) {
					if (!string.IsNullOrEmpty (newEqs [k])) {
						Equipment equipment = (Equipment)System.Convert.ToInt32 (newEqs [k]);
						newPlayer.secondaryEquipment.Add (equipment);
					}
				}
				string[] newSkills = pDataWhole [13].Split ('|');
				for (int k = 0; k < newSkills.Length; k++) {
					if (!string.IsNullOrEmpty (newSkills [k])) {
						int skill = System.Convert.ToInt32 (newSkills [k]);
						newPlayer.currentSkills.Add (skill);
					}
				}


				Character.ArmorItem helmet = new Character.ArmorItem () { id = -1 };
				if (pDataWhole.Length > 14 && pDataWhole [14] != string.Empty) {
					if (pDataWhole [14] != "-1" && pDataWhole [14].Length>1) {
						string[] helmetSplit = pDataWhole [14].Split ('|');
						int helmetID = System.Convert.ToInt32 (helmetSplit [0]);
						if (helmetID >= 0) {
							int helmetArc = System.Convert.ToInt32 (helmetSplit [1]);
							helmet = Character.GetArmor (helmetID, true, helmetArc);
						}
					} else {
						int helmetID = System.Convert.ToInt32 (pDataWhole [14]);
						if (helmetID >= 0) {
							helmet = Character.GetArmor (helmetID, true, 0);
						}
					}
				}
				newPlayer.helmetItem = helmet;

				GameManager.instance.reserve.Add (newPlayer);
			} else {
				break;
			}
		}



		GameManager.instance.shipHealth = FileBasedPrefs.GetInt ("ShipHealth", 100);
		GameManager.instance.shipMaxHealth = FileBasedPrefs.GetInt ("ShipMaxHealth", 100);
		// Ship systems are type|place|buildTurn|activated|addon1|addon2. Build time, addon count
		// and activatability come from the first systemsDatabase entry of that type; if none
		// matches, the type and these values stay at their defaults.
		string shipSystemsString = FileBasedPrefs.GetString ("ShipSystems2", string.Empty);
		string[] wholeSystems = shipSystemsString.Split ('/');
		for (int i = 0; i < wholeSystems.Length; i++) {
			if (wholeSystems [i] != string.Empty) {
				string[] systemSplit = wholeSystems [i].Split ('|');
				GameManager.ShipSystem newSystem = new GameManager.ShipSystem ();
				GameManager.ShipSystemType systemType = (GameManager.ShipSystemType)System.Convert.ToInt32 (systemSplit [0]);
				for (int k = 0; k < GameManager.instance.systemsDatabase.Length; k++) {
					if (GameManager.instance.systemsDatabase [k].type == systemType) {
						newSystem.type = systemType;
						newSystem.turnsToBuild = GameManager.instance.systemsDatabase [k].turnsToBuild;
						newSystem.addonsAmount = GameManager.instance.systemsDatabase [k].addonsAmount;
						newSystem.canBeActivated = GameManager.instance.systemsDatabase [k].canBeActivated;
						break;
					}
				}
				newSystem.constructedPlace = System.Convert.ToInt32 (systemSplit [1]);
				newSystem.currentBuildTurn = System.Convert.ToInt32 (systemSplit [2]);
				newSystem.isActivated = System.Convert.ToInt32 (systemSplit [3]) == 1;
				newSystem.addon1 = System.Convert.ToInt32 (systemSplit [4]) == 1;
				newSystem.addon2 = System.Convert.ToInt32 (systemSplit [5]) == 1;
				GameManager.instance.systems.Add (newSystem);
			}
		}
		GameManager.instance.AdditionalSystemUnlocked = (FileBasedPrefs.GetInt ("AddSysUnl", 0) == 1);
		// RefreshShipSystems runs once the whole system list has been rebuilt.
		GameManager.instance.RefreshShipSystems ();


		// Inventory items are type|dataId|isHelmet followed by type-specific fields. For weapons,
		// the fields from index 3 up to but not including the last are mod ids, so a record whose
		// six fields end in 2, 5 and an empty string yields mods 2 and 5; empty mod fields stay 0
		// here.
		string invString = FileBasedPrefs.GetString ("Inventory", string.Empty);
		if (!string.IsNullOrEmpty (invString)) {
			string[] invWhole = invString.Split ('/');
			for (int i = 0; i < invWhole.Length; i++) {
				if (!string.IsNullOrEmpty (invWhole [i])) {
					string[] itemData = invWhole [i].Split ('|');
					GameManager.InventoryItem newItem = new GameManager.InventoryItem ();
					newItem.type = (GameManager.InvItemType)System.Convert.ToInt32 (itemData [0]);
					newItem.dataId = System.Convert.ToInt32 (itemData [1]);
					newItem.isHelmet = itemData [2] == "1";
					if (itemData.Length > 3 && newItem.type == GameManager.InvItemType.weapon) {
						newItem.mods = Character.weaponsData [newItem.dataId].mods;
						int[] modIDs = new int[itemData.Length - 4];
						for (int k = 3; k < itemData.Length-1; k++) {
							if (itemData [k] != string.Empty) {
								modIDs [k-3] = System.Convert.ToInt32 (itemData [k]);
							}
						}
						newItem.mods = GameManager.instance.ModsToString (modIDs);
					}
					// Body armor keeps mods in field 3 and archetype in field 4; a helmet keeps
					// its archetype in field 3 and has no mods.
					if (itemData.Length > 4 && newItem.type == GameManager.InvItemType.armor && !newItem.isHelmet) {
						newItem.armorArchetype = System.Convert.ToInt32(itemData [4]);
					}
					if (itemData.Length > 3 && newItem.type == GameManager.InvItemType.armor && newItem.isHelmet) {
						newItem.armorArchetype = System.Convert.ToInt32 (itemData [3]);
					}

					switch (newItem.type) {
					case GameManager.InvItemType.weapon:
						newItem.name = Character.weaponsData [newItem.dataId].name;
						newItem.Icon = Character.weaponsData [newItem.dataId].icon;
						break;
					case GameManager.InvItemType.armor:
						Character.ArmorItem armor = Character.GetArmor (newItem.dataId, newItem.isHelmet, newItem.armorArchetype);
						newItem.name = armor.name;
						newItem.Icon = Character.GetArmor (newItem.dataId, newItem.isHelmet, newItem.armorArchetype).icon;
						if (!newItem.isHelmet) {
							newItem.mods = "-1";
							if (itemData.Length > 3 && itemData [3] != string.Empty) {
								newItem.mods = itemData [3];
							}
						}

						break;
					case GameManager.InvItemType.secondaryEquip:
						// Secondary equipment uses the Equipment member name as both display name
						// and icon name.
						newItem.name = ((Equipment)newItem.dataId).ToString ();
						newItem.Icon = ((Equipment)newItem.dataId).ToString ();
						break;
					}
					GameManager.instance.inventory.Add (newItem);
				}
			}
		}



		// Station records are type|seed or type|seed|node. A two-field record goes to the trade
		// node at the same position in index order and is rebuilt from its seed; a three-field
		// record names its node and only stores the seed.
		string stationsString = FileBasedPrefs.GetString ("Stations", string.Empty);
		string[] stationsWhole = stationsString.Split ('/');
		List<int> tradeNodes = new List<int> ();
		for (int i = 0; i < GameManager.instance.currentNods.Count; i++) {
			if (GameManager.instance.currentNods [i].type == NodType.TradePost) {
				tradeNodes.Add (i);
			}
		}
		for (int i = 0; i < stationsWhole.Length; i++) {
			if (!string.IsNullOrEmpty (stationsWhole [i])) {
				string[] stationSplit = stationsWhole [i].Split ('|');
				int stationType = System.Convert.ToInt32 (stationSplit [0]);
				int seed = System.Convert.ToInt32 (stationSplit [1]);
				if (stationSplit.Length == 2) {
					GameObject station = Instantiate (GameManager.instance.stationRandomizationPrefabs [stationType], GameManager.instance.nodsButtons [tradeNodes [i]].transform) as GameObject;
					StationContentRandomization stationContent = station.GetComponent<StationContentRandomization> ();
		
					stationContent.SetObjectsFromSeed (seed);
					stationContent.type = stationType;
					GameManager.instance.currentNods [tradeNodes [i]].stationType = stationType;
					GameManager.instance.ranomizedStations.Add (stationContent);


				} else {
					int nodNum = System.Convert.ToInt32 (stationSplit [2]);
					GameObject station = Instantiate (GameManager.instance.stationRandomizationPrefabs [stationType], GameManager.instance.nodsButtons [nodNum].transform) as GameObject;
					StationContentRandomization stationContent = station.GetComponent<StationContentRandomization> ();
					stationContent.seed = seed;
					stationContent.type = stationType;
					GameManager.instance.currentNods [nodNum].stationType = stationType;
					GameManager.instance.ranomizedStations.Add (stationContent);
				}




			}
		}




		// Quest records are id|finished|node with an optional fourth field. Names, dialogue, NPC
		// and rewards come from questsDatabase by id.
		string qString = FileBasedPrefs.GetString ("Quests", string.Empty);
		if (!string.IsNullOrEmpty (qString)) //CHECKS FOR QUESTS SAVED
		{
			string[] qWhole = qString.Split ('/');
			for (int i = 0; i < qWhole.Length; i++) {
				if (!string.IsNullOrEmpty (qWhole [i])) {
					string[] qData = qWhole [i].Split ('|');
					int id = System.Convert.ToInt32 (qData [0]);
					bool finished = (qData [1] == "1");
					int nodNum = System.Convert.ToInt32 (qData [2]);
					int stationType = 0;
					if (qData.Length > 3) {
						stationType = System.Convert.ToInt32 (qData [3]);
					} else {
						stationType = -1;
					}
					// An unfinished quest's node is marked unvisited, except node 0.
					if (!finished && nodNum > 0 && nodNum < GameManager.instance.currentNods.Count) {
						GameManager.instance.currentNods [nodNum].WasHere = false;
					}
					Quest quest = new Quest ();
					quest.description = GameManager.instance.questsDatabase [id].description;
					quest.descriptionRus = GameManager.instance.questsDatabase [id].descriptionRus;
					quest.name = GameManager.instance.questsDatabase [id].name;
					quest.nameRus = GameManager.instance.questsDatabase [id].nameRus;
					// Station matching below uses the database station type minus one, while
					// quest.stationType keeps the unadjusted database value.
					stationType = GameManager.instance.questsDatabase [id].stationType - 1;

					// French and Chinese use the English quest events and names; any other
					// language sets neither.
					switch (Localization.language) {
					case "English":
						GameManager.instance.currentNods [nodNum].eventHere = GameManager.instance.questEvents.eventsPool [id];
						GameManager.instance.nodsButtons [nodNum].tooltipText += quest.name+"\n";
						break;
					case "Russian":
						GameManager.instance.currentNods [nodNum].eventHere = GameManager.instance.questEventsRus.eventsPool [id];
						GameManager.instance.nodsButtons [nodNum].tooltipText += quest.nameRus+"\n";
						break;
					case "French":
						GameManager.instance.currentNods [nodNum].eventHere = GameManager.instance.questEvents.eventsPool [id];
						GameManager.instance.nodsButtons [nodNum].tooltipText += quest.name+"\n";
						break;
					case "Chinese":
						GameManager.instance.currentNods [nodNum].eventHere = GameManager.instance.questEvents.eventsPool [id];
						GameManager.instance.nodsButtons [nodNum].tooltipText += quest.name+"\n";
						break;
					}

					quest.id = id;
					quest.isFinished = finished;
					quest.lockedDialogue = GameManager.instance.questsDatabase [id].lockedDialogue;
					quest.moneyRewards = GameManager.instance.questsDatabase [id].moneyRewards;
					quest.npc = GameManager.instance.questsDatabase [id].npc;
					quest.nodNumber = nodNum;
					quest.unlockedDialogue = GameManager.instance.questsDatabase [id].unlockedDialogue;


					// The locked dialogue is closed on load. A finished quest opens its unlocked
					// dialogue and shows the done effect; an unfinished one shows the quest icon
					// on its node.
					quest.npc.allDialogue [quest.lockedDialogue].availableYet = false;

					quest.npc.questEffect.SetActive (false);
					quest.stationType = GameManager.instance.questsDatabase [id].stationType;
					if (quest.isFinished) {
						quest.npc.allDialogue [quest.unlockedDialogue].availableYet = true;
						quest.npc.questEffectDone.SetActive (true);
					} else {
						GameManager.instance.nodsButtons [nodNum].questIcon.SetActive (true);
					}

					// For a finished quest, finds trade posts of the matching station type whose
					// station, for its seed, has the quest NPC active. It shows the answer icon
					// there and appends the quest name unless the tooltip already contains it.
					for (int k = 0; k < GameManager.instance.nodsButtons.Count; k++) {
						if (GameManager.instance.currentNods [k].type == NodType.TradePost && GameManager.instance.currentNods [k].stationType == stationType && quest.isFinished) {
							StationContentRandomization stationContent = GameManager.instance.nodsButtons [k].GetComponentInChildren<StationContentRandomization> ();
							for (int l = 0; l < stationContent.randomizableObjects.Length; l++) {
								if (stationContent.randomizableObjects [l] == quest.npc.gameObject) {
									if (stationContent.isObjectActive (stationContent.seed, l)) {
										GameManager.instance.nodsButtons [k].questAnswerIcon.SetActive (true);
										switch (Localization.language) {
										case "English":
											if (!GameManager.instance.nodsButtons [k].tooltipText.Contains (quest.name)) {
												GameManager.instance.nodsButtons [k].tooltipText += quest.name + "\n";
											}
											break;
										case "Russian":
											if (!GameManager.instance.nodsButtons [k].tooltipText.Contains (quest.nameRus)) {
												GameManager.instance.nodsButtons [k].tooltipText += quest.nameRus + "\n";
											}
											break;
										case "French":
											if (!GameManager.instance.nodsButtons [k].tooltipText.Contains (quest.name)) {
												GameManager.instance.nodsButtons [k].tooltipText += quest.name + "\n";
											}
											break;
										case "Chinese":
											if (!GameManager.instance.nodsButtons [k].tooltipText.Contains (quest.name)) {
												GameManager.instance.nodsButtons [k].tooltipText += quest.name + "\n";
											}
											break;
										}

										break;
									}
								}
							}
						}
					}



					GameManager.instance.currentQuests.Add (quest);
				}
			}
			InterfaceManager.instance.RefreshQuests ();
		}

		string completedQuestsString = FileBasedPrefs.GetString ("QuestsCompleted", string.Empty);
		if (!string.IsNullOrEmpty (completedQuestsString)) //CHECKS FOR COMPLETED QUESTS SAVED
		{
			string[] qWhole = completedQuestsString.Split ('/');
			for (int i = 0; i < qWhole.Length; i++) {
				if (!string.IsNullOrEmpty (qWhole [i])) {
					// Completed quest ids only hide the NPC's quest effect and close its locked
					// dialogue.
					GameManager.instance.completedQuestsSaved.Add (System.Convert.ToInt32 (qWhole [i]));
					int questId = GameManager.instance.completedQuestsSaved [GameManager.instance.completedQuestsSaved.Count - 1];
					GameManager.instance.questsDatabase[questId].npc.questEffect.SetActive(false);
					GameManager.instance.questsDatabase[questId].npc.allDialogue[GameManager.instance.questsDatabase[questId].lockedDialogue].availableYet = false;
				}
			}
		}


		// Scores are kills/battles won/soldiers lost/events completed; the default string yields
		// all zeros.
		string scoresString = FileBasedPrefs.GetString ("Scores", "0/0/0/0");
		string[] scoreSplit = scoresString.Split ('/');
		GameManager.instance.enemiesKilled = System.Convert.ToInt32 (scoreSplit [0]);
		GameManager.instance.battlesWon = System.Convert.ToInt32 (scoreSplit [1]);
		GameManager.instance.soldiersLost = System.Convert.ToInt32 (scoreSplit [2]);
		GameManager.instance.eventsCompleted = System.Convert.ToInt32 (scoreSplit [3]);
		GameManager.instance.gameMode = (GameManager.GameMode)FileBasedPrefs.GetInt ("Mode", 0);
		// A FreeMode flag of 1 overrides the saved Mode.
		if (FileBasedPrefs.GetInt ("FreeMode", 0) == 1) {
			GameManager.instance.gameMode = GameManager.GameMode.FreeMode;
		}

		if (GameManager.instance.gameMode != GameManager.GameMode.Campaign) {
			GameManager.instance.followerShip.gameObject.SetActive (false);
		}
		if (GameManager.instance.gameMode == GameManager.GameMode.Campaign) {
			// The saved campaign string holds six node ids, then the opened mission (clamped to
			// 0..8), three choices and optional traitor data.
			string campaignString = FileBasedPrefs.GetString ("Campaign", string.Empty);
			if (campaignString != string.Empty) {
				string[] campaignWhole = campaignString.Split ('/');
				for (int i = 0; i < 6; i++) {
					int nodId = System.Convert.ToInt32 (campaignWhole [i]);
					GameManager.instance.currentNods [nodId].type = NodType.Campaign;
					CampaignManager.instance.campaignNods.Add (GameManager.instance.nodsButtons [nodId]);
				}
				CampaignManager.instance.currentOpenedMission = Mathf.Clamp (System.Convert.ToInt32 (campaignWhole [6]), 0, 8);
				CampaignManager.instance.choices [0] = System.Convert.ToInt32 (campaignWhole [7]);
				CampaignManager.instance.choices [1] = System.Convert.ToInt32 (campaignWhole [8]);
				CampaignManager.instance.choices [2] = System.Convert.ToInt32 (campaignWhole [9]);
				if (campaignWhole.Length > 10) {
					CampaignManager.instance.AdjustTraitorData (campaignWhole [10]);
				}
				CampaignManager.instance.RefreshCampaignNods ();

			} else {
				// Without saved campaign data, six anchors at x = -75, -50 … 50 on z = 0 each
				// claim the nearest Normal node. Turning that node into Campaign stops later
				// anchors from reusing it.
				for (int i = 0; i < 6; i++) {
					Vector3 coord = new Vector3 (-75 + i * 25, 0, 0);
					float dist = 999;
					int findNod = -1;
					for (int j = 0; j < GameManager.instance.currentNods.Count; j++) {
						if (Vector3.Distance (coord, GameManager.instance.currentNods [j].coords) < dist && GameManager.instance.currentNods [j].type == NodType.Normal) {
							dist = Vector3.Distance (coord, GameManager.instance.currentNods [j].coords);
							findNod = j;
						}
					}

					GameManager.instance.currentNods [findNod].type = NodType.Campaign;
					CampaignManager.instance.campaignNods.Add (GameManager.instance.nodsButtons [findNod]);
				}
				CampaignManager.instance.RefreshCampaignNods ();
			}
		}

		GameManager.instance.RefreshAbFlashing ();
		// Only the vertical camera limits are set here; the horizontal ones keep their current
		// values.
		GameManager.instance.cameraScript.centerVector = GameManager.instance.nodsButtons [GameManager.instance.currentPosition].transform;
		GameManager.instance.cameraScript.maxY = 60;
		GameManager.instance.cameraScript.minY = -75;

		#region IMPLANT
		// Implant crafting orders are type|progress; each completion time is looked up from
		// timeRequirements by type rather than saved.
		string abilitiesString = FileBasedPrefs.GetString ("ImpantCrafts", string.Empty);
		if (abilitiesString != string.Empty) {
			string[] abilitiesWhole = abilitiesString.Split ('/');
			for (int j = 0; j < abilitiesWhole.Length; j++) {
				if (abilitiesWhole [j] != string.Empty) {
					string[] abilityData = abilitiesWhole [j].Split ('|');
					int type = System.Convert.ToInt32 (abilityData [0]);
					ImplantCraftManager.instance.orders.Add (type);
					ImplantCraftManager.instance.completionsTimes.Add (ImplantCraftManager.instance.timeRequirements [type]);
					ImplantCraftManager.instance.progresses.Add (System.Convert.ToInt32 (abilityData [1]));
				}
			}
		}
		#endregion



		string cyborgData = FileBasedPrefs.GetString ("CyborgData", string.Empty);
		// Cyborg data is read only for Drone ships. Fields 0–7 are build and upgrade counters; 8
		// and 9 are weapons and 10 is an armor id.
		if (cyborgData != string.Empty && GameManager.instance.shipType == GameManager.ShipType.Drone) {
			string[] cyborgDataSplit = cyborgData.Split ('/');
			CyborgCreatorManager.instance.haveRobot = cyborgDataSplit [0] == "1";
			CyborgCreatorManager.instance.robotBuildingProgress = System.Convert.ToInt32 (cyborgDataSplit [1]);
			CyborgCreatorManager.instance.currentImprovementType = System.Convert.ToInt32 (cyborgDataSplit [2]);
			CyborgCreatorManager.instance.currentImprovementProgress = System.Convert.ToInt32 (cyborgDataSplit [3]);
			CyborgCreatorManager.instance.currentcarcass = System.Convert.ToInt32 (cyborgDataSplit [4]);
			CyborgCreatorManager.instance.rockets = System.Convert.ToInt32 (cyborgDataSplit [5]);
			CyborgCreatorManager.instance.aimed = System.Convert.ToInt32 (cyborgDataSplit [6]);
			CyborgCreatorManager.instance.repair = System.Convert.ToInt32 (cyborgDataSplit [7]);
			if (cyborgDataSplit [8] != string.Empty) {
				CyborgCreatorManager.instance.robotData = new Character () {
					name = "Cyborg",
					armorItem = new Character.ArmorItem () { id = -1 },
					helmetItem = new Character.ArmorItem () { id = -1 },
					bodyType = 3,
					critChance = 5,
					currentSkills = new List<int> (),
					health = 120,
					id = Random.Range(0,9999),
					moveSpeed = 4,
					secondaryEquipment = new List<Equipment> (),
					playerClass = PlayerClass.Cyborg,
					weaponMain = new Weapon () { id = -1 },
					weaponSecondary = new Weapon () { id = -1 }
				};
				// A weapon string of -1 or -1| means none; otherwise it is id|mods…|, and the
				// trailing empty element is skipped.
				if (cyborgDataSplit [8] != "-1|" && cyborgDataSplit[8] != "-1") {
					string[] weaponSplit = cyborgDataSplit [8].Split ('|');
					CyborgCreatorManager.instance.robotData.weaponMain = Character.GetNewWeapon (System.Convert.ToInt32 (weaponSplit [0]));
					List<int> modIds = new List<int> ();
					for (int field = 1; field < weaponSplit.Length - 1; field++) {
						modIds.Add (System.Convert.ToInt32 (weaponSplit [field]));
					}
					CyborgCreatorManager.instance.robotData.weaponMain.mods = GameManager.instance.ModsToString (modIds.ToArray ());
				}
				if (cyborgDataSplit [9] != "-1|" && cyborgDataSplit[9] != "-1") {
					string[] weaponSplit = cyborgDataSplit [9].Split ('|');
					CyborgCreatorManager.instance.robotData.weaponSecondary = Character.GetNewWeapon (System.Convert.ToInt32 (weaponSplit [0]));
					List<int> modIds = new List<int> ();
					for (int field = 1; field < weaponSplit.Length - 1; field++) {
						modIds.Add (System.Convert.ToInt32 (weaponSplit [field]));
					}
					CyborgCreatorManager.instance.robotData.weaponSecondary.mods = GameManager.instance.ModsToString (modIds.ToArray ());
				}
				if (cyborgDataSplit [10] != "-1") {
					CyborgCreatorManager.instance.robotData.armorItem = Character.GetArmor (System.Convert.ToInt32 (cyborgDataSplit [10]), false, 0);
				}
			}
		}
		// Restores the nebula stored by GenerateMap.
		int nebulaIndex = FileBasedPrefs.GetInt ("skybox", 0);
		GameManager.instance.skyboxes [0] = GameManager.instance.randomNebulas [nebulaIndex];
		RenderSettings.skybox = GameManager.instance.skyboxes [0];
		// Permadeath defaults to on and loot amount to 1 when no value is saved.
		GameManager.instance.permadeath = FileBasedPrefs.GetInt ("pmd", 1) == 1;
		GameManager.instance.lootAmount = FileBasedPrefs.GetFloat ("lootAmnt", 1);


		// The three conquest lists are replaced by fresh lists sized by the saved strings, while
		// the destination and force lists below are appended one per node. All five must end with
		// one entry per node.
		string leadershipSave = FileBasedPrefs.GetString ("nodsLeadership", string.Empty);
		string[] leadershipFields = leadershipSave.Split ('/');
		nodsLeadership = new List<int> ();
		for (int i = 0; i < leadershipFields.Length; i++) {
			if (leadershipFields [i] != string.Empty) {
				nodsLeadership.Add (System.Convert.ToInt32 (leadershipFields [i]));
			}
		}

		string conquerSave = FileBasedPrefs.GetString ("nodsConquer", string.Empty);
		string[] conquerFields = conquerSave.Split ('/');
		nodsConquestStatus = new List<float> ();
		for (int i = 0; i < conquerFields.Length; i++) {
			if (conquerFields [i] != string.Empty) {
				nodsConquestStatus.Add ((float)System.Convert.ToDouble (conquerFields [i]));
			}
		}

		string typesSave = FileBasedPrefs.GetString ("nodsTypes", string.Empty);
		string[] typesFields = typesSave.Split ('/');
		nodTypes = new List<ConquestNodType> ();
		for (int i = 0; i < typesFields.Length; i++) {
			if (typesFields [i] != string.Empty) {
				nodTypes.Add ((ConquestNodType)System.Convert.ToInt32 (typesFields [i]));
				// nodTypes.Count - 1 is the index of the entry just added, so each preview icon
				// lands on its own node.
				switch ((ConquestNodType)System.Convert.ToInt32 (typesFields [i])) {
				case ConquestNodType.BonusMoney:
					GameManager.instance.nodsButtons [nodTypes.Count-1].previewIcon [0].SetActive (true);
					break;
				case ConquestNodType.BonusTroops:
					GameManager.instance.nodsButtons [nodTypes.Count-1].previewIcon [1].SetActive (true);
					break;
				case ConquestNodType.BonusDefense:
					GameManager.instance.nodsButtons [nodTypes.Count-1].previewIcon [2].SetActive (true);
					break;
				}
			}
		}

		for (int i = 0; i < GameManager.instance.currentNods.Count; i++) {
			nodsAttackDestinations.Add (-1);
			alliedForcesInNods.Add (0);
			enemyForcesInNods.Add (0);
		}

		// Attack directions are recomputed, not saved. Force counts are all 0 at this point, so
		// the hold branches based on force counts cannot fire; enemy nodes aim at the ally base.
		for (int i = 0; i < nodsLeadership.Count;i++) {
			if (nodsLeadership [i] == 0) {
				DecideAttackDirection (i, enemyBaseNumber);
			}
			if (nodsLeadership [i] == 3) {
				DecideAttackDirection (i, allyBaseNumber);
			}
		}



		missionsCompleted = FileBasedPrefs.GetInt ("MissionsCompleted", 0);
		// Without a saved faction, enemyFaction keeps its current value.
		enemyFaction = (EnemiesType)FileBasedPrefs.GetInt ("EnemyFaction", (int)enemyFaction);

		// Forces are computed before tooltips, which print them.
		CalculateForces ();
		AssignNodsTooltips ();
	}

	/// <summary>
	/// Writes the three conquest lists as '/'-terminated strings in node order; LoadGame splits
	/// them on '/' and skips the final empty segment.
	/// </summary>
	public void SaveGame ()
	{
		string leadershipSave = string.Empty;
		for (int i = 0; i < nodsLeadership.Count; i++) {
			leadershipSave += nodsLeadership [i] + "/";
		}
		FileBasedPrefs.SetString ("nodsLeadership", leadershipSave);

		string conquerSave = string.Empty;
		for (int i = 0; i < nodsConquestStatus.Count; i++) {
			conquerSave += nodsConquestStatus [i] + "/";
		}
		FileBasedPrefs.SetString ("nodsConquer", conquerSave);

		string typesSave = string.Empty;
		for (int i = 0; i < nodTypes.Count; i++) {
			typesSave += (int)nodTypes[i] + "/";
		}
		FileBasedPrefs.SetString ("nodsTypes", typesSave);




		// Forces, destinations and money are not written here. Only conquest state, the enemy
		// faction and difficulty are saved.
		FileBasedPrefs.SetFloat ("Difficulty", concreteDifficulty);
		FileBasedPrefs.SetInt("MissionsCompleted", missionsCompleted);
		FileBasedPrefs.SetInt("EnemyFaction", (int)enemyFaction);
	}
}
