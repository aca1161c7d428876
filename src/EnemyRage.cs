/*
 * Self-buff that an enemy may use while off cooldown and below 40% health, passing a 50% roll.
 * After a scream animation and a spawned effect, it heals 10 at once and adds an "enrage" effect
 * lasting 5 with +15 damage and healOnTurn 10. It spends only one action and then sends Continue,
 * so the owner can still act this turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyRage : EnemyAbility {

	public GameObject rageAddEffect;
	public AudioClip rageEffectS;
	public override bool CanBeUsed(){
		if (BattleManager.instance.currentTurn < lastUse) {
			return false;
		}
		// Example: with maxHealth 100, rage is possible only below 40 health.
		if (owner.currentHealth >= owner.maxHealth * 0.4f) {
			return false;
		}
		if (Random.Range (0f, 100f) < 50) {
			return true;
		} else {
			return false;
		}
	}

	public override void UseAbility(){
		lastUse = BattleManager.instance.currentTurn + cooldown;
		StartCoroutine (Rage());
	}

	IEnumerator Rage(){
		owner.GetComponent<AudioSource> ().PlayOneShot (rageEffectS);
		owner.anim.SetTrigger ("Scream");
		yield return new WaitForSeconds (0.4f);
		Instantiate (rageAddEffect, owner.currentCell.worldPosition+new Vector3(0, 0.5f, 0), Quaternion.Euler(-90, 0, 0));
		yield return new WaitForSeconds (0.4f);
		Effect rageEffect = new Effect () {duration = 5, damageAdd = 15, name = "enrage", healOnTurn = 10};
		owner.OnHeal (10);
		owner.AddEffect (rageEffect);
		yield return new WaitForSeconds (0.4f);
		// Only one action is consumed here, unlike abilities that zero currentTurns.
		owner.currentTurns--;
		owner.gameObject.SendMessage ("Continue", SendMessageOptions.DontRequireReceiver);
	}
}
