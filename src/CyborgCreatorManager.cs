using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

public class CyborgCreatorManager : MonoBehaviour
{
	public static CyborgCreatorManager instance;
	private bool addon1, addon2;				// Addon slots for cyborg builder

	public UISprite[] carcassBgs, carcassIcons, carcassHighLines;	// Arrays with all UI elements for carcass improvements
	public UILabel[] carcassProgressLabels, rocketsProgressLabels, aimedProgressLabels, repairProgressLabels;	// Arrays with labels for improvement progress
	public int currentcarcass = 0;				// Current improvement of cyborg carcass
	public UISprite[] rocketsBgs, rocketsIcons, rocketsHighLines;	// Arrays with all UI elements for rockets improvements
	public int rockets = 0;						// Current improvement of rockets
	public UISprite[] aimedBgs, aimedIcons, aimedHighLines;	// Arrays with all UI elements for aimed shot improvements
	public int aimed = 0;						// Current improvement of aimed shots (aimedShots skill)
	public UISprite[] repairBgs, repairIcons, repairHighLines;	// Arrays with all UI elements for tactical repair improvements
	public int repair = 0;						// Current imptovement of tactical repair (tacticalRepair skill)

    public Character robotData;                  // Robot stats
    public int currentImprovementProgress, currentImprovementType = -1; // Type and progress of currently pursued improvement
    public bool haveRobot = false;              // Was robot built?
    public int robotBuildingProgress = 0;       // Progress of robot building

    public GameObject[] cyborgPanels;           // Array with cyborg construction panels (for diffetent cyborg states)
    public UILabel robotBuildingTypeLabel;      // Robot construction type (Construction/repair)
    public UISlider robotProgressBar;           // Robot construction progressBar
    public UILabel robotProgressLabel;          // Robot construction progressBar Label
    public UISprite[] inventoryIcons, inventoryColors;  // Arrays for cyborg's inventory
    public Tooltip[] inventoryTooltips, equipTooltips;  // Arrays for tooltips (descriptions of items)
    public CharacterModelRandomization modelPreview;    // Link to the preview model
    public UILabel[] statsLabel;             // Array with labels that show robot's stats
    public UISprite weaponMainSprite, weaponSecondarySprite, armorSprite;       // Icons for equipment

    // --- Drag'n'drop system for inventory (described below in OnInventoryItemClick) ---
    /*
     * --- BOOKMARK ---
     * draggedFrom values: 
     * 0 -  Inventory
     * 1 -  Main Weapon
     * 2 -  Secondary Weapon
     * 3 -  Armor
     * 4 -  Helmet
     * 5 -  Artifact (not used, added for the sake of drag'n'drop system logic)   
     */
    public bool isDragging;
    int draggedId, draggedFrom;
    public Transform draggedTransform;

    public Camera uiCamera;     

    void Awake()
    {
        instance = this;
    }

    public void OpenCyborgPanel()                       // Opens cyborg panel on Cyborg construction console view on ship
    {
        GameManager.instance.inMenu = true;
        GameManager.instance.ActivatePanel(9);          // Deactivated ALL panels, leaves main camera
        GameManager.instance.premadeModels[0].SetActive(true);    // Activate shuttle model
        GameManager.instance.cameraScript.enabled = false;
        GameManager.instance.cameraScript.transform.position = GameManager.instance.charCameraPos[0].position;  // Pulls camera to the special zone near preview model
        GameManager.instance.cameraScript.transform.rotation = GameManager.instance.charCameraPos[0].rotation;  // Rotates camera to the model
        // When several construction stations exist, the last one in the list decides both addon
        // flags.
        for (int i = 0; i < GameManager.instance.systems.Count; i++)                                                   
        { // For custom ship there is detection of chosen Carcass Construction station in systems
            if (GameManager.instance.systems[i].type == GameManager.ShipSystemType.CyborgConstructionStation)
            {
                addon1 = GameManager.instance.systems[i].addon1;
                addon2 = GameManager.instance.systems[i].addon2;
            }
        }
        RefreshCyborgWindow();                                  // Refreshes window
    }

    public void CloseCyborgPanel()                              // Returns views to ship standart camera position
    {
        GameManager.instance.inMenu = false;
        GameManager.instance.ActivatePanel(0);
        GameManager.instance.cameraScript.enabled = true;
        // The camera is placed 4 units along x, at height 13, and 10 units back along z from the
        // current node, pitched 60° and turned 45°.
        GameManager.instance.cameraScript.transform.position = new Vector3(GameManager.instance.nodsButtons[GameManager.instance.currentPosition].transform.position.x + 4.0f, 13, GameManager.instance.nodsButtons[GameManager.instance.currentPosition].transform.position.z - 10.0f);
        GameManager.instance.cameraScript.transform.rotation = Quaternion.Euler(60.0f, 45, 0.0f);
        GameManager.instance.cameraScript.centerVector = GameManager.instance.nodsButtons[GameManager.instance.currentPosition].transform;
        GameManager.instance.premadeModels[0].SetActive(false);
    }

