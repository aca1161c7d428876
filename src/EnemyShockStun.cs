/*
 * Melee stun used when off cooldown and when the attack target is within 1 cell. UseAbility
 * applies a Stun effect with a duration of 1 immediately, along with sound, facing, attack
 * animation and muzzle effect. The coroutine only waits one second before ending the owner's turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyShockStun : EnemyAbility {

	public override bool CanBeUsed(){
		if (BattleManager.instance.currentTurn < lastUse) {
			return false;
		}
		// Once past the cooldown, owner.currentAttackTarget must be set, because its cell is read
		// directly.
		int distanceA = BattleManager.instance.GetDistance (owner.currentCell, owner.currentAttackTarget.currentCell);
		if (distanceA <= 1) {
			return true;
		} else {
			return false;
		}
	}

	public override void UseAbility(){
		owner.GetComponent<AudioSource> ().PlayOneShot (owner.attackSound);
		owner.LookAt (owner.currentAttackTarget.currentCell);
		lastUse = BattleManager.instance.currentTurn + cooldown;
		Effect stun = new Effect () {name = "Stun", duration = 1, stun = true};
		owner.anim.SetTrigger ("Attack");
		owner.currentMuzzleFire.Play ();
		// The stun is applied at once, before the one-second wait in the coroutine.
		owner.currentAttackTarget.AddEffect (stun);
		StartCoroutine (ShockRoutimne());
	}

	IEnumerator ShockRoutimne(){
		yield return new WaitForSeconds (1f);
		owner.currentTurns = 0;
		owner.Finish ();
	}

}
