/*
 * Returns score as soon as any of the enemy's abilities reports CanBeUsed, else 0; an empty
 * ability array gives 0.
 */
using Apex.AI;
using Apex.Serialization;

public class HaveAvailableAbilities : ContextualScorerBase
{
    

    public override float Score(IAIContext context)
    {
        EnemyContext enemyContext = (EnemyContext)context;

        for (int x = 0; x < enemyContext.enemy.abilities.Length; x++)
        {
            if (enemyContext.enemy.abilities[x].CanBeUsed())
            {
                return score;
            }
        }

        return 0;
    }
}
