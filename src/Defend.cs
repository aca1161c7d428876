/*
 * Pauses the enemy's AI, then skips its turn unless maybeOverwatch returns true, which ends the
 * action first.
 */
using Apex.AI;
using Apex.Serialization;
using UnityEngine;


public class Defend : ActionBase
{
    public override void Execute(IAIContext context)
    {
        EnemyContext enemyContext = (EnemyContext)context;

        enemyContext.enemy.PauseAi();

        if (enemyContext.enemy.maybeOverwatch())
            return;

        enemyContext.enemy.SkipTurn();
        
    }
}
