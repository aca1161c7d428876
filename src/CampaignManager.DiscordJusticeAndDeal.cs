/*
 * Three story coroutines that each fade to black, hide the map camera and nodes, spawn a cutscene
 * prefab far from the origin, and play a series of timed, localized dialog lines in the shared
 * dialog window. ADiscord then swaps the cutscene for a fixed battle in slot 28, where squad
 * members beyond the first two become enemies, or goes straight to victory if only the leader is
 * left. Justice ends with victory after its dialog. CrushingADeal swaps to a fixed battle in slot
 * 29 and re-skins its first enemy as the traitor. All three write the same currentLoadedObject,
 * instantiatedObject and dialog fields, so two running at once would overwrite each other's prefab
 * handle and text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CampaignManager : MonoBehaviour {

	/// <summary>
	/// Argument scene: six lines passed between squad slots 0, 1 and 2, then a battle in which the
	/// squad fights its own members. A speaker falls back to the leader when the squad is too small
	/// to hold that slot.
	/// </summary>
	IEnumerator ADiscord () {
		questPartIs = 0;
		// The screen fades to black and waits one second before the camera and nodes are hidden,
		// so the player never sees them switch off.
		DeactivateGame ();
		InterfaceManager.instance.blackScreen.PlayForward ();
		yield return new WaitForSeconds (1f);
		GameCameraMovement.instance.gameObject.SetActive (false);
		GameManager.instance.nodsParent.SetActive (false);

		// The cutscene is placed at (1000, 1000, 1000), away from the origin where the battle
		// prefab is later spawned, so the two never overlap.
		currentLoadedObject = Resources.Load ("StoryCutscenes/18Adiscord");
		instantiatedObject = Instantiate (currentLoadedObject, new Vector3 (1000f, 1000f, 1000f), Quaternion.identity) as GameObject;

		AssignCharacterModels ();

		// Reveals the cutscene and holds three seconds before the first line appears.
		InterfaceManager.instance.blackScreen.PlayReverse();
		yield return new WaitForSeconds (3f);

		dialogWindow.SetActive (true);

		// A language with no matching case leaves the label holding whatever text it had before.
		switch (Localization.language) {
		case "English":
			dialogLabel.text = "This is pathetic... We can't just spend all our lives drinking... We need to move on.";
			break;
		case "Russian":
			dialogLabel.text = "Это просто ужасно... Мы не можем до конца жизни спиваться... Надо двигаться дальше.";
			break;
		case "Chinese":
			dialogLabel.text = "太可悲了......我们不能花一辈子的时间就顾着喝酒......我们需要继续前进。";
			break;
		case "French":
			dialogLabel.text = "C’est pathétique… nous ne pouvons pas boire toute notre vie… nous devons passer à autre chose.";
			break;
		case "German":
			dialogLabel.text = "Das ist erbärmlich ... Wir können nicht unser ganzes Leben mit Saufen verbringen ... Wir müssen weitermachen.";
			break;
		}
		// No index equals -1, so this hides every fixed portrait. Only the squad-skinned
		// dialogWindowModel is left to show the speaker.
		for (int i = 0; i < fixedDialogModels.Length; ++i) {
			fixedDialogModels[i].SetActive (i == -1);
		}
		dialogWindowModel.gameObject.SetActive (true);
		dialogWindowModel.ActivateSkin (GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad [0].name;

		// Each line stays up for six seconds, then the window is hidden for one second, so
		// consecutive lines read as separate lines.
		yield return new WaitForSeconds (6f);
		dialogWindow.SetActive (false);
		yield return new WaitForSeconds (1f);
		dialogWindow.SetActive (true);

		switch (Localization.language) {
		case "English":
			dialogLabel.text = "This is all your fault, you idiot... You messed up the whole operation, and we're left with nothing because of you.";
			break;
		case "Russian":
			dialogLabel.text = "Это всё твоя вина идиот... Ты испортил всю операцию и теперь мы тут остались ни с чем";
			break;
		case "Chinese":
			dialogLabel.text = "这都是你的错误，蠢人......你搞砸了整个行动，我们因为你而失去了一切。";
			break;
		case "French":
			dialogLabel.text = "Tout est de ta faute idiot… tu as fichu en l’air toute l’opération et nous avons fini sans rien à cause de toi.";
			break;
		case "German":
			dialogLabel.text = "Das ist alles deine Schuld, du Idiot ... Du hast die ganze Operation durcheinander gebracht und wegen dir blieb nichts übrig.";
			break;
		case "Spanish":
			dialogLabel.text = "Todo esto es tu culpa idiota… arruinaste toda la operación y nos hemos quedado sin nada por ti.";
			break;
		}
		for (int i = 0; i < fixedDialogModels.Length; ++i) {
			fixedDialogModels[i].SetActive (i == -1);
		}
		dialogWindowModel.gameObject.SetActive (true);
		// Slot 2 speaks when the squad has at least three members. With two members, squad[0]
		// speaks instead, so the leader answers itself.
		if (GameManager.instance.squad.Count > 2) {
			dialogWindowModel.ActivateSkin (GameManager.instance.squad[2]);
			dialogName.text = GameManager.instance.squad [2].name;
		} else {
			dialogWindowModel.ActivateSkin (GameManager.instance.squad[0]);
			dialogName.text = GameManager.instance.squad [0].name;
		}

		yield return new WaitForSeconds (6f);
		dialogWindow.SetActive (false);
		yield return new WaitForSeconds (1f);
		dialogWindow.SetActive (true);

		switch (Localization.language) {
		case "English":
			dialogLabel.text = "You shut your dirty mouth right now, or I will shut it forever.";
			break;
		case "Russian":
			dialogLabel.text = "Захлопни свой грязный рот сейчас же, или я его захлопню навсегда.";
			break;
		case "Chinese":
			dialogLabel.text = "现在闭你上的脏嘴，否则我帮你永远关上它。";
			break;
		case "French":
			dialogLabel.text = "Tu vas fermer ta sale bouche dès maintenant ou je vais la fermer à jamais.";
			break;
		case "German":
			dialogLabel.text = "Du machst jetzt deinen dreckiges Maul zu, oder ich werde es dir für immer stopfen.";
			break;
		case "Spanish":
			dialogLabel.text = "Cierra tu sucia boca ahora mismo o te la callaré para siempre.";
			break;
		}
		for (int i = 0; i < fixedDialogModels.Length; ++i) {
			fixedDialogModels[i].SetActive (i == -1);
		}
		dialogWindowModel.gameObject.SetActive (true);
		// Slot 1 speaks when the squad has at least two members, otherwise the leader does.
		if (GameManager.instance.squad.Count > 1) {
			dialogWindowModel.ActivateSkin (GameManager.instance.squad[1]);
			dialogName.text = GameManager.instance.squad [1].name;
		} else {
			dialogWindowModel.ActivateSkin (GameManager.instance.squad[0]);
			dialogName.text = GameManager.instance.squad [0].name;
		}

		yield return new WaitForSeconds (6f);
		dialogWindow.SetActive (false);
		yield return new WaitForSeconds (1f);
		dialogWindow.SetActive (true);

		switch (Localization.language) {
		case "English":
			dialogLabel.text = "Go ahead and try it you stupid asshole, I will shoot you right now if you make any move.";
			break;
		case "Russian":
			dialogLabel.text = "Давай попробуй ты тупой урод, я тебя пристрелю прямо сейчас если дернешься!";
			break;
		case "Chinese":
			dialogLabel.text = "来吧，试试吧，你个愚蠢的混蛋，如果你再动一下，我就立刻开枪。";
			break;
		case "French":
			dialogLabel.text = "Vas-y, essaie donc abruti, je t’abats sur le champ si tu bouges.";
			break;
		case "German":
			dialogLabel.text = "Komm schon und versuch es, du dummes Arschloch. Ich werde dich sofort erschießen, wenn du dich bewegst.";
			break;
		case "Spanish":
			dialogLabel.text = "Adelante, inténtalo imbécil, te dispararé ahora mismo si haces algún movimiento.";
			break;
		}
		for (int i = 0; i < fixedDialogModels.Length; ++i) {
			fixedDialogModels[i].SetActive (i == -1);
		}
		dialogWindowModel.gameObject.SetActive (true);
		if (GameManager.instance.squad.Count > 2) {
			dialogWindowModel.ActivateSkin (GameManager.instance.squad[2]);
			dialogName.text = GameManager.instance.squad [2].name;
		} else {
			dialogWindowModel.ActivateSkin (GameManager.instance.squad[0]);
			dialogName.text = GameManager.instance.squad [0].name;
		}

		// This line and the next are held for five seconds instead of six.
		yield return new WaitForSeconds (5f);
		dialogWindow.SetActive (false);
		yield return new WaitForSeconds (1f);
		dialogWindow.SetActive (true);

		switch (Localization.language) {
		case "English":
			dialogLabel.text = "Both of you calm down right now! We don't need this shit here!";
			break;
		case "Russian":
			dialogLabel.text = "Оба быстро успокоились! Нам сейчас только этого не хватало! ";
			break;
		case "Chinese":
			dialogLabel.text = "你们两个现在平静下来！ 我们这里不需要废话！";
			break;
		case "French":
			dialogLabel.text = "Calmez-vous tous les deux ! Nous n’avons pas besoin de ça ici !";
			break;
		case "German":
			dialogLabel.text = "Beruhigt euch beide jetzt! Wir brauchen diese Scheiße hier nicht!";
			break;
		case "Spanish":
			dialogLabel.text = "¡Ustedes dos cálmense! ¡No necesitamos mierdas como estas ahora!";
			break;
		}
		for (int i = 0; i < fixedDialogModels.Length; ++i) {
			fixedDialogModels[i].SetActive (i == -1);
		}
		dialogWindowModel.gameObject.SetActive (true);
		dialogWindowModel.ActivateSkin (GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad [0].name;

		yield return new WaitForSeconds (5f);
		dialogWindow.SetActive (false);
		yield return new WaitForSeconds (1f);
		dialogWindow.SetActive (true);

		switch (Localization.language) {
		case "English":
			dialogLabel.text = "No, let's see what this tough guy can do... I bet he will piss his pants in the next five minutes.";
			break;
		case "Russian":
			dialogLabel.text = "Нет, давай посмотри что этот крутой парень из себя представляет... Держу пари что он нассыт в штаны в ближайшие пару минут.";
			break;
		case "Chinese":
			dialogLabel.text = "不，让我们看看这个硬汉可以做些什么...我打赌他会在接下来的五分钟内尿裤子。";
			break;
		case "French":
			dialogLabel.text = "Non, voyons ce que ce type peut faire… je parie qu’il aura souillé son pantalon dans les cinq prochaines minutes.";
			break;
		case "German":
			dialogLabel.text = "Nein, mal sehen, was an diesem harten Kerl dran ist ... Ich wette, er wird sich in den nächsten fünf Minuten in die Hose pissen.";
			break;
		case "Spanish":
			dialogLabel.text = "No, veamos que puede hacer este tipo duro… Apuesto a que mojará los pantalones en los próximos cinco minutos.";
			break;
		}
		for (int i = 0; i < fixedDialogModels.Length; ++i) {
			fixedDialogModels[i].SetActive (i == -1);
		}
		dialogWindowModel.gameObject.SetActive (true);
		// Same fallback as before: squad[2] if it exists, otherwise squad[0].
		if (GameManager.instance.squad.Count > 2) {
			dialogWindowModel.ActivateSkin (GameManager.instance.squad[2]);
			dialogName.text = GameManager.instance.squad [2].name;
		} else {
			dialogWindowModel.ActivateSkin (GameManager.instance.squad[0]);
			dialogName.text = GameManager.instance.squad [0].name;
		}

		yield return new WaitForSeconds (6f);
		dialogWindow.SetActive (false);
		yield return new WaitForSeconds (1f);
		dialogWindow.SetActive (true);

		switch (Localization.language) {
		case "English":
			dialogLabel.text = "That's it, you are a fucking dead man!";
			break;
		case "Russian":
			dialogLabel.text = "Ну всё  держись, ты мертвец, козел!";
			break;
		case "Chinese":
			dialogLabel.text = "就是这样，你他妈的死定了！";
			break;
		case "French":
			dialogLabel.text = "Ça y est, t’es un homme mort !";
			break;
		case "German":
			dialogLabel.text = "Das war's, du bist ein verdammter Toter!";
			break;
		case "Spanish":
			dialogLabel.text = "Ya estuvo, ¡Eres hombre muerto!";
			break;
		}
		for (int i = 0; i < fixedDialogModels.Length; ++i) {
			fixedDialogModels[i].SetActive (i == -1);
		}
		dialogWindowModel.gameObject.SetActive (true);
		// The last threat comes from slot 1, or from the leader when the squad has a single
		// member.
		if (GameManager.instance.squad.Count > 1) {
			dialogWindowModel.ActivateSkin (GameManager.instance.squad[1]);
			dialogName.text = GameManager.instance.squad [1].name;
		} else {
			dialogWindowModel.ActivateSkin (GameManager.instance.squad[0]);
			dialogName.text = GameManager.instance.squad [0].name;
		}
		
		yield return new WaitForSeconds (6f);
		dialogWindow.SetActive (false);
		yield return new WaitForSeconds (1f);

		// The cutscene is destroyed before the battle map loads. The battle prefab is placed at
		// the origin and stored as the model for fixed battle slot 28. Its direct child named
		// "Cells" becomes the cell parent. Transform.Find returns null when no such child exists,
		// and reading .gameObject on it then throws.
		Destroy (instantiatedObject);
		currentLoadedObject = null;
		currentLoadedObject = Resources.Load ("StoryMissions/18DiscordBattle");
		fbm.fBattlePrefabs [28].model = instantiatedObject = Instantiate (currentLoadedObject, new Vector3 (0f, 0f, 0f), Quaternion.identity) as GameObject;
		fbm.fBattlePrefabs [28].fixedCellsParent = fbm.fBattlePrefabs [28].model.transform.Find ("Cells").gameObject;

		// Each guarded RemoveAt(4) drops the member at index 4. Two passes take a squad of six
		// down to four, and a squad of five also down to four.
		if (GameManager.instance.squad.Count > 4) {
			GameManager.instance.squad.RemoveAt (4);
		}
		if (GameManager.instance.squad.Count > 4) {
			GameManager.instance.squad.RemoveAt (4);
		}

		// A battle needs at least one other squad member. With only the leader left, the else
		// branch declares victory instead.
		if (GameManager.instance.squad.Count > 1) {
			Character firstOpponent = null;
			Character secondOpponent = null;
			// Both opponents are taken from index 2, because removing one shifts the next member
			// into that index. Trace with [A, B, C, D]: C becomes the first opponent, D moves to
			// index 2 and becomes the second, and the squad ends as [A, B]. With [A, B, C], the
			// second opponent is generated at random. With [A, B], both are generated.
			if (GameManager.instance.squad.Count > 2) {
				firstOpponent = GameManager.instance.squad [2];
				GameManager.instance.squad.RemoveAt (2);
			} else {
				firstOpponent = Character.GenerateRandomCharacter ();
			}
			if (GameManager.instance.squad.Count > 2) {
				secondOpponent = GameManager.instance.squad [2];
				GameManager.instance.squad.RemoveAt (2);
			} else {
				secondOpponent = Character.GenerateRandomCharacter ();
			}
			// The leader gets weapon 25 as main weapon and a secondary with id -1. The two
			// opponents get a main weapon with id -1.
			GameManager.instance.squad [0].weaponMain = Character.GetNewWeapon (25);
			GameManager.instance.squad [0].weaponSecondary = new Weapon {id = -1};
			firstOpponent.weaponMain = new Weapon {id = -1};
			secondOpponent.weaponMain = new Weapon {id = -1};
			// The remaining partner at index 1 is armed the same way as the leader.
			if (GameManager.instance.squad.Count > 1) {
				GameManager.instance.squad [1].weaponMain = Character.GetNewWeapon (25);
				GameManager.instance.squad [1].weaponSecondary = new Weapon {id = -1};
			}

			// Starts fixed battle 28 with an empty result list, Bandits enemies and a
			// kill-everyone goal.
			GameManager.instance.StartBattle (28, new Result[] {}, EnemiesType.Bandits, MissionType.KillEveryone);
			yield return new WaitForSeconds (1f);

			// Indexes stageEnemies 0 and 1 one second after StartBattle, so by then the battle
			// prefab must have at least two enemies, each with a CharacterModelRandomization in
			// its children. Giving them the opponents' skins and names makes the enemies look like
			// the removed squad members or the generated strangers.
			BattleManager.instance.stageEnemies [0].gameObject.GetComponentInChildren<CharacterModelRandomization>().ActivateSkin(firstOpponent);
			BattleManager.instance.stageEnemies [0].enemyName = firstOpponent.name;
			BattleManager.instance.stageEnemies [1].gameObject.GetComponentInChildren<CharacterModelRandomization>().ActivateSkin(secondOpponent);
			BattleManager.instance.stageEnemies [1].enemyName = secondOpponent.name;
			// The fade is reversed only after the enemies are re-skinned, so the player never sees
			// their default look.
			InterfaceManager.instance.blackScreen.PlayReverse();
			ActivateBattle ();
		} else {
			GameManager.instance.StartCoroutine (GameManager.instance.GameVictory ());
		}



	}
	/// <summary>
	/// Scene of the traitor being handed over: squad members are placed into the cutscene, three
	/// lines are spoken by a fixed character, then the campaign ends in victory without a battle.
	/// </summary>
	IEnumerator Justice() {
		questPartIs = 0;
		DeactivateGame ();
		InterfaceManager.instance.blackScreen.PlayForward ();
		yield return new WaitForSeconds (1f);
		GameCameraMovement.instance.gameObject.SetActive (false);
		GameManager.instance.nodsParent.SetActive (false);

		currentLoadedObject = Resources.Load ("StoryCutscenes/19Justice");
		instantiatedObject = Instantiate (currentLoadedObject, new Vector3 (1000f, 1000f, 1000f), Quaternion.identity) as GameObject;
		// The 19Justice prefab must carry a CutscenePlayerModels component on its root, or the
		// loops below throw.
		CutscenePlayerModels playerModels = instantiatedObject.GetComponent<CutscenePlayerModels>();

		// Every slot-1 model gets the leader's skin. Slots 2 to 4 map to squad indices 1 to 3 and
		// are hidden when that member does not exist. With a squad of two, all player3 and player4
		// models are switched off.
		for (int i = 0; i < playerModels.player1Models.Length; ++i) {
			playerModels.player1Models[i].ActivateSkin (GameManager.instance.squad [0]);
		}
		for (int i = 0; i < playerModels.player2Models.Length; ++i) {
			if (GameManager.instance.squad.Count > 1) {
				playerModels.player2Models [i].ActivateSkin (GameManager.instance.squad [1]);
			} else {
				playerModels.player2Models [i].gameObject.SetActive (false);
			} 
		}
		for (int i = 0; i < playerModels.player3Models.Length; ++i) {
			if (GameManager.instance.squad.Count > 2) {
				playerModels.player3Models [i].ActivateSkin (GameManager.instance.squad [2]);
			} else {
				playerModels.player3Models [i].gameObject.SetActive (false);
			} 
		}
		for (int i = 0; i < playerModels.player4Models.Length; ++i) {
			if (GameManager.instance.squad.Count > 3) {
				playerModels.player4Models [i].ActivateSkin (GameManager.instance.squad [3]);
			} else {
				playerModels.player4Models [i].gameObject.SetActive (false);
			} 
		}
		// Only the first player5 model is skinned, with the traitor field, so that array must hold
		// at least one element.
		playerModels.player5Models[0].ActivateSkin (traitor);

		// The cutscene plays for fourteen seconds, then a one-second blink to black and back, with
		// two more seconds before the first line.
		InterfaceManager.instance.blackScreen.PlayReverse();
		yield return new WaitForSeconds (14f);
		InterfaceManager.instance.blackScreen.PlayForward ();
		yield return new WaitForSeconds (1f);
		InterfaceManager.instance.blackScreen.PlayReverse();
		yield return new WaitForSeconds (2f);

		dialogWindow.SetActive (true);

		switch (Localization.language) {
		case "English":
			dialogLabel.text = "I've got your little traitor here... thankfully he didn't sell the artifact yet. ";
			break;
		case "Russian":
			dialogLabel.text = "Я поймал вашего маленького предателя... Хорошо что он не успел ещё никому продать артефакт.";
			break;
		case "Chinese":
			dialogLabel.text = "我抓到你的叛徒了......谢天谢地他还没有卖出这件神器。 ";
			break;
		case "French":
			dialogLabel.text = "J’ai votre petit traitre ici… heureusement il n’avait pas encore vendu l’artéfact.";
			break;
		case "German":
			dialogLabel.text = "Ich habe deinen kleinen Verräter hier ... Zum Glück hatte er das Artefakt noch nicht verkauft.";
			break;
		case "Spanish":
			dialogLabel.text = "Tengo a tu pequeño traidor aquí… por suerte todavía no ha vendido el artefacto.";
			break;
		}
		// i == 4 shows only the fixed portrait at index 4. The squad-skinned model is hidden, and
		// the speaker name is a fixed string rather than a squad member's name.
		for (int i = 0; i < fixedDialogModels.Length; ++i) {
			fixedDialogModels[i].SetActive (i == 4);
		}
		dialogWindowModel.gameObject.SetActive (false);
		dialogName.text = "Crian";

		yield return new WaitForSeconds (6f);
		dialogWindow.SetActive (false);
		yield return new WaitForSeconds (1f);
		dialogWindow.SetActive (true);

		switch (Localization.language) {
		case "English":
			dialogLabel.text = "In that case, all of you would've been dead by now. As it stands now, he is the one who dies.";
			break;
		case "Russian":
			dialogLabel.text = "В подобном случае вы бы все уже были мертвы. Ну а так умрет только он один.";
			break;
		case "Chinese":
			dialogLabel.text = "否则你们所有人现在都会死了。就目前而言，他就是那个要死的人。";
			break;
		case "French":
			dialogLabel.text = "Dans ce cas, vous seriez déjà tous morts. À l’heure actuelle, c’est lui qui va périr.";
			break;
		case "German":
			dialogLabel.text = "In diesem Fall wärst du inzwischen tot gewesen. So wie es jetzt ausschaut, wird er einer davon sein der stirbt.";
			break;
		case "Spanish":
			dialogLabel.text = "En ese caso, todos ustedes estarían muertos ahora mismo. Como están las cosas, él es quien debe morir.";
			break;
		}
		// The same fixed speaker, portrait 4, is kept for all three lines of this scene.
		for (int i = 0; i < fixedDialogModels.Length; ++i) {
			fixedDialogModels[i].SetActive (i == 4);
		}
		dialogWindowModel.gameObject.SetActive (false);
		dialogName.text = "Crian";

		yield return new WaitForSeconds (5f);
		dialogWindow.SetActive (false);
		yield return new WaitForSeconds (1f);
		dialogWindow.SetActive (true);

		switch (Localization.language) {
		case "English":
			dialogLabel.text = "Now get the hell out of my sight until I change my mind. Don't even bother talking about the money";
			break;
		case "Russian":
			dialogLabel.text = "Теперь проваливайте с глаз долой, пока я не передумал. Даже не пытайтесь заикнуться о деньгах.";
			break;
		case "Chinese":
			dialogLabel.text = "现在在我改变主意之前，立即滚开。 不要妄想讨论这笔钱的事情";
			break;
		case "French":
			dialogLabel.text = "Maintenant fichez le camp de ma vue avant que je ne change d’avis. N’essayez même pas de parler d’argent";
			break;
		case "German":
			dialogLabel.text = "Verschwinde sofort aus meinen Augen, bevor ich es mir anders überlege. Rede nicht noch einmal über Geld.";
			break;
		case "Spanish":
			dialogLabel.text = "Ahora lárgate de mí vista hasta que cambie de opinión. Ni se te ocurra hablar del dinero.";
			break;
		}
		for (int i = 0; i < fixedDialogModels.Length; ++i) {
			fixedDialogModels[i].SetActive (i == 4);
		}
		dialogWindowModel.gameObject.SetActive (false);
		dialogName.text = "Crian";

		yield return new WaitForSeconds (6f);
		dialogWindow.SetActive (false);


		// Fades to black and waits before destroying the cutscene, so its removal happens off
		// screen.
		InterfaceManager.instance.blackScreen.PlayForward ();
		yield return new WaitForSeconds (1f);

		Destroy (instantiatedObject);
		currentLoadedObject = null;

		// The cursor is shown again and this component is disabled. Victory is started on
		// GameManager, so that coroutine runs on GameManager rather than on this disabled
		// component.
		Cursor.visible = true;
		this.enabled = false;
		GameManager.instance.StartCoroutine (GameManager.instance.GameVictory ());
	}

	/// <summary>
	/// Traitor chase: the squad is placed into the cutscene, then the leader and a dealer exchange
	/// lines before fixed battle slot 29 starts.
	/// </summary>
	IEnumerator CrushingADeal() {
		questPartIs = 0;
		DeactivateGame ();
		InterfaceManager.instance.blackScreen.PlayForward ();
		yield return new WaitForSeconds (1f);
		GameCameraMovement.instance.gameObject.SetActive (false);
		GameManager.instance.nodsParent.SetActive (false);

		currentLoadedObject = Resources.Load ("StoryCutscenes/20CrushingADeal");
		instantiatedObject = Instantiate (currentLoadedObject, new Vector3 (1000f, 1000f, 1000f), Quaternion.identity) as GameObject;
		// The 20CrushingADeal prefab must carry CutscenePlayerModels, like the 19Justice prefab.
		// Actor slots 2 to 4 are hidden when the squad lacks that member.
		CutscenePlayerModels playerModels = instantiatedObject.GetComponent<CutscenePlayerModels>();

		for (int i = 0; i < playerModels.player1Models.Length; ++i) {
			playerModels.player1Models[i].ActivateSkin (GameManager.instance.squad [0]);
		}
		for (int i = 0; i < playerModels.player2Models.Length; ++i) {
			if (GameManager.instance.squad.Count > 1) {
				playerModels.player2Models [i].ActivateSkin (GameManager.instance.squad [1]);
			} else {
				playerModels.player2Models [i].gameObject.SetActive (false);
			} 
		}
		for (int i = 0; i < playerModels.player3Models.Length; ++i) {
			if (GameManager.instance.squad.Count > 2) {
				playerModels.player3Models [i].ActivateSkin (GameManager.instance.squad [2]);
			} else {
				playerModels.player3Models [i].gameObject.SetActive (false);
			} 
		}
		for (int i = 0; i < playerModels.player4Models.Length; ++i) {
			if (GameManager.instance.squad.Count > 3) {
				playerModels.player4Models [i].ActivateSkin (GameManager.instance.squad [3]);
			} else {
				playerModels.player4Models [i].gameObject.SetActive (false);
			} 
		}
		// The traitor is shown through the first player5 model only.
		playerModels.player5Models[0].ActivateSkin (traitor);

		// This cutscene waits only one second after the reveal before the leader speaks.
		InterfaceManager.instance.blackScreen.PlayReverse();
		yield return new WaitForSeconds (1f);

		dialogWindow.SetActive (true);

		switch (Localization.language) {
		case "English":
			dialogLabel.text = "We should get him here...";
			break;
		case "Russian":
			dialogLabel.text = "Мы должны догнать его тут.";
			break;
		case "Chinese":
			dialogLabel.text = "我们应该把他带到这里......";
			break;
		case "French":
			dialogLabel.text = "Nous devrions l’avoir ici...";
			break;
		case "German":
			dialogLabel.text = "Wir sollten ihn hierher bringen ...";
			break;
		case "Spanish":
			dialogLabel.text = "Deberíamos acabar con el aquí…";
			break;
		}
		for (int i = 0; i < fixedDialogModels.Length; ++i) {
			fixedDialogModels[i].SetActive (i == -1);
		}
		dialogWindowModel.gameObject.SetActive (true);
		dialogWindowModel.ActivateSkin (GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad [0].name;

		// The dialog window stays open through the blink to black and back, so the first line
		// remains on screen across the fade.
		yield return new WaitForSeconds (3f);

		InterfaceManager.instance.blackScreen.PlayForward ();
		yield return new WaitForSeconds (1f);
		InterfaceManager.instance.blackScreen.PlayReverse();

		// Five seconds after the blink, the label switches to the next line without the window
		// having been closed in between.
		yield return new WaitForSeconds (5f);
		dialogWindow.SetActive (true);

		switch (Localization.language) {
		case "English":
			dialogLabel.text = "We got you now, traitor... Now you will pay for all you've done.";
			break;
		case "Russian":
			dialogLabel.text = "Мы достали тебя, предатель. Сейчас ты нам за все ответишь.";
			break;
		case "Chinese":
			dialogLabel.text = "抓到你了，叛徒......现在你将为你所做的一切付出代价。";
			break;
		case "French":
			dialogLabel.text = "Nous t’avons désormais, traitre… tu vas payer pour tout ce que tu as fait.";
			break;
		case "German":
			dialogLabel.text = "Wir haben dich jetzt, Verräter ... Jetzt wirst du für alles bezahlen, was du getan hast.";
			break;
		case "Spanish":
			dialogLabel.text = "Ya te tenemos, traidor… ahora pagarás por todo lo que has hecho.";
			break;
		}
		for (int i = 0; i < fixedDialogModels.Length; ++i) {
			fixedDialogModels[i].SetActive (i == -1);
		}
		dialogWindowModel.gameObject.SetActive (true);
		dialogWindowModel.ActivateSkin (GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad [0].name;

		yield return new WaitForSeconds (5f);
		dialogWindow.SetActive (true);

		// The window is already open here, so the dealer's line replaces the leader's text
		// immediately after five seconds.
		switch (Localization.language) {
		case "English":
			dialogLabel.text = "We don't need rash decisions here... Things can get very ugly for you.";
			break;
		case "Russian":
			dialogLabel.text = "Нам не нужны поспешные решения... Всё очень быстро может испортиться.";
			break;
		case "Chinese":
			dialogLabel.text = "我们不要草率决定......事情会对你不利。";
			break;
		case "French":
			dialogLabel.text = "Nous n’avons pas besoin de décisions irréfléchies ici ... Cela pourrait devenir très moche pour vous.";
			break;
		case "German":
			dialogLabel.text = "Wir brauchen hier keine voreiligen Entscheidungen ... einige Dinge könnten für dich sehr hässlich werden.";
			break;
		case "Spanish":
			dialogLabel.text = "En este momento no necesitamos decisiones apresuradas… las cosas se pueden poner muy feas para ti.";
			break;
		}
		// i == 5 shows only the fixed dealer portrait and hides the squad model, with the name set
		// to "A Dealer".
		for (int i = 0; i < fixedDialogModels.Length; ++i) {
			fixedDialogModels[i].SetActive (i == 5);
		}
		dialogWindowModel.gameObject.SetActive (false);
		dialogName.text = "A Dealer";

		yield return new WaitForSeconds (5f);
		dialogWindow.SetActive (false);
		yield return new WaitForSeconds (1f);
		dialogWindow.SetActive (true);

		// The closing line comes from the leader again, so the squad portrait is restored and the
		// fixed portraits are hidden.
		switch (Localization.language) {
		case "English":
			dialogLabel.text = "Enough talk! Get him boys!";
			break;
		case "Russian":
			dialogLabel.text = "Достаточно разговоров! Взять их парни!";
			break;
		case "Chinese":
			dialogLabel.text = "够了！抓住他！";
			break;
		case "French":
			dialogLabel.text = "Assez parlé ! Attrapez-le les gars !";
			break;
		case "German":
			dialogLabel.text = "Genug geredet! Holt ihn euch, Jungs!";
			break;
		case "Spanish":
			dialogLabel.text = "¡Suficiente charla! ¡Acábenlo muchachos!";
			break;
		}
		for (int i = 0; i < fixedDialogModels.Length; ++i) {
			fixedDialogModels[i].SetActive (i == -1);
		}
		dialogWindowModel.gameObject.SetActive (true);
		dialogWindowModel.ActivateSkin (GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad [0].name;

		yield return new WaitForSeconds (5f);
		dialogWindow.SetActive (false);

		// Unlike ADiscord, there is no fade to black before the cutscene is destroyed and the
		// battle map loaded.
		Destroy (instantiatedObject);
		currentLoadedObject = null;

		// The battle prefab comes from StoryMissions/13ADealBattle and is stored as fixed battle
		// slot 29, with its "Cells" child as the cell parent. A missing "Cells" child makes the
		// .gameObject access throw.
		currentLoadedObject = Resources.Load ("StoryMissions/13ADealBattle");
		fbm.fBattlePrefabs[29].model = instantiatedObject = Instantiate (currentLoadedObject, new Vector3 (0f, 0f, 0f), Quaternion.identity) as GameObject;
		fbm.fBattlePrefabs[29].fixedCellsParent = fbm.fBattlePrefabs[29].model.transform.Find ("Cells").gameObject;

		// The squad is used as it stands: no members are removed and no weapons are changed before
		// the battle starts.
		GameManager.instance.StartBattle (29, new Result[] {}, EnemiesType.Bandits, MissionType.KillEveryone);
		yield return new WaitForSeconds (1f);



		// The screen is revealed and the battle activated before the traitor skin is applied. For
		// about one second, enemy 0 shows whatever look the battle prefab gave it.
		InterfaceManager.instance.blackScreen.PlayReverse();
		ActivateBattle ();

		yield return new WaitForSeconds (1f);

		// Enemy 0 gets the traitor's skin and name, so the battle prefab must provide at least one
		// enemy with a CharacterModelRandomization in its children.
		BattleManager.instance.stageEnemies [0].gameObject.GetComponentInChildren<CharacterModelRandomization>().ActivateSkin(traitor);
		BattleManager.instance.stageEnemies [0].enemyName = traitor.name;

	}
}
