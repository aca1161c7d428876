/*
 * Handles a turn-based grid battle in four parts: choosing where a unit fires from and which way a
 * target lies, running overwatch reaction shots, keeping timed area effects on cells and units,
 * and deciding when the battle is won and how it closes. The grid helpers read the shared cells
 * array, indexed [x, y]. The enemy overwatch check combines GetCoverShootingCell with GetRayCast
 * to decide who can fire. Player overwatch shots run as one coroutine that waits on each shot,
 * while enemy shots form a list that EndEnemyOverwatchShoot advances one shooter at a time.
 * CheckForEnemies calls Victory, which gathers gear from dead characters into loot and then, by
 * savedType, opens the victory window, starts the game victory, or hands the dead ids to a
 * campaign continuation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BattleManager : MonoBehaviour
{
    /// <summary>
    /// Finds the cell a unit at character shoots from when Big cover sits between it and
    /// attackCell, returning a side neighbour in that case and character itself otherwise. The
    /// direction to the target is sorted into one of sixteen sector codes. The sector then picks
    /// which neighbour to test for Big cover and which neighbour to step to.
    /// </summary>
    public Cell GetCoverShootingCell(Cell character, Cell attackCell)
    {
        // Every branch below assigns a code from 0 to 15, so -1 never reaches the switch.
        int sectorCode = -1;
        // Grid y is placed on the z axis so the offset lies in the horizontal plane. The angle to
        // +x is unsigned (0 to 180), so the sign of the y difference is tested separately to tell
        // lower-y targets from higher-y ones.
        Vector3 offset = new Vector3((float)attackCell.x, 0f, (float)attackCell.y) - new Vector3((float)character.x, 0f, (float)character.y);
        float angle = Vector3.Angle(offset, new Vector3(1f, 0f, 0f));
        // Lower-y targets map to 15 below 45 degrees, 0 at exactly 45, 1 between 45 and 90, 2 at
        // 90, 3 between 90 and 135, 4 at 135, and 5 beyond. Example: character (3,3) and target
        // (4,0) give offset (1,-3), about 71.6 degrees, so code 1.
        if (attackCell.y < character.y)
        {
            if (angle <= 45f)
            {
                if (angle == 45f)
                {
                    sectorCode = 0;
                }
                else
                {
                    sectorCode = 15;
                }
            }
            else if (angle <= 90f)
            {
                if (angle == 90f)
                {
                    sectorCode = 2;
                }
                else
                {
                    sectorCode = 1;
                }
            }
            else if (angle <= 135f)
            {
                if (angle == 135f)
                {
                    sectorCode = 4;
                }
                else
                {
                    sectorCode = 3;
                }
            }
            else
            {
                sectorCode = 5;
            }
        }
        else if (attackCell.y == character.y)
        {
            if (angle == 0f)
            {
                sectorCode = 14;
            }
            else
            {
                sectorCode = 6;
            }
        }
        else if (angle <= 45f)
        {
            if (angle == 45f)
            {
                sectorCode = 12;
            }
            else
            {
                sectorCode = 13;
            }
        }
        else if (angle <= 90f)
        {
            if (angle == 90f)
            {
                sectorCode = 10;
            }
            else
            {
                sectorCode = 11;
            }
        }
        else if (angle <= 135f)
        {
            if (angle == 135f)
            {
                sectorCode = 8;
            }
            else
            {
                sectorCode = 9;
            }
        }
        else
        {
            sectorCode = 7;
        }
        // These are placeholders; each case overwrites them with neighbours of character before
        // testing cover.
        Cell coverCell = new Cell();
        Cell otherCoverCell = new Cell();
        switch (sectorCode)
        {
            // Diagonal toward +x and lower y: Big cover at (x, y-1) steps to +x, and otherwise Big
            // cover at (x+1, y) steps to lower y.
            case 0:
                {
                    // Mathf.Max and Mathf.Min clamp each looked-up neighbour to the grid, so on an
                    // edge the lookup lands on the character's own cell. The column or row check
                    // before each return keeps the returned index in range.
                    coverCell = cells[character.x, Mathf.Max(0, character.y - 1)];
                    otherCoverCell = cells[Mathf.Min(cells.GetLength(0) - 1, character.x + 1), character.y];
                    if (coverCell.cover == Cover.Big && character.x < cells.GetLength(0) - 1)
                    {
                        return cells[character.x + 1, character.y];
                    }
                    if (otherCoverCell.cover == Cover.Big && character.y > 0)
                    {
                        return cells[character.x, character.y - 1];
                    }
                    break;
                }
            // Continuing the example, Big cover at (3,2) returns (4,3) when x is not in the last
            // column.
            case 1:
                {
                    coverCell = cells[character.x, Mathf.Max(0, character.y - 1)];
                    if (coverCell.cover == Cover.Big && character.x < cells.GetLength(0) - 1)
                    {
                        return cells[character.x + 1, character.y];
                    }
                    break;
                }
            // Straight toward lower y, the step goes to +x first; the -x step is reached only when
            // the character stands in the last column.
            case 2:
                {
                    coverCell = cells[character.x, Mathf.Max(0, character.y - 1)];
                    if (coverCell.cover == Cover.Big && character.x < cells.GetLength(0) - 1)
                    {
                        return cells[character.x + 1, character.y];
                    }
                    if (coverCell.cover == Cover.Big && character.x > 0)
                    {
                        return cells[character.x - 1, character.y];
                    }
                    break;
                }
            // This mirrors sector 1 and steps to -x instead.
            case 3:
                {
                    coverCell = cells[character.x, Mathf.Max(0, character.y - 1)];
                    if (coverCell.cover == Cover.Big && character.x > 0)
                    {
                        return cells[character.x - 1, character.y];
                    }
                    break;
                }
            // Diagonal toward -x and lower y mirrors sector 0: Big cover below steps to -x, and
            // otherwise Big cover at -x steps to lower y.
            case 4:
                {
                    coverCell = cells[character.x, Mathf.Max(0, character.y - 1)];
                    otherCoverCell = cells[Mathf.Max(0, character.x - 1), character.y];
                    if (coverCell.cover == Cover.Big && character.x > 0)
                    {
                        return cells[character.x - 1, character.y];
                    }
                    if (otherCoverCell.cover == Cover.Big && character.y > 0)
                    {
                        return cells[character.x, Mathf.Max(0, character.y - 1)];
                    }
                    break;
                }
            // Mostly toward -x with lower y, Big cover at (x-1, y) steps to lower y.
            case 5:
                {
                    coverCell = cells[Mathf.Max(0, character.x - 1), character.y];
                    if (coverCell.cover == Cover.Big && character.y > 0)
                    {
                        return cells[character.x, character.y - 1];
                    }
                    break;
                }
            // Straight toward -x, the step goes to lower y, or to higher y only when y is 0.
            case 6:
                {
                    coverCell = cells[Mathf.Max(0, character.x - 1), character.y];
                    if (coverCell.cover == Cover.Big && character.y > 0)
                    {
                        return cells[character.x, character.y - 1];
                    }
                    if (coverCell.cover == Cover.Big && character.y < cells.GetLength(1) - 1)
                    {
                        return cells[character.x, character.y + 1];
                    }
                    break;
                }
            // Mostly toward -x with higher y, Big cover at (x-1, y) steps to higher y.
            case 7:
                {
                    coverCell = cells[Mathf.Max(0, character.x - 1), character.y];
                    if (coverCell.cover == Cover.Big && character.y < cells.GetLength(1) - 1)
                    {
                        return cells[character.x, character.y + 1];
                    }
                    break;
                }
            // Diagonal toward -x and higher y tests the -x cover first, which steps to higher y,
            // and then the higher-y cover, which steps to -x.
            case 8:
                {
                    coverCell = cells[character.x, Mathf.Min(cells.GetLength(1) - 1, character.y + 1)];
                    otherCoverCell = cells[Mathf.Max(0, character.x - 1), character.y];
                    if (otherCoverCell.cover == Cover.Big && character.y < cells.GetLength(1) - 1)
                    {
                        return cells[character.x, character.y + 1];
                    }
                    if (coverCell.cover == Cover.Big && character.x > 0)
                    {
                        return cells[character.x - 1, character.y];
                    }
                    break;
                }
            // Mostly toward higher y with a -x lean, Big cover at (x, y+1) steps to -x.
            case 9:
                {
                    coverCell = cells[character.x, Mathf.Min(character.y + 1, cells.GetLength(1) - 1)];
                    if (coverCell.cover == Cover.Big && character.x > 0)
                    {
                        return cells[character.x - 1, character.y];
                    }
                    break;
                }
            // Straight toward higher y, the step goes to -x, or to +x only when x is 0.
            case 10:
                {
                    coverCell = cells[character.x, Mathf.Min(character.y + 1, cells.GetLength(1) - 1)];
                    if (coverCell.cover == Cover.Big && character.x > 0)
                    {
                        return cells[character.x - 1, character.y];
                    }
                    if (coverCell.cover == Cover.Big && character.x < cells.GetLength(0) - 1)
                    {
                        return cells[character.x + 1, character.y];
                    }
                    break;
                }
            // Mostly toward higher y with a +x lean, Big cover at (x, y+1) steps to +x.
            case 11:
                {
                    coverCell = cells[character.x, Mathf.Min(cells.GetLength(1) - 1, character.y + 1)];
                    if (coverCell.cover == Cover.Big && character.x < cells.GetLength(0) - 1)
                    {
                        return cells[character.x + 1, character.y];
                    }
                    break;
                }
            // Diagonal toward +x and higher y: the higher-y cover steps to +x, and otherwise the
            // +x cover steps to higher y.
            case 12:
                {
                    coverCell = cells[character.x, Mathf.Min(cells.GetLength(1) - 1, character.y + 1)];
                    otherCoverCell = cells[Mathf.Min(cells.GetLength(0) - 1, character.x + 1), character.y];
                    if (coverCell.cover == Cover.Big && character.x < cells.GetLength(0) - 1)
                    {
                        return cells[character.x + 1, character.y];
                    }
                    if (otherCoverCell.cover == Cover.Big && character.y < cells.GetLength(1) - 1)
                    {
                        return cells[character.x, character.y + 1];
                    }
                    break;
                }
            // Mostly toward +x with higher y, Big cover at (x+1, y) steps to higher y.
            case 13:
                {
                    coverCell = cells[Mathf.Min(cells.GetLength(0) - 1, character.x + 1), character.y];
                    if (coverCell.cover == Cover.Big && character.y < cells.GetLength(1) - 1)
                    {
                        return cells[character.x, character.y + 1];
                    }
                    break;
                }
            // Straight toward +x, the step goes to higher y, or to lower y only when the character
            // is in the last row.
            case 14:
                {
                    coverCell = cells[Mathf.Min(cells.GetLength(0) - 1, character.x + 1), character.y];
                    if (coverCell.cover == Cover.Big && character.y < cells.GetLength(1) - 1)
                    {
                        return cells[character.x, character.y + 1];
                    }
                    if (coverCell.cover == Cover.Big && character.y > 0)
                    {
                        return cells[character.x, Mathf.Max(0, character.y - 1)];
                    }
                    break;
                }
            // Mostly toward +x with lower y, Big cover at (x+1, y) steps to lower y.
            case 15:
                {
                    coverCell = cells[Mathf.Min(cells.GetLength(0) - 1, character.x + 1), character.y];
                    if (coverCell.cover == Cover.Big && character.y > 0)
                    {
                        return cells[character.x, Mathf.Max(0, character.y - 1)];
                    }
                    break;
                }
        }
        // Reached when there is no Big cover in the tested direction or the step would leave the
        // grid, so the unit fires from where it stands.
        return character;
    }

    /// <summary>
    /// Returns a four-way code from fromCell toward cell. The code is 2 when the angle to +x is at
    /// most 45 degrees and 0 beyond 135. Between those, it is 1 when cell has the same or lower y
    /// and 3 when cell has higher y. Example: from (2,2) to (2,5) the offset is (0,3) at 90 degrees
    /// with higher y, so the code is 3.
    /// </summary>
    public int GetDirection(Cell fromCell, Cell cell)
    {
        Vector3 offset = new Vector3(cell.x, 0f, cell.y) -
            new Vector3(fromCell.x, 0f, fromCell.y);
        float angle = Vector3.Angle(offset, new Vector3(1f, 0f, 0f));
        int result = -1;
        if (angle <= 45f)
        {
            result = 2;
        }
        else if (angle <= 135f)
        {
            // The unsigned angle cannot tell lower from higher y, so the y coordinates decide. A
            // target at exactly 45 degrees gets 2, and one at exactly 135 degrees falls into this
            // branch.
            if (fromCell.y >= cell.y)
            {
                result = 1;
            }
            else
            {
                result = 3;
            }
        }
        else
        {
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Returns the neighbour of cell that lies toward fromCell, using the same four-way split as
    /// GetDirection. When fromCell is within distance 1 by GetDistance, which includes diagonal
    /// neighbours, fromCell itself is returned.
    /// </summary>
    public Cell CoverFrom(Cell cell, Cell fromCell)
    {
        if (GetDistance(cell, fromCell) <= 1)
        {
            return fromCell;
        }
        // Normalizing does not change the angle. Example: cell (4,4) and fromCell (1,5) differ by
        // (-3,1), about 162 degrees, so the -x neighbour (3,4) is returned.
        Vector2 direction = (new Vector2((float)fromCell.x, (float)fromCell.y) -
            new Vector2((float)cell.x, (float)cell.y)).normalized;
        float angle = Vector2.Angle(direction, new Vector2(1f, 0f));
        if (angle <= 45f)
        {
            return cells[cell.x + 1, cell.y];
        }
        if (angle <= 135f)
        {
            // When fromCell has higher y the y+1 neighbour is returned, otherwise the y-1
            // neighbour.
            if (fromCell.y >= cell.y)
            {
                return cells[cell.x, cell.y + 1];
            }
            return cells[cell.x, cell.y - 1];
        }
        else
        {
            return cells[cell.x - 1, cell.y];
        }
    }

    /// <summary>
    /// Gives the straight-line distance between the cells, truncated toward zero by the int cast.
    /// For example, (0,0) to (1,1) is about 1.41 and gives 1, and (0,0) to (2,1) is about 2.24 and
    /// gives 2.
    /// </summary>
    public int GetDistance(Cell origin, Cell end)
    {
        Vector2 originPos = new Vector2((float)origin.x, (float)origin.y);
        return (int)(new Vector2((float)end.x, (float)end.y) - originPos).magnitude;
    }

    /// <summary>
    /// Gathers every player character on overwatch that CanAttack the moved unit's cell. An
    /// invisible unit draws no watchers at all, and shooting only starts when at least one watcher
    /// qualifies.
    /// </summary>
    public void CheckPlayerOverwatch(BattleUnit unitToCheck)
    {
        List<BattleCharacter> watchers = new List<BattleCharacter>();
        for (int i = 0; i < this.currentCharacters.Count; i++)
        {
            if (this.currentCharacters[i].onOverwatch && this.currentCharacters[i].CanAttack(unitToCheck.currentCell, false) && !unitToCheck.invisible)
            {
                watchers.Add(this.currentCharacters[i]);
            }
        }
        if (watchers.Count > 0)
        {
            // The shots run as a coroutine so each one finishes before the next begins.
            base.StartCoroutine(this.OverwatchAttackQueue(watchers, unitToCheck));
        }
    }

    /// <summary>
    /// Fires queued player overwatch shots in list order, waiting on each OverwatchShoot coroutine.
    /// onOWBreak stays true on the target for the whole sequence and is cleared at the end on both
    /// exits.
    /// </summary>
    private IEnumerator OverwatchAttackQueue(List<BattleCharacter> queue, BattleUnit target)
    {
        target.onOWBreak = true;
        int i = 0;
        while (i < queue.Count)
        {
            yield return base.StartCoroutine(queue[i].OverwatchShoot(target.currentCell));
            // A kill stops the remaining shots and hands play to EnemyTurn; the break still
            // reaches the flag reset below.
            if (target.isDead)
            {
                this.EnemyTurn();
                break;
            }
            else
            {
                i++;
            }
        }
        target.onOWBreak = false;
        yield break;
    }

    /// <summary>
    /// Picks enemy overwatch shooters for a moved unit. For each enemy on overwatch,
    /// GetCoverShootingCell gives its firing cell, and a ray from that cell toward the unit must
    /// end on the unit's own cell. Stunned enemies are left out even when the line is clear.
    /// </summary>
    public void CheckEnemiesOverwatch(BattleUnit unitToCheck)
    {
        List<EnemyAi> watchers = new List<EnemyAi>();
        for (int i = 0; i < this.stageEnemies.Count; i++)
        {
            if (this.stageEnemies[i].onOverwatch)
            {
                Cell rayHitCell = this.GetRayCast(this.GetCoverShootingCell(this.stageEnemies[i].currentCell, unitToCheck.currentCell), unitToCheck.currentCell);
                // Any other hit cell means something stops the ray before it reaches the unit.
                if (rayHitCell == unitToCheck.currentCell)
                {
                    if (!this.stageEnemies[i].isStunned)
                    {
                        watchers.Add(this.stageEnemies[i]);
                    }
                }
            }
        }
        if (watchers.Count > 0)
        {
            this.EnemiesOWAttackQueue(watchers, unitToCheck);
        }
    }

    /// <summary>
    /// Starts the enemy overwatch chain with the first shooter and passes along the whole list.
    /// EndEnemyOverwatchShoot shortens this same list after each shot, so the list acts as the
    /// shared queue.
    /// </summary>
    public void EnemiesOWAttackQueue(List<EnemyAi> queue, BattleUnit target)
    {
        // This flag is set before the first shot and cleared by EndEnemyOverwatchShoot when the
        // queue runs out or the target dies.
        target.onOWBreak = true;
        queue[0].StartOverWatchShoot(queue, target);
    }

    /// <summary>
    /// Advances the enemy overwatch queue after the shooter at index 0 has fired. It expects the
    /// queue to still hold that shooter, which is removed first so the next shooter moves to index
    /// 0.
    /// </summary>
    public void EndEnemyOverwatchShoot(List<EnemyAi> queue, BattleUnit target)
    {
        queue.RemoveAt(0);
        if (queue.Count > 0)
        {
            // The next shot only starts while the target is still alive.
            if (!target.isDead)
            {
                queue[0].StartOverWatchShoot(queue, target);
            }
        }
        // A dead target ends the chain. The player gets control back with the camera unlocked, and
        // the first living character with turns left is selected.
        if (target.isDead)
        {
            target.onOWBreak = false;
            this.ClearPickedCharacter();
            this.haveControl = true;
            // This stays false when every character is dead or out of turns, which leads to
            // EndTurn.
            bool picked = false;
            this.cameraScript.locked = false;
            for (int i = 0; i < this.currentCharacters.Count; i++)
            {
                if (this.currentCharacters[i].currentTurns > 0 && !this.currentCharacters[i].isDead)
                {
                    this.PickCharacter(this.currentCharacters[i], true);
                    picked = true;
                    break;
                }
            }
            if (!picked)
            {
                this.EndTurn();
            }
        }
        else if (queue.Count == 0)
        {
            // The target survived and no shooters remain, so the interruption is over; while
            // shooters remain, the flag stays set.
            target.onOWBreak = false;
        }
    }

    /// <summary>
    /// Expires area effects whose time is up and undoes their changes. An effect stays while
    /// currentTurn is at most startTurn + duration. Example: an effect started on turn 3 with
    /// duration 2 is removed at the first check with currentTurn 6.
    /// </summary>
    private void CheckAreaEffects()
    {
        for (int i = 0; i < this.areaEffects.Count; i++)
        {
            if (this.currentTurn > this.areaEffects[i].startTurn + this.areaEffects[i].duration)
            {
                for (int j = 0; j < this.areaEffects[i].unitsHere.Count; j++)
                {
                    // Each unit still inside loses the effect before the entry is dropped.
                    this.areaEffects[i].unitsHere[j].RemoveEffect(this.areaEffects[i].effect);
                }
                UnityEngine.Object.Destroy(this.areaEffects[i].associatedSpecEffect);
                // Effects are told apart by the name of their effect. MobileCoverDefence resets
                // only its first area cell, clearing the cover and making the cell walkable again.
                if (this.areaEffects[i].effect.name == "MobileCoverDefence")
                {
                    this.areaEffects[i].area[0].cover = Cover.None;
                    this.areaEffects[i].area[0].content = CellContent.Walkable;
                }
                // TrapZone makes every cell of its area walkable again.
                if (this.areaEffects[i].effect.name == "TrapZone")
                {
                    for (int k = 0; k < this.areaEffects[i].area.Count; k++)
                    {
                        this.areaEffects[i].area[k].content = CellContent.Walkable;
                    }
                }
                // Removing shifts the next effect into index i, so i is stepped back to check that
                // effect instead of skipping it.
                this.areaEffects.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Registers an area effect over the square of side 2 × radius + 1 centred on centerCell,
    /// clipped to the grid, and applies it at once to every unit standing there. Radius 0 covers
    /// only centerCell, and a negative radius leaves the area empty but still adds the effect.
    /// Example: radius 1 at corner (0,0) keeps 4 of the 9 cells.
    /// </summary>
    public void AddAreaEffect(AreaEffect effect, Cell centerCell, int radius = 0)
    {
        // Any earlier unitsHere, area and startTurn on the passed object are replaced, and the
        // expiry in CheckAreaEffects counts from the current turn.
        effect.unitsHere = new List<BattleUnit>();
        effect.startTurn = this.currentTurn;
        effect.area = new List<Cell>();
        if (radius >= 0)
        {
            for (int i = -radius; i < radius + 1; i++)
            {
                for (int j = -radius; j < radius + 1; j++)
                {
                    int cellX = centerCell.x + i;
                    int cellY = centerCell.y + j;
                    // Only cells inside the grid are included, row 0 and column 0 among them.
                    if (cellX >= 0 && cellY >= 0 && cellX < this.cells.GetLength(0) && cellY < this.cells.GetLength(1))
                    {
                        effect.area.Add(this.cells[cellX, cellY]);
                        // A unit is read only from cells marked as holding a character or an
                        // enemy. It is listed in unitsHere so that CheckAreaEffects and
                        // CheckAreaEffectEntering can remove the effect later.
                        if (this.cells[cellX, cellY].content == CellContent.Character || this.cells[cellX, cellY].content == CellContent.Enemy)
                        {
                            effect.unitsHere.Add(this.cells[cellX, cellY].unit);
                            this.cells[cellX, cellY].unit.AddEffect(effect.effect);
                        }
                    }
                }
            }
        }
        this.areaEffects.Add(effect);
    }

    /// <summary>
    /// Updates effect membership when unit moves onto newCell: entering an effect's area adds and
    /// applies the effect, and leaving removes it. Returns true only when the unit newly enters at
    /// least one effect with forceStop set. Moving inside an area the unit already occupies adds
    /// nothing and leaves the result false for that effect.
    /// </summary>
    public bool CheckAreaEffectEntering(Cell newCell, BattleUnit unit)
    {
        bool result = false;
        for (int i = 0; i < this.areaEffects.Count; i++)
        {
            if (this.areaEffects[i].area.Contains(newCell))
            {
                if (!this.areaEffects[i].unitsHere.Contains(unit))
                {
                    this.areaEffects[i].unitsHere.Add(unit);
                    unit.AddEffect(this.areaEffects[i].effect);
                    if (this.areaEffects[i].forceStop)
                    {
                        result = true;
                    }
                }
            }
            else if (this.areaEffects[i].unitsHere.Contains(unit))
            {
                // The unit was listed for this effect but is no longer in its area, so the effect
                // is taken off.
                this.areaEffects[i].unitsHere.Remove(unit);
                unit.RemoveEffect(this.areaEffects[i].effect);
            }
        }
        return result;
    }

    /// <summary>
    /// Decides whether the battle is won by clearing all enemies and calls Victory if so. Nothing
    /// happens once ended is set, so Victory is not reached twice from here.
    /// </summary>
    public void CheckForEnemies()
    {
        bool anyEnemyAlive = false;
        if (this.ended)
        {
            return;
        }
        // Objectives are refreshed for every mission type except Defense, including the types that
        // return right after.
        if (this.currentMission != MissionType.Defense)
        {
            this.UpdateCurrentObjectives();
        }
        switch (this.currentMission)
        {
            case MissionType.Defense:
                {
                    // On difficulty above 2, Defense cannot end in victory before turn 6;
                    // otherwise it cannot before turn 4. From then on, the enemy check below
                    // applies.
                    if (this.difficulty > 2f)
                    {
                        if (this.currentTurn < 6)
                        {
                            return;
                        }
                    }
                    else if (this.currentTurn < 4)
                    {
                        return;
                    }
                    break;
                }
            // These mission types never reach Victory through this method.
            case MissionType.SavePeople:
            case MissionType.InteractWithCrates:
            case MissionType.DestroyObject:
            case MissionType.Survival:
                {
                    return;
                }
        }
        // An empty stageEnemies list also counts as no enemy alive.
        for (int i = 0; i < this.stageEnemies.Count; i++)
        {
            if (!this.stageEnemies[i].isDead)
            {
                anyEnemyAlive = true;
                break;
            }
        }
        if (!anyEnemyAlive)
        {
            this.Victory();
        }
    }

    /// <summary>
    /// Ends the battle by leaving. Control is taken away, and loot and experience are zeroed before
    /// AfterBattle is called, so it receives no items, 0 experience and an empty list of dead ids.
    /// </summary>
    public void Evacuation()
    {
        this.haveControl = false;
        this.ended = true;
        this.loot.Clear();
        this.addedExp = 0;
        this.ClearBattle();
        this.victoryWindow.gameObject.GetComponent<AudioSource>().Play();
        GameManager.instance.AfterBattle(this.addedExp, this.loot.ToArray(), new List<int>());
        this.victoryLootLabel.text = string.Empty;
        this.blackScreen.PlayReverse();
        this.ClearEnemyDefenses();
    }

    /// <summary>
    /// Ends the battle as won: gear carried by dead characters is added to loot, and then savedType
    /// picks how the battle is closed.
    /// </summary>
    public void Victory()
    {
        this.haveControl = false;
        this.ended = true;
        for (int i = 0; i < this.currentCharacters.Count; i++)
        {
            if (this.currentCharacters[i].isDead)
            {
                // An id below 0 marks no weapon; otherwise the looted item keeps the weapon's
                // mods.
                if (this.currentCharacters[i].currentWeapon.id >= 0)
                {
                    this.loot.Add(new GameManager.InventoryItem
                    {
                        type = GameManager.InvItemType.weapon,
                        name = this.currentCharacters[i].currentWeapon.name,
                        Icon = this.currentCharacters[i].currentWeapon.icon,
                        dataId = this.currentCharacters[i].currentWeapon.id,
                        mods = this.currentCharacters[i].currentWeapon.mods
                    });
                }
                // The armor name, icon and helmet flag are looked up in Character.armorData by the
                // armor id.
                if (this.currentCharacters[i].charact.armorItem.id >= 0)
                {
                    this.loot.Add(new GameManager.InventoryItem
                    {
                        type = GameManager.InvItemType.armor,
                        name = Character.armorData[this.currentCharacters[i].charact.armorItem.id].name,
                        Icon = Character.armorData[this.currentCharacters[i].charact.armorItem.id].icon,
                        dataId = this.currentCharacters[i].charact.armorItem.id,
                        isHelmet = Character.armorData[this.currentCharacters[i].charact.armorItem.id].isHelmet
                    });
                }
                // At most the first five secondary slots are read. The Count check guards shorter
                // lists, and Empty slots add nothing. The enum name serves as both item name and
                // icon key, and its integer value as dataId.
                for (int j = 0; j < 5; j++)
                {
                    if (this.currentCharacters[i].charact.secondaryEquipment.Count > j 
                        && this.currentCharacters[i].charact.secondaryEquipment[j] != Equipment.Empty)
                    {
                        this.loot.Add(new GameManager.InventoryItem
                        {
                            type = GameManager.InvItemType.secondaryEquip,
                            name = this.currentCharacters[i].charact.secondaryEquipment[j].ToString(),
                            Icon = this.currentCharacters[i].charact.secondaryEquipment[j].ToString(),
                            dataId = (int)this.currentCharacters[i].charact.secondaryEquipment[j]
                        });
                    }
                }
            }
        }
        switch (this.savedType)
        {
            // Any savedType without its own case opens the victory window coroutine on this
            // object.
            default:
                base.StartCoroutine(this.VictoryWindow());
                this.ended = true;
                return;
            // Types 11 and 25 to 33 fade to black and start GameVictory on GameManager's object
            // instead of showing the victory window.
            case 11:
                this.haveControl = false;
                this.ended = true;
                this.blackScreen.PlayForward();
                GameManager.instance.StartCoroutine(GameManager.instance.GameVictory());
                return;
            // Types 12 to 24 collect the ids of dead characters and pass them with addedExp to a
            // CampaignManager continuation; types 17, 20 and 23 share RevengeOfTheDeadClear. Each
            // continuation runs on CampaignManager's object. The message then reaches any
            // ClearFixedEnemiesBodies handler on this object, and raises no error when there is
            // none.
            case 12:
                this.deadIds = new List<int>();
                for (int k = 0; k < this.currentCharacters.Count; k++)
                {
                    if (this.currentCharacters[k].isDead)
                    {
                        // A dead character with bleedAmount above 0 is left out unless permadeath
                        // is on.
                        if (this.currentCharacters[k].bleedAmount <= 0 || GameManager.instance.permadeath)
                        {
                            this.deadIds.Add(this.currentCharacters[k].charact.id);
                        }
                    }
                }
                CampaignManager.instance.StartCoroutine(CampaignManager.instance.AMysteriousStormContinue(this.deadIds, this.addedExp));
                this.ended = true;
                BattleManager.instance.gameObject.SendMessage("ClearFixedEnemiesBodies", SendMessageOptions.DontRequireReceiver);
                return;
            case 13:
                this.deadIds = new List<int>();
                for (int l = 0; l < this.currentCharacters.Count; l++)
                {
                    if (this.currentCharacters[l].isDead)
                    {
                        if (this.currentCharacters[l].bleedAmount <= 0 || GameManager.instance.permadeath)
                        {
                            this.deadIds.Add(this.currentCharacters[l].charact.id);
                        }
                    }
                }
                CampaignManager.instance.StartCoroutine(CampaignManager.instance.Altestra3Continue(this.deadIds, this.addedExp));
                this.ended = true;
                BattleManager.instance.gameObject.SendMessage("ClearFixedEnemiesBodies", SendMessageOptions.DontRequireReceiver);
                return;
            case 14:
                this.deadIds = new List<int>();
                for (int m = 0; m < this.currentCharacters.Count; m++)
                {
                    if (this.currentCharacters[m].isDead)
                    {
                        if (this.currentCharacters[m].bleedAmount <= 0 || GameManager.instance.permadeath)
                        {
                            this.deadIds.Add(this.currentCharacters[m].charact.id);
                        }
                    }
                }
                CampaignManager.instance.StartCoroutine(CampaignManager.instance.ASilentAttackContinue(this.deadIds, this.addedExp));
                this.ended = true;
                BattleManager.instance.gameObject.SendMessage("ClearFixedEnemiesBodies", SendMessageOptions.DontRequireReceiver);
                return;
            case 15:
                this.deadIds = new List<int>();
                for (int n = 0; n < this.currentCharacters.Count; n++)
                {
                    if (this.currentCharacters[n].isDead)
                    {
                        if (this.currentCharacters[n].bleedAmount <= 0 || GameManager.instance.permadeath)
                        {
                            this.deadIds.Add(this.currentCharacters[n].charact.id);
                        }
                    }
                }
                CampaignManager.instance.StartCoroutine(CampaignManager.instance.ObeliskContinue(this.deadIds, this.addedExp));
                this.ended = true;
                BattleManager.instance.gameObject.SendMessage("ClearFixedEnemiesBodies", SendMessageOptions.DontRequireReceiver);
                return;
            case 16:
                this.deadIds = new List<int>();
                for (int i = 0; i < this.currentCharacters.Count; i++)
                {
                    if (this.currentCharacters[i].isDead)
                    {
                        if (this.currentCharacters[i].bleedAmount <= 0 || GameManager.instance.permadeath)
                        {
                            this.deadIds.Add(this.currentCharacters[i].charact.id);
                        }
                    }
                }
                CampaignManager.instance.StartCoroutine(CampaignManager.instance.TooMuchTroubleContinue(this.deadIds, this.addedExp));
                this.ended = true;
                BattleManager.instance.gameObject.SendMessage("ClearFixedEnemiesBodies", SendMessageOptions.DontRequireReceiver);
                return;
            case 17:
                this.deadIds = new List<int>();
                for (int i = 0; i < this.currentCharacters.Count; i++)
                {
                    if (this.currentCharacters[i].isDead)
                    {
                        if (this.currentCharacters[i].bleedAmount <= 0 || GameManager.instance.permadeath)
                        {
                            this.deadIds.Add(this.currentCharacters[i].charact.id);
                        }
                    }
                }
                CampaignManager.instance.StartCoroutine(CampaignManager.instance.RevengeOfTheDeadClear(this.deadIds, this.addedExp));
                this.ended = true;
                BattleManager.instance.gameObject.SendMessage("ClearFixedEnemiesBodies", SendMessageOptions.DontRequireReceiver);
                return;
            case 18:
                this.deadIds = new List<int>();
                for (int i = 0; i < this.currentCharacters.Count; i++)
                {
                    if (this.currentCharacters[i].isDead)
                    {
                        if (this.currentCharacters[i].bleedAmount <= 0 || GameManager.instance.permadeath)
                        {
                            this.deadIds.Add(this.currentCharacters[i].charact.id);
                        }
                    }
                }
                CampaignManager.instance.StartCoroutine(CampaignManager.instance.AnUnexpectedAttackContinue(this.deadIds, this.addedExp));
                this.ended = true;
                BattleManager.instance.gameObject.SendMessage("ClearFixedEnemiesBodies", SendMessageOptions.DontRequireReceiver);
                return;
            case 19:
                this.deadIds = new List<int>();
                for (int i = 0; i < this.currentCharacters.Count; i++)
                {
                    if (this.currentCharacters[i].isDead)
                    {
                        if (this.currentCharacters[i].bleedAmount <= 0 || GameManager.instance.permadeath)
                        {
                            this.deadIds.Add(this.currentCharacters[i].charact.id);
                        }
                    }
                }
                CampaignManager.instance.StartCoroutine(CampaignManager.instance.RedemptionContinue(this.deadIds, this.addedExp));
                this.ended = true;
                BattleManager.instance.gameObject.SendMessage("ClearFixedEnemiesBodies", SendMessageOptions.DontRequireReceiver);
                return;
            case 20:
                this.deadIds = new List<int>();
                for (int i = 0; i < this.currentCharacters.Count; i++)
                {
                    if (this.currentCharacters[i].isDead)
                    {
                        if (this.currentCharacters[i].bleedAmount <= 0 || GameManager.instance.permadeath)
                        {
                            this.deadIds.Add(this.currentCharacters[i].charact.id);
                        }
                    }
                }
                CampaignManager.instance.StartCoroutine(CampaignManager.instance.RevengeOfTheDeadClear(this.deadIds, this.addedExp));
                this.ended = true;
                BattleManager.instance.gameObject.SendMessage("ClearFixedEnemiesBodies", SendMessageOptions.DontRequireReceiver);
                return;
            case 21:
                this.deadIds = new List<int>();
                for (int i = 0; i < this.currentCharacters.Count; i++)
                {
                    if (this.currentCharacters[i].isDead)
                    {
                        if (this.currentCharacters[i].bleedAmount <= 0 || GameManager.instance.permadeath)
                        {
                            this.deadIds.Add(this.currentCharacters[i].charact.id);
                        }
                    }
                }
                CampaignManager.instance.StartCoroutine(CampaignManager.instance.HidingInGarbageContinue(this.deadIds, this.addedExp));
                this.ended = true;
                BattleManager.instance.gameObject.SendMessage("ClearFixedEnemiesBodies", SendMessageOptions.DontRequireReceiver);
                return;
            case 22:
                this.deadIds = new List<int>();
                for (int i = 0; i < this.currentCharacters.Count; i++)
                {
                    if (this.currentCharacters[i].isDead)
                    {
                        if (this.currentCharacters[i].bleedAmount <= 0 || GameManager.instance.permadeath)
                        {
                            this.deadIds.Add(this.currentCharacters[i].charact.id);
                        }
                    }
                }
                CampaignManager.instance.StartCoroutine(CampaignManager.instance.MissionCompletedContinue(this.deadIds, this.addedExp));
                this.ended = true;
                BattleManager.instance.gameObject.SendMessage("ClearFixedEnemiesBodies", SendMessageOptions.DontRequireReceiver);
                return;
            case 23:
                this.deadIds = new List<int>();
                for (int i = 0; i < this.currentCharacters.Count; i++)
                {
                    if (this.currentCharacters[i].isDead)
                    {
                        if (this.currentCharacters[i].bleedAmount <= 0 || GameManager.instance.permadeath)
                        {
                            this.deadIds.Add(this.currentCharacters[i].charact.id);
                        }
                    }
                }
                CampaignManager.instance.StartCoroutine(CampaignManager.instance.RevengeOfTheDeadClear(this.deadIds, this.addedExp));
                this.ended = true;
                BattleManager.instance.gameObject.SendMessage("ClearFixedEnemiesBodies", SendMessageOptions.DontRequireReceiver);
                return;
            case 24:
                this.deadIds = new List<int>();
                for (int i = 0; i < this.currentCharacters.Count; i++)
                {
                    if (this.currentCharacters[i].isDead)
                    {
                        if (this.currentCharacters[i].bleedAmount <= 0 || GameManager.instance.permadeath)
                        {
                            this.deadIds.Add(this.currentCharacters[i].charact.id);
                        }
                    }
                }
                CampaignManager.instance.StartCoroutine(CampaignManager.instance.ChasingTraitorContinue(this.deadIds, this.addedExp));
                this.ended = true;
                BattleManager.instance.gameObject.SendMessage("ClearFixedEnemiesBodies", SendMessageOptions.DontRequireReceiver);
                return;
            case 25:
            case 26:
            case 27:
            case 28:
            case 29:
            case 30:
            case 31:
            case 32:
            case 33:
                this.haveControl = false;
                this.ended = true;
                this.blackScreen.PlayForward();
                GameManager.instance.StartCoroutine(GameManager.instance.GameVictory());
                return;
        }
    }

    /// <summary>
    /// Finishes a won battle from the victory window. AfterBattle gets addedExp, a ToArray copy of
    /// loot and deadIds, and only then are loot and the loot label cleared and the black screen
    /// played in reverse.
    /// </summary>
    public void ReturnToGame()
    {
        GameManager.instance.AfterBattle(this.addedExp, this.loot.ToArray(), this.deadIds);
        this.loot.Clear();
        this.victoryLootLabel.text = string.Empty;
        this.blackScreen.PlayReverse();
    }
}
