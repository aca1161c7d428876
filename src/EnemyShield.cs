/*
 * Self-defense ability that is ready whenever its cooldown has passed. The coroutine plays the Use
 * animation and spawns a shield effect parented to the owner. It then adds an "armor" effect with
 * efarmorAdd armor and -1 speed for efduration, tied to that effect object, and ends the owner's
 * turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyShield : EnemyAbility {

	public GameObject ShieldEffect;
	public AudioClip shieldEffectS;
	/// <summary>
	/// These defaults, a duration of 2 and 10 armor, apply unless they are set on the component.
	/// </summary>
	public int efduration = 2;
	public int efarmorAdd = 10;

	public override bool CanBeUsed(){
		if (BattleManager.instance.currentTurn < lastUse) {
			return false;
		}
		return true;
	}

	public override void UseAbility(){
		lastUse = BattleManager.instance.currentTurn + cooldown;
		StartCoroutine (WarScream());
	}

	IEnumerator WarScream(){
		owner.anim.SetTrigger ("Use");
		yield return new WaitForSeconds (0.4f);
		owner.GetComponent<AudioSource> ().PlayOneShot (shieldEffectS);
		GameObject ef = Instantiate (ShieldEffect, owner.currentCell.worldPosition + new Vector3 (0, 0.5f, 0), Quaternion.Euler (-90, 0, 0)) as GameObject;
		ef.transform.parent = owner.tr;
		yield return new WaitForSeconds (0.4f);
		// The armor bonus comes with -1 speed for the same duration.
		Effect shield = new Effect () {duration = efduration, armorAdd = efarmorAdd, name = "armor", associatedSpecEffect = ef, speedAdd = -1};
		owner.AddEffect (shield);
		yield return new WaitForSeconds (0.4f);
		owner.currentTurns = 0;
		owner.gameObject.SendMessage ("Finish", SendMessageOptions.DontRequireReceiver);
	}

}
