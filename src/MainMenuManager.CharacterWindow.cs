/*
 * Fills the main-menu character window for the crew member at index chosenSoldier in startCrew. It
 * shows that member's skin and name, then chooses the class labels and icon for the current
 * Localization.language. It then builds the displayed stats from base values plus weapon, helmet,
 * armor, implants, stones, traits and learned skills, and finally updates the talent panels and
 * the equipment icons. Most of the work uses local values, but it reads and writes shared fields:
 * the crew array, the UI labels and sprites, and ModImplementationManager.instance for custom
 * classes. Armor is capped at 40 and speed at 8 wherever they are raised.
 */
using System;
using UnityEngine;

public partial class MainMenuManager : MonoBehaviour
{
    /// <summary>
    /// Recomputes everything from the selected crew member, so it can be called again after any
    /// change to the selection, equipment, traits or skills. Labels for a language the switches do
    /// not list keep whatever text they held before.
    /// </summary>
    private void RefreshCharacterWindow()
    {
        // Keeps the selection inside the crew array before any indexing. For example,
        // chosenSoldier 5 with three crew members becomes 2. The array must not be empty, because
        // every later line indexes startCrew[chosenSoldier].
        chosenSoldier = Mathf.Clamp(chosenSoldier, 0, startCrew.Length - 1);
        modelPreview.ActivateSkin(startCrew[chosenSoldier]);
        nameLabel.text = startCrew[chosenSoldier].name;
        statsLabel[0].text = startCrew[chosenSoldier].level.ToString();
        // Eight zeroed slots that are added into the stats below. Only slot 0 is raised in this
        // method, by each FireStone, and it ends up in weapon damage.
        int[] statBonuses = new int[8];
        int accuracy = 0;
        // A negative weapon id means no weapon is equipped, so base accuracy stays 0. Otherwise
        // accuracy is 70 scaled by the weapon's factor and truncated: a factor of 1.5 gives 105.
        if (startCrew[chosenSoldier].weaponMain.id >= 0)
        {
            accuracy = (int)(70f * startCrew[chosenSoldier].weaponMain.basicAccuracyKoefficent);
        }
        // Gives a flat +5 accuracy when the equipped weapon lists the character's class as
        // supported.
        if (startCrew[chosenSoldier].weaponMain.id >= 0 && startCrew[chosenSoldier].weaponMain.supportedClasses.Contains(startCrew[chosenSoldier].playerClass))
        {
            accuracy += 5;
        }
        // These flat helmet accuracy and crit bonuses are added without checking the helmet id.
        // The quality-based helmet bonus further down does check the id.
        accuracy += startCrew[chosenSoldier].helmetItem.accuracyBonus;
        int crit = startCrew[chosenSoldier].critChance;
        crit += startCrew[chosenSoldier].helmetItem.critBonus;
        int modIndex = 0;
        int classIndex = 0;
        // Custom classes come from mods and are matched first by mod name, then by class name. If
        // several pairs match, the last one wins. If none match, both indices stay 0, and the
        // first class of the first mod is what the label code below reads.
        if (startCrew[chosenSoldier].playerClass == PlayerClass.Custom)
        {
            for (int i = 0; i < ModImplementationManager.instance.mods.Count; i++)
            {
                if (ModImplementationManager.instance.mods[i].name == startCrew[chosenSoldier].modNameForClass)
                {
                    for (int k = 0; k < ModImplementationManager.instance.mods[i].playerClasses.Count; k++)
                    {
                        if (ModImplementationManager.instance.mods[i].playerClasses[k].name == startCrew[chosenSoldier].classNameForClass)
                        {
                            modIndex = i;
                            classIndex = k;
                        }
                    }
                }
            }
        }

        // Sets the resource label in statsLabel[10], the "Level N Class" description, the class
        // name and the class icon. The icon and class name are set only for the built-in classes.
        switch (startCrew[chosenSoldier].playerClass)
        {
        case PlayerClass.Assault:
            switch (Localization.language)
            {
            case "English":
                statsLabel[10].text = "Rage:";
                descriptionLabel.text = "Level " + startCrew[chosenSoldier].level + " Assault";
                classLabelSurv.text = "Assault";
                break;
            case "Russian":
                statsLabel[10].text = "Ярость:";
                descriptionLabel.text = "Уровень " + startCrew[chosenSoldier].level + "Штурмовик";
                classLabelSurv.text = "Штурмовик";
                break;
            case "Chinese":
                statsLabel[10].text = "愤怒:";
                descriptionLabel.text = "水平 " + startCrew[chosenSoldier].level + " 突击";
                classLabelSurv.text = "突击";
                break;
            }
            classSpriteSurv.spriteName = "BerserkerClass";
            break;
        case PlayerClass.Soldier:
            switch (Localization.language)
            {
            case "English":
                statsLabel[10].text = "Focus:";
                descriptionLabel.text = "Level " + startCrew[chosenSoldier].level + " Shooter";
                classLabelSurv.text = "Shooter";
                break;
            case "Russian":
                statsLabel[10].text = "Фокус:";
                descriptionLabel.text = "Уровень " + startCrew[chosenSoldier].level + "Стрелок";
                classLabelSurv.text = "Стрелок";
                break;
            case "Chinese":
                statsLabel[10].text = "焦点:";
                descriptionLabel.text = "水平 " + startCrew[chosenSoldier].level + " 射手";
                classLabelSurv.text = "射手";
                break;
            }
            classSpriteSurv.spriteName = "ShooterClass";
            break;
        case PlayerClass.Tinkerer:
            switch (Localization.language)
            {
            case "English":
                statsLabel[10].text = "Focus:";
                descriptionLabel.text = "Level " + startCrew[chosenSoldier].level + " Tinkerer";
                classLabelSurv.text = "Tinkerer";
                break;
            case "Russian":
                statsLabel[10].text = "Фокус:";
                descriptionLabel.text = "Уровень " + startCrew[chosenSoldier].level + "Подрывник";
                classLabelSurv.text = "Подрывник";
                break;
            case "Chinese":
                statsLabel[10].text = "焦点:";
                descriptionLabel.text = "水平 " + startCrew[chosenSoldier].level + " 修补匠";
                classLabelSurv.text = "修补匠";
                break;
            }
            classSpriteSurv.spriteName = "TinkererClass";
            break;
        case PlayerClass.Support:
            switch (Localization.language)
            {
            case "English":
                statsLabel[10].text = "Energy:";
                descriptionLabel.text = "Level " + startCrew[chosenSoldier].level + " Support";
                classLabelSurv.text = "Support";
                break;
            case "Russian":
                statsLabel[10].text = "Энергия:";
                descriptionLabel.text = "Уровень " + startCrew[chosenSoldier].level + " Поддержка";
                classLabelSurv.text = "Поддержка";
                break;
            // French sets only the resource label here. The description and class name keep their
            // earlier text.
            case "French":
                statsLabel[10].text = "Energy:";
                break;
            case "Chinese":
                statsLabel[10].text = "能源:";
                descriptionLabel.text = "水平 " + startCrew[chosenSoldier].level + " 支持";
                classLabelSurv.text = "支持";
                break;
            }
            classSpriteSurv.spriteName = "SupportClass";
            break;
        case PlayerClass.Engineer:
            switch (Localization.language)
            {
            case "English":
                statsLabel[10].text = "Energy:";
                descriptionLabel.text = "Level " + startCrew[chosenSoldier].level + " Engineer";
                classLabelSurv.text = "Engineer";
                break;
            case "Russian":
                statsLabel[10].text = "Энергия:";
                descriptionLabel.text = "Уровень " + startCrew[chosenSoldier].level + " Инженер";
                classLabelSurv.text = "Инженер";
                break;
            case "Chinese":
                statsLabel[10].text = "能源:";
                descriptionLabel.text = "水平 " + startCrew[chosenSoldier].level + " 工程师";
                classLabelSurv.text = "工程师";
                break;
            }
            classSpriteSurv.spriteName = "EngineerClass";
            break;
        case PlayerClass.Psionic:
            switch (Localization.language)
            {
            case "English":
                statsLabel[10].text = "Energy:";
                descriptionLabel.text = "Level " + startCrew[chosenSoldier].level + " Psionic";
                classLabelSurv.text = "Psionic";
                break;
            case "Russian":
                statsLabel[10].text = "Энергия:";
                descriptionLabel.text = "Уровень " + startCrew[chosenSoldier].level + "Псионик";
                classLabelSurv.text = "Псионик";
                break;
            case "French":
                statsLabel[10].text = "Energy:";
                break;
            case "Chinese":
                statsLabel[10].text = "能源:";
                descriptionLabel.text = "水平 " + startCrew[chosenSoldier].level + " 心灵";
                classLabelSurv.text = "心灵";
                break;
            }
            classSpriteSurv.spriteName = "PsionicClass";
            break;
        // Custom classes take the resource label from the resolved mod class's resourceType, and
        // show its name untranslated in the description. For Chinese, only the resource label is
        // set.
        case PlayerClass.Custom:
            switch (Localization.language)
            {
            case "English":
                switch (ModImplementationManager.instance.mods[modIndex].playerClasses[classIndex].resourceType)
                {
                case CharacterResource.Resource.ENERGY:
                    statsLabel[10].text = "Energy:";
                    break;
                case CharacterResource.Resource.FOCUS:
                    statsLabel[10].text = "Focus:";
                    break;
                case CharacterResource.Resource.RAGE:
                    statsLabel[10].text = "Rage:";
                    break;
                }
                descriptionLabel.text = "Level " + startCrew[chosenSoldier].level + " " + ModImplementationManager.instance.mods[modIndex].playerClasses[classIndex].name;
                break;
            case "Russian":
                switch (ModImplementationManager.instance.mods[modIndex].playerClasses[classIndex].resourceType)
                {
                case CharacterResource.Resource.ENERGY:
                    statsLabel[10].text = "Энергия:";
                    break;
                case CharacterResource.Resource.FOCUS:
                    statsLabel[10].text = "Фокус:";
                    break;
                case CharacterResource.Resource.RAGE:
                    statsLabel[10].text = "Ярость:";
                    break;
                }
                descriptionLabel.text = "Уровень " + startCrew[chosenSoldier].level + " " + ModImplementationManager.instance.mods[modIndex].playerClasses[classIndex].name;
                break;
            case "Chinese":
                switch (ModImplementationManager.instance.mods[modIndex].playerClasses[classIndex].resourceType)
                {
                case CharacterResource.Resource.ENERGY:
                    statsLabel[10].text = "能源:";
                    break;
                case CharacterResource.Resource.FOCUS:
                    statsLabel[10].text = "焦点:";
                    break;
                case CharacterResource.Resource.RAGE:
                    statsLabel[10].text = "愤怒:";
                    break;
                }
                break;
            }
            break;
        }
        // Health starts at 100, before implants, the armor archetype, traits and skill multipliers
        // are added.
        int health = 100 + statBonuses[5];
        // Speed starts at 5 plus the armor's speed bonus and is capped at 8. For example, a
        // speedBonus of 4 gives 9, which is shown as 8.
        int speed = Mathf.Min(5 + startCrew[chosenSoldier].armorItem.speedBonus + statBonuses[6], 8);
        // Assault characters who have learned skill 1 get +1 speed, still capped at 8.
        if (startCrew[chosenSoldier].playerClass == PlayerClass.Assault && startCrew[chosenSoldier].currentSkills.Contains(1))
        {
            speed = Mathf.Min(8, speed + 1);
        }
        // Dodge is the character's starting dodge plus the flat dodge bonuses from both helmet and
        // armor.
        int dodge = startCrew[chosenSoldier].startdodge + statBonuses[7];
        dodge += startCrew[chosenSoldier].helmetItem.dodgeBonus;
        dodge += startCrew[chosenSoldier].armorItem.dodgeBonus;
        // The class resource pool starts at 100 before any item bonus.
        int resource = 100;
        resource += startCrew[chosenSoldier].helmetItem.resourceBonus;
        // Armor is armor base plus helmet base, capped at 40. From here on, every armor increase
        // goes through Mathf.Min(40, …), so the shown value never goes above 40.
        int armor = startCrew[chosenSoldier].armorItem.armorBase;
        armor = Mathf.Min(40, armor + startCrew[chosenSoldier].helmetItem.armorBase);
        // Walks every secondary equipment entry, not only the first four. Entries with no case
        // here, such as Equipment.Empty and LifeStone, change nothing. Each implant tier gives a
        // fixed flat amount, and duplicate implants stack.
        for (int i = 0; i < startCrew[chosenSoldier].secondaryEquipment.Count; i++)
        {
            switch (startCrew[chosenSoldier].secondaryEquipment[i])
            {
            case Equipment.SmallHealthImplant:
                health += 10;
                break;
            case Equipment.SmallAccuracyImplant:
                accuracy += 5;
                break;
            case Equipment.SmallDodgeImplant:
                dodge += 5;
                break;
            case Equipment.SmallArmorImplant:
                armor = Mathf.Min(40, armor + 2);
                break;
            case Equipment.SmallResourceImplant:
                resource += 20;
                break;
            case Equipment.SmallCritImplant:
                crit += 8;
                break;
            case Equipment.MediumHealthImplant:
                health += 20;
                break;
            case Equipment.MediumAccuracyImplant:
                accuracy += 7;
                break;
            case Equipment.MediumDodgeImplant:
                dodge += 7;
                break;
            case Equipment.MediumArmorImplant:
                armor = Mathf.Min(40, armor + 4);
                break;
            case Equipment.MediumResourceImplant:
                resource += 35;
                break;
            case Equipment.MediumCritImplant:
                crit += 12;
                break;
            case Equipment.BigHealthImplant:
                health += 30;
                break;
            case Equipment.BigAccuracyImplant:
                accuracy += 12;
                break;
            case Equipment.BigDodgeImplant:
                dodge += 12;
                break;
            case Equipment.BigArmorImplant:
                armor = Mathf.Min(40, armor + 6);
                break;
            case Equipment.BigResourceImplant:
                resource += 50;
                break;
            case Equipment.BigCritImplant:
                crit += 15;
                break;
            case Equipment.BigSpeedImplant:
                speed = Mathf.Min(8, speed + 1);
                break;
            case Equipment.LifeStone:
                break;
            case Equipment.LuckStone:
                crit += 3;
                break;
            case Equipment.FireStone:
                // Each FireStone adds one point of weapon damage through statBonuses[0] when
                // damage is finalized below.
                statBonuses[0]++;
                break;
            case Equipment.AgilityStone:
                dodge += 3;
                break;
            case Equipment.EarthStone:
                armor = Mathf.Min(40, armor + 2);
                break;
            case Equipment.SpiritStone:
                accuracy += 3;
                break;
            }
        }
        // The armor's mods string is compared as text, and only the value "17" has an effect: +3
        // armor under the cap.
        switch (startCrew[chosenSoldier].armorItem.mods)
        {
        case "17":
            armor = Mathf.Min(40, armor + 3);
            break;
        }
        // With no weapon equipped (negative id), base damage stays 0. Later bonuses can still
        // raise it.
        int damage = 0;
        if (startCrew[chosenSoldier].weaponMain.id >= 0)
        {
            damage = startCrew[chosenSoldier].weaponMain.basicDamage;
        }
        // The armor archetype picks one stat and adds a bonus scaled by quality + 1. For example,
        // quality 2 gives 30 health for archetype 1, 3 armor for archetype 2, and 12 accuracy for
        // archetype 3. Other archetype values add nothing.
        int itemBonus = 0;
        switch (startCrew[chosenSoldier].armorItem.archetype)
        {
        case 1:
            itemBonus = 10 * (startCrew[chosenSoldier].armorItem.quality + 1);
            health += itemBonus;
            break;
        case 2:
            itemBonus = startCrew[chosenSoldier].armorItem.quality + 1;
            armor = Mathf.Min(40, armor + itemBonus);
            break;
        case 3:
            itemBonus = 4 * (startCrew[chosenSoldier].armorItem.quality + 1);
            accuracy += itemBonus;
            break;
        case 4:
            itemBonus = startCrew[chosenSoldier].armorItem.quality + 1;
            damage += itemBonus;
            break;
        case 5:
            itemBonus = 2 * (startCrew[chosenSoldier].armorItem.quality + 1);
            dodge += itemBonus;
            break;
        case 6:
            itemBonus = 2 * (startCrew[chosenSoldier].armorItem.quality + 1);
            crit += itemBonus;
            break;
        case 7:
            itemBonus = 10 * (startCrew[chosenSoldier].armorItem.quality + 1);
            resource += itemBonus;
            break;
        }
        // The helmet archetype bonus uses the same table as the armor, but only when a helmet is
        // equipped (id of zero or more). The armor archetype bonus above has no such check.
        if (startCrew[chosenSoldier].helmetItem.id >= 0)
        {
            switch (startCrew[chosenSoldier].helmetItem.archetype)
            {
            case 1:
                itemBonus = 10 * (startCrew[chosenSoldier].helmetItem.quality + 1);
                health += itemBonus;
                break;
            case 2:
                itemBonus = startCrew[chosenSoldier].helmetItem.quality + 1;
                armor = Mathf.Min(40, armor + itemBonus);
                break;
            case 3:
                itemBonus = 4 * (startCrew[chosenSoldier].helmetItem.quality + 1);
                accuracy += itemBonus;
                break;
            case 4:
                itemBonus = startCrew[chosenSoldier].helmetItem.quality + 1;
                damage += itemBonus;
                break;
            case 5:
                itemBonus = 2 * (startCrew[chosenSoldier].helmetItem.quality + 1);
                dodge += itemBonus;
                break;
            case 6:
                itemBonus = 2 * (startCrew[chosenSoldier].helmetItem.quality + 1);
                crit += itemBonus;
                break;
            case 7:
                itemBonus = 10 * (startCrew[chosenSoldier].helmetItem.quality + 1);
                resource += itemBonus;
                break;
            }
        }
        // Traits are applied after all item bonuses. Clumsy is the only penalty that stops at
        // zero. InjuredEye, InjuredLeg, Sickly, Unlucky and WeakInSpirit can push their stats
        // below zero. Repeated traits apply once per entry.
        for (int j = 0; j < startCrew[chosenSoldier].traits.Count; j++)
        {
            switch (startCrew[chosenSoldier].traits[j])
            {
            case Trait.InjuredEye:
                accuracy -= 10;
                break;
            case Trait.Agile:
                dodge += 10;
                break;
            case Trait.Clumsy:
                dodge = Mathf.Max(0, dodge - 10);
                break;
            case Trait.InjuredLeg:
                speed--;
                break;
            case Trait.Perceptive:
                break;
            case Trait.Quick:
                speed = Mathf.Min(speed + 1, 8);
                break;
            case Trait.Resilient:
                health += 20;
                break;
            case Trait.SharpSight:
                accuracy += 10;
                break;
            case Trait.Sickly:
                health -= 20;
                break;
            case Trait.ThickSkin:
                armor = Mathf.Min(40, armor + 1);
                break;
            case Trait.Unlucky:
                crit -= 10;
                break;
            case Trait.WeakInSpirit:
                resource -= 20;
                break;
            }
        }
        // Skills 7 and 8 multiply by 1.2 and truncate. Because they run after every flat bonus,
        // those bonuses are scaled too: 130 health becomes 156. Moving these lines earlier would
        // change the shown numbers.
        if (startCrew[chosenSoldier].currentSkills.Contains(7))
        {
            health = (int)((float)health * 1.2f);
        }
        if (startCrew[chosenSoldier].currentSkills.Contains(8))
        {
            resource = (int)((float)resource * 1.2f);
        }
        // Skill 10 adds flat accuracy and crit after the multipliers, so these points are not
        // scaled.
        if (startCrew[chosenSoldier].currentSkills.Contains(10))
        {
            accuracy += 10;
            crit += 3;
        }
        // Skill 11 is one more +1 speed source under the cap of 8.
        if (startCrew[chosenSoldier].currentSkills.Contains(11))
        {
            speed = Mathf.Min(8, speed + 1);
        }
        statsLabel[2].text = health.ToString();
        // "(Max)" is appended only when speed sits exactly at the cap of 8.
        statsLabel[3].text = string.Concat(speed, speed == 8 ? "(Max)" : string.Empty);
        statsLabel[4].text = armor.ToString();
        if (armor == 40)
        {
            statsLabel[4].text += "(max)";
        }
        // Dodge, crit and accuracy are shown as percentages. None of them is capped here.
        statsLabel[5].text = dodge + "%";
        statsLabel[9].text = resource.ToString();
        // Fire stone points are added to damage only now, after the archetype bonuses. The label
        // then shows a ±20% range, truncated: damage 10 shows as "8-12".
        damage += statBonuses[0];
        int minDamage = (int) (damage * 0.8f);
        int maxDamage = (int) ((float) damage * 1.2f);
        statsLabel[7].text =minDamage + "-" + maxDamage;
        statsLabel[8].text = crit + "%";
        // This bonus slot is added just before accuracy is printed, after every other accuracy
        // change.
        accuracy += statBonuses[1];
        statsLabel[6].text = accuracy + "%";
        // Unspent skill points are the level minus the number of skills already learned. For
        // example, level 4 with 3 skills shows 1.
        int skillPointsLeft = startCrew[chosenSoldier].level - startCrew[chosenSoldier].currentSkills.Count;
        pointsLeft.text = skillPointsLeft.ToString();
        // Shows only the talent subpanel whose index equals the class's enum value, and hides all
        // the others. A class value past the end of the array leaves every subpanel hidden.
        for (int j = 0; j < classTalentsSubpanels.Length; j++)
        {
            classTalentsSubpanels[j].SetActive(j == (int)startCrew[chosenSoldier].playerClass);
        }
        // Talent slots 0 to 11 are highlighted when that skill id is learned. talentsBackgrounds
        // must have at least twelve entries.
        for (int j = 0; j < 12; j++)
        {
            if (startCrew[chosenSoldier].currentSkills.Contains(j))
            {
                talentsBackgrounds[j].spriteName = "Item slot select";
            }
            else
            {
                talentsBackgrounds[j].spriteName = "Item slot small";
            }
        }
        // An equipped weapon shows its own icon at full color. An empty slot (negative id) shows a
        // greyed pistol as a placeholder.
        if (startCrew[chosenSoldier].weaponMain.id >= 0)
        {
            if (startCrew[chosenSoldier].weaponMain.id < Character.weaponsData.Length)
            {
                weaponMainSprite.spriteName = startCrew[chosenSoldier].weaponMain.icon;
                weaponMainSprite.color = Color.white;
            }
            else
            {
                weaponMainSprite.spriteName = startCrew[chosenSoldier].weaponMain.icon;
                weaponMainSprite.color = Color.white;
            }
        }
        else
        {
            weaponMainSprite.spriteName = "Pistol";
            weaponMainSprite.color = Color.grey;
        }
        // The secondary weapon slot follows the same rule as the main weapon, with the same greyed
        // pistol for an empty slot.
        if (startCrew[chosenSoldier].weaponSecondary.id >= 0)
        {
            if (startCrew[chosenSoldier].weaponSecondary.id < Character.weaponsData.Length)
            {
                weaponSecondarySprite.spriteName = startCrew[chosenSoldier].weaponSecondary.icon;
                weaponSecondarySprite.color = Color.white;
            }
            else
            {
                weaponSecondarySprite.spriteName = startCrew[chosenSoldier].weaponSecondary.icon;
                weaponSecondarySprite.color = Color.white;
            }
        }
        else
        {
            weaponSecondarySprite.spriteName = "Pistol";
            weaponSecondarySprite.color = Color.grey;
        }
        // An empty armor slot shows the greyed "armor1" sprite instead of an item icon.
        if (startCrew[chosenSoldier].armorItem.id >= 0)
        {
            armorSprite.spriteName = startCrew[chosenSoldier].armorItem.icon;
            armorSprite.color = Color.white;
        }
        else
        {
            armorSprite.spriteName = "armor1";
            armorSprite.color = Color.grey;
        }
        // Exactly four equipment slots are read, so secondaryEquipment must hold at least four
        // entries. Empty slots are marked with Equipment.Empty rather than being removed.
        for (int j = 0; j < 4; j++)
        {
            // Empty slots get a greyed microchip placeholder. Both branches re-enable the sprite
            // so that a slot hidden elsewhere becomes visible again.
            if (startCrew[chosenSoldier].secondaryEquipment[j] == Equipment.Empty)
            {
                secondaryEquipmentSprites[j].spriteName = "microchip";
                secondaryEquipmentSprites[j].color = Color.grey;
                secondaryEquipmentSprites[j].enabled = true;
            }
            else
            {
                secondaryEquipmentSprites[j].color = Color.white;
                secondaryEquipmentSprites[j].enabled = true;
                // The sprite name is the Equipment enum member's name, so the atlas needs a sprite
                // named after each equippable member.
                secondaryEquipmentSprites[j].spriteName = startCrew[chosenSoldier].secondaryEquipment[j].ToString();
            }
        }
    }
}
