/*
 * Barrage ability with limited rockets. CanBeUsed needs rockets left, an expired cooldown and a
 * target cell from PointEnemyGroupsInRadius with a clear raycast, and it stores that cell for
 * UseAbility. The coroutine plays the Rockets animation and launches 16 projectiles flagged isHit
 * false, one per frame, at random points around the cell. After a pause it deals 50 damage to each
 * character near the cell and destroys destructible cover in the same radius.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyRockets : EnemyAbility {

	public int rocketsAmount;
	public GameObject grenadePrefab;
	private Cell savedBestOption;
	public Transform [] spawnPoints;

	public override bool CanBeUsed(){
		if (rocketsAmount == 0) {
			return false;
		}
		if (BattleManager.instance.currentTurn < lastUse) {
			return false;
		}
		// The chosen cell is cached in savedBestOption, so UseAbility must follow a successful
		// CanBeUsed to fire at the cell that was checked.
		savedBestOption = PointEnemyGroupsInRadius (4, 60, owner.currentCell.worldPosition);
		if (savedBestOption != null && BattleManager.instance.GetRayCast (owner.currentCell, savedBestOption) == savedBestOption) {
			return true;
		} else {
			return false;
		}
	}

	public override void UseAbility(){
		rocketsAmount--;
		lastUse = BattleManager.instance.currentTurn + cooldown;
		StartCoroutine (ThrowGrenade (savedBestOption));
	}

	IEnumerator ThrowGrenade(Cell throwTarget){
		BattleManager.instance.FocusCameraBetweenTwoObjects (owner.currentCell, throwTarget);
		owner.LookAt (throwTarget);
		// All of the owner's actions are spent before the animation starts.
		owner.currentTurns = 0;
		owner.anim.SetTrigger ("Rockets");
		yield return new WaitForSeconds (1.1f);
		for (int i = 0; i < 16; i++) {
			GameObject grenade = Instantiate (grenadePrefab, spawnPoints [Random.Range (0, spawnPoints.Length)].position, Quaternion.identity) as GameObject;
			// Each projectile aims at a point up to 3.5 units off the target on the ground axes,
			// spreading the volley.
			grenade.transform.LookAt (throwTarget.worldPosition + new Vector3 (Random.Range (-3.5f, 3.5f), 0, Random.Range (-3.5f, 3.5f)));
			Projectile proj = grenade.GetComponent<Projectile> ();
			proj.isHit = false;
			proj.parent = owner;
			yield return new WaitForEndOfFrame ();
		}
		yield return new WaitForSeconds (0.8f);
		for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++) {
			// GetDistance yields an int, so this hits characters up to 3 cells from the target
			// cell.
			if (BattleManager.instance.GetDistance (BattleManager.instance.currentCharacters [i].currentCell, throwTarget) <= 3.66f) {
				BattleManager.instance.currentCharacters [i].Damage (50, owner);
			}
		}
		DestructibleCover[] covers = FindObjectsOfType (typeof (DestructibleCover)) as DestructibleCover[];
		for (int i = 0; i < covers.Length; i++) {
			// Cover is tested in world units from the target position, not in cells.
			if (Vector3.Distance (covers [i].transform.position, throwTarget.worldPosition) <= 3.66f) {
				covers [i].Death ();
			}
		}
		yield return new WaitForSeconds (0.5f);
		BattleManager.instance.FreeCamera ();
		yield return new WaitForSeconds (0.8f);
		owner.gameObject.SendMessage ("Finish", SendMessageOptions.DontRequireReceiver);
	}

}
