/*
 * Connects the battle, dialogue and quest interface buttons to the battle, game and talking-NPC
 * singletons. Most buttons carry their slot index as their GameObject name, and each handler
 * parses that name back into a list index. Hovering over an enemy button uses the shared flags
 * stillOnEn and currentEnHighlighted, with two delayed coroutines, so the camera follows the
 * pointer only when it rests on a button. Ship abilities are rebuilt from fully built ship systems
 * into shipAbilities, which is kept parallel to BattleManager.shipAbilitiesCharges by index.
 * Dialogue options and quest entries are rebuilt by destroying the buttons they created earlier
 * and making new ones.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Class that handles some interface elements and triggers on interface elements.
/// </summary>
public partial class InterfaceManager : MonoBehaviour {

    /// <summary>
    /// Clears chosen action and character panels
    /// </summary>
    public void ClearInterface()
    {
        // Only the two panels are hidden. No character or battle state changes, so a caller that
        // also wants to drop the chosen action has to call OnCancelAction or ClearChosenAction as
        // well.
        chosenActionGo.SetActive(false);
        chosenPanelGo.SetActive(false);
    }

    /// <summary>
    /// Triggers on confirm button (tells battle manager, that player want to do action on selected cell)
    /// </summary>
    public void OnConfirmButton()
    {
        // Nothing is checked here, so the click is passed on whenever the button can be clicked.
        // The battle manager decides what confirming means for the current choice.
        BattleManager.instance.ConfirmAction();
    }

    /// <summary>
    /// Triggers on cancel button (clears choices)
    /// </summary>
    public void OnCancelAction()
    {
        // inButton is cleared here as well as in ExitButton, so the flag reads false after a
        // cancel even if no exit event followed.
        inButton = false;
        // chosenCharacter is used without a null check, so this handler expects a character to be
        // selected.
        BattleManager.instance.chosenCharacter.ClearChosenAction();
        // Walks every cell of the 2D grid, with dimension 0 as x and dimension 1 as y. cellsGos is
        // indexed with the same x and y as cells.
        for (int x = 0; x < BattleManager.instance.cells.GetLength(0); x++)
        {
            for (int y = 0; y < BattleManager.instance.cells.GetLength(1); y++)
            {
                // Unwalkable cells are skipped, so ActivateFloorEffect is called only on cells
                // with some other content.
                if (BattleManager.instance.cells[x, y].content != CellContent.Unwalkable)
                {
                    BattleManager.instance.cellsGos[x, y].ActivateFloorEffect(false, 0);
                }
            }
        }
    }

    /// <summary>
    /// Triggers on a button of ability (tells battle manager, that player wants to perform this ability)
    /// </summary>
    /// <param name="go">Button game object</param>
    public void OnActionButton(GameObject go)
    {
        // The button's name holds its slot index, so a button named "3" maps to
        // availableActions[3]. Convert.ToInt32 throws FormatException for a name that is not a
        // number, so every action button must be named with digits only.
        int actionNumber = System.Convert.ToInt32(go.name);
        // Indices below availableActions.Count are built-in actions. A click is rejected after the
        // battle has ended or when no character is selected.
        if (!BattleManager.instance.ended && BattleManager.instance.chosenCharacter &&
            actionNumber < BattleManager.instance.chosenCharacter.availableActions.Count)
        {
            // When haveControl is false the click passes the checks but has no effect.
            if (BattleManager.instance.haveControl)
            {
                // No target cell is given here. OnEnemyInSightButton is one place that later calls
                // ChooseAction with a cell.
                BattleManager.instance.chosenCharacter.ChooseAction(BattleManager.instance.chosenCharacter.availableActions[actionNumber], null);
            }
        }
        // Mod abilities take the slots right after the built-in ones. For example, with 4
        // available actions and 2 mod abilities, buttons 4 and 5 map to customModAbilities[0] and
        // [1], and button 6 fails both range checks and does nothing.
        if (ModImplementationManager.instance.mods.Count > 0)
        {
            if (!BattleManager.instance.ended && BattleManager.instance.chosenCharacter &&
            actionNumber >= BattleManager.instance.chosenCharacter.availableActions.Count)
            {
                if (BattleManager.instance.haveControl)
                {
                    if (actionNumber < BattleManager.instance.chosenCharacter.availableActions.Count + 
                        BattleManager.instance.chosenCharacter.customModAbilities.Count)
                    {
                        // Subtracting availableActions.Count turns the button index into a
                        // zero-based index into customModAbilities, so button 5 with 4 actions
                        // becomes mod ability 1.
                        BattleManager.instance.chosenCharacter.customModAbilities[actionNumber - BattleManager.instance.chosenCharacter.availableActions.Count].PickAbility(null);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Triggers on character portrait button (focuses on character)
    /// </summary>
    public void OnPortraitButton()
    {
        // Without control or a selected character, the camera is left where it is.
        if (!BattleManager.instance.haveControl || BattleManager.instance.chosenCharacter == null)
            return;
        GameCameraMovement.instance.moving = true;
        // The target is the character's Transform, a reference rather than a copied position, so
        // it follows the character as it moves.
        GameCameraMovement.instance.centerVector = BattleManager.instance.chosenCharacter.transform;
    }

    /// <summary>
    /// Triggers on a button of an enemy in sight (tells battle manager, what enemy is player attacking and automatically picks ability, depending on activated characters weapon)
    /// </summary>
    /// <param name="go">Button game object</param>
    public void OnEnemyInSightButton(GameObject go)
    {
        // The button's name is an index into enemiesInSight, parsed the same way as for action
        // buttons.
        int enemyNumber = System.Convert.ToInt32(go.name);
        // A click counts only while the battle is running, the index is inside enemiesInSight and
        // currentWeapon.id is 0 or more. In any other case nothing happens.
        if (!BattleManager.instance.ended && BattleManager.instance.chosenCharacter.enemiesInSight.Count > enemyNumber && BattleManager.instance.chosenCharacter.currentWeapon.id >= 0 && BattleManager.instance.chosenCharacter != null)
        {
            // If the character has already chosen one of these targeted actions, that action is
            // kept and only the target is filled in. For example, with AimedShot chosen, clicking
            // enemy 1 calls ChooseAction(AimedShot, enemiesInSight[1].currentCell).
            if (BattleManager.instance.chosenCharacter.chosenAction == ChosenAction.Attack ||
                BattleManager.instance.chosenCharacter.chosenAction == ChosenAction.AimedShot ||
                BattleManager.instance.chosenCharacter.chosenAction == ChosenAction.FuriousAttack ||
                BattleManager.instance.chosenCharacter.chosenAction == ChosenAction.Barrage ||
                BattleManager.instance.chosenCharacter.chosenAction == ChosenAction.CalculatedShot ||
                BattleManager.instance.chosenCharacter.chosenAction == ChosenAction.Lasso ||
                BattleManager.instance.chosenCharacter.chosenAction == ChosenAction.MentalAttack ||
                BattleManager.instance.chosenCharacter.chosenAction == ChosenAction.OneMinigun ||
                BattleManager.instance.chosenCharacter.chosenAction == ChosenAction.Knockout)
            {
                BattleManager.instance.chosenCharacter.ChooseAction(BattleManager.instance.chosenCharacter.chosenAction, BattleManager.instance.chosenCharacter.enemiesInSight[enemyNumber].currentCell);
            }
            else
            {
                // Any other chosen action, including ChosenAction.None, falls back to a plain
                // Attack on the enemy's cell, so clicking an enemy always produces an attack of
                // some kind.
                BattleManager.instance.chosenCharacter.ChooseAction(ChosenAction.Attack, BattleManager.instance.chosenCharacter.enemiesInSight[enemyNumber].currentCell);
            }
        }
    }

    /// <summary>
    /// Triggers when mouse is hovered on enemy in sight button (focuses on the target and shows accuracy)
    /// </summary>
    /// <param name="go">Button game object</param>
    public void OnEnemyInSightHighlight(GameObject go)
    {
        // Hovering does nothing once the battle has ended.
        if (BattleManager.instance.ended)
            return;
        int enemyNumber = System.Convert.ToInt32(go.name);
        // stillOnEn is set before the coroutine starts, so the delayed check in
        // WaitBeforeCameraShow can tell whether the pointer has left in the meantime.
        // OnEnemyInSightOut clears it.
        stillOnEn = true;
        StartCoroutine(WaitBeforeCameraShow(enemyNumber));
        // The accuracy label is written at once, unlike the camera move. GetAccuracy's result is
        // rounded to the nearest integer and clamped to 0..100, so 104.6 shows as 100% and 37.4 as
        // 37%.
        go.GetComponentInChildren<UILabel>().text = Mathf.Clamp(Mathf.RoundToInt(BattleManager.instance.chosenCharacter.GetAccuracy(BattleManager.instance.chosenCharacter.enemiesInSight[enemyNumber].currentCell)), 0, 100) + "%";
    }

    /// <summary>
    /// Waits for a small amount of time before zooming in, so you don't spam camera zoom.
    /// </summary>
    /// <param name="enemyNumber">Enemy number</param>
    /// <returns></returns>
    IEnumerator WaitBeforeCameraShow(int enemyNumber)
    {
        // Because of the 0.2 second wait, a pointer sweeping quickly across several buttons moves
        // the camera only if it is still resting on one when the wait ends.
        yield return new WaitForSeconds(0.2f);
        // Everything is checked again after the wait, because the battle, the selected character
        // or the enemy list can change across frames. The camera also moves only while no action
        // is chosen.
        if (stillOnEn && !BattleManager.instance.ended && BattleManager.instance.chosenCharacter != null &&
               BattleManager.instance.chosenCharacter.chosenAction == ChosenAction.None && BattleManager.instance.chosenCharacter.enemiesInSight != null &&
               BattleManager.instance.chosenCharacter.enemiesInSight.Count > enemyNumber && BattleManager.instance.chosenCharacter.enemiesInSight[enemyNumber] != null)
        {
            // The battle manager's camera script is used here, while OnPortraitButton goes through
            // GameCameraMovement.instance.
            BattleManager.instance.cameraScript.centerVector = BattleManager.instance.chosenCharacter.enemiesInSight[enemyNumber].transform;
            BattleManager.instance.chosenCharacter.enemiesInSight[enemyNumber].selectionEffect.SetActive(true);
            // currentEnHighlighted records which enemy's selection effect was turned on, so
            // OnEnemyInSightOut can turn the same one off.
            currentEnHighlighted = enemyNumber;
        }
    }

    /// <summary>
    /// Triggers when mouse is not hovering on enemy button anymore, removes outline and clears enemy buttons
    /// </summary>
    public void OnEnemyInSightOut()
    {
        if (BattleManager.instance.ended)
            return;
        // The accuracy text is cleared on every created enemy button, not only the one that was
        // hovered.
        for (int i = 0; i < createdEnemiesInSight.Count; i++)
            createdEnemiesInSight[i].GetComponentInChildren<UILabel>().text = string.Empty;
        // A value of -1 means no enemy is highlighted. The highlight is undone only while no
        // action is chosen, which matches the condition under which it was set.
        if (currentEnHighlighted >= 0 && BattleManager.instance.chosenCharacter.chosenAction == ChosenAction.None)
        {
            if (currentEnHighlighted < BattleManager.instance.chosenCharacter.enemiesInSight.Count && currentEnHighlighted >= 0)
            {
                if (BattleManager.instance.chosenCharacter && currentEnHighlighted < BattleManager.instance.chosenCharacter.enemiesInSight.Count && currentEnHighlighted >= 0)
                {
                    // The selection effect is turned off at once, while the camera's return to the
                    // character is delayed.
                    BattleManager.instance.chosenCharacter.enemiesInSight[currentEnHighlighted].selectionEffect.SetActive(false);
                    StartCoroutine(WaitBeforeCameraOut());
                }
            }
            // Reset to -1 whenever the outer check passed, even if the index no longer fits the
            // enemy list, so an old index is not used again.
            currentEnHighlighted = -1;
        }

        // Cleared last, so any WaitBeforeCameraShow that is still waiting sees false and skips its
        // camera move.
        stillOnEn = false;
    }


    /// <summary>
    /// Waits a bit of time, before zooming camera out, so camera doesn't spam beween zooms.
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitBeforeCameraOut()
    {
        // This uses the same 0.2 second delay as WaitBeforeCameraShow, so quickly moving between
        // enemy buttons does not bounce the camera.
        yield return new WaitForSeconds(0.2f);
        // If the pointer has entered another enemy button during the wait, stillOnEn is true again
        // and the camera stays on the new target.
        if (!stillOnEn)
            BattleManager.instance.cameraScript.centerVector = BattleManager.instance.chosenCharacter.transform;
    }

    /// <summary>
    /// Sets is pointing to button variable to true (if button doesn't have more specific trigger)
    /// </summary>
    public void EnterButton()
    {
        // inButton is shared with ExitButton and OnCancelAction, which both set it to false.
        inButton = true;
    }

    /// <summary>
    /// Sets is pointing to button variable to false (if button doesn't have more specific trigger)
    /// </summary>
    public void ExitButton()
    {
        inButton = false;
    }

    /// <summary>
    /// Shows abilities tooltip on the mouse over.
    /// </summary>
    /// <param name="go">GameObject of the button</param>
    public void OnAbilityTooltip(GameObject go)
    {
        int actionNumber = System.Convert.ToInt32(go.name);
        // The index must be below both availableActions.Count and absTooltips.Length, so mod
        // ability slots never open a tooltip here.
        if (BattleManager.instance.chosenCharacter && actionNumber < BattleManager.instance.chosenCharacter.availableActions.Count && actionNumber < absTooltips.Length)
        {
            // PlayForward here and PlayReverse in OnAbilityTooltipClose act on the same entry.
            // Both methods use the same index check so every open has a matching close.
            absTooltips[actionNumber].PlayForward();
        }
    }

    /// <summary>
    /// Hides abilities tooltip when the mouse leaves.
    /// </summary>
    /// <param name="go">GameObject of the button</param>
    public void OnAbilityTooltipClose(GameObject go)
    {
        int actionNumber = System.Convert.ToInt32(go.name);
        if (BattleManager.instance.chosenCharacter && actionNumber < BattleManager.instance.chosenCharacter.availableActions.Count && actionNumber < absTooltips.Length)
        {
            absTooltips[actionNumber].PlayReverse();
        }
    }

    /// <summary>
    /// Refreshes abilities in the battle, in case player upgraded the ship
    /// </summary>
    public void RefreshShipAbilities()
    {
        // The list is rebuilt from empty on each call. BattleManager.shipAbilitiesCharges is only
        // added to or increased here, and charges[k] belongs to shipAbilities[k].
        shipAbilities.Clear();
        // Without a GameManager the method returns before the button loop, so the slot objects
        // keep whatever state they had.
        if (!GameManager.instance)
            return;

        // A system counts only when fully built, that is, when currentBuildTurn equals
        // turnsToBuild. Several built systems of one type stack into a single ability entry whose
        // charges are summed.
        for (int i = 0; i < GameManager.instance.systems.Count; ++i)
        {
            if (GameManager.instance.systems[i].type == GameManager.ShipSystemType.PhotonCannon)
            {
                if (GameManager.instance.systems[i].turnsToBuild == GameManager.instance.systems[i].currentBuildTurn)
                {
                    if (!shipAbilities.Contains(ShipAbility.OrbitalStrike))
                    {
                        // The first built PhotonCannon adds OrbitalStrike with 1 charge, and each
                        // further one adds 1 more. Three built cannons give one OrbitalStrike
                        // entry with 3 charges.
                        shipAbilities.Add(ShipAbility.OrbitalStrike);
                        BattleManager.instance.shipAbilitiesCharges.Add(1);
                    }
                    else
                        BattleManager.instance.shipAbilitiesCharges[shipAbilities.IndexOf(ShipAbility.OrbitalStrike)] += 1;
                }
            }

            if (GameManager.instance.systems[i].type == GameManager.ShipSystemType.ShockCannon)
            {
                if (GameManager.instance.systems[i].turnsToBuild == GameManager.instance.systems[i].currentBuildTurn)
                {
                    if (!shipAbilities.Contains(ShipAbility.ShockStrike))
                    {
                        shipAbilities.Add(ShipAbility.ShockStrike);
                        // ShockCannon charges come in steps of 2, so two built cannons give one
                        // ShockStrike entry with 4 charges.
                        BattleManager.instance.shipAbilitiesCharges.Add(2);
                    }
                    else
                        BattleManager.instance.shipAbilitiesCharges[shipAbilities.IndexOf(ShipAbility.ShockStrike)] += 2;
                }
            }

            if (GameManager.instance.systems[i].type == GameManager.ShipSystemType.EnergyShield)
            {
                if (GameManager.instance.systems[i].turnsToBuild == GameManager.instance.systems[i].currentBuildTurn)
                {
                    if (!shipAbilities.Contains(ShipAbility.EnergyShield))
                    {
                        // One EnergyShield system unlocks three abilities at once, each with 1
                        // charge, added one after another in this order.
                        shipAbilities.Add(ShipAbility.EnergyShield);
                        BattleManager.instance.shipAbilitiesCharges.Add(1);
                        shipAbilities.Add(ShipAbility.Evacuation);
                        BattleManager.instance.shipAbilitiesCharges.Add(1);
                        shipAbilities.Add(ShipAbility.RemoteDefibrilator);
                        BattleManager.instance.shipAbilitiesCharges.Add(1);
                    }
                    else
                    {
                        // IndexOf finds each of the three entries, so a second built shield system
                        // gives each of them 2 charges.
                        BattleManager.instance.shipAbilitiesCharges[shipAbilities.IndexOf(ShipAbility.EnergyShield)] += 1;
                        BattleManager.instance.shipAbilitiesCharges[shipAbilities.IndexOf(ShipAbility.Evacuation)] += 1;
                        BattleManager.instance.shipAbilitiesCharges[shipAbilities.IndexOf(ShipAbility.RemoteDefibrilator)] += 1;
                    }
                }
            }

            if (GameManager.instance.systems[i].type == GameManager.ShipSystemType.DroneConstructionStation)
            {
                if (GameManager.instance.systems[i].turnsToBuild == GameManager.instance.systems[i].currentBuildTurn)
                {
                    if (!shipAbilities.Contains(ShipAbility.DroneScouting))
                    {
                        // DroneScouting and AidStation are always added together, followed by
                        // Turret only when this system's addon1 is set.
                        shipAbilities.Add(ShipAbility.DroneScouting);
                        shipAbilities.Add(ShipAbility.AidStation);
                        if (GameManager.instance.systems[i].type == GameManager.ShipSystemType.DroneConstructionStation)
                        {
                            if (GameManager.instance.systems[i].addon1)
                            {
                                shipAbilities.Add(ShipAbility.Turret);
                                // Every charge added in this branch is 1, so the charge values
                                // line up with DroneScouting, AidStation and Turret even though
                                // Turret's charge is appended first.
                                BattleManager.instance.shipAbilitiesCharges.Add(1);
                            }
                        }
                        BattleManager.instance.shipAbilitiesCharges.Add(1);
                        BattleManager.instance.shipAbilitiesCharges.Add(1);
                    }
                    else
                    {
                        // Each further built drone station adds 1 charge to DroneScouting and
                        // AidStation, and to Turret when that station has addon1.
                        BattleManager.instance.shipAbilitiesCharges[shipAbilities.IndexOf(ShipAbility.DroneScouting)] += 1;
                        BattleManager.instance.shipAbilitiesCharges[shipAbilities.IndexOf(ShipAbility.AidStation)] += 1;
                        if (GameManager.instance.systems[i].type == GameManager.ShipSystemType.DroneConstructionStation)
                        {
                            if (GameManager.instance.systems[i].addon1)
                            {
                                BattleManager.instance.shipAbilitiesCharges[shipAbilities.IndexOf(ShipAbility.Turret)] += 1;
                            }
                        }
                    }
                }
            }
        }

        // Slots map to shipAbilities by index. Slots beyond the list are hidden, so with 5
        // abilities and 8 slots, slots 5 to 7 are turned off, and an ability beyond the last slot
        // gets no button.
        for (int i = 0; i < shipAbilitiesGos.Length; i++)
        {
            if (i < shipAbilities.Count)
            {
                shipAbilitiesGos[i].SetActive(true);
                // The children named "price" and "icon" are looked up by name in each slot, and
                // the charge count is written into the price label.
                UILabel chargesLabel = shipAbilitiesGos[i].transform.Find("price").GetComponent<UILabel>();
                chargesLabel.text = BattleManager.instance.shipAbilitiesCharges[i].ToString();
                UISprite iconSprite = shipAbilitiesGos[i].transform.Find("icon").GetComponent<UISprite>();
                // Each ability sets its English and Russian tooltip text and its icon sprite. Only
                // OrbitalStrike also sets the icon's height and local position.
                switch (shipAbilities[i])
                {
                    case ShipAbility.OrbitalStrike:
                        shipAbilitiesGos[i].GetComponent<Tooltip>().text = "Orbital strike \n Attacks target position with ship's photon cannons and deals  damage to all enemies in area";
                        shipAbilitiesGos[i].GetComponent<Tooltip>().russianText = "Орбитальный удар \n Атакует указанную позицию и наносит урон всем врага в радиусе";
                        iconSprite.spriteName = "minigun";
                        iconSprite.height = 88;
                        iconSprite.transform.localPosition = new Vector3(-6, 12, 0);
                        break;
                    case ShipAbility.Evacuation:
                        shipAbilitiesGos[i].GetComponent<Tooltip>().text = "Evacuation \nEvacuates and stops the mission";
                        shipAbilitiesGos[i].GetComponent<Tooltip>().russianText = "Эвакуация \nЭвакуирует и останавливает миссию";
                        iconSprite.spriteName = "transportation-rings";
                        break;
                    case ShipAbility.EnergyShield:
                        shipAbilitiesGos[i].GetComponent<Tooltip>().text = "Energy shield\nCreates energy shield in area, that increases armor of all characters";
                        shipAbilitiesGos[i].GetComponent<Tooltip>().russianText = "Энергощит\nСоздает энергощит в радиусе который увеличивает броню всех внутри";
                        iconSprite.spriteName = "microscope-lens";
                        break;
                    case ShipAbility.DroneScouting:
                        shipAbilitiesGos[i].GetComponent<Tooltip>().text = "Drone scouting\nScouts the map with the drones";
                        shipAbilitiesGos[i].GetComponent<Tooltip>().russianText = "Дроны\nИсследует карту с помощью дронов ";
                        iconSprite.spriteName = "DroneScout";
                        break;
                    case ShipAbility.AidStation:
                        shipAbilitiesGos[i].GetComponent<Tooltip>().text = "Aid station\nDrops aid station on the battlefield that provides cover, energy shield, and healing";
                        shipAbilitiesGos[i].GetComponent<Tooltip>().russianText = "Станция поддержки\nСбрасывает станцию поддержки на поле боя, которая дает укрытие, энергощит и лечит всех вокруг";
                        iconSprite.spriteName = "AidStation";
                        break;
                    case ShipAbility.Turret:
                        shipAbilitiesGos[i].GetComponent<Tooltip>().text = "Turret\nDrops turret on the battlefield that attacks enemies";
                        shipAbilitiesGos[i].GetComponent<Tooltip>().russianText = "Турель\nСбрасывает турель на поле боя которая атакует всех врагов";
                        iconSprite.spriteName = "Turret";
                        break;
                    case ShipAbility.ShockStrike:
                        shipAbilitiesGos[i].GetComponent<Tooltip>().text = "Shock strike\nStuns enemy for 2 turns";
                        shipAbilitiesGos[i].GetComponent<Tooltip>().russianText = "Шоковый удар\nНаносит врагу 50 урона и оглушает его на 2 хода";
                        iconSprite.spriteName = "thunderstruck";
                        break;
                    case ShipAbility.RemoteDefibrilator:
                        shipAbilitiesGos[i].GetComponent<Tooltip>().text = "Remote defibrilator\nDefibrilates fallen soldier with 100% hp";
                        shipAbilitiesGos[i].GetComponent<Tooltip>().russianText = "Удаленный дефибрилятор\nПоднимает солдата с 100% здоровья";
                        iconSprite.spriteName = "Defibrilator";
                        break;
                }
            }
            else
            {
                shipAbilitiesGos[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Triggers on click, tells manager in what way should we handle player's click
    /// </summary>
    /// <param name="go">Button game object</param>
    public void OnChooseShipAbility(GameObject go)
    {
        // The button's name is the slot index, matching the order in which RefreshShipAbilities
        // filled shipAbilities and shipAbilitiesCharges.
        int actionNumber = System.Convert.ToInt32(go.name);
        ShipAbility ability = shipAbilities[actionNumber];
        // Any pending character action is cleared before the charge check, so clicking a slot with
        // no charges still drops the character's chosen action.
        if (BattleManager.instance.chosenCharacter)
        {
            BattleManager.instance.chosenCharacter.ClearChosenAction();
        }
        // With 0 charges nothing else happens: no ship ability is chosen and no highlight is
        // shown.
        if (BattleManager.instance.shipAbilitiesCharges[actionNumber] > 0)
        {
            // Abilities that need a target only become chosenShipAbility here, and their charge is
            // not spent in this method. DroneScouting and Evacuation take effect and spend their
            // charge at once.
            BattleManager.instance.chosenShipAbility = ability;
            if (BattleManager.instance.chosenCharacter)
            {
                BattleManager.instance.chosenCharacter.ClearChosenAction();
            }
            // The child named "high" is enabled to mark the slot as selected. This method never
            // turns it off again.
            go.transform.Find("high").GetComponent<UISprite>().enabled = true;
            switch (ability)
            {
                case ShipAbility.OrbitalStrike:
                    // Area abilities enable interfaceEffects[4] and scale interfaceEffects[6]. The
                    // scale is 6 for OrbitalStrike and AidStation, 8 for EnergyShield and 2 for
                    // Turret.
                    BattleManager.instance.interfaceEffects[4].SetActive(true);
                    BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(6, 6, 6);
                    BattleManager.instance.ClearPathPreview();
                    break;
                // ShockStrike also clears highlighted cells, and it enables effects 0 and 2
                // instead of the scaled area effect.
                case ShipAbility.ShockStrike:
                    BattleManager.instance.ClearPathPreview();
                    BattleManager.instance.CLearHighlightedCElls();
                    BattleManager.instance.interfaceEffects[0].SetActive(true);
                    BattleManager.instance.interfaceEffects[2].SetActive(true);
                    break;
                case ShipAbility.EnergyShield:
                    BattleManager.instance.interfaceEffects[4].SetActive(true);
                    BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(8, 8, 8);
                    BattleManager.instance.ClearPathPreview();
                    break;
                case ShipAbility.DroneScouting:

                    // The charge is taken before scouting, and RefAbsButtons then rewrites the
                    // labels, so a slot showing 1 changes to 0.
                    BattleManager.instance.shipAbilitiesCharges[actionNumber]--;
                    ScoutTheMap();
                    RefAbsButtons();
                    break;
                case ShipAbility.Evacuation:
                    // Evacuation is allowed only when savedType is below 9. Otherwise the charge
                    // is kept and a red popup is shown.
                    if (BattleManager.instance.savedType < 9)
                    {
                        BattleManager.instance.shipAbilitiesCharges[actionNumber]--;
                        BattleManager.instance.Evacuation();
                    }
                    else
                    {
                        effectAppliedPopup.Add("Can't evacuate from this mission!", Color.red, 0);
                    }
                    break;
                case ShipAbility.AidStation:
                    BattleManager.instance.interfaceEffects[4].SetActive(true);
                    BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(6, 6, 6);
                    BattleManager.instance.ClearPathPreview();
                    break;
                case ShipAbility.Turret:
                    BattleManager.instance.interfaceEffects[4].SetActive(true);
                    BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(2, 2, 2);
                    BattleManager.instance.ClearPathPreview();
                    break;
                // Values without their own case, such as RemoteDefibrilator, only clear the path
                // preview and the highlighted cells.
                default:
                    BattleManager.instance.ClearPathPreview();
                    BattleManager.instance.CLearHighlightedCElls();
                    break;
            }
        }
    }

    /// <summary>
    /// Refreshes amount of charges of abilities in the battle
    /// </summary>
    public void RefAbsButtons()
    {
        // Only the label text changes. Active state, icons and tooltips are set by
        // RefreshShipAbilities, so this must run after that method has prepared the slots.
        for (int i = 0; i < shipAbilitiesGos.Length; i++)
        {
            if (i < shipAbilities.Count)
            {
                UILabel chargesLabel = shipAbilitiesGos[i].transform.Find("price").GetComponent<UILabel>();
                chargesLabel.text = BattleManager.instance.shipAbilitiesCharges[i].ToString();
            }
        }
    }

    /// <summary>
    /// Instance drones that move across the map
    /// </summary>
    public void ScoutTheMap()
    {
        // One scoutDrone copy is spawned at the world origin with no rotation. Nothing here keeps
        // a reference to it.
        Instantiate(scoutDrone, Vector3.zero, Quaternion.identity);
    }

    /// <summary>
    /// Refreshes dialogue window, creates buttons with available dialogue options
    /// </summary>
    public void RefreshDialogue()
    {
        // Old option buttons are destroyed and the list is emptied before new ones are made, so
        // repeated refreshes do not pile up buttons.
        for (int i = 0; i < createdButtons.Count; i++)
        {
            Destroy(createdButtons[i]);
        }
        createdButtons.Clear();
        // The answer label shows currentAnswer even if no option button ends up placed.
        answerLabel.text = currentNpcTalking.currentAnswer;
        // buttonsPlaced counts the buttons actually placed, not the loop index, so skipped options leave
        // no gaps. Each placed button sits 56 units below the one before it.
        int buttonsPlaced = 0;
        for (int i = 0; i < currentNpcTalking.currentQuestions.Length; i++)
        {
            // Each entry of currentQuestions is an index into allDialogue. Only entries marked
            // availableYet become buttons.
            if (currentNpcTalking.allDialogue[currentNpcTalking.currentQuestions[i]].availableYet)
            {
                // A line that offers a quest (quest 0 or more and not a return line) is hidden
                // while that quest is already in GameManager.currentQuests. For example, a line
                // offering quest 7 disappears once quest 7 has been taken.
                if (currentNpcTalking.allDialogue[currentNpcTalking.currentQuestions[i]].quest >= 0 && !currentNpcTalking.allDialogue[currentNpcTalking.currentQuestions[i]].questReturn)
                {
                    bool haveQuest = false;
                    for (int j = 0; j < GameManager.instance.currentQuests.Count; j++)
                    {
                        if (GameManager.instance.currentQuests[j].id == currentNpcTalking.allDialogue[currentNpcTalking.currentQuestions[i]].quest)
                        {
                            haveQuest = true;
                            break;
                        }
                    }
                    if (haveQuest)
                    {
                        // continue skips the rest of the loop body, so buttonsPlaced is not
                        // increased and the next option takes this slot's position.
                        continue;
                    }
                }
                // NGUITools.AddChild makes a copy of dialogueButton under dialogueParent. The copy
                // is switched on explicitly, so the template itself can stay inactive.
                GameObject optionButton = NGUITools.AddChild(dialogueParent, dialogueButton);
                optionButton.transform.localPosition = new Vector3(0, -56 * buttonsPlaced, 0);
                optionButton.SetActive(true);
                createdButtons.Add(optionButton);
                // Localization.language picks which question field fills the label. For a language
                // not listed here, the label keeps the template's text.
                switch (Localization.language)
                {
                    case "English":
                        optionButton.transform.Find("text").gameObject.GetComponent<UILabel>().text =
                        currentNpcTalking.allDialogue[currentNpcTalking.currentQuestions[i]].questionText;
                        break;
                    case "Russian":
                        optionButton.transform.Find("text").gameObject.GetComponent<UILabel>().text =
                        currentNpcTalking.allDialogue[currentNpcTalking.currentQuestions[i]].questionRus;
                        break;
                    case "French":
                        optionButton.transform.Find("text").gameObject.GetComponent<UILabel>().text =
                        currentNpcTalking.allDialogue[currentNpcTalking.currentQuestions[i]].questionFr;
                        break;
                    case "German":
                        optionButton.transform.Find("text").gameObject.GetComponent<UILabel>().text =
                        currentNpcTalking.allDialogue[currentNpcTalking.currentQuestions[i]].QuestionGerman;
                        break;
                    case "Chinese":
                        optionButton.transform.Find("text").gameObject.GetComponent<UILabel>().text =
                        currentNpcTalking.allDialogue[currentNpcTalking.currentQuestions[i]].questionChinese;
                        break;
                    case "Spanish":
                        optionButton.transform.Find("text").gameObject.GetComponent<UILabel>().text =
                        currentNpcTalking.allDialogue[currentNpcTalking.currentQuestions[i]].questionSpanish;
                        break;
                }
                // The button is named with its allDialogue index, not its position, so
                // OnDialogueButton gets the right dialogue index even when earlier options were
                // skipped.
                optionButton.name = currentNpcTalking.currentQuestions[i].ToString();
                // Every quest line gets a "!" marker, green for a return line and yellow for a
                // line that offers the quest.
                if (currentNpcTalking.allDialogue[currentNpcTalking.currentQuestions[i]].quest >= 0)
                {
                    UILabel questMarker = optionButton.transform.Find("quest").gameObject.GetComponent<UILabel>();
                    questMarker.text = "!";
                    if (currentNpcTalking.allDialogue[currentNpcTalking.currentQuestions[i]].questReturn)
                        questMarker.color = Color.green;
                    else
                        questMarker.color = Color.yellow;
                }
                else
                {
                    // Options without a quest get an empty marker.
                    UILabel questMarker = optionButton.transform.Find("quest").gameObject.GetComponent<UILabel>();
                    questMarker.text = string.Empty;
                }
                ++buttonsPlaced;
            }
        }
        // The mercenary window is hidden first and shown again only for an unhired mercenary, so
        // it never stays open from a previous NPC.
        mercWindow.SetActive(false);
        if (currentNpcTalking.isMercenary)
        {
            // The cast expects isMercenary to be true only for NPCMercenary instances. For any
            // other type it throws InvalidCastException.
            NPCMercenary npc = (NPCMercenary)currentNpcTalking;
            if (!npc.isHired)
            {
                mercWindow.SetActive(true);
                mercName.text = npc.thisCharacter.name;
                mercLevel.text = npc.thisCharacter.level.ToString();
                mercPrice.text = npc.priceToHire.ToString();
                // mercEquip[0] shows the class icon. For a class not listed, it keeps its previous
                // sprite.
                switch (npc.thisCharacter.playerClass)
                {
                    case PlayerClass.Assault:
                        mercEquip[0].spriteName = "BerserkerClass";
                        break;
                    case PlayerClass.Soldier:
                        mercEquip[0].spriteName = "ShooterClass";
                        break;
                    case PlayerClass.Support:
                        mercEquip[0].spriteName = "SupportClass";
                        break;
                    case PlayerClass.Psionic:
                        mercEquip[0].spriteName = "PsionicClass";
                        break;
                    case PlayerClass.Engineer:
                        mercEquip[0].spriteName = "EngineerClass";
                        break;
                    case PlayerClass.Tinkerer:
                        mercEquip[0].spriteName = "TinkererClass";
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Triggers when clicks on hide quests button
    /// </summary>
    public void OnHideQuests()
    {
        // Hiding works by toggling the flag and then rebuilding, because RefreshQuests creates
        // every entry with SetActive(!questsHidden).
        questsHidden = !questsHidden;
        RefreshQuests();
    }

    /// <summary>
    /// Triggers when clicks on dialogue button
    /// </summary>
    /// <param name="go">Button game object</param>
    public void OnDialogueButton(GameObject go)
    {
        int dialogueIndex = Convert.ToInt32(go.name);
        // The parsed number is the allDialogue index that RefreshDialogue stored in the button's
        // name.
        currentNpcTalking.OnDialogueButton(dialogueIndex);
    }

    /// <summary>
    /// Refreshes all quest buttons
    /// </summary>
    public void RefreshQuests()
    {
        // The hide button is shown only when at least one quest exists.
        hideQuestButton.SetActive(GameManager.instance.currentQuests.Count > 0);
        // Every old entry is destroyed and recreated, so the list always matches currentQuests in
        // order and count.
        for (int i = 0; i < createdQuestsGos.Count; i++)
        {
            Destroy(createdQuestsGos[i]);
        }
        createdQuestsGos.Clear();

        // Each language branch repeats the same steps and differs only in the name field and the
        // completed suffix. An unlisted language leaves the list empty after the clear.
        switch (Localization.language) {
            case "English":
                for (int i = 0; i < GameManager.instance.currentQuests.Count; i++)
                {
                    // Entries are placed 60 units apart by quest index, so the third quest (i = 2)
                    // sits at y = -120.
                    GameObject questEntry = NGUITools.AddChild(questsParent, questPrefab);
                    UILabel headerlabel = questEntry.GetComponentInChildren<UILabel>();
                    // The text is appended with +=, so the header keeps whatever the prefab's
                    // label held and adds the name and a line break after it.
                    headerlabel.text += GameManager.instance.currentQuests[i].name + "\n";
                    // Children are found by position, with child 3 as the money reward and child 5
                    // as the bonus reward marker, so the prefab's child order must stay the same.
                    UILabel moneyReward = questEntry.transform.GetChild(3).GetComponent<UILabel>();
                    moneyReward.text = GameManager.instance.currentQuests[i].moneyRewards.ToString();
                    if (GameManager.instance.currentQuests[i].isFinished)
                    {
                        headerlabel.text += "(Completed)";
                    }
                    // The entry's name is its index in currentQuests, the same name-as-index
                    // pattern the buttons use.
                    questEntry.name = i.ToString();
                    questEntry.transform.localPosition = new Vector3(0, -60 * i, 0);
                    // questsHidden only controls visibility. Hidden entries are still created and
                    // tracked in createdQuestsGos.
                    questEntry.SetActive(!questsHidden);
                    createdQuestsGos.Add(questEntry);
                    GameObject bonusreward = questEntry.transform.GetChild(5).gameObject;
                    // The bonus marker is switched on or off on every entry, so it also reflects
                    // quests that have no bonus.
                    bonusreward.SetActive(GameManager.instance.currentQuests[i].haveBonusRewards);
                }
                break;
            case "Spanish":
                for (int i = 0; i < GameManager.instance.currentQuests.Count; i++)
                {
                    GameObject questEntry = NGUITools.AddChild(questsParent, questPrefab);
                    UILabel headerlabel = questEntry.GetComponentInChildren<UILabel>();
                    headerlabel.text += GameManager.instance.currentQuests[i].nameSp + "\n";
                    UILabel moneyReward = questEntry.transform.GetChild(3).GetComponent<UILabel>();
                    moneyReward.text = GameManager.instance.currentQuests[i].moneyRewards.ToString();
                    if (GameManager.instance.currentQuests[i].isFinished)
                    {
                        headerlabel.text += "(Terminado)";
                    }
                    questEntry.name = i.ToString();
                    questEntry.transform.localPosition = new Vector3(0, -60 * i, 0);
                    questEntry.SetActive(!questsHidden);
                    createdQuestsGos.Add(questEntry);
                    GameObject bonusreward = questEntry.transform.GetChild(5).gameObject;
                    bonusreward.SetActive(GameManager.instance.currentQuests[i].haveBonusRewards);
                }
                break;
            case "Russian":
                for (int i = 0; i < GameManager.instance.currentQuests.Count; i++)
                {
                    GameObject questEntry = NGUITools.AddChild(questsParent, questPrefab);
                    // This branch takes child 1 as the header, where the other branches take the
                    // first UILabel that GetComponentInChildren finds.
                    UILabel headerlabel = questEntry.transform.GetChild(1).GetComponent<UILabel>();
                    headerlabel.text += GameManager.instance.currentQuests[i].nameRus + "\n";
                    UILabel moneyReward = questEntry.transform.GetChild(3).GetComponent<UILabel>();
                    moneyReward.text = GameManager.instance.currentQuests[i].moneyRewards.ToString();
                    if (GameManager.instance.currentQuests[i].isFinished)
                    {
                        // This branch uses the same completed suffix as the English branch.
                        headerlabel.text += "(Completed)";
                    }
                    questEntry.name = i.ToString();
                    questEntry.transform.localPosition = new Vector3(0, -60 * i, 0);
                    questEntry.SetActive(!questsHidden);
                    createdQuestsGos.Add(questEntry);
                    GameObject bonusreward = questEntry.transform.GetChild(5).gameObject;
                    bonusreward.SetActive(GameManager.instance.currentQuests[i].haveBonusRewards);
                }
                break;
            case "French":
                for (int i = 0; i < GameManager.instance.currentQuests.Count; i++)
                {
                    GameObject questEntry = NGUITools.AddChild(questsParent, questPrefab);
                    UILabel headerlabel = questEntry.GetComponentInChildren<UILabel>();
                    // The French branch reads nameFr and otherwise repeats the English steps.
                    headerlabel.text += GameManager.instance.currentQuests[i].nameFr + "\n";
                    UILabel moneyReward = questEntry.transform.GetChild(3).GetComponent<UILabel>();
                    moneyReward.text = GameManager.instance.currentQuests[i].moneyRewards.ToString();
                    if (GameManager.instance.currentQuests[i].isFinished)
                    {
                        headerlabel.text += "(terminé)";
                    }
                    questEntry.name = i.ToString();
                    questEntry.transform.localPosition = new Vector3(0, -60 * i, 0);
                    questEntry.SetActive(!questsHidden);
                    createdQuestsGos.Add(questEntry);
                    GameObject bonusreward = questEntry.transform.GetChild(5).gameObject;
                    bonusreward.SetActive(GameManager.instance.currentQuests[i].haveBonusRewards);
                }
                break;
            case "German":
                for (int i = 0; i < GameManager.instance.currentQuests.Count; i++)
                {
                    GameObject questEntry = NGUITools.AddChild(questsParent, questPrefab);
                    UILabel headerlabel = questEntry.GetComponentInChildren<UILabel>();
                    // The German branch reads nameGer and otherwise repeats the English steps.
                    headerlabel.text += GameManager.instance.currentQuests[i].nameGer + "\n";
                    UILabel moneyReward = questEntry.transform.GetChild(3).GetComponent<UILabel>();
                    moneyReward.text = GameManager.instance.currentQuests[i].moneyRewards.ToString();
                    if (GameManager.instance.currentQuests[i].isFinished)
                    {
                        headerlabel.text += "(abgeschlossen)";
                    }
                    questEntry.name = i.ToString();
                    questEntry.transform.localPosition = new Vector3(0, -60 * i, 0);
                    questEntry.SetActive(!questsHidden);
                    createdQuestsGos.Add(questEntry);
                    GameObject bonusreward = questEntry.transform.GetChild(5).gameObject;
                    bonusreward.SetActive(GameManager.instance.currentQuests[i].haveBonusRewards);
                }
                break;
            case "Chinese":
                for (int i = 0; i < GameManager.instance.currentQuests.Count; i++)
                {
                    GameObject questEntry = NGUITools.AddChild(questsParent, questPrefab);
                    UILabel headerlabel = questEntry.GetComponentInChildren<UILabel>();
                    // The Chinese branch reads nameChinese and otherwise repeats the English
                    // steps.
                    headerlabel.text += GameManager.instance.currentQuests[i].nameChinese + "\n";
                    UILabel moneyReward = questEntry.transform.GetChild(3).GetComponent<UILabel>();
                    moneyReward.text = GameManager.instance.currentQuests[i].moneyRewards.ToString();
                    if (GameManager.instance.currentQuests[i].isFinished)
                    {
                        headerlabel.text += "(任务已完成)";
                    }
                    questEntry.name = i.ToString();
                    questEntry.transform.localPosition = new Vector3(0, -60 * i, 0);
                    // Entries are built in every language but shown only when the list is not
                    // hidden.
                    questEntry.SetActive(!questsHidden);
                    createdQuestsGos.Add(questEntry);
                    GameObject bonusreward = questEntry.transform.GetChild(5).gameObject;
                    bonusreward.SetActive(GameManager.instance.currentQuests[i].haveBonusRewards);
                }
                break;
        }
    }
}
