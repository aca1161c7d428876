/*
 * Subscribes in Start to the unit's deathAbility event. When that event fires, it spawns an
 * explosion and an acid visual, then registers a five-turn AcidSlow area effect (8 damage per
 * turn) on the cell under the unit.
 */
using UnityEngine;

public class EnemyAfterDeathAcidCloud : MonoBehaviour {
	
	public GameObject effect;
	public GameObject explosion;
	
	void Start()
	{
		EnemyAi thisUnit = GetComponent<EnemyAi>();
		thisUnit.deathAbility += CreateAcidCloud;
	}

	public void CreateAcidCloud()
	{
		
		Instantiate(explosion, transform.position + new Vector3(0f,1f,0f), Quaternion.Euler(-90,0,0));
		GameObject acid = Instantiate(effect, transform.position + new Vector3(0f,0.5f,0f), Quaternion.identity);
		BattleManager.AreaEffect acidEffect = new BattleManager.AreaEffect()
		{
			associatedSpecEffect = acid,
			duration = 5,
			forceStop = false,
			effect = new Effect()
			{
				name = "AcidSlow",
				duration = 10,
				damageOnTurn = 8
			}
		};
		BattleManager.instance.AddAreaEffect(acidEffect, BattleManager.instance.GetCell(transform.position), 2);
	}
}
