/*
 * Coroutines that carry out a battle character's thrown and hand-used abilities: eight
 * grenade-style throws at a target cell, three actions on the unit held in chosenToHeal, and two
 * drones that attach to that unit. Most throws follow one order: clear the chosen action, face the
 * target, spend turns and currentResource, set BattleManager.instance.haveControl to false, play
 * the throw animation, fly a projectile frame by frame until it is near the cell, then spawn an
 * impact object from effectsGos and apply effects to nearby enemies or register an area effect.
 * They then give control back and call EndAction. The chosenToHeal coroutines need that field set
 * before they start; they clear it before ending, and BattleManager.EndAction is their last call.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class BattleCharacter : BattleUnit
{
	/// <summary>
	/// Throws a stun grenade that costs 50 resource and uses up all remaining turns. Each enemy
	/// whose cell lies within 3.7 world units of the target gets its own 80% roll. On success it
	/// gets a one-turn stun Effect with an attached particle object; on failure it only gets a red
	/// message.
	/// </summary>
	public IEnumerator ThrowStunGrenade(Cell throwTarget)
	{
		ClearChosenAction();
		LookAt(throwTarget);
		// Setting the count to zero spends every remaining turn for this action, whereas
		// ThrowScanner takes only one.
		currentTurns = 0;
		currentResource -= 50;
		// Blocks player input while the throw plays out; it is set back to true just before
		// EndAction at the end.
		BattleManager.instance.haveControl = false;
		anim.SetTrigger("Throw");
		// The one-second delay lets the throw animation reach the release point before the
		// projectile appears.
		yield return new WaitForSeconds(1f);
		GameObject grenade = Object.Instantiate(effectsGos[0], currentCell.worldPosition + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
		float dist = Vector3.Distance(grenade.transform.position, throwTarget.worldPosition);
		Vector3 startPos = grenade.transform.position;
		float heightMinus = 3f;
		// The arc's starting lift is half the distance between the spawn point (1.5 above the
		// thrower's cell) and the target. For example, a 10-unit throw starts with startheight 5.
		float startheight = dist * 0.5f;
		// Runs once per frame until the projectile is within 0.3 units of the target cell's world
		// position.
		while (Vector3.Distance(grenade.transform.position, throwTarget.worldPosition) > 0.3f)
		{
			// MoveTowards pulls the projectile toward the target at 14 units per second in 3D.
			Vector3 horizontalPos = Vector3.MoveTowards(grenade.transform.position, throwTarget.worldPosition, 14f * Time.deltaTime);
			// Lift shrinks by 3 per second, and Abs keeps it from going negative. At 60 fps with a
			// start of 5, the first frame gives about 4.95.
			startheight = Mathf.Abs(startheight - heightMinus * Time.deltaTime);
			// The lift is scaled by deltaTime, so one frame adds only about 4.95 × 0.0167 ≈ 0.08
			// units upward. Because the next frame starts from this raised position, the rise
			// builds up while MoveTowards keeps drawing the projectile down toward the target.
			grenade.transform.position = horizontalPos + new Vector3(0f, startheight, 0f) * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.2f);
		Object.Destroy(grenade);
		// Impact effect spawned half a unit above the target cell.
		Object.Instantiate(effectsGos[10], throwTarget.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
		for (int x = 0; x < BattleManager.instance.stageEnemies.Count; x++)
		{
			// The distance is measured between cell world positions, not unit transforms.
			if (Vector3.Distance(BattleManager.instance.stageEnemies[x].currentCell.worldPosition, throwTarget.worldPosition) <= 3.7f)
			{
				// Random.Range over 0 to 100 compared with 80 gives about an 80% chance.
				if (UnityEngine.Random.Range(0f, 100f) <= 80f)
				{
					// Parenting the particle object to the enemy's transform makes it follow that
					// enemy. The Effect keeps a reference to it in associatedSpecEffect.
					GameObject stunFX = Object.Instantiate(effectsGos[15], BattleManager.instance.stageEnemies[x].tr.position, Quaternion.identity);
					stunFX.transform.parent = BattleManager.instance.stageEnemies[x].tr;
					Effect stunEf = new Effect
					{
						name = "Stun",
						stun = true,
						duration = 1,
						associatedSpecEffect = stunFX
					};
					// stunImmune only decides whether the message shows here; AddEffect below is
					// called either way.
					if (!BattleManager.instance.stageEnemies[x].stunImmune)
					{
						// Message text depends on Localization.language; any language not listed
						// gets no message.
						switch (Localization.language)
						{
						case "English":
							BattleManager.instance.stageEnemies[x].hudMessage.Add("Stunned!", Color.yellow);
							break;
						case "Russian":
							BattleManager.instance.stageEnemies[x].hudMessage.Add("Оглушен!", Color.yellow);
							break;
						case "Chinese":
							BattleManager.instance.stageEnemies[x].hudMessage.Add("击晕!", Color.yellow);
							break;
						case "French":
							BattleManager.instance.stageEnemies[x].hudMessage.Add("étourdi!", Color.yellow);
							break;
						case "German":
							BattleManager.instance.stageEnemies[x].hudMessage.Add("fassungslos!", Color.yellow);
							break;
						case "Spanish":
							BattleManager.instance.stageEnemies[x].hudMessage.Add("Aturdido!", Color.yellow);
							break;
						}
					}
					BattleManager.instance.stageEnemies[x].AddEffect(stunEf);
					// Skips the failure message, which is only reached when the roll failed.
					continue;
				}
				switch (Localization.language)
				{
				case "English":
					BattleManager.instance.stageEnemies[x].hudMessage.Add("Stun failed!", Color.red);
					break;
				case "Russian":
					BattleManager.instance.stageEnemies[x].hudMessage.Add("Оглушить не получилось!", Color.red);
					break;
				case "French":
					BattleManager.instance.stageEnemies[x].hudMessage.Add("étourdissement échoué!", Color.red);
					break;
				case "German":
					BattleManager.instance.stageEnemies[x].hudMessage.Add("Betäubung fehlgeschlagen!", Color.red);
					break;
				case "Chinese":
					BattleManager.instance.stageEnemies[x].hudMessage.Add("失败!", Color.red);
					break;
				case "Spanish":
					BattleManager.instance.stageEnemies[x].hudMessage.Add("Aturdimiento fallido!", Color.red);
					break;
				}
			}
		}
		yield return new WaitForSeconds(0.5f);
		BattleManager.instance.haveControl = true;
		BattleManager.instance.EndAction();
	}

	/// <summary>
	/// Flash grenade: costs 30 resource and uses the same flight. It then gives every enemy within
	/// 5.7 units of the target a four-turn Effect of −50 accuracy, with no roll.
	/// </summary>
	public IEnumerator ThrowFlashGrenade(Cell throwTarget)
	{
		ClearChosenAction();
		LookAt(throwTarget);
		currentTurns = 0;
		currentResource -= 30;
		BattleManager.instance.haveControl = false;
		anim.SetTrigger("Throw");
		yield return new WaitForSeconds(1f);
		GameObject grenade = Object.Instantiate(effectsGos[0], currentCell.worldPosition + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
		float dist = Vector3.Distance(grenade.transform.position, throwTarget.worldPosition);
		Vector3 startPos = grenade.transform.position;
		float heightMinus = 3f;
		float startheight = dist * 0.5f;
		while (Vector3.Distance(grenade.transform.position, throwTarget.worldPosition) > 0.3f)
		{
			Vector3 horizontalPos = Vector3.MoveTowards(grenade.transform.position, throwTarget.worldPosition, 14f * Time.deltaTime);
			startheight = Mathf.Abs(startheight - heightMinus * Time.deltaTime);
			grenade.transform.position = horizontalPos + new Vector3(0f, startheight, 0f) * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.2f);
		Object.Destroy(grenade);
		Object.Instantiate(effectsGos[47], throwTarget.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
		for (int x = 0; x < BattleManager.instance.stageEnemies.Count; x++)
		{
			if (Vector3.Distance(BattleManager.instance.stageEnemies[x].currentCell.worldPosition, throwTarget.worldPosition) <= 5.7f)
			{
				// A new Effect is built for each enemy, so no two enemies share one instance.
				Effect disEf = new Effect
				{
					name = "Desorientation",
					duration = 4,
					accuracyAdd = -50
				};
				if (!BattleManager.instance.stageEnemies[x].stunImmune)
				{
					BattleManager.instance.stageEnemies[x].hudMessage.Add("Desoriented!", Color.yellow);
				}
				BattleManager.instance.stageEnemies[x].AddEffect(disEf);
			}
		}
		yield return new WaitForSeconds(0.5f);
		BattleManager.instance.haveControl = true;
		BattleManager.instance.EndAction();
	}

	/// <summary>
	/// Gravity pull: costs 50 and uses the same flight. Here it only spawns effectsGos[50] at the
	/// target and applies nothing to enemies or cells. The spawned object is not stored.
	/// </summary>
	public IEnumerator ThrowGravityPull(Cell throwTarget)
	{
		ClearChosenAction();
		LookAt(throwTarget);
		currentTurns = 0;
		currentResource -= 50;
		BattleManager.instance.haveControl = false;
		anim.SetTrigger("Throw");
		yield return new WaitForSeconds(1f);
		GameObject grenade = Object.Instantiate(effectsGos[0], currentCell.worldPosition + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
		float dist = Vector3.Distance(grenade.transform.position, throwTarget.worldPosition);
		Vector3 startPos = grenade.transform.position;
		float heightMinus = 3f;
		float startheight = dist * 0.5f;
		while (Vector3.Distance(grenade.transform.position, throwTarget.worldPosition) > 0.3f)
		{
			Vector3 horizontalPos = Vector3.MoveTowards(grenade.transform.position, throwTarget.worldPosition, 14f * Time.deltaTime);
			startheight = Mathf.Abs(startheight - heightMinus * Time.deltaTime);
			grenade.transform.position = horizontalPos + new Vector3(0f, startheight, 0f) * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.2f);
		Object.Destroy(grenade);
		Object.Instantiate(effectsGos[50], throwTarget.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
		// Waits 1.5 seconds before handing back control, longer than the 0.5 used by the other
		// throws.
		yield return new WaitForSeconds(1.5f);
		BattleManager.instance.haveControl = true;
		BattleManager.instance.EndAction();
	}

	/// <summary>
	/// Smoke grenade: costs 30. After the flight it registers an area effect at the target through
	/// BattleManager.AddAreaEffect, with the spawned smoke object attached.
	/// </summary>
	public IEnumerator ThrowSmokeGrenade(Cell throwTarget)
	{
		ClearChosenAction();
		LookAt(throwTarget);
		currentTurns = 0;
		currentResource -= 30;
		BattleManager.instance.haveControl = false;
		anim.SetTrigger("Throw");
		yield return new WaitForSeconds(1f);
		GameObject grenade = Object.Instantiate(effectsGos[0], currentCell.worldPosition + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
		float dist = Vector3.Distance(grenade.transform.position, throwTarget.worldPosition);
		Vector3 startPos = grenade.transform.position;
		float heightMinus = 3f;
		float startheight = dist * 0.5f;
		while (Vector3.Distance(grenade.transform.position, throwTarget.worldPosition) > 0.3f)
		{
			Vector3 horizontalPos = Vector3.MoveTowards(grenade.transform.position, throwTarget.worldPosition, 14f * Time.deltaTime);
			startheight = Mathf.Abs(startheight - heightMinus * Time.deltaTime);
			grenade.transform.position = horizontalPos + new Vector3(0f, startheight, 0f) * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.2f);
		Object.Destroy(grenade);
		GameObject gos = Object.Instantiate(effectsGos[48], throwTarget.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
		// The area effect lasts 4, while its inner dodge Effect carries duration 999. How the two
		// durations combine is up to AddAreaEffect.
		BattleManager.AreaEffect smokeDefense = new BattleManager.AreaEffect
		{
			duration = 4,
			associatedSpecEffect = gos,
			effect = new Effect
			{
				name = "Smoke Defense",
				dodgeAdd = 33,
				duration = 999
			}
		};
		// The third argument is 2 here; napalm passes 1.
		BattleManager.instance.AddAreaEffect(smokeDefense, throwTarget, 2);
		yield return new WaitForSeconds(0.5f);
		BattleManager.instance.haveControl = true;
		BattleManager.instance.EndAction();
	}

	/// <summary>
	/// Napalm: costs 50. It registers a fire area effect whose inner Effect deals 15 damage per
	/// turn, with forceStop set on the area. It passes 1 as the last AddAreaEffect argument.
	/// </summary>
	public IEnumerator ThrowNapalm(Cell throwTarget)
	{
		ClearChosenAction();
		LookAt(throwTarget);
		currentTurns = 0;
		currentResource -= 50;
		BattleManager.instance.haveControl = false;
		anim.SetTrigger("Throw");
		yield return new WaitForSeconds(1f);
		GameObject grenade = Object.Instantiate(effectsGos[0], currentCell.worldPosition + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
		float dist = Vector3.Distance(grenade.transform.position, throwTarget.worldPosition);
		Vector3 startPos = grenade.transform.position;
		float heightMinus = 3f;
		float startheight = dist * 0.5f;
		while (Vector3.Distance(grenade.transform.position, throwTarget.worldPosition) > 0.3f)
		{
			Vector3 horizontalPos = Vector3.MoveTowards(grenade.transform.position, throwTarget.worldPosition, 14f * Time.deltaTime);
			startheight = Mathf.Abs(startheight - heightMinus * Time.deltaTime);
			grenade.transform.position = horizontalPos + new Vector3(0f, startheight, 0f) * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.2f);
		Object.Destroy(grenade);
		// The −90° X rotation tips the fire object over; the other impact effects spawn unrotated.
		GameObject gos = Object.Instantiate(effectsGos[52], throwTarget.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.Euler(-90f, 0f, 0f));
		BattleManager.AreaEffect napalm = new BattleManager.AreaEffect
		{
			duration = 4,
			forceStop = true,
			associatedSpecEffect = gos,
			effect = new Effect
			{
				name = "Fire",
				damageOnTurn = 15,
				duration = 999
			}
		};
		BattleManager.instance.AddAreaEffect(napalm, throwTarget, 1);
		yield return new WaitForSeconds(0.5f);
		BattleManager.instance.haveControl = true;
		BattleManager.instance.EndAction();
	}

	/// <summary>
	/// Nuclear bomb: costs 100 and leaves currentTurns unchanged. It is taken out of
	/// availableActions first, so it can be chosen once per list. The spawned object's NuclearBomb
	/// component gets a creation turn.
	/// </summary>
	public IEnumerator ThrowNuclearBomb(Cell throwTarget)
	{
		availableActions.Remove(ChosenAction.NuclearBomb);
		ClearChosenAction();
		LookAt(throwTarget);
		currentResource -= 100;
		BattleManager.instance.haveControl = false;
		anim.SetTrigger("Throw");
		yield return new WaitForSeconds(1f);
		GameObject grenade = Object.Instantiate(effectsGos[0], currentCell.worldPosition + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
		float dist = Vector3.Distance(grenade.transform.position, throwTarget.worldPosition);
		Vector3 startPos = grenade.transform.position;
		float heightMinus = 3f;
		float startheight = dist * 0.5f;
		while (Vector3.Distance(grenade.transform.position, throwTarget.worldPosition) > 0.3f)
		{
			Vector3 horizontalPos = Vector3.MoveTowards(grenade.transform.position, throwTarget.worldPosition, 14f * Time.deltaTime);
			startheight = Mathf.Abs(startheight - heightMinus * Time.deltaTime);
			grenade.transform.position = horizontalPos + new Vector3(0f, startheight, 0f) * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.2f);
		Object.Destroy(grenade);
		GameObject gos = Object.Instantiate(effectsGos[51], throwTarget.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
		NuclearBomb nb = gos.GetComponent<NuclearBomb>();
		// Stores the turn one before BattleManager.instance.currentTurn as createdTurn.
		nb.createdTurn = BattleManager.instance.currentTurn - 1;
		yield return new WaitForSeconds(0.5f);
		BattleManager.instance.haveControl = true;
		BattleManager.instance.EndAction();
	}

	/// <summary>
	/// Scanner throw: costs 10 resource and only one turn, and flies a different projectile
	/// (effectsGos[13]) along the same arc.
	/// </summary>
	public IEnumerator ThrowScanner(Cell throwTarget)
	{
		ClearChosenAction();
		LookAt(throwTarget);
		currentTurns--;
		currentResource -= 10;
		BattleManager.instance.haveControl = false;
		anim.SetTrigger("Throw");
		yield return new WaitForSeconds(1f);
		GameObject grenade = Object.Instantiate(effectsGos[13], currentCell.worldPosition + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
		float dist = Vector3.Distance(grenade.transform.position, throwTarget.worldPosition);
		Vector3 startPos = grenade.transform.position;
		float heightMinus = 3f;
		float startheight = dist * 0.5f;
		while (Vector3.Distance(grenade.transform.position, throwTarget.worldPosition) > 0.3f)
		{
			Vector3 horizontalPos = Vector3.MoveTowards(grenade.transform.position, throwTarget.worldPosition, 14f * Time.deltaTime);
			startheight = Mathf.Abs(startheight - heightMinus * Time.deltaTime);
			grenade.transform.position = horizontalPos + new Vector3(0f, startheight, 0f) * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.2f);
		Object.Destroy(grenade);
		GameObject sc = Object.Instantiate(effectsGos[14], throwTarget.worldPosition + new Vector3(0f, 0.3f, 0f), Quaternion.identity);
		// The scanner object is parented to the target cell's GameObject, found by the cell's x
		// and y in cellsGos, so it stays with that cell.
		sc.transform.parent = BattleManager.instance.cellsGos[throwTarget.x, throwTarget.y].transform;
		yield return new WaitForSeconds(0.5f);
		BattleManager.instance.haveControl = true;
		BattleManager.instance.EndAction();
	}

	/// <summary>
	/// Sub grenade: spends no resource but zeroes currentTurns. It turns off floor effects on every
	/// walkable cell, flies straight at 20 units per second with no arc, and deals explosion damage
	/// at the target. Enemies within 3.7 units then get a three-turn disorientation of −30 accuracy
	/// and −2 speed.
	/// </summary>
	public IEnumerator SubGrenade(Cell throwTarget)
	{
		ClearChosenAction();
		LookAt(throwTarget);
		currentTurns = 0;
		BattleManager.instance.haveControl = false;
		// Walks the full cell grid using both dimensions of BattleManager.instance.cells;
		// Unwalkable cells are skipped.
		for (int x = 0; x < BattleManager.instance.cells.GetLength(0); x++)
		{
			for (int y = 0; y < BattleManager.instance.cells.GetLength(1); y++)
			{
				if (BattleManager.instance.cells[x, y].content != CellContent.Unwalkable)
				{
					BattleManager.instance.cellsGos[x, y].ActivateFloorEffect(isOn: false);
				}
			}
		}
		yield return new WaitForSeconds(0.5f);
		GameObject grenade = Object.Instantiate(effectsGos[39], currentCell.worldPosition + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
		float dist = Vector3.Distance(grenade.transform.position, throwTarget.worldPosition);
		Vector3 startPos = grenade.transform.position;
		float startheight = dist * 0.5f;
		while (Vector3.Distance(grenade.transform.position, throwTarget.worldPosition) > 0.3f)
		{
			Vector3 horizontalPos = Vector3.MoveTowards(grenade.transform.position, throwTarget.worldPosition, 20f * Time.deltaTime);
			grenade.transform.position = horizontalPos;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.2f);
		Object.Destroy(grenade);
		Object.Instantiate(effectsGos[40], throwTarget.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
		// AddExplosionDamage is called with 5 and 6.5 for this grenade.
		AddExplosionDamage(throwTarget, 5, 6.5f);
		for (int x2 = 0; x2 < BattleManager.instance.stageEnemies.Count; x2++)
		{
			if (Vector3.Distance(BattleManager.instance.stageEnemies[x2].currentCell.worldPosition, throwTarget.worldPosition) <= 3.7f)
			{
				GameObject fx = Object.Instantiate(effectsGos[15], BattleManager.instance.stageEnemies[x2].tr.position, Quaternion.identity);
				fx.transform.parent = BattleManager.instance.stageEnemies[x2].tr;
				Effect disEf = new Effect
				{
					name = "Desorientation",
					duration = 3,
					associatedSpecEffect = fx,
					accuracyAdd = -30,
					speedAdd = -2
				};
				BattleManager.instance.stageEnemies[x2].AddEffect(disEf);
			}
		}
		yield return new WaitForSeconds(1.2f);
		BattleManager.instance.haveControl = true;
		BattleManager.instance.EndAction();
		// The coroutine keeps running 1.2 seconds after EndAction but does nothing more.
		yield return new WaitForSeconds(1.2f);
	}

	/// <summary>
	/// Heals chosenToHeal by 60% of its maxHealth for 40 resource and zeroes this character's
	/// turns. If the healer has the ExperiencedHealer trait, a 25% roll raises that to 75% for 30
	/// resource. For example, maxHealth 90 heals 54, or 67 on the roll, since 67.5 is truncated by
	/// the int cast.
	/// </summary>
	public IEnumerator UseMedkit()
	{
		// Hides interface effects 21 and 22 before the action plays; the other chosenToHeal
		// actions do the same.
		BattleManager.instance.interfaceEffects[21].SetActive(value: false);
		BattleManager.instance.interfaceEffects[22].SetActive(value: false);
		anim.SetTrigger("Use");
		LookAt(chosenToHeal.currentCell);
		Object.Instantiate(effectsGos[4], chosenToHeal.currentCell.worldPosition + new Vector3(0f, 1f, 0f), Quaternion.Euler(-90f, 0f, 0f));
		ClearChosenAction();
		// All weapon models are hidden while the item is used. saved holds the index of the last
		// one found active, so only that one is re-enabled afterwards. If none was active, index 0
		// is enabled.
		CharacterModelRandomization cmr = base.gameObject.GetComponentInChildren<CharacterModelRandomization>();
		int saved = 0;
		for (int x = 0; x < cmr.weaponsGos.Length; x++)
		{
			if (cmr.weaponsGos[x].activeSelf)
			{
				saved = x;
			}
			cmr.weaponsGos[x].SetActive(value: false);
		}
		source.PlayOneShot(abilitiesSounds[1]);
		yield return new WaitForSeconds(1f);
		float healKoef = 0.6f;
		int resMinus = 40;
		// The trait check comes first, so the roll is only made for characters with the trait.
		if (charact.traits.Contains(Trait.ExperiencedHealer) && UnityEngine.Random.Range(0f, 100f) < 25f)
		{
			healKoef = 0.75f;
			resMinus = 30;
		}
		chosenToHeal.OnHeal((int)((float)chosenToHeal.maxHealth * healKoef));
		// Cleared right after use, so chosenToHeal is null when EndAction runs.
		chosenToHeal = null;
		yield return new WaitForSeconds(0.2f);
		cmr.weaponsGos[saved].SetActive(value: true);
		currentTurns = 0;
		// The cost is applied after the heal because the roll above can lower it.
		currentResource -= resMinus;
		BattleManager.instance.FreeCamera();
		BattleManager.instance.EndAction();
	}

	/// <summary>
	/// Gives chosenToHeal a Psionic Charge Effect of +10 accuracy and +5 damage with duration 0. It
	/// costs 60 resource and this character's remaining turns.
	/// </summary>
	public IEnumerator UsePsionicCharge()
	{
		BattleManager.instance.interfaceEffects[21].SetActive(value: false);
		BattleManager.instance.interfaceEffects[22].SetActive(value: false);
		anim.SetTrigger("Use");
		LookAt(chosenToHeal.currentCell);
		Object.Instantiate(effectsGos[23], chosenToHeal.currentCell.worldPosition + new Vector3(0f, 0.3f, 0f), Quaternion.Euler(-90f, 0f, 0f));
		ClearChosenAction();
		CharacterModelRandomization cmr = base.gameObject.GetComponentInChildren<CharacterModelRandomization>();
		int saved = 0;
		for (int x = 0; x < cmr.weaponsGos.Length; x++)
		{
			if (cmr.weaponsGos[x].activeSelf)
			{
				saved = x;
			}
			cmr.weaponsGos[x].SetActive(value: false);
		}
		yield return new WaitForSeconds(1f);
		Effect psionicCharge = new Effect
		{
			name = "Psionic Charge",
			duration = 0,
			accuracyAdd = 10,
			damageAdd = 5
		};
		chosenToHeal.AddEffect(psionicCharge);
		currentTurns = 0;
		currentResource -= 60;
		// Max only raises the target's turns. A target at 0 goes to 2, while one at 3 keeps 3.
		chosenToHeal.currentTurns = Mathf.Max(chosenToHeal.currentTurns, 2);
		chosenToHeal = null;
		yield return new WaitForSeconds(0.2f);
		cmr.weaponsGos[saved].SetActive(value: true);
		BattleManager.instance.FreeCamera();
		BattleManager.instance.EndAction();
	}

	/// <summary>
	/// Revives the unit in chosenToHeal for 50 resource. It clears the dead flag and animator
	/// state, sets health to a flat 30, and puts the unit back into its cell's content and unit
	/// fields so the grid sees it again. It gives the unit one turn, destroys its bleed bar and
	/// shows its normal bar.
	/// </summary>
	public IEnumerator UseDefibrilator()
	{
		BattleManager.instance.interfaceEffects[21].SetActive(value: false);
		BattleManager.instance.interfaceEffects[22].SetActive(value: false);
		anim.SetTrigger("Use");
		// Faces the unit's transform directly rather than calling LookAt on its cell.
		tr.LookAt(chosenToHeal.tr.position);
		Object.Instantiate(effectsGos[16], chosenToHeal.tr.position + new Vector3(0f, 1f, 0f), Quaternion.Euler(-90f, 0f, 0f));
		ClearChosenAction();
		CharacterModelRandomization cmr = base.gameObject.GetComponentInChildren<CharacterModelRandomization>();
		int saved = 0;
		for (int x = 0; x < cmr.weaponsGos.Length; x++)
		{
			if (cmr.weaponsGos[x].activeSelf)
			{
				saved = x;
			}
			cmr.weaponsGos[x].SetActive(value: false);
		}
		source.PlayOneShot(abilitiesSounds[1]);
		yield return new WaitForSeconds(1f);
		chosenToHeal.isDead = false;
		chosenToHeal.anim.SetBool("isDead", value: false);
		chosenToHeal.currentHealth = 30;
		// The bar shows the ratio of current to max health. With maxHealth 120 it reads 30/120 =
		// 0.25.
		chosenToHeal.healthBar.value = (float)chosenToHeal.currentHealth / (float)chosenToHeal.maxHealth;
		chosenToHeal.currentCell.content = CellContent.Character;
		chosenToHeal.currentCell.unit = chosenToHeal;
		chosenToHeal.currentTurns = 1;
		Object.Destroy(chosenToHeal.bleedBar);
		chosenToHeal.bar.SetActive(value: true);
		yield return new WaitForSeconds(0.2f);
		cmr.weaponsGos[saved].SetActive(value: true);
		currentTurns = 0;
		currentResource -= 50;
		BattleManager.instance.FreeCamera();
		BattleManager.instance.EndAction();
	}

	/// <summary>
	/// Sends a defender drone to chosenToHeal for 30 resource; this character's turns are not
	/// changed. A unit already carrying two or more drones of any kind, counted over all three
	/// lists, is refused with a popup. The refusal happens before anything is spent or cleared.
	/// </summary>
	public IEnumerator DroneProtector()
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
		GameObject dd = Object.Instantiate(effectsGos[41], tr.position + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
		// The drone flies toward a point 1.5 above the target's cell at 20 units per second,
		// stepping after each fixed update, until within 0.1 units.
		while (Vector3.Distance(dd.transform.position, chosenToHeal.currentCell.worldPosition + new Vector3(0f, 1.5f, 0f)) > 0.1f)
		{
			yield return new WaitForFixedUpdate();
			dd.transform.position = Vector3.MoveTowards(dd.transform.position, chosenToHeal.currentCell.worldPosition + new Vector3(0f, 1.5f, 0f), 20f * Time.deltaTime);
		}
		// Once it arrives, the drone is parented to the target with a random local offset: x
		// 0.7–1.1, y 1.1–1.6.
		dd.transform.parent = chosenToHeal.tr;
		dd.transform.localPosition = new Vector3(UnityEngine.Random.Range(0.7f, 1.1f), UnityEngine.Random.Range(1.1f, 1.6f), 0f);
		DroneDefender def = dd.GetComponent<DroneDefender>();
		// The target lists the drone, and the drone's owner points back to the target; the
		// component is enabled only after both are set.
		chosenToHeal.assignedDefender.Add(def);
		def.owner = chosenToHeal;
		def.enabled = true;
		// When the thrower's currentSkills contains 3, durability is set to 2; otherwise the
		// prefab's value stays.
		if (charact.currentSkills.Contains(3))
		{
			def.durability = 2;
		}
		// The resource cost is taken only after the drone is attached.
		chosenToHeal = null;
		yield return new WaitForSeconds(0.2f);
		currentResource -= 30;
		BattleManager.instance.FreeCamera();
		yield return new WaitForSeconds(0.2f);
		BattleManager.instance.EndAction();
	}

	/// <summary>
	/// Shooter drone: same limit, flight and attachment as DroneProtector. It uses effectsGos[42],
	/// goes into assignedShooters and costs 25.
	/// </summary>
	public IEnumerator DroneShooter()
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
		GameObject dd = Object.Instantiate(effectsGos[42], tr.position + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
		while (Vector3.Distance(dd.transform.position, chosenToHeal.currentCell.worldPosition + new Vector3(0f, 1.5f, 0f)) > 0.1f)
		{
			yield return new WaitForFixedUpdate();
			dd.transform.position = Vector3.MoveTowards(dd.transform.position, chosenToHeal.currentCell.worldPosition + new Vector3(0f, 1.5f, 0f), 20f * Time.deltaTime);
		}
		dd.transform.parent = chosenToHeal.tr;
		dd.transform.localPosition = new Vector3(UnityEngine.Random.Range(0.7f, 1.1f), UnityEngine.Random.Range(1.1f, 1.6f), 0f);
		DroneShooter def = dd.GetComponent<DroneShooter>();
		chosenToHeal.assignedShooters.Add(def);
		def.owner = chosenToHeal;
		def.enabled = true;
		// With skill 3 the shooter's durability becomes 5.
		if (charact.currentSkills.Contains(3))
		{
			def.durability = 5;
		}
		chosenToHeal = null;
		yield return new WaitForSeconds(0.2f);
		currentResource -= 25;
		BattleManager.instance.FreeCamera();
		yield return new WaitForSeconds(0.2f);
		BattleManager.instance.EndAction();
	}
}
