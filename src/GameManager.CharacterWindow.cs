/*
 * Rebuilds the character window for the soldier at chosenSoldier in squadOrReserve, the selection
 * that GameManager's other parts share. It computes derived stats by layering bonuses in a fixed
 * order: weapon and helmet, implants and stones, an armor mod, armor and helmet archetypes,
 * traits, research, then skill multipliers and flat skill bonuses. Speed and armor are capped at
 * every step, so that order decides the shown numbers. The results go to statsLabel, tooltips and
 * labels in the current language. The rest of the method sets talent and passive highlights, tier
 * unlocks, equipment sprites and tooltips, and the trait list.
 */
using UnityEngine;
using System;

public partial class GameManager : MonoBehaviour
{
	
	
	/// <summary>
	/// Rebuilds every field of the character window from the soldier at chosenSoldier in
	/// squadOrReserve. Stats are recomputed from scratch on each call, so calling it again with
	/// unchanged data gives the same result.
	/// </summary>
	void RefreshCharacterWindow()
	{					
		// The clamp runs before the empty check. With an empty list, Clamp(x, 0, -1) can yield -1
		// or 0, but the method returns before indexing. With a non-empty list the index is always
		// valid from here on.
		chosenSoldier =Mathf.Clamp (chosenSoldier, 0,squadOrReserve.Count - 1);
		// Returning here leaves every label, sprite and tooltip showing whatever the last rendered
		// soldier set, because nothing below runs.
		if (squadOrReserve.Count == 0)
			return;
		
		// The 3D preview is switched to this soldier before any text is written, so the model and
		// the labels describe the same entry.
		modelPreview.ActivateSkin(squadOrReserve[chosenSoldier]); //
		
		// The name goes to both the plain label and the editable input, so a rename starts from
		// the stored name rather than from leftover input.
		nameLabel.text = squadOrReserve[chosenSoldier].name;
		nameInput.value = squadOrReserve[chosenSoldier].name;
		
		// Both refresh calls run before the stats are computed, and nothing below reads a value
		// from them.
		RefreshInterface();
		RefreshInventory();

		// statsLabel slots used in this method: 0 level, 1 experience, 2 hitpoints, 3 speed, 4
		// armor, 5 dodge, 6 accuracy, 7 damage range, 8 crit, 9 resource amount, 10 resource name.
		statsLabel[0].text = squadOrReserve[chosenSoldier].level.ToString();
		// expTable is indexed by level only below 10, so it needs at least 10 entries. At level 10
		// and above a localized word replaces the experience counter.
		if (squadOrReserve[chosenSoldier].level < 10)
			statsLabel[1].text = squadOrReserve[chosenSoldier].experience.ToString() + "/" + expTable[squadOrReserve[chosenSoldier].level].ToString();
		else switch (Localization.language) 
		{
		// A language with no case here leaves statsLabel[1] holding whatever text it had before.
		case "English":
			statsLabel[1].text = "Maximum";
			break;
		case "Russian":
			statsLabel[1].text = "Максимум";
			break;		
		case "Chinese":
			statsLabel[1].text = "最大值" ;
			break;
		case "French":
			statsLabel[1].text = "max";
			break;		
		case "German":
			statsLabel[1].text = "maximal";
			break;
		case "Spanish":
			statsLabel[1].text = "máximo";
			break;
		}
		
		// All eight entries start at zero. Only index 0 is raised here, by FireStone, and it is
		// added to damage. Index 1 feeds accuracy, 5 hitpoints, 6 speed and 7 dodge.
		int[] tempStatBonuses = new int[8] ;
		// Accuracy starts at 0, so a soldier without a main weapon shows only helmet, implant,
		// archetype, trait, research and skill bonuses.
		int tempAccuracy = 0;
		// Base accuracy is 70 scaled by the weapon and truncated; for example a coefficient of 1.1
		// gives 77. With no weapon (id below 0) it starts at 0.
		if (squadOrReserve[chosenSoldier].weaponMain.id >= 0)tempAccuracy = (int)(70f *  squadOrReserve[chosenSoldier].weaponMain.basicAccuracyKoefficent);
		// A weapon whose supportedClasses contains the soldier's class adds 5 more accuracy.
		if (squadOrReserve[chosenSoldier].weaponMain.id >= 0 && squadOrReserve[chosenSoldier].weaponMain.supportedClasses.Contains(squadOrReserve[chosenSoldier].playerClass) ) tempAccuracy += 5;
		// The helmet's accuracyBonus is added whatever the helmet id is, so the bonus comes
		// straight from the helmetItem data even for an empty slot.
		tempAccuracy += squadOrReserve[chosenSoldier].helmetItem.accuracyBonus;
		
		
		// Crit begins from the soldier's own critChance rather than a fixed base, then takes
		// helmet, implant, archetype, trait, research and skill changes.
		int tempCrit = squadOrReserve[chosenSoldier].critChance;
		tempCrit += squadOrReserve[chosenSoldier].helmetItem.critBonus;
		// These two indices pick the mod and the class that every Custom branch below reads; for
		// built-in classes they stay 0 and are not used for stats.
		int resourceModCustom = 0;
		int classModCustom = 0;
		// Finds the mod and class that define a custom class by matching names. If several match,
		// the last match wins. If none match, both indices stay 0 and mod 0, class 0 is used
		// below.
		if (squadOrReserve[chosenSoldier].playerClass == PlayerClass.Custom)
			for (int modIndex=0;modIndex<ModImplementationManager.instance.mods.Count;modIndex++)
			if (ModImplementationManager.instance.mods[modIndex].name == squadOrReserve[chosenSoldier].modNameForClass)
				for (int classIndex=0;classIndex<ModImplementationManager.instance.mods[modIndex].playerClasses.Count;classIndex++)
					if (ModImplementationManager.instance.mods[modIndex].playerClasses[classIndex].name == squadOrReserve[chosenSoldier].classNameForClass)
					{
						resourceModCustom = modIndex;
						classModCustom = classIndex;
					}
		
		// Sets the resource label and the "Level N Class" description in the current language.
		switch (squadOrReserve[chosenSoldier].playerClass)
		{		
		// Each class case writes statsLabel[10] and descriptionLabel as a pair; a language with no
		// case leaves both labels as they were.
		case PlayerClass.Assault:
			switch (Localization.language) 
			{
			case "English":
				statsLabel[10].text = "Rage:" ;
				descriptionLabel.text = "Level " + squadOrReserve[chosenSoldier].level.ToString() + " Assault";
				break;	
			case "Russian":
				statsLabel[10].text = "Ярость:" ;
				descriptionLabel.text = "Уровень " + squadOrReserve[chosenSoldier].level.ToString() +  " Штурмовик";
				break;	
			case "Chinese":
				statsLabel[10].text = "愤怒:" ;
				descriptionLabel.text =  "水平 " + squadOrReserve[chosenSoldier].level.ToString() + " 突击" ; 				
				break;		
			case "French":
				statsLabel[10].text = "Rage:" ;
				descriptionLabel.text = "niveau " + squadOrReserve[chosenSoldier].level.ToString() + " Assaut";
				break;	
			case "German":
				statsLabel[10].text = "Rage:" ;
				descriptionLabel.text = "Niveau " + squadOrReserve[chosenSoldier].level.ToString() + " Eroberer";
				break;
			case "Spanish":
				statsLabel[10].text = "Furor:" ;
				descriptionLabel.text = "Nivel " + squadOrReserve[chosenSoldier].level.ToString() + " Asalto";
				break;
			
			}			
			break;
		// In every listed language the Soldier class is shown with a Shooter title (Стрелок,
		// Tireur, and so on) and uses Focus as its resource, the same resource label as Tinkerer.
		case PlayerClass.Soldier:			
			switch (Localization.language) 
			{
			case "English":
				statsLabel[10].text = "Focus:" ;
				descriptionLabel.text = "Level " + squadOrReserve[chosenSoldier].level.ToString() + " Shooter";
				break;	
			case "Russian":
				statsLabel[10].text = "Фокус:" ;
				descriptionLabel.text = "Уровень " + squadOrReserve[chosenSoldier].level.ToString() +  " Стрелок";
				break;
			case "French":
				statsLabel[10].text = "concentrer:" ;
				descriptionLabel.text = "niveau " + squadOrReserve[chosenSoldier].level.ToString() + " Tireur";
				break;	
			case "German":
				statsLabel[10].text = "Fokus:" ;
				descriptionLabel.text = "Niveau " + squadOrReserve[chosenSoldier].level.ToString() + " Schütze";
				break;
			case "Chinese":
				statsLabel[10].text = "焦点:" ;
				descriptionLabel.text = "水平 " + squadOrReserve[chosenSoldier].level.ToString() + " 射手";				
				break;
			case "Spanish":
				statsLabel[10].text = "Atención:" ;
				descriptionLabel.text = "Nivel " + squadOrReserve[chosenSoldier].level.ToString() + " Tirador";
				break;
			}
			break;
		// Tinkerer shares the Focus resource label with Soldier; only the class word in the
		// description differs.
		case PlayerClass.Tinkerer:			
			switch (Localization.language) 
			{
			case "English":
				statsLabel[10].text = "Focus:" ;
				descriptionLabel.text = "Level " + squadOrReserve[chosenSoldier].level.ToString() + " Tinkerer";
				break;	
			case "Russian":
				statsLabel[10].text = "Фокус:" ;
				descriptionLabel.text = "Уровень " + squadOrReserve[chosenSoldier].level.ToString() +  " Подрывник";
				break;	
			case "French":
				statsLabel[10].text = "concentrer:" ;
				descriptionLabel.text = "niveau " + squadOrReserve[chosenSoldier].level.ToString() + " Bricoleur";
				break;
			case "German":
				statsLabel[10].text = "Fokus:" ;
				descriptionLabel.text = "Niveau " + squadOrReserve[chosenSoldier].level.ToString() + " Bastler";
				break;
			case "Chinese":
				statsLabel[10].text = "焦点:" ;
				descriptionLabel.text = "水平 " + squadOrReserve[chosenSoldier].level.ToString() + " 修补匠";
				break;
			case "Spanish":
				statsLabel[10].text = "Atención:" ;
				descriptionLabel.text = "Nivel " + squadOrReserve[chosenSoldier].level.ToString() + " Metalúrgico";
				break;
			}			
			break;
		// Support, Engineer and Psionic all label their resource as Energy and differ only in the
		// class word.
		case PlayerClass.Support:
			switch (Localization.language) 
			{
			case "English":
				statsLabel[10].text = "Energy:" ;
				descriptionLabel.text =   "Level " + squadOrReserve[chosenSoldier].level.ToString() + " Support";
				break;	
			case "Russian":
				statsLabel[10].text = "Энергия:" ;
				descriptionLabel.text = "Уровень " + squadOrReserve[chosenSoldier].level.ToString() + " Поддержка";		
				break;
			case "French":
				statsLabel[10].text = "énergie:" ;
				descriptionLabel.text = "niveau " + squadOrReserve[chosenSoldier].level.ToString() + " Support";
				break;	
			case "German":
				statsLabel[10].text = "Energie:" ;
				descriptionLabel.text = "Niveau " + squadOrReserve[chosenSoldier].level.ToString() +  " Unterstützer";
				break;
			case "Chinese":
				statsLabel[10].text = "能源:" ;
				descriptionLabel.text =  "水平 " + squadOrReserve[chosenSoldier].level.ToString() + " 支持";
				break;
			case "Spanish":
				statsLabel[10].text = "Energía:" ;
				descriptionLabel.text =  "Nivel " + squadOrReserve[chosenSoldier].level.ToString() + " Soporte";
				break;
			}			
			break;
		case PlayerClass.Engineer:	
			switch (Localization.language) 
			{
			case "English":
				statsLabel[10].text = "Energy:" ;
				descriptionLabel.text = "Level " + squadOrReserve[chosenSoldier].level.ToString() + " Engineer";				
				break;	
			case "Russian":
				statsLabel[10].text = "Энергия:" ;
				descriptionLabel.text = "Уровень " + squadOrReserve[chosenSoldier].level.ToString() + " Инженер";				
				break;	
			case "French":
				statsLabel[10].text = "énergie:" ;
				descriptionLabel.text = "niveau " + squadOrReserve[chosenSoldier].level.ToString() + " Ingénieur";	
				break;
			case "German":
				statsLabel[10].text = "Energie:" ;
				descriptionLabel.text = "Niveau " + squadOrReserve[chosenSoldier].level.ToString() +  " Ingenieur";
				break;
			case "Chinese":
				statsLabel[10].text = "能源:" ;
				descriptionLabel.text =  "水平 " + squadOrReserve[chosenSoldier].level.ToString() + " 工程师";
				break;
			case "Spanish":
				statsLabel[10].text = "Energía:" ;
				descriptionLabel.text =  "Nivel " + squadOrReserve[chosenSoldier].level.ToString() + " Ingeniero";
				break;
			}							
			break;
		case PlayerClass.Psionic:	
			switch (Localization.language) 
			{
			case "English":
				statsLabel[10].text = "Energy:" ;
				descriptionLabel.text = "Level " + squadOrReserve[chosenSoldier].level.ToString() + " Psionic";									
				break;
			case "Russian":
				statsLabel[10].text = "Энергия:" ;
				descriptionLabel.text =  "Уровень " + squadOrReserve[chosenSoldier].level.ToString() +  " Псионик";									
				break;
			case "French":
				statsLabel[10].text = "énergie:" ;
				descriptionLabel.text = "niveau " + squadOrReserve[chosenSoldier].level.ToString() + " Psionique";									
				break;
			case "German":
				statsLabel[10].text = "Energie:" ;
				descriptionLabel.text = "Niveau " + squadOrReserve[chosenSoldier].level.ToString() + " Psioniker";
				break;
			case "Chinese":
				statsLabel[10].text = "能源:" ;
				descriptionLabel.text = "水平 " + squadOrReserve[chosenSoldier].level.ToString() + " 心灵";	
				break;
			case "Spanish":
				statsLabel[10].text = "Energía:" ;
				descriptionLabel.text = "Nivel " + squadOrReserve[chosenSoldier].level.ToString() +  " Psiónico";
				break;
			}			
			break;
			
		// Custom reads the class found by the name search above, so the mods list must hold mod
		// resourceModCustom with class classModCustom; with no match that means mod 0, class 0
		// must exist.
		case PlayerClass.Custom:
			switch (Localization.language) 
			{
			case "English":
				// resourceType 0, 1 and 2 mean Energy, Focus and Rage. Any other value leaves the
				// resource label unchanged.
				switch (ModImplementationManager.instance.mods[resourceModCustom].playerClasses[classModCustom].resourceType)
				{
				case 0:statsLabel[10].text = "Energy:" ;break;
				case 1:statsLabel[10].text = "Focus:" ;break;
				case 2:statsLabel[10].text = "Rage:" ;break;
				}
				// Unlike the built-in classes, the custom class name comes from the mod data as
				// written and is not translated; level is appended without ToString, and string
				// concatenation gives the same digits.
				descriptionLabel.text = "Level " + squadOrReserve[chosenSoldier].level + " " + ModImplementationManager.instance.mods[resourceModCustom].playerClasses[classModCustom].name;	
				break;	
				
			case "Russian":
				switch (ModImplementationManager.instance.mods[resourceModCustom].playerClasses[classModCustom].resourceType)
				{
				case 0:statsLabel[10].text = "Энергия:" ;break;
				case 1:statsLabel[10].text = "Фокус:" ;break;
				case 2:statsLabel[10].text = "Ярость:" ;break;
				}
				descriptionLabel.text = "Уровень " + squadOrReserve[chosenSoldier].level + " " + ModImplementationManager.instance.mods[resourceModCustom].playerClasses[classModCustom].name;	
				break;
			case "Chinese":
				switch (ModImplementationManager.instance.mods[resourceModCustom].playerClasses[classModCustom].resourceType)
				{
				case 0:statsLabel[10].text = "能源:" ;break;
				case 1:statsLabel[10].text = "焦点:" ;break;
				case 2:statsLabel[10].text = "愤怒:" ;break;
				}
				break;
			}				
			break;
		}
		// Fills only the English and Russian texts of the resource tooltip.
		switch (squadOrReserve[chosenSoldier].playerClass)
		{
		case PlayerClass.Assault: 
			rageTooltip.text = "Rage." + "\nAssault increases rage when he attacks enemies or receives damage. Rage is required to use battle abilities."; 
			rageTooltip.russianText =  "Ярость." + "\nШтурмовик увеличивает ярость когда атакует врагов или получает урон";
			break;
		// Soldier with Tinkerer, and Support with Engineer, each share one tooltip, matching the
		// shared resource labels set above.
		case PlayerClass.Soldier: case PlayerClass.Tinkerer:
			rageTooltip.text = "Focus." + "\nRestores 20 focus every turn. Focus is required to use battle abilities.";
			rageTooltip.russianText =  "Фокус." + "\nВосстанавливает 20 фокуса каждый ход";
			break;
		case PlayerClass.Support : case PlayerClass.Engineer:
			rageTooltip.text = "Energy." + "\n Restores 2 energy per turn. Energy is required to use battle abilities."; 
			rageTooltip.russianText =  "Энергия." + "\n Восстанавливает 2 энергии за ход";
			break;
		case PlayerClass.Psionic:
			rageTooltip.text = "Energy." + "\nPsionic requires energy to use his abilities. Doesn't restore."; 
			rageTooltip.russianText =  "Энергия." + "\nПсионику требуется энергия для использования своих умений. Не восстанавливается";
			break;
		// The custom tooltip follows the same resourceType mapping as the label, 0 Energy, 1
		// Focus, 2 Rage; any other value leaves both tooltip texts unchanged.
		case PlayerClass.Custom:
			switch (ModImplementationManager.instance.mods[resourceModCustom].playerClasses[classModCustom].resourceType)
			{
			case 0:rageTooltip.text = "Energy." + "\nRestores 2 energy per turn."; 
				rageTooltip.russianText =  "Энергия." + "\n Восстанавливает 2 энергии за ход";
				break;
			case 1:rageTooltip.text = "Focus." + "\nRestores 25 focus every turn";
				rageTooltip.russianText =  "Фокус." + "\nВосстанавливает 20 фокуса каждый ход";
				break;
			case 2:rageTooltip.text = "Rage." + "\nIncreases when soldier attacks enemies or receives damage";
				rageTooltip.russianText =  "Ярость." + "\nУвеличивает ярость когда атакует врагов или получает урон";
				break;			
			}
			break;
		}
		
		
		// Hitpoints start at 100 plus tempStatBonuses[5], which is zero at this point.
		int tempHitpoints = 100 + tempStatBonuses[5];
		
		// Speed is base 5 plus the armor bonus, capped at 8. Each later speed increase re-applies
		// the cap of 8; InjuredLeg lowers speed without a floor.
		int tempSpeed = Mathf.Min (5 +  squadOrReserve[chosenSoldier].armorItem.speedBonus  + tempStatBonuses[6], 8);
		// Assault with skill 1 gains +1 speed, still capped at 8.
		if (squadOrReserve[chosenSoldier].playerClass == PlayerClass.Assault && ( squadOrReserve[chosenSoldier].currentSkills.Contains(1)))
			tempSpeed = Mathf.Min (8, tempSpeed + 1);
		// Dodge starts from the soldier's startdodge, then takes helmet and armor dodge before
		// implants, archetypes and traits adjust it.
		int tempdodge = squadOrReserve[chosenSoldier].startdodge + tempStatBonuses[7];
		tempdodge += squadOrReserve[chosenSoldier].helmetItem.dodgeBonus;
		tempdodge += squadOrReserve[chosenSoldier].armorItem.dodgeBonus;
		// Every class starts its resource pool at a flat 100. Helmet, implants, archetype 7,
		// WeakInSpirit and skill 8 then change it, so a soldier with no modifiers shows 100.
		int resource = 100;
		resource += squadOrReserve[chosenSoldier].helmetItem.resourceBonus;
		// The armor base is not capped on its own; the first cap to 40 comes on the next step
		// together with the helmet armor.
		int tempArmor = squadOrReserve[chosenSoldier].armorItem.armorBase;
		// Armor is capped at 40 after every single addition, so once it reaches 40 further bonuses
		// have no effect.
		tempArmor = Mathf.Min (40, tempArmor + squadOrReserve[chosenSoldier].helmetItem.armorBase);
		// Each entry in secondaryEquipment adds its bonus independently, so two copies of the same
		// implant stack.
		for (int i = 0; i<squadOrReserve[chosenSoldier].secondaryEquipment.Count;i++)
		{
			// Equipment.Empty has no case and adds nothing; LifeStone and Perceptive-like entries
			// that only break also leave every stat unchanged.
			switch (squadOrReserve[chosenSoldier].secondaryEquipment[i])
			{
			// Implants come in three sizes with rising bonuses; for example health gives 10, 20 or
			// 30 hitpoints, and armor gives 2, 4 or 6 before the cap of 40.
			case Equipment.SmallHealthImplant:
				tempHitpoints +=10;
				break;
				
			case Equipment.SmallAccuracyImplant:
				tempAccuracy += 5;
				break;
				
			case Equipment.SmallDodgeImplant:
				tempdodge += 5;
				break;
				
			case Equipment.SmallArmorImplant:
				tempArmor = Mathf.Min(40, tempArmor + 2);
				break;
			case Equipment.SmallResourceImplant:
				resource += 20;
				break;
			case Equipment.SmallCritImplant:
				tempCrit += 8;
				break;
			
			case Equipment.MediumHealthImplant:
				tempHitpoints +=20;
				break;
				
			case Equipment.MediumAccuracyImplant:
				tempAccuracy += 7;
				break;
				
			case Equipment.MediumDodgeImplant:
				tempdodge += 7;
				break;
				
			case Equipment.MediumArmorImplant:
				tempArmor = Mathf.Min(40, tempArmor + 4);
				break;
				
			case Equipment.MediumResourceImplant:
				resource +=  35;
				break;
			
			case Equipment.MediumCritImplant:
				tempCrit += 12;
				break;
				
			case Equipment.BigHealthImplant:
				tempHitpoints +=30;
				break;
				
			case Equipment.BigAccuracyImplant:
				tempAccuracy += 12;
				break;
				
			case Equipment.BigDodgeImplant:
				tempdodge += 12;
				break;
				
			case Equipment.BigArmorImplant:
				tempArmor = Mathf.Min(40, tempArmor + 6);
				break;
			case Equipment.BigResourceImplant:
				resource +=  50;
				break;
			case Equipment.BigCritImplant:
				tempCrit += 15;
				break;
			// BigSpeedImplant is the only speed implant, and it obeys the same cap; a soldier
			// already at 8 speed gains nothing from it.
			case Equipment.BigSpeedImplant:
				tempSpeed =  Mathf.Min(8,tempSpeed+1);
				break;
			case Equipment.LifeStone:
				break;
			case Equipment.LuckStone:
				tempCrit += 3;
				break;
			// Each FireStone adds 1 to the damage counter that is applied after the archetype
			// bonus; two FireStones on a 10-damage weapon give 12, shown as 9-14.
			case Equipment.FireStone:
				tempStatBonuses[0] ++;
				break;
			case Equipment.AgilityStone:
				tempdodge+= 3;
				break;
			case Equipment.EarthStone:
				tempArmor = Mathf.Min(40, tempArmor+2);
				break;
			case Equipment.SpiritStone:
				tempAccuracy+=3;
				break;
			}
		}
		// Armor carrying the mods string "17" adds 3 armor, within the same cap of 40.
		switch (squadOrReserve[chosenSoldier].armorItem.mods)
		{
		case "17":
			tempArmor = Mathf.Min(40,tempArmor+3);
			break;
		}
		// Damage starts at 0 without a main weapon, so only archetype 4 and FireStone can raise
		// it; for example helmet archetype 4 at quality 1 alone gives 2 damage, shown as 1-2.
		int tempDamage = 0;
		if (squadOrReserve[chosenSoldier].weaponMain.id >= 0)tempDamage =  squadOrReserve[chosenSoldier].weaponMain.basicDamage;
		
		
		// modAmount is shared by both archetype switches and only holds the bonus just computed;
		// nothing after them reads it.
		int modAmount = 0;
		// The archetype bonus scales with quality+1. For example, archetype 1 at quality 2 gives
		// 10*3 = 30 hitpoints, and archetype 2 at quality 2 gives 3 armor. This block applies even
		// when the armor id is below 0.
		switch (squadOrReserve[chosenSoldier].armorItem.archetype)
		{
		case 1:
			modAmount = 10* (squadOrReserve[chosenSoldier].armorItem.quality+1);
			tempHitpoints += modAmount;
			break;
		case 2:
			modAmount = squadOrReserve[chosenSoldier].armorItem.quality+1;
			tempArmor = Mathf.Min(40, tempArmor + modAmount);
			break;
		// Archetype 3 gives 4 accuracy per quality step: quality 0 gives 4 and quality 2 gives 12.
		case 3:
			modAmount = 4*(squadOrReserve[chosenSoldier].armorItem.quality+1);
			tempAccuracy+= modAmount;
			break;
		case 4:
			modAmount = squadOrReserve[chosenSoldier].armorItem.quality+1;
			tempDamage += modAmount;
			break;
		case 5:
			modAmount = 2*(squadOrReserve[chosenSoldier].armorItem.quality+1);
			tempdodge += modAmount;
			break;
		// Archetypes 5 and 6 both give 2 per quality step, to dodge and to crit; quality 3 gives
		// 8.
		case 6:
			modAmount = 2*(squadOrReserve[chosenSoldier].armorItem.quality+1);
			tempCrit+= modAmount;
			break;		
		// Archetype 7 raises the resource pool by 10 per quality step, and this happens before
		// skill 8 multiplies the pool.
		case 7:
			modAmount = 10* (squadOrReserve[chosenSoldier].armorItem.quality+1);
			resource += modAmount;
			break;
		}
		// The helmet archetype uses the same table as the armor, but only when a helmet is
		// equipped (id 0 or above).
		if (squadOrReserve[chosenSoldier].helmetItem.id >=0)
		{
			switch (squadOrReserve[chosenSoldier].helmetItem.archetype)
			{
			case 1:
				modAmount = 10* (squadOrReserve[chosenSoldier].helmetItem.quality+1);
				tempHitpoints += modAmount;
				break;
			case 2:
				modAmount = squadOrReserve[chosenSoldier].helmetItem.quality+1;
				tempArmor = Mathf.Min(40, tempArmor + modAmount);
				break;
			case 3:
				modAmount = 4*(squadOrReserve[chosenSoldier].helmetItem.quality+1);
				tempAccuracy+= modAmount;
				break;
			case 4:
				modAmount =  squadOrReserve[chosenSoldier].helmetItem.quality+1;
				tempDamage += modAmount;
				break;
			case 5:
				modAmount = 2*(squadOrReserve[chosenSoldier].helmetItem.quality+1);
				tempdodge += modAmount;
				break;
			case 6:
				modAmount = 2*(squadOrReserve[chosenSoldier].helmetItem.quality+1);
				tempCrit+= modAmount;
				break;
			case 7:
				modAmount = 10* (squadOrReserve[chosenSoldier].helmetItem.quality+1);
				resource += modAmount;
				break;
			}
		}
		
		// Traits apply in list order, which only matters for Clumsy's floor: with 5 dodge, Clumsy
		// then Agile gives 10, but Agile then Clumsy gives 5.
		for (int i=0;i<squadOrReserve[chosenSoldier].traits.Count;i++)
		{
			switch (squadOrReserve[chosenSoldier].traits[i])
			{		
			case Trait.InjuredEye:
				tempAccuracy -= 10;
				break;
			case Trait.Agile:
				tempdodge += 10;
				break;
			case Trait.Clumsy:
				// Clumsy floors dodge at 0 only at this step; later bonuses still add on top.
				tempdodge =  Mathf.Max(0, tempdodge- 10);
				break;
			// InjuredLeg subtracts after every earlier cap, so a soldier at 8 speed drops to 7,
			// and a Quick trait later in the list can raise it back to 8.
			case Trait.InjuredLeg:
				tempSpeed --;
				break;
			// Perceptive has no stat effect in this window.
			case Trait.Perceptive :break;
			case Trait.Quick:
				tempSpeed = Mathf.Min(tempSpeed + 1, 8);
				break;
			case Trait.Resilient:
				tempHitpoints += 20;
				break;
			case Trait.SharpSight:
				tempAccuracy += 10;
				break;
			case Trait.Sickly:
				tempHitpoints -= 20;
				break;
			case Trait.ThickSkin:
				tempArmor = Mathf.Min(40, tempArmor + 1);
				break;
			case Trait.Unlucky:
				tempCrit -= 10;
				break;
			case Trait.WeakInSpirit:
				resource -= 20;
				break;
			}
			
		}
		// Research 1 scales with level; a level 6 soldier gains 30 hitpoints and 12 accuracy.
		if (ResearchManager.instance.researched[1] == true)
		{
			tempHitpoints += 5 * squadOrReserve[chosenSoldier].level;
			tempAccuracy += 2 * squadOrReserve[chosenSoldier].level;
		}
		// Research 5 is a flat +5 crit and +5 dodge.
		if (ResearchManager.instance.researched[5] == true)
		{
			tempCrit += 5;
			tempdodge += 5;
		}
		// The multipliers run after every flat bonus, so they scale the full total. For example,
		// 150 hitpoints becomes 180. The result is truncated toward zero.
		if (squadOrReserve[chosenSoldier].currentSkills.Contains(7) == true)
			tempHitpoints = (int)(tempHitpoints * 1.2f);
		// Skill 8 scales the full resource total and truncates; for example 135 becomes 162 and
		// 110 becomes 132.
		if (squadOrReserve[chosenSoldier].currentSkills.Contains(8) == true)
			resource = (int)(resource * 1.2f);
		// Skill 10 is flat and applies after both multipliers, so it is not scaled by skill 7 or
		// 8.
		if (squadOrReserve[chosenSoldier].currentSkills.Contains(10)== true)
		{
			tempAccuracy += 10;
			tempCrit += 3;
		}
		// Skill 11 adds speed last, so it can never lift speed past 8.
		if (squadOrReserve[chosenSoldier].currentSkills.Contains(11) == true)
			tempSpeed =  Mathf.Min(8, tempSpeed + 1);
			
		
		// Only speed and armor are capped. Hitpoints, dodge, crit, accuracy and resource are shown
		// as summed, so penalties can make them small or negative.
		statsLabel[2].text = tempHitpoints.ToString();
		// "(Max)" appears exactly when speed equals the cap of 8.
		statsLabel[3].text = tempSpeed +  (tempSpeed == 8 ?  "(Max)" : string.Empty);
		statsLabel[4].text = tempArmor.ToString();
		// Every armor addition clamps to 40, so the "(max)" marker appears exactly when the cap
		// was reached.
		if (tempArmor == 40)statsLabel[4].text += "(max)";
		if (tempArmor > 0)
		{
			// Shown reduction is 10 + 2 per armor point; for example, 15 armor gives 40% and the
			// cap of 40 gives 90%. Zero or negative armor shows 0%.
			armorTooltip.text = "Reduces damage by " + (10 + tempArmor* 2) + "%";
			armorTooltip.russianText = "Уменьшает урон на " + (10 + tempArmor* 2) + "%";
			armorTooltip.chineseText = "减少"+ (10 + tempArmor* 2) + "%的伤害" ;
		}
		else
		{
			// At zero or negative armor all three tooltip languages show 0%, rather than the 10%
			// base the formula would give at 0 armor.
			armorTooltip.text = "Reduces damage by 0%";
			armorTooltip.russianText = "Уменьшает урон на 0%";			
			armorTooltip.chineseText = "减少0%的伤害";	
		}
		// Dodge and the other percentage stats are shown as plain integers with a percent sign; no
		// rounding is needed because they stay ints throughout.
		statsLabel[5].text = tempdodge + "%";
		statsLabel[9].text = resource.ToString();
		// FireStone damage is added after the archetype bonus but before the ±20% range is taken,
		// so it is widened along with the rest.
		tempDamage += tempStatBonuses[0];
		// Damage is shown as a range of ±20%, truncated. For example, 10 damage shows "8-12" and 7
		// damage shows "5-8".
		int minDamage = (int)(tempDamage * 0.8f);
		int maxDamage = (int)(tempDamage * 1.2f);
		statsLabel[7].text =  minDamage + "-" + maxDamage;
		statsLabel[8].text = tempCrit + "%";
		// tempStatBonuses[1] is added only at display time; nothing in this method raises it, so
		// this step leaves accuracy unchanged.
		tempAccuracy += tempStatBonuses[1];
		statsLabel[6].text = tempAccuracy + "%";
		
		
		
		
		// One skill point per level, minus the skills already taken. The result can be negative if
		// the skill count exceeds the level.
		int tempPoints =  squadOrReserve[chosenSoldier].level - squadOrReserve[chosenSoldier].currentSkills.Count;
		
		// The remaining skill points are shown as computed, including a negative count.
		pointsLeft.text = tempPoints.ToString(); 
		
		// Subpanels are matched to the class by its enum integer, so their order must follow
		// PlayerClass.
		for (int i=0;i<classTalentsSubpanels.Length;i++)classTalentsSubpanels[i].SetActive(i == (int)squadOrReserve[chosenSoldier].playerClass);
		// Skill ids 0 to 6 are active talents and 7 to 11 are passives. The background slots use
		// these indices directly.
		for (int i=0;i<7;i++)	
		{
			// A taken talent id shows the highlighted slot sprite and an untaken one the small
			// slot, so the backgrounds fully reflect currentSkills on each refresh.
			if (squadOrReserve[chosenSoldier].currentSkills.Contains(i) == true)
				talentsBackgrounds[i].spriteName = "Item slot select";
			else
				talentsBackgrounds[i].spriteName = "Item slot small";
			
			// Custom class icons and tooltips are written only for Custom soldiers; for other
			// classes those fields are left as they were, and only the active subpanel is shown.
			if (squadOrReserve[chosenSoldier].playerClass ==  PlayerClass.Custom)
			{
				// Ability ids below the ChosenAction name count refer to built-in actions, whose
				// enum name serves as both icon and tooltip. Higher ids index the mod's own
				// playersAbilities after subtracting that count. For example, if the enum has N
				// names, id N+2 selects playersAbilities[2].
				if (ModImplementationManager.instance.mods[resourceModCustom].playerClasses[classModCustom].abilities[i]<System.Enum.GetNames(typeof(ChosenAction)).Length )
				{
					customClassIcons[i].spriteName = ((ChosenAction)ModImplementationManager.instance.mods[resourceModCustom].playerClasses[classModCustom].abilities[i]).ToString();
					customClassTooltips[i].text =  ((ChosenAction)ModImplementationManager.instance.mods[resourceModCustom].playerClasses[classModCustom].abilities[i]).ToString();
					customClassTooltips[i].russianText = ((ChosenAction)ModImplementationManager.instance.mods[resourceModCustom].playerClasses[classModCustom].abilities[i]).ToString();
				}
				else
				{
					// The mod ability's icon value indexes
					// SteamWorkshopManager.classPossibleIcons, so it must be valid for that array;
					// the tooltip in both languages is the ability name, untranslated.
					customClassIcons[i].spriteName =  SteamWorkshopManager.classPossibleIcons[  ModImplementationManager.instance.mods[resourceModCustom].playersAbilities[ModImplementationManager.instance.mods[resourceModCustom].playerClasses[classModCustom].abilities[i]-System.Enum.GetNames(typeof(ChosenAction)).Length].icon];
					customClassTooltips[i].text = ModImplementationManager.instance.mods[resourceModCustom].playersAbilities[ModImplementationManager.instance.mods[resourceModCustom].playerClasses[classModCustom].abilities[i]-System.Enum.GetNames(typeof(ChosenAction)).Length].name;
					customClassTooltips[i].russianText = ModImplementationManager.instance.mods[resourceModCustom].playersAbilities[ModImplementationManager.instance.mods[resourceModCustom].playerClasses[classModCustom].abilities[i]-System.Enum.GetNames(typeof(ChosenAction)).Length].name;
					
				}
			}
			
		}
		
		// Passive skill ids 7 to 11 map to passivesBackgrounds 0 to 4 by subtracting 7; for
		// example skill 9 lights slot 2.
		for (int i=7;i<12;i++)
		{
			if (squadOrReserve[chosenSoldier].currentSkills.Contains(i) == true)
				passivesBackgrounds[i-7].spriteName = "Item slot select";			
			else 
				passivesBackgrounds[i-7].spriteName = "Item slot small";
		}
		// Tier 2 abilities unlock at level 4 and tier 3 at level 7. t2Abs and t3Abs are indexed by
		// the PlayerClass value.
		if (squadOrReserve[chosenSoldier].level >= 4)
		{						
			// Only the panel for the soldier's own class is toggled; t2Abs entries for other
			// classes are not touched here.
			t2Abs[(int)squadOrReserve[chosenSoldier].playerClass].SetActive(true);
			t2Locked.SetActive(false);
		}
		else
		{			
			t2Abs[(int)squadOrReserve[chosenSoldier].playerClass].SetActive(false);
			t2Locked.SetActive(true);
			
		}
		// The tier 3 check is independent of tier 2, so a level 7 soldier shows both tiers and a
		// level 5 soldier shows only tier 2.
		if (squadOrReserve[chosenSoldier].level >= 7)
		{
			t3Abs[(int)squadOrReserve[chosenSoldier].playerClass].SetActive(true);
			t3Locked.SetActive(false);
			
		}
		else
		{
			t3Abs[(int)squadOrReserve[chosenSoldier].playerClass].SetActive(false);
			t3Locked.SetActive(true);
		}	
		
		// region 2 - visual		
		if (squadOrReserve[chosenSoldier].weaponMain.id >= 0)
		{
			// Ids within Character.weaponsData are built-in weapons. Larger ids are mod weapons
			// and get their tooltip from GetTooltipMod.
			if (squadOrReserve[chosenSoldier].weaponMain.id < Character.weaponsData.Length)
			{			
				// Tooltip slots used in this method: 0 to 3 secondary equipment, 5 main weapon, 6
				// secondary weapon, 7 armor and 8 helmet; slot 4 is not written.
				weaponMainSprite.spriteName = squadOrReserve[chosenSoldier].weaponMain.icon;
				
				
				
				// Each language field gets the result of an identical GetTooltip call, so all six
				// hold the same string.
				equipTooltips[5].text = GetTooltip (InvItemType.weapon, squadOrReserve[chosenSoldier].weaponMain.id, false, squadOrReserve[chosenSoldier].weaponMain.mods, 0);
				equipTooltips[5].russianText = GetTooltip (InvItemType.weapon, squadOrReserve[chosenSoldier].weaponMain.id, false, squadOrReserve[chosenSoldier].weaponMain.mods, 0);
				equipTooltips[5].frText = GetTooltip (InvItemType.weapon, squadOrReserve[chosenSoldier].weaponMain.id, false, squadOrReserve[chosenSoldier].weaponMain.mods, 0);
				equipTooltips[5].geText = GetTooltip (InvItemType.weapon, squadOrReserve[chosenSoldier].weaponMain.id, false, squadOrReserve[chosenSoldier].weaponMain.mods, 0);
				equipTooltips[5].chineseText = GetTooltip (InvItemType.weapon, squadOrReserve[chosenSoldier].weaponMain.id, false, squadOrReserve[chosenSoldier].weaponMain.mods, 0);
				equipTooltips[5].spText = GetTooltip (InvItemType.weapon, squadOrReserve[chosenSoldier].weaponMain.id, false, squadOrReserve[chosenSoldier].weaponMain.mods, 0);				
				
				weaponMainSprite.color = Color.white;
			}
			else
			{
				// Mod weapons use the item's own icon like built-in ones; their tooltip comes from
				// GetTooltipMod, which takes the whole weapon item instead of an id.
				weaponMainSprite.spriteName = squadOrReserve[chosenSoldier].weaponMain.icon;
				 equipTooltips[5].text  = GetTooltipMod(squadOrReserve[chosenSoldier].weaponMain);
				equipTooltips[5].russianText  = GetTooltipMod(squadOrReserve[chosenSoldier].weaponMain);
				equipTooltips[5].frText  = GetTooltipMod(squadOrReserve[chosenSoldier].weaponMain);
				equipTooltips[5].geText  = GetTooltipMod(squadOrReserve[chosenSoldier].weaponMain);
				equipTooltips[5].chineseText  = GetTooltipMod(squadOrReserve[chosenSoldier].weaponMain);
				equipTooltips[5].spText  = GetTooltipMod(squadOrReserve[chosenSoldier].weaponMain);
				
				weaponMainSprite.color = Color.white;
			}
			
			
			
		}
		else
		{
			// An empty slot shows a greyed placeholder icon and clears the tooltip in every
			// language.
			weaponMainSprite.spriteName = "Pistol";
			weaponMainSprite.color = Color.grey;				
			equipTooltips[5].text = string.Empty;
			equipTooltips[5].russianText =  string.Empty;
			equipTooltips[5].frText =  string.Empty;
			equipTooltips[5].geText =  string.Empty;
			equipTooltips[5].chineseText =  string.Empty;
			equipTooltips[5].spText =  string.Empty;
		
		}

		// The secondary weapon follows the same three cases as the main one: built-in id, mod id,
		// or an empty slot with a greyed pistol placeholder, all using tooltip slot 6.
		if (squadOrReserve[chosenSoldier].weaponSecondary.id >= 0)
		{
			if (squadOrReserve[chosenSoldier].weaponSecondary.id < Character.weaponsData.Length)
			{
			weaponSecondarySprite.spriteName = squadOrReserve[chosenSoldier].weaponSecondary.icon;				
			weaponSecondarySprite.color = Color.white;
					
			equipTooltips[6].text = GetTooltip (InvItemType.weapon, squadOrReserve[chosenSoldier].weaponSecondary.id, false, squadOrReserve[chosenSoldier].weaponSecondary.mods, 0);
				equipTooltips[6].russianText = GetTooltip (InvItemType.weapon, squadOrReserve[chosenSoldier].weaponSecondary.id, false, squadOrReserve[chosenSoldier].weaponSecondary.mods, 0);
				equipTooltips[6].frText = GetTooltip (InvItemType.weapon, squadOrReserve[chosenSoldier].weaponSecondary.id, false, squadOrReserve[chosenSoldier].weaponSecondary.mods, 0);
				equipTooltips[6].geText = GetTooltip (InvItemType.weapon, squadOrReserve[chosenSoldier].weaponSecondary.id, false, squadOrReserve[chosenSoldier].weaponSecondary.mods, 0);
				equipTooltips[6].chineseText = GetTooltip (InvItemType.weapon, squadOrReserve[chosenSoldier].weaponSecondary.id, false, squadOrReserve[chosenSoldier].weaponSecondary.mods, 0);
				equipTooltips[6].spText = GetTooltip (InvItemType.weapon, squadOrReserve[chosenSoldier].weaponSecondary.id, false, squadOrReserve[chosenSoldier].weaponSecondary.mods, 0);
			}else
			{
				weaponSecondarySprite.spriteName = squadOrReserve[chosenSoldier].weaponSecondary.icon;				
				weaponSecondarySprite.color = Color.white;
				equipTooltips[6].text  = GetTooltipMod(squadOrReserve[chosenSoldier].weaponSecondary);	
				equipTooltips[6].russianText  = GetTooltipMod(squadOrReserve[chosenSoldier].weaponSecondary);	
				equipTooltips[6].frText  = GetTooltipMod(squadOrReserve[chosenSoldier].weaponSecondary);	
				equipTooltips[6].geText  = GetTooltipMod(squadOrReserve[chosenSoldier].weaponSecondary);	
				equipTooltips[6].chineseText  = GetTooltipMod(squadOrReserve[chosenSoldier].weaponSecondary);	
				equipTooltips[6].spText  = GetTooltipMod(squadOrReserve[chosenSoldier].weaponSecondary);	
			}
			
		}
		else
		{
			weaponSecondarySprite.spriteName = "Pistol";				
			weaponSecondarySprite.color = Color.grey;
			equipTooltips[6].text = string.Empty;
			equipTooltips[6].russianText =  string.Empty;
			equipTooltips[6].frText =  string.Empty;
			equipTooltips[6].geText =  string.Empty;
			equipTooltips[6].chineseText =  string.Empty;
			equipTooltips[6].spText =  string.Empty;
		}
		// Armor tooltips pass an empty mods string and the item's archetype, so the archetype
		// bonus counted above is the one the tooltip describes.
		if (squadOrReserve[chosenSoldier].armorItem.id >= 0)
		{
			armorSprite.spriteName = squadOrReserve[chosenSoldier].armorItem.icon;
			equipTooltips[7].text = GetTooltip (InvItemType.armor, squadOrReserve[chosenSoldier].armorItem.id, false, string.Empty, squadOrReserve[chosenSoldier].armorItem.archetype);			
			equipTooltips[7].russianText = GetTooltip (InvItemType.armor, squadOrReserve[chosenSoldier].armorItem.id, false, string.Empty, squadOrReserve[chosenSoldier].armorItem.archetype);			
			equipTooltips[7].frText = GetTooltip (InvItemType.armor, squadOrReserve[chosenSoldier].armorItem.id, false, string.Empty, squadOrReserve[chosenSoldier].armorItem.archetype);			
			equipTooltips[7].geText = GetTooltip (InvItemType.armor, squadOrReserve[chosenSoldier].armorItem.id, false, string.Empty, squadOrReserve[chosenSoldier].armorItem.archetype);			
			equipTooltips[7].chineseText = GetTooltip (InvItemType.armor, squadOrReserve[chosenSoldier].armorItem.id, false, string.Empty, squadOrReserve[chosenSoldier].armorItem.archetype);			
			equipTooltips[7].spText = GetTooltip (InvItemType.armor, squadOrReserve[chosenSoldier].armorItem.id, false, string.Empty, squadOrReserve[chosenSoldier].armorItem.archetype);			
			armorSprite.color = Color.white;
		}
		else
		{
			// An empty armor slot shows the armor1 sprite greyed out and clears every language
			// tooltip, like the empty weapon slots.
			armorSprite.spriteName = "armor1";
			armorSprite.color = Color.grey;
			equipTooltips[7].text = string.Empty;
			equipTooltips[7].russianText =  string.Empty;
			equipTooltips[7].frText =  string.Empty;
			equipTooltips[7].geText =  string.Empty;
			equipTooltips[7].chineseText =  string.Empty;
			equipTooltips[7].spText =  string.Empty;
		}
		
		if (squadOrReserve[chosenSoldier].helmetItem.id >= 0)
		{			
			helmetSprite.spriteName = squadOrReserve[chosenSoldier].helmetItem.icon;
			// The true argument marks the item as a helmet, whereas body armor passes false.
			equipTooltips[8].text = GetTooltip (InvItemType.armor, squadOrReserve[chosenSoldier].helmetItem.id, true, string.Empty, squadOrReserve[chosenSoldier].helmetItem.archetype);
			equipTooltips[8].russianText = GetTooltip (InvItemType.armor, squadOrReserve[chosenSoldier].helmetItem.id,true, string.Empty, squadOrReserve[chosenSoldier].helmetItem.archetype);
			equipTooltips[8].frText = GetTooltip (InvItemType.armor, squadOrReserve[chosenSoldier].helmetItem.id,true, string.Empty, squadOrReserve[chosenSoldier].helmetItem.archetype);
			equipTooltips[8].geText = GetTooltip (InvItemType.armor, squadOrReserve[chosenSoldier].helmetItem.id,true, string.Empty, squadOrReserve[chosenSoldier].helmetItem.archetype);
			equipTooltips[8].chineseText = GetTooltip (InvItemType.armor, squadOrReserve[chosenSoldier].helmetItem.id,true, string.Empty, squadOrReserve[chosenSoldier].helmetItem.archetype);
			equipTooltips[8].spText = GetTooltip (InvItemType.armor, squadOrReserve[chosenSoldier].helmetItem.id,true, string.Empty, squadOrReserve[chosenSoldier].helmetItem.archetype);
			helmetSprite.color = Color.white;
		}
		else
		{
			// An empty helmet slot uses the helmet placeholder sprite in grey and clears tooltip
			// slot 8 in every language.
			helmetSprite.spriteName = "helmet";
			helmetSprite.color = Color.grey;
			equipTooltips[8].text = string.Empty;
			equipTooltips[8].russianText =  string.Empty;
			equipTooltips[8].frText =  string.Empty;
			equipTooltips[8].geText =  string.Empty;
			equipTooltips[8].chineseText =  string.Empty;
			equipTooltips[8].spText =  string.Empty;
		}
		
		
		
		
		// Exactly four secondary slots are drawn, so secondaryEquipment must hold at least four
		// entries. Empty ones are stored as Equipment.Empty.
		for (int i=0;i<4;i++)
		{
			if ( squadOrReserve[chosenSoldier].secondaryEquipment[i] == Equipment.Empty)
			{
				
				secondaryEquipmentSprites[i].spriteName = "microchip";
				secondaryEquipmentSprites[i].color = Color.grey;
				equipTooltips[i].text =string.Empty;
				equipTooltips[i].russianText = string.Empty;
				equipTooltips[i].chineseText = string.Empty;
				equipTooltips[i].spText = string.Empty;
				equipTooltips[i].frText = string.Empty;
				equipTooltips[i].geText = string.Empty;
				// Both branches re-enable the sprite, so every one of the four slots is visible
				// after this refresh.
				secondaryEquipmentSprites[i].enabled = true;
			}
			else 
			{
				secondaryEquipmentSprites[i].color = Color.white;
				secondaryEquipmentSprites[i].enabled = true;
				
				
				// The sprite name is the Equipment member's name, so each atlas sprite must be
				// named exactly after its enum member.
				secondaryEquipmentSprites[i].spriteName =squadOrReserve[chosenSoldier].secondaryEquipment[i].ToString();
				// Description arrays are indexed by the Equipment enum's integer value, so each
				// array must cover every enum member.
				equipTooltips[i].text = equipmentDescriptions[(int)squadOrReserve[chosenSoldier].secondaryEquipment[i]];
				equipTooltips[i].russianText = equipmentDescriptionsRus[(int)squadOrReserve[chosenSoldier].secondaryEquipment[i]];
				equipTooltips[i].frText = equipmentDescriptionsFr[(int)squadOrReserve[chosenSoldier].secondaryEquipment[i]];
				equipTooltips[i].geText = equipmentNamesGer[(int)squadOrReserve[chosenSoldier].secondaryEquipment[i]];
				equipTooltips[i].chineseText = equipmentNamesCN[(int)squadOrReserve[chosenSoldier].secondaryEquipment[i]];
				equipTooltips[i].spText = equipmentNamesCN[(int)squadOrReserve[chosenSoldier].secondaryEquipment[i]];
			}
			
		}
		// traits block
		for (int i=0;i<traits.Length;i++)
		{
			// Trait labels beyond the soldier's trait count are cleared so that stale text from a
			// previously shown soldier does not remain.
			if (i < squadOrReserve[chosenSoldier].traits.Count)
			{
				// Trait name arrays are indexed by the Trait enum value; a language with no case
				// leaves the label with its previous text.
				switch (Localization.language) 
				{
				case "English":
					traits[i].text =  traitsNames[(int)squadOrReserve[chosenSoldier].traits[i]];
					break;
				case "Russian":
					traits[i].text =  traitsNamesRus[(int)squadOrReserve[chosenSoldier].traits[i]];
					break;
				case "Chinese":
					traits[i].text =  traitsNamesCN[(int)squadOrReserve[chosenSoldier].traits[i]];
					break;
				case "French":
					traits[i].text =  traitsNamesFr[(int)squadOrReserve[chosenSoldier].traits[i]];
					break;
				case "German":
					traits[i].text =  traitsNamesGer[(int)squadOrReserve[chosenSoldier].traits[i]];
					break;
				
				case "Spanish":
					traits[i].text =  traitsNamesSP[(int)squadOrReserve[chosenSoldier].traits[i]];
					break;
				}
				// Trait description arrays are indexed by the Trait enum value, the same way as
				// the name arrays.
				traits[i].gameObject.GetComponent<Tooltip>().text = traitsDescriptions[(int) squadOrReserve[chosenSoldier].traits[i]];
				traits[i].gameObject.GetComponent<Tooltip>().russianText = traitsDescriptionsRus[(int) squadOrReserve[chosenSoldier].traits[i]];
				traits[i].gameObject.GetComponent<Tooltip>().frText = traitsDescriptionsFr[(int) squadOrReserve[chosenSoldier].traits[i]];
				traits[i].gameObject.GetComponent<Tooltip>().geText = traitsDescriptionsGer[(int) squadOrReserve[chosenSoldier].traits[i]];
				traits[i].gameObject.GetComponent<Tooltip>().chineseText = traitsDescriptions[(int) squadOrReserve[chosenSoldier].traits[i]];
				traits[i].gameObject.GetComponent<Tooltip>().spText = traitsDescriptionsSp[(int) squadOrReserve[chosenSoldier].traits[i]];
			}
			else
			{
				// Clearing the label and all six tooltip texts keeps a shorter trait list from
				// showing names left by a soldier rendered earlier.
				traits[i].text =string.Empty;
				traits[i].gameObject.GetComponent<Tooltip>().text = string.Empty;
				traits[i].gameObject.GetComponent<Tooltip>().russianText = string.Empty;
				traits[i].gameObject.GetComponent<Tooltip>().frText = string.Empty;
				traits[i].gameObject.GetComponent<Tooltip>().geText = string.Empty;
				traits[i].gameObject.GetComponent<Tooltip>().chineseText = string.Empty;			
				traits[i].gameObject.GetComponent<Tooltip>().spText = string.Empty;			
			}
		}
		
	}
	
}
