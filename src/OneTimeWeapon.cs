/*
 * Makes a pickup that, when used, gives one nearby character a single-use attack and then
 * disappears. Only the first character in list order within 3.5 units gets it, with rocket or
 * minigun chosen at equal odds. The pickup is removed even if nobody is in range.
 */
using UnityEngine;

public class OneTimeWeapon : TimedDungeonObject {
	public override void Use()
	{
		base.Use();
		// The activation is counted even when no character is in range.
		BattleManager.instance.objectsActivated++;
		for (int i = 0; i < BattleManager.instance.currentCharacters.Count; i++)
		{
			if(Vector3.Distance(BattleManager.instance.currentCharacters[i].transform.position, transform.position) < 3.5f)
			{
                // The integer overload of Range excludes 2, so the roll is 0 or 1, each with half
                // the odds.
                switch (Random.Range(0, 2))
                {
                    case 0:
                        BattleManager.instance.currentCharacters[i].availableActions.Add(ChosenAction.OneRocket);
                        // Text appears only for English and Russian; in other languages the action
                        // is added without a message.
                        switch (Localization.language)
                        {
                            case "English":
                                hudText.Add("Picked up rocket shot", Color.white, 0);
                                InterfaceManager.instance.effectAppliedPopup.Add("Picked up rocket shot", Color.white, 0);
                                break;
                            case "Russian":
                                hudText.Add("Получен выстрел ракетой", Color.white, 0);
                                InterfaceManager.instance.effectAppliedPopup.Add("Получен выстрел ракетой", Color.white, 0);
                                break;
                        }
                        break;
                    case 1:
                        BattleManager.instance.currentCharacters[i].availableActions.Add(ChosenAction.OneMinigun);
                        switch (Localization.language)
                        {
                            case "English":
                                hudText.Add("Picked up minigun shot", Color.white, 0);
                                InterfaceManager.instance.effectAppliedPopup.Add("Picked up minigun shot", Color.white, 0);
                                break;
                            case "Russian":
                                hudText.Add("Получен выстрел пулеметом", Color.white, 0);
                                InterfaceManager.instance.effectAppliedPopup.Add("Получен выстрел пулеметом", Color.white, 0);
                                break;
                        }
                        break;
                }
				// This break leaves the character loop, so a second character in range gets
				// nothing.
				break;
			}
		}
		Remove();
	}
}
