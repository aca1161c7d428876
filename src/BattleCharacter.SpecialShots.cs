/*
 * Special attacks for a battle character: an aimed shot with a flat accuracy bonus, a rage-costing
 * furious attack, a cyborg calculated shot, a chain of ricochets and area explosion damage.
 * AimedShoot runs its whole attack itself. It rolls hit and dodge, spawns Projectile objects,
 * waits until damageCompleted becomes true, then applies crits, trait multipliers, per-hit damage
 * and weapon-specific side effects before calling BattleManager.EndAction. FuriousAttack and
 * CalculatedShot only spend resource and hand over to Shoot. AimedShoot calls BouncingShot for
 * weapon 20 and AddExplosionDamage for weapons 6 and 21 and for exploding mod weapons, and both
 * reuse its currentWeapon and damageCompleted state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BattleCharacter : BattleUnit
{
	// Token: 0x06000259 RID: 601 RVA: 0x0000C460 File Offset: 0x0000A660
	private IEnumerator AimedShoot()
	{
		// Aimed shots get a flat +30 on top of the normal accuracy. Every roll below is
		// Range(0,100) < hitChance, so a total of 100 or more always hits.
		float hitChance = this.GetAccuracy(this.cellToAttack);
		hitChance += 30f;
		this.anim.SetTrigger("attack");
		this.anim.SetBool("AttackPrepare", false);
		this.LookAt(this.cellToAttack);
		// Nothing in this method sets the flag back to true, yet the loop after the volley polls
		// it, so the coroutine cannot move past the volley until the flag is set elsewhere.
		this.damageCompleted = false;
		// The target's animator is cached before the volley; it gets the Damage trigger later if
		// at least one projectile hit.
		Animator targetAnimator = this.cellToAttack.unit.anim;
		// Control is taken away for the whole attack, and the method ends by calling
		// BattleManager.EndAction.
		BattleManager.instance.haveControl = false;
		// VOICE
			if (InterfaceManager.instance.charVoices)
			{
				// Body types 0 to 3 pick a voice pool, and any other value plays nothing.
				// Mathf.Repeat wraps the voice index to the pool size (10, 4 or 2). For example,
				// voice 13 with the first pool reads entry Repeat(13, 10) = 3. The integer
				// Random.Range excludes its upper bound, so any clip in the pool can play.
				switch (this.charact.bodyType)
				{
				case 0:
					this.voiceSource.PlayOneShot(this.voices[(int)UnityEngine.Mathf.Repeat(this.charact.voice, 10f)].attackSounds[UnityEngine.Random.Range(0, this.voices[(int)UnityEngine.Mathf.Repeat(this.charact.voice, 10f)].attackSounds.Length)]);
					break;
				case 1:
					this.voiceSource.PlayOneShot(this.voicesFemale[(int)UnityEngine.Mathf.Repeat(this.charact.voice, 4f)].attackSounds[UnityEngine.Random.Range(0, this.voicesFemale[(int)UnityEngine.Mathf.Repeat(this.charact.voice, 4f)].attackSounds.Length)]);
					break;
				case 2:
					this.voiceSource.PlayOneShot(this.voicesAlien[(int)UnityEngine.Mathf.Repeat(this.charact.voice, 2f)].attackSounds[UnityEngine.Random.Range(0, this.voicesAlien[(int)UnityEngine.Mathf.Repeat(this.charact.voice, 2f)].attackSounds.Length)]);
					break;
				case 3:
					this.voiceSource.PlayOneShot(this.robotVoice.attackSounds[UnityEngine.Random.Range(0, this.robotVoice.attackSounds.Length)]);
					break;
				}
			}
		// VOICE
		yield return new WaitForSeconds(0.1f);
		this.muzzles[this.currentWeapon.muzzleNumber].Play();
		int anyoneHit = 0;
		bool oneHit = false;
		bool oneDodged = false;
		// Single-sound weapons play their sound once and roll hit and dodge once, so every
		// projectile in the volley shares the same outcome. A stunned target can never dodge.
		if (this.currentWeapon.oneSound)
		{
			// SOUND
			if (this.currentWeapon.id < Character.weaponsData.Length)
			{
				this.source.PlayOneShot(this.weaponSounds[this.currentWeapon.id]);
			}
			oneHit = (UnityEngine.Random.Range(0f, 100f) < hitChance);
			oneDodged = (UnityEngine.Random.Range(0f, 100f) < this.cellToAttack.unit.dodgeChance && !this.cellToAttack.unit.isStunned);
		}
		// Each projectile is rolled and spawned on its own, with a projectilesCooldown pause at
		// the end of each pass.
		for (int i = 0; i < this.currentWeapon.projectilesAmount; i++)
		{
			bool isHit;
			bool isDodged;
			if (this.currentWeapon.oneSound)
			{
				isHit = oneHit;
				isDodged = oneDodged;
			}
			else
			{
				// Without oneSound each projectile gets independent rolls, so a volley can mix
				// hits, misses and dodges.
				isHit = (UnityEngine.Random.Range(0f, 100f) < hitChance);
				isDodged = (UnityEngine.Random.Range(0f, 100f) < this.cellToAttack.unit.dodgeChance && !this.cellToAttack.unit.isStunned);
			}
			GameObject newBullet = UnityEngine.Object.Instantiate<GameObject>(this.bullets[this.currentWeapon.bulletNumber], this.muzzles[this.currentWeapon.muzzleNumber].transform.position, this.muzzles[this.currentWeapon.muzzleNumber].transform.rotation);
			if (!this.currentWeapon.oneSound && this.currentWeapon.id < Character.weaponsData.Length)
			{
				// SOUND
				this.source.PlayOneShot(this.weaponSounds[this.currentWeapon.id]);
			}
			// A projectile counts only if it hit and was not dodged. It then flies at a point 1.5
			// units above the target cell, and anyoneHit counts it for the per-hit damage loop
			// further down.
			if (isHit && !isDodged)
			{
				newBullet.transform.LookAt(this.cellToAttack.worldPosition + new Vector3(0f, 1.5f, 0f));
				Projectile projectile = newBullet.GetComponent<Projectile>();
				projectile.isHit = true;
				projectile.parent = this;
				projectile.targetHit = this.cellToAttack.unit;
				anyoneHit++;
			}
			else
			{
				// A miss aims at the same point shifted by up to 2 units on each axis, so the
				// bullet visibly passes the target.
				newBullet.transform.LookAt(this.cellToAttack.worldPosition + new Vector3(0f, 1.5f, 0f) + new Vector3(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-2f, 2f)));
				Projectile projectile = newBullet.GetComponent<Projectile>();
				projectile.isHit = false;
				projectile.parent = this;
				projectile.targetHit = this.cellToAttack.unit;
				// For single-sound weapons the Dodged or Missed message is shown only for the
				// first projectile, because all projectiles share one roll.
				if (!this.currentWeapon.oneSound || i == 0)
				{
					if (isDodged)
					{
						switch (Localization.language)
						{
						case "English":
							this.cellToAttack.unit.hudMessage.Add("Dodged!", Color.white, 0f);
							break;
						case "Russian":
							this.cellToAttack.unit.hudMessage.Add("Уклонился!", Color.white, 0f);
							break;
						case "French":
							this.cellToAttack.unit.hudMessage.Add("esquivé!", Color.white, 0f);
							break;
						case "German":
							this.cellToAttack.unit.hudMessage.Add("ausgewichen!", Color.white, 0f);
							break;
						case "Chinese":
							this.cellToAttack.unit.hudMessage.Add("回避!", Color.white, 0f);
							break;
						case "Spanish":
							this.cellToAttack.unit.hudMessage.Add("esquivado!", Color.white, 0f);
							break;
						}
						this.cellToAttack.unit.anim.SetTrigger("Dodge");
						// DontRequireReceiver lets targets without a ChangeState handler take this
						// message without an error.
						this.cellToAttack.unit.SendMessage("ChangeState", EnemyAi.EnemyState.Aggressive, SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						switch (Localization.language)
						{
						case "English":
							this.cellToAttack.unit.hudMessage.Add("Missed!", Color.white, 0f);
							break;
						case "Russian":
							this.cellToAttack.unit.hudMessage.Add("Промах!", Color.white, 0f);
							break;
						case "French":
							this.cellToAttack.unit.hudMessage.Add("manqué!", Color.white, 0f);
							break;
						case "German":
							this.cellToAttack.unit.hudMessage.Add("verpasst!", Color.white, 0f);
							break;
						case "Chinese":
							this.cellToAttack.unit.hudMessage.Add("错过!", Color.white, 0f);
							break;
						case "Spanish":
							this.cellToAttack.unit.hudMessage.Add("perdido!", Color.white, 0f);
							break;
						}
						this.cellToAttack.unit.SendMessage("ChangeState", EnemyAi.EnemyState.Aggressive, SendMessageOptions.DontRequireReceiver);
					}
				}
				// A missed projectile has a 50% chance to be given the cover object between target
				// and shooter, but only when that cover cell has one.
				Cell coverCell = BattleManager.instance.CoverFrom(this.cellToAttack, this.currentCell);
				if (coverCell.cover != Cover.None && UnityEngine.Random.Range(0f, 100f) < 50f)
				{
					CellGo cellGo = BattleManager.instance.cellsGos[coverCell.x, coverCell.y];
					if (cellGo.coverToDestroy != null)
					{
						projectile.coverToDestroy = cellGo;
					}
				}
			}
			// Weapon 16 pierces. The bullet flies straight with isHit false, anyoneHit is reset to
			// 0 after every projectile, and damage is applied here instead. Because of that, the
			// crit, per-hit damage and on-hit effects further down are skipped for this weapon.
			if (this.currentWeapon.id == 16)
			{
				newBullet.transform.LookAt(this.cellToAttack.worldPosition + new Vector3(0f, 1.5f, 0f));
				Projectile projectile = newBullet.GetComponent<Projectile>();
				projectile.isHit = false;
				projectile.parent = this;
				anyoneHit = 0;
				// Points 1 to 99 units along the direction from the shooter to the target are
				// sampled. Each enemy or neutral target within 1.5 units of any sample is
				// collected once. For example, a unit lying 10 units along that line matches at j
				// = 10.
				Vector3 fireDirection = (this.cellToAttack.worldPosition - this.tr.position).normalized;
				List<BattleUnit> piercedUnits = new List<BattleUnit>();
				for (int j = 1; j < 100; j++)
				{
					for (int k = 0; k < BattleManager.instance.stageEnemies.Count; k++)
					{
						if (Vector3.Distance(this.tr.position + fireDirection * j, BattleManager.instance.stageEnemies[k].tr.position) < 1.5f && !piercedUnits.Contains(BattleManager.instance.stageEnemies[k]))
						{
							piercedUnits.Add(BattleManager.instance.stageEnemies[k]);
						}
					}
					for (int l = 0; l < BattleManager.instance.neutralTargets.Count; l++)
					{
						if (Vector3.Distance(this.tr.position + fireDirection * j, BattleManager.instance.neutralTargets[l].transform.position) < 1.5f && !piercedUnits.Contains(BattleManager.instance.neutralTargets[l]))
						{
							piercedUnits.Add(BattleManager.instance.neutralTargets[l]);
						}
					}
				}
				for (int m = 0; m < piercedUnits.Count; m++)
				{
					// Pierced units take plain base damage plus damageBonus, with no crit or trait
					// multipliers.
					piercedUnits[m].Damage(this.currentWeapon.basicDamage + this.damageBonus, this);
				}
			}
			yield return new WaitForSeconds(this.currentWeapon.projectilesCooldown);
		}
		// The coroutine polls every 0.05 s, and the whole post-hit sequence depends on
		// damageCompleted becoming true.
		while (!this.damageCompleted)
		{
			yield return new WaitForSeconds(0.05f);
		}
		if (anyoneHit > 0)
		{
			targetAnimator.SetTrigger("Damage");
			if (this.charact.playerClass == PlayerClass.Assault)
			{
				// Assaults regain 25 resource scaled by resourceRestoreKoef, truncated and capped
				// at maxResource. For example, 40 + 25 * 1.2 = 70.
				this.currentResource = Mathf.Min(this.maxResource, (int)((float)this.currentResource + 25f * this.resourceRestoreKoef));
			}
			if (this.charact.playerClass == PlayerClass.Custom)
			{
				int modNumber = 0;
				int classNumber = 0;
				if (this.charact.playerClass == PlayerClass.Custom)
				{
					for (int n = 0; n < ModImplementationManager.instance.mods.Count; n++)
					{
						if (ModImplementationManager.instance.mods[n].name == this.charact.modNameForClass)
						{
							for (int c = 0; c < ModImplementationManager.instance.mods[n].playerClasses.Count; c++)
							{
								if (ModImplementationManager.instance.mods[n].playerClasses[c].name == this.charact.classNameForClass)
								{
									modNumber = n;
									classNumber = c;
								}
							}
						}
					}
				}
				ModData.PlayerClassData playerClassData = ModImplementationManager.instance.mods[modNumber].playerClasses[classNumber];
				int resourceType = playerClassData.resourceType;
				// Only custom classes with resourceType 2 get the Assault-style refill on hit.
				if (resourceType == 2)
				{
					this.currentResource = Mathf.Min(this.maxResource, (int)((float)this.currentResource + 25f * this.resourceRestoreKoef));
				}
			}
			// Weapon 17 restores a flat 10 resource on a hit, capped at maxResource.
			if (this.currentWeapon.id == 17)
			{
				this.currentResource = Mathf.Min(this.maxResource, this.currentResource + 10);
			}
			// Both chances are percentages rolled against Range(0,100). Spirit increase lasts 2
			// turns and gives +15 accuracy and +4 damage.
			if (UnityEngine.Random.Range(0f, 100f) < this.spiritIncrChance)
			{
				Effect effect = new Effect
				{
					name = "Spirit increase",
					duration = 2,
					accuracyAdd = 15,
					damageAdd = 4
				};
				this.AddEffect(effect);
				UnityEngine.Object.Instantiate<GameObject>(this.effectsGos[33], this.tr.position, Quaternion.Euler(-90f, 0f, 0f));
			}
			if (UnityEngine.Random.Range(0f, 100f) < this.fireExplosionChance)
			{
				// Every enemy within 3.5 units of the target cell starts burning for 5 turns at 3
				// damage per turn. The glow is parented to the enemy so it follows them.
				for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++)
				{
					if (Vector3.Distance(BattleManager.instance.stageEnemies[i].tr.position, this.cellToAttack.worldPosition) <= 3.5f)
					{
						GameObject fireGlow = UnityEngine.Object.Instantiate<GameObject>(this.effectsGos[21], BattleManager.instance.stageEnemies[i].tr.position + new Vector3(0f, 1.2f, 0f), Quaternion.Euler(-90f, 0f, 0f));
						fireGlow.transform.parent = BattleManager.instance.stageEnemies[i].tr;
						Effect burning = new Effect
						{
							duration = 5,
							damageOnTurn = 3,
							name = "Burning"
						};
						BattleManager.instance.stageEnemies[i].AddEffect(burning);
					}
				}
			}
		}
		int damage = this.currentWeapon.basicDamage + this.damageBonus;
		// Crit
		if (UnityEngine.Random.Range(0f, 100f) < this.critChance + 25f && anyoneHit > 0)
		{
			if (UnityEngine.Random.Range(0f, 100f) < this.tripleDamageChance)
			{
				damage = (int)((float)damage * 2.5f);
			}
			else
			{
				damage = (int)((float)damage * 1.5f);
			}
			switch (Localization.language)
			{
			case "English":
				this.cellToAttack.unit.hudMessage.Add("CRITICAL!", Color.yellow, 0f);
				break;
			case "Russian":
				this.cellToAttack.unit.hudMessage.Add("КРИТ!", Color.yellow, 0f);
				break;
			case "Chinese":
				this.cellToAttack.unit.hudMessage.Add("危急!", Color.yellow, 0f);
				break;
			case "French":
				this.cellToAttack.unit.hudMessage.Add("critique!", Color.yellow, 0f);
				break;
			case "German":
				this.cellToAttack.unit.hudMessage.Add("kritisch!", Color.yellow, 0f);
				break;
			case "Spanish":
				this.cellToAttack.unit.hudMessage.Add("crítico!", Color.yellow, 0f);
				break;
			}
		}
		// TRAIT AND SPEC. START DAMAGE
		if (this.charact.traits.Contains(Trait.ShotgunMaster) && (this.currentWeapon.id == 7 || this.currentWeapon.id == 8 || this.currentWeapon.id == 15 || this.currentWeapon.id == 19))
		{
			damage = (int)((float)damage * 1.15f);
		}
		if (this.charact.traits.Contains(Trait.RifleMaster) && (this.currentWeapon.id == 3 || this.currentWeapon.id == 4 || this.currentWeapon.id == 5 || this.currentWeapon.id == 23))
		{
			damage = (int)((float)damage * 1.15f);
		}
		if (this.charact.traits.Contains(Trait.PistolMaster) && (this.currentWeapon.id == 0 || this.currentWeapon.id == 1 || this.currentWeapon.id == 2 || this.currentWeapon.id == 14))
		{
			damage = (int)((float)damage * 1.15f);
		}
		if (this.charact.traits.Contains(Trait.HeavyMaster) && (this.currentWeapon.id == 18 || this.currentWeapon.id == 20 || this.currentWeapon.id == 21 || this.currentWeapon.id == 22))
		{
			damage = (int)((float)damage * 1.15f);
		}
		// ADD DMG EVERYTHING ELSE
		// Robot Killer
		if (this.charact.traits.Contains(Trait.RobotKiller) && !this.cellToAttack.unit.isNeutral)
		{
			EnemyAi enemyAi = (EnemyAi)this.cellToAttack.unit;
			if (enemyAi != null && enemyAi.enemyMindType == EnemyAi.EnemyMindType.Robot)
			{
				damage = (int)((float)damage * 1.15f);
			}
		}
		// Swarm Killer
		if (this.charact.traits.Contains(Trait.SwarmKiller) && !this.cellToAttack.unit.isNeutral)
		{
			EnemyAi enemyAi = (EnemyAi)this.cellToAttack.unit;
			if (enemyAi != null && enemyAi.enemyMindType == EnemyAi.EnemyMindType.Swarm)
			{
				damage = (int)((float)damage * 1.15f);
			}
		}
		// FINISH DAMAGE
		for (int i = 0; i < anyoneHit; i++)
		{
			if (cellToAttack.unit)
			{
				// Armor-piercing bullets strip 2 armor per hit, never going below 0, before the
				// damage lands.
				if (this.cellToAttack.unit.armor > 0 && this.ArmorPiercingBullets)
				{
					this.cellToAttack.unit.armor = Mathf.Max(0, this.cellToAttack.unit.armor - 2);
					switch (Localization.language)
					{
					case "English":
						this.cellToAttack.unit.hudMessage.Add("armor broken!", Color.white, 0f);
						break;
					case "Russian":
						this.cellToAttack.unit.hudMessage.Add("броня сломана!", Color.white, 0f);
						break;
					case "Chinese":
						this.cellToAttack.unit.hudMessage.Add("盔甲坏了!", Color.white, 0f);
						break;
					case "French":
						this.cellToAttack.unit.hudMessage.Add("armure brisée!", Color.white, 0f);
						break;
					case "German":
						this.cellToAttack.unit.hudMessage.Add("Panzerung gebrochen!", Color.white, 0f);
						break;
					case "Spanish":
						this.cellToAttack.unit.hudMessage.Add("la armadura está rota!", Color.white, 0f);
						break;
					}
				}
				// DAMAGING
				cellToAttack.unit.Damage(damage, this);
				// The unit is checked again after Damage, since Damage may have removed it. Psi
				// pressure is half the per-hit damage.
				if (this.isPsiTranslating && this.cellToAttack.unit != null)
				{
					this.cellToAttack.unit.PsiPressure((int)((float)damage * 0.5f));
				}
			}
		}
		// Explosions deal half the finished damage to everything in the radius, including the main
		// target again. For example, 20 damage gives 10 within 3.5 units (weapon 6) or within 7
		// units (weapon 21).
		if (this.currentWeapon.id == 6 && anyoneHit > 0)
		{
			AddExplosionDamage(this.cellToAttack, (int)((float)damage * 0.5f), 3.5f);
		}
		if (this.currentWeapon.id == 21 && anyoneHit > 0)
		{
		    AddExplosionDamage(this.cellToAttack, (int)((float)damage * 0.5f), 7f);
		}
		if (this.currentWeapon.id == 12 && anyoneHit > 0 && this.cellToAttack.unit != null)
		{
		    GameObject freezeGlow = UnityEngine.Object.Instantiate<GameObject>(this.effectsGos[32], this.cellToAttack.worldPosition + new Vector3(0f, 1f, 0f), Quaternion.identity);
			freezeGlow.transform.parent = this.cellToAttack.unit.transform;
		    Effect freeze = new Effect
		    {
		        name = "Freeze",
		        duration = 1,
		        speedAdd = -Mathf.Min(anyoneHit, this.cellToAttack.unit.movementSpeed - 1),
		        associatedSpecEffect = freezeGlow
		    };
		    this.cellToAttack.unit.AddEffect(freeze);
		}
		// With weapon 19 there is a 50% chance the target cell becomes a burning area for 3 turns,
		// and its inner effect burns for 10 turns at 10 per turn.
		if (this.currentWeapon.id == 19 && anyoneHit > 0 && UnityEngine.Random.Range(0f, 100f) < 50f)
		{
			GameObject burningFire = UnityEngine.Object.Instantiate<GameObject>(effectsGos[21], this.cellToAttack.worldPosition + new UnityEngine.Vector3(0f, 0.2f, 0f), Quaternion.Euler(-90f, 0f, 0f));
		    BattleManager.AreaEffect burningArea = new BattleManager.AreaEffect
		    {
			    associatedSpecEffect = burningFire,
			    duration = 3,
			    forceStop = true,
			    effect = new Effect
		    	{
			    	duration = 10,
			    	damageOnTurn = 10,
			    	name = "Burning"
		    	}
		    };
		    BattleManager.instance.AddAreaEffect(burningArea, this.cellToAttack);
		}
		// Bouncing Shot
		if (currentWeapon.id == 20 && anyoneHit > 0)
		{
			// The bounces are awaited so the turn cannot end before every ricochet has resolved.
			yield return StartCoroutine(BouncingShot(this.cellToAttack));
		}
		// Mods
		if (this.currentWeapon.id >= Character.weaponsData.Length)
		{
			int modIndex = 0;
			for (int i = 0; i < ModImplementationManager.instance.mods.Count; i++)
			{
				for (int j = 0; j < ModImplementationManager.instance.mods[i].customWeapons.Count; j++)
				{
					if (ModImplementationManager.instance.mods[i].customWeapons[j].name == this.currentWeapon.name && j + Character.weaponsData.Length == this.currentWeapon.id)
					{
						modIndex = i;
					}
				}
			}
			if (ModImplementationManager.instance.mods[modIndex].weapsIsExp[this.currentWeapon.id - Character.weaponsData.Length] && anyoneHit > 0)
			{
				AddExplosionDamage(this.cellToAttack, (int)((float)damage * 0.5f), ModImplementationManager.instance.mods[modIndex].weapExpRadiuses[this.currentWeapon.id - Character.weaponsData.Length]);
			}
			if (ModImplementationManager.instance.mods[modIndex].weapIsAddEff[this.currentWeapon.id - Character.weaponsData.Length] && anyoneHit > 0 && this.cellToAttack.unit != null && !this.cellToAttack.unit.isDead)
			{
				this.cellToAttack.unit.AddEffect(ModImplementationManager.instance.mods[modIndex].weapEffects[this.currentWeapon.id - Character.weaponsData.Length]);
			}
		}
		// Maniac
		if (this.charact.traits.Contains(Trait.Maniac) && UnityEngine.Random.Range(0f, 100f) < 30f && this.cellToAttack.unit && this.cellToAttack.unit.isDead)
		{
			this.OnHeal(UnityEngine.Random.Range(3, 6));
			UnityEngine.Object.Instantiate<GameObject>(this.effectsGos[34], this.tr.position, Quaternion.Euler(-90f, 0f, 0f));
		}
		// END
		yield return new WaitForSeconds(0.5f / GameManager.instance.gameSpeed);
		BattleManager.instance.FreeCamera();
		yield return new WaitForSeconds(0.5f / GameManager.instance.gameSpeed);
		// The weapon's action cost is spent only now, and currentTurns is clamped at 0.
		this.currentTurns = Mathf.Max(0, this.currentTurns - this.currentWeapon.turnsNeed);
		yield return new WaitForSeconds(0.8f / GameManager.instance.gameSpeed);
		// If the target is gone, an extra pause is added before the turn moves on.
		if (cellToAttack.unit == null)
		{
			yield return new WaitForSeconds(0.8f / GameManager.instance.gameSpeed);
		}
		cellToAttack = null;
		// Impulsive
		if (this.charact.traits.Contains(Trait.Impulsive) && UnityEngine.Random.Range(0f, 100f) < 15f)
		{
			this.currentTurns++;
			UnityEngine.Object.Instantiate<GameObject>(this.effectsGos[33], this.tr.position, Quaternion.Euler(-90f, 0f, 0f));
			InterfaceManager.instance.effectAppliedPopup.Add(this.charact.name + " gained bonus action point!", Color.red, 1f);
		}
		// Ammo?
		if (this.currentAmmos[0] == 0 && this.currentWeapon.id != 13 && this.currentWeapon.id != 25)
		{
			switch (Localization.language)
			{
			case "English":
				InterfaceManager.instance.effectAppliedPopup.Add(this.charact.name + " is out of ammo!", Color.red, 2f);
				break;
			case "Russian":
				InterfaceManager.instance.effectAppliedPopup.Add(this.charact.name + " без патронов!", Color.red, 2f);
				break;
			case "Chinese":
				InterfaceManager.instance.effectAppliedPopup.Add(this.charact.name + " 士兵没有弹药!", Color.red, 2f);
				break;
			case "French":
				InterfaceManager.instance.effectAppliedPopup.Add(this.charact.name + " est à court de munitions!", Color.red, 2f);
				break;
			case "German":
				InterfaceManager.instance.effectAppliedPopup.Add(this.charact.name + " hat keine Munition mehr!", Color.red, 2f);
				break;
			case "Spanish":
				InterfaceManager.instance.effectAppliedPopup.Add(this.charact.name + " está sin munición!", Color.red, 2f);
				break;
			}
		}
		// The action is closed before the final one-second pause.
		BattleManager.instance.EndAction();
		yield return new WaitForSeconds(1f / GameManager.instance.gameSpeed);
		yield break;
	}

	/// <summary>
	/// A normal shot at cellToAttack with its damage raised to 150%. It costs 50 rage scaled by
	/// focusRequirementsKoef, the amount ChooseAction asks for.
	/// </summary>
	private IEnumerator FuriousAttack()
	{
		// The cost is truncated to int. For example, focusRequirementsKoef 0.8 costs 40. This
		// method does not check that enough resource is available.
		this.currentResource -= (int)(50f * this.focusRequirementsKoef);
		yield return StartCoroutine(this.Shoot(0f, 0f, 1.5f));
	}

	/// <summary>
	/// A shot at cellToAttack with the accuracy bonus of the cyborg's aimed-shot improvement (20, 30
	/// or 40 for levels 1 to 3, as the action panel shows it) and +15 crit chance. It costs a fixed
	/// 25 energy.
	/// </summary>
	private IEnumerator CalculatedShot()
	{
		float accuracyBonus = 0f;
		// Any aimed level other than 1 to 3, including 0, leaves the accuracy bonus at 0.
		switch (CyborgCreatorManager.instance.aimed)
		{
		case 1:
			accuracyBonus = 20f;
			break;
		case 2:
			accuracyBonus = 30f;
			break;
		case 3:
			accuracyBonus = 40f;
			break;
		}
		// The fixed 25 energy is deducted before the shot, whatever the outcome.
		this.currentResource -= 25;
		yield return StartCoroutine(this.Shoot(accuracyBonus, 15f, 1f));
	}
	
	// Token: 0x0600025A RID: 602 RVA: 0x0000C476 File Offset: 0x0000A676
	public IEnumerator BouncingShot(Cell cell)
	{
		// Ricochets use base damage plus damageBonus only, with no crit or trait multipliers.
		int damage = this.currentWeapon.basicDamage + this.damageBonus;
		// The integer Range excludes its upper bound, so there are 2 or 3 bounces.
		int bounces = UnityEngine.Random.Range(2, 4);
		List<Cell> bounced = new List<Cell>();
		// The starting cell is seeded into the list so the first target is never chosen again.
		bounced.Add(cell);
		while (bounces > 0)
		{
			bounces--;
			List<BattleUnit> enemiesInRange = new List<BattleUnit>();
			for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++)
			{
				// Candidates are enemies and neutral targets within 14 units of the last bounced
				// cell whose own cell has not been bounced yet.
				if (Vector3.Distance(bounced[bounced.Count - 1].worldPosition, BattleManager.instance.stageEnemies[i].transform.position) <= 14f && !bounced.Contains(BattleManager.instance.stageEnemies[i].currentCell))
				{
					enemiesInRange.Add(BattleManager.instance.stageEnemies[i]);
				}
			}
			for (int j = 0; j < BattleManager.instance.neutralTargets.Count; j++)
			{
				if (Vector3.Distance(bounced[bounced.Count - 1].worldPosition, BattleManager.instance.neutralTargets[j].transform.position) <= 14f && !bounced.Contains(BattleManager.instance.neutralTargets[j].currentCell))
				{
					enemiesInRange.Add(BattleManager.instance.neutralTargets[j]);
				}
			}
			if (enemiesInRange.Count > 0)
			{
				float minDistance = 999f;
				int nearestIndex = -1;
				// Because the test is <=, the later entry wins a tie. Every candidate is within 14
				// units, so 999 is always beaten and nearestIndex is always set.
				for (int k = 0; k < enemiesInRange.Count; k++)
				{
					if (Vector3.Distance(bounced[bounced.Count - 1].worldPosition, enemiesInRange[k].transform.position) <= minDistance)
					{
						minDistance = Vector3.Distance(bounced[bounced.Count - 1].worldPosition, enemiesInRange[k].transform.position);
						nearestIndex = k;
					}
				}
				// The new cell is added before spawning, so the bullet appears 1.2 units above the
				// chosen target's own cell and is aimed at that target.
				bounced.Add(enemiesInRange[nearestIndex].currentCell);
				GameObject newBullet = UnityEngine.Object.Instantiate<GameObject>(this.bullets[this.currentWeapon.bulletNumber], bounced[bounced.Count - 1].worldPosition + new Vector3(0f, 1.2f, 0f), this.muzzles[this.currentWeapon.muzzleNumber].transform.rotation);
				newBullet.transform.LookAt(enemiesInRange[nearestIndex].transform.position + new Vector3(0f, 1.5f, 0f));
				Projectile projectile = newBullet.GetComponent<Projectile>();
				projectile.isHit = true;
				projectile.parent = this;
				projectile.targetHit = enemiesInRange[nearestIndex];
				// Each bounce clears the flag and waits for the projectile before dealing damage
				// directly.
				this.damageCompleted = false;
				while (!this.damageCompleted)
				{
					yield return new WaitForSeconds(0.05f);
				}
				enemiesInRange[nearestIndex].Damage(damage, this);
			}
			else
			{
				// With no candidate left, the chain ends early.
				bounces = 0;
			}
		}
		// Every cell in the chain, including the first, may stun its unit for 1 turn. The base
		// chance is 15%, and robots get a second 50% roll, so they are stunned 57.5% of the time.
		for (int l = 0; l < bounced.Count; l++)
		{
			if (bounced[l].unit)
			{
				bool isRobot = false;
				if (!bounced[l].unit.isNeutral)
				{
					EnemyAi enemyAi = (EnemyAi)bounced[l].unit;
					isRobot = (enemyAi.enemyMindType == EnemyAi.EnemyMindType.Robot);
				}
				if (UnityEngine.Random.Range(0f, 100f) < 15f || (isRobot && UnityEngine.Random.Range(0f, 100f) < 50f))
				{
					Effect stun = new Effect
					{
						name = "Stun",
						duration = 1,
						stun = true
					};
					if (bounced[l].unit)
					{
						bounced[l].unit.AddEffect(stun);
					}
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Explosion of a weapon, grenade or rocket, as in BlackHoleExplosion: every enemy and neutral
	/// target whose cell is within radius world units of the centre cell takes the damage from
	/// this unit, and destructible cover strictly inside the radius is destroyed. Allies are not hit.
	/// </summary>
	public void AddExplosionDamage(Cell center, int damage, float radius)
	{
		List<BattleUnit> unitsInRadius = new List<BattleUnit>();
		// Distance is measured from each unit's current cell, not from its transform.
		for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++)
		{
			if (Vector3.Distance(BattleManager.instance.stageEnemies[i].currentCell.worldPosition, center.worldPosition) <= radius)
			{
				unitsInRadius.Add(BattleManager.instance.stageEnemies[i]);
			}
		}
		for (int j = 0; j < BattleManager.instance.neutralTargets.Count; j++)
		{
			if (Vector3.Distance(BattleManager.instance.neutralTargets[j].currentCell.worldPosition, center.worldPosition) <= radius)
			{
				unitsInRadius.Add(BattleManager.instance.neutralTargets[j]);
			}
		}
		// Units are collected first, since Damage may remove them from the lists above.
		for (int k = 0; k < unitsInRadius.Count; k++)
		{
			unitsInRadius[k].Damage(damage, this);
		}
		// The whole cell grid is scanned. Cover uses a strict < radius test, while units use <=.
		for (int x = 0; x < BattleManager.instance.cellsGos.GetLength(0); x++)
		{
			for (int y = 0; y < BattleManager.instance.cellsGos.GetLength(1); y++)
			{
				if (Vector3.Distance(center.worldPosition, BattleManager.instance.cellsGos[x, y].transform.position) < radius && BattleManager.instance.cellsGos[x, y].coverToDestroy != null)
				{
					BattleManager.instance.cellsGos[x, y].coverToDestroy.Death();
				}
			}
		}
	}
}
