/*
 * Plays story missions as coroutines that run cutscenes, timed localized dialog and fixed battles
 * one after another. Start routines fade to black and hide the map. They show a cutscene prefab at
 * (1000, 1000, 1000), then swap it for a battle prefab stored in a numbered fbm.fBattlePrefabs
 * slot and start that battle. Continue routines take the battle's dead ids and experience, destroy
 * the battle object, pass both to AfterBattle, then play a closing scene. instantiatedObject holds
 * the one live prefab, questPartIs is 0 before a battle and 1 after it, and traitor keeps a
 * removed squad member in a pipe-separated string form.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Linq;

public partial class CampaignManager : MonoBehaviour
{
	/// <summary>
	/// Clears the battle and awards it, then shows five dialog lines and ends at a two-way story
	/// choice. The waits add up so that the choice panel appears 42 seconds after the call: 1
	/// second of fade, 6 seconds of cutscene, then 5 or 6 seconds per line with 1 second blank
	/// between lines, and 2 more seconds. The buttons animate in half a second after the panel.
	/// </summary>
	public IEnumerator TooMuchTroubleContinue(List<int> deadIds, int addedExp)
	{
		enabled = true;

		// 1 marks the phase after a battle; the start routines in this file set 0.
		questPartIs = 1;
		// Destroy previous one
		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1f);
		// The fade-out starts in the same frame as the destroy and the load below, so the old
		// battle disappears and the cutscene appears while the screen is still dark.
		InterfaceManager.instance.blackScreen.PlayReverse();
		Destroy(instantiatedObject);
		currentLoadedObject = null;

		// award player
		AfterBattle(addedExp, deadIds);

		// load mission cutscene
		currentLoadedObject = Resources.Load("StoryCutscenes/6TooMuchTroubleContinue");
		// Cutscenes are placed far from the origin, where the battle prefabs are instantiated, so
		// the two never overlap on screen.
		instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000f, 1000f, 1000f), Quaternion.identity) as GameObject;
		AssignCharacterModels();

		// Gives the cutscene six seconds before the first line.
		yield return new WaitForSeconds(6f);


		dialogWindow.SetActive(true);
		// There is no default case, so for any language not listed the label keeps whatever text
		// it held before.
		switch (Localization.language)
		{
			case "English":
				{
					dialogLabel.text = "We shouldn't get into this mission... no reward worth this much trouble.";
					break;
				}
			case "Russian":
				{
					dialogLabel.text = "Не стоило нам ввязываться в эту миссию... ни одна награда не стоит подобных проблем.";
					break;
				}
			case "Chinese":
				{
					dialogLabel.text = "我们不应该接受这个任务......没有任何奖励值得经历这么多的麻烦。";
					break;
				}
			case "French":
				{
					dialogLabel.text = "Nous ne devrions pas participer à cette mission… aucun récompense ne vaut autant de problèmes.";
					break;
				}
			case "German":
				{
					dialogLabel.text = "Wir sollten diese Mission nicht annehmen ... so viel Mühe ist keine Belohnung wert.";
					break;
				}
			case "Spanish":
				{
					dialogLabel.text = "No debimos tomar esta misión… no hay recompensa que valga todo este problema.";
					break;
				}
		}

		// i is never -1, so this turns off every fixed portrait; the speaker is shown through
		// dialogWindowModel instead.
		for (int i = 0; i < fixedDialogModels.Length; i++)
		{
			fixedDialogModels[i].SetActive(i == -1);
		}

		dialogWindowModel.gameObject.SetActive(true);
		// The second squad member takes this line when there is one. With a one-member squad the
		// leader speaks, and an empty squad makes squad[0] throw ArgumentOutOfRangeException.
		if (GameManager.instance.squad.Count > 1)
		{
			dialogWindowModel.ActivateSkin(GameManager.instance.squad[1]);
			dialogName.text = GameManager.instance.squad[1].name;
		}
		else
		{
			dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
			dialogName.text = GameManager.instance.squad[0].name;
		}

		yield return new WaitForSeconds(5f);

		// Hiding the window for one second between lines marks the change of line or speaker.
		dialogWindow.SetActive(false);
		yield return new WaitForSeconds(1f);
		dialogWindow.SetActive(true);

		switch (Localization.language)
		{
			case "English":
				{
					dialogLabel.text = "On the other hand, perhaps we don't even need to get to Crian, because we can sell this thing ourselves? ";
					break;
				}
			case "Russian":
				{
					dialogLabel.text = "С другой стороны, может нам вообще не стоит лететь к Крайану, а стоит загнать эту штуку самим?";
					break;
				}
			case "Chinese":
				{
					dialogLabel.text = "再说，也许我们根本就不需要去科瑞，我们可以自己卖出这件东西？";
					break;
				}
			case "French":
				{
					dialogLabel.text = "D’un autre côté, nous n’avons peut-être pas besoin d’aller jusqu’à Crian, car nous pouvons revendre cette chose nous-mêmes ?";
					break;
				}
			case "German":
				{
					dialogLabel.text = "Andererseits müssten wir vielleicht doch nicht noch einmal zu Crian, weil wir dieses Ding vielleicht anderweitig verkaufen könnten?";
					break;
				}
			case "Spanish":
				{
					dialogLabel.text = "Por otro lado, quizás no tengamos que llegar donde Crian, ¿No podemos vender esto nosotros?";
					break;
				}
		}

		for (int i = 0; i < fixedDialogModels.Length; i++)
		{
			fixedDialogModels[i].SetActive(i == -1);
		}

		dialogWindowModel.gameObject.SetActive(true);
		// Lines two, three and five go to the leader and lines one and four to squad[1], so the
		// talk alternates only with two or more members.
		dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad[0].name;

		yield return new WaitForSeconds(6f);

		dialogWindow.SetActive(false);
		yield return new WaitForSeconds(1f);
		dialogWindow.SetActive(true);

		switch (Localization.language)
		{
			case "English":
				{
					dialogLabel.text = "I know a couple of dealers on the black market, who might offer good money for this kind of relic ";
					break;
				}
			case "Russian":
				{
					dialogLabel.text = "Я знаю несколько дилеров на черном рынке, которые могут предложить хорошие деньги за подобную реликвию";
					break;
				}
			case "Chinese":
				{
					dialogLabel.text = "我认识几个黑市经销商，他们可能会为这件神物给个好价钱 ";
					break;
				}
			case "French":
				{
					dialogLabel.text = "Je connais quelques revendeurs sur le marché noir qui pourraient offrir une belle somme pour ce genre de relique";
					break;
				}
			case "German":
				{
					dialogLabel.text = "Ich kenne ein paar Händler auf dem Schwarzmarkt, welche möglicherweise gutes Geld für diese Art von Relikte zahlen würden.";
					break;
				}
			case "Spanish":
				{
					dialogLabel.text = "Conozco un par de comerciantes en el mercado negro que ofrecerían buen dinero por una reliquia como esta.";
					break;
				}
		}

		for (int i = 0; i < fixedDialogModels.Length; i++)
		{
			fixedDialogModels[i].SetActive(i == -1);
		}

		dialogWindowModel.gameObject.SetActive(true);
		dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad[0].name;

		yield return new WaitForSeconds(6f);

		dialogWindow.SetActive(false);
		yield return new WaitForSeconds(1f);
		dialogWindow.SetActive(true);

		switch (Localization.language)
		{
			case "English":
				{
					dialogLabel.text = "It's too dangerous... If Crian finds us after this... we are dead for sure.";
					break;
				}
			case "Russian":
				{
					dialogLabel.text = "Слишком опасно... Если Крайан найдет нас после такого... мы точно не жильцы.";
					break;
				}
			case "Chinese":
				{
					dialogLabel.text = "这太危险了......如果之后被科瑞找到......我们死定了。";
					break;
				}
			case "French":
				{
					dialogLabel.text = "C’est trop dangereux… si Crian nous retrouve après ça… nous sommes morts à coup sûr.";
					break;
				}
			case "German":
				{
					dialogLabel.text = "Es ist zu gefährlich ... Wenn Crian uns danach findet ... sind wir mit Sicherheit tot.";
					break;
				}
			case "Spanish":
				{
					dialogLabel.text = "Es muy peligroso… si Crian nos encuentra después de hacer eso… estamos muertos.";
					break;
				}
		}

		for (int i = 0; i < fixedDialogModels.Length; i++)
		{
			fixedDialogModels[i].SetActive(i == -1);
		}

		dialogWindowModel.gameObject.SetActive(true);
		// Same speaker rule as the first line: squad[1] if present, otherwise the leader.
		if (GameManager.instance.squad.Count > 1)
		{
			dialogWindowModel.ActivateSkin(GameManager.instance.squad[1]);
			dialogName.text = GameManager.instance.squad[1].name;
		}
		else
		{
			dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
			dialogName.text = GameManager.instance.squad[0].name;
		}

		yield return new WaitForSeconds(6f);

		dialogWindow.SetActive(false);
		yield return new WaitForSeconds(1f);
		dialogWindow.SetActive(true);

		switch (Localization.language)
		{
			case "English":
				{
					dialogLabel.text = "Sure but with the money like that... We can just disappear!";
					break;
				}
			case "Russian":
				{
					dialogLabel.text = "Конечно, но с такими деньгами мы можем исчезнуть!";
					break;
				}
			case "Chinese":
				{
					dialogLabel.text = "当然，但有这么多的钱...我们可以消失的！";
					break;
				}
			case "French":
				{
					dialogLabel.text = "C’est certain, mais avec une somme pareil… nous pouvons disparaître !";
					break;
				}
			case "German":
				{
					dialogLabel.text = "Sicher, aber mit so viel Geld ... Wir könnten einfach verschwinden!";
					break;
				}
			case "Spanish":
				{
					dialogLabel.text = "Es cierto, pero con una cantidad de dinero como esa… ¡Podemos desaparecer por completo!";
					break;
				}
		}

		for (int i = 0; i < fixedDialogModels.Length; i++)
		{
			fixedDialogModels[i].SetActive(i == -1);
		}

		dialogWindowModel.gameObject.SetActive(true);
		dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad[0].name;

		yield return new WaitForSeconds(6f);

		dialogWindow.SetActive(false);

		yield return new WaitForSeconds(2f);

		// The cursor must be visible so the choice buttons can be clicked.
		Cursor.visible = true;
		storyChoiceDialog.SetActive(true);
		storyChoiceDialog.GetComponent<TweenAlpha>().PlayForward();

		yield return new WaitForSeconds(0.5f);

		// Both buttons start their scale and position tweens together, half a second after the
		// panel began its alpha fade.
		choice1.GetComponent<TweenScale>().PlayForward();
		choice1.GetComponent<TweenPosition>().PlayForward();
		choice2.GetComponent<TweenScale>().PlayForward();
		choice2.GetComponent<TweenPosition>().PlayForward();

		// The texts are set in the same frame that the tweens start, so the buttons never show old
		// labels.
		switch (Localization.language)
		{
			case "English":
				{
					choice1Text.text = "Sell the artifact on the black market";
					choice2Text.text = "Continue your path as planned";
					break;
				}
			case "Russian":
				{
					choice1Text.text = "Продать артефакт на черном рынке";
					choice2Text.text = "Продолжить свой путь по плану";
					break;
				}
			case "Chinese":
				{
					choice1Text.text = "在黑市上出售艺术品";
					choice2Text.text = "按计划继续前进";
					break;
				}
			case "French":
				{
					choice1Text.text = "Vendre l’artéfact sur le marché noir";
					choice2Text.text = "Continuer comme prévu";
					break;
				}
			case "German":
				{
					choice1Text.text = "Verkaufe das Artefakt auf dem Schwarzmarkt";
					choice2Text.text = "Setze deinen Weg wie geplant fort";
					break;
				}
			case "Spanish":
				{
					choice1Text.text = "Vende el artefacto en el mercado negro.";
					choice2Text.text = "Sigue el plan.";
					break;
				}
		}

		// The component stays enabled only while this sequence runs; this method does not itself
		// handle the buttons.
		enabled = false;
	}

	/// <summary>
	/// Short ending without a cutscene: clears and awards the battle, then calls ActivateGame two
	/// seconds after the call. It does not call PlayReverse and leaves questPartIs and enabled as
	/// they were.
	/// </summary>
	public IEnumerator RevengeOfTheDeadClear(List<int> deadIds, int addedExp)
	{
		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1f);

		// Destroy previous one
		Destroy(instantiatedObject);
		currentLoadedObject = null;

		// award player
		AfterBattle(addedExp, deadIds);

		yield return new WaitForSeconds(1f);
		ActivateGame();
		// This wait only delays the end of the coroutine; nothing follows it.
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// Leaves the story choice for the map: one second of pause, one second of fade to black, then
	/// ActivateGame.
	/// </summary>
	IEnumerator CloseTooMuchTrouble()
	{
		yield return new WaitForSeconds(1f);
		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1f);
		ActivateGame();
	}

	/// <summary>
	/// Starts a mission: hides the map, plays an animated cutscene with two lines, then loads
	/// battle slot 17. The first line appears 8 seconds after the call, and the battle is activated
	/// about 17.5 seconds in.
	/// </summary>
	IEnumerator RevengeOfTheDead()
	{
		questPartIs = 0;
		DeactivateGame();
		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1f);
		// The camera and map nodes are hidden only after the one-second fade, so the map vanishes
		// behind the black screen.
		GameCameraMovement.instance.gameObject.SetActive(false);
		GameManager.instance.nodsParent.SetActive(false);

		// load mission animation
		currentLoadedObject = Resources.Load("StoryCutscenes/7Revengeofthedead");
		instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000f, 1000f, 1000f), Quaternion.identity) as GameObject;
		InterfaceManager.instance.blackScreen.PlayReverse();
		// This cutscene's Animation component is started here, right after the fade-out begins.
		instantiatedObject.GetComponent<Animation>().Play();

		yield return new WaitForSeconds(7f);


		dialogWindow.SetActive(true);

		switch (Localization.language)
		{
			case "English":
				{
					dialogLabel.text = "You will regret refusing our offer!";
					dialogName.text = "Mysterious figure";
					break;
				}
			case "Russian":
				{
					dialogLabel.text = "Вы пожалеете что отвергли наше предложение!";
					dialogName.text = "Таинственная фигура";
					break;
				}
			case "Chinese":
				{
					dialogLabel.text = "你会为拒绝我们的报价而后悔的！";
					dialogName.text = "神秘人物";
					break;
				}
			case "French":
				{
					dialogLabel.text = "Vous regretterez d’avoir refusé notre offre !";
					dialogName.text = "Figure mystérieuse";
					break;
				}
			case "German":
				{
					dialogLabel.text = "Du wirst es noch bereuen, unser Angebot ausgeschlagen zu haben!";
					dialogName.text = "Geheimnisvolle Figur";
					break;
				}
			case "Spanish":
				{
					dialogLabel.text = "¡Te arrepentirás por haber rechazado nuestra oferta!";
					dialogName.text = "Mysterious figure";
					break;
				}
		}

		for (int i = 0; i < fixedDialogModels.Length; i++)
		{
			// The speaker is not a squad member, so fixed portrait 1 is shown and the squad model
			// is hidden, with the name coming from the localized text above.
			fixedDialogModels[i].SetActive(i == 1);
		}

		dialogWindowModel.gameObject.SetActive(false);

		yield return new WaitForSeconds(3.5f);

		dialogWindow.SetActive(false);

		yield return new WaitForSeconds(1f);

		dialogWindow.SetActive(true);

		switch (Localization.language)
		{
			case "English":
				{
					dialogLabel.text = "What the hell is this?! Hang on!";
					break;
				}
			case "Russian":
				{
					dialogLabel.text = "Это ещё что такое? Держитесь!";
					break;
				}
			case "Chinese":
				{
					dialogLabel.text = "这到底是什么？！ 等等！";
					break;
				}
			case "French":
				{
					dialogLabel.text = "Qu’est-ce que c’est que ça ?! Un instant !";
					break;
				}
			case "German":
				{
					dialogLabel.text = "Was zur Hölle soll das?! Abwarten!";
					break;
				}
			case "Spanish":
				{
					dialogLabel.text = "¡¿Qué demonios!? ¡Espera!";
					break;
				}
		}

		// The speaker switches back to the squad leader: every fixed portrait is off and the squad
		// model is on again.
		for (int i = 0; i < fixedDialogModels.Length; i++)
		{
			fixedDialogModels[i].SetActive(i == -1);
		}

		dialogWindowModel.gameObject.SetActive(true);
		dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad[0].name;

		yield return new WaitForSeconds(3f);

		dialogWindow.SetActive(false);

		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1f);
		// The fade-out begins before the battle prefab is loaded, in the same frame, so the battle
		// map appears as the screen clears.
		InterfaceManager.instance.blackScreen.PlayReverse();
		Destroy(instantiatedObject);
		currentLoadedObject = null;

		// Load fbm
		currentLoadedObject = Resources.Load("StoryMissions/7RevengeOfTheDeadBattle");

		// The chained assignment puts the same instance in the slot and in instantiatedObject, so
		// a later Destroy(instantiatedObject) also removes this battle map.
		fbm.fBattlePrefabs[17].model = instantiatedObject = Instantiate(currentLoadedObject, Vector3.zero, Quaternion.identity) as GameObject;
		// The prefab needs a direct child named Cells. Transform.Find returns null otherwise, and
		// reading gameObject then throws NullReferenceException.
		fbm.fBattlePrefabs[17].fixedCellsParent = fbm.fBattlePrefabs[17].model.transform.Find("Cells").gameObject;
		// The index passed here must match the slot filled above; the battle starts with an empty
		// Result array.
		GameManager.instance.StartBattle(17, new Result[0], EnemiesType.Bandits, MissionType.KillEveryone);

		yield return new WaitForSeconds(1f);
		// Battle control is activated one second after StartBattle, with the screen already fading
		// in.
		ActivateBattle();
	}

	/// <summary>
	/// Same start pattern with slot 18. The cutscene runs seven seconds without dialog, and the
	/// black screen is lifted only after the battle is built and the skybox cleared, about 10
	/// seconds after the call.
	/// </summary>
	IEnumerator AnUnexpectedAttackStart()
	{
		questPartIs = 0;
		DeactivateGame();
		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1f);
		GameCameraMovement.instance.gameObject.SetActive(false);
		GameManager.instance.nodsParent.SetActive(false);

		// load mission animation
		currentLoadedObject = Resources.Load("StoryCutscenes/8AnUnexpectedAttackStart");
		instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000f, 1000f, 1000f), Quaternion.identity) as GameObject;
		AssignCharacterModels();
		InterfaceManager.instance.blackScreen.PlayReverse();

		yield return new WaitForSeconds(7f);
		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1f);
		Destroy(instantiatedObject);
		currentLoadedObject = null;

		// Load fbm
		currentLoadedObject = Resources.Load("StoryMissions/8AnUnexpectedAttackMission");

		fbm.fBattlePrefabs[18].model = instantiatedObject = Instantiate(currentLoadedObject, Vector3.zero, Quaternion.identity) as GameObject;
		fbm.fBattlePrefabs[18].fixedCellsParent = fbm.fBattlePrefabs[18].model.transform.Find("Cells").gameObject;
		GameManager.instance.StartBattle(18, new Result[0], EnemiesType.Bandits, MissionType.KillEveryone);

		// RenderSettings.skybox is global, so this null stays until another routine sets it, as
		// RedemptionStart and RedemptionContinue do.
		RenderSettings.skybox = null;

		yield return new WaitForSeconds(1f);
		InterfaceManager.instance.blackScreen.PlayReverse();
		ActivateBattle();
	}

	/// <summary>
	/// Closes the ambush mission. After 1 second of fade and 12 seconds of cutscene, three lines
	/// are shown under squad[0]'s name and skin. That character is then moved out of the squad into
	/// traitor before the map returns.
	/// </summary>
	public IEnumerator AnUnexpectedAttackContinue(List<int> deadIds, int addedExp)
	{
		enabled = true;

		questPartIs = 1;
		// Destroy previous one
		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1f);
		Destroy(instantiatedObject);
		currentLoadedObject = null;

		// award player
		AfterBattle(addedExp, deadIds);

		// load mission cutscene
		currentLoadedObject = Resources.Load("StoryCutscenes/8AnUnexpectedAttackEnd");
		instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000f, 1000f, 1000f), Quaternion.identity) as GameObject;
		AssignCharacterModels();
		yield return new WaitForSeconds(12f);

		dialogWindow.SetActive(true);

		switch (Localization.language)
		{
			case "English":
				{
					dialogLabel.text = "I was waiting for a long time to do this... I'll take this.";
					break;
				}
			case "Russian":
				{
					dialogLabel.text = "Я долго ждал этого момента... Я забираю эту штуку.";
					break;
				}
			case "Chinese":
				{
					dialogLabel.text = "我等待这个机会很久了......我接受。";
					break;
				}
			case "French":
				{
					dialogLabel.text = "J’ai attendu longtemps de pouvoir faire ça… je vais prendre ceci.";
					break;
				}
			case "German":
				{
					dialogLabel.text = "Ich habe lange darauf gewartet ... ich mache dass.";
					break;
				}
			case "Spanish":
				{
					dialogLabel.text = "Estuve esperando mucho tiempo para hacer esto… Tomaré esto.";
					break;
				}
		}

		for (int i = 0; i < fixedDialogModels.Length; i++)
		{
			fixedDialogModels[i].SetActive(i == -1);
		}

		dialogWindowModel.gameObject.SetActive(true);
		dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad[0].name;

		yield return new WaitForSeconds(5f);

		dialogWindow.SetActive(false);
		yield return new WaitForSeconds(1f);
		dialogWindow.SetActive(true);

		// The speaker is not reset for this line or the next, so squad[0]'s portrait and name from
		// the first line stay on screen.
		switch (Localization.language)
		{
			case "English":
				{
					dialogLabel.text = "It's a shame that hiring those assassins was a waste of money... but the reward for this will be worth it.";
					break;
				}
			case "Russian":
				{
					dialogLabel.text = "Жаль что я нанял тех убийц, только зря деньги потратил. Но награда за это всё окупит.";
					break;
				}
			case "Chinese":
				{
					dialogLabel.text = "雇佣这些刺客是一种浪费，浪费金钱......但从中获得的奖励还是值得的。";
					break;
				}
			case "French":
				{
					dialogLabel.text = "Quel dommage qu’engager ces assassins ne fut qu’une perte d’argent… mais la récompensera pour cela en vaudra la peine.";
					break;
				}
			case "German":
				{
					dialogLabel.text = "Es ist eine Schande, dass die Anheuerung der Attentäter leider eine Geldverschwendung war ... aber die Belohnung dafür wird es wohl wert gewesen sein.";
					break;
				}
			case "Spanish":
				{
					dialogLabel.text = "Es una pena que contratar a esos asesinos no haya valido la pena… pero la recompensa por esto, lo valdrá.";
					break;
				}
		}

		yield return new WaitForSeconds(7f);

		dialogWindow.SetActive(false);

		yield return new WaitForSeconds(1f);

		dialogWindow.SetActive(true);

		switch (Localization.language)
		{
			case "English":
				{
					dialogLabel.text = "Don't take it personally guys, it's just business";
					break;
				}
			case "Russian":
				{
					dialogLabel.text = "Ничего личного парни, это просто бизнес";
					break;
				}
			case "Chinese":
				{
					dialogLabel.text = "不不要往心里去，这只是生意";
					break;
				}
			case "French":
				{
					dialogLabel.text = "Ne le prenez pas personnellement messieurs, ce ne sont que les affaires";
					break;
				}
			case "German":
				{
					dialogLabel.text = "Nehmt es nicht persönlich, Leute, es ist nur ein Geschäft.";
					break;
				}
			case "Spanish":
				{
					dialogLabel.text = "No se lo tomen personal muchachos, es solo negocios.";
					break;
				}
		}

		yield return new WaitForSeconds(3f);

		dialogWindow.SetActive(false);

		yield return new WaitForSeconds(2.5f);

		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1f);

		// Delete character from squad
		traitor = GameManager.instance.squad[0];
		GameManager.instance.squad.RemoveAt(0);

		ActivateGame();
	}

	/// <summary>
	/// Writes the removed character as five pipe-separated fields: name, bodyType, headVariation,
	/// skinColor and glasses. For example, values 2, 0, 1 and 3 after a name N give N|2|0|1|3. With
	/// no traitor it returns string.Empty.
	/// </summary>
	public string GetTraitorData()
	{
		if (traitor != null)
		{
			return traitor.name + "|" + traitor.bodyType + "|" + traitor.headVariation + "|" + traitor.skinColor + "|" + traitor.glasses;
		}
		else
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Rebuilds traitor from GetTraitorData's format, starting from a generated empty character so
	/// that fields not in the string keep their generated values. Fewer than five fields throw
	/// IndexOutOfRangeException, and a non-number in fields 1 to 4 throws FormatException. A name
	/// containing | shifts every field after it. The weapon is set to a new Weapon with id -1.
	/// </summary>
	public void AdjustTraitorData(string traitorData)
	{
		string[] fields = traitorData.Split('|');
		traitor = Character.GenerateEmptyCharacter();
		traitor.name = fields[0];
		traitor.bodyType = System.Convert.ToInt32(fields[1]);
		traitor.headVariation = System.Convert.ToInt32(fields[2]);
		traitor.skinColor = System.Convert.ToInt32(fields[3]);
		traitor.glasses = System.Convert.ToInt32(fields[4]);
		traitor.weaponMain = new Weapon {id = -1};
	}

	/// <summary>
	/// Starts the last mission in this file. Four seconds of cutscene, then a fade, then thirty
	/// more seconds under changed lighting. After that, battle slot 19 is loaded and activated
	/// about 38 seconds after the call.
	/// </summary>
	public IEnumerator RedemptionStart()
	{
		questPartIs = 0;
		DeactivateGame();
		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1f);
		GameCameraMovement.instance.gameObject.SetActive(false);
		GameManager.instance.nodsParent.SetActive(false);

		// load mission animation
		currentLoadedObject = Resources.Load("StoryCutscenes/9RedemptionStart");
		instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000f, 1000f, 1000f), Quaternion.identity) as GameObject;
		AssignCharacterModels();

		InterfaceManager.instance.blackScreen.PlayReverse();
		instantiatedObject.GetComponent<Animation>().Play();

		yield return new WaitForSeconds(4f);
		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1f);
		// Every scene light is switched off and skybox 1 is set while the screen is black, so the
		// new lighting appears only as it fades back in.
		for (int i = 0; i < GameManager.instance.lights.Length; i++)
		{
			GameManager.instance.lights[i].SetActive(false);
		}
		RenderSettings.skybox = GameManager.instance.skyboxes[1];
		InterfaceManager.instance.blackScreen.PlayReverse();

		yield return new WaitForSeconds(30f);

		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1f);
		Destroy(instantiatedObject);
		currentLoadedObject = null;

		// Load fbm
		currentLoadedObject = Resources.Load("StoryMissions/9RedemptionBattle");

		fbm.fBattlePrefabs[19].model = instantiatedObject = Instantiate(currentLoadedObject, Vector3.zero, Quaternion.identity) as GameObject;
		fbm.fBattlePrefabs[19].fixedCellsParent = fbm.fBattlePrefabs[19].model.transform.Find("Cells").gameObject;
		// This battle uses PsiAnomaly enemies instead of Bandits.
		GameManager.instance.StartBattle(19, new Result[0], EnemiesType.PsiAnomaly, MissionType.KillEveryone);

		yield return new WaitForSeconds(1f);
		InterfaceManager.instance.blackScreen.PlayReverse();
		ActivateBattle();
	}

	/// <summary>
	/// Clears and awards the battle, then plays the escape cutscene with three leader lines. Lights
	/// go off and skybox 1 is set before the first line at 2 seconds. The skybox switches to 0 from
	/// 6 to 12 seconds and back to 1 for the next line. The third line runs from 29 to 34.8
	/// seconds, when the skybox goes to 0 again. ActivateGame follows at about 40 seconds.
	/// </summary>
	public IEnumerator RedemptionContinue(List<int> deadIds, int addedExp)
	{
		enabled = true;

		questPartIs = 1;
		// Destroy previous one
		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1f);
		InterfaceManager.instance.blackScreen.PlayReverse();
		Destroy(instantiatedObject);
		currentLoadedObject = null;

		// award player
		AfterBattle(addedExp, deadIds);

		// load mission cutscene
		currentLoadedObject = Resources.Load("StoryCutscenes/9RedemptionEnd");
		instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000f, 1000f, 1000f), Quaternion.identity) as GameObject;
		AssignCharacterModels();

		// The lights and skybox are set here, right after the cutscene loads and before the first
		// wait, so the first line appears under them.
		for (int i = 0; i < GameManager.instance.lights.Length; i++)
		{
			GameManager.instance.lights[i].SetActive(false);
		}
		RenderSettings.skybox = GameManager.instance.skyboxes[1];

		yield return new WaitForSeconds(1f);

		dialogWindow.SetActive(true);

		switch (Localization.language)
		{
			case "English":
				{
					dialogLabel.text = "I think it's over... We've done it.";
					break;
				}
			case "Russian":
				{
					dialogLabel.text = "Я Думаю все кончено. У нас получилось.";
					break;
				}
			case "Chinese":
				{
					dialogLabel.text = "我想这已经结束了......我们已经做到了。";
					break;
				}
			case "French":
				{
					dialogLabel.text = "Je pense que c'est terminé... Nous l'avons fait.";
					break;
				}
			case "German":
				{
					dialogLabel.text = "Ich denke, es ist vorbei ... Wir haben es geschafft.";
					break;
				}
			case "Spanish":
				{
					dialogLabel.text = "Creo que se ha terminado… Lo logramos.";
					break;
				}
		}

		for (int i = 0; i < fixedDialogModels.Length; i++)
		{
			fixedDialogModels[i].SetActive(i == -1);
		}

		dialogWindowModel.gameObject.SetActive(true);
		dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad[0].name;

		yield return new WaitForSeconds(4f);

		dialogWindow.SetActive(false);

		// The skybox changes are timed against the waits, so changing any wait shifts when the sky
		// switches within the cutscene.
		RenderSettings.skybox = GameManager.instance.skyboxes[0];

		yield return new WaitForSeconds(6f);

		RenderSettings.skybox = GameManager.instance.skyboxes[1];

		yield return new WaitForSeconds(2f);

		dialogWindow.SetActive(true);

		switch (Localization.language)
		{
			case "English":
				{
					dialogLabel.text = "Oh no... It's Crian! He tracked us somehow. We need to leave now!";
					break;
				}
			case "Russian":
				{
					dialogLabel.text = "О нет, это Крайан! Он выследил нас каким-то образом. Нам нужно бежать сейчас же!";
					break;
				}
			case "Chinese":
				{
					dialogLabel.text = "哦不...是科瑞！ 他找到我们。 我们现在需要马上离开！";
					break;
				}
			case "French":
				{
					dialogLabel.text = "Oh non… C’est Crian ! Il a réussi à nous traquer. Nous devons partir maintenant !";
					break;
				}
			case "German":
				{
					dialogLabel.text = "Oh nein ... Es ist Crian! Er hat uns irgendwie aufgespürt. Wir müssen jetzt abhauen!";
					break;
				}
			case "Spanish":
				{
					dialogLabel.text = "Oh no… ¡Es Crian! De alguna forma nos rastreó, ¡debemos irnos ya!";
					break;
				}
		}

		for (int i = 0; i < fixedDialogModels.Length; i++)
		{
			fixedDialogModels[i].SetActive(i == -1);
		}

		dialogWindowModel.gameObject.SetActive(true);
		dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad[0].name;

		yield return new WaitForSeconds(6f);

		dialogWindow.SetActive(false);

		// The nine-second blank is longer than the usual one-second gap between lines.
		yield return new WaitForSeconds(9f);

		dialogWindow.SetActive(true);

		switch (Localization.language)
		{
			case "English":
				{
					dialogLabel.text = "Our only hope is to make a jump as soon as we leave the atmosphere.";
					break;
				}
			case "Russian":
				{
					dialogLabel.text = "Наша единственная надежда это сделать прыжок как только мы выйдем из атмосферы.";
					break;
				}
			case "Chinese":
				{
					dialogLabel.text = "我们唯一的希望就是在我们离开大气层时立即跳跃。";
					break;
				}
			case "French":
				{
					dialogLabel.text = "Notre seul espoir est de sauter dès que nous aurons quitté l’atmosphère.";
					break;
				}
			case "German":
				{
					dialogLabel.text = "Wir hoffen einen Sprung machen zu können, sobald wir die Atmosphäre verlassen haben.";
					break;
				}
			case "Spanish":
				{
					dialogLabel.text = "Nuestra única esperanza es viajar al hiperespacio mientras dejamos la atmosfera.";
					break;
				}
		}

		for (int i = 0; i < fixedDialogModels.Length; i++)
		{
			fixedDialogModels[i].SetActive(i == -1);
		}

		dialogWindowModel.gameObject.SetActive(true);
		dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad[0].name;

		yield return new WaitForSeconds(5.8f);

		dialogWindow.SetActive(false);

		// The sky returns to skybox 0 the moment the last line closes, 4.2 seconds before the fade
		// to black starts.
		RenderSettings.skybox = GameManager.instance.skyboxes[0];

		yield return new WaitForSeconds(4.2f);

		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1f);

		// Returns to the map about 40 seconds after the call, with the lights still as set above.
		ActivateGame();
	}
}
