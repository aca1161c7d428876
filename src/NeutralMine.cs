/*
 * Makes a proximity mine: every quarter second, Update looks for any character or enemy within
 * detectRadius and, on finding one, detonates it through Damage. Any call to Damage, whatever the
 * amount, hits each unit in range for 50, destroys cover in range, then kills and destroys the
 * mine.
 */
using System.Collections.Generic;
using UnityEngine;

public class NeutralMine : NeutralTarget
{
    public GameObject explosion;
    public float detectRadius = 5f;

    float lastCheckE;

    public override void Damage(int amount, BattleUnit attacker)
    {
        Instantiate(explosion, transform.position, Quaternion.identity);
        var targetCharct = new List<BattleUnit>();
        for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++)
        {
            if (Vector3.Distance(transform.position, BattleManager.instance.currentCharacters[i].transform.position) <= this.detectRadius)
            {
                targetCharct.Add(BattleManager.instance.currentCharacters[i]);
            }
        }
        for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++)
        {
            if (Vector3.Distance(transform.position, BattleManager.instance.stageEnemies[i].transform.position) <= detectRadius)
            {
                targetCharct.Add(BattleManager.instance.stageEnemies[i]);
            }
        }
        for(int i = 0; i < targetCharct.Count; i++)
        {
            // The damage is fixed at 50 and the incoming amount is ignored, so the Damage(0, this)
            // from Update still deals full damage.
            targetCharct[i].Damage(50, this);
        }
        for (int i = 0; i < BattleManager.instance.cellsGos.GetLength(0); i++)
        {
            for (int j = 0; j < BattleManager.instance.cellsGos.GetLength(1); j++)
            {
                // Units count at exactly detectRadius, but cover must be strictly closer, so cover
                // sitting exactly at the radius survives.
                if (Vector3.Distance(transform.position, BattleManager.instance.cellsGos[i, j].transform.position) < detectRadius && BattleManager.instance.cellsGos[i, j].coverToDestroy != null)
                {
                    BattleManager.instance.cellsGos[i, j].coverToDestroy.Death();
                }
            }
        }
        this.Death();
        Destroy(this.gameObject);
    }

    public override void Update()
    {
        base.Update();
        // lastCheckE starts at 0, so the first Update already checks; after that, checks run at
        // most every 0.25 s.
        if (Time.time > lastCheckE)
        {
            lastCheckE = Time.time + 0.25f;
            for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++)
            {
                if (Vector3.Distance(transform.position, BattleManager.instance.currentCharacters[i].transform.position) <= this.detectRadius)
                {
                    this.Damage(0, this);
                    // The return stops the scan because the mine has just been destroyed.
                    return;
                }
            }
            for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++)
            {
                if (Vector3.Distance(transform.position, BattleManager.instance.stageEnemies[i].transform.position) <= detectRadius)
                {
                    this.Damage(0, this);
                    return;
                }
            }
        }
    }

    public override void CheckAggro() { }

    /// <summary>
    /// The mine takes no action on its turn: it clears its turns and hands control straight back
    /// through EnemyTurn.
    /// </summary>
    public override void StartTurn()
    {
        base.StartTurn();
        currentTurns = 0;
        BattleManager.instance.EnemyTurn();
    }
}
