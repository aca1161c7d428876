/*
 * Makes a one-shot turret that fires at a visible enemy when used. Use picks a target and starts
 * AttackTarget, which aims the gun and rolls a hit from cover, distance and the target's dodge. It
 * spawns a projectile whether the shot hits or misses, then removes the cannon; if no enemy
 * qualifies, the cannon is removed at once.
 */
using UnityEngine;
using System.Collections;

public class NeutralCannon : TimedDungeonObject {
	public bool isOpened;
	public AudioSource shotSound;
	public Transform gun;
	public Transform spawn;
	public ParticleSystem muzzle;
	public GameObject projectile;
	public float damageKoef;
	public Animation anim;
	
	public override void RefreshTimer()
	{
		// An opened cannon stops counting down, so the timer cannot remove it during the attack
		// coroutine.
		if (!isOpened)
		{
			base.RefreshTimer();
		}
	}
	
	public override void Use()
	{
		isOpened = true;
		activeEffect.SetActive(false);
		// Enemies are tried in list order: the first living one closer than 16 whose ray from this
		// cell ends on its own cell is attacked. The return keeps Remove from running before the
		// coroutine finishes.
		for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++)
		{
			if (!BattleManager.instance.stageEnemies[i].isDead && BattleManager.instance.GetDistance(currentCell, BattleManager.instance.stageEnemies[i].currentCell) < 16)
			{
				Cell rayEnd = BattleManager.instance.GetRayCast(currentCell, BattleManager.instance.stageEnemies[i].currentCell);
				if (rayEnd == BattleManager.instance.stageEnemies[i].currentCell)
				{
					StartCoroutine(AttackTarget(BattleManager.instance.stageEnemies[i]));
					return;
				}
			}
		}
		Remove();
	}
	
	IEnumerator AttackTarget(BattleUnit target)
	{
		if (anim)
		{
			anim.Play();
		}
		yield return new WaitForSeconds(0.2f);
		
		gun.LookAt(target.currentCell.worldPosition);
		yield return new WaitForSeconds(0.1f);
		
		muzzle.Play();
		shotSound.Play();
		// The base of 80 becomes 105 with no cover, 40 behind small cover and 0 behind big cover,
		// which can never pass the roll below.
		float accuracy = 80;
		switch(BattleManager.instance.CoverFrom(target.currentCell, currentCell).cover)
		{
		case Cover.None:
			accuracy += 25;
			break;
		case Cover.Small:
			accuracy -= 40;
			break;
		case Cover.Big:
			accuracy -= 80;
			break;
		}
		int distance = BattleManager.instance.GetDistance(currentCell, target.currentCell);
		// Distance is clamped to the table's last index, so targets beyond the table's length
		// reuse the final multiplier.
		float distanceMultiplier = Character.EnemyAccuracy[Mathf.Min(distance, Character.EnemyAccuracy.Length-1)];
		
		accuracy *= distanceMultiplier;
		// A hit needs two separate rolls: one under the accuracy and one at or above the target's
		// dodgeChance.
		if (Random.Range(0f, 100f) < accuracy && Random.Range(0f, 100f) >= target.dodgeChance)
		{
			GameObject bullet = Instantiate(projectile, spawn.position, spawn.rotation) as GameObject;
			Projectile proj = bullet.GetComponent<Projectile>();
			proj.parent = null;
			bullet.transform.LookAt(target.currentCell.worldPosition + new Vector3(0f, 1.5f, 0f));
			proj.isHit = true;
			proj.targetHit = target;
			yield return new WaitForSeconds(0.2f);
			// Damage scales with difficulty: damageKoef 20 at difficulty 2 gives (int)(20*2*1.25)
			// = 50.
			target.Damage((int)(damageKoef*GameManager.instance.currentDifficulty*1.25f), null);
		}
		else
		{
			muzzle.Play();
			GameObject newBullet = Instantiate(projectile, spawn.position, spawn.rotation) as GameObject;
			// A miss still fires a visible round, aimed up to 2 units off the target on each axis.
			newBullet.transform.LookAt(target.currentCell.worldPosition + new Vector3(0f, 1.5f, 0f) + new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f), Random.Range(-2f, 2f)));
			Projectile proj = newBullet.GetComponent<Projectile>();
			proj.isHit = false;
			proj.parent = null;
			proj.targetHit = null;
			switch (Localization.language)
			{
			case "English":
				target.hudMessage.Add("Missed!", Color.white, 0);
				break;
			case "Russian":
				target.hudMessage.Add("Промах!", Color.white, 0);
				break;
			case "French":
				target.hudMessage.Add("Missed!", Color.white, 0);
				break;
			case "Chinese":
				target.hudMessage.Add("Missed!", Color.white, 0);
				break;
			}
			yield return new WaitForSeconds(0.3f);
		}
		yield return new WaitForSeconds(0.5f);
		Remove();
	}
	
	public override void Remove()
	{
		base.Remove();
	}
}
