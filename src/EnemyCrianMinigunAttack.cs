/*
 * Two-turn rocket barrage. The first use marks a zone under every character's current cell and
 * ends the turn without starting the cooldown. The next use starts the cooldown and fires one
 * rocket per marked cell. targets and createdZones are parallel lists filled and cleared together,
 * so index i of each refers to the same strike. Characters that leave a marked cell before the
 * second turn are not hit there. Each rocket deals 80 damage to characters within grid distance
 * 1.4 of its cell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyCrianMinigunAttack : EnemyAbility
{
	public Transform spawn;
	public ParticleSystem muzzle;
	public GameObject rocket;
	private List<Cell> targets = new List<Cell>();
	public GameObject zonePrefab;
	private List<GameObject> createdZones = new List<GameObject>();
	public GameObject Explosion;

	public override bool CanBeUsed()
	{
		if (BattleManager.instance.currentTurn < lastUse)
		{
			return false;
		}
		return true;
	}

	public override void UseAbility()
	{
		// An empty target list means no zones are marked yet, so this use only prepares.
		if (targets.Count == 0)
		{
			StartCoroutine(PrepareToAttack());
		}
		else
		{
			lastUse = BattleManager.instance.currentTurn + cooldown;
			StartCoroutine(Attack());
		}
	}

	IEnumerator PrepareToAttack()
	{
		yield return new WaitForSeconds(0.2f);
		for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++)
		{
			targets.Add(BattleManager.instance.currentCharacters[i].currentCell);
			GameObject created = Instantiate(zonePrefab,
				BattleManager.instance.currentCharacters[i].currentCell.worldPosition + new Vector3(0f, 0.2f, 0f),
				Quaternion.identity);
			createdZones.Add(created);
		}

		yield return new WaitForSeconds(0.5f);
		BattleManager.instance.FreeCamera();
		yield return new WaitForSeconds(0.5f);
		
		
		owner.currentTurns = 0;
		owner.Finish();
	}

	IEnumerator Attack()
	{
			yield return new WaitForSeconds(0.3f);
			muzzle.Play();

			for (int i = 0; i < targets.Count; i++)
			{
				GameObject rocketP = Instantiate(rocket, spawn.position, spawn.rotation);
				// The barrage proceeds in 0.15-second steps; each rocket flies in its own
				// coroutine with its cell and zone passed in.
				StartCoroutine(RocketFly(rocketP, targets[i],createdZones[i]));
				yield return new WaitForSeconds(0.15f);
			}
			
			// Safe to clear here because each RocketFly already holds its own target and zone.
			createdZones.Clear();
			targets.Clear();

			// The fixed wait lets the rockets land before the turn is finished.
			yield return new WaitForSeconds(3f);
			BattleManager.instance.FreeCamera();
			yield return new WaitForSeconds(0.5f);
			owner.currentTurns = 0;
			owner.Finish();
			
	}

	IEnumerator RocketFly(GameObject rocketP, Cell target, GameObject zone)
	{
		float dist = Vector3.Distance(rocketP.transform.position, target.worldPosition);
		Vector3 startPos = rocketP.transform.position;
		float heightMinus = 3f;
		
		float startheight = dist * 0.5f;
		while (Vector3.Distance(rocketP.transform.position, target.worldPosition) > 0.3f)
		{
			Vector3 horizontalPos = Vector3.MoveTowards(rocketP.transform.position, target.worldPosition, 20f * Time.deltaTime);
			startheight = Mathf.Abs(startheight - heightMinus * Time.deltaTime);
			// Turns the rocket toward its next arced position; the height falls by 3 per second
			// from half the starting distance.
			rocketP.transform.LookAt(horizontalPos + new Vector3(0f,startheight, 0f));
			rocketP.transform.position = horizontalPos + new Vector3(0f,startheight, 0f)* Time.deltaTime;
			
			yield return new WaitForEndOfFrame();
		}
		
		yield return new WaitForSeconds(0.2f);
		Destroy(rocketP);
		Instantiate(Explosion,target.worldPosition+new Vector3(0f, 0.3f,0f), Quaternion.identity);
		Destroy(zone);

		for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++)
		{
			if (BattleManager.instance.GetDistance(BattleManager.instance.currentCharacters[i].currentCell, target) <=
			    1.4f)
			{
				BattleManager.instance.currentCharacters[i].Damage(80,owner);
			}
		}
	}
}
