/*
 * Builds the markup string shown as an inventory item's tooltip. It first branches on the current
 * Localization.language and then on the item type. Armor entries fetch the item through
 * Character.GetArmor and list its base armor, an id-specific rarity or ability line, non-zero stat
 * bonuses, one green mod line chosen by the mods string, and one yellow archetype line scaled by
 * the armor's quality. Weapon entries index Character.weaponsData and list damage, ammo, accuracy
 * and id-specific notes. Secondary equipment, where a language branch handles it, is just the
 * entry from a per-language name table.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;

public partial class MainMenuManager : MonoBehaviour
{
	/// <summary>
	/// Returns the tooltip text for one item. For weapons, dataId indexes Character.weaponsData,
	/// and for secondary equipment it indexes a name table. For armor it goes to Character.GetArmor
	/// together with isHelmet and armorArchetype. armorArchetype has two jobs: it helps select the
	/// armor and it picks the archetype bonus line. mods is compared as one whole string. An
	/// unrecognised language, or an item type that a language branch has no case for, returns an
	/// empty string.
	/// </summary>
	public string GetTooltip(GameManager.InvItemType type, int dataId, bool isHelmet, string mods, int armorArchetype)
	{
		// Starts empty so every branch can build the text with +=. It is also what gets returned
		// when no language or type case matches.
		string tooltip = string.Empty;
		// The language name is matched as an exact, case-sensitive string. Any other value,
		// including null, skips every case and leaves the tooltip empty.
		switch (Localization.language)
		{
		// Each language case repeats the same type switch with translated text. A change to a
		// formula or an id list has to be repeated in every branch to keep the languages in step.
		case "English":
			// Item types other than armor, weapon and secondaryEquip have no case here and leave
			// the tooltip empty.
			switch (type)
			{
			// The English armor text is a bold name, then an italic block of stats and bonuses,
			// then a green mod line and a yellow archetype line.
			case GameManager.InvItemType.armor:
			{
				// Every armor field read below (armorBase, id, the bonuses, quality) comes from
				// this returned item, not from dataId itself.
				Character.ArmorItem armor = Character.GetArmor (dataId, isHelmet, armorArchetype);
				// The bracket tags are text markup: [b]/[/b] bold the name, and [i] opens the
				// italic block that the [/i] after the bonus lines closes.
				tooltip += "[b]";
				tooltip += armor.name;
				tooltip += "[/b]\n[i]";
				// A zero or negative armorBase writes no Armor line, so the tooltip goes straight
				// to the id and bonus lines.
				if (armor.armorBase > 0) {
					tooltip += "\nArmor: " + armor.armorBase;
				}
					// Keyed on the returned item's id. Ids 3 and 4 get a yellow Rare tag, ids 5 to
					// 8 get one ability sentence each, and any other id adds nothing here.
					switch (armor.id) {
					case 3:case 4:
						tooltip += "\n[FFFF00]Rare[-]";
						break;
					case 5:
						tooltip += "\nGenerates shield that absorbs 30 damage and restores 6 points each turn";
						break;
					case 6:
						tooltip += "\nCan teleport the soldier one time per-battle";
						break;
					case 7:
						tooltip += "\nRegenerates 3 health points each turn";
						break;
					case 8:
						tooltip += "\nCan increase movement speed one time per-battle";
						break;
					}
				// Each bonus line appears only when its value is positive. A zero bonus is left
				// out completely, so armor with no bonuses shows only its name and armor value.
				if (armor.speedBonus > 0)
					tooltip += "\n+ " + armor.speedBonus + " speed";
				// A negative speed bonus gets its own line without the plus sign, because the
				// number already carries its minus sign. A speedBonus of -2 adds a line reading "
				// -2 speed".
				if (armor.speedBonus < 0)
					tooltip += "\n " + armor.speedBonus + " speed";

				if (armor.dodgeBonus > 0)
					tooltip += "\n+ " + armor.dodgeBonus + " dodge chance";

				if (armor.critBonus > 0)
					tooltip += "\n+ " + armor.critBonus + " critical chance";

				if (armor.accuracyBonus > 0)
					tooltip += "\n+ " + armor.accuracyBonus + " accuracy";

				if (armor.resourceBonus > 0)
					tooltip += "\n+ " + armor.resourceBonus + " energy/focus/rage";

				// Closes the italic block that was opened after the name.
				tooltip += "[/i]";

				// Opens green colour for the mod line. The [-] written after the mod switch ends
				// it.
				tooltip += "[00ff00]";
				// mods is compared as a whole string, so only exactly "15", "16", "17" or "18"
				// adds a line. Null, empty or a combined value such as "15,16" adds nothing, but
				// the green tags around it are still written.
				switch (mods) {
				case "15":
					tooltip += "\n+ Health regeneration";
					break;
				case "16":
					tooltip += "\n+ 3 to armor";
					break;
				case "17":
					tooltip += "\n+ 50% energy regeneration";
					break;
				case "18":
					tooltip += "\n+ psionic immunity";
					break;
				}
				// Ends the green colour and appends another [/i]. This happens whether or not a
				// mod line was written.
				tooltip += "[-][/i]";

				// The archetype bonus grows linearly with quality: bonus = multiplier * (quality +
				// 1). For example, archetype 1 at quality 2 gives 10 * 3 = 30 health, and
				// archetype 3 at quality 0 gives 4 * 1 = 4 accuracy. Archetypes outside 1 to 7 add
				// no line, but the yellow colour tags are still written.
				int bonus = 0;
				tooltip += "[ffff00]";
				switch (armorArchetype) {
					case 1:
						// quality is read from the item GetArmor returned. The same archetype can
						// therefore show different numbers on different pieces.
						bonus = 10*(armor.quality+1);
						tooltip += "\n+"+bonus+" to health";
						break;
					case 2:
						bonus = 1*(armor.quality+1);
						tooltip += "\n+"+bonus+" to armor";
						break;
					case 3:
						bonus = 4*(armor.quality+1);
						tooltip += "\n+"+bonus+" to accuracy";
						break;
					case 4:
						bonus = 1*(armor.quality+1);
						tooltip += "\n+"+bonus+" to damage";
						break;
					case 5:
						bonus = 2*(armor.quality+1);
						tooltip += "\n+"+bonus+" to dodge";
						break;
					case 6:
						bonus = 2*(armor.quality+1);
						tooltip += "\n+"+bonus+" to crit chance";
						break;
					case 7:
						bonus = 10*(armor.quality+1);
						tooltip += "\n+"+bonus+" to rage/focus/energy";
						break;
				}
				// Ends the yellow colour; the armor tooltip stops here.
				tooltip += "[-][/i]";
			} 
				break;

			case GameManager.InvItemType.weapon:
			{
				// dataId is used directly as an index into Character.weaponsData, while the switch
				// below tests the fetched weapon's own id field. The index and the id are separate
				// numbers.
				Weapon weapon  = Character.weaponsData[dataId];
				tooltip += "[b]";
				tooltip += weapon.name;
				tooltip += "[/b]\n[i]";
				// Shown damage is per-shot damage times the projectile count, with the count
				// clamped to at least 1. basicDamage 12 with 3 projectiles shows 36 (3 bullets).
				// With 0 projectiles it shows 12 (0 bullets), because the bracket prints the raw
				// projectilesAmount, not the clamped value.
				tooltip += "\nDamage: " + weapon.basicDamage*Mathf.Max(1,weapon.projectilesAmount) + " ("+weapon.projectilesAmount+ " bullets)";	

					// Ids in the same case group get identical text. Each group appends ammo and
					// accuracy plus its own extra lines, such as a preferred class, a Rare tag or
					// an effect.
					switch (weapon.id) {
					case 0:
					case 1:
					case 2:
					case 14:
						tooltip += "\nAmmo: " + weapon.maxAmmo;
						// Accuracy is stored as a fraction and scaled by 100 for display, so a
						// basicAccuracyKoefficent of 0.75 prints as 75%.
						tooltip += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nPreferred class: Support (+5% accuracy)";
						break;

					case 3:
					case 4:
					case 9:
					case 10:
						tooltip += "\nAmmo: " + weapon.maxAmmo;
						tooltip += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nPreferred class: Shooter (+5% accuracy)";
						break;

					case 5:
						tooltip += "\nAmmo: " + weapon.maxAmmo;
						tooltip += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nPreferred class: Shooter (+5% accuracy)";
						break;
					case 6:
						// The yellow Rare tag comes before the ammo line for the ids whose cases
						// add it.
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nAmmo: " + weapon.maxAmmo;
						tooltip += "\nExplosive area damage";
						tooltip += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nPreferred class: Shooter (+5% accuracy)";
						break;
					case 21:
						tooltip += "\nAmmo: " + weapon.maxAmmo;
						tooltip += "\nExplosive area damage";
						tooltip += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nPreferred class: Assault (+5% accuracy)";
						break;
					case 12:
						tooltip += "\nAmmo: " + weapon.maxAmmo;
						tooltip += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nFreezes and slows down enemy";
						break;
					case 18:
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nAmmo: " + weapon.maxAmmo;
						tooltip += "\nPulls enemies towards. Explosive area damage";
						tooltip += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nPreferred class: Shooter (+5% accuracy)";
						break;
					case 7:
					case 8:
					case 15:
						tooltip += "\nAmmo: " + weapon.maxAmmo;
						tooltip += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nPreferred class: Assault (+5% accuracy)";
					break;
					
					case 16:
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nAmmo: " + weapon.maxAmmo;
						tooltip += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nPreferred class: Soldier (+5% accuracy)";
						tooltip += "\nPierces through multiple targets and walls";
						break;
					
					case 17:
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nAmmo: " + weapon.maxAmmo;
						tooltip += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nPreferred class: Support (+5% accuracy)";
						tooltip += "\nRestores 10 rage/energy/focus per hit";
						break;
					case 19:
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nAmmo: " + weapon.maxAmmo;
						tooltip += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nPreferred class: Assault (+5% accuracy)";
						tooltip += "\nCan burn ground near target";
						break;

					case 23:
						tooltip += "\nAmmo: " + weapon.maxAmmo;
						tooltip += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nEquipped with sub-barrel grenade launcher";
						break;
						
					// Id 24 writes only its effect line, with no ammo or accuracy lines.
					case 24:
						tooltip += "\nBurns all enemies in range";
						break;

					// Ids with no case of their own get only ammo and accuracy. In this switch
					// those include 11, 20 and 22.
					default:
						tooltip += "\nAmmo: " + weapon.maxAmmo;
						tooltip += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;

					// This case comes after default, but a C# switch picks the matching case
					// regardless of order. Id 13 still lands here, and default runs only for ids
					// that match nothing.
					case 13:
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nMelee weapon";
						break;
					}

				}

				break;

				// Secondary equipment replaces the tooltip with the equipmentNames entry at
				// dataId, converted with ToString, and adds no bold or italic tags. Nothing was
				// appended before it in this case, so assigning gives the same text that appending
				// would.
				case GameManager.InvItemType.secondaryEquip:
					tooltip = equipmentNames[dataId].ToString();				
					break;
				}
				// Ends the English section. C# does not allow one switch section to fall through
				// into the next, so every language case must end with a break.
				break;

			// Russian text is wrapped in an extra block. Here the armor name and the weapon's
			// rusName are appended without the bold and italic opening tags used in the other
			// branches.
			case "Russian":
			{
			switch (type)
			{
			case GameManager.InvItemType.armor:
			{
				// Looked up with the same three arguments as in every other branch, so every
				// language reads the same armor item.
				Character.ArmorItem armor = Character.GetArmor (dataId, isHelmet, armorArchetype);
				tooltip += armor.name;
				if (armor.armorBase > 0) {
					tooltip += "\nБроня: " + armor.armorBase;
				}
				switch (armor.id) {
					case 3:
					case 4:
						tooltip += "\n[FFFF00]Редкий[-]";
						break;
					case 5:
						tooltip += "\nГенерирует щит который поглощает 30 урона и восстанавливает 6 прочности каждый ход";
						break;
					case 6:
						tooltip += "\nМожет телепортировать солдата 1 раз за битву";
						break;
					case 7:
						tooltip += "\nРегенерирует 3 здоровья каждый ход";
						break;
					case 8:
						tooltip += "\nУвеличивает скорость передвижения 1 раз за бой";
						break;
				}
				// Only positive bonuses add a line in this branch; a negative speed bonus adds
				// nothing here.
				if (armor.speedBonus > 0)
					tooltip += "\n+ " + armor.speedBonus + " скорость";
				if (armor.dodgeBonus > 0)
					tooltip += "\n+ " + armor.dodgeBonus + " шанс уклонения";

				if (armor.critBonus > 0)
					tooltip += "\n+ " + armor.critBonus + " шанса крита";

				if (armor.accuracyBonus > 0)
					tooltip += "\n+ " + armor.accuracyBonus + " меткость";

				if (armor.resourceBonus > 0)
					tooltip += "\n+ " + armor.resourceBonus + " энергия/фокус/ярость";

				tooltip += "[/i]";
				tooltip += "[00ff00]";
				switch (mods) {
					case "15":
						tooltip += "\n+ Регенерации здоровья";
						break;
					case "16":
						tooltip += "\n+ 3 к броне";
						break;
					case "17":
						tooltip += "\n+ 50% регенерации энергии";
						break;
					case "18":
						tooltip += "\n+ пси-иммунитет";
						break;
				}
				tooltip += "[-][/i]";
				// Same archetype rule as the English branch: the multiplier times quality plus
				// one.
				int bonus = 0;
				tooltip += "[ffff00]";
				switch (armorArchetype) {
					case 1:
						bonus = 10*(armor.quality+1);
						tooltip += "\n+"+bonus+" к здоровью";
						break;
					case 2:
						bonus = 1*(armor.quality+1);
						tooltip += "\n+"+bonus+" к броне";
						break;
					case 3:
						bonus = 4*(armor.quality+1);
						tooltip += "\n+"+bonus+" к точности";
						break;
					case 4:
						bonus = 1*(armor.quality+1);
						tooltip += "\n+"+bonus+" к урону";
						break;
					case 5:
						bonus = 2*(armor.quality+1);
						tooltip += "\n+"+bonus+" к уклонению";
						break;
					case 6:
						bonus = 2*(armor.quality+1);
						tooltip += "\n+"+bonus+" к крит. шансу";
						break;
					case 7:
						bonus = 10*(armor.quality+1);
						tooltip += "\n+"+bonus+" к ярости/фокусу/энергии";
						break;
				}
				tooltip += "[-][/i]";
			} 
				break;
			
			
			case GameManager.InvItemType.weapon:
			{
				// Indexed by dataId just as in the English branch.
				Weapon weapon  = Character.weaponsData[dataId];
				// The Russian weapon name comes from the separate rusName field rather than name.
				tooltip += weapon.rusName;
				// Same damage formula as English: basicDamage times projectilesAmount, with the
				// count clamped to at least 1.
				tooltip += "\nУрон: " + weapon.basicDamage*Mathf.Max(1,weapon.projectilesAmount) + " ("+weapon.projectilesAmount+ " пули)";	
				// This switch has no cases for ids 12, 13 or 21. In Russian those ids fall to the
				// default ammo and accuracy lines.
				switch (weapon.id) {
					case 0:
					case 1:
					case 2:
					case 14:
						tooltip += "\nПатроны: " + weapon.maxAmmo;
						tooltip += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nПредпочитаемый класс: Поддержка (+5% точность)";
						break;
					case 3:
					case 4:
					case 9:
					case 10:
						tooltip += "\nПатроны: " + weapon.maxAmmo;
						tooltip += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nПредпочитаемый класс: Солдат (+5% точность)";
						break;
					case 5:
						tooltip += "\nПатроны: " + weapon.maxAmmo;
						tooltip += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nПредпочитаемый класс: Солдат (+5% точность)";
						break;
					case 6:
						tooltip += "\n[FFFF00]Редкий[-]";
						tooltip += "\nПатроны: " + weapon.maxAmmo;
						tooltip += "\nУрон по площади";
						tooltip += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nПредпочитаемый класс: Солдат (+5% точность)";
						break;
					case 18:
						tooltip += "\n[FFFF00]Редкий[-]";
						tooltip += "\nПатроны: " + weapon.maxAmmo;
						tooltip += "\nПритягивает врагов. Урон по площади.";
						tooltip += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nПредпочитаемый класс: Солдат (+5% точность)";
						break;
					case 7:
					case 8:
					case 15:
						tooltip += "\nПатроны: " + weapon.maxAmmo;
						tooltip += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nПредпочитаемый класс: Штурмовик (+5% точность)";
						break;
					case 16:
						tooltip += "\n[FFFF00]Редкий[-]";
						tooltip += "\nПатроны: " + weapon.maxAmmo;
						tooltip += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nПредпочитаемый класс: Солдат (+5% точность)";
						tooltip += "\nПробивает через нескольких врагов и стены";
						break;
					case 17:
						tooltip += "\n[FFFF00]Редкий[-]";
						tooltip += "\nПатроны: " + weapon.maxAmmo;
						tooltip += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nПредпочитаемый класс: Поддержка (+5% точность)";
						tooltip += "\nВосстанавливает 10 энергии за выстрел";
						break;
					case 19:
						tooltip += "\n[FFFF00]Редкий[-]";
						tooltip += "\nПатроны: " + weapon.maxAmmo;
						tooltip += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nПредпочитаемый класс: Штурмовик (+5% точность)";
						tooltip += "\nМожет поджечь землю под целью";
						break;
					case 23:
						tooltip += "\nПатроны: " + weapon.maxAmmo;
						tooltip += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nОборудован подствольным гранатометом";
						break;
						
					// Id 24 again gets only its effect line.
					case 24:
						tooltip += "\nПоджигает всех врагов в радиусе поражения";
						break;
						
					default:
						tooltip += "\nПатроны: " + weapon.maxAmmo;
						tooltip += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
					}
				}
				break;
				// Russian secondary equipment reads equipmentNamesRus at the same dataId index.
				case GameManager.InvItemType.secondaryEquip:
					tooltip = equipmentNamesRus[dataId].ToString();				
					break;
				}
			}
			break;	


		// French text follows the English layout; the places where its armor and weapon rules
		// differ are marked below. Secondary equipment gets an empty tooltip here, because its
		// case only breaks.
		case "French":
			switch (type)
			{
			case GameManager.InvItemType.armor:
			{
				Character.ArmorItem armor = Character.GetArmor (dataId, isHelmet, armorArchetype);
				tooltip += "[b]";
				tooltip += armor.name;
				tooltip += "[/b]\n[i]";
				if (armor.armorBase > 0) {
					tooltip += "\nArmure: " + armor.armorBase;
				}
				switch (armor.id) {
				case 3:
				case 4:
					// For ids 3 and 4 the Rare tag is shown only when isHelmet is false. A helmet
					// with either id gets no line from this switch.
					if (!isHelmet) {tooltip += "\n[FFFF00]Rare[-]";}
					break;
				case 5:
					tooltip += "\nGénère un bouclier qui absorbe 30 dégâts et restaure 6 points chaque tour";
					break;
				case 6:
					tooltip += "\npeut se téléporter";
					break;
				case 7:
					tooltip += "\nRégénération de Santé";
					break;
				case 8:
					tooltip += "\npeut augmenter la vitesse de déplacementattle";
					break;
				}
				// As in English, a positive speed bonus gets a plus sign and a negative one prints
				// its own minus sign.
				if (armor.speedBonus > 0)
					tooltip += "\n+ " + armor.speedBonus + " vitesse";
				if (armor.speedBonus < 0)
					tooltip += "\n " + armor.speedBonus + " vitesse";

				if (armor.dodgeBonus > 0)
					tooltip += "\n+ " + armor.dodgeBonus + " esquiver la chance";

				if (armor.critBonus > 0)
					tooltip += "\n+ " + armor.critBonus + " chance critique";

				if (armor.accuracyBonus > 0)
					tooltip += "\n+ " + armor.accuracyBonus + " précision";

				if (armor.resourceBonus > 0)
					tooltip += "\n+ " + armor.resourceBonus + " énergie";

				tooltip += "[/i]";

				tooltip += "[00ff00]";
				switch (mods) {
					case "15":
						tooltip += "\n+ Régénération de Santé";
						break;
					case "16":
						tooltip += "\n+ 3 armure";
						break;
					case "17":
						tooltip += "\n+ 50% régénération d'énergie";
						break;
					case "18":
						tooltip += "\n+ immunité psionique";
						break;
				}
				tooltip += "[-][/i]";

				int bonus = 0;
				tooltip += "[ffff00]";
				switch (armorArchetype) {
				case 1:
					bonus = 10*(armor.quality+1);
					tooltip += "\n+"+bonus+" à la santé";
						break;
				case 2:
					bonus = 1*(armor.quality+1);
					tooltip += "\n+"+bonus+" à l'armure";
						break;
				case 3:
					bonus = 4*(armor.quality+1);
					tooltip += "\n+"+bonus+" à la précision";
						break;
				case 4:
					bonus = 1*(armor.quality+1);
					tooltip += "\n+"+bonus+" aux dégâts";
						break;
				case 5:
					bonus = 2*(armor.quality+1);
					tooltip += "\n+"+bonus+" à esquiver";
						break;
				case 6:
					bonus = 2*(armor.quality+1);
					tooltip += "\n+"+bonus+" chance critique";
						break;
				case 7:
					bonus = 10*(armor.quality+1);
					tooltip += "\n+"+bonus+" à l'énergie";
						break;
				}
				tooltip += "[-][/i]";
			} 
				break;
			
			
			case GameManager.InvItemType.weapon:
			{
				Weapon weapon  = Character.weaponsData[dataId];
				tooltip += "[b]";
				tooltip += weapon.name;
				tooltip += "[/b]\n[i]";
				// Ids 6 and 21 skip the computed damage line. Their own cases below write a fixed
				// damage figure instead, so their shown damage does not follow basicDamage or the
				// projectile count.
				if (weapon.id != 6 && weapon.id != 21) {
					tooltip += "\nDommage: " + weapon.basicDamage*Mathf.Max(1,weapon.projectilesAmount) + " ("+weapon.projectilesAmount+ " balles)";	
				}
				switch (weapon.id) {
					case 0:
					case 1:
					case 2:
					case 14:
						tooltip += "\nMunitions: " + weapon.maxAmmo;
						tooltip += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nClasse Préférée: Support (+5% précision)";
						break;
					
					case 3:
					case 4:
					case 9:
					case 10:
						tooltip += "\nMunitions: " + weapon.maxAmmo;
						tooltip += "\nPrécisiony: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nClasse Préférée: Tireur (+5% précision)";
						break;
					
					case 5:
						tooltip += "\nMunitions: " + weapon.maxAmmo;
						tooltip += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nClasse Préférée: Tireur (+5% précision)";
						break;
					
					case 6:
						// The damage number is fixed in the text; only the projectile count in
						// brackets is read from the weapon.
						tooltip += "\nDommage: 58" + " ("+weapon.projectilesAmount+ " bullets)";
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nMunitions: " + weapon.maxAmmo;
						tooltip += "\nDégâts de zone explosifs";
						tooltip += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nClasse Préférée: Tireur (+5% précision)";
						break;

					case 21:
						// Same pattern as id 6: a fixed damage figure plus the live projectile
						// count.
						tooltip += "\nDommage: 21" + " ("+weapon.projectilesAmount+ " bullets)";
						tooltip += "\nMunitions: " + weapon.maxAmmo;
						tooltip += "\nDégâts de zone explosifs";
						tooltip += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nClasse Préférée: Assaut (+5% précision)";
						break;
					
					case 12:
						tooltip += "\nMunitions: " + weapon.maxAmmo;
						tooltip += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nGèle et ralentit l’ennemi";
						break;
				
					case 18:
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nMunitions: " + weapon.maxAmmo;
						tooltip += "\nAttire les ennemis. Dégâts de zone explosifs";
						tooltip += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nClasse Préférée: Tireur (+5% précision)";
						break;
					
					case 7:
					case 8:
					case 15:
						tooltip += "\nMunitions: " + weapon.maxAmmo;
						tooltip += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nClasse Préférée: Assaut (+5% précision)";
						break;
					
					case 16:
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nMunitions: " + weapon.maxAmmo;
						tooltip += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nClasse Préférée: Tireur (+5% précision)";
						tooltip += "\nTransperce de multiples cibles et murs";
						break;
					
					case 17:
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nMunitions: " + weapon.maxAmmo;
						tooltip += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nClasse Préférée: Support (+5% précision)";
						tooltip += "\nrestaure l'énergie";
						break;
					
					case 19:
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nMunitions: " + weapon.maxAmmo;
						tooltip += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nClasse Préférée: Assaut (+5% précision)";
						tooltip += "\nPeut brûler le sol près de la cible";
						break;

					case 23:
						tooltip += "\nMunitions: " + weapon.maxAmmo;
						tooltip += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nÉquipé d’un lance-grenades sous le canon";
						break;
						
					case 24:
						tooltip += "\nBrûle tous les ennemis à portée";
						break;
						
					// As in English, default only catches ids without their own case, which here
					// are also 11, 20 and 22.
					default:
						tooltip += "\nMunitions: " + weapon.maxAmmo;
						tooltip += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
						
					case 13:
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nArme de Mêlée";
						break;
				}
			}

				break;

				// Adds nothing, so for secondary equipment the French branch returns an empty
				// string.
				case GameManager.InvItemType.secondaryEquip:
				break;
			}
				break;
				
		// German follows the French rules: Rare for ids 3 and 4 only when isHelmet is false, and
		// ids 6 and 21 skip the computed damage line. This switch has no secondaryEquip case, so
		// secondary equipment returns an empty string.
		case "German":
			switch (type)
			{
			case GameManager.InvItemType.armor:
			{
				Character.ArmorItem armor = Character.GetArmor (dataId, isHelmet, armorArchetype);
				tooltip += "[b]";
				tooltip += armor.name;
				tooltip += "[/b]\n[i]";
				if (armor.armorBase > 0) {
					tooltip += "\nRüstung: " + armor.armorBase;
				}
				switch (armor.id) {
				case 3:
				case 4:
					// The Rare tag appears for non-helmet pieces only.
					if (!isHelmet) {tooltip += "\n[FFFF00]Selten[-]";}
					break;
				case 5:
					tooltip += "\nErzeugt ein Schild, welches 30 Schadenspunkte absorbiert und 6 Punkte pro Runde wiederherstellt";
					break;
				case 6:
					tooltip += "\nteleportieren";
					break;
				case 7:
					tooltip += "\nstellt die Gesundheit wieder her";
					break;
				case 8:
					tooltip += "\nBewegungsgeschwindigkeit erhöhen";
					break;
				}
				if (armor.speedBonus > 0)
					tooltip += "\n+ " + armor.speedBonus + " zu beschleunigen";
				if (armor.speedBonus < 0)
					tooltip += "\n " + armor.speedBonus + " zu beschleunigen";

				if (armor.dodgeBonus > 0)
					tooltip += "\n+ " + armor.dodgeBonus + " um der Geschwindigkeit auszuweichen";

				if (armor.critBonus > 0)
					tooltip += "\n+ " + armor.critBonus + " auf kritische Trefferchance";

				if (armor.accuracyBonus > 0)
					tooltip += "\n+ " + armor.accuracyBonus + " auf Genauigkeit";

				if (armor.resourceBonus > 0)
					tooltip += "\n+ " + armor.resourceBonus + " auf Energiepunkte";

				tooltip += "[/i]";

				tooltip += "[00ff00]";
				switch (mods) {
					case "15":
						tooltip += "\n+ Gesundheitspack";
						break;
					case "16":
						tooltip += "\n+ 3 zur Rüstung";
						break;
					case "17":
						tooltip += "\n+ 50% Energiepunkte Regeneration";
						break;
					case "18":
						tooltip += "\n+ psionische Immunität";
						break;
				}
				tooltip += "[-][/i]";

				int bonus = 0;
				tooltip += "[ffff00]";
				switch (armorArchetype) {
				case 1:
					bonus = 10*(armor.quality+1);
					tooltip += "\n+"+bonus+" zur Gesundheit";
						break;
				case 2:
					bonus = 1*(armor.quality+1);
					tooltip += "\n+"+bonus+" zur Rüstung";
						break;
				case 3:
					bonus = 4*(armor.quality+1);
					tooltip += "\n+"+bonus+" auf Genauigkeit";
						break;
				case 4:
					bonus = 1*(armor.quality+1);
					tooltip += "\n+"+bonus+" zu Schaden";
						break;
				case 5:
					bonus = 2*(armor.quality+1);
					tooltip += "\n+"+bonus+" ausweichen";
						break;
				case 6:
					bonus = 2*(armor.quality+1);
					tooltip += "\n+"+bonus+" auf kritische Trefferchance";
						break;
				case 7:
					bonus = 10*(armor.quality+1);
					tooltip += "\n+"+bonus+" auf Energiepunkte";
						break;
				}
				tooltip += "[-][/i]";
			} 
			break;
			
			
			case GameManager.InvItemType.weapon:
			{
				Weapon weapon  = Character.weaponsData[dataId];
				tooltip += "[b]";
				tooltip += weapon.name;
				tooltip += "[/b]\n[i]";
				// Ids 6 and 21 skip this computed line and write their own fixed figures in their
				// cases.
				if (weapon.id != 6 && weapon.id != 21) {
					tooltip += "\nBeschädigung: " + weapon.basicDamage*Mathf.Max(1,weapon.projectilesAmount) + " ("+weapon.projectilesAmount+ " Kugeln)";	
				}
				switch (weapon.id) {
					case 0:
					case 1:
					case 2:
					case 14:
						tooltip += "\nMunition: " + weapon.maxAmmo;
						tooltip += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nBevorzugte Klasse: Unterstützer (+5% genauigkeit)";
						break;
					
					case 3:
					case 4:
					case 9:
					case 10:
						tooltip += "\nMunition: " + weapon.maxAmmo;
						tooltip += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nBevorzugte Klasse: Schütze (+5% genauigkeit)";
						break;
					
					case 5:
						tooltip += "\nMunition: " + weapon.maxAmmo;
						tooltip += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nBevorzugte Klasse: Schütze (+5% genauigkeit)";
						break;
					
					case 6:
						tooltip += "\nMunition: 58" +" (" + weapon.projectilesAmount+ " bullets)";
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nAmmo: " + weapon.maxAmmo;
						tooltip += "\nExplosionsgefährdeter Bereich";
						tooltip += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nBevorzugte Klasse: Schütze (+5% genauigkeit)";
						break;
					
					case 21:
						// A fixed damage figure with the live projectile count stands in for the
						// computed line skipped above.
						tooltip += "\nDamage: 21" +" (" + weapon.projectilesAmount+ " bullets)";
						tooltip += "\nMunition: " + weapon.maxAmmo;
						tooltip += "\nExplosionsgefährdeter Bereich";
						tooltip += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nBevorzugte Klasse: Eroberer (+5% genauigkeit)";
						break;
					
					case 12:
						tooltip += "\nMunition: " + weapon.maxAmmo;
						tooltip += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nFriert ein und verlangsamt den Gegner";
						break;
					
					case 18:
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nMunition: " + weapon.maxAmmo;
						tooltip += "\nZieht Gegner an. Explosionsgefährdeter Bereich";
						tooltip += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nBevorzugte Klasse: Schütze (+5% genauigkeit)";
						break;
					
					case 7:
					case 8:
					case 15:
						tooltip += "\nMunition: " + weapon.maxAmmo;
						tooltip += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nBevorzugte Klasse: Eroberer (+5% genauigkeit)";
						break;
					
					case 16:
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nMunition: " + weapon.maxAmmo;
						tooltip += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nBevorzugte Klasse: Schütze (+5% genauigkeit)";
						tooltip += "\nDurchdringt mehrere Ziele und Wände";
						break;
					
					case 17:
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nMunition: " + weapon.maxAmmo;
						tooltip += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nBevorzugte Klasse: Unterstützer (+5% genauigkeit)";
						tooltip += "\nRestores 10 rage/energy/focus per hit";
						break;

					case 19:
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nMunition: " + weapon.maxAmmo;
						tooltip += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nBevorzugte Klasse: Eroberer (+5% genauigkeit)";
						tooltip += "\nKann den Boden in der Nähe des Ziels verbrennen";
						break;

					case 23:
						tooltip += "\nMunition: " + weapon.maxAmmo;
						tooltip += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nAusgestattet mit laufgestütztem Granatwerfer";
						break;
						
					case 24:
						tooltip += "\nVerbrennt alle Feinde in Reichweite";
						break;
						
					default:
						tooltip += "\nMunition: " + weapon.maxAmmo;
						tooltip += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
					
					// Reached only by id 13, even though it sits after default.
					case 13:
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nNahkampfwaffe";
						break;
				}
			}
				break;
			}
				break;
			
			// Chinese follows the English layout. Ids 3 and 4 get the rare tag whatever isHelmet
			// is, and every weapon, including ids 6 and 21, gets the computed damage line.
			case "Chinese":
			switch (type)
			{
				case GameManager.InvItemType.armor:
				{
					Character.ArmorItem armor = Character.GetArmor (dataId, isHelmet, armorArchetype);
					tooltip += "[b]";
					tooltip += armor.name;
					tooltip += "[/b]\n[i]";
					if (armor.armorBase > 0) {
						tooltip += "\n盔甲: " + armor.armorBase;
					}
					switch (armor.id) {
						case 3:
						case 4:
							tooltip += "\n[FFFF00]罕见[-]";
							break;
						case 5:
							tooltip += "\n产生的盾牌可以吸收30点伤害并且每回合可以恢复6点生命";
							break;
						case 6:
							tooltip += "\n瞬移";
							break;
						case 7:
							tooltip += "\n再生";
							break;
						case 8:
							tooltip += "\n促进";
							break;
					}
					if (armor.speedBonus > 0)
						tooltip += "\n+ " + armor.speedBonus + " 速度";
					if (armor.speedBonus < 0)
						tooltip += "\n " + armor.speedBonus + " 速度";

					if (armor.dodgeBonus > 0)
						tooltip += "\n+ " + armor.dodgeBonus + " 躲闪机会";

					if (armor.critBonus > 0)
						tooltip += "\n+ " + armor.critBonus + " 关键机会";

					if (armor.accuracyBonus > 0)
						tooltip += "\n+ " + armor.accuracyBonus + " 准确性";

					if (armor.resourceBonus > 0)
						tooltip += "\n+ " + armor.resourceBonus + " 愤怒/能源/焦点";

					tooltip += "[/i]";

					tooltip += "[00ff00]";
					switch (mods) {
					case "15":
						tooltip += "\n+ 健康再生";
						break;
					case "16":
						tooltip += "\n+ 3 盔甲";
						break;
					case "17":
						tooltip += "\n+ 50% 能量再生";
						break;
					case "18":
						tooltip += "\n+ 灵能免疫力";
						break;
					}
					tooltip += "[-][/i]";

					int bonus = 0;
					tooltip += "[ffff00]";
					switch (armorArchetype) {
					case 1:
						bonus = 10*(armor.quality+1);
						tooltip += "\n+"+bonus+" 健康点";
						break;
					case 2:
						bonus = 1*(armor.quality+1);
						tooltip += "\n+"+bonus+" 盔甲";
						break;
					case 3:
						bonus = 4*(armor.quality+1);
						tooltip += "\n+"+bonus+" 准确性";
						break;
					case 4:
						bonus = 1*(armor.quality+1);
						tooltip += "\n+"+bonus+" 损伤";
						break;
					case 5:
						bonus = 2*(armor.quality+1);
						tooltip += "\n+"+bonus+" 躲闪机会";
						break;
					case 6:
						bonus = 2*(armor.quality+1);
						tooltip += "\n+"+bonus+" 关键机会";
						break;
					case 7:
						bonus = 10*(armor.quality+1);
						tooltip += "\n+"+bonus+" 愤怒/能源/焦点";
						break;
					}
					tooltip += "[-][/i]";
				} 
				break;
				
				
				case GameManager.InvItemType.weapon:
				{
					Weapon weapon  = Character.weaponsData[dataId];
					tooltip += "[b]";
					tooltip += weapon.name;
					tooltip += "[/b]\n[i]";
					// Same damage formula as English, with no id exclusions.
					tooltip += "\n损伤: " + weapon.basicDamage*Mathf.Max(1,weapon.projectilesAmount) + " ("+weapon.projectilesAmount+ " 子弹)";	

					switch (weapon.id) {
						case 0:
						case 1:
						case 2:
						case 14:
							tooltip += "\n弹药: " + weapon.maxAmmo;
							tooltip += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							tooltip += "\n首选类型: 支持 (+5% 准确性)";
							break;
						
						case 3:
						case 4:
						case 9:
						case 10:
							tooltip += "\n弹药: " + weapon.maxAmmo;
							tooltip += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							tooltip += "\n首选类型: 射手 (+5% 准确性)";
							break;
						
						case 5:
							tooltip += "\n弹药: " + weapon.maxAmmo;
							tooltip += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							tooltip += "\n首选类型: 射手 (+5% 准确性)";
							break;
						
						case 6:
							tooltip += "\n[FFFF00]罕见[-]";
							tooltip += "\n爆炸区域受损";
							tooltip += "\n弹药: " + weapon.maxAmmo;
							tooltip += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							tooltip += "\n首选类型: 射手 (+5% 准确性)";
							break;
					
						case 21:
							tooltip += "\n爆炸区域受损";
							tooltip += "\n弹药: " + weapon.maxAmmo;
							tooltip += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							tooltip += "\n首选类型: 突击 (+5% 准确性)";
							break;
						
						case 12:
							tooltip += "\n弹药: " + weapon.maxAmmo;
							tooltip += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							tooltip += "\n冻结并减缓敌人的速度";
							break;
					
						case 18:
							tooltip += "\n[FFFF00]罕见[-]";
							tooltip += "\n弹药: " + weapon.maxAmmo;
							tooltip += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							tooltip += "\n将敌人拉向爆炸区域受损";
							tooltip += "\n首选类型: 射手 (+5% 准确性)";
							break;
						
						case 7:
						case 8:
						case 15:
							tooltip += "\n弹药: " + weapon.maxAmmo;
							tooltip += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							tooltip += "\n首选类型: 突击 (+5% 准确性)";
							break;
						
						case 16:
							tooltip += "\n[FFFF00]罕见[-]";
							tooltip += "\n弹药: " + weapon.maxAmmo;
							tooltip += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							tooltip += "\n首选类型: 射手 (+5% 准确性)";
							tooltip += "\n穿过多个目标和墙壁";
							break;
						
						case 17:
							tooltip += "\n[FFFF00]罕见[-]";
							tooltip += "\n弹药: " + weapon.maxAmmo;
							tooltip += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							tooltip += "\n首选类型: 支持 (+5% 准确性)";
							tooltip += "\n恢复能量";
							break;
						
						case 19:
							tooltip += "\n[FFFF00]罕见[-]";
							tooltip += "\n弹药: " + weapon.maxAmmo;
							tooltip += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							tooltip += "\n首选类型: 突击 (+5% 准确性)";
							tooltip += "\n可燃烧目标附近的地面";
							break;

						case 23:
							tooltip += "\n弹药: " + weapon.maxAmmo;
							tooltip += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							tooltip += "\n配备分桶榴弹发射器";
							break;
							
						case 24:
							tooltip += "\n烧毁范围内的所有敌人";
							break;
						
						default:
							tooltip += "\n弹药: " + weapon.maxAmmo;
							tooltip += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							break;
						
						case 13:
							tooltip += "\n[FFFF00]罕见[-]";
							tooltip += "\n近战武器";
							break;
					}
				}
				break;
				// Chinese secondary equipment reads the same equipmentNames table as the English
				// branch.
				case GameManager.InvItemType.secondaryEquip:
					tooltip = equipmentNames[dataId].ToString();				
					break;
			}
			break;
				
		// Spanish follows the French rules for armor rarity and for the fixed damage of ids 6 and
		// 21. Its weapon cases add no preferred-class line, and with no secondaryEquip case,
		// secondary equipment returns an empty string.
		case "Spanish":
			switch (type)
				{
				case GameManager.InvItemType.armor:
				{
					Character.ArmorItem armor = Character.GetArmor (dataId, isHelmet, armorArchetype);
					tooltip += "[b]";
					tooltip += armor.name;
					tooltip += "[/b]\n[i]";
					if (armor.armorBase > 0) {
						tooltip += "\nArmadura: " + armor.armorBase;
					}
					switch (armor.id) {
					case 3:
					case 4:
						// Rare only for non-helmet pieces, as in French and German.
						if (!isHelmet) {tooltip += "\n[FFFF00]Rare[-]";}
						break;
					case 5:
						tooltip += "\nCrea un escudo que absorbe 30 de daño y restaura 6 puntos cada turno";
						break;
					case 6:
						tooltip += "\npuede teletransportarse soldado";
						break;
					case 7:
						tooltip += "\nregenera la salud";
						break;
					case 8:
						tooltip += "\npuede aumentar el movimiento";
						break;
					}
					if (armor.speedBonus > 0)
						tooltip += "\n+ " + armor.speedBonus + " velocidad";
					if (armor.speedBonus < 0)
						tooltip += "\n " + armor.speedBonus + " velocidad";

					if (armor.dodgeBonus > 0)
						tooltip += "\n+ " + armor.dodgeBonus + " esquivar oportunidad";

					if (armor.critBonus > 0)
						tooltip += "\n+ " + armor.critBonus + " oportunidad crítica";

					if (armor.accuracyBonus > 0)
						tooltip += "\n+ " + armor.accuracyBonus + " exactitud";

					if (armor.resourceBonus > 0)
						tooltip += "\n+ " + armor.resourceBonus + " energía";

					tooltip += "[/i]";

					tooltip += "[00ff00]";
					switch (mods) {
					case "15":
						tooltip += "\n+ Health regeneration";
						break;
					case "16":
						tooltip += "\n+ 3 to armor";
						break;
					case "17":
						tooltip += "\n+ 50% energy regeneration";
						break;
					case "18":
						tooltip += "\n+ psionic immunity";
						break;
					}
					tooltip += "[-][/i]";

					int bonus = 0;
					tooltip += "[ffff00]";
					switch (armorArchetype) {
					case 1:
						bonus = 10*(armor.quality+1);
						tooltip += "\n+"+bonus+" a la salud";
						break;
					case 2:
						bonus = 1*(armor.quality+1);
						tooltip += "\n+"+bonus+" a la armadura";
						break;
					case 3:
						bonus = 4*(armor.quality+1);
						tooltip += "\n+"+bonus+" a precisión";
						break;
					case 4:
						bonus = 1*(armor.quality+1);
						tooltip += "\n+"+bonus+" al daño";
						break;
					case 5:
						bonus = 2*(armor.quality+1);
						tooltip += "\n+"+bonus+" para esquivar";
						break;
					case 6:
						bonus = 2*(armor.quality+1);
						tooltip += "\n+"+bonus+" a probabilidad de crítico";
						break;
					case 7:
						bonus = 10*(armor.quality+1);
						tooltip += "\n+"+bonus+" energía";
						break;
					}
					tooltip += "[-][/i]";
				} 
					break;
				
				
				case GameManager.InvItemType.weapon:
				{
					Weapon weapon  = Character.weaponsData[dataId];
					tooltip += "[b]";
					tooltip += weapon.name;
					tooltip += "[/b]\n[i]";
					// Ids 6 and 21 skip the computed damage line; their cases write fixed figures
					// instead.
					if (weapon.id != 6 && weapon.id != 21) {
						tooltip += "\nDaño: " + weapon.basicDamage*Mathf.Max(1,weapon.projectilesAmount) + " ("+weapon.projectilesAmount+ " balas)";	
					}
					switch (weapon.id) {
					case 0:
					case 1:
					case 2:
					case 14:
						tooltip += "\nMunición: " + weapon.maxAmmo;
						tooltip += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
						
					case 3:
					case 4:
					case 9:
					case 10:
						tooltip += "\nMunición: " + weapon.maxAmmo;
						tooltip += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
						
					case 5:
						tooltip += "\nMunición: " + weapon.maxAmmo;
						tooltip += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
						
					case 6:
						tooltip += "\nDamage: 58" + " ("+weapon.projectilesAmount+ " bullets)";
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nMunición: " + weapon.maxAmmo;
						tooltip += "\nDaño de área explosivo";
						tooltip += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
						
					case 21:
						tooltip += "\nDamage: 21" + " ("+weapon.projectilesAmount+ " bullets)";
						tooltip += "\nMunición: " + weapon.maxAmmo;
						tooltip += "\nDaño de área explosivo";
						tooltip += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
						
					case 12:
						tooltip += "\nMunición: " + weapon.maxAmmo;
						tooltip += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nCongela y ralentiza al enemigo";
						break;
						
					case 18:
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nMunición: " + weapon.maxAmmo;
						tooltip += "\nHala los enemigos hacia a ti. Daño de área explosivo.";
						tooltip += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
						
					case 7:
					case 8:
					case 15:
						tooltip += "\nMunición: " + weapon.maxAmmo;
						tooltip += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
						
					case 16:
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nMunición: " + weapon.maxAmmo;
						tooltip += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nAtraviesa múltiples objetivos y muros";
						break;
						
					case 17:
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nMunición: " + weapon.maxAmmo;
						tooltip += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nrestaura la energía en cada disparo";
						break;
						
					case 19:
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nMunición: " + weapon.maxAmmo;
						tooltip += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nPuede quemar el suelo cerca del objetivo";
						break;
						
					case 23:
						tooltip += "\nMunición: " + weapon.maxAmmo;
						tooltip += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						tooltip += "\nEquipado con lanzagranadas con sub-cañón";
						break;
						
					// Id 24 writes only its effect line, with no ammo or accuracy.
					case 24:
						tooltip += "\nQuema a todos los enemigos en rango";
						break;
						
					default:
						tooltip += "\nMunición: " + weapon.maxAmmo;
						tooltip += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
						
					case 13:
						tooltip += "\n[FFFF00]Rare[-]";
						tooltip += "\nArma de combate cuerpo a cuerpo";
						break;
					}
				}
					break;
				}
				// Ends the Spanish branch. There is no default language case, so any other
				// language reaches the return with the empty starting string.
				break;
			}

		// Returns the accumulated text. When nothing matched, this is the string.Empty set at the
		// start.
		return tooltip;
	}
}
