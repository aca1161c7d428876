/*
 * Rates how exposed the attack target is to the enemy: the target's cover against the enemy's
 * shooting cell gives None 5, Small 3 and Big 1, times score.
 */
using Apex.AI;
using Apex.Serialization;

public class StateCoverReachability : ContextualScorerBase
{
    [ApexSerialization(defaultValue = false)]
    public bool not;

    public override float Score(IAIContext context)
    {
        EnemyContext enemyContext = (EnemyContext)context;

        float ret = 0f;
        if (enemyContext.enemy.currentAttackTarget != null)
        {

            switch (BattleManager.instance.CoverFrom(enemyContext.enemy.currentAttackTarget.currentCell, BattleManager.instance.GetCoverShootingCell(enemyContext.enemy.currentCell, enemyContext.enemy.currentAttackTarget.currentCell)).cover)
            {
                case Cover.None:
                    ret += 5;
                    break;
                case Cover.Small:
                    ret += 3;
                    break;
                case Cover.Big:
                    ret += 1;
                    break;
                default:
                    break;
            }
        }
        if (!not)
        {
            return ret * score;
        }
        else
        {
            // With not set the result is score/ret, so score 6 against Small cover gives 2; no
            // target leaves ret at 0, which returns 0 in both modes.
            return ret == 0f ? 0f : score / ret;
        }
    }
}
