/*
 * Runs the soldier management screen: it moves the selection through squadOrReserve, deletes
 * soldiers after a confirmation dialog, spends and resets perk points, and moves gear between the
 * shared inventory list and the selected soldier's slots. Gear moves in two clicks. The first
 * click on a filled cell or slot stores where the gear came from in draggedFrom (0 inventory, 1
 * main weapon, 2 secondary weapon, 3 armor, 4 secondary equipment, 5 helmet) and its index in
 * draggedId. The second click reads those fields, performs the move and sets both back to -1. Most
 * handlers index squadOrReserve with chosenSoldier, so that index must stay inside the list. After
 * a change, the handlers redraw through RefreshCharacterWindow or RefreshInventory, and also
 * through a 15-row item list when the panels[3] view with the sell button is open.
 */
using System;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Selects the next soldier, wrapping from the last one back to the first, then redraws the
    /// character window and the squad panel for the new selection.
    /// </summary>
    public void NextSoldier()
    {
        // The index is incremented first and then wrapped by Mathf.Repeat. With four soldiers,
        // index 3 becomes 4 and wraps to 0.
        chosenSoldier = (int)Mathf.Repeat(++chosenSoldier, squadOrReserve.Count);
        RefreshCharacterWindow();
        RefreshSquadManagent();
    }

    /// <summary>
    /// Selects the previous soldier, wrapping from the first one to the last, then redraws the same
    /// two panels.
    /// </summary>
    public void PreviousSoldier()
    {
        // Decrementing from 0 gives -1, which Mathf.Repeat wraps to Count minus 1, so with four
        // soldiers it becomes 3.
        chosenSoldier = (int)Mathf.Repeat(--chosenSoldier, squadOrReserve.Count);
        RefreshCharacterWindow();
        RefreshSquadManagent();
    }

    /// <summary>
    /// Only opens the confirmation dialog. ConfirmDeletion does the removal, and CancelDeletion
    /// closes the dialog without changes.
    /// </summary>
    public void OnDeleteSoldierRequest()
    {
        confirmDialog.SetActive(true);
    }

    /// <summary>
    /// Closes the dialog and removes the selected soldier, but only while at least two soldiers
    /// remain, so this path never empties squadOrReserve. With a single soldier the dialog closes
    /// and nothing else changes.
    /// </summary>
    public void ConfirmDeletion()
    {
        confirmDialog.SetActive(false);
        if (squadOrReserve.Count > 1)
        {
            squadOrReserve.RemoveAt(chosenSoldier);
            // The selection returns to index 0 because the removed index may now lie past the end
            // of the shorter list. For example, removing the last of three soldiers would leave
            // index 2 out of range.
            chosenSoldier = 0;
            RefreshCharacterWindow();
            RefreshSquadManagent();
            // The game is saved only when a soldier was actually removed.
            SaveGame();
        }
    }

    public void CancelDeletion()
    {
        confirmDialog.SetActive(false);
    }

    /// <summary>
    /// Adds the perk whose id is the clicked object's name. That name must be an integer string,
    /// because Convert.ToInt32 throws on anything else. A perk the soldier already has is ignored.
    /// </summary>
    public void AddPerk(GameObject go)
    {
        int perkId = Convert.ToInt32(go.name);
        if (squadOrReserve[chosenSoldier].currentSkills.Contains(perkId))
        {
            return;
        }
        // Each level gives one perk point and each learned skill uses one. A level 3 soldier with
        // 2 skills has 1 free point and can learn another perk. At 0 or fewer free points the
        // click does nothing.
        int freePoints = squadOrReserve[chosenSoldier].level - squadOrReserve[chosenSoldier].currentSkills.Count;
        if (freePoints > 0)
        {
            squadOrReserve[chosenSoldier].currentSkills.Add(perkId);
            RefreshCharacterWindow();
            // The confirmation sound is interfaceSounds[0], played through the AudioSource on the
            // camera singleton. The flashing indicator is refreshed because this point may have
            // been the last unspent one in the roster.
            GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(interfaceSounds[0]);
            RefreshAbFlashing();
            RefreshSquadManagent();
        }
    }

    /// <summary>
    /// Clears every skill of the selected soldier for 5 credits, which turns all of the soldier's
    /// levels back into free points. With fewer than 5 credits nothing happens. The money and its
    /// label change before the skills are cleared.
    /// </summary>
    public void ClearPerks()
    {
        if (currentMoney >= 5)
        {
            currentMoney -= 5;
            creditsLabel.text = currentMoney.ToString();
            squadOrReserve[chosenSoldier].currentSkills.Clear();
            RefreshCharacterWindow();
            // The indicator is refreshed here because a soldier with any level above zero now has
            // unspent points.
            RefreshAbFlashing();
        }
    }

    /// <summary>
    /// Turns both indicators on when any soldier in squad or reserve has more levels than skills,
    /// and turns them off otherwise. It scans the squad and reserve lists directly, not
    /// squadOrReserve.
    /// </summary>
    public void RefreshAbFlashing()
    {
        bool flashing = false;

        for (int i = 0; i < squad.Count; i++)
        {
            int freePoints = squad[i].level - squad[i].currentSkills.Count;
            if (freePoints > 0)
            {
                flashing = true;
                // This break leaves only the squad loop. The reserve loop still runs, but it can
                // only set flashing to true again.
                break;
            }
        }

        for (int i = 0; i < reserve.Count; i++)
        {
            int freePoints = reserve[i].level - reserve[i].currentSkills.Count;
            if (freePoints > 0)
            {
                flashing = true;
                break;
            }
        }

        // The two indicator objects always receive the same state.
        abFlashing1.SetActive(flashing);
        abFlashing2.SetActive(flashing);
    }

    /// <summary>
    /// Redraws every inventory cell. Cells whose index is below inventory.Count show the item's
    /// icon, a tinted background and a tooltip, and the remaining cells are blanked. Each item's
    /// tooltip is written to all six language fields using the same GetTooltip or GetTooltipMod
    /// result.
    /// </summary>
    public void RefreshInventory()
    {
        for (int i = 0; i < inventoryIcons.Length; i++)
        {
            if (i < inventory.Count)
            {
                inventoryIcons[i].enabled = true;
                inventoryIcons[i].spriteName = inventory[i].Icon;
                // The background tint depends on the item type. A type not listed here leaves the
                // cell's previous tint and tooltip in place.
                switch (inventory[i].type)
                {
                    // Secondary equipment gets no tinted background.
                    case InvItemType.secondaryEquip:
                        inventoryColors[i].enabled = false;
                        inventoryTooltips[i].text = GetTooltip(InvItemType.secondaryEquip, inventory[i].dataId, inventory[i].isHelmet, inventory[i].mods);
                        inventoryTooltips[i].russianText = GetTooltip(InvItemType.secondaryEquip, inventory[i].dataId, inventory[i].isHelmet, inventory[i].mods);
                        inventoryTooltips[i].frText = GetTooltip(InvItemType.secondaryEquip, inventory[i].dataId, inventory[i].isHelmet, inventory[i].mods);
                        inventoryTooltips[i].geText = GetTooltip(InvItemType.secondaryEquip, inventory[i].dataId, inventory[i].isHelmet, inventory[i].mods);
                        inventoryTooltips[i].chineseText = GetTooltip(InvItemType.secondaryEquip, inventory[i].dataId, inventory[i].isHelmet, inventory[i].mods);
                        inventoryTooltips[i].spText = GetTooltip(InvItemType.secondaryEquip, inventory[i].dataId, inventory[i].isHelmet, inventory[i].mods);
                        break;
                    // Armor always gets the grey tint, and its tooltip also receives the armor
                    // archetype.
                    case InvItemType.armor:
                        inventoryColors[i].enabled = true;
                        inventoryColors[i].color = new Color(0.3f, 0.3f, 0.3f, 0.66f);
                        inventoryTooltips[i].text = GetTooltip(InvItemType.armor, inventory[i].dataId, inventory[i].isHelmet, inventory[i].mods, inventory[i].armorArchetype);
                        inventoryTooltips[i].russianText = GetTooltip(InvItemType.armor, inventory[i].dataId, inventory[i].isHelmet, inventory[i].mods, inventory[i].armorArchetype);
                        inventoryTooltips[i].frText = GetTooltip(InvItemType.armor, inventory[i].dataId, inventory[i].isHelmet, inventory[i].mods, inventory[i].armorArchetype);
                        inventoryTooltips[i].geText = GetTooltip(InvItemType.armor, inventory[i].dataId, inventory[i].isHelmet, inventory[i].mods, inventory[i].armorArchetype);
                        inventoryTooltips[i].chineseText = GetTooltip(InvItemType.armor, inventory[i].dataId, inventory[i].isHelmet, inventory[i].mods, inventory[i].armorArchetype);
                        inventoryTooltips[i].spText = GetTooltip(InvItemType.armor, inventory[i].dataId, inventory[i].isHelmet, inventory[i].mods, inventory[i].armorArchetype);
                        break;
                    case InvItemType.weapon:
                        inventoryColors[i].enabled = true;
                        // Weapon ids below weaponsData.Length are built-in weapons, tinted by
                        // quality: 0 grey, 1 green, 2 blue. A quality outside 0 to 2 keeps
                        // whatever tint the cell already had.
                        if (inventory[i].dataId < Character.weaponsData.Length)
                        {
                            switch (Character.weaponsData[inventory[i].dataId].quality)
                            {
                                case 0:
                                    inventoryColors[i].color = new Color(0.3f, 0.3f, 0.3f, 0.66f);
                                    break;
                                case 1:
                                    inventoryColors[i].color = new Color(0.3f, 1f, 0.3f, 0.66f);
                                    break;
                                case 2:
                                    inventoryColors[i].color = new Color(0.3f, 0.3f, 1f, 0.66f);
                                    break;
                            }
                            inventoryTooltips[i].text = GetTooltip(InvItemType.weapon, inventory[i].dataId, inventory[i].isHelmet, inventory[i].mods);
                            inventoryTooltips[i].russianText = GetTooltip(InvItemType.weapon, inventory[i].dataId, inventory[i].isHelmet, inventory[i].mods);
                            inventoryTooltips[i].frText = GetTooltip(InvItemType.weapon, inventory[i].dataId, inventory[i].isHelmet, inventory[i].mods);
                            inventoryTooltips[i].geText = GetTooltip(InvItemType.weapon, inventory[i].dataId, inventory[i].isHelmet, inventory[i].mods);
                            inventoryTooltips[i].chineseText = GetTooltip(InvItemType.weapon, inventory[i].dataId, inventory[i].isHelmet, inventory[i].mods);
                            inventoryTooltips[i].spText = GetTooltip(InvItemType.weapon, inventory[i].dataId, inventory[i].isHelmet, inventory[i].mods);
                        }
                        else
                        {
                            // Ids at or beyond weaponsData.Length are mod weapons. The index into
                            // mod modNumber's customWeapons is dataId minus weaponsData.Length, so
                            // with 40 built-in weapons a dataId of 42 reads customWeapons[2]. Mod
                            // weapons always get the grey tint.
                            inventoryColors[i].color = new Color(0.3f, 0.3f, 0.3f, 0.66f);
                            inventoryTooltips[i].text = GetTooltipMod(ModImplementationManager.instance.mods[inventory[i].modNumber].customWeapons[inventory[i].dataId - Character.weaponsData.Length]);
                            inventoryTooltips[i].russianText = GetTooltipMod(ModImplementationManager.instance.mods[inventory[i].modNumber].customWeapons[inventory[i].dataId - Character.weaponsData.Length]);
                            inventoryTooltips[i].frText = GetTooltipMod(ModImplementationManager.instance.mods[inventory[i].modNumber].customWeapons[inventory[i].dataId - Character.weaponsData.Length]);
                            inventoryTooltips[i].geText = GetTooltipMod(ModImplementationManager.instance.mods[inventory[i].modNumber].customWeapons[inventory[i].dataId - Character.weaponsData.Length]);
                            inventoryTooltips[i].chineseText = GetTooltipMod(ModImplementationManager.instance.mods[inventory[i].modNumber].customWeapons[inventory[i].dataId - Character.weaponsData.Length]);
                            inventoryTooltips[i].spText = GetTooltipMod(ModImplementationManager.instance.mods[inventory[i].modNumber].customWeapons[inventory[i].dataId - Character.weaponsData.Length]);
                        }
                        break;
                }
            }
            else
            {
                // Cells past the end of the inventory are hidden, and their tooltips are emptied
                // in every language so a removed item leaves no stale text.
                inventoryIcons[i].enabled = false;
                inventoryColors[i].enabled = false;
                inventoryTooltips[i].text = string.Empty;
                inventoryTooltips[i].russianText = string.Empty;
                inventoryTooltips[i].frText = string.Empty;
                inventoryTooltips[i].geText = string.Empty;
                inventoryTooltips[i].chineseText = string.Empty;
                inventoryTooltips[i].spText = string.Empty;
            }
        }
    }

    /// <summary>
    /// Handles a click on an inventory cell. With no drag in progress, clicking a filled cell picks
    /// up that item. During a drag, the cell is the drop target and the move depends on
    /// draggedFrom. Any drop ends the drag, even when nothing moves.
    /// </summary>
    public void OnInventoryItemClick(GameObject go)
    {        
        // The cell index comes from the clicked object's name, which must parse as an integer.
        int cell = Convert.ToInt32(go.name);
        if (isDragging)
        {            
            isDragging = false;
            // The drag sprite is parked at 1000,1000,1000 when a drag ends, as in every other drop
            // handler here.
            draggedTransform.localPosition = new Vector3(1000, 1000, 1000);
            switch (draggedFrom)
            {
                case 0:
                    // Dropping on a filled cell swaps the two items. Dropping on the cell the item
                    // came from leaves the order unchanged.
                    if (cell < inventory.Count)
                    {
                        InventoryItem swap = inventory[cell];
                        inventory[cell] = inventory[draggedId];
                        inventory[draggedId] = swap;
                        RefreshInventory();                        
                    }
                    else
                    {                        
                        // Dropping on an empty cell moves the item to the end. Add runs before
                        // RemoveAt so that draggedId still points at the original. With 5 items,
                        // moving item 1 appends a copy at index 5, and removing index 1 then
                        // leaves the item at index 4.
                        inventory.Add(inventory[draggedId]);
                        inventory.RemoveAt(draggedId);
                        RefreshInventory();
                    }
                    // When the panels[3] view with its sell button is open, its 15-row list is
                    // rebuilt from the first 15 inventory items with highlights cleared. Rows past
                    // the end of the inventory are hidden. The same block follows most gear
                    // changes below.
                    if (panels[3].activeSelf && sellButton.activeSelf)
                    {
                        for (int j = 0; j < 15; j++)
                        {
                            if (j < inventory.Count)
                            {
                                wItems[j].SetActive(true);
                                wItemsIcons[j].spriteName = inventory[j].Icon;
                                wItemsHighs[j].enabled = false;
                                wItemsNames[j].text = inventory[j].name;
                            }
                            else
                            {
                                wItems[j].SetActive(false);
                            }
                        }
                    }
                    break;
                case 1:
                    // Unequipped gear goes only into an inventory holding fewer than 18 items.
                    // When the inventory is full, the weapon stays equipped and the drag still
                    // ends.
                    if (inventory.Count < 18)
                    {
                        // A built-in weapon keeps modNumber 0. A mod weapon records the mod its
                        // soldier's class came from, so that RefreshInventory and the equip
                        // handlers can find it in that mod's customWeapons.
                        if (squadOrReserve[chosenSoldier].weaponMain.id < Character.weaponsData.Length)
                        {
                            inventory.Add(new InventoryItem { type = InvItemType.weapon, Icon = squadOrReserve[chosenSoldier].weaponMain.icon, dataId = squadOrReserve[chosenSoldier].weaponMain.id, mods = squadOrReserve[chosenSoldier].weaponMain.mods, modNumber = 0 });
                        }
                        else
                        {                            
                            inventory.Add(new InventoryItem { type = InvItemType.weapon, Icon = squadOrReserve[chosenSoldier].weaponMain.icon, dataId = squadOrReserve[chosenSoldier].weaponMain.id, mods = squadOrReserve[chosenSoldier].weaponMain.mods, modNumber = ClassModIndex(squadOrReserve[chosenSoldier]) });
                        }
                        // An id of -1 marks the slot as empty. The equip and drag-start handlers
                        // test for id >= 0.
                        squadOrReserve[chosenSoldier].weaponMain = new Weapon { id = -1 };
                        RefreshCharacterWindow();
                        if (panels[3].activeSelf && sellButton.activeSelf)
                        {
                            for (int j = 0; j < 15; j++)
                            {
                                if (j < inventory.Count)
                                {
                                    wItems[j].SetActive(true);
                                    wItemsIcons[j].spriteName = inventory[j].Icon;
                                    wItemsHighs[j].enabled = false;
                                    wItemsNames[j].text = inventory[j].name;
                                }
                                else
                                {
                                    wItems[j].SetActive(false);
                                }
                            }
                        }
                    }
                    break;
                case 2:
                    if (inventory.Count < 18)
                    {                        
                        // Uses the same rule as the main weapon: a mod weapon gets the class's mod
                        // index and a built-in weapon gets 0.
                        int modIndex = squadOrReserve[chosenSoldier].weaponSecondary.id >= Character.weaponsData.Length ? ClassModIndex(squadOrReserve[chosenSoldier]) : 0;
                        inventory.Add(new InventoryItem { type = InvItemType.weapon, Icon = squadOrReserve[chosenSoldier].weaponSecondary.icon, dataId = squadOrReserve[chosenSoldier].weaponSecondary.id, mods = squadOrReserve[chosenSoldier].weaponSecondary.mods, modNumber = modIndex });
                        squadOrReserve[chosenSoldier].weaponSecondary = new Weapon { id = -1 };
                        RefreshCharacterWindow();
                        if (panels[3].activeSelf && sellButton.activeSelf)
                        {
                            for (int j = 0; j < 15; j++)
                            {
                                if (j < inventory.Count)
                                {
                                    wItems[j].SetActive(true);
                                    wItemsIcons[j].spriteName = inventory[j].Icon;
                                    wItemsHighs[j].enabled = false;
                                    wItemsNames[j].text = inventory[j].name;
                                }
                                else
                                {
                                    wItems[j].SetActive(false);
                                }
                            }
                        }
                    }
                    break;
                case 3:
                    if (inventory.Count < 18)
                    {
                        // The inventory item keeps the armor's id, icon, helmet flag, mods and
                        // archetype, so OnArmorClick can rebuild the same piece later.
                        inventory.Add(new InventoryItem { type = InvItemType.armor, dataId = squadOrReserve[chosenSoldier].armorItem.id, Icon = squadOrReserve[chosenSoldier].armorItem.icon, isHelmet = squadOrReserve[chosenSoldier].armorItem.isHelmet, mods = squadOrReserve[chosenSoldier].armorItem.mods, armorArchetype = squadOrReserve[chosenSoldier].armorItem.archetype });
                        // Id -1 empties the armor slot, and OnArmorClick checks this before
                        // returning worn armor to the inventory.
                        squadOrReserve[chosenSoldier].armorItem = new Character.ArmorItem { id = -1 };
                        RefreshCharacterWindow();
                        if (panels[3].activeSelf && sellButton.activeSelf)
                        {
                            for (int j = 0; j < 15; j++)
                            {
                                if (j < inventory.Count)
                                {
                                    wItems[j].SetActive(true);
                                    wItemsIcons[j].spriteName = inventory[j].Icon;
                                    wItemsHighs[j].enabled = false;
                                    wItemsNames[j].text = inventory[j].name;
                                }
                                else
                                {
                                    wItems[j].SetActive(false);
                                }
                            }
                        }
                    }
                    break;
                case 4:
                    if (inventory.Count < 18)
                    {
                        // Here draggedId is the secondary equipment slot index set by
                        // OnEquipButtonClick. The Equipment value is stored as its integer in
                        // dataId, and its enum name is used as the icon sprite name.
                        inventory.Add(new InventoryItem { type = InvItemType.secondaryEquip, dataId = (int)squadOrReserve[chosenSoldier].secondaryEquipment[draggedId], Icon = (squadOrReserve[chosenSoldier].secondaryEquipment[draggedId]).ToString() });
                        // The slot is set to Equipment.Empty rather than removed, so the other
                        // slots keep their positions.
                        squadOrReserve[chosenSoldier].secondaryEquipment[draggedId] = Equipment.Empty;
                        RefreshCharacterWindow();
                        if (panels[3].activeSelf && sellButton.activeSelf)
                        {
                            for (int j = 0; j < 15; j++)
                            {
                                if (j < inventory.Count)
                                {
                                    wItems[j].SetActive(true);
                                    wItemsIcons[j].spriteName = inventory[j].Icon;
                                    wItemsHighs[j].enabled = false;
                                    wItemsNames[j].text = inventory[j].name;
                                }
                                else
                                {
                                    wItems[j].SetActive(false);
                                }
                            }
                        }
                    }
                    break;
                case 5:
                    if (inventory.Count < 18)
                    {
                        // The helmet becomes an armor-type item with isHelmet carried over, which
                        // OnHelmetClick checks when the helmet is equipped again.
                        inventory.Add(new InventoryItem { type = InvItemType.armor, dataId = squadOrReserve[chosenSoldier].helmetItem.id, Icon = squadOrReserve[chosenSoldier].helmetItem.icon, isHelmet = squadOrReserve[chosenSoldier].helmetItem.isHelmet, armorArchetype = squadOrReserve[chosenSoldier].helmetItem.archetype });
                        squadOrReserve[chosenSoldier].helmetItem = new Character.ArmorItem { id = -1 };
                        RefreshCharacterWindow();
                        if (panels[3].activeSelf && sellButton.activeSelf)
                        {
                            for (int j = 0; j < 15; j++)
                            {
                                if (j < inventory.Count)
                                {
                                    wItems[j].SetActive(true);
                                    wItemsIcons[j].spriteName = inventory[j].Icon;
                                    wItemsHighs[j].enabled = false;
                                    wItemsNames[j].text = inventory[j].name;
                                }
                                else
                                {
                                    wItems[j].SetActive(false);
                                }
                            }
                        }
                    }
                    break;
            }
            // Both drag fields return to -1 after every drop, whichever case ran.
            draggedId = -1;
            draggedFrom = -1;
        }
        else
        {
            // Only a filled cell can start a drag, and clicks on empty cells are ignored. The
            // cell's sprite is copied onto the drag sprite.
            if (cell < inventory.Count)
            {                
                isDragging = true;
                draggedTransform.gameObject.GetComponent<UISprite>().spriteName = inventory[cell].Icon;
                draggedId = cell;
                draggedFrom = 0;
            }
        }
    }

    /// <summary>
    /// Handles a click on a secondary equipment slot. It accepts secondary equipment dropped from
    /// the inventory or from another slot, and it starts a drag from a filled slot. Drops from the
    /// weapon, armor or helmet slots only end the drag.
    /// </summary>
    public void OnEquipButtonClick(GameObject go)
    {
        // The slot index comes from the clicked object's name, which must parse as an integer.
        int slot = Convert.ToInt32(go.name);
        if (isDragging)
        {
            isDragging = false;
            draggedTransform.localPosition = new Vector3(1000, 1000, 1000);
            switch (draggedFrom)
            {
                case 0:
                    // Only secondary equipment fits here, and the slot number must be inside the
                    // soldier's secondaryEquipment list. Otherwise the item stays in the
                    // inventory.
                    if (inventory[draggedId].type == InvItemType.secondaryEquip && slot < squadOrReserve[chosenSoldier].secondaryEquipment.Count)
                    {
                        // An occupied slot first sends its current piece to the end of the
                        // inventory. Appending before RemoveAt keeps draggedId pointing at the
                        // dropped item. The inventory ends with the same count it started with, so
                        // no size limit is checked.
                        if (squadOrReserve[chosenSoldier].secondaryEquipment[slot] != Equipment.Empty)
                        {
                            inventory.Add(new InventoryItem { type = InvItemType.secondaryEquip, dataId = (int)squadOrReserve[chosenSoldier].secondaryEquipment[slot], Icon = (squadOrReserve[chosenSoldier].secondaryEquipment[slot]).ToString() });
                        }
                        // The item's integer dataId is cast back to the Equipment enum.
                        squadOrReserve[chosenSoldier].secondaryEquipment[slot] = (Equipment)inventory[draggedId].dataId;
                        inventory.RemoveAt(draggedId);
                    }
                    RefreshCharacterWindow();
                    break;
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    // Dragging from one slot to another swaps their contents, so an empty slot and
                    // a filled slot trade places.
                    Equipment swap = squadOrReserve[chosenSoldier].secondaryEquipment[slot];
                    squadOrReserve[chosenSoldier].secondaryEquipment[slot] = squadOrReserve[chosenSoldier].secondaryEquipment[draggedId];
                    squadOrReserve[chosenSoldier].secondaryEquipment[draggedId] = swap;
                    RefreshCharacterWindow();
                    break;
                case 5:
                    break;
            }
            draggedId = -1;
            draggedFrom = -1;
        }
        else
        {
            // Empty slots and slot numbers beyond the list cannot start a drag.
            if (slot < squadOrReserve[chosenSoldier].secondaryEquipment.Count && squadOrReserve[chosenSoldier].secondaryEquipment[slot] != Equipment.Empty)
            {                
                isDragging = true;
                draggedTransform.gameObject.GetComponent<UISprite>().spriteName = (squadOrReserve[chosenSoldier].secondaryEquipment[slot]).ToString();
                draggedId = slot;
                draggedFrom = 4;
            }
        }
    }

    /// <summary>
    /// Handles the body armor slot. It equips non-helmet armor dropped from the inventory and
    /// otherwise starts a drag of the worn armor. Drops from any other source only end the drag.
    /// </summary>
    public void OnArmorClick()
    {
        if (isDragging)
        {
            isDragging = false;
            draggedTransform.localPosition = new Vector3(1000, 1000, 1000);
            switch (draggedFrom)
            {
                case 0:
                    // Helmets share the armor item type but are rejected here, and OnHelmetClick
                    // takes them instead.
                    if (inventory[draggedId].type == InvItemType.armor)
                    {
                        if (!inventory[draggedId].isHelmet)
                        {
                            // Worn armor, marked by id >= 0, goes to the end of the inventory
                            // before the new piece replaces it. Appending first keeps draggedId
                            // valid for the RemoveAt below.
                            if (squadOrReserve[chosenSoldier].armorItem.id >= 0)
                            {
                                inventory.Add(new InventoryItem { type = InvItemType.armor, dataId = squadOrReserve[chosenSoldier].armorItem.id, Icon = squadOrReserve[chosenSoldier].armorItem.icon, isHelmet = squadOrReserve[chosenSoldier].armorItem.isHelmet, mods = squadOrReserve[chosenSoldier].armorItem.mods, armorArchetype = squadOrReserve[chosenSoldier].armorItem.archetype });
                            }
                            // Character.GetArmor rebuilds the armor from the item's id, helmet
                            // flag and archetype, and the item's mods are then copied onto it.
                            squadOrReserve[chosenSoldier].armorItem = Character.GetArmor(inventory[draggedId].dataId, inventory[draggedId].isHelmet, inventory[draggedId].armorArchetype);
                            squadOrReserve[chosenSoldier].armorItem.mods = inventory[draggedId].mods;
                            inventory.RemoveAt(draggedId);
                            RefreshCharacterWindow();
                            // interfaceSounds[1] plays for armor and helmet changes.
                            GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(interfaceSounds[1]);
                            if (panels[3].activeSelf && sellButton.activeSelf)
                            {
                                for (int j = 0; j < 15; j++)
                                {
                                    if (j < inventory.Count)
                                    {
                                        wItems[j].SetActive(true);
                                        wItemsIcons[j].spriteName = inventory[j].Icon;
                                        wItemsHighs[j].enabled = false;
                                        wItemsNames[j].text = inventory[j].name;
                                    }
                                    else
                                    {
                                        wItems[j].SetActive(false);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }
            draggedId = -1;
            draggedFrom = -1;
        }
        else
        {
            if (squadOrReserve[chosenSoldier].armorItem.id >= 0)
            {                
                isDragging = true;
                draggedTransform.gameObject.GetComponent<UISprite>().spriteName = squadOrReserve[chosenSoldier].armorItem.icon;
                // An equipment slot holds a single piece, so draggedId is simply 0 and draggedFrom
                // 3 identifies the armor slot.
                draggedId = 0;
                draggedFrom = 3;
            }
        }
    }

    /// <summary>
    /// Handles the helmet slot the same way as the armor slot, but it accepts only armor items
    /// whose isHelmet is set, and a drag started here is tagged 5.
    /// </summary>
    public void OnHelmetClick()
    {
        if (isDragging)
        {
            isDragging = false;
            draggedTransform.localPosition = new Vector3(1000, 1000, 1000);
            switch (draggedFrom)
            {
                case 0:
                    if (inventory[draggedId].type == InvItemType.armor)
                    {
                        if (inventory[draggedId].isHelmet)
                        {
                            if (squadOrReserve[chosenSoldier].helmetItem.id >= 0)
                            {
                                inventory.Add(new InventoryItem { type = InvItemType.armor, dataId = squadOrReserve[chosenSoldier].helmetItem.id, Icon = squadOrReserve[chosenSoldier].helmetItem.icon, isHelmet = squadOrReserve[chosenSoldier].helmetItem.isHelmet });
                            }
                            // The helmet is rebuilt through Character.GetArmor from the item's id,
                            // helmet flag and archetype.
                            squadOrReserve[chosenSoldier].helmetItem = Character.GetArmor(inventory[draggedId].dataId, inventory[draggedId].isHelmet, inventory[draggedId].armorArchetype);
                            inventory.RemoveAt(draggedId);
                            RefreshCharacterWindow();
                            GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(interfaceSounds[1]);
                            if (panels[3].activeSelf && sellButton.activeSelf)
                            {
                                for (int j = 0; j < 15; j++)
                                {
                                    if (j < inventory.Count)
                                    {
                                        wItems[j].SetActive(true);
                                        wItemsIcons[j].spriteName = inventory[j].Icon;
                                        wItemsHighs[j].enabled = false;
                                        wItemsNames[j].text = inventory[j].name;
                                    }
                                    else
                                    {
                                        wItems[j].SetActive(false);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }
            draggedId = -1;
            draggedFrom = -1;
        }
        else
        {
            if (squadOrReserve[chosenSoldier].helmetItem.id >= 0)
            {                
                isDragging = true;
                draggedTransform.gameObject.GetComponent<UISprite>().spriteName = squadOrReserve[chosenSoldier].helmetItem.icon;
                draggedId = 0;
                draggedFrom = 5;
            }
        }
    }

    /// <summary>
    /// Handles the main weapon slot. It equips a weapon dropped from the inventory, moves the
    /// secondary weapon into the main slot, or starts a drag of the equipped main weapon.
    /// </summary>
    public void OnMainWeaponClick()
    {
        if (isDragging)
        {
            isDragging = false;
            draggedTransform.localPosition = new Vector3(1000, 1000, 1000);
            switch (draggedFrom)
            {
                case 0:
                    if (inventory[draggedId].type == InvItemType.weapon)
                    {
                        // An equipped main weapon goes back to the end of the inventory first,
                        // which keeps draggedId valid for the RemoveAt below.
                        if (squadOrReserve[chosenSoldier].weaponMain.id >= 0)
                        {
                            inventory.Add(new InventoryItem { type = InvItemType.weapon, dataId = squadOrReserve[chosenSoldier].weaponMain.id, Icon = squadOrReserve[chosenSoldier].weaponMain.icon, mods = squadOrReserve[chosenSoldier].weaponMain.mods });
                        }
                        // A built-in weapon is created from its id. A mod weapon is created from
                        // the customWeapons entry at dataId minus weaponsData.Length in mod
                        // modNumber. In both cases the item's mods are copied on afterwards.
                        if (inventory[draggedId].dataId < Character.weaponsData.Length)
                        {
                            squadOrReserve[chosenSoldier].weaponMain = Character.GetNewWeapon(inventory[draggedId].dataId);
                            squadOrReserve[chosenSoldier].weaponMain.mods = inventory[draggedId].mods;
                        }
                        else
                        {
                            squadOrReserve[chosenSoldier].weaponMain = Character.GetNewWeapon(ModImplementationManager.instance.mods[inventory[draggedId].modNumber].customWeapons[inventory[draggedId].dataId - Character.weaponsData.Length]);
                            squadOrReserve[chosenSoldier].weaponMain.mods = inventory[draggedId].mods;
                        }
                        inventory.RemoveAt(draggedId);
                        RefreshCharacterWindow();
                        if (panels[3].activeSelf && sellButton.activeSelf)
                        {
                            for (int j = 0; j < 15; j++)
                            {
                                if (j < inventory.Count)
                                {
                                    wItems[j].SetActive(true);
                                    wItemsIcons[j].spriteName = inventory[j].Icon;
                                    wItemsHighs[j].enabled = false;
                                    wItemsNames[j].text = inventory[j].name;
                                }
                                else
                                {
                                    wItems[j].SetActive(false);
                                }
                            }
                        }
                        // Weapon changes play interfaceSounds[2].
                        GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(interfaceSounds[2]);
                    }
                    break;
                case 1:
                    break;
                case 2:
                    // Dropping the secondary weapon here moves it into the main slot and empties
                    // the secondary slot. A main weapon that is already equipped goes to the
                    // inventory instead of trading places.
                    if (squadOrReserve[chosenSoldier].weaponMain.id >= 0)
                    {
                        inventory.Add(new InventoryItem { type = InvItemType.weapon, dataId = squadOrReserve[chosenSoldier].weaponMain.id, Icon = squadOrReserve[chosenSoldier].weaponMain.icon, mods = squadOrReserve[chosenSoldier].weaponMain.mods });
                    }
                    squadOrReserve[chosenSoldier].weaponMain = squadOrReserve[chosenSoldier].weaponSecondary;
                    squadOrReserve[chosenSoldier].weaponSecondary = new Weapon { id = -1 };
                    RefreshCharacterWindow();
                    GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(interfaceSounds[2]);
                    if (panels[3].activeSelf && sellButton.activeSelf)
                    {
                        for (int j = 0; j < 15; j++)
                        {
                            if (j < inventory.Count)
                            {
                                wItems[j].SetActive(true);
                                wItemsIcons[j].spriteName = inventory[j].Icon;
                                wItemsHighs[j].enabled = false;
                                wItemsNames[j].text = inventory[j].name;
                            }
                            else
                            {
                                wItems[j].SetActive(false);
                            }
                        }
                    }
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }
            draggedId = -1;
            draggedFrom = -1;
        }
        else
        {
            // Only an equipped weapon with id >= 0 can be picked up, and draggedFrom 1 marks the
            // main slot.
            if (squadOrReserve[chosenSoldier].weaponMain.id >= 0)
            {
                isDragging = true;
                draggedTransform.gameObject.GetComponent<UISprite>().spriteName = squadOrReserve[chosenSoldier].weaponMain.icon;
                draggedId = 0;
                draggedFrom = 1;
            }
        }
    }

    /// <summary>
    /// Mirrors OnMainWeaponClick for the secondary slot. It equips a weapon from the inventory,
    /// moves the main weapon into this slot, or starts a drag tagged 2.
    /// </summary>
    public void OnSecondaryWeaponClick()
    {
        if (isDragging)
        {
            isDragging = false;
            draggedTransform.localPosition = new Vector3(1000, 1000, 1000);
            switch (draggedFrom)
            {
                case 0:
                    if (inventory[draggedId].type == InvItemType.weapon)
                    {
                        // A secondary weapon that is already equipped is appended to the inventory
                        // before the RemoveAt, so draggedId still points at the dropped weapon.
                        if (squadOrReserve[chosenSoldier].weaponSecondary.id >= 0)
                        {
                            inventory.Add(new InventoryItem { type = InvItemType.weapon, dataId = squadOrReserve[chosenSoldier].weaponSecondary.id, Icon = squadOrReserve[chosenSoldier].weaponSecondary.icon, mods = squadOrReserve[chosenSoldier].weaponSecondary.mods });
                        }
                        // Built-in and mod weapons are resolved the same way as in
                        // OnMainWeaponClick.
                        if (inventory[draggedId].dataId < Character.weaponsData.Length)
                        {
                            squadOrReserve[chosenSoldier].weaponSecondary = Character.GetNewWeapon(inventory[draggedId].dataId);
                            squadOrReserve[chosenSoldier].weaponSecondary.mods = inventory[draggedId].mods;
                        }
                        else
                        {
                            squadOrReserve[chosenSoldier].weaponSecondary = Character.GetNewWeapon(ModImplementationManager.instance.mods[inventory[draggedId].modNumber].customWeapons[inventory[draggedId].dataId - Character.weaponsData.Length]);
                            squadOrReserve[chosenSoldier].weaponSecondary.mods = inventory[draggedId].mods;
                        }
                        inventory.RemoveAt(draggedId);
                        RefreshCharacterWindow();
                        GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(interfaceSounds[2]);
                        if (panels[3].activeSelf && sellButton.activeSelf)
                        {
                            for (int j = 0; j < 15; j++)
                            {
                                if (j < inventory.Count)
                                {
                                    wItems[j].SetActive(true);
                                    wItemsIcons[j].spriteName = inventory[j].Icon;
                                    wItemsHighs[j].enabled = false;
                                    wItemsNames[j].text = inventory[j].name;
                                }
                                else
                                {
                                    wItems[j].SetActive(false);
                                }
                            }
                        }
                    }
                    break;
                case 1:
                    // Dropping the main weapon here moves it into the secondary slot and empties
                    // the main slot. Any secondary weapon already there goes to the inventory.
                    if (squadOrReserve[chosenSoldier].weaponSecondary.id >= 0)
                    {
                        inventory.Add(new InventoryItem { type = InvItemType.weapon, dataId = squadOrReserve[chosenSoldier].weaponSecondary.id, Icon = squadOrReserve[chosenSoldier].weaponSecondary.icon, mods = squadOrReserve[chosenSoldier].weaponSecondary.mods });
                    }
                    squadOrReserve[chosenSoldier].weaponSecondary = squadOrReserve[chosenSoldier].weaponMain;
                    squadOrReserve[chosenSoldier].weaponMain = new Weapon { id = -1 };
                    RefreshCharacterWindow();
                    GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(interfaceSounds[2]);
                    if (panels[3].activeSelf && sellButton.activeSelf)
                    {
                        for (int j = 0; j < 15; j++)
                        {
                            if (j < inventory.Count)
                            {
                                wItems[j].SetActive(true);
                                wItemsIcons[j].spriteName = inventory[j].Icon;
                                wItemsHighs[j].enabled = false;
                                wItemsNames[j].text = inventory[j].name;
                            }
                            else
                            {
                                wItems[j].SetActive(false);
                            }
                        }
                    }
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }
            draggedId = -1;
            draggedFrom = -1;
        }
        else
        {
            // Only an equipped weapon with id >= 0 can be picked up from this slot.
            if (squadOrReserve[chosenSoldier].weaponSecondary.id >= 0)
            {
                isDragging = true;
                draggedTransform.gameObject.GetComponent<UISprite>().spriteName = squadOrReserve[chosenSoldier].weaponSecondary.icon;
                draggedId = 0;
                draggedFrom = 2;
            }
        }
    }

    /// <summary>
    /// Finds which loaded mod the soldier's class comes from, so a mod weapon taken off can later
    /// be resolved through that mod's customWeapons. If several mods share the name, the last
    /// match wins. If none matches, mod 0 is used.
    /// </summary>
    int ClassModIndex(Character soldier)
    {
        int modIndex = 0;
        for (int n = 0; n < ModImplementationManager.instance.mods.Count; n++)
        {
            // String == compares the names exactly, including letter case.
            if (ModImplementationManager.instance.mods[n].name == soldier.modNameForClass)
            {
                modIndex = n;
            }
        }
        return modIndex;
    }
}
