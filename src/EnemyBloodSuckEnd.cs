/*
 * Ends the drain started by EnemyBloodSuckStart once the target is gone or dead. It clears the
 * sucking flag and animation and removes the two saved effects (from the target only if one
 * remains), then sends Finish. It ignores the cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBloodSuckEnd : EnemyAbility
{

	public EnemyBloodSuckStart startScript;

	public override bool CanBeUsed()
	{
		if (owner.currentAttackTarget == null || owner.currentAttackTarget.isDead)
		{
			if (startScript.isSucking)
			{
				return true;
			}
		}
		return false;
	}
	
	public override void UseAbility()
	{
		StartCoroutine(BloodSuck());
	}
	IEnumerator BloodSuck()
	{
		owner.anim.SetBool("isSucking", false);
		startScript.isSucking = false;
		
		yield return new WaitForSeconds(0.5f);
		if (owner.currentAttackTarget != null)
		{
			owner.currentAttackTarget.RemoveEffect(startScript.savedEf1);
		}
		owner.RemoveEffect(startScript.savedEf2);

		yield return new WaitForSeconds(0.4f);
		owner.currentTurns = 0;

		yield return new WaitForSeconds(0.8f);
		owner.gameObject.SendMessage("Finish",SendMessageOptions.DontRequireReceiver);
	}
}
