/*
 * Runs one mod-defined ability for a battle character, from the moment the player picks it until
 * it resolves. Add applies passive stat bonuses. PickAbility, EnterCell and ClickCell set up
 * targeting and previews. Confirm or ClickCell then starts a coroutine that deals damage, heals or
 * effects, charges AP and resource, and finishes with BattleManager.EndAction. State moves through
 * owner fields (cellToAttack, customModAbPicked, currentResource, currentTurns) and through
 * chosenToHeal, which PickAbility sets and Ally consumes. abilitySpecData is read as numbered
 * slots whose meaning changes with the ability type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CustomModAbility : MonoBehaviour {

    /// <summary>
    /// type picks the branch in every method, and resourceCost and apCost are charged when the
    /// ability resolves. The abilitySpecData slots change meaning per type: for Attack, 0 is salvo
    /// or swing count, 1 an accuracy bonus, 2 a damage bonus and 3 a crit bonus. For Grenade, 0 is
    /// damage, 1 the radius, 2 the maximum throw distance and 4 the effect index. For Ally and
    /// Self, 0 is heal, 1 resource and 2 the effect index.
    /// </summary>
    public ModData.AbilityData abilityData;
    /// <summary>
    /// Character that uses and pays for this ability. Add sets it, and every other method
    /// dereferences it, so Add must run before any picking or confirming.
    /// </summary>
    public BattleCharacter owner;

	/// <summary>
	/// Ally currently selected as the Ally ability's target. PickAbility cycles it, Confirm checks
	/// it and Ally applies to it and then clears it, so the next pick starts from the first ally in
	/// range.
	/// </summary>
	private BattleCharacter chosenToHeal;

    /// <summary>
    /// Stores the owner and, only for Passive abilities, raises the owner's stats for good. Nothing
    /// here undoes the bonuses, and calling Add again on the same character stacks them.
    /// </summary>
    public void Add(BattleCharacter newOwner)
    {
        owner = newOwner;
        // Passive slots in order: 0 health, 1 movement, 2 armor, 3 accuracy, 4 damage, 5 dodge, 6
        // crit, 7 resource. Values of zero or below are skipped, so a passive can never lower a
        // stat.
        if (abilityData.type == ModData.AbilityType.Passive)
        {
            if (abilityData.abilitySpecData[0] > 0)
            {
                // Current and max health rise by the same amount, so a wounded character keeps the
                // same missing health instead of being healed to full.
                owner.currentHealth += abilityData.abilitySpecData[0];
                owner.maxHealth += abilityData.abilitySpecData[0];
            }
            if (abilityData.abilitySpecData[1] > 0)
            {
                // Movement is capped at 8: speed 6 with slot 1 = 5 becomes 8, not 11.
                owner.movementSpeed = Mathf.Min(8, owner.movementSpeed + abilityData.abilitySpecData[1]);
            }
            if (abilityData.abilitySpecData[2] > 0)
            {
                // Armor is capped at 40: armor 35 with slot 2 = 10 becomes 40. The remaining
                // bonuses below have no cap.
                owner.armor = Mathf.Min(40, owner.armor + abilityData.abilitySpecData[2]);
            }
            if (abilityData.abilitySpecData[3] > 0)
            {
                owner.bonusEqAcc += abilityData.abilitySpecData[3];
            }
            if (abilityData.abilitySpecData[4] > 0)
            {
                owner.damageBonus += abilityData.abilitySpecData[4];
            }
            if (abilityData.abilitySpecData[5] > 0)
            {
                owner.dodgeChance += abilityData.abilitySpecData[5];
            }
            if (abilityData.abilitySpecData[6] > 0)
            {
                owner.critChance += abilityData.abilitySpecData[6];
            }
            if (abilityData.abilitySpecData[7] > 0)
            {
                // Max and current resource rise together, as health does above.
                owner.maxResource += abilityData.abilitySpecData[7];
                owner.currentResource += abilityData.abilitySpecData[7];
            }
        }
    }

    /// <summary>
    /// Called when the player selects this ability; target may be null, and then a target is found
    /// automatically. With enough resource, it drops the previous chosen action and prepares
    /// visuals for the ability type. It then marks this ability as picked and fills the action
    /// panel. Without enough resource it only shows a popup. For Attack with a null target,
    /// repeated calls step through the reachable enemies.
    /// </summary>
    public void PickAbility(Cell target)
    {
        if (owner.currentResource >= abilityData.resourceCost)
        {
            // Runs before the type switch, so an Attack pick that returns early for lack of ammo
            // or targets has still dropped the earlier chosen action.
            owner.ClearChosenAction();
            switch (abilityData.type)
            {
                case ModData.AbilityType.Attack:
                    // Only a ranged weapon with an empty first ammo slot is blocked; melee weapons
                    // skip the check. The return comes before customModAbPicked is set, so the
                    // ability is not marked as picked.
                    if (owner.currentAmmos[0] == 0 && owner.currentWeapon.animationType != WeaponAnimation.Melee)
                    {
                        if (owner.source)
                        {
                            owner.source.PlayOneShot(owner.noAmmo);
                        }
                        // The popup text is chosen by Localization.language, and a language not
                        // listed in the switch shows no popup at all.
                        switch (Localization.language)
                        {
                            case "English":
                                InterfaceManager.instance.effectAppliedPopup.Add("No ammo, please reload", Color.red, 0);
                                break;
                            case "Russian":
                                InterfaceManager.instance.effectAppliedPopup.Add("Нет патронов, перезарядите", Color.red, 0);
                                break;
                            case "French":
                                InterfaceManager.instance.effectAppliedPopup.Add("No ammo, please reload", Color.red, 0);
                                break;
                            case "Chinese":
                                InterfaceManager.instance.effectAppliedPopup.Add("没有弹药，请重装", Color.red, 0);
                                break;
                        }
                        return;
                    }
                    // Only automatic targeting sets hasTarget. When a target cell is passed in,
                    // hasTarget stays false, but the check that returns on it sits inside the
                    // null-target block, so it never fires.
                    bool hasTarget = false;
                    //find targets
                    if (target == null)
                    {
                        // With no enemies in sight, hasTarget stays false and the method returns
                        // below without choosing anything.
                        if (owner.enemiesInSight.Count > 0){
                            List<BattleUnit> targets = new List<BattleUnit>();
                            //choose reachable enemies
                            for (int i = 0; i < owner.enemiesInSight.Count; i++){
                                // Only enemies the owner can attack from where it stands are kept,
                                // in enemiesInSight order, which is the order the cycling below
                                // steps through.
                                if (owner.CanAttack(owner.enemiesInSight[i].currentCell, false))
                                {
                                    hasTarget = true;
                                    targets.Add(owner.enemiesInSight[i]);
                                }

                            }
                            // The first pick, or a pick with a single reachable enemy, takes the
                            // best shot. Later picks step to the next reachable enemy after the
                            // current cellToAttack.
                            if (owner.cellToAttack == null || targets.Count == 1)
                            { //first time targeting - pick enemy with highest accuracy
                                // Starts below every possible accuracy so the first target always
                                // wins at least once. bestIndex stays 0 if none beats it.
                                float highestAcc = -1;
                                int bestIndex = 0;
                                for (int i = 0; i < targets.Count; i++)
                                {
                                    if (owner.GetAccuracy(targets[i].currentCell) > highestAcc)
                                    {
                                        highestAcc = owner.GetAccuracy(targets[i].currentCell);
                                        bestIndex = i;
                                    }
                                }
                                // The list can still be empty when cellToAttack is null and
                                // nothing is reachable. Target then stays null, and the hasTarget
                                // check below returns.
                                if (targets.Count > 0)
                                {
                                    target = targets[bestIndex].currentCell;
                                }
                            }
                            else if (targets.Count > 0)
                            { //pick next cell/unit
                                // Steps one past the current target and wraps around. With 3
                                // targets and the current one at index 2, Mathf.Repeat(3, 3) = 0
                                // picks the first target again. If the current target has left the
                                // list, IndexOf gives -1 and index 0 is chosen.
                                int indexOfLastTarget = targets.IndexOf(owner.cellToAttack.unit);
                                target = targets[(int)Mathf.Repeat(indexOfLastTarget + 1, targets.Count)].currentCell;
                            }

                        }
                        //couldn't find single target in reach
                        if (!hasTarget)
                        {
                            // Returns before customModAbPicked is set, so nothing is marked as
                            // picked when no enemy is in reach.
                            return;
                        }
                    }
                    // Only when this check passes is the target stored as cellToAttack and the aim
                    // markers drawn. The animation and accuracy lines after this block run either
                    // way.
                    if (owner.CanAttack(target, true))
                    {
                        owner.cellToAttack = target;
                        InterfaceManager.instance.RefreshChosenActionPanel();
                        BattleManager.instance.FocusCameraBetweenTwoObjects(owner.currentCell, target);
                        owner.LookAt(target);
                        // interfaceEffects 0 to 3 are shown. 1 and 2 are placed at the shooter and
                        // target cells, raised 0.2 and pushed 0.2 forward, and 3 is a two-point
                        // line between those same points.
                        BattleManager.instance.interfaceEffects[0].SetActive(true);
                        BattleManager.instance.interfaceEffects[1].SetActive(true);
                        BattleManager.instance.interfaceEffects[2].SetActive(true);
                        BattleManager.instance.interfaceEffects[3].SetActive(true);
                        BattleManager.instance.interfaceEffects[1].transform.position = owner.currentCell.worldPosition + new Vector3(0, 0.2f, 0.2f);
                        BattleManager.instance.interfaceEffects[2].transform.position = target.worldPosition + new Vector3(0, 0.2f, 0.2f);
                        BattleManager.instance.interfaceEffects[3].GetComponent<LineRenderer>().SetPosition(0, owner.currentCell.worldPosition + new Vector3(0, 0.2f, 0.2f));
                        BattleManager.instance.interfaceEffects[3].GetComponent<LineRenderer>().SetPosition(1, target.worldPosition + new Vector3(0, 0.2f, 0.2f));
                        //stats of the target
                        if (!target.unit.isNeutral)
                        {
                            InterfaceManager.instance.ShowEnemyInfo((EnemyAi)target.unit);
                        }
                    }
                    owner.anim.SetBool("AttackPrepare", true);
                    BattleManager.instance.ClearPathPreview();
                    // Moves the cursor to (1000, 1000, 1000), far away from the grid.
                    BattleManager.instance.cursor.position = new Vector3(1000, 1000, 1000);
                    InterfaceManager.instance.actionDescriptionLabel.text = "Attack type";
                    // The 100 is overwritten at once. The label shows chosenCharacter's accuracy
                    // against the target plus slot 1, rounded and clamped to 0–100: 87.6 + 20 =
                    // 107.6 rounds to 108 and shows "100%".
                    float acc = 100;
                    acc = BattleManager.instance.chosenCharacter.GetAccuracy(target);
                    acc += abilityData.abilitySpecData[1];
                    InterfaceManager.instance.accuracyActionLabel.text = Mathf.Clamp(Mathf.RoundToInt(acc), 0, 100) + "%";
                    break;
                case ModData.AbilityType.Ally:
                    // Every current character within 12 world units of the owner counts. The
                    // distance is measured between transforms, not between cells.
                    List<BattleCharacter> allies = new List<BattleCharacter>();
                    for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++)
                    {
                        if (Vector3.Distance(owner.transform.position, BattleManager.instance.currentCharacters[i].transform.position) <= 12)
                        {
                            allies.Add(BattleManager.instance.currentCharacters[i]);
                        }
                    }
                    // With no ally in range, only a popup is shown and the method returns before
                    // the ability is marked as picked.
                    if (allies.Count == 0)
                    {
                        switch (Localization.language)
                        {
                            case "English":
                                InterfaceManager.instance.effectAppliedPopup.Add("No targets in radius!", Color.red, 0);
                                break;
                            case "Russian":
                                InterfaceManager.instance.effectAppliedPopup.Add("Никого в радиусе!", Color.red, 0);
                                break;
                            case "French":
                                InterfaceManager.instance.effectAppliedPopup.Add("hors portée", Color.red, 0);
                                break;
                            case "Chinese":
                                InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
                                break;

                        }
                        return;
                    }
                    // The first ally is chosen when nobody is selected yet or the previous choice
                    // has left the radius. Otherwise the next ally is chosen, wrapping: with 2
                    // allies and the current one at index 1, Mathf.Repeat(2, 2) = 0.
                    if (chosenToHeal == null || !allies.Contains(chosenToHeal))
                    {
                        chosenToHeal = allies[0];
                    }
                    else
                    {
                        chosenToHeal = allies[(int)Mathf.Repeat(allies.IndexOf(chosenToHeal) + 1, allies.Count)];
                    }
                    // The radius preview uses 12, the same distance the ally search above uses.
                    owner.ActivateRadiusPreview(12);
                    BattleManager.instance.interfaceEffects[21].SetActive(true);
                    // Effect 22 marks the caster and effect 21 the chosen ally, both 0.3 above
                    // their positions. Ally and Self hide both again when they run.
                    BattleManager.instance.interfaceEffects[22].transform.position = transform.position + new Vector3(0, 0.3f, 0);
                    BattleManager.instance.interfaceEffects[22].SetActive(true);
                    BattleManager.instance.interfaceEffects[21].transform.position = chosenToHeal.transform.position + new Vector3(0, 0.3f, 0);
                    BattleManager.instance.FocusCameraBetweenTwoObjects(owner.currentCell, chosenToHeal.currentCell);
                    break;
                // Self needs no target or preview; Confirm starts Self directly.
                case ModData.AbilityType.Self:
                    
                    break;
                case ModData.AbilityType.Grenade:
                    InterfaceManager.instance.RefreshChosenActionPanel();
                    BattleManager.instance.interfaceEffects[4].SetActive(true);
                    // Effect 6 is scaled to three times slot 1 on every axis: a radius of 2 gives
                    // a scale of 6. EnterCell then moves it to the previewed landing cell.
                    BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(abilityData.abilitySpecData[1] * 3, abilityData.abilitySpecData[1] * 3, abilityData.abilitySpecData[1] * 3);
                    BattleManager.instance.ClearPathPreview();
					break;
                case ModData.AbilityType.DirectApply:
                    InterfaceManager.instance.RefreshChosenActionPanel();
                    // Markers 0 and 2 are shown and 1 is hidden. EnterCell places 2 and 6 on the
                    // hovered landing cell.
                    BattleManager.instance.interfaceEffects[0].SetActive(true);
					BattleManager.instance.interfaceEffects[1].SetActive(false);
					BattleManager.instance.interfaceEffects[2].SetActive(true);
                    BattleManager.instance.ClearPathPreview();
                    break;
            }
            // Position of this ability in the owner's custom ability list; it is -1 if the ability
            // is not in that list.
            owner.customModAbPicked = owner.customModAbilities.IndexOf(this);
            InterfaceManager.instance.chosenActionGo.SetActive(true);
			InterfaceManager.instance.enemiesInSightGo.transform.localPosition = new Vector3(0, 218f, 0);
			for (int i = 0; i < InterfaceManager.instance.createdActions.Count; i++)
			{
                var sprite = InterfaceManager.instance.createdActions[i].transform.GetChild(3).GetComponent<UISprite>();
                // Only the button at index availableActions.Count + customModAbPicked gets its
                // child-3 sprite enabled. Custom ability buttons are counted after the standard
                // actions: with 4 standard actions, custom ability 1 lights button 5.
                sprite.enabled = owner.customModAbPicked + owner.availableActions.Count == i;
            }
            InterfaceManager.instance.accuracyActionLabel.text = string.Empty;
            InterfaceManager.instance.enemyCoverInfo.SetActive(false);
            InterfaceManager.instance.actionNameLabel.text = abilityData.name;
            // Shows the AP cost as "-N" followed by "AP"; apCost 2 gives "-2AP".
            InterfaceManager.instance.apCostLabel.text = "-" + abilityData.apCost + "AP";
        }
        else
        {
            // When resource is short, only the popup appears; the previous chosen action stays as
            // it was.
            switch (Localization.language)
            {
                case "English":
                    InterfaceManager.instance.effectAppliedPopup.Add("Not enough resource!", Color.red, 0);
                    break;
                case "Russian":
                    InterfaceManager.instance.effectAppliedPopup.Add("Недосаточно ресурса!", Color.red, 0);
                    break;
                case "French":
                    InterfaceManager.instance.effectAppliedPopup.Add("pas assez de ressources!", Color.red, 0);
                    break;
                case "Chinese":
                    InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
                    break;

            }
        }
    }

    /// <summary>
    /// Hover preview for the Grenade and DirectApply types; other types do nothing here. Grenade
    /// draws a throw arc and lights the blast area, but only when the landing cell is within throw
    /// range. DirectApply lights the single landing cell.
    /// </summary>
    public void EnterCell(Cell cell)
    {
        if (abilityData.type == ModData.AbilityType.Grenade)
        {
            // Clears floor highlights on every walkable cell before drawing, so the previous
            // hover's area does not stay lit. Unwalkable cells are never touched.
            for (int k = 0; k < BattleManager.instance.cells.GetLength(0); k++)
            {
                for (int j = 0; j < BattleManager.instance.cells.GetLength(1); j++)
                {
                    if (BattleManager.instance.cells[k, j].content != CellContent.Unwalkable)
                    {
                        BattleManager.instance.cellsGos[k, j].ActivateFloorEffect(false, 0);
                    }
                }
            }
            // The preview uses the cell returned by the ray cast from the owner's cover shooting
            // cell toward the hovered cell, not the hovered cell itself. ClickCell makes the same
            // call, so the throw lands where the preview showed.
            Cell landingCell = BattleManager.instance.GetRayCast(BattleManager.instance.GetCoverShootingCell(owner.currentCell, cell), cell);
            int throwDistance = BattleManager.instance.GetDistance(owner.currentCell, landingCell);
            // When the landing cell is farther than slot 2, nothing is drawn and the board is left
            // cleared. ClickCell applies the same limit.
            if (throwDistance <= abilityData.abilitySpecData[2])
            {
				BattleManager.instance.interfaceEffects[6].transform.position = landingCell.worldPosition;
                LineRenderer lr = BattleManager.instance.interfaceEffects[5].GetComponent<LineRenderer>();
                // Throws longer than 2 use twice the distance in line points. Distance 5 gives 10
                // points: point 0 sits 1.3 above the owner's cell, point 9 on the landing cell,
                // and points 1 to 8 are computed below.
                if (throwDistance > 2)
                {
                    lr.positionCount = throwDistance * 2;
                    lr.SetPosition(0, owner.currentCell.worldPosition + new Vector3(0, 1.3f, 0));
                    lr.SetPosition(lr.positionCount - 1, landingCell.worldPosition);
                }
                else
                {
                    lr.positionCount = 2;
                    lr.SetPosition(0, owner.currentCell.worldPosition + new Vector3(0, 1.3f, 0));
                    lr.SetPosition(1, landingCell.worldPosition);
                }
                // The first and last points are already set, so only the points between them are
                // filled.
                for (int i = 1; i < lr.positionCount - 1; i++)
                {
                    // Point i lies i world units from the owner's cell along the flat line to the
                    // landing cell, before the height is added.
                    Vector3 newPos = ((landingCell.worldPosition - owner.currentCell.worldPosition).normalized * 1f) * i + owner.currentCell.worldPosition;
                    // The height follows |sin(2i/throwDistance)| * 2 above a 1.3 base, which is
                    // the same height as the start point. For throwDistance = 5 and i = 2, that is
                    // |sin(0.8)| * 2 + 1.3 ≈ 2.73.
                    float parabolaMultiplier = Mathf.Abs(Mathf.Sin((float)i / (float)throwDistance * 2)) * 2 + 1.3f;
                    lr.SetPosition(i, newPos + new Vector3(0, parabolaMultiplier, 0));
                }
                // Lights every walkable cell within slot 1 of the landing cell, using GetDistance
                // as the range check does. ThrowGrenade's real hit test uses world distance slot 1
                // × 3.1 instead.
                for (int k = 0; k < BattleManager.instance.cells.GetLength(0); k++)
                {
                    for (int j = 0; j < BattleManager.instance.cells.GetLength(1); j++)
                    {
                        if (BattleManager.instance.GetDistance(BattleManager.instance.cells[k, j], landingCell) <= abilityData.abilitySpecData[1] && BattleManager.instance.cells[k, j].content != CellContent.Unwalkable)
                        {
                            BattleManager.instance.cellsGos[k, j].ActivateFloorEffect(true, 1);
                        }
                    }
                }
            }
        }
		if (abilityData.type == ModData.AbilityType.DirectApply)
		{
			for (int k = 0; k < BattleManager.instance.cells.GetLength(0); k++)
			{
				for (int j = 0; j < BattleManager.instance.cells.GetLength(1); j++)
				{
					if (BattleManager.instance.cells[k, j].content != CellContent.Unwalkable)
					{
						BattleManager.instance.cellsGos[k, j].ActivateFloorEffect(false, 0);
					}
				}
			}
			// Uses the same ray cast as the grenade preview. Markers 6 and 2 follow the landing
			// cell, and only that cell is lit, and only if it is walkable.
			Cell landingCell = BattleManager.instance.GetRayCast(BattleManager.instance.GetCoverShootingCell(owner.currentCell, cell), cell);
			BattleManager.instance.interfaceEffects[6].transform.position = landingCell.worldPosition;
            BattleManager.instance.interfaceEffects[2].transform.position = landingCell.worldPosition;
            if (landingCell.content != CellContent.Unwalkable)
            {
                BattleManager.instance.cellsGos[landingCell.x, landingCell.y].ActivateFloorEffect(true, 1);
            }
        }
    }

    /// <summary>
    /// Handles a click on a board cell, but only while resource is enough; otherwise a popup is
    /// shown. Attack aims as PickAbility does, Grenade throws at once if in range, and DirectApply
    /// starts at once on an enemy cell. Ally and Self ignore clicks and go through Confirm. No
    /// chosen action is cleared and customModAbPicked is not set here.
    /// </summary>
    public void ClickCell(Cell cell)
    {
        if (owner.currentResource >= abilityData.resourceCost)
        {

            switch (abilityData.type)
            {
                case ModData.AbilityType.Attack:
                    // Only cells marked Enemy that hold a unit are accepted. Any other click
                    // leaves the current selection unchanged.
                    if (cell.content == CellContent.Enemy && cell.unit != null)
                    {
                        // Same ranged no-ammo block as in PickAbility: the sound and popup play,
                        // and nothing is aimed.
                        if (owner.currentAmmos[0] == 0 && owner.currentWeapon.animationType != WeaponAnimation.Melee)
                        {
                            if (owner.source)
                            {
                                owner.source.PlayOneShot(owner.noAmmo);
                            }
                            switch (Localization.language)
                            {
                                case "English":
                                    InterfaceManager.instance.effectAppliedPopup.Add("No ammo, please reload", Color.red, 0);
                                    break;
                                case "Russian":
                                    InterfaceManager.instance.effectAppliedPopup.Add("Нет патронов, перезарядите", Color.red, 0);
                                    break;
                                case "French":
                                    InterfaceManager.instance.effectAppliedPopup.Add("No ammo, please reload", Color.red, 0);
                                    break;
                                case "Chinese":
                                    InterfaceManager.instance.effectAppliedPopup.Add("没有弹药，请重装", Color.red, 0);
                                    break;
                            }
                            return;
                        }
                        // Same aiming steps as PickAbility's Attack branch; a change to one should
                        // be matched in the other.
                        if (owner.CanAttack(cell, true))
                        {
                            owner.cellToAttack = cell;
                            InterfaceManager.instance.RefreshChosenActionPanel();
                            BattleManager.instance.FocusCameraBetweenTwoObjects(owner.currentCell, cell);
                            owner.LookAt(cell);
                            BattleManager.instance.interfaceEffects[0].SetActive(true);
                            BattleManager.instance.interfaceEffects[1].SetActive(true);
                            BattleManager.instance.interfaceEffects[2].SetActive(true);
                            BattleManager.instance.interfaceEffects[3].SetActive(true);
                            BattleManager.instance.interfaceEffects[1].transform.position = owner.currentCell.worldPosition + new Vector3(0, 0.2f, 0.2f);
                            BattleManager.instance.interfaceEffects[2].transform.position = cell.worldPosition + new Vector3(0, 0.2f, 0.2f);
                            BattleManager.instance.interfaceEffects[3].GetComponent<LineRenderer>().SetPosition(0, owner.currentCell.worldPosition + new Vector3(0, 0.2f, 0.2f));
                            BattleManager.instance.interfaceEffects[3].GetComponent<LineRenderer>().SetPosition(1, cell.worldPosition + new Vector3(0, 0.2f, 0.2f));
                            if (!cell.unit.isNeutral)
                            {
                                InterfaceManager.instance.ShowEnemyInfo((EnemyAi)cell.unit);
                            }
                        }
                        owner.anim.SetBool("AttackPrepare", true);
                        BattleManager.instance.ClearPathPreview();
                        BattleManager.instance.cursor.position = new Vector3(1000,1000,1000);
                        InterfaceManager.instance.actionDescriptionLabel.text = "Attack type";
                        // Same label value as PickAbility: chosenCharacter's accuracy plus slot 1,
                        // rounded and clamped to 0–100.
                        float acc = 100;
                        acc = BattleManager.instance.chosenCharacter.GetAccuracy(cell);
                        acc += abilityData.abilitySpecData[1];
                        InterfaceManager.instance.accuracyActionLabel.text = Mathf.Clamp(Mathf.RoundToInt(acc),0,100) + "%";
                    }
                    break;
                case ModData.AbilityType.Grenade:
                    // Same landing cell and range test as EnterCell. A click out of range does
                    // nothing and shows no message.
                    Cell landingCell = BattleManager.instance.GetRayCast(BattleManager.instance.GetCoverShootingCell(owner.currentCell, cell), cell);
                    int throwDistance = BattleManager.instance.GetDistance(owner.currentCell, landingCell);
                    if (throwDistance <= abilityData.abilitySpecData[2])
                    {
                        StartCoroutine(ThrowGrenade(landingCell));
                    }
                    break;
				case ModData.AbilityType.DirectApply:
					// Passes the clicked cell itself, not the ray-cast landing cell that EnterCell
					// highlighted, and only when that cell is marked Enemy.
					if (cell.content == CellContent.Enemy)
					{
						StartCoroutine(DirectApply(cell));
					}
					break;
            }
        }
        else
        {
            // Not enough resource: the popup is all that happens.
            switch (Localization.language)
            {
                case "English":
                    InterfaceManager.instance.effectAppliedPopup.Add("Not enough resource!", Color.red, 0);
                    break;
                case "Russian":
                    InterfaceManager.instance.effectAppliedPopup.Add("Недосаточно ресурса!", Color.red, 0);
                    break;
                case "French":
                    InterfaceManager.instance.effectAppliedPopup.Add("pas assez de ressources!", Color.red, 0);
                    break;
                case "Chinese":
                    InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
                    break;
            }
        }
    }

    /// <summary>
    /// Starts the resolving coroutine for Attack (needs cellToAttack), Ally (needs chosenToHeal) or
    /// Self. Grenade and DirectApply resolve from ClickCell, and Passive has no action. No resource
    /// or AP check is made here; resource is checked only by the earlier PickAbility or ClickCell.
    /// </summary>
    public void Confirm()
    {

        switch (abilityData.type)
        {
            case ModData.AbilityType.Attack:
                if (owner.cellToAttack != null)
                {
                    owner.ClearChosenAction();
                    // StartCoroutine runs Shoot up to its first wait before returning, so the ammo
                    // decrement comes after Shoot's setup. Each use costs one ammo however many
                    // salvos slot 0 fires, and this decrement is what the out-of-ammo check at the
                    // end of Shoot sees.
                    if (owner.currentWeapon.animationType != WeaponAnimation.Melee)
                    {
                        StartCoroutine(Shoot());
                        owner.currentAmmos[0]--;
                    }
                    else
                    {
                        StartCoroutine(MeleeAttack());
                    }
                    // Each assigned shooter starts its own Shoot on its own object against the
                    // same cell, so those attacks play alongside this one.
                    if (owner.assignedShooters.Count > 0)
                    {
                        for (int i = 0; i < owner.assignedShooters.Count; i++)
                        {
                            owner.assignedShooters[i].StartCoroutine(owner.assignedShooters[i].Shoot(owner.cellToAttack));
                        }
                    }
                    InterfaceManager.instance.RefreshChosenActionPanel(); InterfaceManager.instance.RefreshEnemiesSightButtons();
                    BattleManager.instance.SensesChange();
                }
                break;
            case ModData.AbilityType.Ally:
                if (chosenToHeal != null)
                {
                    StartCoroutine(Ally());
                }
                break;
            case ModData.AbilityType.Self:
                StartCoroutine(Self());
                break;

        }
    }

    /// <summary>
    /// Fires max(slot 0, 1) salvos of projectilesAmount projectiles and counts landed projectiles
    /// in anyoneHit. It then waits for owner.damageCompleted and deals damage once per hit. Crit,
    /// weapon-specific extras and the ability's added effect follow, then AP and resource are
    /// charged, cellToAttack is cleared and the action ends.
    /// </summary>
    IEnumerator Shoot()
    {
        // Accuracy is fixed once per attack as GetAccuracy plus slot 1. Each roll is
        // Random.Range(0, 100) < accuracy, so accuracy above 100 always hits and accuracy of 0 or
        // below never hits.
        float accuracy = owner.GetAccuracy(owner.cellToAttack);
        accuracy += abilityData.abilitySpecData[1];
        owner.anim.SetTrigger("attack");
        owner.anim.SetBool("AttackPrepare", false);
        owner.LookAt(owner.cellToAttack);
        // Cleared here and polled every 0.05 s after the salvos. The loop only ends once other
        // code sets it back to true.
        owner.damageCompleted = false;
        // The target's animator is captured before any damage is dealt, and the Damage trigger
        // uses this reference later.
        Animator targetAnimator = owner.cellToAttack.unit.anim;
        BattleManager.instance.haveControl = false;
        if (InterfaceManager.instance.charVoices)
        {
            // The voice index wraps into a fixed number of voice sets: 10 for body type 0, 4 for
            // type 1 and 2 for type 2. Voice 11 on body type 0 uses set 1. Type 3 uses the single
            // robot voice, and any other body type plays nothing.
            switch (owner.charact.bodyType)
            {
                case 0:
                    owner.voiceSource.PlayOneShot(owner.voices[(int)Mathf.Repeat(owner.charact.voice, 10)].attackSounds[UnityEngine.Random.Range(0, owner.voices[(int)Mathf.Repeat(owner.charact.voice, 10)].attackSounds.Length)]);
                    break;
                case 1:
                    owner.voiceSource.PlayOneShot(owner.voicesFemale[(int)Mathf.Repeat(owner.charact.voice, 4)].attackSounds[UnityEngine.Random.Range(0, owner.voicesFemale[(int)Mathf.Repeat(owner.charact.voice, 4)].attackSounds.Length)]);
                    break;
                case 2:
                    owner.voiceSource.PlayOneShot(owner.voicesAlien[(int)Mathf.Repeat(owner.charact.voice, 2)].attackSounds[UnityEngine.Random.Range(0, owner.voicesAlien[(int)Mathf.Repeat(owner.charact.voice, 2)].attackSounds.Length)]);
                    break;
                case 3:
                    owner.voiceSource.PlayOneShot(owner.robotVoice.attackSounds[UnityEngine.Random.Range(0, owner.robotVoice.attackSounds.Length)]);
                    break;
            }
        }
        yield return new WaitForSeconds(0.1f);
        owner.muzzles[owner.currentWeapon.muzzleNumber].Play();
        int anyoneHit = 0;
        bool oneHit = false;
        bool oneDodged = false;
        // The salvo count is slot 0 with a minimum of 1, so a slot of 0 still fires one salvo.
        for (int i = 0; i < Mathf.Max(abilityData.abilitySpecData[0], 1); i++)
        {
            //here we calculate odds of-f shooting only one time per salvo, as opposed to in every projectile shot - it's "oneSound" mechanic
            if (owner.currentWeapon.oneSound)
            {
                owner.source.PlayOneShot(owner.weaponSounds[owner.currentWeapon.id]);                
              
                // With oneSound, a single hit roll and a single dodge roll are shared by every
                // projectile in the salvo, so the whole salvo hits or misses together. A stunned
                // target can never dodge.
                oneHit = UnityEngine.Random.Range(0f, 100f) < accuracy;
                oneDodged = (UnityEngine.Random.Range(0f, 100f) < owner.cellToAttack.unit.dodgeChance && !owner.cellToAttack.unit.isStunned);
               
            }
            //each projectile of the salvo
            for (int a = 0; a < owner.currentWeapon.projectilesAmount; a++)
            {
                
                //and here we calculate odds if we aren't using the "oneSound" mechanic, or calculate odds for each projectile in the "non oneSound" mechanic 
                bool isHit;
                bool isDodged;
                if (owner.currentWeapon.oneSound)
                {
                    isHit = oneHit;
                    isDodged = oneDodged;
                }
                else
                {

                    isHit = UnityEngine.Random.Range(0f, 100f) < accuracy;
                   
                    isDodged = (UnityEngine.Random.Range(0f, 100f) < owner.cellToAttack.unit.dodgeChance && !owner.cellToAttack.unit.isStunned);
                }
                // Every projectile is spawned at the weapon's muzzle, whether it hits or misses.
                GameObject newBullet = Instantiate(owner.bullets[owner.currentWeapon.bulletNumber], owner.muzzles[owner.currentWeapon.muzzleNumber].transform.position, owner.muzzles[owner.currentWeapon.muzzleNumber].transform.rotation);

                //and we play sound here in any case
                if (!owner.currentWeapon.oneSound)
                {
                    owner.source.PlayOneShot(owner.weaponSounds[owner.currentWeapon.id]);
                }
                // A projectile only counts as a hit if it is not dodged. It aims 1.5 above the
                // target cell and adds to anyoneHit; the damage itself is dealt after all salvos,
                // not by this projectile.
                if (isHit && !isDodged)
                {
                    newBullet.transform.LookAt(owner.cellToAttack.worldPosition + new Vector3(0, 1.5f, 0));
                    Projectile projectile = newBullet.GetComponent<Projectile>();
                    projectile.isHit = true;
                    projectile.parent = owner;
                    projectile.targetHit = owner.cellToAttack.unit;
                    anyoneHit++;
                }
                else
                {
                    // A miss aims at a random point up to 2 units off on each axis from the usual
                    // aim point.
                    newBullet.transform.LookAt(owner.cellToAttack.worldPosition + new Vector3(0, 1.5f, 0) + new Vector3(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-2f, 2f)));
                    Projectile projectile = newBullet.GetComponent<Projectile>();
                    projectile.isHit = false;
                    projectile.parent = owner;
                    projectile.targetHit = owner.cellToAttack.unit;
                    // With oneSound, only the first projectile of a salvo posts the dodge or miss
                    // message, so a shared miss shows one message per salvo rather than one per
                    // projectile.
                    if (!owner.currentWeapon.oneSound || a == 0)
                    {
                        if (isDodged)
                        {
                            switch (Localization.language)
                            {
                                case "English":
                                    owner.cellToAttack.unit.hudMessage.Add("Dodged!", Color.white, 0);
                                    break;
                                case "Russian":
                                    owner.cellToAttack.unit.hudMessage.Add("Уклонился!", Color.white, 0);
                                    break;
                                case "French":
                                    owner.cellToAttack.unit.hudMessage.Add("Dodged!", Color.white, 0);
                                    break;
                                case "Chinese":
                                    owner.cellToAttack.unit.hudMessage.Add("回避!", Color.white, 0);
                                    break;

                            }
                            owner.cellToAttack.unit.anim.SetTrigger("Dodge");
                            // Both dodges and misses send ChangeState with Aggressive.
                            // DontRequireReceiver lets targets without that method ignore it.
                            owner.cellToAttack.unit.SendMessage("ChangeState", EnemyAi.EnemyState.Aggressive, SendMessageOptions.DontRequireReceiver);
                        }
                        else
                        { //missed
                            switch (Localization.language)
                            {
                                case "English":
                                    owner.cellToAttack.unit.hudMessage.Add("Missed!", Color.white, 0);
                                    break;
                                case "Russian":
                                    owner.cellToAttack.unit.hudMessage.Add("Промах!", Color.white, 0);
                                    break;
                                case "French":
                                    owner.cellToAttack.unit.hudMessage.Add("Missed!", Color.white, 0);
                                    break;
                                case "Chinese":
                                    owner.cellToAttack.unit.hudMessage.Add("错过!", Color.white, 0);
                                    break;

                            }
                            owner.cellToAttack.unit.SendMessage("ChangeState", EnemyAi.EnemyState.Aggressive, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                    // When the cover between shooter and target is not None, a missed projectile
                    // has a 50% chance to carry that cover cell, but only if the cell has
                    // destroyable cover.
                    Cell coverCell = BattleManager.instance.CoverFrom(owner.cellToAttack, owner.currentCell);
                    if (coverCell.cover != Cover.None && UnityEngine.Random.Range(0f, 100f) < 50f)
                    {
                        CellGo coverCellGo = BattleManager.instance.cellsGos[coverCell.x, coverCell.y];
                        if (coverCellGo.coverToDestroy != null)
                        {
                            projectile.coverToDestroy = coverCellGo;
                        }
                    }

                }
                //Special attacks: grenade launcher does extra splash damage, laser shoots through other units and does that instead of damaging the target
                if (owner.currentWeapon.id == 16)
                {
                    newBullet.transform.LookAt(owner.cellToAttack.worldPosition + new Vector3(0, 1.5f, 0));
                    Projectile projectile = newBullet.GetComponent<Projectile>();
                    projectile.isHit = false;
                    projectile.parent = owner;
                    anyoneHit = 0;
                    Vector3 dir = (owner.cellToAttack.worldPosition - owner.transform.position).normalized;
                    List<BattleUnit> trajectoryUnits = new List<BattleUnit>();
                    for (int step = 1; step < 100; step++)
                    {
                        for (int k = 0; k < BattleManager.instance.stageEnemies.Count; k++)
                        {
                            if (Vector3.Distance(transform.position + dir * step, BattleManager.instance.stageEnemies[k].tr.position) < 1f && !trajectoryUnits.Contains(BattleManager.instance.stageEnemies[k]))
                            {
                                trajectoryUnits.Add(BattleManager.instance.stageEnemies[k]);
                            }
                        }
                        for (int j = 0; j < BattleManager.instance.neutralTargets.Count; j++)
                        {
                            if (Vector3.Distance(transform.position + dir * step, BattleManager.instance.neutralTargets[j].transform.position) < 1f && !trajectoryUnits.Contains(BattleManager.instance.neutralTargets[j]))
                            {
                                trajectoryUnits.Add(BattleManager.instance.neutralTargets[j]);
                            }
                        }
                    }
                    for (int k = 0; k < trajectoryUnits.Count; k++)
                    {
                        trajectoryUnits[k].Damage(owner.currentWeapon.basicDamage + owner.damageBonus, owner);
                    }
                }
                // The weapon's projectilesCooldown is waited after every projectile, including the
                // last one of the last salvo.
                yield return new WaitForSeconds(owner.currentWeapon.projectilesCooldown);
            }
        }

        while (!owner.damageCompleted)
        {
            yield return new WaitForSeconds(0.05f);
        }
        // The following bonuses trigger once per attack when at least one projectile landed,
        // however many landed.
        if (anyoneHit > 0)
        {
            targetAnimator.SetTrigger("Damage");
            if (owner.charact.playerClass == PlayerClass.Custom)
            {
                // Looks up the mod and class by name; when several match, the last match wins.
                // With no match, both indexes stay 0, so the first class of the first mod is used.
                int indexOfMod = 0;
                int indexOfClass = 0;
                if (owner.charact.playerClass == PlayerClass.Custom)
                {
                    for (int i = 0; i < ModImplementationManager.instance.mods.Count; i++)
                    {
                        if (ModImplementationManager.instance.mods[i].name == owner.charact.modNameForClass)
                        {
                            for (int j = 0; j < ModImplementationManager.instance.mods[i].playerClasses.Count; j++)
                            {
                                if (ModImplementationManager.instance.mods[i].playerClasses[j].name == owner.charact.classNameForClass)
                                {
                                    indexOfMod = i;
                                    indexOfClass = j;
                                }
                            }
                        }
                    }
                }
                ModData.PlayerClassData playerClassData = ModImplementationManager.instance.mods[indexOfMod].playerClasses[indexOfClass];
                if (playerClassData.resourceType == 2)
                {//for now only biotics need to restore resource - every hit that lands restores 25
                    // Restores 25 × resourceRestoreKoef, truncated and capped at maxResource. With
                    // current 60, max 100 and koef 1.5, 60 + 37.5 = 97.5 becomes 97.
                    owner.currentResource = Mathf.Min(owner.maxResource, (int)(owner.currentResource + 25 * owner.resourceRestoreKoef));
                }
            }
            //Extra pipe mechanics
            if (owner.currentWeapon.id == 17)
            {
                // Weapon id 17 adds a flat 10 resource, capped at maxResource.
                owner.currentResource = Mathf.Min(owner.maxResource, owner.currentResource + 10);
            }
        }
        // Per-hit damage is basicDamage + damageBonus + slot 2, with no random spread, unlike
        // MeleeAttack's ±20%.
        int damageAdd = owner.currentWeapon.basicDamage + owner.damageBonus + abilityData.abilitySpecData[2];
        // Crit is rolled once for the whole attack against critChance + slot 3, and only if
        // something hit. It multiplies by 1.5 and truncates: 25 becomes 37.
        if (UnityEngine.Random.Range(0f, 100f) < owner.critChance + abilityData.abilitySpecData[3] && anyoneHit > 0)
        {
            damageAdd = (int)(damageAdd * 1.5f);
            switch (Localization.language)
            {
                case "English":
                    owner.cellToAttack.unit.hudMessage.Add("CRITICAL!", Color.yellow, 0);
                    break;
                case "Russian":
                    owner.cellToAttack.unit.hudMessage.Add("КРИТ!", Color.yellow, 0);
                    break;
                case "Chinese":
                    owner.cellToAttack.unit.hudMessage.Add("危急!", Color.yellow, 0);
                    break;
            }
        }
        // Damage is dealt once per landed projectile, so 2 hits out of 3 deal 2 × damageAdd. The
        // unit is checked each time because the target can die partway through the loop.
        for (int j = 0; j < anyoneHit; j++)
        {
            if (owner.cellToAttack.unit)
            {
                owner.cellToAttack.unit.Damage(damageAdd, owner);
            }
        }
        //explosive projectile does AOE damage added to the primary target
        if (owner.currentWeapon.id == 6 && anyoneHit > 0)
        {
            owner.AddExplosionDamage(owner.cellToAttack, (int)(damageAdd * 0.5f), 3.5f);
        }
        if (owner.currentWeapon.id == 21 && anyoneHit > 0)
        {
            owner.AddExplosionDamage(owner.cellToAttack, (int)(damageAdd * 0.5f), 7f);
        }
        //frost beam gives freeze
        if (owner.currentWeapon.id == 12 && anyoneHit > 0 && owner.cellToAttack.unit != null)
        {
            GameObject freezeGlow = Instantiate(owner.effectsGos[32], owner.cellToAttack.worldPosition + new Vector3(0, 1, 0), Quaternion.identity);
            freezeGlow.transform.parent = owner.cellToAttack.unit.transform;
            // Freeze lasts 1 and lowers speed by the number of hits, but never below 1: 3 hits on
            // a unit with speed 3 give speedAdd = -min(3, 2) = -2.
            Effect freeze = new Effect { name = "Freeze", duration = 1, speedAdd = -Mathf.Min(anyoneHit, owner.cellToAttack.unit.movementSpeed - 1), associatedSpecEffect = freezeGlow };
            owner.cellToAttack.unit.AddEffect(freeze);
        }
        //incendiary ammo gives burn
        if (owner.currentWeapon.id == 19 && anyoneHit > 0)
        {
            // 50% chance to place a burning area on the target cell. The area lasts 3, and its
            // effect deals 10 per turn with a duration of 10.
            if (UnityEngine.Random.Range(0f, 100f) < 50f)
            {
                GameObject burningFire = Instantiate(owner.effectsGos[21], owner.cellToAttack.worldPosition + new Vector3(0, 0.2f, 0), Quaternion.Euler(-90, 0, 0));
                BattleManager.AreaEffect burningArea = new BattleManager.AreaEffect { associatedSpecEffect = burningFire, duration = 3, forceStop = true};
                burningArea.effect = new Effect { duration = 10, damageOnTurn = 10, name = "Burning" };
                BattleManager.instance.AddAreaEffect(burningArea, owner.cellToAttack);
            }
        }
        //pulsar does bounce shot
        if (owner.currentWeapon.id == 20 && anyoneHit > 0)
        {
            // Waits for the bounce coroutine to finish, so the camera, cost and end steps below
            // run after it.
            yield return StartCoroutine(owner.BouncingShot(owner.cellToAttack));
        }
        //Custom mod stuff: additional effects if attack is custom mod ability
        if (abilityData.addEffect && owner.cellToAttack.unit != null)
        {
            owner.cellToAttack.unit.AddEffect(abilityData.addedEffect);
        }
        //here we finish attack
        yield return new WaitForSeconds(0.5f / GameManager.instance.gameSpeed);
        BattleManager.instance.FreeCamera();
        yield return new WaitForSeconds(0.5f / GameManager.instance.gameSpeed);
        owner.currentTurns = Mathf.Max(0, owner.currentTurns - abilityData.apCost);
        owner.currentResource -= abilityData.resourceCost;
        //camera isn't removed right away for unit to see the death
        yield return new WaitForSeconds(0.8f / GameManager.instance.gameSpeed);
        // Waits an extra 0.8 / speed when the target unit is gone.
        if (owner.cellToAttack.unit == null)
        {
            yield return new WaitForSeconds(0.8f / GameManager.instance.gameSpeed);
        }
        // Cleared before EndAction, so Confirm's Attack branch does nothing until a new target is
        // chosen.
        owner.cellToAttack = null;
        //display this message when out of ammo EXCEPT when it's secondary flamethrower ammo or assault caster secondary ammo
        if (owner.currentAmmos[0] == 0 && owner.currentWeapon.id != 13 && owner.currentWeapon.id != 25)
        {
            switch (Localization.language)
            {
                case "English":
                    InterfaceManager.instance.effectAppliedPopup.Add(owner.charact.name + " is out of ammo!", Color.red, 2);
                    break;
                case "Russian":
                    InterfaceManager.instance.effectAppliedPopup.Add(owner.charact.name + " без патронов!", Color.red, 2);
                    break;
                case "Chinese":
                    InterfaceManager.instance.effectAppliedPopup.Add(owner.charact.name + " 士兵没有弹药!", Color.red, 2);
                    break;
            }
        }
        // EndAction is called before the last wait, so the action ends while this coroutine is
        // still running.
        BattleManager.instance.EndAction();
        yield return new WaitForSeconds(1f / GameManager.instance.gameSpeed);
    }

    /// <summary>
    /// Makes max(1, slot 0) swings. Each swing plays its animation, waits 0.8 s, then rolls
    /// accuracy, then dodge, then damage and crit for that swing alone. Unlike Shoot, it does not
    /// wait on damageCompleted, the target's stun does not stop a dodge, and its waits are not
    /// scaled by gameSpeed.
    /// </summary>
    IEnumerator MeleeAttack()
    {
        owner.ClearChosenAction();
        InterfaceManager.instance.RefreshChosenActionPanel();
        BattleManager.instance.SensesChange();
        owner.LookAt(owner.cellToAttack);
        Animator targetAnimator = owner.cellToAttack.unit.anim;
        BattleManager.instance.haveControl = false;
        //taunt at the start of attack
        if (InterfaceManager.instance.charVoices)
        {
            // Only body types 0 to 2 have a taunt here; type 3 has none, unlike in Shoot.
            switch (owner.charact.bodyType)
            {
                case 0:
                    owner.voiceSource.PlayOneShot(owner.voices[(int)Mathf.Repeat(owner.charact.voice, 10)].attackSounds[UnityEngine.Random.Range(0, owner.voices[(int)Mathf.Repeat(owner.charact.voice, 10)].attackSounds.Length)]);
                    break;
                case 1:
                    owner.voiceSource.PlayOneShot(owner.voicesFemale[(int)Mathf.Repeat(owner.charact.voice, 4)].attackSounds[UnityEngine.Random.Range(0, owner.voicesFemale[(int)Mathf.Repeat(owner.charact.voice, 4)].attackSounds.Length)]);
                    break;
                case 2:
                    owner.voiceSource.PlayOneShot(owner.voicesAlien[(int)Mathf.Repeat(owner.charact.voice, 2)].attackSounds[UnityEngine.Random.Range(0, owner.voicesAlien[(int)Mathf.Repeat(owner.charact.voice, 2)].attackSounds.Length)]);
                    break;
            }
        }
        //this hits with every swing/attack animation separately, not whole amimation
        for (int t = 0; t < Mathf.Max(1, abilityData.abilitySpecData[0]); t++)
        {
            owner.source.PlayOneShot(owner.whoosh);
            // The integer Random.Range excludes its upper bound, so the animation variant is 0 or
            // 1.
            int randomAnimation = UnityEngine.Random.Range(0, 2);
            owner.anim.SetInteger("random", randomAnimation);
            owner.anim.SetTrigger("attack");
            owner.anim.SetBool("AttackPrepare", false);
            yield return new WaitForSeconds(0.05f);
            owner.LookAt(owner.cellToAttack);
            yield return new WaitForSeconds(0.75f);
            // When the target is gone after a swing's windup, the remaining swings are skipped. AP
            // and resource are still charged below.
            if (owner.cellToAttack.unit == null) break;
            // Accuracy is recomputed for each swing, so changes between swings count.
            float accuracy = owner.GetAccuracy(owner.cellToAttack);
            accuracy += abilityData.abilitySpecData[1];
            owner.source.PlayOneShot(owner.weaponSounds[owner.currentWeapon.id]);
            if (UnityEngine.Random.Range(0f, 100f) < accuracy)
            {
                if (UnityEngine.Random.Range(0f, 100f) < owner.cellToAttack.unit.dodgeChance)
                { //dodged
                    switch (Localization.language)
                    {
                        case "English":
                            owner.cellToAttack.unit.hudMessage.Add("Dodged!", Color.white, 0);
                            break;
                        case "Russian":
                            owner.cellToAttack.unit.hudMessage.Add("Уклонился!", Color.white, 0);
                            break;
                        case "French":
                            owner.cellToAttack.unit.hudMessage.Add("Dodged!", Color.white, 0);
                            break;
                        case "Chinese":
                            owner.cellToAttack.unit.hudMessage.Add("回避!", Color.white, 0);
                            break;

                    }
                    owner.cellToAttack.unit.anim.SetTrigger("Dodge");
                }
                else
                { //landing attack
                    targetAnimator.SetTrigger("Damage");
                    // Base damage is spread ±20% and then the bonuses are added: base 20 gives
                    // 16–24, and with damageBonus 5 and slot 2 = 3 that becomes 24–32, truncated
                    // to an int.
                    int addDamage = (int)(owner.currentWeapon.basicDamage * UnityEngine.Random.Range(0.8f, 1.2f) + owner.damageBonus + abilityData.abilitySpecData[2]);
                    // Crit is rolled separately for each landed swing, against critChance + slot
                    // 3.
                    if (UnityEngine.Random.Range(0f, 100f) < owner.critChance + abilityData.abilitySpecData[3])
                    { //critical
                        addDamage = (int)(addDamage*1.5f);
                        owner.cellToAttack.unit.hudMessage.Add("CRITICAL!", Color.yellow, 0);
                    }
                    owner.cellToAttack.unit.Damage(addDamage, owner);
                }
            }
            else //just missed
            {
                switch (Localization.language)
                {
                    case "English":
                        owner.cellToAttack.unit.hudMessage.Add("Missed!", Color.white, 0);
                        break;
                    case "Russian":
                        owner.cellToAttack.unit.hudMessage.Add("Промах!", Color.white, 0);
                        break;
                    case "French":
                        owner.cellToAttack.unit.hudMessage.Add("Missed!", Color.white, 0);
                        break;
                    case "Chinese":
                        owner.cellToAttack.unit.hudMessage.Add("错过!", Color.white, 0);
                        break;
                }
            }

        }

        // AP is floored at 0 as in Shoot; resource has no floor.
        owner.currentTurns = Mathf.Max(0, owner.currentTurns - abilityData.apCost);
        owner.currentResource -= abilityData.resourceCost;
        yield return new WaitForSeconds(0.8f);
        if (owner.cellToAttack.unit == null)
        {
            yield return new WaitForSeconds(0.8f);
        }
        owner.cellToAttack = null;
        BattleManager.instance.EndAction();

    }

    /// <summary>
    /// Applies heal (slot 0), resource (slot 1) and effect to chosenToHeal. Slot 2 picks the visual
    /// effect among the buff effects the editor offers. The weapon is hidden during the cast.
    /// </summary>
    public IEnumerator Ally()
    {
        // Hides the caster and ally markers that PickAbility showed for the Ally type.
        BattleManager.instance.interfaceEffects[21].SetActive(false);
        BattleManager.instance.interfaceEffects[22].SetActive(false);
        owner.anim.SetTrigger("Use");
        owner.LookAt(chosenToHeal.currentCell);
        // Loads the prefab from a Resources folder under ModEffects/, named by the buff effect
        // name list at index slot 2. The slot must be a valid index into that list.
        var effectPrefab = Resources.Load("ModEffects/" + SteamWorkshopManager.BuffSpecEffectsNames[abilityData.abilitySpecData[2]]);
        GameObject spawnedEffect = Instantiate(effectPrefab) as GameObject;
        spawnedEffect.transform.position = chosenToHeal.currentCell.worldPosition + new Vector3(0, 1.5f, 0);
        owner.ClearChosenAction();
        //weapon hiding
        CharacterModelRandomization model = gameObject.GetComponentInChildren<CharacterModelRandomization>();
        // If no weapon is active, activeWeapon stays 0, so weapon 0 is shown afterwards.
        int activeWeapon = 0;
        // Every weapon object is hidden, and the last one found active is remembered so it can be
        // shown again.
        for (int j = 0; j < model.weaponsGos.Length; j++)
        {
            if (model.weaponsGos[j].activeSelf)
            {
                activeWeapon = j;
            }
            model.weaponsGos[j].SetActive(false);
        }
        // The heal, resource and effect land 1 s after the Use animation starts.
        yield return new WaitForSeconds(1f);
        if (abilityData.abilitySpecData[0] > 0)
        {
            chosenToHeal.OnHeal(abilityData.abilitySpecData[0]);
        }
        if (abilityData.abilitySpecData[1] > 0)
        {
            // Resource given to the ally is not capped at maxResource here.
            chosenToHeal.currentResource += abilityData.abilitySpecData[1];
        }
        if (abilityData.addEffect)
        {
            chosenToHeal.AddEffect(abilityData.addedEffect);
        }
        // Cleared so the next Ally pick starts again from the first ally in range.
        chosenToHeal = null;
        yield return new WaitForSeconds(0.2f);
        model.weaponsGos[activeWeapon].SetActive(true);
        // AP is subtracted with no floor here, unlike Shoot and MeleeAttack.
        owner.currentTurns -= abilityData.apCost;
        owner.currentResource -= abilityData.resourceCost;
        BattleManager.instance.FreeCamera();
        BattleManager.instance.EndAction();
        // The spawned effect is destroyed 2.5 s after the action has already ended.
        yield return new WaitForSeconds(2.5f);
        Destroy(spawnedEffect);
        effectPrefab = null;
    }

    /// <summary>
    /// Works like Ally with the owner as the target. It needs no prior pick, and it hides markers
    /// 21 and 22 in case an Ally pick left them shown.
    /// </summary>
    public IEnumerator Self()
    {
        BattleManager.instance.interfaceEffects[21].SetActive(false);
        BattleManager.instance.interfaceEffects[22].SetActive(false);
        owner.anim.SetTrigger("Use");
        // Uses the same buff effect name list and slot 2 index as Ally.
        var effectPrefab = Resources.Load("ModEffects/" + SteamWorkshopManager.BuffSpecEffectsNames[abilityData.abilitySpecData[2]]);
        GameObject spawnedEffect = Instantiate(effectPrefab) as GameObject;
        spawnedEffect.transform.position = owner.currentCell.worldPosition + new Vector3(0, 1.5f, 0);
        owner.ClearChosenAction();
        //weapon hiding
        CharacterModelRandomization model = gameObject.GetComponentInChildren<CharacterModelRandomization>();
        int activeWeapon = 0;
        for (int j = 0; j < model.weaponsGos.Length; j++)
        {
            if (model.weaponsGos[j].activeSelf)
            {
                activeWeapon = j;
            }
            model.weaponsGos[j].SetActive(false);
        }
        yield return new WaitForSeconds(1f);
        // Heal, resource and the added effect all land on the owner after the 1 s wait; resource
        // is again uncapped.
        if (abilityData.abilitySpecData[0] > 0)
        {
            owner.OnHeal(abilityData.abilitySpecData[0]);
        }
        if (abilityData.abilitySpecData[1] > 0)
        {
            owner.currentResource += abilityData.abilitySpecData[1];
        }
        if (abilityData.addEffect)
        {
            owner.AddEffect(abilityData.addedEffect);
        }
        yield return new WaitForSeconds(0.2f);
        model.weaponsGos[activeWeapon].SetActive(true);
        // Costs are charged only after the effect lands, and AP has no floor.
        owner.currentTurns -= abilityData.apCost;
        owner.currentResource -= abilityData.resourceCost;
        BattleManager.instance.FreeCamera();
        BattleManager.instance.EndAction();
        yield return new WaitForSeconds(2.5f);
        Destroy(spawnedEffect);
        effectPrefab = null;
    }

    /// <summary>
    /// Throws a grenade object at the target cell, spawns the effect chosen by slot 4 and deals
    /// area damage from slot 0. The ability's effect goes on enemies inside the radius. AP and
    /// resource are charged at the start, before the animation, and player control returns before
    /// EndAction.
    /// </summary>
    public IEnumerator ThrowGrenade(Cell throwTarget)
    {
        owner.ClearChosenAction();
        owner.LookAt(throwTarget);
        // Costs are taken up front, so they are paid even though the rest of the throw plays out
        // over several seconds.
        owner.currentTurns -= abilityData.apCost;
        owner.currentResource -= abilityData.resourceCost;
        BattleManager.instance.haveControl = false;
        owner.anim.SetTrigger("Throw");
        yield return new WaitForSeconds(1f);
        GameObject grenade = Instantiate(owner.effectsGos[0], owner.currentCell.worldPosition + new Vector3(0, 1.5f, 0), Quaternion.identity);
        float dist = Vector3.Distance(grenade.transform.position, throwTarget.worldPosition);
        Vector3 startPos = grenade.transform.position;
        float heightMinus = 3f;
        // The height term starts at half the straight distance (10 units gives 5) and drops by 3
        // per second. Mathf.Abs turns it back up once it passes 0.
        float startHeight = dist * 0.5f;
        //throwing
        while (Vector3.Distance(grenade.transform.position, throwTarget.worldPosition) > 0.3f)
        {
            // Moves 14 units per second from the grenade's current, already raised position toward
            // the target, so each frame's lift is pulled back in as the grenade closes in.
            Vector3 horizontalPos = Vector3.MoveTowards(grenade.transform.position, throwTarget.worldPosition, 14 * Time.deltaTime);
            startHeight = Mathf.Abs(startHeight - heightMinus * Time.deltaTime);
            // Only height × deltaTime is added each frame, so the arc is small. The loop ends once
            // the grenade is within 0.3 units of the target.
            grenade.transform.position = horizontalPos + new Vector3(0, startHeight, 0) * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.2f);
        Destroy(grenade);
        // The explosion prefab comes from the grenade effect name list at index slot 4, loaded
        // from ModEffects/.
        var effectPrefab = Resources.Load("ModEffects/" + SteamWorkshopManager.GrenadeEffectsResourceNames[abilityData.abilitySpecData[4]]);
        GameObject spawnedEffect = Instantiate(effectPrefab) as GameObject;
        spawnedEffect.transform.position = throwTarget.worldPosition + new Vector3(0, 0.5f, 0);
        if (abilityData.abilitySpecData[0] > 0)
        {
            // Damage is slot 0 and the radius is slot 1 × 3.1 world units, so slot 1 = 2 gives
            // 6.2. Nothing is damaged when slot 0 is 0 or below.
            owner.AddExplosionDamage(throwTarget, abilityData.abilitySpecData[0], (float)abilityData.abilitySpecData[1] * 3.1f);
        }
        if (abilityData.addEffect)
        {
            // The added effect only reaches stageEnemies whose cell centre lies within the same
            // slot 1 × 3.1 radius; neutral targets and characters are not checked.
            for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++)
            {
                if (Vector3.Distance(BattleManager.instance.stageEnemies[i].currentCell.worldPosition, throwTarget.worldPosition) <= (float)abilityData.abilitySpecData[1] * 3.1f)
                {
                    BattleManager.instance.stageEnemies[i].AddEffect(abilityData.addedEffect);
                }
                
            }
        }
        // Control returns 0.5 s after the blast, then the action ends; the effect lingers 2.5 s
        // more.
        yield return new WaitForSeconds(0.5f);
        BattleManager.instance.haveControl = true;
        BattleManager.instance.EndAction();
        yield return new WaitForSeconds(2.5f);
        Destroy(spawnedEffect);
        effectPrefab = null;
    }

	/// <summary>
	/// Plays an effect on the target cell, then applies fixed damage, psi pressure and the added
	/// effect to its unit depending on slots 0 and 1 and addEffect. AP and resource are charged at
	/// the start, before any wait.
	/// </summary>
	public IEnumerator DirectApply(Cell target)
	{
		owner.ClearChosenAction();
		owner.LookAt(target);
		owner.currentTurns -= abilityData.apCost;
		owner.currentResource -= abilityData.resourceCost;
		BattleManager.instance.haveControl = false;
		owner.anim.SetTrigger("Throw");
		yield return new WaitForSeconds(0.3f);
        // The prefab comes from the direct effect name list at index slot 2 and is spawned 1.5
        // above the target, rotated -90 on X.
        var effectPrefab = Resources.Load("ModEffects/" + SteamWorkshopManager.DirectSpecEffectsNames[abilityData.abilitySpecData[2]]);
        GameObject spawnedEffect = Instantiate(effectPrefab, target.worldPosition + new Vector3(0, 1.5f, 0), Quaternion.Euler(-90, 0, 0)) as GameObject;
        yield return new WaitForSeconds(0.2f);
        // Slot 0 only acts as an on/off switch; the damage dealt is always 20.
        if (abilityData.abilitySpecData[0] > 0)
        {
            target.unit.Damage(20, owner);
        }
        // Later steps check for a unit because the damage above can kill the target. Slot 1 is
        // likewise only a switch for a fixed PsiPressure of 60.
        if (abilityData.abilitySpecData[1] > 0 && target.unit != null)
        {
            target.unit.PsiPressure(60); //for Singularity ability now
        }
        if (abilityData.addEffect && target.unit != null)
        {
            target.unit.AddEffect(abilityData.addedEffect);
        }
        // Control returns 1.2 s after the hit and the action ends. The effect is destroyed 3.7 s
        // after that (1.2 + 2.5).
        yield return new WaitForSeconds(1.2f);
        BattleManager.instance.haveControl = true;
		BattleManager.instance.EndAction();
		yield return new WaitForSeconds(1.2f);
		yield return new WaitForSeconds(2.5f);
		Destroy(spawnedEffect);
        effectPrefab = null;
	}

}
