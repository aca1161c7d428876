/*
 * Handles a battle character's sight checks, cover posing, attack validation and per-turn resource
 * gain. CheckEnemiesInSight and CanAttack use the same test: a ray cast from the cell
 * GetCoverShootingCell returns toward the target's cell. CheckEnemiesInSight fills the shared
 * enemiesInSight list and refreshes the interface only for the chosen character. AdjustCover reads
 * the covers around currentCell to set the cover pose, the movement flags and the animator flags.
 * ControlResources adds a class-dependent amount, scaled by resourceRestoreKoef, to
 * currentResource and caps it at maxResource.
 */
using UnityEngine;

public partial class BattleCharacter : BattleUnit {

	public void CheckEnemiesInSight(){

		// Clearing first means the list holds only this call's results, so units that have left
		// sight drop out.
		enemiesInSight.Clear ();

		for (int i = 0; i < BattleManager.instance.stageEnemies.Count; i++) {

			Cell outCoverCell = BattleManager.instance.GetCoverShootingCell(currentCell, BattleManager.instance.stageEnemies[i].currentCell);

			Cell hitCell = BattleManager.instance.GetRayCast (outCoverCell, BattleManager.instance.stageEnemies [i].currentCell);

			// An enemy counts only if the first unit the ray hits is that same enemy and it is
			// neither dead nor invisible, so any unit or wall in between excludes it.
			if (hitCell.unit != null && hitCell.unit == BattleManager.instance.stageEnemies [i] && !hitCell.unit.isDead && !hitCell.unit.invisible) {

				enemiesInSight.Add (BattleManager.instance.stageEnemies [i]);
			}
		}

		for (int i = 0; i < BattleManager.instance.neutralTargets.Count; i++) {

			Cell outCoverCell = BattleManager.instance.GetCoverShootingCell(currentCell, BattleManager.instance.neutralTargets[i].currentCell);

			Cell hitCell = BattleManager.instance.GetRayCast (outCoverCell, BattleManager.instance.neutralTargets [i].currentCell);

			// Neutral targets also need a GetDistance of at most 16. A neutral target at 17 is
			// skipped even in clear view, while stage enemies have no such cap.
			if (hitCell.unit != null && hitCell.unit == BattleManager.instance.neutralTargets [i] && !hitCell.unit.isDead && !hitCell.unit.invisible &&  BattleManager.instance.GetDistance(currentCell, BattleManager.instance.neutralTargets [i].currentCell) <= 16) {

				enemiesInSight.Add (BattleManager.instance.neutralTargets [i]);
			}
		}

		// Only the chosen character's list drives the sight buttons.
		if (BattleManager.instance.chosenCharacter == this) {

			InterfaceManager.instance.RefreshEnemiesSightButtons ();
		}

	}
	
	void AdjustCover () {

		currentCovers = BattleManager.instance.GetCoversForTheCell (currentCell);

		bool isBigCover = false;

		// Each index of currentCovers maps to a side: 0 offsets toward -x, 1 toward +x, 2 toward
		// +z and 3 toward -z. The first Big cover found sets the pose, and the break ignores any
		// others.
		for (int i = 0; i < currentCovers.Length; i++) {

			if (currentCovers [i] == Cover.Big) {

				isBigCover = true;

				switch (i) {

				case 0:

					coverRotation = Quaternion.Euler (0f, 90f, 0f);
					// For example, cover at index 0 turns the character to 90° yaw and moves the
					// target 0.66 units along -x.
					coverPosition = tr.position + new Vector3 (-0.66f, 0f, 0f);

					break;

				case 1:

					coverRotation = Quaternion.Euler (0f, -90f, 0f);
					coverPosition = tr.position + new Vector3 (0.66f, 0f, 0f);

					break;

				case 2:

					coverRotation = Quaternion.Euler (0f, 180f, 0f);
					coverPosition = tr.position + new Vector3 (0f, 0f, 0.66f);

					break;

				case 3:

					coverRotation = Quaternion.Euler (0f, 0f, 0f);
					coverPosition = tr.position + new Vector3 (0f, 0f, -0.66f);

					break;

				}

				moveToCover = true;
				rotateToCover = true;

				break;
			}
		}

		bool isSmallCover = false;

		// This loop runs after the Big loop. If a cell has both kinds, the first Small side
		// overwrites the pose and wins the animator flag below.
		for (int i = 0; i < currentCovers.Length; i++) {

			if (currentCovers [i] == Cover.Small) {

				isSmallCover = true;

				switch (i) {

				case 0:

					coverRotation = Quaternion.Euler (0f, 90f, 0f);
					coverPosition = tr.position + new Vector3 (-0.66f, 0f, 0f);

					break;

				case 1:

					coverRotation = Quaternion.Euler (0f, -90f, 0f);
					coverPosition = tr.position + new Vector3 (0.66f, 0f, 0f);

					break;

				case 2:

					coverRotation = Quaternion.Euler (0f, 180f, 0f);
					coverPosition = tr.position + new Vector3 (0f, 0f, 0.66f);

					break;

				case 3:

					coverRotation = Quaternion.Euler (0f, 0f, 0f);
					coverPosition = tr.position + new Vector3 (0f, 0f, -0.66f);

					break;

				}

				moveToCover = true;
				rotateToCover = true;

				break;

			}
		}

		// Only one flag is set here, and neither is cleared. With no cover, the pose targets are
		// the current transform, and the move and rotate flags are left as they were.
		if (isSmallCover) {

			anim.SetBool ("CoverSmall", true);

		} else if (isBigCover) {

			anim.SetBool ("CoverBig", true);

		} else {

			coverRotation = tr.rotation;
			coverPosition = tr.position;
		}

	}