    void RefreshCyborgWindow()                          // Refreshes whole cyborg panel on console with seperated panel states
    {
        if (!haveRobot)
        {
            // If robot was not built there will be active different cyborg panel
            cyborgPanels[0].SetActive(false);           // Cyborg character panel
            cyborgPanels[1].SetActive(false);           // Cyborg inventory panel
            cyborgPanels[2].SetActive(false);           // Cyborg character panel
            cyborgPanels[3].SetActive(false);           // Cyborg improvement panel
            // A null robotData means a fresh build. An existing robotData without haveRobot means
            // a repair.
            if (robotData == null)                      // If there is no robotData robot was not built -> Will be built
            {
                robotBuildingTypeLabel.text = "Start cyborg\n construction";
            }
            else                                        // If there is any robot robot should be repaired
            {
                robotBuildingTypeLabel.text = "Start cyborg\n repair";
            }

            // Standart procedure of building robot with different views of buildingTypeLabel
            if (robotBuildingProgress > 0)
            {
                cyborgPanels[4].SetActive(false);
                cyborgPanels[5].SetActive(true);
                // Building takes 4 steps. Example: progress 2 shows a half-full bar and "2/4".
                robotProgressBar.value = ((float)robotBuildingProgress / 4.0f);
                robotProgressLabel.text = robotBuildingProgress + "/4";
            }
            else
            {
                cyborgPanels[4].SetActive(true);
                cyborgPanels[5].SetActive(false);
            }
            modelPreview.gameObject.SetActive(false);       // Disables model
        }
        else                                            // If robot was built...
        {
            cyborgPanels[0].SetActive(true);
            // Panel 1 copies the inverse of panel 3's current state, and line 131 then inverts
            // panel 1's new state. This order leaves exactly one of the inventory and improvement
            // panels active. Swapping the two lines would change which panel survives.
            cyborgPanels[1].SetActive(!cyborgPanels[3].activeSelf);             // ...Activates robot inventory and character...
            cyborgPanels[2].SetActive(true);
            // Reads panel 1 after line 129 has just set it, so this is always the opposite of
            // panel 1.
            cyborgPanels[3].SetActive(!cyborgPanels[1].activeSelf);             // ...(do not activate improvement panel)...
            cyborgPanels[4].SetActive(false);
            cyborgPanels[5].SetActive(false);               // ...And hide robot building panels
            modelPreview.gameObject.SetActive(true);        // Enables model
            RefreshInventory();                             // Refresh inventory visual representation
            RefreshCharacterWindow();                       // Refresh character visual representation
            RefreshImprovements();                          // Refresh improvements
        }
    }

    public void RefreshInventory()                          // Builds inventory visual representation from GameManager's list of items
    {
        // Every icon slot is rewritten on each refresh, so slots beyond the inventory count are
        // cleared rather than left stale.
        for (int i = 0; i < inventoryIcons.Length; i++)
        { // Initial code to reset the window
            if (i < GameManager.instance.inventory.Count)
            {
                // If there is any item in given slot, activate icon and build items icon
                inventoryIcons[i].enabled = true;
                inventoryIcons[i].spriteName = GameManager.instance.inventory[i].Icon;
                switch (GameManager.instance.inventory[i].type)
                {       // Build additional stats depending on item: different color coding for weapon quality and armor archetype + tooltip with formated description of the item
                    case GameManager.InvItemType.secondaryEquip:
                        inventoryColors[i].enabled = false;
                        // The same generated tooltip text is assigned to all three language
                        // fields.
                        inventoryTooltips[i].text = GameManager.instance.GetTooltip(GameManager.InvItemType.secondaryEquip, GameManager.instance.inventory[i].dataId, false, GameManager.instance.inventory[i].mods, GameManager.instance.inventory[i].armorArchetype);
                        inventoryTooltips[i].russianText = GameManager.instance.GetTooltip(GameManager.InvItemType.secondaryEquip, GameManager.instance.inventory[i].dataId, false, GameManager.instance.inventory[i].mods, GameManager.instance.inventory[i].armorArchetype);
                        inventoryTooltips[i].chineseText = GameManager.instance.GetTooltip(GameManager.InvItemType.secondaryEquip, GameManager.instance.inventory[i].dataId, false, GameManager.instance.inventory[i].mods, GameManager.instance.inventory[i].armorArchetype);
                        break;
                    case GameManager.InvItemType.armor:
                        inventoryColors[i].enabled = true;
                        inventoryColors[i].color = new Color(0.3f, 0.3f, 0.3f, 0.66f);
                        inventoryTooltips[i].text = GameManager.instance.GetTooltip(GameManager.InvItemType.armor, GameManager.instance.inventory[i].dataId, false, GameManager.instance.inventory[i].mods, GameManager.instance.inventory[i].armorArchetype);
                        inventoryTooltips[i].russianText = GameManager.instance.GetTooltip(GameManager.InvItemType.armor, GameManager.instance.inventory[i].dataId, false, GameManager.instance.inventory[i].mods, GameManager.instance.inventory[i].armorArchetype);
                        inventoryTooltips[i].chineseText = GameManager.instance.GetTooltip(GameManager.InvItemType.armor, GameManager.instance.inventory[i].dataId, false, GameManager.instance.inventory[i].mods, GameManager.instance.inventory[i].armorArchetype);
                        break;
                    case GameManager.InvItemType.weapon:
                        inventoryColors[i].enabled = true;
                        // Only qualities 0 to 2 set a color. Any other quality keeps the color
                        // left from the previous refresh of this slot.
                        switch (Character.weaponsData[GameManager.instance.inventory[i].dataId].quality)
                        {
                            case 0: inventoryColors[i].color = new Color(0.3f, 0.3f, 0.3f, 0.66f); break;   // Grey for default...
                            case 1: inventoryColors[i].color = new Color(0.3f, 1.0f, 0.3f, 0.66f); break;   // ...Green for uncommon...
                            case 2: inventoryColors[i].color = new Color(0.3f, 0.3f, 1.0f, 0.66f); break;   // ...And blue for rare
                        }
                        inventoryTooltips[i].text = GameManager.instance.GetTooltip(GameManager.InvItemType.weapon, GameManager.instance.inventory[i].dataId, false, GameManager.instance.inventory[i].mods, GameManager.instance.inventory[i].armorArchetype);
                        inventoryTooltips[i].russianText = GameManager.instance.GetTooltip(GameManager.InvItemType.weapon, GameManager.instance.inventory[i].dataId, false, GameManager.instance.inventory[i].mods, GameManager.instance.inventory[i].armorArchetype);
                        inventoryTooltips[i].chineseText = GameManager.instance.GetTooltip(GameManager.InvItemType.weapon, GameManager.instance.inventory[i].dataId, false, GameManager.instance.inventory[i].mods, GameManager.instance.inventory[i].armorArchetype);
                        break;
                }
            }
            else
            {   // If there is no items, just disable icon and tooltip
                inventoryIcons[i].enabled = false;
                inventoryColors[i].enabled = false;
                inventoryTooltips[i].text = string.Empty;
                inventoryTooltips[i].russianText = string.Empty;
                inventoryTooltips[i].chineseText = string.Empty;
            }
        }
    }

