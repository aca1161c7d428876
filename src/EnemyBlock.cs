/*
 * Toggles a crusader's block stance. Entering the block plays the effect and finishes the turn.
 * The next use drops the block, starts the cooldown and continues the turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBlock : EnemyAbility
{
	public EnemyCrusader crusader;
	public GameObject effect;
	
	/// <summary>
	/// Refuses while on cooldown or while the owner's EnemyThrowSword has a spot. A unit already
	/// blocking always passes, so it can leave the block. Otherwise the block is allowed only when
	/// no character stands within 6 units.
	/// </summary>
	public override bool CanBeUsed()
	{
		if (BattleManager.instance.currentTurn < lastUse)
		{
			return false;
		}
		
		EnemyThrowSword throwAbility = owner.GetComponent<EnemyThrowSword>();
		if (throwAbility.haveSpot)
		{
			return false;
		}
		if (crusader.isInBlock)
		{
			return true;
		}
		for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++)
		{
			if (Vector3.Distance(BattleManager.instance.currentCharacters[i].transform.position,
				    transform.position) < 6f)
			{
				return false;
			}
		}

		return true;
	}

	public override void UseAbility()
	{
		if (crusader.isInBlock)
		{
			crusader.anim.SetBool("Block",false);
			crusader.isInBlock = false;
			// The cooldown starts only when the block ends, not when it begins.
			lastUse = BattleManager.instance.currentTurn + cooldown;
			crusader.Continue();
		}
		else
		{
			StartCoroutine(StartBlock());
		}
	}

	IEnumerator StartBlock()
	{
		crusader.anim.SetBool("Block",true);
		crusader.isInBlock = true;
		// Each call turns the owner, so it ends up facing the last character in the list.
		for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++)
		{
			owner.LookAt(BattleManager.instance.currentCharacters[i].currentCell);
		}
		yield return new WaitForSeconds(1f);
		Instantiate(effect, transform.position, Quaternion.Euler(-90,0,0));
		
		yield return new WaitForSeconds(0.5f);
		
		crusader.currentTurns = 0;
		crusader.Finish();
	}

}
