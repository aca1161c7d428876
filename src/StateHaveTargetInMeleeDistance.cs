/*
 * Scores whether an enemy should still move toward its attack target. Walkable cells among the
 * target's eight neighbours are collected and sorted nearest-first from the enemy. Then the first
 * one reachable within the search area from GetLimitedCells (movementSpeed*3) is found. It returns
 * 1 when there is no target, the speed is zero, or no neighbour is reachable. It returns 0 when
 * the path fits within movementSpeed*2, and otherwise returns the configured score.
 */
using Apex.AI;
using System.Collections.Generic;
using UnityEngine;
using Apex.AI.Components;

public class StateHaveTargetInMeleeDistance : ContextualScorerBase
{
    public override float Score(IAIContext context)
    {
        var ourcontext = (EnemyContext)context;

        if (ourcontext.enemy.currentAttackTarget != null && ourcontext.enemy.movementSpeed > 0)
        {
            Vector2[] offsets = new Vector2[8] { new Vector2(-1, 1), new Vector2(0, 1), new Vector2(1, 1), new Vector2(-1, 0), new Vector2(1, 0), new Vector2(-1, -1), new Vector2(0, -1), new Vector2(1, -1) };

            List<Cell> nearbyCells = new List<Cell>();

            for (int i = 0; i < 8; i++)
            {
                if (ourcontext.enemy.currentAttackTarget.currentCell.x + (int)offsets[i].x > 0 &&
                    ourcontext.enemy.currentAttackTarget.currentCell.y + (int)offsets[i].y > 0 &&
                    ourcontext.enemy.currentAttackTarget.currentCell.x + (int)offsets[i].x < BattleManager.instance.cells.GetLength(0) &&
                    ourcontext.enemy.currentAttackTarget.currentCell.y + (int)offsets[i].y < BattleManager.instance.cells.GetLength(1) &&
                    BattleManager.instance.cells[ourcontext.enemy.currentAttackTarget.currentCell.x + (int)offsets[i].x, ourcontext.enemy.currentAttackTarget.currentCell.y + (int)offsets[i].y].content == CellContent.Walkable)
                {
                    nearbyCells.Add(BattleManager.instance.cells[ourcontext.enemy.currentAttackTarget.currentCell.x + (int)offsets[i].x, ourcontext.enemy.currentAttackTarget.currentCell.y + (int)offsets[i].y]);
                }
            }

            // Sorting is skipped for two or fewer cells, which are then tried in offset order.
            if (nearbyCells.Count > 2)
            {
                // Bubble sort that moves smaller GetDistance values toward the front, so the loop
                // below tries the nearest cell first.
                for (int i = 0; i < nearbyCells.Count - 1; i++)
                {
                    for (int j = nearbyCells.Count - 2; j >= 0; j--)
                    {
                        if (BattleManager.instance.GetDistance(ourcontext.enemy.currentCell, nearbyCells[j]) > BattleManager.instance.GetDistance(ourcontext.enemy.currentCell, nearbyCells[j + 1]))
                        {
                            Cell temp = nearbyCells[j];
                            nearbyCells[j] = nearbyCells[j + 1];
                            nearbyCells[j + 1] = temp;
                        }
                    }
                }
            }
            

            Cell targetCell = null;
            bool ourStopCondition = false;

            for (int i = 0; i < nearbyCells.Count; i++)
            {
                var path = Pathfinding.instance.PathFinding(ourcontext.enemy.currentCell.x, ourcontext.enemy.currentCell.y, nearbyCells[i].x, nearbyCells[i].y, BattleManager.instance.GetLimitedCells(ourcontext.enemy.currentCell.x, ourcontext.enemy.currentCell.y, ourcontext.enemy.movementSpeed * 3));

                // A path must have more than one entry to count. The first cell that yields one
                // ends the search.
                if (path != null && path.Length > 1)
                {
                    ourStopCondition = true;
                    targetCell = nearbyCells[i];
                    break;
                }

            }

            if (!ourStopCondition)
            {
                return 1f;
            }

            var pathNew = Pathfinding.instance.PathFinding(ourcontext.enemy.currentCell.x, ourcontext.enemy.currentCell.y, targetCell.x, targetCell.y, BattleManager.instance.GetLimitedCells(ourcontext.enemy.currentCell.x, ourcontext.enemy.currentCell.y, ourcontext.enemy.movementSpeed*3));
            

            if (pathNew == null)
            {
                return 1f;
            }



            // For example, movementSpeed 2 gives 4. A path of 4 or fewer entries scores 0, and a
            // path of 6 returns score.
            int turnNumbers = ourcontext.enemy.movementSpeed * 2;

            if (turnNumbers <= 1)
            {
                return 1f;
            }

            if (turnNumbers >= pathNew.Length)
            {
                return 0f;
            }

            return score;
        }

        return 1f;

    }
}
