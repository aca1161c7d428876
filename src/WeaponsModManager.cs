/*
 * Runs a weapon and armor modification screen. Opening it gathers every modifiable item into one
 * list: equipped main and secondary weapons, equipped armor of each squad member, and inventory
 * weapons and non-helmet armor. It also builds one button per item and selects the first item.
 * Picking an item redraws three views from that selection: the 3D model with its attachments, the
 * slot panel with localized bonus text, and the stat labels. Clicking a slot lists the mods that
 * weapon accepts there. Installing a mod pays its energy and money cost, writes the mod id into
 * the item's mods string through the shared GameManager, and redraws all three views.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the screen state on one scene object. `weapons` and `createdInvWeapons` are filled
/// together, so a button's index matches its source entry. `chosen` and `chosenSlot` carry the
/// current item and slot between click handlers.
/// </summary>
public class WeaponsModManager : MonoBehaviour
{
	/// <summary>
	/// Publishes this component through the static `instance` so other scripts can reach it. If
	/// more than one of these components runs Start, the last one wins.
	/// </summary>
	private void Start()
	{
		WeaponsModManager.instance = this;
	}

	/// <summary>
	/// Rotates the shown model while the screen is open and the left mouse button is held. Only
	/// horizontal mouse movement is used, and it turns the model about the Y axis.
	/// </summary>
	private void Update()
	{
		if (this.inMod)
		{
			if (Input.GetMouseButton(0))
			{
				// Measures the pointer movement since the previous frame. Because `lastMousePos`
				// is refreshed every frame, even when the button is up, a new drag starts from
				// zero movement and the model does not jump.
				Vector3 mouseDelta = Input.mousePosition - this.lastMousePos;
				// Scales by frame time and 30. For example, a 10 pixel move in a 0.02 second frame
				// turns the model 10 × 0.02 × 30 = 6 degrees.
				this.rotateTransform.Rotate(new Vector3(0f, mouseDelta.x * Time.deltaTime * 30f, 0f));
			}
			this.lastMousePos = Input.mousePosition;
		}
	}

	/// <summary>
	/// Enters the screen. It flags the game as in a menu, shows panel 6 and model 22, and takes the
	/// camera out of script control so the camera can be placed by hand. It then rebuilds the item
	/// list and resets labels and rotation. Call this before any other handler here, because those
	/// handlers depend on the list it builds.
	/// </summary>
	public void OpenModStation()
	{
		GameManager.instance.inMenu = true;
		GameManager.instance.ActivatePanel(6);
		GameManager.instance.premadeModels[22].SetActive(true);
		// The camera script is disabled first so it does not overwrite the position and rotation
		// set on the next two lines.
		GameManager.instance.cameraScript.enabled = false;
		// Starts from the first character camera anchor and shifts 0.2 units toward negative X.
		GameManager.instance.cameraScript.transform.position = GameManager.instance.charCameraPos[0].position - new Vector3(0.2f, 0f, 0f);
		GameManager.instance.cameraScript.transform.rotation = GameManager.instance.charCameraPos[0].rotation;
		// Rebuilds the buttons and selection before the labels are filled, so stale entries from
		// an earlier visit are gone.
		this.RefreshCurrentWeapons();
		// Any mod list left open from a previous visit is hidden; it belonged to whatever item was
		// selected then.
		this.availableModsPanel.SetActive(false);
		this.currentEnergyLabel.text = GameManager.instance.currentEnergy.ToString();
		this.currentMoneyLabel.text = GameManager.instance.currentMoney.ToString();
		// Turning `inMod` on lets Update start reading drags. The rotation reset then shows each
		// visit from the same angle.
		this.inMod = true;
		this.rotateTransform.rotation = Quaternion.identity;
	}

	/// <summary>
	/// Leaves the screen and hands the camera back to its script. The camera is placed over the map
	/// node at `currentPosition`. The created item buttons are left in place; the next
	/// OpenModStation destroys them.
	/// </summary>
	public void CloseModStation()
	{
		// Cleared first so Update stops rotating the model right away.
		this.inMod = false;
		GameManager.instance.inMenu = false;
		GameManager.instance.ActivatePanel(0);
		GameManager.instance.cameraScript.enabled = true;
		// Puts the camera 4 units along +X and 10 units along −Z from the current node, at a fixed
		// height of 13. For a node at (10, 0, 20), the camera goes to (14, 13, 10).
		GameManager.instance.cameraScript.transform.position = new Vector3(GameManager.instance.nodsButtons[GameManager.instance.currentPosition].transform.position.x + 4f, 13f, GameManager.instance.nodsButtons[GameManager.instance.currentPosition].transform.position.z - 10f);
		// A fixed 60 degree downward pitch and 45 degree yaw. Combined with the offset above, this
		// frames the node from one corner.
		GameManager.instance.cameraScript.transform.rotation = Quaternion.Euler(60f, 45f, 0f);
		// Hands the node transform to the camera script as its pivot, so the script's own movement
		// centers on the current node.
		GameManager.instance.cameraScript.centerVector = GameManager.instance.nodsButtons[GameManager.instance.currentPosition].transform;
		GameManager.instance.premadeModels[22].SetActive(false);
	}

	/// <summary>
	/// Destroys the old item buttons and rebuilds them from the squad and the inventory. Each item
	/// gets a button and a WeaponSource entry. The first entry added becomes the selection and gets
	/// its highlight. The three views are redrawn only when at least one item exists. With none,
	/// `chosen` stays -1 and no view is touched.
	/// </summary>
	public void RefreshCurrentWeapons()
	{
		// The buttons are destroyed before both lists are cleared. Clearing first would lose the
		// references and leave the old buttons in the UI.
		for (int i = 0; i < this.createdInvWeapons.Count; i++)
		{
			UnityEngine.Object.Destroy(this.createdInvWeapons[i]);
		}
		this.createdInvWeapons.Clear();
		this.weapons.Clear();
		// -1 means nothing is selected yet. Each add below checks for -1, so only the first item
		// found takes the selection and the highlight.
		this.chosen = -1;
		// Squad members are added before the inventory, and for each member the order is main,
		// then secondary, then armor. So list indexes follow that order.
		for (int j = 0; j < GameManager.instance.squad.Count; j++)
		{
			// A squad weapon is listed only if its id is a valid index into
			// `Character.weaponsData`. Negative or too-large ids are skipped and get no button.
			if (GameManager.instance.squad[j].weaponMain.id >= 0 && GameManager.instance.squad[j].weaponMain.id < Character.weaponsData.Length)
			{
				// NGUITools.AddChild parents a new copy of the prefab under `invWeaponsParent`.
				// SetActive is then called because the prefab may be stored inactive.
				GameObject mainButton = NGUITools.AddChild(this.invWeaponsParent, this.invWeaponPrefab);
				mainButton.SetActive(true);
				this.createdInvWeapons.Add(mainButton);
				// The button name is set to its index in `weapons`. OnChooseInventoryWeapon parses
				// the name back, so this is the only link from a clicked button to its entry.
				mainButton.name = this.weapons.Count.ToString();
				mainButton.transform.Find("icon").GetComponent<UISprite>().spriteName = GameManager.instance.squad[j].weaponMain.icon;
				// Buttons are laid out left to right, 130 units apart, starting at x = -400. For
				// example, entries 0, 1 and 2 sit at -400, -270 and -140.
				mainButton.transform.localPosition = new Vector3(-400f + (float)this.weapons.Count * 130f, 0f, 0f);
				this.weapons.Add(new WeaponsModManager.WeaponSource
				{
					isInv = false,
					id = j,
					isMain = true,
					isArmor = false
				});
				// Because `weapons.Count - 1` is the entry just added, the first item found
				// becomes `chosen`.
				if (this.chosen == -1)
				{
					this.chosen = this.weapons.Count - 1;
					mainButton.transform.Find("high").GetComponent<UISprite>().enabled = true;
				}
			}
			// The secondary weapon has the same range check as the main weapon. Its entry is
			// marked `isMain = false` so the views read `weaponSecondary`.
			if (GameManager.instance.squad[j].weaponSecondary.id >= 0 && GameManager.instance.squad[j].weaponSecondary.id < Character.weaponsData.Length)
			{
				GameObject secondaryButton = NGUITools.AddChild(this.invWeaponsParent, this.invWeaponPrefab);
				secondaryButton.SetActive(true);
				this.createdInvWeapons.Add(secondaryButton);
				secondaryButton.name = this.weapons.Count.ToString();
				secondaryButton.transform.Find("icon").GetComponent<UISprite>().spriteName = GameManager.instance.squad[j].weaponSecondary.icon;
				secondaryButton.transform.localPosition = new Vector3(-400f + (float)this.weapons.Count * 130f, 0f, 0f);
				this.weapons.Add(new WeaponsModManager.WeaponSource
				{
					isInv = false,
					id = j,
					isMain = false,
					isArmor = false
				});
				if (this.chosen == -1)
				{
					this.chosen = this.weapons.Count - 1;
					secondaryButton.transform.Find("high").GetComponent<UISprite>().enabled = true;
				}
			}
			// Armor is checked only for a non-negative id, with no upper bound. Its entry has `id
			// = j`, the squad index, and the views read `armorItem` through it.
			if (GameManager.instance.squad[j].armorItem.id >= 0)
			{
				GameObject armorButton = NGUITools.AddChild(this.invWeaponsParent, this.invWeaponPrefab);
				armorButton.SetActive(true);
				this.createdInvWeapons.Add(armorButton);
				armorButton.name = this.weapons.Count.ToString();
				armorButton.transform.Find("icon").GetComponent<UISprite>().spriteName = GameManager.instance.squad[j].armorItem.icon;
				armorButton.transform.localPosition = new Vector3(-400f + (float)this.weapons.Count * 130f, 0f, 0f);
				this.weapons.Add(new WeaponsModManager.WeaponSource
				{
					isInv = false,
					id = j,
					isMain = false,
					isArmor = true
				});
				if (this.chosen == -1)
				{
					this.chosen = this.weapons.Count - 1;
					armorButton.transform.Find("high").GetComponent<UISprite>().enabled = true;
				}
			}
		}
		// Inventory entries store `id = k`, the index into `GameManager.instance.inventory`, not a
		// data id. The views look up `dataId` through that index.
		for (int k = 0; k < GameManager.instance.inventory.Count; k++)
		{
			// Only inventory items of weapon type get a weapon entry. Other item types fall
			// through to the armor check below or are skipped.
			if (GameManager.instance.inventory[k].type == GameManager.InvItemType.weapon)
			{
				GameObject invWeaponButton = NGUITools.AddChild(this.invWeaponsParent, this.invWeaponPrefab);
				invWeaponButton.SetActive(true);
				this.createdInvWeapons.Add(invWeaponButton);
				invWeaponButton.name = this.weapons.Count.ToString();
				invWeaponButton.transform.Find("icon").GetComponent<UISprite>().spriteName = GameManager.instance.inventory[k].Icon;
				invWeaponButton.transform.localPosition = new Vector3(-400f + (float)this.weapons.Count * 130f, 0f, 0f);
				this.weapons.Add(new WeaponsModManager.WeaponSource
				{
					isInv = true,
					id = k,
					isArmor = false
				});
				if (this.chosen == -1)
				{
					this.chosen = this.weapons.Count - 1;
					invWeaponButton.transform.Find("high").GetComponent<UISprite>().enabled = true;
				}
			}
			// Helmets are excluded, so only body armor from the inventory can be modified here.
			if (GameManager.instance.inventory[k].type == GameManager.InvItemType.armor && !GameManager.instance.inventory[k].isHelmet)
			{
				GameObject invArmorButton = NGUITools.AddChild(this.invWeaponsParent, this.invWeaponPrefab);
				invArmorButton.SetActive(true);
				this.createdInvWeapons.Add(invArmorButton);
				invArmorButton.name = this.weapons.Count.ToString();
				invArmorButton.transform.Find("icon").GetComponent<UISprite>().spriteName = GameManager.instance.inventory[k].Icon;
				invArmorButton.transform.localPosition = new Vector3(-400f + (float)this.weapons.Count * 130f, 0f, 0f);
				this.weapons.Add(new WeaponsModManager.WeaponSource
				{
					isInv = true,
					id = k,
					isArmor = true
				});
				if (this.chosen == -1)
				{
					this.chosen = this.weapons.Count - 1;
					invArmorButton.transform.Find("high").GetComponent<UISprite>().enabled = true;
				}
			}
		}
		// All three refreshes index `weapons[chosen]`, so they are skipped when the list is empty
		// and `chosen` is still -1.
		if (this.weapons.Count > 0)
		{
			this.RefreshModel();
			this.RefreshStats();
			this.RefreshCurrentMods();
		}
	}

	/// <summary>
	/// Shows the 3D model of the selected weapon with one attachment per installed mod. Armor shows
	/// no model at all. Needs `chosen` to be a valid index into `weapons`.
	/// </summary>
	public void RefreshModel()
	{
		int modelIndex = 0;
		// Armor has no model here, so the else branch at the end hides all models.
		if (!this.weapons[this.chosen].isArmor)
		{
			if (this.weapons[this.chosen].isInv)
			{
				// Inventory weapons get their model index from the shared weapon data by `dataId`.
				// Squad weapons carry their own `model` field.
				modelIndex = Character.weaponsData[GameManager.instance.inventory[this.weapons[this.chosen].id].dataId].model;
			}
			else if (this.weapons[this.chosen].isMain)
			{
				modelIndex = GameManager.instance.squad[this.weapons[this.chosen].id].weaponMain.model;
			}
			else
			{
				modelIndex = GameManager.instance.squad[this.weapons[this.chosen].id].weaponSecondary.model;
			}
			// Exactly one model stays active: the one whose index equals `modelIndex`. Any model
			// shown for a previous selection is switched off.
			for (int i = 0; i < this.models.Length; i++)
			{
				this.models[i].SetActive(i == modelIndex);
			}
			// The mods string is parsed into mod ids, one per slot. A negative value marks an
			// empty slot.
			int[] mods;
			if (this.weapons[this.chosen].isInv)
			{
				mods = GameManager.instance.ModsFromString(GameManager.instance.inventory[this.weapons[this.chosen].id].mods);
			}
			else if (this.weapons[this.chosen].isMain)
			{
				mods = GameManager.instance.ModsFromString(GameManager.instance.squad[this.weapons[this.chosen].id].weaponMain.mods);
			}
			else
			{
				mods = GameManager.instance.ModsFromString(GameManager.instance.squad[this.weapons[this.chosen].id].weaponSecondary.mods);
			}
			// Every attachment of this model is switched off before the installed ones are
			// switched on. Otherwise attachments from a mod that was replaced in the same slot
			// would stay visible.
			for (int j = 0; j < this.attachmentModels[modelIndex].attachments.Length; j++)
			{
				this.attachmentModels[modelIndex].attachments[j].SetActive(false);
			}
			// The attachments array is indexed by mod id, not by slot. For example, mods {0, -1,
			// 3} switch on attachments 0 and 3 and skip the empty slot.
			for (int k = 0; k < mods.Length; k++)
			{
				if (mods[k] >= 0)
				{
					this.attachmentModels[modelIndex].attachments[mods[k]].SetActive(true);
				}
			}
		}
		else
		{
			// Armor has no model here, so every model is hidden.
			for (int l = 0; l < this.models.Length; l++)
			{
				this.models[l].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Handles a click on an item button. It finds the entry from the button's name, moves the
	/// highlight to that button, makes the entry `chosen`, and redraws the slot panel, the model
	/// and the stats.
	/// </summary>
	public void OnChooseInventoryWeapon(GameObject go)
	{
		// The name holds the index written by RefreshCurrentWeapons. A button whose name is not a
		// number would make Convert.ToInt32 throw.
		int index = Convert.ToInt32(go.name);
		// Every highlight is cleared before the clicked one is set, so only one button shows as
		// selected.
		for (int i = 0; i < this.createdInvWeapons.Count; i++)
		{
			this.createdInvWeapons[i].transform.Find("high").GetComponent<UISprite>().enabled = false;
		}
		go.transform.Find("high").GetComponent<UISprite>().enabled = true;
		// Changing `chosen` before the refreshes is required, because all three read
		// `weapons[chosen]`.
		this.chosen = index;
		this.RefreshCurrentMods();
		this.RefreshModel();
		this.RefreshStats();
		// Each newly picked item starts from the same angle.
		this.rotateTransform.rotation = Quaternion.identity;
		// The open mod list was built for the previous item and slot, so it is closed rather than
		// left offering the wrong mods.
		this.availableModsPanel.SetActive(false);
	}

	/// <summary>
	/// Redraws the slot panel for the selected item. It sets which of the four slot buttons show,
	/// writes each slot's title in the current language, and appends one line per non-zero bonus of
	/// the mod installed in that slot. Which layout is used depends on the weapon's data id. Armor
	/// always uses a single slot whose mods string holds one mod id.
	/// </summary>
	public void RefreshCurrentMods()
	{
		// The item id chosen here is a data id. For an inventory item it is `dataId`; for a squad
		// item it is the item's own `id`. The switch below groups weapons by these ids.
		int itemId = 0;
		if (!this.weapons[this.chosen].isArmor)
		{
			if (this.weapons[this.chosen].isInv)
			{
				itemId = GameManager.instance.inventory[this.weapons[this.chosen].id].dataId;
			}
			else if (this.weapons[this.chosen].isMain)
			{
				itemId = GameManager.instance.squad[this.weapons[this.chosen].id].weaponMain.id;
			}
			else
			{
				itemId = GameManager.instance.squad[this.weapons[this.chosen].id].weaponSecondary.id;
			}
		}
		else if (this.weapons[this.chosen].isInv)
		{
			// Inventory armor also uses `dataId`. The armor branch below only tests whether the
			// item is armor and never switches on this value.
			itemId = GameManager.instance.inventory[this.weapons[this.chosen].id].dataId;
		}
		else
		{
			itemId = GameManager.instance.squad[this.weapons[this.chosen].id].armorItem.id;
		}
		// Weapon ids fall into four layouts below: three slots, four slots, two slots, or none.
		// Ids not listed in any case leave the buttons and labels as they already were.
		if (!this.weapons[this.chosen].isArmor)
		{
			// Each case group sets its slot titles first, replacing the label text. The bonus
			// lines are then appended, so repeated refreshes do not pile up old lines.
			switch (itemId)
			{
			// Ids in this group show slots 0 to 2 and hide slot 3.
			case 0:
			case 1:
			case 2:
			case 7:
			case 8:
			case 14:
			case 15:
			case 17:
			case 19:
			case 20:
			case 21:
			case 22:
				this.currentModsButtons[0].SetActive(true);
				this.currentModsButtons[1].SetActive(true);
				this.currentModsButtons[2].SetActive(true);
				this.currentModsButtons[3].SetActive(false);
				{
					// Only the six listed language names set the titles. Any other value leaves
					// the previous label text, and the bonus branch below also writes nothing for
					// it.
					switch (Localization.language)
					{
					case "English":
						this.currentModsBonusesLabels[0].text = "Barrel";
						this.currentModsBonusesLabels[1].text = "Magazine";
						this.currentModsBonusesLabels[2].text = "Receiver";
						break;
					case "Russian":
						this.currentModsBonusesLabels[0].text = "Ствол";
						this.currentModsBonusesLabels[1].text = "Патроны";
						this.currentModsBonusesLabels[2].text = "Ресивер";
						break;
					case "Chinese":
						this.currentModsBonusesLabels[0].text = "桶";
						this.currentModsBonusesLabels[1].text = "杂志";
						this.currentModsBonusesLabels[2].text = "接收器";
						break;
					case "French":
						this.currentModsBonusesLabels[0].text = "lecanon";
						this.currentModsBonusesLabels[1].text = "munitions";
						this.currentModsBonusesLabels[2].text = "receveur";
						break;
					case "German":
						this.currentModsBonusesLabels[0].text = "Gewehrlauf";
						this.currentModsBonusesLabels[1].text = "Munition";
						this.currentModsBonusesLabels[2].text = "Empfänger";
						break;
					case "Spanish":
						this.currentModsBonusesLabels[0].text = "cañón";
						this.currentModsBonusesLabels[1].text = "Revista";
						this.currentModsBonusesLabels[2].text = "Receptor";
						break;
					}
					// Reads three slot entries, so the parsed mods array for these weapons needs
					// at least three values; fewer would throw an index error.
					for (int i = 0; i < 3; i++)
					{
						int modId;
						// The mods string is parsed again for each slot. The source is the
						// inventory item or the squad member's main or secondary weapon, matching
						// how RefreshModel chose it.
						if (this.weapons[this.chosen].isInv)
						{
							modId = GameManager.instance.ModsFromString(GameManager.instance.inventory[this.weapons[this.chosen].id].mods)[i];
						}
						else if (this.weapons[this.chosen].isMain)
						{
							modId = GameManager.instance.ModsFromString(GameManager.instance.squad[this.weapons[this.chosen].id].weaponMain.mods)[i];
						}
						else
						{
							modId = GameManager.instance.ModsFromString(GameManager.instance.squad[this.weapons[this.chosen].id].weaponSecondary.mods)[i];
						}
						// A negative id means the slot is empty. Its icon is hidden and the label
						// keeps only its title.
						if (modId >= 0)
						{
							this.currentModsIcons[i].enabled = true;
							this.currentModsIcons[i].spriteName = this.allModsIcons[modId];
							// The language is read once per slot. A null value skips all bonus
							// lines, leaving just the icon and title.
							string language = Localization.language;
							if (language != null)
							{
								if (language == "English")
								{
									// Bonus columns 0 and 2 can be negative. A "+" is added only
									// for positive values, since a negative number already prints
									// its own minus sign. For example, -1 in column 2 prints as
									// "-1 to bullets fired".
									if (this.allModsBonuses[modId][0] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][0] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][0] + " to damage";
									}
									// Columns 1, 3, 5, 6 and 7 are printed only when positive, so
									// a zero or negative value there adds no line.
									if (this.allModsBonuses[modId][1] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][1] + " to accuracy";
									}
									if (this.allModsBonuses[modId][2] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][2] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][2] + " to bullets fired";
									}
									if (this.allModsBonuses[modId][3] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][3] + " to ammo capacity";
									}
									// Column 4 is printed with a leading "-" because RefreshStats
									// subtracts it from `turnsNeed`. A stored 1 lowers the action
									// cost by one and reads as "-1".
									if (this.allModsBonuses[modId][4] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n-" + this.allModsBonuses[modId][4] + " to action points to fire";
									}
									if (this.allModsBonuses[modId][5] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][5] + " to health";
									}
									if (this.allModsBonuses[modId][6] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][6] + " to speed";
									}
									if (this.allModsBonuses[modId][7] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][7] + " to dodge";
									}
								}
								else if (language == "Russian")
								{
									if (this.allModsBonuses[modId][0] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][0] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][0] + " к урону";
									}
									if (this.allModsBonuses[modId][1] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][1] + " к точности";
									}
									if (this.allModsBonuses[modId][2] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][2] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][2] + " к количеству пуль";
									}
									if (this.allModsBonuses[modId][3] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][3] + " к патронам";
									}
									if (this.allModsBonuses[modId][4] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n-" + this.allModsBonuses[modId][4] + " к очкам действия для стрельбы";
									}
									if (this.allModsBonuses[modId][5] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][5] + " к здоровью";
									}
									if (this.allModsBonuses[modId][6] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][6] + " к скорости";
									}
									if (this.allModsBonuses[modId][7] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][7] + " к уклонению";
									}
								}
								else if (language == "Chinese")
								{
									if (this.allModsBonuses[modId][0] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][0] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][0] + " 傷害";
									}
									if (this.allModsBonuses[modId][1] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][1] + " 到準確度";
									}
									if (this.allModsBonuses[modId][2] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][2] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][2] + " 發射子彈";
									}
									if (this.allModsBonuses[modId][3] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][3] + " 彈藥容量";
									}
									if (this.allModsBonuses[modId][4] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n-" + this.allModsBonuses[modId][4] + " 到行動點";
									}
									if (this.allModsBonuses[modId][5] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][5] + " 健康";
									}
									if (this.allModsBonuses[modId][6] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][6] + " 到速度";
									}
									if (this.allModsBonuses[modId][7] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][7] + " to dodge";
									}
								}
								else if (language == "French")
								{
									if (this.allModsBonuses[modId][0] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][0] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][0] + " aux dégâts";
									}
									if (this.allModsBonuses[modId][1] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][1] + " à la précision";
									}
									if (this.allModsBonuses[modId][2] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][2] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][2] + " aux balles tirées";
									}
									if (this.allModsBonuses[modId][3] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][3] + " à la capacité en munitions";
									}
									if (this.allModsBonuses[modId][4] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n-" + this.allModsBonuses[modId][4] + " aux points d'action";
									}
									if (this.allModsBonuses[modId][5] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][5] + " à la santé";
									}
									if (this.allModsBonuses[modId][6] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][6] + " à la vitesse";
									}
									if (this.allModsBonuses[modId][7] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][7] + " to dodge";
									}
								}
								else if (language == "German")
								{
									if (this.allModsBonuses[modId][0] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][0] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][0] + " zu Schaden";
									}
									if (this.allModsBonuses[modId][1] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][1] + " auf Genauigkeit";
									}
									if (this.allModsBonuses[modId][2] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][2] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][2] + " auf abgefeuerte Kugeln";
									}
									if (this.allModsBonuses[modId][3] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][3] + " auf Munitionskapazität";
									}
									if (this.allModsBonuses[modId][4] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n-" + this.allModsBonuses[modId][4] + " auf Aktionspunkte";
									}
									if (this.allModsBonuses[modId][5] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][5] + " zur Gesundheit";
									}
									if (this.allModsBonuses[modId][6] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][6] + " zu beschleunigen";
									}
									if (this.allModsBonuses[modId][7] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][7] + " to dodge";
									}
								}
								else if (language == "Spanish")
								{
									if (this.allModsBonuses[modId][0] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][0] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][0] + " al daño";
									}
									if (this.allModsBonuses[modId][1] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][1] + " a precisión";
									}
									if (this.allModsBonuses[modId][2] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][2] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][2] + " a las balas disparadas";
									}
									if (this.allModsBonuses[modId][3] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][3] + " a la capacidad de munición";
									}
									if (this.allModsBonuses[modId][4] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n-" + this.allModsBonuses[modId][4] + " a los puntos de acción para disparar";
									}
									if (this.allModsBonuses[modId][5] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][5] + " a la salud";
									}
									if (this.allModsBonuses[modId][6] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][6] + " a la velocidad";
									}
									if (this.allModsBonuses[modId][7] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][7] + " para esquivar";
									}
								}
							}
						}
						else
						{
							// An empty slot hides its icon, so no sprite from an earlier item
							// stays on screen.
							this.currentModsIcons[i].enabled = false;
						}
					}
				}
				break;
			// This id shows no slot buttons at all, so nothing can be installed on it from this
			// screen.
			case 24:
				this.currentModsButtons[0].SetActive(false);
				this.currentModsButtons[1].SetActive(false);
				this.currentModsButtons[2].SetActive(false);
				this.currentModsButtons[3].SetActive(false);
				break;
			// Ids in this group show all four slots, with the fourth titled as sights. Their
			// parsed mods array is read at indexes 0 to 3.
			case 3:
			case 4:
			case 5:
			case 6:
			case 9:
			case 10:
			case 11:
			case 12:
			case 16:
			case 18:
			case 23:
				this.currentModsButtons[0].SetActive(true);
				this.currentModsButtons[1].SetActive(true);
				this.currentModsButtons[2].SetActive(true);
				this.currentModsButtons[3].SetActive(true);
				{
					// The same titles as the three-slot group, plus a fourth title for slot 3.
					switch (Localization.language)
					{
					case "English":
						this.currentModsBonusesLabels[0].text = "Barrel";
						this.currentModsBonusesLabels[1].text = "Magazine";
						this.currentModsBonusesLabels[2].text = "Receiver";
						this.currentModsBonusesLabels[3].text = "Sights";
						break;
					case "Russian":
						this.currentModsBonusesLabels[0].text = "Ствол";
						this.currentModsBonusesLabels[1].text = "Патроны";
						this.currentModsBonusesLabels[2].text = "Ресивер";
						this.currentModsBonusesLabels[3].text = "Прицел";
						break;
					case "Chinese":
						this.currentModsBonusesLabels[0].text = "桶";
						this.currentModsBonusesLabels[1].text = "杂志";
						this.currentModsBonusesLabels[2].text = "接收器";
						this.currentModsBonusesLabels[3].text = "景点";
						break;
					case "French":
						this.currentModsBonusesLabels[0].text = "lecanon";
						this.currentModsBonusesLabels[1].text = "munitions";
						this.currentModsBonusesLabels[2].text = "receveur";
						this.currentModsBonusesLabels[3].text = "des vues";
						break;
					case "German":
						this.currentModsBonusesLabels[0].text = "Gewehrlauf";
						this.currentModsBonusesLabels[1].text = "Munition";
						this.currentModsBonusesLabels[2].text = "Empfänger";
						this.currentModsBonusesLabels[3].text = "Sehenswürdigkeiten";
						break;
					case "Spanish":
						this.currentModsBonusesLabels[0].text = "cañón";
						this.currentModsBonusesLabels[1].text = "Revista";
						this.currentModsBonusesLabels[2].text = "Receptor";
						this.currentModsBonusesLabels[3].text = "Monumentos";
						break;
					}
					// Reads four slot entries, so the parsed mods array for these weapons needs at
					// least four values.
					for (int i = 0; i < 4; i++)
					{
						// The starting 0 is always overwritten by one of the three branches below
						// before it is used.
						int modId = 0;
						if (this.weapons[this.chosen].isInv)
						{
							modId = GameManager.instance.ModsFromString(GameManager.instance.inventory[this.weapons[this.chosen].id].mods)[i];
						}
						else if (this.weapons[this.chosen].isMain)
						{
							modId = GameManager.instance.ModsFromString(GameManager.instance.squad[this.weapons[this.chosen].id].weaponMain.mods)[i];
						}
						else
						{
							modId = GameManager.instance.ModsFromString(GameManager.instance.squad[this.weapons[this.chosen].id].weaponSecondary.mods)[i];
						}
						if (modId >= 0)
						{
							this.currentModsIcons[i].enabled = true;
							this.currentModsIcons[i].spriteName = this.allModsIcons[modId];
							string language = Localization.language;
							if (language != null)
							{
								if (language == "English")
								{
									if (this.allModsBonuses[modId][0] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][0] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][0] + " to damage";
									}
									if (this.allModsBonuses[modId][1] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][1] + " to accuracy";
									}
									if (this.allModsBonuses[modId][2] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][2] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][2] + " to bullets fired";
									}
									if (this.allModsBonuses[modId][3] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][3] + " to ammo capacity";
									}
									if (this.allModsBonuses[modId][4] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n-" + this.allModsBonuses[modId][4] + " to action points to fire";
									}
									if (this.allModsBonuses[modId][5] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][5] + " to health";
									}
									if (this.allModsBonuses[modId][6] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][6] + " to speed";
									}
									if (this.allModsBonuses[modId][7] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][7] + " to dodge";
									}
								}
								else if (language == "Russian")
								{
									if (this.allModsBonuses[modId][0] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][0] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][0] + " к урону";
									}
									if (this.allModsBonuses[modId][1] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][1] + " к точности";
									}
									if (this.allModsBonuses[modId][2] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][2] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][2] + " к количеству пуль";
									}
									if (this.allModsBonuses[modId][3] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][3] + " к патронам";
									}
									if (this.allModsBonuses[modId][4] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n-" + this.allModsBonuses[modId][4] + " к очкам действия для стрельбы";
									}
									if (this.allModsBonuses[modId][5] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][5] + " к здоровью";
									}
									if (this.allModsBonuses[modId][6] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][6] + " к скорости";
									}
									if (this.allModsBonuses[modId][7] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][7] + " к уклонению";
									}
								}
								else if (language == "Chinese")
								{
									if (this.allModsBonuses[modId][0] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][0] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][0] + " 傷害";
									}
									if (this.allModsBonuses[modId][1] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][1] + " 到準確度";
									}
									if (this.allModsBonuses[modId][2] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][2] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][2] + " 發射子彈";
									}
									if (this.allModsBonuses[modId][3] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][3] + " 彈藥容量";
									}
									if (this.allModsBonuses[modId][4] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n-" + this.allModsBonuses[modId][4] + " 到行動點";
									}
									if (this.allModsBonuses[modId][5] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][5] + " 健康";
									}
									if (this.allModsBonuses[modId][6] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][6] + " 到速度";
									}
									if (this.allModsBonuses[modId][7] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][7] + " to dodge";
									}
								}
								else if (language == "French")
								{
									if (this.allModsBonuses[modId][0] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][0] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][0] + " aux dégâts";
									}
									if (this.allModsBonuses[modId][1] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][1] + " à la précision";
									}
									if (this.allModsBonuses[modId][2] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][2] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][2] + " aux balles tirées";
									}
									if (this.allModsBonuses[modId][3] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][3] + " à la capacité en munitions";
									}
									if (this.allModsBonuses[modId][4] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n-" + this.allModsBonuses[modId][4] + " aux points d'action";
									}
									if (this.allModsBonuses[modId][5] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][5] + " à la santé";
									}
									if (this.allModsBonuses[modId][6] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][6] + " à la vitesse";
									}
									if (this.allModsBonuses[modId][7] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][7] + " to dodge";
									}
								}
								else if (language == "German")
								{
									if (this.allModsBonuses[modId][0] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][0] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][0] + " zu Schaden";
									}
									if (this.allModsBonuses[modId][1] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][1] + " auf Genauigkeit";
									}
									if (this.allModsBonuses[modId][2] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][2] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][2] + " auf abgefeuerte Kugeln";
									}
									if (this.allModsBonuses[modId][3] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][3] + " auf Munitionskapazität";
									}
									if (this.allModsBonuses[modId][4] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n-" + this.allModsBonuses[modId][4] + " auf Aktionspunkte";
									}
									if (this.allModsBonuses[modId][5] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][5] + " zur Gesundheit";
									}
									if (this.allModsBonuses[modId][6] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][6] + " zu beschleunigen";
									}
									if (this.allModsBonuses[modId][7] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][7] + " to dodge";
									}
								}
								else if (language == "Spanish")
								{
									if (this.allModsBonuses[modId][0] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][0] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][0] + " al daño";
									}
									if (this.allModsBonuses[modId][1] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][1] + " a precisión";
									}
									if (this.allModsBonuses[modId][2] != 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][2] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][2] + " a las balas disparadas";
									}
									if (this.allModsBonuses[modId][3] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][3] + " a la capacidad de munición";
									}
									if (this.allModsBonuses[modId][4] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n-" + this.allModsBonuses[modId][4] + " a los puntos de acción para disparar";
									}
									if (this.allModsBonuses[modId][5] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][5] + " a la salud";
									}
									if (this.allModsBonuses[modId][6] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][6] + " a la velocidad";
									}
									if (this.allModsBonuses[modId][7] > 0)
									{
										UILabel bonusLabel = this.currentModsBonusesLabels[i];
										bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][7] + " para esquivar";
									}
								}
							}
						}
						else
						{
							this.currentModsIcons[i].enabled = false;
						}
					}
				}
				break;
			// These two ids use a two-slot layout. Slots 2 and 3 are hidden.
			case 13:
			case 26:
				this.currentModsButtons[0].SetActive(true);
				this.currentModsButtons[1].SetActive(true);
				this.currentModsButtons[2].SetActive(false);
				this.currentModsButtons[3].SetActive(false);
				// These two titles are set the same way for every language, then the localized
				// bonus lines are appended to them.
				this.currentModsBonusesLabels[0].text = "Blade";
				this.currentModsBonusesLabels[1].text = "Implant";
				// Only the first two parsed mod entries are read for these weapons.
				for (int i = 0; i < 2; i++)
				{
					int modId;
					if (this.weapons[this.chosen].isInv)
					{
						modId = GameManager.instance.ModsFromString(GameManager.instance.inventory[this.weapons[this.chosen].id].mods)[i];
					}
					else if (this.weapons[this.chosen].isMain)
					{
						modId = GameManager.instance.ModsFromString(GameManager.instance.squad[this.weapons[this.chosen].id].weaponMain.mods)[i];
					}
					else
					{
						modId = GameManager.instance.ModsFromString(GameManager.instance.squad[this.weapons[this.chosen].id].weaponSecondary.mods)[i];
					}
					if (modId >= 0)
					{
						this.currentModsIcons[i].enabled = true;
						this.currentModsIcons[i].spriteName = this.allModsIcons[modId];
						string language = Localization.language;
						if (language != null)
						{
							if (language == "English")
							{
								if (this.allModsBonuses[modId][0] != 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][0] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][0] + " to damage";
								}
								if (this.allModsBonuses[modId][1] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][1] + " to accuracy";
								}
								if (this.allModsBonuses[modId][2] != 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][2] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][2] + " to bullets fired";
								}
								if (this.allModsBonuses[modId][3] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][3] + " to ammo capacity";
								}
								if (this.allModsBonuses[modId][4] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n-" + this.allModsBonuses[modId][4] + " to action points to fire";
								}
								if (this.allModsBonuses[modId][5] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][5] + " to health";
								}
								if (this.allModsBonuses[modId][6] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][6] + " to speed";
								}
								if (this.allModsBonuses[modId][7] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][7] + " to dodge";
								}
							}
							else if (language == "Russian")
							{
								if (this.allModsBonuses[modId][0] != 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][0] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][0] + " к урону";
								}
								if (this.allModsBonuses[modId][1] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][1] + " к точности";
								}
								if (this.allModsBonuses[modId][2] != 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][2] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][2] + " к количеству пуль";
								}
								if (this.allModsBonuses[modId][3] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][3] + " к патронам";
								}
								if (this.allModsBonuses[modId][4] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n-" + this.allModsBonuses[modId][4] + " к очкам действия для стрельбы";
								}
								if (this.allModsBonuses[modId][5] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][5] + " к здоровью";
								}
								if (this.allModsBonuses[modId][6] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][6] + " к скорости";
								}
								if (this.allModsBonuses[modId][7] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][7] + " к уклонению";
								}
							}
							else if (language == "Chinese")
							{
								if (this.allModsBonuses[modId][0] != 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][0] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][0] + " 傷害";
								}
								if (this.allModsBonuses[modId][1] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][1] + " 到準確度";
								}
								if (this.allModsBonuses[modId][2] != 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][2] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][2] + " 發射子彈";
								}
								if (this.allModsBonuses[modId][3] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][3] + " 彈藥容量";
								}
								if (this.allModsBonuses[modId][4] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n-" + this.allModsBonuses[modId][4] + " 到行動點";
								}
								if (this.allModsBonuses[modId][5] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][5] + " 健康";
								}
								if (this.allModsBonuses[modId][6] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][6] + " 到速度";
								}
								if (this.allModsBonuses[modId][7] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][7] + " to dodge";
								}
							}
							else if (language == "French")
							{
								if (this.allModsBonuses[modId][0] != 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][0] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][0] + " aux dégâts";
								}
								if (this.allModsBonuses[modId][1] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][1] + " à la précision";
								}
								if (this.allModsBonuses[modId][2] != 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][2] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][2] + " aux balles tirées";
								}
								if (this.allModsBonuses[modId][3] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][3] + " à la capacité en munitions";
								}
								if (this.allModsBonuses[modId][4] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n-" + this.allModsBonuses[modId][4] + " aux points d'action";
								}
								if (this.allModsBonuses[modId][5] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][5] + " à la santé";
								}
								if (this.allModsBonuses[modId][6] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][6] + " à la vitesse";
								}
								if (this.allModsBonuses[modId][7] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][7] + " to dodge";
								}
							}
							else if (language == "German")
							{
								if (this.allModsBonuses[modId][0] != 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][0] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][0] + " zu Schaden";
								}
								if (this.allModsBonuses[modId][1] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][1] + " auf Genauigkeit";
								}
								if (this.allModsBonuses[modId][2] != 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][2] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][2] + " auf abgefeuerte Kugeln";
								}
								if (this.allModsBonuses[modId][3] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][3] + " auf Munitionskapazität";
								}
								if (this.allModsBonuses[modId][4] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n-" + this.allModsBonuses[modId][4] + " auf Aktionspunkte";
								}
								if (this.allModsBonuses[modId][5] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][5] + " zur Gesundheit";
								}
								if (this.allModsBonuses[modId][6] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][6] + " zu beschleunigen";
								}
								if (this.allModsBonuses[modId][7] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][7] + " to dodge";
								}
							}
							else if (language == "Spanish")
							{
								if (this.allModsBonuses[modId][0] != 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][0] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][0] + " al daño";
								}
								if (this.allModsBonuses[modId][1] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][1] + " a precisión";
								}
								if (this.allModsBonuses[modId][2] != 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n" + ((this.allModsBonuses[modId][2] > 0) ? "+" : string.Empty) + this.allModsBonuses[modId][2] + " a las balas disparadas";
								}
								if (this.allModsBonuses[modId][3] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][3] + " a la capacidad de munición";
								}
								if (this.allModsBonuses[modId][4] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n-" + this.allModsBonuses[modId][4] + " a los puntos de acción para disparar";
								}
								if (this.allModsBonuses[modId][5] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][5] + " a la salud";
								}
								if (this.allModsBonuses[modId][6] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][6] + " a la velocidad";
								}
								if (this.allModsBonuses[modId][7] > 0)
								{
									UILabel bonusLabel = this.currentModsBonusesLabels[i];
									bonusLabel.text = bonusLabel.text + "\n+" + this.allModsBonuses[modId][7] + " para esquivar";
								}
							}
						}
					}
					else
					{
						this.currentModsIcons[i].enabled = false;
					}
				}
				break;
			}
		}
		else
		{
			// Armor shows only slot 0. The other labels are blanked so text from a previously
			// selected weapon does not linger.
			this.currentModsButtons[0].SetActive(true);
			this.currentModsButtons[1].SetActive(false);
			this.currentModsButtons[2].SetActive(false);
			this.currentModsButtons[3].SetActive(false);
			// This title stays visible if the armor has no mod or a mod id outside 15 to 18.
			this.currentModsBonusesLabels[0].text = "Modification";
			this.currentModsBonusesLabels[1].text = string.Empty;
			this.currentModsBonusesLabels[2].text = string.Empty;
			this.currentModsBonusesLabels[3].text = string.Empty;
			// -1 stands for no armor mod. It stays -1 when the mods string is empty.
			int armorMod = -1;
			if (this.weapons[this.chosen].isInv)
			{
				// An armor mods string holds one whole mod id, not a per-slot list, so it is
				// converted directly. Text that is not a number would make Convert.ToInt32 throw.
				if (GameManager.instance.inventory[this.weapons[this.chosen].id].mods != string.Empty)
				{
					armorMod = Convert.ToInt32(GameManager.instance.inventory[this.weapons[this.chosen].id].mods);
				}
			}
			else if (GameManager.instance.squad[this.weapons[this.chosen].id].armorItem.mods != string.Empty)
			{
				armorMod = Convert.ToInt32(GameManager.instance.squad[this.weapons[this.chosen].id].armorItem.mods);
			}
			// A non-negative id shows that mod's icon. The id also picks one of four fixed
			// descriptions, which replace the title.
			if (armorMod >= 0)
			{
				this.currentModsIcons[0].enabled = true;
				this.currentModsIcons[0].spriteName = this.allModsIcons[armorMod];
				// Only ids 15 to 18 have a description; any other id keeps the "Modification"
				// title.
				switch (armorMod)
				{
				case 15:
					this.currentModsBonusesLabels[0].text = "\n+ Health regeneration";
					break;
				case 17:
					this.currentModsBonusesLabels[0].text = "\n+ 3 to armor";
					break;
				case 18:
					this.currentModsBonusesLabels[0].text = "\n+ 50% energy regeneration";
					break;
				case 16:
					this.currentModsBonusesLabels[0].text = "\n+ psionic immunity";
					break;
				}
			}
			else
			{
				this.currentModsIcons[0].enabled = false;
			}
		}
	}

	/// <summary>
	/// Fills the name and stat labels for the selected item. Each weapon stat is the base value
	/// plus the summed bonus from its installed mods, except action points, which subtract their
	/// bonus. Squad items append the owner's name in parentheses. Armor shows only its name and
	/// blanks the stat labels.
	/// </summary>
	public void RefreshStats()
	{
		// Weapons from the inventory read base stats from shared weapon data by `dataId`. Squad
		// weapons read the fields on their own weapon object.
		if (!this.weapons[this.chosen].isArmor)
		{
			if (this.weapons[this.chosen].isInv)
			{
				this.weaponName.text = Character.weaponsData[GameManager.instance.inventory[this.weapons[this.chosen].id].dataId].name;
				// Sums the bonuses of every installed mod into one array of eight values, which
				// the next lines add to the base stats.
				int[] modsBonuses = this.GetModsBonuses(GameManager.instance.ModsFromString(GameManager.instance.inventory[this.weapons[this.chosen].id].mods));
				// Damage is the base plus bonus column 0. For example, mods with damage bonuses 2
				// and 1 on a base of 10 show "13".
				this.damageLabel.text = (Character.weaponsData[GameManager.instance.inventory[this.weapons[this.chosen].id].dataId].basicDamage + modsBonuses[0]).ToString();
				// The accuracy coefficient is shown as a percentage before the column 1 bonus is
				// added. For example, 0.5 with a +5 bonus shows "55%".
				this.accuracyLabel.text = Character.weaponsData[GameManager.instance.inventory[this.weapons[this.chosen].id].dataId].basicAccuracyKoefficent * 100f + (float)modsBonuses[1] + "%";
				this.bulletsLabel.text = (Character.weaponsData[GameManager.instance.inventory[this.weapons[this.chosen].id].dataId].projectilesAmount + modsBonuses[2]).ToString();
				this.ammoLabel.text = (Character.weaponsData[GameManager.instance.inventory[this.weapons[this.chosen].id].dataId].maxAmmo + modsBonuses[3]).ToString();
				// Column 4 is subtracted, so a bonus of 1 on a base cost of 3 shows 2.
				this.turnsLabel.text = (Character.weaponsData[GameManager.instance.inventory[this.weapons[this.chosen].id].dataId].turnsNeed - modsBonuses[4]).ToString();
			}
			else if (this.weapons[this.chosen].isMain)
			{
				// Squad weapons show the character's name in parentheses after the weapon name, so
				// two members with the same weapon can be told apart.
				this.weaponName.text = GameManager.instance.squad[this.weapons[this.chosen].id].weaponMain.name + " (" + GameManager.instance.squad[this.weapons[this.chosen].id].name + ")";
				int[] modsBonuses = this.GetModsBonuses(GameManager.instance.ModsFromString(GameManager.instance.squad[this.weapons[this.chosen].id].weaponMain.mods));
				this.damageLabel.text = (GameManager.instance.squad[this.weapons[this.chosen].id].weaponMain.basicDamage + modsBonuses[0]).ToString();
				this.accuracyLabel.text = GameManager.instance.squad[this.weapons[this.chosen].id].weaponMain.basicAccuracyKoefficent * 100f + (float)modsBonuses[1] + "%";
				this.bulletsLabel.text = (GameManager.instance.squad[this.weapons[this.chosen].id].weaponMain.projectilesAmount + modsBonuses[2]).ToString();
				this.ammoLabel.text = (GameManager.instance.squad[this.weapons[this.chosen].id].weaponMain.maxAmmo + modsBonuses[3]).ToString();
				this.turnsLabel.text = (GameManager.instance.squad[this.weapons[this.chosen].id].weaponMain.turnsNeed - modsBonuses[4]).ToString();
			}
			else
			{
				this.weaponName.text = GameManager.instance.squad[this.weapons[this.chosen].id].weaponSecondary.name + " (" + GameManager.instance.squad[this.weapons[this.chosen].id].name + ")";
				int[] modsBonuses = this.GetModsBonuses(GameManager.instance.ModsFromString(GameManager.instance.squad[this.weapons[this.chosen].id].weaponSecondary.mods));
				this.damageLabel.text = (GameManager.instance.squad[this.weapons[this.chosen].id].weaponSecondary.basicDamage + modsBonuses[0]).ToString();
				this.accuracyLabel.text = GameManager.instance.squad[this.weapons[this.chosen].id].weaponSecondary.basicAccuracyKoefficent * 100f + (float)modsBonuses[1] + "%";
				this.bulletsLabel.text = (GameManager.instance.squad[this.weapons[this.chosen].id].weaponSecondary.projectilesAmount + modsBonuses[2]).ToString();
				this.ammoLabel.text = (GameManager.instance.squad[this.weapons[this.chosen].id].weaponSecondary.maxAmmo + modsBonuses[3]).ToString();
				this.turnsLabel.text = (GameManager.instance.squad[this.weapons[this.chosen].id].weaponSecondary.turnsNeed - modsBonuses[4]).ToString();
			}
		}
		else if (this.weapons[this.chosen].isInv)
		{
			// Inventory armor looks up its name in armor data rather than weapon data. It shows no
			// stats, so the five stat labels are blanked.
			this.weaponName.text = Character.armorData[GameManager.instance.inventory[this.weapons[this.chosen].id].dataId].name;
			this.damageLabel.text = string.Empty;
			this.accuracyLabel.text = string.Empty;
			this.bulletsLabel.text = string.Empty;
			this.ammoLabel.text = string.Empty;
			this.turnsLabel.text = string.Empty;
		}
		else
		{
			this.weaponName.text = GameManager.instance.squad[this.weapons[this.chosen].id].armorItem.name + " (" + GameManager.instance.squad[this.weapons[this.chosen].id].name + ")";
			this.damageLabel.text = string.Empty;
			this.accuracyLabel.text = string.Empty;
			this.bulletsLabel.text = string.Empty;
			this.ammoLabel.text = string.Empty;
			this.turnsLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// Adds up the eight bonus columns of every installed mod. Negative entries are skipped. The
	/// result always has eight entries, all zero when nothing is installed. For example, mods {0,
	/// 2, 4, -1} sum to {3, 5, 1, 2, 0, 0, 0, 0}.
	/// </summary>
	public int[] GetModsBonuses(int[] mods)
	{
		// The length of 8 matches the eight bonus columns read by RefreshStats and by the bonus
		// text.
		int[] bonuses = new int[8];
		for (int i = 0; i < mods.Length; i++)
		{
			// Empty slots are stored as negative ids and must be skipped, because a negative index
			// into the bonus table would throw.
			if (mods[i] >= 0)
			{
				for (int j = 0; j < bonuses.Length; j++)
				{
					// Each mod id must be a valid row of `allModsBonuses` with at least eight
					// columns; the sum walks the row column by column.
					bonuses[j] += this.allModsBonuses[mods[i]][j];
				}
			}
		}
		return bonuses;
	}

	/// <summary>
	/// Returns the mod ids offered for one slot of a weapon with the given data id. An empty array
	/// means the slot takes nothing. Slots other than 0 to 3, and weapon ids not listed under slots
	/// 2 and 3, fall through to the empty result at the end.
	/// </summary>
	public int[] GetPossibleModsForThisWeaponSlot(int weapon, int slot)
	{
		// This empty array is what the cases that break, and any unmatched slot, end up returning.
		int[] result = new int[0];
		switch (slot)
		{
		// Slot 0 offers the two blade mods for ids 13 and 26. Every other weapon gets a single
		// choice.
		case 0:
			switch (weapon)
			{
			case 13:
			case 26:
				return new int[]
				{
					10,
					11
				};
			default:
				// A new one-element int array holds 0, so every other weapon is offered only mod 0
				// in slot 0.
				return new int[1];
			}
		// Slot 1 offers mods 12 to 14 for ids 13 and 26, and mods 1 and 2 for every other weapon.
		case 1:
			switch (weapon)
			{
			case 13:
			case 26:
				return new int[]
				{
					12,
					13,
					14
				};
			default:
				return new int[]
				{
					1,
					2
				};
			}
		// Slot 2 offers a different set of mods per group of weapon ids. For example, id 22 gets
		// {3, 4, 6} and id 3 gets {3, 4, 5, 6}.
		case 2:
			switch (weapon)
			{
			case 0:
			case 1:
			case 2:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
				return new int[]
				{
					3,
					6
				};
			case 3:
			case 4:
			case 12:
			case 14:
			case 23:
				return new int[]
				{
					3,
					4,
					5,
					6
				};
			case 13:
			case 26:
				return new int[0];
			case 22:
				return new int[]
				{
					3,
					4,
					6
				};
			}
			// Ids not listed for slot 2 leave the inner switch here and return the empty result.
			break;
		// Slot 3 is either empty or offers mods 7 to 9. The ids that get those mods match the
		// four-slot group in RefreshCurrentMods.
		case 3:
			switch (weapon)
			{
			case 0:
			case 1:
			case 2:
			case 7:
			case 8:
			case 9:
			case 10:
			case 13:
			case 19:
			case 20:
			case 26:
				return new int[0];
			case 3:
			case 4:
			case 5:
			case 6:
			case 11:
			case 12:
			case 16:
			case 18:
			case 23:
				return new int[]
				{
					7,
					8,
					9
				};
			}
			// Ids not listed for slot 3 leave here as well and get no mods.
			break;
		}
		// Also returned for any slot outside 0 to 3.
		return result;
	}

	/// <summary>
	/// Handles a click on a slot button. It remembers the slot for OnInstallMod and opens the mod
	/// list. The list is rebuilt with one button per mod that fits, showing icon, name, energy and
	/// money prices and a bonus summary. Weapons get their mods from
	/// GetPossibleModsForThisWeaponSlot; armor is always offered ids 15 to 18.
	/// </summary>
	public void OnCurrentModClick(GameObject go)
	{
		// With no item buttons there is no valid `chosen`, so the click is ignored before anything
		// reads `weapons[chosen]`.
		if (this.createdInvWeapons.Count == 0)
		{
			return;
		}
		// The clicked slot button's name must be its slot number, 0 to 3. The same number is the
		// index used in the parsed mods array.
		int slot = Convert.ToInt32(go.name);
		// Kept in a field because the later install click arrives on a different button and needs
		// to know which slot to fill.
		this.chosenSlot = slot;
		this.availableModsPanel.SetActive(true);
		// The mod buttons from the previous opening are destroyed before new ones are made, so
		// lists from two slots never overlap.
		for (int i = 0; i < this.createdAvButtons.Count; i++)
		{
			UnityEngine.Object.Destroy(this.createdAvButtons[i]);
		}
		this.createdAvButtons.Clear();
		int itemId = 0;
		// The item id must be a data id here, because GetPossibleModsForThisWeaponSlot switches on
		// weapon data ids.
		if (!this.weapons[this.chosen].isArmor)
		{
			if (this.weapons[this.chosen].isInv)
			{
				itemId = GameManager.instance.inventory[this.weapons[this.chosen].id].dataId;
			}
			else if (this.weapons[this.chosen].isMain)
			{
				itemId = GameManager.instance.squad[this.weapons[this.chosen].id].weaponMain.id;
			}
			else
			{
				itemId = GameManager.instance.squad[this.weapons[this.chosen].id].weaponSecondary.id;
			}
			// An empty result leaves the panel open with no buttons.
			int[] possibleModsForThisWeaponSlot = this.GetPossibleModsForThisWeaponSlot(itemId, slot);
			for (int j = 0; j < possibleModsForThisWeaponSlot.Length; j++)
			{
				GameObject modButton = NGUITools.AddChild(this.avParent, this.avPrefab);
				modButton.SetActive(true);
				this.createdAvButtons.Add(modButton);
				// The button name holds the mod id. OnInstallMod parses it back to know what to
				// install and what to charge.
				modButton.name = possibleModsForThisWeaponSlot[j].ToString();
				// Buttons stack downward from y = 160 in 135 unit steps. The first four sit at
				// 160, 25, -110 and -245.
				modButton.transform.localPosition = new Vector3(85f, 160f - 135f * (float)j, 0f);
				modButton.transform.Find("icon").GetComponent<UISprite>().spriteName = this.allModsIcons[possibleModsForThisWeaponSlot[j]];
				modButton.transform.Find("name").GetComponent<UILabel>().text = this.allModsNames[possibleModsForThisWeaponSlot[j]];
				modButton.transform.Find("enRequire").GetComponent<UILabel>().text = this.energiesPrices[possibleModsForThisWeaponSlot[j]].ToString();
				modButton.transform.Find("crRequire").GetComponent<UILabel>().text = this.moneyPrices[possibleModsForThisWeaponSlot[j]].ToString();
				// Scaled to 70 percent to fit the panel.
				modButton.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
				// This is the bonus row of one mod, not a sum. The summary describes what this
				// single mod adds.
				int[] bonuses = this.allModsBonuses[possibleModsForThisWeaponSlot[j]];
				// Lines are joined with nothing between them, and the finished text is written to
				// the button's description label after the language branches.
				string text = string.Empty;
				string language = Localization.language;
				if (language != null)
				{
					if (language == "English")
					{
						// The sign rules match RefreshCurrentMods: columns 0 and 2 may be negative
						// and get "+" only when positive. The other columns are shown only when
						// positive.
						if (bonuses[0] != 0)
						{
							string previousText = text;
							text = string.Concat(new object[]
							{
								previousText,
								string.Empty,
								(bonuses[0] > 0) ? "+" : string.Empty,
								bonuses[0],
								" to damage"
							});
						}
						// Columns 1, 3, 5, 6 and 7 are shown only when above zero.
						if (bonuses[1] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[1] + " to accuracy";
						}
						if (bonuses[2] != 0)
						{
							string previousText = text;
							text = string.Concat(new object[]
							{
								previousText,
								string.Empty,
								(bonuses[2] > 0) ? "+" : string.Empty,
								bonuses[2],
								" to bullets fired"
							});
						}
						if (bonuses[3] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[3] + " to ammo capacity";
						}
						// Column 4 is shown with a "-" because RefreshStats subtracts it from the
						// action cost.
						if (bonuses[4] > 0)
						{
							string previousText = text;
							text = previousText + "-" + bonuses[4] + " to action points to fire";
						}
						if (bonuses[5] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[5] + " to health";
						}
						if (bonuses[6] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[6] + " to speed";
						}
						if (bonuses[7] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[7] + " to dodge";
						}
					}
					else if (language == "Russian")
					{
						if (bonuses[0] != 0)
						{
							string previousText = text;
							text = string.Concat(new object[]
							{
								previousText,
								string.Empty,
								(bonuses[0] > 0) ? "+" : string.Empty,
								bonuses[0],
								" к урону"
							});
						}
						if (bonuses[1] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[1] + " к точности";
						}
						if (bonuses[2] != 0)
						{
							string previousText = text;
							text = string.Concat(new object[]
							{
								previousText,
								string.Empty,
								(bonuses[2] > 0) ? "+" : string.Empty,
								bonuses[2],
								" к количеству пуль"
							});
						}
						if (bonuses[3] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[3] + " к патронам";
						}
						if (bonuses[4] > 0)
						{
							string previousText = text;
							text = previousText + "-" + bonuses[4] + " к очкам действия для стрельбы";
						}
						if (bonuses[5] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[5] + " к здоровью";
						}
						if (bonuses[6] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[6] + " к скорости";
						}
						if (bonuses[7] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[7] + " к уклонению";
						}
					}
					else if (language == "Chinese")
					{
						if (bonuses[0] != 0)
						{
							string previousText = text;
							text = string.Concat(new object[]
							{
								previousText,
								string.Empty,
								(bonuses[0] > 0) ? "+" : string.Empty,
								bonuses[0],
								" 傷害"
							});
						}
						if (bonuses[1] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[1] + " 到準確度";
						}
						if (bonuses[2] != 0)
						{
							string previousText = text;
							text = string.Concat(new object[]
							{
								previousText,
								string.Empty,
								(bonuses[2] > 0) ? "+" : string.Empty,
								bonuses[2],
								" 發射子彈"
							});
						}
						if (bonuses[3] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[3] + " 彈藥容量";
						}
						if (bonuses[4] > 0)
						{
							string previousText = text;
							text = previousText + "-" + bonuses[4] + " 到行動點";
						}
						if (bonuses[5] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[5] + " 健康";
						}
						if (bonuses[6] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[6] + " 到速度";
						}
						if (bonuses[7] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[7] + " to dodge";
						}
					}
					else if (language == "French")
					{
						if (bonuses[0] != 0)
						{
							string previousText = text;
							text = string.Concat(new object[]
							{
								previousText,
								string.Empty,
								(bonuses[0] > 0) ? "+" : string.Empty,
								bonuses[0],
								" aux dégâts"
							});
						}
						if (bonuses[1] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[1] + " à la précision";
						}
						if (bonuses[2] != 0)
						{
							string previousText = text;
							text = string.Concat(new object[]
							{
								previousText,
								string.Empty,
								(bonuses[2] > 0) ? "+" : string.Empty,
								bonuses[2],
								" aux balles tirées"
							});
						}
						if (bonuses[3] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[3] + " à la capacité en munitions";
						}
						if (bonuses[4] > 0)
						{
							string previousText = text;
							text = previousText + "-" + bonuses[4] + " aux points d'action";
						}
						if (bonuses[5] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[5] + " à la santé";
						}
						if (bonuses[6] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[6] + " à la vitesse";
						}
						if (bonuses[7] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[7] + " to dodge";
						}
					}
					else if (language == "German")
					{
						if (bonuses[0] != 0)
						{
							string previousText = text;
							text = string.Concat(new object[]
							{
								previousText,
								string.Empty,
								(bonuses[0] > 0) ? "+" : string.Empty,
								bonuses[0],
								" zu Schaden"
							});
						}
						if (bonuses[1] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[1] + " auf Genauigkeit";
						}
						if (bonuses[2] != 0)
						{
							string previousText = text;
							text = string.Concat(new object[]
							{
								previousText,
								string.Empty,
								(bonuses[2] > 0) ? "+" : string.Empty,
								bonuses[2],
								" auf abgefeuerte Kugeln"
							});
						}
						if (bonuses[3] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[3] + " auf Munitionskapazität";
						}
						if (bonuses[4] > 0)
						{
							string previousText = text;
							text = previousText + "-" + bonuses[4] + " auf Aktionspunkte";
						}
						if (bonuses[5] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[5] + " zur Gesundheit";
						}
						if (bonuses[6] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[6] + " zu beschleunigen";
						}
						if (bonuses[7] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[7] + " to dodge";
						}
					}
					else if (language == "Spanish")
					{
						if (bonuses[0] != 0)
						{
							string previousText = text;
							text = string.Concat(new object[]
							{
								previousText,
								string.Empty,
								(bonuses[0] > 0) ? "+" : string.Empty,
								bonuses[0],
								" al daño"
							});
						}
						if (bonuses[1] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[1] + " a precisión";
						}
						if (bonuses[2] != 0)
						{
							string previousText = text;
							text = string.Concat(new object[]
							{
								previousText,
								string.Empty,
								(bonuses[2] > 0) ? "+" : string.Empty,
								bonuses[2],
								" a las balas disparadas"
							});
						}
						if (bonuses[3] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[3] + " a la capacidad de munición";
						}
						if (bonuses[4] > 0)
						{
							string previousText = text;
							text = previousText + "-" + bonuses[4] + " a los puntos de acción para disparar";
						}
						if (bonuses[5] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[5] + " a la salud";
						}
						if (bonuses[6] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[6] + " a la velocidad";
						}
						if (bonuses[7] > 0)
						{
							string previousText = text;
							text = previousText + "+" + bonuses[7] + " para esquivar";
						}
					}
				}
				// With a language other than the six listed, or a null one, the text stays empty
				// and the description is blank.
				modButton.transform.Find("description").GetComponent<UILabel>().text = text;
			}
		}
		else
		{
			// This armor id is only assigned here; the armor mod list below does not depend on it.
			if (this.weapons[this.chosen].isInv)
			{
				itemId = GameManager.instance.inventory[this.weapons[this.chosen].id].dataId;
			}
			else
			{
				itemId = GameManager.instance.squad[this.weapons[this.chosen].id].armorItem.id;
			}
			// Armor always gets the same four mods, whichever piece is selected and whichever slot
			// was clicked.
			int[] armorMods = new int[]
			{
				15,
				16,
				17,
				18
			};
			for (int j = 0; j < armorMods.Length; j++)
			{
				GameObject armorModButton = NGUITools.AddChild(this.avParent, this.avPrefab);
				armorModButton.SetActive(true);
				this.createdAvButtons.Add(armorModButton);
				armorModButton.name = armorMods[j].ToString();
				armorModButton.transform.localPosition = new Vector3(85f, 160f - 135f * (float)j, 0f);
				armorModButton.transform.Find("icon").GetComponent<UISprite>().spriteName = this.allModsIcons[armorMods[j]];
				armorModButton.transform.Find("name").GetComponent<UILabel>().text = this.allModsNames[armorMods[j]];
				armorModButton.transform.Find("enRequire").GetComponent<UILabel>().text = this.energiesPrices[armorMods[j]].ToString();
				armorModButton.transform.Find("crRequire").GetComponent<UILabel>().text = this.moneyPrices[armorMods[j]].ToString();
				armorModButton.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
				string description = string.Empty;
				// Each armor mod has a fixed English description chosen by its id.
				switch (armorMods[j])
				{
				case 15:
					description = "\n+ Health regen";
					break;
				case 17:
					description = "\n+ 3 to armor";
					break;
				case 18:
					description = "\n+ 30% energy regeneration";
					break;
				case 16:
					description = "\n+ psionic immunity";
					break;
				}
				armorModButton.transform.Find("description").GetComponent<UILabel>().text = description;
			}
		}
	}

	/// <summary>
	/// Only hides the mod list. The buttons stay until the next slot click destroys them.
	/// </summary>
	public void CLoseAvailable()
	{
		this.availableModsPanel.SetActive(false);
	}

	/// <summary>
	/// Installs the mod whose id is the clicked button's name into the selected item. It does
	/// nothing if the player lacks energy or money. Otherwise it charges both prices and updates
	/// both sets of currency labels. It then writes the mod into the item and redraws the slot
	/// panel, the stats and the model before playing a sound.
	/// </summary>
	public void OnInstallMod(GameObject go)
	{
		// The id written as the button name by OnCurrentModClick. It indexes both price tables.
		int modId = Convert.ToInt32(go.name);
		// Both prices are checked before anything changes, so a failed check leaves money, energy
		// and the item untouched. An equal amount is enough to pay.
		if (GameManager.instance.currentEnergy < this.energiesPrices[modId])
		{
			return;
		}
		if (GameManager.instance.currentMoney < this.moneyPrices[modId])
		{
			return;
		}
		// The list is closed only after the checks pass, so it stays open when the player cannot
		// pay.
		this.availableModsPanel.SetActive(false);
		// For example, a mod priced 6 energy and 9 money takes 20 energy and 30 money down to 14
		// and 21.
		GameManager.instance.currentEnergy -= this.energiesPrices[modId];
		GameManager.instance.currentMoney -= this.moneyPrices[modId];
		this.currentEnergyLabel.text = GameManager.instance.currentEnergy.ToString();
		this.currentMoneyLabel.text = GameManager.instance.currentMoney.ToString();
		// Also updates the main game labels, with energy shown against its maximum, so they match
		// the new totals after the screen closes.
		GameManager.instance.energyLabel.text = GameManager.instance.currentEnergy.ToString() + "/" + GameManager.instance.GetMaxEnergy();
		GameManager.instance.creditsLabel.text = GameManager.instance.currentMoney.ToString();
		// Weapons store mods per slot through GameManager.InsertMods at `chosenSlot`. Armor stores
		// just one mod id, which replaces any earlier one.
		if (!this.weapons[this.chosen].isArmor)
		{
			if (this.weapons[this.chosen].isInv)
			{
				// The item is copied out of the list, changed and written back through the
				// indexer. This keeps the change in the list even if InventoryItem is a value
				// type.
				GameManager.InventoryItem inventoryItem = GameManager.instance.inventory[this.weapons[this.chosen].id];
				inventoryItem.mods = GameManager.instance.InsertMods(GameManager.instance.inventory[this.weapons[this.chosen].id].mods, modId, this.chosenSlot);
				GameManager.instance.inventory[this.weapons[this.chosen].id] = inventoryItem;
			}
			else if (this.weapons[this.chosen].isMain)
			{
				// Squad weapons are changed in place on the member's weapon object, which is the
				// same object RefreshStats and RefreshModel read.
				GameManager.instance.squad[this.weapons[this.chosen].id].weaponMain.mods = GameManager.instance.InsertMods(GameManager.instance.squad[this.weapons[this.chosen].id].weaponMain.mods, modId, this.chosenSlot);
			}
			else
			{
				GameManager.instance.squad[this.weapons[this.chosen].id].weaponSecondary.mods = GameManager.instance.InsertMods(GameManager.instance.squad[this.weapons[this.chosen].id].weaponSecondary.mods, modId, this.chosenSlot);
			}
		}
		else if (this.weapons[this.chosen].isInv)
		{
			// Inventory armor takes the mod id as its whole mods string. This is the single-number
			// form that RefreshCurrentMods converts back.
			GameManager.InventoryItem inventoryItem = GameManager.instance.inventory[this.weapons[this.chosen].id];
			inventoryItem.mods = modId.ToString();
			GameManager.instance.inventory[this.weapons[this.chosen].id] = inventoryItem;
		}
		else
		{
			// Equipped armor stores the mod the same way, as a single id string.
			GameManager.instance.squad[this.weapons[this.chosen].id].armorItem.mods = modId.ToString();
		}
		// All three views read the mods string that was just written, so they must run after the
		// write to show the new mod.
		this.RefreshCurrentMods();
		this.RefreshStats();
		this.RefreshModel();
		// Plays interface sound 14 through the AudioSource on the game camera.
		GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.interfaceSounds[14]);
	}

	/// <summary>
	/// Set in Start so the rest of the program can reach this screen.
	/// </summary>
	public static WeaponsModManager instance;

	/// <summary>
	/// The transform that Update turns on drags. It is reset to identity on open and on each item
	/// change.
	/// </summary>
	public Transform rotateTransform;

	/// <summary>
	/// The pointer position from the previous frame, used by Update to measure drag movement.
	/// </summary>
	private Vector3 lastMousePos;

	/// <summary>
	/// True between OpenModStation and CloseModStation. Update rotates the model only while it is
	/// set.
	/// </summary>
	private bool inMod;

	public UILabel currentMoneyLabel;

	public UILabel currentEnergyLabel;

	/// <summary>
	/// Weapon models indexed by the weapon's model number. RefreshModel keeps only the matching one
	/// active.
	/// </summary>
	public GameObject[] models;

	/// <summary>
	/// One entry per model, in the same order as `models`. Each entry's attachments are indexed by
	/// mod id.
	/// </summary>
	public WeaponsModManager.AttachmentModels[] attachmentModels;

	public GameObject invWeaponsParent;

	public GameObject invWeaponPrefab;

	public GameObject availableModsPanel;

	/// <summary>
	/// The four slot buttons. Each one's name must be its slot number, because OnCurrentModClick
	/// parses it.
	/// </summary>
	public GameObject[] currentModsButtons;

	/// <summary>
	/// One label per slot, holding the slot title followed by the installed mod's bonus lines.
	/// </summary>
	public UILabel[] currentModsBonusesLabels;

	/// <summary>
	/// One icon per slot, hidden when the slot is empty.
	/// </summary>
	public UISprite[] currentModsIcons;

	public UILabel weaponName;

	public UILabel damageLabel;

	public UILabel bulletsLabel;

	public UILabel ammoLabel;

	public UILabel turnsLabel;

	public UILabel accuracyLabel;

	/// <summary>
	/// The slot chosen by the last OnCurrentModClick. OnInstallMod fills this slot on weapons.
	/// </summary>
	private int chosenSlot;

	/// <summary>
	/// Parent object under which the available mod buttons are created.
	/// </summary>
	public GameObject avParent;

	public GameObject avPrefab;

	/// <summary>
	/// One entry per item button, in button order. A button's name is its index here.
	/// </summary>
	public List<WeaponsModManager.WeaponSource> weapons = new List<WeaponsModManager.WeaponSource>();

	/// <summary>
	/// Item buttons created by RefreshCurrentWeapons, kept so they can be destroyed on the next
	/// rebuild and un-highlighted on a click.
	/// </summary>
	private List<GameObject> createdInvWeapons = new List<GameObject>();

	/// <summary>
	/// Index into `weapons` of the selected item, or -1 while none is selected.
	/// </summary>
	private int chosen = -1;

	/// <summary>
	/// Mod buttons created by OnCurrentModClick, destroyed each time the list is rebuilt.
	/// </summary>
	private List<GameObject> createdAvButtons = new List<GameObject>();

	/// <summary>
	/// Sprite names indexed by mod id. They are used both for slot icons and for the mod list.
	/// </summary>
	private string[] allModsIcons = new string[]
	{
		"Barrel",
		"Mag",
		"Mag",
		"Receiver2",
		"Receiver1",
		"Receiver2",
		"Receiver1",
		"Sight1",
		"Sight2",
		"Sight3",
		"Sharp1",
		"Sharp1",
		"Implant1",
		"Implant2",
		"Implant3",
		"Implant1",
		"Implant2",
		"Implant3",
		"Implant1",
		"Implant2",
		"Implant3"
	};

	/// <summary>
	/// Mod display names indexed by mod id, shown on each mod button in the list.
	/// </summary>
	private string[] allModsNames = new string[]
	{
		"Improved barrel",
		"Small ammo increase",
		"Huge ammo increase",
		"Efficient receiver",
		"Rapid receiver",
		"Light frame receiver",
		"Powerful receiver",
		"Standart sights",
		"Small scope",
		"Big scope",
		"Sharpening",
		"Enforced blade",
		"Health implant",
		"Speed implant",
		"Dodge implant",
		"Restoring Implant",
		"Psi-defense implant",
		"Armor fortitication",
		"Focus implant"
	};

	/// <summary>
	/// Bonus rows indexed by mod id. Each row's eight columns are, in order: damage, accuracy,
	/// bullets fired, ammo capacity, action point reduction, health, speed and dodge, matching the
	/// text and stat code above.
	/// </summary>
	private int[][] allModsBonuses = new int[][]
	{
		new int[]
		{
			2,
			5,
			0,
			0,
			0,
			0,
			0,
			0
		},
		new int[]
		{
			0,
			0,
			0,
			1,
			0,
			0,
			0,
			0
		},
		new int[]
		{
			0,
			0,
			0,
			2,
			0,
			0,
			0,
			0
		},
		new int[]
		{
			2,
			0,
			0,
			0,
			0,
			0,
			0,
			0
		},
		new int[]
		{
			1,
			0,
			1,
			0,
			0,
			0,
			0,
			0
		},
		new int[]
		{
			0,
			0,
			-1,
			0,
			1,
			0,
			0,
			0
		},
		new int[]
		{
			5,
			0,
			0,
			0,
			0,
			0,
			0,
			0
		},
		new int[]
		{
			0,
			3,
			0,
			0,
			0,
			0,
			0,
			0
		},
		new int[]
		{
			0,
			5,
			0,
			0,
			0,
			0,
			0,
			0
		},
		new int[]
		{
			0,
			10,
			0,
			0,
			0,
			0,
			0,
			0
		},
		new int[]
		{
			2,
			0,
			0,
			0,
			0,
			0,
			0,
			0
		},
		new int[]
		{
			5,
			0,
			0,
			0,
			0,
			0,
			0,
			0
		},
		new int[]
		{
			0,
			0,
			0,
			0,
			0,
			10,
			0,
			0
		},
		new int[]
		{
			0,
			0,
			0,
			0,
			0,
			0,
			1,
			0
		},
		new int[]
		{
			0,
			0,
			0,
			0,
			0,
			0,
			0,
			3
		}
	};

	/// <summary>
	/// Energy cost of each mod, by mod id. OnInstallMod checks it first and then deducts it.
	/// </summary>
	private int[] energiesPrices = new int[]
	{
		5,
		2,
		8,
		2,
		6,
		6,
		8,
		2,
		6,
		8,
		2,
		6,
		5,
		8,
		5,
		5,
		5,
		5,
		5
	};

	/// <summary>
	/// Money cost of each mod, by mod id. It is checked and deducted together with the energy cost.
	/// </summary>
	private int[] moneyPrices = new int[]
	{
		10,
		2,
		12,
		2,
		9,
		9,
		14,
		4,
		12,
		15,
		2,
		10,
		10,
		15,
		10,
		10,
		10,
		10,
		10
	};

	/// <summary>
	/// Marked serializable so Unity can store and edit the attachment arrays on this component.
	/// </summary>
	[Serializable]
	public struct AttachmentModels
	{
		/// <summary>
		/// Attachment objects for one model, at the position of the mod id they stand for.
		/// </summary>
		public GameObject[] attachments;
	}

	/// <summary>
	/// Says where an item lives, so the views can read and write it in the right place.
	/// </summary>
	public struct WeaponSource
	{
		/// <summary>
		/// True for an inventory item, where `id` indexes the inventory. False for a squad item,
		/// where `id` indexes the squad.
		/// </summary>
		public bool isInv;

		/// <summary>
		/// For squad weapons, picks the main weapon over the secondary. It is left false for
		/// inventory entries, where it is never read.
		/// </summary>
		public bool isMain;

		/// <summary>
		/// True for armor. Armor has no model and no stats here, and takes a single mod.
		/// </summary>
		public bool isArmor;

		/// <summary>
		/// A list index into either the inventory or the squad, chosen by `isInv`. It is not a data
		/// id.
		/// </summary>
		public int id;
	}
}
