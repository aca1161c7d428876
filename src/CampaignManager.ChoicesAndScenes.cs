/*
 * Plays scripted story scenes between campaign missions and records the player's story choices.
 * Each scene coroutine calls DeactivateGame, fades to black, hides the map camera and nodes,
 * spawns a cutscene prefab from Resources into instantiatedObject and shows timed, localized
 * dialog lines. It then either builds a battle and hands control to ActivateBattle, or ends the
 * campaign. MakeChoice1 and MakeChoice2 store the picked option in choices according to
 * currentOpenedMission, branch on earlier entries, and start DeactivateDialog to hide the choice
 * panel. ActivateGame undoes DeactivateGame's state on the return to the map, and AfterBattle
 * tears a fight down while leaving the map hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Apex.AI.Components;

public partial class CampaignManager : MonoBehaviour {

	#region Consequences
	/// <summary>
	/// Coroutine with a fixed timeline: a cutscene with three squad-leader lines, then the prefab
	/// is swapped for battle map 30 and the battle starts. The waits add up to roughly 55 seconds
	/// before ActivateBattle runs.
	/// </summary>
	IEnumerator Consequences()
	{
		questPartIs = 0;
		DeactivateGame();
		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1);
		GameCameraMovement.instance.gameObject.SetActive(false);
		GameManager.instance.nodsParent.SetActive(false);
		// Scene objects are swapped only while the black screen is fully faded in, one second
		// after PlayForward, so the change is not visible.
		currentLoadedObject = Resources.Load("StoryCutscenes/21AcceptingADeal");
		// The cutscene is placed at (1000,1000,1000), well away from the origin where the battle
		// map is spawned later in this coroutine.
		instantiatedObject = Instantiate(currentLoadedObject,new Vector3(1000,1000,1000),Quaternion.identity) as GameObject;
		// Needs a CutscenePlayerModels component on the new instance and at least one squad
		// member.
		AssignCharacterModels();
		InterfaceManager.instance.blackScreen.PlayReverse();
		yield return new WaitForSeconds(5);
		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1);
		
		// Every light in GameManager.lights is switched off and skybox 1 is applied while the
		// screen is black, before the second fade-out.
		for (int i = 0; i < GameManager.instance.lights.Length; i++) {
			GameManager.instance.lights[i].SetActive(false);
		}
		
		RenderSettings.skybox = GameManager.instance.skyboxes[1];
		InterfaceManager.instance.blackScreen.PlayReverse();
		yield return new WaitForSeconds(6);
		dialogWindow.SetActive(true);
		// A language not listed here leaves dialogLabel showing whatever text it already had.
		switch(Localization.language)
		{
		case("English"):
			dialogLabel.text = "Finally, a good rest. That's what've needed after all we've been through.";
			break;
		case("Russian"):
			dialogLabel.text = "Наконец-то, хороший отдых. Я нуждался в нем после всего что мы пережили.";
			break;
		case("Chinese"):
			dialogLabel.text = "终于可以好好休息了。在经历所有事情之后,这就是我们所需要的。";
			break;
		case("French"):
			dialogLabel.text = "Enfin, un bon repos. C’est ce qu’il nous fallait après ce que nous avons traversé.";
			break;
		case("German"):
			dialogLabel.text = "Nun endlich eine kurze Pause. Das ist was wir schon lange gebraucht haben, nachdem wir einiges durchmachen mussten.";
			break;
		case("Spanish"):
			dialogLabel.text = "Por fin, un buen descanso. Eso era lo que necesitábamos después de todo lo que hemos pasado.";
			break;
		}
		for (int i = 0; i < fixedDialogModels.Length; i++) {
			// No index equals -1, so this turns every fixed portrait off and leaves only the
			// skinned dialogWindowModel visible.
			fixedDialogModels[i].SetActive(i == -1);
		}
		dialogWindowModel.gameObject.SetActive(true);
		// The speaker portrait and name always come from squad[0], so the squad must not be empty.
		dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad[0].name;
		yield return new WaitForSeconds(6);
		dialogWindow.SetActive(false);
		yield return new WaitForSeconds(1);
		
		dialogWindow.SetActive(true);
		switch(Localization.language)
		{
		case("English"):
			dialogLabel.text = "I'm sure we will have enough money for some time... But after that, I don't know...";
			break;
		case("Russian"):
			dialogLabel.text = "Я уверен что на какое-то время денег нам хватит... Но после этого я даже незнаю...";
			break;
		case("Chinese"):
			dialogLabel.text = "我相信这些钱够我们用一段时间......但之后，我就不知道了......";
			break;
		case("French"):
			dialogLabel.text = "Je suis certain que nous aurons assez d’argent pour un moment… mais après ça je ne sais pas...";
			break;
		case("German"):
			dialogLabel.text = "Ich bin sicher, das wir für einige Zeit genügend Geld haben werden ... Und danach weiß ich nicht was kommen wird ...";
			break;
		case("Spanish"):
			dialogLabel.text = "Estoy seguro que tendremos suficiente dinero por un tiempo… pero luego de eso, no lo sé…";
			break;
		}
		for (int i = 0; i < fixedDialogModels.Length; i++) {
			fixedDialogModels[i].SetActive(i == -1);
		}
		dialogWindowModel.gameObject.SetActive(true);
		dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad[0].name;
		yield return new WaitForSeconds(6);
		dialogWindow.SetActive(false);
		yield return new WaitForSeconds(2);
		
		dialogWindow.SetActive(true);
		switch(Localization.language)
		{
		case("English"):
			dialogLabel.text = "What the hell is this!";
			break;
		case("Russian"):
			dialogLabel.text = "Это ещё что такое!";
			break;
		case("Chinese"):
			dialogLabel.text = "这到底是什么！";
			break;
		case("French"):
			dialogLabel.text = "Mais qu’est-ce que c’est que ça !";
			break;
		case("German"):
			dialogLabel.text = "Was zur Hölle ist das!";
			break;
		case("Spanish"):
			dialogLabel.text = "¡Qué demonios es esto!";
			break;
		}
		for (int i = 0; i < fixedDialogModels.Length; i++) {
			fixedDialogModels[i].SetActive(i == -1);
		}
		dialogWindowModel.gameObject.SetActive(true);
		dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad[0].name;
		yield return new WaitForSeconds(5);
		
		dialogWindow.SetActive(false);
		yield return new WaitForSeconds(16);
		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1);
		Destroy(instantiatedObject);
		currentLoadedObject = null;
		
		// The cutscene instance is destroyed before the battle map loads, so instantiatedObject
		// can be reused for the map.
		currentLoadedObject = Resources.Load("StoryMissions/21ConsequencesBattle");
		// The chained assignment makes the map instance both the battle slot's model and
		// instantiatedObject, so a later ActivateGame would destroy it. The load result must be a
		// GameObject, or the cast yields null and the next line throws.
		fbm.fBattlePrefabs[30].model = instantiatedObject = Instantiate(currentLoadedObject,Vector3.zero,Quaternion.identity) as GameObject;
		// The battle prefab must have a direct child named Cells; otherwise Find returns null and
		// reading gameObject throws.
		fbm.fBattlePrefabs[30].fixedCellsParent = fbm.fBattlePrefabs[30].model.transform.Find("Cells").gameObject;
		GameManager.instance.StartBattle(30, new Result[0], EnemiesType.Bandits, MissionType.KillEveryone);
		yield return new WaitForSeconds(1);
		InterfaceManager.instance.blackScreen.PlayReverse();
		ActivateBattle();
	}
	/// <summary>
	/// Coroutine for the other story branch: a cutscene with a hostile pilot line and a
	/// squad-leader line, after which the campaign ends in victory instead of a battle. Unlike
	/// Consequences, it does not call AssignCharacterModels.
	/// </summary>
	IEnumerator RunningFromADeal()
	{
		questPartIs = 0;
		DeactivateGame();
		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1);
		GameCameraMovement.instance.gameObject.SetActive(false);
		GameManager.instance.nodsParent.SetActive(false);
		currentLoadedObject = Resources.Load("StoryCutscenes/22RunningFromADeal");
		instantiatedObject = Instantiate(currentLoadedObject,new Vector3(1000,1000,1000),Quaternion.identity) as GameObject;
		InterfaceManager.instance.blackScreen.PlayReverse();

		yield return new WaitForSeconds(7);
		dialogWindow.SetActive(true);
		switch(Localization.language)
		{
		case("English"):
			dialogLabel.text = "This is the message from the ancient ones for you: Nobody can hurt the servants of the ancient order and leave unpunished. ";
			break;
		case("Russian"):
			dialogLabel.text = "Вам сообщение от древних: Никто не может причинить вред служителям древнего порядка и уйти безнаказанными.";
			break;
		case("Chinese"):
			dialogLabel.text = "这是古代人给你的信息：没有人能够伤害古代法令的仆人且不受惩罚。";
			break;
		case("French"):
			dialogLabel.text = "Ceci est un message des Anciens pour vous : Personne ne peut blesser les servants de l’ordre ancien et partir impuni. ";
			break;
		case("German"):
			dialogLabel.text = "Dies ist eine Nachricht der Älteren für dich: Niemand kann die Diener des alten Ordens verletzen und ungestraft davonkommen. ";
			break;
		case("Spanish"):
			dialogLabel.text = "Este es el mensaje de los antiguos para ti: nadie puede hacerle daño a los sirvientes de la antigua orden y marcharse sin ser castigado. ";
			break;
		}
		for (int i = 0; i < fixedDialogModels.Length; i++) {
			// Only fixed portrait 8 is shown, and the skinned model is hidden, because this
			// speaker is not a squad member.
			fixedDialogModels[i].SetActive(i == 8);
		}
		dialogWindowModel.gameObject.SetActive(false);
		// This speaker name is one literal string and does not change with Localization.language.
		dialogName.text = "Vengeance pilot";
		yield return new WaitForSeconds(8);
		
		dialogWindow.SetActive(false);
		yield return new WaitForSeconds(5);
		
		dialogWindow.SetActive(true);
		switch(Localization.language)
		{
		case("English"):
			dialogLabel.text = "Critical damage to the ship! Hang on guys! ";
			break;
		case("Russian"):
			dialogLabel.text = "Критические повреждения корабля! Держитесь парни!";
			break;
		case("Chinese"):
			dialogLabel.text = "飞船受到严重伤害！ 挺住！";
			break;
		case("French"):
			dialogLabel.text = "Dégâts critiques au vaisseau ! Tenez bon les gars ! ";
			break;
		case("German"):
			dialogLabel.text = "Ein kritischer Schaden für das Schiff! Macht schon, Leute!";
			break;
		case("Spanish"):
			dialogLabel.text = "¡Daño critico a la nave! ¡Sujétense muchachos!";
			break;
		}
		for (int i = 0; i < fixedDialogModels.Length; i++) {
			fixedDialogModels[i].SetActive(i == -1);
		}
		dialogWindowModel.gameObject.SetActive(true);
		dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad[0].name;
		yield return new WaitForSeconds(3.5f);
		
		dialogWindow.SetActive(false);
		yield return new WaitForSeconds(3);
		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1);
		Destroy(instantiatedObject);
		currentLoadedObject = null;
		
		// The cursor is restored and this component is disabled by hand, because ActivateGame and
		// ActivateBattle are not called on this path.
		Cursor.visible = true;
		enabled = false;
		// Started through GameManager's StartCoroutine, so the victory coroutine belongs to
		// GameManager's object rather than to this component.
		GameManager.instance.StartCoroutine(GameManager.instance.GameVictory());
	}
	#endregion
	#region Choosing
	/// <summary>
	/// Handles the first button of the story choice panel. Mission values other than 2, 4 and 6
	/// only play the click sound and close the panel.
	/// </summary>
	public void MakeChoice1()
	{
		GameCameraMovement.instance.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.interfaceSounds[15]);
		switch(currentOpenedMission)
		{
		case(2):
			// choices[0] is read by later missions: a value of 1 sends mission 4 to ObeliskChoice1
			// or ObeliskChoice2 and sends mission 6 straight to CloseTooMuchTrouble.
			choices[0] = 1;
			instantiatedObject.GetComponent<Animator>().SetTrigger("Choice1");
			StartCoroutine(AMysteriousStormChoice1());
			Cursor.visible = false;
			break;
		case(4):
			choices[1] = 1;
			Cursor.visible = false;
			if(choices[0] == 1)
				StartCoroutine(ObeliskChoice1());
			else 
				StartCoroutine(CloseTooMuchTrouble());
			break;
		case(6):
			// In mission 6 the bonus is paid only if choices[0] is not 1 and choices[1] is not 2.
			// For example, choices 2 then 1 pays 1500, while choices 1 then anything pays nothing.
			choices[2] = 1;
			if(choices[0] == 1)
				StartCoroutine(CloseTooMuchTrouble());
			else if(choices[1] == 2)
				StartCoroutine(CloseTooMuchTrouble());
			else
			{
				GameManager.instance.currentMoney += 1500;
				GameManager.instance.statusMessage.Add("+1500 credits",Color.green,0f);
				GameManager.instance.statusMessage.transform.parent.GetComponent<AudioSource>().Play();
				// The credits label is rewritten here by hand so it shows the new balance at once.
				GameManager.instance.creditsLabel.text = GameManager.instance.currentMoney.ToString();
				StartCoroutine(CloseTooMuchTrouble());
			}
			break;
		};
		// Runs after every branch, including unmatched mission values, so the panel always closes.
		StartCoroutine(DeactivateDialog());	
	}
	/// <summary>
	/// Mirror of MakeChoice1 that stores 2. In mission 6 the bonus branch is replaced by
	/// RefuseTheDeal, with no money change.
	/// </summary>
	public void MakeChoice2()
	{
		GameCameraMovement.instance.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.interfaceSounds[15]);
		switch(currentOpenedMission)
		{
		case(2):
			choices[0] = 2;
			instantiatedObject.GetComponent<Animator>().SetTrigger("Choice2");
			StartCoroutine(AMysteriousStormChoice2());
			Cursor.visible = false;
			break;
		case(4):
			choices[1] = 2;
			Cursor.visible = false;
			if(choices[0] == 1)
				StartCoroutine(ObeliskChoice2());
			else 
				StartCoroutine(CloseTooMuchTrouble());
			break;
		case(6):
			choices[2] = 2;
			if(choices[0] == 1)
				StartCoroutine(CloseTooMuchTrouble());
			else if(choices[1] == 2)
				StartCoroutine(CloseTooMuchTrouble());
			else
				StartCoroutine(RefuseTheDeal());
			break;
		};
		StartCoroutine(DeactivateDialog());
	}
	/// <summary>
	/// Shrinks and moves both buttons back first, then fades the panel, and deactivates it 1.5
	/// seconds after the call.
	/// </summary>
	IEnumerator DeactivateDialog()
	{
		choice1.GetComponent<TweenScale>().PlayReverse();
		choice1.GetComponent<TweenPosition>().PlayReverse();
		choice2.GetComponent<TweenScale>().PlayReverse();
		choice2.GetComponent<TweenPosition>().PlayReverse();
		yield return new WaitForSeconds(1);
		storyChoiceDialog.GetComponent<TweenAlpha>().PlayReverse();
		yield return new WaitForSeconds(0.5f);
		storyChoiceDialog.SetActive(false);
	}
	#endregion
	#region Methods
	public void LoadResourcesObject(string path)
	{
	}
	public void UnloadResourcesObject()
	{
	}
	/// <summary>
	/// Skins every model of cutscene slot n with squad member n-1, or hides the model when the
	/// squad is too small. For a squad of 3, the player4 and player5 models are hidden. Slot 1 is
	/// always skinned, so the squad needs at least one member.
	/// </summary>
	public void AssignCharacterModels()
	{
		CutscenePlayerModels playerModels = instantiatedObject.GetComponent<CutscenePlayerModels>();
		for (int i = 0; i < playerModels.player1Models.Length; i++) {
			playerModels.player1Models[i].ActivateSkin(GameManager.instance.squad[0]);
		}
		for (int i = 0; i < playerModels.player2Models.Length; i++) {
			if(GameManager.instance.squad.Count > 1)
				playerModels.player2Models[i].ActivateSkin(GameManager.instance.squad[1]);
			else 
				playerModels.player2Models[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < playerModels.player3Models.Length; i++) {
			if(GameManager.instance.squad.Count > 2)
				playerModels.player3Models[i].ActivateSkin(GameManager.instance.squad[2]);
			else 
				playerModels.player3Models[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < playerModels.player4Models.Length; i++) {
			if(GameManager.instance.squad.Count > 3)
				playerModels.player4Models[i].ActivateSkin(GameManager.instance.squad[3]);
			else 
				playerModels.player4Models[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < playerModels.player5Models.Length; i++) {
			if(GameManager.instance.squad.Count > 4)
				playerModels.player5Models[i].ActivateSkin(GameManager.instance.squad[4]);
			else 
				playerModels.player5Models[i].gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Entry step for every story scene; ActivateGame or ActivateBattle later set enabled and the
	/// cursor back.
	/// </summary>
	public void DeactivateGame()
	{
		enabled = true;
		Cursor.visible = false;
		// The mission counter goes up before RefreshCampaignNods, so the refresh sees the new
		// mission. Each scene start therefore advances it by exactly one.
		currentOpenedMission++;
		RefreshCampaignNods();
		MusicPlayer.instance.StartCoroutine(MusicPlayer.instance.FadeMusic());
		// openedNumber must be a valid index into currentNods.
		GameManager.instance.currentNods[openedNumber].WasHere = true;
	}
	/// <summary>
	/// Returns from a scene to the campaign map: it frees the loaded instance, restores music, the
	/// camera at 60/45 degrees and the nodes, shows panel 0, clears inAction and saves. cameraCheck
	/// then keeps enforcing the rotation.
	/// </summary>
	public void ActivateGame()
	{
		if(instantiatedObject)
			Destroy(instantiatedObject);
		currentLoadedObject = null;
		MusicPlayer.instance.StartCoroutine(MusicPlayer.instance.UnFadeMusic());
		GameCameraMovement.instance.gameObject.SetActive(true);
		GameCameraMovement.instance.transform.rotation = Quaternion.Euler(60,45,0);
		GameManager.instance.nodsParent.SetActive(true);
		GameManager.instance.ActivatePanel(0);
		GameCameraMovement.instance.enabled = true;
		GameManager.instance.inAction = false;
		Cursor.visible = true;
		enabled = false;
		InterfaceManager.instance.blackScreen.PlayReverse();
		GameManager.instance.SaveGame();
		StartCoroutine(cameraCheck());
	}
	IEnumerator cameraCheck()
	{
		yield return new WaitForSeconds(0.6f);
		// This keeps reapplying the 60/45 rotation every 0.1 s, after an initial 0.6 s, until the
		// yaw reads 45.
		while (Mathf.Abs(Mathf.DeltaAngle(GameCameraMovement.instance.transform.eulerAngles.y, 45)) > 0.01f) {
			yield return new WaitForSeconds(0.1f);
			GameCameraMovement.instance.transform.rotation = Quaternion.Euler(60,45,0);	
		}
	}
	/// <summary>
	/// Unlike ActivateGame, this leaves the node parent hidden and does not fade the black screen
	/// or save; Consequences fades the screen itself.
	/// </summary>
	public void ActivateBattle()
	{
		MusicPlayer.instance.StartCoroutine(MusicPlayer.instance.UnFadeMusic());
		GameCameraMovement.instance.gameObject.SetActive(true);
		GameCameraMovement.instance.enabled = true;
		Cursor.visible = true;
		enabled = false;
	}
	/// <summary>
	/// Clears the battle and passes GameManager an empty item list, so story battles grant
	/// experience but no loot. The map camera and nodes stay hidden after the fade.
	/// </summary>
	public void AfterBattle(int addedExp, List<int> deadIds)
	{
		BattleManager.instance.ClearBattle();
		GameManager.instance.AfterBattle(addedExp, new GameManager.InventoryItem[0], deadIds);
		Cursor.visible = false;
		MusicPlayer.instance.StartCoroutine(MusicPlayer.instance.FadeMusic());
		InterfaceManager.instance.blackScreen.PlayReverse();
		GameCameraMovement.instance.gameObject.SetActive(false);
		GameManager.instance.nodsParent.SetActive(false);
	}
	#endregion
}
