using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drone that circles a BattleCharacter and fires single shots through the Shoot coroutine. Shoot
/// waits briefly, gets accuracy from GetAccuracy, rolls hit and dodge, and spawns a projectile
/// aimed at the target or scattered around it. It then applies damage after half a second and
/// spends one durability point, exploding at zero. GetAccuracy starts from a distance table,
/// adjusts for the target's cover and for the height difference, and returns a percentage.
/// </summary>
public class DroneShooter : MonoBehaviour {
    Transform tr;
    float rotationSpeed = 30f;

    public GameObject explosion;
    public BattleCharacter owner;
    public ParticleSystem muzzle;
    public AudioSource fireSource;
    public GameObject bullet;
    public int minDamage;
    public int maxDamage;
    public int durability = 3;

    void Awake()
    {
        tr = transform;
        rotationSpeed = Random.Range(30f, 90f);
    }
	
	// Update is called once per frame
	void Update () {
        tr.RotateAround(owner.transform.position, Vector3.up, rotationSpeed * Time.deltaTime);
    }

    public IEnumerator Shoot (Cell cellToAttack)
    {
        yield return new WaitForSeconds(Random.Range(0.3f, 0.5f));
        float accuracy = GetAccuracy(cellToAttack);
		// An empty target cell ends the shot before any effect, without spending durability.
		if (cellToAttack.unit == null)
		{
			yield break;
		}
        Animator anims = cellToAttack.unit.anim;
        // Player control is taken away for the shot.
        BattleManager.instance.haveControl = false;
        yield return new WaitForSeconds(0.1f);
		transform.LookAt(cellToAttack.worldPosition + new Vector3(0f, 1f, 0));
		muzzle.Play();
		int anyoneHit = 0;
		fireSource.Play();
		bool isHit = false;
        bool isDodged = false;
        // The hit roll compares against the percentage, so an accuracy of 70 hits 70% of the time
        // and anything above 100 always hits.
        isHit = Random.Range(0f, 100f) < accuracy;
        if (cellToAttack != null && cellToAttack.unit != null)
		{
			// A stunned target cannot dodge. Otherwise a dodgeChance of 20 dodges 20% of the time,
			// even after a successful hit roll.
			isDodged = (Random.Range(0f, 100f)) < (cellToAttack.unit.dodgeChance) && !cellToAttack.unit.isStunned;
		}
        else
        {
            // The target can vanish during the waits; the shot then spends durability and stops
            // without firing.
            durability--;
            if (durability == 0)
            {
                Instantiate(explosion, tr.position, Quaternion.identity);
                owner.assignedShooters.Remove(this);
                Destroy(gameObject);
            }
            yield break;
        }
		GameObject newBullet = Instantiate(bullet, muzzle.transform.position, muzzle.transform.rotation) as GameObject;
		if (isHit && !isDodged)
		{
			newBullet.transform.LookAt(cellToAttack.worldPosition + new Vector3(0f, 1.5f, 0));
			Projectile proj = newBullet.GetComponent<Projectile>();
			proj.isHit = true;
			proj.parent = null;
			proj.targetHit = cellToAttack.unit;
			anyoneHit++;
		}
		else
		{
			// A miss scatters the aim point by up to 2 units on each axis.
			newBullet.transform.LookAt(cellToAttack.worldPosition + new Vector3(0f, 1.5f, 0) + new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f), Random.Range(-2f, 2f)));
			Projectile proj = newBullet.GetComponent<Projectile>();
			proj.isHit = false;
			proj.parent = null;
			proj.targetHit = cellToAttack.unit;

