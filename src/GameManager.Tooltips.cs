/*
 * Builds the hover text for one inventory item in the current language by branching first on
 * Localization.language and then on the item type. Armor text comes from the object
 * Character.GetArmor returns. Weapon text comes from Character.weaponsData plus the bonus array
 * that WeaponsModManager.instance.GetModsBonuses produces from the parsed mods string. Secondary
 * equipment text comes from per-language name and description tables held on GameManager. Every
 * branch builds one string, wrapping groups of lines in bracketed bold, italic and hex colour
 * tags, and a single return hands back the result, which stays empty when no language or item type
 * matches.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Returns the finished tooltip string. dataId is the lookup key for whichever table the item
    /// type selects. isHelmet and armorArchetype only matter for armor. mods is compared as one
    /// exact code for armor but parsed through ModsFromString for weapons. armorArchetype defaults
    /// to 0, which matches no archetype case in any language, so callers that omit it get no
    /// archetype bonus line.
    /// </summary>
    public string GetTooltip(InvItemType type, int dataId, bool isHelmet, string mods, int armorArchetype = 0)
    {
        // Starting from an empty string means any language or item type that no branch handles
        // returns an empty tooltip rather than null.
        var tooltip = string.Empty;


        // The comparison is on the exact, case-sensitive language name. Each language repeats the
        // same three item-type cases with its own wording, so changing how a stat is shown usually
        // means editing all six language branches by hand.
        switch (Localization.language)
        {
            // The English branch sets the layout the other languages follow: a bold name, italic
            // stat lines, a green span for mod bonuses and, for armor, a yellow span for the
            // archetype bonus.
            case "English":
                // Only armor, weapon and secondaryEquip produce text. Any other InvItemType
                // reaches the default case and leaves the tooltip empty.
                switch (type)
                {

                    // Armor text has four parts in a fixed order: header and base stats, one
                    // special-effect line chosen by armor id, the mod line, then the archetype
                    // bonus line.
                    case InvItemType.armor:

                        // GetArmor receives the archetype as well as the id and helmet flag. Every
                        // armor field read below, including name, armorBase, id, the stat bonuses
                        // and quality, comes from the object it returns.
                        var armor = Character.GetArmor(dataId, isHelmet, armorArchetype);

                        // The header is the bold name, then a newline and an opening italic tag.
                        // That italic span holds the stat lines and is closed once the last stat
                        // bonus has been added.
                        tooltip += "[b]";
                        tooltip += armor.name;
                        tooltip += "[/b]\n[i]";
                        // An armorBase of zero or less prints no Armor line, so a piece with no
                        // base armor shows only its name and any extras.
                        if (armor.armorBase > 0)
                        {
                            tooltip += ("\nArmor: " + armor.armorBase);
                        }


                        // armor.id, not dataId, picks the special-effect line. Ids 3 to 8 are the
                        // only ones with a case, and every other id adds nothing at this step.
                        switch (armor.id)
                        {
                            case 3:
                            case 4:
                                // Ids 3 and 4 are marked Rare only for body pieces. The same id
                                // with isHelmet set gets no rarity line, but still falls through
                                // to the break.
                                if (!isHelmet)
                                    tooltip += ("\n[FFFF00]Rare[-]");

                                break;

                            // Ids 5 to 8 each add one descriptive line. The numbers in these
                            // texts, such as the shield's 30 and 6, are literals in the string and
                            // do not follow any value stored on the armor object.
                            case 5:
                                tooltip += ("\nGenerates shield that absorbs 30 damage and restores 6 points each turn");

                                break;

                            case 6:
                                tooltip += ("\nCan teleport the soldier one time per-battle");

                                break;

                            case 7:
                                tooltip += ("\nRegenerates 3 health points each turn");

                                break;

                            case 8:
                                tooltip += ("\nCan increase movement speed one time per-battle");

                                break;
                        }

                        // Speed is checked in both directions so a penalty is visible too. A
                        // positive value gets an explicit "+ " prefix. A negative value already
                        // carries its own minus, so -2 prints as "\n -2 speed". Zero prints
                        // nothing.
                        if (armor.speedBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.speedBonus + " speed");

                        }

                        if (armor.speedBonus < 0)
                        {
                            tooltip += ("\n " + armor.speedBonus + " speed");

                        }

                        // The remaining stat bonuses appear only when positive. A dodge, crit,
                        // accuracy or resource value of zero or less is left out with no line at
                        // all.
                        if (armor.dodgeBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.dodgeBonus + " dodge chance");

                        }
                        if (armor.critBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.critBonus + " critical chance");

                        }
                        if (armor.accuracyBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.accuracyBonus + " accuracy");

                        }
                        if (armor.resourceBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.resourceBonus + " energy/focus/rage");

                        }
                        // Closes the italic span opened right after the name, so the mod and
                        // archetype lines sit outside it.
                        tooltip += ("[/i]");

                        // The green colour tag is opened before it is known whether any mod
                        // matches, so an armor with no recognised mod still gets an empty green
                        // span.
                        tooltip += "[00ff00]";
                        // mods is matched as a whole string against single codes, so at most one
                        // armor mod line appears. A null, empty or combined value falls to default
                        // and adds nothing, without throwing.
                        switch (mods)
                        {
                            //hp
                            case "15":
                                tooltip += ("\n+ Health regeneration");

                                break;
                            //armor
                            case "16":
                                tooltip += ("\n+ 3 to armor");

                                break;
                            //resource
                            case "17":
                                tooltip += ("\n+ 50% energy regeneration");

                                break;
                            //psi immune
                            case "18":
                                tooltip += ("\n+ psionic immunity");

                                break;
                            default:
                                break;
                        }
                        // The [-] ends the green span opened before the mod switch.
                        tooltip += "[-][/i]";

                        // bonus starts at 0 and is set only inside a matching archetype case. The
                        // yellow tag wraps that single archetype line.
                        var bonus = 0;
                        tooltip += "[ffff00]";
                        // Each archetype bonus scales with armor.quality + 1, so quality 0 already
                        // gives one step. With quality 2: case 1 gives 10 * 3 = 30 health, case 2
                        // gives 3 armor, case 3 gives 4 * 3 = 12 accuracy, and case 4 gives 3
                        // damage.
                        switch (armorArchetype)
                        {
                            case 1:
                                bonus = 10 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " to health");
                                break;
                            case 2:
                                bonus = (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " to armor");
                                break;
                            case 3:
                                bonus = 4 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " to accuracy");
                                break;
                            case 4:
                                bonus = (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " to damage");
                                break;
                            // Dodge and crit both use 2 per quality step, so quality 2 shows +6.
                            // Case 7 uses 10 per step, like health, so quality 0 shows +10.
                            case 5:
                                bonus = 2 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " to dodge");
                                break;
                            case 6:
                                bonus = 2 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " to crit chance");
                                break;
                            case 7:
                                bonus = 10 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " to rage/focus/energy");
                                break;
                            default:
                                break;
                        }
                        // Closes the yellow span. For archetype 0 or any value above 7, the span
                        // is closed with nothing inside it.
                        tooltip += "[-][/i]";
                        break;
                    // Weapon text is a bold name, a computed damage line, an id-specific block,
                    // and then the mod bonuses in green.
                    case InvItemType.weapon:
                        // weaponsData is indexed directly with dataId, so dataId must be a valid
                        // index or key there. The switches below use the weapon's own id, which
                        // can differ from dataId.
                        var weapon = Character.weaponsData[dataId];
                        // Same header shape as armor: a bold name, then a newline and an opening
                        // italic tag that stays open until the very end of the weapon text.
                        tooltip += "[b]";
                        tooltip += weapon.name;
                        tooltip += "[/b]\n[i]";
                        // Weapons 6 and 21 skip the computed damage line because their own cases
                        // print a damage figure written into the text instead.
                        if (weapon.id != 6 && weapon.id != 21)
                        {
                            // Damage is per-bullet damage times bullet count, and Mathf.Max keeps
                            // a count of zero from zeroing the total. With basicDamage 12 and 3
                            // projectiles this shows 36 (3 bullets). With 0 projectiles it shows
                            // 12 (0 bullets).
                            tooltip += ("\nDamage: " + (weapon.basicDamage * Mathf.Max(1, weapon.projectilesAmount)) + " (" + weapon.projectilesAmount + " bullets)");

                        }
                        // Most cases add ammo and accuracy and then a preferred-class line.
                        // Stacked case labels share one body, so moving an id to another group
                        // changes its class text in this language only.
                        switch (weapon.id)
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 14:
                                tooltip += ("\nAmmo: " + weapon.maxAmmo);
                                // basicAccuracyKoefficent holds a fraction that is multiplied by
                                // 100 for display, so 0.5 prints as 50%.
                                tooltip += ("\nAccuracy: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nPreferred class: Support (+5% accuracy)");
                                break;
                            // These four ids share the Shooter class line. Ids 0, 1, 2 and 14
                            // above share the Support line.
                            case 3:
                            case 4:
                            case 9:
                            case 10:
                                tooltip += ("\nAmmo: " + weapon.maxAmmo);
                                tooltip += ("\nAccuracy: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nPreferred class: Shooter (+5% accuracy)");
                                break;
                            // Case 5 prints the same three lines as the 3, 4, 9, 10 group, but
                            // under its own label.
                            case 5:
                                tooltip += ("\nAmmo: " + weapon.maxAmmo);
                                tooltip += ("\nAccuracy: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nPreferred class: Shooter (+5% accuracy)");
                                break;
                            // Weapon 6 prints its damage from a number written into the text,
                            // paired with the live bullet count, and then the Rare mark.
                            // basicDamage is not read here, so changing that field does not change
                            // the number shown.
                            case 6:
                                tooltip += ("\nDamage: 58 (" + weapon.projectilesAmount + " bullets)");
                                tooltip += ("\n[FFFF00]Rare[-]");

                                tooltip += ("\nAmmo: " + weapon.maxAmmo);
                                tooltip += ("\nExplosive area damage");
                                tooltip += ("\nAccuracy: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nPreferred class: Shooter (+5% accuracy)");
                                break;
                            // Weapon 21 works like weapon 6, with its damage written into the
                            // text, but it has no Rare mark and lists Assault as its class.
                            case 21:
                                tooltip += ("\nDamage: 21 (" + weapon.projectilesAmount + " bullets)");
                                tooltip += ("\nAmmo: " + weapon.maxAmmo);
                                tooltip += ("\nExplosive area damage");
                                tooltip += ("\nAccuracy: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nPreferred class: Assault (+5% accuracy)");
                                break;
                            // Weapon 12 shows ammo and accuracy and its freeze effect, but no
                            // preferred-class line.
                            case 12:
                                tooltip += ("\nAmmo: " + weapon.maxAmmo);
                                tooltip += ("\nAccuracy: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nFreezes and slows down enemy");
                                break;
                            // Rare weapons put the coloured Rare line before ammo. The [-] closes
                            // only that yellow span, so the following lines go back to the
                            // surrounding italic style.
                            case 18:
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nAmmo: " + weapon.maxAmmo);
                                tooltip += ("\nPulls enemies towards. Explosive area damage");
                                tooltip += ("\nAccuracy: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nPreferred class: Shooter (+5% accuracy)");
                                break;
                            // Ids 7, 8 and 15 share the Assault class line.
                            case 7:
                            case 8:
                            case 15:
                                tooltip += ("\nAmmo: " + weapon.maxAmmo);
                                tooltip += ("\nAccuracy: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nPreferred class: Assault (+5% accuracy)");
                                break;
                            // Weapons 16, 17 and 19 print the Rare mark, ammo, accuracy and class,
                            // then add one effect line last.
                            case 16:
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nAmmo: " + weapon.maxAmmo);
                                tooltip += ("\nAccuracy: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nPreferred class: Shooter (+5% accuracy)");
                                tooltip += ("\nPierces through multiple targets and walls");
                                break;
                            case 17:
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nAmmo: " + weapon.maxAmmo);
                                tooltip += ("\nAccuracy: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nPreferred class: Support (+5% accuracy)");
                                tooltip += ("\nRestores 10 rage/energy/focus per hit");
                                break;
                            case 19:
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nAmmo: " + weapon.maxAmmo);
                                tooltip += ("\nAccuracy: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nPreferred class: Assault (+5% accuracy)");
                                tooltip += ("\nCan burn ground near target");
                                break;
                            // Weapon 23 has no preferred-class line. Its effect text follows
                            // accuracy.
                            case 23:
                                tooltip += ("\nAmmo: " + weapon.maxAmmo);
                                tooltip += ("\nAccuracy: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nEquipped with sub-barrel grenade launcher");
                                break;
                            // Weapon 24 lists neither ammo nor accuracy, so its tooltip is just
                            // the name, the computed damage line and this effect text.
                            case 24:
                                tooltip += ("\nBurns all enemies in range");
                                break;
                            // Weapon 13 also leaves out ammo and accuracy. It is shown as Rare and
                            // melee, still after the computed damage line.
                            case 13:
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nMelee weapon");
                                break;
                            // Any id not listed above, for instance 11, 20 or 22 if weaponsData
                            // holds them, gets only ammo and accuracy, with no class or effect
                            // line.
                            default:
                                tooltip += ("\nAmmo: " + weapon.maxAmmo);
                                tooltip += ("\nAccuracy: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                break;
                        }

                        // Opens the green span for mod bonuses. It is opened whether or not any
                        // bonus turns out to be nonzero.
                        tooltip += "[00ff00]";
                        // ModsFromString turns the stored mods text into the form GetModsBonuses
                        // takes. The result is read at indices 0 to 7, so it must hold at least
                        // eight entries.
                        var modsBonuses = WeaponsModManager.instance.GetModsBonuses(ModsFromString(mods));

                        // Damage is the only mod bonus shown when negative. A positive value gets
                        // a "+" prefix and a negative one keeps its own minus, so 4 prints as +4
                        // and -2 prints as -2.
                        if (modsBonuses[0] != 0)
                        {
                            tooltip += ("\n" + (modsBonuses[0] > 0 ? "+" : string.Empty) + modsBonuses[0] + " to damage ");
                        }

                        // Indices 1 to 7 appear only when positive. A zero or a penalty at those
                        // positions produces no line.
                        if (modsBonuses[1] > 0)
                            tooltip += ("\n+" + modsBonuses[1] + " to accuracy ");

                        if (modsBonuses[2] > 0)
                            tooltip += ("\n+" + modsBonuses[2] + " to bullets fired ");

                        if (modsBonuses[3] > 0)
                            tooltip += ("\n+" + modsBonuses[3] + " to ammo capacity ");

                        // Index 4 is printed with a minus sign in front of a positive value, so a
                        // bonus of 1 reads "-1 to turns needed".
                        if (modsBonuses[4] > 0)
                            tooltip += ("\n-" + modsBonuses[4] + " to turns needed ");

                        if (modsBonuses[5] > 0)
                            tooltip += ("\n+" + modsBonuses[5] + " to health ");

                        if (modsBonuses[6] > 0)
                            tooltip += ("\n+" + modsBonuses[6] + " to speed ");

                        if (modsBonuses[7] > 0)
                            tooltip += ("\n+" + modsBonuses[7] + " to dodge ");

                        // Closes the green mod span and the italic span opened after the weapon
                        // name.
                        tooltip += "[-][/i]";
                        break;

                    case InvItemType.secondaryEquip:

                        // Secondary equipment replaces tooltip instead of appending to it, and uses no
                        // bold or italic markup. dataId has to index both the name table and the
                        // description table.
                        tooltip = equipmentNames[dataId].ToString();
                        tooltip += ("\n" + equipmentDescriptions[dataId]);
                        break;
                    default:
                        break;
                }
                // Ends the English branch. Every language reaches the single return at the bottom,
                // so no branch returns early.
                break;


            // The Russian branch keeps the same case order as English. Weapon names come from
            // rusName while armor still uses armor.name, and the set of printed lines differs in
            // places, so check each line before copying a change across.
            case "Russian":
                switch (type)
                {

                    case InvItemType.armor:

                        // Same GetArmor call as English, so the armor object and its quality are
                        // identical across languages. Only the wording differs.
                        var armor = Character.GetArmor(dataId, isHelmet, armorArchetype);

                        tooltip += (armor.name);
                        // As in English, a base armor of zero or less adds no Broня line.
                        if (armor.armorBase > 0)
                        {
                            tooltip += ("\nБроня: " + armor.armorBase);
                        }


                        // armor.id selects the effect text. Ids outside 3 to 8 match no case and
                        // add nothing.
                        switch (armor.id)
                        {
                            case 3:
                            case 4:
                                tooltip += ("\n[FFFF00]Редкий[-]");
                                break;

                            // Ids 5 to 8 each add one descriptive line, with any numbers written
                            // into the text rather than read from the armor.
                            case 5:
                                tooltip += ("\nГенерирует щит который поглощает 30 урона и восстанавливает 6 прочности каждый ход");
                                break;

                            case 6:
                                tooltip += ("\nМожет телепортировать солдата 1 раз за битву");
                                break;

                            case 7:
                                tooltip += ("\nРегенерирует 3 здоровья каждый ход");
                                break;

                            case 8:
                                tooltip += ("\nУвеличивает скорость передвижения 1 раз за бой");
                                break;
                        }

                        if (armor.speedBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.speedBonus + " скорость");
                        }

                        // The dodge, crit, accuracy and resource bonuses are printed only when
                        // positive, each on its own line.
                        if (armor.dodgeBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.dodgeBonus + " шанс уклонения");
                        }
                        if (armor.critBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.critBonus + " шанса крита");
                        }
                        if (armor.accuracyBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.accuracyBonus + " меткость");
                        }
                        if (armor.resourceBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.resourceBonus + " энергия/фокус/ярость");
                        }
                        tooltip += ("[/i]");

                        // The green tag wraps the single armor mod line chosen below, and it is
                        // emitted even when no mod code matches.
                        tooltip += "[00ff00]";
                        // As in English, mods must equal one code exactly. Anything else,
                        // including null, adds no line.
                        switch (mods)
                        {
                            //hp
                            case "15":
                                tooltip += ("\n+ Регенерации здоровья");

                                break;
                            //armor
                            case "16":
                                tooltip += ("\n+ 3 к броне");

                                break;
                            //resource
                            case "17":
                                tooltip += ("\n+ 50% регенерации энергии");

                                break;
                            //psi immune
                            case "18":
                                tooltip += ("\n+ пси-иммунитет");

                                break;
                            default:
                                break;
                        }
                        tooltip += "[-][/i]";

                        // bonus is set only by a matching archetype case. The yellow tag wraps
                        // that one line.
                        var bonus = 0;
                        tooltip += "[ffff00]";
                        // This switch has no default label, but archetype 0 or a value above 7
                        // simply matches nothing, leaving the yellow span empty, the same as in
                        // English.
                        switch (armorArchetype)
                        {
                            // Same scaling as English: quality 1 with archetype 1 gives 10 * 2 =
                            // 20 health.
                            case 1:
                                bonus = 10 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " к здоровью");
                            break;

                            case 2:
                                bonus = (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " к броне");
                            break;

                            case 3:
                                bonus = 4 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " к точности");
                            break;

                            case 4:
                                bonus = (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " к урону");
                            break;

                            // Dodge and crit use 2 per quality step here too, so quality 1 shows
                            // +4.
                            case 5:
                                bonus = 2 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " к уклонению");
                            break;

                            case 6:
                                bonus = 2 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " к крит. шансу");
                            break;

                            // Case 7 uses 10 per step, so quality 3 shows +40.
                            case 7:
                                bonus = 10 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " к ярости/фокусу/энергии");
                            break;
                        }
                        tooltip += "[-][/i]";
                        break;
                    // Russian weapon text uses the same weaponsData entry and the same damage
                    // formula as English.
                    case InvItemType.weapon:
                        // dataId must be a valid index or key in weaponsData, as in the English
                        // branch.
                        var weapon = Character.weaponsData[dataId];
                        // rusName supplies the localised weapon name. All numeric fields are
                        // shared with the other languages.
                        tooltip += weapon.rusName;
                        // Weapons 6 and 21 again skip the computed damage line and print their own
                        // in their cases.
                        if (weapon.id != 6 && weapon.id != 21)
                        {
                            // Same formula as English: basicDamage 10 with 2 projectiles shows 20
                            // (2 пули), and a count of 0 still multiplies by 1.
                            tooltip += ("\nУрон: " + (weapon.basicDamage * Mathf.Max(1, weapon.projectilesAmount)) + " (" + weapon.projectilesAmount + " пули)");
                        }
                        // Grouped labels share their body, so the Support, Shooter and Assault
                        // groupings must be kept in step with the other languages by hand.
                        switch (weapon.id)
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 14:
                                tooltip += ("\nПатроны: " + weapon.maxAmmo);
                                // The accuracy fraction is shown times 100, so 0.5 appears as 50%.
                                tooltip += ("\nТочность: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nПредпочитаемый класс: Поддержка (+5% точность)");
                                break;
                            case 3:
                            case 4:
                            case 9:
                            case 10:
                                tooltip += ("\nПатроны: " + weapon.maxAmmo);
                                tooltip += ("\nТочность: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nПредпочитаемый класс: Стрелок (+5% точность)");

                                break;
                            case 5:
                                tooltip += ("\nПатроны: " + weapon.maxAmmo);
                                tooltip += ("\nТочность: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nПредпочитаемый класс: Стрелок (+5% точность)");
                                break;
                            // Weapon 6 writes its damage into the text instead of reading
                            // basicDamage, then adds the Rare mark and area-damage text.
                            case 6:
                                tooltip += ("\nУрон: 60 (" + weapon.projectilesAmount + " пули)");
                                tooltip += ("\n[FFFF00]Редкий[-]");
                                tooltip += ("\nПатроны: " + weapon.maxAmmo);
                                tooltip += ("\nУрон по площади");
                                tooltip += ("\nТочность: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nПредпочитаемый класс: Стрелок (+5% точность)");
                                break;
                            // Weapon 21 writes its damage into the text the same way and has no
                            // Rare line.
                            case 21:
                                tooltip += ("\nУрон: 21 (" + weapon.projectilesAmount + " пули)");
                                tooltip += ("\nПатроны: " + weapon.maxAmmo);
                                tooltip += ("\nУрон по площади");
                                tooltip += ("\nТочность: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nПредпочитаемый класс: Стрелок (+5% точность)");
                                break;
                            // The Rare mark comes first, and its [-] closes only that coloured
                            // span.
                            case 18:
                                tooltip += ("\n[FFFF00]Редкий[-]");
                                tooltip += ("\nПатроны: " + weapon.maxAmmo);
                                tooltip += ("\nПритягивает врагов. Урон по площади.");
                                tooltip += ("\nТочность: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nПредпочитаемый класс: Стрелок (+5% точность)");
                                break;
                            case 7:
                            case 8:
                            case 15:
                                tooltip += ("\nПатроны: " + weapon.maxAmmo);
                                tooltip += ("\nТочность: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nПредпочитаемый класс: Штурмовик (+5% точность)");
                                break;
                            // Weapons 16, 17 and 19 follow ammo, accuracy and class with one
                            // effect line.
                            case 16:
                                tooltip += ("\n[FFFF00]Редкий[-]");
                                tooltip += ("\nПатроны: " + weapon.maxAmmo);
                                tooltip += ("\nТочность: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nПредпочитаемый класс: Стрелок (+5% точность)");
                                tooltip += ("\nПробивает через нескольких врагов и стены");
                                break;
                            case 17:
                                tooltip += ("\n[FFFF00]Редкий[-]");
                                tooltip += ("\nПатроны: " + weapon.maxAmmo);
                                tooltip += ("\nТочность: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nПредпочитаемый класс: Поддержка (+5% точность)");
                                tooltip += ("\nВосстанавливает 10 энергии за выстрел");
                                break;
                            case 19:
                                tooltip += ("\n[FFFF00]Редкий[-]");
                                tooltip += ("\nПатроны: " + weapon.maxAmmo);
                                tooltip += ("\nТочность: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nПредпочитаемый класс: Штурмовик (+5% точность)");
                                tooltip += ("\nМожет поджечь землю под целью");
                                break;
                            // Weapon 23 shows ammo and accuracy with no class line, then its
                            // launcher text.
                            case 23:
                                tooltip += ("\nПатроны: " + weapon.maxAmmo);
                                tooltip += ("\nТочность: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nОборудован подствольным гранатометом");
                                break;
                            // Weapon 24 lists only its burn effect after the damage line.
                            case 24:
                                tooltip += ("\nПоджигает всех врагов в радиусе поражения");
                                break;
                            // Ids without a case in this branch, which here include 12 and 13, get
                            // only ammo and accuracy.
                            default:
                                tooltip += ("\nПатроны: " + weapon.maxAmmo);
                                tooltip += ("\nТочность: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                break;

                        }

                        // Opens the green span for the mod bonus lines.
                        tooltip += "[00ff00]";
                        // Same bonus lookup as English. The returned array must have at least
                        // eight entries because indices 0 to 7 are read.
                        var modsBonuses = WeaponsModManager.instance.GetModsBonuses(ModsFromString(mods));


                        // In this branch every index, damage included, is printed only when its
                        // value is positive.
                        if (modsBonuses[0] > 0)
                            tooltip += ("\n+" + modsBonuses[0] + " к урону ");

                        if (modsBonuses[1] > 0)
                            tooltip += ("\n+" + modsBonuses[1] + " к точности ");

                        if (modsBonuses[2] > 0)
                            tooltip += ("\n+" + modsBonuses[2] + " к пулям ");

                        if (modsBonuses[3] > 0)
                            tooltip += ("\n+" + modsBonuses[3] + " к боезапасу ");

                        // Index 4 gets a leading minus on a positive value, so 2 reads as -2.
                        if (modsBonuses[4] > 0)
                            tooltip += ("\n-" + modsBonuses[4] + " к ходам для выстрела ");

                        if (modsBonuses[5] > 0)
                            tooltip += ("\n+" + modsBonuses[5] + " к здоровью ");

                        if (modsBonuses[6] > 0)
                            tooltip += ("\n+" + modsBonuses[6] + " к скорости ");

                        if (modsBonuses[7] > 0)
                            tooltip += ("\n+" + modsBonuses[7] + " к уклонению ");

                        // The [-] ends the green span.
                        tooltip += "[-]";
                        break;

                    // Secondary equipment uses the Russian tables with the same dataId, which must
                    // be valid in both of them.
                    case InvItemType.secondaryEquip:

                        tooltip = equipmentNamesRus[dataId].ToString();
                        tooltip += ("\n" + equipmentDescriptionsRus[dataId]);
                        break;
                    default:
                        break;
                }
                // Ends the Russian branch. Control goes on to the shared return.
                break;


            // The French branch mirrors the English structure, including the isHelmet check on the
            // Rare mark and both speed signs. Weapon names come from frenchName and armor names
            // from armor.name.
            case "French":
                switch (type)
                {

                    case InvItemType.armor:

                        // Same GetArmor call as the other languages, so only the wording changes.
                        var armor = Character.GetArmor(dataId, isHelmet, armorArchetype);

                        // A bold name, then a newline and an opening italic tag, as in English.
                        tooltip += "[b]";
                        tooltip += armor.name;
                        tooltip += "[/b]\n[i]";
                        // No Armure line when armorBase is zero or less.
                        if (armor.armorBase > 0)
                        {
                            tooltip += ("\nArmure: " + armor.armorBase);
                        }


                        // Ids 3 to 8 have cases. Any other armor id adds no effect line.
                        switch (armor.id)
                        {
                            case 3:
                            case 4:
                                // Ids 3 and 4 are marked Rare only when isHelmet is false.
                                if (!isHelmet)
                                    tooltip += ("\n[FFFF00]Rare[-]");

                                break;

                            case 5:
                                tooltip += ("\nGénère un bouclier qui absorbe 30 dégâts et restaure 6 points chaque tour");

                                break;

                            case 6:
                                tooltip += ("\npeut se téléporter");

                                break;

                            case 7:
                                tooltip += ("\nRégénération de Santé");

                                break;

                            case 8:
                                tooltip += ("\npeut augmenter la vitesse de déplacementattle");

                                break;
                        }

                        // Both signs of speed are handled. A negative value prints with its own
                        // minus, for example -1 as "\n -1 vitesse".
                        if (armor.speedBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.speedBonus + " vitesse");

                        }

                        if (armor.speedBonus < 0)
                        {
                            tooltip += ("\n " + armor.speedBonus + " vitesse");

                        }

                        // The other stat bonuses appear only when positive.
                        if (armor.dodgeBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.dodgeBonus + " esquiver la chance");

                        }
                        if (armor.critBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.critBonus + " chance critique");

                        }
                        if (armor.accuracyBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.accuracyBonus + " précision");

                        }
                        if (armor.resourceBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.resourceBonus + " énergie");

                        }
                        // Closes the italic stat span before the mod and archetype lines.
                        tooltip += ("[/i]");

                        // The green span for the armor mod is opened whether or not a code
                        // matches.
                        tooltip += "[00ff00]";
                        // Only an exact single code adds a line. Combined or null values add
                        // nothing.
                        switch (mods)
                        {
                            //hp
                            case "15":
                                tooltip += ("\n+ Régénération de Santé");

                                break;
                            //armor
                            case "16":
                                tooltip += ("\n+ 3 armure");

                                break;
                            //resource
                            case "17":
                                tooltip += ("\n+ 50% régénération d'énergie");

                                break;
                            //psi immune
                            case "18":
                                tooltip += ("\n+ immunité psionique");

                                break;
                            default:
                                break;
                        }
                        tooltip += "[-][/i]";

                        // bonus stays 0 unless an archetype case matches.
                        var bonus = 0;
                        tooltip += "[ffff00]";
                        // Each archetype scales with quality + 1. With quality 0, cases 1 and 7
                        // give +10, case 3 gives +4, cases 5 and 6 give +2, and cases 2 and 4 give
                        // +1.
                        switch (armorArchetype)
                        {
                            case 1:
                                bonus = 10 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " à la santé");
                                break;
                            case 2:
                                bonus = (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " à l'armure");
                                break;
                            case 3:
                                bonus = 4 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " à la précision");
                                break;
                            case 4:
                                bonus = (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " aux dégâts");
                                break;
                            case 5:
                                bonus = 2 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " à esquiver");
                                break;
                            case 6:
                                bonus = 2 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " chance critique");
                                break;
                            case 7:
                                bonus = 10 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " à l'énergie");
                                break;
                            default:
                                break;
                        }
                        // Closes the yellow archetype span, which is empty for archetype 0.
                        tooltip += "[-][/i]";
                        break;
                    case InvItemType.weapon:
                        // Same weaponsData lookup. dataId must be valid there.
                        var weapon = Character.weaponsData[dataId];
                        tooltip += "[b]";
                        // frenchName supplies the localised weapon name.
                        tooltip += weapon.frenchName;
                        tooltip += "[/b]\n[i]";
                        // Weapons 6 and 21 again skip the computed damage line.
                        if (weapon.id != 6 && weapon.id != 21)
                        {
                            // Per-bullet damage times Mathf.Max(1, projectilesAmount). For
                            // example, 8 damage with 4 bullets shows 32.
                            tooltip += ("\nDommage: " + (weapon.basicDamage * Mathf.Max(1, weapon.projectilesAmount)) + " (" + weapon.projectilesAmount + " balles)");
                        }
                        // The grouping of ids and class lines matches the English branch,
                        // including cases 12 and 13.
                        switch (weapon.id)
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 14:
                                tooltip += ("\nMunitions: " + weapon.maxAmmo);
                                tooltip += ("\nPrécision: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nClasse Préférée: Support (+5% précision)");
                                break;
                            case 3:
                            case 4:
                            case 9:
                            case 10:
                                tooltip += ("\nMunitions: " + weapon.maxAmmo);
                                tooltip += ("\nPrécisiony: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nClasse Préférée: Tireur (+5% précision)");

                                break;
                            case 5:
                                tooltip += ("\nMunitions: " + weapon.maxAmmo);
                                tooltip += ("\nPrécision: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nClasse Préférée: Tireur (+5% précision)");
                                break;
                            // Weapon 6 writes its damage into the text instead of reading
                            // basicDamage.
                            case 6:
                                tooltip += ("\nDommage: 58 (" + weapon.projectilesAmount + " bullets)");
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nMunitions: " + weapon.maxAmmo);
                                tooltip += ("\nDégâts de zone explosifs");
                                tooltip += ("\nPrécision: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nClasse Préférée: Tireur (+5% précision)");
                                break;
                            // Weapon 21 writes its damage into the text the same way and lists
                            // Assaut as its class.
                            case 21:
                                tooltip += ("\nDommage: 21 (" + weapon.projectilesAmount + " bullets)");
                                tooltip += ("\nMunitions: " + weapon.maxAmmo);
                                tooltip += ("\nDégâts de zone explosifs");
                                tooltip += ("\nPrécision: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nClasse Préférée: Assaut (+5% précision)");
                                break;
                            // Weapon 12 shows no class line, only its freeze effect after
                            // accuracy.
                            case 12:
                                tooltip += ("\nMunitions: " + weapon.maxAmmo);
                                tooltip += ("\nPrécision: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nGèle et ralentit l’ennemi");
                                break;
                            case 18:
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nMunitions: " + weapon.maxAmmo);
                                tooltip += ("\nAttire les ennemis. Dégâts de zone explosifs");
                                tooltip += ("\nPrécision: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nClasse Préférée: Tireur (+5% précision)");
                                break;
                            case 7:
                            case 8:
                            case 15:
                                tooltip += ("\nMunitions: " + weapon.maxAmmo);
                                tooltip += ("\nPrécision: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nClasse Préférée: Assaut (+5% précision)");
                                break;
                            // The Rare mark comes first. Its [-] closes only that yellow span.
                            case 16:
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nMunitions: " + weapon.maxAmmo);
                                tooltip += ("\nPrécision: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nClasse Préférée: Tireur (+5% précision)");
                                tooltip += ("\nTransperce de multiples cibles et murs");
                                break;
                            case 17:
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nMunitions: " + weapon.maxAmmo);
                                tooltip += ("\nPrécision: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nClasse Préférée: Support (+5% précision)");
                                tooltip += ("\nrestaure l'énergie");
                                break;
                            case 19:
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nMunitions: " + weapon.maxAmmo);
                                tooltip += ("\nPrécision: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nClasse Préférée: Assaut (+5% précision)");
                                tooltip += ("\nPeut brûler le sol près de la cible");
                                break;
                            case 23:
                                tooltip += ("\nMunitions: " + weapon.maxAmmo);
                                tooltip += ("\nPrécision: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nÉquipé d’un lance-grenades sous le canon");
                                break;
                            // Weapon 24 lists only its effect, with no ammo or accuracy.
                            case 24:
                                tooltip += ("\nBrûle tous les ennemis à portée");
                                break;
                            // Weapon 13 is shown as Rare and melee, with no ammo or accuracy.
                            case 13:
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nArme de Mêlée");
                                break;
                            // Any unlisted id gets only ammo and accuracy.
                            default:

                                tooltip += ("\nMunitions: " + weapon.maxAmmo);
                                tooltip += ("\nPrécision: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                break;
                        }

                        tooltip += "[00ff00]";
                        // Same bonus array as the other languages, read at indices 0 to 7.
                        var modsBonuses = WeaponsModManager.instance.GetModsBonuses(ModsFromString(mods));


                        // A positive damage bonus gets "+" and a negative one keeps its minus, so
                        // -3 prints as -3.
                        if (modsBonuses[0] != 0)
                        {
                            tooltip += ("\n" + (modsBonuses[0] > 0 ? "+" : string.Empty) + modsBonuses[0] + " aux dégâts");
                        }

                        // Indices 1 to 7 are printed only when positive.
                        if (modsBonuses[1] > 0)
                            tooltip += ("\n+" + modsBonuses[1] + " à la précision ");

                        if (modsBonuses[2] > 0)
                            tooltip += ("\n+" + modsBonuses[2] + " aux balles tirées");

                        if (modsBonuses[3] > 0)
                            tooltip += ("\n+" + modsBonuses[3] + " à la capacité en munitions");

                        // Index 4 is shown as a minus in front of a positive value.
                        if (modsBonuses[4] > 0)
                            tooltip += ("\n-" + modsBonuses[4] + " par tours nécessaires ");

                        if (modsBonuses[5] > 0)
                            tooltip += ("\n+" + modsBonuses[5] + " à la santé");

                        if (modsBonuses[6] > 0)
                            tooltip += ("\n+" + modsBonuses[6] + " à la vitesse");

                        if (modsBonuses[7] > 0)
                            tooltip += ("\n+" + modsBonuses[7] + " à esquiver");

                        // Closes the green span and the italic span from the header.
                        tooltip += "[-][/i]";
                        break;

                    case InvItemType.secondaryEquip:

                        // French names and descriptions come from the Fr tables, indexed by the
                        // same dataId.
                        tooltip = equipmentNamesFr[dataId].ToString();
                        tooltip += ("\n" + equipmentDescriptionsFr[dataId]);
                        break;
                    default:
                        break;
                }
                // Ends the French branch.
                break;

            // The German branch follows the French and English layout, with germanName for weapons
            // and armor.name for armor.
            case "German":
                switch (type)
                {

                    case InvItemType.armor:

                        // Same armor lookup as the other branches.
                        var armor = Character.GetArmor(dataId, isHelmet, armorArchetype);

                        tooltip += "[b]";
                        tooltip += armor.name;
                        tooltip += "[/b]\n[i]";
                        // No Rüstung line when armorBase is zero or less.
                        if (armor.armorBase > 0)
                        {
                            tooltip += ("\nRüstung: " + armor.armorBase);
                        }


                        // Ids 3 to 8 have cases. Any other armor id adds nothing.
                        switch (armor.id)
                        {
                            case 3:
                            case 4:
                                // The Rare mark is added only when isHelmet is false.
                                if (!isHelmet)
                                    tooltip += ("\n[FFFF00]Selten[-]");

                                break;

                            case 5:
                                tooltip += ("\nErzeugt ein Schild, welches 30 Schadenspunkte absorbiert und 6 Punkte pro Runde wiederherstellt");

                                break;

                            case 6:
                                tooltip += ("\nteleportieren");

                                break;

                            case 7:
                                tooltip += ("\nstellt die Gesundheit wieder her");

                                break;

                            case 8:
                                tooltip += ("\nBewegungsgeschwindigkeit erhöhen");

                                break;
                        }

                        // A positive speed gets "+ " and a negative one keeps its own minus, so
                        // both directions are shown.
                        if (armor.speedBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.speedBonus + " zu Bewegungsradius");

                        }

                        if (armor.speedBonus < 0)
                        {
                            tooltip += ("\n " + armor.speedBonus + " zu Bewegungsradius");

                        }

                        // Dodge, crit, accuracy and resource bonuses appear only when positive.
                        if (armor.dodgeBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.dodgeBonus + " um der Geschwindigkeit auszuweichen");

                        }
                        if (armor.critBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.critBonus + " auf kritische Trefferchance");

                        }
                        if (armor.accuracyBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.accuracyBonus + " auf Genauigkeit");

                        }
                        if (armor.resourceBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.resourceBonus + " auf Energiepunkte");

                        }
                        // Closes the italic stat span.
                        tooltip += ("[/i]");

                        tooltip += "[00ff00]";
                        // Only an exact single code adds a line, inside a green span that is
                        // opened either way.
                        switch (mods)
                        {
                            //hp
                            case "15":
                                tooltip += ("\n+ Gesundheitspack");

                                break;
                            //armor
                            case "16":
                                tooltip += ("\n+ 3 zur Rüstung");

                                break;
                            //resource
                            case "17":
                                tooltip += ("\n+ 50% Energiepunkte Regeneration");

                                break;
                            //psi immune
                            case "18":
                                tooltip += ("\n+ psionische Immunität");

                                break;
                            default:
                                break;
                        }
                        tooltip += "[-][/i]";

                        // bonus is set only by a matching archetype.
                        var bonus = 0;
                        tooltip += "[ffff00]";
                        // Same scaling as the other branches. With quality 4, case 1 gives 10 * 5
                        // = 50 health and case 3 gives 4 * 5 = 20.
                        switch (armorArchetype)
                        {
                            case 1:
                                bonus = 10 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " zur Gesundheit");
                                break;
                            case 2:
                                bonus = (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " zur Rüstung");
                                break;
                            case 3:
                                bonus = 4 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " auf Genauigkeit");
                                break;
                            case 4:
                                bonus = (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " zu Schaden");
                                break;
                            case 5:
                                bonus = 2 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " ausweichen");
                                break;
                            case 6:
                                bonus = 2 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " auf kritische Trefferchance");
                                break;
                            case 7:
                                bonus = 10 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " auf Energiepunkte");
                                break;
                            default:
                                break;
                        }
                        // Closes the yellow span.
                        tooltip += "[-][/i]";
                        break;
                    case InvItemType.weapon:
                        // dataId must be a valid index or key into weaponsData.
                        var weapon = Character.weaponsData[dataId];
                        tooltip += "[b]";
                        // germanName supplies the localised weapon name.
                        tooltip += weapon.germanName;
                        tooltip += "[/b]\n[i]";
                        // Weapons 6 and 21 skip the computed damage line.
                        if (weapon.id != 6 && weapon.id != 21)
                        {
                            // Damage is basicDamage times Mathf.Max(1, projectilesAmount), shown
                            // with the raw bullet count.
                            tooltip += ("\nSchaden: " + (weapon.basicDamage * Mathf.Max(1, weapon.projectilesAmount)) + " (" + weapon.projectilesAmount + " Kugeln)");
                        }
                        // The id groups and class lines match the English grouping, including
                        // separate cases 12 and 13.
                        switch (weapon.id)
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 14:
                                tooltip += ("\nMunition: " + weapon.maxAmmo);
                                tooltip += ("\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nBevorzugte Klasse: Unterstützer (+5% genauigkeit)");
                                break;
                            case 3:
                            case 4:
                            case 9:
                            case 10:
                                tooltip += ("\nMunition: " + weapon.maxAmmo);
                                tooltip += ("\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nBevorzugte Klasse: Schütze (+5% genauigkeit)");

                                break;
                            case 5:
                                tooltip += ("\nMunition: " + weapon.maxAmmo);
                                tooltip += ("\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nBevorzugte Klasse: Schütze (+5% genauigkeit)");
                                break;
                            // Weapon 6 writes its figure into the text and adds the Rare mark.
                            case 6:
                                tooltip += ("\nMunition: 58 (" + weapon.projectilesAmount + " bullets)");
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nAmmo: " + weapon.maxAmmo);
                                tooltip += ("\nExplosionsgefährdeter Bereich");
                                tooltip += ("\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nBevorzugte Klasse: Schütze (+5% genauigkeit)");
                                break;
                            // Weapon 21 writes its figure into the text and lists Eroberer as its
                            // class.
                            case 21:
                                tooltip += ("\nDamage: 21 (" + weapon.projectilesAmount + " bullets)");
                                tooltip += ("\nMunition: " + weapon.maxAmmo);
                                tooltip += ("\nExplosionsgefährdeter Bereich");
                                tooltip += ("\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nBevorzugte Klasse: Eroberer (+5% genauigkeit)");
                                break;
                            // Weapon 12 shows no class line.
                            case 12:
                                tooltip += ("\nMunition: " + weapon.maxAmmo);
                                tooltip += ("\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nFriert ein und verlangsamt den Gegner");
                                break;
                            case 18:
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nMunition: " + weapon.maxAmmo);
                                tooltip += ("\nZieht Gegner an. Explosionsgefährdeter Bereich");
                                tooltip += ("\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nBevorzugte Klasse: Schütze (+5% genauigkeit)");
                                break;
                            case 7:
                            case 8:
                            case 15:
                                tooltip += ("\nMunition: " + weapon.maxAmmo);
                                tooltip += ("\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nBevorzugte Klasse: Eroberer (+5% genauigkeit)");
                                break;
                            // Weapons 16, 17 and 19 put the Rare mark first and an effect line
                            // last.
                            case 16:
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nMunition: " + weapon.maxAmmo);
                                tooltip += ("\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nBevorzugte Klasse: Schütze (+5% genauigkeit)");
                                tooltip += ("\nDurchdringt mehrere Ziele und Wände");
                                break;
                            case 17:
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nMunition: " + weapon.maxAmmo);
                                tooltip += ("\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nBevorzugte Klasse: Unterstützer (+5% genauigkeit)");
                                tooltip += ("\nRestores 10 rage/energy/focus per hit");
                                break;
                            case 19:
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nMunition: " + weapon.maxAmmo);
                                tooltip += ("\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nBevorzugte Klasse: Eroberer (+5% genauigkeit)");
                                tooltip += ("\nKann den Boden in der Nähe des Ziels verbrennen");
                                break;
                            case 23:
                                tooltip += ("\nMunition: " + weapon.maxAmmo);
                                tooltip += ("\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nAusgestattet mit laufgestütztem Granatwerfer");
                                break;
                            // Weapon 24 lists only its effect.
                            case 24:
                                tooltip += ("\nVerbrennt alle Feinde in Reichweite");
                                break;
                            // Weapon 13 shows Rare and melee with no ammo or accuracy.
                            case 13:
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nNahkampfwaffe");
                                break;
                            // Unlisted ids get only ammo and accuracy.
                            default:

                                tooltip += ("\nMunition: " + weapon.maxAmmo);
                                tooltip += ("\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                break;
                        }

                        tooltip += "[00ff00]";
                        // Same bonus lookup, and it needs at least eight entries.
                        var modsBonuses = WeaponsModManager.instance.GetModsBonuses(ModsFromString(mods));


                        // A nonzero damage bonus is printed with its sign.
                        if (modsBonuses[0] != 0)
                        {
                            tooltip += ("\n" + (modsBonuses[0] > 0 ? "+" : string.Empty) + modsBonuses[0] + " to damage ");
                        }

                        // The other bonuses are printed only when positive.
                        if (modsBonuses[1] > 0)
                            tooltip += ("\n+" + modsBonuses[1] + " to accuracy ");

                        if (modsBonuses[2] > 0)
                            tooltip += ("\n+" + modsBonuses[2] + " to bullets fired ");

                        if (modsBonuses[3] > 0)
                            tooltip += ("\n+" + modsBonuses[3] + " to ammo capacity ");

                        if (modsBonuses[4] > 0)
                            tooltip += ("\n-" + modsBonuses[4] + " to turns needed ");

                        if (modsBonuses[5] > 0)
                            tooltip += ("\n+" + modsBonuses[5] + " to health ");

                        if (modsBonuses[6] > 0)
                            tooltip += ("\n+" + modsBonuses[6] + " to speed ");

                        if (modsBonuses[7] > 0)
                            tooltip += ("\n+" + modsBonuses[7] + " to dodge ");

                        // Closes the green span and the header's italic span.
                        tooltip += "[-][/i]";
                        break;

                    case InvItemType.secondaryEquip:

                        // German names and descriptions come from the Ger tables with the same
                        // dataId.
                        tooltip = equipmentNamesGer[dataId].ToString();
                        tooltip += ("\n" + equipmentDescriptionsGer[dataId]);
                        break;
                    default:
                        break;
                }
                // Ends the German branch.
                break;


            // The Chinese branch uses weapon.name for weapons, and its weapon text prints the
            // computed damage line for every weapon.
            case "Chinese":
                switch (type)
                {

                    case InvItemType.armor:

                        // Same armor lookup as the other branches.
                        var armor = Character.GetArmor(dataId, isHelmet, armorArchetype);

                        tooltip += "[b]";
                        tooltip += armor.name;
                        tooltip += "[/b]\n[i]";
                        // No armor line when armorBase is zero or less.
                        if (armor.armorBase > 0)
                        {
                            tooltip += ("\n盔甲: " + armor.armorBase);
                        }


                        // This armor switch has an explicit default that adds nothing for ids
                        // outside 3 to 8.
                        switch (armor.id)
                        {
                            case 3:
                            case 4:
                                tooltip += ("\n[FFFF00]罕见[-]");
                                break;

                            case 5:
                                tooltip += ("\n产生的盾牌可以吸收30点伤害并且每回合可以恢复6点生命");
                                break;

                            case 6:
                                tooltip += ("\n瞬移");
                                break;

                            case 7:
                                tooltip += ("\n再生");
                                break;

                            case 8:
                                tooltip += ("\n促进");
                                break;

                            default:
                                break;
                        }

                        // Both signs of speed are shown, with a negative value keeping its minus.
                        if (armor.speedBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.speedBonus + " 速度");

                        }

                        if (armor.speedBonus < 0)
                        {
                            tooltip += ("\n " + armor.speedBonus + " 速度");

                        }

                        // Dodge, crit, accuracy and resource bonuses are printed only when
                        // positive.
                        if (armor.dodgeBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.dodgeBonus + " 躲闪机会");

                        }
                        if (armor.critBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.critBonus + " 关键机会");

                        }
                        if (armor.accuracyBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.accuracyBonus + " 准确性");

                        }
                        if (armor.resourceBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.resourceBonus + " 愤怒/能源/焦点");

                        }
                        // Closes the italic stat span.
                        tooltip += ("[/i]");

                        tooltip += "[00ff00]";
                        // Only an exact single mod code adds a line.
                        switch (mods)
                        {
                            //hp
                            case "15":
                                tooltip += ("\n+ 健康再生");

                                break;
                            //armor
                            case "16":
                                tooltip += ("\n+ 3 盔甲");

                                break;
                            //resource
                            case "17":
                                tooltip += ("\n+ 50% 能量再生");

                                break;
                            //psi immune
                            case "18":
                                tooltip += ("\n+ 灵能免疫力");

                                break;
                            default:
                                break;
                        }
                        tooltip += "[-][/i]";

                        var bonus = 0;
                        tooltip += "[ffff00]";
                        // Same scaling as the other branches. Quality 1 with case 6 gives 2 * 2 =
                        // 4.
                        switch (armorArchetype)
                        {
                            case 1:
                                bonus = 10 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " 健康点");
                                break;
                            case 2:
                                bonus = (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " 盔甲");
                                break;
                            case 3:
                                bonus = 4 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " 准确性");
                                break;
                            case 4:
                                bonus = (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " 损伤");
                                break;
                            case 5:
                                bonus = 2 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " 躲闪机会");
                                break;
                            case 6:
                                bonus = 2 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " 关键机会");
                                break;
                            case 7:
                                bonus = 10 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " 愤怒/能源/焦点");
                                break;
                            default:
                                break;
                        }
                        // Closes the yellow span.
                        tooltip += "[-][/i]";
                        break;
                    case InvItemType.weapon:
                        // dataId must be a valid index or key into weaponsData.
                        var weapon = Character.weaponsData[dataId];
                        tooltip += "[b]";
                        tooltip += weapon.name;
                        tooltip += "[/b]\n[i]";
                        // This line is not guarded by the weapon id, so weapons 6 and 21 also show
                        // basicDamage times Mathf.Max(1, projectilesAmount).
                        tooltip += ("\n损伤: " + (weapon.basicDamage * Mathf.Max(1, weapon.projectilesAmount)) + " (" + weapon.projectilesAmount + " 子弹)");

                        // The id grouping matches English, including cases 12 and 13.
                        switch (weapon.id)
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 14:
                                tooltip += ("\n弹药: " + weapon.maxAmmo);
                                tooltip += ("\n准确性: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\n首选类型: 支持 (+5% 准确性)");
                                break;
                            case 3:
                            case 4:
                            case 9:
                            case 10:
                                tooltip += ("\n弹药: " + weapon.maxAmmo);
                                tooltip += ("\n准确性: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\n首选类型: 射手 (+5% 准确性)");

                                break;
                            case 5:
                                tooltip += ("\n弹药: " + weapon.maxAmmo);
                                tooltip += ("\n准确性: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\n首选类型: 射手 (+5% 准确性)");
                                break;
                            // Weapon 6 adds the Rare mark and area-damage text. Its damage comes
                            // only from the computed line above.
                            case 6:
                                tooltip += ("\n[FFFF00]罕见[-]");
                                tooltip += ("\n爆炸区域受损");
                                tooltip += ("\n弹药: " + weapon.maxAmmo);
                                tooltip += ("\n准确性: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\n首选类型: 射手 (+5% 准确性)");
                                break;
                            // Weapon 21 adds only area-damage text and its class line.
                            case 21:
                                tooltip += ("\n爆炸区域受损");
                                tooltip += ("\n弹药: " + weapon.maxAmmo);
                                tooltip += ("\n准确性: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\n首选类型: 突击 (+5% 准确性)");
                                break;
                            case 12:
                                tooltip += ("\n弹药: " + weapon.maxAmmo);
                                tooltip += ("\n准确性: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\n冻结并减缓敌人的速度");
                                break;
                            // Here the effect line comes after accuracy and before the class line.
                            case 18:
                                tooltip += ("\n[FFFF00]罕见[-]");
                                tooltip += ("\n弹药: " + weapon.maxAmmo);
                                tooltip += ("\n准确性: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\n将敌人拉向爆炸区域受损");
                                tooltip += ("\n首选类型: 射手 (+5% 准确性)");
                                break;
                            case 7:
                            case 8:
                            case 15:
                                tooltip += ("\n弹药: " + weapon.maxAmmo);
                                tooltip += ("\n准确性: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\n首选类型: 突击 (+5% 准确性)");
                                break;
                            case 16:
                                tooltip += ("\n[FFFF00]罕见[-]");
                                tooltip += ("\n弹药: " + weapon.maxAmmo);
                                tooltip += ("\n准确性: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\n首选类型: 射手 (+5% 准确性)");
                                tooltip += ("\n穿过多个目标和墙壁");
                                break;
                            case 17:
                                tooltip += ("\n[FFFF00]罕见[-]");
                                tooltip += ("\n弹药: " + weapon.maxAmmo);
                                tooltip += ("\n准确性: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\n首选类型: 支持 (+5% 准确性)");
                                tooltip += ("\n恢复能量");
                                break;
                            case 19:
                                tooltip += ("\n[FFFF00]罕见[-]");
                                tooltip += ("\n弹药: " + weapon.maxAmmo);
                                tooltip += ("\n准确性: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\n首选类型: 突击 (+5% 准确性)");
                                tooltip += ("\n可燃烧目标附近的地面");
                                break;
                            case 23:
                                tooltip += ("\n弹药: " + weapon.maxAmmo);
                                tooltip += ("\n准确性: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\n配备分桶榴弹发射器");
                                break;
                            // Weapon 24 lists only its effect.
                            case 24:
                                tooltip += ("\n烧毁范围内的所有敌人");
                                break;
                            // Weapon 13 shows Rare and melee only.
                            case 13:
                                tooltip += ("\n[FFFF00]罕见[-]");
                                tooltip += ("\n近战武器");
                                break;
                            // Unlisted ids get only ammo and accuracy.
                            default:
                                tooltip += ("\n弹药: " + weapon.maxAmmo);
                                tooltip += ("\n准确性: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                break;

                        }

                        tooltip += "[00ff00]";
                        // Same bonus lookup, and indices 0 to 7 must exist.
                        var modsBonuses = WeaponsModManager.instance.GetModsBonuses(ModsFromString(mods));


                        // A nonzero damage bonus is shown with its sign.
                        if (modsBonuses[0] != 0)
                        {
                            tooltip += ("\n" + (modsBonuses[0] > 0 ? "+" : string.Empty) + modsBonuses[0] + " 损伤 ");
                        }

                        if (modsBonuses[1] > 0)
                            tooltip += ("\n+" + modsBonuses[1] + " 准确性 ");

                        if (modsBonuses[2] > 0)
                            tooltip += ("\n+" + modsBonuses[2] + " 子弹 ");

                        if (modsBonuses[3] > 0)
                            tooltip += ("\n+" + modsBonuses[3] + " 弹药 ");

                        // Index 4 prints a minus before a positive value.
                        if (modsBonuses[4] > 0)
                            tooltip += ("\n-" + modsBonuses[4] + " 圈");

                        if (modsBonuses[5] > 0)
                            tooltip += ("\n+" + modsBonuses[5] + " 健康 ");

                        if (modsBonuses[6] > 0)
                            tooltip += ("\n+" + modsBonuses[6] + " 速度 ");

                        if (modsBonuses[7] > 0)
                            tooltip += ("\n+" + modsBonuses[7] + " 躲闪机会 ");

                        // Closes the green span and the header's italic span.
                        tooltip += "[-][/i]";
                        break;

                    case InvItemType.secondaryEquip:

                        // The name comes from the CN table, indexed by dataId.
                        tooltip = equipmentNamesCN[dataId].ToString();
                        tooltip += ("\n" + equipmentDescriptions[dataId]);
                        break;
                    default:
                        break;
                }
                // Ends the Chinese branch.
                break;


            // The Spanish branch uses weapon.name for weapons and prints no preferred-class lines
            // for any weapon.
            case "Spanish":
                switch (type)
                {

                    case InvItemType.armor:

                        // Same armor lookup as the other branches.
                        var armor = Character.GetArmor(dataId, isHelmet, armorArchetype);

                        tooltip += "[b]";
                        tooltip += armor.name;
                        tooltip += "[/b]\n[i]";
                        // No Armadura line when armorBase is zero or less.
                        if (armor.armorBase > 0)
                        {
                            tooltip += ("\nArmadura: " + armor.armorBase);
                        }


                        switch (armor.id)
                        {
                            case 3:
                            case 4:
                                // The Rare mark is added only when isHelmet is false.
                                if (!isHelmet)
                                    tooltip += ("\n[FFFF00]Rare[-]");

                                break;

                            case 5:
                                tooltip += ("\nCrea un escudo que absorbe 30 de daño y restaura 6 puntos cada turno");

                                break;

                            case 6:
                                tooltip += ("\npuede teletransportarse soldado");

                                break;

                            case 7:
                                tooltip += ("\nregenera la salud");

                                break;

                            case 8:
                                tooltip += ("\npuede aumentar el movimiento");

                                break;
                        }

                        // Both signs of speed are shown.
                        if (armor.speedBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.speedBonus + " velocidad");

                        }

                        if (armor.speedBonus < 0)
                        {
                            tooltip += ("\n " + armor.speedBonus + " velocidad");

                        }

                        // The other stat bonuses are printed only when positive.
                        if (armor.dodgeBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.dodgeBonus + " esquivar oportunidad");

                        }
                        if (armor.critBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.critBonus + " oportunidad crítica");

                        }
                        if (armor.accuracyBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.accuracyBonus + " exactitud");

                        }
                        if (armor.resourceBonus > 0)
                        {
                            tooltip += ("\n+ " + armor.resourceBonus + " energía");

                        }
                        tooltip += ("[/i]");

                        tooltip += "[00ff00]";
                        // Only an exact single mod code adds a line.
                        switch (mods)
                        {
                            //hp
                            case "15":
                                tooltip += ("\n+ Health regeneration");

                                break;
                            //armor
                            case "16":
                                tooltip += ("\n+ 3 to armor");

                                break;
                            //resource
                            case "17":
                                tooltip += ("\n+ 50% energy regeneration");

                                break;
                            //psi immune
                            case "18":
                                tooltip += ("\n+ psionic immunity");

                                break;
                            default:
                                break;
                        }
                        tooltip += "[-][/i]";

                        var bonus = 0;
                        tooltip += "[ffff00]";
                        // Same scaling as the other branches. Quality 2 with case 2 gives +3.
                        switch (armorArchetype)
                        {
                            case 1:
                                bonus = 10 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " a la salud");
                                break;
                            case 2:
                                bonus = (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " a la armadura");
                                break;
                            case 3:
                                bonus = 4 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " a precisión");
                                break;
                            case 4:
                                bonus = (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " al daño");
                                break;
                            case 5:
                                bonus = 2 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " para esquivar");
                                break;
                            case 6:
                                bonus = 2 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " a probabilidad de crítico");
                                break;
                            case 7:
                                bonus = 10 * (armor.quality + 1);
                                tooltip += ("\n+" + bonus + " energía");
                                break;
                            default:
                                break;
                        }
                        // Closes the yellow span.
                        tooltip += "[-][/i]";
                        break;
                    case InvItemType.weapon:
                        // dataId must be a valid index or key into weaponsData.
                        var weapon = Character.weaponsData[dataId];
                        tooltip += "[b]";
                        tooltip += weapon.name;
                        tooltip += "[/b]\n[i]";
                        // Weapons 6 and 21 skip the computed damage line.
                        if (weapon.id != 6 && weapon.id != 21)
                        {
                            tooltip += ("\nDaño: " + (weapon.basicDamage * Mathf.Max(1, weapon.projectilesAmount)) + " (" + weapon.projectilesAmount + " balas)");
                        }
                        // Each case here adds only ammo, accuracy and any effect line, never a
                        // class line.
                        switch (weapon.id)
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 14:
                                tooltip += ("\nMunición: " + weapon.maxAmmo);
                                tooltip += ("\nPrecisión: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                break;
                            case 3:
                            case 4:
                            case 9:
                            case 10:
                                tooltip += ("\nMunición: " + weapon.maxAmmo);
                                tooltip += ("\nPrecisión: " + weapon.basicAccuracyKoefficent * 100 + "%");

                                break;
                            case 5:
                                tooltip += ("\nMunición: " + weapon.maxAmmo);
                                tooltip += ("\nAccuracy: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                break;
                            case 6:
                                tooltip += ("\nDamage: 58 (" + weapon.projectilesAmount + " bullets)");
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nMunición: " + weapon.maxAmmo);
                                tooltip += ("\nDaño de área explosivo");
                                tooltip += ("\nPrecisión: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                break;
                            case 21:
                                tooltip += ("\nDamage: 21 (" + weapon.projectilesAmount + " bullets)");
                                tooltip += ("\nMunición: " + weapon.maxAmmo);
                                tooltip += ("\nDaño de área explosivo");
                                tooltip += ("\nPrecisión: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                break;
                            case 12:
                                tooltip += ("\nMunición: " + weapon.maxAmmo);
                                tooltip += ("\nPrecisión: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nCongela y ralentiza al enemigo");
                                break;
                            case 18:
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nMunición: " + weapon.maxAmmo);
                                tooltip += ("\nHala los enemigos hacia a ti. Daño de área explosivo.");
                                tooltip += ("\nPrecisión: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                break;
                            case 7:
                            case 8:
                            case 15:
                                tooltip += ("\nMunición: " + weapon.maxAmmo);
                                tooltip += ("\nPrecisión: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                break;
                            case 16:
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nMunición: " + weapon.maxAmmo);
                                tooltip += ("\nPrecisión: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nAtraviesa múltiples objetivos y muros");
                                break;
                            case 17:
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nMunición: " + weapon.maxAmmo);
                                tooltip += ("\nPrecisión: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nrestaura la energía en cada disparo");
                                break;
                            case 19:
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nMunición: " + weapon.maxAmmo);
                                tooltip += ("\nPrecisión: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nPuede quemar el suelo cerca del objetivo");
                                break;
                            case 23:
                                tooltip += ("\nMunición: " + weapon.maxAmmo);
                                tooltip += ("\nPrecisión: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                tooltip += ("\nEquipado con lanzagranadas con sub-cañón");
                                break;
                            // Weapon 24 lists only its effect.
                            case 24:
                                tooltip += ("\nQuema a todos los enemigos en rango");
                                break;
                            // Weapon 13 shows Rare and melee only.
                            case 13:
                                tooltip += ("\n[FFFF00]Rare[-]");
                                tooltip += ("\nArma de combate cuerpo a cuerpo");
                                break;
                            default:
                                tooltip += ("\nMunición: " + weapon.maxAmmo);
                                tooltip += ("\nPrecisión: " + weapon.basicAccuracyKoefficent * 100 + "%");
                                break;

                        }

                        tooltip += "[00ff00]";
                        // Same bonus lookup, and it needs at least eight entries.
                        var modsBonuses = WeaponsModManager.instance.GetModsBonuses(ModsFromString(mods));


                        // A nonzero damage bonus is printed with its sign.
                        if (modsBonuses[0] != 0)
                        {
                            tooltip += ("\n" + (modsBonuses[0] > 0 ? "+" : string.Empty) + modsBonuses[0] + " al daño ");
                        }

                        if (modsBonuses[1] > 0)
                            tooltip += ("\n+" + modsBonuses[1] + " a precisión ");

                        if (modsBonuses[2] > 0)
                            tooltip += ("\n+" + modsBonuses[2] + " a las balas ");

                        if (modsBonuses[3] > 0)
                            tooltip += ("\n+" + modsBonuses[3] + " a munición ");

                        // Index 4 prints a minus before a positive value.
                        if (modsBonuses[4] > 0)
                            tooltip += ("\n-" + modsBonuses[4] + " a turnos necesarios ");

                        if (modsBonuses[5] > 0)
                            tooltip += ("\n+" + modsBonuses[5] + " a la salud ");

                        if (modsBonuses[6] > 0)
                            tooltip += ("\n+" + modsBonuses[6] + " a la velocidad ");

                        if (modsBonuses[7] > 0)
                            tooltip += ("\n+" + modsBonuses[7] + " para esquivar ");

                        // Closes the green span and the header's italic span.
                        tooltip += "[-][/i]";
                        break;

                    case InvItemType.secondaryEquip:

                        // Spanish names and descriptions come from the SP tables with the same
                        // dataId.
                        tooltip = equipmentNamesSP[dataId].ToString();
                        tooltip += ("\n" + equipmentDescriptionsSP[dataId]);
                        break;
                    default:
                        break;
                }
                break;

            // Any other language value, including null, matches no case, so the tooltip stays
            // empty.
            default:
                break;

        }
        // The single exit returns whatever the chosen branch built, or the empty starting string.
        return tooltip;
    }
}
