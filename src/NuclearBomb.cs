/*
 * Makes a timed bomb that goes off on its own turn. Once the battle turn has passed createdTurn,
 * StartTurn explodes it, dealing 150 to every character and enemy within 5.7 units and destroying
 * cover in that range, then passes the turn on.
 */
using System.Collections.Generic;
using UnityEngine;

public class NuclearBomb : NeutralTarget
{
    public GameObject explosion;
    public int createdTurn;

    void Explode()
    {
        Instantiate(explosion, this.transform.position, Quaternion.identity);
        var targetCharct = new List<BattleUnit>();
        for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++)
        {
            if (Vector3.Distance(transform.position, BattleManager.instance.currentCharacters[i].transform.position) <= 5.7f)
            {
                targetCharct.Add(BattleManager.instance.currentCharacters[i]);
            }
        }
        for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++)
        {
            if (Vector3.Distance(transform.position, BattleManager.instance.stageEnemies[i].transform.position) <= 5.7f)
            {
                targetCharct.Add(BattleManager.instance.stageEnemies[i]);
            }
        }
        for (int i = 0; i < targetCharct.Count; i++)
        {
            targetCharct[i].Damage(150, this);
        }
        for (int i = 0; i < BattleManager.instance.cellsGos.GetLength(0); i++)
        {
            for (int j = 0; j < BattleManager.instance.cellsGos.GetLength(1); j++)
            {
                // Units count at exactly 5.7, but cover must be strictly closer.
                if (Vector3.Distance(transform.position, BattleManager.instance.cellsGos[i, j].transform.position) < 5.7f)
                {
                    if (BattleManager.instance.cellsGos[i, j].coverToDestroy != null)
                    {
                        BattleManager.instance.cellsGos[i, j].coverToDestroy.Death();
                    }
                }
            }
        }
        this.Death();
        Destroy(this.gameObject);
    }

    public override void StartTurn()
    {
        base.StartTurn();
        currentTurns = 0;
        // The strict comparison gives at least one turn of warning: a bomb created on turn 3
        // explodes when currentTurn reaches 4.
        if (BattleManager.instance.currentTurn > createdTurn)
        {
            Explode();
        }
        // EnemyTurn runs even after Explode; Unity defers Destroy to the end of the frame, so this
        // object can still make the call.
        BattleManager.instance.EnemyTurn();
    }
}
