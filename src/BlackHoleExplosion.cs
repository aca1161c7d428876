/*
 * Pulls nearby enemies and neutral targets inward and damages the area around the explosion after
 * a short delay. In Start, the damage coroutine is scheduled first. Each enemy, then each neutral
 * target, whose position is between 2.1 and 10 units from the explosion is given one free walkable
 * cell from the 3x3 block around its current cell, namely the cell nearest the explosion. The Pull
 * coroutine slides it there. A single occupiedCells list is shared across both loops, so no two
 * units are sent to the same cell. Half a second later, AddExplosionDamage hurts units and breaks
 * cover within 3.5 units.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlackHoleExplosion : MonoBehaviour
{
    public float radius = 10f;
    public int damage = 25;
    // Start is called before the first frame update
    void Start()
    {
        // Scheduled before the pulls so the 0.5 second damage timer starts at spawn, while the
        // pulls run alongside it.
        StartCoroutine(DamageDelayed());

        // Cells already claimed by an earlier unit in this Start call, checked by every later
        // candidate list so enemies and neutral targets never share a destination.
        List<Cell> occupiedCells = new List<Cell>();

        for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++)
        {
            // Units nearer than 2.1 units are left in place; only units from 2.1 up to 10 units
            // away are pulled.
            if (Vector3.Distance(BattleManager.instance.stageEnemies[i].tr.position, transform.position) <= 10 && Vector3.Distance(BattleManager.instance.stageEnemies[i].tr.position, transform.position) >= 2.1f)
            {
                List<Cell> toPullIn = new List<Cell>();

                // Scans offsets -1..1 on both axes around the unit's cell, so up to nine cells,
                // the unit's own cell included if it is walkable.
                for (int r = -1; r < 2; r++)
                {
                    for (int c = -1; c < 2; c++)
                    {
                        // Keeps a cell only if both indices are inside the grid, its content is
                        // Walkable and no earlier unit has claimed it.
                        if (BattleManager.instance.stageEnemies[i].currentCell.x + r >= 0 && BattleManager.instance.stageEnemies[i].currentCell.x + r < BattleManager.instance.cells.GetLength(0) && BattleManager.instance.stageEnemies[i].currentCell.y + c >= 0 && BattleManager.instance.stageEnemies[i].currentCell.y + c < BattleManager.instance.cells.GetLength(1) && (int)BattleManager.instance.cells[BattleManager.instance.stageEnemies[i].currentCell.x + r, BattleManager.instance.stageEnemies[i].currentCell.y + c].content == (int)CellContent.Walkable && !occupiedCells.Contains(BattleManager.instance.cells[BattleManager.instance.stageEnemies[i].currentCell.x + r, BattleManager.instance.stageEnemies[i].currentCell.y + c]))
                        {
                            toPullIn.Add(BattleManager.instance.cells[BattleManager.instance.stageEnemies[i].currentCell.x + r, BattleManager.instance.stageEnemies[i].currentCell.y + c]);
                        }
                    }
                }

                // Picks the candidate whose world position is closest to the explosion. For
                // example, a unit at cell (4,4) with the explosion towards (2,2) is sent to (3,3).
                float smallestDistance = 999f;
                int selectedIndex = -1;

                for (int r = 0; r < toPullIn.Count; r++)
                {
                    if (Vector3.Distance(toPullIn[r].worldPosition, transform.position) < smallestDistance)
                    {
                        smallestDistance = Vector3.Distance(toPullIn[r].worldPosition, transform.position);
                        selectedIndex = r;
                    }
                }

                // selectedIndex stays -1 when no candidate passed the filter, and that unit is not
                // moved.
                if (selectedIndex >= 0)
                {
                    // Claimed before the next unit is examined so its candidate filter excludes
                    // this cell.
                    occupiedCells.Add(toPullIn[selectedIndex]);
                    StartCoroutine(Pull(BattleManager.instance.stageEnemies[i], toPullIn[selectedIndex]));
                }
            }

        }

        // Same selection as for enemies, using the same occupiedCells list so neutral targets
        // avoid cells already given to enemies.
        for (int i = 0; i < BattleManager.instance.neutralTargets.Count; i++)
        {
            if (Vector3.Distance(BattleManager.instance.neutralTargets[i].transform.position, transform.position) <= 10 && Vector3.Distance(BattleManager.instance.neutralTargets[i].transform.position, transform.position) >= 2.1f)
            {
                List<Cell> toPullIn = new List<Cell>();

                for (int r = -1; r < 2; r++)
                {
                    for (int c = -1; c < 2; c++)
                    {
                        if (BattleManager.instance.neutralTargets[i].currentCell.x + r >= 0 && BattleManager.instance.neutralTargets[i].currentCell.x + r < BattleManager.instance.cells.GetLength(0) && BattleManager.instance.neutralTargets[i].currentCell.y + c >= 0 && BattleManager.instance.neutralTargets[i].currentCell.y + c < BattleManager.instance.cells.GetLength(1) && (int)BattleManager.instance.cells[BattleManager.instance.neutralTargets[i].currentCell.x + r, BattleManager.instance.neutralTargets[i].currentCell.y + c].content == (int)CellContent.Walkable && !occupiedCells.Contains(BattleManager.instance.cells[BattleManager.instance.neutralTargets[i].currentCell.x + r, BattleManager.instance.neutralTargets[i].currentCell.y + c]))
                        {
                            toPullIn.Add(BattleManager.instance.cells[BattleManager.instance.neutralTargets[i].currentCell.x + r, BattleManager.instance.neutralTargets[i].currentCell.y + c]);
                        }
                    }
                }

                float smallestDistance = 999f;
                int selectedIndex = -1;

                for (int r = 0; r < toPullIn.Count; r++)
                {
                    if (Vector3.Distance(toPullIn[r].worldPosition, transform.position) < smallestDistance)
                    {
                        smallestDistance = Vector3.Distance(toPullIn[r].worldPosition, transform.position);
                        selectedIndex = r;
                    }
                }

                if (selectedIndex >= 0)
                {
                    occupiedCells.Add(toPullIn[selectedIndex]);
                    StartCoroutine(Pull(BattleManager.instance.neutralTargets[i], toPullIn[selectedIndex]));
                }
            }

        }

    }

    /// <summary>
    /// Moves the unit at 8 units per second until it is within 0.05 of the cell, then moves its
    /// grid registration.
    /// </summary>
    IEnumerator Pull(BattleUnit target, Cell where)
    {
        while(Vector3.Distance(target.transform.position, where.worldPosition) > 0.05f)
        {
            target.transform.position = Vector3.MoveTowards(target.transform.position, where.worldPosition, 8f * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        // Occupancy changes only after arrival. Until then, currentCell still points at the old
        // cell, which is what AddExplosionDamage measures from.
        target.currentCell.unit = null;
        target.currentCell.content = CellContent.Walkable;
        target.currentCell = where;
        target.currentCell.unit = target;
        // The destination is marked Enemy for every pulled unit, neutral targets included.
        target.currentCell.content = CellContent.Enemy;

        yield return new WaitForEndOfFrame();
    }

    IEnumerator DamageDelayed()
    {
        // Damage lands 0.5 seconds after spawn. Units still sliding are judged by the cell they
        // started in.
        yield return new WaitForSeconds(0.5f);

        // Deals the configured damage (25 by default), or a flat 5 once the manager's
        // usedCripplingAttack flag is set.
        if (!BattleManager.instance.usedCripplingAttack)
        {
            AddExplosionDamage(damage);
        }
        else
        {
            AddExplosionDamage(5);
        }
    }

    void AddExplosionDamage(int damage)
    {
        // Targets are gathered first and damaged afterwards, so Damage never runs while the
        // manager's lists are being walked.
        List<BattleUnit> battleUnits = new List<BattleUnit>();

        for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++)
        {
            // Range is taken from the unit's registered cell position, not its transform, and
            // includes exactly 3.5 units.
            if (Vector3.Distance(BattleManager.instance.stageEnemies[i].currentCell.worldPosition, transform.position) <= 3.5f)
            {
                battleUnits.Add(BattleManager.instance.stageEnemies[i]);
            }
        }

        for (int i = 0; i < BattleManager.instance.neutralTargets.Count; i++)
        {
            if (Vector3.Distance(BattleManager.instance.neutralTargets[i].currentCell.worldPosition, transform.position) <= 3.5f)
            {
                battleUnits.Add(BattleManager.instance.neutralTargets[i]);
            }
        }

        for (int i = 0; i < battleUnits.Count; i++)
        {
            battleUnits[i].Damage(damage);
        }

        // Checks every cell object in the grid. Cover on a cell strictly closer than 3.5 units is
        // destroyed.
        for (int i = 0; i < BattleManager.instance.cellsGos.GetLength(0); i++)
        {
            for (int j = 0; j < BattleManager.instance.cellsGos.GetLength(1); j++)
            {
                if (Vector3.Distance(transform.position, BattleManager.instance.cellsGos[i, j].transform.position) < 3.5f)
                {
                    if (BattleManager.instance.cellsGos[i, j].coverToDestroy != null)
                    {
                        BattleManager.instance.cellsGos[i, j].coverToDestroy.Death();
                    }
                }
            }
        }
    }
}
