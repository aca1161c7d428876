/*
 * Enemy ability that fires one projectile at the attack target and then kills the owner, usable
 * off cooldown when the target is within 8 cells. A hit needs both an accuracy roll and a second
 * roll at or above the target's dodge chance. On a hit, the coroutine waits until damageCompleted
 * is true again and then deals basic weapon damage scaled by 0.8 to 1.2. On a miss, the projectile
 * is aimed at a jittered point, a localized miss message and a miss sound play, and nearby cover
 * may be marked for destruction. Finish is sent and Death is called at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyRockSuicide : EnemyAbility {

	public GameObject modelD;

	public override bool CanBeUsed(){
		if (BattleManager.instance.currentTurn < lastUse) {
			return false;
		}
		if (owner.currentAttackTarget != null) {
			if (BattleManager.instance.GetDistance (owner.currentCell, owner.currentAttackTarget.currentCell) <= 8) {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}

	public override void UseAbility(){
		lastUse = BattleManager.instance.currentTurn + cooldown;
		StartCoroutine (RangedAttackRoutine());
	}

	IEnumerator RangedAttackRoutine(){
		modelD.SetActive (false);
		BattleManager.instance.FocusCameraBetweenTwoObjects (owner.currentCell, owner.currentAttackTarget.currentCell);
		yield return new WaitForSeconds (0.25f);
		float accCurrent = owner.GetAccuracy (owner.currentAttackTarget.currentCell);
		// Example: accuracy 70 and dodge 20 hit only when the first roll is under 70 and the
		// second is 20 or more, about 0.7 × 0.8 = 56%.
		if (Random.Range (0f, 100f) < accCurrent && Random.Range(0f, 100f) >= owner.currentAttackTarget.dodgeChance) {
			// damageCompleted is cleared before the projectile is created, so the loop below polls
			// every 0.05 seconds until it is set true again.
			owner.damageCompleted = false;
			GameObject newBullet = Instantiate (owner.currentBullet, owner.spawnPoint.position, owner.spawnPoint.rotation) as GameObject;
			newBullet.transform.LookAt (owner.currentAttackTarget.currentCell.worldPosition+new Vector3 (0, 1.5f, 0));
			Projectile proj = newBullet.GetComponent<Projectile> ();
			proj.isHit = true;
			proj.parent = owner;
			proj.targetHit = owner.currentAttackTarget;
			while (!owner.damageCompleted) {
				yield return new WaitForSeconds (0.05f);
			}
			// Float Random.Range includes both ends, so basic damage 20 yields about 16 to 24
			// after truncation to int.
			int damageAdd = (int)(owner.basicWeaponDamage * Random.Range (0.8f, 1.2f));
			owner.currentAttackTarget.Damage (damageAdd, owner);
		} else {
			GameObject newBullet = Instantiate (owner.currentBullet, owner.spawnPoint.position, owner.spawnPoint.rotation) as GameObject;
			newBullet.transform.LookAt (owner.currentAttackTarget.currentCell.worldPosition+new Vector3 (0, 1.5f, 0)+new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f), Random.Range(-2f, 2f)));
			Projectile proj = newBullet.GetComponent<Projectile> ();
			proj.isHit = false;
			proj.parent = owner;
			proj.targetHit = null;
			// A language not listed here shows no miss message.
			switch (Localization.language) {
			case "English":
				owner.currentAttackTarget.hudMessage.Add ("Missed!", Color.white, 0);
				break;
			case "Russian":
				owner.currentAttackTarget.hudMessage.Add ("Промах!", Color.white, 0);
				break;
			case "French":
				owner.currentAttackTarget.hudMessage.Add ("Missed!", Color.white, 0);
				break;
			case "Chinese":
				owner.currentAttackTarget.hudMessage.Add ("错过!", Color.white, 0);
				break;
			}
			owner.currentAttackTarget.gameObject.SendMessage ("PlayMissSound", SendMessageOptions.DontRequireReceiver);
			Cell trajectoryPoint = BattleManager.instance.CoverFrom (owner.currentAttackTarget.currentCell, owner.currentCell);
			// When the target has cover against the owner, 75% of misses hand that cover cell to
			// the projectile, but only if the cell has a coverToDestroy.
			if (trajectoryPoint.cover != Cover.None && Random.Range (0f, 100f) < 75) {
				CellGo cell = BattleManager.instance.cellsGos [trajectoryPoint.x, trajectoryPoint.y];
				if (cell.coverToDestroy != null) {
					proj.coverToDestroy = cell;
				}
			}
			yield return new WaitForSeconds (0.6f);
		}
		yield return new WaitForSeconds (0.8f);
		BattleManager.instance.FreeCamera ();
		yield return new WaitForSeconds (0.7f);
		// Finish is sent before Death, so the turn is closed out before the owner dies.
		owner.gameObject.SendMessage ("Finish", SendMessageOptions.DontRequireReceiver);
		owner.Death ();
	}

}
