/*
 * Previews cover around the cursor: GetCoversForTheCell reads the cover on each of a cell's four
 * orthogonal neighbours, and ActivateTransparentCovers shows that cover as icons on eight preview
 * objects under the cursor's first child, one per surrounding cell. Each preview holds small-cover
 * icons at children 0–3 and big-cover icons at 4–7, indexed in the same direction order as the
 * returned array. DeactivateTransparentCovers hides all of them.
 */
using UnityEngine;

public partial class BattleManager : MonoBehaviour
{

    /// <summary>
    /// Result order is left, right, up, down (x-1, x+1, y+1, y-1); out-of-grid directions keep the
    /// array's default Cover value.
    /// </summary>
    public Cover[] GetCoversForTheCell(Cell cell) {
        Vector2[] positionsAround = new Vector2[8];
        positionsAround[0] = new Vector2(cell.x - 1, cell.y);
        positionsAround[1] = new Vector2(cell.x + 1, cell.y);
        positionsAround[2] = new Vector2(cell.x, cell.y + 1);
        positionsAround[3] = new Vector2(cell.x, cell.y - 1);
        Cover[] coversAround = new Cover[4];

        for(int i = 0; i < 4; i++) {
            if (positionsAround[i].x < 0 || positionsAround[i].x > cells.GetLength(0) - 1) {
                continue;
            }
            if (positionsAround[i].y < 0 || positionsAround[i].y > cells.GetLength(1) - 1) {
                continue;
            }
            coversAround[i] = cells[(int)positionsAround[i].x, (int)positionsAround[i].y].cover;
            // A bare neighbour exactly one level higher counts as small cover, e.g. cell level 2,
            // neighbour level 3 with Cover.None gives Cover.Small.
            if (coversAround[i] == Cover.None && cells[(int)positionsAround[i].x, (int)positionsAround[i].y].level == cell.level + 1) {
                coversAround[i] = Cover.Small;
            }
        }

        return coversAround;
    }

    private void ActivateTransparentCovers(Cell cell) {
        Vector2[] positionsAround = new Vector2[] {
            new Vector2(-1, 0),
            new Vector2(-1, -1),
            new Vector2( 0, -1),
            new Vector2( 1, -1),
            new Vector2( 1,  0),
            new Vector2( 1,  1),
            new Vector2( 0,  1),
            new Vector2(-1,  1)
        };

        Transform futureCell = cursor.GetChild(0);
        for (int i = 0; i < 8; i = i + 1) {
            Transform futureCover = futureCell.GetChild(i);
     
            GameObject[] smallCoversAround = new GameObject[4];
            GameObject[] bigCoversAround = new GameObject[4];

            for (int k = 0; k < 4; k = k + 1) {
                smallCoversAround[k] = futureCover.GetChild(k).gameObject;
                bigCoversAround[k] = futureCover.GetChild(k + 4).gameObject;
            }

            // The bounds tests come first so that short-circuiting stops the cells lookup from
            // indexing outside the grid.
            if (cell.x + positionsAround[i].x >= 0
            && cell.x + positionsAround[i].x < cells.GetLength(0)
            && cell.y + positionsAround[i].y >= 0
            && cell.y + positionsAround[i].y < cells.GetLength(1)
            && cells[cell.x + (int)positionsAround[i].x, cell.y + (int)positionsAround[i].y].content == CellContent.Walkable) {
                Cover[] coversAround = GetCoversForTheCell(cells[cell.x + (int)positionsAround[i].x, cell.y + (int)positionsAround[i].y]);
                for (int j = 0; j < 4; j++) {
                    smallCoversAround[j].SetActive(coversAround[j] == Cover.Small);
                    bigCoversAround[j].SetActive(coversAround[j] == Cover.Big);
                }

            }
            else {
                for (int j = 0; j < 4; j++) {
                    smallCoversAround[j].SetActive(false);
                    bigCoversAround[j].SetActive(false);
                }
            }
        }
    }

    private void DeactivateTransparentCovers() {
        Transform futureCell = cursor.GetChild(0);
        for (int i = 0; i < 8; i = i + 1) {
            Transform futureCover = futureCell.GetChild(i);
            // Clears all eight icons per preview, small and big, across all eight previews.
            for (int j = 0; j < 8; j = j + 1) {
                futureCover.GetChild(j).gameObject.SetActive(false);
            }
        }
    }

}
