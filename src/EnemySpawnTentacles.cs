/*
 * On Start, spawns up to four tentacle enemies on random walkable cells next to this object's
 * cell, then registers each one on the grid and in stageEnemies. The walkable neighbours are
 * gathered first and then drawn without replacement, so fewer walkable cells mean fewer tentacles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnemySpawnTentacles : MonoBehaviour {

    public EnemyAi owner;
    
    public GameObject TentaclePrefab;

    void Start()
    {
        Vector2[] neigbours = new Vector2[] { new Vector2(-1, 0), new Vector2(-1, -1), new Vector2(0, -1), new Vector2(1, -1), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 0.1f), new Vector2(-1, 1) };

        Cell currentCell = BattleManager.instance.GetCell(transform.position);
        List<Cell> neigbourCells = new List<Cell>();
        for (int x = 0; x < neigbours.Length; x++)
        {
            // An offset cell is kept only when both of its indices lie strictly between 0 and the
            // grid length on that axis.
            if ((currentCell.x + neigbours[x].x) > 0 && (currentCell.y + neigbours[x].y) > 0 && (currentCell.x + neigbours[x].x) < BattleManager.instance.cells.GetLength(0) && (currentCell.y + neigbours[x].y) < BattleManager.instance.cells.GetLength(1))
            {
                if (BattleManager.instance.cells[(currentCell.x + (int)neigbours[x].x), (currentCell.y + (int)neigbours[x].y)].content == CellContent.Walkable)
                {
                    neigbourCells.Add(BattleManager.instance.cells[(currentCell.x + (int)neigbours[x].x), (currentCell.y + (int)neigbours[x].y)]);
                }
            }
        }

        // There are four attempts; with three walkable neighbours only three tentacles appear,
        // because the Count check skips the rest.
        for (int x = 0; x < 4; x++)
        {
            if (neigbourCells.Count > 0)
            {
                int cellIndex = UnityEngine.Random.Range(0, neigbourCells.Count);
                GameObject newEnemy = Instantiate(TentaclePrefab, neigbourCells[cellIndex].worldPosition, Quaternion.identity);

                // Setting the cell's content and unit and the AI's currentCell keeps the grid and
                // the unit in agreement.
                neigbourCells[cellIndex].content = CellContent.Enemy;

                EnemyAi ai = newEnemy.GetComponent<EnemyAi>();
                neigbourCells[cellIndex].unit = ai;
                ai.currentCell = neigbourCells[cellIndex];
                BattleManager.instance.stageEnemies.Add(ai);
                // Removing the used cell stops two tentacles from landing on the same cell.
                neigbourCells.RemoveAt(cellIndex);
                newEnemy.transform.parent = transform.parent;
            }
        }
    }
}
