/*
 * A one-shot capsule. On Use it spawns the heal effect, fully heals every character within 3.5
 * units and raises their current and maximum health by 50, counts the activation and removes
 * itself.
 */
using UnityEngine;

public class HealingCapsule : TimedDungeonObject {
    public GameObject healEffect;
    
    public override void Use() {
        base.Use();
        
        Instantiate(healEffect, transform.position + new Vector3(0, 0.5f, 0), Quaternion.Euler(-90, 0, 0));
        
        for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++) {
            if (Vector3.Distance(BattleManager.instance.currentCharacters[i].transform.position, transform.position) < 3.5f) {
                // Characters are first set to full health, so the +50 on both values keeps them
                // full. For example, 30/100 becomes 150/150.
                BattleManager.instance.currentCharacters[i].currentHealth = BattleManager.instance.currentCharacters[i].maxHealth;
                
                BattleManager.instance.currentCharacters[i].currentHealth += 50;
                BattleManager.instance.currentCharacters[i].maxHealth += 50;
                // Current equals max at this point, so the health bar is set to full.
                BattleManager.instance.currentCharacters[i].healthBar.value = BattleManager.instance.currentCharacters[i].currentHealth/BattleManager.instance.currentCharacters[i].maxHealth;
            }
        }
        
        // The activation is counted before Remove.
        BattleManager.instance.objectsActivated ++;
        
        Remove();
    }
}
