/*
 * Lets a wounded enemy heal itself by healAmount without ending its turn. The turn counter is
 * decreased by one and Continue is sent instead of Finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyFirstAid : EnemyAbility
{
	public AudioClip sound;
	public GameObject healEffect;
	public int healAmount = 15;

	public override bool CanBeUsed()
	{
		if (BattleManager.instance.currentTurn < lastUse)
		{
			return false;
		}
		
		if (owner.currentHealth >= owner.maxHealth*0.7f)
		{
			return false;
		}

		// The chance is 20 divided by the health fraction, in percent: at 50% health it is 40%, at
		// 20% it is 100%, and just under the 70% cut-off it is about 29%.
		if (Random.Range(0f, 100f) < (20f / ((float) owner.currentHealth / (float) owner.maxHealth)))
		{
			return true;
		}

		return false;
	}

	public override void UseAbility()
	{
		lastUse = BattleManager.instance.currentTurn + cooldown;
		StartCoroutine(FirstAid());
	}

	IEnumerator FirstAid()
	{
		GetComponent<AudioSource>().PlayOneShot(sound);
		owner.anim.SetTrigger("Use");
		Instantiate(healEffect, owner.currentCell.worldPosition + new Vector3(0f,0.5f,0f), Quaternion.Euler(-90,0,0));
		yield return new WaitForSeconds(0.4f);
		owner.OnHeal(healAmount);
		yield return new WaitForSeconds(0.4f);
		owner.currentTurns--;
		owner.gameObject.SendMessage("Continue",SendMessageOptions.DontRequireReceiver);
	}
}
