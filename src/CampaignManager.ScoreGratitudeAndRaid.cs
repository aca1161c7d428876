/*
 * Runs four story sequences as coroutines on the partial CampaignManager, each driven by
 * WaitForSeconds and each ending by loading a battle map from Resources, storing it in
 * fbm.fBattlePrefabs at a fixed index, calling GameManager.instance.StartBattle with that index
 * and then ActivateBattle. Three of them reset questPartIs, call DeactivateGame, hide the map
 * camera and nodsParent, and play a cutscene prefab. While the cutscene runs they show timed
 * dialog through the shared dialogWindow, dialogLabel, dialogName and portrait fields.
 * RefuseTheDeal skips the cutscene and goes straight to its battle. The instantiatedObject field
 * is the one handle shared by all of them, so each sequence destroys what it holds before spawning
 * the next object. The coroutines must be run with StartCoroutine to advance.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public partial class CampaignManager : MonoBehaviour
{
    /// <summary>
    /// Swaps whatever instantiatedObject holds for the 13ADealBattle map and starts battle 23
    /// against Bandits with a KillEveryone goal. Unlike the cutscene coroutines it does not touch
    /// questPartIs, DeactivateGame or the camera, so it relies on the state left by its caller. It
    /// takes about two seconds: one to cover the screen, then one more between StartBattle and the
    /// uncover.
    /// </summary>
    IEnumerator RefuseTheDeal()
    {
        InterfaceManager.instance.blackScreen.PlayForward();
        // The one-second wait lets the forward blackScreen play cover the view before the old
        // object is destroyed, so the swap is not seen.
        yield return new WaitForSeconds(1);

        // Destroying the object here removes the previous cutscene or map before the next one is
        // created, so nothing from it carries into the battle.
        Destroy(instantiatedObject);
        currentLoadedObject = null;
        currentLoadedObject = Resources.Load("StoryMissions/13ADealBattle");
        // The chained assignment makes the battle entry's model and instantiatedObject the same
        // instance, so a later Destroy(instantiatedObject) also removes the model this entry
        // points to. Battle maps are placed at the origin.
        fbm.fBattlePrefabs[23].model = instantiatedObject = Instantiate(currentLoadedObject, Vector3.zero, Quaternion.identity) as GameObject;
        // Transform.Find with a plain name searches only direct children. If the prefab has no
        // child called "Cells", it returns null and reading gameObject throws, which halts the
        // coroutine before StartBattle.
        fbm.fBattlePrefabs[23].fixedCellsParent = fbm.fBattlePrefabs[23].model.transform.Find("Cells").gameObject;
        // StartBattle receives the index filled in just above, so entry 23 must have model and
        // fixedCellsParent set before this call. The empty Result array passes no results.
        GameManager.instance.StartBattle(23, new Result[0], EnemiesType.Bandits, MissionType.KillEveryone);

        // StartBattle runs while the screen is still covered, and the view is uncovered only one
        // second later.
        yield return new WaitForSeconds(1);

        InterfaceManager.instance.blackScreen.PlayReverse();

        // ActivateBattle runs last, after the uncover has started.
        ActivateBattle();
    }

    /// <summary>
    /// Plays the 15SettlingAScore cutscene with eight dialog lines, then starts battle 25 (Bandits,
    /// KillBoss). Summing the waits gives about 1 s to cover and 14 s before the first line. Dialog
    /// and fades follow until StartBattle at roughly 97 s and ActivateBattle at 98 s. These are in
    /// scaled time, since WaitForSeconds follows Time.timeScale.
    /// </summary>
    IEnumerator SettlingAScore()
    {
        // questPartIs is reset to 0 before the first yield, so the reset takes effect on the frame
        // the coroutine starts.
        questPartIs = 0;
        DeactivateGame();
        InterfaceManager.instance.blackScreen.PlayForward();

        yield return new WaitForSeconds(1);

        // The map camera and nodsParent are switched off only after the screen is covered, so
        // their disappearance is hidden. This coroutine does not turn them back on itself.
        GameCameraMovement.instance.gameObject.SetActive(false);
        GameManager.instance.nodsParent.SetActive(false);
        currentLoadedObject = Resources.Load("StoryCutscenes/15SettlingAScore");
        // The cutscene is spawned at (1000, 1000, 1000), away from the origin where the battle
        // maps in this class are placed.
        instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000, 1000, 1000), Quaternion.identity) as GameObject;
        // AssignCharacterModels runs only after Instantiate returns, while the screen is still
        // covered.
        AssignCharacterModels();

        InterfaceManager.instance.blackScreen.PlayReverse();

        // The first dialog line appears 14 seconds after the reveal, leaving that stretch to the
        // cutscene alone.
        yield return new WaitForSeconds(14);

        dialogWindow.SetActive(true);
        // The switch has no default branch, so for any language value not listed the label keeps
        // its previous text.
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "Sir, we have a strange message incoming.";
                break;
            case "Russian":
                dialogLabel.text = "Сэр, мы получили странное сообщение.";
                break;
            case "Chinese":
				dialogLabel.text = "先生，我们收到了一条奇怪的信息。";
                break;
			case "French":
				dialogLabel.text = "Monsieur, un étrange message nous parvient.";
				break;
			case "German":
				dialogLabel.text = "Sir, wir haben eine seltsame Nachricht erhalten.";
				break;
			case "Spanish":
				dialogLabel.text = "Señor, hemos recibido un extraño mensaje.";
				break;
        }
        // Exactly one fixed portrait stays active, the one at index 6, which is paired here with
        // the "Federation officer" name.
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            fixedDialogModels[i].SetActive(i == 6);
        }
        // The squad-skinned model is hidden whenever a fixed portrait is used, so only one face is
        // shown at a time.
        dialogWindowModel.gameObject.SetActive(false);
        dialogName.text = "Federation officer";
        // Each line stays up for its own wait (4 s here), then the window closes for 1 s before
        // the next line, giving a visible break between speakers.
        yield return new WaitForSeconds(4);

        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(1);

        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "What is it saying?";
                break;
            case "Russian":
                dialogLabel.text = "О чём в нём говорится?";
                break;
            case "Chinese":
				dialogLabel.text = "信息讲了什么？";
                break;
			case "French":
				dialogLabel.text = "Que dit-il ?";
				break;
			case "German":
				dialogLabel.text = "Was beinhaltet sie?";
				break;
			case "Spanish":
				dialogLabel.text = "¿Qué dice? ";
				break;
        }
        // Index 7 goes with the "Fleet commander" name. The next lines alternate between indexes 6
        // and 7 as the two speakers alternate.
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            fixedDialogModels[i].SetActive(i == 7);
        }
        dialogWindowModel.gameObject.SetActive(false);
        dialogName.text = "Fleet commander";
        yield return new WaitForSeconds(3);

        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(1);

        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "It's from the ship we've been chasing. They are sending us their coordinates and saying that they are giving up.";
                break;
            case "Russian":
                dialogLabel.text = "Это с корабля который мы преследуем. Они послали нам их координаты и говорят что сдаются.";
                break;
            case "Chinese":
				dialogLabel.text = "它发自我们一直在追踪的飞船。 他们正在向我们发送他们的坐标并说他们放弃了。";
                break;
			case "French":
				dialogLabel.text = "Il provient du vaisseau que nous pourchassons. Il nous envoie ses coordonnées en disant qu’il abandonne.";
				break;
			case "German":
				dialogLabel.text = "Sie kommt von dem Schiff, welches wir gejagt hatten. Sie senden uns ihre Koordinaten und sagen, dass sie aufgeben würden.";
				break;
			case "Spanish":
				dialogLabel.text = "Proviene de la nave que hemos estado persiguiendo. Nos envían sus coordenadas y dicen que se rinden.";
				break;
        }
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            fixedDialogModels[i].SetActive(i == 6);
        }
        dialogWindowModel.gameObject.SetActive(false);
        dialogName.text = "Federation officer";
        yield return new WaitForSeconds(6);

        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(1);

        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "This might be worth investigating. Prepare the jump immediately!";
                break;
            case "Russian":
                dialogLabel.text = "Возможно это стоит расследовать. Подготовить прыжок немедленно!";
                break;
            case "Chinese":
				dialogLabel.text = "这可能值得去探查一下。立即准备跳跃！";
                break;
			case "French":
				dialogLabel.text = "Cela pourrait valoir le coup de jeter un oeil. Préparez-vous à sauter immédiatement !";
				break;
			case "German":
				dialogLabel.text = "Dies könnte eine Überprüfung wert sein. Bereite den Sprung sofort vor!";
				break;
			case "Spanish":
				dialogLabel.text = "Quizás valga la pena investigar esto. Prepárense para el hiperespacio de inmediato!";
				break;
		}
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            fixedDialogModels[i].SetActive(i == 7);
        }
        dialogWindowModel.gameObject.SetActive(false);
        dialogName.text = "Fleet commander";
        yield return new WaitForSeconds(5);

        dialogWindow.SetActive(false);
        // The window closes and the screen is covered for one second, then uncovered for a
        // 26-second stretch with no dialog, followed by another one-second cover.
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1);

        InterfaceManager.instance.blackScreen.PlayReverse();
        yield return new WaitForSeconds(26);

        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1);

        InterfaceManager.instance.blackScreen.PlayReverse();
        yield return new WaitForSeconds(1);

        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "Damn, what a view... But I think we should move out of here quickly.";
                break;
            case "Russian":
                dialogLabel.text = "Да уж, вот это вид... Но я думаю нам всё-таки нужно сваливать отсюда поскорее.";
                break;
            case "Chinese":
				dialogLabel.text = "哎呀，景色太美丽了...但我向我们应该迅速离开这里。";
                break;
			case "French":
				dialogLabel.text = "Mince, quelle vue… mais je pense que nous devrions partir très vite.";
				break;
			case "German":
				dialogLabel.text = "Verdammt, was für ein Anblick ... Aber ich denke, wir sollten schnell hier raus.";
				break;
			case "Spanish":
				dialogLabel.text = "Maldición, que tremenda vista… pero creo que debemos irnos de aquí rápido.";
				break;
        }
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            // No index equals -1, so every fixed portrait is hidden and the squad-based model
            // below is the only face shown.
            fixedDialogModels[i].SetActive(i == -1);
        }
        dialogWindowModel.gameObject.SetActive(true);
        // squad[0] must exist here: on an empty squad the indexer throws and the coroutine stops
        // before the battle. Both the skin and the displayed name come from the same first member.
        dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
        dialogName.text = GameManager.instance.squad[0].name;
        yield return new WaitForSeconds(6);

        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(8);

        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "You pathetic, useless scum... I've given you the simplest task and you still managed to screw it up!";
                break;
            case "Russian":
                dialogLabel.text = "Вы жалкое, бесполезное отребье... Я дал вам самую простую задачу и вы даже её умудрились провалить!";
                break;
            case "Chinese":
				dialogLabel.text = "你个可怜虫，没用的人渣...我给你一个最简单的任务，你仍设法把它搞砸了！";
                break;
			case "French":
				dialogLabel.text = "Pathétiques et inutiles moins que rien… je vous ai donné une tâche simple et vous avez réussi à la rater !";
				break;
			case "German":
				dialogLabel.text = "Du erbärmlicher, nutzloser Abschaum ... Ich habe dir eine einfache Aufgabe gegeben und du hast es trotzdem geschafft sie zu vermasseln!";
				break;
			case "Spanish":
				dialogLabel.text = "Escoria inútil… ¡Les di una simple asignación y aun así arruinan todo!";
				break;
        }
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            // Index 4 is the portrait set alongside the "Crian" name, here and throughout the
            // Gratitude coroutine.
            fixedDialogModels[i].SetActive(i == 4);
        }
        dialogWindowModel.gameObject.SetActive(false);
        dialogName.text = "Crian";
        yield return new WaitForSeconds(6);

        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(1);

        // This line and the next change only the label. The portrait at index 4 and the name
        // "Crian" carry over from the previous line.
        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "Now, look what you've done... My fleet is destroyed!";
                break;
            case "Russian":
                dialogLabel.text = "Теперь посмотрите что вы наделали... Мой флот уничтожен!";
                break;
            case "Chinese":
				dialogLabel.text = "现在看看你做了什么......我的舰队被摧毁了！";
                break;
			case "French":
				dialogLabel.text = "Voyez maintenant ce que vous avez fait… ma flotte est détruite !";
				break;
			case "German":
				dialogLabel.text = "Jetzt schau an was du getan hast ... Meine Flotte ist zerstört!";
				break;
			case "Spanish":
				dialogLabel.text = "Ahora miren lo que han hecho… ¡Mi ejército está destruido! ";
				break;
        }
        yield return new WaitForSeconds(4);

        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(1);

        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "But at least I still can do one thing... I can slaughter all of you right now!";
                break;
            case "Russian":
                dialogLabel.text = "Единственное что я ещё могу сделать это перерезать вас всех прямо сейчас!";
                break;
            case "Chinese":
				dialogLabel.text = "但至少我仍然可以做一件事......我现在可以杀了你们所有人！";
                break;
			case "French":
				dialogLabel.text = "Mais je peux au moins faire une chose… je peux tous vous massacrer maintenant !";
				break;
			case "German":
				dialogLabel.text = "Aber zumindest kann ich noch eine Sache tun ... Ich kann euch jetzt alle abschlachten!";
				break;
			case "Spanish":
				dialogLabel.text = "Pero al menos, puedo hacer una cosa todavía… ¡Masacrarlos a todos en este instante!";
				break;
        }
        yield return new WaitForSeconds(5);

        dialogWindow.SetActive(false);
        InterfaceManager.instance.blackScreen.PlayForward();

        yield return new WaitForSeconds(1);

        // The cutscene object is destroyed while the screen is covered, and the same field is then
        // reused for the battle map.
        Destroy(instantiatedObject);
        currentLoadedObject = null;
        currentLoadedObject = Resources.Load("StoryMissions/15SettingAScoreBattle");
        fbm.fBattlePrefabs[25].model = instantiatedObject = Instantiate(currentLoadedObject, Vector3.zero, Quaternion.identity) as GameObject;
        fbm.fBattlePrefabs[25].fixedCellsParent = fbm.fBattlePrefabs[25].model.transform.Find("Cells").gameObject;
        // Battle 25 uses MissionType.KillBoss, unlike the KillEveryone goal of battles 23 and 26
        // and the InteractWithCrates goal of battle 27.
        GameManager.instance.StartBattle(25, new Result[0], EnemiesType.Bandits, MissionType.KillBoss);

        yield return new WaitForSeconds(1);

        InterfaceManager.instance.blackScreen.PlayReverse();

        ActivateBattle();
    }

    /// <summary>
    /// Plays the 16Gratitude cutscene with a fade at 9 s and six dialog lines. It then removes the
    /// first squad member when more than one exists, and starts battle 26 (Bandits, KillEveryone)
    /// on the 12MissionCompletedBattle map.
    /// </summary>
    IEnumerator Gratitude()
    {
        questPartIs = 0;
        DeactivateGame();
        InterfaceManager.instance.blackScreen.PlayForward();

        yield return new WaitForSeconds(1);

        GameCameraMovement.instance.gameObject.SetActive(false);
        GameManager.instance.nodsParent.SetActive(false);
        currentLoadedObject = Resources.Load("StoryCutscenes/16Gratitude");
        instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000, 1000, 1000), Quaternion.identity) as GameObject;
        AssignCharacterModels();

        InterfaceManager.instance.blackScreen.PlayReverse();

        yield return new WaitForSeconds(9);

        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1);

        InterfaceManager.instance.blackScreen.PlayReverse();


        // After this second reveal, 3 s pass before the first line. The first line uses
        // half-second timing: 4.5 s shown, then a 0.5 s gap.
        yield return new WaitForSeconds(3);

        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "What pathetic losers... You can't even complete a simple mission I gave you. ";
                break;
            case "Russian":
                dialogLabel.text = "Что за жалкие неудачники... Вы даже не можете завершить саму простую миссию, которую я вам дал. ";
                break;
            case "Chinese":
				dialogLabel.text = "可怜的失败者......你甚至无法完成我给你的一个简单的任务。 ";
                break;
			case "French":
				dialogLabel.text = "Bande d’échecs pathétiques… vous ne pouvez même pas accomplir une mission simple.";
				break;
			case "German":
				dialogLabel.text = "Was für ein erbärmlicher Verlierer ... Du konntest nicht einmal eine einfache Mission erfüllen, welche ich dir gegeben hatte.";
				break;
			case "Spanish":
				dialogLabel.text = "Que perdedores tan inútiles… no pueden ni completar una simple misión. ";
				break;
        }
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            fixedDialogModels[i].SetActive(i == 4);
        }
        dialogWindowModel.gameObject.SetActive(false);
        dialogName.text = "Crian";
        yield return new WaitForSeconds(4.5f);

        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(0.5f);

        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "I have only one answer for losers... A bullet.";
                break;
            case "Russian":
                dialogLabel.text = "У меня только один ответ неудачникам. Пуля. ";
                break;
            case "Chinese":
				dialogLabel.text = "对于失败者，我只有一个答案......一颗子弹。";
                break;
			case "French":
				dialogLabel.text = "Je n’ai qu’une réponse pour les échecs… une balle.";
				break;
			case "German":
				dialogLabel.text = "Ich habe nur eine Antwort für Verlierer ... Eine Kugel.";
				break;
			case "Spanish":
				dialogLabel.text = "Sólo tengo una respuesta para perdedores… una bala.";
				break;
        }
        // Each of the four Crian lines re-selects index 4 even though it is already active, so
        // every dialog block sets its own portrait independently of the one before.
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            fixedDialogModels[i].SetActive(i == 4);
        }
        dialogWindowModel.gameObject.SetActive(false);
        dialogName.text = "Crian";
        yield return new WaitForSeconds(5);

        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(4);

        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "He got it easy... For the rest of you, I prepared something special...";
                break;
            case "Russian":
                dialogLabel.text = "Ему ещё повезло... Для всех остальных я приготовил кое-что особенное...";
                break;
            case "Chinese":
				dialogLabel.text = "他得到了最简单的后果......对于你们这些人，我准备了一些特别的东西......";
                break;
			case "French":
				dialogLabel.text = "Il a eu une mort douce… pour le reste d’entre vous j’ai préparé quelque chose de spécial...";
				break;
			case "German":
				dialogLabel.text = "Es geht ganz leicht ... Für den Rest von euch habe ich etwas Besonderes vorbereitet ...";
				break;
			case "Spanish":
				dialogLabel.text = "Él lo tuvo fácil… tengo algo especial preparado para el resto de ustedes…";
				break;
        }
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            fixedDialogModels[i].SetActive(i == 4);
        }
        dialogWindowModel.gameObject.SetActive(false);
        dialogName.text = "Crian";
        yield return new WaitForSeconds(5);

        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(1);

        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "You will be visiting my torture chambers soon... I think we will start with plazma fire first.";
                break;
            case "Russian":
                dialogLabel.text = "Вы сейчас постетите мои камеры пыток... Я думаю мы начнем с обжигания плазменным огнем.";
                break;
            case "Chinese":
				dialogLabel.text = "你们很快就会体验到我的酷刑室了...我想我们将首先从等离子火开始。";
                break;
			case "French":
				dialogLabel.text = "Vous allez visiter mes chambres de torture bientôt… je pense que nous commencerons par le feu plazma.";
				break;
			case "German":
				dialogLabel.text = "Du wirst bald meine Folterkammern besuchen ... Ich denke, wir werden zuerst mit etwas Plasmafeuer beginnen.";
				break;
			case "Spanish":
				dialogLabel.text = "Pronto estarán visitando mis cámaras de tortura… Creo que primero empezaremos con el fuego de plasma.";
				break;
        }
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            fixedDialogModels[i].SetActive(i == 4);
        }
        dialogWindowModel.gameObject.SetActive(false);
        dialogName.text = "Crian";
        yield return new WaitForSeconds(5);

        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(2);

        dialogWindow.SetActive(true);
        // Here the speaker name is set inside the switch, and only the Russian branch gets a
        // translated name. For an unlisted language both label and name keep their previous
        // values, which leaves "Crian" as the name.
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "Don't worry friends... We won't forget your help!";
                dialogName.text = "Mysterious figure";
                break;
            case "Russian":
                dialogLabel.text = "Не беспокойтесь друзья... Мы не забудем вашу помощь!";
                dialogName.text = "Таинственная фигура";
                break;
            case "Chinese":
				dialogLabel.text = "别担心，朋友......我们会记住你的帮助！";
                dialogName.text = "Mysterious figure";
                break;
			case "French":
				dialogLabel.text = "Ne vous inquiétez pas les amis… nous n’oublierons pas votre aide !";
				dialogName.text = "Mysterious figure";
				break;
			case "German":
				dialogLabel.text = "Macht euch keine Sorgen, Freunde ... Wir werden deine Hilfe nicht vergessen!";
				dialogName.text = "Mysterious figure";
				break;
			case "Spanish":
				dialogLabel.text = "¡No se preocupen amigos… ¡No olvidaremos su ayuda!";
				dialogName.text = "Mysterious figure";
				break;
        }
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            // Index 1 is the portrait used for both "Mysterious figure" lines.
            fixedDialogModels[i].SetActive(i == 1);
        }
        dialogWindowModel.gameObject.SetActive(false);
        yield return new WaitForSeconds(5);

        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(6);

        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "Pick up your weapons and fight!";
                dialogName.text = "Mysterious figure";
                break;
            case "Russian":
                dialogLabel.text = "Хватайте оружие и сражайтесь!";
                dialogName.text = "Таинственная фигура";
                break;
            case "Chinese":
				dialogLabel.text = "拿起你的武器，并开始战斗！";
                dialogName.text = "Mysterious figure";
                break;
			case "French":
				dialogLabel.text = "Prenez vos armes et combattez !";
				dialogName.text = "Mysterious figure";
				break;
			case "German":
				dialogLabel.text = "Nimm deine Waffen und kämpfe!";
				dialogName.text = "Mysterious figure";
				break;
			case "Spanish":
				dialogLabel.text = "¡Toma tus armas y pelea!";
				dialogName.text = "Mysterious figure";
				break;
        }
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            fixedDialogModels[i].SetActive(i == 1);
        }
        dialogWindowModel.gameObject.SetActive(false);
        yield return new WaitForSeconds(4);

        dialogWindow.SetActive(false);

        // The first squad member is dropped only when another remains, so a one-member squad is
        // left unchanged. With 3 members, the list holds 2 when StartBattle runs.
        if (GameManager.instance.squad.Count > 1)
            GameManager.instance.squad.RemoveAt(0);
        Destroy(instantiatedObject);
        currentLoadedObject = null;
        currentLoadedObject = Resources.Load("StoryMissions/12MissionCompletedBattle");
        // Entry 26 is filled the same way as the other battles, but its map comes from the
        // 12MissionCompletedBattle resource path.
        fbm.fBattlePrefabs[26].model = instantiatedObject = Instantiate(currentLoadedObject, Vector3.zero, Quaternion.identity) as GameObject;
        fbm.fBattlePrefabs[26].fixedCellsParent = fbm.fBattlePrefabs[26].model.transform.Find("Cells").gameObject;
        GameManager.instance.StartBattle(26, new Result[0], EnemiesType.Bandits, MissionType.KillEveryone);

        yield return new WaitForSeconds(1);

        InterfaceManager.instance.blackScreen.PlayReverse();

        ActivateBattle();
    }

    /// <summary>
    /// Plays the 17ARaid cutscene with no dialog, switching the skybox and enabling linear fog
    /// partway through. It then turns fog off and starts battle 27 with the InteractWithCrates
    /// goal. Its waits add up to about 26 s before StartBattle and 27 s before ActivateBattle.
    /// </summary>
    IEnumerator ARaid()
    {
        questPartIs = 0;
        DeactivateGame();
        InterfaceManager.instance.blackScreen.PlayForward();

        yield return new WaitForSeconds(1);

        GameCameraMovement.instance.gameObject.SetActive(false);
        GameManager.instance.nodsParent.SetActive(false);
        currentLoadedObject = Resources.Load("StoryCutscenes/17ARaid");
        instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000, 1000, 1000), Quaternion.identity) as GameObject;
        AssignCharacterModels();

        InterfaceManager.instance.blackScreen.PlayReverse();

        yield return new WaitForSeconds(6);

        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1);

        InterfaceManager.instance.blackScreen.PlayReverse();

        // The skybox and fog change right after the uncover begins. skyboxes[2] must exist in
        // GameManager's collection, or the out-of-range index throws and the coroutine stops here.
        RenderSettings.skybox = GameManager.instance.skyboxes[2];
        RenderSettings.fog = true;
        RenderSettings.fogColor = new Color(0.26f, 0.31f, 0.454f, 1);
        // Linear fog with start 0 and end 120 thickens evenly with distance. An object 60 units
        // from the camera is blended about halfway toward fogColor, and anything at 120 units or
        // beyond is fully fogged.
        RenderSettings.fogMode = FogMode.Linear;
        RenderSettings.fogStartDistance = 0;
        RenderSettings.fogEndDistance = 120;

        yield return new WaitForSeconds(4);

        // This cover is reversed after one second without any object swap in between.
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1);
        InterfaceManager.instance.blackScreen.PlayReverse();

        yield return new WaitForSeconds(13);

        // Fog is turned off before the battle map is created, but the skybox set above stays as
        // skyboxes[2].
        RenderSettings.fog = false;
        Destroy(instantiatedObject);
        currentLoadedObject = null;
        currentLoadedObject = Resources.Load("StoryMissions/17RaidMission");
        fbm.fBattlePrefabs[27].model = instantiatedObject = Instantiate(currentLoadedObject, Vector3.zero, Quaternion.identity) as GameObject;
        fbm.fBattlePrefabs[27].fixedCellsParent = fbm.fBattlePrefabs[27].model.transform.Find("Cells").gameObject;
        // Battle 27 is the only one of the four here with the InteractWithCrates goal. Like the
        // others, it is given an empty Result array.
        GameManager.instance.StartBattle(27, new Result[0], EnemiesType.Bandits, MissionType.InteractWithCrates);

        yield return new WaitForSeconds(1);

        InterfaceManager.instance.blackScreen.PlayReverse();

        ActivateBattle();
    }

}
