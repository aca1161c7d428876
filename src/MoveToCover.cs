/*
 * Collects nearby cells the enemy could stand on, lets the attached scorers pick one through
 * GetBest, then moves there. If the enemy already stands on the best cell, a melee enemy skips its
 * turn and a ranged one fires; if there is no best cell, it skips its turn.
 */
using Apex.AI;
using Apex.Serialization;
using UnityEngine;
using System.Collections.Generic;

public class MoveToCover : ActionWithOptions<Cell>
{
    public override void Execute(IAIContext context)
    {
        EnemyContext enemyContext = (EnemyContext)context;



        List<Cell> possibleTiles = new List<Cell>();

        // The search half-width is movementSpeed times currentTurns: speed 3 with 2 turns gives
        // offsets -6 to 5 on each axis, and 0 turns adds no candidates.
        int range = enemyContext.enemy.movementSpeed * enemyContext.enemy.currentTurns;


        for (int x = -range; x < range; x++)
        {
            for (int y = -range; y < range; y++)
            {
                if ((enemyContext.enemy.currentCell.x + x) > 0 && (enemyContext.enemy.currentCell.x + x) < BattleManager.instance.cells.GetLength(0)
                    && (enemyContext.enemy.currentCell.y + y) > 0 && (enemyContext.enemy.currentCell.y + y) < BattleManager.instance.cells.GetLength(1))
                {

                    // The enemy's own cell is accepted although it is occupied, so staying put can
                    // win.
                    if (BattleManager.instance.cells[(enemyContext.enemy.currentCell.x + x), (enemyContext.enemy.currentCell.y + y)].content == CellContent.Walkable || BattleManager.instance.cells[(enemyContext.enemy.currentCell.x + x), (enemyContext.enemy.currentCell.y + y)] == enemyContext.enemy.currentCell)
                    {
                        // A candidate's own cover must be None.
                        if (BattleManager.instance.cells[(enemyContext.enemy.currentCell.x + x), (enemyContext.enemy.currentCell.y + y)].cover == Cover.None)
                        {
                            possibleTiles.Add(BattleManager.instance.cells[(enemyContext.enemy.currentCell.x + x), (enemyContext.enemy.currentCell.y + y)]);
                        }
                    }
                }
            }
        }

        Cell best = GetBest(context, possibleTiles);

        if (best == null)
        {
            enemyContext.enemy.PauseAi();
            enemyContext.enemy.SkipTurn();
            return;
        }

        enemyContext.enemy.PauseAi();

        // Same cell is decided by grid coordinates.
        if (best.x != enemyContext.enemy.currentCell.x || best.y != enemyContext.enemy.currentCell.y)
        {
            enemyContext.enemy.FindPathToTarget(best, false);
        }
        else
        {
            if (enemyContext.enemy.isMelee)
            {
                enemyContext.enemy.PauseAi();
                enemyContext.enemy.SkipTurn();
            }
            else
            {
                enemyContext.enemy.RangedAttack();
            }
        }
    }
}
