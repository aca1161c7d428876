/*
 * Rates a cell that has cover against the attack target's cell, higher the nearer it is to the
 * target; a cell without that cover gets 0.
 */
using Apex.AI;
using Apex.Serialization;
using UnityEngine;
public class CoverDistanceToTarget : CustomScorer<Cell>
{
    public override float Score(IAIContext context, Cell option)
    {
        EnemyContext enemyContext = (EnemyContext)context;

        int dist = BattleManager.instance.GetDistance(enemyContext.enemy.currentAttackTarget.currentCell, option);

        Cover targetCover = BattleManager.instance.CoverFrom(option, enemyContext.enemy.currentAttackTarget.currentCell).cover;
        if (targetCover != Cover.None)
        {
            // Float division, then clamp: with score 10, distance 4 gives 5, distance 2 or less
            // gives 10, and distance 25 is raised to 1.
            return Mathf.Clamp(score * 2/dist, 1f, score);
        }

        return 0;
    }
}
