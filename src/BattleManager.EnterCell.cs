/*
 * Refreshes the battle grid's hover previews each time the pointer enters a cell, then updates the
 * hover info panel and the cursor. The method first drops any melee preview left by the previous
 * hover. A chosen ship ability draws its own area and returns early. Otherwise, if a character
 * with turns left is selected, the preview depends on its chosen action: a path with cover
 * shields, a thrown arc drawn on a LineRenderer with a blast area, a cone, a trap ring or a single
 * target cell. The info panel is then set from what occupies the cell. Most branches clear every
 * walkable floor effect before painting, so highlights from the last hover do not stay, and the
 * interfaceEffects slots act as markers shared with other code.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BattleManager : MonoBehaviour
{
	/// <summary>
	/// Called with the cell the pointer has just entered. State written here for later calls and
	/// other code: hoveredCellGo, meleeAttackPreviewMode, meleeCenterPreview and maxDistGrenade.
	/// </summary>
	public void EnterCell(CellGo cellGo)
	{
		// Returning here leaves every preview from the previous hover in place and does not update
		// hoveredCellGo.
		if (!haveControl || InterfaceManager.instance.inButton)
		{
			return;
		}
		// Recorded before any branch, so the ship-ability path also stores the hovered cell.
		hoveredCellGo = cellGo;
		// The melee preview mode is armed by an earlier hover over an enemy (see the Enemy case
		// below). Its floor highlights, preview data and interfaceEffects[15] are torn down before
		// anything new is drawn.
		if (meleeAttackPreviewMode)
		{
			for (int x = 0; x < cells.GetLength(0); x++)
			{
				for (int y = 0; y < cells.GetLength(1); y++)
				{
					if (cells[x, y].content != CellContent.Unwalkable)
					{
						cellsGos[x, y].ActivateFloorEffect(false);
					}
				}
			}
			meleeAttackPreview = null;
			interfaceEffects[15].SetActive(false);
		}
		// Reset on every entry, so the mode stays on only if this cell arms it again further down.
		meleeAttackPreviewMode = false;
		// Ship abilities take precedence over character actions. This branch returns, so path
		// previews, the info panel update and the final cursor rule are all skipped.
		if (chosenShipAbility != InterfaceManager.ShipAbility.None)
		{
			switch (chosenShipAbility)
			{
			case InterfaceManager.ShipAbility.OrbitalStrike:
			{
				// The radius starts at 1 and becomes 2 if any ship system is a PhotonCannon with
				// addon1. The loop does not stop at the first match, but every match sets the same
				// value.
				float radius = 1f;
				for (int i = 0; i < GameManager.instance.systems.Count; i++)
				{
					if (GameManager.instance.systems[i].type != GameManager.ShipSystemType.PhotonCannon || !GameManager.instance.systems[i].addon1)
					{
						continue;
					}
					radius = 2f;
				}
				// Clears the previous area first. Unwalkable cells are skipped both when clearing
				// and when painting.
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (cells[x, y].content != CellContent.Unwalkable)
						{
							cellsGos[x, y].ActivateFloorEffect(false);
						}
					}
				}
				// Moves the area marker to the centre of the hovered cell.
				interfaceEffects[6].transform.position = cellGo.cell.worldPosition;
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						// GetDistance yields an int (it is stored in an int further down), which
						// is compared here with the float radius. With radius 2, cells two steps
						// from the centre light up and cells three steps away do not.
						if (GetDistance(cells[x, y], cellGo.cell) <= radius && cells[x, y].content != CellContent.Unwalkable)
						{
							cellsGos[x, y].ActivateFloorEffect(true, 1);
						}
					}
				}
				break;
			}
			// Same pattern as the orbital strike, but the radius is fixed at 1 whatever ship
			// systems are installed.
			case InterfaceManager.ShipAbility.AidStation:
			{
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (cells[x, y].content != CellContent.Unwalkable)
						{
							cellsGos[x, y].ActivateFloorEffect(false);
						}
					}
				}
				interfaceEffects[6].transform.position = cellGo.cell.worldPosition;
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (GetDistance(cells[x, y], cellGo.cell) <= 1f && cells[x, y].content != CellContent.Unwalkable)
						{
							cellsGos[x, y].ActivateFloorEffect(true, 1);
						}
					}
				}
				break;
			}
			// Lights only the hovered cell and moves no marker.
			case InterfaceManager.ShipAbility.Turret:
			{
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (cells[x, y].content != CellContent.Unwalkable)
						{
							cellsGos[x, y].ActivateFloorEffect(false);
						}
					}
				}
				if (cellGo.cell.content != CellContent.Unwalkable)
				{
					cellGo.ActivateFloorEffect(true, 1);
				}
				break;
			}
			// Both abilities light only the hovered cell, and they use marker interfaceEffects[2]
			// instead of [6].
			case InterfaceManager.ShipAbility.ShockStrike:
			case InterfaceManager.ShipAbility.RemoteDefibrilator:
			{
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (cells[x, y].content != CellContent.Unwalkable)
						{
							cellsGos[x, y].ActivateFloorEffect(false);
						}
					}
				}
				interfaceEffects[2].transform.position = cellGo.cell.worldPosition;
				if (cellGo.cell.content != CellContent.Unwalkable)
				{
					cellGo.ActivateFloorEffect(true, 1);
				}
				break;
			}
			// Same footprint as AidStation: the marker goes to the hovered cell and a radius-1
			// area is lit.
			case InterfaceManager.ShipAbility.EnergyShield:
			{
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (cells[x, y].content != CellContent.Unwalkable)
						{
							cellsGos[x, y].ActivateFloorEffect(false);
						}
					}
				}
				interfaceEffects[6].transform.position = cellGo.cell.worldPosition;
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (GetDistance(cells[x, y], cellGo.cell) <= 1f && cells[x, y].content != CellContent.Unwalkable)
						{
							cellsGos[x, y].ActivateFloorEffect(true, 1);
						}
					}
				}
				break;
			}
			}
			// The cursor is moved here because the return skips the cursor update at the end.
			cursor.transform.position = cellGo.cell.worldPosition;
			return;
		}
		// Cleared on every non-ship path, not only when melee mode was active. The enemy defense
		// highlight is also reset before the cover preview can draw it again.
		meleeAttackPreview = null;
		ClearEnemyDefenses();
		// The bool cast uses Unity's object truth test, so a destroyed character counts as no
		// character. A character with zero turns gets no action preview, but the info panel below
		// still updates.
		if ((bool)chosenCharacter && chosenCharacter.currentTurns > 0)
		{
			// Transparent covers start hidden. Only a walkable cell with no cover on any side
			// turns them back on.
			DeactivateTransparentCovers();
			switch (chosenCharacter.chosenAction)
			{
			case ChosenAction.None:
			{
				// The old path is removed and a new one is drawn to the hovered cell.
				ClearPathPreview();
				PathPreview(cellGo.cell);
				switch (cellGo.cell.content)
				{
				case CellContent.Walkable:
				{
					// The cover array is read at indices 0 to 3, the same order as lowShoelds and
					// highShields. Each side shows at most one shield, small or big, matching its
					// Cover value.
					Cover[] coversForTheCell = GetCoversForTheCell(cellGo.cell);
					bool noCover = true;
					for (int i = 0; i < 4; i++)
					{
						lowShoelds[i].SetActive(coversForTheCell[i] == Cover.Small);
						highShields[i].SetActive(coversForTheCell[i] == Cover.Big);
						if (coversForTheCell[i] != Cover.None)
						{
							noCover = false;
						}
					}
					// Enemy defenses are highlighted as they would be seen from this cell.
					HighlightEnemyDefenses(cellGo.cell);
					// Transparent covers appear only when none of the four sides offers cover.
					if (noCover)
					{
						ActivateTransparentCovers(cellGo.cell);
					}
					else
					{
						DeactivateTransparentCovers();
					}
					break;
				}
				// Occupied or blocked cells hide every shield and transparent cover.
				case CellContent.Character:
				{
					for (int i = 0; i < 4; i++)
					{
						lowShoelds[i].SetActive(false);
						highShields[i].SetActive(false);
					}
					DeactivateTransparentCovers();
					break;
				}
				case CellContent.Unwalkable:
				{
					for (int i = 0; i < 4; i++)
					{
						lowShoelds[i].SetActive(false);
						highShields[i].SetActive(false);
					}
					DeactivateTransparentCovers();
					break;
				}
				case CellContent.Enemy:
				{
					for (int i = 0; i < 4; i++)
					{
						lowShoelds[i].SetActive(false);
						highShields[i].SetActive(false);
					}
					DeactivateTransparentCovers();
					// Melee range is movementSpeed * currentTurns + 1, with a strict comparison.
					// Example: speed 4 and 2 turns give a limit of 9, so an enemy at distance 8
					// arms the preview and one at distance 9 does not. The armed mode is torn down
					// at the start of the next call.
					if (chosenCharacter.currentWeapon.animationType == WeaponAnimation.Melee && GetDistance(cellGo.cell, chosenCharacter.currentCell) < (float)(chosenCharacter.movementSpeed * chosenCharacter.currentTurns + 1))
					{
						meleeAttackPreviewMode = true;
						meleeCenterPreview = cellGo.cell;
					}
					break;
				}
				}
				break;
			}
			// Standard thrown-object preview: range 10 and blast radius 1.
			case ChosenAction.StunGrenade:
			case ChosenAction.MolotovCocktail:
			case ChosenAction.ThrowGrenade:
			{
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (cells[x, y].content != CellContent.Unwalkable)
						{
							cellsGos[x, y].ActivateFloorEffect(false);
						}
					}
				}
				// The target is the raycast result from the character's cover shooting cell toward
				// the hovered cell, so it can stop short of where the pointer is. The range is
				// measured from the character's own cell.
				Cell target = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
				int distance = GetDistance(chosenCharacter.currentCell, target);
				// Out of range, the floor is left cleared, but the arc, the marker and
				// maxDistGrenade keep their last values.
				if (distance <= 10)
				{
					maxDistGrenade = target;
					interfaceEffects[6].transform.position = target.worldPosition;
					LineRenderer line = interfaceEffects[5].GetComponent<LineRenderer>();
					// Beyond 2 cells the arc gets distance * 2 points. Example: distance 5 gives
					// 10 points, with ends at indices 0 and 9 and 8 lifted points between them. At
					// distance 2 or less it is a straight two-point line and the loop below runs
					// zero times.
					if (distance > 2)
					{
						line.positionCount = distance * 2;
						line.SetPosition(0, chosenCharacter.currentCell.worldPosition + new Vector3(0f, 1.3f, 0f));
						line.SetPosition(line.positionCount - 1, target.worldPosition);
					}
					else
					{
						line.positionCount = 2;
						line.SetPosition(0, chosenCharacter.currentCell.worldPosition + new Vector3(0f, 1.3f, 0f));
						line.SetPosition(1, target.worldPosition);
					}
					for (int i = 1; i < line.positionCount - 1; i++)
					{
						// Each inner point lies i world units from the character along the throw
						// direction, so point spacing does not depend on distance. Height is
						// |sin(i / distance * 2)| * 2 + 1.3. Example: distance 5 and i = 1 give
						// about 2.08. The start point sits 1.3 above the floor and the end point
						// is at the target's floor level.
						Vector3 point = (target.worldPosition - chosenCharacter.currentCell.worldPosition).normalized * 1f * i + chosenCharacter.currentCell.worldPosition;
						float height = Mathf.Abs(Mathf.Sin((float)i / (float)distance * 2f)) * 2f + 1.3f;
						line.SetPosition(i, point + new Vector3(0f, height, 0f));
					}
					for (int x = 0; x < cells.GetLength(0); x++)
					{
						for (int y = 0; y < cells.GetLength(1); y++)
						{
							// Blast area of radius 1 around the raycast target, not around the
							// hovered cell.
							if (GetDistance(cells[x, y], target) <= 1f && cells[x, y].content != CellContent.Unwalkable)
							{
								cellsGos[x, y].ActivateFloorEffect(true, 1);
							}
						}
					}
				}
				break;
			}
			// Same arc and range 10 as the grenade group, with a wider blast radius of 2.
			case ChosenAction.Flashbang:
			case ChosenAction.SmokeGrenade:
			case ChosenAction.FlakGrenade:
			case ChosenAction.GravitationalPull:
			{
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (cells[x, y].content != CellContent.Unwalkable)
						{
							cellsGos[x, y].ActivateFloorEffect(false);
						}
					}
				}
				Cell target = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
				int distance = GetDistance(chosenCharacter.currentCell, target);
				if (distance <= 10)
				{
					maxDistGrenade = target;
					interfaceEffects[6].transform.position = target.worldPosition;
					LineRenderer line = interfaceEffects[5].GetComponent<LineRenderer>();
					if (distance > 2)
					{
						line.positionCount = distance * 2;
						line.SetPosition(0, chosenCharacter.currentCell.worldPosition + new Vector3(0f, 1.3f, 0f));
						line.SetPosition(line.positionCount - 1, target.worldPosition);
					}
					else
					{
						line.positionCount = 2;
						line.SetPosition(0, chosenCharacter.currentCell.worldPosition + new Vector3(0f, 1.3f, 0f));
						line.SetPosition(1, target.worldPosition);
					}
					for (int i = 1; i < line.positionCount - 1; i++)
					{
						Vector3 point = (target.worldPosition - chosenCharacter.currentCell.worldPosition).normalized * 1f * i + chosenCharacter.currentCell.worldPosition;
						float height = Mathf.Abs(Mathf.Sin((float)i / (float)distance * 2f)) * 2f + 1.3f;
						line.SetPosition(i, point + new Vector3(0f, height, 0f));
					}
					for (int x = 0; x < cells.GetLength(0); x++)
					{
						for (int y = 0; y < cells.GetLength(1); y++)
						{
							if (GetDistance(cells[x, y], target) <= 2f && cells[x, y].content != CellContent.Unwalkable)
							{
								cellsGos[x, y].ActivateFloorEffect(true, 1);
							}
						}
					}
				}
				break;
			}
			// Shorter range of 6, with blast radius 2.
			case ChosenAction.NuclearBomb:
			{
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (cells[x, y].content != CellContent.Unwalkable)
						{
							cellsGos[x, y].ActivateFloorEffect(false);
						}
					}
				}
				Cell target = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
				int distance = GetDistance(chosenCharacter.currentCell, target);
				if (distance <= 6)
				{
					maxDistGrenade = target;
					interfaceEffects[6].transform.position = target.worldPosition;
					LineRenderer line = interfaceEffects[5].GetComponent<LineRenderer>();
					if (distance > 2)
					{
						line.positionCount = distance * 2;
						line.SetPosition(0, chosenCharacter.currentCell.worldPosition + new Vector3(0f, 1.3f, 0f));
						line.SetPosition(line.positionCount - 1, target.worldPosition);
					}
					else
					{
						line.positionCount = 2;
						line.SetPosition(0, chosenCharacter.currentCell.worldPosition + new Vector3(0f, 1.3f, 0f));
						line.SetPosition(1, target.worldPosition);
					}
					for (int i = 1; i < line.positionCount - 1; i++)
					{
						Vector3 point = (target.worldPosition - chosenCharacter.currentCell.worldPosition).normalized * 1f * i + chosenCharacter.currentCell.worldPosition;
						float height = Mathf.Abs(Mathf.Sin((float)i / (float)distance * 2f)) * 2f + 1.3f;
						line.SetPosition(i, point + new Vector3(0f, height, 0f));
					}
					for (int x = 0; x < cells.GetLength(0); x++)
					{
						for (int y = 0; y < cells.GetLength(1); y++)
						{
							if (GetDistance(cells[x, y], target) <= 2f && cells[x, y].content != CellContent.Unwalkable)
							{
								cellsGos[x, y].ActivateFloorEffect(true, 1);
							}
						}
					}
				}
				break;
			}
			// Uses the same arc and range 10, but lights a hollow ring instead of a filled area.
			case ChosenAction.TrapZone:
			{
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (cells[x, y].content != CellContent.Unwalkable)
						{
							cellsGos[x, y].ActivateFloorEffect(false);
						}
					}
				}
				Cell target = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
				int distance = GetDistance(chosenCharacter.currentCell, target);
				if (distance <= 10)
				{
					maxDistGrenade = target;
					interfaceEffects[6].transform.position = target.worldPosition;
					LineRenderer line = interfaceEffects[5].GetComponent<LineRenderer>();
					if (distance > 2)
					{
						line.positionCount = distance * 2;
						line.SetPosition(0, chosenCharacter.currentCell.worldPosition + new Vector3(0f, 1.3f, 0f));
						line.SetPosition(line.positionCount - 1, target.worldPosition);
					}
					else
					{
						line.positionCount = 2;
						line.SetPosition(0, chosenCharacter.currentCell.worldPosition + new Vector3(0f, 1.3f, 0f));
						line.SetPosition(1, target.worldPosition);
					}
					for (int i = 1; i < line.positionCount - 1; i++)
					{
						Vector3 point = (target.worldPosition - chosenCharacter.currentCell.worldPosition).normalized * 1f * i + chosenCharacter.currentCell.worldPosition;
						float height = Mathf.Abs(Mathf.Sin((float)i / (float)distance * 2f)) * 2f + 1.3f;
						line.SetPosition(i, point + new Vector3(0f, height, 0f));
					}
					// For each offset from -2 to 2 the loop checks four cells: one in column x +
					// 2, one in column x - 2, one in row y + 2 and one in row y - 2. Each must be
					// inside the grid and strictly Walkable, so cells holding characters or
					// enemies are left out. Corner cells such as (x + 2, y + 2) are added from two
					// sides, so the list can hold up to 20 entries for 16 distinct cells. Those
					// cells are simply activated twice.
					List<Cell> trapCells = new List<Cell>();
					for (int offset = -2; offset < 3; offset++)
					{
						if (target.x + 2 < instance.cells.GetLength(0) && target.y + offset >= 0 && target.y + offset < instance.cells.GetLength(1) && instance.cells[target.x + 2, target.y + offset].content == CellContent.Walkable)
						{
							trapCells.Add(instance.cells[target.x + 2, target.y + offset]);
						}
						if (target.x - 2 >= 0 && target.y + offset >= 0 && target.y + offset < instance.cells.GetLength(1) && instance.cells[target.x - 2, target.y + offset].content == CellContent.Walkable)
						{
							trapCells.Add(instance.cells[target.x - 2, target.y + offset]);
						}
						if (target.y + 2 < instance.cells.GetLength(1) && target.x + offset >= 0 && target.x + offset < instance.cells.GetLength(0) && instance.cells[target.x + offset, target.y + 2].content == CellContent.Walkable)
						{
							trapCells.Add(instance.cells[target.x + offset, target.y + 2]);
						}
						if (target.y - 2 >= 0 && target.x + offset >= 0 && target.x + offset < instance.cells.GetLength(0) && instance.cells[target.x + offset, target.y - 2].content == CellContent.Walkable)
						{
							trapCells.Add(instance.cells[target.x + offset, target.y - 2]);
						}
					}
					for (int i = 0; i < trapCells.Count; i++)
					{
						cellsGos[trapCells[i].x, trapCells[i].y].ActivateFloorEffect(true, 1);
					}
				}
				break;
			}
			// The cone starts at the character and aims at the hovered cell, with no raycast. A
			// cell is lit if it is within 24 world units and within 25 degrees of the aim
			// direction.
			case ChosenAction.FlamethrowerAttack:
			{
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (cells[x, y].content != CellContent.Unwalkable)
						{
							cellsGos[x, y].ActivateFloorEffect(false);
						}
					}
				}
				Vector3 direction = cellGo.cell.worldPosition - chosenCharacter.currentCell.worldPosition;
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (cells[x, y].content != CellContent.Unwalkable && Vector3.Distance(cells[x, y].worldPosition, chosenCharacter.currentCell.worldPosition) <= 24f && Vector3.Angle(cells[x, y].worldPosition - chosenCharacter.currentCell.worldPosition, direction) <= 25f)
						{
							cellsGos[x, y].ActivateFloorEffect(true, 1);
						}
					}
				}
				break;
			}
			// A longer, narrower cone than the flamethrower: 30 world units and 15 degrees.
			case ChosenAction.SupressingFire:
			{
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (cells[x, y].content != CellContent.Unwalkable)
						{
							cellsGos[x, y].ActivateFloorEffect(false);
						}
					}
				}
				Vector3 direction = cellGo.cell.worldPosition - chosenCharacter.currentCell.worldPosition;
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (cells[x, y].content != CellContent.Unwalkable && Vector3.Distance(cells[x, y].worldPosition, chosenCharacter.currentCell.worldPosition) <= 30f && Vector3.Angle(cells[x, y].worldPosition - chosenCharacter.currentCell.worldPosition, direction) <= 15f)
						{
							cellsGos[x, y].ActivateFloorEffect(true, 1);
						}
					}
				}
				break;
			}
			// Draws only the arc, with range 20. Floor effects are not cleared or painted.
			case ChosenAction.ThrowScanner:
			{
				Cell target = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
				int distance = GetDistance(chosenCharacter.currentCell, target);
				if (distance <= 20)
				{
					maxDistGrenade = target;
					interfaceEffects[6].transform.position = target.worldPosition;
					LineRenderer line = interfaceEffects[5].GetComponent<LineRenderer>();
					if (distance > 2)
					{
						line.positionCount = distance * 2;
						line.SetPosition(0, chosenCharacter.currentCell.worldPosition + new Vector3(0f, 1.3f, 0f));
						line.SetPosition(line.positionCount - 1, target.worldPosition);
					}
					else
					{
						line.positionCount = 2;
						line.SetPosition(0, chosenCharacter.currentCell.worldPosition + new Vector3(0f, 1.3f, 0f));
						line.SetPosition(1, target.worldPosition);
					}
					for (int i = 1; i < line.positionCount - 1; i++)
					{
						Vector3 point = (target.worldPosition - chosenCharacter.currentCell.worldPosition).normalized * 1f * i + chosenCharacter.currentCell.worldPosition;
						float height = Mathf.Abs(Mathf.Sin((float)i / (float)distance * 2f)) * 2f + 1.3f;
						line.SetPosition(i, point + new Vector3(0f, height, 0f));
					}
				}
				break;
			}
			// No range limit and no arc. Only the marker moves, and a radius-2 area around the
			// raycast target is lit.
			case ChosenAction.CripplingAttack:
			{
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (cells[x, y].content != CellContent.Unwalkable)
						{
							cellsGos[x, y].ActivateFloorEffect(false);
						}
					}
				}
				Cell target = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
				interfaceEffects[6].transform.position = target.worldPosition;
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (GetDistance(cells[x, y], target) <= 2f && cells[x, y].content != CellContent.Unwalkable)
						{
							cellsGos[x, y].ActivateFloorEffect(true, 1);
						}
					}
				}
				break;
			}
			// Arc with range 10. The highlight goes on the hovered cell, not the raycast target,
			// and only if that cell is Walkable.
			case ChosenAction.MobileCover:
			{
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (cells[x, y].content != CellContent.Unwalkable)
						{
							cellsGos[x, y].ActivateFloorEffect(false);
						}
					}
				}
				Cell target = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
				int distance = GetDistance(chosenCharacter.currentCell, target);
				if (distance <= 10)
				{
					maxDistGrenade = target;
					interfaceEffects[6].transform.position = target.worldPosition;
					LineRenderer line = interfaceEffects[5].GetComponent<LineRenderer>();
					if (distance > 2)
					{
						line.positionCount = distance * 2;
						line.SetPosition(0, chosenCharacter.currentCell.worldPosition + new Vector3(0f, 1.3f, 0f));
						line.SetPosition(line.positionCount - 1, target.worldPosition);
					}
					else
					{
						line.positionCount = 2;
						line.SetPosition(0, chosenCharacter.currentCell.worldPosition + new Vector3(0f, 1.3f, 0f));
						line.SetPosition(1, target.worldPosition);
					}
					for (int i = 1; i < line.positionCount - 1; i++)
					{
						Vector3 point = (target.worldPosition - chosenCharacter.currentCell.worldPosition).normalized * 1f * i + chosenCharacter.currentCell.worldPosition;
						float height = Mathf.Abs(Mathf.Sin((float)i / (float)distance * 2f)) * 2f + 1.3f;
						line.SetPosition(i, point + new Vector3(0f, height, 0f));
					}
					if (cellGo.cell.content == CellContent.Walkable)
					{
						cellGo.ActivateFloorEffect(true, 1);
					}
				}
				break;
			}
			// Only the marker moves, and floor effects are left untouched.
			case ChosenAction.ProtectiveField:
				interfaceEffects[6].transform.position = cellGo.cell.worldPosition;
				break;
			// A straight two-point line with no range limit, plus a radius-2 area around the
			// target.
			case ChosenAction.GrenadeSub:
			case ChosenAction.OneRocket:
			{
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (cells[x, y].content != CellContent.Unwalkable)
						{
							cellsGos[x, y].ActivateFloorEffect(false);
						}
					}
				}
				Cell target = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
				interfaceEffects[6].transform.position = target.worldPosition;
				LineRenderer line = interfaceEffects[5].GetComponent<LineRenderer>();
				line.positionCount = 2;
				line.SetPosition(0, chosenCharacter.currentCell.worldPosition + new Vector3(0f, 1.3f, 0f));
				line.SetPosition(1, target.worldPosition);
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (GetDistance(cells[x, y], target) <= 2f && cells[x, y].content != CellContent.Unwalkable)
						{
							cellsGos[x, y].ActivateFloorEffect(true, 1);
						}
					}
				}
				break;
			}
			// A straight two-point line and the marker only, with no floor clearing or area.
			case ChosenAction.RocketShot:
			case ChosenAction.PsiStorm:
			{
				Cell target = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
				interfaceEffects[6].transform.position = target.worldPosition;
				LineRenderer line = interfaceEffects[5].GetComponent<LineRenderer>();
				line.positionCount = 2;
				line.SetPosition(0, chosenCharacter.currentCell.worldPosition + new Vector3(0f, 1.3f, 0f));
				line.SetPosition(1, target.worldPosition);
				break;
			}
			// A single-target group: both markers go to the raycast target, which is lit if it is
			// not Unwalkable.
			case ChosenAction.MentalAttack:
			case ChosenAction.DrainEnergy:
			case ChosenAction.Knockout:
			case ChosenAction.MindControl:
			case ChosenAction.DroneShocker:
			case ChosenAction.Teleportation:
			{
				for (int x = 0; x < cells.GetLength(0); x++)
				{
					for (int y = 0; y < cells.GetLength(1); y++)
					{
						if (cells[x, y].content != CellContent.Unwalkable)
						{
							cellsGos[x, y].ActivateFloorEffect(false);
						}
					}
				}
				Cell target = GetRayCast(GetCoverShootingCell(chosenCharacter.currentCell, cellGo.cell), cellGo.cell);
				interfaceEffects[6].transform.position = target.worldPosition;
				interfaceEffects[2].transform.position = target.worldPosition;
				if (target.content != CellContent.Unwalkable)
				{
					cellsGos[target.x, target.y].ActivateFloorEffect(true, 1);
				}
				break;
			}
			}
			// A negative customModAbPicked means no custom ability is picked. The picked ability
			// gets the cell after the built-in preview has been drawn.
			if (chosenCharacter != null && chosenCharacter.customModAbPicked >= 0)
			{
				chosenCharacter.customModAbilities[chosenCharacter.customModAbPicked].EnterCell(cellGo.cell);
			}
		}
		// Runs for every selection state, including when no character is chosen.
		switch (cellGo.cell.content)
		{
		case CellContent.Unwalkable:
			// While the chosen character is in Attack mode, the panel and enemy selection effects
			// stay as they are, keeping the attack target shown.
			if (InterfaceManager.instance.enemyInfoPanel.activeSelf && (!chosenCharacter || chosenCharacter.chosenAction != ChosenAction.Attack))
			{
				InterfaceManager.instance.enemyInfoPanel.SetActive(false);
				for (int i = 0; i < stageEnemies.Count; i++)
				{
					stageEnemies[i].selectionEffect.SetActive(false);
				}
			}
			// The first level object within 0.5 world units of the cell's centre fills the panel,
			// and the break stops the search. In a language not listed, the name and description
			// keep their previous text.
			for (int i = 0; i < levelObjects.Count; i++)
			{
				if (levelObjects[i] != null && Vector3.Distance(cellGo.cell.worldPosition, levelObjects[i].transform.position) < 0.5f)
				{
					InterfaceManager.instance.enemyInfoPanel.SetActive(true);
					switch (Localization.language)
					{
					case "English":
					case "Spanish":
						InterfaceManager.instance.enemyNameLabel.text = levelObjects[i].objectName;
						InterfaceManager.instance.enemyDescriptionPanel.text = levelObjects[i].objectDescription;
						break;
					case "Russian":
						InterfaceManager.instance.enemyNameLabel.text = levelObjects[i].nameRus;
						InterfaceManager.instance.enemyDescriptionPanel.text = levelObjects[i].descriptionRus;
						break;
					case "Chinese":
						InterfaceManager.instance.enemyNameLabel.text = levelObjects[i].nameCN;
						InterfaceManager.instance.enemyDescriptionPanel.text = levelObjects[i].descrCN;
						break;
					case "French":
						InterfaceManager.instance.enemyNameLabel.text = levelObjects[i].objectNameFr;
						InterfaceManager.instance.enemyDescriptionPanel.text = levelObjects[i].descriptionFr;
						break;
					case "German":
						InterfaceManager.instance.enemyNameLabel.text = levelObjects[i].objectNameGer;
						InterfaceManager.instance.enemyDescriptionPanel.text = levelObjects[i].descriptionGer;
						break;
					}
					// Objects are shown in yellow with an empty health label and an empty bar,
					// unlike enemy entries.
					InterfaceManager.instance.enemyNameLabel.color = Color.yellow;
					InterfaceManager.instance.enemyDescriptionPanel.color = Color.yellow;
					InterfaceManager.instance.enemyHealthLabel.text = string.Empty;
					InterfaceManager.instance.enemyHealthBar.value = 0f;
					break;
				}
			}
			break;
		case CellContent.Enemy:
			// Details appear only for a living, visible, non-neutral enemy. During Attack the
			// panel text is kept, but the selection effect still turns on.
			if (!cellGo.cell.unit.isDead && !cellGo.cell.unit.invisible && !cellGo.cell.unit.isNeutral)
			{
				if (!chosenCharacter || chosenCharacter.chosenAction != ChosenAction.Attack)
				{
					InterfaceManager.instance.ShowEnemyInfo((EnemyAi)cellGo.cell.unit);
				}
				cellGo.cell.unit.selectionEffect.SetActive(true);
			}
			// Turns off the selection effect on every other stage enemy, leaving only the hovered
			// one marked.
			if (!cellGo.cell.unit.isNeutral)
			{
				for (int i = 0; i < stageEnemies.Count; i++)
				{
					if (stageEnemies[i] != (EnemyAi)cellGo.cell.unit)
					{
						stageEnemies[i].selectionEffect.SetActive(false);
					}
				}
			}
			// Checked for any enemy cell. A neutral target within 0.5 world units overwrites
			// whatever the panel shows, using the same yellow, healthless layout as level objects.
			for (int i = 0; i < neutralTargets.Count; i++)
			{
				if (neutralTargets[i] != null && Vector3.Distance(cellGo.cell.worldPosition, neutralTargets[i].transform.position) < 0.5f)
				{
					InterfaceManager.instance.enemyInfoPanel.SetActive(true);
					switch (Localization.language)
					{
					case "English":
					case "Spanish":
						InterfaceManager.instance.enemyNameLabel.text = neutralTargets[i].objectName;
						InterfaceManager.instance.enemyDescriptionPanel.text = neutralTargets[i].objectDescription;
						break;
					case "Russian":
						InterfaceManager.instance.enemyNameLabel.text = neutralTargets[i].nameRus;
						InterfaceManager.instance.enemyDescriptionPanel.text = neutralTargets[i].descriptionRus;
						break;
					case "Chinese":
						InterfaceManager.instance.enemyNameLabel.text = neutralTargets[i].nameChinese;
						InterfaceManager.instance.enemyDescriptionPanel.text = neutralTargets[i].descriptionChinese;
						break;
					case "French":
						InterfaceManager.instance.enemyNameLabel.text = neutralTargets[i].objectNameFr;
						InterfaceManager.instance.enemyDescriptionPanel.text = neutralTargets[i].descriptionFr;
						break;
					case "German":
						InterfaceManager.instance.enemyNameLabel.text = neutralTargets[i].objectNameGer;
						InterfaceManager.instance.enemyDescriptionPanel.text = neutralTargets[i].descriptionGer;
						break;
					}
					InterfaceManager.instance.enemyNameLabel.color = Color.yellow;
					InterfaceManager.instance.enemyDescriptionPanel.color = Color.yellow;
					InterfaceManager.instance.enemyHealthLabel.text = string.Empty;
					InterfaceManager.instance.enemyHealthBar.value = 0f;
					break;
				}
			}
			break;
		case CellContent.Walkable:
			// Unless attacking, moving onto an empty or friendly cell hides the panel and every
			// enemy selection effect.
			if (!chosenCharacter || chosenCharacter.chosenAction != ChosenAction.Attack)
			{
				if (InterfaceManager.instance.enemyInfoPanel.activeSelf)
				{
					InterfaceManager.instance.enemyInfoPanel.SetActive(false);
					for (int i = 0; i < stageEnemies.Count; i++)
					{
						stageEnemies[i].selectionEffect.SetActive(false);
					}
				}
			}
			break;
		case CellContent.Character:
			if (!chosenCharacter || chosenCharacter.chosenAction != ChosenAction.Attack)
			{
				if (InterfaceManager.instance.enemyInfoPanel.activeSelf)
				{
					InterfaceManager.instance.enemyInfoPanel.SetActive(false);
					for (int i = 0; i < stageEnemies.Count; i++)
					{
						stageEnemies[i].selectionEffect.SetActive(false);
					}
				}
			}
			break;
		}
		// During Attack the cursor stays where it is. Otherwise it follows the hovered cell.
		if (!chosenCharacter || chosenCharacter.chosenAction != ChosenAction.Attack)
		{
			cursor.transform.position = cellGo.cell.worldPosition;
		}
	}
}
