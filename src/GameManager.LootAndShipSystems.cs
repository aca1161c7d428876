/*
 * Rolls random loot items at the current difficulty and manages the ship's system slots: choosing
 * a slot, building, toggling, removing and buying addons. GetRandomItem turns currentDifficulty
 * into a tier from 0 to 3, picks a category, builds a pool of candidate ids and fills a new
 * InventoryItem from the matching data tables. The ship methods share the systems list, whose
 * entries are read into a local, changed and written back by index. A system counts as built only
 * when currentBuildTurn equals turnsToBuild. OnShipAssignClick stores chosenSpotToBuild, which
 * OnInstallSystem later reads, so a slot must be chosen before a system is installed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public partial class GameManager : MonoBehaviour {

	/// <summary>
	/// Returns a fresh InventoryItem. Pass type 0, 1 or 2 to force equipment, armor or weapon; the
	/// default -1 rolls the category. Any other type skips every case, so the item comes back with
	/// nothing filled in.
	/// </summary>
	public InventoryItem GetRandomItem(int type = -1){
		// The thresholds split difficulty into tiers. For example, currentDifficulty 3.0 fails the
		// 1.5 and 2.7 tests and passes the 4 test, so it gives tier 2. Difficulty 4 or more is
		// tier 3.
		int tier=0;
		if(currentDifficulty<1.5f){
			tier=0;
		}else if(currentDifficulty<2.7f){
			tier=1;
		}else if(currentDifficulty<4){
			tier=2;
		}else{
			tier=3;
		}
		InventoryItem newItem = new InventoryItem ();
		//equipment chance - 40%
		//armor chance - 30%
		//weapons chance - 30%
		float roll = UnityEngine.Random.Range(0f,100f);

		// The roll is used only when no type was forced. A roll of 55 is not below 40 but is below
		// 70, so it gives armor.
		if(type<0){
			if(roll<40){
				type=0;
			}else if(roll<70){
				type=1;
			}else{
				type=2;
			}
		}

		switch(type){
		case 0:
			//EQUIPMENT
			{
				// Every tier below replaces this list, because tier is always 0 to 3.
				List<int> pool = new List<int>(){Equipment.SmallHealthImplant.GetHashCode(),Equipment.SmallAccuracyImplant.GetHashCode(),Equipment.SmallDodgeImplant.GetHashCode(),Equipment.SmallCritImplant.GetHashCode(),Equipment.SmallArmorImplant.GetHashCode(),Equipment.SmallResourceImplant.GetHashCode()};
				// Each tier has its own implant pool. Armor implants join only after
				// Unlock.ArmorImplant, and big speed implants only after Unlock.SpeedImplant in
				// tiers 2 and 3. Tier 2 mixes medium and big implants.
				switch(tier){
				case 0:
					pool=new List<int>(){Equipment.SmallHealthImplant.GetHashCode(),Equipment.SmallAccuracyImplant.GetHashCode(),Equipment.SmallDodgeImplant.GetHashCode(),Equipment.SmallCritImplant.GetHashCode(),Equipment.SmallResourceImplant.GetHashCode()};
					if(currentUnlocks.Contains(Unlock.ArmorImplant)){
						pool.Add(Equipment.SmallArmorImplant.GetHashCode());
					}
					break;
				case 1:
					pool=new List<int>(){Equipment.MediumHealthImplant.GetHashCode(),Equipment.MediumAccuracyImplant.GetHashCode(),Equipment.MediumDodgeImplant.GetHashCode(),Equipment.MediumCritImplant.GetHashCode(),Equipment.MediumResourceImplant.GetHashCode()};
					if(currentUnlocks.Contains(Unlock.ArmorImplant)){
						pool.Add(Equipment.MediumArmorImplant.GetHashCode());
					}
					break;
				case 2:
					pool=new List<int>(){Equipment.MediumHealthImplant.GetHashCode(),Equipment.MediumAccuracyImplant.GetHashCode(),Equipment.MediumDodgeImplant.GetHashCode(),Equipment.MediumCritImplant.GetHashCode(),Equipment.MediumResourceImplant.GetHashCode(),Equipment.BigHealthImplant.GetHashCode(),Equipment.BigAccuracyImplant.GetHashCode(),Equipment.BigDodgeImplant.GetHashCode(),Equipment.BigCritImplant.GetHashCode(),Equipment.BigResourceImplant.GetHashCode()};
					if (currentUnlocks.Contains (Unlock.SpeedImplant)) {
						pool.Add (Equipment.BigSpeedImplant.GetHashCode ());
					}
					if(currentUnlocks.Contains(Unlock.ArmorImplant)){
						pool.Add(Equipment.MediumArmorImplant.GetHashCode());
						pool.Add(Equipment.BigArmorImplant.GetHashCode());
					}
					break;
				case 3:
					pool=new List<int>(){Equipment.BigHealthImplant.GetHashCode(),Equipment.BigAccuracyImplant.GetHashCode(),Equipment.BigDodgeImplant.GetHashCode(),Equipment.BigCritImplant.GetHashCode(),Equipment.BigResourceImplant.GetHashCode()};
					if (currentUnlocks.Contains (Unlock.SpeedImplant)) {
						pool.Add (Equipment.BigSpeedImplant.GetHashCode ());
					}
					if(currentUnlocks.Contains(Unlock.ArmorImplant)){
						pool.Add(Equipment.BigArmorImplant.GetHashCode());
					}
					break;
				}
				// The integer Random.Range excludes its upper bound, so the index is always a
				// valid position. Every equipment pool has at least five entries.
				int id = pool[UnityEngine.Random.Range(0,pool.Count)];
				newItem.type = InvItemType.secondaryEquip;
				newItem.dataId = id;
				// The icon is the enum member's name, so it is whatever ToString returns for that
				// Equipment value.
				newItem.Icon = ((Equipment)id).ToString();
				// The display name comes from the name table for the current language, indexed by
				// the equipment id. Any other language hits the default case and leaves name
				// unset.
				switch(Localization.language){
				case "English":
					newItem.name = equipmentNames[id];
					break;
				case "Spanish":
					newItem.name = equipmentNamesSP[id];
					break;
				case "Russian":
					newItem.name = equipmentNamesRus[id];
					break;
				case "Chinese":
					newItem.name = equipmentNamesCN[id];
					break;
				case "French":
					newItem.name = equipmentNamesFr[id];
					break;
				case "German":
					newItem.name = equipmentNamesGer[id];
					break;
				default:
					break;				
				}
				break;
			}
		case 1:
			//ARMOR
			{
				// About 30% of armor drops are helmets, and the rest are body armor.
				bool isHelmet = UnityEngine.Random.Range(0f,100f)<30;

				List<int> pool = new List<int>();
				if(!isHelmet){
					// Body armor ids depend on tier, and some ids only join the pool on a chance.
					// In tier 1, id 0 is added half the time, so the pool holds four or five ids.
					// In tier 2, ids 3 and 4 need their unlock plus a roll under 30*lootAmount;
					// with lootAmount 1 that is a 30% chance each.
					switch(tier){
					case 0:
						pool.Add(0);
						break;
					case 1:
						if (UnityEngine.Random.Range (0f, 100f) < 50) {
							pool.Add (0);
						}
						pool.Add(1);
						pool.Add(6);
						pool.Add(7);
						pool.Add(8);
						break;
					case 2:
						if (UnityEngine.Random.Range (0f, 100f) < 50) {
							pool.Add (1);
						}

						pool.Add(2);
						if (currentUnlocks.Contains(Unlock.MobilityArmor)&&(UnityEngine.Random.Range(0f,100f)<30*lootAmount)) {
							pool.Add(3);
						}
						if (currentUnlocks.Contains(Unlock.ExoSuit)&&(UnityEngine.Random.Range(0f,100f)<30*lootAmount)) {
							pool.Add(4);
						}
						pool.Add(5);
						pool.Add(6);
						pool.Add(7);
						pool.Add(8);
						break;
					case 3:
						if (UnityEngine.Random.Range (0f, 100f) < 50) {
							pool.Add (2);
						}

						// Tier 3 raises the unlock rolls to 70*lootAmount. If lootAmount is 1.5 or
						// more, the chance reaches 105, so the roll always passes once the armor
						// is unlocked.
						if (currentUnlocks.Contains(Unlock.MobilityArmor)&&(UnityEngine.Random.Range(0f,100f)<70*lootAmount)) {
							pool.Add(3);
						}
						if (currentUnlocks.Contains(Unlock.ExoSuit)&&(UnityEngine.Random.Range(0f,100f)<70*lootAmount)) {
							pool.Add(4);
						}
						pool.Add(5);
						break;
					}
				}else{
					// Helmet pools ignore unlocks. Tiers 2 and 3 share the same four ids through
					// the fall-through case.
					switch (tier) {
					case 0:
						pool.Add (0);
						pool.Add (1);
						pool.Add (2);
						break;
					case 1:
						pool.Add (0);
						pool.Add (1);
						pool.Add (2);
						pool.Add (3);
						break;
					case 2:
					case 3:
						pool.Add (1);
						pool.Add (2);
						pool.Add (3);
						pool.Add (4);
						break;
					}
				}

				// Every branch always adds at least one id (tier 3 body armor always adds 5), so
				// the pool is never empty here.
				int id = pool[UnityEngine.Random.Range(0,pool.Count)];
				if(isHelmet){
					id=Mathf.Clamp(id,0,Character.helmetsData.Length);
				}else{
					id=Mathf.Clamp(id,0,Character.armorData.Length);
				}
				// Half the drops keep archetype 0. The rest get 1 to 7, because the integer Range
				// excludes 8.
				int archetype = 0;
				if(UnityEngine.Random.Range(0f,100f)<50){
					archetype=0;
				}else{
					archetype= UnityEngine.Random.Range(1,8);
				}
				newItem.type = InvItemType.armor;
				newItem.dataId = id;
				newItem.armorArchetype = archetype;
				newItem.isHelmet = isHelmet;
				// The icon and the name both come from Character.GetArmor, called with the same
				// id, helmet flag and archetype.
				newItem.Icon = Character.GetArmor(id,isHelmet,archetype).icon;
				newItem.name = Character.GetArmor(id,isHelmet,archetype).name;
				// Armor stores a single "-1" mods entry, while weapons below get four
				// slash-separated "-1" slots.
				newItem.mods="-1";
				break;
			}
		case 2:
			//WEAPON
			{
				List<int> pool = new List<int>();
				// Example: currentDifficulty 4 and lootAmount 1 give 10 + 22 + 20 = 52. In tier 3
				// the DoubleMinigun test then compares against 130, which a roll in 0 to 100
				// always passes.
				float specialWeaponsChance = 10 + currentDifficulty*5.5f + lootAmount * 20;//more special weapons
				switch(tier){
				case 0:
					// Tier 0 is a fixed list of basic weapons. EmissionPistol is added half the
					// time.
					pool.Add(Weapon.Standard_Rifle.GetHashCode());
					pool.Add(Weapon.Standard_Shotgun.GetHashCode());
					pool.Add(Weapon.Standard_Pistol.GetHashCode());
					pool.Add(Weapon.Plazma_Buckler.GetHashCode());
					pool.Add(Weapon.ColMezh_ShockGun.GetHashCode());
					pool.Add(Weapon.AssaultRifle.GetHashCode());
					pool.Add(Weapon.AutoPistol.GetHashCode());
					if (UnityEngine.Random.Range (0f, 100f) < 50) {
						pool.Add (Weapon.EmissionPistol.GetHashCode ());
					}
					break;
				case 1:
					pool.Add(Weapon.AdvancedPistol.GetHashCode());
					pool.Add(Weapon.Standard_Shotgun.GetHashCode());
					pool.Add(Weapon.Standard_Pistol.GetHashCode());
					pool.Add(Weapon.Machine_Gun.GetHashCode());
					// Ids 7 and 9 are added as raw numbers rather than through Weapon members, and
					// they appear in tiers 1 to 3.
					pool.Add(7);
					pool.Add(9);
					pool.Add(Weapon.AssaultRifle.GetHashCode());
					pool.Add(Weapon.Plazma_Buckler.GetHashCode());
					pool.Add(Weapon.Plazma_Pistol.GetHashCode());
					pool.Add(Weapon.EmissionPistol.GetHashCode());
					pool.Add(Weapon.Revolver.GetHashCode());
					break;
				case 2:
					pool.Add(Weapon.RotarPistol.GetHashCode());
					pool.Add(Weapon.Machine_Gun.GetHashCode());
					pool.Add(Weapon.SkorpionAutomat.GetHashCode());
					pool.Add(7);
					pool.Add(9);
					pool.Add(Weapon.Revolver.GetHashCode());
					// In tier 2, the RocketLauncher test uses twice the special chance, and the
					// unlock-gated weapons need both their unlock and a roll.
					if (UnityEngine.Random.Range(0f,100f)<specialWeaponsChance*2) {
						pool.Add (Weapon.RocketLauncher.GetHashCode());
					}
					if (UnityEngine.Random.Range(0f,100f)<specialWeaponsChance) {
						pool.Add (Weapon.RocketMinigun.GetHashCode());
					}
					if (currentUnlocks.Contains(Unlock.LightningCannon)&&UnityEngine.Random.Range(0f,100f)<specialWeaponsChance) {
						pool.Add (Weapon.LightningCannon.GetHashCode());
					}
					if (currentUnlocks.Contains(Unlock.BlackHoleGenerator)&&UnityEngine.Random.Range(0f,100f)<specialWeaponsChance) {
						pool.Add (Weapon.BlackHoleGenerator.GetHashCode());
					}
					// Raw id 24 is always part of the tier 2 pool.
					pool.Add(24);
					break;
				case 3:
					// Tier 3 drops the common weapons. Besides its four fixed ids, every entry
					// here depends on a roll against specialWeaponsChance, and some also need an
					// unlock.
					pool.Add(Weapon.RotarPistol.GetHashCode());
					pool.Add(Weapon.SkorpionAutomat.GetHashCode());
					pool.Add(7);
					pool.Add(9);
					if (UnityEngine.Random.Range (0f, 100f) < specialWeaponsChance * 2) {
						pool.Add (Weapon.RocketLauncher.GetHashCode());
					}
					if (UnityEngine.Random.Range (0f, 100f) < specialWeaponsChance * 2.5f) {
						pool.Add (Weapon.DoubleMinigun.GetHashCode());
					}
					if (currentUnlocks.Contains (Unlock.FederalSniperRifle)&&UnityEngine.Random.Range (0f, 100f) < specialWeaponsChance * 2.5f) {
						pool.Add (Weapon.SniperRifle.GetHashCode());
					}
					if (currentUnlocks.Contains (Unlock.Railgun)&&UnityEngine.Random.Range (0f, 100f) < specialWeaponsChance) {
						pool.Add (Weapon.Railgun.GetHashCode());
					}
					if (UnityEngine.Random.Range (0f, 100f) < specialWeaponsChance) {
						pool.Add (Weapon.RocketMinigun.GetHashCode());
					}
					if (currentUnlocks.Contains (Unlock.LightningCannon)&&UnityEngine.Random.Range (0f, 100f) < specialWeaponsChance) {
						pool.Add (Weapon.LightningCannon.GetHashCode());
					}
					if (currentUnlocks.Contains (Unlock.BlackHoleGenerator)&&UnityEngine.Random.Range (0f, 100f) < specialWeaponsChance) {
						pool.Add (Weapon.BlackHoleGenerator.GetHashCode());
					}
					if (UnityEngine.Random.Range (0f, 100f) < specialWeaponsChance) {
						pool.Add (Weapon.TriaDoomer.GetHashCode());
					}
					if (currentUnlocks.Contains (Unlock.PlazmaSword)&&UnityEngine.Random.Range (0f, 100f) < specialWeaponsChance) {
						pool.Add (Weapon.PlazmaSword.GetHashCode());
					}
					break;
				}
				//custom weapons
				for(int i=0;i<ModImplementationManager.instance.mods.Count;i++){
					for(int j=0;j<ModImplementationManager.instance.mods[i].customWeapons.Count;j++){
						// Custom weapons are encoded as (modIndex+1)*100 + weaponIndex, past the
						// built-in ids even for the first mod. For example, weapon 3 of mod 2
						// becomes 303, which is decoded again further down.
						pool.Add ((i+1)*100+j);//поулчаем модспецифик индексы стволов, будем потом проверять оружие ли это базиовы или кастомное
					}
				}

				// Each tier always adds fixed ids, so the pool is never empty even when no special
				// weapon is rolled and no mods are loaded.
				int wpnId = pool[UnityEngine.Random.Range(0,pool.Count)];
				newItem.type = InvItemType.weapon;
				//check if dataid is custom or not
				if(wpnId<Character.weaponsData.Length) {
					newItem.dataId = wpnId;
					newItem.Icon = Character.weaponsData [wpnId].icon;
					newItem.mods="-1/-1/-1/-1/";
					// An unrecognised language leaves the name unset, just as for equipment.
					switch(Localization.language){
					case "English":
						newItem.name = Character.weaponsData [wpnId].name;
						break;
					case "Russian":
						newItem.name = Character.weaponsData [wpnId].rusName;
						break;
					case "Chinese":
						newItem.name = Character.weaponsData [wpnId].chinesename;
						break;
					case "French":
						newItem.name = Character.weaponsData [wpnId].frenchName;
						break;
					case "German":
						newItem.name = Character.weaponsData [wpnId].germanName;
						break;
					case "Spanish":
						newItem.name = Character.weaponsData [wpnId].spanishName;
						break;
					default:
						break;				
					}
				} else {
					//get new id and mod id
					int modId = Mathf.FloorToInt (wpnId / 100) - 1;
					// Integer division already floors wpnId/100. The local weapon index is then
					// shifted past the base table. For example, 303 gives modId 2 and dataId
					// Length+3, and the icon and name lookups subtract Length again.
					newItem.dataId = wpnId-(modId+1)*100 + Character.weaponsData.Length;
					// modNumber keeps the mod index so that later lookups of this item can reach
					// the right mod's customWeapons list.
					newItem.modNumber = modId;
					newItem.Icon = ModImplementationManager.instance.mods [modId].customWeapons [newItem.dataId-Character.weaponsData.Length].icon;
					newItem.mods="-1/-1/-1/-1/";
					newItem.name = ModImplementationManager.instance.mods [modId].customWeapons [newItem.dataId-Character.weaponsData.Length].name;
				}
				break;
			}
		default:
			break;
		}

		return newItem;
	}

	/// <summary>
	/// Returns true if any finished system of this type exists. Systems still under construction
	/// are ignored.
	/// </summary>
	public bool ContainsShipSystem(ShipSystemType type){
		for (int i = 0; i < systems.Count; i++) {
			if (systems [i].type == type) {
				if (systems [i].currentBuildTurn == systems [i].turnsToBuild) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Like ContainsShipSystem, but the finished system must also be switched on.
	/// </summary>
	public bool ContainsAndActiveShipSystem(ShipSystemType type){
		for (int i = 0; i < systems.Count; i++) {
			if (systems [i].type == type) {
				if (systems [i].currentBuildTurn == systems [i].turnsToBuild) {
					if (systems [i].isActivated) {
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The clicked button's name is parsed as the slot number, and the method returns quietly if
	/// any system already occupies that slot.
	/// </summary>
	public void OnShipAssignClick(GameObject go){
		int slot = System.Convert.ToInt32(go.name);
		for (int i = 0; i < systems.Count; i++) {
			if (systems [i].constructedPlace == slot) {
				return;
			}
		}

		// Slot 0 needs no neighbour. Any other slot must be listed in some row i of
		// constructedPlacesAvailability where a finished system sits at place i. Row 6 counts only
		// after AdditionalSystemUnlocked. For example, if slot 5 is listed only in row 2, a
		// completed system at place 2 is required.
		if (slot != 0) {
			bool canConstruct = false;
			for (int i = 0; i < constructedPlacesAvailability.Length; i++) {
				for (int j = 0; j < constructedPlacesAvailability [i].Length; j++) {
					if (constructedPlacesAvailability [i] [j] == slot) {
						if ((!(i == 6)) || (AdditionalSystemUnlocked)) {
							for (int k = 0; k < systems.Count; k++) {
								if (systems [k].constructedPlace == i) {
									if (systems [k].currentBuildTurn == systems [k].turnsToBuild) {
										canConstruct = true;
									}
								}
							}
						}
					}
				}
			}
			if (!canConstruct) {
				return;
			}
		}

		// Capacity is one builder plus one for each finished ConstructionStation. Every system
		// still under construction occupies a builder. For example, with two finished stations
		// builderCapacity is 3, so a fourth simultaneous build is refused once three are in progress.
		int busyBuilders = 0;
		int builderCapacity = 1;
		for (int i = 0; i < systems.Count; i++) {
			if (systems [i].type == GameManager.ShipSystemType.ConstructionStation) {
				if (systems [i].turnsToBuild == systems [i].currentBuildTurn) {
					builderCapacity++;
				}
			}
		}
		for (int i = 0; i < systems.Count; i++) {		
			if (systems [i].turnsToBuild > systems [i].currentBuildTurn) {
				busyBuilders++;
			}
		}
		// When all builders are busy, the warning goes to shipServiceMessages in the current
		// language and the picker stays closed.
		if (busyBuilders >= builderCapacity) {
			switch(Localization.language){
			case "English":
				shipServiceMessages.Add ("Need more construction systems!", Color.red, 0);
				break;
			case "Russian":
				shipServiceMessages.Add ("Нужно больше систем строительства!", Color.red, 0);
				break;
			case "Chinese":
				shipServiceMessages.Add ("需要更多的施工系统!", Color.red, 0);
				break;
			case "French":
				shipServiceMessages.Add ("besoin de plus de systèmes de construction!", Color.red, 0);
				break;
			case "German":
				shipServiceMessages.Add ("brauche mehr Konstruktionssysteme!", Color.red, 0);
				break;
			case "Spanish":
				shipServiceMessages.Add ("Necesita más sistemas de construcción!", Color.red, 0);
				break;
			}
			return;
		}

		// chosenSpotToBuild is what OnInstallSystem uses as the new system's place.
		availableSystemsWindow.SetActive (true);
		RefreshAvailableSystems ();
		chosenSpotToBuild = slot;
	}

	/// <summary>
	/// Rebuilds the picker from scratch: the old buttons are destroyed and the list is cleared
	/// before new buttons are made.
	/// </summary>
	void RefreshAvailableSystems(){
		for(int i=0;i<createdAvailableSystemsButtons.Count;i++){
			Destroy (createdAvailableSystemsButtons [i]);
		}
		createdAvailableSystemsButtons.Clear ();
		for(int i=0;i<systemsDatabase.Length;i++){
			// A requiredShipType below zero means any ship type; otherwise it must match the
			// current shipType.
			if (systemsDatabase [i].requiredShipType < 0 || systemsDatabase [i].requiredShipType == (int)shipType) {
				if(systemsDatabase[i].type==ShipSystemType.AdvancedGenerator) {
					// An AdvancedGenerator is hidden once any exists, even one still under
					// construction, which limits the ship to one.
					bool hasAdvancedGenerator=false;
					for(int j=0;j<systems.Count;j++){
						if(systems[j].type==ShipSystemType.AdvancedGenerator){
							hasAdvancedGenerator=true;
						}
					}

					if(hasAdvancedGenerator){
						continue;
					}
				}
				// At most 18 buttons are shown: three rows of six.
				if(createdAvailableSystemsButtons.Count<18){
					GameObject newButton = NGUITools.AddChild (availableSystemsWindow, avSystemPrefab);
					newButton.SetActive (true);
					// The button name holds the systemsDatabase index, which OnInstallSystem
					// parses back.
					newButton.name = i.ToString ();
					// X steps 110 per button and wraps every 660, and y drops 120 per row of six.
					// For example, button 7 gets x = -260 + 110 = -150 and y = 190 - 120 = 70.
					newButton.transform.localPosition = new Vector3 (-260 + Mathf.Repeat (110 * createdAvailableSystemsButtons.Count, 660), 190-120*(createdAvailableSystemsButtons.Count/6), 0);
					createdAvailableSystemsButtons.Add (newButton);
					newButton.transform.Find ("icon").GetComponent<UISprite> ().spriteName = shipSystemsIconsNames [(int)systemsDatabase [i].type];
					Tooltip tooltip = newButton.GetComponent<Tooltip>();
					tooltip.text = shipSystemsTooltips[(int)systemsDatabase[i].type];
					// Each language's tooltip gets the construction time appended in turns.
					tooltip.text+= "\n" +"Construction time: "+systemsDatabase[i].turnsToBuild;
					tooltip.russianText = shipSystemsTooltipsRus[(int)systemsDatabase[i].type];
					tooltip.russianText+= "\n" +"Время строительства: "+systemsDatabase[i].turnsToBuild;
					tooltip.chineseText = shipSystemsTooltipsCN[(int)systemsDatabase[i].type];
					tooltip.chineseText+= "\n" +"施工: "+systemsDatabase[i].turnsToBuild;
					tooltip.frText = shipSystemsTooltipsFr[(int)systemsDatabase[i].type];
					tooltip.frText+= "\n" +"Construction: "+systemsDatabase[i].turnsToBuild;
					tooltip.geText = shipSystemsTooltipsGe[(int)systemsDatabase[i].type];
					tooltip.geText+= "\n" +"Konstruktion: "+systemsDatabase[i].turnsToBuild;
					tooltip.spText = shipSystemsTooltipsSp[(int)systemsDatabase[i].type];
					tooltip.spText+= "\n" +"Konstruktion: "+systemsDatabase[i].turnsToBuild;

				}
			}
		}
	}

	public void CloseAvailableSystemsWindow(){
		availableSystemsWindow.SetActive (false);
	}	

	/// <summary>
	/// Flips isActivated for the system at the clicked slot. Sound 16 plays when it is switched on
	/// and sound 17 when it is switched off.
	/// </summary>
	public void OnActivateSystem(GameObject go){
		int slot = System.Convert.ToInt32(go.name);
		for (int i = 0; i < systems.Count; i++) {		
			if (systems [i].constructedPlace == slot) {
				ShipSystem system = systems [i];
				system.isActivated = !system.isActivated;
				// The changed copy has to be written back, or the toggle would not be kept in the
				// list.
				systems [i] = system;
				if (system.isActivated) {
					GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(interfaceSounds[16]);
				} else {
					GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(interfaceSounds[17]);
				}
			}
		}
		// The refresh runs even when no system matched the slot.
		RefreshShipSystems ();
	}

	/// <summary>
	/// Removes the system at the clicked slot without refunding anything, then redraws.
	/// </summary>
	public void OnUninstallSystem(GameObject go){
		int slot = System.Convert.ToInt32(go.name);
		for (int i = 0; i < systems.Count; i++) {		
			if (systems [i].constructedPlace == slot) {
				systems.RemoveAt (i);
			}
		}
		RefreshShipSystems ();
	}

	/// <summary>
	/// Copies the chosen database template into a new system at chosenSpotToBuild. currentBuildTurn
	/// starts at 0, so the system does not count as finished until that value reaches turnsToBuild.
	/// </summary>
	public void OnInstallSystem(GameObject go){
		int databaseIndex = System.Convert.ToInt32(go.name);
		ShipSystem newSystem = new ShipSystem ();
		newSystem.type = systemsDatabase [databaseIndex].type;
		newSystem.turnsToBuild = systemsDatabase [databaseIndex].turnsToBuild;
		newSystem.currentBuildTurn = 0;
		newSystem.addonsAmount = systemsDatabase [databaseIndex].addonsAmount;
		newSystem.canBeActivated = systemsDatabase [databaseIndex].canBeActivated;
		newSystem.constructedPlace = chosenSpotToBuild;
		// Systems that can be activated start switched on.
		newSystem.isActivated = systemsDatabase [databaseIndex].canBeActivated;
		newSystem.requiredShipType = -1;
		newSystem.addon1 = false;
		newSystem.addon2 = false;
		// Adding the system makes it count as a busy builder in OnShipAssignClick until it is
		// finished.
		systems.Add (newSystem);
		availableSystemsWindow.SetActive (false);
		RefreshShipSystems ();
		GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(interfaceSounds[12]);
		//hide tooltip
		equipTooltips[0].body.localPosition = new Vector3 (-2000f, -2000f, 0);
	}

	/// <summary>
	/// Buys the first addon once for 5 energy. If it is already bought or energy is under 5,
	/// nothing happens. For example, 12 energy drops to 7, and the label is redrawn against
	/// GetMaxEnergy.
	/// </summary>
	public void OnAddon1(GameObject go){
		int slot = System.Convert.ToInt32(go.name);
		for (int i = 0; i < systems.Count; i++) {		
			if (systems [i].constructedPlace == slot) {
				if (!systems [i].addon1 && currentEnergy>=5) {
					ShipSystem system = systems [i];
					system.addon1 = true;
					systems [i] = system;
					currentEnergy -= 5;
					energyLabel.text = currentEnergy + "/" + GetMaxEnergy ();
					RefreshShipSystems ();
					GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(interfaceSounds[12]);
				}

			}
		}
	}

	/// <summary>
	/// Same as OnAddon1 for the second addon flag, with the same 5 energy cost and the same
	/// one-time rule.
	/// </summary>
	public void OnAddon2(GameObject go){
		int slot = System.Convert.ToInt32(go.name);
		for (int i = 0; i < systems.Count; i++) {		
			if (systems [i].constructedPlace == slot) {
				if (!systems [i].addon2 && currentEnergy>=5) {
					ShipSystem system = systems [i];
					system.addon2 = true;
					systems [i] = system;
					currentEnergy -= 5;
					energyLabel.text = currentEnergy + "/" + GetMaxEnergy ();
					RefreshShipSystems ();
					GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(interfaceSounds[12]);
				}
			}
		}
	}
}
