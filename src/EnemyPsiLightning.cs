/*
 * Enemy ability that fires psi lightning at the owner's current attack target and, on a hit,
 * chains it to nearby characters. CanBeUsed only checks that a target exists and that a raycast
 * from the owner's cover shooting cell reaches the target's cell. UseAbility sets the cooldown and
 * starts the Lightning coroutine. The coroutine rolls a hit from base accuracy, adjusted by the
 * target's cover and scaled by distance. A hit draws one beam through up to six characters and
 * damages each; a miss draws a single stray beam. Either way it ends the owner's turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyPsiLightning : EnemyAbility {

	public GameObject LightningBeam;
	public GameObject LightningImpact;

	public override bool CanBeUsed(){
		if (owner.currentAttackTarget != null) {
			// The target counts as reachable only when the raycast stops exactly on the target's
			// own cell, so anything in between makes this false.
			if (BattleManager.instance.GetRayCast (BattleManager.instance.GetCoverShootingCell (owner.currentCell, owner.currentAttackTarget.currentCell), owner.currentAttackTarget.currentCell) == owner.currentAttackTarget.currentCell) {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}

	public override void UseAbility(){
		// lastUse becomes the first turn on which the ability is ready again, cooldown turns from
		// now.
		lastUse = BattleManager.instance.currentTurn + cooldown;
		StartCoroutine (Lightning());
	}

	IEnumerator Lightning(){
		BattleManager.instance.FocusCameraBetweenTwoObjects (owner.currentCell, owner.currentAttackTarget.currentCell);
		owner.currentMuzzleFire.Play ();
		yield return new WaitForSeconds (0.5f);
		float accCurrent = owner.accuracyBasic;
		// Cover that the target has against the owner's cell shifts accuracy before range scaling:
		// no cover gives +10, small cover -20 and big cover -30. Example: accuracyBasic 70 behind
		// small cover gives 50.
		switch (BattleManager.instance.CoverFrom (owner.currentAttackTarget.currentCell, owner.currentCell).cover) {
		case Cover.None:
			accCurrent += 10;
			break;
		case Cover.Small:
			accCurrent -= 20;
			break;
		case Cover.Big:
			accCurrent -= 30;
			break;
		}
		int distance = BattleManager.instance.GetDistance (owner.currentCell, owner.currentAttackTarget.currentCell);
		// The distance is clamped to the last index of EnemyAccuracy, so any target beyond the
		// table uses its final factor.
		float rangeFactor = Character.EnemyAccuracy [Mathf.Min (distance, Character.EnemyAccuracy.Length - 1)];
		accCurrent *= rangeFactor;
		owner.GetComponent<AudioSource> ().PlayOneShot (owner.attackSound);
		// Example: 50 accuracy times a range factor of 0.8 gives 40, so a roll below 40 out of 100
		// hits.
		if(Random.Range(0f, 100f) < accCurrent){
			List<BattleUnit> targets = new List<BattleUnit> ();
			targets.Add (owner.currentAttackTarget);
			BattleUnit lastTarget = owner.currentAttackTarget;
			// Each of the five passes appends the first living character within 7 units of the
			// previous link that is not already chained. The chain therefore holds at most six
			// units. Once a pass finds nobody, lastTarget stays the same, so the later passes find
			// nobody either.
			for (int i = 0; i < 5; i++) {
				for (int j = 0; j < BattleManager.instance.currentCharacters.Count; j++) {
					if (Vector3.Distance (lastTarget.currentCell.worldPosition, BattleManager.instance.currentCharacters [j].currentCell.worldPosition) < 7f && !targets.Contains (BattleManager.instance.currentCharacters [j]) && !BattleManager.instance.currentCharacters [j].isDead) {
						targets.Add (BattleManager.instance.currentCharacters [j]);
						lastTarget = BattleManager.instance.currentCharacters [j]; 
						break;
					}
				}
			}
			GameObject proj = Instantiate (LightningBeam, Vector3.zero, Quaternion.identity);
			LineRenderer lr = proj.GetComponent<LineRenderer> ();
			LineRenderer lr2 = proj.GetComponentInChildren<LineRenderer> ();
			// Point 0 is the owner and each chained target adds one point, so the count is targets
			// plus one. The beam and its child line get the same path.
			lr.positionCount = targets.Count + 1;
			lr2.positionCount = targets.Count + 1;
			lr.SetPosition (0, owner.currentCell.worldPosition+new Vector3 (0, 1, 0));
			lr2.SetPosition (0, owner.currentCell.worldPosition+new Vector3 (0, 1, 0));
			for (int i = 0; i < targets.Count; i++) {
				lr.SetPosition (i+1, targets [i].currentCell.worldPosition+new Vector3 (0, 1, 0));
				lr2.SetPosition (i+1, targets [i].currentCell.worldPosition+new Vector3 (0, 1, 0));
				Instantiate (LightningImpact, targets [i].currentCell.worldPosition+new Vector3 (0, 1, 0), Quaternion.identity);
				// Every chained target, including the first, takes 15 to 29 psi pressure (integer
				// Random.Range excludes the maximum) plus the owner's full basic weapon damage.
				targets [i].PsiPressure (Random.Range (15, 30));
				targets [i].Damage (owner.basicWeaponDamage, owner);
			}
		} else {
			GameObject proj = Instantiate (LightningBeam, Vector3.zero, Quaternion.identity);
			LineRenderer lr = proj.GetComponent<LineRenderer> ();
			LineRenderer lr2 = proj.GetComponentInChildren<LineRenderer> ();
			lr.positionCount = 2;
			lr2.positionCount = 2;
			lr.SetPosition (0, owner.currentCell.worldPosition+new Vector3 (0, 1, 0));
			lr2.SetPosition (0, owner.currentCell.worldPosition+new Vector3 (0, 1, 0));
			// On a miss, the aim point is jittered up to 2 units per axis and the direction is
			// then rotated up to 5 degrees per axis. The beam runs 100 units from one unit above
			// the owner's cell.
			Vector3 dir = owner.currentAttackTarget.currentCell.worldPosition + new Vector3 (Random.Range (-2f, 2f), Random.Range (-2f, 2f), Random.Range (-2f, 2f)) - owner.currentCell.worldPosition;
			dir = Quaternion.Euler(new Vector3(Random.Range(-5f, 5f), Random.Range(-5f, 5f), Random.Range(-5f, 5f)))*dir;
			Vector3 endpoint = owner.currentCell.worldPosition + new Vector3 (0, 1, 0) + dir.normalized * 100;
			lr.SetPosition (1, endpoint);
			lr2.SetPosition (1, endpoint);
			owner.currentAttackTarget.hudMessage.Add ("Missed!", Color.white, 0);
		}
		yield return new WaitForSeconds (0.5f);
		BattleManager.instance.FreeCamera ();
		yield return new WaitForSeconds (0.5f);
		// Zeroing currentTurns before Finish spends all of the owner's remaining actions.
		owner.currentTurns = 0;
		owner.Finish ();
	}
}