	public bool CanAttack(Cell attackCell, bool feedback){

		if (currentWeapon.id < 0) {
			return false;
		}

		if (attackCell.unit == null) {

			return false;
		}

		if (currentWeapon.animationType != WeaponAnimation.Melee) {

			// The first cell the ray hits must be attackCell itself, the same ray
			// CheckEnemiesInSight uses.
			Cell firstHitCell = BattleManager.instance.GetRayCast (BattleManager.instance.GetCoverShootingCell(currentCell, attackCell), attackCell);

			if (firstHitCell != attackCell) {

				if (feedback) {

					// The popup text is chosen by language. Any other language shows nothing, but
					// the method still returns false.
					switch (Localization.language) {

					case "English":
						InterfaceManager.instance.effectAppliedPopup.Add ("No line of sight!", Color.red, 0f);

						break;

					case "Russian":
						InterfaceManager.instance.effectAppliedPopup.Add ("Не видит цель!", Color.red, 0f);

						break;

					case "Chinese":
						InterfaceManager.instance.effectAppliedPopup.Add ("没有视线！", Color.red, 0f);

						break;

					case "French":
						InterfaceManager.instance.effectAppliedPopup.Add ("pas de ligne de mire!", Color.red, 0f);

						break;

					case "German":
						InterfaceManager.instance.effectAppliedPopup.Add ("keine Sichtlinie!", Color.red, 0f);

						break;

					case "Spanish":
						InterfaceManager.instance.effectAppliedPopup.Add ("No hay línea de visión!", Color.red, 0f);

						break;

					}
				}

				return false;
			}

			// Weapons marked requireFullturns need currentTurns to be exactly 2.
			if (currentWeapon.requireFullturns && currentTurns != 2) {

				if (feedback) {

					switch (Localization.language) {

					case "English":
						InterfaceManager.instance.effectAppliedPopup.Add ("This weapon requires 2 full actions to use", Color.red, 0f);

						break;

					case "Russian":
						InterfaceManager.instance.effectAppliedPopup.Add ("Это оружие требует 2 целых очка действия для использования!", Color.red, 0f);

						break;

					case "Chinese":
						InterfaceManager.instance.effectAppliedPopup.Add ("这种武器需要2个完整的动作才能使用", Color.red, 0f);

						break;

					case "French":
						InterfaceManager.instance.effectAppliedPopup.Add ("Cette arme nécessite 2 actions complètes à utiliser", Color.red, 0f);

						break;

					case "German":
						InterfaceManager.instance.effectAppliedPopup.Add ("Für diese Waffe sind 2 vollständige Aktionen erforderlich", Color.red, 0f);

						break;

					case "Spanish":
						InterfaceManager.instance.effectAppliedPopup.Add ("Esta arma requiere 2 acciones completas para usar", Color.red, 0f);

						break;

					}
				}

				return false;

			}

			return true;

		} else {

			// Melee needs only a distance of exactly 1. It skips the ray and the full-turns check.
			return BattleManager.instance.GetDistance (currentCell, attackCell) == 1;
		}

	}

	public void ControlResources(){

		// Each gain is truncated to an int before capping. For example, a koef of 1.5 gives a
		// Soldier 37, and a Support with a koef of 0.4 gets (int)0.8 = 0. Classes without a case
		// gain nothing.
		switch (charact.playerClass) {

		case PlayerClass.Soldier:
			
			currentResource = Mathf.Min (maxResource, currentResource + (int)(25f * resourceRestoreKoef));

			break;
			
		case PlayerClass.Support:
			
			currentResource = Mathf.Min (maxResource, currentResource + (int)(2f * resourceRestoreKoef));

			break;

		case PlayerClass.Tinkerer:
			
			currentResource = Mathf.Min (maxResource, currentResource + (int)(25f * resourceRestoreKoef));

			break;

		case PlayerClass.Engineer:
			
			currentResource = Mathf.Min (maxResource, currentResource + (int)(2f * resourceRestoreKoef));

			break;

		case PlayerClass.Custom:

			int modID = 0;
			int classID = 0;

			// A mod and class match requires both names to be equal. The last match wins, and if
			// nothing matches, both indices stay 0.
			for (int i = 0; i < ModImplementationManager.instance.mods.Count; i++) {

				if (ModImplementationManager.instance.mods [i].name == charact.modNameForClass) {

					for (int k = 0; k < ModImplementationManager.instance.mods [i].playerClasses.Count; k++) {

						if (ModImplementationManager.instance.mods [i].playerClasses [k].name == charact.classNameForClass) {

							modID = i;
							classID = k;

						}
					}
				}
			}

			// resourceType 0 adds 2 and type 1 adds 20, each times the koef. Any other type adds
			// nothing.
			switch(ModImplementationManager.instance.mods [modID].playerClasses [classID].resourceType){

			case 0:

				currentResource = Mathf.Min (maxResource, currentResource + (int)(2f * resourceRestoreKoef));

				break;

			case 1:

				currentResource = Mathf.Min (maxResource, currentResource + (int)(20f * resourceRestoreKoef));

				break;

			}

			break;

		}

	}
}
