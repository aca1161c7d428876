/*
 * Enemy ability that strikes the current attack target with psi suppression, ready when off
 * cooldown and when a raycast from the owner's cover shooting cell reaches the target's cell. The
 * coroutine plays the sound, spawns the effect at the target and deals a fixed 15 damage plus 60
 * psi pressure with no accuracy roll. It then frees the camera and ends the owner's turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyPsiSupression : EnemyAbility {

	public AudioClip psiSupressionS;
	public GameObject PsiSupression;
	public override bool CanBeUsed(){
		// The cooldown check comes first, so no raycast is made while the ability is recharging.
		if (BattleManager.instance.currentTurn < lastUse) {
			return false;
		}
		if (owner.currentAttackTarget != null) {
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
		lastUse = BattleManager.instance.currentTurn + cooldown;
		StartCoroutine (Lightning());
	}

	IEnumerator Lightning(){
		owner.GetComponent<AudioSource> ().PlayOneShot (psiSupressionS);
		BattleManager.instance.FocusCameraBetweenTwoObjects (owner.currentCell, owner.currentAttackTarget.currentCell);
		owner.currentMuzzleFire.Play ();
		yield return new WaitForSeconds (0.5f);
		Instantiate (PsiSupression, owner.currentAttackTarget.currentCell.worldPosition+new Vector3(0, 0.5f, 0), Quaternion.identity);
		owner.currentAttackTarget.Damage (15, owner);
		owner.currentAttackTarget.PsiPressure (60);
		yield return new WaitForSeconds (0.5f);
		BattleManager.instance.FreeCamera ();
		yield return new WaitForSeconds (0.5f);
		owner.currentTurns = 0;
		owner.Finish ();
	}
}
