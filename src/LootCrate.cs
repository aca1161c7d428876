/*
 * A one-shot loot crate. Use plays the animation and sound, hides the active effect, counts the
 * activation and starts a coroutine. After 0.1 seconds the coroutine draws random items and adds
 * each to the battle's loot list, showing each name in the HUD and the applied-effect popup. It
 * then removes the crate 1.5 seconds later.
 */
using System.Collections;
using UnityEngine;

public class LootCrate : TimedDungeonObject {
    public bool isOpened = false;
    
    
    /// <summary>
    /// Opening the crate stops the base timer refresh.
    /// </summary>
    public override void RefreshTimer () {
        if (!isOpened)  
            base.RefreshTimer();
    }
    
    public override void Use() {
        isOpened = true;
        
        gameObject.GetComponent<Animation>().Play();
        gameObject.GetComponent<AudioSource>().Play();
        
        activeEffect.SetActive(false);
        
        StartCoroutine(waitBeforeAddLoot());
        // The activation is counted at once, before any loot is rolled.
        BattleManager.instance.objectsActivated ++;
    }
    
    private IEnumerator waitBeforeAddLoot() {
        yield return new WaitForSeconds(0.1f);
        
        // The integer range excludes 4, so the crate yields 1 to 3 items.
        int amount = Random.Range(1, 4);
        
        
        if (amount == 0) {
            switch (Localization.language) {
                case "English":
                    hudText.Add("Empty", Color.white);
                    
                    InterfaceManager.instance.effectAppliedPopup.Add("Empty", Color.white, 2f);
                    break;
                case "Russian":
                    hudText.Add("Пусто", Color.white);
                    
                    InterfaceManager.instance.effectAppliedPopup.Add("Пусто", Color.white, 2f);
                    break;
            }            
        }else {
            for (int i = 0; i < amount; i++) {
                // Each item goes into the loot list before its name is shown, whatever its type.
                GameManager.InventoryItem item = GameManager.instance.GetRandomItem(-1);
        
                BattleManager.instance.loot.Add(item);
        
                // How the name is found depends on the item type. Weapons and secondary equipment
                // look up names by dataId, chosen by language. Armor names come from GetArmor in
                // every language. The theoreticly type is added to the loot but shows no text.
                switch (item.type) {
                    case GameManager.InvItemType.weapon:
                        switch (Localization.language) {
                            case "English":
                                hudText.Add(Character.weaponsData[item.dataId].name, Color.white, 2f);
                                
                                InterfaceManager.instance.effectAppliedPopup.Add(Character.weaponsData[item.dataId].name, Color.white, 2f);
                                break;
                            case "Russian":
                                hudText.Add(Character.weaponsData[item.dataId].rusName, Color.white, 2f);
                                
                                InterfaceManager.instance.effectAppliedPopup.Add(Character.weaponsData[item.dataId].rusName, Color.white, 2f);
                                break;
                            // French and Chinese use the English weapon name; any other language
                            // shows nothing.
                            case "French":
                                hudText.Add(Character.weaponsData[item.dataId].name, Color.white, 2f);
                                
                                InterfaceManager.instance.effectAppliedPopup.Add(Character.weaponsData[item.dataId].name, Color.white, 2f);
                                break;
                            case "Chinese":
                                hudText.Add(Character.weaponsData[item.dataId].name, Color.white, 2f);
                                
                                InterfaceManager.instance.effectAppliedPopup.Add(Character.weaponsData[item.dataId].name, Color.white, 2f);
                                break;
                        }
                        break;
                    case GameManager.InvItemType.theoreticly:
                        break;
                    case GameManager.InvItemType.armor:
                        // The armor name is built twice, once for each display, with the same
                        // arguments.
                        hudText.Add(Character.GetArmor(item.dataId, item.isHelmet, item.armorArchetype).name, Color.white, 2f);
        
                        InterfaceManager.instance.effectAppliedPopup.Add(Character.GetArmor(item.dataId, item.isHelmet, item.armorArchetype).name, Color.white, 2f);
                        break;
                    case GameManager.InvItemType.secondaryEquip: {
                        switch (Localization.language) {
                            case "English":
                                hudText.Add(GameManager.instance.equipmentNames[item.dataId], Color.white, 2f);
                                
                                InterfaceManager.instance.effectAppliedPopup.Add(GameManager.instance.equipmentNames[item.dataId], Color.white, 2f);
                                break;
                            case "Russian":
                                hudText.Add(GameManager.instance.equipmentNamesRus[item.dataId], Color.white, 2f);
                                
                                InterfaceManager.instance.effectAppliedPopup.Add(GameManager.instance.equipmentNamesRus[item.dataId], Color.white, 2f);
                                break;
                            // French and Chinese fall back to the English equipment names.
                            case "French":
                                hudText.Add(GameManager.instance.equipmentNames[item.dataId], Color.white, 2f);
                                
                                InterfaceManager.instance.effectAppliedPopup.Add(GameManager.instance.equipmentNames[item.dataId], Color.white, 2f);
                                break;
                            case "Chinese":
                                hudText.Add(GameManager.instance.equipmentNames[item.dataId], Color.white, 2f);
                                
                                InterfaceManager.instance.effectAppliedPopup.Add(GameManager.instance.equipmentNames[item.dataId], Color.white, 2f);
                                break;
                        }
                        break;
                    }
                }
            }
        }
        
        // The 1.5-second wait leaves the loot text on screen before the crate is removed.
        yield return new WaitForSeconds(1.5f);
        
        Remove();
    }
}
