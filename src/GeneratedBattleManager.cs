/*
 * Builds a generated battle map and fills it with enemies and objectives. CreateDungeon starts a
 * coroutine that picks a DunGen flow from the map type, the mission and GameManager's difficulty,
 * then generates the dungeon. CreateCells turns the tiles' bounds into BattleManager's grid of
 * 2-unit cells, copies each room's own cell data into it and spawns a floor or wall object per
 * cell. CreateFog sizes the fog of war and the border line from the same bounds. After a random
 * skin is applied to the registered renderers, the coroutine places objectives, starts the battle
 * and spawns enemies by mission. Shared state lives on BattleManager.instance and under
 * generator.Root, which parents every spawned object and which ClearDungeon destroys and replaces.
 */
using System.Collections;
using System.Collections.Generic;
using DunGen;
using UnityEngine;

/// <summary>
/// Scene component reached through gInstance; each battle map is produced by one DungeonCreation
/// run and torn down by ClearDungeon.
/// </summary>
public class GeneratedBattleManager : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake; if more than one instance wakes, the last one to run Awake is
    /// the one stored.
    /// </summary>
    public static GeneratedBattleManager gInstance;
    /// <summary>
    /// KillEveryone flows in groups of three per map type, ordered easy, medium, hard (type 1 uses
    /// 3, 4, 5; type 6 uses 0, 1, 2). Some Defense and KillBoss branches also read from it. Indices
    /// up to 23 are read, so it needs at least 24 entries.
    /// </summary>
    public DunGen.Graph.DungeonFlow[] flowsList;
    /// <summary>
    /// Defense flows by map type; indices 0 to 3 are read.
    /// </summary>
    public DunGen.Graph.DungeonFlow[] flowsDefense;
    /// <summary>
    /// SavePeople and InteractWithCrates flows by map type; type 8 always uses index 4, and type 5
    /// reads index 15.
    /// </summary>
    public DunGen.Graph.DungeonFlow[] flowsObjectives;
    /// <summary>
    /// KillBoss flows by map type; indices 0 to 6 are read.
    /// </summary>
    public DunGen.Graph.DungeonFlow[] flowsKillBoss;
    /// <summary>
    /// DestroyObject flows by map type; indices 0 to 6 are read, and types 5 and 6 share index 2.
    /// </summary>
    public DunGen.Graph.DungeonFlow[] flowsDestroyObjective;
    public DungeonGenerator generator;
    /// <summary>
    /// Ground objects switched on per map type: index 0 for type 1, 1 for type 2, 2 for type 4, 3
    /// for type 7 and 4 for type 9. ClearDungeon switches every entry off.
    /// </summary>
    public GameObject[] terrains;
    /// <summary>
    /// One material from this array is chosen per generation and applied to every renderer
    /// registered through AddRandomizedMesh.
    /// </summary>
    public Material[] spaceStationRandomSkins;
    /// <summary>
    /// Renderers collected through AddRandomizedMesh during a generation; DungeonCreation skins
    /// them and then empties the list.
    /// </summary>
    List<Renderer> randomizedMeshes = new List<Renderer>();
    /// <summary>
    /// Index into terrains that CreateCells recentres on the map; -1 means no terrain is moved.
    /// </summary>
    int terrainActive;
    /// <summary>
    /// Dungeon component that CreateCells reads from generator.Root; its tile list drives the grid
    /// bounds and the room overlay.
    /// </summary>
    public Dungeon dungeonCreated;
    /// <summary>
    /// Line traced around the grid's four corner cells by CreateFog; its first child is placed and
    /// scaled there as well, and ClearDungeon clears the line and hides that child.
    /// </summary>
    public LineRenderer borderEffect;
    /// <summary>
    /// Boss prefabs indexed by the EnemiesType value cast to int, used only by the KillBoss branch
    /// of SpawnEnemies.
    /// </summary>
    public GameObject[] bossesForRandom;
    public GameObject crateObjectivePrefab;
    public GameObject survivorObjectivePrefab;
    public GameObject generatorObjectivePrefab;
    public GameObject cannonObjectivePrefab;
    /// <summary>
    /// Default content of grid cells not covered by any room. When false, CreateCells also makes
    /// the outer ring of cells unwalkable so the open ground has an edge.
    /// </summary>
    public bool baseUnwalkable = true;

    public void Awake()
    {
        gInstance = this;
    }

    /// <summary>
    /// Returns at once; the map is built across several frames by the coroutine. ClearDungeon is
    /// the counterpart that removes what this builds.
    /// </summary>
    public void CreateDungeon(Character[] squad, int type, EnemiesType enemiesType, MissionType mission)
    {
        StartCoroutine(DungeonCreation(squad, type, enemiesType, mission));
    }

    IEnumerator DungeonCreation(Character[] squad, int type, EnemiesType enemiesType, MissionType mission)
    {
        // Reset so that map types which show no terrain (3, 5, 6, 8) leave CreateCells without a
        // terrain to recentre.
        terrainActive = -1;

        // The map type picks the flow family and the terrain. A type not listed here leaves
        // generator.DungeonFlow as it was, so the last flow used is generated again.
        switch (type)
        {
            case 1:
                switch (mission)
                {
                    case MissionType.KillEveryone:
                        // Difficulty bands: below 1.5 takes the first flow of the group, above 3.5
                        // the third, and anything from 1.5 to 3.5 inclusive the middle one; a
                        // difficulty of 2.0 here selects flowsList[4].
                        if (GameManager.instance.currentDifficulty < 1.5f)
                        {
                            generator.DungeonFlow = flowsList[3];
                        }
                        else if (GameManager.instance.currentDifficulty > 3.5f)
                        {
                            generator.DungeonFlow = flowsList[5];
                        }
                        else
                        {
                            generator.DungeonFlow = flowsList[4];
                        }
                        break;
                    case MissionType.Defense:
                        generator.DungeonFlow = flowsDefense[0];
                        break;
                    case MissionType.DestroyObject:
                        generator.DungeonFlow = flowsDestroyObjective[0];
                        break;
                    case MissionType.SavePeople:
                    case MissionType.InteractWithCrates:
                        generator.DungeonFlow = flowsObjectives[0];
                        break;
                    case MissionType.KillBoss:
                        generator.DungeonFlow = flowsKillBoss[0];
                        break;
                }

                // Outdoor maps keep the space between rooms walkable, so cells outside rooms
                // become ground and CreateCells adds the unwalkable border ring instead.
                baseUnwalkable = false;
                terrains[0].SetActive(true);
                terrainActive = 0;
                break;

            case 2:
                switch (mission)
                {
                    case MissionType.KillEveryone:
                        if (GameManager.instance.currentDifficulty < 1.5f)
                        {
                            generator.DungeonFlow = flowsList[6];
                        }
                        else if (GameManager.instance.currentDifficulty > 3.5f)
                        {
                            generator.DungeonFlow = flowsList[8];
                        }
                        else
                        {
                            generator.DungeonFlow = flowsList[7];
                        }
                        break;
                    case MissionType.Defense:
                        generator.DungeonFlow = flowsDefense[1];
                        break;
                    case MissionType.DestroyObject:
                        generator.DungeonFlow = flowsDestroyObjective[1];
                        break;
                    case MissionType.SavePeople:
                    case MissionType.InteractWithCrates:
                        generator.DungeonFlow = flowsObjectives[1];
                        break;
                    case MissionType.KillBoss:
                        generator.DungeonFlow = flowsKillBoss[1];
                        break;
                }

                baseUnwalkable = false;
                terrains[1].SetActive(true);
                terrainActive = 1;
                break;

            // Type 4 uses terrains[2]; terrain indices follow the order of the outdoor types
            // rather than the type number.
            case 4:
                switch (mission)
                {
                    case MissionType.KillEveryone:
                        if (GameManager.instance.currentDifficulty < 1.5f)
                        {
                            generator.DungeonFlow = flowsList[12];
                        }
                        else if (GameManager.instance.currentDifficulty > 3.5f)
                        {
                            generator.DungeonFlow = flowsList[14];
                        }
                        else
                        {
                            generator.DungeonFlow = flowsList[13];
                        }
                        break;
                    case MissionType.Defense:
                        generator.DungeonFlow = flowsDefense[3];
                        break;
                    case MissionType.DestroyObject:
                        generator.DungeonFlow = flowsDestroyObjective[4];
                        break;
                    case MissionType.SavePeople:
                    case MissionType.InteractWithCrates:
                        generator.DungeonFlow = flowsObjectives[3];
                        break;
                    case MissionType.KillBoss:
                        generator.DungeonFlow = flowsKillBoss[4];
                        break;
                }

                baseUnwalkable = false;
                terrains[2].SetActive(true);
                terrainActive = 2;
                break;

            case 5:
                switch (mission)
                {
                    case MissionType.KillEveryone:
                        if (GameManager.instance.currentDifficulty < 1.5f)
                        {
                            generator.DungeonFlow = flowsList[15];
                        }
                        else if (GameManager.instance.currentDifficulty > 3.5f)
                        {
                            generator.DungeonFlow = flowsList[17];
                        }
                        else
                        {
                            generator.DungeonFlow = flowsList[16];
                        }
                        break;
                    case MissionType.Defense:
                        // Defense on type 5 uses the easy KillEveryone flow of that map,
                        // flowsList[15].
                        generator.DungeonFlow = flowsList[15];
                        break;
                    case MissionType.DestroyObject:
                        generator.DungeonFlow = flowsDestroyObjective[2];
                        break;
                    case MissionType.SavePeople:
                    case MissionType.InteractWithCrates:
                        generator.DungeonFlow = flowsObjectives[15];
                        break;
                    case MissionType.KillBoss:
                        generator.DungeonFlow = flowsKillBoss[5];
                        break;
                }

                // Types 5, 6 and 3 show no terrain and make every cell outside a room unwalkable.
                baseUnwalkable = true;
                break;

            case 6:
                switch (mission)
                {
                    case MissionType.KillEveryone:
                        if (GameManager.instance.currentDifficulty < 1.5f)
                        {
                            generator.DungeonFlow = flowsList[0];
                        }
                        else if (GameManager.instance.currentDifficulty > 3.5f)
                        {
                            generator.DungeonFlow = flowsList[2];
                        }
                        else
                        {
                            generator.DungeonFlow = flowsList[1];
                        }
                        break;
                    case MissionType.Defense:
                        generator.DungeonFlow = flowsDefense[2];
                        break;
                    case MissionType.DestroyObject:
                        generator.DungeonFlow = flowsDestroyObjective[2];
                        break;
                    case MissionType.SavePeople:
                    case MissionType.InteractWithCrates:
                        // This map has its own difficulty split for the objective missions: above
                        // 2.2 uses flowsObjectives[2], while 2.2 or lower, including exactly 2.2,
                        // uses flowsObjectives[8].
                        if (GameManager.instance.currentDifficulty > 2.2f)
                        {
                            generator.DungeonFlow = flowsObjectives[2];
                        }
                        else
                        {
                            generator.DungeonFlow = flowsObjectives[8];
                        }
                        break;
                    case MissionType.KillBoss:
                        generator.DungeonFlow = flowsKillBoss[2];
                        break;
                }

                baseUnwalkable = true;
                break;

            case 3:
                switch (mission)
                {
                    case MissionType.KillEveryone:
                        if (GameManager.instance.currentDifficulty < 1.5f)
                        {
                            generator.DungeonFlow = flowsList[9];
                        }
                        else if (GameManager.instance.currentDifficulty > 3.5f)
                        {
                            generator.DungeonFlow = flowsList[11];
                        }
                        else
                        {
                            generator.DungeonFlow = flowsList[10];
                        }
                        break;
                    case MissionType.Defense:
                        generator.DungeonFlow = flowsDefense[2];
                        break;
                    case MissionType.DestroyObject:
                        generator.DungeonFlow = flowsDestroyObjective[3];
                        break;
                    case MissionType.SavePeople:
                    case MissionType.InteractWithCrates:
                        generator.DungeonFlow = flowsObjectives[3];
                        break;
                    case MissionType.KillBoss:
                        generator.DungeonFlow = flowsKillBoss[3];
                        break;
                }

                baseUnwalkable = true;
                break;

            case 7:
                switch (mission)
                {
                    case MissionType.KillEveryone:
                        if (GameManager.instance.currentDifficulty < 1.5f)
                        {
                            generator.DungeonFlow = flowsList[18];
                        }
                        else if (GameManager.instance.currentDifficulty > 3.5f)
                        {
                            generator.DungeonFlow = flowsList[20];
                        }
                        else
                        {
                            generator.DungeonFlow = flowsList[19];
                        }
                        break;
                    case MissionType.Defense:
                        // Defense on type 7 uses the hard KillEveryone flow of this map,
                        // flowsList[20].
                        generator.DungeonFlow = flowsList[20];
                        break;
                    case MissionType.DestroyObject:
                        generator.DungeonFlow = flowsDestroyObjective[5];
                        break;
                    case MissionType.SavePeople:
                    case MissionType.InteractWithCrates:
                        generator.DungeonFlow = flowsObjectives[6];
                        break;
                    case MissionType.KillBoss:
                        generator.DungeonFlow = flowsKillBoss[6];
                        break;
                }
                // terrains[3] is shown here, but terrainActive stays -1, so CreateCells leaves its
                // position unchanged.
                terrains[3].SetActive(true);
                baseUnwalkable = true;
                break;

            case 8:
                // Type 8 ignores the mission and always generates flowsObjectives[4], with no
                // terrain.
                generator.DungeonFlow = flowsObjectives[4];
                baseUnwalkable = true;
                break;

            case 9:
                switch (mission)
                {
                    case MissionType.KillEveryone:
                        if (GameManager.instance.currentDifficulty < 1.5f)
                        {
                            generator.DungeonFlow = flowsList[21];
                        }
                        else if (GameManager.instance.currentDifficulty > 3.5f)
                        {
                            generator.DungeonFlow = flowsList[23];
                        }
                        else
                        {
                            generator.DungeonFlow = flowsList[22];
                        }
                        break;
                    case MissionType.Defense:
                        generator.DungeonFlow = flowsList[22];
                        break;
                    case MissionType.DestroyObject:
                        generator.DungeonFlow = flowsDestroyObjective[6];
                        break;
                    case MissionType.SavePeople:
                    case MissionType.InteractWithCrates:
                        generator.DungeonFlow = flowsObjectives[7];
                        break;
                    case MissionType.KillBoss:
                        // KillBoss on type 9 uses the easy KillEveryone flow, flowsList[21],
                        // rather than an entry of flowsKillBoss.
                        generator.DungeonFlow = flowsList[21];
                        break;
                }

                baseUnwalkable = true;

                terrains[4].SetActive(true);
                terrainActive = 4;
                break;
        }
        // Generates using whichever DungeonFlow the switch left assigned; CreateCells then reads
        // the result from generator.Root.
        generator.Generate();

        // Waits for the full grid build; CreateCells itself waits to the end of the frame before
        // reading the Dungeon component.
        yield return StartCoroutine(CreateCells());

        yield return new WaitForSeconds(0.3f);

        //Changes skin
        int skinIndex = Random.Range(0, spaceStationRandomSkins.Length);

        for (int a = 0; a < randomizedMeshes.Count; a++)
        {
            // Unity's implicit bool check skips renderers that were registered but destroyed
            // before the skin was applied.
            if(randomizedMeshes[a])
            {
                randomizedMeshes[a].material = spaceStationRandomSkins[skinIndex];
            }
        }
        // Emptied so renderers from this map are not reskinned on the next generation.
        randomizedMeshes.Clear();

        // Six fixed spawn offsets in two-unit steps around the origin; the first one, (-1, 0, 1),
        // is also the reference cell SpawnEnemies uses to score cover.
        BattleManager.instance.playerSpawnPositions = new Vector3[]
        {
            new Vector3(-1f, 0f, 1f), new Vector3(1f, 0f, 1f),
            new Vector3(-1f, 0f, -1f), new Vector3(1f, 0f, -1f),
            new Vector3(-1f, 0f, 3f), new Vector3(1f, 0f, 3f)
        };

        // Objectives are placed before StartBattle, so the battle's type, which they read (a
        // generator in type 6), is recorded first. Enemies are placed after it because
        // SpawnEnemies reads currentMission and currentTurn, which the battle sets.
        BattleManager.instance.savedType = type;
        SpawnSecondaryObjectives(mission);
        BattleManager.instance.StartBattle(squad, type, false, enemiesType, mission);
        yield return new WaitForSeconds(0.6f);
        SpawnEnemies(enemiesType);
        yield return new WaitForSeconds(0.2f);

        // If spawning placed no enemies the battle is restarted after a short pause. Defense is
        // excluded because its SpawnEnemies branch returns without spawning until after turn 1, so
        // an empty list is normal there.
        if(BattleManager.instance.stageEnemies.Count == 0 && mission != MissionType.Defense)
        {
            yield return new WaitForSeconds(1.2f);
            GameManager.instance.StartCoroutine(GameManager.instance.restartBRoutine(false));
        }
        else
        {
            // A populated map is revealed by running the black screen transition backwards.
            BattleManager.instance.blackScreen.PlayReverse();
        }
    }

    /// <summary>
    /// Registers a renderer to receive the skin picked at the end of the next DungeonCreation run;
    /// the order of registration does not matter.
    /// </summary>
    public void AddRandomizedMesh(Renderer mesh)
    {
        randomizedMeshes.Add(mesh);
    }

    /// <summary>
    /// Removes the current map. Destroying Root also destroys every floor, wall, enemy and
    /// objective that was parented to it.
    /// </summary>
    public void ClearDungeon()
    {
        for (int a = 0; a < terrains.Length; a++)
        {
            terrains[a].SetActive(false);
        }

        if (generator.Root)
        {
            Destroy(generator.Root);
        }
        // A fresh empty root is kept in place so the next generation and the objects spawned
        // afterwards have a parent; CreateCells later reads the Dungeon component from this
        // object.
        generator.Root = new GameObject("Root");
        borderEffect.positionCount = 0;
        borderEffect.transform.GetChild(0).gameObject.SetActive(false);
    }

    IEnumerator CreateCells()
    {

        // Reading is delayed to the end of the frame so the generated tiles and the Dungeon
        // component are present on Root.
        yield return new WaitForEndOfFrame();
        dungeonCreated = generator.Root.GetComponent<Dungeon>();

        // Bounds start at zero rather than at the first tile, so the box always contains the
        // origin. With tiles spanning x from 4 to 20, minX stays 0 and maxX becomes 20.
        float minX = 0;
        float minY = 0;
        float maxX = 0;
        float maxY = 0;
        for (int a = 0; a < dungeonCreated.AllTiles.Count; a++)
        {
            Bounds tileBounds = dungeonCreated.AllTiles[a].Placement.Bounds;
            // World z is treated as the grid's second axis, so the Y names here hold z values.
            if (tileBounds.max.x > maxX)
            {
                maxX = tileBounds.max.x;
            }

            if (tileBounds.max.z > maxY)
            {
                maxY = tileBounds.max.z;
            }

            if (tileBounds.min.x < minX)
            {
                minX = tileBounds.min.x;
            }

            if (tileBounds.min.z < minY)
            {
                minY = tileBounds.min.z;
            }
        }

        // Cells are 2 units wide, and 2 extra cells pad the grid. A span from 0 to 20 gives
        // RoundToInt(10) + 2 = 12 columns.
        int width = Mathf.RoundToInt((maxX - minX) / 2f) + 2;
        int length = Mathf.RoundToInt((maxY - minY) / 2f) + 2;

        if(terrainActive >= 0)
        {
            // Centres the active terrain under the bounding box of all tiles.
            terrains[terrainActive].transform.position = new Vector3((maxX - minX) / 2f + minX, 0, (maxY - minY) / 2f + minY);
        }

        // Started without waiting. Its first yield defers it to a later frame, by which time this
        // method has built and filled the cells array that it reads for the border corners.
        StartCoroutine(CreateFog(new Vector2((maxX - minX) / 2f + minX, (maxY - minY) / 2f + minY), maxX - minX, maxY - minY));

        // The camera may move 5 units beyond the tile bounds on each side; the height limits are
        // fixed at 9 and 20.
        BattleManager.instance.cameraScript.maxX = maxX + 5;
        BattleManager.instance.cameraScript.minX = minX - 5;
        BattleManager.instance.cameraScript.maxY = maxY + 5;
        BattleManager.instance.cameraScript.minY = minY - 5;
        BattleManager.instance.cameraScript.maxHeight = 20;
        BattleManager.instance.cameraScript.minHeight = 9;

        // The cell, distance and cell-object grids are all recreated at the same size, so their
        // indices line up.
        BattleManager.instance.cells = new Cell[width, length];

        BattleManager.instance.distanceCells = new BattleManager.DistanceCell[width, length];

        BattleManager.instance.cellsGos = new CellGo[width, length];

        for (int a = 0; a < width; a++)
        {
            for (int b = 0; b < length; b++)
            {
                // Each cell centre sits at index * 2 + min + 1. With minX = -10, column 0 is at x
                // = -9 and column 3 at x = -3.
                BattleManager.instance.cells[a, b] = new Cell
                {
                    x = a,
                    y = b,
                    content = baseUnwalkable ? CellContent.Unwalkable : CellContent.Walkable,
                    level = 0,
                    worldPosition = new Vector3(a * 2 + minX + 1, 0, b * 2 + minY + 1)
                };
            }
        }

        // Overlays each generated room's own cell data onto the base grid.
        for (int a = 0; a < dungeonCreated.AllTiles.Count; a++)
        {
            // Every tile is expected to carry RoomCellsInfo; its cell array is copied into the
            // global grid at the room's offset.
            RoomCellsInfo roomInfo = dungeonCreated.AllTiles[a].gameObject.GetComponent<RoomCellsInfo>();
            Cell[,] roomCells = roomInfo.GetCellInfo();
            Cell startRoomCell = null;
            // Finds the global cell whose centre lies within 0.1 units of the room's [0,0] cell. A
            // match needs the room cells to fall on the same 2-unit lattice, offset by min + 1.
            for (int i = 0; i < BattleManager.instance.cells.GetLength(0); i++)
            {
                bool found = false;
                for (int j = 0; j < BattleManager.instance.cells.GetLength(1); j++)
                {
                    if (Vector3.Distance(BattleManager.instance.cells[i, j].worldPosition, roomCells[0, 0].worldPosition) < 0.1f)
                    {
                        startRoomCell = BattleManager.instance.cells[i, j];
                        found = true;
                        break;
                    }
                }

                if (found)
                {
                    break;
                }
            }

            for (int i = 0; i < roomCells.GetLength(0); i++)
            {
                for (int j = 0; j < roomCells.GetLength(1); j++)
                {
                    // Room cell [i, j] maps to global cell [start.x + i, start.y + j]; content,
                    // cover, level and the room's own world position replace the defaults set
                    // earlier.
                    BattleManager.instance.cells[i + startRoomCell.x, j + startRoomCell.y].content = roomCells[i, j].content;
                    BattleManager.instance.cells[i + startRoomCell.x, j + startRoomCell.y].cover = roomCells[i, j].cover;
                    BattleManager.instance.cells[i + startRoomCell.x, j + startRoomCell.y].level = roomCells[i, j].level;
                    BattleManager.instance.cells[i + startRoomCell.x, j + startRoomCell.y].worldPosition = roomCells[i, j].worldPosition;
                }
            }
        }
        
        //Base
        if (!baseUnwalkable)
        {
            // Sets the first and last row and column to unwalkable. For a 12 by 8 grid that is
            // rows 0 and 7 and columns 0 and 11, including any room cells copied there.
            for (int i = 0; i < width; i++)
            {
                BattleManager.instance.cells[i, 0].content = CellContent.Unwalkable;
                BattleManager.instance.cells[i, length - 1].content = CellContent.Unwalkable;
            }
            for (int i = 0; i < length; i++)
            {
                BattleManager.instance.cells[0, i].content = CellContent.Unwalkable;
                BattleManager.instance.cells[width - 1, i].content = CellContent.Unwalkable;
            }
        }

        // Spawns one visual object per cell, choosing the walkable or unwalkable prefab by the
        // content at this point, after the room overlay and border have been applied.
        for (int a = 0; a < width; a++)
        {
            for (int b = 0; b < length; b++)
            {
                if(BattleManager.instance.cells[a, b].content == CellContent.Walkable)
                {
                    GameObject floor = Instantiate(BattleManager.instance.walkablePrefab, BattleManager.instance.cells[a, b].worldPosition, Quaternion.identity);
                    // Parenting to Root lets ClearDungeon remove the whole grid by destroying one
                    // object.
                    floor.transform.parent = generator.Root.transform;
                    floor.GetComponent<CellGo>().cell = BattleManager.instance.cells[a, b];
                    // cellsGos links each grid index to its spawned object, and the object holds
                    // the Cell back through CellGo.cell.
                    BattleManager.instance.cellsGos[a, b] = floor.GetComponent<CellGo>();

                    // Walkable cells get a DistanceCell holding only their grid coordinates.
                    BattleManager.instance.distanceCells[a, b] = new BattleManager.DistanceCell
                    {
                        x = a,
                        y = b,
                    };
                }
                else
                {
                    BattleManager.instance.distanceCells[a, b] = null;

                    GameObject wall = Instantiate(BattleManager.instance.unwalkablePrefab, BattleManager.instance.cells[a, b].worldPosition, Quaternion.identity);
                    wall.transform.parent = generator.Root.transform;
                    wall.GetComponent<CellGo>().cell = BattleManager.instance.cells[a, b];
                    BattleManager.instance.cellsGos[a, b] = wall.GetComponent<CellGo>();

                    BattleManager.instance.distanceCells[a, b] = new BattleManager.DistanceCell
                    {
                        x = a,
                        y = b,
                    };
                }
            }
        }


        // Ends the coroutine one frame later, so DungeonCreation resumes after that frame.
        yield return null;
    }

    /// <summary>
    /// Sizes the fog to twice the larger side of the tile bounds: a 40 by 24 area gives size 40 and
    /// mapSize 80, centred on the bounds' centre.
    /// </summary>
    IEnumerator CreateFog(Vector2 centerVector, float width, float height)
    {
        yield return new WaitForSeconds(0f);
        float size = Mathf.Max(width, height);
        BattleManager.instance.fowScript.mapSize = size * 2;
        BattleManager.instance.fowScript.mapOffset = centerVector;
        // Enabled and reinitialised after mapSize and mapOffset are set, so the fog is built with
        // the new map's size and centre.
        BattleManager.instance.fowScript.enabled = true;
        BattleManager.instance.fowScript.Reinitialize();

        borderEffect.positionCount = 4;
        // The line runs through the centres of the four corner cells, lifted 0.25 units, in the
        // order [0,0], [0,max], [max,max], [max,0].
        borderEffect.SetPosition(0, BattleManager.instance.cells[0, 0].worldPosition + new Vector3(0,0.25f,0));
        borderEffect.SetPosition(1, BattleManager.instance.cells[0, BattleManager.instance.cells.GetLength(1) - 1].worldPosition + new Vector3(0, 0.25f, 0));
        borderEffect.SetPosition(2, BattleManager.instance.cells[BattleManager.instance.cells.GetLength(0) - 1, BattleManager.instance.cells.GetLength(1) - 1].worldPosition + new Vector3(0, 0.25f, 0));
        borderEffect.SetPosition(3, BattleManager.instance.cells[BattleManager.instance.cells.GetLength(0) - 1, 0].worldPosition + new Vector3(0, 0.25f, 0));

        // The child is placed 2 units off the centre on x and z, and scaled to half of each span
        // plus 1, with depth 0.066 times the larger span.
        borderEffect.transform.GetChild(0).position = new Vector3(centerVector.x + 2, 0, centerVector.y + 2);
        borderEffect.transform.GetChild(0).gameObject.SetActive(true);
        borderEffect.transform.GetChild(0).localScale = new Vector3(width * 0.5f + 1, height * 0.5f + 1, size * 0.066f);
    }

    /// <summary>
    /// Places enemies for the current mission. Cover is scored from the player's reference cell,
    /// and the best covered walkable cell near a spawn point is taken first.
    /// </summary>
    public void SpawnEnemies(EnemiesType type)
    {
        // One score is appended for each walkable cell scanned: 0 for no cover, 5 for small and 10
        // for big.
        List<int> basedInCoverCells = new List<int>();

        // Cover is judged against the cell of the first player spawn position, (-1, 0, 1), used
        // for every candidate.
        Cell playerRandomCell = BattleManager.instance.GetCell(new Vector3(-1, 0, 1));

        switch (BattleManager.instance.currentMission)
        {
            case MissionType.KillEveryone:
                {
                    // Every EnemySpawn point receives its own enemy pack, spread over the cells
                    // around it.
                    GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("EnemySpawn");

                    for (int i = 0; i < spawnPoints.Length; i++)
                    {
                        Cell spawnCell = BattleManager.instance.GetCell(spawnPoints[i].transform.position);
                        List<Cell> accesableCells = new List<Cell>();
                        // The window runs from -4 to +3 around the spawn cell, so up to 8 by 8
                        // cells; indices outside the grid are skipped.
                        for (int x = spawnCell.x - 4; x < spawnCell.x + 4; x++)
                        {
                            for (int y = spawnCell.y - 4; y < spawnCell.y + 4; y++)
                            {
                                if (x >= 0 && y >= 0 && x < BattleManager.instance.cells.GetLength(0) && y < BattleManager.instance.cells.GetLength(1))
                                {

                                    if (BattleManager.instance.cells[x, y].content == CellContent.Walkable)
                                    {
                                        accesableCells.Add(BattleManager.instance.cells[x, y]);


                                        int coverValue = 0;
                                        // Cover is taken from the cell that CoverFrom returns for
                                        // this candidate and the shooting cell toward the player
                                        // reference.
                                        Cell coverCell = BattleManager.instance.CoverFrom(BattleManager.instance.cells[x, y], BattleManager.instance.GetCoverShootingCell(playerRandomCell, BattleManager.instance.cells[x, y]));

                                        switch (coverCell.cover)
                                        {
                                            case Cover.None:
                                                break;
                                            case Cover.Small:
                                                coverValue = 5;
                                                break;
                                            case Cover.Big:
                                                coverValue = 10;
                                                break;
                                        }

                                        basedInCoverCells.Add(coverValue);
                                    }
                                }
                            }
                        }

                        // A fresh pack per spawn point, sized and chosen by BattleManager from the
                        // enemy type and difficulty.
                        GameObject[] enemyPack = BattleManager.instance.GetEnemyPackToSpawn(type, BattleManager.instance.difficulty);

                        for (int a = 0; a < enemyPack.Length; a++)
                        {
                            if (accesableCells.Count > 0)
                            {
                                int maxCoverValue = 0;
                                int chosenIndex = 0;

                                // The strict comparison keeps the first cell with the highest
                                // score; if every score is 0, a random candidate is used instead.
                                for (int b = 0; b < accesableCells.Count; b++)
                                {
                                    if (basedInCoverCells[b] > maxCoverValue)
                                    {
                                        maxCoverValue = basedInCoverCells[b];
                                        chosenIndex = b;
                                    }
                                }

                                if (maxCoverValue == 0)
                                {
                                    chosenIndex = Random.Range(0, accesableCells.Count);
                                }

                                GameObject enemy = Instantiate(enemyPack[a], accesableCells[chosenIndex].worldPosition, Quaternion.identity);
                                // Marking the cell as Enemy and removing it from the candidates
                                // stops two enemies from sharing a cell, and stops later spawn
                                // points from picking it, since they only accept Walkable cells.
                                accesableCells[chosenIndex].content = CellContent.Enemy;
                                EnemyAi enemyAi = enemy.GetComponent<EnemyAi>();
                                accesableCells[chosenIndex].unit = enemyAi;
                                enemyAi.currentCell = accesableCells[chosenIndex];
                                BattleManager.instance.stageEnemies.Add(enemyAi);
                                accesableCells.RemoveAt(chosenIndex);
                                basedInCoverCells.RemoveAt(chosenIndex);
                                enemy.transform.parent = generator.Root.transform;
                            }
                            else
                            {
                                // When there are more enemies in the pack than free cells, the
                                // rest of the pack is dropped.
                                break;
                            }
                        }
                    }
                }
                break;
            case MissionType.Defense:
                {
                    // Defense places nothing on turn 0 or 1. After that each call adds one pack at
                    // a random spawn point, already aggressive.
                    if (BattleManager.instance.currentTurn <= 1)
                    {
                        return;
                    }
                    GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("EnemySpawn");
                    GameObject spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Length)];
                    Cell spawnCell = BattleManager.instance.GetCell(spawnPoint.transform.position);
                    List<Cell> accesableCells = new List<Cell>();

                    // A smaller window than KillEveryone: -3 to +2 around the spawn cell, up to 6
                    // by 6 cells.
                    for (int x = spawnCell.x - 3; x < spawnCell.x + 3; x++)
                    {
                        for (int y = spawnCell.y - 3; y < spawnCell.y + 3; y++)
                        {
                            if (x >= 0 && y >= 0 && x < BattleManager.instance.cells.GetLength(0) && y < BattleManager.instance.cells.GetLength(1))
                            {
                                if (BattleManager.instance.cells[x, y].content == CellContent.Walkable)
                                {
                                    accesableCells.Add(BattleManager.instance.cells[x, y]);


                                    int coverValue = 0;
                                    Cell coverCell = BattleManager.instance.CoverFrom(BattleManager.instance.cells[x, y], BattleManager.instance.GetCoverShootingCell(playerRandomCell, BattleManager.instance.cells[x, y]));

                                    switch (coverCell.cover)
                                    {
                                        case Cover.None:
                                            break;
                                        case Cover.Small:
                                            coverValue = 5;
                                            break;
                                        case Cover.Big:
                                            coverValue = 10;
                                            break;
                                    }

                                    basedInCoverCells.Add(coverValue);
                                }
                            }
                        }
                    }

                    GameObject[] enemyPack = BattleManager.instance.GetEnemyPackToSpawn(type, BattleManager.instance.difficulty);

                    for (int a = 0; a < enemyPack.Length; a++)
                    {
                        if (accesableCells.Count > 0)
                        {
                            int maxCoverValue = 0;
                            int chosenIndex = 0;

                            for (int b = 0; b < accesableCells.Count; b++)
                            {
                                if (basedInCoverCells[b] > maxCoverValue)
                                {
                                    maxCoverValue = basedInCoverCells[b];
                                    chosenIndex = b;
                                }
                            }

                            if (maxCoverValue == 0)
                            {
                                chosenIndex = Random.Range(0, accesableCells.Count);
                            }

                            GameObject enemy = Instantiate(enemyPack[a], accesableCells[chosenIndex].worldPosition, Quaternion.identity);
                            accesableCells[chosenIndex].content = CellContent.Enemy;
                            EnemyAi enemyAi = enemy.GetComponent<EnemyAi>();
                            accesableCells[chosenIndex].unit = enemyAi;
                            enemyAi.currentCell = accesableCells[chosenIndex];
                            enemyAi.state = EnemyAi.EnemyState.Aggressive;
                            // Each aggressive enemy gets the interface effect at index 10, placed
                            // 0.5 units above it.
                            GameObject aggroEffect = Instantiate(BattleManager.instance.interfaceEffects[10], enemy.transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity);
                            aggroEffect.SetActive(true);
                            BattleManager.instance.stageEnemies.Add(enemyAi);
                            accesableCells.RemoveAt(chosenIndex);
                            basedInCoverCells.RemoveAt(chosenIndex);
                            enemy.transform.parent = generator.Root.transform;
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                break;
            case MissionType.SavePeople:
            case MissionType.InteractWithCrates:
            case MissionType.DestroyObject:
                {
                    // Objective missions place one pack near a single random spawn point, in the
                    // same 8 by 8 window as KillEveryone.
                    GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("EnemySpawn");
                    GameObject spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Length)];
                    Cell spawnCell = BattleManager.instance.GetCell(spawnPoint.transform.position);
                    List<Cell> accesableCells = new List<Cell>();

                    for (int x = spawnCell.x - 4; x < spawnCell.x + 4; x++)
                    {
                        for (int y = spawnCell.y - 4; y < spawnCell.y + 4; y++)
                        {
                            if (x >= 0 && y >= 0 && x < BattleManager.instance.cells.GetLength(0) && y < BattleManager.instance.cells.GetLength(1))
                            {
                                if (BattleManager.instance.cells[x, y].content == CellContent.Walkable)
                                {
                                    accesableCells.Add(BattleManager.instance.cells[x, y]);
                                    int coverValue = 0;
                                    Cell coverCell = BattleManager.instance.CoverFrom(BattleManager.instance.cells[x, y], BattleManager.instance.GetCoverShootingCell(playerRandomCell, BattleManager.instance.cells[x, y]));

                                    switch (coverCell.cover)
                                    {
                                        case Cover.None:
                                            break;
                                        case Cover.Small:
                                            coverValue = 5;
                                            break;
                                        case Cover.Big:
                                            coverValue = 10;
                                            break;
                                    }

                                    basedInCoverCells.Add(coverValue);
                                }
                            }
                        }
                    }

                    GameObject[] enemyPack = BattleManager.instance.GetEnemyPackToSpawn(type, BattleManager.instance.difficulty);

                    for (int a = 0; a < enemyPack.Length; a++)
                    {
                        if (accesableCells.Count > 0)
                        {
                            int maxCoverValue = 0;
                            int chosenIndex = 0;

                            for (int b = 0; b < accesableCells.Count; b++)
                            {
                                if (basedInCoverCells[b] > maxCoverValue)
                                {
                                    maxCoverValue = basedInCoverCells[b];
                                    chosenIndex = b;
                                }
                            }

                            if (maxCoverValue == 0)
                            {
                                chosenIndex = Random.Range(0, accesableCells.Count);
                            }

                            GameObject enemy = Instantiate(enemyPack[a], accesableCells[chosenIndex].worldPosition, Quaternion.identity);
                            accesableCells[chosenIndex].content = CellContent.Enemy;
                            EnemyAi enemyAi = enemy.GetComponent<EnemyAi>();
                            accesableCells[chosenIndex].unit = enemyAi;
                            enemyAi.currentCell = accesableCells[chosenIndex];
                            // Enemies start aggressive only when spawned after turn 1; those
                            // placed at battle start keep their default state.
                            if (BattleManager.instance.currentTurn > 1)
                            {
                                enemyAi.state = EnemyAi.EnemyState.Aggressive;
                                GameObject aggroEffect = Instantiate(BattleManager.instance.interfaceEffects[10], enemy.transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity);
                                aggroEffect.SetActive(true);
                            }
                            BattleManager.instance.stageEnemies.Add(enemyAi);
                            accesableCells.RemoveAt(chosenIndex);
                            basedInCoverCells.RemoveAt(chosenIndex);
                            enemy.transform.parent = generator.Root.transform;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                break;
            case MissionType.KillBoss:
                {
                    GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("EnemySpawn");
                    // The boss always uses the first spawn point returned, and no enemy pack is
                    // drawn, so exactly one enemy is added.
                    GameObject spawnPoint = spawnPoints[0];

                    Cell spawnCell = BattleManager.instance.GetCell(spawnPoint.transform.position);
                    // The boss prefab is chosen by casting the enemy type to int; KillBoss ignores
                    // difficulty entirely.
                    GameObject boss = Instantiate(bossesForRandom[(int)type], spawnPoint.transform.position, Quaternion.identity, generator.Root.transform);
                    
                    spawnCell.content = CellContent.Enemy;
                    EnemyAi enemyAi = boss.GetComponent<EnemyAi>();
                    spawnCell.unit = enemyAi;
                    enemyAi.currentCell = spawnCell;
                    BattleManager.instance.stageEnemies.Add(enemyAi);
                }
                break;

            case MissionType.Survival:

                // Survival adds two packs per call, each at its own random spawn point. Nothing is
                // placed on turn 0 or 1, because the check returns before the first pass.
                for (int times = 0; times < 2; times++)
                {
                    if (BattleManager.instance.currentTurn <= 1)
                    {
                        return;
                    }
                    GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("EnemySpawn");
                    GameObject spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Length)];
                    Cell spawnCell = BattleManager.instance.GetCell(spawnPoint.transform.position);
                    List<Cell> accesableCells = new List<Cell>();

                    for (int x = spawnCell.x - 3; x < spawnCell.x + 3; x++)
                    {
                        for (int y = spawnCell.y - 3; y < spawnCell.y + 3; y++)
                        {
                            if (x >= 0 && y >= 0 && x < BattleManager.instance.cells.GetLength(0) && y < BattleManager.instance.cells.GetLength(1))
                            {
                                if (BattleManager.instance.cells[x, y].content == CellContent.Walkable)
                                {
                                    accesableCells.Add(BattleManager.instance.cells[x, y]);
                                }
                            }
                        }
                    }

                    GameObject[] enemyPack = BattleManager.instance.GetEnemyPackToSpawn(type, BattleManager.instance.difficulty);

                    for (int a = 0; a < enemyPack.Length; a++)
                    {
                        if (accesableCells.Count > 0)
                        {
                            // Survival skips cover scoring and places every enemy on a random free
                            // cell in the 6 by 6 window.
                            int chosenIndex = Random.Range(0, accesableCells.Count);

                            GameObject enemy = Instantiate(enemyPack[a], accesableCells[chosenIndex].worldPosition, Quaternion.identity);
                            accesableCells[chosenIndex].content = CellContent.Enemy;
                            EnemyAi enemyAi = enemy.GetComponent<EnemyAi>();
                            accesableCells[chosenIndex].unit = enemyAi;
                            enemyAi.currentCell = accesableCells[chosenIndex];

                            enemyAi.state = EnemyAi.EnemyState.Aggressive;
                            GameObject aggroEffect = Instantiate(BattleManager.instance.interfaceEffects[10], enemy.transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity);
                            aggroEffect.SetActive(true);

                            BattleManager.instance.stageEnemies.Add(enemyAi);
                            accesableCells.RemoveAt(chosenIndex);
                            enemy.transform.parent = generator.Root.transform;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Places mission objects at ObjectiveSpawn points under Root. Crates and survivors register in
    /// objectivesObjects, which is emptied first so objects from an earlier battle are gone.
    /// </summary>
    public void SpawnSecondaryObjectives(MissionType mission)
    {
        BattleManager.instance.objectivesObjects.Clear();

        switch (mission)
        {
            // Every ObjectiveSpawn point receives a crate, and each crate's TimedDungeonObject is
            // added to the tracked list.
            case MissionType.InteractWithCrates:
                GameObject[] crateSpawnPoints = GameObject.FindGameObjectsWithTag("ObjectiveSpawn");
                for (int a = 0; a < crateSpawnPoints.Length; a++)
                {
                    GameObject objective = Instantiate(crateObjectivePrefab, crateSpawnPoints[a].transform.position, Quaternion.identity, generator.Root.transform);
                    TimedDungeonObject timedDungeonObject = objective.GetComponent<TimedDungeonObject>();
                    BattleManager.instance.objectivesObjects.Add(timedDungeonObject);
                }
                break;

            case MissionType.SavePeople:
                GameObject[] survivorSpawnPoints = GameObject.FindGameObjectsWithTag("ObjectiveSpawn");
                for (int a = 0; a < survivorSpawnPoints.Length; a++)
                {
                    GameObject objective = Instantiate(survivorObjectivePrefab, survivorSpawnPoints[a].transform.position, Quaternion.identity, generator.Root.transform);
                    TimedDungeonObject timedDungeonObject = objective.GetComponent<TimedDungeonObject>();
                    BattleManager.instance.objectivesObjects.Add(timedDungeonObject);
                }
                break;
            // DestroyObject spawns one object at the first ObjectiveSpawn point and does not add
            // it to objectivesObjects.
            case MissionType.DestroyObject:
                GameObject[] objectSpawnPoints = GameObject.FindGameObjectsWithTag("ObjectiveSpawn");
                // Relies on savedType being set before this call; map type 6 gets the generator
                // prefab and every other type the cannon.
                if (BattleManager.instance.savedType == 6)//Generator
                {
                    GameObject objective = Instantiate(generatorObjectivePrefab, objectSpawnPoints[0].transform.position, Quaternion.identity, generator.Root.transform);
                }
                else//Cannon
                {
                    GameObject objective = Instantiate(cannonObjectivePrefab, objectSpawnPoints[0].transform.position, Quaternion.identity, generator.Root.transform);
                }
                break;
        }
    }
}
