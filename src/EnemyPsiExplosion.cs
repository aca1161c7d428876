/*
 * Lets an enemy release a psi blast around itself when its attack target is exactly one grid cell
 * away. UseAbility sets the cooldown and starts PsiExplosionR. That coroutine shows the effect,
 * then deals 50 damage and 50 psi pressure to every character within grid distance 2 of the owner,
 * and finally sends Finish to the owner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyPsiExplosion : EnemyAbility
{
    public GameObject PsiExplosion;

    public override bool CanBeUsed()
    {
        if (BattleManager.instance.currentTurn < lastUse)
        {
            return false;
        }
        if (owner.currentAttackTarget != null)
        {
            // Only an adjacent target, at grid distance exactly 1, allows the blast.
            if (BattleManager.instance.GetDistance(owner.currentCell, owner.currentAttackTarget.currentCell) == 1)
            {
                return true;
            }
        }

        return false;
    }

    public override void UseAbility()
    {
        lastUse = BattleManager.instance.currentTurn + cooldown;
        StartCoroutine(PsiExplosionR());
    }

    public IEnumerator PsiExplosionR()
    {
        BattleManager.instance.FocusCameraBetweenTwoObjects(owner.currentCell, owner.currentAttackTarget.currentCell);
        yield return new WaitForSeconds(0.5f);
        GameObject grenade = Instantiate(PsiExplosion, owner.currentCell.worldPosition + new Vector3(0, 1.5f, 0), Quaternion.identity);

        yield return new WaitForSeconds(0.2f);
        //damage
        for (int a = 0; a < BattleManager.instance.currentCharacters.Count; a++)
        {
            // The blast is centered on the owner's cell, not the target's, so units on the far
            // side of the owner are hit too.
            if (BattleManager.instance.GetDistance(BattleManager.instance.currentCharacters[a].currentCell, owner.currentCell) <= 2)
            {
                BattleManager.instance.currentCharacters[a].Damage(50,owner);
                BattleManager.instance.currentCharacters[a].PsiPressure(50);
            }
        }
        yield return new WaitForSeconds(0.5f);
        BattleManager.instance.FreeCamera();
        owner.currentTurns = 0;
        yield return new WaitForSeconds(0.8f);
        owner.gameObject.SendMessage("Finish", SendMessageOptions.DontRequireReceiver);
        
    }
}
