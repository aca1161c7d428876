/*
 * Makes a collectible objective: using it grants 20 bonus experience after a short delay, then
 * removes it, and taking the last objective declares Victory. If its timer expires while it is
 * unused, Remove drops it from the objective list and may declare Victory itself.
 */
using UnityEngine;
using System.Collections;

public class ObjectiveObject : TimedDungeonObject {
	public bool isOpened;
	
	public override void RefreshTimer()
	{
		// Opened objectives stop counting down, so the timer cannot remove them during the reward
		// coroutine.
		if (!isOpened)
		{
			base.RefreshTimer();
		}
	}
	
	public override void Use()
	{
		isOpened = true;
		GetComponent<Animation>().Play();
		GetComponent<AudioSource>().Play();
		activeEffect.SetActive(false);
		StartCoroutine("waitBeforeAddLoot");
		BattleManager.instance.objectsActivated++;
	}
	
	IEnumerator waitBeforeAddLoot()
	{
		yield return new WaitForSeconds(0.7f);
		// wasLast is true only if this object was still listed and removing it left the list
		// empty.
		bool wasLast = BattleManager.instance.objectivesObjects.Remove(this) && BattleManager.instance.objectivesObjects.Count == 0;
		switch(Localization.language)
		{
		case "English":
			hudText.Add("+20 bonus experience", Color.white, 0);
			InterfaceManager.instance.effectAppliedPopup.Add("+20 bonus experience", Color.white, 0);
			break;
		case "Russian":
			hudText.Add("+20 дополнительного опыта", Color.white, 0);
			InterfaceManager.instance.effectAppliedPopup.Add("+20 дополнительного опыта", Color.white, 0);
			break;
		case "Chinese":
			hudText.Add("+20经验", Color.white, 0);
			InterfaceManager.instance.effectAppliedPopup.Add("+20经验", Color.white, 0);
			break;
		}
		BattleManager.instance.addedExp += 20;
		BattleManager.instance.UpdateCurrentObjectives();
		yield return new WaitForSeconds(1.5f);
		Remove();
		// Called after Remove, so the objective that emptied the list triggers Victory here.
		if (wasLast)
		{
			BattleManager.instance.Victory();
		}
	}
	
	public override void Remove()
	{
		// The opened check keeps the Use path, which has already left the list, from removing the
		// object or declaring Victory a second time.
		if (!isOpened)
		{
			BattleManager.instance.objectivesObjects.Remove(this);
			BattleManager.instance.UpdateCurrentObjectives();
			if (BattleManager.instance.objectivesObjects.Count == 0)
			{
				BattleManager.instance.Victory();
			}
		}
		base.Remove();
	}
}
