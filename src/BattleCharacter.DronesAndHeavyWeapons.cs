/*
 * Carries out a character's drone and heavy-weapon actions on the battle grid. Most are coroutines
 * with a similar flow: clear the chosen action, face the target, trigger an animation, spawn an
 * object from effectsGos, move it toward the target each frame, apply the result, deduct
 * currentResource and call BattleManager.instance.EndAction. Drones are parented to a unit and
 * recorded in that unit's assigned lists. DestructDrones later reads those lists on every
 * character and enemy, turns each non-empty list into a buff, resource gain, heal or stun, then
 * destroys the drones and clears the lists. The rocket, minigun, cover and flamethrower actions
 * set haveControl to false while they play and back to true before EndAction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BattleCharacter : BattleUnit
{
	/// <summary>
	/// Flies a shooter drone to the unit in chosenToHeal and attaches it there. chosenToHeal must
	/// be set before this starts, is read until the drone lands, and is set to null afterwards.
	/// </summary>
	public IEnumerator DroneShooterHeavy()
	{
		// The limit is two drones per unit, counted across its defender, charger and shooter lists
		// together. With one defender and one charger already assigned, the popup shows and the
		// coroutine ends without spending resource or calling EndAction.
		if (chosenToHeal.assignedDefender.Count + chosenToHeal.assignedChargers.Count + chosenToHeal.assignedShooters.Count >= 2)
		{
			InterfaceManager.instance.effectAppliedPopup.Add("Too many drones assigned!", Color.red, 2f);
			yield break;
		}
		anim.SetTrigger("Use");
		LookAt(chosenToHeal.currentCell);
		ClearChosenAction();
		yield return new WaitForSeconds(1f);
		GameObject newDrone = UnityEngine.Object.Instantiate<GameObject>(effectsGos[45], tr.position + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
		// The destination is 1.5 units above the target's cell and is recomputed every step.
		// Movement is 20 units per second until within 0.1. After WaitForFixedUpdate,
		// Time.deltaTime reports the fixed step, so a 10-unit flight takes about half a second.
		while (Vector3.Distance(newDrone.transform.position, chosenToHeal.currentCell.worldPosition + new Vector3(0f, 1.5f, 0f)) > 0.1f)
		{
			yield return new WaitForFixedUpdate();
			newDrone.transform.position = Vector3.MoveTowards(newDrone.transform.position, chosenToHeal.currentCell.worldPosition + new Vector3(0f, 1.5f, 0f), 20f * Time.deltaTime);
		}
		// Parenting to the target's transform makes the drone move with the unit. The local offset
		// is random: 0.7 to 1.1 sideways and 1.1 to 1.6 up.
		newDrone.transform.parent = chosenToHeal.tr;
		newDrone.transform.localPosition = new Vector3(UnityEngine.Random.Range(0.7f, 1.1f), UnityEngine.Random.Range(1.1f, 1.6f), 0f);
		DroneShooter drone = newDrone.GetComponent<DroneShooter>();
		// This list entry is what the two-drone check counts and what DestructDrones turns into a
		// damage buff.
		chosenToHeal.assignedShooters.Add(drone);
		drone.owner = chosenToHeal;
		drone.enabled = true;
		// If the caster has skill 3, drone durability becomes 5. Otherwise the prefab's value is
		// kept.
		if (charact.currentSkills.Contains(3))
		{
			drone.durability = 5;
		}
		chosenToHeal = null;
		yield return new WaitForSeconds(0.2f);
		// The 40 resource is taken only after the drone is attached, so the early exit above costs
		// nothing. Removing HeavyDrone from availableActions stops the character choosing it
		// again.
		currentResource -= 40;
		availableActions.Remove(ChosenAction.HeavyDrone);
		BattleManager.instance.FreeCamera();
		yield return new WaitForSeconds(0.2f);
		BattleManager.instance.EndAction();
		yield break;
	}

	/// <summary>
	/// Flies a shocker drone to the unit on cell and attaches it. Player control is off during the
	/// flight. cell.unit is cast to EnemyAi, so the cell must hold an enemy. No drone-count limit
	/// is checked here.
	/// </summary>
	public IEnumerator DroneShocker(Cell cell)
	{
		BattleManager.instance.haveControl = false;
		ClearChosenAction();
		BattleManager.instance.FocusCameraBetweenTwoObjects(currentCell, cell);
		yield return new WaitForSeconds(0.4f);
		anim.SetTrigger("Use");
		LookAt(cell);
		yield return new WaitForSeconds(1f);
		GameObject newDrone = UnityEngine.Object.Instantiate<GameObject>(effectsGos[43], tr.position + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
		while (Vector3.Distance(newDrone.transform.position, cell.worldPosition + new Vector3(0f, 1.5f, 0f)) > 0.1f)
		{
			yield return new WaitForFixedUpdate();
			newDrone.transform.position = Vector3.MoveTowards(newDrone.transform.position, cell.worldPosition + new Vector3(0f, 1.5f, 0f), 25f * Time.deltaTime);
		}
		// Control returns as soon as the drone lands, before it is attached and before the closing
		// pauses.
		BattleManager.instance.haveControl = true;
		newDrone.transform.parent = cell.unit.transform;
		newDrone.transform.localPosition = new Vector3(UnityEngine.Random.Range(0.7f, 1.1f), UnityEngine.Random.Range(1.1f, 1.6f), 0f);
		DroneShocker drone = newDrone.GetComponent<DroneShocker>();
		EnemyAi enemyAi = (EnemyAi)cell.unit;
		// DestructDrones uses the count of AssignedShockers as the stun duration.
		enemyAi.AssignedShockers.Add(drone);
		drone.owner = enemyAi;
		drone.enabled = true;
		if (charact.currentSkills.Contains(3))
		{
			drone.durability = 5;
		}
		yield return new WaitForSeconds(0.7f);
		currentResource -= 25;
		BattleManager.instance.FreeCamera();
		yield return new WaitForSeconds(0.2f);
		BattleManager.instance.EndAction();
		yield break;
	}

	/// <summary>
	/// Same flow as DroneShooterHeavy, sharing its two-drone limit and skill-3 durability. The
	/// drone goes into assignedChargers instead, which DestructDrones turns into resource and
	/// healing. It costs 40.
	/// </summary>
	public IEnumerator DroneCharger()
	{
		if (chosenToHeal.assignedDefender.Count + chosenToHeal.assignedChargers.Count + chosenToHeal.assignedShooters.Count >= 2)
		{
			InterfaceManager.instance.effectAppliedPopup.Add("Too many drones assigned!", Color.red, 2f);
			yield break;
		}
		anim.SetTrigger("Use");
		LookAt(chosenToHeal.currentCell);
		ClearChosenAction();
		yield return new WaitForSeconds(1f);
		GameObject newDrone = UnityEngine.Object.Instantiate<GameObject>(effectsGos[44], tr.position + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
		while (Vector3.Distance(newDrone.transform.position, chosenToHeal.currentCell.worldPosition + new Vector3(0f, 1.5f, 0f)) > 0.1f)
		{
			yield return new WaitForFixedUpdate();
			newDrone.transform.position = Vector3.MoveTowards(newDrone.transform.position, chosenToHeal.currentCell.worldPosition + new Vector3(0f, 1.5f, 0f), 20f * Time.deltaTime);
		}
		newDrone.transform.parent = chosenToHeal.tr;
		newDrone.transform.localPosition = new Vector3(UnityEngine.Random.Range(0.7f, 1.1f), UnityEngine.Random.Range(1.1f, 1.6f), 0f);
		DroneCharger drone = newDrone.GetComponent<DroneCharger>();
		chosenToHeal.assignedChargers.Add(drone);
		drone.owner = chosenToHeal;
		drone.enabled = true;
		if (charact.currentSkills.Contains(3))
		{
			drone.durability = 5;
		}
		chosenToHeal = null;
		yield return new WaitForSeconds(0.2f);
		currentResource -= 40;
		BattleManager.instance.FreeCamera();
		yield return new WaitForSeconds(0.2f);
		BattleManager.instance.EndAction();
		yield break;
	}

	/// <summary>
	/// Detonates every drone in the battle at once and runs synchronously. For each character, each
	/// non-empty drone list yields one effect scaled by its count; then its drones explode and the
	/// list is cleared. Enemy shockers are handled the same way. The caster then pays 40 resource
	/// and loses its remaining turns.
	/// </summary>
	public void DestructDrones()
	{
		for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++)
		{
			if (BattleManager.instance.currentCharacters[i].assignedDefender.Count > 0)
			{
				// Defender drones grant armor and dodge for 3 turns. For example, two defenders
				// give armor +8 and dodge +6.
				BattleManager.instance.currentCharacters[i].AddEffect(new Effect
				{
					name = "Defense",
					duration = 3,
					armorAdd = 4 * BattleManager.instance.currentCharacters[i].assignedDefender.Count,
					dodgeAdd = 3 * BattleManager.instance.currentCharacters[i].assignedDefender.Count
				});
				// Each drone's own explosion prefab is spawned at its position before its
				// GameObject is destroyed. The list is cleared only after the loop, once its count
				// has been used for the effect.
				for (int j = 0; j < BattleManager.instance.currentCharacters[i].assignedDefender.Count; j++)
				{
					UnityEngine.Object.Instantiate<GameObject>(BattleManager.instance.currentCharacters[i].assignedDefender[j].explosion, BattleManager.instance.currentCharacters[i].assignedDefender[j].transform.position, Quaternion.identity);
					UnityEngine.Object.Destroy(BattleManager.instance.currentCharacters[i].assignedDefender[j].gameObject);
				}
				BattleManager.instance.currentCharacters[i].assignedDefender.Clear();
				UnityEngine.Object.Instantiate<GameObject>(effectsGos[33], BattleManager.instance.currentCharacters[i].tr.position, Quaternion.Euler(-90f, 0f, 0f));
			}
			if (BattleManager.instance.currentCharacters[i].assignedShooters.Count > 0)
			{
				// Shooter drones grant damageAdd equal to their count for 3 turns, so two shooters
				// give +2.
				BattleManager.instance.currentCharacters[i].AddEffect(new Effect
				{
					name = "DamageBuff",
					duration = 3,
					damageAdd = BattleManager.instance.currentCharacters[i].assignedShooters.Count
				});
				for (int k = 0; k < BattleManager.instance.currentCharacters[i].assignedShooters.Count; k++)
				{
					UnityEngine.Object.Instantiate<GameObject>(BattleManager.instance.currentCharacters[i].assignedShooters[k].explosion, BattleManager.instance.currentCharacters[i].assignedShooters[k].transform.position, Quaternion.identity);
					UnityEngine.Object.Destroy(BattleManager.instance.currentCharacters[i].assignedShooters[k].gameObject);
				}
				BattleManager.instance.currentCharacters[i].assignedShooters.Clear();
				UnityEngine.Object.Instantiate<GameObject>(effectsGos[34], BattleManager.instance.currentCharacters[i].tr.position, Quaternion.Euler(-90f, 0f, 0f));
			}
			// Resource from chargers depends on class. Assault, Soldier and Cyborg gain 20 per
			// charger. Support, Psionic, Engineer and Custom gain 5 per charger. Any other class
			// gains none. For example, a Soldier at 70 of 100 with two chargers gets min(100, 110)
			// = 100.
			if (BattleManager.instance.currentCharacters[i].assignedChargers.Count > 0)
			{
				PlayerClass playerClass = BattleManager.instance.currentCharacters[i].charact.playerClass;
				if (playerClass != PlayerClass.Assault && playerClass != PlayerClass.Soldier && playerClass != PlayerClass.Cyborg)
				{
					switch (playerClass)
					{
					case PlayerClass.Support:
					case PlayerClass.Psionic:
					case PlayerClass.Engineer:
					case PlayerClass.Custom:
						BattleManager.instance.currentCharacters[i].currentResource = Mathf.Min(BattleManager.instance.currentCharacters[i].maxResource, BattleManager.instance.currentCharacters[i].currentResource + 5 * BattleManager.instance.currentCharacters[i].assignedChargers.Count);
						break;
					}
				}
				else
				{
					BattleManager.instance.currentCharacters[i].currentResource = Mathf.Min(BattleManager.instance.currentCharacters[i].maxResource, BattleManager.instance.currentCharacters[i].currentResource + 20 * BattleManager.instance.currentCharacters[i].assignedChargers.Count);
				}
				// Every class is healed 20 per charger, whatever it gained in resource.
				BattleManager.instance.currentCharacters[i].OnHeal(20 * BattleManager.instance.currentCharacters[i].assignedChargers.Count);
				for (int l = 0; l < BattleManager.instance.currentCharacters[i].assignedChargers.Count; l++)
				{
					UnityEngine.Object.Instantiate<GameObject>(BattleManager.instance.currentCharacters[i].assignedChargers[l].explosion, BattleManager.instance.currentCharacters[i].assignedChargers[l].transform.position, Quaternion.identity);
					UnityEngine.Object.Destroy(BattleManager.instance.currentCharacters[i].assignedChargers[l].gameObject);
				}
				BattleManager.instance.currentCharacters[i].assignedChargers.Clear();
				UnityEngine.Object.Instantiate<GameObject>(effectsGos[34], BattleManager.instance.currentCharacters[i].tr.position, Quaternion.Euler(-90f, 0f, 0f));
			}
		}
		// Shockers stun the enemy for as many turns as it has shockers: one drone gives 1 turn,
		// two give 2.
		for (int m = 0; m < BattleManager.instance.stageEnemies.Count; m++)
		{
			if (BattleManager.instance.stageEnemies[m].AssignedShockers.Count > 0)
			{
				BattleManager.instance.stageEnemies[m].AddEffect(new Effect
				{
					name = "Stun",
					duration = BattleManager.instance.stageEnemies[m].AssignedShockers.Count,
					stun = true
				});
				for (int n = 0; n < BattleManager.instance.stageEnemies[m].AssignedShockers.Count; n++)
				{
					UnityEngine.Object.Instantiate<GameObject>(BattleManager.instance.stageEnemies[m].AssignedShockers[n].explosion, BattleManager.instance.stageEnemies[m].AssignedShockers[n].transform.position, Quaternion.identity);
					UnityEngine.Object.Destroy(BattleManager.instance.stageEnemies[m].AssignedShockers[n].gameObject);
				}
				BattleManager.instance.stageEnemies[m].AssignedShockers.Clear();
				UnityEngine.Object.Instantiate<GameObject>(effectsGos[35], BattleManager.instance.stageEnemies[m].tr.position, Quaternion.Euler(-90f, 0f, 0f));
			}
		}
		// The animation triggers and the cost is paid only after all drones have been processed.
		anim.SetTrigger("Use");
		ClearChosenAction();
		currentResource -= 40;
		currentTurns = 0;
		BattleManager.instance.FreeCamera();
		BattleManager.instance.EndAction();
	}

	/// <summary>
	/// Fires a rocket in a straight line from 1.5 units above the caster's cell to the target cell.
	/// It then deals explosion damage 40 over radius 7.5 through AddExplosionDamage. It sets
	/// currentTurns to 0, and this method deducts no resource.
	/// </summary>
	public IEnumerator OneTimeRocket(Cell throwTarget)
	{
		ClearChosenAction();
		LookAt(throwTarget);
		currentTurns = 0;
		BattleManager.instance.haveControl = false;
		anim.SetTrigger("Throw");
		// Every cell whose content isn't Unwalkable gets ActivateFloorEffect(false, 0) before the
		// shot. Unwalkable cells' objects are left as they are.
		for (int i = 0; i < BattleManager.instance.cells.GetLength(0); i++)
		{
			for (int j = 0; j < BattleManager.instance.cells.GetLength(1); j++)
			{
				if (BattleManager.instance.cells[i, j].content != CellContent.Unwalkable)
				{
					BattleManager.instance.cellsGos[i, j].ActivateFloorEffect(false, 0);
				}
			}
		}
		yield return new WaitForSeconds(0.5f);
		GameObject rocket = UnityEngine.Object.Instantiate<GameObject>(effectsGos[11], currentCell.worldPosition + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
		rocket.transform.LookAt(throwTarget.worldPosition);
		// The rocket moves 14 units per second of frame time and stops within 0.3 of the cell's
		// world position. WaitForEndOfFrame gives one step per rendered frame.
		while (Vector3.Distance(rocket.transform.position, throwTarget.worldPosition) > 0.3f)
		{
			Vector3 horizontalPos = Vector3.MoveTowards(rocket.transform.position, throwTarget.worldPosition, 14f * Time.deltaTime);
			rocket.transform.position = horizontalPos;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.2f);
		UnityEngine.Object.Destroy(rocket);
		UnityEngine.Object.Instantiate<GameObject>(effectsGos[1], throwTarget.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
		AddExplosionDamage(throwTarget, 40, 7.5f);
		yield return new WaitForSeconds(1.2f);
		BattleManager.instance.haveControl = true;
		// EndAction is called before the final 1.2-second wait, and the coroutine does nothing
		// after it.
		BattleManager.instance.EndAction();
		yield return new WaitForSeconds(1.2f);
		yield break;
	}

	/// <summary>
	/// Same flight as OneTimeRocket, but it costs 50 resource at the start and its blast scales
	/// with CyborgCreatorManager.instance.rockets.
	/// </summary>
	public IEnumerator RocketShot(Cell throwTarget)
	{
		ClearChosenAction();
		LookAt(throwTarget);
		currentTurns = 0;
		currentResource -= 50;
		BattleManager.instance.haveControl = false;
		anim.SetTrigger("Throw");
		for (int i = 0; i < BattleManager.instance.cells.GetLength(0); i++)
		{
			for (int j = 0; j < BattleManager.instance.cells.GetLength(1); j++)
			{
				if (BattleManager.instance.cells[i, j].content != CellContent.Unwalkable)
				{
					BattleManager.instance.cellsGos[i, j].ActivateFloorEffect(false, 0);
				}
			}
		}
		yield return new WaitForSeconds(0.5f);
		GameObject rocket = UnityEngine.Object.Instantiate<GameObject>(effectsGos[11], currentCell.worldPosition + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
		rocket.transform.LookAt(throwTarget.worldPosition);
		while (Vector3.Distance(rocket.transform.position, throwTarget.worldPosition) > 0.3f)
		{
			Vector3 horizontalPos = Vector3.MoveTowards(rocket.transform.position, throwTarget.worldPosition, 14f * Time.deltaTime);
			rocket.transform.position = horizontalPos;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.2f);
		UnityEngine.Object.Destroy(rocket);
		UnityEngine.Object.Instantiate<GameObject>(effectsGos[1], throwTarget.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
		int radius = 1;
		int damage = 20;
		// Levels 1, 2 and 3 give radius 1, 2 and 3 with damage 20, 30 and 40. Any other value
		// keeps the defaults of radius 1 and damage 20. The radius is passed as 2.2 × radius, so
		// level 2 explodes over 4.4 with 30 damage.
		switch (CyborgCreatorManager.instance.rockets)
		{
		case 1:
			radius = 1;
			damage = 20;
			break;
		case 2:
			radius = 2;
			damage = 30;
			break;
		case 3:
			radius = 3;
			damage = 40;
			break;
		}
		AddExplosionDamage(throwTarget, damage, 2.2f * radius);
		yield return new WaitForSeconds(1.2f);
		BattleManager.instance.haveControl = true;
		BattleManager.instance.EndAction();
		yield return new WaitForSeconds(1.2f);
		yield break;
	}

	/// <summary>
	/// Fires eight bullets at cellToAttack, which must be set before this starts, and rolls each
	/// bullet separately. Once damageCompleted is true, it deals 10 extra damage for each bullet
	/// that hit. The action is then removed from availableActions.
	/// </summary>
	public IEnumerator OneTimeminigun()
	{
		ClearChosenAction();
		LookAt(cellToAttack);
		currentTurns = 0;
		BattleManager.instance.haveControl = false;
		float accuracy = 90f;
		anim.SetTrigger("attack");
		anim.SetBool("AttackPrepare", false);
		yield return new WaitForSeconds(0.1f);
		int anyoneHit = 0;
		for (int i = 0; i < 8; i++)
		{
			// A bullet hits when the 90% accuracy roll succeeds and the dodge roll against
			// dodgeChance fails. An empty cell counts as dodged, so every bullet misses. With
			// dodge 20, each bullet hits 0.9 × 0.8 = 72% of the time, about 5.8 of 8.
			bool isHit = UnityEngine.Random.Range(0f, 100f) < accuracy;
			bool isDodged = !cellToAttack.unit || UnityEngine.Random.Range(0f, 100f) < cellToAttack.unit.dodgeChance;
			GameObject newBullet = UnityEngine.Object.Instantiate<GameObject>(bullets[0], muzzles[0].transform.position, muzzles[0].transform.rotation);
			if (isHit && !isDodged)
			{
				// A hit bullet is aimed 1.5 units above the cell and given the target unit, so its
				// Projectile carries the hit.
				newBullet.transform.LookAt(cellToAttack.worldPosition + new Vector3(0f, 1.5f, 0f));
				Projectile hitProjectile = newBullet.GetComponent<Projectile>();
				hitProjectile.isHit = true;
				hitProjectile.parent = this;
				hitProjectile.targetHit = cellToAttack.unit;
				anyoneHit++;
			}
			else
			{
				// A missed bullet is aimed at a random offset of up to 2 units on each axis from
				// the target point.
				newBullet.transform.LookAt(cellToAttack.worldPosition + new Vector3(0f, 1.5f, 0f) + new Vector3(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-2f, 2f)));
				Projectile missProjectile = newBullet.GetComponent<Projectile>();
				missProjectile.isHit = false;
				missProjectile.parent = this;
				if (cellToAttack.unit)
				{
					// A dodge message is shown in the current Localization.language when it is one
					// of six languages; any other language shows nothing.
					if (isDodged)
					{
						string language = Localization.language;
						if (language != "English")
						{
							if (language != "Russian")
							{
								if (language != "French")
								{
									if (language != "German")
									{
										if (language != "Chinese")
										{
											if (language == "Spanish")
											{
												cellToAttack.unit.hudMessage.Add("esquivado!", Color.white, 0f);
											}
										}
										else
										{
											cellToAttack.unit.hudMessage.Add("回避!", Color.white, 0f);
										}
									}
									else
									{
										cellToAttack.unit.hudMessage.Add("ausgewichen!", Color.white, 0f);
									}
								}
								else
								{
									cellToAttack.unit.hudMessage.Add("esquivé!", Color.white, 0f);
								}
							}
							else
							{
								cellToAttack.unit.hudMessage.Add("Уклонился!", Color.white, 0f);
							}
						}
						else
						{
							cellToAttack.unit.hudMessage.Add("Dodged!", Color.white, 0f);
						}
					}
					else
					{
						// A miss that wasn't a dodge shows a missed message, with the same
						// six-language choice.
						string language = Localization.language;
						if (language != "English")
						{
							if (language != "Russian")
							{
								if (language != "French")
								{
									if (language != "German")
									{
										if (language != "Chinese")
										{
											if (language == "Spanish")
											{
												cellToAttack.unit.hudMessage.Add("perdido!", Color.white, 0f);
											}
										}
										else
										{
											cellToAttack.unit.hudMessage.Add("错过!", Color.white, 0f);
										}
									}
									else
									{
										cellToAttack.unit.hudMessage.Add("verpasst!", Color.white, 0f);
									}
								}
								else
								{
									cellToAttack.unit.hudMessage.Add("manqué!", Color.white, 0f);
								}
							}
							else
							{
								cellToAttack.unit.hudMessage.Add("Промах!", Color.white, 0f);
							}
						}
						else
						{
							cellToAttack.unit.hudMessage.Add("Missed!", Color.white, 0f);
						}
					}
				}
				// CoverFrom returns the cell covering the target from the caster. If that cell has
				// cover, a 50% roll succeeds and its CellGo has coverToDestroy, the missed bullet
				// is tagged to destroy that cover.
				Cell coverCell = BattleManager.instance.CoverFrom(cellToAttack, currentCell);
				if (coverCell.cover != Cover.None && UnityEngine.Random.Range(0f, 100f) < 50f)
				{
					CellGo cellGo = BattleManager.instance.cellsGos[coverCell.x, coverCell.y];
					if (cellGo.coverToDestroy != null)
					{
						missProjectile.coverToDestroy = cellGo;
					}
				}
			}
			// The delay between bullets is the current weapon's projectilesCooldown.
			yield return new WaitForSeconds(currentWeapon.projectilesCooldown);
		}
		// Polls every 0.05 seconds until damageCompleted is true before applying the bonus damage.
		while (!damageCompleted)
		{
			yield return new WaitForSeconds(0.05f);
		}
		int damageAdd = 10;
		// The bonus is applied once per counted hit, and the unit is checked again before each
		// call. For example, 6 hits make six calls of 10, for 60 in total.
		for (int k = 0; k < anyoneHit; k++)
		{
			if (cellToAttack.unit)
			{
				cellToAttack.unit.Damage(damageAdd, this);
			}
		}
		yield return new WaitForSeconds(0.5f);
		availableActions.Remove(ChosenAction.OneMinigun);
		yield return new WaitForSeconds(1.2f);
		BattleManager.instance.haveControl = true;
		BattleManager.instance.EndAction();
		yield return new WaitForSeconds(1.2f);
		yield break;
	}

	/// <summary>
	/// Throws a grenade in an arc to throwTarget and turns that cell into big, unwalkable cover
	/// with an armor area effect. It uses only one turn, since currentTurns is decremented rather
	/// than zeroed.
	/// </summary>
	public IEnumerator ThrowMobileCover(Cell throwTarget)
	{
		ClearChosenAction();
		LookAt(throwTarget);
		currentTurns--;
		BattleManager.instance.haveControl = false;
		anim.SetTrigger("Throw");
		for (int i = 0; i < BattleManager.instance.cells.GetLength(0); i++)
		{
			for (int j = 0; j < BattleManager.instance.cells.GetLength(1); j++)
			{
				if (BattleManager.instance.cells[i, j].content != CellContent.Unwalkable)
				{
					BattleManager.instance.cellsGos[i, j].ActivateFloorEffect(false, 0);
				}
			}
		}
		yield return new WaitForSeconds(0.5f);
		GameObject grenade = UnityEngine.Object.Instantiate<GameObject>(effectsGos[0], currentCell.worldPosition + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
		// The arc height starts at half the throw distance and falls by 3 per second. After each
		// horizontal step, startHeight × deltaTime is added to the height. Mathf.Abs turns the
		// value positive again when it would drop below zero. For example, a 10-unit throw starts
		// with startHeight 5.
		float dist = Vector3.Distance(grenade.transform.position, throwTarget.worldPosition);
		float heightMinus = 3f;
		float startHeight = dist * 0.5f;
		while (Vector3.Distance(grenade.transform.position, throwTarget.worldPosition) > 0.3f)
		{
			Vector3 horizontalPos = Vector3.MoveTowards(grenade.transform.position, throwTarget.worldPosition, 14f * Time.deltaTime);
			startHeight = Mathf.Abs(startHeight - heightMinus * Time.deltaTime);
			grenade.transform.position = horizontalPos + new Vector3(0f, startHeight, 0f) * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.2f);
		UnityEngine.Object.Destroy(grenade);
		// The cover object is parented to the cell's CellGo. The cell is then marked as Big cover
		// and Unwalkable, so units can no longer stand on it.
		GameObject newCover = UnityEngine.Object.Instantiate<GameObject>(effectsGos[12], throwTarget.worldPosition + new Vector3(0f, 1f, 0f), Quaternion.identity);
		newCover.transform.parent = BattleManager.instance.cellsGos[throwTarget.x, throwTarget.y].transform;
		throwTarget.cover = Cover.Big;
		throwTarget.content = CellContent.Unwalkable;
		// The 20 cost is scaled by focusRequirementsKoef and truncated to an int: 0.75 gives 15,
		// and 0.9 gives 18.
		currentResource -= (int)(20f * focusRequirementsKoef);
		// The area effect lasts 10 and carries an armor +10 Effect whose own duration is 999. It
		// is registered on throwTarget through AddAreaEffect.
		BattleManager.AreaEffect coverEffect = new BattleManager.AreaEffect
		{
			associatedSpecEffect = newCover,
			duration = 10,
			forceStop = false,
			effect = new Effect
			{
				name = "MobileCoverDefence",
				armorAdd = 10,
				duration = 999
			}
		};
		BattleManager.instance.AddAreaEffect(coverEffect, throwTarget, 0);
		yield return new WaitForSeconds(1.2f);
		BattleManager.instance.haveControl = true;
		BattleManager.instance.EndAction();
		yield return new WaitForSeconds(1.2f);
		yield break;
	}

	/// <summary>
	/// Uses one ammo from slot 0, plays the muzzles[19] particle system aimed 1.5 units above the
	/// target, then burns every enemy and neutral target inside a cone. Each burned unit takes 20
	/// damage at once plus a Fire effect of 10 per turn for 2 turns.
	/// </summary>
	public IEnumerator FlamethrowerAttack(Cell throwTarget)
	{
		currentAmmos[0]--;
		ClearChosenAction();
		LookAt(throwTarget);
		currentTurns = 0;
		BattleManager.instance.haveControl = false;
		anim.SetTrigger("attack");
		anim.SetBool("AttackPrepare", false);
		for (int i = 0; i < BattleManager.instance.cells.GetLength(0); i++)
		{
			for (int j = 0; j < BattleManager.instance.cells.GetLength(1); j++)
			{
				if (BattleManager.instance.cells[i, j].content != CellContent.Unwalkable)
				{
					BattleManager.instance.cellsGos[i, j].ActivateFloorEffect(false, 0);
				}
			}
		}
		muzzles[19].transform.LookAt(throwTarget.worldPosition + new Vector3(0f, 1.5f, 0f));
		muzzles[19].Play();
		// The sound plays only when the weapon id is below Character.weaponsData.Length, which
		// serves as the bound for indexing weaponSounds.
		if (currentWeapon.id < Character.weaponsData.Length)
		{
			source.PlayOneShot(weaponSounds[currentWeapon.id]);
		}
		yield return new WaitForSeconds(0.2f);
		List<BattleUnit> damaged = new List<BattleUnit>();
		for (int k = 0; k < BattleManager.instance.stageEnemies.Count; k++)
		{
			// The cone is measured between cell world positions: at most 24 units away and at most
			// 25 degrees from the aim line. An enemy 10 units away and 20 degrees off is hit; one
			// at 30 degrees, or 25 units away, is not. Player characters are never checked here.
			if (Vector3.Distance(BattleManager.instance.stageEnemies[k].currentCell.worldPosition, currentCell.worldPosition) <= 24f && Vector3.Angle(BattleManager.instance.stageEnemies[k].currentCell.worldPosition - currentCell.worldPosition, throwTarget.worldPosition - currentCell.worldPosition) <= 25f)
			{
				damaged.Add(BattleManager.instance.stageEnemies[k]);
			}
		}
		for (int l = 0; l < BattleManager.instance.neutralTargets.Count; l++)
		{
			if (Vector3.Distance(BattleManager.instance.neutralTargets[l].currentCell.worldPosition, currentCell.worldPosition) <= 24f && Vector3.Angle(BattleManager.instance.neutralTargets[l].currentCell.worldPosition - currentCell.worldPosition, throwTarget.worldPosition - currentCell.worldPosition) <= 25f)
			{
				damaged.Add(BattleManager.instance.neutralTargets[l]);
			}
		}
		for (int m = 0; m < damaged.Count; m++)
		{
			damaged[m].Damage(20, this);
			// The fire object is parented to the burned unit so it follows it. It is passed to the
			// Fire effect as associatedSpecEffect.
			GameObject fireGo = UnityEngine.Object.Instantiate<GameObject>(effectsGos[21], damaged[m].transform.position + new Vector3(0f, 1.5f, 0f), Quaternion.Euler(-90f, 0f, 0f));
			fireGo.transform.parent = damaged[m].transform;
			Effect fireEffect = new Effect
			{
				name = "Fire",
				duration = 2,
				damageOnTurn = 10,
				associatedSpecEffect = fireGo
			};
			damaged[m].AddEffect(fireEffect);
		}
		yield return new WaitForSeconds(1.6f);
		BattleManager.instance.haveControl = true;
		BattleManager.instance.EndAction();
		yield return new WaitForSeconds(1.2f);
		yield break;
	}
}
