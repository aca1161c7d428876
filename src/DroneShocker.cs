using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drone attached to an enemy that shocks its current host for damage and can move to another
/// enemy. While idle it circles its owner. After FlyAway picks a target it flies there, attaches to
/// the target as a child object, joins that target's shocker list and makes the target its new
/// owner, so later shocks hit the new host.
/// </summary>
public class DroneShocker : MonoBehaviour {
    Transform tr;
    float rotationSpeed = 30f;
    bool isFlying;
    EnemyAi nextTarget;

    public GameObject explosion;
    public EnemyAi owner;
    public int durability = 3;
    public ParticleSystem muzzle;

    void Awake()
    {
        tr = transform;
        rotationSpeed = Random.Range(30f, 90f);
    }

    void Update () {
        if (!isFlying)
            tr.RotateAround(owner.transform.position, Vector3.up, rotationSpeed * Time.deltaTime);
        else
        {
            // Flight aims 1.5 units above the target at 20 units per second and snaps into place
            // once within 0.1 units.
            if (Vector3.Distance(tr.position, nextTarget.tr.position + new Vector3(0, 1.5f, 0)) > 0.1f)
                tr.position = Vector3.MoveTowards(tr.position, nextTarget.tr.position + new Vector3(0, 1.5f, 0), 20f * Time.deltaTime);
            else
            {
                tr.parent = nextTarget.tr;
                tr.localPosition = new Vector3(Random.Range(0.7f, 1.1f), Random.Range(1.1f, 1.6f), 0);
                nextTarget.AssignedShockers.Add(this);
                owner = nextTarget;
                isFlying = false;
                nextTarget = null;
            }
        }
    }

    public void Shock()
    {
        muzzle.Play();
        GetComponent<AudioSource>().Play();
        durability--;
        // The integer overload excludes its upper bound, so each shock deals 5 to 9 damage.
        owner.Damage(Random.Range(5, 10), null);
        if (durability == 0)
        {
            Instantiate(explosion, tr.position, Quaternion.identity);
            owner.AssignedShockers.Remove(this);
			Destroy(gameObject);
		}
    }

    public void FlyAway()
    {
        if (durability == 0)
        {
            Instantiate(explosion, tr.position, Quaternion.identity);
            Destroy(gameObject);
        }

		nextTarget = null;
        tr.parent = null;
        // The loop keeps overwriting nextTarget, so the last living enemy within 30 units in list
        // order is chosen.
        for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++)
        {
            if (!BattleManager.instance.stageEnemies[i].isDead && Vector3.Distance(tr.position, BattleManager.instance.stageEnemies[i].tr.position) < 30f)
            {
                nextTarget = BattleManager.instance.stageEnemies[i];
                isFlying = true;
            }
        }
        // With no enemy in range, the drone explodes instead of flying.
        if (nextTarget == null)
        {
            Instantiate(explosion, tr.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }
}
