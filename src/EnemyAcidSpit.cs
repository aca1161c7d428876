/*
 * Enemy ability that lobs an acid ball at a cluster of characters and leaves a slowing, damaging
 * acid area there. CanBeUsed chooses and stores the target cell, using a 3-unit blast and a
 * 60-unit throw range. It refuses when an existing AcidSlow visual is within 9 units of that cell.
 * UseAbility throws at that stored cell, so CanBeUsed must be called first. The ThrowAcid
 * coroutine ends the owner's turn with a Finish message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyAcidSpit : EnemyAbility
{
	/// <summary>
	/// Written by CanBeUsed and read by UseAbility; it is null after a refusal.
	/// </summary>
	private Cell savedBestOption;
	public GameObject acidBall;
	public GameObject acidExplosion;
	
	public override bool CanBeUsed()
	{
		if (BattleManager.instance.currentTurn < lastUse)
		{
			return false;
		}
		
		savedBestOption = PointEnemyGroupsInRadius(3,60, owner.currentCell.worldPosition);
		if (savedBestOption != null)
		{
			// Avoids stacking a new pool on top of an existing acid area. Entries without an
			// associated visual are ignored.
			for (int i = 0; i < BattleManager.instance.areaEffects.Count; i++)
			{
				if (BattleManager.instance.areaEffects[i].effect.name == "AcidSlow")
				{
					if (BattleManager.instance.areaEffects[i].associatedSpecEffect)
					{
						if (Vector3.Distance(BattleManager.instance.areaEffects[i].associatedSpecEffect.transform.position, savedBestOption.worldPosition) < 9f)
						{
							savedBestOption = null;
							return false;
						}
					}
				}
			}
		}

		return (savedBestOption != null);
	}

	public override void UseAbility()
	{
		lastUse = BattleManager.instance.currentTurn + cooldown;
		StartCoroutine(ThrowAcid(savedBestOption));
	}

	IEnumerator ThrowAcid(Cell throwTarget)
	{
		
		BattleManager.instance.FocusCameraBetweenTwoObjects(owner.currentCell, throwTarget);
		owner.LookAt(throwTarget);
		owner.currentTurns = 0;
		owner.anim.SetTrigger("attack");
		
		yield return new WaitForSeconds(1f);
		
		GameObject grenade = Instantiate(acidBall, owner.spawnPoint.position, Quaternion.identity);
		
		float dist = Vector3.Distance(grenade.transform.position, throwTarget.worldPosition);
		Vector3 startPos = grenade.transform.position;
		float heightMinus = 3f;
		
		// The arc starts at half the straight distance and falls by 3 per second. Abs keeps it
		// non-negative, and the offset is scaled by deltaTime again: for a 20-unit throw at 60 fps
		// the lift is about 10 × 0.017 ≈ 0.17 per frame.
		float startheight = dist * 0.5f;
		while (Vector3.Distance(grenade.transform.position, throwTarget.worldPosition) > 0.3f)
		{
			Vector3 horizontalPos = Vector3.MoveTowards(grenade.transform.position, throwTarget.worldPosition, 18f * Time.deltaTime);
			startheight = Mathf.Abs(startheight - heightMinus * Time.deltaTime);
			
			grenade.transform.position = horizontalPos + new Vector3(0f,startheight, 0f)* Time.deltaTime;
			
			yield return new WaitForEndOfFrame();
		}
		
		yield return new WaitForSeconds(0.2f);
		Destroy(grenade);
		
		GameObject acid = Instantiate(acidExplosion, throwTarget.worldPosition, Quaternion.identity);
		// Lasts 3 turns and applies 10 damage per turn and −2 speed to those caught in it.
		BattleManager.AreaEffect acidEffect = new BattleManager.AreaEffect()
		{
			duration = 3,
			forceStop = false,
			associatedSpecEffect = acid,
			effect = new Effect()
			{
				name = "AcidSlow",
				damageOnTurn = 10,
				duration = 999,
				speedAdd = -2
			}
		};
		
		BattleManager.instance.AddAreaEffect(acidEffect, throwTarget, 2);
		
		yield return new WaitForSeconds(0.8f);
		
		BattleManager.instance.FreeCamera();
		
		yield return new WaitForSeconds(0.8f);
		
		// DontRequireReceiver means no error is raised if nothing on the owner handles Finish.
		owner.gameObject.SendMessage("Finish",SendMessageOptions.DontRequireReceiver);
	}
}
