/*
 * Gives a cell the full score only when it is the cell the enemy already stands on, otherwise 0.
 */
using Apex.AI;
using Apex.Serialization;
using UnityEngine;
public class CoverAlreadyHere : CustomScorer<Cell>
{
    public override float Score(IAIContext context, Cell option)
    {
        EnemyContext enemyContext = (EnemyContext)context;

        if (enemyContext.enemy.currentCell == option)
        {
            return score;
        }

        return 0;
    }
}
