/*
 * Handles the battle's turn cycle, selection reset, camera framing and grid line-of-sight for the
 * battle manager. EndAction either keeps a soldier selected or hands over to EndTurn once no
 * living soldier has turns left. EndTurn restores enemy turns, clears the selection and runs
 * EnemyTurnRoutine, which starts one enemy or neutral target per pass and calls StartNewTurn when
 * none qualifies. StartNewTurn refreshes the player soldiers and then picks one, returns to
 * EndTurn or starts the defeat screen. CLearHighlightedCElls removes borders, distance marks and
 * the outline strokes made by BuildLineWithObjectsNew. GetLine and GetRayCast sample cells along a
 * straight line between two grid cells.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class BattleManager : MonoBehaviour
{
	/// <summary>
	/// Outlines a region of cells with LineRenderer strokes. For each cell it emits two points on
	/// every side whose neighbour is not in area, then chains the points into strokes. Each new
	/// line object goes into createdLines.
	/// </summary>
	private void BuildLineWithObjectsNew(List<CellGo> celLine, bool isYellow, List<CellGo> area)
	{
		List<LinePoint> points = new List<LinePoint>();

		for (int i = 0; i < celLine.Count; i++)
		{
			// The +x side counts as open when the neighbour is outside the grid or not in area.
			// For example, cell (3,4) with (4,4) outside area gets two points at worldPosition +
			// (deltaBig, 0, ±deltaSmall), both tagged with coord (3,4).
			if (!(celLine[i].cell.x + 1 < cellsGos.GetLength(0) && area.Contains(cellsGos[celLine[i].cell.x + 1, celLine[i].cell.y])))
			{
				points.Add(new LinePoint { point = celLine[i].cell.worldPosition + new Vector3(deltaBig, 0, deltaSmall), coord = new Vector2(celLine[i].cell.x, celLine[i].cell.y) });
				points.Add(new LinePoint { point = celLine[i].cell.worldPosition + new Vector3(deltaBig, 0, -deltaSmall), coord = new Vector2(celLine[i].cell.x, celLine[i].cell.y) });
			}
			if (!(celLine[i].cell.y + 1 < cellsGos.GetLength(1) && area.Contains(cellsGos[celLine[i].cell.x, celLine[i].cell.y + 1])))
			{
				points.Add(new LinePoint { point = celLine[i].cell.worldPosition + new Vector3(-deltaSmall, 0, deltaBig), coord = new Vector2(celLine[i].cell.x, celLine[i].cell.y) });
				points.Add(new LinePoint { point = celLine[i].cell.worldPosition + new Vector3(deltaSmall, 0, deltaBig), coord = new Vector2(celLine[i].cell.x, celLine[i].cell.y) });
			}
			// The lower sides clamp the index with Mathf.Max. At x = 0 the test therefore looks at
			// the cell itself, not at a missing neighbour.
			if (!area.Contains(cellsGos[Mathf.Max(0, celLine[i].cell.x - 1), celLine[i].cell.y]))
			{
				points.Add(new LinePoint { point = celLine[i].cell.worldPosition + new Vector3(-deltaBig, 0, -deltaSmall), coord = new Vector2(celLine[i].cell.x, celLine[i].cell.y) });
				points.Add(new LinePoint { point = celLine[i].cell.worldPosition + new Vector3(-deltaBig, 0, deltaSmall), coord = new Vector2(celLine[i].cell.x, celLine[i].cell.y) });
			}
			if (!area.Contains(cellsGos[celLine[i].cell.x, Mathf.Max(0, celLine[i].cell.y - 1)]))
			{
				points.Add(new LinePoint { point = celLine[i].cell.worldPosition + new Vector3(deltaSmall, 0, -deltaBig), coord = new Vector2(celLine[i].cell.x, celLine[i].cell.y) });
				points.Add(new LinePoint { point = celLine[i].cell.worldPosition + new Vector3(-deltaSmall, 0, -deltaBig), coord = new Vector2(celLine[i].cell.x, celLine[i].cell.y) });
			}
		}

		List<LinePoint> tempPoints = new List<LinePoint>();

		// Each stroke starts from the first unused point and keeps stepping to the nearest unused
		// point in the same or an adjacent cell. Used points are removed, so each point ends up in
		// exactly one stroke.
		while (points.Count > 0)
		{
			List<LinePoint> stroke = new List<LinePoint>();
			stroke.Add(points[0]);
			points.RemoveAt(0);
			LinePoint current = stroke[0];

			int counter = 0;
			while (true)
			{
				bool foundNext = false;
				counter++;
				tempPoints.Clear();
				for (int i = 0; i < points.Count; i++)
				{
					// Heights are zeroed only for the reach test. The nearest-point choice below
					// uses full 3D distance.
					Vector3 candidatePos = points[i].point; candidatePos.y = 0;
					Vector3 currentPos = current.point; currentPos.y = 0;
					if (Vector3.Distance(candidatePos, currentPos) < reachDist)
					{
						Vector2[] neighbourOffsets = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(-1, 0), new Vector2(0, 1), new Vector2(0, -1), new Vector2(1, 1), new Vector2(-1, 1), new Vector2(1, -1), new Vector2(-1, -1) };
						for (int k = 0; k < neighbourOffsets.Length; k++)
						{
							if (points[i].coord.x == current.coord.x + neighbourOffsets[k].x && points[i].coord.y == current.coord.y + neighbourOffsets[k].y)
							{
								if (!(k == 0 && points[i].point.x == current.point.x && points[i].point.z == current.point.z))
								{
									foundNext = true;
									tempPoints.Add(points[i]);
								}
							}
						}
					}
				}
				if (foundNext)
				{
					// A candidate must be closer than 10 units; tempPoints only holds points
					// already within reachDist, so nearestIndex is set whenever foundNext is true,
					// as long as reachDist is below 10.
					float dist = 10;
					int nearestIndex = -1;

					for (int i = 0; i < tempPoints.Count; i++)
					{
						if (Vector3.Distance(tempPoints[i].point, current.point) < dist)
						{
							dist = Vector3.Distance(tempPoints[i].point, current.point);
							nearestIndex = i;
						}
					}
					current = tempPoints[nearestIndex];
					stroke.Add(tempPoints[nearestIndex]);
					points.Remove(tempPoints[nearestIndex]);
				}
				else
					break;

				// This caps a stroke at 200 steps, which is at most 201 points.
				if (counter >= 200)
					break;
			}
			// A stroke of one point gets no line object.
			if (stroke.Count > 1)
			{
				GameObject line;
				if (isYellow)
				{
					line = Instantiate(yellowLinePrefab, Vector3.zero, Quaternion.identity);
				}
				else
				{
					line = Instantiate(blueLinePrefab, Vector3.zero, Quaternion.identity);
				}
				createdLines.Add(line);
				Vector3[] smooth = new Vector3[stroke.Count];
				for (int i = 0; i < stroke.Count; i++)
				{
					smooth[i] = stroke[i].point;
				}
				// The stroke is smoothed and the result is written to the LineRenderer. Each
				// position is raised 0.25 above the points.
				smooth = LineSmoother.SmoothLine(smooth, 0.25f);
				LineRenderer lr = line.GetComponent<LineRenderer>();
				lr.positionCount = smooth.Length;
				for (int i = 0; i < smooth.Length; i++)
				{
					lr.SetPosition(i, smooth[i] + new Vector3(0, 0.25f, 0));
				}

				// The line closes into a loop only when it has more than three points and its ends
				// are within reachDist of each other.
				if (smooth.Length > 3 && Vector3.Distance(smooth[0], smooth[smooth.Length - 1]) < reachDist)
					lr.loop = true;
			}
		}
	}

	/// <summary>
	/// Resets the selected soldier's visuals: the effect goes off and the bar drops to half alpha.
	/// The cursor is parked at (1000, 0, 1000), and the path preview, highlights and interface are
	/// cleared even when nobody is selected.
	/// </summary>
	public void ClearPickedCharacter()
	{
		if (chosenCharacter)
		{
			chosenCharacter.selectionEffect.SetActive(false);
			chosenCharacter.bar.GetComponent<UIWidget>().alpha = 0.5f;
			chosenCharacter.ClearChosenAction();
			chosenCharacter = null;
		}
		cursor.transform.position = new Vector3(1000, 0, 1000);
		ClearPathPreview();
		CLearHighlightedCElls();
		InterfaceManager.instance.ClearInterface();
	}

	/// <summary>
	/// Turns off borders in both highlight lists before emptying them. It clears distance marks,
	/// skipping a null grid and null entries, and destroys every outline created by
	/// BuildLineWithObjectsNew.
	/// </summary>
	public void CLearHighlightedCElls()
	{
		for (int i = 0; i < highLighterCells.Count; i++)
		{
			highLighterCells[i].ActivateBorder(false, -1);
		}
		for (int i = 0; i < highLighterCells2.Count; i++)
		{
			highLighterCells2[i].ActivateBorder(false, -1);
		}

		highLighterCells.Clear();
		highLighterCells2.Clear();
		if (distanceCells != null)
		{
			for (int i = 0; i < distanceCells.GetLength(0); i++)
			{
				for (int k = 0; k < distanceCells.GetLength(1); k++)
				{
					if (distanceCells[i, k] != null)
						distanceCells[i, k].ClearDist();
				}
			}
		}
		for (int i = 0; i < createdLines.Count; i++)
		{
			Destroy(createdLines[i]);
		}
		createdLines.Clear();
	}

	/// <summary>
	/// Called after a soldier's action, and it returns control to the player. If no living soldier
	/// has turns left, it calls EndTurn and returns early. The camera and move sprites are then
	/// left to the enemy-turn path.
	/// </summary>
	public void EndAction()
	{
		haveControl = true;
		bool anyCanAct = false;

		for (int i = 0; i < currentCharacters.Count; i++)
		{
			if (currentCharacters[i].currentTurns > 0 && !currentCharacters[i].isDead)
			{
				anyCanAct = true;
				break;
			}
		}
		CLearHighlightedCElls();
		if (!anyCanAct)
		{
			EndTurn();
			return;
		}
		else
		{
			if (chosenCharacter != null)
			{
				// When the selected soldier has used both turns, selection moves to the first
				// living soldier with turns. That pick goes through DealyBeforeNextPick, so it
				// runs at the end of the frame.
				if (chosenCharacter.currentTurns == 0)
				{
					ClearPickedCharacter();
					for (int i = 0; i < currentCharacters.Count; i++)
					{
						if (currentCharacters[i].currentTurns > 0 && !currentCharacters[i].isDead)
						{
							StartCoroutine(DealyBeforeNextPick(currentCharacters[i], true));
							break;
						}
					}
				}
				else
				{
					chosenCharacter.CheckEnemiesInSight();
					InterfaceManager.instance.ActivateChosenPanel();
					GetHighlightedCells();
					cameraScript.centerVector = chosenCharacter.transform;
					InterfaceManager.instance.inButton = false;
				}
			}
			else
			{
				// With nobody selected, index 0 is picked without checking its turns or death.
				PickCharacter(currentCharacters[0], true);
			}
		}
		if (!cameraScript.moving)
			cameraScript.moving = true;

		RefreshMovesSprites();
	}

	/// <summary>
	/// move1 shows with at least one turn left and move2 with at least two. With currentTurns 1,
	/// only move1 is visible.
	/// </summary>
	void RefreshMovesSprites()
	{
		for (int i = 0; i < currentCharacters.Count; i++)
		{
			currentCharacters[i].move1.enabled = currentCharacters[i].currentTurns > 0;
			currentCharacters[i].move2.enabled = currentCharacters[i].currentTurns > 1;
		}
	}

	IEnumerator DealyBeforeNextPick(BattleCharacter character, bool center)
	{
		yield return new WaitForEndOfFrame();
		PickCharacter(character, center);
	}

	/// <summary>
	/// Aggro neutral targets get two turns. Each living enemy runs CheckEffects first and is
	/// re-checked, because effects may kill or stun it. A stunned enemy keeps its current turn
	/// count. Random.Range has an exclusive int upper bound, so it draws any index of
	/// eventStartSounds.
	/// </summary>
	public void EndTurn()
	{
		haveControl = false;
		for (int i = 0; i < neutralTargets.Count; i++)
		{
			if (neutralTargets[i].isAggro)
			{
				neutralTargets[i].currentTurns = 2;
			}
		}
		for (int i = 0; i < stageEnemies.Count; i++)
		{
			EnemyAi enemy = stageEnemies[i];
			if (!enemy.isDead)
			{
				enemy.CheckEffects();

				if (!enemy.isDead && !enemy.isStunned)
				{
					enemy.currentTurns = 2;
				}
			}

		}

		ClearPickedCharacter();
		GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.eventStartSounds[UnityEngine.Random.Range(0, GameManager.instance.eventStartSounds.Length)]);
		EnemyTurn();
		if (!cameraScript.moving)
			cameraScript.moving = true;
	}


	/// <summary>
	/// Fades the new-turn label out 1.5 seconds after it appears. After another second it
	/// deactivates the label, repeating each frame while it stays active.
	/// </summary>
	IEnumerator TurnLAnim()
	{
		yield return new WaitForSeconds(1.5f);
		InterfaceManager.instance.newTurnLabel.GetComponent<TweenAlpha>().PlayReverse();
		InterfaceManager.instance.newTurnLabel.transform.GetChild(0).GetComponent<TweenScale>().PlayReverse();
		InterfaceManager.instance.newTurnLabel.transform.GetChild(0).GetComponent<TweenAlpha>().PlayReverse();

		yield return new WaitForSeconds(1f);
		while (InterfaceManager.instance.newTurnLabel.activeSelf)
		{
			InterfaceManager.instance.newTurnLabel.SetActive(false);
			yield return new WaitForEndOfFrame();
		}

	}

	/// <summary>
	/// Starts the player's turn: it shows the label, unlocks the camera, advances currentTurn,
	/// ticks level object timers and applies area effects before any soldier is refreshed.
	/// </summary>
	public virtual void StartNewTurn()
	{
		InterfaceManager.instance.enemyTurnLabel.SetActive(false);
		InterfaceManager.instance.newTurnLabel.SetActive(true);
		InterfaceManager.instance.newTurnLabel.GetComponent<TweenAlpha>().PlayForward();
		InterfaceManager.instance.newTurnLabel.transform.GetChild(0).GetComponent<TweenScale>().PlayForward();
		InterfaceManager.instance.newTurnLabel.transform.GetChild(0).GetComponent<TweenAlpha>().PlayForward();
		StartCoroutine(TurnLAnim());
		cameraScript.locked = false;
		cameraScript.centerVector = null;
		InterfaceManager.instance.ClearInterface();
		InterfaceManager.instance.inButton = false;
		currentTurn++;
		for (int i = 0; i < levelObjects.Count; i++)
		{
			if (levelObjects[i] != null)
				levelObjects[i].RefreshTimer();
		}
		haveControl = true;
		CheckAreaEffects();
		// allDead stays true only when every soldier is dead; it sets off the defeat screen.
		int firstReady = 0;
		bool allDead = true;
		for (int i = 0; i < currentCharacters.Count; i++)
		{
			if (!currentCharacters[i].isDead)
			{
				allDead = false;
				currentCharacters[i].CheckEffects();

				if (!currentCharacters[i].isDead && !currentCharacters[i].isStunned)
				{
					// A soldier who can act gets two turns and loses overwatch. psiSumm drops by
					// 10, floored at 0, so 25 becomes 15 and 4 becomes 0.
					currentCharacters[i].currentTurns = 2;
					currentCharacters[i].onOverwatch = false;
					currentCharacters[i].psiSumm = Mathf.Max(0, currentCharacters[i].psiSumm - 10);
					currentCharacters[i].ControlResources();
				}
				else
				{
					// A soldier stunned or killed by CheckEffects gets no turns this round.
					currentCharacters[i].currentTurns = 0;
				}

			}
			else
			{
				currentCharacters[i].CheckBlleding();
			}

		}
		// firstReady ends as the index of the first soldier who can act, or as Count when none
		// can.
		for (int i = 0; i < currentCharacters.Count; i++)
		{
			if (!currentCharacters[i].isDead && !currentCharacters[i].isStunned)
				break;
			else
				firstReady++;
		}
		// If soldiers are alive but all stunned, the turn passes straight to EndTurn.
		if (firstReady < currentCharacters.Count)
		{
			PickCharacter(currentCharacters[firstReady], true);
		}
		else
		{
			if (!allDead)
				EndTurn();
		}

		// An empty roster leaves allDead true but skips defeat and runs CheckBattleEvents.
		if (allDead && currentCharacters.Count > 0)
		{
			StartCoroutine(DefeatRoutine());
		}
		else
		{
			CheckBattleEvents();
		}

		RefreshMovesSprites();
		CheckForMissionEndTurn();
	}

	/// <summary>
	/// Shows the defeat screen with campaign totals. It then adds the earned glory to the saved
	/// "Glory" total and clears saves.
	/// </summary>
	IEnumerator DefeatRoutine()
	{
		GameManager.instance.shipDestroyed.PlayForward();
		yield return new WaitForSeconds(0.5f);


		InterfaceManager.instance.enKilledLabel.text = GameManager.instance.enemiesKilled.ToString();
		InterfaceManager.instance.soldLostLabel.text = GameManager.instance.soldiersLost.ToString();
		InterfaceManager.instance.evCompletedLabel.text = GameManager.instance.eventsCompleted.ToString();
		InterfaceManager.instance.bWonLabel.text = GameManager.instance.battlesWon.ToString();
		// Languages outside these cases leave defeatCause text unchanged.
		switch (Localization.language)
		{
			case "English": InterfaceManager.instance.defeatCause.text = "Your squad was defeated!"; break;
			case "Russian": InterfaceManager.instance.defeatCause.text = "Ваш отряд был побежден!"; break;
			case "French": InterfaceManager.instance.defeatCause.text = "votre équipe a été vaincue!"; break;
			case "German": InterfaceManager.instance.defeatCause.text = "Ihr Trupp wurde besiegt!"; break;
			case "Chinese": InterfaceManager.instance.defeatCause.text = "你的小队被打败了！"; break;
			case "Spanish": InterfaceManager.instance.defeatCause.text = "¡Tu escuadrón fue derrotado!"; break;
		}
		InterfaceManager.instance.blackScreen.PlayForward();

		// Glory is kills/3 + battles won + events/2 − soldiers lost, with integer truncation,
		// floored at 0 and then scaled. For example, 10 kills, 2 wins, 5 events and 3 lost give 3
		// + 2 + 2 − 3 = 4 before getGloryKoef.
		int glory = 0;
		glory += (int)((float)GameManager.instance.enemiesKilled / (float)3);
		glory += GameManager.instance.battlesWon;
		glory += (int)((float)GameManager.instance.eventsCompleted / (float)2);
		glory -= GameManager.instance.soldiersLost;
		glory = Mathf.Max(glory, 0);
		glory = (int)(glory * GameManager.instance.getGloryKoef());

		InterfaceManager.instance.gloryLabel.text = glory.ToString();
		FileBasedPrefs.SetInt("Glory", FileBasedPrefs.GetInt("Glory", 0) + glory);
		GameManager.instance.ClearSaves();
	}

	public void EnemyTurn()
	{
		InterfaceManager.instance.enemyTurnLabel.SetActive(true);
		StartCoroutine(EnemyTurnRoutine());
	}

	/// <summary>
	/// Locks the camera and walks the enemies, waiting one frame per skipped entry. It stops at the
	/// first one that can act. Neutral targets are tried only when no enemy started, and
	/// StartNewTurn runs only when neither list started anyone.
	/// </summary>
	IEnumerator EnemyTurnRoutine()
	{
		cameraScript.locked = true;
		ClearEnemyDefenses();
		for (int i = 0; i < stageEnemies.Count; i++)
		{
			// The late-game push to Aggressive needs fewer than 5 enemies, turn above 8 and
			// difficulty above 1.3. It reaches only enemies checked before the first one that
			// starts its turn.
			if (stageEnemies.Count < 5 && currentTurn > 8 && stageEnemies[i].state != EnemyAi.EnemyState.Aggressive && difficulty > 1.3f)
			{
				stageEnemies[i].ChangeState(EnemyAi.EnemyState.Aggressive);
			}
			if (!stageEnemies[i].isDead && stageEnemies[i].currentTurns > 0 && stageEnemies[i].state != EnemyAi.EnemyState.Idle)
			{
				stageEnemies[i].StartTurn();
				yield break;
			}
			yield return new WaitForEndOfFrame();

		}

		for (int i = 0; i < neutralTargets.Count; i++)
		{
			if (neutralTargets[i].currentTurns > 0)
			{
				neutralTargets[i].StartTurn();
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}

		StartNewTurn();
	}

	/// <summary>
	/// Saves the current camera pose in returnGo, at pitch 60 and the current yaw, so FreeCamera
	/// can return to it. It then tweens the camera to target over 0.6 seconds. StopAllCoroutines
	/// stops every coroutine this component started, including movT and turn routines. Free-camera
	/// mode skips everything.
	/// </summary>
	public void FixCamera(GameObject target)
	{

		if (GameCameraMovement.instance.freeCamera)
			return;
		returnGo.transform.position = cameraScript.transform.position;
		returnGo.transform.rotation = Quaternion.Euler(60, cameraScript.currentAngle, 0);
		cameraScript.moving = false;
		cameraScript.centerVector = null;
		Hashtable args = new Hashtable();
		args.Add("position", target.transform);
		args.Add("easetype", iTween.EaseType.easeOutCirc);
		args.Add("time", 0.6f);
		iTween.MoveTo(cameraScript.gameObject, args);

		args = new Hashtable();
		args.Add("rotation", target.transform);
		args.Add("easetype", iTween.EaseType.easeOutCirc);
		args.Add("time", 0.6f);
		iTween.RotateTo(cameraScript.gameObject, args);
		StopAllCoroutines();
	}

	/// <summary>
	/// Places fixGO above and behind the midpoint of two cells, looking at target. For cells 20
	/// apart with the camera at height 10, dist = max(10, 7.5) = 10, then max(10, 10) = 10. That
	/// gives a height of 10 and 8.5 back along the camera facing.
	/// </summary>
	public void FocusCameraBetweenTwoObjects(Cell current, Cell target)
	{
		Vector3 midpoint = (current.worldPosition + target.worldPosition) / 2;
		float dist = Mathf.Max(Vector3.Distance(current.worldPosition, target.worldPosition) * 0.5f, 7.5f);
		dist = Mathf.Max(cameraScript.transform.position.y, dist);

		Vector3 facing = Quaternion.Euler(0, GameCameraMovement.instance.currentAngle, 0) * Vector3.forward.normalized;
		fixGO.transform.position = midpoint + new Vector3(-dist * facing.x * 0.85f, dist * 1f, -dist * facing.z * 0.85f);
		fixGO.transform.LookAt(target.worldPosition);
		FixCamera(instance.fixGO);
	}

	/// <summary>
	/// Tweens back to the pose saved by FixCamera, only when the camera is not already moving. movT
	/// turns moving back on after 0.65 seconds, just after the 0.6-second tween ends.
	/// </summary>
	public void FreeCamera()
	{
		if (GameCameraMovement.instance.freeCamera)
			return;
		if (!cameraScript.moving)
		{
			Hashtable args = new Hashtable();
			args.Add("position", returnGo.transform);
			args.Add("easetype", iTween.EaseType.easeOutCirc);
			args.Add("time", 0.6f);
			iTween.MoveTo(cameraScript.gameObject, args);

			args = new Hashtable();
			args.Add("rotation", returnGo.transform);
			args.Add("easetype", iTween.EaseType.easeOutCirc);
			args.Add("time", 0.6f);
			iTween.RotateTo(cameraScript.gameObject, args);

			StartCoroutine(movT());
			cameraScript.centerVector = null;

		}
	}

	IEnumerator movT()
	{
		yield return new WaitForSeconds(0.65f);
		cameraScript.moving = true;
	}

	/// <summary>
	/// Only idle enemies recheck their senses.
	/// </summary>
	public void SensesChange()
	{
		for (int i = 0; i < stageEnemies.Count; i++)
		{
			EnemyAi enemy = stageEnemies[i];
			if (enemy.state == EnemyAi.EnemyState.Idle)
				enemy.CheckSenses();
		}
	}

	/// <summary>
	/// Builds a random enemy pack from database entries of the given type whose minDifficulty is at
	/// or below difficulty.
	/// </summary>
	public GameObject[] GetEnemyPackToSpawn(EnemiesType type, float difficulty)
	{
		List<EnemyPrefabData> enemies = new List<EnemyPrefabData>();
		List<GameObject> packToSpawn = new List<GameObject>();

		for (int i = 0; i < enemiesDatabase.Length; i++)
		{
			if (type == enemiesDatabase[i].enemiesType && difficulty >= enemiesDatabase[i].minDifficulty)
			{
				enemies.Add(enemiesDatabase[i]);
			}
		}
		// Difficulty sets the budget: budget = 1.5 * difficulty + 1.5, and random enemies are
		// drawn until it reaches 1 or less. Difficulty 1 gives 3, so a price of 1 yields two
		// enemies. If no entry matches, Random.Range returns 0 and indexing the empty list throws;
		// prices of 0 or less never lower the budget, so the loop never ends.
		float budget = difficulty * 1.5f + 1.5f;
		// The check comes before each draw, so the last pick can exceed the remaining budget. For
		// example, a budget of 1.2 still draws an enemy priced 3.
		while (budget > 1)
		{
			int pick = UnityEngine.Random.Range(0, enemies.Count);
			packToSpawn.Add(enemies[pick].prefab);
			budget -= enemies[pick].price;
		}
		return packToSpawn.ToArray();
	}

	/// <summary>
	/// Has no body here. Being virtual, a derived manager can supply spawning.
	/// </summary>
	public virtual void SpawnEnemies(EnemiesType type)
	{

	}

	/// <summary>
	/// After one second, it returns control and rebuilds the highlighted cells.
	/// </summary>
	IEnumerator AnimWAit()
	{
		yield return new WaitForSeconds(1f);
		haveControl = true;
		GetHighlightedCells();
	}

	/// <summary>
	/// Samples unit steps along the line from k = 0 to distance + 1, rounding and clamping each
	/// sample to the grid, so cells can repeat. From (0,0) to (3,4), distance is 5 and the samples
	/// are (0,0), (1,1), (1,2), (2,2), (2,3), (3,4) and then (4,5), one cell past end.
	/// </summary>
	public Cell[] GetLine(Cell origin, Cell end) //Return all Cells for Line Of Sight
	{

		int xMin = Mathf.Min(origin.x, end.x);
		int xMax = Mathf.Max(origin.x, end.x);

		int yMin = Mathf.Min(origin.y, end.y);
		int yMax = Mathf.Max(origin.y, end.y);

		Vector2 originPos = new Vector2(origin.x, origin.y);
		Vector2 dir = ((new Vector2(end.x, end.y) - originPos).normalized);

		int distance = (int)(new Vector2(end.x, end.y) - originPos).magnitude;
		List<Cell> allSquares = new List<Cell>();


		for (int k = 0; k <= distance + 1; k++)
		{
			float xCounter = (dir * k + originPos).x;
			int xRounded = Mathf.Clamp(Mathf.RoundToInt(xCounter), 0, cells.GetLength(0) - 1);
			float yCounter = (dir * k + originPos).y;
			int yRounded = Mathf.Clamp(Mathf.RoundToInt(yCounter), 0, cells.GetLength(1) - 1);
			allSquares.Add(cells[xRounded, yRounded]);
		}
		return allSquares.ToArray();
	}

	/// <summary>
	/// Keeps each cell in the bounding box that lies within 0.66 of any unit-step sample, once per
	/// matching sample. It sorts them by distance from origin and returns the cell before the first
	/// Unwalkable cell with None or Big cover. With two or fewer hits it returns end.
	/// </summary>
	public Cell GetRayCastOld(Cell origin, Cell end) //Return end Cell for Line Of Sight
	{

		int xMin = Mathf.Min(origin.x, end.x);
		int xMax = Mathf.Max(origin.x, end.x);

		int yMin = Mathf.Min(origin.y, end.y);
		int yMax = Mathf.Max(origin.y, end.y);

		Vector2 originPos = new Vector2(origin.x, origin.y);
		Vector2 dir = ((new Vector2(end.x, end.y) - originPos).normalized);

		int distance = (int)(new Vector2(end.x, end.y) - originPos).magnitude;
		List<Cell> allSquares = new List<Cell>();

		for (int i = xMin; i <= xMax; i++)
		{
			for (int k = yMin; k <= yMax; k++)
			{
				for (int l = 0; l <= distance + 1; l++)
				{
					if (Vector2.Distance(dir * l + originPos, new Vector2(cells[i, k].x, cells[i, k].y)) < 0.66f)
					{
						allSquares.Add(cells[i, k]);
					}
				}
			}
		}
		if (allSquares.Count <= 2)
			return end;
		for (int i = 0; i < allSquares.Count; i++)
		{
			for (int k = 0; k < allSquares.Count - 1; k++)
			{
				if (Vector2.Distance(originPos, new Vector2(allSquares[k].x, allSquares[k].y)) > Vector2.Distance(originPos, new Vector2(allSquares[k + 1].x, allSquares[k + 1].y)))
				{
					Cell tmp = allSquares[k + 1];
					allSquares[k + 1] = allSquares[k];
					allSquares[k] = tmp;
				}
			}
		}
		for (int i = 1; i < allSquares.Count; i++)
		{
			if (allSquares[i].content == CellContent.Unwalkable)
				if (allSquares[i].cover == Cover.None || allSquares[i].cover == Cover.Big)
				{
					return allSquares[i - 1];
				}
		}

		return allSquares[allSquares.Count - 1];
	}

	/// <summary>
	/// Samples like GetLine but clamps each sample to the origin–end bounding box, so the extra
	/// step past end folds back onto end's row or column. Samples beyond the grid's upper edge are
	/// dropped. With distance 0 there are only two samples, so end is returned directly.
	/// </summary>
	public Cell GetRayCast(Cell origin, Cell end)
	{

		int xMin = Mathf.Min(origin.x, end.x);
		int xMax = Mathf.Max(origin.x, end.x);

		int yMin = Mathf.Min(origin.y, end.y);
		int yMax = Mathf.Max(origin.y, end.y);

		Vector2 originPos = new Vector2(origin.x, origin.y);
		Vector2 dir = ((new Vector2(end.x, end.y) - originPos).normalized);

		int distance = (int)(new Vector2(end.x, end.y) - originPos).magnitude;
		List<Cell> allSquares = new List<Cell>();


		for (int k = 0; k <= distance + 1; k++)
		{
			float xCounter = (dir * k + originPos).x;
			int xRounded = Mathf.Clamp(Mathf.RoundToInt(xCounter), xMin, xMax);
			float yCounter = (dir * k + originPos).y;
			int yRounded = Mathf.Clamp(Mathf.RoundToInt(yCounter), yMin, yMax);
			if (xRounded < cells.GetLength(0) && yRounded < cells.GetLength(1))
				allSquares.Add(cells[xRounded, yRounded]);
		}

		if (allSquares.Count <= 2)
			return end;
		// Bubble sort by distance from origin. Equal distances keep their sampled order.
		for (int i = 0; i < allSquares.Count; i++)
		{
			for (int k = 0; k < allSquares.Count - 1; k++)
			{
				if (Vector2.Distance(originPos, new Vector2(allSquares[k].x, allSquares[k].y)) > Vector2.Distance(originPos, new Vector2(allSquares[k + 1].x, allSquares[k + 1].y)))
				{
					Cell tmp = allSquares[k + 1];
					allSquares[k + 1] = allSquares[k];
					allSquares[k] = tmp;
				}
			}
		}
		// Starts at 1, so the origin cell never blocks. A cell blocks if it is Unwalkable with Big
		// cover, or if it is higher than both end and origin; for example, with origin at level 0
		// and end at level 1, a level 2 cell blocks. The last clear cell before it is returned.
		for (int i = 1; i < allSquares.Count; i++)
		{
			if (allSquares[i].content == CellContent.Unwalkable && allSquares[i].cover == Cover.Big || allSquares[i].level > end.level && allSquares[i].level > origin.level)
				return allSquares[i - 1];
		}
		return allSquares[allSquares.Count - 1];
	}
}
