/*
 * Makes an object that, when used, records a positive trait for every character near it and then
 * removes itself. Use freezes the timer and starts a coroutine that adds the records after 0.7 s,
 * shows a success message, and removes the object 1.5 s later.
 */
using UnityEngine;
using System.Collections;

public class TrainingProtocol : TimedDungeonObject {
	public bool isOpened;
	
	public override void RefreshTimer()
	{
		// An opened object stops counting down, so the timer cannot remove it before the reward is
		// recorded.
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
	}
	
	IEnumerator waitBeforeAddLoot()
	{
		yield return new WaitForSeconds(0.7f);
		for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++)
		{
			// Every character within 3.5 units is recorded, not just the first one found.
			if(Vector3.Distance(BattleManager.instance.currentCharacters[i].transform.position, transform.position) < 3.5f)
			{
				// Each character in range gets its id and its flag, which AfterBattle reads by the same index.
				BattleManager.instance.traitsAssignedChars.Add(BattleManager.instance.currentCharacters[i].charact.id);
				BattleManager.instance.isTraitsPositive.Add(true);
			}
		}
		// The success message is shown even if no character was in range.
		switch(Localization.language)
		{
		case "English":
			hudText.Add("Training success: Positive trait acquired!", Color.green, 1);
			InterfaceManager.instance.effectAppliedPopup.Add("Training success:Positive trait acquired!", Color.green, 1);
			break;
		case "Russian":
			hudText.Add("Успешное обучение, позитивная черта получена!", Color.green, 1);
			InterfaceManager.instance.effectAppliedPopup.Add("Успешное обучение, позитивная черта получена!", Color.green, 1);
			break;
		case "Chinese":
			hudText.Add("成功", Color.green, 1);
			InterfaceManager.instance.effectAppliedPopup.Add("成功", Color.green, 1);
			break;
		}
		yield return new WaitForSeconds(1.5f);
		Remove();
	}
	
	public override void Remove()
	{
		base.Remove();
	}
}
