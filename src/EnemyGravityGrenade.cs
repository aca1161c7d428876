/*
 * Throws a grenade at the best cluster found by PointEnemyGroupsInRadius, using a 6-unit blast and
 * a 20-unit throw range. CanBeUsed stores that cell and UseAbility throws at it, so the two must
 * be called in that order. On impact, characters within grid distance 3 take 10 damage and each
 * has a 50% chance of a two-turn stun. Neutral targets within the same distance take 10 damage
 * without a stun. Every DestructibleCover within 6 world units is destroyed. The coroutine then
 * frees the camera and sends Finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyGravityGrenade : EnemyAbility
{
	public GameObject grenadePrefab;
	public GameObject explosion;
	private Cell savedBestOption;
	
	public override bool CanBeUsed()
	{
		if (BattleManager.instance.currentTurn < lastUse)
		{
			return false;
		}
		
		savedBestOption = PointEnemyGroupsInRadius(6,20, owner.currentCell.worldPosition);
		
		return (savedBestOption != null);
	}

	public override void UseAbility()
	{
		lastUse = BattleManager.instance.currentTurn + cooldown;
		StartCoroutine(ThrowGrenade(savedBestOption));
	}

	IEnumerator ThrowGrenade(Cell throwTarget)
	{
		BattleManager.instance.FocusCameraBetweenTwoObjects(owner.currentCell, throwTarget);
		owner.LookAt(throwTarget);
		owner.currentTurns = 0;
		owner.anim.SetTrigger("Throw");

		yield return new WaitForSeconds(0.9f);

		// Starts 1.5 units above the owner's cell and travels at 14 units per second along the
		// same shrinking arc as the acid throw.
		GameObject grenade = Instantiate(grenadePrefab, owner.currentCell.worldPosition + new Vector3(0f,1.5f,0f), Quaternion.identity);
		
		float dist = Vector3.Distance(grenade.transform.position, throwTarget.worldPosition);
		Vector3 startPos = grenade.transform.position;
		float heightMinus = 3f;
		
		float startheight = dist * 0.5f;
		while (Vector3.Distance(grenade.transform.position, throwTarget.worldPosition) > 0.3f)
		{
			Vector3 horizontalPos = Vector3.MoveTowards(grenade.transform.position, throwTarget.worldPosition, 14f * Time.deltaTime);
			startheight = Mathf.Abs(startheight - heightMinus * Time.deltaTime);
			
			grenade.transform.position = horizontalPos + new Vector3(0f,startheight, 0f)* Time.deltaTime;
			
			yield return new WaitForEndOfFrame();
		}
		
		yield return new WaitForSeconds(0.2f);
		Destroy(grenade);
		Instantiate(explosion, throwTarget.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.Euler(-90, 0, 0));
		

		for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++)
		{
			// Uses BattleManager's GetDistance between cells, while the cover check below uses
			// world distance from the cell position.
			if (BattleManager.instance.GetDistance(BattleManager.instance.currentCharacters[i].currentCell, throwTarget) <=
			    3f)
			{
				if (Random.Range(0f, 100f) < 50)
				{
					Effect stunEffect = new Effect()
					{
						name = "Stun",
						duration = 2,
						stun = true
					};
					BattleManager.instance.currentCharacters[i].AddEffect(stunEffect);
				}
				
				BattleManager.instance.currentCharacters[i].Damage(10, owner);
			}
		}

		for (int i = 0; i < BattleManager.instance.neutralTargets.Count; i++)
		{
			if (BattleManager.instance.GetDistance(BattleManager.instance.neutralTargets[i].currentCell, throwTarget) <=
			    3f)
			{
				BattleManager.instance.neutralTargets[i].Damage(10, owner);
			}
		}
		
		// Searches the scene for every DestructibleCover on each impact.
		DestructibleCover[] covers = FindObjectsOfType<DestructibleCover>();
		for (int i = 0; i < covers.Length; i++)
		{
			if (Vector3.Distance(covers[i].transform.position, throwTarget.worldPosition) <= 6f)
			{
				covers[i].Death();
			}
		}

		yield return new WaitForSeconds(0.5f);
		BattleManager.instance.FreeCamera();
		yield return new WaitForSeconds(0.8f);
		owner.gameObject.SendMessage("Finish",SendMessageOptions.DontRequireReceiver);
	}
}
