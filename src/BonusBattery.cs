/*
 * A one-shot pickup. Use plays the animation and sound, hides the active effect and starts a
 * coroutine. After 0.7 seconds the coroutine grants ship energy, capped at the maximum, and shows
 * localized text. 1.5 seconds later the object removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class BonusBattery : TimedDungeonObject {
    public bool isOpened = false;
    
    
    /// <summary>
    /// Once opened, the base timer refresh no longer runs.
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
    }
    
    private IEnumerator waitBeforeAddLoot() {
        yield return new WaitForSeconds(0.7f);
        
        // The integer Random.Range excludes its upper bound, so the gain is 6 to 11.
        int enPlus = Random.Range(6, 12);
        
        // Text shows only for English and Russian, but the energy is granted in every language.
        switch (Localization.language) {
            case "English":
                hudText.Add("+" + enPlus + " ship energy", Color.white);
                
                InterfaceManager.instance.effectAppliedPopup.Add("+" + enPlus + " ship energy", Color.white);
                break;
            case "Russian":
                hudText.Add("+" + enPlus + " энергии корабля", Color.white);
                
                InterfaceManager.instance.effectAppliedPopup.Add("+" + enPlus + " энергии корабля", Color.white);
                break;
        }
        
        // For example, 95 energy plus 9 with a maximum of 100 gives 100. The label is refreshed
        // here to match.
        GameManager.instance.currentEnergy = Mathf.Min(GameManager.instance.currentEnergy + enPlus, GameManager.instance.GetMaxEnergy());
        GameManager.instance.energyLabel.text = GameManager.instance.currentEnergy + "/" + GameManager.instance.GetMaxEnergy();  
        
        
        yield return new WaitForSeconds(1.5f);
        
        Remove();
    }
    
    public override void Remove() {
        base.Remove();
    }
}
