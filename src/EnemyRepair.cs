/*
 * Enemy support ability that heals a damaged ally. An ally qualifies when it is below max health,
 * is not the owner and lies closer than currentTurns × movementSpeed × 2 cells. UseAbility scores
 * each candidate and takes the lowest score. If that ally is adjacent, the Heal coroutine restores
 * 20 health and ends the turn; otherwise the owner is sent to path toward it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyRepair : EnemyAbility {

	public GameObject healingImpact;
	public override bool CanBeUsed(){
		bool ok = false;
		for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++) {
			// Example: 2 turns at movementSpeed 3 allow allies fewer than 12 cells away.
			if (BattleManager.instance.stageEnemies[i].currentHealth < BattleManager.instance.stageEnemies[i].maxHealth && BattleManager.instance.stageEnemies[i] != owner && BattleManager.instance.GetDistance(owner.currentCell, BattleManager.instance.stageEnemies[i].currentCell) < owner.currentTurns*owner.movementSpeed*2) {
				ok = true;
				break;
			}
		}
		return ok;
	}

	public override void UseAbility(){
		List<EnemyAi> patients = new List<EnemyAi>();
		List<float> percs = new List<float>();
		List<int> distances = new List<int> ();
		for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++) {
			if (BattleManager.instance.stageEnemies[i].currentHealth < BattleManager.instance.stageEnemies[i].maxHealth && BattleManager.instance.stageEnemies[i] != owner && BattleManager.instance.GetDistance(owner.currentCell, BattleManager.instance.stageEnemies[i].currentCell) < owner.currentTurns*owner.movementSpeed*2) {
				patients.Add (BattleManager.instance.stageEnemies [i]);
				percs.Add (BattleManager.instance.stageEnemies[i].currentHealth/(float)BattleManager.instance.stageEnemies[i].maxHealth);
				distances.Add (BattleManager.instance.GetDistance (owner.currentCell, BattleManager.instance.stageEnemies [i].currentCell));
			}
		}
		float best = 200f;
		int chosen = 0;
		for (int i = 0; i < patients.Count; i++) {
			// The score is the health fraction plus 0.2 per cell of distance, and the lowest wins.
			// Example: 50% health at 3 cells scores 1.1, while 20% health at 5 cells scores 1.2,
			// so the nearer, healthier ally is chosen. The best score starts at 200, so the first
			// candidate replaces it.
			if (percs [i] + distances [i] * 0.2f < best) {
				best = percs [i] + distances [i] * 0.2f;
				chosen = i;
			}
		}
		// With no candidate the owner just ends its turn, since chosen would not index anything.
		if (patients.Count == 0) {
			owner.currentTurns = 0;
			owner.Finish ();
		} else {
			// Healing needs a distance of 1 cell or less.
			if (BattleManager.instance.GetDistance (owner.currentCell, patients [chosen].currentCell) <= 1) {
				StartCoroutine (Heal (patients [chosen]));
			} else {
				// This branch only starts movement; no heal happens in it.
				owner.FindPathToTarget (patients [chosen].currentCell, true);
			}
		}

	}

	IEnumerator Heal(EnemyAi target){
		BattleManager.instance.FocusCameraBetweenTwoObjects (owner.currentCell, target.currentCell);
		owner.currentMuzzleFire.Play ();
		yield return new WaitForSeconds (0.5f);
		Instantiate (healingImpact, target.currentCell.worldPosition + new Vector3 (0, 0.5f, 0), Quaternion.Euler (-90, 0, 0));
		target.OnHeal (20);
		yield return new WaitForSeconds (0.5f);
		BattleManager.instance.FreeCamera ();
		yield return new WaitForSeconds (0.5f);
		owner.currentTurns = 0;
		owner.Finish ();
	}

}
