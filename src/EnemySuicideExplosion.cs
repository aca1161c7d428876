/*
 * Ability that makes the owner explode beside its attack target, damaging nearby characters and
 * then killing the owner. CanBeUsed gates it on cooldown and adjacency, and UseAbility starts the
 * coroutine that runs the blast and ends the turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySuicideExplosion : EnemyAbility
{

    public GameObject Explosion;

    public override bool CanBeUsed()
    {
        // Used on turn 5 with cooldown 3, lastUse becomes 8, so the ability is unavailable on
        // turns 5 to 7; the other abilities use the same check.
        if (BattleManager.instance.currentTurn < lastUse)
        {
            return false;
        }
        

        // Only a target exactly one grid cell away qualifies; a missing target returns false.
        if (owner.currentAttackTarget != null && BattleManager.instance.GetDistance(owner.currentCell, owner.currentAttackTarget.currentCell) == 1)
        {
            return true;
        }

        return false;
    }

    public override void UseAbility()
    {
        lastUse = BattleManager.instance.currentTurn + cooldown;
        
        StartCoroutine(ExplosionR());
    }

    public IEnumerator ExplosionR()
    {

        BattleManager.instance.FocusCameraBetweenTwoObjects(owner.currentCell, owner.currentAttackTarget.currentCell);
        
        owner.anim.SetTrigger("attack");

        yield return new WaitForSeconds(0.5f);

        GameObject grenade = Instantiate(Explosion, owner.currentCell.worldPosition + new Vector3(0, 1.5f, 0), Quaternion.identity) as GameObject;

        yield return new WaitForSeconds(0.2f);

        for(int x=0; x<BattleManager.instance.currentCharacters.Count; x++)
        {
            // Each current character within 2 grid cells of the owner's cell takes 50 damage once.
            if(BattleManager.instance.GetDistance(BattleManager.instance.currentCharacters[x].currentCell, owner.currentCell) <= 2f)
            {
                BattleManager.instance.currentCharacters[x].Damage(50, owner);
            }
        }

        yield return new WaitForSeconds(0.5f);

        BattleManager.instance.FreeCamera();

        // The turn is ended by zeroing turns and sending Finish, and only then is Death called.
        owner.currentTurns = 0;
        owner.SendMessage("Finish", SendMessageOptions.DontRequireReceiver);
        owner.Death();
        yield return new WaitForSeconds(0.8f);
    }
}
