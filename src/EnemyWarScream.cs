/*
 * Ability that, on a one-in-four roll once off cooldown, makes the owner scream and gives each
 * stage enemy within 8 world units a bonus of +5 armour and +10 damage with duration 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyWarscream : EnemyAbility {

    public AudioClip rageEffectS;
    public GameObject screamEffect;
    public GameObject screamAddeffect;

    public override bool CanBeUsed()
    {

        if (BattleManager.instance.currentTurn < lastUse)
        {
            return false;
        }

        // The roll is made again on every call, so two CanBeUsed calls in one decision, such as
        // from HaveAvailableAbilities and AbilityPriorityScore, can disagree.
        if (Random.Range(0f,100f) < 25f)
        {
            return true;
        }

        return false;
    }

    public override void UseAbility()
    {

        lastUse = BattleManager.instance.currentTurn + cooldown;

        StartCoroutine(WarScream());
    }

    IEnumerator WarScream()
    {
        owner.GetComponent<AudioSource>().PlayOneShot(rageEffectS);

        owner.anim.SetTrigger("Scream");

        yield return new WaitForSeconds(0.4f);

        Instantiate(screamEffect, owner.currentCell.worldPosition + new Vector3(0, 0.5f, 0), Quaternion.Euler(-90,0,0));

        yield return new WaitForSeconds(0.4f);

        // One Effect object is built and passed to each enemy in range.
        Effect rageEffect = new Effect()
        {
            duration = 3,
            armorAdd= 5,
            damageAdd= 10,
            name="warscream"
        };

        for(int x=0; x< BattleManager.instance.stageEnemies.Count; x++)
        {

            // Distances are measured between cell world positions; the owner is included, at
            // distance 0, when it is in stageEnemies.
            if(Vector3.Distance(BattleManager.instance.stageEnemies[x].currentCell.worldPosition, owner.currentCell.worldPosition) < 8f)
            {
                Instantiate(screamAddeffect, BattleManager.instance.stageEnemies[x].currentCell.worldPosition + new Vector3(0, 2.5f, 0), Quaternion.Euler(-90, 0, 0));
                BattleManager.instance.stageEnemies[x].AddEffect(rageEffect);
            }
        }

        yield return new WaitForSeconds(0.4f);
        
        // DontRequireReceiver means no error is raised if the owner has no Finish receiver.
        owner.currentTurns = 0;
        owner.SendMessage("Finish", SendMessageOptions.DontRequireReceiver);
    }
}
