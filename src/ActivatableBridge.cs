/*
 * Toggles a bridge over battle-grid cells. On each Use it either shows the bridge object and makes
 * the cells under the marker transforms walkable, or hides the bridge, drops and kills any unit on
 * those cells and makes them unwalkable. Cells are found by matching each marker's position to a
 * cell's world position within 0.3 units. The new `activated` value is copied to the linked
 * `other` bridge's flag, so that bridge's next Use takes the same branch as this one's.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActivatableBridge : TimedDungeonObject {
    public bool isOpened = false;
    public Transform[] cellsCoords;
    public bool activated = false;
    public ActivatableBridge other;
    public GameObject bridge;
    
    /// <summary>
    /// After the first Use sets isOpened, the base timer refresh is skipped for good.
    /// </summary>
    public override void RefreshTimer () {
        if (!isOpened)  
            base.RefreshTimer();
    }
    
    public void Awake() {
    }
    
    public override void Use() {
        isOpened = true;
        
        if (!activated) {
            bridge.SetActive(true);
            
            List<Cell> bridgeCells = new List<Cell>();
            
            // Each marker adds at most one cell: the inner break stops at the first matching y,
            // and `sucsess` breaks the x loop. A marker with no cell within 0.3 units adds
            // nothing.
            for (int i = 0; i < cellsCoords.Length; i++) {
                Vector3 pos = cellsCoords[i].position;
                
                for (int x = 0; x < BattleManager.instance.cells.GetLength(0); x++) {
                    bool sucsess = false;
                    for (int y = 0; y < BattleManager.instance.cells.GetLength(1); y++) {
                        if (Vector3.Distance(BattleManager.instance.cells[x, y].worldPosition, pos) < 0.3f) {
                            bridgeCells.Add(BattleManager.instance.cells[x, y]);
                            sucsess = true;
                            break;
                        }
                    }
                    if (sucsess) break;
                }
            }
            
            // Only the matched cells change; cells with no marker over them keep their content.
            for (int i = 0; i < bridgeCells.Count; i++) {
                bridgeCells[i].content = CellContent.Walkable;
            }
        }else {
            bridge.SetActive(false);
            
            List<Cell> bridgeCells = new List<Cell>();
            
            for (int i = 0; i < cellsCoords.Length; i++) {
                Vector3 pos = cellsCoords[i].position;
                
                for (int x = 0; x < BattleManager.instance.cells.GetLength(0); x++) {
                    bool sucsess = false;
                    for (int y = 0; y < BattleManager.instance.cells.GetLength(1); y++) {
                        if (Vector3.Distance(BattleManager.instance.cells[x, y].worldPosition, pos) < 0.3f) {
                            bridgeCells.Add(BattleManager.instance.cells[x, y]);
                            sucsess = true;
                            break;
                        }
                    }
                    if (sucsess) break;
                }
            }
            
            for (int i = 0; i < bridgeCells.Count; i++) {
                // Any unit on a collapsing cell starts the fall animation and then dies; the fall
                // coroutine runs on this bridge, not on the unit.
                if (bridgeCells[i].content == CellContent.Enemy || bridgeCells[i].content == CellContent.Character) {
                    StartCoroutine(Fall(bridgeCells[i].unit.transform));
                    bridgeCells[i].unit.Death();
                }
                // Every matched cell ends up unwalkable, whether or not a unit stood on it.
                bridgeCells[i].content = CellContent.Unwalkable;
            }
        }
        
        // The flip comes after both branches, so the next Use takes the opposite branch.
        activated = !activated;
        other.activated = activated;
    }

    /// <summary>
    /// Lowers the target 4 units below its start at 10 units per second of deltaTime, stepping
    /// after each fixed update. It stops within 0.1 units of the goal, about 0.4 seconds at that
    /// speed.
    /// </summary>
    private IEnumerator Fall(Transform trg) {
        Vector3 pos = trg.position - new Vector3(0, 4, 0);
        
        while (Vector3.Distance(trg.position, pos) > 0.1f) {
            trg.position = Vector3.MoveTowards(trg.position, pos, 10 * Time.deltaTime);
            yield return new WaitForFixedUpdate();
        }
    }
}
