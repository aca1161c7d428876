/*
 * Runs story episodes as Unity coroutines that share the campaign fields. Each opener fades the
 * shared black screen in and hides the map camera and node parent. It then loads a cutscene prefab
 * from Resources and places it at (1000,1000,1000). Localized dialog lines follow on fixed timers,
 * after which the cutscene is replaced by a battle prefab at the origin and handed to
 * GameManager.StartBattle before ActivateBattle. Whatever instance is current lives in
 * instantiatedObject, and the next step destroys it through that field, so HidingInGarbageContinue
 * removes the battle map that HidingInGarbageStart left there. Speakers are shown either as a
 * squad member's skin on dialogWindowModel or as one entry of fixedDialogModels picked by index,
 * and the two-part garbage episode ends at a two-option story choice rather than a battle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class CampaignManager : MonoBehaviour
{
    /// <summary>
    /// Plays the waypoint cutscene and then starts battle slot 20. The waits add up to 45 seconds
    /// from the first fade to ActivateBattle (1+5+5+1+5+7+1+1+1+4+2+5+1+4+1+1), and StartBattle
    /// runs at the 44-second mark.
    /// </summary>
    IEnumerator AWarmWelcome()
    {
        questPartIs = 0; //0 = first part, 1 = second

        DeactivateGame();
        // Fade to black first; the one-second wait gives the fade time to cover the screen before
        // the camera and nodes are hidden and the cutscene appears, so the swap happens behind
        // black.
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        // The map camera and node parent stay off through the cutscene and the battle; none of the
        // coroutines here switch them back on.
        GameCameraMovement.instance.gameObject.SetActive(false);
        GameManager.instance.nodsParent.SetActive(false);
        // The path must exist under a Resources folder; Resources.Load returns null otherwise, and
        // Instantiate then throws.
        currentLoadedObject = Resources.Load("StoryCutscenes/10AWarmWelcome");
        // Placed far from the origin, where the battle prefabs are later instantiated, so the two
        // never overlap. The as-cast gives null if the loaded asset is not a GameObject.
        instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000, 1000, 1000), Quaternion.identity) as GameObject;
        // Runs once the cutscene instance is in instantiatedObject and before the fade back in
        // reveals it.
        AssignCharacterModels();
        InterfaceManager.instance.blackScreen.PlayReverse();
        // Five seconds of cutscene play before the first line appears.
        yield return new WaitForSeconds(5f);

        dialogWindow.SetActive(true);
        // Six explicit language checks with no fallback; for any other Localization.language
        // value, the label keeps whatever text it held before this line.
        if (Localization.language == "English") dialogLabel.text = "My buyer lives in the far reaches. The only way to get there is through this waypoint.";
        if (Localization.language == "Russian") dialogLabel.text = "Мой покупатель живет на дальних рубежах. Единственный способ попасть туда это сквозь эти врата.";
        if (Localization.language == "Chinese") dialogLabel.text = "我的买家住在远方。 到达那里的唯一方法是通过这个航点。";
        if (Localization.language == "French") dialogLabel.text = "Mon acheteur habite dans les confins. Le seul moyen de s’y rendre est de passer par ce point de cheminement.";
        if (Localization.language == "German") dialogLabel.text = "Mein Käufer wohnt in der Ferne. Der einzige Weg dorthin führt über diesen Wegpunkt.";
        if (Localization.language == "Spanish") dialogLabel.text = "Mi comprador vive en las afueras. La única forma de llegar ahí es a través de este punto.";
        // i == -1 is false for every index from 0 up, so every fixed portrait is hidden and the
        // squad skin below is the only speaker image.
        for (int i = 0; i < fixedDialogModels.Length; i++) fixedDialogModels[i].SetActive(i == -1);
        dialogWindowModel.gameObject.SetActive(true);
        // Needs at least one squad member; an empty squad throws here and in every later squad[0]
        // line.
        dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
        dialogName.text = GameManager.instance.squad[0].name;
        yield return new WaitForSeconds(5f);
        dialogWindow.SetActive(false);

        // Brief fade out and back in, one second each way, with the cutscene still running
        // underneath.
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        InterfaceManager.instance.blackScreen.PlayReverse();
        yield return new WaitForSeconds(5f);

        dialogWindow.SetActive(true);
        if (Localization.language == "English") dialogLabel.text = "Be careful here. There are a lot of aggressive bandits around here.";
        if (Localization.language == "Russian") dialogLabel.text = "Будте осторожней. Здесь встречается много агрессивных типов";
        if (Localization.language == "Chinese") dialogLabel.text = "小心。 这里有很多凶猛的强盗";
        if (Localization.language == "French") dialogLabel.text = "Soyez prudent. Il y a beaucoup de bandits aggressifs par ici.";
        if (Localization.language == "German") dialogLabel.text = "Sei vorsichtig. Hier gibt es viele aggressive Banditen.";
        if (Localization.language == "Spanish") dialogLabel.text = "Ten cuidado, hay un montón de bandidos agresivos por aquí.";
        for (int i = 0; i < fixedDialogModels.Length; i++) fixedDialogModels[i].SetActive(i == -1);
        dialogWindowModel.gameObject.SetActive(true);
        dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
        dialogName.text = GameManager.instance.squad[0].name;
        yield return new WaitForSeconds(7f);
        dialogWindowModel.gameObject.SetActive(false);

        yield return new WaitForSeconds(1f);
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        InterfaceManager.instance.blackScreen.PlayReverse();
        yield return new WaitForSeconds(1f);

        dialogWindow.SetActive(true);
        if (Localization.language == "English") dialogLabel.text = "Who're these pretty boys?";
        if (Localization.language == "Russian") dialogLabel.text = "Это что ещё за сладкие ребята?";
        if (Localization.language == "Chinese") dialogLabel.text = "这些漂亮的男孩是什么人？";
        if (Localization.language == "French") dialogLabel.text = "Qui sont ces mignons ?";
        if (Localization.language == "German") dialogLabel.text = "Wer sind denn diese hübschen Jungs?";
        if (Localization.language == "Spanish") dialogLabel.text = "¿Quiénes son estos chicos lindos?";
        // i == 3 leaves only the fourth fixed portrait on, paired with the name label set below.
        // The squad skin window is hidden, so that portrait is the only speaker image.
        for (int i = 0; i < fixedDialogModels.Length; i++) fixedDialogModels[i].SetActive(i == 3);
        dialogWindowModel.gameObject.SetActive(false);
        dialogName.text = "Aggressive Thug";
        yield return new WaitForSeconds(4f);
        dialogWindow.SetActive(false);

        yield return new WaitForSeconds(2f);

        dialogWindow.SetActive(true);
        if (Localization.language == "English") dialogLabel.text = "We need to pass through the waypoint, we don't need any trouble";
        if (Localization.language == "Russian") dialogLabel.text = "Нам нужно пройти через врата, нам не нужны неприятности";
        if (Localization.language == "Chinese") dialogLabel.text = "我们需要通过航点，不想惹任何麻烦";
        if (Localization.language == "French") dialogLabel.text = "Nous devons passer ce point de cheminement, nous ne voulons pas de problèmes.";
        if (Localization.language == "German") dialogLabel.text = "Wir müssen nur diesen Wegpunkt passieren, und wollen keinen Ärger";
        if (Localization.language == "Spanish") dialogLabel.text = "Necesitamos pasar, no buscamos problemas.";
        // Back to the squad leader as speaker: all fixed portraits off, and squad[0]'s skin and
        // name shown.
        for (int i = 0; i < fixedDialogModels.Length; i++) fixedDialogModels[i].SetActive(i == -1);
        dialogWindowModel.gameObject.SetActive(true);
        dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
        dialogName.text = GameManager.instance.squad[0].name;
        yield return new WaitForSeconds(5f);
        dialogWindow.SetActive(false);

        yield return new WaitForSeconds(1f);

        dialogWindow.SetActive(true);
        if (Localization.language == "English") dialogLabel.text = "Too bad you already have trouble!";
        if (Localization.language == "Russian") dialogLabel.text = "Жаль что они у вас уже появились!";
        if (Localization.language == "Chinese") dialogLabel.text = "太糟糕了，你已经有麻烦了！";
        if (Localization.language == "French") dialogLabel.text = "Trop tard !";
        if (Localization.language == "German") dialogLabel.text = "Zu spät, den hast du schon!";
        if (Localization.language == "Spanish") dialogLabel.text = "¡Qué mal que ya los tienen!";
        // Same portrait index 3 and name as the earlier line from this speaker.
        for (int i = 0; i < fixedDialogModels.Length; i++) fixedDialogModels[i].SetActive(i == 3);
        dialogWindowModel.gameObject.SetActive(false);
        dialogName.text = "Aggressive Thug";
        yield return new WaitForSeconds(4f);
        dialogWindow.SetActive(false);

        // The screen stays black from here until after StartBattle, so removing the cutscene and
        // building the battle are hidden.
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        // Destroyed before instantiatedObject is reused for the battle map. Overwriting the field
        // first would leave the cutscene instance alive with nothing referring to it.
        Destroy(instantiatedObject);
        currentLoadedObject = null;

        currentLoadedObject = Resources.Load("StoryMissions/10AWarmWelcomeBattle");
        // The new instance becomes the model of slot 20, and instantiatedObject keeps the same
        // reference, so later cleanup through that field removes the battle map. The index must
        // match the 20 passed to StartBattle.
        fbm.fBattlePrefabs[20].model = instantiatedObject = Instantiate(currentLoadedObject, Vector3.zero, Quaternion.identity) as GameObject;
        // The battle prefab needs a direct child named Cells; Transform.Find returns null
        // otherwise, and reading .gameObject throws.
        fbm.fBattlePrefabs[20].fixedCellsParent = fbm.fBattlePrefabs[20].model.transform.Find("Cells").gameObject;
        // Called while the screen is black. One more second passes before the fade back in and
        // ActivateBattle.
        GameManager.instance.StartBattle(20, new Result[] { }, EnemiesType.Bandits, MissionType.KillEveryone);
        yield return new WaitForSeconds(1f);

        InterfaceManager.instance.blackScreen.PlayReverse();
        ActivateBattle();
    }

    /// <summary>
    /// First part of the garbage episode: plays the hiding cutscene and starts battle slot 21 after
    /// 43 seconds of waits (1+9+7+1+1+23+1). The fade back in follows StartBattle in the same
    /// frame, with no extra wait.
    /// </summary>
    IEnumerator HidingInGarbageStart()
    {
        questPartIs = 0; //0 = first part, 1 = second

        DeactivateGame();
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        GameCameraMovement.instance.gameObject.SetActive(false);
        GameManager.instance.nodsParent.SetActive(false);
        currentLoadedObject = Resources.Load("StoryCutscenes/11HidingInGarbage");
        instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000, 1000, 1000), Quaternion.identity) as GameObject;
        InterfaceManager.instance.blackScreen.PlayReverse();
        // Nine seconds of cutscene play before the only dialog line of this part.
        yield return new WaitForSeconds(9f);

        dialogWindow.SetActive(true);
        if (Localization.language == "English") dialogLabel.text = "We need to hide somewhere quick... let's try debris over there.";
        if (Localization.language == "Russian") dialogLabel.text = "Нам нужно укрыться где-нибудь срочно! Давайте попробуем вон в тех обломках.";
        if (Localization.language == "Chinese") dialogLabel.text = "我们需要立即藏起来...让我们试一下那里的碎片。";
        if (Localization.language == "French") dialogLabel.text = "Nous devons nous cacher quelque part et vite… essayons ces débris là-bas.";
        if (Localization.language == "German") dialogLabel.text = "Wir müssen uns irgendwo schnell verstecken ... lasst es uns in den Trümmern dort drüben versuchen.";
        if (Localization.language == "Spanish") dialogLabel.text = "Tenemos que escondernos rápido… intentemos en estos escombros.";
        for (int i = 0; i < fixedDialogModels.Length; i++) fixedDialogModels[i].SetActive(i == -1);
        dialogWindowModel.gameObject.SetActive(true);
        dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
        dialogName.text = GameManager.instance.squad[0].name;
        yield return new WaitForSeconds(7f);
        dialogWindow.SetActive(false);

        yield return new WaitForSeconds(1f);
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        InterfaceManager.instance.blackScreen.PlayReverse();
        // After the short flash, the cutscene runs 23 seconds with no dialog before the closing
        // fade to black.
        yield return new WaitForSeconds(23f);
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        // Destroyed and then reloaded into the same two fields, in the same order as in
        // AWarmWelcome.
        Destroy(instantiatedObject);
        currentLoadedObject = null;

        currentLoadedObject = Resources.Load("StoryMissions/11HidingInGarbageBattle");
        // When this coroutine ends, instantiatedObject still holds this battle map, and
        // HidingInGarbageContinue destroys it through that field.
        fbm.fBattlePrefabs[21].model = instantiatedObject = Instantiate(currentLoadedObject, Vector3.zero, Quaternion.identity) as GameObject;
        fbm.fBattlePrefabs[21].fixedCellsParent = fbm.fBattlePrefabs[21].model.transform.Find("Cells").gameObject;
        // Slot 21 must match the fBattlePrefabs index used in the two lines above.
        GameManager.instance.StartBattle(21, new Result[] { }, EnemiesType.Bandits, MissionType.KillEveryone);

        InterfaceManager.instance.blackScreen.PlayReverse();
        ActivateBattle();
    }

    /// <summary>
    /// Second part of the garbage episode. It takes the ids of characters who died and the
    /// experience gained, and its waits add up to 43 seconds before the choice buttons animate in
    /// (1+9.5+6+1+7+1+6+1+6+2+2+0.5). It returns as soon as the choice is shown, without waiting
    /// for an answer.
    /// </summary>
    public IEnumerator HidingInGarbageContinue(List<int> deadIds, int addedExp)
    {
        // The component is switched on for this part and off at the end. In Unity, turning enabled
        // off does not stop a running coroutine, but this one has no steps left after that.
        enabled = true;
        // Marks the second part for any code that reads questPartIs.
        questPartIs = 1;

        // A one-second black flash covers the removal of the battle map.
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        InterfaceManager.instance.blackScreen.PlayReverse();
        // Destroys the battle map that HidingInGarbageStart left in instantiatedObject. The fade
        // back in has already begun, so this removal happens as the screen starts to clear.
        Destroy(instantiatedObject);
        currentLoadedObject = null;

        // Battle results go to AfterBattle before the follow-up cutscene is created; note the
        // argument order is addedExp then deadIds, the reverse of this method's parameters.
        AfterBattle(addedExp, deadIds);
        currentLoadedObject = Resources.Load("StoryCutscenes/11HidingInGarbageContinue");
        // Same distant position as the other cutscenes, well away from where the battle map stood.
        instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000, 1000, 1000), Quaternion.identity) as GameObject;
        AssignCharacterModels();
        // 9.5 seconds of cutscene before the first dialog line.
        yield return new WaitForSeconds(9.5f);

        dialogWindow.SetActive(true);
        if (Localization.language == "English") dialogLabel.text = "We're screwed... He's probably tracking the ship and will find us even if we jump from here.";
        if (Localization.language == "Russian") dialogLabel.text = "Нам конец... Он скорее всего отслеживает корабль и найдет нас даже если мы прыгнем отсюда";
        if (Localization.language == "Chinese") dialogLabel.text = "我们死定了......他可能正在跟踪这艘船，即使我们从这里跳跃，他们也会找到我们。";
        if (Localization.language == "French") dialogLabel.text = "Nous sommes foutus… Il traque probablement le vaisseau et nous trouvera même si nous sautons d’ici.";
        if (Localization.language == "German") dialogLabel.text = "Wir sind am Arsch ... Er verfolgt wahrscheinlich das Schiff und wird uns immer aufspüren, selbst wenn wir springen würden.";
        if (Localization.language == "Spanish") dialogLabel.text = "Estamos acabados… probablemente él está rastreando la nave y nos encontrará aún si viajamos al hiperespacio.";
        for (int i = 0; i < fixedDialogModels.Length; i++) fixedDialogModels[i].SetActive(i == -1);
        dialogWindowModel.gameObject.SetActive(true);
        // The second squad member speaks when there is one. A one-member squad has Count 1 and
        // takes the else branch, so squad[0] speaks this line as well.
        if (GameManager.instance.squad.Count > 1)
        {
            dialogWindowModel.ActivateSkin(GameManager.instance.squad[1]);
            dialogName.text = GameManager.instance.squad[1].name;
        } else {
            dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
            dialogName.text = GameManager.instance.squad[0].name;
        }
        yield return new WaitForSeconds(6f);
        dialogWindow.SetActive(false);

        yield return new WaitForSeconds(1f);
        dialogWindow.SetActive(true);
        if (Localization.language == "English") dialogLabel.text = "Perhaps we can use this... What if we send a signal with our location to the federation?";
        if (Localization.language == "Russian") dialogLabel.text = "Возможно мы сможем воспользоваться этим... Что если мы пошлем сигнал с нашим местонахождением федерации?";
        if (Localization.language == "Chinese") dialogLabel.text = "也许我们可以使用这个...如果我们将我们的位置信号发送给联盟怎么办？";
        if (Localization.language == "French") dialogLabel.text = "Nous pourrions peut-être utiliser ça… et si nous envoyions un signal avec notre emplacement à la fédération ?";
        if (Localization.language == "German") dialogLabel.text = "Vielleicht können wir das ausnutzen ... Was wäre, wenn wir ein Signal mit unserem Standort an die Föderation senden würden?";
        if (Localization.language == "Spanish") dialogLabel.text = "Quizás podamos usar esto… ¿Qué tal si enviamos una señal con nuestra ubicación a la federación?";
        for (int i = 0; i < fixedDialogModels.Length; i++) fixedDialogModels[i].SetActive(i == -1);
        dialogWindowModel.gameObject.SetActive(true);
        dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
        dialogName.text = GameManager.instance.squad[0].name;
        yield return new WaitForSeconds(7f);
        dialogWindow.SetActive(false);

        yield return new WaitForSeconds(1f);
        dialogWindow.SetActive(true);
        if (Localization.language == "English") dialogLabel.text = "And? This way they both get to blow us up.";
        if (Localization.language == "Russian") dialogLabel.text = "И что это даст? Так нас взорвут два крейсера вместо одного";
        if (Localization.language == "Chinese") dialogLabel.text = "会怎样？ 这样他们双方都会把我们炸掉。";
        if (Localization.language == "French") dialogLabel.text = "Et ? Tu veux qu’elle est aussi sa chance de nous faire exploser ?";
        if (Localization.language == "German") dialogLabel.text = "Und dann? Auf diese Weise können sie uns gleich beide in die Luft jagen.";
        if (Localization.language == "Spanish") dialogLabel.text = "¿Y qué hacemos con eso? Así terminaremos siendo destruidos por ambos. ";
        for (int i = 0; i < fixedDialogModels.Length; i++) fixedDialogModels[i].SetActive(i == -1);
        dialogWindowModel.gameObject.SetActive(true);
        // Same fallback as above: a Count of 2 or more uses squad[1], and a Count of 1 uses
        // squad[0].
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
        if (Localization.language == "English") dialogLabel.text = "Maybe... or maybe they won't notice us when they see each other... This might be worth a try";
        if (Localization.language == "Russian") dialogLabel.text = "Возможно... а возможно они нас не заметят когда увидят друг друга. Может стоить риска.";
        if (Localization.language == "Chinese") dialogLabel.text = "也许......或者当他们看到对方时就不会注意到我们......这可能值得一试";
        if (Localization.language == "French") dialogLabel.text = "Peut-être… ou peut-être qu’ils ne nous remarquerons pas quand ils se verront… Ça vaut le coup d’essayer";
        if (Localization.language == "German") dialogLabel.text = "Vielleicht ... aber vielleicht werden sie uns übersehen, wenn sie eintreffen ... Das könnte einen Versuch wert sein";
        if (Localization.language == "Spanish") dialogLabel.text = "Tal vez… o tal vez no se percaten de nosotros cuando se vean uno al otro… Puede que valga la pena intentarlo.";
        for (int i = 0; i < fixedDialogModels.Length; i++) fixedDialogModels[i].SetActive(i == -1);
        dialogWindowModel.gameObject.SetActive(true);
        dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
        dialogName.text = GameManager.instance.squad[0].name;
        yield return new WaitForSeconds(6f);
        dialogWindow.SetActive(false);

        // Two back-to-back waits of two seconds give four seconds of silence after the last line
        // before the choice dialog opens.
        yield return new WaitForSeconds(2f);

        yield return new WaitForSeconds(2f);
        // The cursor is made visible so the player can click one of the choices.
        Cursor.visible = true;
        storyChoiceDialog.SetActive(true);
        // NGUI tweens: the choice dialog fades in, and after half a second both buttons scale and
        // slide in together.
        storyChoiceDialog.GetComponent<TweenAlpha>().PlayForward();
        yield return new WaitForSeconds(0.5f);
        choice1.GetComponent<TweenScale>().PlayForward();
        choice1.GetComponent<TweenPosition>().PlayForward();
        choice2.GetComponent<TweenScale>().PlayForward();
        choice2.GetComponent<TweenPosition>().PlayForward();

        // Button texts are filled after the tweens start. For a language outside these six, they
        // keep whatever text they had before.
        if (Localization.language == "English")
        {
            choice1Text.text = "Send a message to the federation";
            choice2Text.text = "Don't send any messages";
        }
        if (Localization.language == "Russian")
        {
            choice1Text.text = "Послать сообщение федерации";
            choice2Text.text = "Не посылать никаких сообщений";
        }
        if (Localization.language == "Chinese")
        {
            choice1Text.text = "向联盟发送消息";
            choice2Text.text = "不要发送任何消息";
        }
        if (Localization.language == "French")
        {
            choice1Text.text = "Envoyer un message à la fédération";
            choice2Text.text = "Ne pas envoyer de message";
        }
        if (Localization.language == "German")
        {
            choice1Text.text = "Sende eine Nachricht an die Föderation";
            choice2Text.text = "Senden keinerlei Nachricht";

        }
        if (Localization.language == "Spanish")
        {
            choice1Text.text = "Envía un mensaje a la federación.";
            choice2Text.text = "No enviar ningún mensaje.";
        }
        // Ends with the choice dialog still open; nothing in this method reads which option gets
        // picked.
        enabled = false;
    }

    /// <summary>
    /// Plays the delivery cutscene and starts battle slot 22. The waits total 47 seconds
    /// (1+5+1+6+6+2+4+1+5+5+1+3+1+5+1), and StartBattle runs at the 46-second mark.
    /// </summary>
    IEnumerator MissionCompletedBegin()
    {
        questPartIs = 0; //0 = first part, 1 = second

        DeactivateGame();
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        GameCameraMovement.instance.gameObject.SetActive(false);
        GameManager.instance.nodsParent.SetActive(false);
        currentLoadedObject = Resources.Load("StoryCutscenes/12MissionCompleted");
        instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000, 1000, 1000), Quaternion.identity) as GameObject;
        AssignCharacterModels();
        InterfaceManager.instance.blackScreen.PlayReverse();
        yield return new WaitForSeconds(5f);
        // A mid-cutscene black flash before the first dialog line, like the ones in the other
        // openers.
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        InterfaceManager.instance.blackScreen.PlayReverse();
        yield return new WaitForSeconds(6f);

        dialogWindow.SetActive(true);
        if (Localization.language == "English") dialogLabel.text = "Hey... Here are our carriers! We've been waiting for you for a while.";
        if (Localization.language == "Russian") dialogLabel.text = "Эй... А вот и наши курьеры! Мы вас уже заждались.";
        if (Localization.language == "Chinese") dialogLabel.text = "嘿......这是我们的运输船！ 我们已经等了你好一会儿了。";
        if (Localization.language == "French") dialogLabel.text = "Hé… voilà nos transporteurs ! Cela fait un moment que nous vous attendions.";
        if (Localization.language == "German") dialogLabel.text = "Hey ... Hier sind deine Boten! Wir haben eine Weile auf dich gewartet.";
        if (Localization.language == "Spanish") dialogLabel.text = "Hey… ¡Llegaron los repartidores! Hemos estado esperando mucho tiempo por ustedes.";
        // Index 4 leaves only the fifth fixed portrait on, paired with the Crian name label, and
        // the squad skin window is hidden.
        for (int i = 0; i < fixedDialogModels.Length; i++) fixedDialogModels[i].SetActive(i == 4);
        dialogWindowModel.gameObject.SetActive(false);
        dialogName.text = "Crian";
        yield return new WaitForSeconds(6f);
        dialogWindow.SetActive(false);

        yield return new WaitForSeconds(2f);
        dialogWindow.SetActive(true);
        if (Localization.language == "English") dialogLabel.text = "The package is delivered, Crian, just as we agreed in the deal. ";
        if (Localization.language == "Russian") dialogLabel.text = "Мы доставили посылку, Крайан, всё как и договаривались.";
        if (Localization.language == "Chinese") dialogLabel.text = "正如我们在交易中达成的那样，包裹已经交给科瑞。 ";
        if (Localization.language == "French") dialogLabel.text = "Le paquet est livré, Crian, comme il était stipulé dans notre marché.";
        if (Localization.language == "German") dialogLabel.text = "Das Paket wurde geliefert, Crian, genau wie wir es vereinbart hatten.";
        if (Localization.language == "Spanish") dialogLabel.text = "Te entregamos el paquete Crian, exactamente como acordamos en el trato.";
        // -1 hides every fixed portrait, so squad[0]'s skin is the speaker image.
        for (int i = 0; i < fixedDialogModels.Length; i++) fixedDialogModels[i].SetActive(i == -1);
        dialogWindowModel.gameObject.SetActive(true);
        dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
        dialogName.text = GameManager.instance.squad[0].name;
        yield return new WaitForSeconds(4f);
        dialogWindow.SetActive(false);

        yield return new WaitForSeconds(1f);

        dialogWindow.SetActive(true);
        if (Localization.language == "English") dialogLabel.text = "I don't remember you opening a crate and checking what's inside as part of the deal!";
        if (Localization.language == "Russian") dialogLabel.text = "Я не помню чтобы мы договорились чтобы вы открыли ящик и заглянули внутрь!";
        if (Localization.language == "Chinese") dialogLabel.text = "我不记得你打开一个箱子，看里面有什么东西是我们交易的一部分！";
        if (Localization.language == "French") dialogLabel.text = "Je ne me souviens pas qu’ouvrir la caisse et vérifier son contenu en faisait aussi partie !";
        if (Localization.language == "German") dialogLabel.text = "Ich erinnere mich nicht, dass du die Kiste öffnen und prüfen solltest, und das dies ein Teil unserer Abmachung war!";
        if (Localization.language == "Spanish") dialogLabel.text = "¡No recuerdo haber acordado que abrieran la caja y vieran que está dentro!";
        for (int i = 0; i < fixedDialogModels.Length; i++) fixedDialogModels[i].SetActive(i == 4);
        dialogWindowModel.gameObject.SetActive(false);
        dialogName.text = "Crian";
        yield return new WaitForSeconds(5f);
        // The window is already open, so the second Crian line just replaces the label text after
        // five seconds, with no gap.
        dialogWindow.SetActive(true);
        if (Localization.language == "English") dialogLabel.text = "What, you were trying to see how much it is worth? Thinking about selling it behind my back?!";
        if (Localization.language == "Russian") dialogLabel.text = "Что, пытались узнать сколько она стоит? Думали о том чтобы продать её за моей спиной?!";
        if (Localization.language == "Chinese") dialogLabel.text = "什么，你想看看它值多少钱？ 想背着我把它卖了？！";
        if (Localization.language == "French") dialogLabel.text = "Quoi, vous vouliez connaître sa valeur ? Vous pensiez le revendre dans mon dos ?!";
        if (Localization.language == "German") dialogLabel.text = "Was, du hast versucht herauszufinden, wie viel es wohl wert sein würde? Hast darüber nachgedacht es hinter meinem Rücken zu verkaufen?!";
        if (Localization.language == "Spanish") dialogLabel.text = "¿Acaso pensaban determinar su valor? ¿Para así venderlo detrás de mis espaldas?";
        for (int i = 0; i < fixedDialogModels.Length; i++) fixedDialogModels[i].SetActive(i == 4);
        dialogWindowModel.gameObject.SetActive(false);
        dialogName.text = "Crian";
        yield return new WaitForSeconds(5f);
        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(1f);
        dialogWindow.SetActive(true);
        if (Localization.language == "English") dialogLabel.text = "No Crian, we just...";
        if (Localization.language == "Russian") dialogLabel.text = "Вовсе не Крайан... Мы просто";
        if (Localization.language == "Chinese") dialogLabel.text = "不是的科瑞，我们只是......";
        if (Localization.language == "French") dialogLabel.text = "Non Crian, nous avons juste...";
        if (Localization.language == "German") dialogLabel.text = "Nein Crian, wir haben nur ...";
        if (Localization.language == "Spanish") dialogLabel.text = "No Crian, nosotros solo…";
        for (int i = 0; i < fixedDialogModels.Length; i++) fixedDialogModels[i].SetActive(i == -1);
        dialogWindowModel.gameObject.SetActive(true);
        dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
        dialogName.text = GameManager.instance.squad[0].name;
        yield return new WaitForSeconds(3f);
        dialogWindow.SetActive(false);

        yield return new WaitForSeconds(1f);
        dialogWindow.SetActive(true);
        // Last line before the battle; the window closes five seconds later.
        if (Localization.language == "English") dialogLabel.text = "Shut up! There is no deal anymore. Guards! Kill them now!";
        if (Localization.language == "Russian") dialogLabel.text = "Заткнись! Больше нет никакого договора. Стража! Убейте их!";
        if (Localization.language == "Chinese") dialogLabel.text = "闭嘴！交易取消了。士兵！杀了他们！";
        if (Localization.language == "French") dialogLabel.text = "Fermez-la ! Il n’y a plus de marché. Gardes ! Tuez-les maintenant !";
        if (Localization.language == "German") dialogLabel.text = "Halte den Mund! Es gibt keine Vereinbarung mehr. Wachen! Tötet sie jetzt!";
        if (Localization.language == "Spanish") dialogLabel.text = "¡Silencio! Se cancela el trato. ¡Guardias! ¡Acaben con ellos!";
        for (int i = 0; i < fixedDialogModels.Length; i++) fixedDialogModels[i].SetActive(i == 4);
        dialogWindowModel.gameObject.SetActive(false);
        dialogName.text = "Crian";
        yield return new WaitForSeconds(5f);
        dialogWindow.SetActive(false);

        // No PlayForward comes before this swap in this method. The PlayReverse below runs one
        // second after StartBattle.
        Destroy(instantiatedObject);
        currentLoadedObject = null;

        currentLoadedObject = Resources.Load("StoryMissions/12MissionCompletedBattle");
        // Slot 22 gets the instance as its model, and the index must match the 22 passed to
        // StartBattle below. instantiatedObject again keeps the battle map for later cleanup.
        fbm.fBattlePrefabs[22].model = instantiatedObject = Instantiate(currentLoadedObject, Vector3.zero, Quaternion.identity) as GameObject;
        // The same Cells requirement as the other battle prefabs applies: Find returns null
        // without that child, and .gameObject then throws.
        fbm.fBattlePrefabs[22].fixedCellsParent = fbm.fBattlePrefabs[22].model.transform.Find("Cells").gameObject;
        GameManager.instance.StartBattle(22, new Result[] { }, EnemiesType.Bandits, MissionType.KillEveryone);
        yield return new WaitForSeconds(1f);
        InterfaceManager.instance.blackScreen.PlayReverse();
        // ActivateBattle comes last, after the battle is set up and the fade back in has started,
        // as in the other battle openers.
        ActivateBattle();
    }
}
