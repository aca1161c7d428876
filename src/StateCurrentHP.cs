/*
 * Scales score by the enemy's health fraction, or divides score by that fraction when not is set.
 */
using Apex.AI;
using Apex.Serialization;

public class StateCurrentHP : ContextualScorerBase
{
    [ApexSerialization(defaultValue = false)]
    public bool not;

    public override float Score(IAIContext context)
    {
        EnemyContext enemyContext = (EnemyContext)context;
        if (!not)
        {
            // Casting before the division keeps the fraction: 30 of 60 health with score 10 gives
            // 5, or 20 when inverted.
            return (float)enemyContext.enemy.currentHealth / enemyContext.enemy.maxHealth * score;
        }
        else
        {
            return score / ((float)enemyContext.enemy.currentHealth / enemyContext.enemy.maxHealth);
        }
    }
}
