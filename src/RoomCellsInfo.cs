using DunGen;
using UnityEngine;

public class RoomCellsInfo : MonoBehaviour {
    public bool haveWalls = true;
    
    /// <summary>
    /// Builds this room's grid from the DunGen tile whose GameObject is this one. Each cell covers
    /// two world units. If no tile matches, width and height stay 0 and an empty array comes back.
    /// </summary>
    public Cell[,] GetCellInfo() {
        int width = 0;
        int height = 0;
        Tile curTile = null;
        
        for (int i = 0; i < GeneratedBattleManager.gInstance.dungeonCreated.AllTiles.Count; i++) {
            if (gameObject == GeneratedBattleManager.gInstance.dungeonCreated.AllTiles[i].gameObject) {
                // Halving the bounds gives the cell count, so a 20-unit-wide tile yields 10
                // columns.
                width = Mathf.RoundToInt(GeneratedBattleManager.gInstance.dungeonCreated.AllTiles[i].Placement.Bounds.size.x / 2);
                height = Mathf.RoundToInt(GeneratedBattleManager.gInstance.dungeonCreated.AllTiles[i].Placement.Bounds.size.z / 2);
                curTile = GeneratedBattleManager.gInstance.dungeonCreated.AllTiles[i];
                break;
            }
        }
        
        Cell[,] cs = new Cell[width, height];
        int gx = Mathf.RoundToInt(transform.position.x);
        int gy = Mathf.RoundToInt(transform.position.z);
        
        for (int x = 0; x < width; x++) {
            for (int y = 0; y < height; y++) {
                cs[x, y] = new Cell();
                // Centres the grid on the room origin with cells two units apart. For width 10 and
                // gx 0, x=0 lands at -9 and x=9 at 9.
                cs[x, y].worldPosition = new Vector3(gx + x * 2 - width + 1, 0, gy + y * 2 - height + 1);
                cs[x, y].content = CellContent.Walkable;
            }
        }
        
        // Walls make every edge cell a blocked big cover cell. Any edge cell within 1.5 units of a
        // used doorway is reopened so neighbouring rooms stay connected.
        if (haveWalls) {
            for (int x = 0; x < width; x++) {
                cs[x, 0].content = CellContent.Unwalkable;
                cs[x, height - 1].content = CellContent.Unwalkable;
                cs[x, 0].cover = Cover.Big;
                cs[x, height - 1].cover = Cover.Big;
            
                for (int i = 0; i < curTile.Placement.UsedDoorways.Count; i++) {
                    if (Vector3.Distance(curTile.Placement.UsedDoorways[i].transform.position, cs[x, 0].worldPosition) <= 1.5f) {
                        cs[x, 0].content = CellContent.Walkable;
                        cs[x, 0].cover = Cover.None;
                    }
                    if (Vector3.Distance(curTile.Placement.UsedDoorways[i].transform.position, cs[x, height - 1].worldPosition) <= 1.5f) {
                        cs[x, height - 1].content = CellContent.Walkable;
                        cs[x, height - 1].cover = Cover.None;
                    }
                }
            }
        
            // Corner cells are written by both passes, and this second pass has the final say on
            // them.
            for (int y = 0; y < height; y++) {
                cs[0, y].content = CellContent.Unwalkable;
                cs[width - 1, y].content = CellContent.Unwalkable;
                cs[0, y].cover = Cover.Big;
                cs[width - 1, y].cover = Cover.Big;
            
                for (int i = 0; i < curTile.Placement.UsedDoorways.Count; i++) {
                    if (Vector3.Distance(curTile.Placement.UsedDoorways[i].transform.position, cs[0, y].worldPosition) <= 1.5f) {
                        cs[0, y].content = CellContent.Walkable;
                        cs[0, y].cover = Cover.None;
                    }
                    if (Vector3.Distance(curTile.Placement.UsedDoorways[i].transform.position, cs[width - 1, y].worldPosition) <= 1.5f) {
                        cs[width - 1, y].content = CellContent.Walkable;
                        cs[width - 1, y].cover = Cover.None;
                    }
                }
            }
        }

        // Direct children tagged Obstacle use a 1.2 radius. Obstacles nested one level down use
        // 0.5, which only matches a child sitting almost exactly on a cell centre.
        for (int i = 0; i < transform.childCount; i++) {
            if (transform.GetChild(i).CompareTag("Obstacle")) {
                for (int x = 0; x < width; x++) {
                    for (int y = 0; y < height; y++) {
                        if (Vector3.Distance(cs[x, y].worldPosition, transform.GetChild(i).position) < 1.2f) {
                            cs[x, y].content = CellContent.Unwalkable;
                            cs[x, y].cover = Cover.Small;
                            // The break only leaves the y loop, so one obstacle can still mark one
                            // cell in each column it is close to.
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
                                    if (Vector3.Distance(cs[x, y].worldPosition, curChildren.GetChild(k).position) < 0.5f) {
                                        cs[x, y].content = CellContent.Unwalkable;
                                        cs[x, y].cover = Cover.Small;
                                        break;
                                    }
                                }
                            }
                        }
                        
                        if (curChildren.GetChild(k).CompareTag("ObstacleBig")) {
                            for (int x = 0; x < width; x++) {
                                for (int y = 0; y < height; y++) {
                                    if (Vector3.Distance(cs[x, y].worldPosition, curChildren.GetChild(k).position) < 0.5f) {
                                        cs[x, y].content = CellContent.Unwalkable;
                                        cs[x, y].cover = Cover.Big;
                                        break;
                                    }
                                }
                            }
                        }
                        
                        if (curChildren.GetChild(k).CompareTag("UnwalkableNoCover")) {
                            for (int x = 0; x < width; x++) {
                                for (int y = 0; y < height; y++) {
                                    if (Vector3.Distance(cs[x, y].worldPosition, curChildren.GetChild(k).position) < 0.5f) {
                                        cs[x, y].content = CellContent.Unwalkable;
                                        cs[x, y].cover = Cover.None;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
        }

        // Big obstacles among direct children are applied last, so they override small cover on
        // the same cell.
        for (int i = 0; i < transform.childCount; i++) {
            if (transform.GetChild(i).CompareTag("ObstacleBig")) {
                for (int x = 0; x < width; x++) {
                    for (int y = 0; y < height; y++) {
                        if (Vector3.Distance(cs[x, y].worldPosition, transform.GetChild(i).position) < 0.5f) {
                            cs[x, y].content = CellContent.Unwalkable;
                            cs[x, y].cover = Cover.Big;
                            break;
                        }
                    }
                }
            }
        }
        
        
        // LevelControl markers raise cells to the marker's height. The match ignores the marker's
        // y, and the level is the height truncated to an int, so 1.8 becomes level 1.
        for (int i = 0; i < transform.childCount; i++) {
            if (transform.GetChild(i).CompareTag("LevelControl")){
                Transform levelControl = transform.GetChild(i);
                
                for (int k = 0; k < levelControl.childCount; k++) {
                    for (int x = 0; x < width; x++) {
                        for (int y = 0; y < height; y++) {
                            if (Vector3.Distance(cs[x, y].worldPosition, new Vector3(levelControl.GetChild(k).position.x, 0, levelControl.GetChild(k).position.z)) < 0.5f) {
                                cs[x, y].level = (int)levelControl.GetChild(k).position.y;
                                cs[x, y].worldPosition = new Vector3(cs[x, y].worldPosition.x, levelControl.GetChild(k).position.y, cs[x, y].worldPosition.z);
                                break;
                            }
                        }
                    }
                }
            }
        }

        return cs;
    }
}
