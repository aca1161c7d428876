/*
 * Rates the cover the enemy's cell gives against its attack target, Small 2 and Big 5, scaled by
 * score, or inverted when not is set.
 */
using Apex.AI;
using Apex.Serialization;
using UnityEngine;

public class StateCoverDefense : ContextualScorerBase
{
    [ApexSerialization(defaultValue = false)]
    public bool not;

    public override float Score(IAIContext context)
    {
        EnemyContext enemyContext = (EnemyContext)context;

        int ret = 0;
        if (enemyContext.enemy.currentAttackTarget != null)
        switch (BattleManager.instance.CoverFrom(enemyContext.enemy.currentCell, BattleManager.instance.GetCoverShootingCell(enemyContext.enemy.currentAttackTarget.currentCell, enemyContext.enemy.currentCell)).cover)
        {
            case Cover.None:
                break;
            case Cover.Small:
                ret += 2;
                break;
            case Cover.Big:
                ret += 5;
                break;
            default:
                break;
        }

        if (!not)
        {
            return ret * score;
        }
        else
        {
            // The inverted form is score/(ret+1): with score 10, Big gives 10/6, about 1.67, and
            // no cover gives 10; no target also counts as no cover.
            return score / (ret + 1);
        }
    }
}
