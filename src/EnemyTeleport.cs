/*
 * Ability that moves the owner onto a walkable cell beside a random living character and makes
 * that character its attack target. The Teleport coroutine plays a sink, jump and rise, moves grid
 * occupancy, then spends one turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyTeleport : EnemyAbility {

    public override bool CanBeUsed()
    {

        if (BattleManager.instance.currentTurn < lastUse)
        {
            return false;
        }

        // An owner already at distance 1 or less from its target cannot use it.
        if (BattleManager.instance.GetDistance(owner.currentCell, owner.currentAttackTarget.currentCell) <= 1)
        {
            return false;
        }

        return true;
    }

    public override void UseAbility()
    {
        lastUse = BattleManager.instance.currentTurn + cooldown;
        StartCoroutine(Teleport());
    }

    IEnumerator Teleport()
    {
        // Picks random characters until a living one turns up; after 100 dead picks the owner
        // skips its turn instead of looping on.
        int r = Random.Range(0, BattleManager.instance.currentCharacters.Count);
        int cnt = 0;
        while (BattleManager.instance.currentCharacters[r].isDead)
        {
            r = Random.Range(0, BattleManager.instance.currentCharacters.Count);
            cnt++;
            if (cnt == 100)
            {
                owner.SkipTurn();
                yield break;
            }
        }

        owner.anim.SetTrigger("Teleport");

        Vector2[] neigbours = new Vector2[] { new Vector2(-1, 0), new Vector2(-1, -1), new Vector2(0, -1), new Vector2(1, -1), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 0.1f), new Vector2(-1, 1) };

        Cell target = BattleManager.instance.currentCharacters[r].currentCell;
        // Takes the first walkable neighbour in the fixed offset order. If none is walkable,
        // the owner skips its turn instead.
        for (int x = 0; x < neigbours.Length; x++)
        {
            if ((target.x + neigbours[x].x) > 0 && (target.y + neigbours[x].y) > 0 && (target.x + neigbours[x].x) < BattleManager.instance.cells.GetLength(0) && (target.y + neigbours[x].y) < BattleManager.instance.cells.GetLength(1))
            {
                if (BattleManager.instance.cells[(target.x + (int)neigbours[x].x), (target.y + (int)neigbours[x].y)].content == CellContent.Walkable)
                {
                    target = BattleManager.instance.cells[(target.x + (int)neigbours[x].x), (target.y + (int)neigbours[x].y)];
                    break;
                }
            }
        }
        

        // Target still being the character's own cell means no walkable neighbour was found.
        if (target == BattleManager.instance.currentCharacters[r].currentCell)
        {
            owner.SkipTurn();
            yield break;
        }

        // Holds the camera on the owner during the effect; FreeCamera releases it at the end.
        BattleManager.instance.cameraScript.moving = false;
        BattleManager.instance.cameraScript.centerVector = owner.tr;

        // Sinks this component's transform by 0.06 per step for 30 steps, 1.8 units in all; the
        // later loop raises it by the same amount.
        for (int x = 0; x < 30; x++)
        {
            transform.position -= new Vector3(0f, 0.06f, 0f);

            yield return new WaitForSeconds(0.012f);
        }
        owner.tr.position = target.worldPosition - new Vector3(0, 1.2f, 0);
        owner.LookAt(BattleManager.instance.currentCharacters[r].currentCell);
        owner.currentAttackTarget = BattleManager.instance.currentCharacters[r];
        // The old cell must be freed before currentCell is reassigned, because afterwards
        // owner.currentCell already points at the new cell.
        owner.currentCell.content = CellContent.Walkable;
        owner.currentCell.unit = null;
        owner.currentCell = target;
        target.content = CellContent.Enemy;
        target.unit = owner;

        for (int x = 0; x < 30; x++)
        {
            transform.position += new Vector3(0f, 0.06f, 0f);

            yield return new WaitForSeconds(0.012f);
        }

        yield return new WaitForSeconds(0.9f);

        BattleManager.instance.FreeCamera();

        // Costs one turn and calls Continue rather than Finish, so an owner with turns left
        // decides again.
        owner.currentTurns--;
        owner.Continue();
    }
}
