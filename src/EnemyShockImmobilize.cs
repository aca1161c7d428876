/*
 * Ability with limited charges that throws a shock projectile at the nearest character within 10
 * units. CanBeUsed checks charges, cooldown and that any character is in range. UseAbility spends
 * a charge, rebuilds the same list and picks the closest character. The coroutine moves the
 * projectile toward the target each frame, then applies a Shock effect of -2 speed lasting 3 plus
 * 10 damage, and ends the turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyShockImmobilize : EnemyAbility {

	public int shocksAmount;
	public GameObject shockProjectile;
	public GameObject shockImpact;
	public GameObject shockEffect;

	public override bool CanBeUsed(){
		if (shocksAmount == 0) {
			return false;
		}
		if (BattleManager.instance.currentTurn < lastUse) {
			return false;
		}
		List<BattleCharacter> available = new List<BattleCharacter> ();
		for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++) {
			// Range is measured in world units between cell positions.
			if (Vector3.Distance (owner.currentCell.worldPosition, BattleManager.instance.currentCharacters [i].currentCell.worldPosition) < 10f) {
				available.Add (BattleManager.instance.currentCharacters [i]);
			}
		}
		if (available.Count > 0) {
			return true;
		}
		return false;
	}

	public override void UseAbility(){
		shocksAmount--;
		lastUse = BattleManager.instance.currentTurn + cooldown;
		List<BattleCharacter> available = new List<BattleCharacter> ();
		for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++) {
			if (Vector3.Distance (owner.currentCell.worldPosition, BattleManager.instance.currentCharacters [i].currentCell.worldPosition) < 10f) {
				available.Add (BattleManager.instance.currentCharacters [i]);
			}
		}
		// closestD starts at 999, so any character in the 10-unit range beats it. chosen stays -1
		// only for an empty list, which CanBeUsed rules out for the same state.
		float closestD = 999f;
		int chosen = -1;
		for (int i = 0; i < available.Count; i++) {
			if (Vector3.Distance (owner.currentCell.worldPosition, available [i].currentCell.worldPosition) < closestD) {
				closestD = Vector3.Distance (owner.currentCell.worldPosition, available [i].currentCell.worldPosition);
				chosen = i;
			}
		}
		StartCoroutine (UseShock (available [chosen]));
	}

	IEnumerator UseShock (BattleCharacter target){
		BattleManager.instance.FocusCameraBetweenTwoObjects (owner.currentCell, target.currentCell);
		owner.LookAt (target.currentCell);
		// The owner's actions are spent before the throw animation plays.
		owner.currentTurns = 0;
		owner.anim.SetTrigger ("Throw");
		yield return new WaitForSeconds (0.9f);
		GameObject proj = Instantiate (shockProjectile, owner.currentCell.worldPosition + new Vector3 (0, 1.5f, 0), Quaternion.identity) as GameObject;
		// The target point is recomputed each frame, and the loop stops within 0.3 units of it.
		// Example: at 20 units per second, a 10-unit flight takes about half a second.
		while (Vector3.Distance (proj.transform.position, target.currentCell.worldPosition + new Vector3 (0, 0.5f, 0)) > 0.3f) {
			proj.transform.position = Vector3.MoveTowards (proj.transform.position, target.currentCell.worldPosition+new Vector3(0, 0.5f, 0), 20*Time.deltaTime);
			yield return new WaitForEndOfFrame ();
		}
		yield return new WaitForSeconds (0.2f);
		Destroy (proj);
		Instantiate (shockImpact, target.currentCell.worldPosition + new Vector3 (0, 0.5f, 0), Quaternion.identity);
		GameObject sh = Instantiate (shockEffect, target.transform.position, Quaternion.identity) as GameObject;
		sh.transform.parent = target.transform;
		// The shock effect object is parented to the target and attached to the effect.
		Effect slowEf = new Effect () {speedAdd = -2, duration = 3, name = "Shock", oneAtATime = true, associatedSpecEffect = sh};
		target.AddEffect (slowEf);
		target.Damage (10, owner);
		yield return new WaitForSeconds (0.5f);
		BattleManager.instance.FreeCamera ();
		yield return new WaitForSeconds (0.8f);
		owner.gameObject.SendMessage ("Finish", SendMessageOptions.DontRequireReceiver);
	}
}
