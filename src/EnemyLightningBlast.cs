/*
 * Gives an enemy a delayed lightning strike over two uses: the first marks the current attack
 * target's cell and ends the turn, and the next use blasts that cell. createdLightning holds the
 * marked cell between turns and is the switch UseAbility uses to pick the phase. The cooldown
 * starts only on the blast, which damages whatever unit stands on the cell at that time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyLightningBlast : EnemyAbility
{
    Cell createdLightning;
    public GameObject LightningPrepare;
    public GameObject LightningBlast;
    public override bool CanBeUsed()
    {
        if (BattleManager.instance.currentTurn < lastUse)
        {
            return false;
        }
        // A new mark needs an attack target whose cell is returned by GetRayCast from the cover
        // shooting cell; once a cell is marked, the blast is allowed without that check.
        if (createdLightning == null)
        {
            if (owner.currentAttackTarget != null)
            {
                if (BattleManager.instance.GetRayCast(BattleManager.instance.GetCoverShootingCell(owner.currentCell, owner.currentAttackTarget.currentCell), owner.currentAttackTarget.currentCell) == owner.currentAttackTarget.currentCell)
                {
                    return true;
                }
            }
            return false;
        }
        return true;
    }

    public override void UseAbility()
    {
        if (createdLightning == null)
        {
            StartCoroutine(LightningCreate());
        }
        else
        {
            lastUse = BattleManager.instance.currentTurn + cooldown;
            StartCoroutine(LightningBlastR());
        }
    }

    IEnumerator LightningCreate()
    {
        BattleManager.instance.FocusCameraBetweenTwoObjects(owner.currentCell, owner.currentAttackTarget.currentCell);
        owner.currentMuzzleFire.Play();
        yield return new WaitForSeconds(0.5f);
        GameObject ef = Instantiate(LightningPrepare, owner.currentAttackTarget.currentCell.worldPosition + new Vector3(0, 0.5f, 0), Quaternion.identity);
        // A one-turn area effect carries the prepare effect object and is registered through
        // AddAreaEffect.
        BattleManager.AreaEffect area = new BattleManager.AreaEffect();
        area.associatedSpecEffect = ef;
        area.duration = 1;
        area.effect = new Effect();
        area.effect.duration = 1;
        BattleManager.instance.AddAreaEffect(area, BattleManager.instance.cells[0, 0]);
        // The cell is stored rather than the target, so the blast hits whoever stands there later.
        createdLightning = owner.currentAttackTarget.currentCell;
        yield return new WaitForSeconds(0.5f);
        BattleManager.instance.FreeCamera();
        yield return new WaitForSeconds(0.5f);
        owner.currentTurns = 0;
        owner.Finish();
    }

    IEnumerator LightningBlastR()
    {
        BattleManager.instance.FocusCameraBetweenTwoObjects(owner.currentCell, createdLightning);
        owner.currentMuzzleFire.Play();
        yield return new WaitForSeconds(0.5f);
        GameObject ef = Instantiate(LightningBlast, createdLightning.worldPosition + new Vector3(0, 0.5f, 0), Quaternion.identity);
        // Damage is twice the owner's basic weapon damage, dealt only if a unit is on the cell.
        if (createdLightning.unit)
        {
            createdLightning.unit.Damage(owner.basicWeaponDamage*2,owner);
        }
        // Clearing the mark makes the next use prepare a new strike.
        createdLightning = null;
        yield return new WaitForSeconds(0.5f);
        BattleManager.instance.FreeCamera();
        yield return new WaitForSeconds(0.5f);
        owner.currentTurns = 0;
        owner.Finish();
    }
}
