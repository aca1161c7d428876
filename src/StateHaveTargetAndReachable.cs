/*
 * Returns score when the enemy has an attack target and a raycast from its shooting cell reaches
 * the target's cell, or when not is set and that line is blocked.
 */
using Apex.AI;
using Apex.Serialization;

public class StateHaveTargetAndReachable : ContextualScorerBase
{
    [ApexSerialization(defaultValue = false)]
    public bool not;

    public override float Score(IAIContext context)
    {
        EnemyContext enemyContext = (EnemyContext)context;

        

        if (enemyContext.enemy.currentAttackTarget != null)
        {
            
            // The line counts as clear only when GetRayCast returns the target's own cell.
            if (BattleManager.instance.GetRayCast(BattleManager.instance.GetCoverShootingCell(enemyContext.enemy.currentCell, enemyContext.enemy.currentAttackTarget.currentCell), enemyContext.enemy.currentAttackTarget.currentCell) == enemyContext.enemy.currentAttackTarget.currentCell)
            {
                
                if (!not)
                {
                    return score;
                }
                else
                {
                    return 0;
                }
                
            }
            else
            {
                if (!not)
                {
                    return 0;
                }
                else
                {
                    return score;
                }
            }
        }

        // Without a target both modes return 0.
        return 0f;
    }
}