			if (isDodged)
			{
				switch (Localization.language)
				{
					case "English":
						cellToAttack.unit.hudMessage.Add("Dodged!", Color.white, 0f);
						break;
					case "Russian":
						cellToAttack.unit.hudMessage.Add("Уклонился!", Color.white, 0f);
						break;
					case "French":
						cellToAttack.unit.hudMessage.Add("Dodged!", Color.white, 0f);
						break;
					case "Chinese":
						cellToAttack.unit.hudMessage.Add("回避!", Color.white, 0f);
						break;
				}
				cellToAttack.unit.anim.SetTrigger("Dodge");
				// Only receivers that implement ChangeState react, and others ignore the message
				// without error.
				cellToAttack.unit.SendMessage("ChangeState", EnemyAi.EnemyState.Aggressive, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				switch (Localization.language)
				{
					case "English":
						cellToAttack.unit.hudMessage.Add("Missed!", Color.white, 0f);
						break;
					case "Russian":
						cellToAttack.unit.hudMessage.Add("Промах!", Color.white, 0f);
						break;
					case "French":
						cellToAttack.unit.hudMessage.Add("Missed!", Color.white, 0f);
						break;
					case "Chinese":
						cellToAttack.unit.hudMessage.Add("错过!", Color.white, 0f);
						break;
				}
				cellToAttack.unit.SendMessage("ChangeState", EnemyAi.EnemyState.Aggressive, SendMessageOptions.DontRequireReceiver);
			}
			// On a miss, cover between the target and the drone's owner has a 50% chance to hand
			// the projectile that cell's destructible cover.
			Cell coveringCell = BattleManager.instance.CoverFrom(cellToAttack, owner.currentCell);
			if (coveringCell.cover != Cover.None)
				if (Random.Range(0f, 100f) < 50f)
				{
					CellGo cov = BattleManager.instance.cellsGos[coveringCell.x, coveringCell.y];
					if (cov.coverToDestroy != null)
					{
						proj.coverToDestroy = cov;
					}
				}
		}
		// Damage lands after the projectile delay. anyoneHit is either 0 or 1, so the loop applies
		// damage at most once.
		yield return new WaitForSeconds(0.5f);
        if (anyoneHit > 0)
            anims.SetTrigger("Damage");
		// Damage scales with the owner's level and excludes the upper bound; for example, min 5,
		// max 10 and level 2 give 7 to 11.
		int damageAdd = Random.Range(minDamage + owner.charact.level, maxDamage + owner.charact.level);
		for (int i = 0; i < anyoneHit; i++)
		{
			// Rechecked because the unit may have left the cell during the wait.
			if (cellToAttack.unit) {
				cellToAttack.unit.Damage(damageAdd, owner);
			}
		}

        durability--;
        if (durability == 0)
        {
            Instantiate(explosion, tr.position, Quaternion.identity);
            owner.assignedShooters.Remove(this);
            Destroy(gameObject);
        }
    }

    public float GetAccuracy(Cell cellToAttackR)
    {
        float accuracy = 100f;
        // Distances beyond 19 use the table entry at 19; for example, a distance of 25 reads index
        // 19.
        int distanceR = Mathf.Min(BattleManager.instance.GetDistance(owner.currentCell, cellToAttackR), 19);
        float temp = 1f;
        temp = Character.StandartAccuracy[distanceR];
        accuracy *= temp;
        // Cover counts only beyond 2 cells. No cover adds 25, small cover subtracts 40 and big
        // cover subtracts 80, each floored at 0; for example, a table value of 0.6 gives 60, and
        // small cover lowers that to 20.
        if (distanceR > 2)
        {
            Cell targCell = BattleManager.instance.CoverFrom(cellToAttackR, BattleManager.instance.GetCoverShootingCell(owner.currentCell, cellToAttackR));
            switch (targCell.cover)
            {
                case Cover.None:
                    accuracy += 25f;
                    break;
                case Cover.Small:
                    accuracy = Mathf.Max(0, accuracy - 40);
                    break;
                case Cover.Big:
                    accuracy = Mathf.Max(0f, accuracy - 80f);
                    break;
            }
        }
        if (owner.currentCell.level != cellToAttackR.level)
        {
            // Each level the owner stands above the target adds 10 and each level below subtracts
            // 10. This step is not clamped, so from level 2 against level 0 a base of 90 becomes
            // 110.
            int delta = owner.currentCell.level - cellToAttackR.level;
            accuracy += delta * 10;
        }
        return accuracy;
    }
}
