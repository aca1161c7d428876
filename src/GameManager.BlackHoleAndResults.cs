/*
 * Flies the player's ship through a black hole to another node, rolls a random black-hole event in
 * the current language and opens it. GetToBlackHole is a coroutine that flies the ship into the
 * current node and removes the old black-hole lines. It then moves the camera and ship to the
 * destination, flies out to its rotation point, starts the event, resets difficulty and draws new
 * lines. StartEvent fills the event window, applies the event's default results through AddResult,
 * then opens the window or checks the ship if the hull is at 0. AddResult changes money, fuel,
 * energy, hull or quest state and appends a localized line to a label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameManager : MonoBehaviour 
{
	/// <summary>
	/// The destination is used as an index into both nodsButtons and currentNods, so the two lists
	/// must keep matching indices.
	/// </summary>
	IEnumerator GetToBlackHole(int destination)
	{
		gameSpaceship.SetActive (true);
		nodsButtons [currentPosition].rotationObject.SetActive (false);
		iTween.MoveTo (gameSpaceship, new Hashtable () {{"position", nodsButtons[currentPosition].transform}, {"easetype", iTween.EaseType.linear}, {"time", 0.5f}});
		gameSpaceship.transform.LookAt (nodsButtons [currentPosition].transform);
		// These lines start from the node being left, so they are removed here and redrawn from
		// the new node at the end.
		for (int i = 0; i < blackHolesLines.Count; i++)
			Destroy (blackHolesLines [i].gameObject);
		blackHolesLines.Clear ();
		// The wait matches the 0.5 second tween, so the ship reaches the node before it is hidden.
		yield return new WaitForSeconds (0.5f);
		gameSpaceship.SetActive (false);
		currentPosition = destination;
		// The camera is set 5 units left of and 10 units behind the destination node, at height
		// 17.
		cameraScript.transform.position = new Vector3 (instance.nodsButtons [instance.currentPosition].transform.position.x - 5f, 17, instance.nodsButtons [instance.currentPosition].transform.position.z - 10f);
		cameraScript.centerVector = nodsButtons[currentPosition].transform;
		gameSpaceship.transform.position = nodsButtons [currentPosition].transform.position;
		yield return new WaitForSeconds (1f);
		gameSpaceship.SetActive (true);
		gameSpaceship.transform.LookAt (nodsButtons [currentPosition].rotationPoint.transform);
		iTween.MoveTo (gameSpaceship, new Hashtable () {{"position", nodsButtons[currentPosition].rotationPoint.transform}, {"easetype", iTween.EaseType.linear}, {"time", 0.5f}});
		yield return new WaitForSeconds (0.5f);
		gameSpaceship.SetActive (false);
		nodsButtons [currentPosition].rotationObject.SetActive (true);
		// A language not listed here assigns no event and calls no StartEvent, though the
		// difficulty and lines below still update.
		switch (Localization.language) 
		{
			case "English":
				currentNods[currentPosition].eventHere = blackHoleEvents.eventsPool[UnityEngine.Random.Range(0, blackHoleEvents.eventsPool.Count)];
				StartEvent (currentNods[currentPosition].eventHere);
				break;
			case "Russian":
				currentNods[currentPosition].eventHere = blackHoleEventsRus.eventsPool[UnityEngine.Random.Range(0, blackHoleEventsRus.eventsPool.Count)];
				StartEvent (currentNods[currentPosition].eventHere);
				break;
			case "French":
				currentNods[currentPosition].eventHere = frBlackHoleEvents.eventsPool[UnityEngine.Random.Range(0, frBlackHoleEvents.eventsPool.Count)];
				StartEvent (currentNods[currentPosition].eventHere);
				break;
			case "German":
				currentNods[currentPosition].eventHere = geBlackHoleEvents.eventsPool[UnityEngine.Random.Range(0, geBlackHoleEvents.eventsPool.Count)];
				StartEvent (currentNods[currentPosition].eventHere);
				break;
			case "Chinese":
				currentNods[currentPosition].eventHere = cnBlackHoleEvents.eventsPool[UnityEngine.Random.Range(0, cnBlackHoleEvents.eventsPool.Count)];
				StartEvent (currentNods[currentPosition].eventHere);
				break;
			case "Spanish":
				currentNods[currentPosition].eventHere = spBlackHoleEvents.eventsPool[UnityEngine.Random.Range(0, spBlackHoleEvents.eventsPool.Count)];
				StartEvent (currentNods[currentPosition].eventHere);
				break;
		}
		// Maps the node's x from -galaxyLength..galaxyLength onto difficultyMin..maxDifficulty;
		// with galaxyLength 100 and x 50 the factor is 150/200 = 0.75.
		currentDifficulty = ((currentNods [currentPosition].coords.x + galaxyLength) / (galaxyLength * 2f)) * (maxDifficulty - difficultyMin) + difficultyMin;
		for (int i = 0; i < currentNods.Count; i++)
		{
			// The node just reached is skipped, so each other black hole gets one line from here.
			if (currentNods [i].type == NodType.BlackHole && i != currentPosition) {
				GameObject lineGo = Instantiate (blackHoleLine.gameObject, Vector3.zero, Quaternion.identity);
				LineRenderer line = lineGo.GetComponent<LineRenderer> ();
				blackHolesLines.Add (line);
				line.positionCount = 2;
				line.SetPosition (0, nodsButtons [currentPosition].transform.position);
				line.SetPosition (1, nodsButtons [i].transform.position);
			}
		}
	}

	public void StartEvent(BaseEvent ev)
	{
		deep = 0;
		GameCameraMovement.instance.gameObject.GetComponent<AudioSource> ().PlayOneShot (eventStartSounds [UnityEngine.Random.Range (0, eventStartSounds.Length)]);
		cameraScript.enabled = false;
		mainTextLabel.text = ev.mainTexts [ev.currentVariation];
		// The action list depends on current energy, so the number of shown buttons can change
		// between events.
		eventAction[] currentActions = ev.GetActions(currentEnergy);
		for (int i = 0; i < actionsButtons.Length; i++) 
		{
			if (i < currentActions.Length)
			{
				actionsButtons [i].SetActive (true);
				// An action with fewer texts than the variation uses its last one; variation 2
				// with two texts takes index 1.
				actionsLabels [i].text = currentActions [i].baseTexts [Mathf.Min (ev.currentVariation, currentActions [i].baseTexts.Length - 1)];
				if (currentActions [i].requiredSystem == ShipSystemType.None) 
				{
					// An action needing no system shows neither an energy cost nor an icon.
					minusEnergyGos [i].SetActive (false);
					typeIcons [i].enabled = false;
				} 
				else 
				{
					minusEnergyGos [i].SetActive (true);
					// eventSourcePrices and shipSystemsIconsNames are indexed by the
					// ShipSystemType value, so their order must follow the enum.
					minusEnergyLabels [i].text = eventSourcePrices [(int)currentActions [i].requiredSystem].ToString();
					typeIcons [i].enabled = true;
					typeIcons [i].spriteName = shipSystemsIconsNames [(int)currentActions [i].requiredSystem];
				}
			}
			else 
			{
				// Slots beyond the action count are hidden, so stale buttons from an earlier event
				// do not remain.
				actionsButtons [i].SetActive (false);
				typeIcons [i].enabled = false;
			}
		}
		// Default results apply as soon as the event starts and are appended below its main text.
		for (int i = 0; i < ev.defaultResults.Length; i++) {
			AddResult (ev.defaultResults [i], mainTextLabel);
		}
		// If the default results left the hull at 0, the window is not opened and inAction stays
		// unchanged.
		if (shipHealth == 0) {
			CheckForShipStatus ();
		} else {
			eventWindow.PlayForward ();
			inAction = true;
			hoveredAction = 0;
		}
	}

	/// <summary>
	/// Applies one result of an event, a battle or a dialogue line and appends its line, such as
	/// "+20 credits" or "-10 hull", to target in the current language. Money and fuel stop at 0,
	/// energy stays within 0..GetMaxEnergy() and hull within 0..shipMaxHealth; the line shows the
	/// amount as given.
	/// </summary>
	public void AddResult(Result result, UILabel target)
	{
		switch (result.type) 
		{
			case Result.ResultType.Credits:
				// The line still shows the amount as given: 15 credits plus -20 stores 0 but
				// prints "-20 credits".
				currentMoney = Mathf.Max (0, currentMoney + result.amount);
				creditsLabel.text = currentMoney.ToString ();
				break;
			case Result.ResultType.Fuel:
				currentFuel = Mathf.Max (0, currentFuel + result.amount);
				fuelLabel.text = currentFuel.ToString ();
				break;
			case Result.ResultType.Energy:
				// The cap comes from GetMaxEnergy on each call, so the stored value and the label
				// use the same bound.
				currentEnergy = Mathf.Clamp (currentEnergy + result.amount, 0, GetMaxEnergy ());
				energyLabel.text = currentEnergy + "/" + GetMaxEnergy ();
				break;
			case Result.ResultType.Hull:
				shipHealth = Mathf.Clamp (shipHealth + result.amount, 0, shipMaxHealth);
				// Hull has no label of its own here; RefreshShipSystems is called after every hull
				// change.
				RefreshShipSystems ();
				break;
			case Result.ResultType.Quest:
				// For quests the amount is passed to CompleteQuest instead of being added to a
				// counter.
				CompleteQuest (result.amount);
				break;
		}
		// The words follow the order of Result.ResultType; an unlisted language gets English.
		string[] words;
		switch (Localization.language) 
		{
			case "Russian":
				words = new string[] {"кредитов", "топлива", "энергии корабля", "прочности корпуса", "Задание выполнено"};
				break;
			case "Chinese":
				words = new string[] {"个金币", "燃料", "船舶能源", "船体", "任务完成"};
				break;
			case "French":
				words = new string[] {"credits", "carburant", "énergie de vaisseau spatial", "coque", "Quête terminée"};
				break;
			case "German":
				words = new string[] {"credits", "Treibstoff", "Raumschiffenergie", "Rumpf", "Auftrag erledigt"};
				break;
			case "Spanish":
				words = new string[] {"créditos", "combustible", "nave de energía", "casco", "Misión cumplida"};
				break;
			default:
				words = new string[] {"credits", "fuel", "ship energy", "hull", "Quest completed"};
				break;
		}
		// An empty label, such as the fresh status line a dialogue adds, gets no leading line break.
		if (!string.IsNullOrEmpty (target.text))
			target.text += "\n";
		// A quest line shows only its word, with no amount.
		if (result.type == Result.ResultType.Quest)
			target.text += words [(int)result.type];
		else
			target.text += (result.amount > 0 ? "+" : string.Empty) + result.amount + " " + words [(int)result.type];
	}
}
