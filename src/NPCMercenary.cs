/*
 * A hireable NPC. Start rolls a random character of level 1 to 3, dresses the model in its skin
 * and sets its price. Choosing the hiring entry pays that price and places the character in the
 * squad, or in the reserve if the squad is full. Once a hired recruit's conversation closes, the
 * object hides and rolls a new recruit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPCMercenary : NPC {
	public Character thisCharacter;
	public CharacterModelRandomization model;
	public int priceToHire;
	public int hiringDialogue;
	public bool isHired;
	// Use this for initialization
	void Start () {
		thisCharacter = Character.GenerateRandomCharacter ();
		model.ActivateSkin (thisCharacter);
		// Random.Range(1, 4) yields 1, 2 or 3, so the price is 30, 50 or 70.
		int rand = Random.Range (1, 4);
		thisCharacter.level = rand;
		priceToHire = 10 + thisCharacter.level * 20;
	}


	public override void OnDialogueButton(int number)
	{
		if (number == hiringDialogue) {
			// Hiring needs enough money and a free place in either the squad (below squadCapacity)
			// or the reserve (below 3). The squad is filled first.
			if (GameManager.instance.currentMoney >= priceToHire && (GameManager.instance.squad.Count < GameManager.instance.squadCapacity () || GameManager.instance.reserve.Count < 3)) {
				
							GameManager.instance.currentMoney -= priceToHire;
							GameManager.instance.creditsLabel.text = GameManager.instance.currentMoney.ToString ();
							if (GameManager.instance.squad.Count < GameManager.instance.squadCapacity ())
								GameManager.instance.squad.Add (thisCharacter);
							else
								GameManager.instance.reserve.Add (thisCharacter);
							isHired = true;
							GameManager.instance.RefreshAbFlashing ();
							// Running the base handler still applies the entry's answer, quests,
							// results or return.
							base.OnDialogueButton (number);
			} else {
				// The full-squad message appears only when the squad holds exactly 5 and the
				// reserve 3. Both messages may appear together. Only English and Russian texts
				// exist.
				if (GameManager.instance.squad.Count == 5 && GameManager.instance.reserve.Count == 3) {
                    switch (Localization.language)
                    {
                        case "English":
                            GameManager.instance.statusMessage.Add("No free spots in the squad!", Color.red, 0f);
                            break;
                        case "Russian":
                            GameManager.instance.statusMessage.Add("Недостаточно места в отряде!", Color.red, 0f);
                            break;
                    }
				}
				if (GameManager.instance.currentMoney < priceToHire) {
                    switch (Localization.language)
                    {
                        case "English":
                            GameManager.instance.statusMessage.Add("Not enough money!", Color.red, 0f);
                            break;
                        case "Russian":
                            GameManager.instance.statusMessage.Add("Недостаточно денег!", Color.red, 0f);
                            break;
                    }
				}
			}
		} else
			base.OnDialogueButton (number);

	}


	public override IEnumerator ReturnFrom(bool deactivate)
	{
		// Yielding the base coroutine runs it to completion before the reroll below.
		yield return base.ReturnFrom (deactivate);
		if (isHired) {
			gameObject.SetActive (false);
			thisCharacter = Character.GenerateRandomCharacter ();
			model.ActivateSkin (thisCharacter);
			int rand = Random.Range (1, 4);
			thisCharacter.level = rand;
			priceToHire = 10 + thisCharacter.level * 20;
		}
	}

}
