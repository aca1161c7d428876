/*
 * Toggles a laser hazard on the battle grid. The first Use shows the effect and registers an area
 * effect over the cells under the marker transforms. The next Use hides the effect and removes
 * that area effect, stripping its effect from every unit inside it. Per-turn damage is scaled by
 * difficulty in Awake. The area is filled in after the effect is added, so this code needs
 * AddAreaEffect to append the new entry at the end of areaEffects.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivatableLaser : TimedDungeonObject {
    public bool isOpened = false;
    public bool activated = false;
    public Transform[] cellsCoords;
    public GameObject effect;
    
    public override void RefreshTimer () {
        if (!isOpened)  
            base.RefreshTimer();
    }
    
    
    /// <summary>
    /// This is a per-laser template with duration 999. Its damageOnTurn of 1 is replaced in Awake
    /// before any Use.
    /// </summary>
    BattleManager.AreaEffect aeffect = new BattleManager.AreaEffect {
        duration = 999, 
        effect = new Effect() {name = "Laser Damage", duration = 999, damageOnTurn = 1}, 
        forceStop = true
    };
    
    public void Awake() {
        // Difficulty 1.5 gives 15 damage per turn; the cast truncates, so difficulty 0.25 gives 2.
        aeffect.effect.damageOnTurn = (int)(GameManager.instance.currentDifficulty * 10f);
    }
    
    public override void Use() {
        isOpened = true;
        
        if (!activated) {
            effect.SetActive(true);
            
            // The area effect is placed at the laser's own cell; its cell list is filled in below.
            BattleManager.instance.AddAreaEffect(aeffect, BattleManager.instance.GetCell(transform.position), -1);
            
            List<Cell> laserCells = new List<Cell>();
            
            // Each marker contributes at most one cell within 0.3 units, found the same way as the
            // bridge cells.
            for (int i = 0; i < cellsCoords.Length; i++) {
                Vector3 pos = cellsCoords[i].position;
                
                for (int x = 0; x < BattleManager.instance.cells.GetLength(0); x++) {
                    bool sucsess = false;
                    for (int y = 0; y < BattleManager.instance.cells.GetLength(1); y++) {
                        if (Vector3.Distance(BattleManager.instance.cells[x, y].worldPosition, pos) < 0.3f) {
                            laserCells.Add(BattleManager.instance.cells[x, y]);
                            sucsess = true;
                            break;
                        }
                    }
                    if (sucsess) break;
                }
            }
            
            // The entry added just above is read from the end of the list, given the cell list and
            // stored back at the same index.
            var lastEffect = BattleManager.instance.areaEffects[BattleManager.instance.areaEffects.Count - 1];
            lastEffect.area = laserCells;
            BattleManager.instance.areaEffects[BattleManager.instance.areaEffects.Count - 1] = lastEffect;
            
        }else {
            effect.SetActive(false);
            
            // Removal looks only at area effects named "Laser Damage". The first one that matches
            // this laser is cleared.
            for (int i = 0; i < BattleManager.instance.areaEffects.Count; i++) {
                var areaEffect = BattleManager.instance.areaEffects[i];
                
                if (areaEffect.effect.name == "Laser Damage") {
                    
                    // Tells lasers apart by a match within 0.3 units between the first area cell's
                    // position and the first marker's position.
                    if (Vector3.Distance(BattleManager.instance.areaEffects[i].area[0].worldPosition, cellsCoords[0].position) < 0.3f) {
                        // Units inside the area lose the effect before the entry is removed, so
                        // they stop taking laser damage.
                        for (int k = 0; k < BattleManager.instance.areaEffects[i].unitsHere.Count; k++) {
                            BattleManager.instance.areaEffects[i].unitsHere[k].RemoveEffect(BattleManager.instance.areaEffects[i].effect);
                        }
                        
                        BattleManager.instance.areaEffects.RemoveAt(i);
                        // The loop stops after one removal, so only this laser's entry is removed
                        // and the index shift from RemoveAt is never met.
                        break;
                    }
                }
            }
        }
        
        // Unlike the bridge, this laser has no partner, so only its own flag flips.
        activated = !activated;
    }
}
