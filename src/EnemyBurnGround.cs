/*
 * Sets fire to the cells of up to three characters. A character counts as a target when
 * GetRayCast, from the cover shooting cell toward it, reaches its own cell and it is within grid
 * distance 10 of the owner. CanBeUsed and CreateBurn apply the same test, so the target list is
 * built again after the one-second wait. Each chosen cell gets a five-turn Fire area effect worth
 * 20 damage per turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBurnGround : EnemyAbility
{
	public GameObject fireEffect;

	public override bool CanBeUsed()
	{
		if (BattleManager.instance.currentTurn < lastUse)
		{
			return false;
		}
		for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++)
		{
			if (BattleManager.instance.GetRayCast(BattleManager.instance.GetCoverShootingCell(owner.currentCell, BattleManager.instance.currentCharacters[i].currentCell), BattleManager.instance.currentCharacters[i].currentCell) ==
			    BattleManager.instance.currentCharacters[i].currentCell)
			{
				if (BattleManager.instance.GetDistance(owner.currentCell, BattleManager.instance.currentCharacters[i].currentCell) <= 10)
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
		StartCoroutine(CreateBurn());
	}

	IEnumerator CreateBurn()
	{
		// The turn is ended before the delay; the Finish message comes only after all fires are
		// placed.
		owner.currentTurns = 0;
		owner.currentMuzzleFire.Play();
		yield return new WaitForSeconds(1f);
		List<BattleCharacter> avTargets = new List<BattleCharacter>();
		for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++)
		{
			if (BattleManager.instance.GetRayCast(BattleManager.instance.GetCoverShootingCell(owner.currentCell, BattleManager.instance.currentCharacters[i].currentCell), BattleManager.instance.currentCharacters[i].currentCell) ==
			    BattleManager.instance.currentCharacters[i].currentCell)
			{
				if (BattleManager.instance.GetDistance(owner.currentCell, BattleManager.instance.currentCharacters[i].currentCell) <= 10)
				{
					avTargets.Add(BattleManager.instance.currentCharacters[i]);
				}
			}
		}

		// The upper bound of the integer Random.Range is exclusive: with 5 targets min(6,4) = 4
		// gives 1 to 3 fires, and with one target it gives exactly 1.
		int amount = Random.Range(1,Mathf.Min(avTargets.Count+1,4));
		for (int i = 0; i < amount; i++)
		{
			int rand = Random.Range(0, avTargets.Count);
			GameObject created = Instantiate(fireEffect, avTargets[rand].currentCell.worldPosition+new Vector3(0f,0.2f,0f), Quaternion.identity);
			BattleManager.AreaEffect fireEffectSpec = new BattleManager.AreaEffect()
			{
				associatedSpecEffect = created,
				duration = 5,
				effect = new Effect()
				{
					name = "Fire",
					damageOnTurn = 20,
					duration = 10
				}
			};
			BattleManager.instance.AddAreaEffect(fireEffectSpec, avTargets[rand].currentCell, 0);
			
			// Removing the chosen target keeps the picks distinct.
			avTargets.RemoveAt(rand);
		}
		
		owner.gameObject.SendMessage("Finish",SendMessageOptions.DontRequireReceiver);
	}
}
