/*
 * A one-shot plant. On Use every character within 3.5 units is set to full health, gets OnHeal(25)
 * and receives a 10-turn regeneration effect with armor, damage, heal and speed bonuses. It then
 * counts the activation and removes itself.
 */
using UnityEngine;

public class HealingPlant : TimedDungeonObject {
    public GameObject healEffect;

    public void Awake() {
        // Sets the icon name used for this object.
        icon = "health-capsule";
    }

    public override void Use() {
        base.Use();

        Instantiate(healEffect, transform.position + new Vector3(0, 0.5f, 0), Quaternion.Euler(-90, 0, 0));

        for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++) {
            if (Vector3.Distance(BattleManager.instance.currentCharacters[i].transform.position, transform.position) < 3.5f) {
                BattleManager.instance.currentCharacters[i].currentHealth = BattleManager.instance.currentCharacters[i].maxHealth;

                BattleManager.instance.currentCharacters[i].OnHeal(25);

                // Each character gets its own new Effect instance rather than sharing one.
                Effect eff = new Effect {
                    name = "PlantRegeneration",
                    duration = 10,
                    armorAdd = 3,
                    damageAdd = 5,
                    healOnTurn = 10,
                    speedAdd = 1
                };
                
                BattleManager.instance.currentCharacters[i].AddEffect(eff);
            }
        }

        BattleManager.instance.objectsActivated ++;

        Remove();
    }
}
