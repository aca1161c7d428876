/*
 * Rates a cell as a firing spot: when the line from its shooting cell reaches the target, the
 * score depends on the target's cover, and weaker cover scores higher.
 */
using Apex.AI;
using Apex.Serialization;
using UnityEngine;
public class CoverReachableTarget : CustomScorer<Cell>
{
    public override float Score(IAIContext context, Cell option)
    {
        EnemyContext enemyContext = (EnemyContext)context;

        float ret = 0f;

        // The line counts as clear only when GetRayCast returns the target's own cell; any other
        // result leaves ret at 0.
        Cell coverCell = BattleManager.instance.GetRayCast(BattleManager.instance.GetCoverShootingCell(option, enemyContext.enemy.currentAttackTarget.currentCell), enemyContext.enemy.currentAttackTarget.currentCell);
        if (coverCell == enemyContext.enemy.currentAttackTarget.currentCell)
        {

            Cover targetCover = BattleManager.instance.CoverFrom(enemyContext.enemy.currentAttackTarget.currentCell, BattleManager.instance.GetCoverShootingCell(option, enemyContext.enemy.currentAttackTarget.currentCell)).cover;
            // Multipliers are None 2, Small 1.5 and Big 1, so with score 10 a target in small
            // cover yields 15.
            switch (targetCover)
            {
                case Cover.None:
                    ret += 2f;
                    break;
                case Cover.Small:
                    ret += 1.5f;
                    break;
                case Cover.Big:
                    ret += 1f;
                    break;
                default:
                    break;
            }
        }
        // Any cell more than 14 grid cells from the target scores 0, whatever its line of fire.
        if (BattleManager.instance.GetDistance(option, enemyContext.enemy.currentAttackTarget.currentCell) > 14)
        {
            ret = 0;
        }

        return ret * score;
    }
}
