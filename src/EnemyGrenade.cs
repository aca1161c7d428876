/*
 * Lets an enemy throw a limited stock of grenades at a cell chosen during CanBeUsed, so CanBeUsed
 * must run before UseAbility. CanBeUsed stores the target from PointEnemyGroupsInRadius in
 * savedBestOption. UseAbility spends a grenade, sets the cooldown and starts ThrowGrenade on that
 * cell. The coroutine animates the throw, damages characters and neutral targets near the cell,
 * destroys nearby destructible cover, and finally sends Finish to the owner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyGrenade : EnemyAbility
{
    /// <summary>
    /// Remaining throws; CanBeUsed refuses at exactly zero, and UseAbility decrements it once per
    /// throw.
    /// </summary>
    public int grenadesAmount;
    public GameObject grenadePrefab;
    public GameObject explosion;
    /// <summary>
    /// Target cell picked by the last CanBeUsed call and read by UseAbility; it is null when no
    /// group was found.
    /// </summary>
    Cell savedBestOption = null;
   

    public override bool CanBeUsed()
    {
        if (grenadesAmount == 0)
        {
            return false;
        }
        // lastUse holds the first turn the ability is usable again: with cooldown 2 used on turn
        // 5, lastUse is 7, so this returns false on turns 5 and 6 and passes on turn 7.
        if (BattleManager.instance.currentTurn < lastUse)
        {
            return false;
        }

        // A null result from the inherited PointEnemyGroupsInRadius means there is no target, so
        // the ability is unavailable this turn.
        savedBestOption = PointEnemyGroupsInRadius(4, 20, owner.currentCell.worldPosition);
        if (savedBestOption == null)
        { 
            return false;
        }

        return true;
    }

    public override void UseAbility()
    {
        grenadesAmount--;
        lastUse = BattleManager.instance.currentTurn + cooldown;
        StartCoroutine(ThrowGrenade(savedBestOption));
    }

    IEnumerator ThrowGrenade(Cell throwTarget)
    {
        BattleManager.instance.FocusCameraBetweenTwoObjects(owner.currentCell, throwTarget);
        owner.LookAt(throwTarget);
        // The owner's remaining turns are cleared as soon as the throw begins, before any waiting.
        owner.currentTurns = 0;
        owner.anim.SetTrigger("Throw");
        // Waits for the throw animation before the grenade appears 1.5 units above the owner's
        // cell.
        yield return new WaitForSeconds(0.9f);
        GameObject grenade = Instantiate(grenadePrefab, owner.currentCell.worldPosition + new Vector3(0, 1.5f, 0), Quaternion.identity);
        float dist = Vector3.Distance(grenade.transform.position, throwTarget.worldPosition);
        Vector3 startPos = grenade.transform.position;
        float heightMinus = 3;
        float startheight = dist * 0.5f;
        // The grenade moves 14 units per second toward the target and stops once it is within 0.3
        // units; the vertical term is scaled by deltaTime on every frame.
        while (Vector3.Distance(grenade.transform.position, throwTarget.worldPosition) > 0.3f) 
        {
            Vector3 horizontalPos = Vector3.MoveTowards(grenade.transform.position, throwTarget.worldPosition, 14 * Time.deltaTime);
            startheight = Mathf.Abs(startheight - heightMinus * Time.deltaTime);
            grenade.transform.position = horizontalPos + new Vector3(0, startheight, 0)*Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.2f);
        Destroy(grenade);
        Instantiate(explosion, throwTarget.worldPosition + new Vector3(0, 0.5f, 0), Quaternion.identity);
      
        //damage
        for (int a = 0; a < BattleManager.instance.currentCharacters.Count; a++)
        {
            // GetDistance returns an int, so the 1.66 limit hits units at grid distance 0 or 1
            // from the target cell.
            if (BattleManager.instance.GetDistance(BattleManager.instance.currentCharacters[a].currentCell, throwTarget) <= 1.66f)
            {
                BattleManager.instance.currentCharacters[a].Damage(50, owner);
            }
        }
        for (int b = 0; b < BattleManager.instance.neutralTargets.Count; b++)
        {
            if (BattleManager.instance.GetDistance(BattleManager.instance.neutralTargets[b].currentCell, throwTarget) <= 1.66f)
            {
                BattleManager.instance.neutralTargets[b].Damage(50, owner);
            }
        }
        DestructibleCover[] covers = FindObjectsOfType<DestructibleCover>();
        for (int d = 0; d < covers.Length; d++)
        {
            // Cover is tested with a world-space distance of 3.5, not the grid distance used for
            // units.
            if (Vector3.Distance(covers[d].transform.position, throwTarget.worldPosition) <= 3.5f)
            {
                covers[d].Death();
            }
        }
        yield return new WaitForSeconds(0.5f);
        BattleManager.instance.FreeCamera();
        yield return new WaitForSeconds(0.8f);
        // DontRequireReceiver means the message raises no error if nothing on the owner handles
        // Finish.
        owner.gameObject.SendMessage("Finish", SendMessageOptions.DontRequireReceiver);
    }
}
