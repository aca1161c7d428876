/*
 * Base component for a battle participant, holding its health, combat stats, active effects, stun
 * state and psi pressure. AddEffect adds each effect's armor, speed and dodge modifiers, and
 * RemoveEffect subtracts the same amounts, so an effect must leave through RemoveEffect for the
 * stats to return to their base values. CheckEffects runs once per turn: it applies damage and
 * healing over time and expires effects by turn count. The base Damage only spawns blood and drops
 * effects marked removedWithDamage; it does not change currentHealth.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleUnit : MonoBehaviour {
    [HideInInspector]
    public Cell currentCell;

    public int currentTurns = 2;

    public int movementSpeed = 4;

    public int currentHealth;

    public int maxHealth;

    public List<Effect> effects = new List<Effect>();

    [HideInInspector]
    public bool priorityTarget;

    [HideInInspector]
    public bool meleeDefending;

    public bool isDead;

    public bool invincible;

    public Animator anim;

    public int armor;

    public int dodgeChance;

    public int critChance;

    public bool onOverwatch;

    public bool onOWBreak;

    public GameObject selectionEffect;

    public GameObject bloodEffect;

    public bool stunImmune;

    public bool isStunned;

    /// <summary>
    /// Accumulated psi pressure. A shock resets it to -50 and PsiRestoration resets it to -200, so
    /// the unit must absorb that much extra pressure before a shock can trigger again.
    /// </summary>
    [HideInInspector]
    public int psiSumm;

    public bool isNeutral;

    [HideInInspector]
    public bool invisible;

    [HideInInspector]
    public HUDText hudMessage;

    [HideInInspector]
    public UISlider healthBar;

    public Transform followPos;

    /// <summary>
    /// Counts stuns that took hold. Each one lowers the chance of the next stun by 25 percentage
    /// points.
    /// </summary>
    int wasStunned;

    /// <summary>
    /// The single stun visual. A new stun replaces it, and removing the last stun effect destroys
    /// it.
    /// </summary>
    GameObject stunEffect;

    [HideInInspector]
    public bool damageCompleted;

    public virtual void PsiPressure(int amount)
    {
        psiSumm += amount;
        // Languages other than these three get no floating message, but the pressure is still
        // added.
        switch (Localization.language)
        {
            case "English":
                hudMessage.Add(amount + " psi-pressure", new Color(1f, 0f, 1f), 0f);
                break;
            case "Russian":
                hudMessage.Add(amount + " пси-давления", new Color(1f, 0f, 1f), 0f);
                break;
            case "Chinese":
                hudMessage.Add(amount + " 压力", new Color(1f, 0f, 1f), 0f);
                break;
        }
        // Shock roll: with psiSumm 100 the roll must land below 100 in [50, 300], roughly a 20%
        // chance. At 50 or below a shock cannot happen, and from 300 up it always happens.
        if (UnityEngine.Random.Range(50f, 300f) < psiSumm)
        {
            psiSumm = -50;
            GameObject shockGlow = Instantiate(BattleManager.instance.interfaceEffects[16], transform.position, Quaternion.identity);
            Effect shockStun = new Effect { name = "Stun", duration = 2, stun = true, associatedSpecEffect = shockGlow };
            AddEffect(shockStun);
            switch (Localization.language)
            {
                case "English":
                    hudMessage.Add("in psionic shock!", new Color(1f, 0f, 1f), 0f);
                    break;
                case "Russian":
                    hudMessage.Add("псионный шок!", new Color(1f, 0f, 1f), 0f);
                    break;
                case "Chinese":
                    hudMessage.Add("休克!", new Color(1f, 0f, 1f), 0f);
                    break;
            }
        }
    }

    public void PsiRestoration()
    {
        // Removes every effect named Stun, whatever its source, and clears pressure deeply.
        psiSumm = -200;
        // Indexing backward so removing an element never shifts one that is still to be checked.
        for (int i = effects.Count - 1; i >= 0; i--)
        {
            if (effects[i].name == "Stun")
                RemoveEffect(effects[i]);
        }
    }

    /// <summary>
    /// Subclasses apply the health change. The base version only plays the blood effect and strips
    /// effects flagged removedWithDamage.
    /// </summary>
    public virtual void Damage(int amount, BattleUnit attacker = null) {
        if (bloodEffect)
            Instantiate(bloodEffect, transform.position + new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(1.4f, 1.6f), UnityEngine.Random.Range(-0.3f, 0.3f)), Quaternion.identity);
        for (int i = effects.Count - 1; i >= 0; i--) {
            if (effects[i].removedWithDamage) {
                RemoveEffect(effects[i]);
            }
        }
    }

    public virtual void OnHeal(int amount) {
        hudMessage.Add(amount, Color.green, 0);
        // Healing is clamped at maxHealth, and the bar shows the fraction; for example, 30 of 40
        // shows 0.75.
        currentHealth = Mathf.Min(maxHealth, currentHealth + amount);
        healthBar.value = (float)currentHealth / (float)maxHealth;
    }

    public virtual void Death () {
        if (stunEffect)
            Destroy(stunEffect);
    }

    public virtual void LookAt (Cell lookTarget)
    {
        // Grid x and y map to world x and z, and only the yaw is kept, so the unit turns without
        // tilting.
        Quaternion rot = Quaternion.LookRotation(new Vector3(lookTarget.x, 0, lookTarget.y) - new Vector3(currentCell.x, 0, currentCell.y));
        transform.rotation = Quaternion.Euler(0f, rot.eulerAngles.y, 0f);
    }

    public virtual void CreateHudText() {
        GameObject newText = NGUITools.AddChild(InterfaceManager.instance.hudParent, InterfaceManager.instance.hudPrefab);
        UIFollowTarget followTarget = newText.GetComponent<UIFollowTarget>();
        followTarget.target = followPos;
        followTarget.gameCamera = BattleManager.instance.gameCamera;
        followTarget.uiCamera = InterfaceManager.instance.GetComponentInChildren<Camera>();
        hudMessage = newText.GetComponent<HUDText>();
    }

    public virtual void AddEffect(Effect effect)
    {
        // With oneAtATime set, a second effect of the same name is ignored entirely, with no stat
        // change and no turn stamp.
        if (effect.oneAtATime)
        {
            for (int i = 0; i < effects.Count; i++)
            {
                if (effects[i].name == effect.name)
                    return;
            }
        }
        // The turn stamp drives expiry in CheckEffects.
        effect.addedTurn = BattleManager.instance.currentTurn;
        effects.Add(effect);
        armor += effect.armorAdd;
        movementSpeed += effect.speedAdd;
        dodgeChance += effect.dodgeAdd;
        if (effect.stun)
        {
            // Stun chance is 100 minus 25 per earlier stun: 100%, then 75%, 50%, 25%, and none
            // after four. A resisted stun effect still stays in the list and keeps its modifiers.
            if (!stunImmune && UnityEngine.Random.Range(0f, 100f) > wasStunned * 25f)
            {
                isStunned = true;
                anim.SetBool("stun", true);
                if (stunEffect)
                    Destroy(stunEffect);
                stunEffect = Instantiate(BattleManager.instance.interfaceEffects[23], transform.position + new Vector3(0, 2.2f, 0), Quaternion.Euler(-90, 0, 0));
                // Parenting the visual keeps it above the unit as it moves.
                stunEffect.transform.parent = transform;
                wasStunned++;
            }
            else
            {
                switch (Localization.language)
                {
                    case "English":
                        hudMessage.Add("Immune to stun!", Color.red, 1);
                        break;
                    case "Russian":
                        hudMessage.Add("Нельзя оглушить!", Color.red, 1);
                        break;
                    case "Chinese":
                        hudMessage.Add("免疫的!", Color.red, 1);
                        break;
                }
            }
        }
        if (effect.invincibility)
            invincible = true;
    }

    /// <summary>
    /// The isDead check after the damage-over-time step stops a unit killed by it from being healed
    /// or having its effects expired.
    /// </summary>
    public virtual void CheckEffects()
    {
        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i].damageOnTurn > 0)
            {
                Damage(effects[i].damageOnTurn, null);
            }
            if (!isDead)
            {
                if (effects[i].healOnTurn > 0)
                {
                    OnHeal(effects[i].healOnTurn);
                }
                // An effect added on turn 3 with duration 2 survives through turn 5 and is removed
                // at the first check on turn 6.
                if (BattleManager.instance.currentTurn > effects[i].addedTurn + effects[i].duration)
                {
                    // RemoveEffect shrinks the list, so the index steps back to visit the effect
                    // that slides into this slot.
                    RemoveEffect(effects[i]);
                    i--;
                }
            }
        }
    }

    public virtual void RemoveEffect(Effect effect)
    {
        // If no stored effect matches the given one exactly, the first effect with the same name
        // is removed instead.
        if (!effects.Contains(effect))
        {
            for (int i = 0; i < effects.Count; i++)
            {
                if (effects[i].name == effect.name)
                {
                    effect = effects[i];
                    break;
                }
            }
        }
        effects.Remove(effect);
        if (effect.associatedSpecEffect)
        {
            Destroy(effect.associatedSpecEffect);
        }
        armor -= effect.armorAdd;
        movementSpeed -= effect.speedAdd;
        dodgeChance -= effect.dodgeAdd;
        // Stun is cleared only when no other stun effect remains, so overlapping stuns keep the
        // unit stunned until the last one ends.
        if (effect.stun)
        {
            bool otherStunRemains = false;
            for (int i = 0; i < effects.Count; i++)
            {
                if (effects[i].stun)
                {
                    otherStunRemains = true;
                    break;
                }
            }
            if (!otherStunRemains)
            {
                isStunned = false;
                anim.SetBool("stun", false);
                if (stunEffect)
                    Destroy(stunEffect);
            }
        }
        if (effect.invincibility)
            invincible = false;
    }

    /// <summary>
    /// Sets the flag that damageCompleted exposes; nothing in this class resets it.
    /// </summary>
    public virtual void CompleteDamageRoutine() {
        damageCompleted = true;
    }
}