    void RefreshCharacterWindow()               // Refreshes windowo with character and character models
    {
        modelPreview.ActivateSkin(robotData);       // Activated chosen skin meshes (changes prefab model)

        RefreshInventory();                         // Refreshes inventory

        // Calculate stats
        int accuracy = 0;
        if (robotData.weaponMain.id >= 0)
        {
            // Example: an accuracy coefficient of 0.9 gives (int)72. A class bonus on the next
            // line raises it to 82.
            accuracy = (int)(80 * robotData.weaponMain.basicAccuracyKoefficent);
        }
        // A weapon that lists the robot's class as supported adds a flat +10 accuracy.
        if (robotData.weaponMain.id >= 0 && robotData.weaponMain.supportedClasses.Contains(robotData.playerClass))
        {
            accuracy += 10;
        }

        int critChance = robotData.critChance;
        switch (Localization.language)
        {
            case "English":
                statsLabel[0].text = "Energy:";
                break;
            case "Russian":
                statsLabel[0].text = "Энергия:";
                break;
            case "French":
                statsLabel[0].text = "Energy:";
                break;
            case "Chinese":
                statsLabel[0].text = "Energy:";
                break;
        }

        // Base energy is 120. Each carcass level adds 60, so levels 1 to 3 give 180, 240 and 300.
        int health = 120;
        switch (currentcarcass)
        {     // Depended on carcass improvement robot's health (energy) changed
            case 1: health = 180; break;
            case 2: health = 240; break;
            case 3: health = 300; break;
        }

        // Speed is 4 plus the armor bonus, capped at 8. Example: a bonus of 6 still shows 8
        // "(Max)".
        int speed = Mathf.Min(4 + robotData.armorItem.speedBonus, 8);

        int dodge = robotData.startdodge;

        int hackPower = 100;

        int armor = robotData.armorItem.armorBase;

        int damage = 0;
        if (robotData.weaponMain.id >= 0)
        {
            damage = robotData.weaponMain.basicDamage;
        }

        int bonus = 0;
        // Bonuses scale with quality + 1. Example: archetype 1 at quality 2 adds 30 energy, and
        // archetype 5 at quality 2 adds 6 dodge. Archetypes outside 1 to 7 add nothing.
        switch (robotData.armorItem.archetype)
        { // Armor changes stats depending on archetype (not all armors exist in GameManager.cs list!)
            case 1: bonus = 10 * (robotData.armorItem.quality + 1); health += bonus; break;
            // Armor is capped at 30 after the bonus. Example: base 29 plus bonus 3 gives 30.
            case 2: bonus = robotData.armorItem.quality + 1; armor = Mathf.Min(30, armor + bonus); break;
            case 3: bonus = 4 * (robotData.armorItem.quality + 1); accuracy += bonus; break;
            case 4: bonus = robotData.armorItem.quality + 1; damage += bonus; break;
            case 5: bonus = 2 * (robotData.armorItem.quality + 1); dodge += bonus; break;
            case 6: bonus = 2 * (robotData.armorItem.quality + 1); critChance += bonus; break;
            case 7: bonus = 10 * (robotData.armorItem.quality + 1); hackPower += bonus; break;
        }
        dodge += robotData.armorItem.dodgeBonus;

        // The helmet is only counted when one is equipped (id >= 0). Its bonus stacks on top of
        // the armor's bonus and uses the same table.
        if (robotData.helmetItem.id >= 0)
        { // Helmet changes stats depending on archetype (not all armors exist in GameManager.cs list!)
            switch (robotData.helmetItem.archetype)
            {
                case 1: bonus = 10 * (robotData.helmetItem.quality + 1); health += bonus; break;
                case 2: bonus = robotData.helmetItem.quality + 1; armor = Mathf.Min(30, armor + bonus); break;
                case 3: bonus = 4 * (robotData.helmetItem.quality + 1); accuracy += bonus; break;
                case 4: bonus = robotData.helmetItem.quality + 1; damage += bonus; break;
                case 5: bonus = 2 * (robotData.helmetItem.quality + 1); dodge += bonus; break;
                case 6: bonus = 2 * (robotData.helmetItem.quality + 1); critChance += bonus; break;
                case 7: bonus = 10 * (robotData.helmetItem.quality + 1); hackPower += bonus; break;
            }
        }

        // Apply stats to labels
        statsLabel[2].text = health.ToString();
        statsLabel[3].text = speed + (speed == 8 ? "(Max)" : string.Empty);
        statsLabel[4].text = armor.ToString();
        statsLabel[5].text = dodge + "%";
        statsLabel[9].text = hackPower.ToString();
        int minDamage, maxDamage;
        // Damage is shown as a range of ±20%, truncated. Example: 10 shows as "8-12", and 7 shows
        // as "5-8".
        minDamage = (int)(damage * 0.8f);
        maxDamage = (int)(damage * 1.2f);
        statsLabel[7].text = minDamage + "-" + maxDamage;
        statsLabel[8].text = critChance + "%";
        statsLabel[6].text = accuracy + "%";

        // Apply equipment sprites. For weapons: left -> white, empty -> reset to unarmed
        if (robotData.weaponMain.id >= 0)
        {
            weaponMainSprite.spriteName = robotData.weaponMain.icon;
            equipTooltips[5].text = GameManager.instance.GetTooltip(GameManager.InvItemType.weapon, robotData.weaponMain.id, false, robotData.weaponMain.mods, 0);
            equipTooltips[5].russianText = GameManager.instance.GetTooltip(GameManager.InvItemType.weapon, robotData.weaponMain.id, false, robotData.weaponMain.mods, 0);
            equipTooltips[5].chineseText = GameManager.instance.GetTooltip(GameManager.InvItemType.weapon, robotData.weaponMain.id, false, robotData.weaponMain.mods, 0);
            weaponMainSprite.color = Color.white;
        }
        else
        {
            weaponMainSprite.spriteName = "Pistol";
            weaponMainSprite.color = Color.grey;
            equipTooltips[5].text = string.Empty;
            equipTooltips[5].russianText = string.Empty;
            equipTooltips[5].chineseText = string.Empty;
        }

        if (robotData.weaponSecondary.id >= 0)
        {
            weaponSecondarySprite.spriteName = robotData.weaponSecondary.icon;
            weaponSecondarySprite.color = Color.white;
            equipTooltips[6].text = GameManager.instance.GetTooltip(GameManager.InvItemType.weapon, robotData.weaponSecondary.id, false, robotData.weaponSecondary.mods, 0);
            equipTooltips[6].russianText = GameManager.instance.GetTooltip(GameManager.InvItemType.weapon, robotData.weaponSecondary.id, false, robotData.weaponSecondary.mods, 0);
            equipTooltips[6].chineseText = GameManager.instance.GetTooltip(GameManager.InvItemType.weapon, robotData.weaponSecondary.id, false, robotData.weaponSecondary.mods, 0);
        }
        else
        {
            weaponSecondarySprite.spriteName = "Pistol";
            weaponSecondarySprite.color = Color.grey;
            equipTooltips[6].text = string.Empty;
            equipTooltips[6].russianText = string.Empty;
            equipTooltips[6].chineseText = string.Empty;
        }

        if (robotData.armorItem.id >= 0)
        {
            armorSprite.spriteName = robotData.armorItem.icon;
            equipTooltips[7].text = GameManager.instance.GetTooltip(GameManager.InvItemType.armor, robotData.armorItem.id, false, string.Empty, robotData.armorItem.archetype);
            equipTooltips[7].russianText = GameManager.instance.GetTooltip(GameManager.InvItemType.armor, robotData.armorItem.id, false, string.Empty, robotData.armorItem.archetype);
            equipTooltips[7].chineseText = GameManager.instance.GetTooltip(GameManager.InvItemType.armor, robotData.armorItem.id, false, string.Empty, robotData.armorItem.archetype);
            armorSprite.color = Color.white;
        }
        else
        {
            armorSprite.spriteName = "armor1";
            armorSprite.color = Color.grey;
            equipTooltips[7].text = string.Empty;
            equipTooltips[7].russianText = string.Empty;
            equipTooltips[7].chineseText = string.Empty;
        }
    }

