using Apex.AI;
using Apex.Serialization;
using UnityEngine;

/// <summary>
/// Lets the attached scorers pick an ability through GetBest and uses it after pausing the AI; with
/// no best ability the enemy skips its turn.
/// </summary>
public class UseBestAbility : ActionWithOptions<EnemyAbility>
{
    

    public override void Execute(IAIContext context)
    {
        EnemyContext enemyContext = (EnemyContext)context;

        EnemyAbility best = GetBest(context, enemyContext.enemy.abilities);
        
        if (best != null)
        {
            enemyContext.enemy.PauseAi();
            best.UseAbility();
        }
        else
        {
            enemyContext.enemy.PauseAi();
            enemyContext.enemy.SkipTurn();
            return;
        }
    }
}
