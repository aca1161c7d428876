/*
 * Builds the battle-grid cells for one generated room. It finds this GameObject's tile among the
 * dungeon's tiles and sizes the grid at half the tile's x and z bounds, with cells 2 units apart.
 * It then fills the grid in passes: walkable floor, edge walls with big cover except near used
 * doorways, obstacle tags on children and grandchildren, and a final pass of direct big obstacles.
 * LevelControl markers then set cell heights. Later passes overwrite earlier ones on the same
 * cell, so their order decides a cell's final content and cover.
 */
using DunGen;
using UnityEngine;

public class RoomCellsInfo : MonoBehaviour {
    public bool haveWalls = true;
    
    public Cell[,] GetCellInfo() {
        // If no tile matches this GameObject, width and height stay 0 and the result is a 0×0
        // array. Every loop below then runs zero times, so the null curTile is never read.
        int width = 0;
        int height = 0;
        Tile curTile = null;
        
        for (int i = 0; i < GeneratedBattleManager.gInstance.dungeonCreated.AllTiles.Count; i++) {
            if (gameObject == GeneratedBattleManager.gInstance.dungeonCreated.AllTiles[i].gameObject) {
                // A tile 20 by 16 units gives a 10 by 8 grid, one cell per 2 units.
                width = Mathf.RoundToInt(GeneratedBattleManager.gInstance.dungeonCreated.AllTiles[i].Placement.Bounds.size.x / 2);
                height = Mathf.RoundToInt(GeneratedBattleManager.gInstance.dungeonCreated.AllTiles[i].Placement.Bounds.size.z / 2);
                curTile = GeneratedBattleManager.gInstance.dungeonCreated.AllTiles[i];
                break;
            }
        }
        
        Cell[,] cells = new Cell[width, height];
        // The room origin is rounded to whole units before the cells are laid out.
        int originX = Mathf.RoundToInt(transform.position.x);
        int originZ = Mathf.RoundToInt(transform.position.z);
        
        for (int x = 0; x < width; x++) {
            for (int y = 0; y < height; y++) {
                cells[x, y] = new Cell();
                // Centres the grid on the room origin with cells two units apart. For width 10 and
                // originX 0, x=0 lands at -9 and x=9 at 9.
                cells[x, y].worldPosition = new Vector3(originX + x * 2 - width + 1, 0, originZ + y * 2 - height + 1);
                cells[x, y].content = CellContent.Walkable;
            }
        }
        
        // The outer rows and columns become unwalkable with big cover. Any used doorway within 1.5
        // units of an edge cell reopens it with no cover.
        if (haveWalls) {
            for (int x = 0; x < width; x++) {
                cells[x, 0].content = CellContent.Unwalkable;
                cells[x, height - 1].content = CellContent.Unwalkable;
                cells[x, 0].cover = Cover.Big;
                cells[x, height - 1].cover = Cover.Big;
            
                for (int i = 0; i < curTile.Placement.UsedDoorways.Count; i++) {
                    if (Vector3.Distance(curTile.Placement.UsedDoorways[i].transform.position, cells[x, 0].worldPosition) <= 1.5f) {
                        cells[x, 0].content = CellContent.Walkable;
                        cells[x, 0].cover = Cover.None;
                    }
                    if (Vector3.Distance(curTile.Placement.UsedDoorways[i].transform.position, cells[x, height - 1].worldPosition) <= 1.5f) {
                        cells[x, height - 1].content = CellContent.Walkable;
                        cells[x, height - 1].cover = Cover.None;
                    }
                }
            }
        
            // Corner cells are handled by both edge loops, and each loop checks them against the
            // same doorways.
            for (int y = 0; y < height; y++) {
                cells[0, y].content = CellContent.Unwalkable;
                cells[width - 1, y].content = CellContent.Unwalkable;
                cells[0, y].cover = Cover.Big;
                cells[width - 1, y].cover = Cover.Big;
            
                for (int i = 0; i < curTile.Placement.UsedDoorways.Count; i++) {
                    if (Vector3.Distance(curTile.Placement.UsedDoorways[i].transform.position, cells[0, y].worldPosition) <= 1.5f) {
                        cells[0, y].content = CellContent.Walkable;
                        cells[0, y].cover = Cover.None;
                    }
                    if (Vector3.Distance(curTile.Placement.UsedDoorways[i].transform.position, cells[width - 1, y].worldPosition) <= 1.5f) {
                        cells[width - 1, y].content = CellContent.Walkable;
                        cells[width - 1, y].cover = Cover.None;
                    }
                }
            }
        }

        // Direct children tagged Obstacle block cells within 1.2 units and give them small cover.
        // The inner break keeps this to at most one cell per column.
        for (int i = 0; i < transform.childCount; i++) {
            if (transform.GetChild(i).CompareTag("Obstacle")) {
                for (int x = 0; x < width; x++) {
                    for (int y = 0; y < height; y++) {
                        if (Vector3.Distance(cells[x, y].worldPosition, transform.GetChild(i).position) < 1.2f) {
                            cells[x, y].content = CellContent.Unwalkable;
                            cells[x, y].cover = Cover.Small;
                            break;
                        }
                    }
                }
            }else
                if (transform.GetChild(i).childCount > 0) {
                    Transform curChildren = transform.GetChild(i);
                    
                    for (int k = 0; k < curChildren.childCount; k++) {
                        if (curChildren.GetChild(k).CompareTag("Obstacle")) {
                            for (int x = 0; x < width; x++) {
                                for (int y = 0; y < height; y++) {
                                    if (Vector3.Distance(cells[x, y].worldPosition, curChildren.GetChild(k).position) < 0.5f) {
                                        cells[x, y].content = CellContent.Unwalkable;
                                        cells[x, y].cover = Cover.Small;
                                        break;
                                    }
                                }
                            }
                        }
                        
                        // The three tag checks are separate, but a child has only one tag, so at
                        // most one of them applies.
                        if (curChildren.GetChild(k).CompareTag("ObstacleBig")) {
                            for (int x = 0; x < width; x++) {
                                for (int y = 0; y < height; y++) {
                                    if (Vector3.Distance(cells[x, y].worldPosition, curChildren.GetChild(k).position) < 0.5f) {
                                        cells[x, y].content = CellContent.Unwalkable;
                                        cells[x, y].cover = Cover.Big;
                                        break;
                                    }
                                }
                            }
                        }
                        
                        if (curChildren.GetChild(k).CompareTag("UnwalkableNoCover")) {
                            for (int x = 0; x < width; x++) {
                                for (int y = 0; y < height; y++) {
                                    if (Vector3.Distance(cells[x, y].worldPosition, curChildren.GetChild(k).position) < 0.5f) {
                                        cells[x, y].content = CellContent.Unwalkable;
                                        cells[x, y].cover = Cover.None;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
        }

        // Direct children tagged ObstacleBig are applied after the pass above, so they override it
        // on a shared cell.
        for (int i = 0; i < transform.childCount; i++) {
            if (transform.GetChild(i).CompareTag("ObstacleBig")) {
                for (int x = 0; x < width; x++) {
                    for (int y = 0; y < height; y++) {
                        if (Vector3.Distance(cells[x, y].worldPosition, transform.GetChild(i).position) < 0.5f) {
                            cells[x, y].content = CellContent.Unwalkable;
                            cells[x, y].cover = Cover.Big;
                            break;
                        }
                    }
                }
            }
        }
        
        
        // Heights are applied last, so the obstacle passes above compared against cells still at
        // height 0.
        for (int i = 0; i < transform.childCount; i++) {
            if (transform.GetChild(i).CompareTag("LevelControl")){
                Transform levelControl = transform.GetChild(i);
                
                for (int k = 0; k < levelControl.childCount; k++) {
                    for (int x = 0; x < width; x++) {
                        for (int y = 0; y < height; y++) {
                            // Markers match cells by x and z only, within 0.5 units. A marker at y
                            // 2.7 sets level 2 (truncated) and lifts the cell's world position to
                            // 2.7.
                            if (Vector3.Distance(cells[x, y].worldPosition, new Vector3(levelControl.GetChild(k).position.x, 0, levelControl.GetChild(k).position.z)) < 0.5f) {
                                cells[x, y].level = (int)levelControl.GetChild(k).position.y;
                                cells[x, y].worldPosition = new Vector3(cells[x, y].worldPosition.x, levelControl.GetChild(k).position.y, cells[x, y].worldPosition.z);
                                break;
                            }
                        }
                    }
                }
            }
        }

        return cells;
    }
}
