/*
 * Drains blood from the owner's current attack target within grid distance 5. It deals 30% of the
 * target's max health, moves a line effect back to the owner, then heals the owner by the same
 * amount. savedEf1 and savedEf2 are the effects EnemyBloodSuckEnd later removes from the target
 * and the owner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBloodSuckStart : EnemyAbility
{
	public GameObject suckLine;
	public Effect savedEf1;
	public Effect savedEf2;
	public GameObject bloodEffect;
	/// <summary>
	/// Read by EnemyBloodSuckEnd, which needs it true to run and sets it false.
	/// </summary>
	public bool isSucking = true;

	public override bool CanBeUsed()
	{
		if (BattleManager.instance.currentTurn < lastUse)
		{
			return false;
		}

		if (owner.currentAttackTarget != null)
		{
			if (!owner.currentAttackTarget.isDead)
			{
				if (BattleManager.instance.GetDistance(owner.currentCell, owner.currentAttackTarget.currentCell) <= 5)
				{
					return true;
				}
			}
		}

		return false;
	}

	public override void UseAbility()
	{
		lastUse = BattleManager.instance.currentTurn + cooldown;
		StartCoroutine(BloodSuck());
	}

	IEnumerator BloodSuck()
	{
		BattleManager.instance.FocusCameraBetweenTwoObjects(owner.currentCell, owner.currentAttackTarget.currentCell);
		
		owner.anim.SetBool("isSucking", true);
		yield return new WaitForSeconds(0.5f);
		suckLine.SetActive(true);
		Vector3 forward = owner.currentAttackTarget.currentCell.worldPosition - owner.currentCell.worldPosition + new Vector3(0f, 0.5f, 0f);
		Instantiate(bloodEffect, owner.currentAttackTarget.currentCell.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
		suckLine.transform.position = owner.currentAttackTarget.currentCell.worldPosition + new Vector3(0f, 0.5f, 0f);
		Instantiate(bloodEffect, owner.currentCell.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
		// Truncated toward zero: a target with 95 max health takes (int)28.5 = 28.
		int dam = (int)((float)owner.currentAttackTarget.maxHealth * 0.3f);
		owner.currentAttackTarget.Damage(dam, owner);

		// The line travels at 4 units per second, so a 5-unit gap takes about 1.25 seconds before
		// the heal lands.
		while (Vector3.Distance(suckLine.transform.position, owner.currentCell.worldPosition) > 0.1f)
		{
			yield return new WaitForEndOfFrame();
			suckLine.transform.position = Vector3.MoveTowards(suckLine.transform.position,
				owner.currentCell.worldPosition, 4f * Time.deltaTime);
		}

		suckLine.SetActive(false);
		// Heals by the computed amount, not by whatever damage Damage actually applied.
		owner.OnHeal(dam);
		yield return new WaitForSeconds(0.5f);

		yield return new WaitForSeconds(0.4f);
		
		BattleManager.instance.FreeCamera();
		
		
		owner.currentTurns = 0;

		owner.anim.SetBool("isSucking", false);
		
		yield return new WaitForSeconds(0.8f);
		owner.gameObject.SendMessage("Finish",SendMessageOptions.DontRequireReceiver);
	}
}
