/*
 * Runs one ranged attack as a Unity coroutine. It rolls hit and dodge for each projectile, or once
 * for oneSound weapons, and spawns Projectile objects aimed at or beside cellToAttack. It then
 * waits until damageCompleted is true, which this method never sets itself. The landed count
 * anyoneHit then drives resource gain, proc effects, crit, trait multipliers, one Damage call per
 * landed projectile, and weapon-id or mod effects. Player control is switched off at the start,
 * and the coroutine ends by spending action points, clearing cellToAttack and calling
 * BattleManager.EndAction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class BattleCharacter : BattleUnit {

	/// <summary>
	/// Coroutine for one attack on cellToAttack. It rolls each projectile, applies the damage once
	/// every projectile has reported, runs the weapon, trait and mod effects, spends action points,
	/// and only then calls EndAction. The special shots (FuriousAttack, CalculatedShot) pass their
	/// accuracy, crit and damage bonuses.
	/// </summary>
	IEnumerator Shoot (float accuracyBonus = 0f, float critBonus = 0f, float damageKoef = 1f) {
		// Accuracy is a percentage compared with Random.Range(0, 100), so a total above 100 makes
		// every roll hit; for example 90 + 15 = 105.
		float accuracy = GetAccuracy (cellToAttack) + accuracyBonus;
		
		anim.SetTrigger ("attack");
		anim.SetBool ("AttackPrepare", false);
		LookAt(cellToAttack);

		// Cleared before any projectile spawns, so the wait loop below can only end after a fresh
		// true.
		damageCompleted = false;

		// Cached before any damage is applied, so the Damage trigger below reaches this Animator
		// whatever cellToAttack.unit holds by then.
		Animator targetAnimator = cellToAttack.unit.anim;
		// Player input stays off for the rest of the attack; nothing in this method switches it
		// back on.
		BattleManager.instance.haveControl = false;

		if (InterfaceManager.instance.charVoices) {
			// bodyType picks the voice bank, and Mathf.Repeat wraps the voice index into that
			// bank's size. For example, voice 12 uses male bank 2 or female bank 0. Other body
			// types play no voice.
			switch (charact.bodyType) {
			case 0:
				voiceSource.PlayOneShot (voices [(int)Mathf.Repeat (charact.voice, 10f)].attackSounds [Random.Range (0, voices [(int)Mathf.Repeat (charact.voice, 10f)].attackSounds.Length)]);
				break;
			case 1:
				voiceSource.PlayOneShot (voicesFemale [(int)Mathf.Repeat (charact.voice, 4f)].attackSounds [Random.Range (0, voicesFemale [(int)Mathf.Repeat (charact.voice, 4f)].attackSounds.Length)]);
				break;
			case 2:
				voiceSource.PlayOneShot (voicesAlien [(int)Mathf.Repeat (charact.voice, 2f)].attackSounds [Random.Range (0, voicesAlien [(int)Mathf.Repeat (charact.voice, 2f)].attackSounds.Length)]);
				break;
			case 3:
				voiceSource.PlayOneShot (robotVoice.attackSounds [Random.Range (0, robotVoice.attackSounds.Length)]);
				break;
			}
		}

		yield return new WaitForSeconds(0.1f);
		muzzles [currentWeapon.muzzleNumber].Play ();
		int anyoneHit = 0;
		bool oneHit = false;
		bool oneDodged = false;

		// oneSound weapons play a single firing sound and roll hit and dodge once, so every
		// projectile shares that outcome. Other weapons roll and play a sound for each projectile.
		if (currentWeapon.oneSound) {
			// Weapon sounds are indexed only for built-in ids; mod weapons, whose id is at least
			// weaponsData.Length, get no sound here.
			if (currentWeapon.id < Character.weaponsData.Length) {
				source.PlayOneShot (weaponSounds [currentWeapon.id]);
			}
			oneHit = UnityEngine.Random.Range (0, 100f) < accuracy;
			// A stunned target can never dodge. Dodge is rolled separately from hit, and a dodge
			// turns a hit into a miss.
			oneDodged = UnityEngine.Random.Range (0, 100f) < cellToAttack.unit.dodgeChance && !cellToAttack.unit.isStunned;
		}
		for (int j = 0; j < currentWeapon.projectilesAmount; j++) {
			bool isHit;
			bool isDodged;

			if (currentWeapon.oneSound) {
				isHit = oneHit;
				isDodged = oneDodged;
			} else {
				isHit = UnityEngine.Random.Range (0, 100f) < accuracy;
				isDodged = UnityEngine.Random.Range (0, 100f) < cellToAttack.unit.dodgeChance && !cellToAttack.unit.isStunned;
			}
			GameObject newBullet = Instantiate (bullets [currentWeapon.bulletNumber], muzzles [currentWeapon.muzzleNumber].transform.position, muzzles [currentWeapon.muzzleNumber].transform.rotation);
			if (!currentWeapon.oneSound && currentWeapon.id < Character.weaponsData.Length) {
				source.PlayOneShot (weaponSounds [currentWeapon.id]);
			}
			// A landed projectile aims 1.5 units above the cell and is flagged isHit; anyoneHit
			// counts these for the damage pass later.
			if (isHit && !isDodged) {
				newBullet.transform.LookAt (cellToAttack.worldPosition + new Vector3 (0f, 1.5f, 0f));
				Projectile projectile = newBullet.GetComponent<Projectile> ();
				projectile.isHit = true;
				projectile.parent = this;
				projectile.targetHit = cellToAttack.unit;
				anyoneHit++;
			} else {
				// Misses aim at a random point up to 2 units off on each axis.
				newBullet.transform.LookAt (cellToAttack.worldPosition + new Vector3 (0f, 1.5f, 0f) + new Vector3 (Random.Range (-2f, 2f), Random.Range (-2f, 2f), Random.Range (-2f, 2f)));
				Projectile projectile = newBullet.GetComponent<Projectile> ();
				projectile.isHit = false;
				projectile.parent = this;
				projectile.targetHit = cellToAttack.unit;

				// With oneSound, only the first projectile shows the message, so a volley produces
				// one popup. ChangeState is sent to any receiver on the target, and
				// DontRequireReceiver lets it reach units without one.
				if (!currentWeapon.oneSound || j == 0) {
					if (isDodged) {
						// Languages other than the six listed add no popup, but the Dodge trigger
						// and state change still run.
						switch (Localization.language) {
						case "English":
							cellToAttack.unit.hudMessage.Add ("Dodged!", Color.white);
							break;
						case "Russian":
							cellToAttack.unit.hudMessage.Add ("Уклонился!", Color.white);
							break;
						case "Chinese":
							cellToAttack.unit.hudMessage.Add ("回避!", Color.white);
							break;
						case "French":
							cellToAttack.unit.hudMessage.Add ("esquivé!", Color.white);
							break;
						case "German":
							cellToAttack.unit.hudMessage.Add ("ausgewichen!", Color.white);
							break;
						case "Spanish":
							cellToAttack.unit.hudMessage.Add ("esquivado!", Color.white);
							break;
						}
						cellToAttack.unit.anim.SetTrigger ("Dodge");

						cellToAttack.unit.SendMessage ("ChangeState", EnemyAi.EnemyState.Aggressive, SendMessageOptions.DontRequireReceiver);
					} else {
						switch (Localization.language) {
						case "English":
							cellToAttack.unit.hudMessage.Add ("Missed!", Color.white);
							break;
						case "Russian":
							cellToAttack.unit.hudMessage.Add ("Промах!", Color.white);
							break;
						case "Chinese":
							cellToAttack.unit.hudMessage.Add ("错过!", Color.white);
							break;
						case "French":
							cellToAttack.unit.hudMessage.Add ("manqué!", Color.white);
							break;
						case "German":
							cellToAttack.unit.hudMessage.Add ("verpasst!", Color.white);
							break;
						case "Spanish":
							cellToAttack.unit.hudMessage.Add ("perdido!", Color.white);
							break;
						}
						cellToAttack.unit.SendMessage ("ChangeState", EnemyAi.EnemyState.Aggressive, SendMessageOptions.DontRequireReceiver);
					}
				}

				// A missed projectile has a 50% chance to carry the cover between target and
				// shooter, but only if that cover cell has a destructible object.
				Cell coverCell = BattleManager.instance.CoverFrom (cellToAttack, currentCell);
				if (coverCell.cover != Cover.None && Random.Range (0f, 100f) < 50f) {
					CellGo coverCellGo = BattleManager.instance.cellsGos [coverCell.x, coverCell.y];
					if (coverCellGo.coverToDestroy != null) {
						projectile.coverToDestroy = coverCellGo;
					}
				}
			}
			// Weapon id 16 re-aims each projectile straight at the target as a non-hit and resets
			// anyoneHit. It then damages every enemy or neutral target near the line of fire once
			// per projectile, with basicDamage + damageBonus and no damageKoef, crit or trait
			// bonus.
			if (currentWeapon.id == 16) {
				newBullet.transform.LookAt (cellToAttack.worldPosition + new Vector3 (0f, 1.5f, 0f));
				Projectile projectile = newBullet.GetComponent<Projectile> ();
				projectile.isHit = false;
				projectile.parent = this;


				anyoneHit = 0;
				Vector3 dir = (cellToAttack.worldPosition - tr.position).normalized;
				List<BattleUnit> piercedEnemies = new List<BattleUnit> ();
				// Samples points 1 to 99 units along the shooter-to-target direction; any unit
				// within 1.5 of a point is listed, and the Contains check keeps each unit to one
				// entry.
				for (int step = 1; step < 100; step++) {
					for (int l = 0; l < BattleManager.instance.stageEnemies.Count; l++) {
						if (Vector3.Distance (tr.position + dir * step, BattleManager.instance.stageEnemies [l].tr.position) < 1.5f && !piercedEnemies.Contains (BattleManager.instance.stageEnemies [l])) {
							piercedEnemies.Add (BattleManager.instance.stageEnemies [l]);
						}
					}
					for (int l = 0; l < BattleManager.instance.neutralTargets.Count; l++) {
						if (Vector3.Distance (tr.position + dir * step, BattleManager.instance.neutralTargets [l].transform.position) < 1.5f && !piercedEnemies.Contains (BattleManager.instance.neutralTargets [l])) {
							piercedEnemies.Add (BattleManager.instance.neutralTargets [l]);
						}
					}
				}
				for (int l = 0; l < piercedEnemies.Count; l++) {
					piercedEnemies [l].Damage (currentWeapon.basicDamage + damageBonus, this);
				}
			}
			// Spacing between projectiles; a cooldown of 0 still yields one frame.
			yield return new WaitForSeconds(currentWeapon.projectilesCooldown);
		}

		// Polls every 0.05 s until damageCompleted turns true.
		while (!damageCompleted) {
			yield return new WaitForSeconds (0.05f);
		}
		// The on-hit procs below need at least one landed projectile, and each applies once per
		// attack, not once per projectile.
		if (anyoneHit > 0) {
			targetAnimator.SetTrigger ("Damage");
			if (charact.playerClass == PlayerClass.Assault) {
				// Assaults regain 25 rage × resourceRestoreKoef, truncated and capped at
				// maxResource. With a factor of 1.2 that is +30.
				currentResource = Mathf.Min (maxResource, (int)(currentResource + (25) * resourceRestoreKoef));
			}
			if (charact.playerClass == PlayerClass.Custom) {
				int modNumber = 0;
				int classNumber = 0;

				// Finds the mod and class whose names match the character; a later match overrides
				// an earlier one, and with no match both indices stay 0.
				if (charact.playerClass == PlayerClass.Custom) {
					for (int j = 0; j < ModImplementationManager.instance.mods.Count; j++) {
						if (ModImplementationManager.instance.mods [j].name == charact.modNameForClass) {
							for (int k = 0; k < ModImplementationManager.instance.mods [j].playerClasses.Count; k++) {
								if (ModImplementationManager.instance.mods [j].playerClasses [k].name == charact.classNameForClass) {
									modNumber = j;
									classNumber = k;
								}
							}
						}
					}
				}

				ModData.PlayerClassData playerClassData = ModImplementationManager.instance.mods [modNumber].playerClasses [classNumber];

				// Of the resource types, only type 2 (rage) restores the resource on a hit, by the
				// same amount as Assaults.
				switch (playerClassData.resourceType) {
				case 0:
					break;
				case 1:
					break;
				case 2:
					currentResource = Mathf.Min (maxResource, (int)(currentResource + (25) * resourceRestoreKoef));
					break;
				}
			}

			// Weapon id 17 adds a flat 10 resource on top of any rage gain, capped at maxResource.
			if (currentWeapon.id == 17) {
				currentResource = Mathf.Min (maxResource, currentResource + 10);
			}
			// spiritIncrChance is a percentage; on success the shooter gains +15 accuracy and +4
			// damage for duration 2.
			if (Random.Range (0f, 100f) < spiritIncrChance) {
				Effect effect = new Effect ();
				effect.name = "Spirit increase";
				effect.duration = 2;
				effect.accuracyAdd = 15;
				effect.damageAdd = 4;
				AddEffect (effect);
				Instantiate (effectsGos [33], tr.position, Quaternion.Euler (-90f, 0f, 0f));
			}
			// On a fireExplosionChance roll, every stage enemy within 3.5 units of the target cell
			// gets a glow parented to it and Burning dealing 3 per turn for duration 5.
			if (Random.Range (0f, 100f) < fireExplosionChance) {
				for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++) {
					if (Vector3.Distance (BattleManager.instance.stageEnemies [i].tr.position, cellToAttack.worldPosition) <= 3.5f) {
						GameObject fireGlow = Instantiate (effectsGos [21], BattleManager.instance.stageEnemies [i].tr.position + new Vector3 (0f, 1.2f, 0f), Quaternion.Euler (-90f, 0f, 0f));
						fireGlow.transform.parent = BattleManager.instance.stageEnemies [i].tr;
						Effect burning = new Effect ();
						burning.duration = 5;
						burning.damageOnTurn = 3;
						burning.name = "Burning";
						BattleManager.instance.stageEnemies [i].AddEffect (burning);
					}
				}
			}
		}
		// Damage per landed projectile is (basicDamage + damageBonus) × damageKoef, truncated; for
		// example (20 + 4) × 1.5 = 36.
		int damageAdd = (int)((currentWeapon.basicDamage + damageBonus) * damageKoef);

		// Crit is rolled once for the whole attack and only when something landed; a
		// tripleDamageChance roll raises ×1.5 to ×2.5. From 36 that gives 54 or 90.
		if (UnityEngine.Random.Range (0, 100f) < critChance + critBonus && anyoneHit > 0) {
			if (Random.Range (0f, 100f) < tripleDamageChance) {
				damageAdd = (int)(damageAdd * 2.5f);
			} else {
				damageAdd = (int)(damageAdd * 1.5f);
			}

			switch (Localization.language) {
			case "English":
				cellToAttack.unit.hudMessage.Add ("CRITICAL!", Color.yellow);
				break;
			case "Russian":
				cellToAttack.unit.hudMessage.Add ("КРИТ!", Color.yellow);
				break;
			case "Chinese":
				cellToAttack.unit.hudMessage.Add ("危急!", Color.yellow);
				break;
			case "French":
				cellToAttack.unit.hudMessage.Add ("critique!", Color.yellow);
				break;
			case "German":
				cellToAttack.unit.hudMessage.Add ("kritisch!", Color.yellow);
				break;
			case "Spanish":
				cellToAttack.unit.hudMessage.Add ("crítico!", Color.yellow);
				break;
			}
		}
		// Each matching trait multiplies by 1.15 and truncates at every step, so stacked bonuses
		// compound: 54 → 62 → 71.
		if (charact.traits.Contains(Trait.ShotgunMaster)) {
			if (currentWeapon.id == 7 || currentWeapon.id == 8 || currentWeapon.id == 15 || currentWeapon.id == 19) {
				damageAdd = (int)(damageAdd * 1.15f);
			}
		}
		if (charact.traits.Contains(Trait.RifleMaster)) {
			if (currentWeapon.id == 3 || currentWeapon.id == 4 || currentWeapon.id == 5 || currentWeapon.id == 23) {
				damageAdd = (int)(damageAdd * 1.15f);
			}
		}
		if (charact.traits.Contains(Trait.PistolMaster)) {
			if (currentWeapon.id == 0 || currentWeapon.id == 1 || currentWeapon.id == 2 || currentWeapon.id == 14) {
				damageAdd = (int)(damageAdd * 1.15f);
			}
		}
		if (charact.traits.Contains(Trait.HeavyMaster)) {
			if (currentWeapon.id == 18 || currentWeapon.id == 20 || currentWeapon.id == 21 || currentWeapon.id == 22) {
				damageAdd = (int)(damageAdd * 1.15f);
			}
		}
		// A non-neutral target is cast to EnemyAi, and the bonus applies only to the matching
		// enemyMindType.
		if(charact.traits.Contains(Trait.RobotKiller) && !cellToAttack.unit.isNeutral){
			EnemyAi enemyAi =	(EnemyAi)cellToAttack.unit;
			if(enemyAi != null && enemyAi.enemyMindType == EnemyAi.EnemyMindType.Robot){
				damageAdd = (int)(damageAdd * 1.15f);
			}
		}
		if(charact.traits.Contains(Trait.SwarmKiller) && !cellToAttack.unit.isNeutral){
			EnemyAi enemyAi =	(EnemyAi)cellToAttack.unit;
			if(enemyAi != null && enemyAi.enemyMindType == EnemyAi.EnemyMindType.Swarm){
				damageAdd = (int)(damageAdd * 1.15f);
			}
		}
		// The same damageAdd is dealt once per landed projectile, so 3 hits of 36 make three
		// Damage calls of 36. The unit is re-checked on each pass.
		for (int j = 0; j < anyoneHit; j++) {
			if (cellToAttack.unit) {
				// ArmorPiercingBullets strips 2 armor per landed projectile, floored at 0, before
				// that projectile's damage.
				if (cellToAttack.unit.armor > 0 && ArmorPiercingBullets) {
					cellToAttack.unit.armor = Mathf.Max (0, cellToAttack.unit.armor - 2);

					switch (Localization.language) {
					case "English":
						cellToAttack.unit.hudMessage.Add ("armor is broken!", Color.white);
						break;
					case "Russian":
						cellToAttack.unit.hudMessage.Add ("броня сломана!", Color.white);
						break;
					case "Chinese":
						cellToAttack.unit.hudMessage.Add ("盔甲坏了!", Color.white);
						break;
					case "French":
						cellToAttack.unit.hudMessage.Add ("armure brisée!", Color.white);
						break;
					case "German":
						cellToAttack.unit.hudMessage.Add ("Panzerung gebrochen!", Color.white);
						break;
					case "Spanish":
						cellToAttack.unit.hudMessage.Add ("la armadura está rota!", Color.white);
						break;
					}
				}
				cellToAttack.unit.Damage (damageAdd, this);
				// While isPsiTranslating, each hit also applies psi pressure of half the damage,
				// truncated; 36 gives 18.
				if (isPsiTranslating && cellToAttack.unit != null) {
					cellToAttack.unit.PsiPressure ((int)(damageAdd * 0.5f));
				}
			}
		}
		// Weapon ids 6 and 21 add one area blast of half damageAdd around the target cell, with
		// radius 3.5 and 7 respectively.
		if (currentWeapon.id == 6 && anyoneHit > 0) {
			AddExplosionDamage (cellToAttack, (int)(damageAdd * 0.5f), 3.5f);

		}
		if (currentWeapon.id == 21 && anyoneHit > 0) {
			AddExplosionDamage (cellToAttack, (int)(damageAdd * 0.5f), 7f);
		}
		// Weapon id 12 freezes the target for duration 1; the glow is parented to the target and
		// stored on the effect.
		if (currentWeapon.id == 12 && anyoneHit > 0 && cellToAttack.unit != null) {
			GameObject freezeGlow = Instantiate (effectsGos [32], cellToAttack.worldPosition + new Vector3 (0f, 1f, 0f), Quaternion.identity);
			freezeGlow.transform.parent = cellToAttack.unit.transform;
			Effect freeze = new Effect ();
			freeze.name = "Freeze";
			freeze.duration = 1;
			// The freeze slows the target by the number of landed projectiles, capped at
			// movementSpeed − 1. For example, 3 hits on speed 3 give −2.
			freeze.speedAdd = -Mathf.Min(anyoneHit, cellToAttack.unit.movementSpeed - 1);
			freeze.associatedSpecEffect = freezeGlow;
			cellToAttack.unit.AddEffect (freeze);
		}
		// Weapon id 19 has a 50% chance to place a burning area on the target cell for duration 3;
		// its effect burns 10 per turn for duration 10.
		if (currentWeapon.id == 19 && anyoneHit > 0 && Random.Range (0f, 100f) < 50f) {
			GameObject burningFire = Instantiate (effectsGos [21], cellToAttack.worldPosition + new Vector3 (0f, 0.2f, 0f), Quaternion.Euler (-90f, 0f, 0f));

			BattleManager.AreaEffect burningArea = new BattleManager.AreaEffect ();
			burningArea.associatedSpecEffect = burningFire;
			burningArea.duration = 3;
			burningArea.forceStop = true;
			burningArea.effect = new Effect ();
			burningArea.effect.duration = 10;
			burningArea.effect.damageOnTurn = 10;
			burningArea.effect.name = "Burning";
			BattleManager.instance.AddAreaEffect (burningArea, cellToAttack);
		}
		// The attack waits for BouncingShot to finish, so the end-of-action timing starts only
		// after the bounce.
		if (currentWeapon.id == 20 && anyoneHit > 0) {
			Cell targetCell = cellToAttack;
			yield return StartCoroutine (BouncingShot (targetCell));
		}
		// On a 30% Maniac roll against a dead target, the shooter heals 3 to 5, since the int
		// Random.Range excludes 6.
		if (charact.traits.Contains(Trait.Maniac) && UnityEngine.Random.Range (0f, 100f) < 30f && cellToAttack.unit) {
			if(cellToAttack.unit.isDead){
				OnHeal (Random.Range (3, 6));
				Instantiate (effectsGos [34], tr.position, Quaternion.Euler (-90f, 0f, 0f));
			}
		}

		//For mods
		if (currentWeapon.id >= Character.weaponsData.Length) {
			// Mod weapon ids follow the built-in ones: customWeapons index k matches id
			// weaponsData.Length + k and the same name. With N built-ins, id N + 2 is index 2. If
			// nothing matches, modID stays 0.
			int modID = 0;
			for (int j = 0; j < ModImplementationManager.instance.mods.Count; j++) {
				for (int k = 0; k < ModImplementationManager.instance.mods [j].customWeapons.Count; k++) {
					if (ModImplementationManager.instance.mods [j].customWeapons [k].name == currentWeapon.name && k + Character.weaponsData.Length == currentWeapon.id) {
						modID = j;
					}
				}
			}
			// The weapsIsExp, weapExpRadiuses, weapIsAddEff and weapEffects arrays are all indexed
			// by the same offset, id − weaponsData.Length.
			if (ModImplementationManager.instance.mods [modID].weapsIsExp [currentWeapon.id - Character.weaponsData.Length] && anyoneHit > 0) {
				AddExplosionDamage (cellToAttack, (int)(damageAdd * 0.5f), ModImplementationManager.instance.mods [modID].weapExpRadiuses [currentWeapon.id - Character.weaponsData.Length]);
			}
			if (ModImplementationManager.instance.mods [modID].weapIsAddEff [currentWeapon.id - Character.weaponsData.Length] && anyoneHit > 0 && cellToAttack.unit != null && !cellToAttack.unit.isDead) {
				cellToAttack.unit.AddEffect (ModImplementationManager.instance.mods [modID].weapEffects [currentWeapon.id - Character.weaponsData.Length]);
			}
		}

		// Waits are divided by gameSpeed, so at speed 2 these three pauses take 0.9 s instead of
		// 1.8 s.
		yield return new WaitForSeconds (0.5f / GameManager.instance.gameSpeed);
		BattleManager.instance.FreeCamera ();
		yield return new WaitForSeconds (0.5f / GameManager.instance.gameSpeed);
		// Action points are spent only now, after all damage, and clamped at 0; 1 point left with
		// turnsNeed 2 gives 0.
		currentTurns = Mathf.Max (0, currentTurns - currentWeapon.turnsNeed);

		yield return new WaitForSeconds (0.8f / GameManager.instance.gameSpeed);

		// An extra pause runs when the cell no longer holds a unit.
		if (cellToAttack.unit == null) {
			yield return new WaitForSeconds (0.8f / GameManager.instance.gameSpeed);
		}
		// Cleared before EndAction; every read of cellToAttack in this method comes before this
		// line.
		cellToAttack = null;

		// Impulsive has a 15% chance to refund one action point, applied after the spend above.
		if (charact.traits.Contains(Trait.Impulsive)  && UnityEngine.Random.Range (0f, 100f) < 15f) {
			currentTurns += 1;
			Instantiate (effectsGos [33], tr.position, Quaternion.Euler (-90f, 0f, 0f));
			InterfaceManager.instance.effectAppliedPopup.Add (charact.name+" gained bonus action point!", Color.red, 1f);
		}

		// Only slot 0 of currentAmmos is checked, and weapon ids 13 and 25 never show the
		// out-of-ammo popup.
		if (currentAmmos [0] == 0 && currentWeapon.id != 13 && currentWeapon.id != 25) {
			switch (Localization.language) {
			case "English":
				InterfaceManager.instance.effectAppliedPopup.Add (charact.name + " is out of ammo!", Color.red, 2f);
				break;
			case "Russian":
				InterfaceManager.instance.effectAppliedPopup.Add (charact.name + " без патронов!", Color.red, 2f);
				break;
			case "Chinese":
				InterfaceManager.instance.effectAppliedPopup.Add (charact.name + " 士兵没有弹药!", Color.red, 2f);
				break;
			case "French":
				InterfaceManager.instance.effectAppliedPopup.Add (charact.name + " est à court de munitions!", Color.red, 2f);
				break;
			case "German":
				InterfaceManager.instance.effectAppliedPopup.Add (charact.name + " hat keine Munition mehr!", Color.red, 2f);
				break;
			case "Spanish":
				InterfaceManager.instance.effectAppliedPopup.Add (charact.name + " está sin munición!", Color.red, 2f);
				break;
			}
		}
		// EndAction comes after action points, traits and popups are settled; the final wait runs
		// after it.
		BattleManager.instance.EndAction ();
		yield return new WaitForSeconds (1f / GameManager.instance.gameSpeed);
	}
}
