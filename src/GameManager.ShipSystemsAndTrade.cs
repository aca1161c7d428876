/*
 * Runs the ship management screen and the station trading panels. RefreshShipSystems rebuilds each
 * ship-system slot button, the links between slots, the feature buttons that depend on installed
 * systems, the hull readout and the per-turn energy balance, using the systems list and the
 * constructedPlacesAvailability table. Opening the ship panel, repairing and unlocking the extra
 * slot all call it again after they change state. Weapon trading starts in the WaitUntilWRef
 * coroutine, which fills the station assortment once and lists it. OnBuySubPanel and
 * OnSellSubPanel flip isBuying and relist, OnWeaponItemButton records currentlySelectedItem and
 * shows a price, and OnBuyItem or OnSellItem then move that item and the credits. WaitUntilSSRef,
 * OnRepairShip and OnUnlockShip run the ship services panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Redraws every slot button i from scratch. placeAvailable becomes true when some row of
    /// constructedPlacesAvailability lists i, and placeBuilt becomes true when a finished system
    /// sits at that row's place. A slot can therefore be built once the place that lists it holds a
    /// finished system. For example, if row 0 holds {1, 2} and a finished system has
    /// constructedPlace 0, slots 1 and 2 open. Slot 0 needs no such link.
    /// </summary>
    public void RefreshShipSystems()
    {
        for (var i = 0; i < shipSystemButtons.Length; i++)
        {
            // -1 means no system occupies slot i, and it selects the empty-slot branch further
            // down.
            var systemType = -1;
            var systemIndex = 0;
            var placeAvailable = false;
            var placeBuilt = false;
            // The break below only leaves the inner slot loop, so later rows that also list i are
            // still checked. Both flags only ever switch from false to true, so one qualifying row
            // is enough.
            for (var place = 0; place < constructedPlacesAvailability.Length; ++place)
            {
                for (var slot = 0; slot < constructedPlacesAvailability[place].Length; ++slot)
                {
                    // Index 6 is the extra slot, and it only counts as reachable after
                    // AdditionalSystemUnlocked is set.
                    if (constructedPlacesAvailability[place][slot] == i &&
                        (i != 6 || AdditionalSystemUnlocked))
                    {
                        placeAvailable = true;
                        // This compares against the row index place, not against i. It is the
                        // system standing on the parent place that unlocks slot i. A system counts
                        // as finished only when currentBuildTurn equals turnsToBuild exactly.
                        for (var j = 0; j < systems.Count; ++j)
                        {
                            if (systems[j].constructedPlace == place &&
                                systems[j].turnsToBuild == systems[j].currentBuildTurn)
                                placeBuilt = true;
                        }

                        break;
                    }
                }
            }

            // Finds the system installed in slot i itself. If several entries share the slot, the
            // last one in the list wins.
            for (var index = 0; index < systems.Count; index++)
            {
                if (systems[index].constructedPlace != i)
                    continue;
                systemType = (int) systems[index].type;
                systemIndex = index;
            }

            // These lookups depend on the fixed child order of the slot button prefab: 0
            // background, 1 label, 2 icon, 3 fill, 5 toggle, 6 marker, 7 and 8 addons. Reordering
            // those children breaks every line here.
            var background = shipSystemButtons[i].transform.GetChild(0).GetComponent<UISprite>();
            var icon = shipSystemButtons[i].transform.GetChild(2).GetComponent<UISprite>();
            var builtMarker = shipSystemButtons[i].transform.GetChild(6).gameObject;
            var progressFill = shipSystemButtons[i].transform.GetChild(3).GetComponent<UISprite>();
            var progressLabel = shipSystemButtons[i].transform.GetChild(1).GetComponent<UILabel>();
            var activateToggle = shipSystemButtons[i].transform.GetChild(5).gameObject;
            var addon1Button = shipSystemButtons[i].transform.GetChild(7).gameObject;
            var addon2Button = shipSystemButtons[i].transform.GetChild(8).gameObject;
            var buttonCollider = shipSystemButtons[i].GetComponent<Collider>();
            var tooltip = shipSystemButtons[i].GetComponent<Tooltip>();
            if (systemType >= 0)
            {
                background.color = Color.white;
                icon.enabled = true;
                icon.spriteName = shipSystemsIconsNames[systemType];
                builtMarker.SetActive(true);
                buttonCollider.enabled = true;
                // The system is complete, so it gets the lit icon tint, an empty progress bar and
                // the full description tooltip. Each language text is assigned rather than
                // appended, so the status lines added below do not pile up across refreshes.
                if (systems[systemIndex].turnsToBuild == systems[systemIndex].currentBuildTurn)
                {
                    icon.color = new Color(0.4f, 1f, 1f);
                    progressFill.fillAmount = 0.0f;
                    progressLabel.text = string.Empty;
                    tooltip.text = shipSystemsTooltips[systemType];
                    tooltip.russianText = shipSystemsTooltipsRus[systemType];
                    tooltip.chineseText = shipSystemsTooltipsCN[systemType];
                    tooltip.frText = shipSystemsTooltipsFr[systemType];
                    tooltip.geText = shipSystemsTooltipsGe[systemType];
                    tooltip.spText = shipSystemsTooltips[systemType];

                    // The toggle only appears for systems flagged canBeActivated. Its indicator
                    // sprite mirrors isActivated, and each tooltip language gains a matching
                    // status line.
                    if (systems[systemIndex].canBeActivated)
                    {
                        activateToggle.SetActive(true);
                        var activeIndicator = activateToggle.transform.GetChild(1).GetComponentInChildren<UISprite>();
                        activeIndicator.enabled = systems[systemIndex].isActivated;
                        tooltip.text += systems[systemIndex].isActivated ? "\nActivated" : "\nDeactivated";
                        tooltip.russianText += systems[systemIndex].isActivated ? "\nАктивировано" : "\nДеактивировано";
                        tooltip.chineseText += systems[systemIndex].isActivated ? "\n已激活" : "\n已停用";
                        tooltip.frText += systems[systemIndex].isActivated ? "\nActivé(e)" : "\nDésactivé(e)";
                        tooltip.geText += systems[systemIndex].isActivated ? "\nAktiviert" : "\nDeaktiviert";
                        tooltip.spText += systems[systemIndex].isActivated ? "\nActivado" : "\nDesactivado";
                    }
                    else
                        activateToggle.SetActive(false);

                    // addonsAmount decides how many addon buttons show: 0 hides both, 1 shows only
                    // the first, and 2 or more shows both. An addon not yet bought shows a Plus
                    // sprite and its energy cost. A bought one shows the slot-select sprite and
                    // its description.
                    if (systems[systemIndex].addonsAmount > 0)
                    {
                        addon1Button.SetActive(true);
                        if (!systems[systemIndex].addon1)
                        {
                            addon1Button.GetComponent<Tooltip>().text =
                                addonsTooltips[systemType][0] + "\n 5 energy to add";
                            addon1Button.GetComponent<Tooltip>().russianText =
                                addonsTooltipsRus[systemType][0] + "\n 5 энергии для добавления";
                            addon1Button.GetComponent<Tooltip>().chineseText =
                                addonsTooltipsRus[systemType][0] + "\n 添加5点能量";
                            addon1Button.GetComponent<Tooltip>().frText =
                                addonsTooltips[systemType][0] + "\n 5 énergie à ajouter";
                            addon1Button.GetComponent<Tooltip>().geText =
                                addonsTooltips[systemType][0] + "\n 5 Energie hinzufügen";
                            addon1Button.GetComponent<Tooltip>().spText =
                                addonsTooltips[systemType][0] + "\n 5 de energía para agregar";
                            addon1Button.transform.GetChild(1).gameObject.GetComponent<UISprite>().spriteName = "Plus";
                        }
                        else
                        {
                            addon1Button.GetComponent<Tooltip>().text = addonsTooltips[systemType][0];
                            addon1Button.transform.GetChild(1).gameObject.GetComponent<UISprite>().spriteName =
                                "Item slot select";
                        }
                    }
                    else
                        addon1Button.SetActive(false);

                    if (systems[systemIndex].addonsAmount > 1)
                    {
                        addon2Button.SetActive(true);
                        if (!systems[systemIndex].addon2)
                        {
                            addon2Button.GetComponent<Tooltip>().text =
                                addonsTooltips[systemType][1] + "\n 5 energy to add";
                            addon2Button.GetComponent<Tooltip>().russianText =
                                addonsTooltipsRus[systemType][1] + "\n 5 энергии для добавления";
                            addon2Button.GetComponent<Tooltip>().chineseText =
                                addonsTooltipsRus[systemType][1] + "\n 添加5点能量";
                            addon2Button.GetComponent<Tooltip>().frText =
                                addonsTooltips[systemType][1] + "\n 5 énergie à ajouter";
                            addon2Button.GetComponent<Tooltip>().geText =
                                addonsTooltips[systemType][1] + "\n 5 Energie hinzufügen";
                            addon2Button.GetComponent<Tooltip>().spText =
                                addonsTooltips[systemType][1] + "\n 5 de energía para agregar";
                            addon2Button.transform.GetChild(1).gameObject.GetComponent<UISprite>().spriteName = "Plus";
                        }
                        else
                        {
                            addon2Button.GetComponent<Tooltip>().text = addonsTooltips[systemType][1];
                            addon2Button.transform.GetChild(1).gameObject.GetComponent<UISprite>().spriteName =
                                "Item slot select";
                        }
                    }
                    else
                        addon2Button.SetActive(false);
                }
                else
                {
                    // The system is still under construction. The bar fills by completed turns, so
                    // 2 of 5 turns gives a fill of 0.4 and the label "2/5". Activation and addons
                    // stay hidden until the build finishes.
                    icon.color = Color.grey;
                    progressFill.fillAmount = systems[systemIndex].currentBuildTurn / (float) systems[systemIndex].turnsToBuild;
                    progressLabel.text = systems[systemIndex].currentBuildTurn + "/" + systems[systemIndex].turnsToBuild;
                    activateToggle.SetActive(false);
                    addon1Button.SetActive(false);
                    addon2Button.SetActive(false);
                    tooltip.text = shipSystemsNames[systemType];
                    tooltip.russianText = shipSystemsNamesRus[systemType];
                    tooltip.chineseText = shipSystemsNamesCN[systemType];
                    tooltip.frText = shipSystemsNamesFr[systemType];
                    tooltip.geText = shipSystemsNamesGer[systemType];
                    tooltip.spText = shipSystemsNames[systemType];
                    tooltip.text += "\nStatus: Construction\n Drains 3 energy per turn";
                    tooltip.russianText += "\nСтатус: строительство\n Тратит 3 энергии за ход";
                    tooltip.chineseText += "\n施工。 每回合消耗3点能量";
                    tooltip.frText += "\nConstruction. Draine 3 énergie par tour";
                    tooltip.geText += "\nKonstruktion. Verbraucht 3 Energie pro Runde";
                    tooltip.spText += "\nConstrucción. Drena 3 de energía por turno";
                }
            }
            else
            {
                // The slot is empty. Everything tied to an installed system is hidden, and only
                // the build prompt may remain.
                builtMarker.SetActive(false);
                progressFill.fillAmount = 0.0f;
                progressLabel.text = string.Empty;
                activateToggle.SetActive(false);
                addon1Button.SetActive(false);
                addon2Button.SetActive(false);
                // Slot 0 is always offered for building. Any other slot needs both a listing row
                // and a finished system on that row's place.
                if ((placeAvailable && placeBuilt) || i == 0)
                {
                    buttonCollider.enabled = true;
                    icon.enabled = true;
                    background.color = Color.white;
                    icon.spriteName = "Plus";
                    icon.color = new Color(0.4f, 1f, 1f);
                    tooltip.text = "Construct new system";
                    tooltip.russianText = "Сконструировать новую систему";
                    tooltip.chineseText = "构建新系统";
                    tooltip.frText = "Contruire nouveau système";
                    tooltip.geText = "Installiere neues System";
                    tooltip.spText = "Construye un nuevo sistema";
                }
                else
                {
                    // The slot is unreachable. Disabling the collider blocks clicks, and the
                    // tooltip texts are cleared so nothing shows on hover.
                    buttonCollider.enabled = false;
                    icon.enabled = false;
                    background.color = Color.grey;
                    tooltip.text = string.Empty;
                    tooltip.russianText = string.Empty;
                    tooltip.chineseText = string.Empty;
                    tooltip.frText = string.Empty;
                    tooltip.geText = string.Empty;
                    tooltip.spText = string.Empty;
                }
            }

            // linksSprites[i - 1] is the link that leads into slot i, so there is one fewer link
            // than there are slot buttons, and slot 0 has none. The link lights up under the same
            // reachability rule used for the slot.
            if (i > 0)
            {
                if (placeAvailable && placeBuilt)
                    linksSprites[i - 1].color = new Color(0.4f, 1f, 1f);
                else
                    linksSprites[i - 1].color = Color.grey;
            }
        }

        // The lock graphic stays visible until the extra slot is bought through OnUnlockShip.
        lockGameobject.SetActive(!AdditionalSystemUnlocked);
        // Each feature button follows whether ContainsShipSystem reports its system type.
        // InterstellarBridge controls three buttons at once.
        weaponModButton.SetActive(ContainsShipSystem(ShipSystemType.WeaponModStation));
        radarQuestsButton.SetActive(ContainsShipSystem(ShipSystemType.Radar));
        implantsCraftButton.SetActive(ContainsShipSystem(ShipSystemType.ImplantCraftSystem));
        cyborgCraftButton.SetActive(ContainsShipSystem(ShipSystemType.CyborgConstructionStation));
        traitsAddButton.SetActive(ContainsShipSystem(ShipSystemType.PsychologyModule));
        contactMerchantButton.SetActive(ContainsShipSystem(ShipSystemType.InterstellarBridge));
        contactShipServicesButton.SetActive(ContainsShipSystem(ShipSystemType.InterstellarBridge));
        mercContactsButton.SetActive(ContainsShipSystem(ShipSystemType.InterstellarBridge));
        researchButton.SetActive(ContainsShipSystem(ShipSystemType.ResearchStation));
        shipHullBar.value = shipHealth / (float) shipMaxHealth;

        // Two thresholds are fractions of max hull and one is an absolute value. With a max of
        // 100, health 75 shows green, 45 shows yellow, 20 shows red, and 8 falls through to the
        // last branch. The text is the same in every branch, and only the colour changes.
        if (shipHealth > shipMaxHealth * 0.6f)
        {
            shipHullStatus.text = shipHealth + "/" + shipMaxHealth;
            shipHullStatus.color = Color.green;
        }
        else if (shipHealth > shipMaxHealth * 0.3f)
        {
            shipHullStatus.text = shipHealth + "/" + shipMaxHealth;
            shipHullStatus.color = Color.yellow;
        }
        else if (shipHealth > 10.0)
        {
            shipHullStatus.text = shipHealth + "/" + shipMaxHealth;
            shipHullStatus.color = Color.red;
        }
        else
        {
            shipHullStatus.text = shipHealth + "/" + shipMaxHealth;
            shipHullStatus.color = new Color(0.5f, 0.0f, 0.0f, 0.0f);
        }

        // Works out the net energy per turn, starting from the standard generator's +1. Each
        // unfinished system costs constructionCost, which is 3, or 2 when a ConstructionStation is
        // present. Among finished systems, an activated Bank costs 2, Radar 10, ImplantCraftSystem
        // 2 and EnergyShield 3, while a Generator adds 2 and an AdvancedGenerator adds 3, each
        // with one more if addon2 is set. Example: with a ConstructionStation, one unfinished
        // system and an active Bank, the balance is 1 - 2 - 2 = -3.
        var constructionCost = 3;
        if (ContainsShipSystem(ShipSystemType.ConstructionStation))
            constructionCost = 2;
        var powerBalance = 1;
        powerBalanceInfo.text = "Standart generator: +1";
        powerBalanceInfo.russianText = "Стандартный генератор: +1";
        powerBalanceInfo.chineseText = "发电机: +1";
        powerBalanceInfo.frText = "Générateur : +1";
        powerBalanceInfo.geText = "Generator: +1";
        powerBalanceInfo.spText = "Generador: +1";
        for (var i = 0; i < systems.Count; i++)
        {
            // Unfinished systems only pay construction cost. The per-type checks sit in the else
            // branch, so an unfinished generator adds nothing and an unfinished Bank drains
            // nothing extra.
            if (systems[i].currentBuildTurn < systems[i].turnsToBuild)
            {
                powerBalance -= constructionCost;
                powerBalanceInfo.text += "\n" + systems[i].type + " construction: -" + constructionCost;
                powerBalanceInfo.russianText += "\n" + systems[i].type + " строительство: -" + constructionCost;
                powerBalanceInfo.chineseText += "\n" + systems[i].type + " 施工: -" + constructionCost;
                powerBalanceInfo.frText += "\n" + systems[i].type + " construction: -" + constructionCost;
                powerBalanceInfo.geText += "\n" + systems[i].type + " konstruktion: -" + constructionCost;
                powerBalanceInfo.spText += "\n" + systems[i].type + " Construcción: -" + constructionCost;
            }
            else
            {
                if (systems[i].type == ShipSystemType.Bank)
                {
                    if (systems[i].isActivated)
                    {
                        powerBalance -= 2;
                        powerBalanceInfo.text += "\n" + systems[i].type + " operating: -2";
                        powerBalanceInfo.russianText += "\n" + systems[i].type + " производство: -2";
                        powerBalanceInfo.chineseText += "\n" + systems[i].type + " 生产: -2";
                        powerBalanceInfo.frText += "\n" + systems[i].type + " opérant: -2";
                        powerBalanceInfo.geText += "\n" + systems[i].type + " betrieb: -2";
                        powerBalanceInfo.spText += "\n" + systems[i].type + " producción: -2";
                    }
                }

                if (systems[i].type == ShipSystemType.Radar)
                {
                    if (systems[i].isActivated)
                    {
                        powerBalance -= 10;
                        powerBalanceInfo.text += "\nRadar fleet slowing: -10";
                        powerBalanceInfo.russianText += "\nРадар замедление флота: -10";
                        powerBalanceInfo.chineseText += "\n雷达舰队减速： -10";
                        powerBalanceInfo.frText += "\nRalentissement flotte : -10";
                        powerBalanceInfo.geText += "\nRadarflotte verlangsamt: -10";
                        powerBalanceInfo.spText += "\nEl radar de la armada baja la velocidad: -10";
                    }
                }

                if (systems[i].type == ShipSystemType.ImplantCraftSystem)
                {
                    if (systems[i].isActivated)
                    {
                        powerBalance -= 2;
                        powerBalanceInfo.text += "\nImplant system crafting: -2";
                        powerBalanceInfo.russianText += "\nИмплантанты производство: -2";
                        powerBalanceInfo.chineseText += "\n植入系统制作: -2";
                        powerBalanceInfo.frText += "\nSystème de fabrication d’implant: -2";
                        powerBalanceInfo.geText += "\nKonstruktion eines Implantatsystems: -2";
                        powerBalanceInfo.spText += "\nSistema de crafteo de implante -2";
                    }
                }

                if (systems[i].type == ShipSystemType.EnergyShield)
                {
                    if (systems[i].isActivated)
                    {
                        powerBalance -= 3;
                        powerBalanceInfo.text += "\nTeleport system active: -3";
                        powerBalanceInfo.russianText += "\nТелепорт система запущена: -3";
                        powerBalanceInfo.chineseText += "\n传送点: -3";
                        powerBalanceInfo.frText += "\nSystème de téléportation actif : -3";
                        powerBalanceInfo.geText += "\nTeleportsystem aktiv: -3";
                        powerBalanceInfo.spText += "\nSistema para tele-transportarse activado: -3";
                    }
                }

                // A finished Generator adds 2, or 3 with addon2. The breakdown line shows the same
                // figure that was added.
                if (systems[i].type == ShipSystemType.Generator)
                {
                    var generatorPower = 2;
                    powerBalance += 2;
                    if (systems[i].addon2)
                    {
                        ++powerBalance;
                        generatorPower = 3;
                    }

                    powerBalanceInfo.text += "\nAdditional generator: +" + generatorPower;
                    powerBalanceInfo.russianText += "\nДополнительный генератор: +" + generatorPower;
                    powerBalanceInfo.chineseText += "\n附加发电机: +" + generatorPower;
                    powerBalanceInfo.frText += "\nGénérateur(s) additionnel(s) : +" + generatorPower;
                    powerBalanceInfo.geText += "\nZusätzlicher Generator: +" + generatorPower;
                    powerBalanceInfo.spText += "\nGenerador extra: +" + generatorPower;
                }

                // Systems that are not an AdvancedGenerator end here. Every earlier per-type check
                // has already run for them.
                if (systems[i].type != ShipSystemType.AdvancedGenerator)
                    continue;
                var advancedPower = 3;
                powerBalance += 3;
                if (systems[i].addon2)
                {
                    ++powerBalance;
                    advancedPower = 4;
                }

                powerBalanceInfo.text += "\nAdvanced generator: +" + advancedPower;
                powerBalanceInfo.russianText += "\nПродвинутый генератор: +" + advancedPower;
                powerBalanceInfo.chineseText += "\n高级发电机: +" + advancedPower;
                powerBalanceInfo.frText += "\nGénérateur(s) additionnel(s) : +" + advancedPower;
                powerBalanceInfo.geText += "\nZusätzlicher Generator: +" + advancedPower;
                powerBalanceInfo.spText += "\nGenerador avanzado: +" + advancedPower;
            }
        }

        // Only positive totals get an explicit "+". Zero shows as "0", and negative totals already
        // carry their minus sign from the int-to-string conversion.
        powerBalanceLabel.text = (powerBalance > 0 ? "+" : string.Empty) + powerBalance;
    }

    /// <summary>
    /// Only posts a red notice to shipServiceMessages and changes no state.
    /// </summary>
    public void OnImplantsCraftButton()
    {
        shipServiceMessages.Add("This feature is not implemented in the game yet!", Color.red);
    }

    /// <summary>
    /// Does nothing while the parent of the first options sub-panel sits at its local origin.
    /// Otherwise it shows panel 2, marks the game as in a menu, redraws the systems and stops the
    /// ship button's flashing hint.
    /// </summary>
    public void ShipButton()
    {
        if (InterfaceManager.instance.optionsSubPanels[0].transform.parent.localPosition == Vector3.zero)
            return;
        ActivatePanel(2);
        inMenu = true;
        RefreshShipSystems();
        shipFlashing.SetActive(false);
        // A Unity object reference tests false once it has been destroyed. So on later calls these
        // checks skip tutorial panels that an earlier call already removed.
        if (!inTutorial || !InterfaceManager.instance.tutorialPanels[2])
            return;
        // During the tutorial, opening the ship shows tutorial step 2. Steps 0 and 1 are destroyed
        // if they are still present and active.
        InterfaceManager.instance.tutorialPanels[2].SetActive(true);
        if (InterfaceManager.instance.tutorialPanels[0] &&
            InterfaceManager.instance.tutorialPanels[0].activeSelf)
            Destroy(InterfaceManager.instance.tutorialPanels[0]);
        if (!InterfaceManager.instance.tutorialPanels[1] ||
            !InterfaceManager.instance.tutorialPanels[1].activeSelf)
            return;
        Destroy(InterfaceManager.instance.tutorialPanels[1]);
    }

    /// <summary>
    /// Returns to panel 0 and clears the in-menu flag that ShipButton set.
    /// </summary>
    public void CloseShipButton()
    {
        ActivatePanel(0);
        inMenu = false;
    }

    /// <summary>
    /// Opens the weapon merchant. It waits one second unless inTechShop is set, drops weapon
    /// entries with dataId 0 from the inventory while walking it, and fills the station assortment
    /// if it does not exist yet. It then lists the current mode's items and opens panels 3 and 1
    /// along with the inventory, character and squad views.
    /// </summary>
    private IEnumerator WaitUntilWRef()
    {
        if (!inTechShop)
            yield return new WaitForSeconds(1f);
        for (var index = 0; index < inventory.Count; ++index)
        {
            if (inventory[index].dataId == 0 && inventory[index].type == InvItemType.weapon)
                inventory.RemoveAt(index);
        }

        // The assortment is generated only while it is null, so each station keeps its stock
        // between visits. Random.Range is called again on every loop-condition check and never
        // returns 15. Indexes 0 to 11 always pass, so the list ends up with 12 to 14 items.
        if (station.weaponMerchantassortiment == null)
        {
            station.weaponMerchantassortiment = new List<InventoryItem>();
            for (var index = 0; index < Random.Range(12, 15); ++index)
            {
                var item = GetRandomItem();
                station.weaponMerchantassortiment.Add(item);
            }
        }

        // There are 15 fixed rows. Buy mode lists the station stock and sell mode lists the
        // player's inventory. Rows past the list length are hidden, and entries beyond the
        // fifteenth have no row.
        if (isBuying)
        {
            for (var index = 0; index < 15; ++index)
            {
                if (index < station.weaponMerchantassortiment.Count)
                {
                    wItems[index].SetActive(true);
                    wItemsIcons[index].spriteName = station.weaponMerchantassortiment[index].Icon;
                    wItemsHighs[index].enabled = false;
                    wItemsNames[index].text = station.weaponMerchantassortiment[index].name;
                }
                else
                    wItems[index].SetActive(false);
            }
        }
        else
        {
            for (var index = 0; index < 15; ++index)
            {
                if (index < inventory.Count)
                {
                    wItems[index].SetActive(true);
                    wItemsIcons[index].spriteName = inventory[index].Icon;
                    wItemsHighs[index].enabled = false;
                    wItemsNames[index].text = inventory[index].name;
                }
                else
                    wItems[index].SetActive(false);
            }
        }

        YourCreditsLabel1.text = currentMoney.ToString();
        wChosenItemWindow.SetActive(false);
        ActivatePanel(3);
        panels[1].SetActive(true);
        RefreshInventory();
        RefreshCharacterWindow();
        returnFromChars.SetActive(false);
        RefreshSquadManagent();
        OpenInventory();
    }

    /// <summary>
    /// Each row button's GameObject name must be its row index written as an integer, because that
    /// name becomes currentlySelectedItem. Convert.ToInt32 throws on any other name. The highlight
    /// loop lights only the row whose index matches.
    /// </summary>
    public void OnWeaponItemButton(GameObject go)
    {
        currentlySelectedItem = Convert.ToInt32(go.name);
        for (var index = 0; index < station.weaponMerchantassortiment.Count; index++)
            wItemsHighs[index].enabled = index == currentlySelectedItem;

        InventoryItem item;

        if (isBuying)
            item = station.weaponMerchantassortiment[currentlySelectedItem];
        else
            item = inventory[currentlySelectedItem];

        wChosenItemName.text = item.name;
        wChosenItemSprite.spriteName = item.Icon;
        // Once research 0 is done, buy prices drop by 20% and sell prices rise by 20%. Every price
        // below is truncated to an int after this factor is applied.
        var priceFactor = 1f;
        if (ResearchManager.instance.researched[0])
        {
            if (isBuying)
                priceFactor = 0.8f;
            else
                priceFactor = 1.2f;
        }

        switch (item.type)
        {
            case InvItemType.secondaryEquip:
                wChosenItemDesc.text = GetTooltip(InvItemType.secondaryEquip, item.dataId, false,
                    item.mods);
                // Equipment uses its equipmentPrices entry, less 7 when selling. For a listed
                // price of 30 sold with the research, that is (int)(1.2 * 23) = 27.
                wChosenItemPrice.text = ((int) (priceFactor * (equipmentPrices[item.dataId] -
                                                       (isBuying ? 0 : 7)))).ToString();
                break;
            case InvItemType.armor:
                // Armor price is (quality + 1) * 15 + 7 when buying and (quality + 1) * 7 + 5 when
                // selling. For quality 2 bought with the research, that is (int)(0.8 * 52) = 41.
                var armor = Character.GetArmor(item.dataId, item.isHelmet,
                    item.armorArchetype);
                int armorBase = (armor.quality + 1) * (isBuying ? 15 : 7);
                var armorExtra = isBuying ? 7 : 5;
                var armorPrice = (int)(priceFactor * (armorBase + armorExtra));
                var tooltip = GetTooltip(InvItemType.armor, item.dataId, item.isHelmet,
                    item.mods, item.armorArchetype);
                wChosenItemPrice.text = armorPrice.ToString();
                wChosenItemDesc.text = tooltip;
                break;
            case InvItemType.weapon:
                // dataId values below weaponsData.Length refer to built-in weapons. Higher values
                // point into the mod numbered modNumber, at offset dataId - weaponsData.Length. A
                // built-in weapon costs 5 + (quality + 1) * 25 to buy and 2 + (quality + 1) * 10
                // to sell, so quality 1 buys for 55 before research.
                if (item.dataId < Character.weaponsData.Length)
                {
                    var weapon = Character.weaponsData[item.dataId];
                    var weaponTooltip = GetTooltip(InvItemType.weapon, item.dataId, false,
                        item.mods);
                    int weaponPrice = (int) (priceFactor * ((isBuying ? 5 : 2) +
                                             (weapon.quality + 1) * (isBuying ? 25 : 10)));
                    wChosenItemPrice.text = weaponPrice.ToString();
                    wChosenItemDesc.text = weaponTooltip;
                }
                else
                {
                    // A mod weapon shows the mod's listed credit cost, doubled when buying, and
                    // this displayed figure does not go through priceFactor.
                    int modPrice =
                        ModImplementationManager.instance.mods[item.modNumber].weapCredCosts[
                            item.dataId - Character.weaponsData.Length];
                    if (isBuying)
                        modPrice *= 2;
                    wChosenItemPrice.text = modPrice.ToString();
                    wChosenItemDesc.text = GetTooltipMod(ModImplementationManager
                        .instance.mods[item.modNumber].customWeapons[
                            item.dataId - Character.weaponsData.Length]);
                }

                break;
        }

        // Selecting a row cancels any drag in progress. The dragged visual is parked far outside
        // the view and both drag ids are reset to -1.
        wChosenItemWindow.SetActive(true);
        isDragging = false;
        draggedTransform.localPosition = new Vector3(1000f, 1000f, 1000f);
        draggedId = -1;
        draggedFrom = -1;
    }

    /// <summary>
    /// Buys the assortment entry at currentlySelectedItem. It recomputes the price with the same
    /// branches OnWeaponItemButton uses for buying, applying the 0.8 research factor to every item
    /// type. If the player cannot pay, it returns silently and nothing changes.
    /// </summary>
    public void OnBuyItem()
    {
        var inventoryItem = station.weaponMerchantassortiment[currentlySelectedItem];
        var priceFactor = 1f;
        if (ResearchManager.instance.researched[0])
            priceFactor = 0.8f;
        var basePrice = 0;
        switch (inventoryItem.type)
        {
            case InvItemType.secondaryEquip:
                basePrice = equipmentPrices[inventoryItem.dataId];
                break;
            case InvItemType.armor:
                var armor = Character.GetArmor(inventoryItem.dataId, inventoryItem.isHelmet,
                    inventoryItem.armorArchetype);
                var armorBase = (armor.quality + 1) * (isBuying ? 15 : 7);
                var armorExtra = isBuying ? 7 : 5;
                // This is the price actually charged. It must match the figure shown by
                // OnWeaponItemButton, so keep the two formulas in mind when changing either one.
                basePrice = armorBase + armorExtra;
                break;
            case InvItemType.weapon:
                if (inventoryItem.dataId < Character.weaponsData.Length)
                {
                    var weapon = Character.weaponsData[inventoryItem.dataId];
                    basePrice = (isBuying ? 5 : 2) +
                           (weapon.quality + 1) * (isBuying ? 25 : 10);
                }
                else
                {
                    basePrice = ModImplementationManager.instance.mods[inventoryItem.modNumber].weapCredCosts[
                        inventoryItem.dataId - Character.weaponsData.Length];
                    if (isBuying)
                        basePrice *= 2;
                }

                break;
        }

        // The cast truncates, so a base of 52 with the factor 0.8 charges 41, not 42.
        var price = (int) (priceFactor * basePrice);
        if (currentMoney < price)
            return;
        
        // The inventory holds at most 18 items. When it is full, a red message is posted and no
        // credits are taken.
        if (inventory.Count < 18)
        {
            currentMoney -= price;
            creditsLabel.text = currentMoney.ToString();
            // The same item object moves from the station stock into the inventory. Removing it by
            // reference shifts later stock entries up one place.
            inventory.Add(inventoryItem);
            station.weaponMerchantassortiment.Remove(inventoryItem);
            // Relists the stock so the shifted entries fill the gap, and clears every highlight
            // because the old selection index no longer matches.
            for (var index = 0; index < 15; ++index)
            {
                if (index < station.weaponMerchantassortiment.Count)
                {
                    wItems[index].SetActive(true);
                    wItemsIcons[index].spriteName = station.weaponMerchantassortiment[index].Icon;
                    wItemsHighs[index].enabled = false;
                    wItemsNames[index].text = station.weaponMerchantassortiment[index].name;
                }
                else
                    wItems[index].SetActive(false);
            }

            wChosenItemWindow.SetActive(false);
            for (var index = 0; index < 15; ++index)
            {
                if (index < station.weaponMerchantassortiment.Count)
                {
                    wItems[index].SetActive(true);
                    wItemsIcons[index].spriteName = station.weaponMerchantassortiment[index].Icon;
                    wItemsHighs[index].enabled = false;
                    wItemsNames[index].text = station.weaponMerchantassortiment[index].name;
                }
                else
                    wItems[index].SetActive(false);
            }

            YourCreditsLabel1.text = currentMoney.ToString();
            // Plays interface sound 11 through the camera's AudioSource as purchase feedback.
            GameCameraMovement.instance.gameObject.GetComponent<AudioSource>()
                .PlayOneShot(interfaceSounds[11]);
            RefreshInventory();
        }
        else
        {
            statusMessage.Add("Inventory is full", Color.red);
        }
    }

    /// <summary>
    /// Sells the inventory entry at currentlySelectedItem. There is no money check or capacity
    /// limit here. The credits added use the sell-side formulas, scaled up by 1.2 once research 0
    /// is done.
    /// </summary>
    public void OnSellItem()
    {
        var inventoryItem = inventory[currentlySelectedItem];
        var priceFactor = 1f;
        if (ResearchManager.instance.researched[0])
            priceFactor = 1.2f;
        var basePrice = 0;
        switch (inventoryItem.type)
        {
            case InvItemType.secondaryEquip:
                basePrice = equipmentPrices[inventoryItem.dataId] - 7;
                break;
            case InvItemType.armor:
                // Armor reads Character.armorData directly and uses 5 + (quality + 1) * 7. Quality
                // 0 sold with the research gives (int)(1.2 * 12) = 14.
                var armor = Character.armorData[inventoryItem.dataId];
                basePrice = 5 + (armor.quality + 1) * 7;
                break;
            case InvItemType.weapon:
                if (inventoryItem.dataId < Character.weaponsData.Length)
                {
                    var weapon = Character.weaponsData[inventoryItem.dataId];
                    basePrice = 2 + (weapon.quality + 1) * 10;
                }
                else
                    basePrice = ModImplementationManager.instance.mods[inventoryItem.modNumber].weapCredCosts[
                        inventoryItem.dataId - Character.weaponsData.Length];
                break;
        }

        var price = (int) (priceFactor * basePrice);
        currentMoney += price;
        creditsLabel.text = currentMoney.ToString();
        // List.Remove takes out the first entry equal to the selected item. The rows below are
        // then relisted from the shortened inventory.
        inventory.Remove(inventoryItem);
        for (var index = 0; index < 15; ++index)
        {
            if (index < inventory.Count)
            {
                wItems[index].SetActive(true);
                wItemsIcons[index].spriteName = inventory[index].Icon;
                wItemsHighs[index].enabled = false;
                wItemsNames[index].text = inventory[index].name;
            }
            else
                wItems[index].SetActive(false);
        }

        wChosenItemWindow.SetActive(false);
        GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(interfaceSounds[11]);
        YourCreditsLabel1.text = currentMoney.ToString();
        RefreshCharacterWindow();
        RefreshInventory();
    }

    /// <summary>
    /// Switches to buy mode. Resetting currentlySelectedItem to -1 drops any index chosen in the
    /// other list, and the closed detail window hides the previous item's price. The depths 3 and 0
    /// draw the active tab's sprite above the inactive one.
    /// </summary>
    public void OnBuySubPanel()
    {
        isBuying = true;
        currentlySelectedItem = -1;
        for (var index = 0; index < 15; ++index)
        {
            if (index < station.weaponMerchantassortiment.Count)
            {
                wItems[index].SetActive(true);
                wItemsIcons[index].spriteName = station.weaponMerchantassortiment[index].Icon;
                wItemsHighs[index].enabled = false;
                wItemsNames[index].text = station.weaponMerchantassortiment[index].name;
            }
            else
                wItems[index].SetActive(false);
        }

        wChosenItemWindow.SetActive(false);
        buyButton.SetActive(true);
        sellButton.SetActive(false);
        wBuySPanelSprite.depth = 3;
        wSellSPanelSprite.depth = 0;
    }

    /// <summary>
    /// Mirror of OnBuySubPanel for sell mode. It swaps the buy and sell buttons and the tab depths,
    /// then lists the inventory instead of the stock.
    /// </summary>
    public void OnSellSubPanel()
    {
        isBuying = false;
        buyButton.SetActive(false);
        sellButton.SetActive(true);
        wBuySPanelSprite.depth = 0;
        wSellSPanelSprite.depth = 3;
        currentlySelectedItem = -1;
        for (var index = 0; index < 15; ++index)
        {
            if (index < inventory.Count)
            {
                wItems[index].SetActive(true);
                wItemsIcons[index].spriteName = inventory[index].Icon;
                wItemsHighs[index].enabled = false;
                wItemsNames[index].text = inventory[index].name;
            }
            else
                wItems[index].SetActive(false);
        }

        wChosenItemWindow.SetActive(false);
    }

    /// <summary>
    /// Opens the ship services panel, waiting one second unless inTechShop is set. The repair price
    /// is one credit per missing hull point, so 60 of 100 shows 40. The colour's red channel is max
    /// / health and its green channel is health / max, so full health gives equal red and green,
    /// and the tint shifts toward red as the hull drops.
    /// </summary>
    private IEnumerator WaitUntilSSRef()
    {
        if (!inTechShop)
            yield return new WaitForSeconds(1f);
        SSshipHealth.text = shipHealth + "/" + shipMaxHealth;
        var repairPrice = shipMaxHealth - shipHealth;
        SSshipRepairPriceLabel.text = repairPrice.ToString();
        SSshipColor.color = new Color(shipMaxHealth / (float) shipHealth, shipHealth / (float) shipMaxHealth, 0.0f,
            1f);
        ActivatePanel(4);
        shipShopMoney.text = currentMoney.ToString();
        shipShipFuel.text = currentFuel.ToString();
        additonalSystemButton.SetActive(!AdditionalSystemUnlocked);
    }

    /// <summary>
    /// Repairs as much as current credits allow, at one credit per hull point. With 40 points
    /// missing and 25 credits, health rises by 25, credits reach 0 and the price label shows 15.
    /// With no credits at all, it returns before changing anything.
    /// </summary>
    public void OnRepairShip()
    {
        if (currentMoney <= 0)
            return;
        var missingHealth = shipMaxHealth - shipHealth;
        var repairAmount = Mathf.Min(missingHealth, currentMoney);
        shipHealth += repairAmount;
        currentMoney -= repairAmount;
        creditsLabel.text = currentMoney.ToString();
        SSshipHealth.text = shipHealth + "/" + shipMaxHealth;
        missingHealth = shipMaxHealth - shipHealth;
        SSshipRepairPriceLabel.text = missingHealth.ToString();
        SSshipColor.color = new Color(shipMaxHealth / (float) shipHealth, shipHealth / (float) shipMaxHealth, 0.0f,
            1f);
        // The ship screen's hull bar and status colour are drawn by RefreshShipSystems, so they
        // are rebuilt after the hull changes.
        RefreshShipSystems();
        shipShopMoney.text = currentMoney.ToString();
        shipShipFuel.text = currentFuel.ToString();
    }

    /// <summary>
    /// Buys the extra system slot for 100 credits, once. Setting AdditionalSystemUnlocked lets
    /// RefreshShipSystems treat slot 6 as reachable and hide its lock.
    /// </summary>
    public void OnUnlockShip()
    {
        if (currentMoney >= 100 && !AdditionalSystemUnlocked)
        {
            currentMoney -= 100;
            creditsLabel.text = currentMoney.ToString();
            AdditionalSystemUnlocked = true;
            RefreshShipSystems();
        }

        // These panel updates run whether or not the purchase went through. Once the unlock is
        // owned, the buy button is hidden.
        additonalSystemButton.SetActive(!AdditionalSystemUnlocked);
        shipShopMoney.text = currentMoney.ToString();
        shipShipFuel.text = currentFuel.ToString();
        // Moves the first equipment tooltip's body far outside the view, which takes it off the
        // screen.
        equipTooltips[0].body.localPosition = new Vector3(-2000f, -2000f, 0.0f);
    }
}
