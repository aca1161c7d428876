/*
 * Turns a click on a battle-grid cell into a game action for the player's side. A click is acted
 * on only while `haveControl` is set and the pointer is not over an interface button. A pending
 * ship ability (`chosenShipAbility`) is handled first, before anything about the cell. Failing
 * that, the cell's `content` (Walkable, Character, Enemy, Unwalkable) and the chosen character's
 * `chosenAction` pick the response. Most actions work out a target cell, check a range, and start
 * a coroutine on the character. Ship abilities spend a charge and refresh the ability buttons, and
 * a picked custom mod ability gets the click last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BattleManager : MonoBehaviour
{
	/// <summary>
	/// Entry point for a player click on the cell view `cellGo`. It returns nothing: every result
	/// is a change to shared battle state, such as cell contents, unit effects, ability charges,
	/// character turns and resource, or the interface effect objects.
	/// </summary>
	public void ClickCell(CellGo cellGo)
	{
		// Both conditions must hold or the click is dropped. While `haveControl` is false, for
		// example during the 0.7 second wait after a psi action below, further clicks do nothing.
		if (haveControl && !InterfaceManager.instance.inButton)
		{
			// Orbital strike accepts a click on any cell, walkable or not. It hits enemies around
			// that cell and destroys nearby destructible covers.
			if (chosenShipAbility == InterfaceManager.ShipAbility.OrbitalStrike)
			{
				// The same sweep opens every ship-ability branch: it turns off the floor effect on
				// each cell that is not Unwalkable. This clears the targeting highlight before the
				// ability resolves.
				for (int i = 0; i < cells.GetLength(0); i++)
				{
					for (int j = 0; j < cells.GetLength(1); j++)
					{
						if (cells[i, j].content != CellContent.Unwalkable)
						{
							cellsGos[i, j].ActivateFloorEffect(false, 0);
						}
					}
				}
				// The ability is reset before the effects resolve, so the next click is read as an
				// ordinary cell click.
				chosenShipAbility = InterfaceManager.ShipAbility.None;
				interfaceEffects[4].SetActive(false);
				// `k` runs from 8 to 14 inclusive, so seven interface effect objects are hidden
				// along with the one at index 4.
				for (int k = 8; k < 15; k++)
				{
					interfaceEffects[k].SetActive(false);
				}
				// The effect object at index 8 was just deactivated. The new instance is switched
				// on explicitly, because a copy of an inactive object starts inactive.
				GameObject strikeEffect = Instantiate(interfaceEffects[8], cellGo.cell.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
				strikeEffect.SetActive(true);
				List<EnemyAi> hitEnemies = new List<EnemyAi>();
				// Base radius 1 and damage 15 + 5 × difficulty. For difficulty 2, damage is
				// (int)(15 + 10) = 25. A Photon Cannon system with `addon1` widens the radius to
				// 2, and one with `addon2` raises damage to 20 + 5 × difficulty, which is 30 at
				// difficulty 2.
				float radius = 1f;
				int damage = (int)(15f + GameManager.instance.currentDifficulty * 5f);
				// The flags are only ever set, never cleared, so any Photon Cannon entry with an
				// addon applies it, whatever order the systems list is in.
				for (int l = 0; l < GameManager.instance.systems.Count; l++)
				{
					if (GameManager.instance.systems[l].type == GameManager.ShipSystemType.PhotonCannon)
					{
						if (GameManager.instance.systems[l].addon1)
						{
							radius = 2f;
						}
						if (GameManager.instance.systems[l].addon2)
						{
							damage = (int)(20f + GameManager.instance.currentDifficulty * 5f);
						}
					}
				}
				// Hits are gathered first and damaged afterwards. Enemies are matched by grid
				// distance from their current cell to the clicked cell, inclusive, so radius 1
				// covers the clicked cell and cells at distance 1.
				for (int m = 0; m < instance.stageEnemies.Count; m++)
				{
					if (GetDistance(instance.stageEnemies[m].currentCell, cellGo.cell) <= radius)
					{
						hitEnemies.Add(stageEnemies[m]);
					}
				}
				// All damage is credited to the first current character as the source.
				for (int n = 0; n < hitEnemies.Count; n++)
				{
					hitEnemies[n].Damage(damage, currentCharacters[0]);
				}
				// Covers use a fixed world-space radius of 3.5 units around the clicked cell's
				// position. This does not depend on the grid radius or the `addon1` upgrade.
				DestructibleCover[] covers = FindObjectsOfType<DestructibleCover>();
				for (int c = 0; c < covers.Length; c++)
				{
					if (Vector3.Distance(covers[c].transform.position, cellGo.cell.worldPosition) <= 3.5f)
					{
						covers[c].Death();
					}
				}
				// The sound plays through the AudioSource on the game camera.
				GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.interfaceSounds[7]);
				// Charges are kept in a list parallel to the interface's `shipAbilities` list. The
				// ability must be present there, because `IndexOf` returns -1 otherwise.
				// `RefAbsButtons` then redraws the ability buttons to match the new count.
				shipAbilitiesCharges[InterfaceManager.instance.shipAbilities.IndexOf(InterfaceManager.ShipAbility.OrbitalStrike)]--;
				InterfaceManager.instance.RefAbsButtons();
				// If a character was selected when the strike was aimed, its action panel is shown
				// again.
				if ((bool)chosenCharacter)
				{
					InterfaceManager.instance.ActivateChosenPanel();
				}
			}
			else if (chosenShipAbility == InterfaceManager.ShipAbility.AidStation)
			{
				// Aid station needs a Walkable cell. On any other cell the click does nothing and
				// the ability stays chosen.
				if (cellGo.cell.content == CellContent.Walkable)
				{
					for (int x = 0; x < cells.GetLength(0); x++)
					{
						for (int y = 0; y < cells.GetLength(1); y++)
						{
							if (cells[x, y].content != CellContent.Unwalkable)
							{
								cellsGos[x, y].ActivateFloorEffect(false, 0);
							}
						}
					}
					chosenShipAbility = InterfaceManager.ShipAbility.None;
					interfaceEffects[4].SetActive(false);
					for (int k = 8; k < 15; k++)
					{
						interfaceEffects[k].SetActive(false);
					}
					// Armor bonus is 2.5 × difficulty clamped to 3..20: difficulty 1 gives 2.5,
					// clamped to 3; difficulty 4 gives 10; difficulty 10 gives 25, capped at 20.
					// The float result is truncated to int.
					int armorBonus = (int)Mathf.Clamp(GameManager.instance.currentDifficulty * 2.5f, 3f, 20f);
					// Heal per turn is 10 × difficulty clamped to 10..70: difficulty 3 gives 30,
					// and difficulty 8 or more gives 70.
					int healAmount = (int)Mathf.Clamp(GameManager.instance.currentDifficulty * 10f, 10f, 70f);
					GameObject stationEffect = Instantiate(interfaceEffects[17], cellGo.cell.worldPosition + new Vector3(0f, 0f, 0f), Quaternion.identity);
					stationEffect.SetActive(true);
					// Both the area effect and the effect it carries last 999 turns. The station's
					// visual object is attached so it belongs with the effect.
					AreaEffect effect = new AreaEffect
					{
						duration = 999,
						effect = new Effect
						{
							name = "AidStation",
							duration = 999,
							armorAdd = armorBonus,
							healOnTurn = healAmount,
							associatedSpecEffect = stationEffect
						}
					};
					// Registers the station on the clicked cell, passing 1 as the last argument.
					// Energy shield and protective field pass 2.
					AddAreaEffect(effect, cellGo.cell, 1);

					GameObject dropEffect = Instantiate(interfaceEffects[9], cellGo.cell.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
					dropEffect.SetActive(true);
					// Once placed, the station cell becomes Unwalkable with small cover. No unit
					// can enter it, and it counts as cover for neighbours.
					cellGo.cell.content = CellContent.Unwalkable;
					cellGo.cell.cover = Cover.Small;
					shipAbilitiesCharges[InterfaceManager.instance.shipAbilities.IndexOf(InterfaceManager.ShipAbility.AidStation)]--;
					InterfaceManager.instance.RefAbsButtons();
				}
			}
			else if (chosenShipAbility == InterfaceManager.ShipAbility.Turret)
			{
				// Turret also requires a Walkable cell. Unlike the aid station, it leaves the
				// cell's `content` and `cover` unchanged and adds no area effect; it only spawns
				// the turret object and a drop effect.
				if (cellGo.cell.content == CellContent.Walkable)
				{
					for (int x = 0; x < cells.GetLength(0); x++)
					{
						for (int y = 0; y < cells.GetLength(1); y++)
						{
							if (cells[x, y].content != CellContent.Unwalkable)
							{
								cellsGos[x, y].ActivateFloorEffect(false, 0);
							}
						}
					}
					chosenShipAbility = InterfaceManager.ShipAbility.None;
					interfaceEffects[4].SetActive(false);
					for (int k = 8; k < 15; k++)
					{
						interfaceEffects[k].SetActive(false);
					}
					GameObject turretObject = Instantiate(interfaceEffects[18], cellGo.cell.worldPosition + new Vector3(0f, 0f, 0f), Quaternion.identity);
					turretObject.SetActive(true);
					GameObject dropEffect = Instantiate(interfaceEffects[9], cellGo.cell.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
					dropEffect.SetActive(true);
					shipAbilitiesCharges[InterfaceManager.instance.shipAbilities.IndexOf(InterfaceManager.ShipAbility.Turret)]--;
					InterfaceManager.instance.RefAbsButtons();
				}
			}
			else if (chosenShipAbility == InterfaceManager.ShipAbility.EnergyShield)
			{
				// Energy shield accepts any cell. It adds an area effect lasting 1 turn that
				// grants +20 armor, and the granted effect itself has a duration of 999.
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (cells[x, y].content != CellContent.Unwalkable)
						{
							cellsGos[x, y].ActivateFloorEffect(false, 0);
						}
					}
				}
				chosenShipAbility = InterfaceManager.ShipAbility.None;
				interfaceEffects[4].SetActive(false);
				for (int k = 8; k < 15; k++)
				{
					interfaceEffects[k].SetActive(false);
				}
				GameObject shieldEffect = Instantiate(interfaceEffects[13], cellGo.cell.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
				shieldEffect.SetActive(true);
				AreaEffect shieldArea = new AreaEffect
				{
					associatedSpecEffect = shieldEffect,
					duration = 1,
					effect = new Effect
					{
						armorAdd = 20,
						name = "EnergyShield",
						duration = 999
					},
					forceStop = false
				};
				// Passes 2 as the last argument, the same as the protective field action.
				AddAreaEffect(shieldArea, cellGo.cell, 2);
				shipAbilitiesCharges[InterfaceManager.instance.shipAbilities.IndexOf(InterfaceManager.ShipAbility.EnergyShield)]--;
				InterfaceManager.instance.RefAbsButtons();
			}
			else
			{
				// This path runs when no ship ability, or one handled per cell type below, is
				// pending. The cell's content decides which actions a click can trigger.
				switch (cellGo.cell.content)
				{
				case CellContent.Walkable:
					// Remote defibrillator is handled on Walkable cells. The dead character is
					// found by world position, not through the cell's `unit` field.
					if (chosenShipAbility == InterfaceManager.ShipAbility.RemoteDefibrilator)
					{
						// Scans every current character and keeps the last one within 1 world unit
						// of the clicked cell.
						BattleCharacter battleCharacter = null;
						for (int c = 0; c < instance.currentCharacters.Count; c++)
						{
							if (Vector3.Distance(cellGo.transform.position, instance.currentCharacters[c].transform.position) <= 1f)
							{
								battleCharacter = instance.currentCharacters[c];
							}
						}
						// The click is consumed with no effect if no character is that close, or
						// if the nearest match is alive. The ability stays chosen.
						if (battleCharacter == null || !battleCharacter.isDead)
						{
							return;
						}
						for (int x = 0; x < cells.GetLength(0); x++)
						{
							for (int y = 0; y < cells.GetLength(1); y++)
							{
								if (cells[x, y].content != CellContent.Unwalkable)
								{
									cellsGos[x, y].ActivateFloorEffect(false, 0);
								}
							}
						}
						// Unlike the area abilities, this one also hides the interface effects at
						// indices 0 and 2.
						chosenShipAbility = InterfaceManager.ShipAbility.None;
						interfaceEffects[4].SetActive(false);
						interfaceEffects[0].SetActive(false);
						interfaceEffects[2].SetActive(false);
						for (int k = 8; k < 15; k++)
						{
							interfaceEffects[k].SetActive(false);
						}
						// The revive visual is taken from the character's own effect list at index
						// 16 and rotated -90° on X.
						GameObject reviveEffect = Instantiate(battleCharacter.effectsGos[16], cellGo.cell.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.Euler(-90f, 0f, 0f));
						reviveEffect.SetActive(true);
						// Revival restores full health and the health bar fill, and writes the
						// character back into its cell as content and unit. It grants 1 turn and
						// removes the bleed bar.
						battleCharacter.isDead = false;
						battleCharacter.anim.SetBool("isDead", false);
						battleCharacter.currentHealth = battleCharacter.maxHealth;
						battleCharacter.healthBar.value = (float)battleCharacter.currentHealth / (float)battleCharacter.maxHealth;
						battleCharacter.currentCell.content = CellContent.Character;
						battleCharacter.currentCell.unit = battleCharacter;
						battleCharacter.currentTurns = 1;
						Destroy(battleCharacter.bleedBar);
						battleCharacter.bar.SetActive(true);
						shipAbilitiesCharges[InterfaceManager.instance.shipAbilities.IndexOf(InterfaceManager.ShipAbility.RemoteDefibrilator)]--;
						InterfaceManager.instance.RefAbsButtons();
						return;
					}
					// With no ship ability pending, a Walkable click only matters when a character
					// is selected; otherwise nothing happens.
					if ((bool)chosenCharacter)
					{
						switch (chosenCharacter.chosenAction)
						{
						// Thrown actions share one pattern. The target is the cell `GetRayCast`
						// returns from the character's cover shooting cell toward the click, which
						// may differ from the clicked cell. The throw starts only if that cell
						// lies within the action's grid range; otherwise the click does nothing.
						case ChosenAction.ThrowGrenade:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowGrenade(targetCell));
							}
							break;
						}
						case ChosenAction.TrapZone:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowTrap(targetCell));
							}
							break;
						}
						// Nuclear bomb has the shortest range here, 6. Scanner allows 20, and the
						// other throws allow 10. At distance 7, a nuclear bomb click is ignored
						// while a frag grenade would still be thrown.
						case ChosenAction.NuclearBomb:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 6)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowNuclearBomb(targetCell));
							}
							break;
						}
						case ChosenAction.Flashbang:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowFlashGrenade(targetCell));
							}
							break;
						}
						case ChosenAction.SmokeGrenade:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowSmokeGrenade(targetCell));
							}
							break;
						}
						case ChosenAction.FlakGrenade:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowFlakGrenade(targetCell));
							}
							break;
						}
						case ChosenAction.GravitationalPull:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowGravityPull(targetCell));
							}
							break;
						}
						case ChosenAction.MolotovCocktail:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowNapalm(targetCell));
							}
							break;
						}
						// The substitute grenade starts at the clicked cell itself, with no range
						// check. It is then removed from `availableActions`, so it can be used
						// only once.
						case ChosenAction.GrenadeSub:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							chosenCharacter.StartCoroutine(chosenCharacter.SubGrenade(cellGo.cell));
							chosenCharacter.availableActions.Remove(ChosenAction.GrenadeSub);
							break;
						}
						// The scanner's range limit of 20 is double that of the grenades.
						case ChosenAction.ThrowScanner:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 20)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowScanner(targetCell));
							}
							break;
						}
						case ChosenAction.StunGrenade:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowStunGrenade(targetCell));
							}
							break;
						}
						case ChosenAction.CripplingAttack:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							chosenCharacter.StartCoroutine(chosenCharacter.CripplingAttack(targetCell));
							break;
						}
						case ChosenAction.MobileCover:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowMobileCover(targetCell));
							}
							break;
						}
						case ChosenAction.OneRocket:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							chosenCharacter.StartCoroutine(chosenCharacter.OneTimeRocket(targetCell));
							chosenCharacter.availableActions.Remove(ChosenAction.OneRocket);
							break;
						}
						// Psi storm resolves right away without a coroutine. It collects enemies
						// and neutral targets within 5.5 world units of the target cell, strictly
						// less, damages them, then hands control back after a delay.
						case ChosenAction.PsiStorm:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							Instantiate(chosenCharacter.effectsGos[29], targetCell.worldPosition, Quaternion.Euler(-90f, 0f, 0f));
							List<BattleUnit> targets = new List<BattleUnit>();
							List<int> damages = new List<int>();
							for (int e = 0; e < stageEnemies.Count; e++)
							{
								// `targets` and `damages` are filled in step, so index u in one
								// always matches index u in the other.
								if (Vector3.Distance(targetCell.worldPosition, stageEnemies[e].tr.position) < 5.5f)
								{
									targets.Add(stageEnemies[e]);
									// Enemy damage is 25 plus half the target's `psiSumm`,
									// truncated. With a `psiSumm` of 15, that is 25 + (int)7.5 =
									// 32.
									int damage = 25;
									damage += (int)(stageEnemies[e].psiSumm / 2f);
									damages.Add(damage);
								}
							}
							for (int t = 0; t < neutralTargets.Count; t++)
							{
								if (Vector3.Distance(targetCell.worldPosition, neutralTargets[t].transform.position) < 5.5f)
								{
									targets.Add(neutralTargets[t]);
									// On this Walkable branch, neutral targets take 20 + 5 × the
									// caster's level plus half their `psiSumm`. A level 3 caster
									// against a `psiSumm` of 10 deals 35 + 5 = 40. The Character
									// branch below uses a flat 25 instead.
									int damage = 20 + chosenCharacter.charact.level * 5;
									damage += (int)(neutralTargets[t].psiSumm / 2f);
									damages.Add(damage);
								}
							}
							for (int u = 0; u < targets.Count; u++)
							{
								targets[u].Damage(damages[u], chosenCharacter);
							}
							// The storm ends the character's turns and costs 80 resource.
							// `haveControl` is cleared so clicks are ignored until `EndAction`
							// runs 0.7 seconds later.
							chosenCharacter.currentTurns = 0;
							chosenCharacter.currentResource -= 80;
							interfaceEffects[0].SetActive(false);
							haveControl = false;
							Invoke("EndAction", 0.7f);
							break;
						}
						case ChosenAction.RocketShot:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							chosenCharacter.StartCoroutine(chosenCharacter.RocketShot(targetCell));
							break;
						}
						// Teleportation moves the character straight to the clicked Walkable cell,
						// with no range or path check. A visual is spawned at both the departure
						// and the arrival cell.
						case ChosenAction.Teleportation:
							Instantiate(interfaceEffects[10], cellGo.cell.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
							Instantiate(interfaceEffects[10], chosenCharacter.currentCell.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
							// Occupancy moves with the character. The new cell is marked Character
							// with this unit, and the old cell is reset to Walkable with no unit,
							// before `currentCell` is reassigned.
							chosenCharacter.transform.position = cellGo.cell.worldPosition;
							cellGo.cell.content = CellContent.Character;
							cellGo.cell.unit = chosenCharacter;
							chosenCharacter.currentCell.content = CellContent.Walkable;
							chosenCharacter.currentCell.unit = null;
							chosenCharacter.currentCell = cellGo.cell;
							chosenCharacter.currentTurns = 0;
							chosenCharacter.availableActions.Remove(ChosenAction.Teleportation);
							// If the destination cell view carries a message, it is sent to the
							// manager's GameObject with its data. The `DontRequireReceiver` option
							// means a message with no handler is silently skipped.
							if (instance.cellsGos[chosenCharacter.currentCell.x, chosenCharacter.currentCell.y].haveMessage)
							{
								instance.gameObject.SendMessage(instance.cellsGos[chosenCharacter.currentCell.x, chosenCharacter.currentCell.y].message, instance.cellsGos[chosenCharacter.currentCell.x, chosenCharacter.currentCell.y].messageData, SendMessageOptions.DontRequireReceiver);
							}
							// Unlike the psi actions, teleport ends the action at once, without a
							// delay or a drop of `haveControl`.
							EndAction();
							break;
						// Protective field clears the chosen action first, then faces the
						// character toward the cell. It costs all remaining turns and 40 resource,
						// and places a 5-turn area that gives +10 armor and 20 healing per turn.
						case ChosenAction.ProtectiveField:
						{
							chosenCharacter.ClearChosenAction();
							chosenCharacter.LookAt(cellGo.cell);
							chosenCharacter.currentTurns = 0;
							chosenCharacter.currentResource -= 40;
							GameObject fieldEffect = Instantiate(chosenCharacter.effectsGos[17], cellGo.cell.worldPosition + new Vector3(0f, 0.2f, 0f), Quaternion.Euler(-90f, 0f, 0f));
							AreaEffect effect = new AreaEffect
							{
								associatedSpecEffect = fieldEffect,
								duration = 5,
								effect = new Effect
								{
									name = "ProtectiveShield",
									duration = 999,
									healOnTurn = 20,
									armorAdd = 10
								}
							};
							AddAreaEffect(effect, cellGo.cell, 2);
							EndAction();
							break;
						}
						// Flamethrower and suppressing fire get the clicked cell directly, with no
						// ray cast or range check.
						case ChosenAction.FlamethrowerAttack:
							chosenCharacter.StartCoroutine(chosenCharacter.FlamethrowerAttack(cellGo.cell));
							break;
						case ChosenAction.SupressingFire:
							chosenCharacter.StartCoroutine(chosenCharacter.SupressingFire(cellGo.cell));
							break;
						}
					}
					break;
				// On a friendly character's cell, an aimed action fires at that cell; with no
				// aimed action, the click selects that character instead.
				case CellContent.Character:
					if ((bool)chosenCharacter)
					{
						switch (chosenCharacter.chosenAction)
						{
						// Identical to the Walkable psi storm except for neutral damage, which is
						// a flat 25 plus half `psiSumm`. This branch also hides the interface
						// effect at index 6.
						case ChosenAction.PsiStorm:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							Instantiate(chosenCharacter.effectsGos[29], targetCell.worldPosition, Quaternion.Euler(-90f, 0f, 0f));
							List<BattleUnit> targets = new List<BattleUnit>();
							List<int> damages = new List<int>();
							for (int e = 0; e < stageEnemies.Count; e++)
							{
								if (Vector3.Distance(targetCell.worldPosition, stageEnemies[e].tr.position) < 5.5f)
								{
									targets.Add(stageEnemies[e]);
									int damage = 25;
									damage += (int)(stageEnemies[e].psiSumm / 2f);
									damages.Add(damage);
								}
							}
							for (int t = 0; t < neutralTargets.Count; t++)
							{
								if (Vector3.Distance(targetCell.worldPosition, neutralTargets[t].transform.position) < 5.5f)
								{
									targets.Add(neutralTargets[t]);
									int damage = 25;
									damage += (int)(neutralTargets[t].psiSumm / 2f);
									damages.Add(damage);
								}
							}
							for (int u = 0; u < targets.Count; u++)
							{
								targets[u].Damage(damages[u], chosenCharacter);
							}
							chosenCharacter.currentTurns = 0;
							chosenCharacter.currentResource -= 80;
							interfaceEffects[0].SetActive(false);
							interfaceEffects[6].SetActive(false);
							haveControl = false;
							Invoke("EndAction", 0.7f);
							break;
						}
						case ChosenAction.ProtectiveField:
						{
							chosenCharacter.ClearChosenAction();
							chosenCharacter.LookAt(cellGo.cell);
							chosenCharacter.currentTurns = 0;
							chosenCharacter.currentResource -= 40;
							GameObject fieldEffect = Instantiate(chosenCharacter.effectsGos[17], cellGo.cell.worldPosition + new Vector3(0f, 0.2f, 0f), Quaternion.Euler(-90f, 0f, 0f));
							AreaEffect effect = new AreaEffect
							{
								associatedSpecEffect = fieldEffect,
								duration = 5,
								effect = new Effect
								{
									name = "ProtectiveShield",
									duration = 999,
									healOnTurn = 20,
									armorAdd = 10
								}
							};
							AddAreaEffect(effect, cellGo.cell, 2);
							EndAction();
							break;
						}
						case ChosenAction.ThrowGrenade:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowGrenade(targetCell));
							}
							break;
						}
						case ChosenAction.TrapZone:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowTrap(targetCell));
							}
							break;
						}
						case ChosenAction.NuclearBomb:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 6)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowNuclearBomb(targetCell));
							}
							break;
						}
						case ChosenAction.Flashbang:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowFlashGrenade(targetCell));
							}
							break;
						}
						case ChosenAction.SmokeGrenade:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowSmokeGrenade(targetCell));
							}
							break;
						}
						case ChosenAction.FlakGrenade:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowFlakGrenade(targetCell));
							}
							break;
						}
						case ChosenAction.GravitationalPull:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowGravityPull(targetCell));
							}
							break;
						}
						case ChosenAction.MolotovCocktail:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowNapalm(targetCell));
							}
							break;
						}
						case ChosenAction.GrenadeSub:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							chosenCharacter.StartCoroutine(chosenCharacter.SubGrenade(cellGo.cell));
							chosenCharacter.availableActions.Remove(ChosenAction.GrenadeSub);
							break;
						}
						case ChosenAction.ThrowScanner:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 20)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowScanner(targetCell));
							}
							break;
						}
						case ChosenAction.StunGrenade:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowStunGrenade(targetCell));
							}
							break;
						}
						case ChosenAction.CripplingAttack:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							chosenCharacter.StartCoroutine(chosenCharacter.CripplingAttack(targetCell));
							break;
						}
						// Any action without its own case, such as None or Attack, counts as
						// switching selection. The unit on a Character cell is cast to
						// `BattleCharacter`.
						default:
							ClearPickedCharacter();
							PickCharacter((BattleCharacter)cellGo.cell.unit);
							ClearPathPreview();
							break;
						}
					}
					else
					{
						// With nothing selected, a click on a character selects it. The previous
						// selection and any path preview are cleared.
						ClearPickedCharacter();
						PickCharacter((BattleCharacter)cellGo.cell.unit);
						ClearPathPreview();
					}
					break;
				// On an enemy cell, a pending shock strike comes first; otherwise the selected
				// character's action decides.
				case CellContent.Enemy:
					// Shock strike only takes effect on an Enemy cell. It stuns the unit there
					// instead of dealing area damage.
					if (chosenShipAbility == InterfaceManager.ShipAbility.ShockStrike)
					{
						for (int x = 0; x < cells.GetLength(0); x++)
						{
							for (int y = 0; y < cells.GetLength(1); y++)
							{
								if (cells[x, y].content != CellContent.Unwalkable)
								{
									cellsGos[x, y].ActivateFloorEffect(false, 0);
								}
							}
						}
						chosenShipAbility = InterfaceManager.ShipAbility.None;
						interfaceEffects[4].SetActive(false);
						interfaceEffects[0].SetActive(false);
						interfaceEffects[2].SetActive(false);
						for (int k = 8; k < 15; k++)
						{
							interfaceEffects[k].SetActive(false);
						}
						GameObject shockEffect = Instantiate(interfaceEffects[20], cellGo.cell.worldPosition + new Vector3(0f, 0.5f, 0f), Quaternion.Euler(-90f, 0f, 0f));
						shockEffect.SetActive(true);

						// The stun lasts 2 turns by default. Any Shock Cannon system with `addon1`
						// raises it to 4.
						int stunDuration = 2;
						for (int l = 0; l < GameManager.instance.systems.Count; l++)
						{
							if (GameManager.instance.systems[l].type == GameManager.ShipSystemType.ShockCannon)
							{
								if (GameManager.instance.systems[l].addon1)
								{
									stunDuration = 4;
								}
							}
						}
						Effect effect = new Effect
						{
							name = "Stun",
							duration = stunDuration,
							stun = true
						};
						// The stun is added to the clicked cell's unit directly. The cell being
						// Enemy is the only check that a unit exists.
						cellGo.cell.unit.AddEffect(effect);
						shipAbilitiesCharges[InterfaceManager.instance.shipAbilities.IndexOf(InterfaceManager.ShipAbility.ShockStrike)]--;
						InterfaceManager.instance.RefAbsButtons();
						if ((bool)chosenCharacter)
						{
							InterfaceManager.instance.ActivateChosenPanel();
						}
						// The early return skips the custom mod ability forwarding at the end, so
						// a shock strike click never reaches a mod ability.
						return;
					}
					else if ((bool)chosenCharacter)
					{
						// Only a chosen character gets here. The click either fires a targeted
						// ability at the enemy or falls through to a basic attack.
						switch (chosenCharacter.chosenAction)
						{
						// A plain click on an enemy attacks it only if it can be hit and is not
						// invisible, and no mod ability is picked (that one takes the click below).
						case ChosenAction.None:
						case ChosenAction.Attack:
							if (chosenCharacter.customModAbPicked < 0 && chosenCharacter.CanAttack(cellGo.cell, true) && !cellGo.cell.unit.invisible)
							{
								chosenCharacter.ChooseAction(ChosenAction.Attack, cellGo.cell);
							}
							// This runs even when the attack above was chosen. With a melee weapon
							// and a melee preview cell set, the character paths there and attacks
							// the enemy.
							if (chosenCharacter.currentWeapon.animationType == WeaponAnimation.Melee && meleeAttackPreview != null)
							{
								ClearPathPreview();
								// Pathfinding is limited to cells within twice the character's
								// `movementSpeed` of its position. With a speed of 3, only cells
								// within 6 are searched.
								chosenCharacter.MoveWithMeleeAttack(Pathfinding.instance.PathFinding(chosenCharacter.currentCell.x, chosenCharacter.currentCell.y, meleeAttackPreview.x, meleeAttackPreview.y, GetLimitedCells(chosenCharacter.currentCell.x, chosenCharacter.currentCell.y, chosenCharacter.movementSpeed * 2)), cellGo.cell.unit);
								// All melee preview state is reset after the move is issued: the
								// mode flag, both preview cells, the floor highlights and the
								// interface effect at index 15.
								meleeAttackPreviewMode = false;
								for (int x = 0; x < cells.GetLength(0); x++)
								{
									for (int y = 0; y < cells.GetLength(1); y++)
									{
										if (cells[x, y].content != CellContent.Unwalkable)
										{
											cellsGos[x, y].ActivateFloorEffect(false, 0);
										}
									}
								}
								meleeAttackPreview = null;
								meleeCenterPreview = null;
								interfaceEffects[15].SetActive(false);
							}
							break;
						// Against an enemy, the range is measured to the ray-cast cell, but the
						// grenade is thrown at the clicked cell.
						case ChosenAction.ThrowGrenade:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowGrenade(cellGo.cell));
							}
							break;
						}
						case ChosenAction.TrapZone:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowTrap(targetCell));
							}
							break;
						}
						case ChosenAction.Flashbang:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowFlashGrenade(targetCell));
							}
							break;
						}
						case ChosenAction.SmokeGrenade:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowSmokeGrenade(targetCell));
							}
							break;
						}
						case ChosenAction.FlakGrenade:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowFlakGrenade(targetCell));
							}
							break;
						}
						case ChosenAction.GravitationalPull:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowGravityPull(targetCell));
							}
							break;
						}
						case ChosenAction.MolotovCocktail:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowNapalm(targetCell));
							}
							break;
						}
						// Flamethrower and suppressing fire take the clicked cell with no range
						// check, the same as on Walkable cells.
						case ChosenAction.FlamethrowerAttack:
							chosenCharacter.StartCoroutine(chosenCharacter.FlamethrowerAttack(cellGo.cell));
							break;
						case ChosenAction.SupressingFire:
							chosenCharacter.StartCoroutine(chosenCharacter.SupressingFire(cellGo.cell));
							break;
						case ChosenAction.GrenadeSub:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							chosenCharacter.StartCoroutine(chosenCharacter.SubGrenade(cellGo.cell));
							chosenCharacter.availableActions.Remove(ChosenAction.GrenadeSub);
							break;
						}
						case ChosenAction.StunGrenade:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowStunGrenade(targetCell));
							}
							break;
						}
						case ChosenAction.CripplingAttack:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							chosenCharacter.StartCoroutine(chosenCharacter.CripplingAttack(targetCell));
							break;
						}
						case ChosenAction.OneRocket:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							chosenCharacter.StartCoroutine(chosenCharacter.OneTimeRocket(targetCell));
							chosenCharacter.availableActions.Remove(ChosenAction.OneRocket);
							break;
						}
						case ChosenAction.MentalAttack:
							chosenCharacter.StartCoroutine(chosenCharacter.MentalAttack(cellGo.cell));
							break;
						// Drone shocker ignores neutral units and only fires on units whose
						// `isNeutral` is false.
						case ChosenAction.DroneShocker:
							if (!cellGo.cell.unit.isNeutral)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.DroneShocker(cellGo.cell));
							}
							break;
						// Drain energy needs the ray-cast cell to hold an Enemy; otherwise the
						// click does nothing. The enemy path applies a robot check and adds psi
						// pressure, while the neutral path only damages.
						case ChosenAction.DrainEnergy:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							if (targetCell.content != CellContent.Enemy)
							{
								break;
							}
							if (!targetCell.unit.isNeutral)
							{
								EnemyAi enemyAi = (EnemyAi)targetCell.unit;
								if (enemyAi.enemyMindType == EnemyAi.EnemyMindType.Robot)
								{
									// The robot refusal popup text is chosen by
									// `Localization.language`. A language not listed shows no
									// popup, but the click is still consumed by the return below.
									switch (Localization.language)
									{
									case "English":
										InterfaceManager.instance.effectAppliedPopup.Add("Doesn't work on robots!", Color.red);
										break;
									case "Russian":
										InterfaceManager.instance.effectAppliedPopup.Add("Не работает на роботах!", Color.red);
										break;
									case "French":
										InterfaceManager.instance.effectAppliedPopup.Add("ne fonctionne pas sur les robots!", Color.red);
										break;
									case "German":
										InterfaceManager.instance.effectAppliedPopup.Add("funktioniert nicht an Robotern!", Color.red);
										break;
									case "Chinese":
										InterfaceManager.instance.effectAppliedPopup.Add("失败", Color.red);
										break;
									case "Spanish":
										InterfaceManager.instance.effectAppliedPopup.Add("¡No funciona en robots!", Color.red);
										break;
									}
									// Returning here skips the mod ability forwarding. No resource
									// or turns are spent on a refused target.
									return;
								}
								else
								{
									Instantiate(chosenCharacter.effectsGos[27], enemyAi.tr.position, Quaternion.Euler(-90f, 0f, 0f));
									chosenCharacter.currentTurns = 0;
									// Drain restores 60 resource, capped at the maximum. At 70 of
									// 100, the character ends at 100, not 130.
									chosenCharacter.currentResource = Mathf.Min(chosenCharacter.maxResource, chosenCharacter.currentResource + 60);
									enemyAi.Damage(25, chosenCharacter);
									// The target takes 25 damage and 30 psi pressure. The
									// character's turns end, and control returns after 0.7
									// seconds.
									enemyAi.PsiPressure(30);
									interfaceEffects[0].SetActive(false);
									interfaceEffects[6].SetActive(false);
									haveControl = false;
									Invoke("EndAction", 0.7f);
								}
							}
							else
							{
								Instantiate(chosenCharacter.effectsGos[27], targetCell.unit.transform.position, Quaternion.Euler(-90f, 0f, 0f));
								chosenCharacter.currentTurns = 0;
								chosenCharacter.currentResource = Mathf.Min(chosenCharacter.maxResource, chosenCharacter.currentResource + 60);
								targetCell.unit.Damage(25, chosenCharacter);
								interfaceEffects[0].SetActive(false);
								interfaceEffects[6].SetActive(false);
								haveControl = false;
								Invoke("EndAction", 0.7f);
							}
							break;
						}
						// Knockout casts the ray-cast cell's unit to `EnemyAi` without the neutral
						// check drain energy makes, then refuses robots the same way.
						case ChosenAction.Knockout:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							if (targetCell.content != CellContent.Enemy)
							{
								break;
							}
							EnemyAi enemyAi = (EnemyAi)targetCell.unit;
							if (enemyAi.enemyMindType == EnemyAi.EnemyMindType.Robot)
							{
								switch (Localization.language)
								{
								case "English":
									InterfaceManager.instance.effectAppliedPopup.Add("Doesn't work on robots!", Color.red);
									break;
								case "Russian":
									InterfaceManager.instance.effectAppliedPopup.Add("Не работает на роботах!", Color.red);
									break;
								case "French":
									InterfaceManager.instance.effectAppliedPopup.Add("ne fonctionne pas sur les robots!", Color.red);
									break;
								case "German":
									InterfaceManager.instance.effectAppliedPopup.Add("funktioniert nicht an Robotern!", Color.red);
									break;
								case "Chinese":
									InterfaceManager.instance.effectAppliedPopup.Add("失败", Color.red);
									break;
								case "Spanish":
									InterfaceManager.instance.effectAppliedPopup.Add("¡No funciona en robots!", Color.red);
									break;
								}
								return;
							}
							else
							{
								Instantiate(chosenCharacter.effectsGos[28], enemyAi.tr.position, Quaternion.Euler(-90f, 0f, 0f));
								chosenCharacter.currentTurns = 0;
								chosenCharacter.currentResource -= 40;
								// The knockout stun has a duration of 999 and is flagged
								// `removedWithDamage`, so damage ends it, not the countdown. The
								// knockout costs 40 resource and all turns.
								Effect stun = new Effect
								{
									name = "Stun",
									duration = 999,
									stun = true,
									removedWithDamage = true
								};
								enemyAi.AddEffect(stun);
								haveControl = false;
								interfaceEffects[0].SetActive(false);
								interfaceEffects[6].SetActive(false);
								Invoke("EndAction", 0.7f);
							}
							break;
						}
						// Mind control uses the same ray-cast, Enemy and robot checks as knockout.
						// It then sets `mindControlled` on the enemy and costs 40 resource and all
						// turns.
						case ChosenAction.MindControl:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							if (targetCell.content != CellContent.Enemy)
							{
								break;
							}
							EnemyAi enemyAi = (EnemyAi)targetCell.unit;
							if (enemyAi.enemyMindType == EnemyAi.EnemyMindType.Robot)
							{
								switch (Localization.language)
								{
								case "English":
									InterfaceManager.instance.effectAppliedPopup.Add("Doesn't work on robots!", Color.red);
									break;
								case "Russian":
									InterfaceManager.instance.effectAppliedPopup.Add("Не работает на роботах!", Color.red);
									break;
								case "French":
									InterfaceManager.instance.effectAppliedPopup.Add("ne fonctionne pas sur les robots!", Color.red);
									break;
								case "German":
									InterfaceManager.instance.effectAppliedPopup.Add("funktioniert nicht an Robotern!", Color.red);
									break;
								case "Chinese":
									InterfaceManager.instance.effectAppliedPopup.Add("失败", Color.red);
									break;
								case "Spanish":
									InterfaceManager.instance.effectAppliedPopup.Add("¡No funciona en robots!", Color.red);
									break;
								}
								return;
							}
							else
							{
								Instantiate(chosenCharacter.effectsGos[30], enemyAi.tr.position, Quaternion.Euler(-90f, 0f, 0f));
								GameObject controlEffect = Instantiate(chosenCharacter.effectsGos[31], enemyAi.tr.position + new Vector3(0f, 2f, 0f), Quaternion.Euler(-90f, 0f, 0f));
								// The marker is parented to the enemy's transform, so it follows
								// the enemy 2 units above its origin.
								controlEffect.transform.parent = enemyAi.tr;
								chosenCharacter.currentTurns = 0;
								chosenCharacter.currentResource -= 40;
								enemyAi.mindControlled = true;
								haveControl = false;
								Invoke("EndAction", 0.7f);
							}
							break;
						}
						}
					}
					break;
				// On Unwalkable cells only a few actions respond: grenade, substitute grenade,
				// flamethrower, suppressing fire, stun grenade, one-shot rocket and crippling
				// attack. Any other action ignores the click.
				case CellContent.Unwalkable:
					if ((bool)chosenCharacter)
					{
						switch (chosenCharacter.chosenAction)
						{
						case ChosenAction.ThrowGrenade:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								// As on enemy cells, the range is checked against the ray-cast
								// cell, but the grenade is thrown at the clicked cell.
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowGrenade(cellGo.cell));
							}
							break;
						}
						case ChosenAction.GrenadeSub:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							chosenCharacter.StartCoroutine(chosenCharacter.SubGrenade(cellGo.cell));
							chosenCharacter.availableActions.Remove(ChosenAction.GrenadeSub);
							break;
						}
						case ChosenAction.FlamethrowerAttack:
							chosenCharacter.StartCoroutine(chosenCharacter.FlamethrowerAttack(cellGo.cell));
							break;
						case ChosenAction.SupressingFire:
							chosenCharacter.StartCoroutine(chosenCharacter.SupressingFire(cellGo.cell));
							break;
						case ChosenAction.StunGrenade:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							int distance = GetDistance(chosenCharacter.currentCell, targetCell);
							if (distance <= 10)
							{
								chosenCharacter.StartCoroutine(chosenCharacter.ThrowStunGrenade(targetCell));
							}
							break;
						}
						case ChosenAction.OneRocket:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							chosenCharacter.StartCoroutine(chosenCharacter.OneTimeRocket(targetCell));
							chosenCharacter.availableActions.Remove(ChosenAction.OneRocket);
							break;
						}
						case ChosenAction.CripplingAttack:
						{
							Cell targetCell = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
							chosenCharacter.StartCoroutine(chosenCharacter.CripplingAttack(targetCell));
							break;
						}
						}
					}
					break;
				}
				// After the switch, a picked custom mod ability also receives the clicked cell.
				// This applies whatever the cell content and whatever ran above, but it is skipped
				// by the early returns and by every ship-ability branch.
				if (chosenCharacter != null && chosenCharacter.customModAbPicked >= 0)
				{
					chosenCharacter.customModAbilities[chosenCharacter.customModAbPicked].ClickCell(cellGo.cell);
				}
			}
		}
	}
}
