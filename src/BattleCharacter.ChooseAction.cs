/*
 * Turns a player's action choice for this character into a selected and previewed action, or
 * refuses it, usually with a red popup in the current language. The method first tests
 * availableActions and currentTurns and then calls ClearChosenAction, so only a refusal after that
 * point wipes an existing selection. Each ChosenAction case checks its own resource threshold,
 * weapon id or first-slot ammo before it writes chosenAction, refreshes the action panel and
 * switches on BattleManager interface markers. Shot actions also fill cellToAttack, either from
 * the caller's cell or by auto-picking among enemiesInSight. Support actions fill chosenToHeal
 * from currentCharacters, and both fields persist between calls, so repeated presses cycle through
 * targets. Nothing is spent here: resource and ammo are taken by the methods that carry the action
 * out, such as Attack, Barrage and ChargeAlly.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class BattleCharacter : BattleUnit {
	/// <summary>
	/// Selects an action for this character and prepares its preview, such as the aim line, the
	/// radius marker, the camera and the target. Every failed check returns early, and the player
	/// only sees a red popup in the current language.
	/// </summary>
	public void ChooseAction(ChosenAction action, Cell target){
		// Actions outside availableActions are ignored without any popup, and the current
		// selection is left as it is.
		if(!availableActions.Contains(action)){
			return;
		}

		// With zero action points nothing can be chosen. This check runs before ClearChosenAction,
		// so an action that is already selected stays selected.
		if(currentTurns == 0){
			// The popup text is chosen by Localization.language. A language with no case in a
			// switch like this shows no popup at all, but the method still returns, so the refusal
			// itself never depends on the language.
			switch(Localization.language){
				case "English":
					InterfaceManager.instance.effectAppliedPopup.Add("No action points!", Color.red, 0);
					break;
				case "Russian":
					InterfaceManager.instance.effectAppliedPopup.Add("Нет очков действия!", Color.red, 0);
					break;
				case "Chinese":
					InterfaceManager.instance.effectAppliedPopup.Add("没有动作点！", Color.red, 0);
					break;
				case "French":
					InterfaceManager.instance.effectAppliedPopup.Add("pas de points d'action!", Color.red, 0);
					break;
				case "German":
					InterfaceManager.instance.effectAppliedPopup.Add("keine Aktionspunkte!", Color.red, 0);
					break;
				case "Spanish":
					InterfaceManager.instance.effectAppliedPopup.Add("No hay puntos de acción!", Color.red, 0);
					break;
			}
			return;
		}

		// This clears the previous selection before any per-action check runs. A check that fails
		// below therefore leaves no action chosen at all, unlike the two checks above it.
		ClearChosenAction();
		// Each case runs its own checks, and a refusal returns. chosenAction is written only after
		// all of a case's checks pass, so a refused case leaves it at None from the clear above.
		// An action that is in availableActions but matches no case here ends with nothing
		// selected.
		switch(action){
			// The three shot types share one branch, and the requested enum value is stored in
			// chosenAction at the end. This lets the method that fires later tell a plain Attack
			// from FuriousAttack or AimedShot.
			case ChosenAction.Attack:
			case ChosenAction.FuriousAttack:
			case ChosenAction.AimedShot:
				// A plain Attack costs no resource. The two special shots need 50 scaled by
				// focusRequirementsKoef; for example, a koef of 1.5 raises the threshold to 75.
				if(action != ChosenAction.Attack && currentResource < 50 * focusRequirementsKoef){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough resource!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недосаточно ресурса!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez de ressources!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug ressource!", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}

					return;
				}else if(action != ChosenAction.Attack && currentWeapon.animationType == WeaponAnimation.Melee){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Need a gun!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Нужно огнестрельное оружие!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("！", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("besoin d'une arme à feu!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("brauche eine Waffe!", Color.red, 0);
							break;
					}

					return;
				}
				// Only the first ammo slot is checked, and melee weapons are never blocked by ammo
				// here.
				if(currentAmmos[0] == 0 && currentWeapon.animationType != WeaponAnimation.Melee){
					// source is tested before the empty-magazine sound plays, so a character
					// without an AudioSource still gets the popup and the refusal.
					if(source){
						source.PlayOneShot(noAmmo);
					}
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("No ammo, please reload", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Нет патронов, перезарядите", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有弹药，请重装", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas de munitions s'il vous plaît recharger!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("keine Munition bitte nachladen!", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("Sin munición, vuelve a cargar", Color.red, 0);
							break;
					}
					return;
				}

				// canAttackSome is read only inside the null-target branch below. A cell passed in
				// by the caller therefore never triggers that early return and goes straight to
				// the CanAttack check.
				bool canAttackSome = false;
				// A null target means auto-select. The first press picks the target with the best
				// hit chance, and each later press moves on to the next attackable enemy in sight.
				if(target == null){
					// With no enemies in sight the candidate list is never built and canAttackSome
					// stays false, so the return further down fires with nothing selected.
					if(enemiesInSight.Count > 0){
						List<BattleUnit> targets = new List<BattleUnit>();
						for(int i = 0; i < enemiesInSight.Count; i++){
							// Candidates are filtered with the flag set to false, and the chosen
							// cell is checked again below with true, so a candidate that passes
							// here can still fail that second check.
							if(CanAttack(enemiesInSight[i].currentCell, false)){
								canAttackSome = true;
								targets.Add(enemiesInSight[i]);
							}
						}
						// Auto-pick runs when nothing was targeted before or when only one target
						// is valid. The comparison is strict and starts from -1, so any accuracy
						// of 0 or more wins and ties keep the earliest enemy.
						if(cellToAttack == null || targets.Count == 1){
							// Example: accuracies of 45, 80 and 80 set maxChance to 45 at index 0
							// and then to 80 at index 1. Index 2 only ties and does not replace
							// it, so the second enemy is picked.
							float maxChance = -1;
							int bestIndex = 0;
							for(int i = 0; i < targets.Count; i++){
								// GetAccuracy has no random part, so the second call for the
								// winner returns the same value as the comparison that chose it.
								if(GetAccuracy(targets[i].currentCell) > maxChance){
									maxChance = GetAccuracy(targets[i].currentCell);
									bestIndex = i;
								}
							}
							// targets is empty only when canAttackSome is false. In that case
							// target stays null and the check after this block returns.
							if(targets.Count > 0){
								target = targets[bestIndex].currentCell;
							}
						}else{
							// This branch runs only when a target was set before and at least two
							// enemies are valid. Repeated presses therefore cycle through the list
							// instead of jumping back to the best shot.
							if(targets.Count > 0){
								// If the previous target is no longer in the list, IndexOf gives
								// -1 and Repeat(0, n) selects the first target. Otherwise the
								// index wraps; with 3 targets, index 2 moves to 0.
								int previousIndex = targets.IndexOf(cellToAttack.unit);
								target = targets[(int)Mathf.Repeat(previousIndex + 1, targets.Count)].currentCell;
							}
						}
					}
					// When no enemy in sight can be attacked, the method returns with nothing
					// selected, because the earlier clear has already run.
					if(!canAttackSome){
						return;
					}
				}

				// A target passed in by the caller is only checked here, with the flag set to
				// true. The attack-prepare pose, path clearing and cursor move below run whether
				// or not this check passes.
				if(CanAttack(target, true)){
					// cellToAttack is written only after the check passes. If the check fails, the
					// old cellToAttack stays, and the next null-target press uses it as the
					// starting point for cycling.
					cellToAttack = target;
					// chosenAction gets the requested value only inside this check, so the
					// executing methods see a shot action only together with a target that passed.
					chosenAction = action;
					InterfaceManager.instance.RefreshChosenActionPanel();
					// The camera frames the shooter's cell and the target's cell.
					// ClearChosenAction later calls FreeCamera to release this framing.
					BattleManager.instance.FocusCameraBetweenTwoObjects(currentCell, cellToAttack);
					LookAt(cellToAttack);
					BattleManager.instance.interfaceEffects[0].SetActive(true);
					BattleManager.instance.interfaceEffects[1].SetActive(true);
					BattleManager.instance.interfaceEffects[2].SetActive(true);
					BattleManager.instance.interfaceEffects[3].SetActive(true);
					// All markers and both line ends are lifted by the same 0.2 offset, so the
					// line meets the two cell markers exactly.
					BattleManager.instance.interfaceEffects[1].transform.position = currentCell.worldPosition + new Vector3(0, 0.2f, 0.2f);
					BattleManager.instance.interfaceEffects[2].transform.position = cellToAttack.worldPosition + new Vector3(0, 0.2f, 0.2f);
					BattleManager.instance.interfaceEffects[3].GetComponent<LineRenderer>().SetPosition(0, currentCell.worldPosition + new Vector3(0, 0.2f, 0.2f));
					BattleManager.instance.interfaceEffects[3].GetComponent<LineRenderer>().SetPosition(1, cellToAttack.worldPosition + new Vector3(0, 0.2f, 0.2f));
					// The null check must stay before the cast, because a neutral or empty cell
					// has no enemy info to show.
					if(cellToAttack.unit != null && !cellToAttack.unit.isNeutral){
						InterfaceManager.instance.ShowEnemyInfo((EnemyAi)cellToAttack.unit);
					}
				}

				anim.SetBool("AttackPrepare", true);
				// ClearPathPreview runs on this path even when CanAttack fails, so no movement
				// preview stays next to the aim pose.
				BattleManager.instance.ClearPathPreview();
				// The cursor is parked far outside the play area to hide it while aiming.
				BattleManager.instance.cursor.position = new Vector3(1000, 1000, 1000);
				break;
			case ChosenAction.Barrage:
				// Barrage follows the same flow as the attacks above, but it has no free variant
				// and always needs 100 scaled by focusRequirementsKoef.
				if(currentResource < 100 * focusRequirementsKoef){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough resource!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно ресурса!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez de ressources!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug ressource!", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}else if(currentWeapon.animationType == WeaponAnimation.Melee){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Need a gun!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Нужно огнестрельное оружие!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("！", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("besoin d'une arme à feu!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("brauche eine Waffe!", Color.red, 0);
							break;
					}

					return;
				}
				// Only an empty magazine is refused, so one round is enough: Barrage fires
				// whatever currentAmmos[0] holds and then sets it to 0.
				if(currentAmmos[0] == 0 && currentWeapon.animationType != WeaponAnimation.Melee){
					if(source){
						source.PlayOneShot(noAmmo);
					}
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("No ammo, please reload", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Нет патронов, перезарядите", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas de munitions s'il vous plaît recharger!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("keine Munition bitte nachladen!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有弹药，请重装", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("Sin munición, vuelve a cargar", Color.red, 0);
							break;
					}
					return;
				}
				
				// canAttackSome was declared in the first shot case. All sections of a C# switch
				// share one scope, so later cases reset it instead of declaring it again.
				canAttackSome = false;
				if(target == null){
					if(enemiesInSight.Count > 0){
						List<BattleUnit> targets = new List<BattleUnit>();
						for(int i = 0; i < enemiesInSight.Count; i++){
							if(CanAttack(enemiesInSight[i].currentCell, false)){
								canAttackSome = true;
								targets.Add(enemiesInSight[i]);
							}
						}
						// Barrage uses the same rule as the single shots: auto-pick by best
						// accuracy on the first press, then cycle through the list on later
						// presses.
						if(cellToAttack == null || targets.Count == 1){
							float maxChance = -1;
							int bestIndex = 0;
							for(int i = 0; i < targets.Count; i++){
								if(GetAccuracy(targets[i].currentCell) > maxChance){
									maxChance = GetAccuracy(targets[i].currentCell);
									bestIndex = i;
								}
							}
							if(targets.Count > 0){
								target = targets[bestIndex].currentCell;
							}
						}else{
							if(targets.Count > 0){
								int previousIndex = targets.IndexOf(cellToAttack.unit);
								target = targets[(int)Mathf.Repeat(previousIndex + 1, targets.Count)].currentCell;
							}
						}
					}
					if(!canAttackSome){
						return;
					}
				}

				// From here Barrage builds the same preview as the three shots. The marker layout
				// is repeated in each case, so a change to it has to be made in every copy.
				if(CanAttack(target, true)){
					cellToAttack = target;
					chosenAction = action;
					InterfaceManager.instance.RefreshChosenActionPanel();
					BattleManager.instance.FocusCameraBetweenTwoObjects(currentCell, cellToAttack);
					LookAt(cellToAttack);
					BattleManager.instance.interfaceEffects[0].SetActive(true);
					BattleManager.instance.interfaceEffects[1].SetActive(true);
					BattleManager.instance.interfaceEffects[2].SetActive(true);
					BattleManager.instance.interfaceEffects[3].SetActive(true);
					BattleManager.instance.interfaceEffects[1].transform.position = currentCell.worldPosition + new Vector3(0, 0.2f, 0.2f);
					BattleManager.instance.interfaceEffects[2].transform.position = cellToAttack.worldPosition + new Vector3(0, 0.2f, 0.2f);
					BattleManager.instance.interfaceEffects[3].GetComponent<LineRenderer>().SetPosition(0, currentCell.worldPosition + new Vector3(0, 0.2f, 0.2f));
					BattleManager.instance.interfaceEffects[3].GetComponent<LineRenderer>().SetPosition(1, cellToAttack.worldPosition + new Vector3(0, 0.2f, 0.2f));
					if(cellToAttack.unit != null && !cellToAttack.unit.isNeutral){
						InterfaceManager.instance.ShowEnemyInfo((EnemyAi)cellToAttack.unit);
					}
				}

				// The AttackPrepare pose is set here, and ClearChosenAction sets the same Animator
				// bool back to false when the selection is dropped.
				anim.SetBool("AttackPrepare", true);
				BattleManager.instance.ClearPathPreview();
				BattleManager.instance.cursor.position = new Vector3(1000, 1000, 1000);
				break;
			case ChosenAction.OneMinigun:
				// OneMinigun has no resource or ammo check and goes straight to target selection.
				canAttackSome = false;
				// OneMinigun reaches target selection with whatever currentAmmos[0] holds, because
				// no ammo check runs for it.
				if(target == null){
					if(enemiesInSight.Count > 0){
						List<BattleUnit> targets = new List<BattleUnit>();
						for(int i = 0; i < enemiesInSight.Count; i++){
							if(CanAttack(enemiesInSight[i].currentCell, false)){
								canAttackSome = true;
								targets.Add(enemiesInSight[i]);
							}
						}
						// Auto-picking and cycling follow the same accuracy-first rule as the shot
						// cases above.
						if(cellToAttack == null || targets.Count == 1){
							float maxChance = -1;
							int bestIndex = 0;
							for(int i = 0; i < targets.Count; i++){
								if(GetAccuracy(targets[i].currentCell) > maxChance){
									maxChance = GetAccuracy(targets[i].currentCell);
									bestIndex = i;
								}
							}
							if(targets.Count > 0){
								target = targets[bestIndex].currentCell;
							}
						}else{
							if(targets.Count > 0){
								int previousIndex = targets.IndexOf(cellToAttack.unit);
								target = targets[(int)Mathf.Repeat(previousIndex + 1, targets.Count)].currentCell;
							}
						}
					}
					if(!canAttackSome){
						return;
					}
				}

				// The same CanAttack check with the flag set to true decides whether cellToAttack
				// and chosenAction are updated for the minigun.
				if(CanAttack(target, true)){
					cellToAttack = target;
					chosenAction = action;
					InterfaceManager.instance.RefreshChosenActionPanel();
					BattleManager.instance.FocusCameraBetweenTwoObjects(currentCell, cellToAttack);
					LookAt(cellToAttack);
					BattleManager.instance.interfaceEffects[0].SetActive(true);
					BattleManager.instance.interfaceEffects[1].SetActive(true);
					BattleManager.instance.interfaceEffects[2].SetActive(true);
					BattleManager.instance.interfaceEffects[3].SetActive(true);
					BattleManager.instance.interfaceEffects[1].transform.position = currentCell.worldPosition + new Vector3(0, 0.2f, 0.2f);
					BattleManager.instance.interfaceEffects[2].transform.position = cellToAttack.worldPosition + new Vector3(0, 0.2f, 0.2f);
					BattleManager.instance.interfaceEffects[3].GetComponent<LineRenderer>().SetPosition(0, currentCell.worldPosition + new Vector3(0, 0.2f, 0.2f));
					BattleManager.instance.interfaceEffects[3].GetComponent<LineRenderer>().SetPosition(1, cellToAttack.worldPosition + new Vector3(0, 0.2f, 0.2f));
					if(!cellToAttack.unit.isNeutral){
						InterfaceManager.instance.ShowEnemyInfo((EnemyAi)cellToAttack.unit);
					}
				}

				// As in the shot cases, the pose, the path clearing and the cursor move run
				// whether or not the check above passed.
				anim.SetBool("AttackPrepare", true);
				BattleManager.instance.ClearPathPreview();
				BattleManager.instance.cursor.position = new Vector3(1000, 1000, 1000);
				break;
			case ChosenAction.FlamethrowerAttack:
				// Flamethrower, suppressing fire and the psionic or drone single-target actions
				// below only switch on markers 0 and 2 and hide marker 1. No target is chosen at
				// selection time.
				if(currentAmmos[0] == 0){
					source.PlayOneShot(noAmmo);
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("No ammo, please reload", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Нет патронов, перезарядите", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas de munitions s'il vous plaît recharger!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("keine Munition bitte nachladen!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有弹药，请重装", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("Sin munición, vuelve a cargar", Color.red, 0);
							break;
					}
					return;
				}

				// chosenAction is set with no target cell here, and cellToAttack keeps whatever an
				// earlier selection left in it.
				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.interfaceEffects[0].SetActive(true);
				// Marker 1 is switched off because it may still be active from an earlier shot
				// preview. ClearChosenAction does not hide it.
				BattleManager.instance.interfaceEffects[1].SetActive(false);
				BattleManager.instance.interfaceEffects[2].SetActive(true);
				// Only markers 0 and 2 stay on, so the preview shows a target marker without the
				// shooter's cell marker or the aim line.
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.SupressingFire:
				// Suppressing fire is allowed only with the weapon whose id is 22.
				if(currentWeapon.id != 22){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Wrong weapon!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Неверное оружие!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas de munitions s'il vous plaît recharger!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("keine Munition bitte nachladen!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("错武器！", Color.red, 0);
							break;
					}
					return;
				}
				// The weapon check runs first, so a wrong weapon with an empty magazine shows only
				// the wrong-weapon popup.
				if(currentAmmos[0] == 0){
					source.PlayOneShot(noAmmo);
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("No ammo, please reload", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Нет патронов, перезарядите", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas de munitions s'il vous plaît recharger!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("keine Munition bitte nachladen!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有弹药，请重装", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("Sin munición, vuelve a cargar", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				// Suppressing fire uses the same marker set as the flamethrower, with marker 0 and
				// marker 2 on and marker 1 off.
				BattleManager.instance.interfaceEffects[0].SetActive(true);
				BattleManager.instance.interfaceEffects[1].SetActive(false);
				BattleManager.instance.interfaceEffects[2].SetActive(true);
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.CalculatedShot:
				// The thresholds from here on are fixed and not scaled by focusRequirementsKoef,
				// except for the grenade, crippling attack and mobile cover cases that multiply by
				// it.
				if(currentResource < 25){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough energy!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно энергии!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}else if(currentWeapon.animationType == WeaponAnimation.Melee){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Need a gun!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Нужно огнестрельное оружие!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("！", Color.red, 0);
							break;
					}
					return;
				}
				// This ammo check has no melee test of its own, because melee weapons were already
				// refused just above.
				if(currentAmmos[0] == 0){
					source.PlayOneShot(noAmmo);
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("No ammo, please reload", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Нет патронов, перезарядите", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas de munitions s'il vous plaît recharger!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("keine Munition bitte nachladen!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有弹药，请重装", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("Sin munición, vuelve a cargar", Color.red, 0);
							break;
					}
					return;
				}

				canAttackSome = false;
				if(target == null){
					if(enemiesInSight.Count > 0){
						List<BattleUnit> targets = new List<BattleUnit>();
						for(int i = 0; i < enemiesInSight.Count; i++){
							if(CanAttack(enemiesInSight[i].currentCell, false)){
								canAttackSome = true;
								targets.Add(enemiesInSight[i]);
							}
						}
						// The first target of a calculated shot is chosen by best accuracy, the
						// same rule as the other shots. Lasso below uses list order instead.
						if(cellToAttack == null || targets.Count == 1){
							float maxChance = -1;
							int bestIndex = 0;
							for(int i = 0; i < targets.Count; i++){
								if(GetAccuracy(targets[i].currentCell) > maxChance){
									maxChance = GetAccuracy(targets[i].currentCell);
									bestIndex = i;
								}
							}
							if(targets.Count > 0){
								target = targets[bestIndex].currentCell;
							}
						}else{
							if(targets.Count > 0){
								int previousIndex = targets.IndexOf(cellToAttack.unit);
								target = targets[(int)Mathf.Repeat(previousIndex + 1, targets.Count)].currentCell;
							}
						}
					}
					if(!canAttackSome){
						return;
					}
				}

				// A successful check here sets cellToAttack and chosenAction to CalculatedShot.
				// When CalculatedShotV runs later, it spends one round from the first slot.
				if(CanAttack(target, true)){
					cellToAttack = target;
					chosenAction = action;
					InterfaceManager.instance.RefreshChosenActionPanel();
					BattleManager.instance.FocusCameraBetweenTwoObjects(currentCell, cellToAttack);
					LookAt(cellToAttack);
					BattleManager.instance.interfaceEffects[0].SetActive(true);
					BattleManager.instance.interfaceEffects[1].SetActive(true);
					BattleManager.instance.interfaceEffects[2].SetActive(true);
					BattleManager.instance.interfaceEffects[3].SetActive(true);
					BattleManager.instance.interfaceEffects[1].transform.position = currentCell.worldPosition + new Vector3(0, 0.2f, 0.2f);
					BattleManager.instance.interfaceEffects[2].transform.position = cellToAttack.worldPosition + new Vector3(0, 0.2f, 0.2f);
					BattleManager.instance.interfaceEffects[3].GetComponent<LineRenderer>().SetPosition(0, currentCell.worldPosition + new Vector3(0, 0.2f, 0.2f));
					BattleManager.instance.interfaceEffects[3].GetComponent<LineRenderer>().SetPosition(1, cellToAttack.worldPosition + new Vector3(0, 0.2f, 0.2f));
					if(!cellToAttack.unit.isNeutral){
						InterfaceManager.instance.ShowEnemyInfo((EnemyAi)cellToAttack.unit);
					}
				}

				anim.SetBool("AttackPrepare", true);
				BattleManager.instance.ClearPathPreview();
				BattleManager.instance.cursor.position = new Vector3(1000, 1000, 1000);
				break;
			case ChosenAction.Lasso:
				// Lasso needs 50 resource, not scaled by focusRequirementsKoef, and then one round
				// in the first slot. It has no gun check.
				if(currentResource < 50){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough rage!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно ярости!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}
				if(currentAmmos[0] == 0){
					source.PlayOneShot(noAmmo);
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("No ammo, please reload", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Нет патронов, перезарядите", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas de munitions s'il vous plaît recharger!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("keine Munition bitte nachladen!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有弹药，请重装", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("Sin munición, vuelve a cargar", Color.red, 0);
							break;
					}
					return;
				}

				canAttackSome = false;
				if(target == null){
					if(enemiesInSight.Count > 0){
						List<BattleUnit> targets = new List<BattleUnit>();
						for(int i = 0; i < enemiesInSight.Count; i++){
							// Lasso targets need an unobstructed raycast from the cover shooting
							// cell to the enemy's cell, and must be at most 18 world units away.
							// CanAttack is not used here.
							if(BattleManager.instance.GetRayCast(BattleManager.instance.GetCoverShootingCell(currentCell, enemiesInSight[i].currentCell), enemiesInSight[i].currentCell) == enemiesInSight[i].currentCell && Vector3.Distance(currentCell.worldPosition, enemiesInSight[i].currentCell.worldPosition) <= 18){
								canAttackSome = true;
								targets.Add(enemiesInSight[i]);
							}
						}

						// targets.Count is tested once before both branches, so Lasso never
						// indexes an empty list.
						if(targets.Count > 0){
							if(cellToAttack == null || targets.Count == 1){
								// Unlike the attacks, Lasso always starts at the first valid enemy
								// in list order, not the most accurate one.
								target = targets[0].currentCell;
							}else{
								// Cycling wraps the same way as for the shots. If the previous
								// target no longer qualifies, IndexOf gives -1 and the first enemy
								// is chosen.
								int previousIndex = targets.IndexOf(cellToAttack.unit);
								target = targets[(int)Mathf.Repeat(previousIndex + 1, targets.Count)].currentCell;
							}
						}
					}
					// Unlike the shot cases, Lasso shows a no-targets popup before it returns when
					// none of the enemies in sight qualify.
					if(!canAttackSome){
						switch(Localization.language){
							case "English":
								InterfaceManager.instance.effectAppliedPopup.Add("No targets in radius!", Color.red, 0);
								break;
							case "Russian":
								InterfaceManager.instance.effectAppliedPopup.Add("Никого в радиусе!", Color.red, 0);
								break;
							case "French":
								InterfaceManager.instance.effectAppliedPopup.Add("pas de cible dans le rayon!", Color.red, 0);
								break;
							case "German":
								InterfaceManager.instance.effectAppliedPopup.Add("Keine Ziele im Radius!", Color.red, 0);
								break;
							case "Chinese":
								InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
								break;
							case "Spanish":
								InterfaceManager.instance.effectAppliedPopup.Add("No hay objetivos en radio!", Color.red, 0);
								break;
						}
						return;
					}
				}

				// A target passed in by the caller is used here without any range or line-of-sight
				// check.
				cellToAttack = target;
				// chosenAction is set here without a CanAttack gate, so any cell the caller passes
				// becomes the Lasso target.
				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.FocusCameraBetweenTwoObjects(currentCell, cellToAttack);
				LookAt(cellToAttack);
				BattleManager.instance.interfaceEffects[0].SetActive(true);
				BattleManager.instance.interfaceEffects[1].SetActive(true);
				BattleManager.instance.interfaceEffects[2].SetActive(true);
				BattleManager.instance.interfaceEffects[3].SetActive(true);
				BattleManager.instance.interfaceEffects[1].transform.position = currentCell.worldPosition + new Vector3(0, 0.2f, 0.2f);
				BattleManager.instance.interfaceEffects[2].transform.position = cellToAttack.worldPosition + new Vector3(0, 0.2f, 0.2f);
				BattleManager.instance.interfaceEffects[3].GetComponent<LineRenderer>().SetPosition(0, currentCell.worldPosition + new Vector3(0, 0.2f, 0.2f));
				BattleManager.instance.interfaceEffects[3].GetComponent<LineRenderer>().SetPosition(1, cellToAttack.worldPosition + new Vector3(0, 0.2f, 0.2f));
				if(!cellToAttack.unit.isNeutral){
					InterfaceManager.instance.ShowEnemyInfo((EnemyAi)cellToAttack.unit);
				}
				// Lasso does not switch on the AttackPrepare pose, which every shot case sets.
				// Only the path is cleared and the cursor is parked.
				BattleManager.instance.ClearPathPreview();
				BattleManager.instance.cursor.position = new Vector3(1000, 1000, 1000);
				break;
			case ChosenAction.Overwatch:
				// Weapon id 13 may set overwatch with an empty magazine.
				if(currentAmmos[0] == 0 && currentWeapon.id != 13){
					source.PlayOneShot(noAmmo);
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("No ammo, please reload", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Нет патронов, перезарядите", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas de munitions s'il vous plaît recharger!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("keine Munition bitte nachladen!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有弹药，请重装", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("Sin munición, vuelve a cargar", Color.red, 0);
							break;
					}
					return;
				}
				// Weapon id 24 cannot overwatch; selection stops without any popup.
				if(currentWeapon.id == 24){
					// The id 24 test comes after the ammo test, so an id 24 weapon with an empty
					// magazine gets the ammo popup instead of the silent refusal.
					return;
				}
				// Weapons flagged requireFullturns need exactly 2 remaining action points, so
				// overwatch is refused after any action has been spent.
				if(currentWeapon.requireFullturns && currentTurns != 2){
					// Example: with currentTurns 1 a requireFullturns weapon is refused, and with
					// 2 it passes to selection.
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("This weapon requires 2 full actions to use", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Это оружие требует 2 целых очка действия для использования!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("Cette arme nécessite 2 actions complètes à utiliser", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("Für diese Waffe sind 2 vollständige Aktionen erforderlich", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("这种武器需要2个完整的动作才能使用", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("Esta arma requiere 2 acciones completas para usar", Color.red, 0);
							break;
					}
					return;
				}

				// Selecting Overwatch only records the action. onOverwatch and the turn cost come
				// from ActivateOverwatch, which sets currentTurns to 0.
				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.Invincibility:
				// Invincibility needs the full 100 resource. It shows no markers, only the
				// refreshed panel.
				if(currentResource < 100){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough energy!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно энергии!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.SpareBattery:
				// SpareBattery has no check of its own and selects at once, as long as the two
				// checks at the top of the method passed.
				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.MobileRepair:
				// MobileRepair checks for 50 resource, but unlike the support actions further down
				// it lists no targets and shows no radius.
				if(currentResource < 50){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough energy!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно энергии!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.SurvivalReflexes:
				// Example: 9 resource is refused and 10 passes, matching the minimum named in the
				// popup.
				if(currentResource < 10){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Need minimum 10 rage!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Нужно минимум 10 ярости!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.PsionicRegeneration:
				// PsionicRegeneration is a self-targeted selection with a fixed threshold of 30
				// and no markers.
				if(currentResource < 30){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough energy!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно энергии!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.ThrowGrenade:
				// Example: focusRequirementsKoef 0.8 lowers the grenade threshold from 75 to 60,
				// and 1.2 raises it to 90.
				if(currentResource < 75 * focusRequirementsKoef){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough focus!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно фокуса!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				// Marker 4 is shown for every area action, and ClearChosenAction is what hides it
				// again.
				BattleManager.instance.interfaceEffects[4].SetActive(true);
				// Marker 6's scale sets the size of the area preview. Values of 6, 9 and 12 are
				// used throughout for small, medium and large areas.
				BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(6, 6, 6);
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.MolotovCocktail:
				// The Molotov threshold is a fixed 50, while the grenade above scales with
				// focusRequirementsKoef. Both use the small scale 6 preview.
				if(currentResource < 50){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough focus!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно фокуса!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.interfaceEffects[4].SetActive(true);
				BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(6, 6, 6);
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.Flashbang:
			case ChosenAction.SmokeGrenade:
				// Flashbang and smoke grenade share the 30 threshold and the medium scale 9
				// preview.
				if(currentResource < 30){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough focus!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно фокуса!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.interfaceEffects[4].SetActive(true);
				BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(9, 9, 9);
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.TrapZone:
			case ChosenAction.GravitationalPull:
				// TrapZone and GravitationalPull share one branch, with 50 resource and the medium
				// scale 9 preview.
				if(currentResource < 50){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough focus!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно фокуса!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.interfaceEffects[4].SetActive(true);
				BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(9, 9, 9);
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.NuclearBomb:
				// NuclearBomb needs the full 100 resource but previews the same medium area as the
				// 50-cost actions.
				if(currentResource < 100){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough focus!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно фокуса!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.interfaceEffects[4].SetActive(true);
				BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(9, 9, 9);
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.FlakGrenade:
				// FlakGrenade needs a fixed 70 resource and uses the medium scale 9 preview.
				if(currentResource < 70){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough focus!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно фокуса!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.interfaceEffects[4].SetActive(true);
				BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(9, 9, 9);
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.GrenadeSub:
				// The sub-grenade is only available with the weapon whose id is 23.
				if(currentWeapon.id != 23){
					// Only the weapon is checked for the sub-grenade. No resource or ammo test
					// applies to it here.
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Wrong weapon!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Неверное оружие!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("mauvaise arme!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("falsche Waffe!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("错武器！", Color.red, 0);
							break;
					}
					return;
				}
				
				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.interfaceEffects[4].SetActive(true);
				BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(6, 6, 6);
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.RocketShot:
				// RocketShot needs 50 resource. The preview size comes from the rocket count
				// below, not from this check.
				if(currentResource < 50){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough energy!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно энергии!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.interfaceEffects[4].SetActive(true);
				// The preview size follows CyborgCreatorManager.instance.rockets for counts of 1
				// to 3; any other count keeps the smallest size, as RocketShot's defaults do.
				BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(6, 6, 6);
				// Example: rockets 2 gives scale 9, while rockets 0 or 4 match no case and keep
				// the scale 6 set just above.
				switch(CyborgCreatorManager.instance.rockets){
					case 1:
						BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(6, 6, 6);
						break;
					case 2:
						BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(9, 9, 9);
						break;
					case 3:
						BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(12, 12, 12);
						break;
				}
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.StunGrenade:
				// StunGrenade needs 50 resource and shows the small scale 6 area, like the
				// Molotov.
				if(currentResource < 50){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough energy!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно энергии!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.interfaceEffects[4].SetActive(true);
				BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(6, 6, 6);
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.ThrowScanner:
				// ThrowScanner has the lowest cost of the area actions, 10, yet shows the largest
				// preview, scale 12.
				if(currentResource < 10){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough energy!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно энергии!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.interfaceEffects[4].SetActive(true);
				BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(12, 12, 12);
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.ProtectiveField:
				// ProtectiveField needs 40 resource and shares the large scale 12 preview with the
				// scanner.
				if(currentResource < 40){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough energy!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно энергии!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.interfaceEffects[4].SetActive(true);
				BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(12, 12, 12);
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.CripplingAttack:
				// Example: focusRequirementsKoef 0.5 lowers the crippling threshold from 90 to 45.
				if(currentResource < 90 * focusRequirementsKoef){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough focus!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно фокуса!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.interfaceEffects[4].SetActive(true);
				BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(9, 9, 9);
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.PsiStorm:
				// PsiStorm needs a fixed 80 resource and uses the medium scale 9 preview.
				if(currentResource < 80){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough energy!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно энергии!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.interfaceEffects[4].SetActive(true);
				BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(9, 9, 9);
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.MobileCover:
				// Example: focusRequirementsKoef 1.5 makes the mobile cover threshold 30 instead
				// of 20.
				if(currentResource < 20 * focusRequirementsKoef){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough focus!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно фокуса!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.interfaceEffects[4].SetActive(true);
				// Mobile cover uses the smallest preview, at scale 3.
				BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(3, 3, 3);
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.Medkit:
			case ChosenAction.Defibrilator:
			case ChosenAction.ChargeAlly:
			case ChosenAction.PsionicCharge:
			case ChosenAction.DroneProtector:
			case ChosenAction.DroneShooter:
			case ChosenAction.DroneCharger:
			case ChosenAction.HeavyDrone:
				// The default cost of 40 and radius of 12 apply to any case that none of the
				// checks below matches. Each support action then overrides its own cost and
				// radius; for example, Defibrilator uses 50 and 15, and the drones reach 18.
				int focusReq = 40;
				int targetRad = 12;
				// These are separate ifs, not else-ifs, but each action matches at most one of
				// them, so their order does not change the result.
				if(action == ChosenAction.Medkit){
					focusReq = 40;
					targetRad = 12;
				}
				if(action == ChosenAction.PsionicCharge){
					focusReq = 60;
					targetRad = 12;
				}
				if(action == ChosenAction.Defibrilator){
					focusReq = 50;
					targetRad = 15;
				}
				if(action == ChosenAction.DroneProtector){
					focusReq = 30;
					targetRad = 18;
				}
				if(action == ChosenAction.DroneShooter){
					focusReq = 25;
					targetRad = 18;
				}
				// ChargeAlly's threshold of 30 matches the 30 that ChargeAlly subtracts when it
				// runs, so a selection that passes here can be paid for.
				if(action == ChosenAction.ChargeAlly){
					focusReq = 30;
					targetRad = 12;
				}
				if(action == ChosenAction.DroneCharger || action == ChosenAction.HeavyDrone){
					focusReq = 40;
					targetRad = 18;
				}
				
				// The support cost is compared without focusRequirementsKoef.
				if(currentResource < focusReq){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough energy!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно энергии!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}else{
					// possibleTargets is rebuilt from currentCharacters on every press, so the
					// cycling below always works on the current candidates, not a stored list.
					List<BattleCharacter> possibleTargets = new List<BattleCharacter>();
					// Medkit only lists allies below max health. Defibrilator only lists dead
					// allies with bleedAmount above zero. Every other support action lists
					// everyone in radius, including this character, who is at distance 0.
					if(action == ChosenAction.Medkit){
						// Example: an ally 10 world units away with 70 of 100 health is listed for
						// the medkit. One at 13 units, or one at full health, is not.
						for(int i = 0; i < BattleManager.instance.currentCharacters.Count; i++){
							// Distance is measured between transforms in world units, not in grid
							// cells.
							if(Vector3.Distance(tr.position, BattleManager.instance.currentCharacters[i].tr.position) <= targetRad && BattleManager.instance.currentCharacters[i].currentHealth < BattleManager.instance.currentCharacters[i].maxHealth){
								possibleTargets.Add(BattleManager.instance.currentCharacters[i]);
							}
						}
					}
					// The health and dead-state filters are skipped here, so for these actions a
					// dead character within radius can also be chosen.
					if(action != ChosenAction.Defibrilator && action != ChosenAction.Medkit){
						for(int i = 0; i < BattleManager.instance.currentCharacters.Count; i++){
							if(Vector3.Distance(tr.position, BattleManager.instance.currentCharacters[i].tr.position) <= targetRad){
								possibleTargets.Add(BattleManager.instance.currentCharacters[i]);
							}
						}
					}
					if(action == ChosenAction.Defibrilator){
						for(int i = 0; i < BattleManager.instance.currentCharacters.Count; i++){
							if(Vector3.Distance(tr.position, BattleManager.instance.currentCharacters[i].tr.position) <= targetRad && BattleManager.instance.currentCharacters[i].isDead && BattleManager.instance.currentCharacters[i].bleedAmount > 0){
								possibleTargets.Add(BattleManager.instance.currentCharacters[i]);
							}
						}
					}
					// When the filters leave no one, the popup is shown and chosenAction stays
					// None. Resource was already enough, so only the lack of targets blocks the
					// action.
					if(possibleTargets.Count == 0){
						switch(Localization.language){
							case "English":
								InterfaceManager.instance.effectAppliedPopup.Add("No targets in radius!", Color.red, 0);
								break;
							case "Russian":
								InterfaceManager.instance.effectAppliedPopup.Add("Никого в радиусе!", Color.red, 0);
								break;
							case "French":
								InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
								break;
							case "German":
								InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
								break;
							case "Chinese":
								InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
								break;
						}
						return;
					}else{
						// Each repeated press moves to the next ally in the list and wraps to the
						// first. If the previous ally is no longer valid, selection restarts at
						// index 0.
						if(chosenToHeal == null || !possibleTargets.Contains(chosenToHeal)){
							chosenToHeal = possibleTargets[0];
						}else{
							// Example: with three targets and chosenToHeal at index 1, Repeat(2,
							// 3) picks index 2. The next press gives Repeat(3, 3) = 0.
							chosenToHeal = possibleTargets[(int)Mathf.Repeat(possibleTargets.IndexOf(chosenToHeal)+1, possibleTargets.Count)];
						}
						// chosenToHeal survives ClearChosenAction, so a later support selection
						// with the same ally still valid moves on to the next one instead of
						// starting at 0.
						chosenAction = action;
						InterfaceManager.instance.RefreshChosenActionPanel();
						// The radius preview uses the same targetRad that filtered the candidates,
						// so every listed ally appears inside the circle.
						ActivateRadiusPreview(targetRad);
						BattleManager.instance.interfaceEffects[21].SetActive(true);
						// Markers 21 and 22 sit 0.3 above the transforms, marking the chosen ally
						// and the caster.
						BattleManager.instance.interfaceEffects[22].transform.position = tr.position + new Vector3(0, 0.3f, 0);
						BattleManager.instance.interfaceEffects[22].SetActive(true);
						BattleManager.instance.interfaceEffects[21].transform.position = chosenToHeal.tr.position + new Vector3(0, 0.3f, 0);
						// The camera frames the caster and the chosen ally. ClearChosenAction
						// releases it through FreeCamera and hides markers 21 and 22.
						BattleManager.instance.FocusCameraBetweenTwoObjects(currentCell, chosenToHeal.currentCell);
					}
				}
				break;
			case ChosenAction.Reload:
				// A full magazine makes Reload a silent no-op, and the earlier clear still
				// applies.
				if(currentAmmos[0] == currentWeapon.maxAmmo){
					return;
				}

				// Reload is allowed on any magazine that is not full. Example: with maxAmmo 6, 5
				// rounds lets it be selected, and 6 returns without a popup.
				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.Defense:
			// These self-buffs have no cost check at selection time.
			case ChosenAction.ChargedBullets:
			case ChosenAction.Accelerate:
				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.TakingFire:
				// A second TakingFire is refused by matching the effect's name string, so renaming
				// the effect would disable this guard.
				for(int i = 0; i < effects.Count; i++){
					if(effects[i].name == "TakingFire"){
						switch(Localization.language){
							case "English":
								InterfaceManager.instance.effectAppliedPopup.Add("This effect is already applied", Color.red, 0);
								break;
							case "Russian":
								InterfaceManager.instance.effectAppliedPopup.Add("Этот эффект уже наложен", Color.red, 0);
								break;
							case "French":
								InterfaceManager.instance.effectAppliedPopup.Add("cet effet est déjà appliqué", Color.red, 0);
								break;
							case "German":
								InterfaceManager.instance.effectAppliedPopup.Add("Dieser Effekt ist bereits angewendet", Color.red, 0);
								break;
							case "Chinese":
								InterfaceManager.instance.effectAppliedPopup.Add("此效果已应用", Color.red, 0);
								break;
							case "Spanish":
								InterfaceManager.instance.effectAppliedPopup.Add("Este efecto ya está aplicado", Color.red, 0);
								break;
						}
						return;
					}
				}

				// A new TakingFire is only selected here. The effect itself is added by the code
				// that carries the action out.
				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.ImprovedReflexes:
				// ImprovedReflexes needs 60 resource and shows no markers, only the refreshed
				// panel.
				if(currentResource < 60){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough rage!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно ярости!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("ts!", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.ClearPathPreview();
				break;

			case ChosenAction.DroneSuicide:
				// DroneSuicide needs 40 resource. It is handled apart from the other drone actions
				// and has no target list or radius.
				if(currentResource < 40){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough rage!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно ярости!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.OneRocket:
				// OneRocket has no cost or ammo check and always shows the medium area preview.
				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.interfaceEffects[4].SetActive(true);
				BattleManager.instance.interfaceEffects[6].transform.localScale = new Vector3(9, 9, 9);
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.DrainEnergy:
			case ChosenAction.Teleportation:
				// DrainEnergy and Teleportation have no cost test at selection and show the same
				// single-target marker set as the flamethrower.
				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.interfaceEffects[0].SetActive(true);
				BattleManager.instance.interfaceEffects[1].SetActive(false);
				BattleManager.instance.interfaceEffects[2].SetActive(true);
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.MentalAttack:
				// MentalAttack needs 20 resource and then shows markers 0 and 2 with marker 1
				// hidden.
				if(currentResource < 20){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough energy!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно энергии!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.interfaceEffects[0].SetActive(true);
				BattleManager.instance.interfaceEffects[1].SetActive(false);
				BattleManager.instance.interfaceEffects[2].SetActive(true);
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.DroneShocker:
				// DroneShocker needs 25 resource and uses the single-target marker set instead of
				// the support radius of the other drones.
				if(currentResource < 25){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough energy!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно энергии!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.interfaceEffects[0].SetActive(true);
				BattleManager.instance.interfaceEffects[1].SetActive(false);
				BattleManager.instance.interfaceEffects[2].SetActive(true);
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.Knockout:
				// Knockout needs 40 resource and shows the single-target marker set, with no
				// target chosen at selection time.
				if(currentResource < 40){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough energy!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно энергии!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.interfaceEffects[0].SetActive(true);
				BattleManager.instance.interfaceEffects[1].SetActive(false);
				BattleManager.instance.interfaceEffects[2].SetActive(true);
				BattleManager.instance.ClearPathPreview();
				break;
			case ChosenAction.MindControl:
				// MindControl needs 80 resource, the highest of the single-target actions, and
				// shows the same marker set.
				if(currentResource < 80){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough energy!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно энергии!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.interfaceEffects[0].SetActive(true);
				BattleManager.instance.interfaceEffects[1].SetActive(false);
				BattleManager.instance.interfaceEffects[2].SetActive(true);
				BattleManager.instance.ClearPathPreview();
				break;

			case ChosenAction.MeleeMaster:
				// MeleeMaster needs 30 resource and, like the self-buffs, shows no marker; it only
				// refreshes the panel and clears the path.
				if(currentResource < 30){
					switch(Localization.language){
						case "English":
							InterfaceManager.instance.effectAppliedPopup.Add("Not enough rage!", Color.red, 0);
							break;
						case "Russian":
							InterfaceManager.instance.effectAppliedPopup.Add("Недостаточно ярости!", Color.red, 0);
							break;
						case "French":
							InterfaceManager.instance.effectAppliedPopup.Add("pas assez d'énergie!", Color.red, 0);
							break;
						case "German":
							InterfaceManager.instance.effectAppliedPopup.Add("nicht genug Energie!", Color.red, 0);
							break;
						case "Chinese":
							InterfaceManager.instance.effectAppliedPopup.Add("没有足够的资源！", Color.red, 0);
							break;
						case "Spanish":
							InterfaceManager.instance.effectAppliedPopup.Add("¡No hay suficientes recursos!", Color.red, 0);
							break;
					}
					return;
				}

				chosenAction = action;
				InterfaceManager.instance.RefreshChosenActionPanel();
				BattleManager.instance.ClearPathPreview();
				break;
		}
	}
}
