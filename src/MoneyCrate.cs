/*
 * Makes a crate that pays out credits once: Use marks it opened, plays its animation and sound,
 * and counts the activation. It then starts a coroutine that adds the money, shows the amount and
 * removes the crate after a pause.
 */
using UnityEngine;
using System.Collections;

public class MoneyCrate : TimedDungeonObject {
	public bool isOpened;
	
	public override void RefreshTimer()
	{
		// Once the crate is opened the countdown stops, so the timer cannot remove it while the
		// payout coroutine is still running.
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
		yield return new WaitForSeconds(0.1f);
		// The integer overload of Range excludes its upper bound, so the payout is 25 to 50.
		int moneyAdd = Random.Range(25, 51);
		GameManager.instance.currentMoney += moneyAdd;
		GameManager.instance.creditsLabel.text = GameManager.instance.currentMoney.ToString();
		switch(Localization.language)
		{
		case "English":
			hudText.Add("+" + moneyAdd + " credits", Color.white, 0);
			InterfaceManager.instance.effectAppliedPopup.Add("+" + moneyAdd + " credits", Color.white, 0);
			break;
		case "Russian":
			hudText.Add("+" + moneyAdd + " кредитов", Color.white, 0);
			InterfaceManager.instance.effectAppliedPopup.Add("+" + moneyAdd + " кредитов", Color.white, 0);
			break;
		}
		yield return new WaitForSeconds(1.5f);
		Remove();
	}
}