    // Panel buttons interactions. Enable/disable panels, calls the detailed info
    public void OpenInventoryPanel()
    {
        cyborgPanels[3].SetActive(false);
        cyborgPanels[1].SetActive(true);
    }

    public void Update()                        // Moves dragged image. Holding and releasing right button cancels dragging
    {
        if(isDragging)
        {
            Vector3 worldSpaceClickPosition = Input.mousePosition;
            // The mouse position is turned into viewport coordinates clamped to 0..1, so the
            // dragged icon cannot leave the screen. z is the distance passed to
            // ViewportToWorldPoint.
            worldSpaceClickPosition.x = Mathf.Clamp01(worldSpaceClickPosition.x / Screen.width);
            worldSpaceClickPosition.y = Mathf.Clamp01(worldSpaceClickPosition.y / Screen.height);
            worldSpaceClickPosition.z = -1;
            draggedTransform.position = uiCamera.ViewportToWorldPoint(worldSpaceClickPosition);
            if(Input.GetMouseButtonDown(1))     // Cancel
            {
                isDragging = false;
                // Moving the icon to 1000,1000,1000 hides it off screen instead of deactivating
                // it.
                draggedTransform.localPosition = new Vector3(1000, 1000, 1000);
                draggedFrom = -1;
                draggedId = -1;
            }
        }
    }

