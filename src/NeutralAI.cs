/*
 * Drives a neutral battle unit that stays idle until a stage enemy or player character comes
 * within aggroRadius. After that, on each of its turns it picks the nearest living unit from
 * either side, walks toward it on the cell grid, and strikes once it is adjacent. StartTurn
 * branches to AttackBehaviour, which either calls BasicAttack or FindPathToTarget. The MoveRoutine
 * coroutine walks cell by cell, then re-enters StartTurn while currentTurns remain, or calls
 * Finish. Finish zeroes currentTurns and passes control to BattleManager.EnemyTurn. Damage and the
 * effect methods change the health, accuracy and damage fields that the attack reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NeutralAI : NeutralTarget {

	/// <summary>
	/// HUD health bar instance, created in Start and destroyed in Death.
	/// </summary>
	GameObject bar;
	AudioSource source;
	public float aggroRadius;
	public GameObject aggroEffect, radiusEffect;
	public AudioClip[] idleSounds;
	public BattleUnit currentAttackTarget;
	/// <summary>
	/// Time.time after which Update may run CheckAggro again, so idle aggro polling happens at most
	/// every 0.25 seconds.
	/// </summary>
	float lastAggroCheck;

	public float rotationSpeed = 4, runSpeed;
	/// <summary>
	/// Index of the path cell MoveRoutine is heading for; Move resets it to 0 before each walk.
	/// </summary>
	int currentPathPoint;

	public ParticleSystem attackEffect;
	public AudioClip attackSound;
	/// <summary>
	/// attackAnimationLength is waited both before and after the hit roll. accuracyBasic is a
	/// percent compared against a 0–100 roll.
	/// </summary>
	public float attackAnimationLength = 0.5f, accuracyBasic, basicWeaponDamage;
	public GameObject hitEffect;
	public AudioClip[] hurtSounds, deathSounds;

	/// <summary>
	/// Objects switched on and off when this unit dies.
	/// </summary>
	public GameObject[] deathActivateGos, deathDeactivateGos;
	/// <summary>
	/// Added to BattleManager.addedExp on Death.
	/// </summary>
	public int expReward = 10;

	/// <summary>
	/// Spawns the enemy bar under the HUD parent, keeps its slider as healthBar so Damage can
	/// update it, and makes the bar follow followPos.
	/// </summary>
	public override void Start () {
		base.Start();
		source = GetComponent<AudioSource>();
		bar = NGUITools.AddChild(InterfaceManager.instance.hudParent, InterfaceManager.instance.enemyBarPrefab);
		healthBar = bar.GetComponentInChildren<UISlider>();
		bar.GetComponent<UIFollowTarget>().target = followPos;	
		bar.SetActive(true);
	}

	/// <summary>
	/// Aggro is checked here as well as in Update, so a unit that came within range between polls
	/// still acts this turn. MoveRoutine calls this again when turns are left after a walk, which
	/// lets the unit attack once it has closed the distance.
	/// </summary>
	public override void StartTurn () {
		if (isDead || isStunned) {
			Finish ();
			return;
		}
		if (isAggro == false) {
			CheckAggro ();
		}
		if (isAggro == true) {
			AttackBehaviour ();
		} else {
			Finish ();
		}
	}

	/// <summary>
	/// Half the time an idle sound plays before acting.
	/// </summary>
	void AttackBehaviour () {
		if (idleSounds.Length > 0) {
			if (UnityEngine.Random.Range (0f, 100f) < 50f)
				source.PlayOneShot (idleSounds[Random.Range (0, idleSounds.Length)]);
		}
		selectionEffect.SetActive(true);
		// Candidates come from both player characters and stage enemies, so the neutral attacks
		// whichever living unit is closest regardless of side.
		List<BattleUnit> targets = new List<BattleUnit>();
		for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++) {
			targets.Add (BattleManager.instance.currentCharacters[i]);
		}
		for (int j = 0; j < BattleManager.instance.stageEnemies.Count; j++) {
			targets.Add (BattleManager.instance.stageEnemies[j]);
		}
		currentAttackTarget = GetOptimalMeleeTarget(targets.ToArray());
		if (currentAttackTarget == null) {
			Finish ();
			return;
		}
        // The camera is locked onto this unit while it acts; Finish unlocks it.
        BattleManager.instance.cameraScript.locked = true;
		BattleManager.instance.cameraScript.moving = false;
		BattleManager.instance.cameraScript.centerVector = transform;
		int distance = BattleManager.instance.GetDistance (currentCell, currentAttackTarget.currentCell);
		// A distance of 1 or less counts as adjacent and attacks at once. Otherwise the unit paths
		// to a free cell next to the target.
		if (distance <= 1) {
			BasicAttack();
		} else {
			FindPathToTarget (currentAttackTarget.currentCell, true);
		}
	}

	/// <summary>
	/// Linear scan that keeps the living unit with the smallest GetDistance. The comparison is
	/// strict, so ties keep the earlier entry. For distances 4 (dead), 3 and 5, index 1 is
	/// returned. If no entry is alive, selectedIndex stays 0 and the first entry is returned.
	/// </summary>
	BattleUnit GetOptimalMeleeTarget (BattleUnit[] targets) {
		int selectedIndex = 0;
		float currentDistance = 999;
		for (int i = 0; i < targets.Length; i++) {
			if (targets[i].isDead == false) {
				float tmpDistance = BattleManager.instance.GetDistance (currentCell, targets[i].currentCell);
				if (tmpDistance < currentDistance) {
					selectedIndex = i;
					currentDistance = tmpDistance;
				}
			}
		}
		return targets[selectedIndex];
	}

	/// <summary>
	/// Polls aggro outside of turns, so the aggro effect appears as soon as a unit walks into
	/// range.
	/// </summary>
	public override void Update () {
		base.Update ();
		if (isAggro == false && isDead == false && Time.time > lastAggroCheck) {
			CheckAggro ();
			lastAggroCheck = Time.time + 0.25f;
		}
	}

	/// <summary>
	/// Stage enemies are checked first, then characters, using world-space distance. The first unit
	/// in range sets isAggro, spawns the effect one unit above this unit and hides the radius
	/// marker. The return keeps the effect from spawning twice.
	/// </summary>
	public override void CheckAggro () {
		for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++) {
			if (Vector3.Distance(BattleManager.instance.stageEnemies[i].tr.position, transform.position) <= aggroRadius) {
				isAggro = true;
				Instantiate (aggroEffect, transform.position + new Vector3 (0, 1f, 0), Quaternion.identity);
				radiusEffect.SetActive(false);
				return;
			}
		}
		for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++) {
			if (Vector3.Distance(BattleManager.instance.currentCharacters[i].transform.position, transform.position) <= aggroRadius) {
				isAggro = true;
				Instantiate (aggroEffect, transform.position + new Vector3 (0, 1f, 0), Quaternion.identity);
				radiusEffect.SetActive(false);
				return;
			}
		}
	}

	/// <summary>
	/// Zeroing currentTurns discards unused movement before control moves on.
	/// </summary>
	void Finish () {
		selectionEffect.SetActive(false);
		currentTurns = 0;
        BattleManager.instance.cameraScript.locked = false;
		BattleManager.instance.EnemyTurn ();
	}

	/// <summary>
	/// A movementSpeed of zero or less ends the turn at once. With stopBefore, the target cell is
	/// replaced by a walkable neighbour of it that can actually be reached.
	/// </summary>
	public void FindPathToTarget (Cell target, bool stopBefore) {
		if (movementSpeed <= 0) {
			Finish ();
			return;
		}
		if (stopBefore) {
			// The eight offsets are the cells surrounding the target, diagonals included.
			Vector2[] neighbourOffsets = new Vector2[8];
			neighbourOffsets[0] = new Vector2(-1, 1);
			neighbourOffsets[1] = new Vector2(0, 1);
			neighbourOffsets[2] = new Vector2(1, 1);
			neighbourOffsets[3] = new Vector2(-1, 0);
			neighbourOffsets[4] = new Vector2(1, 0);
			neighbourOffsets[5] = new Vector2(-1, -1);
			neighbourOffsets[6] = new Vector2(0, -1);
			neighbourOffsets[7] = new Vector2(1, -1);
			List<Cell> freeNeighbours = new List<Cell>();
			for (int i = 0; i < 8; i++) {
				int x = target.x + (int)neighbourOffsets[i].x;
				int y = target.y + (int)neighbourOffsets[i].y;
				// Keeps only neighbours inside the grid bounds whose content is Walkable, so
				// occupied cells are skipped.
				if (x > 0 && y > 0 && x < BattleManager.instance.cells.GetLength(0) && y < BattleManager.instance.cells.GetLength(1) && BattleManager.instance.cells[x,y].content == CellContent.Walkable) {
					freeNeighbours.Add(BattleManager.instance.cells[x,y]);
				}
			}
			// Bubble sort puts the neighbours nearest to this unit first, so the closest reachable
			// one is tried first. For example, distances 3, 1, 2 become 1, 2, 3.
			if (freeNeighbours.Count > 2) {
				for (int i = 0; i < freeNeighbours.Count-1; i++) {
					for (int j = freeNeighbours.Count-2; j >= 0; j--) {
						if (BattleManager.instance.GetDistance(currentCell, freeNeighbours[j]) > BattleManager.instance.GetDistance(currentCell, freeNeighbours[j+1])) {
							Cell swap = freeNeighbours[j];
							freeNeighbours[j] = freeNeighbours[j+1];
							freeNeighbours[j+1] = swap;
						}
					}
				}
			}
			bool found = false;
			for (int i = 0; i < freeNeighbours.Count; i++) {
				// A neighbour is accepted only if the path to it has at least two cells. The
				// search is confined to GetLimitedCells around the unit with a range of
				// movementSpeed*6.
				Cell[] neighbourPath = Pathfinding.instance.PathFinding(currentCell.x, currentCell.y, freeNeighbours[i].x, freeNeighbours[i].y, BattleManager.instance.GetLimitedCells (currentCell.x, currentCell.y, movementSpeed*6));
				if (neighbourPath != null && neighbourPath.Length > 1) {
					found = true;
					target = freeNeighbours[i];
					break;
				}
			}
			if (found == false) {
				Finish ();
				return;
			}
		}
		Cell[] path = Pathfinding.instance.PathFinding(currentCell.x, currentCell.y, target.x, target.y, BattleManager.instance.GetLimitedCells (currentCell.x, currentCell.y, movementSpeed*6));
		if (path == null || path.Length < 2) {
			Finish ();
			return;
		}
		// Number of cells allowed this move. With currentTurns 2 and movementSpeed 3, that is 6. A
		// 5-cell path is walked whole, and currentTurns drops by ceil(5/3) = 2 to 0. A 10-cell
		// path is cut to its first 6 cells.
		int destination = currentTurns*movementSpeed;
		if (destination >= path.Length) {
			Move (path);
			// This is decremented right after Move starts. MoveRoutine reads currentTurns only
			// when the walk ends, to choose between StartTurn and Finish.
			currentTurns -= Mathf.CeilToInt ((float)path.Length/(float)movementSpeed);
		} else {
			// Truncated walk. currentTurns is zeroed so the routine ends the turn with Finish.
			Cell[] newPath = new Cell[destination];
			for (int i = 0; i < destination; i++) {
				newPath[i] = path[i];
			}
			currentTurns = 0;
			Move (newPath);
		}
	}
	
	public virtual void Move (Cell[] path) {
		currentPathPoint = 0;
		anim.SetBool("isRunning", true);
		StartCoroutine(MoveRoutine(path));
	}

	/// <summary>
	/// Ends the turn after 10 seconds no matter what, so a stalled walk cannot hang the battle.
	/// </summary>
	public IEnumerator MoveRoutine (Cell[] path) {
		float timeBreak = Time.time + 10;
		while (true) {
			if (Time.time > timeBreak) {
				Finish ();
				break;
			}
			// The walk pauses while onOWBreak is set and resumes when it clears. Death ends the
			// coroutine and calls Finish.
			if (onOWBreak == false && isDead == false) {
				if (currentPathPoint >= path.Length) {
					Finish ();
					break;
				} else {
					if (Vector3.Distance (transform.position, path[currentPathPoint].worldPosition) > 0.1f) {
						// The unit moves at runSpeed toward the current cell's world position and
						// turns toward it.
						transform.position = Vector3.MoveTowards (transform.position, path[currentPathPoint].worldPosition, runSpeed * Time.deltaTime);
						Quaternion rot = Quaternion.LookRotation (path[currentPathPoint].worldPosition - transform.position);
						// Only the yaw is kept, so the unit does not pitch when the next cell is
						// on a different level.
						rot.eulerAngles = new Vector3(0, rot.eulerAngles.y, 0);
						transform.rotation = Quaternion.Lerp(transform.rotation, rot, rotationSpeed*Time.deltaTime);
					} else {
						// Once within 0.1 of the cell, the old cell is released and the new one is
						// marked as Enemy and holds this unit. Other units then path around it.
						currentCell.content = CellContent.Walkable;
						currentCell.unit = null;
						currentCell = path[currentPathPoint];
						currentCell.content = CellContent.Enemy;
						currentCell.unit = this;
						// Overwatch and area checks run on every cell entered and may kill the
						// unit; the isDead branch catches this on the next frame.
						BattleManager.instance.CheckPlayerOverwatch (this);
						BattleManager.instance.CheckEnemiesOverwatch (this);
						bool enteredAreaEffect = BattleManager.instance.CheckAreaEffectEntering(currentCell, this);
						// The walk stops early when the unit steps into an area effect.
						if (currentPathPoint < path.Length-1 && !enteredAreaEffect) {
							currentPathPoint++;
							// Jump plays on a one-level climb or on any drop.
							if (path[currentPathPoint].level == path[currentPathPoint-1].level+1) {
								anim.SetTrigger("Jump");
							}
							if (path[currentPathPoint].level < path[currentPathPoint-1].level) {
								anim.SetTrigger("Jump");
							}
						} else {
							path = null;
							anim.SetBool("isRunning", false);
							// Leftover turns re-run StartTurn, which re-picks a target and attacks
							// if it is now adjacent.
							if (currentTurns > 0) {
								StartTurn ();
							} else {
								Finish ();
							}
							break;
						}
					}
				}
			} else if (isDead == true) {
				Finish ();
				break;
			}
			yield return new WaitForFixedUpdate ();
		}
	}

	/// <summary>
	/// Faces the target cell before the timed attack routine begins.
	/// </summary>
	public virtual void BasicAttack () {
		LookAt(currentAttackTarget.currentCell);
		StartCoroutine (BasicAttackRoutine ());
	}
	
	IEnumerator BasicAttackRoutine () {
		anim.SetTrigger("attack");
		if (attackEffect) {
			attackEffect.Play();
		}
		yield return new WaitForSeconds (attackAnimationLength);
		source.PlayOneShot (attackSound);
		// An attack spends all remaining turns.
		currentTurns = 0;
		// The hit roll succeeds when it falls below accuracyBasic, so 70 gives about a 70% chance.
		if (Random.Range (0f, 100f) < accuracyBasic) {
			// Damage varies by ±20% and is truncated toward zero: 10 gives 8 to 12. A critical
			// doubles the truncated value, so 11 becomes 22.
			int damage = (int)(basicWeaponDamage*Random.Range(0.8f, 1.2f));
			if (Random.Range (0f, 100f) < critChance) {
				hudMessage.Add ("Critical", Color.yellow, 0);
				damage *= 2;
			}
			if (hitEffect) {
				Instantiate (hitEffect, currentAttackTarget.currentCell.worldPosition + new Vector3(0, 1.2f, 0), Quaternion.identity);
			}
			// The target's own Damage applies its armor.
			currentAttackTarget.Damage (damage, this);
		} else {
			// The miss text is picked by Localization.language; any other language shows no
			// message.
			switch (Localization.language) {
				case "English":
					currentAttackTarget.hudMessage.Add ("Missed!", Color.white, 0);
					break;
				case "Russian":
					currentAttackTarget.hudMessage.Add ("Промах!", Color.white, 0);
					break;
				case "French":
					currentAttackTarget.hudMessage.Add ("Missed!", Color.white, 0);
					break;
				case "Chinese":
					currentAttackTarget.hudMessage.Add ("错过!", Color.white, 0);
					break;
			}
			// DontRequireReceiver lets targets that lack PlayMissSound ignore the call.
			currentAttackTarget.gameObject.SendMessage ("PlayMissSound", SendMessageOptions.DontRequireReceiver);
		}
		// After the roll the routine waits attackAnimationLength plus 0.8 seconds before ending
		// the turn.
		yield return new WaitForSeconds (attackAnimationLength);
		yield return new WaitForSeconds (0.8f);
		Finish ();
	}

	/// <summary>
	/// Armor reduces damage but never below 1. An amount of 20 with armor 5 deals 15; an amount of
	/// 5 with armor 8 deals 1.
	/// </summary>
	public override void Damage (int amount, BattleUnit attacker) {
		base.Damage (amount, attacker);
		// Calculate damage
		int damage = Mathf.Max (1, (amount - armor));
		// UI message about damage
		hudMessage.Add (damage, Color.red, 0);
		if (armor > 0) {
			switch (Localization.language) {
				case "English":
					hudMessage.Add (armor + " absorbed by armor", Color.grey, 0);
					break;
				case "Russian":
					hudMessage.Add (armor + " поглощено броней", Color.grey, 0);
					break;
				case "French":
					hudMessage.Add (armor + " absorbed by armor", Color.grey, 0);
					break;
				case "Chinese":
					hudMessage.Add (armor + " absorbed by armor", Color.grey, 0);
					break;
			}
		}
		// Health is clamped at 0, so a lethal hit lands exactly on 0 and triggers Death below.
		currentHealth = Mathf.Max (0, currentHealth-damage);
		healthBar.value = (float)currentHealth/(float)maxHealth;
		// Taking damage makes the unit aggressive even when the attacker is outside aggroRadius.
		isAggro = true;
		radiusEffect.SetActive(false);
		if (currentHealth == 0) {
			Death ();
		} else {
			if (hurtSounds.Length > 0) {
				source.PlayOneShot (hurtSounds[Random.Range (0, hurtSounds.Length)]);
			}
		}
	}

	/// <summary>
	/// Removes the unit from neutralTargets, grants the experience and frees its cell so others can
	/// walk through the body.
	/// </summary>
	public override void Death () {
		if (deathSounds.Length > 0) {
			source.PlayOneShot (deathSounds[Random.Range (0, deathSounds.Length)]);
		}
		selectionEffect.SetActive(false);
		isDead = true;
		BattleManager.instance.neutralTargets.Remove(this);
		BattleManager.instance.addedExp += expReward;
		currentCell.content = CellContent.Walkable;
		currentCell.unit = null;
		anim.SetBool ("isDead", true);
		StartCoroutine (WaitBef());
		for (int i = 0; i < deathActivateGos.Length; i++) {
			deathActivateGos[i].SetActive(true);
		}
		for (int i = 0; i < deathDeactivateGos.Length; i++) {
			deathDeactivateGos[i].SetActive(false);
		}
		Destroy (bar);
	}

	/// <summary>
	/// Removes the HUD message object 2 seconds after death. In Survival mode the body is destroyed
	/// 120 seconds later; otherwise it stays.
	/// </summary>
	IEnumerator WaitBef () {
		yield return new WaitForSeconds (2);
		if (hudMessage)
			Destroy (hudMessage.gameObject);
		if (GameManager.instance.gameMode == GameManager.GameMode.Survival) {
			yield return new WaitForSeconds (120);
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// The effect's accuracy and damage modifiers are added here and subtracted in RemoveEffect, so
	/// a matched pair leaves the stats unchanged.
	/// </summary>
	public override void AddEffect (Effect effect) {
		base.AddEffect (effect);
		accuracyBasic += effect.accuracyAdd;
		basicWeaponDamage += effect.damageAdd;
		InterfaceManager.instance.effectAppliedPopup.Add (objectName + " is affected by " + effect.name, Color.white, 1);
	}

	public override void RemoveEffect (Effect effect) {
		base.RemoveEffect (effect);
		accuracyBasic -= effect.accuracyAdd;
		basicWeaponDamage -= effect.damageAdd;
		InterfaceManager.instance.effectAppliedPopup.Add (nameRus + " is no longer affected by " + effect.name, Color.white, 1);
	}
}
