/*
 * Lets an enemy heal the most injured other enemy within 10 world units. CanBeUsed returns true as
 * soon as it finds one wounded ally in range. UseAbility collects all such allies with their
 * health fractions and starts Heal on the lowest one. Heal flies a projectile to the target,
 * applies OnHeal with healAmount, and ends the owner's turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyPsiHealing : EnemyAbility {
    public GameObject healingEnergy;
    public GameObject healingImpact;
    public int healAmount = 20;
    public override bool CanBeUsed() {
        if (BattleManager.instance.currentTurn < lastUse) {
            return false;
        }
        bool canHeal = false;
        for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++) {
            // Distance is measured from this component's transform to each ally's tr; the owner
            // and enemies at full health are excluded.
            if (BattleManager.instance.stageEnemies[i].currentHealth < BattleManager.instance.stageEnemies[i].maxHealth && BattleManager.instance.stageEnemies[i] != owner && Vector3.Distance(transform.position, BattleManager.instance.stageEnemies[i].tr.position) < 10) {
                canHeal = true;
                break;
            }
        }
        return canHeal;
    }

    public override void UseAbility() {
        List<EnemyAi> woundedAllies = new List<EnemyAi>();
        List<float> healthFractions = new List<float>();
        for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++) {
            if (BattleManager.instance.stageEnemies[i].currentHealth < BattleManager.instance.stageEnemies[i].maxHealth && BattleManager.instance.stageEnemies[i] != owner && Vector3.Distance(transform.position, BattleManager.instance.stageEnemies[i].tr.position) < 10) {
                woundedAllies.Add(BattleManager.instance.stageEnemies[i]);
                // The cast to float avoids integer division, so 30 of 120 health gives 0.25.
                healthFractions.Add((float)BattleManager.instance.stageEnemies[i].currentHealth / BattleManager.instance.stageEnemies[i].maxHealth);
            }
        }
        // A wounded ally's fraction is below 1, so the starting value of 2 is replaced by the
        // first ally; ties keep the earlier ally.
        float min = 2;
        int minIndex = 0;
        for (int i = 0; i < woundedAllies.Count; i++) {
            if (healthFractions[i] < min) {
                min = healthFractions[i];
                minIndex = i;
            }
        }
        // With no wounded ally the turn ends without starting the coroutine or setting the
        // cooldown.
        if (woundedAllies.Count == 0) {
            owner.currentTurns = 0;
            owner.Finish();
            return;
        }
        StartCoroutine(Heal(woundedAllies[minIndex]));
    }

    IEnumerator Heal(EnemyAi target) {
        // The cooldown is set here rather than in UseAbility, so the empty case above leaves it
        // unchanged.
        lastUse = BattleManager.instance.currentTurn + cooldown;
        BattleManager.instance.FocusCameraBetweenTwoObjects(owner.currentCell, target.currentCell);
        owner.currentMuzzleFire.Play();
        yield return new WaitForSeconds(0.5f);
        GameObject proj = Instantiate(healingEnergy, gameObject.transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity);
        proj.transform.LookAt(target.currentCell.worldPosition + new Vector3(0, 0.5f, 0));
        // The projectile moves at 20 units per second and stops within 0.5 units of a point half a
        // unit above the target's cell.
        while (Vector3.Distance(proj.transform.position, target.currentCell.worldPosition + new Vector3(0, 0.5f, 0)) > 0.5f) {
            yield return new WaitForEndOfFrame();
            proj.transform.position = Vector3.MoveTowards(proj.transform.position, target.currentCell.worldPosition + new Vector3(0, 0.5f, 0), 20 * Time.deltaTime);
        }
        Destroy(proj);
        Instantiate(healingImpact, target.currentCell.worldPosition + new Vector3(0, 0.5f, 0), Quaternion.identity);
        target.OnHeal(healAmount);
        yield return new WaitForSeconds(0.5f);
        BattleManager.instance.FreeCamera();
        yield return new WaitForSeconds(0.5f);
        owner.currentTurns = 0;
        owner.Finish();
    }
}