    /*
     * --- Drug'n'drop mechanics definition  ---
     * --- BOOKMARK ---
     * OnInventoryItemClick:    Works for icons in inventory and equipment slots.
     *          isDragging true/false: Is item dragged right now? True - begin dragging/go to OnDrop method. False - Receive
     * ------ If(isDragging)
     *          Drop item (isDragging = false; 
     *          draggedsTransform.localPosition = new Vector3(1000, 1000, 1000)), 
     *          Place item from one location to a new one AND OPTIONALLY swap items if there's anything in a new slot.
     *          Depending on new slot, destination list refreshes
     *          Sound plays on attach/equip
     * ------ If(!isDragging)
     *          Pull transform from draggedsTransform, make item follow mouse (isDragging = true;
     *          draggedTransform.gameObject.GetComponent<UISprite>().spriteName = {New Item}.Icon;
     *          int draggedId = {New itemId};
     *          int draggedFrom = {New itemType}
     * 
     * OnArmorClick/OnMainWeaponClick/OnSecondaryWeaponClick:    They, !at first!, are doing the same thing, but !at second!,
     *          If isDragging and not empty slot:
     *              Attaching has its own characteristics, i.e. switching armor changes current armor stats.
     *              After selecting a new item, it returns the previous item into inventory
     *              Additional sound plays
     */
    public void OnInventoryItemClick(GameObject go)
    {
        // The clicked slot's GameObject name must be a plain integer slot index. Convert.ToInt32
        // throws on any other name.
        int itemId = Convert.ToInt32(go.name);
        if (isDragging)
        {                                               // Dropping
            isDragging = false;
            draggedTransform.localPosition = new Vector3(1000, 1000, 1000);
            switch (draggedFrom)
            {
                case 0:
                    // Inventory
                    if (itemId < GameManager.instance.inventory.Count)
                    {                               // If not ...
                        GameManager.InventoryItem swap = GameManager.instance.inventory[itemId];    // ... move these two items...
                        GameManager.instance.inventory[itemId] = GameManager.instance.inventory[draggedId];
                        GameManager.instance.inventory[draggedId] = swap;                           // ...to new position
                        RefreshInventory();
                    }
                    else
                    {                               // If moved away from icons list - move it to the end of the list
                        // Add comes before RemoveAt so that draggedId still points at the dragged
                        // item when it is removed. The append does not shift earlier indices.
                        // Example: with 5 items and draggedId 1, the item is appended at index 5,
                        // then index 1 is removed, so it ends up last at index 4.
                        GameManager.instance.inventory.Add(GameManager.instance.inventory[draggedId]);
                        GameManager.instance.inventory.RemoveAt(draggedId);
                        RefreshInventory();
                    }
                    break;
                case 1:
                    // Main Weapon
                    if (GameManager.instance.inventory.Count < 18)
                    {
                        GameManager.instance.inventory.Add(new GameManager.InventoryItem()
                        {
                            type = GameManager.InvItemType.weapon,
                            Icon = robotData.weaponMain.icon,
                            dataId = robotData.weaponMain.id,
                            mods = robotData.weaponMain.mods
                        });
                        // An id of -1 marks an empty slot. Every id >= 0 check in this class
                        // relies on that.
                        robotData.weaponMain = new Weapon() { id = -1 };

                        RefreshCharacterWindow();
                    }
                    break;
                case 2:
                    // Secondary Weapon
                    if (GameManager.instance.inventory.Count < 18)
                    {
                        GameManager.instance.inventory.Add(new GameManager.InventoryItem()
                        {
                            type = GameManager.InvItemType.weapon,
                            Icon = robotData.weaponSecondary.icon,
                            dataId = robotData.weaponSecondary.id,
                            mods = robotData.weaponSecondary.mods
                        });
                        robotData.weaponSecondary = new Weapon() { id = -1 };

                        RefreshCharacterWindow();
                    }
                    break;
                case 3:
                    // Armor
                    if (GameManager.instance.inventory.Count < 18)
                    {   // If yes - drop armor
                        GameManager.instance.inventory.Add(new GameManager.InventoryItem()
                        {
                            type = GameManager.InvItemType.armor,
                            dataId = robotData.armorItem.id,
                            Icon = robotData.armorItem.icon,
                            isHelmet = false,
                            armorArchetype = robotData.armorItem.archetype
                        });
                        // Resetting to id -1 makes the stats use armorBase and the other fields of
                        // a fresh ArmorItem.
                        robotData.armorItem = new Character.ArmorItem() { id = -1 };
                        RefreshCharacterWindow();
                    }
                    break;
            }
            // Both drag fields are reset whether or not the drop changed anything, so a rejected
            // drop also ends the drag.
            draggedId = -1;
            draggedFrom = -1;
        }
        else if (itemId < GameManager.instance.inventory.Count)
        {                                               // Drag'n'drop mechanics - one item checking if there is any item in slot
            isDragging = true;
            draggedTransform.gameObject.GetComponent<UISprite>().spriteName = GameManager.instance.inventory[itemId].Icon;
            draggedId = itemId;
            draggedFrom = 0;        // Inventory
        }
    }

