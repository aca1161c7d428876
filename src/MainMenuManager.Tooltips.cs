using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;

public partial class MainMenuManager : MonoBehaviour
{
	/// <summary>
	/// Builds the hover tooltip for one inventory item, choosing text by Localization.language and
	/// then by item type. An unrecognised language returns an empty string. For armor, dataId and
	/// isHelmet are passed through to Character.GetArmor; for weapons, dataId indexes
	/// Character.weaponsData; for secondary equipment, it indexes the equipment name arrays. The
	/// markup tags in the strings are passed on as-is to whatever label renders the tooltip.
	/// </summary>
	public string GetTooltip(GameManager.InvItemType type, int dataId, bool isHelmet, string mods, int armorArchetype)
	{
		// Every branch appends to this string, so the empty start matters; only the secondary
		// equipment branches replace it outright.
		string text = string.Empty;
		switch (Localization.language)
		{
		case "English":
			switch (type)
			{
			case GameManager.InvItemType.armor:
			{
				// The archetype is passed to GetArmor as well as used below, so the same dataId
				// can yield different armor data depending on the archetype.
				Character.ArmorItem armor = Character.GetArmor (dataId, isHelmet, armorArchetype);
				// The name goes in bold, and everything after it opens an italic run that is
				// closed after the stat bonuses.
				text += "[b]";
				text += armor.name;
				text += "[/b]\n[i]";
				if (armor.armorBase > 0) {
					text += "\nArmor: " + armor.armorBase;
				}
					// These ids add a fixed line of text under the base armor value. Ids 3 and 4
					// only get the rarity label, and any id not listed adds nothing.
					switch (armor.id) {
					case 3:case 4:
						text += "\n[FFFF00]Rare[-]";
						break;
					case 5:
						text += "\nGenerates shield that absorbs 30 damage and restores 6 points each turn";
						break;
					case 6:
						text += "\nCan teleport the soldier one time per-battle";
						break;
					case 7:
						text += "\nRegenerates 3 health points each turn";
						break;
					case 8:
						text += "\nCan increase movement speed one time per-battle";
						break;
					}
				// Positive and negative speed are handled separately so a negative value is shown
				// with its own minus sign and no leading plus. A zero bonus adds no line at all.
				if (armor.speedBonus > 0)
					text += "\n+ " + armor.speedBonus + " speed";
				if (armor.speedBonus < 0)
					text += "\n " + armor.speedBonus + " speed";

				// Dodge, crit, accuracy and resource bonuses are only shown when above zero, so a
				// negative value for any of these produces no line.
				if (armor.dodgeBonus > 0)
					text += "\n+ " + armor.dodgeBonus + " dodge chance";

				if (armor.critBonus > 0)
					text += "\n+ " + armor.critBonus + " critical chance";

				if (armor.accuracyBonus > 0)
					text += "\n+ " + armor.accuracyBonus + " accuracy";

				if (armor.resourceBonus > 0)
					text += "\n+ " + armor.resourceBonus + " energy/focus/rage";

				text += "[/i]";

				// Modifier lines are shown in green. mods is compared as one whole string, so only
				// an exact "15" to "18" matches. A list of several codes, an empty string, or any
				// other value adds no line but still emits the colour tags.
				text += "[00ff00]";
				switch (mods) {
				case "15":
					text += "\n+ Health regeneration";
					break;
				case "16":
					text += "\n+ 3 to armor";
					break;
				case "17":
					text += "\n+ 50% energy regeneration";
					break;
				case "18":
					text += "\n+ psionic immunity";
					break;
				}
				text += "[-][/i]";

				// The archetype bonus grows linearly with quality: add = multiplier * (quality +
				// 1). For example, archetype 1 at quality 2 gives 10 * 3 = 30 health, and
				// archetype 3 at quality 0 gives 4 * 1 = 4 accuracy. Archetypes outside 1 to 7 add
				// no line, but the yellow colour tags are still written.
				int add = 0;
				text += "[ffff00]";
				switch (armorArchetype) {
					case 1:
						add = 10*(armor.quality+1);
						text += "\n+"+add+" to health";
						break;
					case 2:
						add = 1*(armor.quality+1);
						text += "\n+"+add+" to armor";
						break;
					case 3:
						add = 4*(armor.quality+1);
						text += "\n+"+add+" to accuracy";
						break;
					case 4:
						add = 1*(armor.quality+1);
						text += "\n+"+add+" to damage";
						break;
					case 5:
						add = 2*(armor.quality+1);
						text += "\n+"+add+" to dodge";
						break;
					case 6:
						add = 2*(armor.quality+1);
						text += "\n+"+add+" to crit chance";
						break;
					case 7:
						add = 10*(armor.quality+1);
						text += "\n+"+add+" to rage/focus/energy";
						break;
				}
				text += "[-][/i]";
			} 
				break;

			case GameManager.InvItemType.weapon:
			{
				Weapon weapon  = Character.weaponsData[dataId];
				text += "[b]";
				text += weapon.name;
				text += "[/b]\n[i]";
				// Shown damage is per-projectile damage times the projectile count, with a floor
				// of one projectile. For example, 12 damage with 6 projectiles shows 72, while 0
				// projectiles still shows the base damage once. The raw count is printed in the
				// brackets even when it is 0.
				text += "\nDamage: " + weapon.basicDamage*Mathf.Max(1,weapon.projectilesAmount) + " ("+weapon.projectilesAmount+ " bullets)";	

					// The preferred-class line and the special-effect lines are keyed on
					// weapon.id, not on dataId. Ids that fall to default get ammo and accuracy
					// only.
					switch (weapon.id) {
					case 0:
					case 1:
					case 2:
					case 14:
						text += "\nAmmo: " + weapon.maxAmmo;
						// The accuracy coefficient is shown as a percentage, so 0.75 shows "75%".
						// It is a float multiplication, so the result may show decimals.
						text += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nPreferred class: Support (+5% accuracy)";
						break;

					case 3:
					case 4:
					case 9:
					case 10:
						text += "\nAmmo: " + weapon.maxAmmo;
						text += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nPreferred class: Shooter (+5% accuracy)";
						break;

					case 5:
						text += "\nAmmo: " + weapon.maxAmmo;
						text += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nPreferred class: Shooter (+5% accuracy)";
						break;
					case 6:
						text += "\n[FFFF00]Rare[-]";
						text += "\nAmmo: " + weapon.maxAmmo;
						text += "\nExplosive area damage";
						text += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nPreferred class: Shooter (+5% accuracy)";
						break;
					case 21:
						text += "\nAmmo: " + weapon.maxAmmo;
						text += "\nExplosive area damage";
						text += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nPreferred class: Assault (+5% accuracy)";
						break;
					case 12:
						text += "\nAmmo: " + weapon.maxAmmo;
						text += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nFreezes and slows down enemy";
						break;
					case 18:
						text += "\n[FFFF00]Rare[-]";
						text += "\nAmmo: " + weapon.maxAmmo;
						text += "\nPulls enemies towards. Explosive area damage";
						text += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nPreferred class: Shooter (+5% accuracy)";
						break;
					case 7:
					case 8:
					case 15:
						text += "\nAmmo: " + weapon.maxAmmo;
						text += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nPreferred class: Assault (+5% accuracy)";
					break;
					
					case 16:
						text += "\n[FFFF00]Rare[-]";
						text += "\nAmmo: " + weapon.maxAmmo;
						text += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nPreferred class: Soldier (+5% accuracy)";
						text += "\nPierces through multiple targets and walls";
						break;
					
					case 17:
						text += "\n[FFFF00]Rare[-]";
						text += "\nAmmo: " + weapon.maxAmmo;
						text += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nPreferred class: Support (+5% accuracy)";
						text += "\nRestores 10 rage/energy/focus per hit";
						break;
					case 19:
						text += "\n[FFFF00]Rare[-]";
						text += "\nAmmo: " + weapon.maxAmmo;
						text += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nPreferred class: Assault (+5% accuracy)";
						text += "\nCan burn ground near target";
						break;

					case 23:
						text += "\nAmmo: " + weapon.maxAmmo;
						text += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nEquipped with sub-barrel grenade launcher";
						break;
						
					// Id 24 shows neither ammo nor accuracy, only its effect line.
					case 24:
						text += "\nBurns all enemies in range";
						break;

					default:
						text += "\nAmmo: " + weapon.maxAmmo;
						text += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;

					// A case label placed after default still matches its own value. Id 13 shows
					// only the rarity label and the melee note, with no ammo or accuracy.
					case 13:
						text += "\n[FFFF00]Rare[-]";
						text += "\nMelee weapon";
						break;
					}

				}

				break;

				case GameManager.InvItemType.secondaryEquip:
					// For secondary equipment, any text built so far is discarded and replaced by
					// the entry at dataId, so dataId must be a valid index into equipmentNames.
					text = equipmentNames[dataId].ToString();				
					break;
				}
				break;

			// The Russian armor and weapon branches open with no bold or italic tags, yet they
			// still append the closing tags later. They also take the weapon name from rusName
			// instead of name, and have no line for negative speed.
			case "Russian":
			{
			switch (type)
			{
			case GameManager.InvItemType.armor:
			{
				Character.ArmorItem armor = Character.GetArmor (dataId, isHelmet, armorArchetype);
				text += armor.name;
				if (armor.armorBase > 0) {
					text += "\nБроня: " + armor.armorBase;
				}
				switch (armor.id) {
					case 3:
					case 4:
						text += "\n[FFFF00]Редкий[-]";
						break;
					case 5:
						text += "\nГенерирует щит который поглощает 30 урона и восстанавливает 6 прочности каждый ход";
						break;
					case 6:
						text += "\nМожет телепортировать солдата 1 раз за битву";
						break;
					case 7:
						text += "\nРегенерирует 3 здоровья каждый ход";
						break;
					case 8:
						text += "\nУвеличивает скорость передвижения 1 раз за бой";
						break;
				}
				if (armor.speedBonus > 0)
					text += "\n+ " + armor.speedBonus + " скорость";
				if (armor.dodgeBonus > 0)
					text += "\n+ " + armor.dodgeBonus + " шанс уклонения";

				if (armor.critBonus > 0)
					text += "\n+ " + armor.critBonus + " шанса крита";

				if (armor.accuracyBonus > 0)
					text += "\n+ " + armor.accuracyBonus + " меткость";

				if (armor.resourceBonus > 0)
					text += "\n+ " + armor.resourceBonus + " энергия/фокус/ярость";

				text += "[/i]";
				text += "[00ff00]";
				switch (mods) {
					case "15":
						text += "\n+ Регенерации здоровья";
						break;
					case "16":
						text += "\n+ 3 к броне";
						break;
					case "17":
						text += "\n+ 50% регенерации энергии";
						break;
					case "18":
						text += "\n+ пси-иммунитет";
						break;
				}
				text += "[-][/i]";
				int add = 0;
				text += "[ffff00]";
				switch (armorArchetype) {
					case 1:
						add = 10*(armor.quality+1);
						text += "\n+"+add+" к здоровью";
						break;
					case 2:
						add = 1*(armor.quality+1);
						text += "\n+"+add+" к броне";
						break;
					case 3:
						add = 4*(armor.quality+1);
						text += "\n+"+add+" к точности";
						break;
					case 4:
						add = 1*(armor.quality+1);
						text += "\n+"+add+" к урону";
						break;
					case 5:
						add = 2*(armor.quality+1);
						text += "\n+"+add+" к уклонению";
						break;
					case 6:
						add = 2*(armor.quality+1);
						text += "\n+"+add+" к крит. шансу";
						break;
					case 7:
						add = 10*(armor.quality+1);
						text += "\n+"+add+" к ярости/фокусу/энергии";
						break;
				}
				text += "[-][/i]";
			} 
				break;
			
			
			case GameManager.InvItemType.weapon:
			{
				Weapon weapon  = Character.weaponsData[dataId];
				text += weapon.rusName;
				// This uses the same damage formula as the English text: base damage times the
				// projectile count, with a floor of one.
				text += "\nУрон: " + weapon.basicDamage*Mathf.Max(1,weapon.projectilesAmount) + " ("+weapon.projectilesAmount+ " пули)";	
				// There are no Russian cases for ids 12, 13 or 21, so those ids fall to default
				// and show only ammo and accuracy.
				switch (weapon.id) {
					case 0:
					case 1:
					case 2:
					case 14:
						text += "\nПатроны: " + weapon.maxAmmo;
						text += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nПредпочитаемый класс: Поддержка (+5% точность)";
						break;
					case 3:
					case 4:
					case 9:
					case 10:
						text += "\nПатроны: " + weapon.maxAmmo;
						text += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nПредпочитаемый класс: Солдат (+5% точность)";
						break;
					case 5:
						text += "\nПатроны: " + weapon.maxAmmo;
						text += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nПредпочитаемый класс: Солдат (+5% точность)";
						break;
					case 6:
						text += "\n[FFFF00]Редкий[-]";
						text += "\nПатроны: " + weapon.maxAmmo;
						text += "\nУрон по площади";
						text += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nПредпочитаемый класс: Солдат (+5% точность)";
						break;
					case 18:
						text += "\n[FFFF00]Редкий[-]";
						text += "\nПатроны: " + weapon.maxAmmo;
						text += "\nПритягивает врагов. Урон по площади.";
						text += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nПредпочитаемый класс: Солдат (+5% точность)";
						break;
					case 7:
					case 8:
					case 15:
						text += "\nПатроны: " + weapon.maxAmmo;
						text += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nПредпочитаемый класс: Штурмовик (+5% точность)";
						break;
					case 16:
						text += "\n[FFFF00]Редкий[-]";
						text += "\nПатроны: " + weapon.maxAmmo;
						text += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nПредпочитаемый класс: Солдат (+5% точность)";
						text += "\nПробивает через нескольких врагов и стены";
						break;
					case 17:
						text += "\n[FFFF00]Редкий[-]";
						text += "\nПатроны: " + weapon.maxAmmo;
						text += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nПредпочитаемый класс: Поддержка (+5% точность)";
						text += "\nВосстанавливает 10 энергии за выстрел";
						break;
					case 19:
						text += "\n[FFFF00]Редкий[-]";
						text += "\nПатроны: " + weapon.maxAmmo;
						text += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nПредпочитаемый класс: Штурмовик (+5% точность)";
						text += "\nМожет поджечь землю под целью";
						break;
					case 23:
						text += "\nПатроны: " + weapon.maxAmmo;
						text += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nОборудован подствольным гранатометом";
						break;
						
					case 24:
						text += "\nПоджигает всех врагов в радиусе поражения";
						break;
						
					default:
						text += "\nПатроны: " + weapon.maxAmmo;
						text += "\nТочность: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
					}
				}
				break;
				case GameManager.InvItemType.secondaryEquip:
					// Secondary equipment uses the Russian name array, indexed by the same dataId
					// as the other languages.
					text = equipmentNamesRus[dataId].ToString();				
					break;
				}
			}
			break;	


		case "French":
			switch (type)
			{
			case GameManager.InvItemType.armor:
			{
				Character.ArmorItem armor = Character.GetArmor (dataId, isHelmet, armorArchetype);
				text += "[b]";
				text += armor.name;
				text += "[/b]\n[i]";
				if (armor.armorBase > 0) {
					text += "\nArmure: " + armor.armorBase;
				}
				switch (armor.id) {
				case 3:
				case 4:
					// In the French, German and Spanish texts, the rarity label for armor ids 3
					// and 4 is skipped for helmets. The English, Russian and Chinese texts show it
					// for both.
					if (!isHelmet) {text += "\n[FFFF00]Rare[-]";}
					break;
				case 5:
					text += "\nGénère un bouclier qui absorbe 30 dégâts et restaure 6 points chaque tour";
					break;
				case 6:
					text += "\npeut se téléporter";
					break;
				case 7:
					text += "\nRégénération de Santé";
					break;
				case 8:
					text += "\npeut augmenter la vitesse de déplacementattle";
					break;
				}
				if (armor.speedBonus > 0)
					text += "\n+ " + armor.speedBonus + " vitesse";
				if (armor.speedBonus < 0)
					text += "\n " + armor.speedBonus + " vitesse";

				if (armor.dodgeBonus > 0)
					text += "\n+ " + armor.dodgeBonus + " esquiver la chance";

				if (armor.critBonus > 0)
					text += "\n+ " + armor.critBonus + " chance critique";

				if (armor.accuracyBonus > 0)
					text += "\n+ " + armor.accuracyBonus + " précision";

				if (armor.resourceBonus > 0)
					text += "\n+ " + armor.resourceBonus + " énergie";

				text += "[/i]";

				text += "[00ff00]";
				switch (mods) {
					case "15":
						text += "\n+ Régénération de Santé";
						break;
					case "16":
						text += "\n+ 3 armure";
						break;
					case "17":
						text += "\n+ 50% régénération d'énergie";
						break;
					case "18":
						text += "\n+ immunité psionique";
						break;
				}
				text += "[-][/i]";

				int add = 0;
				text += "[ffff00]";
				switch (armorArchetype) {
				case 1:
					add = 10*(armor.quality+1);
					text += "\n+"+add+" à la santé";
						break;
				case 2:
					add = 1*(armor.quality+1);
					text += "\n+"+add+" à l'armure";
						break;
				case 3:
					add = 4*(armor.quality+1);
					text += "\n+"+add+" à la précision";
						break;
				case 4:
					add = 1*(armor.quality+1);
					text += "\n+"+add+" aux dégâts";
						break;
				case 5:
					add = 2*(armor.quality+1);
					text += "\n+"+add+" à esquiver";
						break;
				case 6:
					add = 2*(armor.quality+1);
					text += "\n+"+add+" chance critique";
						break;
				case 7:
					add = 10*(armor.quality+1);
					text += "\n+"+add+" à l'énergie";
						break;
				}
				text += "[-][/i]";
			} 
				break;
			
			
			case GameManager.InvItemType.weapon:
			{
				Weapon weapon  = Character.weaponsData[dataId];
				text += "[b]";
				text += weapon.name;
				text += "[/b]\n[i]";
				// In French, German and Spanish, the computed damage line is skipped for ids 6 and
				// 21, which print fixed damage figures inside their own cases instead.
				if (weapon.id != 6 && weapon.id != 21) {
					text += "\nDommage: " + weapon.basicDamage*Mathf.Max(1,weapon.projectilesAmount) + " ("+weapon.projectilesAmount+ " balles)";	
				}
				switch (weapon.id) {
					case 0:
					case 1:
					case 2:
					case 14:
						text += "\nMunitions: " + weapon.maxAmmo;
						text += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nClasse Préférée: Support (+5% précision)";
						break;
					
					case 3:
					case 4:
					case 9:
					case 10:
						text += "\nMunitions: " + weapon.maxAmmo;
						text += "\nPrécisiony: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nClasse Préférée: Tireur (+5% précision)";
						break;
					
					case 5:
						text += "\nMunitions: " + weapon.maxAmmo;
						text += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nClasse Préférée: Tireur (+5% précision)";
						break;
					
					case 6:
						// For this id the damage number is a fixed literal rather than computed
						// from the weapon data, so a change to its weapon data does not show up
						// here.
						text += "\nDommage: 58" + " ("+weapon.projectilesAmount+ " bullets)";
						text += "\n[FFFF00]Rare[-]";
						text += "\nMunitions: " + weapon.maxAmmo;
						text += "\nDégâts de zone explosifs";
						text += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nClasse Préférée: Tireur (+5% précision)";
						break;

					case 21:
						// Fixed literal damage for id 21, in place of the computed damage line
						// that is skipped above.
						text += "\nDommage: 21" + " ("+weapon.projectilesAmount+ " bullets)";
						text += "\nMunitions: " + weapon.maxAmmo;
						text += "\nDégâts de zone explosifs";
						text += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nClasse Préférée: Assaut (+5% précision)";
						break;
					
					case 12:
						text += "\nMunitions: " + weapon.maxAmmo;
						text += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nGèle et ralentit l’ennemi";
						break;
				
					case 18:
						text += "\n[FFFF00]Rare[-]";
						text += "\nMunitions: " + weapon.maxAmmo;
						text += "\nAttire les ennemis. Dégâts de zone explosifs";
						text += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nClasse Préférée: Tireur (+5% précision)";
						break;
					
					case 7:
					case 8:
					case 15:
						text += "\nMunitions: " + weapon.maxAmmo;
						text += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nClasse Préférée: Assaut (+5% précision)";
						break;
					
					case 16:
						text += "\n[FFFF00]Rare[-]";
						text += "\nMunitions: " + weapon.maxAmmo;
						text += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nClasse Préférée: Tireur (+5% précision)";
						text += "\nTransperce de multiples cibles et murs";
						break;
					
					case 17:
						text += "\n[FFFF00]Rare[-]";
						text += "\nMunitions: " + weapon.maxAmmo;
						text += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nClasse Préférée: Support (+5% précision)";
						text += "\nrestaure l'énergie";
						break;
					
					case 19:
						text += "\n[FFFF00]Rare[-]";
						text += "\nMunitions: " + weapon.maxAmmo;
						text += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nClasse Préférée: Assaut (+5% précision)";
						text += "\nPeut brûler le sol près de la cible";
						break;

					case 23:
						text += "\nMunitions: " + weapon.maxAmmo;
						text += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nÉquipé d’un lance-grenades sous le canon";
						break;
						
					case 24:
						text += "\nBrûle tous les ennemis à portée";
						break;
						
					default:
						text += "\nMunitions: " + weapon.maxAmmo;
						text += "\nPrécision: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
						
					case 13:
						text += "\n[FFFF00]Rare[-]";
						text += "\nArme de Mêlée";
						break;
				}
			}

				break;

				case GameManager.InvItemType.secondaryEquip:
				// The French branch leaves secondary equipment with an empty tooltip.
				break;
			}
				break;
				
		// The German branch has no case for secondary equipment, so those items also get an empty
		// string.
		case "German":
			switch (type)
			{
			case GameManager.InvItemType.armor:
			{
				Character.ArmorItem armor = Character.GetArmor (dataId, isHelmet, armorArchetype);
				text += "[b]";
				text += armor.name;
				text += "[/b]\n[i]";
				if (armor.armorBase > 0) {
					text += "\nRüstung: " + armor.armorBase;
				}
				switch (armor.id) {
				case 3:
				case 4:
					if (!isHelmet) {text += "\n[FFFF00]Selten[-]";}
					break;
				case 5:
					text += "\nErzeugt ein Schild, welches 30 Schadenspunkte absorbiert und 6 Punkte pro Runde wiederherstellt";
					break;
				case 6:
					text += "\nteleportieren";
					break;
				case 7:
					text += "\nstellt die Gesundheit wieder her";
					break;
				case 8:
					text += "\nBewegungsgeschwindigkeit erhöhen";
					break;
				}
				if (armor.speedBonus > 0)
					text += "\n+ " + armor.speedBonus + " zu beschleunigen";
				if (armor.speedBonus < 0)
					text += "\n " + armor.speedBonus + " zu beschleunigen";

				if (armor.dodgeBonus > 0)
					text += "\n+ " + armor.dodgeBonus + " um der Geschwindigkeit auszuweichen";

				if (armor.critBonus > 0)
					text += "\n+ " + armor.critBonus + " auf kritische Trefferchance";

				if (armor.accuracyBonus > 0)
					text += "\n+ " + armor.accuracyBonus + " auf Genauigkeit";

				if (armor.resourceBonus > 0)
					text += "\n+ " + armor.resourceBonus + " auf Energiepunkte";

				text += "[/i]";

				text += "[00ff00]";
				switch (mods) {
					case "15":
						text += "\n+ Gesundheitspack";
						break;
					case "16":
						text += "\n+ 3 zur Rüstung";
						break;
					case "17":
						text += "\n+ 50% Energiepunkte Regeneration";
						break;
					case "18":
						text += "\n+ psionische Immunität";
						break;
				}
				text += "[-][/i]";

				int add = 0;
				text += "[ffff00]";
				switch (armorArchetype) {
				case 1:
					add = 10*(armor.quality+1);
					text += "\n+"+add+" zur Gesundheit";
						break;
				case 2:
					add = 1*(armor.quality+1);
					text += "\n+"+add+" zur Rüstung";
						break;
				case 3:
					add = 4*(armor.quality+1);
					text += "\n+"+add+" auf Genauigkeit";
						break;
				case 4:
					add = 1*(armor.quality+1);
					text += "\n+"+add+" zu Schaden";
						break;
				case 5:
					add = 2*(armor.quality+1);
					text += "\n+"+add+" ausweichen";
						break;
				case 6:
					add = 2*(armor.quality+1);
					text += "\n+"+add+" auf kritische Trefferchance";
						break;
				case 7:
					add = 10*(armor.quality+1);
					text += "\n+"+add+" auf Energiepunkte";
						break;
				}
				text += "[-][/i]";
			} 
			break;
			
			
			case GameManager.InvItemType.weapon:
			{
				Weapon weapon  = Character.weaponsData[dataId];
				text += "[b]";
				text += weapon.name;
				text += "[/b]\n[i]";
				if (weapon.id != 6 && weapon.id != 21) {
					text += "\nBeschädigung: " + weapon.basicDamage*Mathf.Max(1,weapon.projectilesAmount) + " ("+weapon.projectilesAmount+ " Kugeln)";	
				}
				switch (weapon.id) {
					case 0:
					case 1:
					case 2:
					case 14:
						text += "\nMunition: " + weapon.maxAmmo;
						text += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nBevorzugte Klasse: Unterstützer (+5% genauigkeit)";
						break;
					
					case 3:
					case 4:
					case 9:
					case 10:
						text += "\nMunition: " + weapon.maxAmmo;
						text += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nBevorzugte Klasse: Schütze (+5% genauigkeit)";
						break;
					
					case 5:
						text += "\nMunition: " + weapon.maxAmmo;
						text += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nBevorzugte Klasse: Schütze (+5% genauigkeit)";
						break;
					
					case 6:
						// The German id 6 text prints the fixed 58 figure on a line labelled with
						// the ammo word, and then prints the ammo count on a second line.
						text += "\nMunition: 58" +" (" + weapon.projectilesAmount+ " bullets)";
						text += "\n[FFFF00]Rare[-]";
						text += "\nAmmo: " + weapon.maxAmmo;
						text += "\nExplosionsgefährdeter Bereich";
						text += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nBevorzugte Klasse: Schütze (+5% genauigkeit)";
						break;
					
					case 21:
						text += "\nDamage: 21" +" (" + weapon.projectilesAmount+ " bullets)";
						text += "\nMunition: " + weapon.maxAmmo;
						text += "\nExplosionsgefährdeter Bereich";
						text += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nBevorzugte Klasse: Eroberer (+5% genauigkeit)";
						break;
					
					case 12:
						text += "\nMunition: " + weapon.maxAmmo;
						text += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nFriert ein und verlangsamt den Gegner";
						break;
					
					case 18:
						text += "\n[FFFF00]Rare[-]";
						text += "\nMunition: " + weapon.maxAmmo;
						text += "\nZieht Gegner an. Explosionsgefährdeter Bereich";
						text += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nBevorzugte Klasse: Schütze (+5% genauigkeit)";
						break;
					
					case 7:
					case 8:
					case 15:
						text += "\nMunition: " + weapon.maxAmmo;
						text += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nBevorzugte Klasse: Eroberer (+5% genauigkeit)";
						break;
					
					case 16:
						text += "\n[FFFF00]Rare[-]";
						text += "\nMunition: " + weapon.maxAmmo;
						text += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nBevorzugte Klasse: Schütze (+5% genauigkeit)";
						text += "\nDurchdringt mehrere Ziele und Wände";
						break;
					
					case 17:
						text += "\n[FFFF00]Rare[-]";
						text += "\nMunition: " + weapon.maxAmmo;
						text += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nBevorzugte Klasse: Unterstützer (+5% genauigkeit)";
						text += "\nRestores 10 rage/energy/focus per hit";
						break;

					case 19:
						text += "\n[FFFF00]Rare[-]";
						text += "\nMunition: " + weapon.maxAmmo;
						text += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nBevorzugte Klasse: Eroberer (+5% genauigkeit)";
						text += "\nKann den Boden in der Nähe des Ziels verbrennen";
						break;

					case 23:
						text += "\nMunition: " + weapon.maxAmmo;
						text += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nAusgestattet mit laufgestütztem Granatwerfer";
						break;
						
					case 24:
						text += "\nVerbrennt alle Feinde in Reichweite";
						break;
						
					default:
						text += "\nMunition: " + weapon.maxAmmo;
						text += "\nGenauigkeit: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
					
					case 13:
						text += "\n[FFFF00]Rare[-]";
						text += "\nNahkampfwaffe";
						break;
				}
			}
				break;
			}
				break;
			
			// The Chinese branch always shows the computed damage line, for every weapon id
			// including 6 and 21.
			case "Chinese":
			switch (type)
			{
				case GameManager.InvItemType.armor:
				{
					Character.ArmorItem armor = Character.GetArmor (dataId, isHelmet, armorArchetype);
					text += "[b]";
					text += armor.name;
					text += "[/b]\n[i]";
					if (armor.armorBase > 0) {
						text += "\n盔甲: " + armor.armorBase;
					}
					switch (armor.id) {
						case 3:
						case 4:
							text += "\n[FFFF00]罕见[-]";
							break;
						case 5:
							text += "\n产生的盾牌可以吸收30点伤害并且每回合可以恢复6点生命";
							break;
						case 6:
							text += "\n瞬移";
							break;
						case 7:
							text += "\n再生";
							break;
						case 8:
							text += "\n促进";
							break;
					}
					if (armor.speedBonus > 0)
						text += "\n+ " + armor.speedBonus + " 速度";
					if (armor.speedBonus < 0)
						text += "\n " + armor.speedBonus + " 速度";

					if (armor.dodgeBonus > 0)
						text += "\n+ " + armor.dodgeBonus + " 躲闪机会";

					if (armor.critBonus > 0)
						text += "\n+ " + armor.critBonus + " 关键机会";

					if (armor.accuracyBonus > 0)
						text += "\n+ " + armor.accuracyBonus + " 准确性";

					if (armor.resourceBonus > 0)
						text += "\n+ " + armor.resourceBonus + " 愤怒/能源/焦点";

					text += "[/i]";

					text += "[00ff00]";
					switch (mods) {
					case "15":
						text += "\n+ 健康再生";
						break;
					case "16":
						text += "\n+ 3 盔甲";
						break;
					case "17":
						text += "\n+ 50% 能量再生";
						break;
					case "18":
						text += "\n+ 灵能免疫力";
						break;
					}
					text += "[-][/i]";

					int add = 0;
					text += "[ffff00]";
					switch (armorArchetype) {
					case 1:
						add = 10*(armor.quality+1);
						text += "\n+"+add+" 健康点";
						break;
					case 2:
						add = 1*(armor.quality+1);
						text += "\n+"+add+" 盔甲";
						break;
					case 3:
						add = 4*(armor.quality+1);
						text += "\n+"+add+" 准确性";
						break;
					case 4:
						add = 1*(armor.quality+1);
						text += "\n+"+add+" 损伤";
						break;
					case 5:
						add = 2*(armor.quality+1);
						text += "\n+"+add+" 躲闪机会";
						break;
					case 6:
						add = 2*(armor.quality+1);
						text += "\n+"+add+" 关键机会";
						break;
					case 7:
						add = 10*(armor.quality+1);
						text += "\n+"+add+" 愤怒/能源/焦点";
						break;
					}
					text += "[-][/i]";
				} 
				break;
				
				
				case GameManager.InvItemType.weapon:
				{
					Weapon weapon  = Character.weaponsData[dataId];
					text += "[b]";
					text += weapon.name;
					text += "[/b]\n[i]";
					text += "\n损伤: " + weapon.basicDamage*Mathf.Max(1,weapon.projectilesAmount) + " ("+weapon.projectilesAmount+ " 子弹)";	

					switch (weapon.id) {
						case 0:
						case 1:
						case 2:
						case 14:
							text += "\n弹药: " + weapon.maxAmmo;
							text += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							text += "\n首选类型: 支持 (+5% 准确性)";
							break;
						
						case 3:
						case 4:
						case 9:
						case 10:
							text += "\n弹药: " + weapon.maxAmmo;
							text += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							text += "\n首选类型: 射手 (+5% 准确性)";
							break;
						
						case 5:
							text += "\n弹药: " + weapon.maxAmmo;
							text += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							text += "\n首选类型: 射手 (+5% 准确性)";
							break;
						
						case 6:
							text += "\n[FFFF00]罕见[-]";
							text += "\n爆炸区域受损";
							text += "\n弹药: " + weapon.maxAmmo;
							text += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							text += "\n首选类型: 射手 (+5% 准确性)";
							break;
					
						case 21:
							text += "\n爆炸区域受损";
							text += "\n弹药: " + weapon.maxAmmo;
							text += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							text += "\n首选类型: 突击 (+5% 准确性)";
							break;
						
						case 12:
							text += "\n弹药: " + weapon.maxAmmo;
							text += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							text += "\n冻结并减缓敌人的速度";
							break;
					
						case 18:
							text += "\n[FFFF00]罕见[-]";
							text += "\n弹药: " + weapon.maxAmmo;
							text += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							text += "\n将敌人拉向爆炸区域受损";
							text += "\n首选类型: 射手 (+5% 准确性)";
							break;
						
						case 7:
						case 8:
						case 15:
							text += "\n弹药: " + weapon.maxAmmo;
							text += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							text += "\n首选类型: 突击 (+5% 准确性)";
							break;
						
						case 16:
							text += "\n[FFFF00]罕见[-]";
							text += "\n弹药: " + weapon.maxAmmo;
							text += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							text += "\n首选类型: 射手 (+5% 准确性)";
							text += "\n穿过多个目标和墙壁";
							break;
						
						case 17:
							text += "\n[FFFF00]罕见[-]";
							text += "\n弹药: " + weapon.maxAmmo;
							text += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							text += "\n首选类型: 支持 (+5% 准确性)";
							text += "\n恢复能量";
							break;
						
						case 19:
							text += "\n[FFFF00]罕见[-]";
							text += "\n弹药: " + weapon.maxAmmo;
							text += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							text += "\n首选类型: 突击 (+5% 准确性)";
							text += "\n可燃烧目标附近的地面";
							break;

						case 23:
							text += "\n弹药: " + weapon.maxAmmo;
							text += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							text += "\n配备分桶榴弹发射器";
							break;
							
						case 24:
							text += "\n烧毁范围内的所有敌人";
							break;
						
						default:
							text += "\n弹药: " + weapon.maxAmmo;
							text += "\n准确性: " + weapon.basicAccuracyKoefficent * 100f + "%";
							break;
						
						case 13:
							text += "\n[FFFF00]罕见[-]";
							text += "\n近战武器";
							break;
					}
				}
				break;
				case GameManager.InvItemType.secondaryEquip:
					// Chinese secondary equipment reuses the equipmentNames array used by the
					// English branch.
					text = equipmentNames[dataId].ToString();				
					break;
			}
			break;
				
		case "Spanish":
			switch (type)
				{
				case GameManager.InvItemType.armor:
				{
					Character.ArmorItem armor = Character.GetArmor (dataId, isHelmet, armorArchetype);
					text += "[b]";
					text += armor.name;
					text += "[/b]\n[i]";
					if (armor.armorBase > 0) {
						text += "\nArmadura: " + armor.armorBase;
					}
					switch (armor.id) {
					case 3:
					case 4:
						if (!isHelmet) {text += "\n[FFFF00]Rare[-]";}
						break;
					case 5:
						text += "\nCrea un escudo que absorbe 30 de daño y restaura 6 puntos cada turno";
						break;
					case 6:
						text += "\npuede teletransportarse soldado";
						break;
					case 7:
						text += "\nregenera la salud";
						break;
					case 8:
						text += "\npuede aumentar el movimiento";
						break;
					}
					if (armor.speedBonus > 0)
						text += "\n+ " + armor.speedBonus + " velocidad";
					if (armor.speedBonus < 0)
						text += "\n " + armor.speedBonus + " velocidad";

					if (armor.dodgeBonus > 0)
						text += "\n+ " + armor.dodgeBonus + " esquivar oportunidad";

					if (armor.critBonus > 0)
						text += "\n+ " + armor.critBonus + " oportunidad crítica";

					if (armor.accuracyBonus > 0)
						text += "\n+ " + armor.accuracyBonus + " exactitud";

					if (armor.resourceBonus > 0)
						text += "\n+ " + armor.resourceBonus + " energía";

					text += "[/i]";

					text += "[00ff00]";
					// The Spanish modifier lines are the same strings as the English ones.
					switch (mods) {
					case "15":
						text += "\n+ Health regeneration";
						break;
					case "16":
						text += "\n+ 3 to armor";
						break;
					case "17":
						text += "\n+ 50% energy regeneration";
						break;
					case "18":
						text += "\n+ psionic immunity";
						break;
					}
					text += "[-][/i]";

					int add = 0;
					text += "[ffff00]";
					switch (armorArchetype) {
					case 1:
						add = 10*(armor.quality+1);
						text += "\n+"+add+" a la salud";
						break;
					case 2:
						add = 1*(armor.quality+1);
						text += "\n+"+add+" a la armadura";
						break;
					case 3:
						add = 4*(armor.quality+1);
						text += "\n+"+add+" a precisión";
						break;
					case 4:
						add = 1*(armor.quality+1);
						text += "\n+"+add+" al daño";
						break;
					case 5:
						add = 2*(armor.quality+1);
						text += "\n+"+add+" para esquivar";
						break;
					case 6:
						add = 2*(armor.quality+1);
						text += "\n+"+add+" a probabilidad de crítico";
						break;
					case 7:
						add = 10*(armor.quality+1);
						text += "\n+"+add+" energía";
						break;
					}
					text += "[-][/i]";
				} 
					break;
				
				
				case GameManager.InvItemType.weapon:
				{
					Weapon weapon  = Character.weaponsData[dataId];
					text += "[b]";
					text += weapon.name;
					text += "[/b]\n[i]";
					if (weapon.id != 6 && weapon.id != 21) {
						text += "\nDaño: " + weapon.basicDamage*Mathf.Max(1,weapon.projectilesAmount) + " ("+weapon.projectilesAmount+ " balas)";	
					}
					// The Spanish weapon text adds no preferred-class lines for any id.
					switch (weapon.id) {
					case 0:
					case 1:
					case 2:
					case 14:
						text += "\nMunición: " + weapon.maxAmmo;
						text += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
						
					case 3:
					case 4:
					case 9:
					case 10:
						text += "\nMunición: " + weapon.maxAmmo;
						text += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
						
					case 5:
						text += "\nMunición: " + weapon.maxAmmo;
						text += "\nAccuracy: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
						
					case 6:
						text += "\nDamage: 58" + " ("+weapon.projectilesAmount+ " bullets)";
						text += "\n[FFFF00]Rare[-]";
						text += "\nMunición: " + weapon.maxAmmo;
						text += "\nDaño de área explosivo";
						text += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
						
					case 21:
						text += "\nDamage: 21" + " ("+weapon.projectilesAmount+ " bullets)";
						text += "\nMunición: " + weapon.maxAmmo;
						text += "\nDaño de área explosivo";
						text += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
						
					case 12:
						text += "\nMunición: " + weapon.maxAmmo;
						text += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nCongela y ralentiza al enemigo";
						break;
						
					case 18:
						text += "\n[FFFF00]Rare[-]";
						text += "\nMunición: " + weapon.maxAmmo;
						text += "\nHala los enemigos hacia a ti. Daño de área explosivo.";
						text += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
						
					case 7:
					case 8:
					case 15:
						text += "\nMunición: " + weapon.maxAmmo;
						text += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
						
					case 16:
						text += "\n[FFFF00]Rare[-]";
						text += "\nMunición: " + weapon.maxAmmo;
						text += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nAtraviesa múltiples objetivos y muros";
						break;
						
					case 17:
						text += "\n[FFFF00]Rare[-]";
						text += "\nMunición: " + weapon.maxAmmo;
						text += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nrestaura la energía en cada disparo";
						break;
						
					case 19:
						text += "\n[FFFF00]Rare[-]";
						text += "\nMunición: " + weapon.maxAmmo;
						text += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nPuede quemar el suelo cerca del objetivo";
						break;
						
					case 23:
						text += "\nMunición: " + weapon.maxAmmo;
						text += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						text += "\nEquipado con lanzagranadas con sub-cañón";
						break;
						
					case 24:
						text += "\nQuema a todos los enemigos en rango";
						break;
						
					default:
						text += "\nMunición: " + weapon.maxAmmo;
						text += "\nPrecisión: " + weapon.basicAccuracyKoefficent * 100f + "%";
						break;
						
					case 13:
						text += "\n[FFFF00]Rare[-]";
						text += "\nArma de combate cuerpo a cuerpo";
						break;
					}
				}
					break;
				}
				break;
			}

		// Whatever the language and item type, the result is a single string with its markup tags
		// included.
		return text;
	}
}
