using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Builds the tooltip for one inventory item in the current Localization.language. Only the six
    /// languages listed below produce text; any other language value returns an empty string. Each
    /// language block repeats the same three item kinds, so a stat or effect added in one block has
    /// to be added in every block to keep the tooltips in step.
    /// </summary>
    public string GetTooltip(InvItemType type, int dataId, bool isHelmet, string mods, int armorArchetype = 0)
    {
        // Starts empty so that an unknown language or an item type with no case still returns ""
        // rather than null.
        var res = string.Empty;


        // The language is matched as an exact, case-sensitive string, so "english" or "EN" falls
        // through to the default and yields an empty tooltip.
        switch (Localization.language)
        {
            case "English":
                switch (type)
                {

                    case InvItemType.armor:

                        // The archetype is passed to GetArmor as well as used below for the
                        // quality bonus, so the same armorArchetype value drives both the
                        // looked-up armor and the bonus line.
                        var at = Character.GetArmor(dataId, isHelmet, armorArchetype);

                        // The name is wrapped in bold and an italic block is opened after it;
                        // every stat line appended below sits inside that italic block until the
                        // closing tag.
                        res += "[b]";
                        res += at.name;
                        res += "[/b]\n[i]";
                        // A zero or negative base armor value prints no "Armor:" line at all.
                        if (at.armorBase > 0)
                        {
                            res += ("\nArmor: " + at.armorBase);
                        }


                        // Special effect lines are keyed on the armor's own id, not on dataId. An
                        // id with no case here adds no effect line.
                        switch (at.id)
                        {
                            case 3:
                            case 4:
                                // Ids 3 and 4 are marked rare only for body armor; the helmet
                                // variant of the same id gets no rare line in this block.
                                if (!isHelmet)
                                    res += ("\n[FFFF00]Rare[-]");

                                break;

                            case 5:
                                res += ("\nGenerates shield that absorbs 30 damage and restores 6 points each turn");

                                break;

                            case 6:
                                res += ("\nCan teleport the soldier one time per-battle");

                                break;

                            case 7:
                                res += ("\nRegenerates 3 health points each turn");

                                break;

                            case 8:
                                res += ("\nCan increase movement speed one time per-battle");

                                break;
                        }

                        // Positive and negative speed are handled separately so a positive value
                        // gets an explicit "+ " prefix, while a negative value already carries its
                        // own minus sign. For example, -2 prints as " -2 speed". Zero prints
                        // nothing.
                        if (at.speedBonus > 0)
                        {
                            res += ("\n+ " + at.speedBonus + " speed");

                        }

                        if (at.speedBonus < 0)
                        {
                            res += ("\n " + at.speedBonus + " speed");

                        }

                        // Dodge, crit, accuracy and resource bonuses are shown only when positive;
                        // a negative value for any of them is never printed.
                        if (at.dodgeBonus > 0)
                        {
                            res += ("\n+ " + at.dodgeBonus + " dodge chance");

                        }
                        if (at.critBonus > 0)
                        {
                            res += ("\n+ " + at.critBonus + " critical chance");

                        }
                        if (at.accuracyBonus > 0)
                        {
                            res += ("\n+ " + at.accuracyBonus + " accuracy");

                        }
                        if (at.resourceBonus > 0)
                        {
                            res += ("\n+ " + at.resourceBonus + " energy/focus/rage");

                        }
                        // Closes the italic block opened after the name, before the colored mod
                        // and quality sections start.
                        res += ("[/i]");

                        // Armor mods are matched against the whole mods string, so only a string
                        // that is exactly one of these ids adds a line. An empty, null or
                        // multi-mod string matches no case and adds nothing between the color
                        // tags.
                        res += "[00ff00]";
                        switch (mods)
                        {
                            //hp
                            case "15":
                                res += ("\n+ Health regeneration");

                                break;
                            //armor
                            case "16":
                                res += ("\n+ 3 to armor");

                                break;
                            //resource
                            case "17":
                                res += ("\n+ 50% energy regeneration");

                                break;
                            //psi immune
                            case "18":
                                res += ("\n+ psionic immunity");

                                break;
                            default:
                                break;
                        }
                        // Closes the green color. The extra italic close tag is emitted even
                        // though the italic block was already closed above.
                        res += "[-][/i]";

                        // The quality bonus scales linearly with quality plus one, so quality 0
                        // still gives the base step. For example, archetype 1 at quality 2 shows
                        // 10 * 3 = 30 health, and archetype 3 at quality 2 shows 4 * 3 = 12
                        // accuracy.
                        var bonus = 0;
                        res += "[ffff00]";
                        // Archetype values outside 1 to 7, including 0, add no quality line; only
                        // the empty yellow color tags are written.
                        switch (armorArchetype)
                        {
                            case 1:
                                bonus = 10 * (at.quality + 1);
                                res += ("\n+" + bonus + " to health");
                                break;
                            case 2:
                                bonus = (at.quality + 1);
                                res += ("\n+" + bonus + " to armor");
                                break;
                            case 3:
                                bonus = 4 * (at.quality + 1);
                                res += ("\n+" + bonus + " to accuracy");
                                break;
                            case 4:
                                bonus = (at.quality + 1);
                                res += ("\n+" + bonus + " to damage");
                                break;
                            case 5:
                                bonus = 2 * (at.quality + 1);
                                res += ("\n+" + bonus + " to dodge");
                                break;
                            case 6:
                                bonus = 2 * (at.quality + 1);
                                res += ("\n+" + bonus + " to crit chance");
                                break;
                            case 7:
                                bonus = 10 * (at.quality + 1);
                                res += ("\n+" + bonus + " to rage/focus/energy");
                                break;
                            default:
                                break;
                        }
                        // Closes the yellow color. Like the mod section, it also writes an italic
                        // close tag.
                        res += "[-][/i]";
                        break;
                    case InvItemType.weapon:
                        // dataId indexes weaponsData directly, so it has to be a valid index into
                        // that collection. The weapon's own id is then used for every branch
                        // below.
                        var wt = Character.weaponsData[dataId];
                        res += "[b]";
                        res += wt.name;
                        res += "[/b]\n[i]";
                        // Weapons 6 and 21 skip the computed damage line because their cases below
                        // print a fixed damage figure instead.
                        if (wt.id != 6 && wt.id != 21)
                        {
                            // Total damage is per-projectile damage times the projectile count.
                            // The count is clamped to at least 1 so a weapon with 0 projectiles
                            // still shows its base damage rather than 0. For example, basicDamage
                            // 8 with 6 projectiles gives 48. The count in parentheses is printed
                            // unclamped, so it can still read 0.
                            res += ("\nDamage: " + (wt.basicDamage * Mathf.Max(1, wt.projectilesAmount)) + " (" + wt.projectilesAmount + " bullets)");

                        }
                        // The preferred-class line and the special effect line depend on the
                        // weapon id. The listed id groups share the same layout.
                        switch (wt.id)
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 14:
                                res += ("\nAmmo: " + wt.maxAmmo);
                                // The accuracy coefficient is stored as a fraction and printed as
                                // a percentage. For example, 0.75 prints as 75%. Because it is
                                // multiplied as a floating-point value, fractions that are not
                                // exact can show extra decimals.
                                res += ("\nAccuracy: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nPreferred class: Support (+5% accuracy)");
                                break;
                            case 3:
                            case 4:
                            case 9:
                            case 10:
                                res += ("\nAmmo: " + wt.maxAmmo);
                                res += ("\nAccuracy: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nPreferred class: Shooter (+5% accuracy)");
                                break;
                            case 5:
                                res += ("\nAmmo: " + wt.maxAmmo);
                                res += ("\nAccuracy: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nPreferred class: Shooter (+5% accuracy)");
                                break;
                            case 6:
                                // The damage figure for this weapon is written as a literal here.
                                // It does not follow basicDamage, projectilesAmount or any damage
                                // mod, so a change to the weapon's data has to be mirrored in this
                                // text in every language.
                                res += ("\nDamage: 58 (" + wt.projectilesAmount + " bullets)");
                                res += ("\n[FFFF00]Rare[-]");

                                res += ("\nAmmo: " + wt.maxAmmo);
                                res += ("\nExplosive area damage");
                                res += ("\nAccuracy: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nPreferred class: Shooter (+5% accuracy)");
                                break;
                            case 21:
                                // This damage figure is also a literal and has to be kept in step
                                // with the weapon's data by hand.
                                res += ("\nDamage: 21 (" + wt.projectilesAmount + " bullets)");
                                res += ("\nAmmo: " + wt.maxAmmo);
                                res += ("\nExplosive area damage");
                                res += ("\nAccuracy: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nPreferred class: Assault (+5% accuracy)");
                                break;
                            case 12:
                                res += ("\nAmmo: " + wt.maxAmmo);
                                res += ("\nAccuracy: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nFreezes and slows down enemy");
                                break;
                            case 18:
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nAmmo: " + wt.maxAmmo);
                                res += ("\nPulls enemies towards. Explosive area damage");
                                res += ("\nAccuracy: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nPreferred class: Shooter (+5% accuracy)");
                                break;
                            case 7:
                            case 8:
                            case 15:
                                res += ("\nAmmo: " + wt.maxAmmo);
                                res += ("\nAccuracy: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nPreferred class: Assault (+5% accuracy)");
                                break;
                            case 16:
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nAmmo: " + wt.maxAmmo);
                                res += ("\nAccuracy: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nPreferred class: Shooter (+5% accuracy)");
                                res += ("\nPierces through multiple targets and walls");
                                break;
                            case 17:
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nAmmo: " + wt.maxAmmo);
                                res += ("\nAccuracy: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nPreferred class: Support (+5% accuracy)");
                                res += ("\nRestores 10 rage/energy/focus per hit");
                                break;
                            case 19:
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nAmmo: " + wt.maxAmmo);
                                res += ("\nAccuracy: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nPreferred class: Assault (+5% accuracy)");
                                res += ("\nCan burn ground near target");
                                break;
                            case 23:
                                res += ("\nAmmo: " + wt.maxAmmo);
                                res += ("\nAccuracy: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nEquipped with sub-barrel grenade launcher");
                                break;
                            // Weapon 24 prints only its effect line, with no ammo or accuracy
                            // line.
                            case 24:
                                res += ("\nBurns all enemies in range");
                                break;
                            // Weapon 13 shows no ammo or accuracy line, only the rare tag and a
                            // melee note.
                            case 13:
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nMelee weapon");
                                break;
                            // Any weapon id without its own case still shows ammo and accuracy,
                            // but gets no preferred-class or effect line.
                            default:
                                res += ("\nAmmo: " + wt.maxAmmo);
                                res += ("\nAccuracy: " + wt.basicAccuracyKoefficent * 100 + "%");
                                break;
                        }

                        res += "[00ff00]";
                        // Parses the mods string into mod ids, then asks the mod manager for the
                        // combined bonuses. The result is read by fixed position: 0 damage, 1
                        // accuracy, 2 bullets, 3 ammo capacity, 4 turns needed, 5 health, 6 speed,
                        // 7 dodge. This assumes the returned array has at least eight entries.
                        var mtx = WeaponsModManager.instance.GetModsBonuses(ModsFromString(mods));

                        // Damage is the only mod bonus printed when negative. The "+" prefix is
                        // added only for positive values, since a negative number already carries
                        // its own sign.
                        if (mtx[0] != 0)
                        {
                            res += ("\n" + (mtx[0] > 0 ? "+" : string.Empty) + mtx[0] + " to damage ");
                        }

                        if (mtx[1] > 0)
                            res += ("\n+" + mtx[1] + " to accuracy ");

                        if (mtx[2] > 0)
                            res += ("\n+" + mtx[2] + " to bullets fired ");

                        if (mtx[3] > 0)
                            res += ("\n+" + mtx[3] + " to ammo capacity ");

                        // A positive value here means fewer turns are needed, so it is printed
                        // with a minus sign. For example, a value of 1 shows as "-1 to turns
                        // needed".
                        if (mtx[4] > 0)
                            res += ("\n-" + mtx[4] + " to turns needed ");

                        if (mtx[5] > 0)
                            res += ("\n+" + mtx[5] + " to health ");

                        if (mtx[6] > 0)
                            res += ("\n+" + mtx[6] + " to speed ");

                        if (mtx[7] > 0)
                            res += ("\n+" + mtx[7] + " to dodge ");

                        // Closes the green mod color and the italic block opened after the weapon
                        // name.
                        res += "[-][/i]";
                        break;

                    case InvItemType.secondaryEquip:

                        // Secondary equipment replaces res instead of appending to it, and uses no
                        // bold or italic markup. dataId has to index both the name table and the
                        // description table.
                        res = equipmentNames[dataId].ToString();
                        res += ("\n" + equipmentDescriptions[dataId]);
                        break;
                    default:
                        break;
                }
                break;


            case "Russian":
                switch (type)
                {

                    case InvItemType.armor:

                        var at = Character.GetArmor(dataId, isHelmet, armorArchetype);

                        // The Russian armor block writes the name without bold or an opening
                        // italic tag, yet still writes closing italic tags below.
                        res += (at.name);
                        if (at.armorBase > 0)
                        {
                            res += ("\nБроня: " + at.armorBase);
                        }


                        switch (at.id)
                        {
                            // Unlike the English block, the Russian block marks ids 3 and 4 rare
                            // for helmets as well.
                            case 3:
                            case 4:
                                res += ("\n[FFFF00]Редкий[-]");
                                break;

                            case 5:
                                res += ("\nГенерирует щит который поглощает 30 урона и восстанавливает 6 прочности каждый ход");
                                break;

                            case 6:
                                res += ("\nМожет телепортировать солдата 1 раз за битву");
                                break;

                            case 7:
                                res += ("\nРегенерирует 3 здоровья каждый ход");
                                break;

                            case 8:
                                res += ("\nУвеличивает скорость передвижения 1 раз за бой");
                                break;
                        }

                        // The Russian block has no branch for negative speed, so a speed penalty
                        // is not shown.
                        if (at.speedBonus > 0)
                        {
                            res += ("\n+ " + at.speedBonus + " скорость");
                        }

                        if (at.dodgeBonus > 0)
                        {
                            res += ("\n+ " + at.dodgeBonus + " шанс уклонения");
                        }
                        if (at.critBonus > 0)
                        {
                            res += ("\n+ " + at.critBonus + " шанса крита");
                        }
                        if (at.accuracyBonus > 0)
                        {
                            res += ("\n+ " + at.accuracyBonus + " меткость");
                        }
                        if (at.resourceBonus > 0)
                        {
                            res += ("\n+ " + at.resourceBonus + " энергия/фокус/ярость");
                        }
                        res += ("[/i]");

                        res += "[00ff00]";
                        switch (mods)
                        {
                            //hp
                            case "15":
                                res += ("\n+ Регенерации здоровья");

                                break;
                            //armor
                            case "16":
                                res += ("\n+ 3 к броне");

                                break;
                            //resource
                            case "17":
                                res += ("\n+ 50% регенерации энергии");

                                break;
                            //psi immune
                            case "18":
                                res += ("\n+ пси-иммунитет");

                                break;
                            default:
                                break;
                        }
                        res += "[-][/i]";

                        var bonus = 0;
                        res += "[ffff00]";
                        switch (armorArchetype)
                        {
                            case 1:
                                bonus = 10 * (at.quality + 1);
                                res += ("\n+" + bonus + " к здоровью");
                            break;

                            case 2:
                                bonus = (at.quality + 1);
                                res += ("\n+" + bonus + " к броне");
                            break;

                            case 3:
                                bonus = 4 * (at.quality + 1);
                                res += ("\n+" + bonus + " к точности");
                            break;

                            case 4:
                                bonus = (at.quality + 1);
                                res += ("\n+" + bonus + " к урону");
                            break;

                            case 5:
                                bonus = 2 * (at.quality + 1);
                                res += ("\n+" + bonus + " к уклонению");
                            break;

                            case 6:
                                bonus = 2 * (at.quality + 1);
                                res += ("\n+" + bonus + " к крит. шансу");
                            break;

                            case 7:
                                bonus = 10 * (at.quality + 1);
                                res += ("\n+" + bonus + " к ярости/фокусу/энергии");
                            break;
                        }
                        res += "[-][/i]";
                        break;
                    case InvItemType.weapon:
                        var wt = Character.weaponsData[dataId];
                        // Russian weapons use the rusName field for their names. The Russian
                        // weapon block also has no bold markup and no opening italic tag.
                        res += wt.rusName;
                        if (wt.id != 6 && wt.id != 21)
                        {
                            res += ("\nУрон: " + (wt.basicDamage * Mathf.Max(1, wt.projectilesAmount)) + " (" + wt.projectilesAmount + " пули)");
                        }
                        switch (wt.id)
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 14:
                                res += ("\nПатроны: " + wt.maxAmmo);
                                res += ("\nТочность: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nПредпочитаемый класс: Поддержка (+5% точность)");
                                break;
                            case 3:
                            case 4:
                            case 9:
                            case 10:
                                res += ("\nПатроны: " + wt.maxAmmo);
                                res += ("\nТочность: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nПредпочитаемый класс: Стрелок (+5% точность)");

                                break;
                            case 5:
                                res += ("\nПатроны: " + wt.maxAmmo);
                                res += ("\nТочность: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nПредпочитаемый класс: Стрелок (+5% точность)");
                                break;
                            case 6:
                                // The Russian block prints a different fixed damage figure for
                                // weapon 6 than the English block does.
                                res += ("\nУрон: 60 (" + wt.projectilesAmount + " пули)");
                                res += ("\n[FFFF00]Редкий[-]");
                                res += ("\nПатроны: " + wt.maxAmmo);
                                res += ("\nУрон по площади");
                                res += ("\nТочность: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nПредпочитаемый класс: Стрелок (+5% точность)");
                                break;
                            case 21:
                                res += ("\nУрон: 21 (" + wt.projectilesAmount + " пули)");
                                res += ("\nПатроны: " + wt.maxAmmo);
                                res += ("\nУрон по площади");
                                res += ("\nТочность: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nПредпочитаемый класс: Стрелок (+5% точность)");
                                break;
                            case 18:
                                res += ("\n[FFFF00]Редкий[-]");
                                res += ("\nПатроны: " + wt.maxAmmo);
                                res += ("\nПритягивает врагов. Урон по площади.");
                                res += ("\nТочность: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nПредпочитаемый класс: Стрелок (+5% точность)");
                                break;
                            case 7:
                            case 8:
                            case 15:
                                res += ("\nПатроны: " + wt.maxAmmo);
                                res += ("\nТочность: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nПредпочитаемый класс: Штурмовик (+5% точность)");
                                break;
                            case 16:
                                res += ("\n[FFFF00]Редкий[-]");
                                res += ("\nПатроны: " + wt.maxAmmo);
                                res += ("\nТочность: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nПредпочитаемый класс: Стрелок (+5% точность)");
                                res += ("\nПробивает через нескольких врагов и стены");
                                break;
                            case 17:
                                res += ("\n[FFFF00]Редкий[-]");
                                res += ("\nПатроны: " + wt.maxAmmo);
                                res += ("\nТочность: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nПредпочитаемый класс: Поддержка (+5% точность)");
                                res += ("\nВосстанавливает 10 энергии за выстрел");
                                break;
                            case 19:
                                res += ("\n[FFFF00]Редкий[-]");
                                res += ("\nПатроны: " + wt.maxAmmo);
                                res += ("\nТочность: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nПредпочитаемый класс: Штурмовик (+5% точность)");
                                res += ("\nМожет поджечь землю под целью");
                                break;
                            case 23:
                                res += ("\nПатроны: " + wt.maxAmmo);
                                res += ("\nТочность: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nОборудован подствольным гранатометом");
                                break;
                            case 24:
                                res += ("\nПоджигает всех врагов в радиусе поражения");
                                break;
                            // The Russian weapon switch has no case for id 12 or id 13, so both
                            // fall to the default ammo and accuracy lines.
                            default:
                                res += ("\nПатроны: " + wt.maxAmmo);
                                res += ("\nТочность: " + wt.basicAccuracyKoefficent * 100 + "%");
                                break;

                        }

                        res += "[00ff00]";
                        var mtx = WeaponsModManager.instance.GetModsBonuses(ModsFromString(mods));


                        // In the Russian block a negative damage mod is dropped, because only
                        // positive values are printed here.
                        if (mtx[0] > 0)
                            res += ("\n+" + mtx[0] + " к урону ");

                        if (mtx[1] > 0)
                            res += ("\n+" + mtx[1] + " к точности ");

                        if (mtx[2] > 0)
                            res += ("\n+" + mtx[2] + " к пулям ");

                        if (mtx[3] > 0)
                            res += ("\n+" + mtx[3] + " к боезапасу ");

                        if (mtx[4] > 0)
                            res += ("\n-" + mtx[4] + " к ходам для выстрела ");

                        if (mtx[5] > 0)
                            res += ("\n+" + mtx[5] + " к здоровью ");

                        if (mtx[6] > 0)
                            res += ("\n+" + mtx[6] + " к скорости ");

                        if (mtx[7] > 0)
                            res += ("\n+" + mtx[7] + " к уклонению ");

                        // The Russian weapon block closes only the color tag.
                        res += "[-]";
                        break;

                    case InvItemType.secondaryEquip:

                        res = equipmentNamesRus[dataId].ToString();
                        res += ("\n" + equipmentDescriptionsRus[dataId]);
                        break;
                    default:
                        break;
                }
                break;


            case "French":
                switch (type)
                {

                    case InvItemType.armor:

                        var at = Character.GetArmor(dataId, isHelmet, armorArchetype);

                        res += "[b]";
                        res += at.name;
                        res += "[/b]\n[i]";
                        if (at.armorBase > 0)
                        {
                            res += ("\nArmure: " + at.armorBase);
                        }


                        switch (at.id)
                        {
                            case 3:
                            case 4:
                                if (!isHelmet)
                                    res += ("\n[FFFF00]Rare[-]");

                                break;

                            case 5:
                                res += ("\nGénère un bouclier qui absorbe 30 dégâts et restaure 6 points chaque tour");

                                break;

                            case 6:
                                res += ("\npeut se téléporter");

                                break;

                            case 7:
                                res += ("\nRégénération de Santé");

                                break;

                            case 8:
                                res += ("\npeut augmenter la vitesse de déplacementattle");

                                break;
                        }

                        if (at.speedBonus > 0)
                        {
                            res += ("\n+ " + at.speedBonus + " vitesse");

                        }

                        if (at.speedBonus < 0)
                        {
                            res += ("\n " + at.speedBonus + " vitesse");

                        }

                        if (at.dodgeBonus > 0)
                        {
                            res += ("\n+ " + at.dodgeBonus + " esquiver la chance");

                        }
                        if (at.critBonus > 0)
                        {
                            res += ("\n+ " + at.critBonus + " chance critique");

                        }
                        if (at.accuracyBonus > 0)
                        {
                            res += ("\n+ " + at.accuracyBonus + " précision");

                        }
                        if (at.resourceBonus > 0)
                        {
                            res += ("\n+ " + at.resourceBonus + " énergie");

                        }
                        res += ("[/i]");

                        res += "[00ff00]";
                        switch (mods)
                        {
                            //hp
                            case "15":
                                res += ("\n+ Régénération de Santé");

                                break;
                            //armor
                            case "16":
                                res += ("\n+ 3 armure");

                                break;
                            //resource
                            case "17":
                                res += ("\n+ 50% régénération d'énergie");

                                break;
                            //psi immune
                            case "18":
                                res += ("\n+ immunité psionique");

                                break;
                            default:
                                break;
                        }
                        res += "[-][/i]";

                        var bonus = 0;
                        res += "[ffff00]";
                        switch (armorArchetype)
                        {
                            case 1:
                                bonus = 10 * (at.quality + 1);
                                res += ("\n+" + bonus + " à la santé");
                                break;
                            case 2:
                                bonus = (at.quality + 1);
                                res += ("\n+" + bonus + " à l'armure");
                                break;
                            case 3:
                                bonus = 4 * (at.quality + 1);
                                res += ("\n+" + bonus + " à la précision");
                                break;
                            case 4:
                                bonus = (at.quality + 1);
                                res += ("\n+" + bonus + " aux dégâts");
                                break;
                            case 5:
                                bonus = 2 * (at.quality + 1);
                                res += ("\n+" + bonus + " à esquiver");
                                break;
                            case 6:
                                bonus = 2 * (at.quality + 1);
                                res += ("\n+" + bonus + " chance critique");
                                break;
                            case 7:
                                bonus = 10 * (at.quality + 1);
                                res += ("\n+" + bonus + " à l'énergie");
                                break;
                            default:
                                break;
                        }
                        res += "[-][/i]";
                        break;
                    case InvItemType.weapon:
                        var wt = Character.weaponsData[dataId];
                        res += "[b]";
                        // French weapons read the frenchName field; the other languages in this
                        // method use name or rusName.
                        res += wt.frenchName;
                        res += "[/b]\n[i]";
                        if (wt.id != 6 && wt.id != 21)
                        {
                            res += ("\nDommage: " + (wt.basicDamage * Mathf.Max(1, wt.projectilesAmount)) + " (" + wt.projectilesAmount + " balles)");
                        }
                        switch (wt.id)
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 14:
                                res += ("\nMunitions: " + wt.maxAmmo);
                                res += ("\nPrécision: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nClasse Préférée: Support (+5% précision)");
                                break;
                            case 3:
                            case 4:
                            case 9:
                            case 10:
                                res += ("\nMunitions: " + wt.maxAmmo);
                                res += ("\nPrécisiony: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nClasse Préférée: Tireur (+5% précision)");

                                break;
                            case 5:
                                res += ("\nMunitions: " + wt.maxAmmo);
                                res += ("\nPrécision: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nClasse Préférée: Tireur (+5% précision)");
                                break;
                            case 6:
                                res += ("\nDommage: 58 (" + wt.projectilesAmount + " bullets)");
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nMunitions: " + wt.maxAmmo);
                                res += ("\nDégâts de zone explosifs");
                                res += ("\nPrécision: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nClasse Préférée: Tireur (+5% précision)");
                                break;
                            case 21:
                                res += ("\nDommage: 21 (" + wt.projectilesAmount + " bullets)");
                                res += ("\nMunitions: " + wt.maxAmmo);
                                res += ("\nDégâts de zone explosifs");
                                res += ("\nPrécision: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nClasse Préférée: Assaut (+5% précision)");
                                break;
                            case 12:
                                res += ("\nMunitions: " + wt.maxAmmo);
                                res += ("\nPrécision: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nGèle et ralentit l’ennemi");
                                break;
                            case 18:
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nMunitions: " + wt.maxAmmo);
                                res += ("\nAttire les ennemis. Dégâts de zone explosifs");
                                res += ("\nPrécision: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nClasse Préférée: Tireur (+5% précision)");
                                break;
                            case 7:
                            case 8:
                            case 15:
                                res += ("\nMunitions: " + wt.maxAmmo);
                                res += ("\nPrécision: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nClasse Préférée: Assaut (+5% précision)");
                                break;
                            case 16:
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nMunitions: " + wt.maxAmmo);
                                res += ("\nPrécision: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nClasse Préférée: Tireur (+5% précision)");
                                res += ("\nTransperce de multiples cibles et murs");
                                break;
                            case 17:
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nMunitions: " + wt.maxAmmo);
                                res += ("\nPrécision: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nClasse Préférée: Support (+5% précision)");
                                res += ("\nrestaure l'énergie");
                                break;
                            case 19:
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nMunitions: " + wt.maxAmmo);
                                res += ("\nPrécision: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nClasse Préférée: Assaut (+5% précision)");
                                res += ("\nPeut brûler le sol près de la cible");
                                break;
                            case 23:
                                res += ("\nMunitions: " + wt.maxAmmo);
                                res += ("\nPrécision: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nÉquipé d’un lance-grenades sous le canon");
                                break;
                            case 24:
                                res += ("\nBrûle tous les ennemis à portée");
                                break;
                            case 13:
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nArme de Mêlée");
                                break;
                            default:

                                res += ("\nMunitions: " + wt.maxAmmo);
                                res += ("\nPrécision: " + wt.basicAccuracyKoefficent * 100 + "%");
                                break;
                        }

                        res += "[00ff00]";
                        var mtx = WeaponsModManager.instance.GetModsBonuses(ModsFromString(mods));


                        if (mtx[0] != 0)
                        {
                            res += ("\n" + (mtx[0] > 0 ? "+" : string.Empty) + mtx[0] + " aux dégâts");
                        }

                        if (mtx[1] > 0)
                            res += ("\n+" + mtx[1] + " à la précision ");

                        if (mtx[2] > 0)
                            res += ("\n+" + mtx[2] + " aux balles tirées");

                        if (mtx[3] > 0)
                            res += ("\n+" + mtx[3] + " à la capacité en munitions");

                        if (mtx[4] > 0)
                            res += ("\n-" + mtx[4] + " par tours nécessaires ");

                        if (mtx[5] > 0)
                            res += ("\n+" + mtx[5] + " à la santé");

                        if (mtx[6] > 0)
                            res += ("\n+" + mtx[6] + " à la vitesse");

                        if (mtx[7] > 0)
                            res += ("\n+" + mtx[7] + " à esquiver");

                        res += "[-][/i]";
                        break;

                    case InvItemType.secondaryEquip:

                        res = equipmentNamesFr[dataId].ToString();
                        res += ("\n" + equipmentDescriptionsFr[dataId]);
                        break;
                    default:
                        break;
                }
                break;

            case "German":
                switch (type)
                {

                    case InvItemType.armor:

                        var at = Character.GetArmor(dataId, isHelmet, armorArchetype);

                        res += "[b]";
                        res += at.name;
                        res += "[/b]\n[i]";
                        if (at.armorBase > 0)
                        {
                            res += ("\nRüstung: " + at.armorBase);
                        }


                        switch (at.id)
                        {
                            case 3:
                            case 4:
                                if (!isHelmet)
                                    res += ("\n[FFFF00]Selten[-]");

                                break;

                            case 5:
                                res += ("\nErzeugt ein Schild, welches 30 Schadenspunkte absorbiert und 6 Punkte pro Runde wiederherstellt");

                                break;

                            case 6:
                                res += ("\nteleportieren");

                                break;

                            case 7:
                                res += ("\nstellt die Gesundheit wieder her");

                                break;

                            case 8:
                                res += ("\nBewegungsgeschwindigkeit erhöhen");

                                break;
                        }

                        if (at.speedBonus > 0)
                        {
                            res += ("\n+ " + at.speedBonus + " zu Bewegungsradius");

                        }

                        if (at.speedBonus < 0)
                        {
                            res += ("\n " + at.speedBonus + " zu Bewegungsradius");

                        }

                        if (at.dodgeBonus > 0)
                        {
                            res += ("\n+ " + at.dodgeBonus + " um der Geschwindigkeit auszuweichen");

                        }
                        if (at.critBonus > 0)
                        {
                            res += ("\n+ " + at.critBonus + " auf kritische Trefferchance");

                        }
                        if (at.accuracyBonus > 0)
                        {
                            res += ("\n+ " + at.accuracyBonus + " auf Genauigkeit");

                        }
                        if (at.resourceBonus > 0)
                        {
                            res += ("\n+ " + at.resourceBonus + " auf Energiepunkte");

                        }
                        res += ("[/i]");

                        res += "[00ff00]";
                        switch (mods)
                        {
                            //hp
                            case "15":
                                res += ("\n+ Gesundheitspack");

                                break;
                            //armor
                            case "16":
                                res += ("\n+ 3 zur Rüstung");

                                break;
                            //resource
                            case "17":
                                res += ("\n+ 50% Energiepunkte Regeneration");

                                break;
                            //psi immune
                            case "18":
                                res += ("\n+ psionische Immunität");

                                break;
                            default:
                                break;
                        }
                        res += "[-][/i]";

                        var bonus = 0;
                        res += "[ffff00]";
                        switch (armorArchetype)
                        {
                            case 1:
                                bonus = 10 * (at.quality + 1);
                                res += ("\n+" + bonus + " zur Gesundheit");
                                break;
                            case 2:
                                bonus = (at.quality + 1);
                                res += ("\n+" + bonus + " zur Rüstung");
                                break;
                            case 3:
                                bonus = 4 * (at.quality + 1);
                                res += ("\n+" + bonus + " auf Genauigkeit");
                                break;
                            case 4:
                                bonus = (at.quality + 1);
                                res += ("\n+" + bonus + " zu Schaden");
                                break;
                            case 5:
                                bonus = 2 * (at.quality + 1);
                                res += ("\n+" + bonus + " ausweichen");
                                break;
                            case 6:
                                bonus = 2 * (at.quality + 1);
                                res += ("\n+" + bonus + " auf kritische Trefferchance");
                                break;
                            case 7:
                                bonus = 10 * (at.quality + 1);
                                res += ("\n+" + bonus + " auf Energiepunkte");
                                break;
                            default:
                                break;
                        }
                        res += "[-][/i]";
                        break;
                    case InvItemType.weapon:
                        var wt = Character.weaponsData[dataId];
                        res += "[b]";
                        // German weapons read the germanName field.
                        res += wt.germanName;
                        res += "[/b]\n[i]";
                        if (wt.id != 6 && wt.id != 21)
                        {
                            res += ("\nSchaden: " + (wt.basicDamage * Mathf.Max(1, wt.projectilesAmount)) + " (" + wt.projectilesAmount + " Kugeln)");
                        }
                        switch (wt.id)
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 14:
                                res += ("\nMunition: " + wt.maxAmmo);
                                res += ("\nGenauigkeit: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nBevorzugte Klasse: Unterstützer (+5% genauigkeit)");
                                break;
                            case 3:
                            case 4:
                            case 9:
                            case 10:
                                res += ("\nMunition: " + wt.maxAmmo);
                                res += ("\nGenauigkeit: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nBevorzugte Klasse: Schütze (+5% genauigkeit)");

                                break;
                            case 5:
                                res += ("\nMunition: " + wt.maxAmmo);
                                res += ("\nGenauigkeit: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nBevorzugte Klasse: Schütze (+5% genauigkeit)");
                                break;
                            case 6:
                                // The German block labels the fixed figure for weapon 6 as ammo,
                                // while the other languages label it as damage.
                                res += ("\nMunition: 58 (" + wt.projectilesAmount + " bullets)");
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nAmmo: " + wt.maxAmmo);
                                res += ("\nExplosionsgefährdeter Bereich");
                                res += ("\nGenauigkeit: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nBevorzugte Klasse: Schütze (+5% genauigkeit)");
                                break;
                            case 21:
                                res += ("\nDamage: 21 (" + wt.projectilesAmount + " bullets)");
                                res += ("\nMunition: " + wt.maxAmmo);
                                res += ("\nExplosionsgefährdeter Bereich");
                                res += ("\nGenauigkeit: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nBevorzugte Klasse: Eroberer (+5% genauigkeit)");
                                break;
                            case 12:
                                res += ("\nMunition: " + wt.maxAmmo);
                                res += ("\nGenauigkeit: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nFriert ein und verlangsamt den Gegner");
                                break;
                            case 18:
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nMunition: " + wt.maxAmmo);
                                res += ("\nZieht Gegner an. Explosionsgefährdeter Bereich");
                                res += ("\nGenauigkeit: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nBevorzugte Klasse: Schütze (+5% genauigkeit)");
                                break;
                            case 7:
                            case 8:
                            case 15:
                                res += ("\nMunition: " + wt.maxAmmo);
                                res += ("\nGenauigkeit: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nBevorzugte Klasse: Eroberer (+5% genauigkeit)");
                                break;
                            case 16:
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nMunition: " + wt.maxAmmo);
                                res += ("\nGenauigkeit: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nBevorzugte Klasse: Schütze (+5% genauigkeit)");
                                res += ("\nDurchdringt mehrere Ziele und Wände");
                                break;
                            case 17:
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nMunition: " + wt.maxAmmo);
                                res += ("\nGenauigkeit: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nBevorzugte Klasse: Unterstützer (+5% genauigkeit)");
                                res += ("\nRestores 10 rage/energy/focus per hit");
                                break;
                            case 19:
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nMunition: " + wt.maxAmmo);
                                res += ("\nGenauigkeit: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nBevorzugte Klasse: Eroberer (+5% genauigkeit)");
                                res += ("\nKann den Boden in der Nähe des Ziels verbrennen");
                                break;
                            case 23:
                                res += ("\nMunition: " + wt.maxAmmo);
                                res += ("\nGenauigkeit: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nAusgestattet mit laufgestütztem Granatwerfer");
                                break;
                            case 24:
                                res += ("\nVerbrennt alle Feinde in Reichweite");
                                break;
                            case 13:
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nNahkampfwaffe");
                                break;
                            default:

                                res += ("\nMunition: " + wt.maxAmmo);
                                res += ("\nGenauigkeit: " + wt.basicAccuracyKoefficent * 100 + "%");
                                break;
                        }

                        res += "[00ff00]";
                        var mtx = WeaponsModManager.instance.GetModsBonuses(ModsFromString(mods));


                        if (mtx[0] != 0)
                        {
                            res += ("\n" + (mtx[0] > 0 ? "+" : string.Empty) + mtx[0] + " to damage ");
                        }

                        if (mtx[1] > 0)
                            res += ("\n+" + mtx[1] + " to accuracy ");

                        if (mtx[2] > 0)
                            res += ("\n+" + mtx[2] + " to bullets fired ");

                        if (mtx[3] > 0)
                            res += ("\n+" + mtx[3] + " to ammo capacity ");

                        if (mtx[4] > 0)
                            res += ("\n-" + mtx[4] + " to turns needed ");

                        if (mtx[5] > 0)
                            res += ("\n+" + mtx[5] + " to health ");

                        if (mtx[6] > 0)
                            res += ("\n+" + mtx[6] + " to speed ");

                        if (mtx[7] > 0)
                            res += ("\n+" + mtx[7] + " to dodge ");

                        res += "[-][/i]";
                        break;

                    case InvItemType.secondaryEquip:

                        res = equipmentNamesGer[dataId].ToString();
                        res += ("\n" + equipmentDescriptionsGer[dataId]);
                        break;
                    default:
                        break;
                }
                break;


            case "Chinese":
                switch (type)
                {

                    case InvItemType.armor:

                        var at = Character.GetArmor(dataId, isHelmet, armorArchetype);

                        res += "[b]";
                        res += at.name;
                        res += "[/b]\n[i]";
                        if (at.armorBase > 0)
                        {
                            res += ("\n盔甲: " + at.armorBase);
                        }


                        switch (at.id)
                        {
                            // The Chinese block also marks ids 3 and 4 rare regardless of helmet.
                            case 3:
                            case 4:
                                res += ("\n[FFFF00]罕见[-]");
                                break;

                            case 5:
                                res += ("\n产生的盾牌可以吸收30点伤害并且每回合可以恢复6点生命");
                                break;

                            case 6:
                                res += ("\n瞬移");
                                break;

                            case 7:
                                res += ("\n再生");
                                break;

                            case 8:
                                res += ("\n促进");
                                break;

                            default:
                                break;
                        }

                        if (at.speedBonus > 0)
                        {
                            res += ("\n+ " + at.speedBonus + " 速度");

                        }

                        if (at.speedBonus < 0)
                        {
                            res += ("\n " + at.speedBonus + " 速度");

                        }

                        if (at.dodgeBonus > 0)
                        {
                            res += ("\n+ " + at.dodgeBonus + " 躲闪机会");

                        }
                        if (at.critBonus > 0)
                        {
                            res += ("\n+ " + at.critBonus + " 关键机会");

                        }
                        if (at.accuracyBonus > 0)
                        {
                            res += ("\n+ " + at.accuracyBonus + " 准确性");

                        }
                        if (at.resourceBonus > 0)
                        {
                            res += ("\n+ " + at.resourceBonus + " 愤怒/能源/焦点");

                        }
                        res += ("[/i]");

                        res += "[00ff00]";
                        switch (mods)
                        {
                            //hp
                            case "15":
                                res += ("\n+ 健康再生");

                                break;
                            //armor
                            case "16":
                                res += ("\n+ 3 盔甲");

                                break;
                            //resource
                            case "17":
                                res += ("\n+ 50% 能量再生");

                                break;
                            //psi immune
                            case "18":
                                res += ("\n+ 灵能免疫力");

                                break;
                            default:
                                break;
                        }
                        res += "[-][/i]";

                        var bonus = 0;
                        res += "[ffff00]";
                        switch (armorArchetype)
                        {
                            case 1:
                                bonus = 10 * (at.quality + 1);
                                res += ("\n+" + bonus + " 健康点");
                                break;
                            case 2:
                                bonus = (at.quality + 1);
                                res += ("\n+" + bonus + " 盔甲");
                                break;
                            case 3:
                                bonus = 4 * (at.quality + 1);
                                res += ("\n+" + bonus + " 准确性");
                                break;
                            case 4:
                                bonus = (at.quality + 1);
                                res += ("\n+" + bonus + " 损伤");
                                break;
                            case 5:
                                bonus = 2 * (at.quality + 1);
                                res += ("\n+" + bonus + " 躲闪机会");
                                break;
                            case 6:
                                bonus = 2 * (at.quality + 1);
                                res += ("\n+" + bonus + " 关键机会");
                                break;
                            case 7:
                                bonus = 10 * (at.quality + 1);
                                res += ("\n+" + bonus + " 愤怒/能源/焦点");
                                break;
                            default:
                                break;
                        }
                        res += "[-][/i]";
                        break;
                    case InvItemType.weapon:
                        var wt = Character.weaponsData[dataId];
                        res += "[b]";
                        res += wt.name;
                        res += "[/b]\n[i]";
                        // The Chinese block always prints computed damage, including for weapons 6
                        // and 21; those two cases print no fixed damage figure.
                        res += ("\n损伤: " + (wt.basicDamage * Mathf.Max(1, wt.projectilesAmount)) + " (" + wt.projectilesAmount + " 子弹)");

                        switch (wt.id)
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 14:
                                res += ("\n弹药: " + wt.maxAmmo);
                                res += ("\n准确性: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\n首选类型: 支持 (+5% 准确性)");
                                break;
                            case 3:
                            case 4:
                            case 9:
                            case 10:
                                res += ("\n弹药: " + wt.maxAmmo);
                                res += ("\n准确性: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\n首选类型: 射手 (+5% 准确性)");

                                break;
                            case 5:
                                res += ("\n弹药: " + wt.maxAmmo);
                                res += ("\n准确性: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\n首选类型: 射手 (+5% 准确性)");
                                break;
                            case 6:
                                res += ("\n[FFFF00]罕见[-]");
                                res += ("\n爆炸区域受损");
                                res += ("\n弹药: " + wt.maxAmmo);
                                res += ("\n准确性: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\n首选类型: 射手 (+5% 准确性)");
                                break;
                            case 21:
                                res += ("\n爆炸区域受损");
                                res += ("\n弹药: " + wt.maxAmmo);
                                res += ("\n准确性: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\n首选类型: 突击 (+5% 准确性)");
                                break;
                            case 12:
                                res += ("\n弹药: " + wt.maxAmmo);
                                res += ("\n准确性: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\n冻结并减缓敌人的速度");
                                break;
                            case 18:
                                res += ("\n[FFFF00]罕见[-]");
                                res += ("\n弹药: " + wt.maxAmmo);
                                res += ("\n准确性: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\n将敌人拉向爆炸区域受损");
                                res += ("\n首选类型: 射手 (+5% 准确性)");
                                break;
                            case 7:
                            case 8:
                            case 15:
                                res += ("\n弹药: " + wt.maxAmmo);
                                res += ("\n准确性: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\n首选类型: 突击 (+5% 准确性)");
                                break;
                            case 16:
                                res += ("\n[FFFF00]罕见[-]");
                                res += ("\n弹药: " + wt.maxAmmo);
                                res += ("\n准确性: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\n首选类型: 射手 (+5% 准确性)");
                                res += ("\n穿过多个目标和墙壁");
                                break;
                            case 17:
                                res += ("\n[FFFF00]罕见[-]");
                                res += ("\n弹药: " + wt.maxAmmo);
                                res += ("\n准确性: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\n首选类型: 支持 (+5% 准确性)");
                                res += ("\n恢复能量");
                                break;
                            case 19:
                                res += ("\n[FFFF00]罕见[-]");
                                res += ("\n弹药: " + wt.maxAmmo);
                                res += ("\n准确性: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\n首选类型: 突击 (+5% 准确性)");
                                res += ("\n可燃烧目标附近的地面");
                                break;
                            case 23:
                                res += ("\n弹药: " + wt.maxAmmo);
                                res += ("\n准确性: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\n配备分桶榴弹发射器");
                                break;
                            case 24:
                                res += ("\n烧毁范围内的所有敌人");
                                break;
                            case 13:
                                res += ("\n[FFFF00]罕见[-]");
                                res += ("\n近战武器");
                                break;
                            default:
                                res += ("\n弹药: " + wt.maxAmmo);
                                res += ("\n准确性: " + wt.basicAccuracyKoefficent * 100 + "%");
                                break;

                        }

                        res += "[00ff00]";
                        var mtx = WeaponsModManager.instance.GetModsBonuses(ModsFromString(mods));


                        if (mtx[0] != 0)
                        {
                            res += ("\n" + (mtx[0] > 0 ? "+" : string.Empty) + mtx[0] + " 损伤 ");
                        }

                        if (mtx[1] > 0)
                            res += ("\n+" + mtx[1] + " 准确性 ");

                        if (mtx[2] > 0)
                            res += ("\n+" + mtx[2] + " 子弹 ");

                        if (mtx[3] > 0)
                            res += ("\n+" + mtx[3] + " 弹药 ");

                        if (mtx[4] > 0)
                            res += ("\n-" + mtx[4] + " 圈");

                        if (mtx[5] > 0)
                            res += ("\n+" + mtx[5] + " 健康 ");

                        if (mtx[6] > 0)
                            res += ("\n+" + mtx[6] + " 速度 ");

                        if (mtx[7] > 0)
                            res += ("\n+" + mtx[7] + " 躲闪机会 ");

                        res += "[-][/i]";
                        break;

                    case InvItemType.secondaryEquip:

                        res = equipmentNamesCN[dataId].ToString();
                        // The Chinese block pairs the Chinese name table with the shared English
                        // description table.
                        res += ("\n" + equipmentDescriptions[dataId]);
                        break;
                    default:
                        break;
                }
                break;


            case "Spanish":
                switch (type)
                {

                    case InvItemType.armor:

                        var at = Character.GetArmor(dataId, isHelmet, armorArchetype);

                        res += "[b]";
                        res += at.name;
                        res += "[/b]\n[i]";
                        if (at.armorBase > 0)
                        {
                            res += ("\nArmadura: " + at.armorBase);
                        }


                        switch (at.id)
                        {
                            case 3:
                            case 4:
                                if (!isHelmet)
                                    res += ("\n[FFFF00]Rare[-]");

                                break;

                            case 5:
                                res += ("\nCrea un escudo que absorbe 30 de daño y restaura 6 puntos cada turno");

                                break;

                            case 6:
                                res += ("\npuede teletransportarse soldado");

                                break;

                            case 7:
                                res += ("\nregenera la salud");

                                break;

                            case 8:
                                res += ("\npuede aumentar el movimiento");

                                break;
                        }

                        if (at.speedBonus > 0)
                        {
                            res += ("\n+ " + at.speedBonus + " velocidad");

                        }

                        if (at.speedBonus < 0)
                        {
                            res += ("\n " + at.speedBonus + " velocidad");

                        }

                        if (at.dodgeBonus > 0)
                        {
                            res += ("\n+ " + at.dodgeBonus + " esquivar oportunidad");

                        }
                        if (at.critBonus > 0)
                        {
                            res += ("\n+ " + at.critBonus + " oportunidad crítica");

                        }
                        if (at.accuracyBonus > 0)
                        {
                            res += ("\n+ " + at.accuracyBonus + " exactitud");

                        }
                        if (at.resourceBonus > 0)
                        {
                            res += ("\n+ " + at.resourceBonus + " energía");

                        }
                        res += ("[/i]");

                        res += "[00ff00]";
                        // The Spanish armor mod lines are written in English.
                        switch (mods)
                        {
                            //hp
                            case "15":
                                res += ("\n+ Health regeneration");

                                break;
                            //armor
                            case "16":
                                res += ("\n+ 3 to armor");

                                break;
                            //resource
                            case "17":
                                res += ("\n+ 50% energy regeneration");

                                break;
                            //psi immune
                            case "18":
                                res += ("\n+ psionic immunity");

                                break;
                            default:
                                break;
                        }
                        res += "[-][/i]";

                        var bonus = 0;
                        res += "[ffff00]";
                        switch (armorArchetype)
                        {
                            case 1:
                                bonus = 10 * (at.quality + 1);
                                res += ("\n+" + bonus + " a la salud");
                                break;
                            case 2:
                                bonus = (at.quality + 1);
                                res += ("\n+" + bonus + " a la armadura");
                                break;
                            case 3:
                                bonus = 4 * (at.quality + 1);
                                res += ("\n+" + bonus + " a precisión");
                                break;
                            case 4:
                                bonus = (at.quality + 1);
                                res += ("\n+" + bonus + " al daño");
                                break;
                            case 5:
                                bonus = 2 * (at.quality + 1);
                                res += ("\n+" + bonus + " para esquivar");
                                break;
                            case 6:
                                bonus = 2 * (at.quality + 1);
                                res += ("\n+" + bonus + " a probabilidad de crítico");
                                break;
                            case 7:
                                bonus = 10 * (at.quality + 1);
                                res += ("\n+" + bonus + " energía");
                                break;
                            default:
                                break;
                        }
                        res += "[-][/i]";
                        break;
                    case InvItemType.weapon:
                        var wt = Character.weaponsData[dataId];
                        res += "[b]";
                        res += wt.name;
                        res += "[/b]\n[i]";
                        if (wt.id != 6 && wt.id != 21)
                        {
                            res += ("\nDaño: " + (wt.basicDamage * Mathf.Max(1, wt.projectilesAmount)) + " (" + wt.projectilesAmount + " balas)");
                        }
                        // The Spanish weapon block prints no preferred-class lines for any weapon.
                        switch (wt.id)
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 14:
                                res += ("\nMunición: " + wt.maxAmmo);
                                res += ("\nPrecisión: " + wt.basicAccuracyKoefficent * 100 + "%");
                                break;
                            case 3:
                            case 4:
                            case 9:
                            case 10:
                                res += ("\nMunición: " + wt.maxAmmo);
                                res += ("\nPrecisión: " + wt.basicAccuracyKoefficent * 100 + "%");

                                break;
                            case 5:
                                res += ("\nMunición: " + wt.maxAmmo);
                                res += ("\nAccuracy: " + wt.basicAccuracyKoefficent * 100 + "%");
                                break;
                            case 6:
                                res += ("\nDamage: 58 (" + wt.projectilesAmount + " bullets)");
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nMunición: " + wt.maxAmmo);
                                res += ("\nDaño de área explosivo");
                                res += ("\nPrecisión: " + wt.basicAccuracyKoefficent * 100 + "%");
                                break;
                            case 21:
                                res += ("\nDamage: 21 (" + wt.projectilesAmount + " bullets)");
                                res += ("\nMunición: " + wt.maxAmmo);
                                res += ("\nDaño de área explosivo");
                                res += ("\nPrecisión: " + wt.basicAccuracyKoefficent * 100 + "%");
                                break;
                            case 12:
                                res += ("\nMunición: " + wt.maxAmmo);
                                res += ("\nPrecisión: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nCongela y ralentiza al enemigo");
                                break;
                            case 18:
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nMunición: " + wt.maxAmmo);
                                res += ("\nHala los enemigos hacia a ti. Daño de área explosivo.");
                                res += ("\nPrecisión: " + wt.basicAccuracyKoefficent * 100 + "%");
                                break;
                            case 7:
                            case 8:
                            case 15:
                                res += ("\nMunición: " + wt.maxAmmo);
                                res += ("\nPrecisión: " + wt.basicAccuracyKoefficent * 100 + "%");
                                break;
                            case 16:
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nMunición: " + wt.maxAmmo);
                                res += ("\nPrecisión: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nAtraviesa múltiples objetivos y muros");
                                break;
                            case 17:
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nMunición: " + wt.maxAmmo);
                                res += ("\nPrecisión: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nrestaura la energía en cada disparo");
                                break;
                            case 19:
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nMunición: " + wt.maxAmmo);
                                res += ("\nPrecisión: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nPuede quemar el suelo cerca del objetivo");
                                break;
                            case 23:
                                res += ("\nMunición: " + wt.maxAmmo);
                                res += ("\nPrecisión: " + wt.basicAccuracyKoefficent * 100 + "%");
                                res += ("\nEquipado con lanzagranadas con sub-cañón");
                                break;
                            case 24:
                                res += ("\nQuema a todos los enemigos en rango");
                                break;
                            case 13:
                                res += ("\n[FFFF00]Rare[-]");
                                res += ("\nArma de combate cuerpo a cuerpo");
                                break;
                            default:
                                res += ("\nMunición: " + wt.maxAmmo);
                                res += ("\nPrecisión: " + wt.basicAccuracyKoefficent * 100 + "%");
                                break;

                        }

                        res += "[00ff00]";
                        var mtx = WeaponsModManager.instance.GetModsBonuses(ModsFromString(mods));


                        if (mtx[0] != 0)
                        {
                            res += ("\n" + (mtx[0] > 0 ? "+" : string.Empty) + mtx[0] + " al daño ");
                        }

                        if (mtx[1] > 0)
                            res += ("\n+" + mtx[1] + " a precisión ");

                        if (mtx[2] > 0)
                            res += ("\n+" + mtx[2] + " a las balas ");

                        if (mtx[3] > 0)
                            res += ("\n+" + mtx[3] + " a munición ");

                        if (mtx[4] > 0)
                            res += ("\n-" + mtx[4] + " a turnos necesarios ");

                        if (mtx[5] > 0)
                            res += ("\n+" + mtx[5] + " a la salud ");

                        if (mtx[6] > 0)
                            res += ("\n+" + mtx[6] + " a la velocidad ");

                        if (mtx[7] > 0)
                            res += ("\n+" + mtx[7] + " para esquivar ");

                        res += "[-][/i]";
                        break;

                    case InvItemType.secondaryEquip:

                        res = equipmentNamesSP[dataId].ToString();
                        res += ("\n" + equipmentDescriptionsSP[dataId]);
                        break;
                    default:
                        break;
                }
                break;

            default:
                break;

        }
        return res;
    }
}
