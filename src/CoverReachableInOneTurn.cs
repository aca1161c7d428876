/*
 * Gives full score to cells within currentTurns times movementSpeed grid distance of the enemy,
 * else 0; two turns at speed 4 reach 8 cells.
 */
using Apex.AI;
using Apex.Serialization;
using UnityEngine;
public class CoverReachableInOneTurn : CustomScorer<Cell>
{
    public override float Score(IAIContext context, Cell option)
    {
        EnemyContext enemyContext = (EnemyContext)context;

        int dist = BattleManager.instance.GetDistance(enemyContext.enemy.currentCell, option);

        if (dist <= enemyContext.enemy.currentTurns*enemyContext.enemy.movementSpeed)
        {
            return score;
        }

        return 0;
    }
}
