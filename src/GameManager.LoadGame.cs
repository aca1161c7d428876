/*
 * Rebuilds a saved run from FileBasedPrefs keys into the live scene: the star map, the crew, the
 * ship, the inventory, the stations, quests and campaign, and the difficulty and camera setup.
 * Most keys hold records separated by '/' with fields split by '|' (coordinates by ':'), and each
 * record is parsed with System.Convert. The node records come first, because nearly every later
 * step indexes currentNods and nodsButtons by node number. The neighbour lines must exist before
 * travel history can light them. Station objects are placed before quests, because the quest scan
 * reads their content. The preset difficulty range is applied before the saved difficulty value is
 * read back.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// Adds to currentNods, nodsButtons, systems, inventory, currentQuests and the station and
	/// faction lists without clearing them first; only squad and reserve are cleared. Saved node
	/// numbers are used as direct list positions, so the node lists are expected to start empty.
	/// </summary>
	public void LoadGame()
	{
		// If isHardcore is not one of 2, 1, 0 or -1, or gameMode is neither FreeMode nor Campaign,
		// the preset switch near the end leaves this value in place.
		currentDifficulty = FileBasedPrefs.GetFloat("Difficulty", 0.5f);

		// Each node record is "x:z|type|eventName". Split on an empty string yields one empty
		// item, which the IsNullOrEmpty check skips, as it does the empty item after a trailing
		// '/'.
		string nodsString = FileBasedPrefs.GetString("Nods", string.Empty);
		string[] nodRecords = nodsString.Split('/');
		for (int i = 0; i < nodRecords.Length; i++)
		{
			if (!string.IsNullOrEmpty(nodRecords[i]))
			{
				string[] nodInfo = nodRecords[i].Split('|');
				string[] coordFields = nodInfo[0].Split(':');
				Vector3 nodCoord = new Vector3((float)System.Convert.ToDouble(coordFields[0]), 0, (float)System.Convert.ToDouble(coordFields[1]));
				NodType nodeType = (NodType)System.Convert.ToInt32(nodInfo[1]);
				// If no English event has the stored name, index 0 is used. The index found in the
				// English pool then selects the event in whichever language pool is active, so all
				// the pools are expected to list their events in the same order.
				int eventIndex = 0;
				for (int n = 0; n < engEvents.eventsPool.Count; n++)
				{
					if (engEvents.eventsPool[n].name == nodInfo[2])
					{
						eventIndex = n;
						break;
					}
				}

				// Each listed language adds one Nod, and the code below treats the last list entry
				// as the node just added.
				switch (Localization.language)
				{
				case "English":
					currentNods.Add(new Nod()
						{ WasHere = false, coords = nodCoord, type = nodeType, eventHere = engEvents.eventsPool[eventIndex] });
					break;
				case "Russian":
					currentNods.Add(new Nod()
						{ WasHere = false, coords = nodCoord, type = nodeType, eventHere = rusEvents.eventsPool[eventIndex] });
					break;
				case "Chinese":
					currentNods.Add(new Nod()
						{ WasHere = false, coords = nodCoord, type = nodeType, eventHere = cnEvents.eventsPool[eventIndex] });
					break;
				case "French":
					currentNods.Add(new Nod()
						{ WasHere = false, coords = nodCoord, type = nodeType, eventHere = frEvents.eventsPool[eventIndex] });
					break;
				case "German":
					currentNods.Add(new Nod()
						{ WasHere = false, coords = nodCoord, type = nodeType, eventHere = geEvents.eventsPool[eventIndex] });
					break;
				case "Spanish":
					currentNods.Add(new Nod()
						{ WasHere = false, coords = nodCoord, type = nodeType, eventHere = spEvents.eventsPool[eventIndex] });
					break;
				}

				// An exit node ignores the looked-up event and always takes the first event of the
				// active language's ending pool.
				if (nodeType == NodType.Exit)
				{
					switch (Localization.language)
					{
					case "English":
						currentNods[currentNods.Count - 1].eventHere = engEndingEvent.eventsPool[0];
						break;
					case "Russian":
						currentNods[currentNods.Count - 1].eventHere = rusEndingEvent.eventsPool[0];
						break;
					case "Chinese":
						currentNods[currentNods.Count - 1].eventHere = cnEndingEvent.eventsPool[0];
						break;
					case "French":
						currentNods[currentNods.Count - 1].eventHere = frEndingEvent.eventsPool[0];
						break;
					case "German":
						currentNods[currentNods.Count - 1].eventHere = geEndingEvent.eventsPool[0];
						break;
					case "Spanish":
						currentNods[currentNods.Count - 1].eventHere = spEndingEvent.eventsPool[0];
						break;
					}
				}

				// Picks a random text variation for the node's event; the int overload of
				// Random.Range excludes the upper bound, so the result is a valid index into
				// mainTexts.
				currentNods[currentNods.Count - 1].eventHere.currentVariation = Random.Range(
					0,
					currentNods[currentNods.Count - 1].eventHere.mainTexts.Length);

				GameObject newNod = Instantiate(
					NodePrefab,
					nodCoord,
					Quaternion.identity);
				// The button name and number both use the record index i. The nodsButtons[i]
				// lookup for the tooltip matches the button just added only while no earlier
				// record was empty.
				newNod.transform.parent = nodsParent.transform;
				newNod.name = i.ToString();
				NodeButton nodsButton = newNod.GetComponent<NodeButton>();
				nodsButtons.Add(nodsButton);
				nodsButton.number = i;
				if (nodeType == NodType.Exit)
				{
					CampaignManager.instance.exitNod = nodsButton;
				}
				if (nodeType == NodType.BlackHole)
				{
					switch (Localization.language)
					{
					case "English":
						nodsButtons[i].tooltipText = "Black hole";
						break;
					case "Russian":
						nodsButtons[i].tooltipText = "Черная дыра";
						break;
					case "Chinese":
						nodsButtons[i].tooltipText = "黑洞";
						break;
					case "French":
						nodsButtons[i].tooltipText = "trou noir";
						break;
					case "German":
						nodsButtons[i].tooltipText = "schwarzes Loch";
						break;
					case "Spanish":
						nodsButtons[i].tooltipText = "Hoyo negro";
						break;

					}
				}

			}
		}

		// Explorer ships get a travel range of 32; the other ship types keep the travelDist
		// already set on the object. The neighbour pass below depends on this value.
		shipType = (ShipType)FileBasedPrefs.GetInt("ShipType", 0);
		if (shipType == ShipType.Explorer)
		{
			travelDist = 32f;
		}

		// Links every ordered pair of nodes whose distance is at most travelDist. Node n's list
		// already contains i only when n was the outer node earlier, so each undirected link gets
		// one pair of line objects, created on its first visit. For example, with nodes 0 and 1 in
		// range, (0,1) creates the lines under button 1, and (1,0) reuses them through node 0's
		// list.
		for (int i = 0; i < currentNods.Count; i++)
		{
			for (int n = 0; n < currentNods.Count; n++)
			{
				if (i != n)
				{
					if (Vector3.Distance(currentNods[i].coords, currentNods[n].coords) <= travelDist)
					{
						if (!currentNods[n].neigboursNods.Contains(i))
						{
							// Makes the map line between the two buttons, parented to button n.
							// The neighbour node list, the sprite list and the travel-sprite list
							// are filled together, so one index refers to the same neighbour in
							// all three.
							GameObject path = NGUITools.AddChild(nodsButtons[n].gameObject, pathPrefab);
							LineRenderer line = path.GetComponent<LineRenderer>();
							line.positionCount = 2;
							line.SetPosition(0, nodsButtons[i].transform.position);
							line.SetPosition(1, nodsButtons[n].transform.position);
							currentNods[i].neigboursNods.Add(n);
							currentNods[i].neigboursSprites.Add(path);
							// Neighbour lines start hidden; other code decides when to show them.
							path.gameObject.SetActive(false);


							// A second, separate line for the same link marks a route that has
							// been travelled. The history loop below switches it on.
							GameObject travelPath = NGUITools.AddChild(nodsButtons[n].gameObject, travelPrefab);
							line = travelPath.GetComponent<LineRenderer>();
							line.positionCount = 2;
							line.SetPosition(0, nodsButtons[i].transform.position);
							line.SetPosition(1, nodsButtons[n].transform.position);
							currentNods[i].travelSprites.Add(travelPath);

							travelPath.gameObject.SetActive(false);
						}
						else
						{
							// Reuses the line objects that node n made for this link, found at the
							// position of i in n's neighbour list, so both ends share one pair of
							// GameObjects.
							currentNods[i].neigboursNods.Add(n);
							currentNods[i].neigboursSprites.Add(currentNods[n].neigboursSprites[currentNods[n].neigboursNods.IndexOf(i)]);
							currentNods[i].travelSprites.Add(currentNods[n].travelSprites[currentNods[n].neigboursNods.IndexOf(i)]);
						}
					}
				}
			}
		}

		isHardcore = FileBasedPrefs.GetInt("Hardcore", 0);
		currentMoney = FileBasedPrefs.GetInt("Credits", 0);
		currentFuel = FileBasedPrefs.GetInt("Fuel", 0);
		currentEnergy = FileBasedPrefs.GetInt("Energy", 0);
		// The saved position indexes currentNods and nodsButtons directly, so it must be below the
		// number of loaded nodes.
		currentPosition = FileBasedPrefs.GetInt("CurrentPosition", 0);

		currentNods[currentPosition].WasHere = true;
		nodsButtons[currentPosition].hereSprite.SetActive(true);
		nodsButtons[currentPosition].rotationObject.SetActive(true);
		CheckForShipStatus();
		// Starting on a trade post sets up docking and fills the weapon merchant with fresh random
		// items; this stock is not read from the save.
		if (currentNods[currentPosition].type == NodType.TradePost)
		{
			inStation = true;
			stationToCollider.enabled = true;

			station.weaponMerchantassortiment = new List<InventoryItem>();
			// The upper bound is drawn again on every pass, so the loop stops at the first pass
			// where z reaches the new draw. The stock ends up with 12 to 14 items.
			for (int z = 0; z < Random.Range(12, 15); z++)
			{
				InventoryItem item = GetRandomItem(-1);

				station.weaponMerchantassortiment.Add(item);

			}
		}

		creditsLabel.text = currentMoney.ToString();
		fuelLabel.text = currentFuel.ToString();

		// Each history record is "from|to". toNod must be one of fromNod's neighbours, because its
		// position in neighboursNods selects the travel line to show.
		string historyString = FileBasedPrefs.GetString("TravelHistory", string.Empty);
		string[] histInfo = historyString.Split('/');
		for (int i = 0; i < histInfo.Length; i++)
		{
			if (!string.IsNullOrEmpty(histInfo[i]))
			{
				string[] travelInfo = histInfo[i].Split('|');
				int fromNod = System.Convert.ToInt32(travelInfo[0]);
				int toNod = System.Convert.ToInt32(travelInfo[1]);
				TravelHistory.Add(new int[] { fromNod, toNod });
				currentNods[fromNod].travelSprites[currentNods[fromNod].neigboursNods.IndexOf(toNod)].SetActive(true);
				// Only the departure node is marked visited; the current node was marked above.
				currentNods[fromNod].WasHere = true;
			}
		}

		// Holds the follower ship's "x:z" position. There is no empty check here, so a stored pair
		// is expected.
		string followersInfo = FileBasedPrefs.GetString("Followers", string.Empty);
		string[] followerCoords = followersInfo.Split(':');
		followerShip.position = new Vector3((float)System.Convert.ToDouble(followerCoords[0]), 0, (float)System.Convert.ToDouble(followerCoords[1]));

		squad.Clear();
		// Loads up to six squad members from Player0 to Player5 and stops at the first missing
		// key, so saved slots must be contiguous from 0.
		for (int j = 0; j < 6; j++)
		{

			if (FileBasedPrefs.HasKey("Player" + j))
			{
				Character newChar = new Character();
				// Fields 0 to 13 are required, and 14 to 16 (helmet, traits, voice) are read only
				// when present.
				string[] charInfo = FileBasedPrefs.GetString("Player" + j, string.Empty).Split('/');
				newChar.name = charInfo[0];
				newChar.level = System.Convert.ToInt32(charInfo[1]);
				newChar.playerClass = (PlayerClass)System.Convert.ToInt32(charInfo[2]);
				newChar.experience = System.Convert.ToInt32(charInfo[3]);
				newChar.bodyType = System.Convert.ToInt32(charInfo[4]);
				newChar.headVariation = System.Convert.ToInt32(charInfo[5]);
				newChar.glasses = System.Convert.ToInt32(charInfo[6]);
				newChar.skinColor = System.Convert.ToInt32(charInfo[7]);
                // A clothes field that contains '|' is not parsed, and clothes keeps its default
                // value.
                if (!charInfo[8].Contains("|"))
                {
                    newChar.clothes = System.Convert.ToInt32(charInfo[8]);
                }

				// Ids are not stored; each load draws a new one from 0 to 99998, and nothing here
				// checks that they are unique.
				newChar.id = Random.Range(0, 99999);

				// "-1" means no weapon. A value of at most two characters is a bare weapon id;
				// anything longer is "id|mod|...|" with mods.
				string mainWeaponField = charInfo[9];
				if (mainWeaponField == "-1")
				{
					newChar.weaponMain = new Weapon() { id = -1 };
				}
				else
				{
					if (mainWeaponField.Length <= 2)
					{
						newChar.weaponMain = Character.GetNewWeapon(System.Convert.ToInt32(mainWeaponField));
					}
					else
					{
						string[] weaponFields = mainWeaponField.Split('|');
						int weaponID = System.Convert.ToInt32(weaponFields[0]);
						newChar.weaponMain = Character.GetNewWeapon(weaponID);
						// Length - 2 drops the id and the empty item left by the trailing '|'. For
						// example, "12|3||" splits into ["12","3","",""], which gives modIds = [3,
						// -1]. An empty mod slot becomes -1.
						int[] modIds = new int[weaponFields.Length - 2];
						for (int jj = 0; (jj < weaponFields.Length - 2); jj++)
						{
							if (weaponFields[jj + 1] != string.Empty)
							{
								modIds[jj] = System.Convert.ToInt32(weaponFields[jj + 1]);
							}
							else
							{
								modIds[jj] = -1;
							}
						}
						newChar.weaponMain.mods = ModsToString(modIds);

					}
				}

				string secondaryWeaponField = charInfo[10];
				// Unlike the main weapon, an empty secondary field also counts as no weapon.
				if (secondaryWeaponField == "-1" || secondaryWeaponField == string.Empty)
				{
					newChar.weaponSecondary = new Weapon() { id = -1 };
				}
				else
				{
					if (secondaryWeaponField.Length <= 2)
					{
						newChar.weaponSecondary = Character.GetNewWeapon(System.Convert.ToInt32(secondaryWeaponField));
					}
					else
					{
						string[] weaponFields = secondaryWeaponField.Split('|');
						int weaponID = System.Convert.ToInt32(weaponFields[0]);
						newChar.weaponSecondary = Character.GetNewWeapon(weaponID);
						int[] modIds = new int[weaponFields.Length - 2];
						for (int jj = 0; (jj < weaponFields.Length - 2); jj++)
						{
							if (weaponFields[jj + 1] != string.Empty)
							{
								modIds[jj] = System.Convert.ToInt32(weaponFields[jj + 1]);
							}
							else
							{
								modIds[jj] = -1;
							}
						}
						newChar.weaponSecondary.mods = ModsToString(modIds);
					}
				}

				int armorNumber = -1;
				string armorMods = "-1";
				int armorArchetype = 0;
				// Armor is "id|mods" with an optional third archetype field. At least two fields
				// are required, and armorFields[1] throws otherwise. The mods text is kept as stored.
				string[] armorFields = charInfo[11].Split('|');
				armorNumber = System.Convert.ToInt32(armorFields[0]);
				armorMods = armorFields[1];
				if (armorFields.Length > 2)
				{
					armorArchetype = System.Convert.ToInt32(armorFields[2]);
				}
				// A negative armor id leaves the empty item with id -1, and the parsed mods are
				// dropped.
				Character.ArmorItem armor = new Character.ArmorItem() { id = -1 };
				if (armorNumber >= 0)
				{
					armor = Character.GetArmor(armorNumber, false, armorArchetype);
					armor.mods = armorMods;
				}
				newChar.armorItem = armor;

				// Equipment is a '|' list of enum values; empty items, including a trailing one,
				// are skipped. currentSkills is created here as well, just before the skills loop
				// fills it.
				string[] equipmentFields = charInfo[12].Split('|');
				newChar.secondaryEquipment = new List<Equipment>();
				newChar.currentSkills = new List<int>();
				for (int k = 0; k < equipmentFields.Length; k++)
				{
					if (!string.IsNullOrEmpty(equipmentFields[k]))
					{
						Equipment newEquip = (Equipment)System.Convert.ToInt32(equipmentFields[k]);
						newChar.secondaryEquipment.Add(newEquip);
					}
				}


				string[] skills = charInfo[13].Split('|');
				for (int k = 0; k < skills.Length; k++)
				{
					if (!string.IsNullOrEmpty(skills[k]))
					{
						int newSkill = System.Convert.ToInt32(skills[k]);
						newChar.currentSkills.Add(newSkill);
					}
				}

				// Helmet field forms: empty or missing gives no helmet, "-1" or one character is a
				// bare id, and anything longer is "id|archetype". For example, "5|2" gives
				// GetArmor(5, true, 2).
				Character.ArmorItem helmet = new Character.ArmorItem() { id = -1 };
				if (charInfo.Length > 14 && charInfo[14] != string.Empty)
				{
					// A bare two-digit helmet id with no '|' still enters this branch, and
					// helmetFields[1] then throws.
					if (charInfo[14] != "-1" && charInfo[14].Length > 1)
					{
						string[] helmetFields = charInfo[14].Split('|');
						int helmetId = System.Convert.ToInt32(helmetFields[0]);
						if (helmetId >= 0)
						{
							int helmetArchetype = System.Convert.ToInt32(helmetFields[1]);
							helmet = Character.GetArmor(helmetId, true, helmetArchetype);
						}
					}
					else
					{
						// The bare-id path always uses archetype 0, and "-1" leaves the empty
						// helmet in place.
						int helmetId = System.Convert.ToInt32(charInfo[14]);
						if (helmetId >= 0)
						{
							helmet = Character.GetArmor(helmetId, true, 0);
						}
					}
				}
				newChar.helmetItem = helmet;


				// The trait list is always created, so a character with no field 15 ends up with
				// an empty list, not null.
				newChar.traits = new List<Trait>();
				if (charInfo.Length > 15 && charInfo[15] != string.Empty)
				{
					string[] traits = charInfo[15].Split('|');
					for (int k = 0; k < traits.Length; k++)
					{
						if (traits[k] != string.Empty)
						{
							newChar.traits.Add((Trait)System.Convert.ToInt32(traits[k]));
						}
					}
				}

				// Voice keeps its default value when field 16 is missing or empty.
				if (charInfo.Length > 16 && charInfo[16] != string.Empty)
				{
					newChar.voice = System.Convert.ToInt32(charInfo[16]);
				}

				squad.Add(newChar);
			}
			else
			{
				break;
			}
		}

		reserve.Clear();
		// Reserve characters use the same record layout as the squad, in slots Reserve0 to
		// Reserve2, and loading stops at the first missing key.
		for (int j = 0; j < 3; j++)
		{
			if (FileBasedPrefs.HasKey("Reserve" + j))
			{
				Character newChar = new Character();
				string[] charInfo = FileBasedPrefs.GetString("Reserve" + j, string.Empty).Split('/');
				newChar.name = charInfo[0];
				newChar.level = System.Convert.ToInt32(charInfo[1]);
				newChar.playerClass = (PlayerClass)System.Convert.ToInt32(charInfo[2]);
				newChar.experience = System.Convert.ToInt32(charInfo[3]);
				newChar.bodyType = System.Convert.ToInt32(charInfo[4]);
				newChar.headVariation = System.Convert.ToInt32(charInfo[5]);
				newChar.glasses = System.Convert.ToInt32(charInfo[6]);
				newChar.skinColor = System.Convert.ToInt32(charInfo[7]);
                if (!charInfo[8].Contains("|"))
                {
                    newChar.clothes = System.Convert.ToInt32(charInfo[8]);
                }

				newChar.id = Random.Range(0, 99999);

				string mainWeaponField = charInfo[9];
				if (mainWeaponField == "-1")
				{
					newChar.weaponMain = new Weapon() { id = -1 };
				}
				else
				{
					if (mainWeaponField.Length <= 2)
					{
						newChar.weaponMain = Character.GetNewWeapon(System.Convert.ToInt32(mainWeaponField));
					}
					else
					{
						string[] weaponFields = mainWeaponField.Split('|');
						int weaponID = System.Convert.ToInt32(weaponFields[0]);
						newChar.weaponMain = Character.GetNewWeapon(weaponID);
						// Same layout as the squad: "id|mod|...|". For example, "12|3||" gives modIds
						// = [3, -1].
						int[] modIds = new int[weaponFields.Length - 2];
						for (int jj = 0; (jj < weaponFields.Length - 2); jj++)
						{
							if (weaponFields[jj + 1] != string.Empty)
							{
								modIds[jj] = System.Convert.ToInt32(weaponFields[jj + 1]);
							}
							else
							{
								modIds[jj] = -1;
							}
						}
						newChar.weaponMain.mods = ModsToString(modIds);

					}
				}

				string secondaryWeaponField = charInfo[10];
				// As for the squad, an empty secondary field or "-1" means no weapon.
				if (secondaryWeaponField == "-1" || secondaryWeaponField == string.Empty)
				{
					newChar.weaponSecondary = new Weapon() { id = -1 };
				}
				else
				{
					if (secondaryWeaponField.Length <= 2)
					{
						newChar.weaponSecondary = Character.GetNewWeapon(System.Convert.ToInt32(secondaryWeaponField));
					}
					else
					{
						string[] weaponFields = secondaryWeaponField.Split('|');
						int weaponID = System.Convert.ToInt32(weaponFields[0]);
						newChar.weaponSecondary = Character.GetNewWeapon(weaponID);
						int[] modIds = new int[weaponFields.Length - 2];
						for (int jj = 0; (jj < weaponFields.Length - 2); jj++)
						{
							if (weaponFields[jj + 1] != string.Empty)
							{
								modIds[jj] = System.Convert.ToInt32(weaponFields[jj + 1]);
							}
							else
							{
								modIds[jj] = -1;
							}
						}
						newChar.weaponSecondary.mods = ModsToString(modIds);
					}
				}

				// Armor is "id|mods|archetype?" as for the squad; a negative id gives the empty
				// item.
				int armorNumber = -1;
				string armorMods = "-1";
				int armorArchetype = 0;
				string[] armorFields = charInfo[11].Split('|');
				armorNumber = System.Convert.ToInt32(armorFields[0]);
				armorMods = armorFields[1];
				if (armorFields.Length > 2)
				{
					armorArchetype = System.Convert.ToInt32(armorFields[2]);
				}
				Character.ArmorItem armor = new Character.ArmorItem() { id = -1 };
				if (armorNumber >= 0)
				{
					armor = Character.GetArmor(armorNumber, false, armorArchetype);
					armor.mods = armorMods;
				}
				newChar.armorItem = armor;

				string[] equipmentFields = charInfo[12].Split('|');
				newChar.secondaryEquipment = new List<Equipment>();
				newChar.currentSkills = new List<int>();
				for (int k = 0; k < equipmentFields.Length; k++)
				{
					if (!string.IsNullOrEmpty(equipmentFields[k]))
					{
						Equipment newEquip = (Equipment)System.Convert.ToInt32(equipmentFields[k]);
						newChar.secondaryEquipment.Add(newEquip);
					}
				}


				string[] skills = charInfo[13].Split('|');
				for (int k = 0; k < skills.Length; k++)
				{
					if (!string.IsNullOrEmpty(skills[k]))
					{
						int newSkill = System.Convert.ToInt32(skills[k]);
						newChar.currentSkills.Add(newSkill);
					}
				}

				// Same helmet forms as the squad: "id|archetype", a bare id, or "-1".
				Character.ArmorItem helmet = new Character.ArmorItem() { id = -1 };
				if (charInfo.Length > 14 && charInfo[14] != string.Empty)
				{
					if (charInfo[14] != "-1" && charInfo[14].Length > 1)
					{
						string[] helmetFields = charInfo[14].Split('|');
						int helmetId = System.Convert.ToInt32(helmetFields[0]);
						if (helmetId >= 0)
						{
							int helmetArchetype = System.Convert.ToInt32(helmetFields[1]);
							helmet = Character.GetArmor(helmetId, true, helmetArchetype);
						}
					}
					else
					{
						int helmetId = System.Convert.ToInt32(charInfo[14]);
						if (helmetId >= 0)
						{
							helmet = Character.GetArmor(helmetId, true, 0);
						}
					}
				}
				newChar.helmetItem = helmet;

				// Traits and voice are optional fields 15 and 16, as for the squad.
				newChar.traits = new List<Trait>();
				if (charInfo.Length > 15 && charInfo[15] != string.Empty)
				{
					string[] traits = charInfo[15].Split('|');
					for (int k = 0; k < traits.Length; k++)
					{
						if (traits[k] != string.Empty)
						{
							newChar.traits.Add((Trait)System.Convert.ToInt32(traits[k]));
						}
					}
				}

				if (charInfo.Length > 16 && charInfo[16] != string.Empty)
				{
					newChar.voice = System.Convert.ToInt32(charInfo[16]);
				}

				reserve.Add(newChar);
			}
			else
			{
				break;
			}
		}

		shipHealth = FileBasedPrefs.GetInt("ShipHealth", 100);
		shipMaxHealth = FileBasedPrefs.GetInt("ShipMaxHealth", 100);

		// Each system record is "type|place|buildTurn|activated|addon1|addon2", and the last three
		// flags are true only for "1".
		string[] systemRecords = FileBasedPrefs.GetString("ShipSystems2", string.Empty).Split('/');
		for (int i = 0; i < systemRecords.Length; i++)
		{
			if (systemRecords[i] != string.Empty)
			{
				string[] systemFields = systemRecords[i].Split('|');
				ShipSystem newSystem = new ShipSystem();
				ShipSystemType systemType = (ShipSystemType)System.Convert.ToInt32(systemFields[0]);
				// The build time, addon count and activation ability come from the first database
				// entry with the same type. If no entry matches, these and the type itself keep
				// the defaults of a new ShipSystem.
				for (int j = 0; j < systemsDatabase.Length; j++)
				{
					if (systemsDatabase[j].type == systemType)
					{
						newSystem.type = systemType;
						newSystem.turnsToBuild = systemsDatabase[j].turnsToBuild;
						newSystem.addonsAmount = systemsDatabase[j].addonsAmount;
						newSystem.canBeActivated = systemsDatabase[j].canBeActivated;
						break;
					}
				}
				newSystem.constructedPlace = System.Convert.ToInt32(systemFields[1]);
				newSystem.currentBuildTurn = System.Convert.ToInt32(systemFields[2]);
				newSystem.isActivated = System.Convert.ToInt32(systemFields[3]) == 1;
				newSystem.addon1 = System.Convert.ToInt32(systemFields[4]) == 1;
				newSystem.addon2 = System.Convert.ToInt32(systemFields[5]) == 1;
				systems.Add(newSystem);

			}
		}
		// This flag is read before RefreshShipSystems, so the refresh sees it.
		AdditionalSystemUnlocked = FileBasedPrefs.GetInt("AddSysUnl", 0) == 1;
		RefreshShipSystems();

		// Inventory records begin "type|dataId|isHelmet", where "1" marks a helmet; the fields
		// after that depend on the item type.
		string savedInventory = FileBasedPrefs.GetString("Inventory", string.Empty);
		if (!string.IsNullOrEmpty(savedInventory))
		{
			string[] invStrings = savedInventory.Split('/');
			for (int h = 0; h < invStrings.Length; h++)
			{
				if (!string.IsNullOrEmpty(invStrings[h]))
				{
					string[] itemFields = invStrings[h].Split('|');
					InventoryItem newItem = new InventoryItem();
					newItem.type = (InvItemType)System.Convert.ToInt32(itemFields[0]);
					newItem.dataId = System.Convert.ToInt32(itemFields[1]);
					newItem.isHelmet = itemFields[2] == "1";

					if (itemFields.Length > 3 && newItem.type == InvItemType.weapon)
					{
						newItem.mods = Character.weaponsData[newItem.dataId].mods;
						// Weapon mods run from index 3 to the second-to-last field, because the
						// record ends with '|'. For example, "0|7|0|3|5|" has six fields and gives
						// mods [3,5]. An empty slot stays 0 here, not -1 as in the character
						// records.
						int[] mods = new int[itemFields.Length - 4];
						for (int jj = 3; jj < (itemFields.Length - 1); jj++)
						{
							if (itemFields[jj] != string.Empty)
							{
								mods[jj - 3] = System.Convert.ToInt32(itemFields[jj]);
							}
						}
						newItem.mods = ModsToString(mods);
					}
					// Body armor keeps its archetype at index 4, after its mods text at index 3, which
					// is read in the switch below. A helmet has no mods, so its archetype is at index 3.
					if (itemFields.Length > 4 && newItem.type == InvItemType.armor && !newItem.isHelmet)
					{
						newItem.armorArchetype = System.Convert.ToInt32(itemFields[4]);
					}
					if (itemFields.Length > 3 && newItem.type == InvItemType.armor && newItem.isHelmet)
					{
						Debug.Log(itemFields[3]);
						newItem.armorArchetype = System.Convert.ToInt32(itemFields[3]);
					}

					// The name and icon are looked up from the item data by id. For secondary
					// equipment, both come from the enum value's name.
					switch (newItem.type)
					{
					case InvItemType.weapon:			
						newItem.name = Character.weaponsData[newItem.dataId].name;
						newItem.Icon = Character.weaponsData[newItem.dataId].icon;
						break;
					case InvItemType.armor:
						// Body armor stores its mods text as saved, with "-1" when field 3 is
						// missing or empty; helmets get no mods here.
						Character.ArmorItem armor = Character.GetArmor(newItem.dataId, newItem.isHelmet, newItem.armorArchetype);					
						newItem.name = armor.name;
						newItem.Icon = Character.GetArmor(newItem.dataId, newItem.isHelmet, newItem.armorArchetype).icon;
						if (!newItem.isHelmet)
						{

							newItem.mods = "-1";
							if (itemFields.Length > 3 && itemFields[3] != string.Empty)
							{
								newItem.mods = itemFields[3];
							}
						}


						break;
					case InvItemType.secondaryEquip:
						newItem.name = ((Equipment)newItem.dataId).ToString();
						newItem.Icon = ((Equipment)newItem.dataId).ToString();
						break;
					}

					inventory.Add(newItem);
				}
			}
		}

		// The energy label is built after the systems are loaded and refreshed, and shows current
		// energy over GetMaxEnergy().
		energyLabel.text = currentEnergy + "/" + GetMaxEnergy();




		string stationsString = FileBasedPrefs.GetString("Stations", string.Empty);
		string[] stationsData = stationsString.Split('/');
		// Lists the trade-post node indices in map order, so that the i-th station record can find
		// its node.
		List<int> tradePostNods = new List<int>();
		for (int y = 0; y < currentNods.Count; y++)
		{
			if (currentNods[y].type == NodType.TradePost)
			{
				tradePostNods.Add(y);
			}
		}

		for (int i = 0; i < stationsData.Length; i++)
		{
			if (!string.IsNullOrEmpty(stationsData[i]))
			{
				string[] stationInfo = stationsData[i].Split('|');
				int stationType = System.Convert.ToInt32(stationInfo[0]);
				int seed = System.Convert.ToInt32(stationInfo[1]);
				// A two-field record "type|seed" goes under the i-th trade post, and its objects
				// are set from the seed now. A three-field record "type|seed|nod" names its node
				// and only stores the seed on the component, without calling SetObjectsFromSeed.
				// stationType indexes stationRandomizationPrefabs in both forms.
				if (stationInfo.Length == 2)
				{
					GameObject stationObject = Instantiate(stationRandomizationPrefabs[stationType], nodsButtons[tradePostNods[i]].transform) as GameObject;
					StationContentRandomization stationContent = stationObject.GetComponent<StationContentRandomization>();
					stationContent.SetObjectsFromSeed(seed);
					stationContent.type = stationType;
					// The node remembers its station type; the quest scan below compares it with
					// the quest's station type.
					currentNods[tradePostNods[i]].stationType = stationType;
					ranomizedStations.Add(stationContent);
				}
				else
				{
					int nod = System.Convert.ToInt32(stationInfo[2]);//nod!
					GameObject stationObject = Instantiate(stationRandomizationPrefabs[stationType], nodsButtons[nod].transform) as GameObject;
					StationContentRandomization stationContent = stationObject.GetComponent<StationContentRandomization>();
					stationContent.seed = seed;
					stationContent.type = stationType;
					currentNods[nod].stationType = stationType;
					ranomizedStations.Add(stationContent);
				}
				// The tooltip is always written to tradePostNods[i], even for records that name
				// their node explicitly, so both forms expect the i-th record to belong to the
				// i-th trade post.
				switch (Localization.language)
				{
				case "English":
					nodsButtons[tradePostNods[i]].tooltipText = "Space station\n";
					break;
				case "Russian":
					nodsButtons[tradePostNods[i]].tooltipText = "Космическая станция\n";
					break;
				case "Chinese":
					nodsButtons[tradePostNods[i]].tooltipText = "空间站\n";
					break;
				case "French":
					nodsButtons[tradePostNods[i]].tooltipText = "station spatiale\n";
					break;
				case "German":
					nodsButtons[tradePostNods[i]].tooltipText = "Raumstation\n";
					break;
				case "Spanish":
					nodsButtons[tradePostNods[i]].tooltipText = "Estación espacial\n";
					break;
				}

			}
		}



		// Each quest record is "id|finished|nod", with an optional fourth field. The id indexes
		// questsDatabase and the per-language quest event pools.
		string savedQuests = FileBasedPrefs.GetString("Quests", string.Empty);
		if (!string.IsNullOrEmpty(savedQuests))
		{
			string[] questRecords = savedQuests.Split('/');
			for (int h = 0; h < questRecords.Length; h++)
			{
				if (!string.IsNullOrEmpty(questRecords[h]))
				{
					string[] questFields = questRecords[h].Split('|');
					int qId = System.Convert.ToInt32(questFields[0]);
					bool isFinished = questFields[1] == "1" ? true : false;
					int qNod = System.Convert.ToInt32(questFields[2]);
					int qStationType = 0;
					if (questFields.Length > 3)
					{
						qStationType = System.Convert.ToInt32(questFields[3]);
					}
					else
					{
						qStationType = -1;
					}

					// An unfinished quest on node 1 or higher that lies within the node list
					// clears that node's visited flag. The history loop above may have set it.
					if (!isFinished &&  qNod > 0 && qNod < currentNods.Count)//можно было вообще игнорировать квест, если он не был завершен, но тогда сохранится он в файле с багом
					{
						currentNods[qNod].WasHere = false;

					}


					Quest newQuest = new Quest();
					newQuest.description = questsDatabase[qId].description;
					newQuest.descriptionRus = questsDatabase[qId].descriptionRus;
					newQuest.name = questsDatabase[qId].name;
					newQuest.nameRus = questsDatabase[qId].nameRus;
					newQuest.nameChinese = questsDatabase[qId].nameChinese;
					newQuest.nameFr = questsDatabase[qId].nameFr;
					newQuest.nameGer = questsDatabase[qId].nameGer;
					newQuest.nameSp = questsDatabase[qId].nameSp;


					// The station type parsed from field 3 is replaced here by the database value
					// minus one, and this result is what the station scan below compares against.
					qStationType = questsDatabase[qId].stationType - 1;

					// The quest's event replaces the node's map event, and its name is appended to
					// the tooltip after any station line set above.
					switch (Localization.language)
					{
						case "English":
						currentNods[qNod].eventHere = questEvents.eventsPool[qId];
						nodsButtons[qNod].tooltipText += newQuest.name + "\n";
							break;
						case "Russian":
						currentNods[qNod].eventHere = questEventsRus.eventsPool[qId];
						nodsButtons[qNod].tooltipText += newQuest.nameRus + "\n";
							break;
						case "Chinese":						
						currentNods[qNod].eventHere = cnQuestEvents.eventsPool[qId];
						nodsButtons[qNod].tooltipText += newQuest.nameChinese + "\n";		
							break;
						case "French":
						currentNods[qNod].eventHere = frQuestEvents.eventsPool[qId];
						nodsButtons[qNod].tooltipText += newQuest.nameFr + "\n";							
							break;
						case "German":
						currentNods[qNod].eventHere = geQuestEvents.eventsPool[qId];
						nodsButtons[qNod].tooltipText += newQuest.nameGer + "\n";							
							break;
						case "Spanish":
						currentNods[qNod].eventHere = spQuestEvents.eventsPool[qId];
						nodsButtons[qNod].tooltipText += newQuest.nameSp + "\n";				
							break;
					}

						newQuest.id = qId;
					newQuest.isFinished = isFinished;
					newQuest.lockedDialogue = questsDatabase[qId].lockedDialogue;
					newQuest.moneyRewards = questsDatabase[qId].moneyRewards;
					newQuest.npc = questsDatabase[qId].npc;
					newQuest.nodNumber = qNod;
					newQuest.unlockedDialogue = questsDatabase[qId].unlockedDialogue;
					// The quest starts with its locked dialogue unavailable and its quest marker
					// hidden. A finished quest then opens its unlocked dialogue and shows the done
					// marker, while an unfinished one shows the quest icon on its node.
					newQuest.npc.allDialogue[newQuest.lockedDialogue].availableYet = false;
					newQuest.npc.questEffect.SetActive(false);






					newQuest.stationType = questsDatabase[qId].stationType;
					if (newQuest.isFinished)
					{
						newQuest.npc.allDialogue[newQuest.unlockedDialogue].availableYet = true;
						newQuest.npc.questEffectDone.SetActive(true);
					}
					else
					{
						nodsButtons[qNod].questIcon.SetActive(true);
					}

					//show quest answers effects on stations and station NPCs


					for (int nn = 0; nn < nodsButtons.Count; nn++)
					{
						// Only finished quests are checked. The scan indexes currentNods with a
						// button index, so the two lists are expected to have the same length.
						if (currentNods[nn].type == NodType.TradePost && currentNods[nn].stationType == qStationType && isFinished)
						{
							StationContentRandomization stationContent = nodsButtons[nn].GetComponentInChildren<StationContentRandomization>();
							for (int j = 0; j < stationContent.randomizableObjects.Length; j++)
							{
								// Shows the answer icon when the quest's NPC is one of this
								// station's randomizable objects and is active for the station's
								// seed.
								if (stationContent.randomizableObjects[j] == newQuest.npc.gameObject && stationContent.isObjectActive(stationContent.seed, j))
								{
									nodsButtons[nn].questAnswerIcon.SetActive(true);

									switch (Localization.language)
									{
										case "English":
											// The Contains check keeps the quest name from being
											// added twice when the tooltip already has it.
											if (!nodsButtons[nn].tooltipText.Contains(newQuest.name))
											{
												nodsButtons[nn].tooltipText += newQuest.name + "\n";
											}
											break;
										case "Russian":
											if (!nodsButtons[nn].tooltipText.Contains(newQuest.nameRus))
											{
												nodsButtons[nn].tooltipText += newQuest.nameRus + "\n";
											}
											break;
										case "Chinese":
											if (!nodsButtons[nn].tooltipText.Contains(newQuest.nameChinese))
											{
												nodsButtons[nn].tooltipText += newQuest.nameChinese + "\n";
											}
											break;
										case "French":
											if (!nodsButtons[nn].tooltipText.Contains(newQuest.nameFr))
											{
												nodsButtons[nn].tooltipText += newQuest.nameFr + "\n";
											}
											break;
										case "German":
											if (!nodsButtons[nn].tooltipText.Contains(newQuest.nameGer))
											{
												nodsButtons[nn].tooltipText += newQuest.nameGer + "\n";
											}
											break;
										case "Spanish":
											if (!nodsButtons[nn].tooltipText.Contains(newQuest.nameSp))
											{
												nodsButtons[nn].tooltipText += newQuest.nameSp + "\n";
											}
											break;

									}
									// Stops at the first matching object in this station and moves
									// on to the next node.
									break;
								}
							}
						}
					}
					currentQuests.Add(newQuest);
				}
			}
			// Runs once after all quests are loaded, not once per quest.
			InterfaceManager.instance.RefreshQuests();
		}

		string savedCompletedQuests = FileBasedPrefs.GetString("QuestsCompleted", string.Empty);
		if (!string.IsNullOrEmpty(savedCompletedQuests))
		{
			string[] completedRecords = savedCompletedQuests.Split('/');
			for (int h = 0; h < completedRecords.Length; h++)
			{
				if (!string.IsNullOrEmpty(completedRecords[h]))
				{
					// Completed quests are stored as bare ids. Each one hides its NPC's quest
					// marker and keeps the locked dialogue unavailable.
					completedQuestsSaved.Add(System.Convert.ToInt32(completedRecords[h]));
					int qId = completedQuestsSaved[completedQuestsSaved.Count - 1];
					questsDatabase[qId].npc.questEffect.SetActive(false);
					questsDatabase[qId].npc.allDialogue[questsDatabase[qId].lockedDialogue].availableYet = false;
				}
			}
		}

		// Holds four counters in a fixed order; the default string gives all zeros when nothing is
		// saved.
		string[] scoreInfo = FileBasedPrefs.GetString("Scores", "0/0/0/0").Split('/');
		enemiesKilled = System.Convert.ToInt32(scoreInfo[0]);
		battlesWon = System.Convert.ToInt32(scoreInfo[1]);
		soldiersLost = System.Convert.ToInt32(scoreInfo[2]);
		eventsCompleted = System.Convert.ToInt32(scoreInfo[3]);

		gameMode = (GameMode)FileBasedPrefs.GetInt("Mode", 0);
		// A saved FreeMode flag of 1 overrides the stored mode.
		int overridenMode = FileBasedPrefs.GetInt("FreeMode", 0);
		if (overridenMode == 1)
		{
			gameMode = GameMode.FreeMode;
		}

		if (gameMode != GameMode.Campaign)
		{
			followerShip.gameObject.SetActive(false);
		}
		else
		{
			string campaignString = FileBasedPrefs.GetString("Campaign", string.Empty);
			if (campaignString != string.Empty)
			{
				// The first six fields are campaign node indices. Field 6 is the opened mission,
				// clamped to 0 through 8, fields 7 to 9 are the three choices, and the optional
				// field 10 is passed on to AdjustTraitorData.
				string[] campaignFields = campaignString.Split('/');
				for (int z = 0; z < 6; z++)
				{
					int nod = System.Convert.ToInt32(campaignFields[z]);
					currentNods[nod].type = NodType.Campaign;
					CampaignManager.instance.campaignNods.Add(nodsButtons[nod]);
				}

				CampaignManager.instance.currentOpenedMission = Mathf.Clamp(System.Convert.ToInt32(campaignFields[6]), 0, 8);
				CampaignManager.instance.choices[0] = System.Convert.ToInt32(campaignFields[7]);
				CampaignManager.instance.choices[1] = System.Convert.ToInt32(campaignFields[8]);
				CampaignManager.instance.choices[2] = System.Convert.ToInt32(campaignFields[9]);
				if (campaignFields.Length > 10)
				{
					CampaignManager.instance.AdjustTraitorData(campaignFields[10]);
				}
				CampaignManager.instance.RefreshCampaignNods();
			}
			else
			{
				// Without saved campaign data, six nodes are picked nearest to the targets x =
				// -75, -50, -25, 0, 25, 50 on z = 0, from Normal nodes closer than 999. Each pick
				// becomes Campaign at once, so later targets cannot pick it again. Each target
				// needs such a node, since an index of -1 is used as is.
				for (int z = 0; z < 6; z++)
				{
					Vector3 coordsTarget = new Vector3(-75 + z * 25, 0, 0);
					float nearestDistance = 999;
					int nearestNumber = -1;

					for (int n = 0; n < currentNods.Count; n++)
					{
						if (Vector3.Distance(coordsTarget, currentNods[n].coords) < nearestDistance && currentNods[n].type == NodType.Normal)
						{
							nearestDistance = Vector3.Distance(coordsTarget, currentNods[n].coords);
							nearestNumber = n;
						}
					}
					currentNods[nearestNumber].type = NodType.Campaign;
					CampaignManager.instance.campaignNods.Add(nodsButtons[nearestNumber]);
				}

				CampaignManager.instance.RefreshCampaignNods();
			}
		}
		// The camera centres on the current node's button.
		RefreshAbFlashing();
		cameraScript.centerVector = nodsButtons[currentPosition].transform;

		// The chosen difficulty preset sets the difficulty range; the saved "Difficulty" is read
		// back after it.
		switch (isHardcore)
		{
		case 2:
			switch (gameMode)
			{
			case GameMode.FreeMode:
				difficultyMin = 1f;
				maxDifficulty = 6f;
				currentDifficulty = 1.3f;
				break;
			case GameMode.Campaign:
				difficultyMin = 1f;
				maxDifficulty = 6f;
				currentDifficulty = 1.3f;
				break;
			}
			break;
		case 1:
			switch (gameMode)
			{
			case GameMode.FreeMode:
				difficultyMin = 0.8f;
				maxDifficulty = 6f;
				currentDifficulty = 0.8f;
				break;
			case GameMode.Campaign:
				difficultyMin = 0.8f;
				maxDifficulty = 6f;
				currentDifficulty = 0.8f;
				break;
			}
			break;
		// For example, isHardcore 0 in Campaign gives a range of 0.6 to 5 and a starting
		// difficulty of 0.45, which is used only as the fallback when no "Difficulty" value is
		// stored.
		case 0:
			switch (gameMode)
			{
			case GameMode.FreeMode:
				difficultyMin = 0.6f;
				maxDifficulty = 5f;
				currentDifficulty = 0.5f;
				break;
			case GameMode.Campaign:
				difficultyMin = 0.6f;
				maxDifficulty = 5f;
				currentDifficulty = 0.45f;
				break;
			}
			break;
		case -1:
			switch (gameMode)
			{
			case GameMode.FreeMode:
				difficultyMin = 0.6f;
				maxDifficulty = 4f;
				currentDifficulty = 0.4f;
				break;
			case GameMode.Campaign:
				difficultyMin = 0.6f;
				maxDifficulty = 4f;
				currentDifficulty = 0.45f;
				break;
			}
			break;
		}
		currentDifficulty = FileBasedPrefs.GetFloat("Difficulty", currentDifficulty);

		// The camera's vertical limits are wider outside Campaign (from -135 to 120) than in
		// Campaign (from -45 to 30).
		if (gameMode != GameMode.Campaign)
		{
			cameraScript.maxY = 120f;
			cameraScript.minY = -135f;
		}
		else
		{
			cameraScript.maxY = 30f;
			cameraScript.minY = -45f;
		}
		if (shipType == ShipType.Research)
		{
			// The default string has ten fields. The first fields are read as "1"/"0" flags up to
			// researched.Length, field 8 is the current research (-1 by default) and field 9 is
			// its progress.
			string researchData = FileBasedPrefs.GetString("ResearchData", "0|0|0|0|0|0|0|0|-1|0");
			string[] researchFields = researchData.Split('|');
			for (int h = 0; h < ResearchManager.instance.researched.Length; h++)
			{
				ResearchManager.instance.researched[h] = researchFields[h] == "1" ? true : false;
			}
			ResearchManager.instance.currentReseacrhed = System.Convert.ToInt32(researchFields[8]);
			ResearchManager.instance.currentResProgress = System.Convert.ToInt32(researchFields[9]);
		}

		string implCraftData = FileBasedPrefs.GetString("ImpantCrafts", string.Empty);
		if (implCraftData != string.Empty)
		{
			// Each implant order is "order|progress". The order number selects its time
			// requirement, and the three manager lists are filled together so that one index
			// matches across them.
			string[] orderRecords = implCraftData.Split('/');
			for (int k = 0; k < orderRecords.Length; k++)
			{
				if (orderRecords[k] != string.Empty)
				{

					string[] orderFields = orderRecords[k].Split('|');
					int orderNum = System.Convert.ToInt32(orderFields[0]);
					ImplantCraftManager.instance.orders.Add(orderNum);
					ImplantCraftManager.instance.completionsTimes.Add(ImplantCraftManager.instance.timeRequirements[orderNum]);
					ImplantCraftManager.instance.progresses.Add(System.Convert.ToInt32(orderFields[1]));
				}
			}
		}

		string cyborgData = FileBasedPrefs.GetString("CyborgData", string.Empty);
		// Read only for Drone ships. The '/' fields are: robot present, build progress,
		// improvement type and progress, carcass, rockets, aimed and repair, then main weapon,
		// secondary weapon and armor.
		if (cyborgData != string.Empty && shipType == ShipType.Drone)
		{
			string[] cyborgFields = cyborgData.Split('/');
			CyborgCreatorManager.instance.haveRobot = cyborgFields[0] == "1" ? true : false;
			CyborgCreatorManager.instance.robotBuildingProgress = System.Convert.ToInt32(cyborgFields[1]);
			CyborgCreatorManager.instance.currentImprovementType = System.Convert.ToInt32(cyborgFields[2]);
			CyborgCreatorManager.instance.currentImprovementProgress = System.Convert.ToInt32(cyborgFields[3]);
			CyborgCreatorManager.instance.currentcarcass = System.Convert.ToInt32(cyborgFields[4]);
			CyborgCreatorManager.instance.rockets = System.Convert.ToInt32(cyborgFields[5]);
			CyborgCreatorManager.instance.aimed = System.Convert.ToInt32(cyborgFields[6]);
			CyborgCreatorManager.instance.repair = System.Convert.ToInt32(cyborgFields[7]);
			if (cyborgFields[8] != string.Empty)
			{
				// A non-empty weapon field creates a new robot with fixed base stats and no gear,
				// and the saved gear is then applied to it.
				CyborgCreatorManager.instance.robotData = new Character()
				{
					name = "Cyborg",
					armorItem = new Character.ArmorItem() { id = -1 },
					helmetItem = new Character.ArmorItem() { id = -1 },
					bodyType = 3,
					critChance = 5,
					currentSkills = new List<int>() { },
					health = 120,
					id = UnityEngine.Random.Range(0, 9999),
					moveSpeed = 5,
					secondaryEquipment = new List<Equipment>() { },
					playerClass = PlayerClass.Cyborg,
					weaponMain = new Weapon() { id = -1 },
					weaponSecondary = new Weapon() { id = -1 },
				};

				if (cyborgFields[8] != "-1|" && cyborgFields[8] != "-1")
				{
					string[] weaponInfo = cyborgFields[8].Split('|');
					CyborgCreatorManager.instance.robotData.weaponMain = Character.GetNewWeapon(System.Convert.ToInt32(weaponInfo[0]));
					List<int> modIndicies = new List<int>();
					// Mods sit between the id and the trailing empty item. For example, "4|2|"
					// splits into ["4","2",""] and gives mods [2].
					for (int g = 1; (g < weaponInfo.Length - 1); g++)
					{
						modIndicies.Add(System.Convert.ToInt32(weaponInfo[g]));
					}
					CyborgCreatorManager.instance.robotData.weaponMain.mods = ModsToString(modIndicies.ToArray());
				}

				if (cyborgFields[9] != "-1|" && cyborgFields[9] != "-1")
				{
					string[] weaponInfo = cyborgFields[9].Split('|');
					CyborgCreatorManager.instance.robotData.weaponSecondary = Character.GetNewWeapon(System.Convert.ToInt32(weaponInfo[0]));
					List<int> modIndicies = new List<int>();
					for (int g = 1; (g < weaponInfo.Length - 1); g++)
					{
						modIndicies.Add(System.Convert.ToInt32(weaponInfo[g]));
					}
					CyborgCreatorManager.instance.robotData.weaponSecondary.mods = ModsToString(modIndicies.ToArray());
				}
				if (cyborgFields[10] != "-1")
				{
					// Armor is "id|archetype" or a bare id with archetype 0; "-1" leaves the robot
					// without armor.
					if (cyborgFields[10].Contains("|"))
					{
						string[] armorInfo = cyborgFields[10].Split('|');
						if (armorInfo.Length > 1)
						{
							CyborgCreatorManager.instance.robotData.armorItem = Character.GetArmor(System.Convert.ToInt32(armorInfo[0]), false, System.Convert.ToInt32(armorInfo[1]));
						}
						else
						{
							CyborgCreatorManager.instance.robotData.armorItem = Character.GetArmor(System.Convert.ToInt32(armorInfo[0]), false, 0);
						}
					}
					else
					{
						CyborgCreatorManager.instance.robotData.armorItem = Character.GetArmor(System.Convert.ToInt32(cyborgFields[10]), false, 0);
					}
				}

			}
		}

		int skyboxNumber = FileBasedPrefs.GetInt("skybox", 0);
		// The saved index picks a nebula material, which goes into skybox slot 0 and is applied to
		// RenderSettings.
		skyboxes[0] = randomNebulas[skyboxNumber];
		RenderSettings.skybox = skyboxes[0];

		// Permadeath defaults to on, and pursuer speed and loot amount default to 1 when they are
		// not saved.
		permadeath = FileBasedPrefs.GetInt("pmd", 1) == 1 ? true : false;
		pursuitersSpeed = FileBasedPrefs.GetFloat("prsSpeed", 1f);
		lootAmount = FileBasedPrefs.GetFloat("lootAmnt", 1f);
		if (gameMode == GameMode.Campaign)
		{
			galaxyLength = 100;
		}


		string factionsData = FileBasedPrefs.GetString("fctnsD", string.Empty);
		if (factionsData != string.Empty)
		{
			// Each faction zone is "faction|x|z". The faction id indexes factionsZonesPrefabs, and
			// the zone is spawned under nodsParent, turned -90 degrees on X. Only the id and
			// position are kept in lists; the spawned object is not.
			string[] zoneData = factionsData.Split('/');
			for (int wz = 0; wz < zoneData.Length; wz++)
			{
				if (zoneData[wz] != string.Empty)
				{
					string[] factionFields = zoneData[wz].Split('|');
					int faction = System.Convert.ToInt32(factionFields[0]);
					createdFactions.Add(faction);
					float xCoord = (float)System.Convert.ToDouble(factionFields[1]);
					float yCoord = (float)System.Convert.ToDouble(factionFields[2]);
					Vector3 place = new Vector3(xCoord, 0, yCoord);
					createdFactionsCoords.Add(place);
					GameObject factionZone = Instantiate(factionsZonesPrefabs[faction], place, Quaternion.Euler(-90, 0, 0), nodsParent.transform) as GameObject;
				}
			}
		}

		if (shipType == ShipType.Research)
		{
			// Same ResearchData layout and defaults as the read above, written to the same
			// ResearchManager fields.
			string researchData = FileBasedPrefs.GetString("ResearchData", "0|0|0|0|0|0|0|0|-1|0");
			string[] researchFields = researchData.Split('|');
			for (int h = 0; h < ResearchManager.instance.researched.Length; h++)
			{
				ResearchManager.instance.researched[h] = researchFields[h] == "1" ? true : false;
			}
			ResearchManager.instance.currentReseacrhed = System.Convert.ToInt32(researchFields[8]);
			ResearchManager.instance.currentResProgress = System.Convert.ToInt32(researchFields[9]);
		}

		// Places the camera at height 17, offset by -5 on X and -10 on Z from the current node's
		// button.
		cameraScript.transform.position = new Vector3(instance.nodsButtons[instance.currentPosition].transform.position.x - 5, 17, instance.nodsButtons[instance.currentPosition].transform.position.z - 10);
	}
}
