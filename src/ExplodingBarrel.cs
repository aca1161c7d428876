/*
 * A barrel that explodes on any hit, whatever the amount. It deals a fixed 50 damage to every
 * character and enemy within 6.5 units and destroys cover on grid cells within 6.5 units. It then
 * dies and destroys its GameObject. On its turn it does nothing and passes control straight on.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExplodingBarrel : NeutralTarget {
    public GameObject explosion;
        
    public override void Damage(int amount, BattleUnit attacker) {
        // The hit amount is only displayed; the barrel has no health check, so even 0 damage sets
        // it off.
        hudMessage.Add(amount, Color.red);
        
        Instantiate(explosion, transform.position, Quaternion.identity);
        
        List<BattleUnit> targets = new List<BattleUnit>();
        
        for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++) {
            // Units count at exactly 6.5 units (<=), while the cover pass below uses a strict <
            // 6.5.
            if (Vector3.Distance(transform.position, BattleManager.instance.currentCharacters[i].transform.position) <= 6.5f) {
                targets.Add(BattleManager.instance.currentCharacters[i]);
            }
        }
        
        for(int i = 0; i< BattleManager.instance.stageEnemies.Count; i++) {
            if (Vector3.Distance(transform.position, BattleManager.instance.stageEnemies[i].transform.position) <= 6.5f) {
                targets.Add(BattleManager.instance.stageEnemies[i]);
            }
        }
        
        for(int i = 0; i< targets.Count; i++) {
            // The barrel itself is passed as the attacker for each blast hit.
            targets[i].Damage(50, this);
        }
        
        for (int i = 0; i < BattleManager.instance.cellsGos.GetLength(0); i++) {
            for (int j = 0; j < BattleManager.instance.cellsGos.GetLength(1); j++) {
                if (Vector3.Distance(transform.position, BattleManager.instance.cellsGos[i, j].transform.position) < 6.5f) {
                    // Only cells whose object has a coverToDestroy are affected; that cover's
                    // Death is called.
                    if (BattleManager.instance.cellsGos[i, j].coverToDestroy != null) {
                        BattleManager.instance.cellsGos[i, j].coverToDestroy.Death();
                    }
                }
            }
        }
        
        Death();
        
        Destroy(gameObject);
    }
    
    public override void CheckAggro() {}
    
    /// <summary>
    /// Setting currentTurns to 0 and calling EnemyTurn hands the turn on at once, so the barrel
    /// never acts.
    /// </summary>
    public override void StartTurn() {
        base.StartTurn();
        
        currentTurns = 0;
                        
        BattleManager.instance.EnemyTurn();
    }
}
