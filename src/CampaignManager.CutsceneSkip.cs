/*
 * When the Cancel button is pressed, this skips the cutscene that is playing and decides what
 * follows from openedId (the story stage), questPartIs (the part of that stage) and the earlier
 * answers stored in choices. Each skip stops this component's coroutines and hides dialogWindow,
 * then does one of three things. It loads a story mission prefab from Resources, wires it into
 * fbm.fBattlePrefabs at a fixed index and starts that battle; or it returns to the map, restoring
 * camera, nodes and panel, then saves; or it opens the two-option story choice dialog with
 * localized texts. SkinStageEnemies runs after some battles start and restyles their first enemies
 * once the battle has been built.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class CampaignManager: MonoBehaviour {
	/// <summary>
	/// Runs every frame while the component is enabled but acts only on the frame Cancel goes down.
	/// An openedId outside 0 to 6 matches no case, so the press does nothing. The stage cases read
	/// choices up to index 2, so stage 6 needs at least three recorded answers and stages 4 and 5
	/// need two.
	/// </summary>
	void Update () {
		if(Input.GetButtonDown("Cancel")){
			switch(openedId){
			case 0:
				// StopAllCoroutines only stops coroutines started on this component, so the
				// cutscene steps running here halt. Coroutines started on MusicPlayer or
				// GameManager keep running, which is why the music fade and the victory sequence
				// below are started on those objects.
				StopAllCoroutines();
				// The 100 credits are added only when the cutscene has not already added them. The
				// label is then rebuilt from the new total, so 250 credits show as 350.
				if(!firstCutMoneyAdded){
					GameManager.instance.currentMoney += 100;
					GameManager.instance.creditsLabel.text = GameManager.instance.currentMoney.ToString();
				}
				dialogWindow.SetActive(false);
				// The music unfade runs on MusicPlayer.instance, so it is not cut off by the
				// StopAllCoroutines call above.
				MusicPlayer.instance.StartCoroutine(MusicPlayer.instance.UnFadeMusic());
				GameCameraMovement.instance.gameObject.SetActive(true);
				GameManager.instance.nodsParent.SetActive(true);
				// The cutscene instance is destroyed and currentLoadedObject is cleared, so
				// nothing from the skipped scene stays referenced once control returns to the map.
				Destroy(instantiatedObject);
				currentLoadedObject = null;
				// Panel 0, an enabled camera and inAction set to false together hand control back
				// to the map. The black-screen tween is then played backwards.
				GameManager.instance.ActivatePanel(0);
				GameCameraMovement.instance.enabled = true;
				GameManager.instance.inAction = false;
				InterfaceManager.instance.blackScreen.PlayReverse();
				Cursor.visible = true;
				// Saving comes after every map-state restore above, so the saved game reflects the
				// state after the skip.
				GameManager.instance.SaveGame();
				// Turning the component off stops Update, so further Cancel presses are ignored
				// until other code enables it again.
				enabled = false;
				break;
			case 1:
				// With questPartIs at 0 the skip goes straight into battle 12. Any other value
				// instead jumps the cutscene animation to its end and opens a story choice.
				if(questPartIs == 0){
					StopAllCoroutines();
					dialogWindow.SetActive(false);
					Destroy(instantiatedObject);
					currentLoadedObject = null;
					// Resources.Load returns null when no asset exists at the path; Instantiate
					// would then throw, and nothing after it in this branch would run.
					currentLoadedObject = Resources.Load("StoryMissions/1MysteriousStorm");
					// The chained assignment stores the same new instance in instantiatedObject,
					// so a later skip or cleanup destroys it, and as the model of battle prefab
					// 12. This index must match the one passed to StartBattle two lines below.
					fbm.fBattlePrefabs[12].model = instantiatedObject = Instantiate(currentLoadedObject,Vector3.zero,Quaternion.identity) as GameObject;
					// fixedCellsParent is the prefab's child named "Cells". Transform.Find returns
					// null when that child is missing, and reading .gameObject would then throw.
					fbm.fBattlePrefabs[12].fixedCellsParent = fbm.fBattlePrefabs[12].model.transform.Find("Cells").gameObject;
					// The battle starts with prefab index 12, an empty Result array, psi-anomaly
					// enemies and a kill-everyone goal. The same call pattern, with a different
					// index, enemy type and goal, is repeated in every later battle branch.
					GameManager.instance.StartBattle(12,new Result[0],EnemiesType.PsiAnomaly,MissionType.KillEveryone);
					MusicPlayer.instance.StartCoroutine(MusicPlayer.instance.UnFadeMusic());
					GameCameraMovement.instance.gameObject.SetActive(true);
					GameCameraMovement.instance.enabled = true;
					Cursor.visible = true;
					enabled = false;
				}else{
					StopAllCoroutines();
					dialogWindow.SetActive(false);
					// Here the cutscene object is kept rather than destroyed. Its root Animator
					// gets the Skip trigger, and the scene stays behind the choice dialog opened
					// next.
					instantiatedObject.GetComponent<Animator>().SetTrigger("Skip");
					Cursor.visible = true;
					// The choice dialog is activated before its alpha tween plays, and both choice
					// buttons play their scale and position tweens forward.
					storyChoiceDialog.SetActive(true);
					storyChoiceDialog.GetComponent<TweenAlpha>().PlayForward();
					choice1.GetComponent<TweenScale>().PlayForward();
					choice1.GetComponent<TweenPosition>().PlayForward();
					choice2.GetComponent<TweenScale>().PlayForward();
					choice2.GetComponent<TweenPosition>().PlayForward();
					
					// Localization.language selects the two option texts. A language with no
					// matching case leaves choice1Text and choice2Text holding whatever text they
					// had before.
					switch(Localization.language){
					case "English":
						choice1Text.text = "Listen to the warning and travel to Altestra";
						choice2Text.text = "Continue your path as planned";
					break;
					case "Russian":
						choice1Text.text = "Послушать предупреждение и полететь на Альтестру";
						choice2Text.text = "Продолжить свой путь по плану";
					break;
					case "Chinese":
						choice1Text.text = "听取警告并前往奥特斯塔";
						choice2Text.text = "按计划继续前进";
						break;
					case "French":
						choice1Text.text = "Écouter l’avertissement et voyager vers Altestra";
						choice2Text.text = "Continuer comme prévu";
						break;
					case "German":
						choice1Text.text = "Höre dir die Warnung an und fliege nach Altestra";
						choice2Text.text = "Setze deine Reise wie geplant fort";
						break;
					case "Spanish":
						choice1Text.text = "Listen to the warning and travel to Altestra";
						choice2Text.text = "Continue your path as planned";
					break;
					}

					// The cutscene prefab must carry CutscenePlayerModels, and each model in its
					// three arrays must have an Animator. A missing component would throw here,
					// before enabled is set to false.
					CutscenePlayerModels modelsScript = instantiatedObject.GetComponent<CutscenePlayerModels>();
					
					// Disabling each model's Animator freezes the character models in place while
					// the player makes the choice.
					for(int i=0; i<modelsScript.player1Models.Length;i++){
						modelsScript.player1Models[i].GetComponent<Animator>().enabled = false;
					}
					for(int i=0; i<modelsScript.player3Models.Length;i++){
						modelsScript.player3Models[i].GetComponent<Animator>().enabled = false;
					}
					for(int i=0; i<modelsScript.player2Models.Length;i++){
						modelsScript.player2Models[i].GetComponent<Animator>().enabled = false;
					}
					// The component stays off until other code enables it again for the cutscene
					// that follows the choice.
					enabled = false;
				}
				break;
			case 2:
				// Stage 2 branches on the first story answer: value 1 takes the first branch, and
				// any other value takes the else branch.
				if(choices[0] == 1){
					if(questPartIs == 0){
						StopAllCoroutines();
						dialogWindow.SetActive(false);
						Destroy(instantiatedObject);
						currentLoadedObject = null;
						// Loads the stage mission and plugs it into battle slot 13 in the same way
						// as stage 1 uses slot 12.
						currentLoadedObject = Resources.Load("StoryMissions/3AltestraMission");
						fbm.fBattlePrefabs[13].model = instantiatedObject = Instantiate(currentLoadedObject,Vector3.zero,Quaternion.identity) as GameObject;
						fbm.fBattlePrefabs[13].fixedCellsParent = fbm.fBattlePrefabs[13].model.transform.Find("Cells").gameObject;
						GameManager.instance.StartBattle(13,new Result[0],EnemiesType.PsiAnomaly,MissionType.KillEveryone);
						MusicPlayer.instance.StartCoroutine(MusicPlayer.instance.UnFadeMusic());
						GameCameraMovement.instance.gameObject.SetActive(true);
						// Only the light at index 3 stays on; for example, with five lights,
						// indices 0, 1, 2 and 4 are turned off. The skybox at index 3 is chosen to
						// match.
						for(int i =0; i < GameManager.instance.lights.Length; i++){
							GameManager.instance.lights[i].SetActive(i == 3);
						}
						RenderSettings.skybox = GameManager.instance.skyboxes[3];
						GameCameraMovement.instance.enabled = true;
						Cursor.visible = true;
						enabled = false;
					}else{
						StopAllCoroutines();
						dialogWindow.SetActive(false);
						Destroy(instantiatedObject);
						currentLoadedObject = null;
						// On the return to the map every light is turned off and skybox 0 is
						// restored, undoing the index 3 setup of the battle branch above.
						for(int i =0; i < GameManager.instance.lights.Length; i++){
							GameManager.instance.lights[i].SetActive(false);
						}
						RenderSettings.skybox = GameManager.instance.skyboxes[0];
						MusicPlayer.instance.StartCoroutine(MusicPlayer.instance.UnFadeMusic());
						GameCameraMovement.instance.gameObject.SetActive(true);
						GameManager.instance.nodsParent.SetActive(true);
						GameManager.instance.ActivatePanel(0);
						GameCameraMovement.instance.enabled = true;
						GameManager.instance.inAction = false;
						InterfaceManager.instance.blackScreen.PlayReverse();
						Cursor.visible = true;
						GameManager.instance.SaveGame();
						enabled = false;
					}
				}else{
					// A first answer other than 1 leads to battle 14 when questPartIs is 0, or
					// back to the map otherwise.
					if(questPartIs == 0){
						StopAllCoroutines();
						dialogWindow.SetActive(false);
						Destroy(instantiatedObject);
						currentLoadedObject = null;
						currentLoadedObject = Resources.Load("StoryMissions/4SilentAttack");
						fbm.fBattlePrefabs[14].model = instantiatedObject = Instantiate(currentLoadedObject,Vector3.zero,Quaternion.identity) as GameObject;
						fbm.fBattlePrefabs[14].fixedCellsParent = fbm.fBattlePrefabs[14].model.transform.Find("Cells").gameObject;
						GameManager.instance.StartBattle(14,new Result[0],EnemiesType.PsiAnomaly,MissionType.KillEveryone);
						MusicPlayer.instance.StartCoroutine(MusicPlayer.instance.UnFadeMusic());
						GameCameraMovement.instance.gameObject.SetActive(true);
						GameCameraMovement.instance.enabled = true;
						Cursor.visible = true;
						enabled = false;
					}else{
						StopAllCoroutines();
						dialogWindow.SetActive(false);
						Destroy(instantiatedObject);
						currentLoadedObject = null;
						MusicPlayer.instance.StartCoroutine(MusicPlayer.instance.UnFadeMusic());
						GameCameraMovement.instance.gameObject.SetActive(true);
						GameManager.instance.nodsParent.SetActive(true);
						GameManager.instance.ActivatePanel(0);
						GameCameraMovement.instance.enabled = true;
						GameManager.instance.inAction = false;
						InterfaceManager.instance.blackScreen.PlayReverse();
						Cursor.visible = true;
						GameManager.instance.SaveGame();
						enabled = false;
					}
				}
				break;
			case 3:
				// In stage 3 with first answer 1, questPartIs 0 opens a choice; any other value
				// returns to the map. Unlike stage 1, no Skip trigger is sent and the model
				// animators are left running.
				if(choices[0] == 1){
					if(questPartIs == 0){
						StopAllCoroutines();
						dialogWindow.SetActive(false);
						// As in stage 1, the cutscene object stays alive and only its Animator
						// receives the Skip trigger.
						instantiatedObject.GetComponent<Animator>().SetTrigger("Skip");
						Cursor.visible = true;
						storyChoiceDialog.SetActive(true);
						storyChoiceDialog.GetComponent<TweenAlpha>().PlayForward();
						choice1.GetComponent<TweenScale>().PlayForward();
						choice1.GetComponent<TweenPosition>().PlayForward();
						choice2.GetComponent<TweenScale>().PlayForward();
						choice2.GetComponent<TweenPosition>().PlayForward();
						
						switch(Localization.language){
							case "English":
								choice1Text.text = "Accept and start a ritual";
								choice2Text.text = "Refuse and leave";
							break;
							case "Russian":
								choice1Text.text = "Согласиться и начать ритуал";
								choice2Text.text = "Отказаться и уйти";
							break;
							case "Chinese":
								choice1Text.text = "接受并开始一个仪式";
								choice2Text.text = "拒绝和离开";
								break;
							case "French":
								choice1Text.text = "Accepter et débuter le rituel";
								choice2Text.text = "Refuser et partir";
								break;
							case "German":
								choice1Text.text = "Akzeptiere und beginne das Ritual";
								choice2Text.text = "Verweigern und gehen";
								break;
							case "Spanish":
								choice1Text.text = "Acepta e inicia un ritual.";
								choice2Text.text = "Recházalo y márchate";
							break;
						}
						enabled = false;
					}else{
						StopAllCoroutines();
						dialogWindow.SetActive(false);
						Destroy(instantiatedObject);
						currentLoadedObject = null;
						MusicPlayer.instance.StartCoroutine(MusicPlayer.instance.UnFadeMusic());
						GameCameraMovement.instance.gameObject.SetActive(true);
						GameManager.instance.nodsParent.SetActive(true);
						GameManager.instance.ActivatePanel(0);
						GameCameraMovement.instance.enabled = true;
						GameManager.instance.inAction = false;
						InterfaceManager.instance.blackScreen.PlayReverse();
						Cursor.visible = true;
						GameManager.instance.SaveGame();
						enabled = false;
					}
				}else{
					if(questPartIs == 0){
						StopAllCoroutines();
						dialogWindow.SetActive(false);
						Destroy(instantiatedObject);
						currentLoadedObject = null;
						// Battle 16 uses bandit enemies. Here ActivateBattle is called in place of
						// the music, camera and cursor steps that the earlier battle branches
						// write out inline.
						currentLoadedObject = Resources.Load("StoryMissions/6TooMuchTroubleMission");
						fbm.fBattlePrefabs[16].model = instantiatedObject = Instantiate(currentLoadedObject,Vector3.zero,Quaternion.identity) as GameObject;
						fbm.fBattlePrefabs[16].fixedCellsParent = fbm.fBattlePrefabs[16].model.transform.Find("Cells").gameObject;
						GameManager.instance.StartBattle(16,new Result[0],EnemiesType.Bandits,MissionType.KillEveryone);
						ActivateBattle();
						enabled = false;
					}else{
						// This choice branch neither destroys the cutscene object nor sends it the
						// Skip trigger, so the scene stays as it was behind the dialog.
						StopAllCoroutines();
						dialogWindow.SetActive(false);
						Cursor.visible = true;
						storyChoiceDialog.SetActive(true);
						storyChoiceDialog.GetComponent<TweenAlpha>().PlayForward();
						choice1.GetComponent<TweenScale>().PlayForward();
						choice1.GetComponent<TweenPosition>().PlayForward();
						choice2.GetComponent<TweenScale>().PlayForward();
						choice2.GetComponent<TweenPosition>().PlayForward();
						
						switch(Localization.language){
							case "English":
						choice1Text.text = "Sell the artifact on the black market";
						choice2Text.text = "Continue your path as planned";
						break;
							case "Russian":
						choice1Text.text = "Продать артефакт на черном рынке";
						choice2Text.text = "Продолжить свой путь по плану";
						break;
							case "Chinese":
						choice1Text.text = "在黑市上出售艺术品";
						choice2Text.text = "按计划继续前进";
						break;
							case "French":
						choice1Text.text = "Vendre l’artéfact sur le marché noir";
						choice2Text.text = "Continuer comme prévu";
						break;
							case "German":
						choice1Text.text = "Verkaufe das Artefakt auf dem Schwarzmarkt";
						choice2Text.text = "Setze deinen Weg wie geplant fort";
						break;
							case "Spanish":
						choice1Text.text = "Vende el artefacto en el mercado negro.";
						choice2Text.text = "Sigue el plan.";
						break;
						}
						enabled = false;
					}
				}
				break;
			case 4:
				// Stage 4 reads two answers. With a first answer of 1, a second answer of 1 gives
				// battle 19 or a return to the game; any other second answer gives battle 17.
				if(choices[0] == 1){
					if(choices[1] == 1){
						if(questPartIs == 0){
							StopAllCoroutines();
							dialogWindow.SetActive(false);
							Destroy(instantiatedObject);
							currentLoadedObject = null;
							currentLoadedObject = Resources.Load("StoryMissions/9RedemptionBattle");
							fbm.fBattlePrefabs[19].model = instantiatedObject = Instantiate(currentLoadedObject,Vector3.zero,Quaternion.identity) as GameObject;
							fbm.fBattlePrefabs[19].fixedCellsParent = fbm.fBattlePrefabs[19].model.transform.Find("Cells").gameObject;
							GameManager.instance.StartBattle(19,new Result[0],EnemiesType.PsiAnomaly,MissionType.KillEveryone);
							// The black-screen tween is played backwards here before
							// ActivateBattle is called. Stage 3's battle 16 branch does not make
							// this call.
							InterfaceManager.instance.blackScreen.PlayReverse();
							ActivateBattle();
						}else{
							StopAllCoroutines();
							dialogWindow.SetActive(false);
							// Skybox 0 and fog off are set before ActivateGame. For the map
							// return, this branch relies on ActivateGame rather than on the inline
							// restore steps used in stages 1 to 3.
							RenderSettings.skybox = GameManager.instance.skyboxes[0];
							RenderSettings.fog = false;
							ActivateGame();
						}
					}else{
						StopAllCoroutines();
						dialogWindow.SetActive(false);
						Destroy(instantiatedObject);
						currentLoadedObject = null;
						currentLoadedObject = Resources.Load("StoryMissions/7RevengeOfTheDeadBattle");
						fbm.fBattlePrefabs[17].model = instantiatedObject = Instantiate(currentLoadedObject,Vector3.zero,Quaternion.identity) as GameObject;
						fbm.fBattlePrefabs[17].fixedCellsParent = fbm.fBattlePrefabs[17].model.transform.Find("Cells").gameObject;
						GameManager.instance.StartBattle(17,new Result[0],EnemiesType.Bandits,MissionType.KillEveryone);
						ActivateBattle();
					}
				}else{
					// In this branch the second answer is compared with 2, not 1. Any other value
					// falls through to battle 20.
					if(choices[1] == 2){
						if(questPartIs == 0){
							StopAllCoroutines();
							dialogWindow.SetActive(false);
							Destroy(instantiatedObject);
							currentLoadedObject = null;
							currentLoadedObject = Resources.Load("StoryMissions/8AnUnexpectedAttackMission");
							fbm.fBattlePrefabs[18].model = instantiatedObject = Instantiate(currentLoadedObject,Vector3.zero,Quaternion.identity) as GameObject;
							fbm.fBattlePrefabs[18].fixedCellsParent = fbm.fBattlePrefabs[18].model.transform.Find("Cells").gameObject;
							GameManager.instance.StartBattle(18,new Result[0],EnemiesType.Bandits,MissionType.KillEveryone);
							// Battle 18 starts with no skybox assigned.
							RenderSettings.skybox = null;
							InterfaceManager.instance.blackScreen.PlayReverse();
							ActivateBattle();
						}else{
							// The first squad member is saved in traitor before removal. Stage 6
							// later uses that saved value to skin an enemy. An empty squad would
							// make these two lines throw before anything else in the branch runs.
							traitor = GameManager.instance.squad[0];
							GameManager.instance.squad.RemoveAt(0);
							StopAllCoroutines();
							dialogWindow.SetActive(false);
							RenderSettings.skybox = GameManager.instance.skyboxes[0];
							ActivateGame();
						}
					}else{
						StopAllCoroutines();
						dialogWindow.SetActive(false);
						Destroy(instantiatedObject);
						currentLoadedObject = null;
						currentLoadedObject = Resources.Load("StoryMissions/10AWarmWelcomeBattle");
						fbm.fBattlePrefabs[20].model = instantiatedObject = Instantiate(currentLoadedObject,Vector3.zero,Quaternion.identity) as GameObject;
						fbm.fBattlePrefabs[20].fixedCellsParent = fbm.fBattlePrefabs[20].model.transform.Find("Cells").gameObject;
						GameManager.instance.StartBattle(20,new Result[0],EnemiesType.Bandits,MissionType.KillEveryone);
						InterfaceManager.instance.blackScreen.PlayReverse();
						ActivateBattle();
					}
				}
			break;
			case 5:
				// Stage 5 also reads two answers. Two of its four paths lead to battles when
				// questPartIs is 0, and every other path opens a story choice.
				if(choices[0] == 1){
					if(choices[1] == 1){
						if(questPartIs == 0){
							StopAllCoroutines();
							dialogWindow.SetActive(false);
							Destroy(instantiatedObject);
							currentLoadedObject = null;
							currentLoadedObject = Resources.Load("StoryMissions/11HidingInGarbageBattle");
							fbm.fBattlePrefabs[21].model = instantiatedObject = Instantiate(currentLoadedObject,Vector3.zero,Quaternion.identity) as GameObject;
							fbm.fBattlePrefabs[21].fixedCellsParent = fbm.fBattlePrefabs[21].model.transform.Find("Cells").gameObject;
							GameManager.instance.StartBattle(21,new Result[0],EnemiesType.Bandits,MissionType.KillEveryone);
							InterfaceManager.instance.blackScreen.PlayReverse();
							ActivateBattle();
						}else{
							
							StopAllCoroutines();
							dialogWindow.SetActive(false);
							Cursor.visible = true;
							storyChoiceDialog.SetActive(true);
							storyChoiceDialog.GetComponent<TweenAlpha>().PlayForward();
							choice1.GetComponent<TweenScale>().PlayForward();
							choice1.GetComponent<TweenPosition>().PlayForward();
							choice2.GetComponent<TweenScale>().PlayForward();
							choice2.GetComponent<TweenPosition>().PlayForward();
							
							switch(Localization.language){
								case "English":
							choice1Text.text = "Send a message to the federation";
							choice2Text.text = "Don't send any messages";
							break;
								case "Russian":
							choice1Text.text = "Послать сообщение федерации";
							choice2Text.text = "Не посылать никаких сообщений";
							break;
								case "Chinese":
							choice1Text.text = "向联盟发送消息";
							choice2Text.text = "不要发送任何消息";
							break;
								case "French":
							choice1Text.text = "Envoyer un message à la fédération";
							choice2Text.text = "Ne pas envoyer de message";
							break;
								case "German":
							choice1Text.text = "Sende eine Nachricht an die Föderation";
							choice2Text.text = "Senden keinerlei Nachricht";
							break;
								case "Spanish":
							choice1Text.text = "Envía un mensaje a la federación.";
							choice2Text.text = "No enviar ningún mensaje.";
							break;
							}
							enabled = false;
						}
					}else{
						if(questPartIs == 0){
							StopAllCoroutines();
							dialogWindow.SetActive(false);
							Destroy(instantiatedObject);
							currentLoadedObject = null;
							currentLoadedObject = Resources.Load("StoryMissions/12MissionCompletedBattle");
							fbm.fBattlePrefabs[22].model = instantiatedObject = Instantiate(currentLoadedObject,Vector3.zero,Quaternion.identity) as GameObject;
							fbm.fBattlePrefabs[22].fixedCellsParent = fbm.fBattlePrefabs[22].model.transform.Find("Cells").gameObject;
							GameManager.instance.StartBattle(22,new Result[0],EnemiesType.Bandits,MissionType.KillEveryone);
							InterfaceManager.instance.blackScreen.PlayReverse();
							ActivateBattle();
						}else{
							dialogWindow.SetActive(false);
							StopAllCoroutines();
							Cursor.visible = true;
							storyChoiceDialog.SetActive(true);
							storyChoiceDialog.GetComponent<TweenAlpha>().PlayForward();
							choice1.GetComponent<TweenScale>().PlayForward();
							choice1.GetComponent<TweenPosition>().PlayForward();
							choice2.GetComponent<TweenScale>().PlayForward();
							choice2.GetComponent<TweenPosition>().PlayForward();
							
							switch(Localization.language){
								case "English":
						choice1Text.text = "Go to the planet and try to rob Crian";
						choice2Text.text = "Don't do anything";
						break;
								case "Russian":
						choice1Text.text = "Полететь на планету и попытаться ограбить Крайана";
						choice2Text.text = "Ничего не делать";
						break;
								case "Chinese":
						choice1Text.text = "去那个星球，并试图打劫科瑞";
						choice2Text.text = "什么都不做";
						break;
								case "French":
						choice1Text.text = "Aller à la planète et essayer de voler Crian";
						choice2Text.text = "Ne rien faire";
						break;
								case "German":
						choice1Text.text = "Gehe zum Planeten und versuche Crian auszurauben";
						choice2Text.text = "Tue nichts";
						break;
								case "Spanish":
						choice1Text.text = "Ve al planeta e intenta robarle a Crian";
						choice2Text.text = "No hacer nada";
						break;
							}
							enabled = false;
						}
					}
				}else{
					if(choices[1] == 2){
						if(questPartIs == 0){
							dialogWindow.SetActive(false);
							StopAllCoroutines();
							// The black-screen tween is played forward and then backwards within
							// this same frame, around the loading of battle 24.
							InterfaceManager.instance.blackScreen.PlayForward();
							Destroy(instantiatedObject);
							currentLoadedObject = null;
							currentLoadedObject = Resources.Load("StoryMissions/10AWarmWelcomeBattle");
							
							fbm.fBattlePrefabs[24].model = instantiatedObject = Instantiate(currentLoadedObject,Vector3.zero,Quaternion.identity) as GameObject;
							fbm.fBattlePrefabs[24].fixedCellsParent = fbm.fBattlePrefabs[24].model.transform.Find("Cells").gameObject;
							GameManager.instance.StartBattle(24,new Result[0],EnemiesType.Bandits,MissionType.KillEveryone);
							InterfaceManager.instance.blackScreen.PlayReverse();
							ActivateBattle();
						}else{
							StopAllCoroutines();
							dialogWindow.SetActive(false);
							Cursor.visible = true;
							storyChoiceDialog.SetActive(true);
							storyChoiceDialog.GetComponent<TweenAlpha>().PlayForward();
							choice1.GetComponent<TweenScale>().PlayForward();
							choice1.GetComponent<TweenPosition>().PlayForward();
							choice2.GetComponent<TweenScale>().PlayForward();
							choice2.GetComponent<TweenPosition>().PlayForward();
							
							switch(Localization.language){
								case "English":
							choice1Text.text = "Tell Crian about a treason";
							choice2Text.text = "Try to find the traitor yourselves";
							break;
								case "Russian":
							choice1Text.text = "Сказать Крайану о предательстве";
							choice2Text.text = "Попытаться найти предателя самостоятельно";
							break;
								case "Chinese":
							choice1Text.text = "告诉科瑞关于叛徒的事情";
							choice2Text.text = "试着找到叛徒";
							break;
								case "French":
							choice1Text.text = "Parler à Crian de la trahison";
							choice2Text.text = "Essayer de retrouver vous-même le traitre";
							break;
								case "German":
							choice1Text.text = "Erzähle Crian von diesem Verrat";
							choice2Text.text = "Versuche den Verräter selbst zu finden";
							break;
								case "Spanish":
							choice1Text.text = "Cuéntale a Crian sobre la traición";
							choice2Text.text = "Intenta encontrar al traidor tú mismo";
							break;
							}
							enabled = false;
						}
					}else{
						// When the first answer is not 1 and the second is not 2, the skip opens a
						// choice on every questPartIs value.
						StopAllCoroutines();
						dialogWindow.SetActive(false);
						Cursor.visible = true;
						storyChoiceDialog.SetActive(true);
						storyChoiceDialog.GetComponent<TweenAlpha>().PlayForward();
						choice1.GetComponent<TweenScale>().PlayForward();
						choice1.GetComponent<TweenPosition>().PlayForward();
						choice2.GetComponent<TweenScale>().PlayForward();
						choice2.GetComponent<TweenPosition>().PlayForward();
						switch(Localization.language){
							case "English":
						choice1Text.text = "Take the money";
						choice2Text.text = "Refuse and attack";
						break;
							case "Russian":
						choice1Text.text = "Взять деньги";
						choice2Text.text = "Отказаться и атаковать";
						break;
							case "Chinese":
						choice1Text.text = "拿钱";
						choice2Text.text = "拒绝并攻击";
						break;
							case "French":
						choice1Text.text = "Prendre l’argent";
						choice2Text.text = "Refuser et attaquer";
						break;
							case "German":
						choice1Text.text = "Nimm das Geld";
						choice2Text.text = "Verweigern und angreifen";
						break;
							case "Spanish":
						choice1Text.text = "Toma el dinero";
						choice2Text.text = "Recházala y ataca";
						break;
						}
						enabled = false;
					}
				}
				break;
			// Stage 6 reads three answers, and each of its eight combinations ends in one battle
			// or in the victory sequence. None of its paths checks questPartIs.
			case 6:
				if(choices[0] == 1){
					if(choices[1] == 1){
						if(choices[2] == 1){
							StopAllCoroutines();
							dialogWindow.SetActive(false);
							Destroy(instantiatedObject);
							currentLoadedObject = null;
							currentLoadedObject = Resources.Load("StoryMissions/15SettingAScoreBattle");
							fbm.fBattlePrefabs[25].model = instantiatedObject = Instantiate(currentLoadedObject,Vector3.zero,Quaternion.identity) as GameObject;
							fbm.fBattlePrefabs[25].fixedCellsParent = fbm.fBattlePrefabs[25].model.transform.Find("Cells").gameObject;
							GameManager.instance.StartBattle(25,new Result[0],EnemiesType.Bandits,MissionType.KillBoss);
							InterfaceManager.instance.blackScreen.PlayReverse();
							ActivateBattle();
						}else{
							StopAllCoroutines();
							dialogWindow.SetActive(false);
							// The first member is removed only when at least two remain, so the
							// squad cannot be emptied here. A squad of one is left unchanged.
							if(GameManager.instance.squad.Count > 1){
								GameManager.instance.squad.RemoveAt(0);
							}
							Destroy(instantiatedObject);
							currentLoadedObject = null;
							currentLoadedObject = Resources.Load("StoryMissions/12MissionCompletedBattle");
							fbm.fBattlePrefabs[26].model = instantiatedObject = Instantiate(currentLoadedObject,Vector3.zero,Quaternion.identity) as GameObject;
							fbm.fBattlePrefabs[26].fixedCellsParent = fbm.fBattlePrefabs[26].model.transform.Find("Cells").gameObject;
							GameManager.instance.StartBattle(26,new Result[0],EnemiesType.Bandits,MissionType.KillEveryone);
							InterfaceManager.instance.blackScreen.PlayReverse();
							ActivateBattle();
						}
					}else{
						if(choices[2] == 1){
							StopAllCoroutines();
							dialogWindow.SetActive(false);
							// This branch does not remove anything from the squad, unlike the
							// other branches.
							RenderSettings.fog = false;
							Destroy(instantiatedObject);
							currentLoadedObject = null;
							currentLoadedObject = Resources.Load("StoryMissions/17RaidMission");
							fbm.fBattlePrefabs[27].model = instantiatedObject = Instantiate(currentLoadedObject,Vector3.zero,Quaternion.identity) as GameObject;
							fbm.fBattlePrefabs[27].fixedCellsParent = fbm.fBattlePrefabs[27].model.transform.Find("Cells").gameObject;
							GameManager.instance.StartBattle(27,new Result[0],EnemiesType.Bandits,MissionType.InteractWithCrates);
							InterfaceManager.instance.blackScreen.PlayReverse();
							ActivateBattle();
						}else{
							dialogWindow.SetActive(false);
							StopAllCoroutines();
							Destroy(instantiatedObject);
							currentLoadedObject = null;
							currentLoadedObject = Resources.Load("StoryMissions/18DiscordBattle");
							fbm.fBattlePrefabs[28].model = instantiatedObject = Instantiate(currentLoadedObject,Vector3.zero,Quaternion.identity) as GameObject;
							fbm.fBattlePrefabs[28].fixedCellsParent = fbm.fBattlePrefabs[28].model.transform.Find("Cells").gameObject;
							
							// Each check removes the member at index 4 only while a fifth one
							// exists, trimming the squad to at most four. A squad of 6 drops to 4,
							// 5 drops to 4, and 4 stays 4.
							if(GameManager.instance.squad.Count > 4){
								GameManager.instance.squad.RemoveAt(4);
							}
							if(GameManager.instance.squad.Count > 4){
								GameManager.instance.squad.RemoveAt(4);
							}
							
							// Opponents are taken from index 2 twice, because each removal shifts
							// the next member into that slot. A squad of 4 gives the old third and
							// fourth members and leaves 2; a squad of 3 gives the third member
							// plus one random character; a squad of 2 gives two random characters.
							if(GameManager.instance.squad.Count >1){
								Character oponentChar1 = null;
								Character oponentChar2 = null;
								if(GameManager.instance.squad.Count>2){
									oponentChar1 = GameManager.instance.squad[2];
									GameManager.instance.squad.RemoveAt(2);
								}else{
									oponentChar1 = Character.GenerateRandomCharacter();
								}
								if(GameManager.instance.squad.Count>2){
									oponentChar2 = GameManager.instance.squad[2];
									GameManager.instance.squad.RemoveAt(2);
								}else{
									oponentChar2 = Character.GenerateRandomCharacter();
								}
								// The first squad member gets a new main weapon from
								// GetNewWeapon(25) and a secondary Weapon with id -1. Both
								// opponents get a main Weapon with id -1.
								GameManager.instance.squad[0].weaponMain = Character.GetNewWeapon(25);
								GameManager.instance.squad[0].weaponSecondary = new Weapon();
								GameManager.instance.squad[0].weaponSecondary.id = -1;
								oponentChar1.weaponMain = new Weapon();
								oponentChar1.weaponMain.id = -1;
								oponentChar2.weaponMain = new Weapon();
								oponentChar2.weaponMain.id = -1;
								// squad[1] exists at this point, because the removals above only
								// take members from index 2 onward and the squad had at least two
								// members.
								if(GameManager.instance.squad.Count >1){
									GameManager.instance.squad[1].weaponMain = Character.GetNewWeapon(25);
									GameManager.instance.squad[1].weaponSecondary = new Weapon();
									GameManager.instance.squad[1].weaponSecondary.id = -1;
								}
								// The opponents are not added to the battle by StartBattle. They
								// only give their looks to the stage enemies through the coroutine
								// started after ActivateBattle.
								GameManager.instance.StartBattle(28,new Result[0],EnemiesType.Bandits,MissionType.KillEveryone);
								InterfaceManager.instance.blackScreen.PlayReverse();
								ActivateBattle();
								// The mission needs at least two stage enemies.
								StartCoroutine(SkinStageEnemies(oponentChar1, oponentChar2));
							}else{
								// This path calls GameVictory directly, without the dialog,
								// cursor or destroy steps that the other victory paths run first.
								enabled = false;
								GameManager.instance.StartCoroutine(GameManager.instance.GameVictory());
							}
						}
					}
				}else{
					// With a first answer other than 1, a second answer of 2 leads either to
					// victory or to battle 29. Any other second answer leads to battle 30 or to
					// victory.
					if(choices[1] == 2){
						if(choices[2] == 1){
							StopAllCoroutines();
							dialogWindow.SetActive(false);
							Destroy(instantiatedObject);
							currentLoadedObject = null;
							// The cursor is shown and this component is turned off before the
							// victory sequence starts. That sequence runs on GameManager, so later
							// StopAllCoroutines calls here do not stop it.
							Cursor.visible = true;
							enabled = false;
							GameManager.instance.StartCoroutine(GameManager.instance.GameVictory());
						}else{
							StopAllCoroutines();
							dialogWindow.SetActive(false);
							Destroy(instantiatedObject);
							currentLoadedObject = null;
							currentLoadedObject = Resources.Load("StoryMissions/13ADealBattle");
							fbm.fBattlePrefabs[29].model = instantiatedObject = Instantiate(currentLoadedObject,Vector3.zero,Quaternion.identity) as GameObject;
							fbm.fBattlePrefabs[29].fixedCellsParent = fbm.fBattlePrefabs[29].model.transform.Find("Cells").gameObject;
							GameManager.instance.StartBattle(29,new Result[0],EnemiesType.Bandits,MissionType.KillEveryone);
							InterfaceManager.instance.blackScreen.PlayReverse();
							ActivateBattle();
							// The first enemy takes the traitor stored in stage 4.
							StartCoroutine(SkinStageEnemies(traitor));
						}
					}else{
						if(choices[2] == 1){
							dialogWindow.SetActive(false);
							StopAllCoroutines();
							Destroy(instantiatedObject);
							currentLoadedObject = null;
							// Battle 30 is set up with the same load, wire and start steps as the
							// other bandit battles and does not restyle any enemies.
							currentLoadedObject = Resources.Load("StoryMissions/21ConsequencesBattle");
							fbm.fBattlePrefabs[30].model = instantiatedObject = Instantiate(currentLoadedObject,Vector3.zero,Quaternion.identity) as GameObject;
							fbm.fBattlePrefabs[30].fixedCellsParent = fbm.fBattlePrefabs[30].model.transform.Find("Cells").gameObject;
							GameManager.instance.StartBattle(30,new Result[0],EnemiesType.Bandits,MissionType.KillEveryone);
							InterfaceManager.instance.blackScreen.PlayReverse();
							ActivateBattle();
						}else{
							StopAllCoroutines();
							dialogWindow.SetActive(false);
							Destroy(instantiatedObject);
							currentLoadedObject = null;
							Cursor.visible = true;
							enabled = false;
							GameManager.instance.StartCoroutine(GameManager.instance.GameVictory());
						}
					}
				}
				break;
			}
		}
		
	}

	/// <summary>
	/// Gives the first stage enemies the looks and names of the given characters. GameManager
	/// builds the battle only after its one-second fade, so this waits for it as the ending
	/// coroutines do.
	/// </summary>
	System.Collections.IEnumerator SkinStageEnemies(params Character[] looks)
	{
		// The one-second wait lets the battle exist before its enemies are read. Because it runs
		// on this component, a StopAllCoroutines call here during that second cancels the
		// restyling.
		yield return new WaitForSeconds(1f);
		// Each given character restyles the stage enemy at the same index, so stageEnemies needs
		// at least as many entries as looks. With only the traitor passed, only stageEnemies[0]
		// changes.
		for(int i=0; i<looks.Length; i++){
			// Each enemy needs a CharacterModelRandomization somewhere in its children. The skin
			// is applied first, and then the enemy takes that character's name.
			BattleManager.instance.stageEnemies[i].gameObject.GetComponentInChildren<CharacterModelRandomization>().ActivateSkin(looks[i]);
			BattleManager.instance.stageEnemies[i].enemyName = looks[i].name;
		}
	}

}
