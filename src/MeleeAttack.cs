/*
 * Strikes the attack target when it is adjacent and close in level; otherwise the enemy paths
 * toward it.
 */
using Apex.AI;
using Apex.Serialization;
using UnityEngine;


public class MeleeAttack : ActionBase
{
    public override void Execute(IAIContext context)
    {
        EnemyContext enemyContext = (EnemyContext)context;

        enemyContext.enemy.PauseAi();

        int dist = BattleManager.instance.GetDistance(enemyContext.enemy.currentCell, enemyContext.enemy.currentAttackTarget.currentCell);
        int levelDif = Mathf.Abs(enemyContext.enemy.currentCell.level - enemyContext.enemy.currentAttackTarget.currentCell.level);
        // Needs grid distance 1 or less and a level difference below 2: levels 3 and 1 differ by
        // 2, so the enemy moves instead.
        if (dist <= 1 && levelDif< 2)
        {
            enemyContext.enemy.BasicAttack();
        }
        else
        {
            enemyContext.enemy.FindPathToTarget(enemyContext.enemy.currentAttackTarget.currentCell, true);
        }
    }
}
