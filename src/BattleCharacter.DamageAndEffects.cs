/*
 * Runs a battle character's special attacks and handles the damage, death and status effects it
 * receives. SupressingFire, MentalAttack and ThrowTrap are coroutines that share one pattern. Each
 * takes control away from BattleManager, animates, applies its results, then restores control and
 * calls EndAction. Damage runs a fixed chain: class resource gain, invincibility, defender block,
 * chance buffs, the base damage, then armor, shield and health, calling Death at zero health.
 * Death starts a bleed-out countdown that CheckBlleding advances. AddEffect and RemoveEffect keep
 * accuracy and damage bonus in step with the effects applied, and the voice helpers pick clips by
 * body type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BattleCharacter: BattleUnit
{
	/// <summary>
	/// Spends one of currentAmmos[0] and all remaining turns. Every enemy and neutral target within
	/// 30 units of this unit and within 15 degrees of the aim line gets up to two attack rolls.
	/// </summary>
	public IEnumerator SupressingFire(Cell throwTarget)
	{
		currentAmmos[0]--;
		ClearChosenAction();
		LookAt(throwTarget);
		currentTurns = 0;
		BattleManager.instance.haveControl = false;
		anim.SetTrigger("attack");
		anim.SetBool("AttackPrepare", false);
		// Switches off the floor effect on every cell whose content is not Unwalkable before the
		// shooting starts.
		for (int i = 0; i < BattleManager.instance.cells.GetLength(0); i++)
		{
			for (int j = 0; j < BattleManager.instance.cells.GetLength(1); j++)
			{
				if (BattleManager.instance.cells[i,j].content != CellContent.Unwalkable)
				{
					BattleManager.instance.cellsGos[i,j].ActivateFloorEffect(false, 0);
				}
			}
		}
		// Muzzle 19 is used here as a fixed extra flash aimed at the target, 1.5 units above its
		// cell, separate from the weapon's own muzzle.
		muzzles[19].transform.LookAt(throwTarget.worldPosition+new Vector3(0, 1.5f, 0));
		muzzles[19].Play();
		// Runs alongside this coroutine and fires ten cosmetic bullets that never deal damage,
		// while the real rolls below begin after a 0.2 s wait.
		StartCoroutine(SupressingANim(throwTarget));
		yield return new WaitForSeconds(0.2f);
		// Both checks use cell world positions: the distance from this unit, and the angle between
		// the direction to the unit and the direction to the target. For example, an enemy 20
		// units away and 10 degrees off the aim line is included, but one 20 degrees off is not.
		List<BattleUnit> damaged = new List<BattleUnit>();
		for (int k = 0; k < BattleManager.instance.stageEnemies.Count; k++)
		{
			if (Vector3.Distance(BattleManager.instance.stageEnemies[k].currentCell.worldPosition, currentCell.worldPosition) <= 30 && Vector3.Angle(BattleManager.instance.stageEnemies[k].currentCell.worldPosition-currentCell.worldPosition, throwTarget.worldPosition-currentCell.worldPosition) <= 15)
			{
				damaged.Add((BattleUnit)BattleManager.instance.stageEnemies[k]);
			}
		}
		for (int l = 0; l < BattleManager.instance.neutralTargets.Count; l++)
		{
			if (Vector3.Distance(BattleManager.instance.neutralTargets[l].currentCell.worldPosition, currentCell.worldPosition) <= 30 && Vector3.Angle(BattleManager.instance.neutralTargets[l].currentCell.worldPosition-currentCell.worldPosition, throwTarget.worldPosition-currentCell.worldPosition) <= 15)
			{
				damaged.Add((BattleUnit)BattleManager.instance.neutralTargets[l]);
			}
		}
		// Two passes, so each unit in the cone is rolled at twice. Units killed in the first pass
		// are skipped by the isDead check in the second.
		for (int m = 0; m < 2; m++)
		{
			for (int i = 0; i < damaged.Count; i++)
			{
				if (damaged[i].isDead)
				{
					continue;
				}
				float accuracy = GetAccuracy(damaged[i].currentCell);
				if (currentWeapon.id < Character.weaponsData.Length)
				{
					source.PlayOneShot(weaponSounds[currentWeapon.id]);
				}
				// Both rolls are on a 0–100 scale. A stunned target can never dodge, and a dodged
				// hit goes to the miss branch.
				bool isHit = UnityEngine.Random.Range(0f, 100f) < accuracy;
				bool isDodged = UnityEngine.Random.Range(0f, 100f) < damaged[i].dodgeChance && damaged[i].isStunned == false;
				// A bullet is spawned for every roll, hit or miss. Only its flags decide whether
				// it counts as a hit.
				GameObject newBullet = Instantiate(bullets[currentWeapon.bulletNumber], muzzles[currentWeapon.muzzleNumber].transform.position, muzzles[currentWeapon.muzzleNumber].transform.rotation);
				if (isHit && !isDodged)
				{
					newBullet.transform.LookAt(damaged[i].currentCell.worldPosition+new Vector3(0, 1.5f, 0));
					Projectile proj = newBullet.GetComponent<Projectile>();
					proj.isHit = true;
					proj.parent = this;
					proj.targetHit = damaged[i];
					// Damage is applied 0.3 s after the projectile is launched, so the hit lands
					// after the bullet has had time to fly.
					yield return new WaitForSeconds(0.3f);
					int damageAdd = currentWeapon.basicDamage+damageBonus;
					// This attack adds 25 to the crit chance. A crit then rolls tripleDamageChance
					// for ×2.5, otherwise ×1.5, truncated. For example, basic 10 plus bonus 2
					// gives 12, so a normal crit deals 18 and the stronger crit deals 30.
					if (UnityEngine.Random.Range(0f, 100f) < critChance+25f)
					{
						if (UnityEngine.Random.Range(0f, 100f) < tripleDamageChance)
						{
							damageAdd = (int) (damageAdd*2.5f);
						}
						else
						{
							damageAdd = (int) (damageAdd*1.5f);
						}
						#region switch
						// Only the listed languages produce the crit message. Any other language
						// shows nothing.
						switch (Localization.language)
						{
							case "English":
								damaged[i].hudMessage.Add("CRITICAL!", Color.yellow);
								break;
							case "Russian":
								damaged[i].hudMessage.Add("КРИТ!", Color.yellow);
								break;
							case "Chinese":
								damaged[i].hudMessage.Add("危急!", Color.yellow);
								break;
							case "French":
								damaged[i].hudMessage.Add("critique!!", Color.yellow);
								break;
							case "German":
								damaged[i].hudMessage.Add("kritisch!", Color.yellow);
								break;
							case "Spanish":
								damaged[i].hudMessage.Add("crítico!", Color.yellow);
								break;
						}
						#endregion
						
					}
					// Trait multipliers stack after the crit, each ×1.15 and truncated. For
					// example, 18 becomes 20.
					if (charact.traits.Contains(Trait.HeavyMaster))
					{
						damageAdd = (int) (damageAdd*1.15f);
					}
					// Non-neutral targets are cast to EnemyAi to read their mind type. Neutral
					// targets skip this bonus.
					if (charact.traits.Contains(Trait.RobotKiller) && damaged[i].isNeutral == false)
					{
						EnemyAi enemy = (EnemyAi)damaged[i];
						if (enemy != null && enemy.enemyMindType == EnemyAi.EnemyMindType.Robot)
						{
							damageAdd = (int) (damageAdd*1.15f);
						}
					}
					if (charact.traits.Contains(Trait.SwarmKiller) && damaged[i].isNeutral == false)
					{
						EnemyAi enemy = (EnemyAi)damaged[i];
						if (enemy != null && enemy.enemyMindType == EnemyAi.EnemyMindType.Swarm)
						{
							damageAdd = (int) (damageAdd*1.15f);
						}
					}
					// Unity's object bool test, so a destroyed unit is not damaged.
					if (damaged[i])
					{
						// Armor drops by 2 (never below 0) before Damage is called, so the lower
						// armor already reduces this same hit.
						if (damaged[i].armor > 0 && ArmorPiercingBullets)
						{
							damaged[i].armor = Mathf.Max(0, damaged[i].armor-2);
							#region switch
							switch (Localization.language)
							{
								case "English":
									damaged[i].hudMessage.Add("armor broken!", Color.white);
									break;
								case "Russian":
									damaged[i].hudMessage.Add("броня сломана!", Color.white);
									break;
								case "Chinese":
									damaged[i].hudMessage.Add("盔甲坏了!", Color.white);
									break;
								case "French":
									damaged[i].hudMessage.Add("armure brisée!", Color.white);
									break;
								case "German":
									damaged[i].hudMessage.Add("Panzerung gebrochen!", Color.white);
									break;
							}
							#endregion
							
						}
						damaged[i].Damage(damageAdd, this);
						// Psi pressure is half of damageAdd as computed here, before the target's
						// armor reduction inside Damage.
						if (isPsiTranslating && damaged[i] != null)
						{
							damaged[i].PsiPressure((int) (damageAdd*0.5f));	
						}
					}
				}
				else
				{
					// A miss is aimed at the target's chest height plus a random offset of up to 2
					// units on each axis.
					newBullet.transform.LookAt(damaged[i].currentCell.worldPosition+new Vector3(0, 1.5f, 0)+new Vector3(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-2f, 2f)));
					Projectile proj = newBullet.GetComponent<Projectile>();
					proj.isHit = false;
					proj.parent = this;
					proj.targetHit = damaged[i];
					if (isDodged)
					{
						#region switch
						switch (Localization.language)
						{
							case "English":
								damaged[i].hudMessage.Add("Dodged!", Color.white);
								break;
							case "Russian":
								damaged[i].hudMessage.Add("Уклонился!", Color.white);
								break;
							case "French":
								damaged[i].hudMessage.Add("esquivé!", Color.white);
								break;
							case "German":
								damaged[i].hudMessage.Add("ausgewichen!", Color.white);
								break;
							case "Chinese":
								damaged[i].hudMessage.Add("回避!", Color.white);
								break;
							case "Spanish":
								damaged[i].hudMessage.Add("esquivado!", Color.white);
								break;
						}
						#endregion
						
						damaged[i].anim.SetTrigger("Dodge");
						// DontRequireReceiver lets targets without a ChangeState handler, such as
						// neutrals, ignore the message.
						damaged[i].SendMessage("ChangeState", EnemyAi.EnemyState.Aggressive, SendMessageOptions.DontRequireReceiver);
					}
					else 
					{
						#region switch
						switch (Localization.language)
						{
							case "English":
								damaged[i].hudMessage.Add("Missed!", Color.white);
								break;
							case "Russian":
								damaged[i].hudMessage.Add("Промах!", Color.white);
								break;
							case "French":
								damaged[i].hudMessage.Add("manqué!", Color.white);
								break;
							case "German":
								damaged[i].hudMessage.Add("verpasst!", Color.white);
								break;
							case "Chinese":
								damaged[i].hudMessage.Add("错过!", Color.white);
								break;
							case "Spanish":
								damaged[i].hudMessage.Add("perdido!", Color.white);
								break;
						}
						#endregion
						
						damaged[i].SendMessage("ChangeState", EnemyAi.EnemyState.Aggressive, SendMessageOptions.DontRequireReceiver);
					}
					// On a miss, the cover between target and shooter has a 50% chance to be
					// handed to the projectile for destruction. This happens only when that cell's
					// CellGo has something in coverToDestroy.
					Cell coverCell = BattleManager.instance.CoverFrom(damaged[i].currentCell, currentCell);
					if (coverCell.cover != Cover.None && UnityEngine.Random.Range(0f, 100f) < 50f)
					{
						CellGo coverCellGo = BattleManager.instance.cellsGos[coverCell.x, coverCell.y];
						if (coverCellGo.coverToDestroy != null)
						{
							proj.coverToDestroy = coverCellGo;
						}
					}
				}
				yield return new WaitForSeconds(0.01f);
			}
		}
		// Control returns only after a 1.6 s pause for the last projectiles and effects. The
		// coroutine then idles another 1.2 s after EndAction.
		yield return new WaitForSeconds(1.6f);
		BattleManager.instance.haveControl = true;
		BattleManager.instance.EndAction();
		yield return new WaitForSeconds(1.2f);
	}
	
	/// <summary>
	/// Ten purely visual shots, 0.05 s apart (0.5 s total). Each is aimed at a random ground point
	/// within ±6 units of the target on x and z, with isHit false and no targetHit set.
	/// </summary>
	IEnumerator SupressingANim(Cell target)
	{
		for (int i = 0; i < 10; i++)
		{
			muzzles[currentWeapon.muzzleNumber].Play();
			GameObject newBullet = Instantiate(bullets[currentWeapon.bulletNumber], muzzles[currentWeapon.muzzleNumber].transform.position, muzzles[currentWeapon.muzzleNumber].transform.rotation);
			if (currentWeapon.id < Character.weaponsData.Length)
			{
				source.PlayOneShot(weaponSounds[currentWeapon.id]);	
			}
			newBullet.transform.LookAt(target.worldPosition+new Vector3(UnityEngine.Random.Range(-6f, 6f), 0, UnityEngine.Random.Range(-6f, 6f)));
			Projectile proj = newBullet.GetComponent<Projectile>();
			proj.isHit = false;
			proj.parent = this;
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	/// <summary>
	/// Costs one turn and 20 resource. Damage is level×4+15, then psi pressure is 60+level×4. At
	/// level 3 that is 27 damage and 72 pressure. target.unit must be non-null when Damage is
	/// called.
	/// </summary>
	public IEnumerator MentalAttack(Cell target)
	{
		ClearChosenAction();
		LookAt(target);
		currentTurns--;
		currentResource -= 20;
		BattleManager.instance.haveControl = false;
		anim.SetTrigger("Throw");
		yield return new WaitForSeconds(0.3f);
		Instantiate(effectsGos[24], target.worldPosition+new Vector3(0, 1.5f, 0), Quaternion.Euler(-90, 0, 0));
		ClearChosenAction();
		yield return new WaitForSeconds(0.2f);
		int damage = charact.level*4 + 15;
		target.unit.Damage(damage, this);
		// Checked again before PsiPressure because the Damage call may have removed the unit.
		if (target.unit)
		{
			target.unit.PsiPressure(60+charact.level*4);
		}
		yield return new WaitForSeconds(1.2f);
		BattleManager.instance.haveControl = true;
		BattleManager.instance.EndAction();
		yield return new WaitForSeconds(1.2f);
	}
	
	/// <summary>
	/// Consumes all turns. Throws a projectile to the target cell, then fences off the ring of
	/// walkable cells two steps away from it for a limited time. The resource cost,
	/// 50×focusRequirementsKoef, is deducted only after landing.
	/// </summary>
	public IEnumerator ThrowTrap(Cell throwTarget)
	{
		ClearChosenAction();
		LookAt(throwTarget);
		currentTurns = 0;
		BattleManager.instance.haveControl = false;
		anim.SetTrigger("Throw");
		for (int i = 0; i < BattleManager.instance.cells.GetLength(0); i++)
		{
			for (int j = 0; j < BattleManager.instance.cells.GetLength(1); j++)
			{
				if (BattleManager.instance.cells[i,j].content != CellContent.Unwalkable)
				{
					BattleManager.instance.cellsGos[i,j].ActivateFloorEffect(false, 0);
				}
			}
		}
		yield return new WaitForSeconds(0.5f);
		// The grenade starts 1.5 units above this unit's cell, so dist includes that height
		// difference.
		GameObject grenade = Instantiate(effectsGos[0], currentCell.worldPosition + new Vector3(0, 1.5f, 0), Quaternion.identity);
		float dist = Vector3.Distance(grenade.transform.position, throwTarget.worldPosition);
		Vector3 startPos = grenade.transform.position;
		float heightMinus = 3.0F;
		// MoveTowards pulls the grenade toward the target at 14 units per second, and each frame
		// also adds startHeight×deltaTime upward. startHeight starts at half the distance and
		// shrinks by 3 per second, with Mathf.Abs keeping it non-negative. The loop ends once the
		// grenade is within 0.3 units of the target.
		float startHeight = dist*0.5f;
		while (Vector3.Distance(grenade.transform.position, throwTarget.worldPosition) > 0.3f)
		{
			Vector3 horizontalPos = Vector3.MoveTowards(grenade.transform.position, throwTarget.worldPosition, 14 * Time.deltaTime);
			startHeight = Mathf.Abs(startHeight-heightMinus*Time.deltaTime);
			grenade.transform.position = horizontalPos + new Vector3(0, startHeight, 0)*Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.2f);
		Destroy(grenade);
		// The trap visual is parented to the target cell's CellGo so it belongs to that cell.
		GameObject trapEffect = Instantiate(effectsGos[46], throwTarget.worldPosition, Quaternion.Euler(-90f, 0f, 0f));
		trapEffect.transform.parent = BattleManager.instance.cellsGos[throwTarget.x, throwTarget.y].transform;
		currentResource -= (int)(50*focusRequirementsKoef);
		// The effect inside lasts 999, but the area effect itself lasts 2. Its area is attached
		// only after AddAreaEffect has registered it.
		BattleManager.AreaEffect newAreaEffect = new BattleManager.AreaEffect();
		newAreaEffect.associatedSpecEffect = trapEffect;
		newAreaEffect.effect = new Effect();
		newAreaEffect.effect.name = "TrapZone";
		newAreaEffect.effect.duration = 999;
		newAreaEffect.duration = 2;
		BattleManager.instance.AddAreaEffect(newAreaEffect, throwTarget, 0);
		List<Cell> area = new List<Cell>();
		// For i from -2 to 2 this visits the perimeter of the 5×5 square around the target: two
		// columns at x±2 and two rows at y±2. Each cell is bounds-checked and must be Walkable.
		// The four corners are reached from both a column and a row, so they can appear twice in
		// area. The target and its eight neighbours are left untouched.
		for (int i = -2; i < 3; i++)
		{
			if (throwTarget.x+2 < BattleManager.instance.cells.GetLength(0) && 
			    throwTarget.y+i >= 0 && 
			    throwTarget.y+i < BattleManager.instance.cells.GetLength(1) && 
			    BattleManager.instance.cells[throwTarget.x+2, throwTarget.y+i].content == CellContent.Walkable)
			{
				area.Add(BattleManager.instance.cells[throwTarget.x+2, throwTarget.y+i]);
			}
			if (throwTarget.x-2 >= 0 &&
			    throwTarget.y+i >= 0 && 
			    throwTarget.y+i < BattleManager.instance.cells.GetLength(1) && 
			    BattleManager.instance.cells[throwTarget.x-2, throwTarget.y+i].content == CellContent.Walkable)
			{
				area.Add(BattleManager.instance.cells[throwTarget.x-2, throwTarget.y+i]);
			}
			if (throwTarget.y+2 < BattleManager.instance.cells.GetLength(1) && 
			    throwTarget.x+i >= 0 &&
			    throwTarget.x+i < BattleManager.instance.cells.GetLength(0) && 
			    BattleManager.instance.cells[throwTarget.x+i, throwTarget.y+2].content == CellContent.Walkable)
			{
				area.Add(BattleManager.instance.cells[throwTarget.x+i, throwTarget.y+2]);
			}
			if (throwTarget.y-2 >= 0 &&
			    throwTarget.x+i >= 0 && 
			    throwTarget.x+i < BattleManager.instance.cells.GetLength(0) &&
			    BattleManager.instance.cells[throwTarget.x+i, throwTarget.y-2].content == CellContent.Walkable)
			{
				area.Add(BattleManager.instance.cells[throwTarget.x+i, throwTarget.y-2]);
			}
		}
		for (int i = 0; i < area.Count; i++)
		{
			area[i].content = CellContent.Unwalkable;
		}
		// Assumes AddAreaEffect appended the new entry last. That element is read, given its area
		// and written back to the same index.
		BattleManager.AreaEffect newAreaEffectBuffer = BattleManager.instance.areaEffects[BattleManager.instance.areaEffects.Count-1];
		newAreaEffectBuffer.area = area;
		BattleManager.instance.areaEffects[BattleManager.instance.areaEffects.Count-1] = newAreaEffectBuffer;
		yield return new WaitForSeconds(1.2f);
		BattleManager.instance.haveControl = true;
		BattleManager.instance.EndAction();
		yield return new WaitForSeconds(1.2f);
	}

	/// <summary>
	/// Resource gains happen before the invincibility and block checks, so even a blocked hit feeds
	/// them. Assault gains 30% of the incoming amount times resourceRestoreKoef, capped at
	/// maxResource. For example, 20 damage with a factor of 1 gives 6.
	/// </summary>
	public override void Damage(int amount, BattleUnit attacker)
	{
		if (isDead)
		{
			return;
		}
		if (charact.playerClass == PlayerClass.Assault)
		{
			currentResource = Mathf.Min(maxResource, (int) (currentResource+amount*0.3f*resourceRestoreKoef));
		}
		if (charact.playerClass == PlayerClass.Custom)
		{
			// Finds the custom class by mod name and class name. A later match overwrites an
			// earlier one, and if nothing matches, mod 0 class 0 is used.
			int modNumber = 0;
			int classNumber = 0;
			for (int i = 0; i < ModImplementationManager.instance.mods.Count; i++)
			{
				if (ModImplementationManager.instance.mods[i].name == charact.modNameForClass)
				{
					for (int j = 0; j < ModImplementationManager.instance.mods[i].playerClasses.Count; j++)
					{
						if (ModImplementationManager.instance.mods[i].playerClasses[j].name == charact.classNameForClass)
						{
							modNumber = i;
							classNumber = j;
						}
					}
				}
			}
			ModData.PlayerClassData playerClass = ModImplementationManager.instance.mods[modNumber].playerClasses[classNumber];
			switch (playerClass.resourceType)
			{
				// Only resource type 2 gains resource from damage taken, at the same 30% rate as
				// Assault.
				case 2:
					currentResource = Mathf.Min(maxResource, (int) (currentResource+amount*0.3f*resourceRestoreKoef));
					break;
			}
		}
		if (invincible)
		{
			hudMessage.Add("invincible", Color.white);
			return;
		}
		// The first assigned defender absorbs the whole hit, and nothing below runs.
		if (assignedDefender.Count > 0)
		{
			assignedDefender[0].Block();
			hudMessage.Add("Blocked!", Color.white);
			return;
		}
		// These chance buffs are rolled before any health is lost, so a triggered armor buff is in
		// place before the armor calculation below.
		if (UnityEngine.Random.Range(0f, 100f) < armorDamChance)
		{
			Effect newEffect = new Effect();
			newEffect.name = "Armor increase";
			newEffect.duration = 2;
			newEffect.armorAdd = 7;
			AddEffect(newEffect);
			Instantiate(effectsGos[38], tr.position, Quaternion.Euler(-90, 0, 0));
		}
		if (UnityEngine.Random.Range(0f, 100f) < dodgeDamChance)
		{
			Effect newEffect = new Effect();
			newEffect.name = "Dodge increase";
			newEffect.duration = 2;
			newEffect.dodgeAdd = 15;
			AddEffect(newEffect);
			Instantiate(effectsGos[35], tr.position, Quaternion.Euler(-90, 0, 0));
		}
		// The base damage handling runs before this class does its own health arithmetic below.
		base.Damage(amount, attacker);
		if (UnityEngine.Random.Range(0f, 100f) < damHealChance)
		{
			OnHeal(UnityEngine.Random.Range(10, 15));
			Instantiate(effectsGos[34], tr.position, Quaternion.Euler(-90, 0, 0));
		}
		// currentHealth still holds the value from before this hit, because it is only reduced
		// further down.
		if (charact.traits.Contains(Trait.Daredevil) && currentHealth < 25 && UnityEngine.Random.Range(0f, 100f) < 50f)
		{
			Effect newEffect = new Effect();
			newEffect.name = "Adrenaline";
			newEffect.dodgeAdd = 20;
			newEffect.armorAdd = 2;
			newEffect.duration = 2;
			AddEffect(newEffect);
		}
		if (charact.traits.Contains(Trait.Masochist) && UnityEngine.Random.Range(0f, 100f) < 10f)
		{
			OnHeal(UnityEngine.Random.Range(3, 6));
			Instantiate(effectsGos[34], tr.position, Quaternion.Euler(-90, 0, 0));
		}
		if (!onOWBreak)
		{
			anim.SetTrigger("Damage");
		}
		// Armor removes 2% of the hit per point plus 0.1, truncated, with a floor of 1. For
		// example, 20 damage against armor 5 gives 20 − 2.1 = 17.9, so 17. Armor of 50 or more
		// always leaves 1. The red number shown is before shield absorption.
		int realDamage = amount;
		if (armor > 0)
		{
			realDamage = (int) Mathf.Max(1.0f, amount-(amount*armor*0.02f+0.10f));
		}
		hudMessage.Add(realDamage.ToString(), Color.red);
		// The shield takes as much of the hit as it has left. For example, a shield of 10 against
		// 17 absorbs 10, takes 7 off health and is destroyed once empty.
		if (damageAbsorbAmount > 0.0f)
		{
			int absorbedDamage = Mathf.Min(damageAbsorbAmount, realDamage);
			realDamage -= absorbedDamage;
			damageAbsorbAmount -= absorbedDamage;
			if (damageAbsorbAmount <= 0.0f)
			{
				Destroy(shieldEffect);
				hudMessage.Add("shield deactivated", Color.grey);
			}
			hudMessage.Add(absorbedDamage+" absorbed", Color.grey);
		}
		// Health never goes below 0. The battle total counts only damage left after the shield.
		currentHealth = Mathf.Max(0, currentHealth - realDamage);
		healthBar.value = (float) currentHealth/(float) maxHealth;
		BattleManager.instance.damageReceivedThisBattle += realDamage;
		// Mathf.Repeat wraps the voice index into each pool's size (10 male, 4 female, 2 alien).
		// Body type 3 uses the single robot set, and other body types play nothing.
		if (InterfaceManager.instance.charVoices)
		{
			switch (charact.bodyType)
			{
				case 0:
					voiceSource.PlayOneShot(voices[(int) Mathf.Repeat(charact.voice, 10)].hitsounds[UnityEngine.Random.Range(0, voices[(int) Mathf.Repeat(charact.voice, 10)].hitsounds.Length)]);
					break;
				case 1:
					voiceSource.PlayOneShot(voicesFemale[(int) Mathf.Repeat(charact.voice, 4)].hitsounds[UnityEngine.Random.Range(0, voicesFemale[(int) Mathf.Repeat(charact.voice, 4)].hitsounds.Length)]);
					break;
				case 2:
					voiceSource.PlayOneShot(voicesAlien[(int) Mathf.Repeat(charact.voice, 2)].hitsounds[UnityEngine.Random.Range(0, voicesAlien[(int) Mathf.Repeat(charact.voice, 2)].hitsounds.Length)]);
					break;
				case 3:
					voiceSource.PlayOneShot(robotVoice.hitsounds[UnityEngine.Random.Range(0, robotVoice.hitsounds.Length)]);
					break;
			}
		}
		lastDamageTurn = BattleManager.instance.currentTurn;
		// Death triggers only at exactly 0, which the clamp above guarantees for any lethal hit.
		if (currentHealth == 0)
		{
			Death();
		}
	}
	
	/// <summary>
	/// Marks the unit dead, frees its cell for movement, drops it from selection and counts a lost
	/// soldier. It then replaces the health bar with a bleed-out timer.
	/// </summary>
	public override void Death()
	{
		isDead = true;
		onOWBreak = false;
		currentCell.content = CellContent.Walkable;
		currentCell.unit = null;
		anim.SetBool("isDead", true);
		if (BattleManager.instance.chosenCharacter && BattleManager.instance.chosenCharacter == this)
		{
			BattleManager.instance.chosenCharacter = null;
		}
		GameManager.instance.soldiersLost++;
		if (InterfaceManager.instance.charVoices)
		{
			switch (charact.bodyType)
			{
				case 0:
					voiceSource.PlayOneShot(voices[(int) Mathf.Repeat(charact.voice, 10)].deathsounds[UnityEngine.Random.Range(0, voices[(int) Mathf.Repeat(charact.voice, 10)].deathsounds.Length)]);
					break;
				case 1:
					voiceSource.PlayOneShot(voicesFemale[(int) Mathf.Repeat(charact.voice, 4)].deathsounds[UnityEngine.Random.Range(0, voicesFemale[(int) Mathf.Repeat(charact.voice, 4)].deathsounds.Length)]);
					break;
				case 2:
					voiceSource.PlayOneShot(voicesAlien[(int) Mathf.Repeat(charact.voice, 2)].deathsounds[UnityEngine.Random.Range(0, voicesAlien[(int) Mathf.Repeat(charact.voice, 2)].deathsounds.Length)]);
					break;
				case 3:
					voiceSource.PlayOneShot(robotVoice.deathsounds[UnityEngine.Random.Range(0, robotVoice.deathsounds.Length)]);
					break;
			}
		}
		InterfaceManager.instance.effectAppliedPopup.Add(charact.name+" is bleeding to death!", Color.white, 1.0f);
		bar.SetActive(false);
		bleedBar = NGUITools.AddChild(InterfaceManager.instance.hudParent, InterfaceManager.instance.bleedOutTimer);
		bleedBar.GetComponent<UIFollowTarget>().target = followPos;
		bleedBar.SetActive(true);
		bleedLabel = bleedBar.transform.Find("timer").GetComponent<UILabel>();
		// isHardcore −1, 0, 1 and 2 give 6, 5, 4 and 3 bleed steps. Any other value leaves
		// bleedAmount unchanged. The label starts at one less than the step count.
		switch (GameManager.instance.isHardcore)
		{
			case -1:
				bleedAmount = 6;
				break;
			case 0:
				bleedAmount = 5;
				break;
			case 1:
				bleedAmount = 4;
				break;
			case 2:
				bleedAmount = 3;
				break;
		}
		bleedLabel.text = (bleedAmount-1).ToString();
	}
	
	/// <summary>
	/// Each call takes one bleed step. For example, starting from 5 (label 4), the fifth call
	/// reaches 0, removes the timer and posts the death popup. Further calls do nothing.
	/// </summary>
	public void CheckBlleding()
	{
		if (bleedAmount > 0)
		{
			bleedAmount--;
			bleedLabel.text = bleedAmount.ToString();
			if (bleedAmount == 0)
			{
				Destroy(bleedBar);
				InterfaceManager.instance.effectAppliedPopup.Add(charact.name+" has died!", Color.white, 1.0f);
			}
		}
	}
	
	/// <summary>
	/// A character with the Steady trait has a 25% chance to ignore a stun entirely, and then no
	/// stat changes or popup occur. Otherwise accuracyKoefficent rises by accuracyAdd/100 (10 gives
	/// +0.1) and damageBonus by damageAdd. RemoveEffect subtracts the same amounts, so each applied
	/// effect must be removed exactly once.
	/// </summary>
	public override void AddEffect(Effect effect)
	{
		if (effect.stun && charact.traits.Contains(Trait.Steady) && UnityEngine.Random.Range(0f, 100f) < 25f)
		{
			hudMessage.Add("Resisted stun!", Color.white, 1.0f);
			return;
		}
		base.AddEffect(effect);
		accuracyKoefficent = accuracyKoefficent + effect.accuracyAdd / 100f;
		damageBonus = damageBonus + effect.damageAdd;
		#region switch
		switch (Localization.language)
		{
			case "English":
				InterfaceManager.instance.effectAppliedPopup.Add(charact.name+" is affected by "+effect.name, Color.white, 2.0f);
				break;
			case "Russian":
				InterfaceManager.instance.effectAppliedPopup.Add(charact.name+" под эффектом "+effect.name, Color.white, 2.0f);
				break;
			case "French":
				InterfaceManager.instance.effectAppliedPopup.Add(charact.name+" est affecté par "+effect.name, Color.white, 2.0f);
				break;
			case "German":
				InterfaceManager.instance.effectAppliedPopup.Add(charact.name+" wird beeinflusst von "+effect.name, Color.white, 2.0f);
				break;
			case "Chinese":
				InterfaceManager.instance.effectAppliedPopup.Add(charact.name+" 士兵已受到影响 "+effect.name, Color.white, 2.0f);
				break;
			case "Spanish":
				InterfaceManager.instance.effectAppliedPopup.Add(charact.name+" es afectado por "+effect.name, Color.white, 2.0f);
				break;
		}
		#endregion
		
	}
	
	/// <summary>
	/// Reverses the accuracy and damage changes made by AddEffect, then resets flags tied to
	/// specific effect names. Clearing ChargedBullets restores focusRequirementsKoef to 1.0, which
	/// ThrowTrap uses for its cost.
	/// </summary>
	public override void RemoveEffect(Effect effect)
	{
		base.RemoveEffect(effect);
		accuracyKoefficent = accuracyKoefficent - effect.accuracyAdd / 100f;
		damageBonus = damageBonus - effect.damageAdd;
		#region switch
		switch (Localization.language)
		{
			case "English":
				InterfaceManager.instance.effectAppliedPopup.Add(charact.name+" is no longer affected by "+effect.name, Color.white, 2.0f);
				break;
			case "Russian":
				InterfaceManager.instance.effectAppliedPopup.Add(charact.name+" больше не под эффектом "+effect.name, Color.white, 2.0f);
				break;
			case "French":
				InterfaceManager.instance.effectAppliedPopup.Add(charact.name+" n'est plus affecté par "+effect.name, Color.white, 2.0f);
				break;
			case "German":
				InterfaceManager.instance.effectAppliedPopup.Add(charact.name+" ist nicht mehr betroffen von "+effect.name, Color.white, 2.0f);
				break;
			case "Chinese":
				InterfaceManager.instance.effectAppliedPopup.Add(charact.name+" 士兵不再受影响 "+effect.name, Color.white, 2.0f);
				break;
			case "Spanish":
				InterfaceManager.instance.effectAppliedPopup.Add(charact.name+" ya no se ve afectado por "+effect.name, Color.white, 2.0f);
				break;
		}
		#endregion
		
		if (effect.name == "TakingFire")
		{
			priorityTarget = false;
		}
		if (effect.name == "MeleeMaster")
		{
			meleeDefending = false;
		}
		if (effect.name == "ChargedBullets")
		{
			focusRequirementsKoef = 1.0f;
		}
	}
	
	/// <summary>
	/// Plays a selection line only half the time, and only when character voices are enabled.
	/// </summary>
	public void PlaySelectSound()
	{
		if (UnityEngine.Random.Range(0f, 100f) < 50f && InterfaceManager.instance.charVoices)
		{
			switch (charact.bodyType)
			{
				case 0:
					voiceSource.PlayOneShot(voices[(int) Mathf.Repeat(charact.voice, 10)].selectSounds[UnityEngine.Random.Range(0, voices[(int) Mathf.Repeat(charact.voice, 10)].selectSounds.Length)]);
					break;
				case 1:
					voiceSource.PlayOneShot(voicesFemale[(int) Mathf.Repeat(charact.voice, 4)].selectSounds[UnityEngine.Random.Range(0, voicesFemale[(int) Mathf.Repeat(charact.voice, 4)].selectSounds.Length)]);
					break;
				case 2:
					voiceSource.PlayOneShot(voicesAlien[(int) Mathf.Repeat(charact.voice, 2)].selectSounds[UnityEngine.Random.Range(0, voicesAlien[(int) Mathf.Repeat(charact.voice, 2)].selectSounds.Length)]);
					break;
				case 3:
					voiceSource.PlayOneShot(robotVoice.selectSounds[UnityEngine.Random.Range(0, robotVoice.selectSounds.Length)]);
					break;
			}
		}
	}

	/// <summary>
	/// Same 50% chance and voice setting as the select sound, but drawing from the miss clips.
	/// </summary>
	public void PlayMissSound()
	{
		if (UnityEngine.Random.Range(0f, 100f) < 50f && InterfaceManager.instance.charVoices)
		{
			switch (charact.bodyType)
			{
				case 0:
					voiceSource.PlayOneShot(voices[(int) Mathf.Repeat(charact.voice, 10)].missSounds[UnityEngine.Random.Range(0, voices[(int) Mathf.Repeat(charact.voice, 10)].missSounds.Length)]);
					break;
				case 1:
					voiceSource.PlayOneShot(voicesFemale[(int) Mathf.Repeat(charact.voice, 4)].missSounds[UnityEngine.Random.Range(0, voicesFemale[(int) Mathf.Repeat(charact.voice, 4)].missSounds.Length)]);
					break;
				case 2:
					voiceSource.PlayOneShot(voicesAlien[(int) Mathf.Repeat(charact.voice, 2)].missSounds[UnityEngine.Random.Range(0, voicesAlien[(int) Mathf.Repeat(charact.voice, 2)].missSounds.Length)]);
					break;
				case 3:
					voiceSource.PlayOneShot(robotVoice.missSounds[UnityEngine.Random.Range(0, robotVoice.missSounds.Length)]);
					break;
			}
		}
	}
}
