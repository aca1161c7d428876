/*
 * Returns score when some walkable cell with cover against the attack target lies nearer to both
 * the target and the enemy than they are to each other, else 0; no target gives 0.
 */
using Apex.AI;
using Apex.Serialization;
using UnityEngine;

public class StateHaveCoverBetweenYouAndEnemy : ContextualScorerBase
{

    public override float Score(IAIContext context)
    {
        EnemyContext enemyContext = (EnemyContext)context;
        if (enemyContext.enemy.currentAttackTarget == null)
        {
            return 0;
        }

        // Scans the whole grid, calling CoverFrom for each walkable cell, and returns at the first
        // match.
        for (int x = 0; x < BattleManager.instance.cells.GetLength(0); x++)
        {
            for (int y = 0; y < BattleManager.instance.cells.GetLength(1); y++)
            {
                if (BattleManager.instance.cells[x,y].content == CellContent.Walkable)
                {
                    if (BattleManager.instance.CoverFrom(BattleManager.instance.cells[x, y], enemyContext.enemy.currentAttackTarget.currentCell).cover != Cover.None)
                    {
                        // With the enemy 10 units from its target, a covered cell 6 from the
                        // target and 7 from the enemy qualifies; one 6 from the target but 12 from
                        // the enemy does not.
                        if(Vector3.Distance(BattleManager.instance.cells[x,y].worldPosition, enemyContext.enemy.currentAttackTarget.currentCell.worldPosition) < Vector3.Distance(enemyContext.enemy.currentCell.worldPosition, enemyContext.enemy.currentAttackTarget.currentCell.worldPosition)) {
                            if (Vector3.Distance(BattleManager.instance.cells[x, y].worldPosition, enemyContext.enemy.currentCell.worldPosition) < Vector3.Distance(enemyContext.enemy.currentCell.worldPosition, enemyContext.enemy.currentAttackTarget.currentCell.worldPosition))
                            {

                                return score;
                            }
                        }
                    }
                }
            }
        }

        return 0;
    }
}
