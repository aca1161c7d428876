/*
 * Gives an enemy a jump attack spread over two uses: the first marks a landing cell with an arrow
 * and an area marker, and the next use leaps there. haveSpot and spot carry the marked cell
 * between the two uses. CanBeUsed refreshes savedBestOption on every call but only requires it
 * when no spot is marked. PrepareTojump draws the arc and ends the turn. Jump moves the owner,
 * stuns and damages nearby characters, damages neutral targets, destroys cover, and moves the
 * owner's grid occupancy to the landing cell or to a walkable neighbour. The cooldown starts only
 * on the jump.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyJumpAttack : EnemyAbility
{
    /// <summary>
    /// True between the preparing use and the jump; Jump clears it at its start.
    /// </summary>
    public bool haveSpot;
    /// <summary>
    /// Landing cell copied from savedBestOption when the jump is prepared, so later CanBeUsed calls
    /// do not change it.
    /// </summary>
    Cell spot;
    Cell savedBestOption = null;
    public LineRenderer jumpArrow;
    public Transform area;
    public ParticleSystem LandingEffect;
    public override bool CanBeUsed()
    {
        if (BattleManager.instance.currentTurn < lastUse)
        {
            return false;
        }
        savedBestOption = PointEnemyGroupsInRadius(4, 20, owner.currentCell.worldPosition);
        // Once a spot is marked, the ability is usable even if no target group is found now.
        if (!haveSpot)
        {
            if (savedBestOption == null)
            {
                return false;
            }
        }

        return true;
    }

    public override void UseAbility()
    {
     
        if (!haveSpot)
        {
            Debug.Log("prep");
            StartCoroutine(PrepareTojump());
        }
        else
        {
            Debug.Log("jump");
            lastUse = BattleManager.instance.currentTurn + cooldown;
       
            StartCoroutine(Jump());
        }
    }

    IEnumerator PrepareTojump()
    {
        yield return new WaitForSeconds(0.2f);
        BattleManager.instance.FocusCameraBetweenTwoObjects(owner.currentCell, savedBestOption);
        yield return new WaitForSeconds(0.2f);
        jumpArrow.gameObject.SetActive(true);
        // Grid distance to the target cell; it sets how many arrow points are drawn.
        int dist = BattleManager.instance.GetDistance(owner.currentCell, savedBestOption);
        // Beyond 2 cells the arrow gets dist*2 points, so distance 5 gives 10 points with 8 inner
        // ones; otherwise it is a straight two-point line.
        if (dist > 2)
        {
            jumpArrow.positionCount = dist * 2;
            jumpArrow.SetPosition(0, owner.currentCell.worldPosition + new Vector3(0, 1.3f, 0));
            jumpArrow.SetPosition(jumpArrow.positionCount-1, savedBestOption.worldPosition);
        }
        else
        {
            jumpArrow.positionCount = 2;
            jumpArrow.SetPosition(0, owner.currentCell.worldPosition + new Vector3(0, 1.3f, 0));
            jumpArrow.SetPosition(1, savedBestOption.worldPosition);
        }
        // Inner points step 1 world unit along the direction to the target and are raised by 1.3
        // plus twice |sin(i*2/dist)|; for dist 5 and i=1 that is 1.3+2*sin(0.4), about 2.08.
        for (int i = 1; i < jumpArrow.positionCount-1; i++)
        {
            Vector3 pos = ((savedBestOption.worldPosition - owner.currentCell.worldPosition).normalized)*1f*i + owner.currentCell.worldPosition;
            float y = Mathf.Abs(Mathf.Sin(i / (float)dist * 2)) * 2 + 1.3f;
            jumpArrow.SetPosition(i, pos + new Vector3(0, y, 0));
        }
        area.gameObject.SetActive(true);
        haveSpot = true;
        spot = savedBestOption;
        owner.LookAt(savedBestOption);
        area.position = savedBestOption.worldPosition + new Vector3(0, 0.3f, 0);
        yield return new WaitForSeconds(1.3f);
        BattleManager.instance.FreeCamera();
        yield return new WaitForSeconds(0.5f);
        // The preparing turn ends here without damage; the jump happens on the owner's next use.
        owner.currentTurns = 0;
        owner.Finish();
	}

    IEnumerator Jump()
    {
       
        // Cleared first so the next CanBeUsed call again needs a fresh target.
        haveSpot = false;
        yield return new WaitForSeconds(0.2f);
        jumpArrow.gameObject.SetActive(false);
        area.gameObject.SetActive(false);
        BattleManager.instance.FocusCameraBetweenTwoObjects(owner.currentCell, spot);
        yield return new WaitForSeconds(0.5f);
        owner.anim.SetTrigger("JumpAttack");
        int dist = BattleManager.instance.GetDistance(owner.currentCell, spot);
        // Speed grows with distance at 1.2 units per second per cell, so a 5-cell jump moves at 6
        // units per second.
        float speed = 1.2f*dist;
      
        // Each step is applied after WaitForFixedUpdate, and movement stops within 0.1 units of
        // the landing cell.
        while (Vector3.Distance(owner.tr.position, spot.worldPosition) > 0.1f)
        {
            yield return new WaitForFixedUpdate();
            owner.tr.position = Vector3.MoveTowards(owner.tr.position, spot.worldPosition, speed * Time.deltaTime);
        }
        yield return new WaitForSeconds(0.1f);
        LandingEffect.Play();
        LandingEffect.gameObject.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(0.1f);
        for (int a = 0; a < BattleManager.instance.currentCharacters.Count; a++)
        {
            // Characters within grid distance 3 get a one-turn stun effect before taking 50
            // damage; the neutral targets below only take the damage.
            if (BattleManager.instance.GetDistance(BattleManager.instance.currentCharacters[a].currentCell, spot) <= 3)
            {
                Effect effect = new Effect();
                effect.name = "Stun";
                effect.duration = 1;
                effect.stun = true;
                BattleManager.instance.currentCharacters[a].AddEffect(effect);
                BattleManager.instance.currentCharacters[a].Damage(50, owner);
            }
        }
        for (int a = 0; a < BattleManager.instance.neutralTargets.Count; a++)
        {
            if (BattleManager.instance.GetDistance(BattleManager.instance.neutralTargets[a].currentCell, spot) <= 3)
            {
                BattleManager.instance.neutralTargets[a].Damage(50, owner);
            }
        }
        DestructibleCover[] covers = FindObjectsOfType<DestructibleCover>();
        for (int a = 0; a < covers.Length; a++)
        {
            // Cover is destroyed within 6 world units of the landing point.
            if (Vector3.Distance(covers[a].transform.position, spot.worldPosition) <= 6)
            {
                covers[a].Death();
            }
        }
        // If the landing cell is walkable the owner takes it over; the old cell is freed first so
        // it is not left marked as Enemy.
        if (spot.content == CellContent.Walkable)
        {
            owner.currentCell.content = CellContent.Walkable;
            owner.currentCell.unit = null;
            owner.currentCell = spot;
            owner.currentCell.content = CellContent.Enemy;
            owner.currentCell.unit = owner;
        }
        else
        {
            // Otherwise the eight surrounding offsets are tried in order, top row first, and the
            // owner moves to the first walkable one; if none is walkable, the grid cell stays
            // unchanged while the transform remains at the landing point.
            Vector2[] neigh = new Vector2[8];
            neigh[0] = new Vector2(-1, 1);
            neigh[1] = new Vector2(0, 1);
            neigh[2] = new Vector2(+1, 1);
            neigh[3] = new Vector2(-1, 0);
            neigh[4] = new Vector2(+1, 0);
            neigh[5] = new Vector2(-1, -1);
            neigh[6] = new Vector2(0, -1);
            neigh[7] = new Vector2(+1, -1);
            for (int i = 0; i < 8; i++)
            {
                int x = spot.x + (int)neigh[i].x;
                int y = spot.y + (int)neigh[i].y;
                // The index is checked against the cells array size before the cell is read.
                if (x > 0 && y > 0 && x < BattleManager.instance.cells.GetLength(0) && y < BattleManager.instance.cells.GetLength(1))
                {
                    if (BattleManager.instance.cells[x, y].content == CellContent.Walkable)
                    {
                        owner.currentCell.content = CellContent.Walkable;
                        owner.currentCell.unit = null;
                        owner.currentCell = BattleManager.instance.cells[x, y];
                        owner.currentCell.content = CellContent.Enemy;
                        owner.currentCell.unit = owner;
                        // The transform is snapped onto the chosen neighbour, since the jump
                        // itself ended on the blocked cell.
                        owner.tr.position = owner.currentCell.worldPosition;
                        break;
                    }
                }
            }
        }
        yield return new WaitForSeconds(0.3f);

        BattleManager.instance.FreeCamera();
        yield return new WaitForSeconds(0.5f);
        owner.currentTurns = 0;
        owner.Finish();
    }
}
