/*
 * Builds the localized objective text for the current mission, tears a battle down, and places the
 * player squad (plus an optional robot unit) on the cell grid. It also converts world positions to
 * grid cells and draws the movement path preview. CreatePlayers registers each unit on its cell
 * through GetCell, then picks the first character after a half-second delay. PathPreviewDelayed
 * waits for the cursor to stay still, then PathPreview runs pathfinding over a window cut out by
 * GetLimitedCells. PathPreviewNoCalc draws that result as a green line for this turn and a yellow
 * line for later turns. ClearBattle sets cells and cellsGos to null, so GetCell and the preview
 * need a rebuilt grid before they are used again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public partial class BattleManager : MonoBehaviour {

    /// <summary>
    /// Rewrites objectivesLabel.text from currentMission and Localization.language, reading live
    /// counts and currentTurn each time, so it must be called again after those change. If the
    /// language or mission matches no case, the label keeps whatever text it had before.
    /// </summary>
    public void UpdateCurrentObjectives()
    {
        switch (currentMission)
        {
            case MissionType.KillEveryone:
                switch (Localization.language)
                {
                    // The remaining count is simply the current size of stageEnemies, so it is
                    // only accurate if defeated enemies are removed from that list.
                    case "English": objectivesLabel.text = "Kill all enemies " + "\n" + "Enemies remaining: " + stageEnemies.Count; break;
                    case "Russian": objectivesLabel.text = "Убить всех врагов " + "\n" + "Врагов осталось: " + stageEnemies.Count; break;
                    case "French": objectivesLabel.text = "tuer tous les ennemis " + "\n" + "Ennemis restants: " + stageEnemies.Count; break;
                    case "German": objectivesLabel.text = "Töte alle Feinde " + "\n" + "Verbleibende Feinde:" + stageEnemies.Count; break;
                    case "Chinese": objectivesLabel.text = "杀死剩下的所有敌人： " + stageEnemies.Count; break;
                    case "Spanish": objectivesLabel.text = "Mata a todos los enemigos " + "\n" +" Enemigos restantes: "+ stageEnemies.Count; break;
                }
                break;
            case MissionType.Defense:
                switch (Localization.language)
                {
                    // Waves remaining start at 3 when difficulty is above 2, otherwise 2, drop by
                    // half a wave per turn, are clamped at 0 and truncated by the int cast. For
                    // example, difficulty 3 at currentTurn 1 gives 2.5, shown as 2; difficulty 1
                    // at currentTurn 3 gives 0.5, shown as 0.
                    case "English": objectivesLabel.text = "Defeat enemy waves " + "\n" + "Waves remaining: " + (difficulty > 2? (int)Mathf.Max(3f-(currentTurn*0.5f),0):(int)Mathf.Max(2f - (currentTurn * 0.5f), 0)); break;
                    case "Russian": objectivesLabel.text = "Победить волны врагов " + "\n" + "Волн осталось: " + (difficulty > 2 ? (int)Mathf.Max(3f - (currentTurn * 0.5f), 0) : (int)Mathf.Max(2f - (currentTurn * 0.5f), 0)); break;
                    case "French": objectivesLabel.text = "vaincre les vagues ennemies " + "\n" + "vagues restantes: " + (difficulty > 2 ? (int)Mathf.Max(3f - (currentTurn * 0.5f), 0) : (int)Mathf.Max(2f - (currentTurn * 0.5f), 0)); break;
                    case "German": objectivesLabel.text = "Besiege feindliche Wellen " + "\n" + "Wellen übrig:  " + (difficulty > 2 ? (int)Mathf.Max(3f - (currentTurn * 0.5f), 0) : (int)Mathf.Max(2f - (currentTurn * 0.5f), 0)); break;
                    case "Chinese": objectivesLabel.text = "击败敌人冲击,剩余冲击： " + (difficulty > 2 ? (int)Mathf.Max(3f - (currentTurn * 0.5f), 0) : (int)Mathf.Max(2f - (currentTurn * 0.5f), 0)); break;
                    case "Spanish": objectivesLabel.text = "Derrota a las olas enemigas " + "\n" + " Ondas restantes: " + (difficulty > 2 ? (int)Mathf.Max(3f - (currentTurn * 0.5f), 0) : (int)Mathf.Max(2f - (currentTurn * 0.5f), 0)); break;
                }
                break;
            case MissionType.KillBoss:
                switch (Localization.language)
                {
                    case "English": objectivesLabel.text = "Kill the boss"; break;
                    case "Russian": objectivesLabel.text = "Победить босса"; break;
                    case "French": objectivesLabel.text = "tuer le patron"; break;
                    case "German": objectivesLabel.text = "töte den Boss"; break;
                    case "Chinese": objectivesLabel.text = "杀了老板" ; break;
                    case "Spanish": objectivesLabel.text = "Mata al jefe"; break;
                }
                break;
            case MissionType.DestroyObject:
                switch (Localization.language)
                {
                    case "English":
                        {
                            objectivesLabel.text = "Destroy the objective.";
                            // Mathf.Repeat wraps currentTurn + 1 into [0, 5), so the countdown
                            // cycles 4, 3, 2, 1, 5. For example, currentTurn 3 gives 5 - 4 = 1,
                            // and currentTurn 4 gives Repeat(5, 5) = 0, so 5 is shown.
                            objectivesLabel.text += "\nTime until reinforcements: " + (5 - Mathf.Repeat(currentTurn + 1, 5));  break;
                        }
                    case "Russian":
                        {
                            objectivesLabel.text = "Уничтожить объект";
                            objectivesLabel.text += "\nВремя до покреплений: " + (5 - Mathf.Repeat(currentTurn + 1, 5)); break;
                        }
                    case "French":
                        {
                            objectivesLabel.text = "détruire l'objectif.";
                            objectivesLabel.text += "\ntemps jusqu'aux renforts: " + (5 - Mathf.Repeat(currentTurn + 1, 5)); break;
                        }
                    case "German":
                        {
                            objectivesLabel.text = "Zerstöre das Ziel.";
                            objectivesLabel.text += "\nZeit bis zur Verstärkung: " + (5 - Mathf.Repeat(currentTurn + 1, 5)); break;
                        }
                    case "Chinese":
                        {
                            objectivesLabel.text = "摧毁目标。";
                            objectivesLabel.text += "\n增援的时间： " + (5 - Mathf.Repeat(currentTurn + 1, 5)); break;
                        }
                    case "Spanish":
                        {
                            objectivesLabel.text = "Destruye el objetivo.";
                            objectivesLabel.text += "\nTiempo hasta refuerzos: " + (5 - Mathf.Repeat(currentTurn + 1, 5)); break;
                        }
                }
                break;
            case MissionType.InteractWithCrates:
                switch (Localization.language)
                {
                    case "English":
                        {
                            // Items remaining is the current size of objectivesObjects, so
                            // collected objects must be removed from that list for the count to
                            // fall.
                            objectivesLabel.text = "Collect all items " + "\n" + " Items remaining: " + objectivesObjects.Count;
                            objectivesLabel.text += "\nTime until reinforcements: " + (5 - Mathf.Repeat(currentTurn + 1, 5)); break;
                        }
                    case "Russian":
                        {
                            objectivesLabel.text = "Соберите все вещи " + "\n" + " Вещей осталось: " + objectivesObjects.Count;
                            objectivesLabel.text += "\nВремя до подкреплений: " + (5 - Mathf.Repeat(currentTurn + 1, 5)); break;
                        }
                    case "French":
                        {
                            objectivesLabel.text = "collecter tous les objets " + "\n" + " articles restants: " + objectivesObjects.Count;
                            objectivesLabel.text += "\ntemps jusqu'aux renforts: " + (5 - Mathf.Repeat(currentTurn + 1, 5)); break;
                        }
                    case "German":
                        {
                            objectivesLabel.text = "Sammle alle Gegenstände " + "\n" + " verbleibende Gegenstände: " + objectivesObjects.Count;
                            objectivesLabel.text += "\nTime until reinforcements: " + (5 - Mathf.Repeat(currentTurn + 1, 5)); break;
                        }
                    case "Chinese":
                        {
                            objectivesLabel.text = "收集所有物品,剩余物品： " + objectivesObjects.Count;
                            objectivesLabel.text += "\n增援的时间 " + (5 - Mathf.Repeat(currentTurn + 1, 5)); break;
                        }
                    case "Spanish":
                        {
                            objectivesLabel.text = "Recoge todos los artículos " + "\n" + " Artículos restantes: " + objectivesObjects.Count;
                            objectivesLabel.text += "\nTiempo hasta refuerzos: " + (5 - Mathf.Repeat(currentTurn + 1, 5)); break;
                        }
                }
                break;
            case MissionType.SavePeople:
                switch (Localization.language)
                {
                    case "English":
                        {
                            objectivesLabel.text = "Save all people " + "\n" + " People remaining: " + objectivesObjects.Count;
                            objectivesLabel.text += "\nTime until reinforcements: " + (5 - Mathf.Repeat(currentTurn + 1, 5)); break;
                        }
                    case "Russian":
                        {
                            objectivesLabel.text = "Спасти всех людей " + "\n" + " Людей осталось: " + objectivesObjects.Count;
                            objectivesLabel.text += "\nВремя до подкреплений: " + (5 - Mathf.Repeat(currentTurn + 1, 5)); break;
                        }
                    case "French":
                        {
                            objectivesLabel.text = "sauver tout le monde " + "\n" + " articles restants: " + objectivesObjects.Count;
                            objectivesLabel.text += "\ntemps jusqu'aux renforts: " + (5 - Mathf.Repeat(currentTurn + 1, 5)); break;
                        }
                    case "German":
                        {
                            objectivesLabel.text = "rette alle Menschen " + "\n" + " verbleibende Gegenstände: " + objectivesObjects.Count;
                            objectivesLabel.text += "\nTime until reinforcements: " + (5 - Mathf.Repeat(currentTurn + 1, 5)); break;
                        }
                    case "Chinese":
                        {
                            objectivesLabel.text = "拯救所有人,剩余的人： " + objectivesObjects.Count;
                            objectivesLabel.text += "\n增援的时间 " + (5 - Mathf.Repeat(currentTurn + 1, 5)); break;
                        }
                    case "Spanish":
                        {
                            objectivesLabel.text = "Guardar todas las personas " + "\n" + " Personas restantes: " + objectivesObjects.Count;
                            objectivesLabel.text += "\nTiempo hasta refuerzos: " + (5 - Mathf.Repeat(currentTurn + 1, 5)); break;
                        }
                }
                break;
        }
    }
    
    /// <summary>
    /// Resets visuals first (path preview, highlighted cells, enemy defenses, generated dungeon),
    /// then destroys all units and effects, and finally drops the grid references. Unity's Destroy
    /// is deferred to the end of the frame, so destroyed objects can still be read later in the
    /// same frame.
    /// </summary>
    public virtual void ClearBattle()
    {
        ClearPathPreview();
        CLearHighlightedCElls();
        ClearEnemyDefenses();
        GeneratedBattleManager.gInstance.ClearDungeon();
        //destroy all bodies
       
        for (int i = 0; i < currentCharacters.Count; i++)
        {
            // Entries of currentCharacters are destroyed without a null check, unlike
            // neutralTargets and stageEnemies below.
            Destroy(currentCharacters[i].gameObject);
        }
        for (int j = 0; j < neutralTargets.Count; j++)
        {
            if(neutralTargets[j])
            {
                Destroy(neutralTargets[j].gameObject);
            }
        }
        // The list is cleared only after its objects have been destroyed, because the loop above
        // needs the references.
        currentCharacters.Clear();
        for (int i = 0; i < stageEnemies.Count; i++)
        {
            if(stageEnemies[i] != null)
            {
                // The overwatch effect is destroyed explicitly, on top of destroying the enemy's
                // own GameObject.
                if (stageEnemies[i].overwatchEffect != null)
                {
                    Destroy(stageEnemies[i].overwatchEffect);
                }
                Destroy(stageEnemies[i].gameObject);
            }
            
        }
        stageEnemies.Clear();
        // When savedType is 10 or lower, every cell GameObject is destroyed. Otherwise the cell
        // objects are kept and only their occupancy is reset, so a reused grid carries no stale
        // Character or Enemy marks.
        if (savedType <= 10)
        {
            //destroy the view
            if (cells != null)
            {
                // Bounds come from cells while indexing cellsGos, so cellsGos must be at least as
                // large as cells in both dimensions.
                for (int x = 0; x < cells.GetLength(0); x++)
                {
                    for (int y = 0; y < cells.GetLength(1); y++)
                    {
                        if (cellsGos[x, y])
                        {
                            Destroy(cellsGos[x, y]);
                        }
                    }
                }
            }

        }
        else
        {
            if(cells != null)
            for (int x = 0; x < cells.GetLength(0); x++)
            {
                for (int y = 0; y < cells.GetLength(1); y++)
                {
                    // Only Character and Enemy content is turned back to Walkable; every other
                    // content value on the cell is left as it is.
                    if(cellsGos[x,y] && (cellsGos[x, y].cell.content == CellContent.Character || cellsGos[x, y].cell.content == CellContent.Enemy))
                    {
                        cellsGos[x, y].cell.content = CellContent.Walkable;
                    }
                }
            }
        }
        
        //destroy the dungeon
        cells = null;
        // After this, GetCell and GetLimitedCells cannot be used until a new grid is assigned.
        cellsGos = null;
        // The cursor is parked far outside the play area rather than disabled. PathPreviewDelayed
        // compares against this position, so a stale preview scheduled earlier will not match it.
        cursor.position = new Vector3(-1000, -1000, 1000);
        interfaceEffects[0].SetActive(false);
        interfaceEffects[4].SetActive(false);
        fowScript.enabled = false;
        levelObjects.Clear();
        neutralTargets.Clear();
        for (int i = 0; i < areaEffects.Count; i++)
        {
            if(areaEffects[i].associatedSpecEffect)
            {
                Destroy(areaEffects[i].associatedSpecEffect);
            }
        }
        areaEffects.Clear();
        // In campaign mode the follower ship object is switched back on as the battle ends.
        if(GameManager.instance.gameMode == GameManager.GameMode.Campaign)
        {
            GameManager.instance.followerShip.gameObject.SetActive(true);
        }
        // FindObjectsOfType returns only active cameras. Any camera whose GameObject name contains
        // "Reflection" is destroyed.
        Camera[] cameras = FindObjectsOfType<Camera>();
        for (int i = 0; i < cameras.Length; i++)
        {
            if(cameras[i].gameObject.name.Contains("Reflection"))
            {
                Destroy(cameras[i].gameObject);
            }
        }
        // With DontRequireReceiver, no error is raised if no component on this GameObject defines
        // ClearFixedEnemiesBodies.
        instance.gameObject.SendMessage("ClearFixedEnemiesBodies", SendMessageOptions.DontRequireReceiver);
        InterfaceManager.instance.newTurnLabel.SetActive(false);
    }

    /// <summary>
    /// Replaces currentCharacters with a fresh list. playerSpawnPositions must hold at least
    /// squad.Length entries, and the grid must already exist, because GetCell indexes cells.
    /// </summary>
    public virtual void CreatePlayers(Character[] squad)
    {
        Vector3[] spawnPositions = playerSpawnPositions;
        currentCharacters = new List<BattleCharacter>();
        for (int i = 0; i < squad.Length; i++)
        {
            // Squad member i spawns at spawn position i, and its cell is then marked as occupied
            // by that unit.
            var player = Instantiate(playerPrefab, spawnPositions[i], Quaternion.identity);
            BattleCharacter battleCharScript = player.GetComponent<BattleCharacter>();
            battleCharScript.charact = squad[i];
            //set current cell
            Cell cell = GetCell(spawnPositions[i]);
            battleCharScript.currentCell = cell;
            cell.content = CellContent.Character;
            cell.unit = battleCharScript;
            currentCharacters.Add(battleCharScript);
        }
        //look for robot
        if(CyborgCreatorManager.instance.haveRobot)
        {
            // Collects walkable cells in the 5x5 block centred on the first character's cell,
            // using offsets -2..2 and skipping cells outside the grid. The first character's own
            // cell is already marked Character, so it is never a candidate. This requires a
            // non-empty squad.
            List<Cell> possibleCells = new List<Cell>();
            for (int i = -2; i < 3; i++)
            {
                for (int j = -2; j < 3; j++)
                {
                    if(currentCharacters[0].currentCell.x+i >=0 && currentCharacters[0].currentCell.x + i < BattleManager.instance.cells.GetLength(0)
                        && currentCharacters[0].currentCell.y + j >= 0 && currentCharacters[0].currentCell.y + j < BattleManager.instance.cells.GetLength(1)
                        && BattleManager.instance.cells[currentCharacters[0].currentCell.x + i, currentCharacters[0].currentCell.y + j].content == CellContent.Walkable)
                    {
                        possibleCells.Add(BattleManager.instance.cells[currentCharacters[0].currentCell.x + i, currentCharacters[0].currentCell.y + j]);
                    }
                }
            }
            // Random.Range with int arguments excludes the maximum, so the index is always a valid
            // candidate when at least one exists. With no candidates it returns 0.
            int robotCellIndex = UnityEngine.Random.Range(0, possibleCells.Count);
            var player = Instantiate(playerPrefab, possibleCells[robotCellIndex].worldPosition, Quaternion.identity);
            BattleCharacter battleCharScript = player.GetComponent<BattleCharacter>();
            battleCharScript.charact = CyborgCreatorManager.instance.robotData;
            // currentcarcass values 1, 2 and 3 set health to 180, 240 and 300. Any other value
            // leaves the health from robotData unchanged.
            switch (CyborgCreatorManager.instance.currentcarcass)
            {
                case 1: battleCharScript.charact.health = 180; break;
                case 2: battleCharScript.charact.health = 240; break;
                case 3: battleCharScript.charact.health = 300; break;
            }
            // The Contains checks stop repeated battles from adding skill ids 0, 1 and 2 more than
            // once. Skills already present are never removed here, even when their counter is 0.
            if (CyborgCreatorManager.instance.rockets > 0 && !battleCharScript.charact.currentSkills.Contains(0))
            {
                battleCharScript.charact.currentSkills.Add(0);
            }
            if (CyborgCreatorManager.instance.aimed > 0 && !battleCharScript.charact.currentSkills.Contains(1))
            {
                battleCharScript.charact.currentSkills.Add(1);
            }
            if (CyborgCreatorManager.instance.repair > 0 && !battleCharScript.charact.currentSkills.Contains(2))
            {
                battleCharScript.charact.currentSkills.Add(2);
            }
            //set current cell
            battleCharScript.currentCell = possibleCells[robotCellIndex];
            possibleCells[robotCellIndex].content = CellContent.Character;
            possibleCells[robotCellIndex].unit = battleCharScript;
            currentCharacters.Add(battleCharScript);
        }
        
        // The first character is picked in a coroutine so that this method returns before the
        // camera is adjusted.
        StartCoroutine(WaitToPick());

    }
    //we create this to allow the scene to light up before we adjust the camera position
    IEnumerator WaitToPick()
    {
        yield return new WaitForSeconds(0.5f);
        // currentCharacters must still hold at least one unit when the delay ends, or this index
        // fails.
        PickCharacter(currentCharacters[0],true);
    }
    
    //convert world position to cell
    public Cell GetCell(Vector3 position)
    {
        // Cells are 2 world units apart, measured from cells[0, 0]. Ceil of (offset - 1) / 2 maps
        // the range (centre - 1, centre + 1] to one cell. For example, with the origin at x 0, x
        // 3.2 gives ceil(1.1) = 2 and x 3 gives 1. The z axis maps to y in the same way. Positions
        // outside the grid are not clamped and fail on the array index.
        int x = Mathf.CeilToInt((position.x - 1 - cells[0, 0].worldPosition.x) / 2f);
        int y = Mathf.CeilToInt((position.z - 1 - cells[0, 0].worldPosition.z) / 2f);

        return cells[x, y];
    }

    //determine start position and array size
    public Cell[,] GetLimitedCells(int startX, int startY, int radius)
    {
        // Returns a 2r by 2r window with offsets -r to r - 1, so the start cell lands at [r, r]
        // and the window reaches one cell less on the positive side. A radius of 0 gives an empty
        // array.
        Cell[,] limitedCells = new Cell[radius*2,radius*2];
        int limitedCellsLeng = 0;
        for (int i = -radius; i < radius; i++)
        {
            int limitedCellsWid = 0;
            for (int j = -radius; j < radius; j++)
            {
                int worldCellStartX = i + startX;
                int worldCellStartY = j + startY;
                if (worldCellStartX >= 0 && worldCellStartY >= 0 && worldCellStartX < cells.GetLength(0) && worldCellStartY < cells.GetLength(1))
                {
                    limitedCells[limitedCellsLeng, limitedCellsWid] = cells[worldCellStartX, worldCellStartY];
                }
                else
                {
                    // Positions outside the grid become new Unwalkable cells that keep their
                    // would-be coordinates, so a search treats the map edge as a wall. For
                    // example, radius 2 at start (0, 5) fills rows 0 and 1 of the window with
                    // these cells.
                    limitedCells[limitedCellsLeng, limitedCellsWid] = new Cell { x = worldCellStartX, y = worldCellStartY , content = CellContent.Unwalkable};
                }
                limitedCellsWid++;
            }
            limitedCellsLeng++;
        }
        return limitedCells;
    }
    //MISC functions

    //preview path (no calc)
    void PathPreviewNoCalc(Cell[] path)
    {
        // A null path draws nothing and leaves any previous preview on screen.
        if (path != null)
        {
            int pathDistance = path.Length;
            // This is the total number of tiles the character can walk across all its remaining
            // turns, the cap for the whole drawn path.
            int turnAmount = chosenCharacter.movementSpeed * chosenCharacter.currentTurns;
            //make sure the line never goes beyond the total amount of tiles you can walk
            if (pathDistance > turnAmount)
            {
                // Longer paths are cut to their first turnAmount cells. When turnAmount is 0 the
                // path becomes empty, and no line points are drawn.
                Cell[] newPath = new Cell[turnAmount];
                for (int i = 0; i < turnAmount; i++)
                {
                    newPath[i] = path[i];
                }
                path = newPath;
            }
            //limit the green path up to the maximum amount of tiles that can be walked in that turn
            int distance = Mathf.Min(path.Length, chosenCharacter.movementSpeed);
            // The green part covers at most one turn of movement. The yellow part gets the rest
            // plus one, so it starts on the last green point and the two lines join. For example,
            // speed 4, 2 turns and a 10-cell path are truncated to 8 cells: green draws path[0..3]
            // and yellow draws path[3..7].
            int otherDistance = path.Length - distance + 1;
            pathEffect.positionCount = distance;
            //set the position of each step
            for (int i = 0; i < pathEffect.positionCount; i++)
            {
                // Every point is lifted 0.4 units above the cell centre.
                pathEffect.SetPosition(i, path[i].worldPosition + new Vector3(0, 0.4f, 0));
            }
            //limit the yellow path when it passes to the next turn
            if (otherDistance > 1)
            {

                //yellow and green
                pathEffectYellow.positionCount = otherDistance;
                //set the position of each step
                for (int i = 0; i < pathEffectYellow.positionCount; i++)
                {
                    // The offset distance - 1 starts the yellow line at the final green cell.
                    pathEffectYellow.SetPosition(i, path[i + distance - 1].worldPosition + new Vector3(0, 0.4f, 0));
                }
                //turn off the green arrow
                pathTransform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
                // Child 1 is the end marker used when the path runs into a later turn; child 0 is
                // used when the whole path fits in this turn.
                pathTransform.GetChild(1).GetComponent<MeshRenderer>().enabled = true;
            }
            else
            {
                //green
                pathEffectYellow.positionCount = 0;
                pathTransform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
                pathTransform.GetChild(1).GetComponent<MeshRenderer>().enabled = false;
            }
            if (path.Length > 0)
            {
                // The marker sits on the last cell of the possibly truncated path. An empty path
                // leaves it where it was.
                pathTransform.transform.position = path[path.Length - 1].worldPosition;
            }
        }

    }
    //Moveset preview
    IEnumerator PathPreviewDelayed(Vector3 pos,Cell dest)
    {
        // Waits 0.4 seconds and previews only if the cursor is still at pos, the battle has not
        // ended and the player has control. Quick cursor moves therefore never trigger pathfinding
        // for positions already left behind. Unity's Vector3 == compares with a small tolerance.
        yield return new WaitForSeconds(0.4f);
        if (cursor.transform.position == pos && !ended &&haveControl)
        {
            PathPreview(dest);
        }

    }
    void PathPreview(Cell dest)
    {
        // With zero or negative movementSpeed, nothing is computed and any earlier preview stays
        // visible.
        if (chosenCharacter.movementSpeed > 0)
        {
            // Pathfinding only sees a window of radius twice the movement speed around the
            // character, so cells beyond it are not offered to the search. The drawn length is
            // capped later by PathPreviewNoCalc.
            Cell[] path = Pathfinding.instance.PathFinding(chosenCharacter.currentCell.x, chosenCharacter.currentCell.y, dest.x, dest.y, GetLimitedCells(chosenCharacter.currentCell.x, chosenCharacter.currentCell.y, chosenCharacter.movementSpeed * 2));
            PathPreviewNoCalc(path);
        }
    }

    /// <summary>
    /// Hides both lines by zeroing their point counts and moves the end marker far off the map. The
    /// marker renderers keep their enabled state until the next preview sets them.
    /// </summary>
    public void ClearPathPreview()
    {
        pathEffect.positionCount = 0;
        pathEffectYellow.positionCount = 0;
        pathTransform.transform.position = new Vector3(1000, -1000, 1000);
    }


}
