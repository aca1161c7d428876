/*
 * Runs a battle character's combat actions: buffing an ally, clearing a pending action and its
 * on-screen markers, entering overwatch, the plain attack and the special shots, pulling an enemy
 * with a laser, computing hit chance, and firing the overwatch reaction shot. Most action methods
 * reset chosenAction, hide targeting markers, start a coroutine that plays the attack, and spend
 * ammo in currentAmmos[0] or resource from currentResource. The accuracy from GetAccuracy(Cell)
 * drives the per-projectile hit rolls in OverwatchShoot, which then waits on damageCompleted
 * before applying damage. Turn and resource state and the shared BattleManager and
 * InterfaceManager singletons tie these methods together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BattleCharacter : BattleUnit
{
	/// <summary>
	/// Needs chosenToHeal to point at a cell that holds a unit. Spends one turn and 30 resource
	/// without checking either, and gives that unit a zero-duration Charge effect with +20
	/// damageAdd before handing control back through EndAction.
	/// </summary>
	public void ChargeAlly()
	{
		anim.SetTrigger("Use");
		LookAt(chosenToHeal.currentCell);
		Instantiate(effectsGos[18], chosenToHeal.currentCell.worldPosition + new Vector3(0, 1, 0), Quaternion.Euler(-90, 0, 0));
		ClearChosenAction();
		currentTurns--;
		currentResource -= 30;

		Effect charge = new Effect { name = "Charge", duration = 0, damageAdd = 20 };
		chosenToHeal.currentCell.unit.AddEffect(charge);

		BattleManager.instance.EndAction();
	}

	public void ClearChosenAction()
	{
		// Once the battle has ended, markers and camera are left exactly as they are.
		if (BattleManager.instance.ended) return;

		chosenAction = ChosenAction.None;
		InterfaceManager.instance.RefreshChosenActionPanel();

		if (anim) anim.SetBool("AttackPrepare", false);

		BattleManager.instance.interfaceEffects[0].SetActive(false);
		BattleManager.instance.interfaceEffects[4].SetActive(false);
		BattleManager.instance.interfaceEffects[7].SetActive(false);
		BattleManager.instance.interfaceEffects[21].SetActive(false);
		BattleManager.instance.interfaceEffects[22].SetActive(false);
		// Collapsing both points of the line renderer to the origin hides the aiming line without
		// disabling its object.
		BattleManager.instance.interfaceEffects[3].GetComponent<LineRenderer>().SetPosition(0, Vector3.zero);
		BattleManager.instance.interfaceEffects[3].GetComponent<LineRenderer>().SetPosition(1, Vector3.zero);

		// The bounds come from cells but the loop indexes cellsGos, so both grids must have the
		// same dimensions.
		for (int x = 0; x < BattleManager.instance.cells.GetLength(0); x++)
		{
			for (int y = 0; y < BattleManager.instance.cells.GetLength(1); y++)
			{
				BattleManager.instance.cellsGos[x, y].ActivateFloorEffect(false);
			}
		}

		DeactivateRadius();
		BattleManager.instance.FreeCamera();
		// -1 means no custom mod ability is selected.
		customModAbPicked = -1;
	}

	public void ActivateOverwatch()
	{
		onOverwatch = true;
		// Zeroing currentTurns spends every remaining turn. onOverwatch stays set until
		// OverwatchShoot clears it.
		currentTurns = 0;
		Instantiate(effectsGos[20], tr.position + new Vector3(0, 0.2f, 0), Quaternion.identity);
		BattleManager.instance.EndAction();
	}

	public void Attack()
	{
		// This is a no-op without a target cell or after the battle ends, so no ammo is spent in
		// those cases.
		if (cellToAttack == null) return;
		if (BattleManager.instance.ended) return;

		chosenAction = ChosenAction.None;
		BattleManager.instance.interfaceEffects[0].SetActive(false);

		if (currentWeapon.animationType == WeaponAnimation.Melee)
			StartCoroutine(MeleeAttack());
		else
		{
			// A coroutine runs synchronously up to its first yield, so any code in Shoot before
			// that yield sees the ammo count before this decrement. Melee attacks spend no ammo
			// here.
			StartCoroutine(Shoot());
			currentAmmos[0] -= 1;
		}

		if (assignedShooters.Count > 0)
		{
			// Each assigned shooter runs its own Shoot coroutine against the same cell, alongside
			// this character's attack.
			for (int i = 0; i < assignedShooters.Count; i++)
			{
				assignedShooters[i].StartCoroutine(assignedShooters[i].Shoot(cellToAttack));
			}
		}

		InterfaceManager.instance.RefreshChosenActionPanel();
		InterfaceManager.instance.RefreshEnemiesSightButtons();
		BattleManager.instance.SensesChange();
	}

	public void Barrage()
	{
		chosenAction = ChosenAction.None;
		BattleManager.instance.interfaceEffects[0].SetActive(false);

		// BarrageR receives the whole current magazine, and the magazine is then emptied. The
		// resource cost truncates 100 times the koef, e.g. a koef of 0.75 costs 75.
		StartCoroutine(BarrageR(currentAmmos[0]));
		currentAmmos[0] = 0;
		currentResource -= (int)(100 * focusRequirementsKoef);

		InterfaceManager.instance.RefreshChosenActionPanel();

		BattleManager.instance.SensesChange();
	}

	public void AimedShot()
	{
		chosenAction = ChosenAction.None;
		BattleManager.instance.interfaceEffects[0].SetActive(false);

		StartCoroutine(AimedShoot());
		currentAmmos[0] -= 1;
		// Costs one round plus 50 times the koef, truncated, e.g. a koef of 1.2 costs 60.
		currentResource -= (int)(50 * focusRequirementsKoef);

		InterfaceManager.instance.RefreshChosenActionPanel();

		BattleManager.instance.SensesChange();
	}

	public void FuriousAttackV()
	{
		chosenAction = ChosenAction.None;
		BattleManager.instance.interfaceEffects[0].SetActive(false);

		StartCoroutine(FuriousAttack());
		// Costs one round and no resource here.
		currentAmmos[0] -= 1;

		InterfaceManager.instance.RefreshChosenActionPanel();

		BattleManager.instance.SensesChange();
	}

	public void CalculatedShotV()
	{
		chosenAction = ChosenAction.None;
		BattleManager.instance.interfaceEffects[0].SetActive(false);

		StartCoroutine(CalculatedShot());
		currentAmmos[0] -= 1;

		InterfaceManager.instance.RefreshChosenActionPanel();

		BattleManager.instance.SensesChange();
	}


	public IEnumerator PullWithLaser(BattleUnit target)
	{
		BattleManager.instance.FocusCameraBetweenTwoObjects(currentCell, target.currentCell);
		LookAt(target.currentCell);
		// All turns are spent and player control is withdrawn before the 0.4 s wind-up.
		currentTurns = 0;
		BattleManager.instance.haveControl = false;
		anim.SetTrigger("Throw");

		yield return new WaitForSeconds(0.4f);

		List<Cell> availableCells = new List<Cell>();
		// Gathers in-bounds walkable cells in the 3x3 block centred on the puller.
		for (int segmentX = -1; segmentX < 2; segmentX++)
		{
			for (int segmentY = -1; segmentY < 2; segmentY++)
			{
				int cellX = currentCell.x + segmentX;
				int cellY = currentCell.y + segmentY;
				if (cellX >= 0 && cellX < BattleManager.instance.cells.GetLength(0) &&
					cellY >= 0 && cellY < BattleManager.instance.cells.GetLength(1) && BattleManager.instance.cells[cellX, cellY].content == CellContent.Walkable)
				{
					availableCells.Add(BattleManager.instance.cells[cellX, cellY]);
				}
			}
		}
		// With no free neighbour, the action ends without spending the 50 resource.
		if (availableCells.Count > 0)
		{
			currentResource -= 50;

			// Picks the neighbour closest in world space to the target. A strict comparison keeps
			// the first of any tied cells.
			float minRange = 999;
			int minCell = -1;
			for (int i = 0; i < availableCells.Count; i++)
			{
				if (Vector3.Distance(availableCells[i].worldPosition, target.transform.position) < minRange)
				{
					minRange = Vector3.Distance(availableCells[i].worldPosition, target.transform.position);
					minCell = i;
				}
			}

			GameObject laserR = Instantiate(effectsGos[5], Vector3.zero, Quaternion.identity);
			GameObject laserEndP = Instantiate(effectsGos[5], target.currentCell.worldPosition + new Vector3(0, 0.5f, 0), Quaternion.identity);
			LineRenderer lr = laserR.GetComponent<LineRenderer>();
			lr.SetPosition(0, currentCell.worldPosition + new Vector3(0, 1.5f, 0));
			lr.SetPosition(1, target.currentCell.worldPosition + new Vector3(0, 1.5f, 0));

			// The old cell is freed and the target has no currentCell while it travels.
			target.currentCell.content = CellContent.Walkable;
			target.currentCell.unit = null;
			target.currentCell = null;

			// Moves at 12 units per second until within 0.1, so a 6-unit pull takes about 0.5 s.
			// The laser line and its end marker follow the target every frame.
			while (Vector3.Distance(target.transform.position, availableCells[minCell].worldPosition) > 0.1f)
			{
				yield return new WaitForEndOfFrame();

				target.transform.position = Vector3.MoveTowards(target.transform.position, availableCells[minCell].worldPosition, 12 * Time.deltaTime);
				lr.SetPosition(0, currentCell.worldPosition + new Vector3(0, 1.5f, 0));
				lr.SetPosition(1, target.transform.position + new Vector3(0, 1.5f, 0));
				laserEndP.transform.position = target.transform.position + new Vector3(0, 1.5f, 0);
			}
			// The destination cell is registered to the target and marked as Enemy content.
			target.currentCell = availableCells[minCell];
			target.currentCell.content = CellContent.Enemy;
			target.currentCell.unit = target;

			Destroy(laserR);
			Destroy(laserEndP);

			yield return new WaitForSeconds(0.4f);

			BattleManager.instance.FocusCameraBetweenTwoObjects(currentCell, target.currentCell);

			// After another 0.4 s pause, the pulled target becomes cellToAttack and receives the
			// character's normal melee or ranged attack.
			cellToAttack = target.currentCell;
			if (currentWeapon.animationType == WeaponAnimation.Melee)
				StartCoroutine(MeleeAttack());
			else
				StartCoroutine(Shoot());
		}
		else
			BattleManager.instance.EndAction();

	}

	public float GetAccuracy(Cell targetCell)
	{
		float individualAccuracy = 100;
		// Returns 0 when either cell is null. A negative weapon id also returns 0.
		if (targetCell == null || currentCell == null) return 0;
		// Clamping at 19 keeps the table index in 0..19, so each range table needs at least 20
		// entries.
		int dist = Mathf.Min(BattleManager.instance.GetDistance(currentCell, targetCell), 19);
		float specifcAccuracyKoef = 1;
		if (currentWeapon.id >= 0)
		{
			switch (currentWeapon.accuracyToRangeType)
			{
				// An unknown accuracyToRangeType leaves the factor at 1.
				case 0:
					specifcAccuracyKoef = Character.StandartAccuracy[dist];
					break;
				case 1:
					specifcAccuracyKoef = Character.ShotgunAccuracy[dist];
					break;
				case 2:
					specifcAccuracyKoef = Character.SniperRifle[dist];
					break;
				case 3:
					specifcAccuracyKoef = Character.MeleeAccuracy[dist];
					break;
			}

			// Example: 100 x 0.8 x 1 x 1 = 80, and a bonusEqAcc of 5 makes 85.
			individualAccuracy = individualAccuracy * specifcAccuracyKoef * accuracyKoefficent * currentWeapon.basicAccuracyKoefficent;
			individualAccuracy += bonusEqAcc;
			// Cover only counts beyond distance 2. No cover adds 25, while small or big cover
			// subtract 40 or 80 with a floor at 0, so 85 becomes 45 behind small cover.
			if (dist > 2)
			{
				Cell coverCell = BattleManager.instance.CoverFrom(targetCell, BattleManager.instance.GetCoverShootingCell(currentCell, targetCell));
				switch (coverCell.cover)
				{
					case Cover.None:
						individualAccuracy += 25;
						break;
					case Cover.Small:
						individualAccuracy = Mathf.Max(0, individualAccuracy - 40);
						break;
					case Cover.Big:
						individualAccuracy = Mathf.Max(0, individualAccuracy - 80);
						break;
				}
			}

			// Each level the shooter stands above the target adds 10 and each level below
			// subtracts 10, with no clamp afterwards. Being one level higher turns 45 into 55, and
			// the result can exceed 100 or drop below zero.
			if (currentCell.level != targetCell.level)
			{
				int levelDifference = currentCell.level - targetCell.level;
				individualAccuracy += levelDifference * 10;
			}

			return individualAccuracy;

		}
		else
			return 0;
	}

	/// <summary>
	/// Range-free version: only the character and weapon factors plus the equipment bonus apply, so
	/// 100 x 0.9 x 1.1 + 0 gives 99.
	/// </summary>
	public float GetAccuracy()
	{
		float individualAccuracy = 100;
		if (currentWeapon.id >= 0)
		{
			individualAccuracy = individualAccuracy * accuracyKoefficent * currentWeapon.basicAccuracyKoefficent;
			individualAccuracy += bonusEqAcc;

			return individualAccuracy;
		}
		else
			return 0;
	}

	public IEnumerator OverwatchShoot(Cell targetCell)
	{
		// Exits quietly if the cell is empty. Overwatch is cleared before anything else so the
		// shot fires once.
		if (targetCell == null || targetCell.unit == null) yield break;
		LookAt(targetCell);

		onOverwatch = false;
		anim.SetTrigger("attack");
		// The wait loop below depends on damageCompleted, which is reset to false here.
		damageCompleted = false;
		float accuracy = 100;
		muzzles[currentWeapon.muzzleNumber].Play();

		yield return new WaitForSeconds(0.1f);

		int dist = BattleManager.instance.GetDistance(currentCell, targetCell);
		accuracy = GetAccuracy(targetCell);
		// Captured now so the Damage trigger can still be set later.
		Animator targetAnimator = targetCell.unit.anim;

		int anyoneHit = 0;
		bool oneHit = false;
		bool oneDodged = false;

		// One-sound weapons roll hit and dodge once and share the result across every projectile.
		// Other weapons roll per projectile. Sounds only play for ids inside the built-in weapon
		// table.
		if (currentWeapon.oneSound)
		{
			if (currentWeapon.id < Character.weaponsData.Length)
				source.PlayOneShot(weaponSounds[currentWeapon.id]);
			oneHit = Random.Range(0f, 100f) < accuracy;
			oneDodged = Random.Range(0f, 100f) < targetCell.unit.dodgeChance;
		}

		for (int i = 0; i < currentWeapon.projectilesAmount; i++)
		{
			bool isHit;
			bool isDodged;

			if (currentWeapon.oneSound)
			{
				isHit = oneHit;
				isDodged = oneDodged;
			}
			else
			{
				isHit = Random.Range(0f, 100f) < accuracy;
				isDodged = Random.Range(0f, 100f) < targetCell.unit.dodgeChance;
			}

			GameObject newBullet = Instantiate(bullets[currentWeapon.bulletNumber], muzzles[currentWeapon.muzzleNumber].transform.position, muzzles[currentWeapon.muzzleNumber].transform.rotation);

			if (!currentWeapon.oneSound && currentWeapon.id < Character.weaponsData.Length)
				source.PlayOneShot(weaponSounds[currentWeapon.id]);

			// A hit needs the hit roll under accuracy and the dodge roll not under dodgeChance.
			// With accuracy 70 and dodge 10, rolls of 50 and 30 hit. Hits aim at 1.5 above the
			// cell, while misses scatter up to 2 units per axis.
			if (isHit == true && isDodged == false)
			{
				newBullet.transform.LookAt(targetCell.worldPosition + new Vector3(0, 1.5f, 0));
				Projectile projectile = newBullet.GetComponent<Projectile>();
				projectile.isHit = true;
				projectile.parent = this;
				projectile.targetHit = targetCell.unit;
				anyoneHit++;
			}
			else
			{
				newBullet.transform.LookAt(targetCell.worldPosition + new Vector3(0, 1.5f, 0)
					+ new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f), Random.Range(-2f, 2f)));
				Projectile projectile = newBullet.GetComponent<Projectile>();
				projectile.isHit = false;
				projectile.parent = this;
				projectile.targetHit = targetCell.unit;

				if (isDodged == true)
				{
					// A language missing from this switch shows no message.
					switch (Localization.language)
					{
						case ("English"):
							targetCell.unit.hudMessage.Add("Dodged!", Color.white);
							break;
						case ("Russian"):
							targetCell.unit.hudMessage.Add("Уклонился!", Color.white);
							break;
						case ("French"):
							targetCell.unit.hudMessage.Add("esquivé!", Color.white);
							break;
						case ("German"):
							targetCell.unit.hudMessage.Add("ausgewichen!", Color.white);
							break;
						case ("Chinese"):
							targetCell.unit.hudMessage.Add("回避!", Color.white);
							break;
						case ("Spanish"):
							targetCell.unit.hudMessage.Add("esquivado!", Color.white);
							break;
					}

					targetCell.unit.anim.SetTrigger("Dodge");
				}
				else
				{
					switch (Localization.language)
					{
						case ("English"):
							targetCell.unit.hudMessage.Add("Missed!", Color.white);
							break;
						case ("Russian"):
							targetCell.unit.hudMessage.Add("Промах!", Color.white);
							break;
						case ("Chinese"):
							targetCell.unit.hudMessage.Add("错过!", Color.white);
							break;
						case ("French"):
							targetCell.unit.hudMessage.Add("manqué!", Color.white);
							break;
						case ("German"):
							targetCell.unit.hudMessage.Add("verpasst!", Color.white);
							break;
						case ("Spanish"):
							targetCell.unit.hudMessage.Add("perdido!", Color.white);
							break;
					}

				}
			}

			// Each projectile waits projectilesCooldown before the next one spawns.
			yield return new WaitForSeconds(currentWeapon.projectilesCooldown);
		}

		int waitTicks = 0;
		// Waits at most 100 ticks of 0.05 s, that is 5 s, for damageCompleted.
		while (!damageCompleted && waitTicks < 100)
		{
			yield return new WaitForSeconds(0.05f);
			waitTicks++;
		}

		if (anyoneHit > 0)
		{
			targetAnimator.SetTrigger("Damage");

			// On any hit, Assault gains 20 times resourceRestoreKoef, truncated and capped at
			// maxResource.
			if (charact.playerClass == PlayerClass.Assault)
			{
				currentResource = Mathf.Min(maxResource, (int)(currentResource + 20 * resourceRestoreKoef));
			}

			if (charact.playerClass == PlayerClass.Custom)
			{
				int modNumber = 0;
				int classNumber = 0;
				if (charact.playerClass == PlayerClass.Custom)
				{
					// If no mod and class match by name, indices stay 0 and 0. A later match
					// overwrites an earlier one.
					for (int m = 0; m < ModImplementationManager.instance.mods.Count; m++)
					{
						if (ModImplementationManager.instance.mods[m].name == charact.modNameForClass)
						{
							for (int c = 0; c < ModImplementationManager.instance.mods[m].playerClasses.Count; c++)
							{
								if (ModImplementationManager.instance.mods[m].playerClasses[c].name == charact.classNameForClass)
								{
									modNumber = m;
									classNumber = c;
								}
							}
						}
					}
				}

				ModData.PlayerClassData playerClassData = ModImplementationManager.instance.mods[modNumber].playerClasses[classNumber];
				switch (playerClassData.resourceType)
				{
					case 2: //assault
						currentResource = Mathf.Min(maxResource, (int)(currentResource + 20 * resourceRestoreKoef));
						break;
				}
			}

			// Weapon 17 restores a flat 10 on a hit.
			if (currentWeapon.id == 17)
			{
				currentResource = Mathf.Min(maxResource, currentResource + 10);
			}
		}

		// Example: a base of 20 plus a bonus of 4 gives 24. A crit turns that into 36, or 60 when
		// the second roll passes tripleDamageChance. The crit is rolled even when nothing hit.
		int damageAdd = currentWeapon.basicDamage + damageBonus;
		if (Random.Range(0f, 100f) < critChance)
		{
			if (Random.Range(0f, 100f) < tripleDamageChance)
				damageAdd = (int)(damageAdd * 2.5f);
			else
				damageAdd = (int)(damageAdd * 1.5f);

			switch (Localization.language)
			{
				case ("English"):
					targetCell.unit.hudMessage.Add("CRITICAL!", Color.yellow);
					break;
				case ("Russian"):
					targetCell.unit.hudMessage.Add("КРИТ!", Color.yellow);
					break;
				case ("Chinese"):
					targetCell.unit.hudMessage.Add("危急!", Color.yellow);
					break;
				case ("French"):
					targetCell.unit.hudMessage.Add("critique!", Color.yellow);
					break;
				case ("German"):
					targetCell.unit.hudMessage.Add("kritisch!", Color.yellow);
					break;
				case ("Spanish"):
					targetCell.unit.hudMessage.Add("crítico!", Color.yellow);
					break;
			}
		}

		// Each mastery trait multiplies by 1.15 and truncates for its listed weapon ids, so 36
		// becomes 41.
		if (charact.traits.Contains(Trait.ShotgunMaster) == true)
		{
			if (currentWeapon.id == 7 || currentWeapon.id == 8 || currentWeapon.id == 15 || currentWeapon.id == 19)
			{
				damageAdd = (int)(damageAdd * 1.15f);
			}
		}
		if (charact.traits.Contains(Trait.RifleMaster) == true)
		{
			if (currentWeapon.id == 3 || currentWeapon.id == 4 || currentWeapon.id == 5 || currentWeapon.id == 23)
			{
				damageAdd = (int)(damageAdd * 1.15f);
			}
		}
		if (charact.traits.Contains(Trait.PistolMaster) == true)
		{
			if (currentWeapon.id == 0 || currentWeapon.id == 1 || currentWeapon.id == 2 || currentWeapon.id == 14)
			{
				damageAdd = (int)(damageAdd * 1.15f);
			}
		}
		if (charact.traits.Contains(Trait.HeavyMaster) == true)
		{
			if (currentWeapon.id == 18 || currentWeapon.id == 20 || currentWeapon.id == 21 || currentWeapon.id == 22)
			{
				damageAdd = (int)(damageAdd * 1.15f);
			}
		}

		// Every hitting projectile deals the same damage. The unit is rechecked before each hit
		// because damage may clear the cell.
		for (int i = 0; i < anyoneHit; i++)
		{
			if (targetCell.unit)
			{
				targetCell.unit.Damage(damageAdd, this);

				if (isPsiTranslating == true && targetCell.unit != null)
				{
					targetCell.unit.PsiPressure((int)(damageAdd * 0.5f));
				}
			}
		}

		if (currentWeapon.id == 12 && anyoneHit > 0 && targetCell.unit != null)
		{
			GameObject freezeGlow = Instantiate(effectsGos[32], targetCell.worldPosition + new Vector3(0, 1, 0), Quaternion.identity);
			freezeGlow.transform.parent = targetCell.unit.transform;
			// Speed drops by the hit count but never below 1. With 3 hits on speed 3, speedAdd is
			// -2.
			Effect freeze = new Effect { name = "Freeze", duration = 1, speedAdd = -Mathf.Min(anyoneHit, targetCell.unit.movementSpeed - 1), associatedSpecEffect = freezeGlow };
			targetCell.unit.AddEffect(freeze);
		}

		// Weapon 6 adds a 3.5-radius explosion at half damage.
		if (currentWeapon.id == 6 && anyoneHit > 0)
		{
			AddExplosionDamage(targetCell, (int)(damageAdd * 0.5f), 3.5f);
		}

		if (currentWeapon.id == 19 && anyoneHit > 0)
		{
			// A roll below 50 (50%) leaves a burning area lasting 3, whose Burning effect deals 10
			// per turn for 10.
			int roll = Random.Range(0, 100);
			if (roll < 50)
			{
				GameObject burningFire = Instantiate(effectsGos[21], targetCell.worldPosition + new Vector3(0, 0.2f, 0), Quaternion.Euler(-90, 0, 0));
				BattleManager.AreaEffect burningArea = new BattleManager.AreaEffect { associatedSpecEffect = burningFire, duration = 3, forceStop = true, effect = new Effect { duration = 10, damageOnTurn = 10, name = "Burning" } };
				BattleManager.instance.AddAreaEffect(burningArea, targetCell, 0);
			}
		}

		if (currentWeapon.id == 20 && anyoneHit > 0)
			yield return StartCoroutine(BouncingShot(targetCell));

		// Mod weapons use ids after the built-in table, so id minus that length indexes the mod's
		// per-weapon arrays. The owning mod is found by name and index and defaults to mod 0.
		if (currentWeapon.id >= Character.weaponsData.Length)
		{
			int modIndex = 0;
			for (int i = 0; i < ModImplementationManager.instance.mods.Count; i++)
			{
				for (int j = 0; j < ModImplementationManager.instance.mods[i].customWeapons.Count; j++)
				{
					if (ModImplementationManager.instance.mods[i].customWeapons[j].name == currentWeapon.name && (j + Character.weaponsData.Length) == currentWeapon.id)
					{
						modIndex = i;
					}
				}
			}
			if (ModImplementationManager.instance.mods[modIndex].weapsIsExp[currentWeapon.id - Character.weaponsData.Length] == true && anyoneHit > 0)
			{
				AddExplosionDamage(targetCell, (int)(damageAdd * 0.5f), ModImplementationManager.instance.mods[modIndex].weapExpRadiuses[currentWeapon.id - Character.weaponsData.Length]);
			}
			// The mod effect is only applied to a target that is still alive.
			if (ModImplementationManager.instance.mods[modIndex].weapIsAddEff[currentWeapon.id - Character.weaponsData.Length] == true && anyoneHit > 0 && targetCell.unit != null && !targetCell.unit.isDead)
			{
				targetCell.unit.AddEffect(ModImplementationManager.instance.mods[modIndex].weapEffects[currentWeapon.id - Character.weaponsData.Length]);
			}
		}

		yield return new WaitForSeconds(0.5f);
		yield return new WaitForSeconds(0.3f);

		// The round is spent only after the full 0.8 s pause at the end.
		currentAmmos[0] -= 1;
	}


}
