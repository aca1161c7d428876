/*
 * Two-step ability: the first use saves a spot from PointEnemyGroupsInRadius, shows an aiming
 * arrow and ends the turn; the next use throws the sword along that line and sets the cooldown.
 * haveSpot and spot carry the aim between the two uses. The sword damages units it passes, breaks
 * nearby destructible cover, then flies back to the hand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyThrowSword : EnemyAbility {

    /// <summary>
    /// True between the aiming turn and the throw; Throw clears it once the sword is back.
    /// </summary>
    public bool haveSpot;
    /// <summary>
    /// Latest result of PointEnemyGroupsInRadius, refreshed on every CanBeUsed call; null when
    /// nothing was found.
    /// </summary>
    private Cell savedBestOption;
    /// <summary>
    /// Fixed when aiming; Throw reads this instead of savedBestOption, so later CanBeUsed calls
    /// cannot change the aim.
    /// </summary>
    private Cell spot;

    public GameObject jumpArrow;
    public GameObject swordInHand;
    public Transform swordProjectile;
    /// <summary>
    /// Time.time before which destructible covers are not checked again.
    /// </summary>
    private float coversCheck;
    public override bool CanBeUsed()
    {

        if (BattleManager.instance.currentTurn < lastUse)
        {
            return false;
        }

        savedBestOption = PointEnemyGroupsInRadius(4, 20, owner.currentCell.worldPosition);
        
        // Without a saved spot the ability is usable only if a spot was found; with a saved spot
        // it is always usable once off cooldown.
        if (!haveSpot)
        {
            if (savedBestOption != null)
            {
                return true;
            }
            else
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
            // Aiming sets no cooldown, so the throw is not blocked on the next turn.
            StartCoroutine(PrepareToThrow());
        }
        else
        {
            lastUse = BattleManager.instance.currentTurn + cooldown;
            StartCoroutine(Throw());
        }
    }

    IEnumerator PrepareToThrow()
    {
        yield return new WaitForSeconds(0.2f);

        BattleManager.instance.FocusCameraBetweenTwoObjects(owner.currentCell, savedBestOption);

        yield return new WaitForSeconds(0.2f);

        jumpArrow.SetActive(true);
        int dist = BattleManager.instance.GetDistance(owner.currentCell, savedBestOption);

        haveSpot = true;
        spot = savedBestOption;

        owner.LookAt(savedBestOption);

        jumpArrow.transform.LookAt(savedBestOption.worldPosition);
        jumpArrow.transform.eulerAngles = new Vector3(0, jumpArrow.transform.eulerAngles.y, 0);



        yield return new WaitForSeconds(1.3f);

        BattleManager.instance.FreeCamera();
        
        yield return new WaitForSeconds(0.5f);
        owner.currentTurns = 0;
        owner.Finish();
    }

    IEnumerator Throw()
    {
        yield return new WaitForSeconds(0.2f);
        jumpArrow.gameObject.SetActive(false);

        BattleManager.instance.FocusCameraBetweenTwoObjects(owner.currentCell, spot);

        yield return new WaitForSeconds(0.5f);
        owner.anim.SetTrigger("Throw");

        yield return new WaitForSeconds(1f);
        swordInHand.SetActive(false);

        swordProjectile.gameObject.SetActive(true);

        // The aim point lies 24 units from the owner toward spot, plus 1.5 up: owner at the origin
        // and spot at (3,0,4) give (14.4,1.5,19.2), past the spot.
        Vector3 targetPos = (spot.worldPosition - owner.tr.position).normalized*24 + new Vector3(0,1.5f,0) + owner.tr.position;

        // Shared by characters and neutral targets, so each unit takes 80 damage at most once per
        // throw.
        List<BattleUnit> damagedUnits = new List<BattleUnit>();

        while (Vector3.Distance(swordProjectile.position, targetPos) > 0.1f)
        {
            yield return new WaitForFixedUpdate();
            
            // After WaitForFixedUpdate, Time.deltaTime is the fixed step, so the sword moves 15
            // units per second.
            swordProjectile.position = Vector3.MoveTowards(swordProjectile.position, targetPos, 15f * Time.deltaTime);

            for (int x = 0; x < BattleManager.instance.currentCharacters.Count; x++)
            {
                if (Vector3.Distance(BattleManager.instance.currentCharacters[x].transform.position, swordProjectile.position) <= 2.5f && damagedUnits.Contains(BattleManager.instance.currentCharacters[x]) == false)
                {
                    damagedUnits.Add(BattleManager.instance.currentCharacters[x]);
                    BattleManager.instance.currentCharacters[x].Damage(80, owner);
                }
            }

            for (int x = 0; x < BattleManager.instance.neutralTargets.Count; x++)
            {
                if (Vector3.Distance(BattleManager.instance.neutralTargets[x].transform.position, swordProjectile.position) <= 2.5f && damagedUnits.Contains(BattleManager.instance.neutralTargets[x]) == false)
                {
                    damagedUnits.Add(BattleManager.instance.neutralTargets[x]);
                    BattleManager.instance.neutralTargets[x].Damage(80, owner);
                }
            }

            // FindObjectsOfType searches the whole scene, so covers are checked at most every 0.5
            // seconds of flight.
            if (Time.time > coversCheck)
            {
                coversCheck = Time.time + 0.5f;

                DestructibleCover[] dc = FindObjectsOfType<DestructibleCover>();

                for (int x = 0; x < dc.Length; x++)
                {
                    if (Vector3.Distance(dc[x].transform.position, swordProjectile.position) <= 2.5f)
                    {
                        dc[x].Death();
                    }
                }
            }
        }

        yield return new WaitForSeconds(0.3f);

        // The return flight follows the hand's current position at 20 units per second until it is
        // within 0.1.
        while (Vector3.Distance(swordProjectile.position, swordInHand.transform.position) > 0.1f)
        {
            yield return new WaitForFixedUpdate();
            swordProjectile.position = Vector3.MoveTowards(swordProjectile.position, swordInHand.transform.position, 20f * Time.deltaTime);
        }

        swordProjectile.gameObject.SetActive(false);
        swordInHand.SetActive(true);

        haveSpot = false;

        yield return new WaitForSeconds(0.3f);
        BattleManager.instance.FreeCamera();

        yield return new WaitForSeconds(0.5f);
        owner.currentTurns = 0;
        owner.Finish();
    }
}
