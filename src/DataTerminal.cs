/*
 * A one-shot terminal. Use plays its animation and sound and hides the active effect. After 0.7
 * seconds it adds random bonus experience to the battle total and shows localized text, then
 * removes itself 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class DataTerminal : TimedDungeonObject {
    public bool isOpened = false;
    
    /// <summary>
    /// After Use the base timer refresh stops.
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
        
        // The integer range excludes 81, so the bonus is 45 to 80.
        int exp = Random.Range(45, 81);
        
        // Text shows only for English and Russian; the experience is added in every language.
        switch (Localization.language) {
            case "English":
                hudText.Add("+" + exp + " bonus experience", Color.white);
                
                InterfaceManager.instance.effectAppliedPopup.Add("+" + exp + " bonus experience", Color.white);
                break;
            case "Russian":
                hudText.Add("+" + exp + " дополнительного опыта", Color.white);
                
                InterfaceManager.instance.effectAppliedPopup.Add("+" + exp + " дополнительного опыта", Color.white);
                break;
        }
        
        // Added to the battle's running bonus, so several terminals in one battle add up.
        BattleManager.instance.addedExp += exp;
        
        yield return new WaitForSeconds(1.5f);
        
        Remove();
    }
    
    public override void Remove() {
        base.Remove();
    }
}
