/*
 * Drives the campaign map's mission flow. RefreshCampaignNods draws the path lines and the lock,
 * visited and node meshes from currentOpenedMission. StartCampaignMission or StartEndMission fill
 * and open the start-mission window for the chosen node, and StartMission or CancelMission then
 * act on that window. Branching missions pick their name, preview and coroutine from choices[0],
 * choices[1] and, for the final mission, choices[2]; only equality with 1 or 2 is tested, so any
 * other value falls to an else branch. StartMission reads openedId, so one of the two window
 * methods has to run before it.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class CampaignManager : MonoBehaviour
{
	/// <summary>
	/// Sets up a quick run of one mission: three random characters join the squad, and the map is
	/// built through a GenerateMap message to the GameManager object.
	/// </summary>
	private void StartTest(int mission)
	{
		for (int i = 0; i < 3; i++)
		{
			GameManager.instance.squad.Add(Character.GenerateRandomCharacter());
		}
		GameManager.instance.gameObject.SendMessage("GenerateMap");
		// Runs before currentOpenedMission is set below, so the map is drawn for its earlier
		// value.
		RefreshCampaignNods();
		// With both set to 2, missions 2 and 3 take their non-1 branches and mission 4 takes the
		// choices[1] == 2 branch, for example preview 7 and AnUnexpectedAttackStart.
		choices[0] = 2;
		choices[1] = 2;
		currentOpenedMission = mission;
		// StartCampaignMission looks up the index of this node's number, which is mission itself
		// when node numbers are distinct, so its open check passes.
		StartCampaignMission(campaignNods[mission].number);
	}
	/// <summary>
	/// Waits 0.2 seconds of scaled game time, then ends without doing anything else.
	/// </summary>
	private System.Collections.IEnumerator Delay()
	{
		yield return new WaitForSeconds(0.2f);
	}
	/// <summary>
	/// Redraws the campaign map for currentOpenedMission, but only in game mode 0 and while the
	/// counter is at most 6; otherwise nothing changes.
	/// </summary>
	public void RefreshCampaignNods()
	{
		if (GameManager.instance.gameMode != 0 || currentOpenedMission > 6)
		{
			return;
		}
		// The remaining path holds the nodes from currentOpenedMission onward plus the exit.
		// Example: with 6 nodes and currentOpenedMission 2, positionCount is 6 + 1 - 2 = 5,
		// meaning nodes 2 to 5 and then the exit in the last slot.
		campaignPath.positionCount = campaignNods.Count + 1 - currentOpenedMission;
		// campaignPathGone is a two-point segment from the last finished node to the current one;
		// at 0 no node is finished and the line keeps whatever it held.
		if (currentOpenedMission > 0)
		{
			campaignPathGone.positionCount = 2;
			if (currentOpenedMission < 6)
			{
				campaignPathGone.SetPosition(0, campaignNods[currentOpenedMission - 1].transform.position);
				campaignPathGone.SetPosition(1, campaignNods[currentOpenedMission].transform.position);
			}
			else
			{
				// At 6 the segment runs from node 5 to exitNod.
				campaignPathGone.SetPosition(0, campaignNods[currentOpenedMission - 1].transform.position);
				campaignPathGone.SetPosition(1, exitNod.transform.position);
			}
		}
		// At 6 this loop is skipped and only the exit slot below is filled; with 6 nodes the path
		// then has a single point.
		if (currentOpenedMission < 6)
		{
			for (int i = 0; i < campaignNods.Count - currentOpenedMission; i++)
			{
				campaignPath.SetPosition(i, campaignNods[i + currentOpenedMission].transform.position);
			}
		}
		// Nodes after the current one show their lock mesh, nodes before it count as visited, and
		// the current node and later ones keep campaignMesh shown. currentNods is indexed by each
		// node's number, not by its list position.
		for (int j = 0; j < campaignNods.Count; j++)
		{
			campaignNods[j].campaignLockMesh.SetActive(j > currentOpenedMission);
			GameManager.instance.currentNods[campaignNods[j].number].WasHere = currentOpenedMission > j;
			campaignNods[j].campaignMesh.SetActive(j >= currentOpenedMission);
		}
		// Written after the loop so the last slot holds the exit even when the loop filled
		// nothing.
		campaignPath.SetPosition(campaignPath.positionCount - 1, exitNod.transform.position);
		// The exit stays locked until currentOpenedMission reaches 6.
		exitNod.campaignLockMesh.SetActive(currentOpenedMission < 6);
		StartCoroutine(WaitAndRef1());
	}
	/// <summary>
	/// Repeats the lock, visited and mesh flags of RefreshCampaignNods after 0.5 seconds of scaled
	/// time, reading currentOpenedMission as it is then, so a change made during the wait is what
	/// gets shown.
	/// </summary>
	private System.Collections.IEnumerator WaitAndRef1()
	{
		yield return new WaitForSeconds(0.5f);
		for (int i = 0; i < campaignNods.Count; i++)
		{
			campaignNods[i].campaignLockMesh.SetActive(i > currentOpenedMission);
			GameManager.instance.currentNods[campaignNods[i].number].WasHere = currentOpenedMission > i;
			campaignNods[i].campaignMesh.SetActive(i >= currentOpenedMission);
		}
	}
	/// <summary>
	/// Opens the start-mission window only when the node with this number is the currently opened
	/// mission; any other node just clears inAction. Each filled case writes the level requirement
	/// for the mission index, the highest squad level, the localized name and the preview, then
	/// hides panels, stops the camera, sets inAction and records openedId and openedNumber.
	/// </summary>
	public void StartCampaignMission(int number)
	{
		// If no campaign node carries this number, missionIndex stays 0. The call then acts as if node 0
		// was picked.
		int missionIndex = 0;
		for (int i = 0; i < campaignNods.Count; i++)
		{
			if (campaignNods[i].number == number)
			{
				missionIndex = i;
				break;
			}
		}
		if (currentOpenedMission != missionIndex)
		{
			GameManager.instance.inAction = false;
			return;
		}
		switch (missionIndex)
		{
		case 0:
			levelRequirementsLabel.text = levelRequirements[0].ToString();
			yourLevel.text = GetCurrentLevel().ToString();
			// Names come from cutscenesNames for English, Chinese, German and French and from
			// cutscenesNamesRus for Russian; any other language leaves startMissionName showing
			// its earlier text.
			switch (Localization.language)
			{
			case "English":
			case "Chinese":
			case "German":
			case "French":
				startMissionName.text = cutscenesNames[0];
				break;
			case "Russian":
				startMissionName.text = cutscenesNamesRus[0];
				break;
			}
			// CancelMission reverses these steps: it plays the window back, clears inAction,
			// re-enables the camera and activates panel 0.
			GameManager.instance.ActivatePanel(-1);
			GameCameraMovement.instance.enabled = false;
			GameManager.instance.inAction = true;
			StartMissionEventWindow.PlayForward();
			openedId = missionIndex;
			openedNumber = number;
			preview.mainTexture = missionPreviews[0];
			break;
		case 1:
			levelRequirementsLabel.text = levelRequirements[1].ToString();
			yourLevel.text = GetCurrentLevel().ToString();
			switch (Localization.language)
			{
			case "English":
			case "Chinese":
			case "German":
			case "French":
				startMissionName.text = cutscenesNames[1];
				break;
			case "Russian":
				startMissionName.text = cutscenesNamesRus[1];
				break;
			}
			GameManager.instance.ActivatePanel(-1);
			GameCameraMovement.instance.enabled = false;
			GameManager.instance.inAction = true;
			StartMissionEventWindow.PlayForward();
			openedId = missionIndex;
			openedNumber = number;
			preview.mainTexture = missionPreviews[1];
			break;
		case 2:
			// Mission 2 uses entry 2 of names and previews when choices[0] is 1 and entry 3
			// otherwise; the break inside the if leaves the whole switch, so the lines below run
			// only for other values.
			if (choices[0] == 1)
			{
				levelRequirementsLabel.text = levelRequirements[2].ToString();
				yourLevel.text = GetCurrentLevel().ToString();
				switch (Localization.language)
				{
				case "English":
				case "Chinese":
				case "German":
				case "French":
					startMissionName.text = cutscenesNames[2];
					break;
				case "Russian":
					startMissionName.text = cutscenesNamesRus[2];
					break;
				}
				GameManager.instance.ActivatePanel(-1);
				GameCameraMovement.instance.enabled = false;
				GameManager.instance.inAction = true;
				StartMissionEventWindow.PlayForward();
				openedId = missionIndex;
				openedNumber = number;
				preview.mainTexture = missionPreviews[2];
				break;
			}
			levelRequirementsLabel.text = levelRequirements[2].ToString();
			yourLevel.text = GetCurrentLevel().ToString();
			switch (Localization.language)
			{
			case "English":
			case "Chinese":
			case "German":
			case "French":
				startMissionName.text = cutscenesNames[3];
				break;
			case "Russian":
				startMissionName.text = cutscenesNamesRus[3];
				break;
			}
			GameManager.instance.ActivatePanel(-1);
			GameCameraMovement.instance.enabled = false;
			GameManager.instance.inAction = true;
			StartMissionEventWindow.PlayForward();
			openedId = missionIndex;
			openedNumber = number;
			preview.mainTexture = missionPreviews[3];
			break;
		case 3:
			// Same split for mission 3: entry 4 when choices[0] is 1, entry 5 otherwise.
			if (choices[0] == 1)
			{
				levelRequirementsLabel.text = levelRequirements[3].ToString();
				yourLevel.text = GetCurrentLevel().ToString();
				switch (Localization.language)
				{
				case "English":
				case "Chinese":
				case "German":
				case "French":
					startMissionName.text = cutscenesNames[4];
					break;
				case "Russian":
					startMissionName.text = cutscenesNamesRus[4];
					break;
				}
				GameManager.instance.ActivatePanel(-1);
				GameCameraMovement.instance.enabled = false;
				GameManager.instance.inAction = true;
				StartMissionEventWindow.PlayForward();
				openedId = missionIndex;
				openedNumber = number;
				preview.mainTexture = missionPreviews[4];
				break;
			}
			levelRequirementsLabel.text = levelRequirements[3].ToString();
			yourLevel.text = GetCurrentLevel().ToString();
			switch (Localization.language)
			{
			case "English":
			case "Chinese":
			case "German":
			case "French":
				startMissionName.text = cutscenesNames[5];
				break;
			case "Russian":
				startMissionName.text = cutscenesNamesRus[5];
				break;
			}
			GameManager.instance.ActivatePanel(-1);
			GameCameraMovement.instance.enabled = false;
			GameManager.instance.inAction = true;
			StartMissionEventWindow.PlayForward();
			openedId = missionIndex;
			openedNumber = number;
			preview.mainTexture = missionPreviews[5];
			break;
		case 4:
			// Mission 4 has four variants, all showing levelRequirements[4]. choices[0] 1 with
			// choices[1] 1 gives entry 8, choices[0] 1 with any other choices[1] gives 6;
			// otherwise choices[1] 2 gives 7 and any other value, including 1, gives 9.
			if (choices[0] == 1)
			{
				if (choices[1] == 1)
				{
					levelRequirementsLabel.text = levelRequirements[4].ToString();
					yourLevel.text = GetCurrentLevel().ToString();
					switch (Localization.language)
					{
					case "English":
					case "Chinese":
					case "German":
					case "French":
						startMissionName.text = cutscenesNames[8];
						break;
					case "Russian":
						startMissionName.text = cutscenesNamesRus[8];
						break;
					}
					GameManager.instance.ActivatePanel(-1);
					GameCameraMovement.instance.enabled = false;
					GameManager.instance.inAction = true;
					StartMissionEventWindow.PlayForward();
					openedId = missionIndex;
					openedNumber = number;
					preview.mainTexture = missionPreviews[8];
					break;
				}
				levelRequirementsLabel.text = levelRequirements[4].ToString();
				yourLevel.text = GetCurrentLevel().ToString();
				switch (Localization.language)
				{
				case "English":
				case "Chinese":
				case "German":
				case "French":
					startMissionName.text = cutscenesNames[6];
					break;
				case "Russian":
					startMissionName.text = cutscenesNamesRus[6];
					break;
				}
				GameManager.instance.ActivatePanel(-1);
				GameCameraMovement.instance.enabled = false;
				GameManager.instance.inAction = true;
				StartMissionEventWindow.PlayForward();
				openedId = missionIndex;
				openedNumber = number;
				preview.mainTexture = missionPreviews[6];
			}
			else if (choices[1] == 2)
			{
				levelRequirementsLabel.text = levelRequirements[4].ToString();
				yourLevel.text = GetCurrentLevel().ToString();
				switch (Localization.language)
				{
				case "English":
				case "Chinese":
				case "German":
				case "French":
					startMissionName.text = cutscenesNames[7];
					break;
				case "Russian":
					startMissionName.text = cutscenesNamesRus[7];
					break;
				}
				GameManager.instance.ActivatePanel(-1);
				GameCameraMovement.instance.enabled = false;
				GameManager.instance.inAction = true;
				StartMissionEventWindow.PlayForward();
				openedId = missionIndex;
				openedNumber = number;
				preview.mainTexture = missionPreviews[7];
			}
			else
			{
				levelRequirementsLabel.text = levelRequirements[4].ToString();
				yourLevel.text = GetCurrentLevel().ToString();
				switch (Localization.language)
				{
				case "English":
				case "Chinese":
				case "German":
				case "French":
					startMissionName.text = cutscenesNames[9];
					break;
				case "Russian":
					startMissionName.text = cutscenesNamesRus[9];
					break;
				}
				GameManager.instance.ActivatePanel(-1);
				GameCameraMovement.instance.enabled = false;
				GameManager.instance.inAction = true;
				StartMissionEventWindow.PlayForward();
				openedId = missionIndex;
				openedNumber = number;
				preview.mainTexture = missionPreviews[9];
			}
			break;
		case 5:
			// Mission 5 follows the same tree with entries 10 and 11 under choices[0] 1; after
			// that the choices[1] == 2 branch uses entry 13 and the last else uses 12.
			if (choices[0] == 1)
			{
				if (choices[1] == 1)
				{
					levelRequirementsLabel.text = levelRequirements[5].ToString();
					yourLevel.text = GetCurrentLevel().ToString();
					switch (Localization.language)
					{
					case "English":
					case "Chinese":
					case "German":
					case "French":
						startMissionName.text = cutscenesNames[10];
						break;
					case "Russian":
						startMissionName.text = cutscenesNamesRus[10];
						break;
					}
					GameManager.instance.ActivatePanel(-1);
					GameCameraMovement.instance.enabled = false;
					GameManager.instance.inAction = true;
					StartMissionEventWindow.PlayForward();
					openedId = missionIndex;
					openedNumber = number;
					preview.mainTexture = missionPreviews[10];
					break;
				}
				levelRequirementsLabel.text = levelRequirements[5].ToString();
				yourLevel.text = GetCurrentLevel().ToString();
				switch (Localization.language)
				{
				case "English":
				case "Chinese":
				case "German":
				case "French":
					startMissionName.text = cutscenesNames[11];
					break;
				case "Russian":
					startMissionName.text = cutscenesNamesRus[11];
					break;
				}
				GameManager.instance.ActivatePanel(-1);
				GameCameraMovement.instance.enabled = false;
				GameManager.instance.inAction = true;
				StartMissionEventWindow.PlayForward();
				openedId = missionIndex;
				openedNumber = number;
				preview.mainTexture = missionPreviews[11];
			}
			else if (choices[1] == 2)
			{
				levelRequirementsLabel.text = levelRequirements[5].ToString();
				yourLevel.text = GetCurrentLevel().ToString();
				switch (Localization.language)
				{
				case "English":
				case "Chinese":
				case "German":
				case "French":
					startMissionName.text = cutscenesNames[13];
					break;
				case "Russian":
					startMissionName.text = cutscenesNamesRus[13];
					break;
				}
				GameManager.instance.ActivatePanel(-1);
				GameCameraMovement.instance.enabled = false;
				GameManager.instance.inAction = true;
				StartMissionEventWindow.PlayForward();
				openedId = missionIndex;
				openedNumber = number;
				preview.mainTexture = missionPreviews[13];
			}
			else
			{
				levelRequirementsLabel.text = levelRequirements[5].ToString();
				yourLevel.text = GetCurrentLevel().ToString();
				switch (Localization.language)
				{
				case "English":
				case "Chinese":
				case "German":
				case "French":
					startMissionName.text = cutscenesNames[12];
					break;
				case "Russian":
					startMissionName.text = cutscenesNamesRus[12];
					break;
				}
				GameManager.instance.ActivatePanel(-1);
				GameCameraMovement.instance.enabled = false;
				GameManager.instance.inAction = true;
				StartMissionEventWindow.PlayForward();
				openedId = missionIndex;
				openedNumber = number;
				preview.mainTexture = missionPreviews[12];
			}
			break;
		// Reached only for a matching index of 6 or more. The node gets noCampaignEvent, that
		// event starts at once, currentOpenedMission advances and the map is redrawn before the
		// node is marked visited; RefreshCampaignNods does nothing once the counter passes 6.
		default:
			GameManager.instance.currentNods[number].eventHere = noCampaignEvent;
			GameManager.instance.StartEvent(noCampaignEvent);
			currentOpenedMission++;
			RefreshCampaignNods();
			GameManager.instance.currentNods[number].WasHere = true;
			break;
		}
	}
	/// <summary>
	/// Starts the cutscene coroutine for openedId through the same choice tree that picked the name
	/// and preview, so each branch lines up with one preview index. Example: openedId 4 with
	/// choices 1 and 1 showed preview 8 and starts RedemptionStart. An openedId outside 0 to 6
	/// starts nothing, though the window still plays back.
	/// </summary>
	public void StartMission()
	{
		// Parks the first equipment tooltip at local position (-2000, -2000) before the window
		// closes.
		GameManager.instance.equipTooltips[0].body.localPosition = new Vector3(-2000f, -2000f, 0f);
		StartMissionEventWindow.PlayReverse();
		switch (openedId)
		{
		case 0:
			StartCoroutine(AJobWellDone1());
			break;
		case 1:
			StartCoroutine(AMysteriousStormBegin());
			break;
		case 2:
			if (choices[0] == 1)
			{
				StartCoroutine(Altestra3Begin());
			}
			else
			{
				StartCoroutine(ASilentAttackStart());
			}
			break;
		case 3:
			if (choices[0] == 1)
			{
				StartCoroutine(AnObeliskBegin());
			}
			else
			{
				StartCoroutine(TooMuchTrouble1Start());
			}
			break;
		case 4:
			if (choices[0] == 1)
			{
				if (choices[1] == 1)
				{
					StartCoroutine(RedemptionStart());
				}
				else
				{
					StartCoroutine(RevengeOfTheDead());
				}
			}
			else if (choices[1] == 2)
			{
				StartCoroutine(AnUnexpectedAttackStart());
			}
			else
			{
				StartCoroutine(AWarmWelcome());
			}
			break;
		case 5:
			if (choices[0] == 1)
			{
				if (choices[1] == 1)
				{
					StartCoroutine(HidingInGarbageStart());
				}
				else
				{
					StartCoroutine(MissionCompletedBegin());
				}
			}
			else if (choices[1] == 2)
			{
				StartCoroutine(ChasingATraitor());
			}
			else
			{
				StartCoroutine(ADeal());
			}
			break;
		case 6:
			// Case 6 is set up by StartEndMission and adds choices[2]: for example 1, 1, 1 gives
			// SettlingAScore (preview 14) and 2, 2, 2 gives CrushingADeal (preview 19).
			if (choices[0] == 1)
			{
				if (choices[1] == 1)
				{
					if (choices[2] == 1)
					{
						StartCoroutine(SettlingAScore());
					}
					else
					{
						StartCoroutine(Gratitude());
					}
				}
				else if (choices[2] == 1)
				{
					StartCoroutine(ARaid());
				}
				else
				{
					StartCoroutine(ADiscord());
				}
			}
			else if (choices[1] == 2)
			{
				if (choices[2] == 1)
				{
					StartCoroutine(Justice());
				}
				else
				{
					StartCoroutine(CrushingADeal());
				}
			}
			else if (choices[2] == 1)
			{
				StartCoroutine(Consequences());
			}
			else
			{
				StartCoroutine(RunningFromADeal());
			}
			break;
		}
	}
	/// <summary>
	/// Closes the window without starting anything and hands control back: inAction off, camera
	/// movement on, panel 0 active. openedId keeps its value.
	/// </summary>
	public void CancelMission()
	{
		StartMissionEventWindow.PlayReverse();
		GameManager.instance.inAction = false;
		GameCameraMovement.instance.enabled = true;
		GameManager.instance.ActivatePanel(0);
	}
	/// <summary>
	/// Returns the highest level in the squad, or 0 for an empty squad; levels 3, 5 and 2 give 5.
	/// </summary>
	public int GetCurrentLevel()
	{
		int highestLevel = 0;
		for (int i = 0; i < GameManager.instance.squad.Count; i++)
		{
			highestLevel = Mathf.Max(GameManager.instance.squad[i].level, highestLevel);
		}
		return highestLevel;
	}
	/// <summary>
	/// Opens the final mission's window once currentOpenedMission is 6 or more in game mode 0, with
	/// openedId fixed at 6 and openedNumber taken from the current map position instead of a node
	/// number. Outside that case it only clears inAction.
	/// </summary>
	public void StartEndMission()
	{
		if (currentOpenedMission >= 6 && GameManager.instance.gameMode == 0)
		{
			// The three choices select entries 14 to 21 of names and previews, in the same order
			// as case 6 of StartMission; all show levelRequirements[6].
			if (choices[0] == 1)
			{
				if (choices[1] == 1)
				{
					if (choices[2] == 1)
					{
						levelRequirementsLabel.text = levelRequirements[6].ToString();
						yourLevel.text = GetCurrentLevel().ToString();
						switch (Localization.language)
						{
						case "English":
						case "Chinese":
						case "German":
						case "French":
							startMissionName.text = cutscenesNames[14];
							break;
						case "Russian":
							startMissionName.text = cutscenesNamesRus[14];
							break;
						}
						GameManager.instance.ActivatePanel(-1);
						GameCameraMovement.instance.enabled = false;
						GameManager.instance.inAction = true;
						StartMissionEventWindow.PlayForward();
						openedId = 6;
						openedNumber = GameManager.instance.currentPosition;
						preview.mainTexture = missionPreviews[14];
					}
					else
					{
						levelRequirementsLabel.text = levelRequirements[6].ToString();
						yourLevel.text = GetCurrentLevel().ToString();
						switch (Localization.language)
						{
						case "English":
						case "Chinese":
						case "German":
						case "French":
							startMissionName.text = cutscenesNames[15];
							break;
						case "Russian":
							startMissionName.text = cutscenesNamesRus[15];
							break;
						}
						GameManager.instance.ActivatePanel(-1);
						GameCameraMovement.instance.enabled = false;
						GameManager.instance.inAction = true;
						StartMissionEventWindow.PlayForward();
						openedId = 6;
						openedNumber = GameManager.instance.currentPosition;
						preview.mainTexture = missionPreviews[15];
					}
				}
				else if (choices[2] == 1)
				{
					levelRequirementsLabel.text = levelRequirements[6].ToString();
					yourLevel.text = GetCurrentLevel().ToString();
					switch (Localization.language)
					{
					case "English":
					case "Chinese":
					case "German":
					case "French":
						startMissionName.text = cutscenesNames[16];
						break;
					case "Russian":
						startMissionName.text = cutscenesNamesRus[16];
						break;
					}
					GameManager.instance.ActivatePanel(-1);
					GameCameraMovement.instance.enabled = false;
					GameManager.instance.inAction = true;
					StartMissionEventWindow.PlayForward();
					openedId = 6;
					openedNumber = GameManager.instance.currentPosition;
					preview.mainTexture = missionPreviews[16];
				}
				else
				{
					levelRequirementsLabel.text = levelRequirements[6].ToString();
					yourLevel.text = GetCurrentLevel().ToString();
					switch (Localization.language)
					{
					case "English":
					case "Chinese":
					case "German":
					case "French":
						startMissionName.text = cutscenesNames[17];
						break;
					case "Russian":
						startMissionName.text = cutscenesNamesRus[17];
						break;
					}
					GameManager.instance.ActivatePanel(-1);
					GameCameraMovement.instance.enabled = false;
					GameManager.instance.inAction = true;
					StartMissionEventWindow.PlayForward();
					openedId = 6;
					openedNumber = GameManager.instance.currentPosition;
					preview.mainTexture = missionPreviews[17];
				}
			}
			else if (choices[1] == 2)
			{
				if (choices[2] == 1)
				{
					levelRequirementsLabel.text = levelRequirements[6].ToString();
					yourLevel.text = GetCurrentLevel().ToString();
					switch (Localization.language)
					{
					case "English":
					case "Chinese":
					case "German":
					case "French":
						startMissionName.text = cutscenesNames[18];
						break;
					case "Russian":
						startMissionName.text = cutscenesNamesRus[18];
						break;
					}
					GameManager.instance.ActivatePanel(-1);
					GameCameraMovement.instance.enabled = false;
					GameManager.instance.inAction = true;
					StartMissionEventWindow.PlayForward();
					openedId = 6;
					openedNumber = GameManager.instance.currentPosition;
					preview.mainTexture = missionPreviews[18];
				}
				else
				{
					levelRequirementsLabel.text = levelRequirements[6].ToString();
					yourLevel.text = GetCurrentLevel().ToString();
					switch (Localization.language)
					{
					case "English":
					case "Chinese":
					case "German":
					case "French":
						startMissionName.text = cutscenesNames[19];
						break;
					case "Russian":
						startMissionName.text = cutscenesNamesRus[19];
						break;
					}
					GameManager.instance.ActivatePanel(-1);
					GameCameraMovement.instance.enabled = false;
					GameManager.instance.inAction = true;
					StartMissionEventWindow.PlayForward();
					openedId = 6;
					openedNumber = GameManager.instance.currentPosition;
					preview.mainTexture = missionPreviews[19];
				}
			}
			else if (choices[2] == 1)
			{
				levelRequirementsLabel.text = levelRequirements[6].ToString();
				yourLevel.text = GetCurrentLevel().ToString();
				switch (Localization.language)
				{
				case "English":
				case "Chinese":
				case "German":
				case "French":
					startMissionName.text = cutscenesNames[20];
					break;
				case "Russian":
					startMissionName.text = cutscenesNamesRus[20];
					break;
				}
				GameManager.instance.ActivatePanel(-1);
				GameCameraMovement.instance.enabled = false;
				GameManager.instance.inAction = true;
				StartMissionEventWindow.PlayForward();
				openedId = 6;
				openedNumber = GameManager.instance.currentPosition;
				preview.mainTexture = missionPreviews[20];
			}
			else
			{
				levelRequirementsLabel.text = levelRequirements[6].ToString();
				yourLevel.text = GetCurrentLevel().ToString();
				switch (Localization.language)
				{
				case "English":
				case "Chinese":
				case "German":
				case "French":
					startMissionName.text = cutscenesNames[21];
					break;
				case "Russian":
					startMissionName.text = cutscenesNamesRus[21];
					break;
				}
				GameManager.instance.ActivatePanel(-1);
				GameCameraMovement.instance.enabled = false;
				GameManager.instance.inAction = true;
				StartMissionEventWindow.PlayForward();
				openedId = 6;
				openedNumber = GameManager.instance.currentPosition;
				preview.mainTexture = missionPreviews[21];
			}
		}
		else
		{
			GameManager.instance.inAction = false;
		}
		// This check is separate from the one above and runs after either branch: in FreeMode the
		// event stored on the current node starts.
		if (GameManager.instance.gameMode == GameManager.GameMode.FreeMode)
		{
			GameManager.instance.StartEvent(GameManager.instance.currentNods[GameManager.instance.currentPosition].eventHere);
		}
	}
}
