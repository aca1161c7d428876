/*
 * Enemy support ability that puts a psi shield on a nearby ally. CanBeUsed requires the cooldown
 * to have passed and a 50% roll, then scans allied enemies within 10 units. UseAbility repeats the
 * same scan to build a candidate list and picks one entry at random. Both scans break at the first
 * ally in range, so only that ally is ever considered, and it qualifies only if it has no
 * PsiShield effect. The Shield coroutine draws a short beam, parents a shield object to the ally,
 * adds the effect and ends the owner's turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyPsiShield : EnemyAbility {

	public GameObject shieldBeam;
	public GameObject shield;
	public override bool CanBeUsed(){
		if (BattleManager.instance.currentTurn >= lastUse) {
			// On half of the ready turns the ability is skipped, whatever allies are around.
			if (Random.Range (0f, 100f) < 50) {
				bool canUse = false;
				for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++) {
					// Distance is measured from this component's transform, while the beam and
					// camera later use cells.
					if (BattleManager.instance.stageEnemies [i] != owner && Vector3.Distance (transform.position, BattleManager.instance.stageEnemies [i].tr.position) < 10) {
						bool alreadyHas = false;
						for (int j = 0; j < BattleManager.instance.stageEnemies [i].effects.Count; j++) {
							if (BattleManager.instance.stageEnemies [i].effects [j].name == "PsiShield") {
								alreadyHas = true;
								break;
							}
						}
						if (!alreadyHas) {
							canUse = true;
						}
						// This break stops the search at the first ally in list order within
						// range, whether or not it qualified. An already shielded first ally
						// therefore makes the result false even if others nearby lack a shield.
						break;
					}
				}
				return canUse;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}

	public override void UseAbility(){
		List<EnemyAi> allies = new List<EnemyAi> ();
		for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++) {
			if (BattleManager.instance.stageEnemies [i] != owner && Vector3.Distance (transform.position, BattleManager.instance.stageEnemies [i].tr.position) < 10) {
				bool alreadyHas = false;
				for (int j = 0; j < BattleManager.instance.stageEnemies [i].effects.Count; j++) {
					if (BattleManager.instance.stageEnemies [i].effects [j].name == "PsiShield") {
						alreadyHas = true;
						break;
					}
				}
				if (!alreadyHas) {
					allies.Add (BattleManager.instance.stageEnemies [i]);
				}
				break;
			}
		}
		// The integer Random.Range excludes its upper bound, so the index falls within the list,
		// which holds at most one ally here. A non-empty list depends on the same conditions that
		// CanBeUsed checked.
		int allyIndex = Random.Range (0, allies.Count);
		StartCoroutine (Shield (allies [allyIndex]));
	}

	IEnumerator Shield(EnemyAi target){
		// Unlike the other abilities here, the cooldown is set when the coroutine starts rather
		// than in UseAbility.
		lastUse = BattleManager.instance.currentTurn + cooldown;
		BattleManager.instance.FocusCameraBetweenTwoObjects (owner.currentCell, target.currentCell);
		owner.currentMuzzleFire.Play ();
		yield return new WaitForSeconds (0.5f);
		GameObject beam = Instantiate (shieldBeam, transform.position + new Vector3 (0, 0.5f, 0), Quaternion.identity) as GameObject;
		LineRenderer beamLine = beam.GetComponent<LineRenderer> ();
		LineRenderer innerBeamLine = beam.GetComponentInChildren<LineRenderer> ();
		beamLine.positionCount = 2;
		beamLine.SetPosition (0, transform.position + new Vector3 (0, 0.5f, 0));
		beamLine.SetPosition (1, target.currentCell.worldPosition + new Vector3 (0, 0.5f, 0));
		innerBeamLine.positionCount = 2;
		innerBeamLine.SetPosition (0, transform.position + new Vector3 (0, 0.5f, 0));
		innerBeamLine.SetPosition (1, target.currentCell.worldPosition + new Vector3 (0, 0.5f, 0));
		yield return new WaitForSeconds (0.3f);
		Destroy (beam);
		GameObject shieldObject = Instantiate (shield, target.currentCell.worldPosition + new Vector3 (0, 0.5f, 0), Quaternion.identity) as GameObject;
		shieldObject.transform.parent = target.tr;
		// The shield adds 9 armor with a duration of 2. Its name "PsiShield" is the marker both
		// scans look for, and the spawned shield object is attached to the effect.
		Effect shieldEffect = new Effect (){armorAdd = 9, name = "PsiShield", duration = 2, associatedSpecEffect = shieldObject};
		target.AddEffect (shieldEffect);
		yield return new WaitForSeconds (0.5f);
		BattleManager.instance.FreeCamera ();
		yield return new WaitForSeconds (0.5f);
		owner.currentTurns = 0;
		owner.Finish ();
	}
}
