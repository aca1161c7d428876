/*
 * Builds the rich-text tooltip for a weapon, covering its stats and installed mods, in the current
 * language. GetTooltipMod branches first on Localization.language and then on weapon.id. It
 * appends a name header, a damage line, ammo and accuracy lines, a preferred-class hint and any
 * special-effect note, as each id calls for. It then turns weapon.mods into mods with
 * ModsFromString and asks WeaponsModManager.instance.GetModsBonuses for an integer array of
 * bonuses. One green line is appended for each bonus that passes its check; a language outside the
 * six cases yields an empty string.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour {
    /// <summary>
    /// Returns the tooltip text for one weapon, assembled by repeated string concatenation. The
    /// markup uses bracket tags: [b] and [/b] for bold, [i] and [/i] for italic, a hex colour in
    /// brackets to start a colour and [-] to end it. Any change to one language block has to keep
    /// these tags paired inside that block.
    /// </summary>
    public string GetTooltipMod(Weapon weapon)
	{
		// Starts empty so that a language string matching none of the cases below returns an empty
		// tooltip rather than null.
		string text = string.Empty;
		// A C# string switch compares exactly and case-sensitively, so the value in
		// Localization.language must match one of these six names character for character.
		switch (Localization.language)
		{
		case "English":
			// The name is bold, and an italic span opens right after it; that span stays open
			// through the stats and bonuses until the closing tags at the end of this block.
			text += "[b]";
			text += weapon.name;
			text += "[/b]\n[i]";
			// Shown damage is basicDamage times the projectile count, with Mathf.Max keeping the
			// multiplier at least 1. For example, basicDamage 8 with projectilesAmount 6 gives
			// "Damage: 48 (6 bullets)". With projectilesAmount 0 it gives "Damage: 8 (0 bullets)",
			// because the raw count is still printed in the brackets.
			text = text + "\nDamage: " + weapon.basicDamage * Mathf.Max(1, weapon.projectilesAmount) + " (" + weapon.projectilesAmount + " bullets)";
			// The id selects which extra lines follow the damage line. Ids with no case of their
			// own fall to default and get only ammo and accuracy.
			switch (weapon.id)
			{
			case 0:
			case 1:
			case 2:
			case 14:
				text = text + "\nAmmo: " + weapon.maxAmmo;
				// The accuracy coefficient is stored as a fraction and shown as a percentage, so
				// 0.5 is printed as "50%".
				text = text + "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nPreferred class: Support (+5% accuracy)";
				break;
			case 3:
			case 4:
			case 9:
			case 10:
				text = text + "\nAmmo: " + weapon.maxAmmo;
				text = text + "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nPreferred class: Shooter (+5% accuracy)";
				break;
			// Id 5 has its own case but produces the same lines as the 3, 4, 9 and 10 group.
			case 5:
				text = text + "\nAmmo: " + weapon.maxAmmo;
				text = text + "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nPreferred class: Shooter (+5% accuracy)";
				break;
			case 6:
				// A rarity marker tinted yellow; the trailing [-] ends the colour so the following
				// lines return to the surrounding style.
				text += "\n[FFFF00]Rare[-]";
				text = text + "\nAmmo: " + weapon.maxAmmo;
				text += "\nExplosive area damage";
				text = text + "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nPreferred class: Shooter (+5% accuracy)";
				break;
			case 21:
				text = text + "\nAmmo: " + weapon.maxAmmo;
				text += "\nExplosive area damage";
				text = text + "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nPreferred class: Assault (+5% accuracy)";
				break;
			case 12:
				text = text + "\nAmmo: " + weapon.maxAmmo;
				text = text + "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nFreezes and slows down enemy";
				break;
			case 18:
				text += "\n[FFFF00]Rare[-]";
				text = text + "\nAmmo: " + weapon.maxAmmo;
				text += "\nPulls enemies towards. Explosive area damage";
				text = text + "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nPreferred class: Shooter (+5% accuracy)";
				break;
			case 7:
			case 8:
			case 15:
				text = text + "\nAmmo: " + weapon.maxAmmo;
				text = text + "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nPreferred class: Assault (+5% accuracy)";
				break;
			case 16:
				text += "\n[FFFF00]Rare[-]";
				text = text + "\nAmmo: " + weapon.maxAmmo;
				text = text + "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nPreferred class: Soldier (+5% accuracy)";
				text += "\nPierces through multiple targets and walls";
				break;
			case 17:
				text += "\n[FFFF00]Rare[-]";
				text = text + "\nAmmo: " + weapon.maxAmmo;
				text = text + "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nPreferred class: Support (+5% accuracy)";
				text += "\nRestores 10 rage/energy/focus per hit";
				break;
			case 19:
				text += "\n[FFFF00]Rare[-]";
				text = text + "\nAmmo: " + weapon.maxAmmo;
				text = text + "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nPreferred class: Assault (+5% accuracy)";
				text += "\nCan burn ground near target";
				break;
			case 23:
				text = text + "\nAmmo: " + weapon.maxAmmo;
				text = text + "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nEquipped with sub-barrel grenade launcher";
				break;
			case 24:
				// Id 24 gets no ammo or accuracy line, only its effect note under the damage line.
				text += "\nBurns all enemies in range";
				break;
			// C# matches case labels regardless of where they appear in the switch. Putting
			// default before case 13 therefore does not stop id 13 from reaching its own branch.
			default:
				text = text + "\nAmmo: " + weapon.maxAmmo;
				text = text + "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
				break;
			// Id 13 shows no ammo or accuracy, only the rarity marker and a melee note.
			case 13:
				text += "\n[FFFF00]Rare[-]";
				text += "\nMelee weapon";
				break;
			}
			// Opens a green colour span for the mod bonus lines; it is closed by the [-] at the
			// end of this block.
			text += "[00ff00]";
			// The bonus array is read at indices 0 through 7, so GetModsBonuses must return at
			// least eight entries. A shorter array would throw IndexOutOfRangeException at the
			// first missing index.
			int[] engBonuses = WeaponsModManager.instance.GetModsBonuses(ModsFromString(weapon.mods));
			// Index 0 is shown for any nonzero value, unlike the other indices. A positive value
			// gets an explicit plus, and a negative one keeps its own minus sign from the int: 4
			// prints "+4 to damage " and -3 prints "-3 to damage ".
			if (engBonuses[0] != 0)
			{
				text = text + "\n" + ((engBonuses[0] > 0) ? "+" : string.Empty) + engBonuses[0] + " to damage ";
			}
			// Indices 1 to 7 are shown only when positive, so a zero or negative bonus on these
			// adds no line at all.
			if (engBonuses[1] > 0)
			{
				text = text + "\n+" + engBonuses[1] + " to accuracy ";
			}
			if (engBonuses[2] > 0)
			{
				text = text + "\n+" + engBonuses[2] + " to bullets fired ";
			}
			if (engBonuses[3] > 0)
			{
				text = text + "\n+" + engBonuses[3] + " to ammo capacity ";
			}
			if (engBonuses[4] > 0)
			{
				// Index 4 is printed with a leading minus, so a stored value of 1 reads "-1 to
				// turns needed ". The positive bonus is displayed as a reduction.
				text = text + "\n-" + engBonuses[4] + " to turns needed ";
			}
			if (engBonuses[5] > 0)
			{
				text = text + "\n+" + engBonuses[5] + " to health ";
			}
			if (engBonuses[6] > 0)
			{
				text = text + "\n+" + engBonuses[6] + " to speed ";
			}
			if (engBonuses[7] > 0)
			{
				text = text + "\n+" + engBonuses[7] + " to dodge ";
			}
			// Closes the green colour span and then the italic span opened after the name, in the
			// reverse of their opening order.
			text += "[-][/i]";
			break;
		// The Russian block uses weapon.rusName instead of weapon.name and writes no bold or
		// italic tags. Only the colour tags are present here.
		case "Russian":
			text += weapon.rusName;
			// Same damage formula as the English block, with a Russian label, for every id
			// including 6 and 21.
			text = text + "\nУрон: " + weapon.basicDamage * Mathf.Max(1, weapon.projectilesAmount) + " (" + weapon.projectilesAmount + " пули)";
			// This switch has no case for 12 or 13, so those ids fall to default and show ammo and
			// accuracy only, without a freeze or melee note.
			switch (weapon.id)
			{
			case 0:
			case 1:
			case 2:
			case 14:
				text = text + "\nПатроны: " + weapon.maxAmmo;
				text = text + "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nПредпочитаемый класс: Поддержка (+5% точность)";
				break;
			case 3:
			case 4:
			case 9:
			case 10:
				text = text + "\nПатроны: " + weapon.maxAmmo;
				text = text + "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nПредпочитаемый класс: Стрелок (+5% точность)";
				break;
			case 5:
				text = text + "\nПатроны: " + weapon.maxAmmo;
				text = text + "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nПредпочитаемый класс: Стрелок (+5% точность)";
				break;
			case 6:
				// Yellow rarity marker, closed with [-] in the same way as the English block.
				text += "\n[FFFF00]Редкий[-]";
				text = text + "\nПатроны: " + weapon.maxAmmo;
				text += "\nУрон по площади";
				text = text + "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nПредпочитаемый класс: Стрелок (+5% точность)";
				break;
			case 18:
				text += "\n[FFFF00]Редкий[-]";
				text = text + "\nПатроны: " + weapon.maxAmmo;
				text += "\nПритягивает врагов. Урон по площади.";
				text = text + "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nПредпочитаемый класс: Стрелок (+5% точность)";
				break;
			case 7:
			case 8:
			case 15:
				text = text + "\nПатроны: " + weapon.maxAmmo;
				text = text + "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nПредпочитаемый класс: Штурмовик (+5% точность)";
				break;
			case 16:
				text += "\n[FFFF00]Редкий[-]";
				text = text + "\nПатроны: " + weapon.maxAmmo;
				text = text + "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nПредпочитаемый класс: Стрелок (+5% точность)";
				text += "\nПробивает через нескольких врагов и стены";
				break;
			case 17:
				text += "\n[FFFF00]Редкий[-]";
				text = text + "\nПатроны: " + weapon.maxAmmo;
				text = text + "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nПредпочитаемый класс: Поддержка (+5% точность)";
				text += "\nВосстанавливает 10 энергии за выстрел";
				break;
			case 19:
				text += "\n[FFFF00]Редкий[-]";
				text = text + "\nПатроны: " + weapon.maxAmmo;
				text = text + "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nПредпочитаемый класс: Штурмовик (+5% точность)";
				text += "\nМожет поджечь землю под целью";
				break;
			case 23:
				text = text + "\nПатроны: " + weapon.maxAmmo;
				text = text + "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nОборудован подствольным гранатометом";
				break;
			case 21:
				// For id 21 this fixed-number damage line is appended after the computed damage
				// line written before the switch.
				text = text + "\nУрон: 21 (" + weapon.projectilesAmount + " пули)";
				text = text + "\nПатроны: " + weapon.maxAmmo;
				text += "\nУрон по площади";
				text = text + "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nПредпочитаемый класс: Стрелок (+5% точность)";
				break;
			case 24:
				// As in English, id 24 shows only its effect note, with no ammo or accuracy line.
				text += "\nПоджигает всех врагов в радиусе поражения";
				break;
			default:
				text = text + "\nПатроны: " + weapon.maxAmmo;
				text = text + "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
				break;
			}
			// Opens the green span for the bonus lines; the block closes it with a lone [-]
			// because no italic span was opened here.
			text += "[00ff00]";
			int[] rusBonuses = WeaponsModManager.instance.GetModsBonuses(ModsFromString(weapon.mods));
			// In this block index 0 is checked with > 0, like the other indices. A negative damage
			// bonus therefore produces no line here, whereas the other languages print it.
			if (rusBonuses[0] > 0)
			{
				text = text + "\n+" + rusBonuses[0] + " к урону ";
			}
			if (rusBonuses[1] > 0)
			{
				text = text + "\n+" + rusBonuses[1] + " к точности ";
			}
			if (rusBonuses[2] > 0)
			{
				text = text + "\n+" + rusBonuses[2] + " к пулям ";
			}
			if (rusBonuses[3] > 0)
			{
				text = text + "\n+" + rusBonuses[3] + " к боезапасу ";
			}
			if (rusBonuses[4] > 0)
			{
				// As in English, the positive turns bonus is printed behind a minus sign.
				text = text + "\n-" + rusBonuses[4] + " к ходам для выстрела ";
			}
			if (rusBonuses[5] > 0)
			{
				text = text + "\n+" + rusBonuses[5] + " к здоровью ";
			}
			if (rusBonuses[6] > 0)
			{
				text = text + "\n+" + rusBonuses[6] + " к скорости ";
			}
			if (rusBonuses[7] > 0)
			{
				text = text + "\n+" + rusBonuses[7] + " к уклонению ";
			}
			text += "[-]";
			break;
		// Follows the English layout: a bold name, an italic span and then the stats.
		case "French":
			text += "[b]";
			text += weapon.name;
			text += "[/b]\n[i]";
			// Ids 6 and 21 skip the computed damage line; their own cases below write a damage
			// line with a fixed number instead. Any other id gets basicDamage times the projectile
			// count, with a minimum multiplier of 1.
			if (weapon.id != 6 && weapon.id != 21)
			{
				text = text + "\nDommage: " + weapon.basicDamage * Mathf.Max(1, weapon.projectilesAmount) + " (" + weapon.projectilesAmount + " balles)";
			}
			switch (weapon.id)
			{
			case 0:
			case 1:
			case 2:
			case 14:
				text = text + "\nMunitions: " + weapon.maxAmmo;
				text = text + "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nClasse Préférée: Support (+5% précision)";
				break;
			case 3:
			case 4:
			case 9:
			case 10:
				text = text + "\nMunitions: " + weapon.maxAmmo;
				text = text + "\nPrécisiony: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nClasse Préférée: Tireur (+5% précision)";
				break;
			case 5:
				text = text + "\nMunitions: " + weapon.maxAmmo;
				text = text + "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nClasse Préférée: Tireur (+5% précision)";
				break;
			case 6:
				// For id 6 the damage figure is a literal in the string, so changes to basicDamage
				// or projectilesAmount do not affect the number printed. Only the bullet count in
				// the brackets follows the weapon.
				text = text + "\nDommage: 58 (" + weapon.projectilesAmount + " bullets)";
				text += "\n[FFFF00]Rare[-]";
				text = text + "\nMunitions: " + weapon.maxAmmo;
				text += "\nDégâts de zone explosifs";
				text = text + "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nClasse Préférée: Tireur (+5% précision)";
				break;
			case 21:
				// Fixed damage figure for id 21, written because the computed line above was
				// skipped for this id.
				text = text + "\nDommage: 21 (" + weapon.projectilesAmount + " bullets)";
				text = text + "\nMunitions: " + weapon.maxAmmo;
				text += "\nDégâts de zone explosifs";
				text = text + "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nClasse Préférée: Assaut (+5% précision)";
				break;
			case 12:
				text = text + "\nMunitions: " + weapon.maxAmmo;
				text = text + "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nGèle et ralentit l’ennemi";
				break;
			case 18:
				text += "\n[FFFF00]Rare[-]";
				text = text + "\nMunitions: " + weapon.maxAmmo;
				text += "\nAttire les ennemis. Dégâts de zone explosifs";
				text = text + "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nClasse Préférée: Tireur (+5% précision)";
				break;
			case 7:
			case 8:
			case 15:
				text = text + "\nMunitions: " + weapon.maxAmmo;
				text = text + "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nClasse Préférée: Assaut (+5% précision)";
				break;
			case 16:
				text += "\n[FFFF00]Rare[-]";
				text = text + "\nMunitions: " + weapon.maxAmmo;
				text = text + "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nClasse Préférée: Tireur (+5% précision)";
				text += "\nTransperce de multiples cibles et murs";
				break;
			case 17:
				text += "\n[FFFF00]Rare[-]";
				text = text + "\nMunitions: " + weapon.maxAmmo;
				text = text + "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nClasse Préférée: Support (+5% précision)";
				text += "\nrestaure l'énergie";
				break;
			case 19:
				text += "\n[FFFF00]Rare[-]";
				text = text + "\nMunitions: " + weapon.maxAmmo;
				text = text + "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nClasse Préférée: Assaut (+5% précision)";
				text += "\nPeut brûler le sol près de la cible";
				break;
			case 23:
				text = text + "\nMunitions: " + weapon.maxAmmo;
				text = text + "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nÉquipé d’un lance-grenades sous le canon";
				break;
			case 24:
				text += "\nBrûle tous les ennemis à portée";
				break;
			// The default case sits before case 13 here too. Id 13 still matches its own label and
			// gets only the rarity and melee lines.
			default:
				text = text + "\nMunitions: " + weapon.maxAmmo;
				text = text + "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
				break;
			case 13:
				text += "\n[FFFF00]Rare[-]";
				text += "\nArme de Mêlée";
				break;
			}
			text += "[00ff00]";
			int[] frBonuses = WeaponsModManager.instance.GetModsBonuses(ModsFromString(weapon.mods));
			// Index 0 uses the same nonzero check and sign handling as the English block. For
			// example, -2 prints "-2 aux dégâts".
			if (frBonuses[0] != 0)
			{
				text = text + "\n" + ((frBonuses[0] > 0) ? "+" : string.Empty) + frBonuses[0] + " aux dégâts";
			}
			if (frBonuses[1] > 0)
			{
				text = text + "\n+" + frBonuses[1] + " à la précision ";
			}
			if (frBonuses[2] > 0)
			{
				text = text + "\n+" + frBonuses[2] + " aux balles tirées";
			}
			if (frBonuses[3] > 0)
			{
				text = text + "\n+" + frBonuses[3] + " à la capacité en munitions";
			}
			if (frBonuses[4] > 0)
			{
				text = text + "\n-" + frBonuses[4] + " par tours nécessaires ";
			}
			if (frBonuses[5] > 0)
			{
				text = text + "\n+" + frBonuses[5] + " à la santé";
			}
			if (frBonuses[6] > 0)
			{
				text = text + "\n+" + frBonuses[6] + " à la vitesse";
			}
			if (frBonuses[7] > 0)
			{
				text = text + "\n+" + frBonuses[7] + " à esquiver";
			}
			// Closes the green span and then the italic span opened after the bold name.
			text += "[-][/i]";
			break;
		// The German block has the same structure as the French one, including the damage-line
		// skip for ids 6 and 21.
		case "German":
			text += "[b]";
			text += weapon.name;
			text += "[/b]\n[i]";
			// Ids 6 and 21 are excluded here and get their damage figures from their own cases
			// below.
			if (weapon.id != 6 && weapon.id != 21)
			{
				text = text + "\nSchaden: " + weapon.basicDamage * Mathf.Max(1, weapon.projectilesAmount) + " (" + weapon.projectilesAmount + " Kugeln)";
			}
			switch (weapon.id)
			{
			case 0:
			case 1:
			case 2:
			case 14:
				text = text + "\nMunition: " + weapon.maxAmmo;
				text = text + "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nBevorzugte Klasse: Unterstützer (+5% genauigkeit)";
				break;
			case 3:
			case 4:
			case 9:
			case 10:
				text = text + "\nMunition: " + weapon.maxAmmo;
				text = text + "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nBevorzugte Klasse: Schütze (+5% genauigkeit)";
				break;
			case 5:
				text = text + "\nMunition: " + weapon.maxAmmo;
				text = text + "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nBevorzugte Klasse: Schütze (+5% genauigkeit)";
				break;
			case 6:
				// Id 6 prints a fixed number in place of the computed damage and also adds a
				// separate line with weapon.maxAmmo further down.
				text = text + "\nMunition: 58 (" + weapon.projectilesAmount + " bullets)";
				text += "\n[FFFF00]Rare[-]";
				text = text + "\nAmmo: " + weapon.maxAmmo;
				text += "\nExplosionsgefährdeter Bereich";
				text = text + "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nBevorzugte Klasse: Schütze (+5% genauigkeit)";
				break;
			case 21:
				// Fixed damage figure for id 21, written because the computed line above was
				// skipped for this id.
				text = text + "\nDamage: 21 (" + weapon.projectilesAmount + " bullets)";
				text = text + "\nMunition: " + weapon.maxAmmo;
				text += "\nExplosionsgefährdeter Bereich";
				text = text + "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nBevorzugte Klasse: Eroberer (+5% genauigkeit)";
				break;
			case 12:
				text = text + "\nMunition: " + weapon.maxAmmo;
				text = text + "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nFriert ein und verlangsamt den Gegner";
				break;
			case 18:
				text += "\n[FFFF00]Rare[-]";
				text = text + "\nMunition: " + weapon.maxAmmo;
				text += "\nZieht Gegner an. Explosionsgefährdeter Bereich";
				text = text + "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nBevorzugte Klasse: Schütze (+5% genauigkeit)";
				break;
			case 7:
			case 8:
			case 15:
				text = text + "\nMunition: " + weapon.maxAmmo;
				text = text + "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nBevorzugte Klasse: Eroberer (+5% genauigkeit)";
				break;
			case 16:
				text += "\n[FFFF00]Rare[-]";
				text = text + "\nMunition: " + weapon.maxAmmo;
				text = text + "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nBevorzugte Klasse: Schütze (+5% genauigkeit)";
				text += "\nDurchdringt mehrere Ziele und Wände";
				break;
			case 17:
				text += "\n[FFFF00]Rare[-]";
				text = text + "\nMunition: " + weapon.maxAmmo;
				text = text + "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nBevorzugte Klasse: Unterstützer (+5% genauigkeit)";
				text += "\nRestores 10 rage/energy/focus per hit";
				break;
			case 19:
				text += "\n[FFFF00]Rare[-]";
				text = text + "\nMunition: " + weapon.maxAmmo;
				text = text + "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nBevorzugte Klasse: Eroberer (+5% genauigkeit)";
				text += "\nKann den Boden in der Nähe des Ziels verbrennen";
				break;
			case 23:
				text = text + "\nMunition: " + weapon.maxAmmo;
				text = text + "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nAusgestattet mit laufgestütztem Granatwerfer";
				break;
			case 24:
				text += "\nVerbrennt alle Feinde in Reichweite";
				break;
			default:
				text = text + "\nMunition: " + weapon.maxAmmo;
				text = text + "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
				break;
			// Id 13 is matched by its own label even though it follows default in the source.
			case 13:
				text += "\n[FFFF00]Rare[-]";
				text += "\nNahkampfwaffe";
				break;
			}
			text += "[00ff00]";
			// The bonus lines in this block use the same labels as the English block. The checks
			// are the same too: nonzero for index 0 and positive-only for indices 1 to 7.
			int[] geBonuses = WeaponsModManager.instance.GetModsBonuses(ModsFromString(weapon.mods));
			if (geBonuses[0] != 0)
			{
				text = text + "\n" + ((geBonuses[0] > 0) ? "+" : string.Empty) + geBonuses[0] + " to damage ";
			}
			if (geBonuses[1] > 0)
			{
				text = text + "\n+" + geBonuses[1] + " to accuracy ";
			}
			if (geBonuses[2] > 0)
			{
				text = text + "\n+" + geBonuses[2] + " to bullets fired ";
			}
			if (geBonuses[3] > 0)
			{
				text = text + "\n+" + geBonuses[3] + " to ammo capacity ";
			}
			if (geBonuses[4] > 0)
			{
				// The turns bonus is again shown with a leading minus, so 2 reads "-2 to turns
				// needed ".
				text = text + "\n-" + geBonuses[4] + " to turns needed ";
			}
			if (geBonuses[5] > 0)
			{
				text = text + "\n+" + geBonuses[5] + " to health ";
			}
			if (geBonuses[6] > 0)
			{
				text = text + "\n+" + geBonuses[6] + " to speed ";
			}
			if (geBonuses[7] > 0)
			{
				text = text + "\n+" + geBonuses[7] + " to dodge ";
			}
			text += "[-][/i]";
			break;
		// Like English, the Chinese block computes damage for every id, 6 and 21 included, and
		// wraps the text in bold and italic tags.
		case "Chinese":
			text += "[b]";
			text += weapon.name;
			text += "[/b]\n[i]";
			// For example, basicDamage 10 with projectilesAmount 3 gives 30, followed by the count
			// 3 in brackets.
			text = text + "\n损伤: " + weapon.basicDamage * Mathf.Max(1, weapon.projectilesAmount) + " (" + weapon.projectilesAmount + " 子弹)";
			switch (weapon.id)
			{
			case 0:
			case 1:
			case 2:
			case 14:
				text = text + "\n弹药: " + weapon.maxAmmo;
				text = text + "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\n首选类型: 支持 (+5% 准确性)";
				break;
			case 3:
			case 4:
			case 9:
			case 10:
				text = text + "\n弹药: " + weapon.maxAmmo;
				text = text + "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\n首选类型: 射手 (+5% 准确性)";
				break;
			case 5:
				text = text + "\n弹药: " + weapon.maxAmmo;
				text = text + "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\n首选类型: 射手 (+5% 准确性)";
				break;
			case 6:
				// For id 6 the effect line comes before the ammo and accuracy lines, unlike the
				// English order.
				text += "\n[FFFF00]罕见[-]";
				text += "\n爆炸区域受损";
				text = text + "\n弹药: " + weapon.maxAmmo;
				text = text + "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\n首选类型: 射手 (+5% 准确性)";
				break;
			case 21:
				text += "\n爆炸区域受损";
				text = text + "\n弹药: " + weapon.maxAmmo;
				text = text + "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\n首选类型: 突击 (+5% 准确性)";
				break;
			case 12:
				text = text + "\n弹药: " + weapon.maxAmmo;
				text = text + "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\n冻结并减缓敌人的速度";
				break;
			case 18:
				text += "\n[FFFF00]罕见[-]";
				text = text + "\n弹药: " + weapon.maxAmmo;
				text = text + "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
				// For id 18 the effect note is placed after accuracy rather than between ammo and
				// accuracy.
				text += "\n将敌人拉向爆炸区域受损";
				text += "\n首选类型: 射手 (+5% 准确性)";
				break;
			case 7:
			case 8:
			case 15:
				text = text + "\n弹药: " + weapon.maxAmmo;
				text = text + "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\n首选类型: 突击 (+5% 准确性)";
				break;
			case 16:
				text += "\n[FFFF00]罕见[-]";
				text = text + "\n弹药: " + weapon.maxAmmo;
				text = text + "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\n首选类型: 射手 (+5% 准确性)";
				text += "\n穿过多个目标和墙壁";
				break;
			case 17:
				text += "\n[FFFF00]罕见[-]";
				text = text + "\n弹药: " + weapon.maxAmmo;
				text = text + "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\n首选类型: 支持 (+5% 准确性)";
				text += "\n恢复能量";
				break;
			case 19:
				text += "\n[FFFF00]罕见[-]";
				text = text + "\n弹药: " + weapon.maxAmmo;
				text = text + "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\n首选类型: 突击 (+5% 准确性)";
				text += "\n可燃烧目标附近的地面";
				break;
			case 23:
				text = text + "\n弹药: " + weapon.maxAmmo;
				text = text + "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\n配备分桶榴弹发射器";
				break;
			case 24:
				// Id 24 again gets only its effect note.
				text += "\n烧毁范围内的所有敌人";
				break;
			default:
				text = text + "\n弹药: " + weapon.maxAmmo;
				text = text + "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
				break;
			case 13:
				text += "\n[FFFF00]罕见[-]";
				text += "\n近战武器";
				break;
			}
			text += "[00ff00]";
			// Same bonus lookup as the other blocks; the array must again have at least eight
			// entries.
			int[] cnBonuses = WeaponsModManager.instance.GetModsBonuses(ModsFromString(weapon.mods));
			if (cnBonuses[0] != 0)
			{
				// Index 0 is shown for any nonzero value, with a plus added only when the value is
				// positive.
				text = text + "\n" + ((cnBonuses[0] > 0) ? "+" : string.Empty) + cnBonuses[0] + " 损伤 ";
			}
			if (cnBonuses[1] > 0)
			{
				text = text + "\n+" + cnBonuses[1] + " 准确性 ";
			}
			if (cnBonuses[2] > 0)
			{
				text = text + "\n+" + cnBonuses[2] + " 子弹 ";
			}
			if (cnBonuses[3] > 0)
			{
				text = text + "\n+" + cnBonuses[3] + " 弹药 ";
			}
			if (cnBonuses[4] > 0)
			{
				// The turns bonus keeps the minus prefix used in the other blocks.
				text = text + "\n-" + cnBonuses[4] + " 圈";
			}
			if (cnBonuses[5] > 0)
			{
				text = text + "\n+" + cnBonuses[5] + " 健康 ";
			}
			if (cnBonuses[6] > 0)
			{
				text = text + "\n+" + cnBonuses[6] + " 速度 ";
			}
			if (cnBonuses[7] > 0)
			{
				text = text + "\n+" + cnBonuses[7] + " 躲闪机会 ";
			}
			text += "[-][/i]";
			break;
		// The Spanish block adds no preferred-class line for any id; otherwise it follows the
		// French layout.
		case "Spanish":
			text += "[b]";
			text += weapon.name;
			text += "[/b]\n[i]";
			// Ids 6 and 21 skip the computed damage line and print a fixed figure in their own
			// cases instead.
			if (weapon.id != 6 && weapon.id != 21)
			{
				text = text + "\nDaño: " + weapon.basicDamage * Mathf.Max(1, weapon.projectilesAmount) + " (" + weapon.projectilesAmount + " balas)";
			}
			switch (weapon.id)
			{
			case 0:
			case 1:
			case 2:
			case 14:
				text = text + "\nMunición: " + weapon.maxAmmo;
				text = text + "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
				break;
			case 3:
			case 4:
			case 9:
			case 10:
				text = text + "\nMunición: " + weapon.maxAmmo;
				text = text + "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
				break;
			case 5:
				text = text + "\nMunición: " + weapon.maxAmmo;
				text = text + "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
				break;
			case 6:
				// Fixed damage figure for id 6, independent of basicDamage; only the bullet count
				// in the brackets comes from the weapon.
				text = text + "\nDamage: 58 (" + weapon.projectilesAmount + " bullets)";
				text += "\n[FFFF00]Rare[-]";
				text = text + "\nMunición: " + weapon.maxAmmo;
				text += "\nDaño de área explosivo";
				text = text + "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
				break;
			case 21:
				// Fixed damage figure for id 21, likewise independent of the weapon's damage
				// fields.
				text = text + "\nDamage: 21 (" + weapon.projectilesAmount + " bullets)";
				text = text + "\nMunición: " + weapon.maxAmmo;
				text += "\nDaño de área explosivo";
				text = text + "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
				break;
			case 12:
				text = text + "\nMunición: " + weapon.maxAmmo;
				text = text + "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nCongela y ralentiza al enemigo";
				break;
			case 18:
				text += "\n[FFFF00]Rare[-]";
				text = text + "\nMunición: " + weapon.maxAmmo;
				text += "\nHala los enemigos hacia a ti. Daño de área explosivo.";
				text = text + "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
				break;
			case 7:
			case 8:
			case 15:
				text = text + "\nMunición: " + weapon.maxAmmo;
				text = text + "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
				break;
			case 16:
				text += "\n[FFFF00]Rare[-]";
				text = text + "\nMunición: " + weapon.maxAmmo;
				text = text + "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nAtraviesa múltiples objetivos y muros";
				break;
			case 17:
				text += "\n[FFFF00]Rare[-]";
				text = text + "\nMunición: " + weapon.maxAmmo;
				text = text + "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nrestaura la energía en cada disparo";
				break;
			case 19:
				text += "\n[FFFF00]Rare[-]";
				text = text + "\nMunición: " + weapon.maxAmmo;
				text = text + "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nPuede quemar el suelo cerca del objetivo";
				break;
			case 23:
				text = text + "\nMunición: " + weapon.maxAmmo;
				text = text + "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
				text += "\nEquipado con lanzagranadas con sub-cañón";
				break;
			case 24:
				// Id 24 shows only its effect note beneath the damage line.
				text += "\nQuema a todos los enemigos en rango";
				break;
			default:
				text = text + "\nMunición: " + weapon.maxAmmo;
				text = text + "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
				break;
			// Id 13 reaches this branch through its own label despite following default.
			case 13:
				text += "\n[FFFF00]Rare[-]";
				text += "\nArma de combate cuerpo a cuerpo";
				break;
			}
			text += "[00ff00]";
			// Same lookup as the other blocks; with all eight entries at zero, only the empty
			// green span is added.
			int[] spBonuses = WeaponsModManager.instance.GetModsBonuses(ModsFromString(weapon.mods));
			// A negative damage bonus is printed with its own minus sign, and a positive one gets
			// a plus.
			if (spBonuses[0] != 0)
			{
				text = text + "\n" + ((spBonuses[0] > 0) ? "+" : string.Empty) + spBonuses[0] + " al daño ";
			}
			if (spBonuses[1] > 0)
			{
				text = text + "\n+" + spBonuses[1] + " a precisión ";
			}
			if (spBonuses[2] > 0)
			{
				text = text + "\n+" + spBonuses[2] + " a las balas ";
			}
			if (spBonuses[3] > 0)
			{
				text = text + "\n+" + spBonuses[3] + " a munición ";
			}
			if (spBonuses[4] > 0)
			{
				text = text + "\n-" + spBonuses[4] + " a turnos necesarios ";
			}
			if (spBonuses[5] > 0)
			{
				text = text + "\n+" + spBonuses[5] + " a la salud ";
			}
			if (spBonuses[6] > 0)
			{
				text = text + "\n+" + spBonuses[6] + " a la velocidad ";
			}
			if (spBonuses[7] > 0)
			{
				text = text + "\n+" + spBonuses[7] + " para esquivar ";
			}
			// Closes the green span and then the italic span opened after the name.
			text += "[-][/i]";
			break;
		}
		// Returns the assembled markup, or the initial empty string when no language case matched.
		return text;
	}
}
