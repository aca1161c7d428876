/*
 * Handles several per-character battle jobs: voice lines when moving, per-turn effects, a circular
 * range preview, weapon swapping and moving into a melee attack. CheckEffects runs regeneration,
 * shield regain and charger ticks in that order. SwitchWeapon keeps shared state in step: the two
 * weapon slots, the two ammo counters, the ordered availableActions list, the skin and the
 * animator are all updated together.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class BattleCharacter : BattleUnit
{
    /// <summary>
    /// One set of voice clips for a character; PlayMoveSound only reads moveSounds.
    /// </summary>
    [System.Serializable]
    public struct CharacterVoice
    {
        public AudioClip[] selectSounds;
        public AudioClip[] moveSounds;
        public AudioClip[] attackSounds;
        public AudioClip[] hitsounds;
        public AudioClip[] deathsounds;
        public AudioClip[] missSounds;
    }

    public void PlayMoveSound()
    {
        // Plays only when character voices are enabled; bodyType chooses the voice table and
        // Mathf.Repeat wraps charact.voice to that table's size, e.g. voice 12 with 10 male voices
        // gives index 2 and voice -1 gives 9. Body types outside 0 to 3 play nothing.
        if (InterfaceManager.instance.charVoices)
        {
            switch (charact.bodyType)
            {
                case 0:
                    voiceSource.PlayOneShot(voices[(int)Mathf.Repeat(charact.voice, 10)].moveSounds[Random.Range(0, voices[(int)Mathf.Repeat(charact.voice, 10)].moveSounds.Length)]);
                    break;
                case 1:
                    voiceSource.PlayOneShot(voicesFemale[(int)Mathf.Repeat(charact.voice, 4)].moveSounds[Random.Range(0, voicesFemale[(int)Mathf.Repeat(charact.voice, 4)].moveSounds.Length)]);
                    break;
                case 2:
                    voiceSource.PlayOneShot(voicesAlien[(int)Mathf.Repeat(charact.voice, 2)].moveSounds[Random.Range(0, voicesAlien[(int)Mathf.Repeat(charact.voice, 2)].moveSounds.Length)]);
                    break;
                case 3:
                    // Robot bodies share one voice whatever charact.voice holds.
                    voiceSource.PlayOneShot(robotVoice.moveSounds[Random.Range(0, robotVoice.moveSounds.Length)]);
                    break;
            }
        }
    }

    public override void CheckEffects()
    {
        base.CheckEffects();

        // Regeneration only applies while health is below maximum.
        if (regenAmount > 0 && currentHealth<maxHealth)
        {
            OnHeal(regenAmount);
        }
        // Shield regain depends on turns since last damage: 0 to 2 gives nothing, 3 gives +2, 4
        // gives +3, 5 or more gives +5, capped at 30. A shield at 0 never regrows here.
        switch (BattleManager.instance.currentTurn-lastDamageTurn)
        {
            case 0:
            case 1:
            case 2:
                break;
            case 3:
                if (damageAbsorbAmount > 0 && damageAbsorbAmount < 30)
                {
                    damageAbsorbAmount = Mathf.Min(damageAbsorbAmount + 2, 30);
                    hudMessage.Add("2 shield points restored", Color.blue, 0f);
                }
                break;
            case 4:
                if (damageAbsorbAmount > 0 && damageAbsorbAmount < 30)
                {
                    damageAbsorbAmount = Mathf.Min(damageAbsorbAmount + 3, 30);
                    hudMessage.Add("3 shield points restored", Color.blue, 0f);
                }
                break;
            default:
                if (damageAbsorbAmount > 0 && damageAbsorbAmount < 30)
                {
                    damageAbsorbAmount = Mathf.Min(damageAbsorbAmount + 5, 30);
                    hudMessage.Add("5 shield points restored", Color.blue, 0f);
                }
                break;         
        }

        // Each assigned charger is charged once per call.
        if (assignedChargers.Count>0)
        {
            for (int i = 0; i < assignedChargers.Count; i++)
            {
                assignedChargers[i].Charge();
            }
        }

    }

    public void ActivateRadiusPreview(int radius)
    {
        radiusPreview.SetActive(true);
        LineRenderer line = radiusPreview.GetComponent<LineRenderer>();

        List<Vector3> positions = new List<Vector3>();

        // The first loop traces the upper half of a circle from x = -radius to +radius in 0.25
        // steps with z = sqrt(r² - x²). The second loop comes back along the lower half, closing
        // the loop in the local XZ plane. With radius 2 each loop adds 17 points, 34 in all.
        for (float i = -radius; i <= radius; i += 0.25f)
        {
            float height = Mathf.Sqrt(radius * radius - i * i);
            positions.Add(new Vector3(i, 0, Mathf.Clamp(height,-radius,radius)));
        }
        for (float i = radius; i >= -radius; i -= 0.25f)
        {
            float height = Mathf.Sqrt(radius * radius - i * i);
            positions.Add(new Vector3(i, 0, Mathf.Clamp(-height, -radius, radius)));
        }

        line.positionCount = positions.Count;
        for (int i = 0; i < positions.Count; i++)
        {
            line.SetPosition(i, positions[i]);
        }
    }

    public void DeactivateRadius()
    {
        // Positions are cleared before hiding so a later preview starts from an empty line.
        LineRenderer line = radiusPreview.GetComponent<LineRenderer>();
        line.positionCount = 0;
        radiusPreview.SetActive(false);
    }

    public void SwitchWeapon()
    {
        // A negative secondary id means there is no second weapon, so nothing changes.
        if (secondaryWeapon.id < 0) return;

        // The chosen action is cleared before the action list is rebuilt below.
        ClearChosenAction();

        anim.SetTrigger("SwitchWeapon");

        Weapon previousWeapon = currentWeapon;
        currentWeapon = secondaryWeapon;
        secondaryWeapon = previousWeapon;


        // Weapon id 24 puts FlamethrowerAttack at the front in place of Attack.
        if (currentWeapon.id == 24 && availableActions.Contains(ChosenAction.Attack))
        {
            availableActions.Remove(ChosenAction.Attack);
            availableActions.Insert(0, ChosenAction.FlamethrowerAttack);
        }


        // Overwatch sits at index 1 for every weapon except ids 26 and 13, which lose it. Insert
        // throws if the list is shorter than the index.
        if (currentWeapon.id != 26 && currentWeapon.id != 13 && !availableActions.Contains(ChosenAction.Overwatch))
        {
            availableActions.Insert(1, ChosenAction.Overwatch);
        }

        if (currentWeapon.id == 26 || currentWeapon.id == 13)
        {
            if (availableActions.Contains(ChosenAction.Overwatch))
            {
                availableActions.Remove(ChosenAction.Overwatch);
            }
        }

        // Switching away from id 24 restores Attack at index 0 and drops FlamethrowerAttack.
        if (secondaryWeapon.id == 24 && currentWeapon.id!=24 && !availableActions.Contains(ChosenAction.Attack))
        {
            availableActions.Insert(0, ChosenAction.Attack);
            availableActions.Remove(ChosenAction.FlamethrowerAttack);
        }

        // Non-melee weapons get Reload at index 2; melee weapons lose it.
        if (currentWeapon.animationType != WeaponAnimation.Melee && !availableActions.Contains(ChosenAction.Reload))
        {
            availableActions.Insert(2, ChosenAction.Reload);
        }
        if (currentWeapon.animationType == WeaponAnimation.Melee && availableActions.Contains(ChosenAction.Reload))
        {
            availableActions.Remove(ChosenAction.Reload);
        }

        // currentAmmos[0] belongs to the current weapon and [1] to the secondary, so they swap
        // with the weapons and each keeps its own count.
        int nextAmmo = currentAmmos[0];
        currentAmmos[0] = currentAmmos[1];
        currentAmmos[1] = nextAmmo;

        // Refreshed after the action list changes so the panel shows the new actions.
        InterfaceManager.instance.ActivateChosenPanel();

        CharacterModelRandomization clothes = base.gameObject.GetComponentInChildren<CharacterModelRandomization>();
        clothes.ActivateSkin(charact, currentWeapon.id);

        anim.SetInteger("weaponType", (int)currentWeapon.animationType);

    }

    /// <summary>
    /// The melee flag and target are set before Move starts, with old highlights cleared first.
    /// </summary>
    public void MoveWithMeleeAttack(Cell[] path, BattleUnit meleeTargetA)
    {
        BattleManager.instance.CLearHighlightedCElls();
        MoveWithMelee = true;
        meleeTarget = meleeTargetA;
        Move(path);
    }



}