    public void OnArmorClick()
    {
        if (isDragging)
        {                                               // Dropping
            isDragging = false;
            draggedTransform.localPosition = new Vector3(1000, 1000, 1000);
            switch (draggedFrom)
            {
                case 0:
                    // Inventory
                    if (GameManager.instance.inventory[draggedId].type == GameManager.InvItemType.armor)
                    {                               // If no - pull item...
                        if (robotData.armorItem.id >= 0)
                        {           // ...and if armor is not default - pull armor to inventory
                            // The old armor is appended before RemoveAt(draggedId), so the dragged
                            // item's index is not shifted. There is no 18-item check because the
                            // count goes up by one and down by one.
                            GameManager.instance.inventory.Add(new GameManager.InventoryItem()
                            {
                                type = GameManager.InvItemType.armor,
                                dataId = robotData.armorItem.id,
                                Icon = robotData.armorItem.icon,
                                isHelmet = false,
                                armorArchetype = robotData.armorItem.archetype
                            });
                        }
                        // The new armor is read from the inventory entry before that entry is
                        // removed on the next line.
                        robotData.armorItem = Character.GetArmor(GameManager.instance.inventory[draggedId].dataId, false, GameManager.instance.inventory[draggedId].armorArchetype);       // ...and equip it
                        GameManager.instance.inventory.RemoveAt(draggedId);
                        RefreshCharacterWindow();
                        GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.interfaceSounds[1]);
                    }
                    break;
                case 1:
                    // Main Weapon
                    break;
                case 2:
                    // Secondary Weapon
                    break;
                case 3:
                    // Armor
                    break;
                case 4:
                    // Helmet
                    break;
            }
            draggedId = -1; draggedFrom = -1;
        }
        else if (robotData.armorItem.id >= 0)
        {                                               // Drag'n'drop mechanics - the same as above, but checking if default armor is equipped
            isDragging = true;
            draggedTransform.gameObject.GetComponent<UISprite>().spriteName = robotData.armorItem.icon;
            // For equipment sources, draggedId is set but not read on drop. draggedFrom alone
            // identifies the slot.
            draggedId = 0;
            draggedFrom = 3;        // Armor
        }
    }

    public void OnMainWeaponClick()
    {
        if(isDragging)
        { // Dropping
            isDragging = false;
            draggedTransform.localPosition = new Vector3(1000, 1000, 1000);
            switch (draggedFrom)
            {
                case 0:
                    // Inventory
                    if (GameManager.instance.inventory[draggedId].type == GameManager.InvItemType.weapon)
                    {   // If no - pull item...
                        if (robotData.weaponMain.id >= 0)
                        {   // ...and if mainWeapon is not default - pull main weapon to inventory
                            GameManager.instance.inventory.Add(new GameManager.InventoryItem()
                            {
                                type = GameManager.InvItemType.weapon,
                                dataId = robotData.weaponMain.id,
                                Icon = robotData.weaponMain.icon,
                                mods = robotData.weaponMain.mods
                            });
                        }
                        // The weapon is rebuilt from its data id, and its mods are then copied
                        // from the inventory entry. This must happen before RemoveAt deletes that
                        // entry.
                        robotData.weaponMain = Character.GetNewWeapon(GameManager.instance.inventory[draggedId].dataId);
                        robotData.weaponMain.mods = GameManager.instance.inventory[draggedId].mods;
                        GameManager.instance.inventory.RemoveAt(draggedId);
                        RefreshCharacterWindow();
                        GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.interfaceSounds[2]);
                    }
                    break;
                case 1:
                    // Main Weapon
                    break;
                case 2:
                    // Secondary Weapon                       
                    if (robotData.weaponMain.id >= 0)
                    {
                        GameManager.instance.inventory.Add(new GameManager.InventoryItem()
                        {
                            type = GameManager.InvItemType.weapon,
                            dataId = robotData.weaponMain.id,
                            Icon = robotData.weaponMain.icon,
                            mods = robotData.weaponMain.mods
                        });
                    }
                    // The secondary weapon moves to the main slot and the secondary slot is left
                    // empty. This is a move, not a swap.
                    robotData.weaponMain = robotData.weaponSecondary;
                    robotData.weaponSecondary = new Weapon() { id = -1 };

                    RefreshCharacterWindow();
                    GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.interfaceSounds[2]);
                    break;
            }
            draggedId = -1;
            draggedFrom = -1;
        }
        else if (robotData.weaponMain.id >= 0)
        {   // Drag'n'drop mechanics
            isDragging = true;
            draggedTransform.gameObject.GetComponent<UISprite>().spriteName = robotData.weaponMain.icon;
            draggedId = 0;
            draggedFrom = 1;        // MainWeapon
        }
    }

    public void OnSecondaryWeaponClick()
    {
        if (isDragging)
        {   // Dropping
            isDragging = false;
            draggedTransform.localPosition = new Vector3(1000, 1000, 1000);
            switch (draggedFrom)
            {
                case 0:
                    // Inventory
                    if (GameManager.instance.inventory[draggedId].type == GameManager.InvItemType.weapon)
                    {   // If no - pull item...
                        if (robotData.weaponSecondary.id >= 0)
                        {   // ...and if secondaryWeapon is not default - pull main weapon to inventory
                            GameManager.instance.inventory.Add(new GameManager.InventoryItem()
                            {
                                type = GameManager.InvItemType.weapon,
                                dataId = robotData.weaponSecondary.id,
                                Icon = robotData.weaponSecondary.icon,
                                mods = robotData.weaponSecondary.mods
                            });
                        }
                        robotData.weaponSecondary = Character.GetNewWeapon(GameManager.instance.inventory[draggedId].dataId);
                        robotData.weaponSecondary.mods = GameManager.instance.inventory[draggedId].mods;
                        GameManager.instance.inventory.RemoveAt(draggedId);
                        RefreshCharacterWindow();
                        GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.interfaceSounds[2]);
                        break;
                    }
                    break;
                case 1:
                    // Main Weapon
                    if (robotData.weaponSecondary.id >= 0)
                    {
                        GameManager.instance.inventory.Add(new GameManager.InventoryItem()
                        {
                            type = GameManager.InvItemType.weapon,
                            dataId = robotData.weaponSecondary.id,
                            Icon = robotData.weaponSecondary.icon,
                            mods = robotData.weaponSecondary.mods
                        });
                    }
                    // The mirror of the main-slot move: the main weapon goes to the secondary slot
                    // and the main slot is emptied.
                    robotData.weaponSecondary = robotData.weaponMain;
                    robotData.weaponMain = new Weapon() { id = -1 };

                    RefreshCharacterWindow();
                    GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.interfaceSounds[2]);
                    break;
                case 2:
                    // Secondary Weapon
                    break;
            }
            draggedId = -1;
            draggedFrom = -1;
        }
        else if (robotData.weaponSecondary.id >= 0)
        {   // Drag'n'drop mechanics
            isDragging = true;
            draggedTransform.gameObject.GetComponent<UISprite>().spriteName = robotData.weaponSecondary.icon;
            draggedId = 0;
            draggedFrom = 2;        // Secondary Weapon
        }
    }

    void RefreshImprovements()                  // Refreshes improvements - if all needed requirments were passed
    {
        // Each tier slot is greyed when it is above the current level, when another track is being
        // upgraded, or when it is tier 2 and its addon is missing. addon2 gates carcass and
        // repair, and addon1 gates rockets and aimed shots.
        for (int i = 0; i <= 2; i++)
        {                                   // Carcass Improvements
            if (i > currentcarcass || ((currentImprovementType != 0 && currentImprovementType != -1) || (addon2 == false && i == 2)))
            {
                carcassBgs[i].color = Color.grey;
                carcassIcons[i].color = Color.grey;
            }
            else
            {
                carcassBgs[i].color = Color.white;
                carcassIcons[i].color = new Color(0.5f, 1.0f, 1.0f, 1f);
                if (i != currentcarcass) { carcassBgs[i].spriteName = "Item slot select"; }
                else { carcassBgs[i].spriteName = "Item slot small"; }
            }
            // The slot being upgraded hides its icon and shows "n/4" progress instead.
            if (currentImprovementType == 0 && currentcarcass == i)
            {
                carcassIcons[i].enabled = false;
                carcassProgressLabels[i].text = currentImprovementProgress + "/4";
            }
            else
            {
                carcassIcons[i].enabled = true;
                carcassProgressLabels[i].text = string.Empty;
            }
        }
        // A connector line lights up once the level is past it. Line 0 needs level 1 or more, and
        // line 1 needs level 2 or more.
        carcassHighLines[0].color = ((currentcarcass > 0) ? new Color(0.5f, 1.0f, 1.0f, 1.0f) : Color.grey);
        carcassHighLines[1].color = ((currentcarcass > 1) ? new Color(0.5f, 1.0f, 1.0f, 1.0f) : Color.grey);

        for (int i = 0; i <= 2; i++)
        {                                   // Rockets Improvements
            if (i > rockets || ((currentImprovementType != 1 && currentImprovementType != -1) || (addon1 == false && i == 2)))
            {
                rocketsBgs[i].color = Color.grey;
                rocketsIcons[i].color = Color.grey;
            }
            else
            {
                rocketsBgs[i].color = Color.white;
                rocketsIcons[i].color = new Color(0.5f, 1.0f, 1.0f, 1f);
                if (i != rockets) { rocketsBgs[i].spriteName = "Item slot select"; }
                else { rocketsBgs[i].spriteName = "Item slot small"; }
            }
            if (currentImprovementType == 1 && rockets == i)
            {
                rocketsIcons[i].enabled = false;
                rocketsProgressLabels[i].text = currentImprovementProgress + "/4";
            }
            else
            {
                rocketsIcons[i].enabled = true;
                rocketsProgressLabels[i].text = string.Empty;
            }
        }
        rocketsHighLines[0].color = ((rockets > 0) ? new Color(0.5f, 1.0f, 1.0f, 1.0f) : Color.grey);
        rocketsHighLines[1].color = ((rockets > 1) ? new Color(0.5f, 1.0f, 1.0f, 1.0f) : Color.grey);

        for (int i = 0; i <= 2; i++)
        {                                   // Aimed Improvements
            if (i > aimed || ((currentImprovementType != 2 && currentImprovementType != -1) || (addon1 == false && i == 2)))
            {
                aimedBgs[i].color = Color.grey;
                aimedIcons[i].color = Color.grey;
            }
            else
            {
                aimedBgs[i].color = Color.white;
                aimedIcons[i].color = new Color(0.5f, 1.0f, 1.0f, 1f);
                if (i != aimed) { aimedBgs[i].spriteName = "Item slot select"; }
                else { aimedBgs[i].spriteName = "Item slot small"; }
            }
            if(currentImprovementType == 2 && aimed == i)
            {
                aimedIcons[i].enabled = false;
                aimedProgressLabels[i].text = currentImprovementProgress + "/4";
            }
            else
            {
                aimedIcons[i].enabled = true;
                aimedProgressLabels[i].text = string.Empty;
            }
        }
        aimedHighLines[0].color = ((aimed > 0) ? new Color(0.5f, 1.0f, 1.0f, 1.0f) : Color.grey);
        aimedHighLines[1].color = ((aimed > 1) ? new Color(0.5f, 1.0f, 1.0f, 1.0f) : Color.grey);

        for (int i = 0; i <= 2; i++)
        {                                   // Repair station Improvements
            if (i > repair || ((currentImprovementType != 3 && currentImprovementType != -1) || addon2 == false && i == 2))
            {
                repairBgs[i].color = Color.grey;
                repairIcons[i].color = Color.grey;
            }
            else
            {
                repairBgs[i].color = Color.white;
                repairIcons[i].color = new Color(0.5f, 1.0f, 1.0f, 1f);
                if (i != repair) { repairBgs[i].spriteName = "Item slot select"; }
                else { repairBgs[i].spriteName = "Item slot small"; }
            }
            if (currentImprovementType == 3 && repair == i)
            {
                repairIcons[i].enabled = false;
                repairProgressLabels[i].text = currentImprovementProgress + "/4";
            }
            else
            {
                repairIcons[i].enabled = true;
                repairProgressLabels[i].text = string.Empty;
            }
        }
        repairHighLines[0].color = ((repair > 0) ? new Color(0.5f, 1.0f, 1.0f, 1.0f) : Color.grey);
        repairHighLines[1].color = ((repair > 1) ? new Color(0.5f, 1.0f, 1.0f, 1.0f) : Color.grey);
    }

    public void OpenImprovementsPanel()     // Other panel buttons interactions. Activates improvement panel, hides other
    {
        cyborgPanels[3].SetActive(true);
        cyborgPanels[1].SetActive(false);
    }

    public void StartRocketCreation(GameObject go)  // Starts Rocket installation improvement if ...
    {
        // The button name must be the tier index. Tier 2 also needs addon1.
        int buttonId = Convert.ToInt32(go.name);        // ...last imrovement is not installed and buttonId == current rockets stage, and if addon slot present sufficient slots are available to install
        if (buttonId == 2 && addon1 == false) { return; }
        // Only one upgrade can run at a time (type -1 means idle), and only the tier equal to the
        // current level can be started.
        if (currentImprovementType == -1 && rockets == buttonId)
        {
            currentImprovementType = 1;
            currentImprovementProgress = 0;
            RefreshImprovements();
           GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.interfaceSounds[12]);     // Calls special sound (only here)
        }        
    }
    public void StartAimedShotCreation(GameObject go)   // Starts AimedShot installation improvement if ...
    {
        int buttonId = Convert.ToInt32(go.name);        // ...last imrovement is not installed and buttonId == current rockets stage, and if addon slot present sufficient slots are available to install
        if (buttonId == 2 && addon1 == false) { return; }
        if (currentImprovementType == -1 && aimed == buttonId)
        {
            currentImprovementType = 2;
            currentImprovementProgress = 0;
            RefreshImprovements();
            GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.interfaceSounds[12]);     // Calls special sound (only here)
        }
    }
    public void StartRepairStationCreation(GameObject go)   // Starts Repair station installation improvement if ...
    {
        int buttonId = Convert.ToInt32(go.name);            // ...last imrovement is not installed and buttonId == current rockets stage, and if addon slot present sufficient slots are available to install
        if (buttonId == 2 && addon2 == false) { return; }
        if (currentImprovementType == -1 && repair == buttonId)
        {
            currentImprovementType = 3;
            currentImprovementProgress = 0;
            RefreshImprovements();
            GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.interfaceSounds[12]);     // Calls special sound (only here)
        }
    }
    public void StartCarcassCreation(GameObject go)     // Starts Carcass improvement if ...
    {
        // Carcass tier 2 needs addon2, the same as repair tier 2.
        int buttonId = Convert.ToInt32(go.name);        // ...last imrovement is not installed and buttonId == current rockets stage, and if addon slot present sufficient slots are available to install
        if (buttonId == 2 && addon2 == false) { return; }
        if (currentImprovementType == -1 && currentcarcass == buttonId)
        {
            currentImprovementType = 0;
            currentImprovementProgress = 0;
            RefreshImprovements();
            GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.interfaceSounds[12]);     // Calls special sound (only here)
        }
    }

    public void ProcessRobotBuilding()           // Called if there is something to be built
    {
        // Construction steps run only while progress is 1 to 3. Each call advances one step, and
        // reaching 4 marks the robot as built.
        if (robotBuildingProgress > 0 && robotBuildingProgress < 4)     // If robot construction started...
        {
            robotBuildingProgress++;                                        // ... just process robot construction
            if (robotBuildingProgress >= 4)                                 // Signal that building is over and create robot
            {
                haveRobot = true;
                if (robotData == null)
                {   // Build a new one...
                    // A new robot starts unarmored, with weapon data 0 as its main weapon, an
                    // empty secondary weapon, 120 energy, speed 4, 5% crit and a random id from 0
                    // to 9998.
                    robotData = new Character() { name = "Cyborg", armorItem = new Character.ArmorItem() { id = -1 }, helmetItem = new Character.ArmorItem() { id = -1 }, bodyType = 3, critChance = 5, currentSkills = new List<int>(), health = 120, id = UnityEngine.Random.Range(0, 9999), moveSpeed = 4, secondaryEquipment = new List<Equipment>(), playerClass = PlayerClass.Cyborg, weaponMain = Character.GetNewWeapon(0), weaponSecondary = new Weapon() { id = -1 } };
                    switch (Localization.language)
                    {
                        // Completion messages exist only for English and Russian. Other languages
                        // post nothing.
                        case "English":
                            GameManager.instance.shipServiceMessages.Add("Finished cyborg construction.", Color.green, 1.0f);
                            break;
                        case "Russian":
                            GameManager.instance.shipServiceMessages.Add("Строительство киборга завершилось.", Color.green, 1.0f);
                            break;
                    }
                }
                else
                {   // ...Refresh robot data
                    switch (Localization.language)
                    {
                        case "English":
                            GameManager.instance.shipServiceMessages.Add("Finished cyborg repair.", Color.green, 1.0f);
                            break;
                        case "Russian":
                            GameManager.instance.shipServiceMessages.Add("Ремонт киборга завершился.", Color.green, 1.0f);
                            break;
                    }
                }
            }
        }
        else                                                            // ...else process robot improvement
        {
            if (haveRobot)                                                  // Don't try to improve non-built robot (though, the code at the start is not necessary!)
            {
                switch (currentImprovementType)
                {
                    case 0:                                                     // Specs for carcass improvement
                        // Every upgrade takes 4 calls. On the fourth call the track levels up and
                        // the system returns to idle (-1) so a new upgrade can start.
                        currentImprovementProgress++;
                        if (currentImprovementProgress == 4) // Signal that building is over and create robot
                        {
                            currentImprovementType = -1;
                            currentcarcass++;
                            currentImprovementProgress = 0;
                            switch (Localization.language)
                            {
                                case "English":
                                    GameManager.instance.shipServiceMessages.Add("Finished cyborg improvement.", Color.green, 1.0f);
                                    break;
                                case "Russian":
                                    GameManager.instance.shipServiceMessages.Add("Улучшение киборга завершилось.", Color.green, 1.0f);
                                    break;
                            }
                        }
                        break;
                    case 1:                                                     // Specs for rockets improvement
                        currentImprovementProgress++;
                        if (currentImprovementProgress == 4) // Signal that building is over and create robot
                        {
                            currentImprovementType = -1;
                            rockets++;
                            currentImprovementProgress = 0;
                            switch (Localization.language)
                            {
                                case "English":
                                    GameManager.instance.shipServiceMessages.Add("Finished cyborg improvement.", Color.green, 1.0f);
                                    break;
                                case "Russian":
                                    GameManager.instance.shipServiceMessages.Add("Улучшение киборга завершилось.", Color.green, 1.0f);
                                    break;
                            }
                        }
                        break;
                    case 2:                                                     // Specs for aimed improvement
                        currentImprovementProgress++;
                        if (currentImprovementProgress == 4) // Signal that building is over and create robot
                        {
                            currentImprovementType = -1;
                            aimed++;
                            currentImprovementProgress = 0;
                            switch (Localization.language)
                            {
                                case "English":
                                    GameManager.instance.shipServiceMessages.Add("Finished cyborg improvement.", Color.green, 1.0f);
                                    break;
                                case "Russian":
                                    GameManager.instance.shipServiceMessages.Add("Улучшение киборга завершилось.", Color.green, 1.0f);
                                    break;
                            }
                        }
                        break;
                    case 3:                                                     // Specs for tactical repair improvement
                        currentImprovementProgress++;
                        if (currentImprovementProgress == 4) // Signal that building is over and create robot
                        {
                            currentImprovementType = -1;
                            repair++;
                            currentImprovementProgress = 0;
                            switch (Localization.language)
                            {
                                case "English":
                                    GameManager.instance.shipServiceMessages.Add("Finished cyborg improvement.", Color.green, 1.0f);
                                    break;
                                case "Russian":
                                    GameManager.instance.shipServiceMessages.Add("Улучшение киборга завершилось.", Color.green, 1.0f);
                                    break;
                            }
                        }
                        break;
                }
            }
        }
    }

    public void StartRobotBuilding()                                // Setting up the influence on window and building process
    {
        // A new build starts at step 1 of 4. An existing robot starts at step 3, so its repair
        // finishes on the next step.
        if(robotData == null)
        {   // Start robot building (new or refresh)
            robotBuildingProgress = 1;
        }
        else
        {   // Maximum repairation
            robotBuildingProgress = 3;
        }        
        RefreshCyborgWindow();
    }
}
