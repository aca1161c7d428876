/*
 * Pauses the enemy's AI, then fires a ranged attack unless maybeOverwatch returns true, which ends
 * the action there.
 */
using Apex.AI;
using Apex.Serialization;



public class AttackTarget : ActionBase
{
    public override void Execute(IAIContext context)
    {
        EnemyContext enemyContext = (EnemyContext)context;

        enemyContext.enemy.PauseAi();

        if (enemyContext.enemy.maybeOverwatch())
            return;

        enemyContext.enemy.RangedAttack();
    }
}
