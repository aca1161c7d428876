/*
 * Lets the player give orders to the selected character and shows where it can move and what it
 * can see. RightClickCell turns a click on a walkable cell into a move. ConfirmAction carries out
 * the character's pending action, and PickCharacter selects a character and starts
 * HighlightedCellsRoutine, which splits the reachable cells into zones and outlines their edges.
 * HighlightEnemyDefenses draws one ray per visible enemy, coloured by that enemy's cover. These
 * methods share chosenCharacter, distanceCells, the highlight lists and createdRays, and movement
 * and highlighting both rely on distanceCells already holding distances measured from the chosen
 * character's current cell.
 */
using Apex.AI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BattleManager : MonoBehaviour
{
    /// <summary>
    /// Treats a right click as a move order for the chosen character. The click is ignored while
    /// control is off, while the pointer is over an interface button, or while a ship ability is
    /// picked. A move is accepted only onto a walkable cell without small cover, and only when the
    /// stored path cost fits the budget of movementSpeed times the remaining turns.
    /// </summary>
    public void RightClickCell(CellGo cellGo)
    {
        if (haveControl && !InterfaceManager.instance.inButton)
        {
            if (chosenShipAbility != InterfaceManager.ShipAbility.None)
            {
                return;
            }
            switch (cellGo.cell.content)
            {
                case CellContent.Walkable:
                    // A chosen character with no pending action and a positive speed is required;
                    // otherwise the click does nothing.
                    if(chosenCharacter && chosenCharacter.chosenAction == ChosenAction.None && chosenCharacter.movementSpeed > 0)
                    {
                        if(cellGo.cell.cover == Cover.Small)
                        {
                            return;
                        }
                        // The cost is read from distanceCells, not recomputed, so it is only
                        // correct if distanceCells was filled from this character's current cell.
                        float pathCost = distanceCells[cellGo.cell.x, cellGo.cell.y].pathfDist;
                        // The budget covers every remaining turn. For example, speed 5 with 2
                        // turns left allows a path cost of up to 10.
                        int movementCount = chosenCharacter.movementSpeed * chosenCharacter.currentTurns;
                        if (pathCost <= movementCount)
                        {
                            // Spent turns are rounded up: a cost of 6 at speed 5 takes ceil(1.2) =
                            // 2 turns, and a cost of 5 takes 1. Because the cost is already
                            // checked against speed times turns, currentTurns cannot go below zero
                            // here.
                            chosenCharacter.currentTurns -= Mathf.CeilToInt(pathCost / chosenCharacter.movementSpeed);
                            // Turns are deducted before Move starts. The path search is given the
                            // cell set that GetLimitedCells returns around the current cell, with
                            // movementSpeed * 2 as its argument.
                            chosenCharacter.Move(Pathfinding.instance.PathFinding(chosenCharacter.currentCell.x, chosenCharacter.currentCell.y, cellGo.cell.x, cellGo.cell.y, GetLimitedCells(chosenCharacter.currentCell.x, chosenCharacter.currentCell.y, chosenCharacter.movementSpeed * 2)));
                            // The path preview, highlighted cells and enemy rays all describe the
                            // old position, so they are cleared once the move is issued.
                            ClearPathPreview();
                            CLearHighlightedCElls();
                            chosenCharacter.ClearChosenAction();
                            // Plays the same interface sound (index 5) that PickCharacter uses on
                            // selection.
                            GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.interfaceSounds[5]);
                            ClearEnemyDefenses();
                            chosenCharacter.PlayMoveSound();
                        }
                    }
                    break;
                // Clicking a cell that holds a character does nothing, and any other content value
                // falls through the switch with no effect.
                case CellContent.Character:
                    break;
            }
            
        }
    }

    /// <summary>
    /// Rebuilds the enemy rays for the cell from. Rays left by an earlier call are destroyed first
    /// so lines never stack. Invisible enemies get no ray. Each ray runs from the cell chosen by
    /// GetCoverShootingCell toward the enemy and ends at the cell that GetRayCast returns.
    /// </summary>
    void HighlightEnemyDefenses(Cell from)
    {
        for (int i = 0; i < createdRays.Count; i++)
        {
            Destroy(createdRays[i]);
        }    
        createdRays.Clear();
        for (int i = 0; i < stageEnemies.Count; i++)
        {
            if(!stageEnemies[i].invisible)
            {
                
            // The ray may start at a different cell than from, because GetCoverShootingCell picks
            // the start from from and the enemy's cell.
            Cell startCell = GetCoverShootingCell(from ,stageEnemies[i].currentCell);
            Cell endCell = GetRayCast(startCell, stageEnemies[i].currentCell);
            // The object is placed halfway between the ray's end and from, not halfway from the
            // start cell, while its line points come from SetPosition below.
            GameObject createdVisLine = Instantiate(visibilityRay, (endCell.worldPosition + from.worldPosition) / 2, Quaternion.identity);
            LineRenderer vizLineRend = createdVisLine.GetComponent<LineRenderer>();
            vizLineRend.positionCount = 2;
            // Both line points are raised one unit so the line floats above the floor.
            vizLineRend.SetPosition(0, startCell.worldPosition + new Vector3(0,1,0));
                // This is a reference comparison: the ray counts as reaching the enemy only when
                // GetRayCast returns the enemy's own Cell object.
                if (endCell == stageEnemies[i].currentCell)
                {
                    vizLineRend.SetPosition(1, endCell.worldPosition + new Vector3(0, 1, 0));
                    int dir = GetDirection(from, stageEnemies[i].currentCell);
                    // The colour and the active child show the enemy's cover against from: Big
                    // gives red and child 0, Small gives yellow and child 1, None gives green and
                    // child 2. Any other cover value leaves the default colours and no child
                    // active.
                    switch (CoverFrom(stageEnemies[i].currentCell, from).cover)
                    {
                        case Cover.Big:
                            vizLineRend.startColor = Color.red;
                            vizLineRend.endColor = Color.red;
                            createdVisLine.transform.GetChild(0).gameObject.SetActive(true);
                            break;
                        case Cover.Small:
                            vizLineRend.startColor = Color.yellow;
                            vizLineRend.endColor = Color.yellow;
                            createdVisLine.transform.GetChild(1).gameObject.SetActive(true);
                            break;
                        case Cover.None:
                            vizLineRend.startColor = Color.green;
                            vizLineRend.endColor = Color.green;
                            createdVisLine.transform.GetChild(2).gameObject.SetActive(true);
                            break;
                    }
                }
                else
                {
                    // When the ray is blocked, it ends two units past the blocking cell, along the
                    // direction from from to that cell, and is drawn red with child 3 active.
                    vizLineRend.SetPosition(1, endCell.worldPosition + new Vector3(0, 1, 0)+ (endCell.worldPosition - from.worldPosition).normalized * 2 );
                    vizLineRend.startColor = Color.red;
                    vizLineRend.endColor = Color.red;
                    createdVisLine.transform.GetChild(3).gameObject.SetActive(true);
                }
                // Every created ray is tracked here so that ClearEnemyDefenses, or the next call,
                // can destroy it.
                createdRays.Add(createdVisLine);
            }
        }
        
    }    
    /// <summary>
    /// Destroys every tracked ray and empties the list, the same cleanup that opens
    /// HighlightEnemyDefenses. RightClickCell calls it after a move.
    /// </summary>
    void ClearEnemyDefenses()
    { 
        for (int i = 0; i < createdRays.Count; i++)
        {
            Destroy(createdRays[i]);
        }    
        createdRays.Clear();
    }

    /// <summary>
    /// Carries out chosenCharacter's pending action. The simple cases apply their cost, effect and
    /// visuals right here and then call EndAction. The other cases hand off to a method or
    /// coroutine on the character and do not call EndAction from here. chosenCharacter must be
    /// non-null on entry, because the switch reads it before the null check after the switch.
    /// </summary>
    public void ConfirmAction()
    {
        // The first equipment tooltip is hidden by moving it far off-screen.
        GameManager.instance.equipTooltips[0].body.localPosition = new Vector3(-2000, -2000, 0);
        switch (chosenCharacter.chosenAction)
        {
            
            // Marks the character as a priority target and adds 5 armor for 3 turns. It heals 10%
            // of max health per turn, or 20% with the Tenacious trait: for example, maxHealth 150
            // gives 15 or 30. It costs one turn.
            case ChosenAction.TakingFire:
                chosenCharacter.priorityTarget = true;
                float takingFireModifier = 0.1f;
                if (chosenCharacter.charact.traits.Contains(Trait.Tenacious))
                {
                    takingFireModifier = 0.2f;
                }
                // healOnTurn is truncated to an int, so a small maxHealth can round the heal down
                // to 0.
                Effect takingFireEffect = new Effect() { name = "TakingFire", duration = 3, armorAdd = 5, healOnTurn = (int)(chosenCharacter.maxHealth * takingFireModifier)};
                chosenCharacter.AddEffect(takingFireEffect);
                chosenCharacter.currentTurns--;
                chosenCharacter.source.PlayOneShot(chosenCharacter.abilitiesSounds[0]);
                Instantiate(chosenCharacter.effectsGos[2], chosenCharacter.transform.position + new Vector3(0, 0.2f, 0), Quaternion.Euler(-90, 0, 0));
                EndAction();
                break;
            // The repair level sets the heal fraction: 1 gives 0.133, 2 gives 0.2, 3 gives 0.266,
            // and any other value keeps 0.4. For example, at level 2 with maxHealth 300, the
            // character heals 60 now and gets an effect of 60 per turn for 2 turns. It costs 50
            // resource and ends all remaining turns.
            case ChosenAction.MobileRepair:
                float repairPower = 0.4f;
                switch (CyborgCreatorManager.instance.repair)
                {
                    case 1:
                        repairPower = 0.133f;
                        break;
                    case 2:
                        repairPower = 0.2f;
                        break;
                    case 3:
                        repairPower = 0.266f;
                        break;

                }
                Effect repairEffect = new Effect() { name = "Repair", duration = 2, healOnTurn = (int)(chosenCharacter.maxHealth * repairPower) };
                chosenCharacter.currentResource -= 50;
                chosenCharacter.AddEffect(repairEffect);
                // The immediate heal comes on top of the per-turn effect added just before it.
                chosenCharacter.OnHeal((int)(chosenCharacter.maxHealth * repairPower));
                chosenCharacter.currentTurns = 0;
                Instantiate(chosenCharacter.effectsGos[4], chosenCharacter.transform.position + new Vector3(0, 0.2f, 0), Quaternion.Euler(-90, 0, 0));
                EndAction();
                break;
            // This case and the ones below that only call a character method or start a coroutine
            // leave turns, resources and EndAction to that method.
            case ChosenAction.Medkit:
                chosenCharacter.StartCoroutine(chosenCharacter.UseMedkit());
                break;
            case ChosenAction.ChargeAlly:
                chosenCharacter.ChargeAlly();
                break;
            case ChosenAction.DroneProtector:
                chosenCharacter.StartCoroutine(chosenCharacter.DroneProtector());
                break;
            case ChosenAction.DroneShooter:
                chosenCharacter.StartCoroutine(chosenCharacter.DroneShooter());
                break;
            case ChosenAction.HeavyDrone:
                chosenCharacter.StartCoroutine(chosenCharacter.DroneShooterHeavy());
                break;
            case ChosenAction.DroneSuicide:
                chosenCharacter.DestructDrones();
                break;
            case ChosenAction.DroneCharger:
                chosenCharacter.StartCoroutine(chosenCharacter.DroneCharger());
                break;
            case ChosenAction.OneMinigun:
                chosenCharacter.StartCoroutine(chosenCharacter.OneTimeminigun());
                break;
            case ChosenAction.PsionicCharge:
                chosenCharacter.StartCoroutine(chosenCharacter.UsePsionicCharge());
                break;
            // Ends all turns and costs 30 resource. Every character in currentCharacters gets
            // Regeneration: 5% of its own max health per turn for 5 turns, so maxHealth 200 heals
            // 10. Each glow is parented to its character so it follows that character, and it is
            // stored on the effect. The aura object stays where the ability was cast.
            case ChosenAction.PsionicRegeneration:
                chosenCharacter.currentTurns = 0;
                chosenCharacter.currentResource -= 30;
                GameObject psyAura = Instantiate(chosenCharacter.effectsGos[25], chosenCharacter.transform.position + new Vector3(0, 0.2f, 0), Quaternion.Euler(-90, 0, 0));
                for (int i = 0; i < currentCharacters.Count; i++)
                {
                    GameObject psyGo = Instantiate(chosenCharacter.effectsGos[26], currentCharacters[i].transform.position + new Vector3(0, 1.5f, 0), Quaternion.Euler(-90, 0, 0));
                    psyGo.transform.parent = (currentCharacters[i].transform);
                    Effect psyEffect = new Effect() { duration = 5, healOnTurn = (int)(currentCharacters[i].maxHealth * 0.05f), associatedSpecEffect = psyGo, name = "Regeneration" };
                    currentCharacters[i].AddEffect(psyEffect);
                }
                EndAction();
                break;
            case ChosenAction.Defibrilator:
                chosenCharacter.StartCoroutine(chosenCharacter.UseDefibrilator());
                break;
            // Turns the current resource into health at 80%, or 120% with Tenacious: 50 resource
            // heals 40 or 60. The heal is worked out before the resource is set to zero, so the
            // order of these two lines matters. No turns are spent here.
            case ChosenAction.SurvivalReflexes:
                float healPercentage = 0.8f;
                if (chosenCharacter.charact.traits.Contains(Trait.Tenacious))
                {
                    healPercentage = 1.2f;
                }
                chosenCharacter.OnHeal((int)(chosenCharacter.currentResource * healPercentage));
                chosenCharacter.currentResource = 0;
                chosenCharacter.anim.SetTrigger("roar");
                Instantiate(chosenCharacter.effectsGos[8], chosenCharacter.transform.position + new Vector3(0, 0.2f, 0), Quaternion.Euler(-90, 0, 0));
                EndAction();
                break;
            // The action is removed from availableActions, so it can't be picked again unless
            // something adds it back. It gives +2 speed for 2 turns and spends no turns.
            case ChosenAction.Accelerate:
                chosenCharacter.availableActions.Remove(ChosenAction.Accelerate);
                Effect accEffect = new Effect() { name = "Acceleration", duration = 2, speedAdd = 2 };
                chosenCharacter.source.PlayOneShot(chosenCharacter.abilitiesSounds[0]);
                chosenCharacter.AddEffect(accEffect);
                Instantiate(chosenCharacter.effectsGos[38], chosenCharacter.transform.position + new Vector3(0, 0.2f, 0), Quaternion.Euler(-90, 0, 0));
                EndAction();
                break;
            case ChosenAction.FuriousAttack:
                chosenCharacter.FuriousAttackV();
                break;
            case ChosenAction.CalculatedShot:
                chosenCharacter.CalculatedShotV();
                break;
            // Ends all turns, refills the resource to maxResource and removes the action so it can
            // be used only once.
            case ChosenAction.SpareBattery:
                chosenCharacter.currentTurns = 0;
                chosenCharacter.availableActions.Remove(ChosenAction.SpareBattery);
                Instantiate(chosenCharacter.effectsGos[19], chosenCharacter.transform.position + new Vector3(0, 0.2f, 0), Quaternion.Euler(-90, 0, 0));
                chosenCharacter.currentResource = chosenCharacter.maxResource;
                EndAction();
                break;
            // Ends all turns and costs 30 resource. It sets meleeDefending and adds 60 dodge
            // through an effect of duration 0, with a glow parented to the character.
            case ChosenAction.MeleeMaster:
                chosenCharacter.currentTurns = 0;
                chosenCharacter.meleeDefending = true;
                GameObject meleeMaster = Instantiate(chosenCharacter.effectsGos[3], chosenCharacter.transform.position + new Vector3(0, 0.2f, 0), Quaternion.Euler(-90, 0, 0));
                meleeMaster.transform.parent = (chosenCharacter.transform);
                Effect meleeMasterEffect = new Effect() { name = "MeleeMaster", dodgeAdd= 60, duration = 0, associatedSpecEffect = meleeMaster};
                chosenCharacter.AddEffect(meleeMasterEffect);
                chosenCharacter.source.PlayOneShot(chosenCharacter.abilitiesSounds[0]);
                chosenCharacter.currentResource -= 30;
                EndAction();
                break;
            // Single use. It adds 30 damage for 3 turns with a glow parented to the character.
            // focusRequirementsKoef is set directly on the character, not through the effect, so
            // nothing here resets it when the effect ends.
            case ChosenAction.ChargedBullets:
                chosenCharacter.availableActions.Remove(ChosenAction.ChargedBullets);
                GameObject chargedBulletsGlow = Instantiate(chosenCharacter.effectsGos[9], chosenCharacter.transform.position + new Vector3(0, 0.2f, 0), Quaternion.Euler(-90, 0, 0));
                chargedBulletsGlow.transform.parent = (chosenCharacter.transform);
                Effect chargedBulletsEffect = new Effect() { name = "ChargedBullets", associatedSpecEffect = chargedBulletsGlow, duration = 3, damageAdd = 30 };
                chosenCharacter.AddEffect(chargedBulletsEffect);
                chosenCharacter.source.PlayOneShot(chosenCharacter.abilitiesSounds[0]);
                chosenCharacter.focusRequirementsKoef = 0.5f;
                EndAction();
                break;
            case ChosenAction.Attack:
                chosenCharacter.Attack();
                break;
                
            case ChosenAction.AimedShot:
                chosenCharacter.AimedShot();
                break;
            // The target is the unit on cellToAttack, so that cell must be set before this action
            // is confirmed.
            case ChosenAction.Lasso:
                chosenCharacter.StartCoroutine(chosenCharacter.PullWithLaser(chosenCharacter.cellToAttack.unit));
                break;
                
            case ChosenAction.Barrage:
                chosenCharacter.Barrage();
                break;
            case ChosenAction.Overwatch:
                chosenCharacter.ActivateOverwatch();
                break;
            // Costs 100 resource, ends all turns, makes the character invincible through an effect
            // of duration 0, and removes the action after a single use.
            case ChosenAction.Invincibility:
                chosenCharacter.currentResource -= 100;
                Effect invincibility = new Effect() { name = "Invincibility", duration = 0, invincibility = true };
                chosenCharacter.currentTurns = 0;
                chosenCharacter.AddEffect(invincibility);
                chosenCharacter.availableActions.Remove(ChosenAction.Invincibility);
                EndAction();
                break;
            // Reloading costs one turn if the character has skill id 9 or research entry 2 is
            // researched, and ends all remaining turns otherwise. Only the first ammo slot is
            // refilled, to the current weapon's maxAmmo.
            case ChosenAction.Reload:
                if(chosenCharacter.charact.currentSkills.Contains(9) || ResearchManager.instance.researched[2])
                {
                    chosenCharacter.currentTurns--;
                }
                else
                {
                    chosenCharacter.currentTurns = 0;
                }
                chosenCharacter.currentAmmos[0] = chosenCharacter.currentWeapon.maxAmmo;
                chosenCharacter.anim.SetTrigger("Reload");
                chosenCharacter.source.PlayOneShot(chosenCharacter.reload);
                EndAction();
                break;
            // Ends all turns and adds 30 dodge through an effect of duration 0.
            case ChosenAction.Defense:
                chosenCharacter.currentTurns = 0;
                Effect defenseEffect = new Effect() { name = "Defense", dodgeAdd = 30, duration = 0};
                chosenCharacter.AddEffect(defenseEffect);
                chosenCharacter.source.PlayOneShot(chosenCharacter.abilitiesSounds[0]);
                EndAction();
                break;
            // Trades 60 resource for one extra turn. The chosen action is cleared and the action
            // panel refreshed before EndAction, so the character can act again at once.
            case ChosenAction.ImprovedReflexes:
                chosenCharacter.currentTurns += 1;
                chosenCharacter.currentResource -= 60;
                chosenCharacter.source.PlayOneShot(chosenCharacter.abilitiesSounds[0]);
                Instantiate(chosenCharacter.effectsGos[2], chosenCharacter.transform.position + new Vector3(0, 0.2f, 0), Quaternion.Euler(-90, 0, 0));
                chosenCharacter.ClearChosenAction();
                InterfaceManager.instance.RefreshChosenActionPanel();
                EndAction();
                break;
        }
        // Runs after the switch whatever case ran. A picked custom mod ability is confirmed only
        // when mods are loaded and customModAbPicked is a valid index; a negative value means no
        // mod ability is picked.
        if(chosenCharacter != null && ModImplementationManager.instance.mods.Count > 0 && chosenCharacter.customModAbPicked >= 0 && chosenCharacter.customModAbPicked < chosenCharacter.customModAbilities.Count)
        {
            chosenCharacter.customModAbilities[chosenCharacter.customModAbPicked].Confirm();
        }

    }

    /// <summary>
    /// Selects a living character; a dead one is ignored. It updates the name and portrait,
    /// restarts the selection tween, makes the status bar fully opaque, starts the reach
    /// highlighting and optionally centers the camera on the character. currentHighlightedAction is
    /// reset to 0 and inButton to false.
    /// </summary>
    public void PickCharacter(BattleCharacter character, bool centerCamera = false)
    {
        if (!character.isDead)
        {
            GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.interfaceSounds[5]);
            InterfaceManager.instance.pickedSoldierName.text = character.charact.name;
            InterfaceManager.instance.portrait.ActivateSkin(character.charact);
            chosenCharacter = character;
            chosenCharacter.selectionEffect.SetActive(true);
            chosenCharacter.selectionEffect.GetComponent<TweenScale>().ResetToBeginning();
            chosenCharacter.selectionEffect.GetComponent<TweenScale>().PlayForward();
            chosenCharacter.bar.GetComponent<UIWidget>().alpha = 1;
            // This call must come after chosenCharacter is assigned, because the highlight routine
            // reads chosenCharacter throughout.
            GetHighlightedCells();
            cameraScript.moving = true;
            if (centerCamera)
            {
                cameraScript.centerVector = chosenCharacter.transform;
            }
            chosenCharacter.CheckEnemiesInSight();
            InterfaceManager.instance.ActivateChosenPanel();
            chosenCharacter.PlaySelectSound();
            currentHighlightedAction = 0;
            InterfaceManager.instance.inButton = false;
        }
    }

    /// <summary>
    /// A character with a speed of zero or less gets no movement highlight.
    /// </summary>
    public void GetHighlightedCells()
    {
        if (chosenCharacter.movementSpeed > 0)
        {
            StartCoroutine(HighlightedCellsRoutine());
            
        }
    }
    /// <summary>
    /// Fills two zones of CellGo objects. highLighterCells holds cells within one turn of movement
    /// and is filled only when 2 or 3 turns remain. highLighterCells2 holds the outer ring, or the
    /// whole one-turn reach when 1 turn remains. side1 and side2 record the list indices of edge
    /// cells. Both lists are only appended to here. With any other turn count, such as 0, no cells
    /// are added.
    /// </summary>
    IEnumerator HighlightedCellsRoutine()
    {
        List<int> side1 = new List<int>();
        List<int> side2 = new List<int>();
        switch (chosenCharacter.currentTurns)
        {
            case 1:
                // The window is 2*speed cells on each side and covers offsets -speed to speed-1
                // around the character; speed 4 gives 8x8 over offsets -4 to 3. Positions off the
                // grid are filled with Unwalkable placeholder cells so that highDist always gets a
                // full array.
                Cell[,] cellLimiter = new Cell[chosenCharacter.movementSpeed*2 , chosenCharacter.movementSpeed*2];
                int m = 0;
                for (int x = -chosenCharacter.movementSpeed; x < chosenCharacter.movementSpeed; x++)
                {
                    int n = 0;
                    for (int y = -chosenCharacter.movementSpeed; y < chosenCharacter.movementSpeed; y++)
                    {

                        int cellX = x + chosenCharacter.currentCell.x;
                        int cellY = y + chosenCharacter.currentCell.y;
                        if (cellX >= 0 && cellY >= 0 && cellX < cells.GetLength(0) && cellY < cells.GetLength(1))
                        {
                            cellLimiter[m,n] = cells[cellX, cellY];
                        }
                        else
                        {
                            cellLimiter[m, n] = new Cell() { x = cellX, y = cellY, content = CellContent.Unwalkable };
                        }
                        n++;
                    }
                    m++;
                }
                // With one turn left, the single zone goes into highLighterCells2 and side2, so it
                // is drawn with isYellow true.
                for (int x = -chosenCharacter.movementSpeed; x < chosenCharacter.movementSpeed; x++)
                {
                    for (int y = -chosenCharacter.movementSpeed; y < chosenCharacter.movementSpeed; y++)
                    {
                        int cellX = x + chosenCharacter.currentCell.x;
                        int cellY = y + chosenCharacter.currentCell.y;
                        // Unlike the two-turn passes, this one accepts any content except
                        // Unwalkable instead of requiring Walkable.
                        if (cellX >= 0 && cellY >= 0 && cellX < distanceCells.GetLength(0) && cellY < distanceCells.GetLength(1) && distanceCells[cellX, cellY] != null && cells[cellX,cellY].content != CellContent.Unwalkable)
                        {
                            // highDist is measured within the local window and compared to one
                            // turn of movement.
                            float dist = distanceCells[cellX, cellY].highDist(cellLimiter);
                            if (dist <= chosenCharacter.movementSpeed)
                            {
                                highLighterCells2.Add(cellsGos[cellX, cellY]);
                                // In this case a cell counts as an edge directly when its stored
                                // pathfDist equals movementSpeed, not when its highDist value
                                // does.
                                if (distanceCells[cellX, cellY].pathfDist == chosenCharacter.movementSpeed )
                                {
                                    side2.Add(highLighterCells2.Count - 1);
                                }
                                else
                                {
                                    // Otherwise the cell is an edge if any of its 8 neighbours is
                                    // off the grid, has no distance entry, isn't Walkable, or
                                    // isn't yet in highLighterCells2. Membership is checked
                                    // against the list as it has been filled so far.
                                    bool allNeighboursIn = true;
                                    Vector2[] neighbourOffsets = new Vector2[] {new Vector2(-1, 1), new Vector2(0, 1), new Vector2(1, 1), new Vector2(-1, 0),
                                    new Vector2(1, 0), new Vector2(-1, -1), new Vector2(0, -1), new Vector2(1, -1) };
                                    for (int n = 0; n < neighbourOffsets.Length; n++)
                                    {
                                        int neighbourX = cellX + (int)neighbourOffsets[n].x;
                                        int neighbourY = cellY + (int)neighbourOffsets[n].y;
                                        if (neighbourX >= 0 && neighbourY >= 0 && neighbourX < distanceCells.GetLength(0) && neighbourY < distanceCells.GetLength(1) && distanceCells[neighbourX, neighbourY] != null && cells[neighbourX, neighbourY].content == CellContent.Walkable && highLighterCells2.Contains(cellsGos[neighbourX, neighbourY]))
                                        {
                                            continue;
                                        }
                                        allNeighboursIn = false;
                                        break;
                                    }
                                    if (!allNeighboursIn)
                                    {
                                        side2.Add(highLighterCells2.Count - 1);
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            case 2:
            case 3:
                // Two and three remaining turns are handled the same way, so the highlight never
                // shows more than two turns of reach. The window covers offsets -2*speed to
                // 2*speed-1, so speed 3 gives 12x12.
                Cell[,] cellLimiter2 = new Cell[chosenCharacter.movementSpeed * 4, chosenCharacter.movementSpeed * 4];
                int mm = 0;
                for (int x = -chosenCharacter.movementSpeed*2; x < chosenCharacter.movementSpeed*2; x++)
                {
                    int n = 0;
                    for (int y = -chosenCharacter.movementSpeed*2; y < chosenCharacter.movementSpeed*2; y++)
                    {

                        int cellX = x + chosenCharacter.currentCell.x;
                        int cellY = y + chosenCharacter.currentCell.y;
                        if (cellX >= 0 && cellY >= 0 && cellX < cells.GetLength(0) && cellY < cells.GetLength(1))
                        {
                            cellLimiter2[mm, n] = cells[cellX, cellY];
                        }
                        else
                        {
                            cellLimiter2[mm, n] = new Cell() { x = cellX, y = cellY, content = CellContent.Unwalkable };
                        }
                        n++;
                    }
                    mm++;
                }
                // First pass: cells with highDist no greater than speed go into highLighterCells,
                // and their edge indices go into side1.
                for (int x = -chosenCharacter.movementSpeed * 2; x < chosenCharacter.movementSpeed * 2; x++)
                {
                    for (int y = -chosenCharacter.movementSpeed * 2; y < chosenCharacter.movementSpeed * 2; y++)
                    {
                        int cellX = x + chosenCharacter.currentCell.x;
                        int cellY = y + chosenCharacter.currentCell.y;
                        if (cellX >= 0 && cellY >= 0 && cellX < distanceCells.GetLength(0) && cellY < distanceCells.GetLength(1) && distanceCells[cellX, cellY] != null && cells[cellX, cellY].content == CellContent.Walkable)
                        {
                            float dist = distanceCells[cellX, cellY].highDist(cellLimiter2);
                            if (dist <= chosenCharacter.movementSpeed)
                            {
                                highLighterCells.Add(cellsGos[cellX, cellY]);                             
                                // A cell exactly one turn away always lies on the boundary of the
                                // inner zone.
                                if (dist == chosenCharacter.movementSpeed)
                                {
                                    side1.Add(highLighterCells.Count - 1);
                                }
                                else
                                {
                                    bool allNeighboursIn = true;
                                    Vector2[] neighbourOffsets = new Vector2[] {new Vector2(-1, 1), new Vector2(0, 1), new Vector2(1, 1), new Vector2(-1, 0),
                                    new Vector2(1, 0), new Vector2(-1, -1), new Vector2(0, -1), new Vector2(1, -1) };
                                    for (int n = 0; n < neighbourOffsets.Length; n++)
                                    {
                                        int neighbourX = cellX + (int)neighbourOffsets[n].x;
                                        int neighbourY = cellY + (int)neighbourOffsets[n].y;
                                        if (neighbourX >= 0 && neighbourY >= 0 && neighbourX < distanceCells.GetLength(0) && neighbourY < distanceCells.GetLength(1) && distanceCells[neighbourX, neighbourY] != null && cells[neighbourX, neighbourY].content == CellContent.Walkable && highLighterCells.Contains(cellsGos[neighbourX, neighbourY]))
                                        {
                                            continue;
                                        }
                                        allNeighboursIn = false;
                                        break;
                                    }
                                    if (!allNeighboursIn)
                                    {
                                        side1.Add(highLighterCells.Count - 1);
                                    }
                                }
                            }
                        }
                    }
                }
                // Second pass over the same window: inner-zone cells are skipped, and cells with
                // speed < dist <= 2*speed form the outer ring. At speed 3, dist 3 goes to the
                // inner zone, 4 to 6 to the ring, and 7 to neither.
                for (int x = -chosenCharacter.movementSpeed * 2; x < chosenCharacter.movementSpeed * 2; x++)
                {
                    for (int y = -chosenCharacter.movementSpeed * 2; y < chosenCharacter.movementSpeed * 2; y++)
                    {
                        int cellX = x + chosenCharacter.currentCell.x;
                        int cellY = y + chosenCharacter.currentCell.y;
                        if (cellX >= 0 && cellY >= 0 && cellX < distanceCells.GetLength(0) && cellY < distanceCells.GetLength(1) && distanceCells[cellX, cellY] != null && cells[cellX, cellY].content == CellContent.Walkable)
                        {
                            float dist = distanceCells[cellX, cellY].highDist(cellLimiter2);
                            if (dist <= chosenCharacter.movementSpeed)
                            {
                                continue;
                            }
                            if (dist <= chosenCharacter.movementSpeed*2)
                            {
                                highLighterCells2.Add(cellsGos[cellX, cellY]);
                                if (dist == chosenCharacter.movementSpeed*2)
                                {
                                    side2.Add(highLighterCells2.Count - 1);
                                }
                                else
                                {
                                    bool allNeighboursIn = true;
                                    Vector2[] neighbourOffsets = new Vector2[] {new Vector2(-1, 1), new Vector2(0, 1), new Vector2(1, 1), new Vector2(-1, 0),
                                    new Vector2(1, 0), new Vector2(-1, -1), new Vector2(0, -1), new Vector2(1, -1) };
                                    for (int n = 0; n < neighbourOffsets.Length; n++)
                                    {
                                        int neighbourX = cellX + (int)neighbourOffsets[n].x;
                                        int neighbourY = cellY + (int)neighbourOffsets[n].y;
                                        // A neighbour counts as inside only if it is in the ring
                                        // and not in the inner zone, so ring cells that border the
                                        // inner zone are also marked as edges.
                                        if (neighbourX >= 0 && neighbourY >= 0 && neighbourX < distanceCells.GetLength(0) && neighbourY < distanceCells.GetLength(1) && distanceCells[neighbourX, neighbourY] != null && cells[neighbourX, neighbourY].content == CellContent.Walkable && !highLighterCells.Contains(cellsGos[neighbourX, neighbourY]) && highLighterCells2.Contains(cellsGos[neighbourX, neighbourY]))
                                        {
                                            continue;
                                        }
                                        allNeighboursIn = false;
                                        break;
                                    }
                                    if (!allNeighboursIn)
                                    {
                                        side2.Add(highLighterCells2.Count - 1);
                                    }
                                }
                            }
                        }
                    }
                }
                break;
        }
        // Suspends the coroutine once before the borders are built, so the outlines appear after
        // this frame.
        yield return new WaitForSeconds(0);
        List<CellGo> edgeCells = new List<CellGo>();
        List<CellGo> edgeCells2 = new List<CellGo>();
        // Turns the recorded indices back into CellGo lists. Each Contains call is a linear
        // search, so this step grows with the square of the zone size.
        for (int i = 0; i < highLighterCells.Count; i++)
        {
            if(side1.Contains(i))
            {
                edgeCells.Add(highLighterCells[i]);
            }
        }
        for (int i = 0; i < highLighterCells2.Count; i++)
        {
            if (side2.Contains(i))
            {
                edgeCells2.Add(highLighterCells2[i]);
            }
        }
        // An empty edge list is skipped. The inner zone is drawn with isYellow false and the outer
        // zone with isYellow true, and each is checked against its own cell list.
        if (edgeCells.Count > 0)
        {
            BuildLineWithObjectsNew(edgeCells, false, highLighterCells);        
        }
        if (edgeCells2.Count > 0)
        {
            BuildLineWithObjectsNew(edgeCells2, true, highLighterCells2);
        }
    }

    /// <summary>
    /// For each edge cell, turns on a border on each of the four sides whose neighbour is off the
    /// grid or not in area. Side 0 is +x, 1 is +y, 2 is -x and 3 is -y. For example, cell (5,5)
    /// whose neighbour (6,5) is missing from area gets border 0. The bounds test comes first in
    /// each condition, so cellsGos is never indexed outside the grid.
    /// </summary>
    void BuildLineWithObjects(List<CellGo> celLine, bool isYellow, List<CellGo> area)
    {        
        for (int i = 0; i < celLine.Count; i++)
        {
            if(celLine[i].cell.x + 1 >= cellsGos.GetLength(0) || !area.Contains(cellsGos[celLine[i].cell.x + 1, celLine[i].cell.y]))
            {
                
                celLine[i].ActivateBorder(true, 0, isYellow);
            }
            if (celLine[i].cell.y + 1 >= cellsGos.GetLength(1) || !area.Contains(cellsGos[celLine[i].cell.x, celLine[i].cell.y + 1]))
            {
                
                celLine[i].ActivateBorder(true, 1, isYellow);
            }
            if (celLine[i].cell.x - 1 < 0 || !area.Contains(cellsGos[celLine[i].cell.x - 1, celLine[i].cell.y]))
            {
                
                celLine[i].ActivateBorder(true, 2, isYellow);
            }
            if (celLine[i].cell.y - 1 < 0 || !area.Contains(cellsGos[celLine[i].cell.x, celLine[i].cell.y - 1]))
            {
                
                celLine[i].ActivateBorder(true, 3, isYellow);
            }
        }
    }
}
