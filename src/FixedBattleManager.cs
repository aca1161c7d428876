/*
 * Lets a battle run on a hand-built map instead of a generated one. When the fixed flag is set,
 * StartBattle shows the chosen map model, rebuilds the cell grids from that map's child cells,
 * sets player start points and spawns the map's enemies, all before the base start runs, so base
 * logic sees a prepared grid. ClearBattle hides the model of the last map used, which savedN
 * remembers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FixedBattleManager : BattleManager
{
    [System.Serializable]
    public struct FixedBattlePrefab
    {
        public string name;
        public int width;
        public int length;
        public GameObject model;
        public GameObject fixedCellsParent;
        public Vector3 fixedStartPosition;
        public Vector3[] playerStartPositions;
        public Vector3[] enemyPacksPoints;
        public GameObject[] enemiesPrefabs;
    }

    /// <summary>
    /// Indexed directly by the type argument of StartBattle.
    /// </summary>
    public FixedBattlePrefab[] fBattlePrefabs;
    private int savedN;

    public Transform enemiesRoot;
    private Vector3[] enemySpawnPlaces;

    public override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Fixed setup runs before base.StartBattle.
    /// </summary>
    public override void StartBattle(Character[] squad,int type,bool fixedType,EnemiesType enType,MissionType mission)
    {
        if (fixedType)
        {
            CreateFixedField(type);
            playerSpawnPositions = fBattlePrefabs[type].playerStartPositions;
            savedN = type;
            enemySpawnPlaces = fBattlePrefabs[type].enemyPacksPoints;
            // This needs the grid built by CreateFixedField, because SpawnEnemiesFixed looks up
            // cells by position.
            SpawnEnemiesFixed(fBattlePrefabs[type].enemiesPrefabs);
        }
        base.StartBattle(squad,type,fixedType,enType,mission);
        instance.blackScreen.PlayReverse();
    }

    public override void ClearBattle()
    {
        base.ClearBattle();
        // Deactivates the model of the last fixed map that was used.
        if(savedN >= 0 && savedN < fBattlePrefabs.Length)
        {
            if (fBattlePrefabs[savedN].model != null)
            {
                fBattlePrefabs[savedN].model.SetActive(false);
            }
        }
    }

    private void CreateFixedField(int number)
    {
        fBattlePrefabs[number].model.SetActive(true);
        int width = fBattlePrefabs[number].width;
        int length = fBattlePrefabs[number].length;
        CellGo[] cellObjects = new CellGo[fBattlePrefabs[number].fixedCellsParent.transform.childCount];
        for (int i = 0; i < cellObjects.Length; i++)
        {
            cellObjects[i] = fBattlePrefabs[number].fixedCellsParent.transform.GetChild(i).GetComponent<CellGo>();
            // Rounding to whole units keeps the grid arithmetic below from truncating values like
            // 5.999 down to the wrong index.
            cellObjects[i].transform.position = new Vector3(Mathf.RoundToInt(cellObjects[i].transform.position.x), Mathf.RoundToInt(cellObjects[i].transform.position.y), Mathf.RoundToInt(cellObjects[i].transform.position.z));
        }
        cells = new Cell[width,length];
        distanceCells = new DistanceCell[width, length];
        cellsGos = new CellGo[width,length];
        List<CellGo> sortedCells = new List<CellGo>();
        for (int i = 0; i < cellObjects.Length; i++)
        {
            // Placeholders let the list be filled by index in any order in the next loop.
            sortedCells.Add(new CellGo());
        }
        for (int i = 0; i < cellObjects.Length; i++)
        {
            // Cells sit 2 world units apart. For example, with start x 0 and cell x 6, gridX is 3.
            // With length 5 and gridY 2, the slot is 3*5+2 = 17.
            int gridX = (int)((cellObjects[i].transform.position.x - fBattlePrefabs[number].fixedStartPosition.x) / 2);
            int gridY = (int)((cellObjects[i].transform.position.z - fBattlePrefabs[number].fixedStartPosition.z) / 2 );
            sortedCells[gridX * length + gridY] = cellObjects[i];
        }
        cellObjects = sortedCells.ToArray();
        for (int i = 0; i < cellObjects.Length; i++)
        {
            // This inverts the packing: with length 5, slot 17 gives x 17/5 = 3 and y 17%5 = 2.
            int x = i / length;
            int y = i % length;
            cellObjects[i].AdjustWorldPosition();
            cellObjects[i].cell.x = x;
            cellObjects[i].cell.y = y;
            cells[x, y] = cellObjects[i].cell;
            cellsGos[x, y] = cellObjects[i];
            distanceCells[x, y] = new DistanceCell { x = cells[x, y].x, y = cells[x, y].y };
        }
        // Cells are 2 units apart, so the map spans width*2 by length*2 world units. The fog
        // centre is the start position plus width and length, the midpoint of that span, and the
        // fog size is the larger span.
        StartCoroutine(CreateFog(new Vector2(width + fBattlePrefabs[number].fixedStartPosition.x, length + fBattlePrefabs[number].fixedStartPosition.z), Mathf.Max(width * 2, length * 2)));
    }

    IEnumerator CreateFog(Vector2 centerVector,float size)
    {
        // This yield puts off the fog setup until a later frame.
        yield return new WaitForSeconds(0f);
        BattleManager.instance.fowScript.mapSize = size;
        BattleManager.instance.fowScript.mapOffset = centerVector;
        BattleManager.instance.fowScript.enabled = true;
        BattleManager.instance.fowScript.Reinitialize();
    }

    public void SpawnEnemiesFixed(GameObject[] enemies)
    {
        // Enemy prefab i spawns at point i, so enemies needs at least as many entries as
        // enemySpawnPlaces.
        for (int i = 0; i < enemySpawnPlaces.Length; i++)
        {
            Cell cell = GetCell(enemySpawnPlaces[i]);
            GameObject newEnemy = Instantiate(enemies[i],enemySpawnPlaces[i], Quaternion.identity);
            cell.content = CellContent.Enemy;
            EnemyAi ai = newEnemy.GetComponent<EnemyAi>();
            cell.unit = ai;
            ai.currentCell = cell;
            stageEnemies.Add(ai);
            newEnemy.transform.parent = enemiesRoot;
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount does not shrink while this loop
    /// runs.
    /// </summary>
    public void ClearFixedEnemiesBodies()
    {
        for (int i = 0; i < enemiesRoot.childCount; i++)
        {
            Destroy(enemiesRoot.GetChild(i).gameObject);
        }
    }

    public override void StartNewTurn()
    {
        base.StartNewTurn();
    }
}
