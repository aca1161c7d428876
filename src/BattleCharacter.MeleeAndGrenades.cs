/*
 * Runs a character's special attacks as Unity coroutines, each yielding on WaitForSeconds, so each
 * must be started through StartCoroutine to play out over time. The attacks are a crippling area
 * burst, a multi-round barrage, two melee strikes and two grenade throws. Each one switches off
 * player control through BattleManager.haveControl, turns the character, plays animation, voice
 * and weapon sounds, spawns projectiles or effects, and resolves damage on BattleUnit targets. All
 * but the defensive melee finish by calling BattleManager.EndAction. The barrage and both melee
 * strikes read the shared cellToAttack field, so it must hold a cell with a live unit when they
 * start; the grenades and the crippling attack take their target cell as an argument.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BattleCharacter : BattleUnit
{
	/// <summary>
	/// Damage is not tied to the spawned bullets. After the volley, every enemy and neutral unit
	/// standing within 6 world units of the target cell takes 5 damage and gets a Cripple effect.
	/// The attack then costs 90 resource and leaves the character with no turns.
	/// </summary>
	public IEnumerator CripplingAttack(Cell target)
	{
		// Stays true for the whole attack and is cleared only one second after EndAction, so other
		// code can tell the attack is still playing out.
		BattleManager.instance.usedCripplingAttack = true;
		ClearChosenAction();
		LookAt(target);
		currentTurns = 0;
		BattleManager.instance.haveControl = false;
		// Clears the floor highlight on every walkable cell so the targeting overlay is gone
		// during the attack; Unwalkable cells are skipped.
		for (int i = 0; i < BattleManager.instance.cells.GetLength(0); i++)
		{
			for (int j = 0; j < BattleManager.instance.cells.GetLength(1); j++)
			{
				if (BattleManager.instance.cells[i, j].content != CellContent.Unwalkable)
				{
					BattleManager.instance.cellsGos[i, j].ActivateFloorEffect(isOn: false);
				}
			}
		}
		anim.SetTrigger("attack");
		anim.SetBool("AttackPrepare", value: false);
		LookAt(target);
		damageCompleted = false;
		BattleManager.instance.haveControl = false;
		// Mathf.Repeat wraps charact.voice into the size of each voice set: 10 male, 4 female, 2
		// alien. For example, voice 13 on body type 0 plays set 3, and voice -1 wraps to 9. Body
		// types other than 0 to 2 play no voice line.
		if (InterfaceManager.instance.charVoices)
		{
			switch (charact.bodyType)
			{
			case 0:
				voiceSource.PlayOneShot(voices[(int)Mathf.Repeat(charact.voice, 10f)].attackSounds[Random.Range(0, voices[(int)Mathf.Repeat(charact.voice, 10f)].attackSounds.Length)]);
				break;
			case 1:
				voiceSource.PlayOneShot(voicesFemale[(int)Mathf.Repeat(charact.voice, 4f)].attackSounds[Random.Range(0, voicesFemale[(int)Mathf.Repeat(charact.voice, 4f)].attackSounds.Length)]);
				break;
			case 2:
				voiceSource.PlayOneShot(voicesAlien[(int)Mathf.Repeat(charact.voice, 2f)].attackSounds[Random.Range(0, voicesAlien[(int)Mathf.Repeat(charact.voice, 2f)].attackSounds.Length)]);
				break;
			}
		}
		yield return new WaitForSeconds(0.1f);
		// Ten bullets go out 0.1 s apart, each aimed at a random point up to 6 units off the
		// target in x and z. isHit is false on all of them, so they are only visual.
		for (int shot = 0; shot < 10; shot++)
		{
			muzzles[currentWeapon.muzzleNumber].Play();
			GameObject newBullet = Object.Instantiate(bullets[currentWeapon.bulletNumber], muzzles[currentWeapon.muzzleNumber].transform.position, muzzles[currentWeapon.muzzleNumber].transform.rotation);
			if (currentWeapon.id < Character.weaponsData.Length)
			{
				source.PlayOneShot(weaponSounds[currentWeapon.id]);
			}
			newBullet.transform.LookAt(target.worldPosition + new Vector3(Random.Range(-6f, 6f), 0f, Random.Range(-6f, 6f)));
			Projectile projectile = newBullet.GetComponent<Projectile>();
			projectile.isHit = false;
			projectile.parent = this;
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(0.5f);
		List<BattleUnit> damaged = new List<BattleUnit>();
		for (int k = 0; k < BattleManager.instance.stageEnemies.Count; k++)
		{
			// Uses full 3D distance, and the negated comparison keeps a unit at exactly 6 units
			// inside the area.
			if (!(Vector3.Distance(BattleManager.instance.stageEnemies[k].currentCell.worldPosition, target.worldPosition) > 6f))
			{
				damaged.Add(BattleManager.instance.stageEnemies[k]);
			}
		}
		for (int l = 0; l < BattleManager.instance.neutralTargets.Count; l++)
		{
			if (!(Vector3.Distance(BattleManager.instance.neutralTargets[l].currentCell.worldPosition, target.worldPosition) > 6f))
			{
				damaged.Add(BattleManager.instance.neutralTargets[l]);
			}
		}
		for (int m = 0; m < damaged.Count; m++)
		{
			damaged[m].Damage(5, this);
			// A new Effect is built for each unit, so no two units share an instance: for 3 turns
			// it gives -50 accuracy, -2 speed and 3 damage per turn.
			Effect cripple = new Effect();
			cripple.name = "Cripple";
			cripple.duration = 3;
			cripple.accuracyAdd = -50;
			cripple.speedAdd = -2;
			cripple.damageOnTurn = 3;
			damaged[m].AddEffect(cripple);
		}
		// The fixed 90 cost is not scaled by focusRequirementsKoef here.
		currentResource -= 90;
		currentTurns = 0;
		yield return new WaitForSeconds(0.8f);
		BattleManager.instance.EndAction();
		yield return new WaitForSeconds(1f);
		BattleManager.instance.usedCripplingAttack = false;
	}

	/// <summary>
	/// Fires ammo rounds at the unit on cellToAttack. Round i spawns Mathf.Max(1, projectilesAmount
	/// - 1) projectiles, so a weapon with 1 or 2 projectiles fires one per round and one with 5
	/// fires four. Only hitting projectiles add to the damage applied later.
	/// </summary>
	private IEnumerator BarrageR(int ammo)
	{
		// The barrage takes 20 off accuracy here, and each hit roll below takes off another 20.
		// For example, GetAccuracy 85 gives a hit only when the roll is under 45.
		float accuracy = GetAccuracy(cellToAttack) - 20f;
		anim.SetTrigger("attack");
		anim.SetBool("AttackPrepare", value: false);
		LookAt(cellToAttack);
		// This method only clears the flag, and the wait loop further down needs it set back to
		// true elsewhere before damage is applied.
		damageCompleted = false;
		Animator targetAnimator = cellToAttack.unit.anim;
		BattleManager.instance.haveControl = false;
		if (InterfaceManager.instance.charVoices)
		{
			switch (charact.bodyType)
			{
			case 0:
				voiceSource.PlayOneShot(voices[(int)Mathf.Repeat(charact.voice, 10f)].attackSounds[Random.Range(0, voices[(int)Mathf.Repeat(charact.voice, 10f)].attackSounds.Length)]);
				break;
			case 1:
				voiceSource.PlayOneShot(voicesFemale[(int)Mathf.Repeat(charact.voice, 4f)].attackSounds[Random.Range(0, voicesFemale[(int)Mathf.Repeat(charact.voice, 4f)].attackSounds.Length)]);
				break;
			case 2:
				voiceSource.PlayOneShot(voicesAlien[(int)Mathf.Repeat(charact.voice, 2f)].attackSounds[Random.Range(0, voicesAlien[(int)Mathf.Repeat(charact.voice, 2f)].attackSounds.Length)]);
				break;
			}
		}
		yield return new WaitForSeconds(0.1f);
		muzzles[currentWeapon.muzzleNumber].Play();
		int anyoneHit = 0;
		bool oneHit = false;
		bool oneDodged = false;
		// oneSound weapons roll hit and dodge once for the whole barrage and play the weapon sound
		// once, so every projectile shares one outcome. Other weapons roll and play a sound per
		// projectile.
		if (currentWeapon.oneSound)
		{
			if (currentWeapon.id < Character.weaponsData.Length)
			{
				source.PlayOneShot(weaponSounds[currentWeapon.id]);
			}
			oneHit = Random.Range(0f, 100f) < accuracy - 20f;
			oneDodged = Random.Range(0f, 100f) < cellToAttack.unit.dodgeChance && !cellToAttack.unit.isStunned;
		}
		int missedShots = 0;
		int dodgedShots = 0;
		for (int i = 0; i < ammo; i++)
		{
			for (int j = 0; j < Mathf.Max(1, currentWeapon.projectilesAmount - 1); j++)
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
					isHit = Random.Range(0f, 100f) < accuracy - 20f;
					isDodged = Random.Range(0f, 100f) < cellToAttack.unit.dodgeChance && !cellToAttack.unit.isStunned;
				}
				GameObject newBullet = Object.Instantiate(bullets[currentWeapon.bulletNumber], muzzles[currentWeapon.muzzleNumber].transform.position, muzzles[currentWeapon.muzzleNumber].transform.rotation);
				if (!currentWeapon.oneSound && currentWeapon.id < Character.weaponsData.Length)
				{
					source.PlayOneShot(weaponSounds[currentWeapon.id]);
				}
				if (isHit && !isDodged)
				{
					newBullet.transform.LookAt(cellToAttack.worldPosition + new Vector3(0f, 1.5f, 0f));
					Projectile hitProjectile = newBullet.GetComponent<Projectile>();
					hitProjectile.isHit = true;
					hitProjectile.parent = this;
					hitProjectile.targetHit = cellToAttack.unit;
					anyoneHit++;
				}
				else
				{
					newBullet.transform.LookAt(cellToAttack.worldPosition + new Vector3(0f, 1.5f, 0f) + new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f), Random.Range(-2f, 2f)));
					Projectile missProjectile = newBullet.GetComponent<Projectile>();
					missProjectile.isHit = false;
					missProjectile.parent = this;
					missProjectile.targetHit = cellToAttack.unit;
					// With oneSound, only the first projectile of each round adds to the dodge or
					// miss count, so a shared miss counts once per round and not once per
					// projectile.
					if (!currentWeapon.oneSound || j == 0)
					{
						if (isDodged)
						{
							dodgedShots++;
							cellToAttack.unit.anim.SetTrigger("Dodge");
						}
						else
						{
							missedShots++;
						}
					}
					// A missed shot has a 50% chance to mark the cover between target and shooter
					// for destruction, but only if that cell has cover and a destroyable cover
					// object.
					Cell coverCell = BattleManager.instance.CoverFrom(cellToAttack, currentCell);
					if (coverCell.cover != 0 && Random.Range(0f, 100f) < 50f)
					{
						CellGo cellGo = BattleManager.instance.cellsGos[coverCell.x, coverCell.y];
						if (cellGo.coverToDestroy != null)
						{
							missProjectile.coverToDestroy = cellGo;
						}
					}
				}
				yield return new WaitForSeconds(currentWeapon.projectilesCooldown);
			}
			yield return new WaitForSeconds(0.2f);
		}
		// Polls every 0.05 s until damageCompleted turns true, so damage numbers appear after the
		// projectiles land.
		while (!damageCompleted)
		{
			yield return new WaitForSeconds(0.05f);
		}
		if (anyoneHit > 0)
		{
			targetAnimator.SetTrigger("Damage");
		}
		// Crits need at least one hit. A crit multiplies by 2.5 when the tripleDamageChance roll
		// passes, otherwise by 1.5. For example, base 12 plus bonus 0 becomes 30 or 18, truncated
		// to int.
		int damageAdd = currentWeapon.basicDamage + damageBonus;
		if (Random.Range(0f, 100f) < (float)critChance && anyoneHit > 0)
		{
			if (Random.Range(0f, 100f) < tripleDamageChance)
			{
				damageAdd = (int)((float)damageAdd * 2.5f);
			}
			else
			{
				damageAdd = (int)((float)damageAdd * 1.5f);
			}
			cellToAttack.unit.hudMessage.Add("CRITICAL!", Color.yellow);
		}
		// maxDamage tracks the total applied, capped at 200, and stops further hits once it
		// reaches 200.
		int maxDamage = 0;
		if (dodgedShots > 0)
		{
			// Only the English, Russian and Chinese messages include the count. An unlisted
			// language shows no message.
			switch (Localization.language)
			{
			case "English":
				cellToAttack.unit.hudMessage.Add(dodgedShots + " Dodged!");
				break;
			case "Russian":
				cellToAttack.unit.hudMessage.Add(dodgedShots + "Уклонился!");
				break;
			case "French":
				cellToAttack.unit.hudMessage.Add("esquivé!");
				break;
			case "German":
				cellToAttack.unit.hudMessage.Add("ausgewichen!");
				break;
			case "Chinese":
				cellToAttack.unit.hudMessage.Add(dodgedShots + "回避!");
				break;
			case "Spanish":
				cellToAttack.unit.hudMessage.Add("esquivado!");
				break;
			}
		}
		if (missedShots > 0)
		{
			switch (Localization.language)
			{
			case "English":
				cellToAttack.unit.hudMessage.Add(missedShots + " Missed!");
				break;
			case "Russian":
				cellToAttack.unit.hudMessage.Add(missedShots + "Промазало!");
				break;
			case "French":
				cellToAttack.unit.hudMessage.Add("manqué!");
				break;
			case "German":
				cellToAttack.unit.hudMessage.Add("verpasst!");
				break;
			case "Chinese":
				cellToAttack.unit.hudMessage.Add(missedShots + "错过!");
				break;
			case "Spanish":
				cellToAttack.unit.hudMessage.Add("perdido!");
				break;
			}
		}
		// Applies damageAdd once per hitting projectile. The cap is checked before adding, so with
		// damageAdd 60 hits one to four land (totals 60, 120, 180, 200) and a fifth is skipped.
		// The last hit can push real damage past 200.
		for (int k = 0; k < anyoneHit; k++)
		{
			// Unity's bool conversion tests whether the unit still exists, since an earlier hit
			// may have destroyed it.
			if ((bool)cellToAttack.unit)
			{
				if (cellToAttack.unit.armor > 0 && ArmorPiercingBullets)
				{
					cellToAttack.unit.armor = Mathf.Max(0, cellToAttack.unit.armor - 2);
					cellToAttack.unit.hudMessage.Add("armor broken!");
				}
				// Armor-piercing bullets strip 2 armor per hit, never below 0, before that hit's
				// damage is applied.
				if (maxDamage < 200)
				{
					cellToAttack.unit.Damage(damageAdd, this);
					if (isPsiTranslating && cellToAttack.unit != null)
					{
						cellToAttack.unit.PsiPressure((int)((float)damageAdd * 0.5f));
					}
					maxDamage = Mathf.Min(200, maxDamage + damageAdd);
				}
			}
		}
		// Weapon id 6 also deals half of damageAdd as explosion damage in a 3.5 radius around the
		// target, once per barrage and only if something hit.
		if (currentWeapon.id == 6 && anyoneHit > 0)
		{
			AddExplosionDamage(cellToAttack, (int)((float)damageAdd * 0.5f), 3.5f);
		}
		yield return new WaitForSeconds(0.5f);
		yield return new WaitForSeconds(0.5f);
		currentTurns = 0;
		yield return new WaitForSeconds(0.8f);
		// Waits an extra 0.8 s when the target is gone, giving its death time to play before the
		// action ends.
		if (cellToAttack.unit == null)
		{
			yield return new WaitForSeconds(0.8f);
		}
		BattleManager.instance.EndAction();
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// Answers with a single melee strike. It sets cellToAttack itself and clears it at the end,
	/// but does not touch currentTurns and does not call EndAction, so ending the turn is left to
	/// the caller.
	/// </summary>
	public IEnumerator MeleeAttackDefense(Cell target)
	{
		cellToAttack = target;
		chosenAction = ChosenAction.None;
		BattleManager.instance.interfaceEffects[0].SetActive(value: false);
		InterfaceManager.instance.RefreshChosenActionPanel();
		BattleManager.instance.SensesChange();
		anim.SetTrigger("melee");
		anim.SetBool("AttackPrepare", value: false);
		LookAt(cellToAttack);
		// The target's animator is read before the waits, so target must hold a unit when this
		// starts.
		Animator targetAnimator = cellToAttack.unit.anim;
		source.PlayOneShot(whoosh);
		BattleManager.instance.haveControl = false;
		if (InterfaceManager.instance.charVoices)
		{
			switch (charact.bodyType)
			{
			case 0:
				voiceSource.PlayOneShot(voices[(int)Mathf.Repeat(charact.voice, 10f)].attackSounds[Random.Range(0, voices[(int)Mathf.Repeat(charact.voice, 10f)].attackSounds.Length)]);
				break;
			case 1:
				voiceSource.PlayOneShot(voicesFemale[(int)Mathf.Repeat(charact.voice, 4f)].attackSounds[Random.Range(0, voicesFemale[(int)Mathf.Repeat(charact.voice, 4f)].attackSounds.Length)]);
				break;
			case 2:
				voiceSource.PlayOneShot(voicesAlien[(int)Mathf.Repeat(charact.voice, 2f)].attackSounds[Random.Range(0, voicesAlien[(int)Mathf.Repeat(charact.voice, 2f)].attackSounds.Length)]);
				break;
			}
		}
		yield return new WaitForSeconds(0.05f);
		LookAt(cellToAttack);
		yield return new WaitForSeconds(0.75f);
		float accuracy = GetAccuracy(cellToAttack);
		// The guard checks the current weapon's id, but the sound played is always
		// weaponSounds[13].
		if (currentWeapon.id < Character.weaponsData.Length)
		{
			source.PlayOneShot(weaponSounds[13]);
		}
		// First a hit roll against GetAccuracy with no penalty, then a dodge roll against
		// dodgeChance. Unlike the barrage, the dodge roll here does not check whether the target
		// is stunned.
		if (Random.Range(0f, 100f) < accuracy)
		{
			if (Random.Range(0f, 100f) < cellToAttack.unit.dodgeChance)
			{
				switch (Localization.language)
				{
				case "English":
					cellToAttack.unit.hudMessage.Add("Dodged!");
					break;
				case "Russian":
					cellToAttack.unit.hudMessage.Add("Уклонился!");
					break;
				case "French":
					cellToAttack.unit.hudMessage.Add("esquivé!");
					break;
				case "German":
					cellToAttack.unit.hudMessage.Add("ausgewichen!");
					break;
				case "Chinese":
					cellToAttack.unit.hudMessage.Add("回避!");
					break;
				case "Spanish":
					cellToAttack.unit.hudMessage.Add("esquivado!");
					break;
				}
				cellToAttack.unit.anim.SetTrigger("Dodge");
			}
			else
			{
				targetAnimator.SetTrigger("Damage");
				// Integer Random.Range excludes the upper bound, so this deals 10 to 19 damage,
				// with no weapon damage, bonus or crit.
				cellToAttack.unit.Damage(Random.Range(10, 20), this);
				Object.Instantiate(hitEffect, cellToAttack.worldPosition + new Vector3(Random.Range(-0.3f, 0.3f), 1f, Random.Range(-0.3f, 0.3f)), Quaternion.identity);
			}
		}
		else
		{
			switch (Localization.language)
			{
			case "English":
				cellToAttack.unit.hudMessage.Add("Missed!");
				break;
			case "Russian":
				cellToAttack.unit.hudMessage.Add("Промах!");
				break;
			case "French":
				cellToAttack.unit.hudMessage.Add("manqué!");
				break;
			case "German":
				cellToAttack.unit.hudMessage.Add("verpasst!");
				break;
			case "Chinese":
				cellToAttack.unit.hudMessage.Add("错过!");
				break;
			case "Spanish":
				cellToAttack.unit.hudMessage.Add("perdido!");
				break;
			}
		}
		yield return new WaitForSeconds(0.8f);
		if (cellToAttack.unit == null)
		{
			yield return new WaitForSeconds(0.8f);
		}
		// Cleared so later code does not treat this target as a pending attack.
		cellToAttack = null;
	}

	/// <summary>
	/// Uses the cellToAttack chosen beforehand, which must hold a unit. Unlike the defensive
	/// strike, it uses the weapon's damage, can crit, spends turns and ends the action.
	/// </summary>
	private IEnumerator MeleeAttack()
	{
		chosenAction = ChosenAction.None;
		BattleManager.instance.interfaceEffects[0].SetActive(value: false);
		InterfaceManager.instance.RefreshChosenActionPanel();
		BattleManager.instance.SensesChange();
		// Integer Random.Range picks 0 or 1, choosing between two attack animations.
		int randomAnimation = Random.Range(0, 2);
		anim.SetInteger("random", randomAnimation);
		anim.SetTrigger("attack");
		anim.SetBool("AttackPrepare", value: false);
		LookAt(cellToAttack);
		Animator targetAnimator = cellToAttack.unit.anim;
		source.PlayOneShot(whoosh);
		BattleManager.instance.haveControl = false;
		if (InterfaceManager.instance.charVoices)
		{
			switch (charact.bodyType)
			{
			case 0:
				voiceSource.PlayOneShot(voices[(int)Mathf.Repeat(charact.voice, 10f)].attackSounds[Random.Range(0, voices[(int)Mathf.Repeat(charact.voice, 10f)].attackSounds.Length)]);
				break;
			case 1:
				voiceSource.PlayOneShot(voicesFemale[(int)Mathf.Repeat(charact.voice, 4f)].attackSounds[Random.Range(0, voicesFemale[(int)Mathf.Repeat(charact.voice, 4f)].attackSounds.Length)]);
				break;
			case 2:
				voiceSource.PlayOneShot(voicesAlien[(int)Mathf.Repeat(charact.voice, 2f)].attackSounds[Random.Range(0, voicesAlien[(int)Mathf.Repeat(charact.voice, 2f)].attackSounds.Length)]);
				break;
			}
		}
		yield return new WaitForSeconds(0.05f);
		LookAt(cellToAttack);
		yield return new WaitForSeconds(0.75f);
		float accuracy = GetAccuracy(cellToAttack);
		if (currentWeapon.id < Character.weaponsData.Length)
		{
			source.PlayOneShot(weaponSounds[currentWeapon.id]);
		}
		if (Random.Range(0f, 100f) < accuracy)
		{
			if (Random.Range(0f, 100f) < cellToAttack.unit.dodgeChance)
			{
				switch (Localization.language)
				{
				case "English":
					cellToAttack.unit.hudMessage.Add("Dodged!");
					break;
				case "Russian":
					cellToAttack.unit.hudMessage.Add("Уклонился!");
					break;
				case "French":
					cellToAttack.unit.hudMessage.Add("esquivé!");
					break;
				case "German":
					cellToAttack.unit.hudMessage.Add("ausgewichen!");
					break;
				case "Chinese":
					cellToAttack.unit.hudMessage.Add("回避!");
					break;
				case "Spanish":
					cellToAttack.unit.hudMessage.Add("esquivado!");
					break;
				}
				cellToAttack.unit.anim.SetTrigger("Dodge");
			}
			else
			{
				targetAnimator.SetTrigger("Damage");
				// Damage is base times a random factor from 0.8 to 1.2, plus damageBonus,
				// truncated. For example, base 20, factor 1.1 and bonus 3 give 25, and a 1.5 crit
				// raises that to 37.
				int damage = (int)((float)currentWeapon.basicDamage * Random.Range(0.8f, 1.2f) + (float)damageBonus);
				if (Random.Range(0f, 100f) < (float)critChance)
				{
					if (Random.Range(0f, 100f) < tripleDamageChance)
					{
						damage = (int)((float)damage * 2.5f);
					}
					else
					{
						damage = (int)((float)damage * 1.5f);
					}
					cellToAttack.unit.hudMessage.Add("CRITICAL!", Color.yellow);
				}
				cellToAttack.unit.Damage(damage, this);
				if (isPsiTranslating && cellToAttack.unit != null)
				{
					cellToAttack.unit.PsiPressure((int)((float)damage * 0.5f));
				}
			}
		}
		else
		{
			switch (Localization.language)
			{
			case "English":
				cellToAttack.unit.hudMessage.Add("Missed!");
				break;
			case "Russian":
				cellToAttack.unit.hudMessage.Add("Промах!");
				break;
			case "French":
				cellToAttack.unit.hudMessage.Add("manqué!");
				break;
			case "German":
				cellToAttack.unit.hudMessage.Add("verpasst!");
				break;
			case "Chinese":
				cellToAttack.unit.hudMessage.Add("错过!");
				break;
			case "Spanish":
				cellToAttack.unit.hudMessage.Add("perdido!");
				break;
			}
		}
		// Spends the weapon's turn cost and never goes below zero.
		currentTurns = Mathf.Max(0, currentTurns - currentWeapon.turnsNeed);
		yield return new WaitForSeconds(0.8f);
		if (cellToAttack.unit == null)
		{
			yield return new WaitForSeconds(0.8f);
		}
		cellToAttack = null;
		BattleManager.instance.EndAction();
	}

	/// <summary>
	/// Throws a grenade along an arc and deals damage through AddExplosionDamage in a 3.5 radius
	/// around the landing cell. Turns drop to zero and resource drops by 75 scaled by
	/// focusRequirementsKoef.
	/// </summary>
	public IEnumerator ThrowGrenade(Cell throwTarget)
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
				if (BattleManager.instance.cells[i, j].content != CellContent.Unwalkable)
				{
					BattleManager.instance.cellsGos[i, j].ActivateFloorEffect(isOn: false);
				}
			}
		}
		yield return new WaitForSeconds(0.5f);
		// The grenade starts 1.5 units above the thrower's cell.
		GameObject grenade = Object.Instantiate(effectsGos[0], currentCell.worldPosition + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
		float dist = Vector3.Distance(grenade.transform.position, throwTarget.worldPosition);
		float heightMinus = 3f;
		float startHeight = dist * 0.5f;
		// Each frame moves the grenade at most 14 units per second toward the target, then nudges
		// it up by startHeight times deltaTime. startHeight starts at half the throw distance and
		// drops by 3 per second, and Abs turns it back upward after it reaches zero. For a 10-unit
		// throw it starts at 5, a nudge of about 0.08 at 60 fps. The loop ends within 0.3 units of
		// the target.
		while (Vector3.Distance(grenade.transform.position, throwTarget.worldPosition) > 0.3f)
		{
			Vector3 horizontalPos = Vector3.MoveTowards(grenade.transform.position, throwTarget.worldPosition, 14f * Time.deltaTime);
			startHeight = Mathf.Abs(startHeight - heightMinus * Time.deltaTime);
			grenade.transform.position = horizontalPos + new Vector3(0f, startHeight, 0f) * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.2f);
		Object.Destroy(grenade);
		Object.Instantiate(effectsGos[1], throwTarget.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
		// Damage is 20 plus 5 per level, and ExperiencedGrenadier gives a 25% chance of 30 plus 6
		// per level. For example, level 4 deals 40 or 54.
		int damage = 20 + charact.level * 5;
		if (charact.traits.Contains(Trait.ExperiencedGrenadier) && Random.Range(0f, 100f) < 25f)
		{
			damage = 30 + charact.level * 6;
		}
		AddExplosionDamage(throwTarget, damage, 3.5f);
		// Truncated after scaling: with focusRequirementsKoef 0.8 the cost is 60.
		currentResource -= (int)(75f * focusRequirementsKoef);
		yield return new WaitForSeconds(1.2f);
		// Control is handed back before EndAction, unlike the barrage and the melee strikes, which
		// leave haveControl false.
		BattleManager.instance.haveControl = true;
		BattleManager.instance.EndAction();
		yield return new WaitForSeconds(1.2f);
	}

	/// <summary>
	/// Same throw as ThrowGrenade, but the blast is resolved here. Units within 5.7 units on the
	/// ground plane take random damage, and destroyable cover within 6.7 units has a 50% chance to
	/// break. The cost is a flat 70 resource.
	/// </summary>
	public IEnumerator ThrowFlakGrenade(Cell throwTarget)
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
				if (BattleManager.instance.cells[i, j].content != CellContent.Unwalkable)
				{
					BattleManager.instance.cellsGos[i, j].ActivateFloorEffect(isOn: false);
				}
			}
		}
		yield return new WaitForSeconds(0.5f);
		GameObject grenade = Object.Instantiate(effectsGos[0], currentCell.worldPosition + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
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
		Object.Destroy(grenade);
		// The flak effect is rotated -90 degrees on x.
		Object.Instantiate(effectsGos[49], throwTarget.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.Euler(-90f, 0f, 0f));
		List<BattleUnit> damaged = new List<BattleUnit>();
		// Heights are zeroed on both the blast center and each unit, so only horizontal distance
		// counts toward the 5.7 radius, inclusive.
		Vector3 blastCenter = throwTarget.worldPosition;
		blastCenter.y = 0f;
		for (int k = 0; k < BattleManager.instance.stageEnemies.Count; k++)
		{
			Vector3 enemyPos = BattleManager.instance.stageEnemies[k].currentCell.worldPosition;
			enemyPos.y = 0f;
			if (!(Vector3.Distance(enemyPos, blastCenter) > 5.7f))
			{
				damaged.Add(BattleManager.instance.stageEnemies[k]);
			}
		}
		for (int l = 0; l < BattleManager.instance.neutralTargets.Count; l++)
		{
			Vector3 neutralPos = BattleManager.instance.neutralTargets[l].currentCell.worldPosition;
			neutralPos.y = 0f;
			if (!(Vector3.Distance(neutralPos, blastCenter) > 5.7f))
			{
				damaged.Add(BattleManager.instance.neutralTargets[l]);
			}
		}
		for (int m = 0; m < damaged.Count; m++)
		{
			// Integer Random.Range excludes the upper bound, so a level 5 thrower deals 25 to 99
			// to each unit.
			damaged[m].Damage(Random.Range(10 + charact.level * 3, 90 + charact.level * 2), this);
		}
		// This check uses 3D distance to each cell object's transform, with no flattening and a
		// wider 6.7 radius, and rolls 50% separately for each cover object.
		for (int x = 0; x < BattleManager.instance.cellsGos.GetLength(0); x++)
		{
			for (int y = 0; y < BattleManager.instance.cellsGos.GetLength(1); y++)
			{
				if (Vector3.Distance(throwTarget.worldPosition, BattleManager.instance.cellsGos[x, y].transform.position) < 6.7f && BattleManager.instance.cellsGos[x, y].coverToDestroy != null && Random.Range(0f, 100f) < 50f)
				{
					BattleManager.instance.cellsGos[x, y].coverToDestroy.Death();
				}
			}
		}
		// This cost is fixed and, unlike ThrowGrenade's, is not scaled by focusRequirementsKoef.
		currentResource -= 70;
		yield return new WaitForSeconds(1.2f);
		BattleManager.instance.haveControl = true;
		BattleManager.instance.EndAction();
		yield return new WaitForSeconds(1.2f);
	}
}
