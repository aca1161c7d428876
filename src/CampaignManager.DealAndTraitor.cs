/*
 * Runs a chain of timed story sequences as coroutines on the campaign manager: two after a battle,
 * and two started from the game map. Each sequence loads a cutscene prefab from Resources into the
 * shared currentLoadedObject and instantiatedObject fields. It fades the black screen around scene
 * swaps, then plays dialog lines whose text is chosen by Localization.language and whose portrait
 * is either a squad member's skin or one fixed model. Three of the sequences end by showing the
 * two-choice story panel and disabling the component. ChasingATraitor instead replaces its
 * cutscene with a battle prefab stored in fBattlePrefabs[24] and starts that battle, so
 * instantiatedObject then points at the battle map that a continuation's Destroy call removes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CampaignManager : MonoBehaviour
{
    /// <summary>
    /// Coroutine run after a battle. It takes the ids of fallen units and the experience earned,
    /// plays five dialog lines over a cutscene, and ends by showing the choice panel. It returns
    /// straight after the choices appear and never reads which one the player picks.
    /// </summary>
    public IEnumerator MissionCompletedContinue(List<int> deadIds, int addedExp)
    {
        // Re-enables the component at the start, and the last line disables it again. Disabling a
        // MonoBehaviour does not stop its running coroutines, so this flag only gates Unity's
        // per-frame callbacks, not the rest of this sequence.
        enabled = true;

        // Set before the first yield, so questPartIs already reads 1 through the fade and all of
        // the dialog.
        questPartIs = 1;
            
        // Fade pattern: play the tween forward, wait one second, then start the reverse. The
        // Destroy and Instantiate below run in the same frame the reverse begins, while the black
        // screen is still at its forward end, so the swap from battle to cutscene happens behind
        // it.
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        InterfaceManager.instance.blackScreen.PlayReverse();

        // Unity defers the actual destruction to the end of the frame, so the old object and the
        // new cutscene exist together for that one frame.
        Destroy(instantiatedObject);
        currentLoadedObject = null;

        // Runs after the battle object is torn down and before the cutscene loads. Experience is
        // passed first and dead ids second, the reverse of this method's parameter order.
        AfterBattle(addedExp, deadIds);

        // Resources.Load returns null when no asset exists at the path, and Instantiate would then
        // throw, so the path must match the asset's location under a Resources folder.
        currentLoadedObject = Resources.Load("StoryCutscenes/12MissionCompletedContinue");
        // Placed at (1000, 1000, 1000), well away from the origin where the battle prefab below is
        // put. The as-cast yields null rather than throwing if the asset is not a GameObject.
        instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000, 1000, 1000), Quaternion.identity) as GameObject;
        AssignCharacterModels();

        // 4.5 seconds of cutscene play before a one-second black flash. The first line then
        // appears 1.5 seconds after the reverse starts.
        yield return new WaitForSeconds(4.5f);

        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        InterfaceManager.instance.blackScreen.PlayReverse();
        
        yield return new WaitForSeconds(1.5f);
        
        // Every dialog line follows one pattern: show the window, set the text by language, set
        // the portrait and name, wait, hide, then pause one second. A language missing from the
        // switch leaves dialogLabel holding the previous line's text.
        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "This is bullshit. We've delivered everything and this prick is still screwed us over.";
                break;
            case "Russian":
                dialogLabel.text = "Это полная херня. Мы доставили всё как и договаривались и этот урод всё равно кинул нас.";
                break;
            case "Chinese":
                dialogLabel.text = "简直胡说八道。 我们已经交付了所有东西，这个混蛋还是要搞事。";
                break;
            case "French":
                dialogLabel.text = "Bordel ! Nous avons respecté notre part et cette enflure trouve quand même le moyen de nous doubler.";
                break;
            case "German":
                dialogLabel.text = "Das ist Quatsch. Wir haben alles abgeliefert und dieser Mist sollte damit ein Ende finden.";
                break;
            case "Spanish":
                dialogLabel.text = "Esto no tiene sentido. Le entregamos el paquete a este idiota y aun así quiere acabar con nosotros.";
                break;
        }
        // The test i == -1 is false for every index, so this loop hides all the fixed portraits
        // and leaves the skinned dialogWindowModel as the only portrait shown.
        for (var i = 0; i < fixedDialogModels.Length; i++)
        {
            fixedDialogModels[i].SetActive(i == -1);
        }
        dialogWindowModel.gameObject.SetActive(true);
        // Speaker choice: with two or more members, squad[1] says this line. With a squad of one,
        // squad[0] voices both sides of the exchange. An empty squad would make squad[0] throw.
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
        dialogWindow.SetActive(false);
        
        yield return new WaitForSeconds(1f);

        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "Do you know what I've thought? We can hit him where he doesn't expect... Take his money.";
                break;
            case "Russian":
                dialogLabel.text = "Знаете о чём я подумал? Мы можем ударить по нему там, где он не ожидает... Забрать его деньги.";
                break;
            case "Chinese":
                dialogLabel.text = "你知道我的意思吗？ 我们可以出奇意外地攻击他......拿走他所有的钱。";
                break;
            case "French":
                dialogLabel.text = "Vous savez ce que je pense ? Nous pouvons le frapper là où il ne s’y attend pas… Prenons son argent.";
                break;
            case "German":
                dialogLabel.text = "Weißt du was ich denke? Wir könnten ihn schlagen, wo er es nicht erwartet ... Nimm dir sein Geld.";
                break;
            case "Spanish":
                dialogLabel.text = "¿Sabes que pensé? Podemos hacerle daño donde no se lo espera… tomando su dinero.";
                break;
        }
        for (var i = 0; i < fixedDialogModels.Length; i++)
        {
            fixedDialogModels[i].SetActive(i == -1);
        }
        dialogWindowModel.gameObject.SetActive(true);
        // This line goes to squad[0] without a count check, so the method needs at least one squad
        // member.
        dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
        dialogName.text = GameManager.instance.squad[0].name;
        yield return new WaitForSeconds(5f);
        dialogWindow.SetActive(false);
        
        yield return new WaitForSeconds(1f);

        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "What the hell you are talking about?";
                break;
            case "Russian":
                dialogLabel.text = "О чём ты вообще говоришь?";
                break;
            case "Chinese":
                dialogLabel.text = "你到底在说什么？";
                break;
            case "French":
                dialogLabel.text = "De quoi est-ce que tu parles ?";
                break;
            case "German":
                dialogLabel.text = "Was zum Teufel redest du?";
                break;
            case "Spanish":
                dialogLabel.text = "¿De qué demonios estás hablando?";
                break;
        }
        for (var i = 0; i < fixedDialogModels.Length; i++)
        {
            fixedDialogModels[i].SetActive(i == -1);
        }
        dialogWindowModel.gameObject.SetActive(true);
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
        // This reply is held for 4 seconds, while the lines around it are held for 5.
        yield return new WaitForSeconds(4f);
        dialogWindow.SetActive(false);
        
        yield return new WaitForSeconds(1f);

        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "I know where he keeps his money... We can hit there and take it and run with our fast ship.";
                break;
            case "Russian":
                dialogLabel.text = "Я знаю где он хранит свои деньги... Мы можем ударить там и взять их и свалить с помощью нашего быстрого корабля";
                break;
            case "Chinese":
                dialogLabel.text = "我知道他的钱放在哪里......我们可以袭击那里击中并开着我们最快的飞船离开。";
                break;
            case "French":
                dialogLabel.text = "Je sais où il garde son argent… Nous pouvons frapper là-bas, le prendre et fuir avec notre rapide vaisseau.";
                break;
            case "German":
                dialogLabel.text = "Ich weiß, wo er sein Geld aufbewahrt ... Wir könnten dort zuschlagen und es nehmen und mit unserem schnellen Schiff davonfliegen.";
                break;
            case "Spanish":
                dialogLabel.text = "Sé dónde guarda su dinero… podemos robarlo y huir con nuestra rápida nave.";
                break;
        }
        for (var i = 0; i < fixedDialogModels.Length; i++)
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
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "There is probably one hell of security there... Sounds like a suicide.";
                break;
            case "Russian":
                dialogLabel.text = "Там по-любому жесткая охрана... Звучит как самоубийство.";
                break;
            case "Chinese":
                dialogLabel.text = "那里可能保卫十分严密......这简直就是自杀。";
                break;
            case "French":
                dialogLabel.text = "Il y a probablement une sacrée sécurité… Ça m’a l’air d’être du suicide.";
                break;
            case "German":
                dialogLabel.text = "Es gibt dort wahrscheinlich eine verdammt große Sicherheitsmannschaft ... Klingt nach Selbstmord.";
                break;
            case "Spanish":
                dialogLabel.text = "Seguramente hay una seguridad súper fuerte ahí… suena como un plan suicida.";
                break;
        }
        for (var i = 0; i < fixedDialogModels.Length; i++)
        {
            fixedDialogModels[i].SetActive(i == -1);
        }
        dialogWindowModel.gameObject.SetActive(true);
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
        dialogWindow.SetActive(false);
        
        // A two-second pause follows the last line, twice the usual one-second gap.
        yield return new WaitForSeconds(2f);

        // Shows the cursor so the choices can be clicked. The component is disabled right after
        // the captions are set, and the coroutine finishes without waiting for input.
        Cursor.visible = true;
        storyChoiceDialog.SetActive(true);
        // The panel fades in through its TweenAlpha for half a second before the two buttons start
        // their scale and position tweens. If any of these components is missing, GetComponent
        // returns null and the PlayForward call throws.
        storyChoiceDialog.GetComponent<TweenAlpha>().PlayForward();
        yield return new WaitForSeconds(0.5f);
        
        choice1.GetComponent<TweenScale>().PlayForward();
        choice1.GetComponent<TweenPosition>().PlayForward();
        choice2.GetComponent<TweenScale>().PlayForward();
        choice2.GetComponent<TweenPosition>().PlayForward();
        
        // The captions are written in the same frame the button tweens begin, before that frame
        // renders. An unlisted language keeps whatever captions the buttons already had.
        switch (Localization.language)
        {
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
        // This is the final step. The choice panel and both buttons stay on screen after the
        // coroutine ends.
        enabled = false;
    }
    
    /// <summary>
    /// Coroutine that starts a cutscene from the game map rather than from a battle, then ends on a
    /// two-way choice. It plays five lines, alternating between squad[0] and a fixed dealer
    /// portrait: squad, dealer, dealer, squad, dealer.
    /// </summary>
    private IEnumerator ADeal()
    {
        // Sets part 0. Unlike the continuations, it does not set enabled at the start; it only
        // sets it to false at the end.
        questPartIs = 0;

        // Called before the fade starts, so it takes effect while the map is still visible.
        DeactivateGame();
            
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);

        // The map camera and the node parent are switched off only after the one-second fade,
        // while the screen is dark.
        GameCameraMovement.instance.gameObject.SetActive(false);
        GameManager.instance.nodsParent.SetActive(false);
        currentLoadedObject = Resources.Load("StoryCutscenes/13ADeal");
        instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000f, 1000f, 1000f), Quaternion.identity) as GameObject;
        AssignCharacterModels();

        // The reverse starts only after the cutscene exists, so the fade-in reveals it already in
        // place.
        InterfaceManager.instance.blackScreen.PlayReverse();
        
        // Worked timing: the first line appears 27 seconds after the fade-in starts (8 s, a 1 s
        // black flash, then 18 s).
        yield return new WaitForSeconds(8f);
        
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        InterfaceManager.instance.blackScreen.PlayReverse();
        yield return new WaitForSeconds(18f);
        
        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "Here is the artifact I was talking to you about. ";
                break;
            case "Russian":
                dialogLabel.text = "Вот артефакт о котором я тебе говорил.";
                break;
            case "Chinese":
                dialogLabel.text = "这就是我和你讲过的神器。";
                break;
            case "French":
                dialogLabel.text = "Voici l’artéfact dont je vous ai parlé.";
                break;
            case "German":
                dialogLabel.text = "Hier ist das Artefakt, über das ich mit dir gesprochen habe.";
                break;
            case "Spanish":
                dialogLabel.text = "Aquí está el artefacto del que te hablé. ";
                break;
        }
        for (var i = 0; i < fixedDialogModels.Length; i++)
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
                dialogLabel.text = "Yes yes... very interesting... We can make quite a buzz with the thing like that.";
                break;
            case "Russian":
                dialogLabel.text = "Да да... Очень интересно... Мы можем наделать шуму с такой штуковиной...";
                break;
            case "Chinese":
                dialogLabel.text = "是的...非常有趣......我们可以用这样的东西大干一场。";
                break;
            case "French":
                dialogLabel.text = "Oui oui… très intéressant… Je pense que nous pourrions attirer beaucoup de monde avec ça.";
                break;
            case "German":
                dialogLabel.text = "Ja ... sehr interessant ... Wir könnten ziemlich viel Geld mit einem solchen Ding machen.";
                break;
            case "Spanish":
                dialogLabel.text = "Si, si… muy interesante… podemos causar mucho estruendo con una cosa como esa.";
                break;
        }
        for (var i = 0; i < fixedDialogModels.Length; i++)
        {
            // Only index 5 passes i == 5, so exactly that fixed portrait is shown while the
            // skinned model is hidden. This needs fixedDialogModels to have at least six entries
            // for any portrait to appear.
            fixedDialogModels[i].SetActive(i == 5);
        }
        dialogWindowModel.gameObject.SetActive(false);
        // The speaker name is a fixed string and is not localized like the line text.
        dialogName.text = "A Dealer";
        yield return new WaitForSeconds(5f);
        dialogWindow.SetActive(false);
        
        yield return new WaitForSeconds(1f);

        // This line sets no portrait or name, so the index-5 portrait and the dealer name from the
        // previous line stay visible. Turning dialogWindow off and on again does not change the
        // active states of its children.
        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "I think nice things should always be rewarded with nice rewards... about 1500 credits...";
                break;
            case "Russian":
                dialogLabel.text = "Я думаю такая замечательная штуковина может быть оплачена хорошими деньгами... 1500 кредитов...";
                break;
            case "Chinese":
                dialogLabel.text = "我认为最好东西应该总是得到最好的奖励......大约1500个金币......";
                break;
            case "French":
                dialogLabel.text = "Je pense que les bonnes choses devraient toujours être bien récompensées… 1500 crédits je pense...";
                break;
            case "German":
                dialogLabel.text = "Ich denke nette Dinge sollten immer mit einer schönen Prämie belohnt werden ... ca. 1500 Credits ...";
                break;
            case "Spanish":
                dialogLabel.text = "Creo que las buenas cosas siempre deben ser recompensadas de la misma forma… 1,500 créditos…";
                break;
        }
        yield return new WaitForSeconds(6f);
        dialogWindow.SetActive(false);
        
        yield return new WaitForSeconds(1f);

        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "Are you kidding me? This is a robbery! Give us more!";
                break;
            case "Russian":
                dialogLabel.text = "Ты издеваешься? Да это грабеж! Давай нам больше!";
                break;
            case "Chinese":
                dialogLabel.text = "你在跟我开玩笑吗？ 这是打劫！我们要更高的价钱！";
                break;
            case "French":
                dialogLabel.text = "Vous vous fichez de moi ? C’est du vol ! Donnez-nous plus !";
                break;
            case "German":
                dialogLabel.text = "Willst du mich auf den Arm nehmen? Das ist Ausbeutung! Biete uns mehr!";
                break;
            case "Spanish":
                dialogLabel.text = "¿Estás bromeando? ¡Es un robo! ¡Danos más!";
                break;
        }
        // Switches back to the player: every fixed portrait is turned off and the skinned model is
        // turned back on with squad[0].
        for (var i = 0; i < fixedDialogModels.Length; i++)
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
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "This is the only offer you get... Take it or there will be troubles for you.";
                break;
            case "Russian":
                dialogLabel.text = "Это единственное предложение для вас... Примите его или у вас будут проблемы.";
                break;
            case "Chinese":
                dialogLabel.text = "这是你能得到的唯一报价......接受，否则你就会有麻烦。";
                break;
            case "French":
                dialogLabel.text = "C’est la seule offre que vous aurez… prenez-la ou vous aurez des problèmes.";
                break;
            case "German":
                dialogLabel.text = "Dies ist das einzige Angebot, welches du erhälten wirst ... Nimm es an oder es wird Probleme für dich geben.";
                break;
            case "Spanish":
                dialogLabel.text = "Esta es la única oferta que van a recibir… tómenla o habrá problemas para ustedes.";
                break;
        }
        // The dealer's last line repeats the index-5 setup and is held for 6 seconds before the
        // choice panel.
        for (var i = 0; i < fixedDialogModels.Length; i++)
        {
            fixedDialogModels[i].SetActive(i == 5);
        }
        dialogWindowModel.gameObject.SetActive(false);
        dialogName.text = "A Dealer";
        yield return new WaitForSeconds(6f);
        dialogWindow.SetActive(false);
        
        yield return new WaitForSeconds(1f);

        // Same choice-panel sequence as the other endings, after the usual one-second gap.
        Cursor.visible = true;
        storyChoiceDialog.SetActive(true);
        storyChoiceDialog.GetComponent<TweenAlpha>().PlayForward();
        yield return new WaitForSeconds(0.5f);
        
        choice1.GetComponent<TweenScale>().PlayForward();
        choice1.GetComponent<TweenPosition>().PlayForward();
        choice2.GetComponent<TweenScale>().PlayForward();
        choice2.GetComponent<TweenPosition>().PlayForward();
        
        switch (Localization.language)
        {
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
        // As in the other choice endings, the component is disabled last and the buttons stay up.
        enabled = false;
    }
    
    /// <summary>
    /// Coroutine that plays a chase cutscene and then leads straight into a battle instead of a
    /// choice. It skins the cutscene's player slots from the squad and makes sure a traitor
    /// character exists. It shows two lines, then swaps the cutscene for a battle prefab registered
    /// in fBattlePrefabs[24], starts the battle and activates it.
    /// </summary>
    private IEnumerator ChasingATraitor()
    {
        questPartIs = 0;

        DeactivateGame();
            
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);

        // Map camera and nodes are turned off while the screen is dark after the one-second fade.
        GameCameraMovement.instance.gameObject.SetActive(false);
        GameManager.instance.nodsParent.SetActive(false);
        currentLoadedObject = Resources.Load("StoryCutscenes/14ChasingATraitor");
        instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000f, 1000f, 1000f), Quaternion.identity) as GameObject;

        // The cutscene prefab must carry a CutscenePlayerModels component. Otherwise GetComponent
        // returns null and the loops below throw.
        var playerModels = instantiatedObject.GetComponent<CutscenePlayerModels>();
        // Each slot's models are skinned from the matching squad member, or hidden when there is
        // none. Example: with two members, player1Models get squad[0], player2Models get squad[1],
        // and every player3Models entry is deactivated.
        for (var i = 0; i < playerModels.player1Models.Length; i++)
        {
            playerModels.player1Models[i].ActivateSkin(GameManager.instance.squad[0]);
        }
        for (var i = 0; i < playerModels.player2Models.Length; i++)
        {
            if (GameManager.instance.squad.Count > 1)
            {
                playerModels.player2Models[i].ActivateSkin(GameManager.instance.squad[1]);
            }
            else
            {
                playerModels.player2Models[i].gameObject.SetActive(false);
            }
        }
        for (var i = 0; i < playerModels.player3Models.Length; i++)
        {
            if (GameManager.instance.squad.Count > 2)
            {
                playerModels.player3Models[i].ActivateSkin(GameManager.instance.squad[2]);
            }
            else
            {
                playerModels.player3Models[i].gameObject.SetActive(false);
            }
        }

        // A traitor is generated only when the field is null, so an existing traitor character is
        // reused.
        if (traitor == null)
        {
            traitor = Character.GenerateRandomCharacter();
        }
        // Only the first player5 model is skinned, so that array must hold at least one entry.
        playerModels.player5Models[0].ActivateSkin(traitor);

        InterfaceManager.instance.blackScreen.PlayReverse();
        
        // The first line appears 2 seconds after the fade-in starts.
        yield return new WaitForSeconds(2f);
        
        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "That rat bastard will have to travel through this waypoint to escape. That's where we will find him.";
                break;
            case "Russian":
                dialogLabel.text = "Этот поганый предатель сможет сбежать только через эти врата, тут-то мы его и поймаем.";
                break;
            case "Chinese":
                dialogLabel.text = "那个混蛋将不得不穿过这条路逃脱。 那就是我们找到他的地方。";
                break;
            case "French":
                dialogLabel.text = "Cet enfoiré devra traverser ce point de cheminement pour s’échapper. C’est ici que nous le retrouverons.";
                break;
            case "German":
                dialogLabel.text = "Dieser Rattenbastard muss diesen Wegpunkt kreuzen, um entkommen zu können. Dort werden wir ihn abfangen.";
                break;
            case "Spanish":
                dialogLabel.text = "La rata bastarda tendrá que viajar por este punto para escapar. Ahí es donde lo encontraremos.";
                break;
        }
        for (var i = 0; i < fixedDialogModels.Length; i++)
        {
            fixedDialogModels[i].SetActive(i == -1);
        }
        dialogWindowModel.gameObject.SetActive(true);
        dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
        dialogName.text = GameManager.instance.squad[0].name;
        yield return new WaitForSeconds(6f);
        dialogWindow.SetActive(false);
        
        // The black screen flashes for one second between the two lines, followed by 6 seconds of
        // cutscene.
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        InterfaceManager.instance.blackScreen.PlayReverse();
        
        yield return new WaitForSeconds(6f);
        
        // No portrait or name is set here, so squad[0]'s portrait and name from the previous line
        // carry over.
        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "There he is! Get him!";
                break;
            case "Russian":
                dialogLabel.text = "Вот он! Убьём его!";
                break;
            case "Chinese":
                dialogLabel.text = "他在那儿！ 抓住他！";
                break;
            case "French":
                dialogLabel.text = "Le voilà ! Attrapez-le !";
                break;
            case "German":
                dialogLabel.text = "Da ist er! Schnappt ihn!";
                break;
            case "Spanish":
                dialogLabel.text = "¡Ahí está! ¡atrápenlo!";
                break;
        }
        yield return new WaitForSeconds(4f);
        dialogWindow.SetActive(false);
        
        yield return new WaitForSeconds(3f);
            
        // The cutscene is destroyed only after a full second of fade. The screen stays dark
        // through the whole battle setup until the reverse below.
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        
        Destroy(instantiatedObject);
        currentLoadedObject = null;

        // Loaded after the cutscene reference is cleared. The battle prefab is placed at the
        // origin and is not rotated.
        currentLoadedObject = Resources.Load("StoryMissions/10AWarmWelcomeBattle");
        // The chained assignment stores the same instance both as the slot's model and in
        // instantiatedObject, so a later Destroy(instantiatedObject) removes the battle map. The
        // index 24 is the same one passed to StartBattle below.
        fbm.fBattlePrefabs[24].model = instantiatedObject = Instantiate(currentLoadedObject, Vector3.zero, Quaternion.identity) as GameObject;
        // Transform.Find with a plain name searches direct children only. If the prefab has no
        // child named Cells, Find returns null and reading gameObject throws.
        fbm.fBattlePrefabs[24].fixedCellsParent = fbm.fBattlePrefabs[24].model.transform.Find("Cells").gameObject;

        // Passes a zero-length Result array rather than null, together with the slot index just
        // filled.
        GameManager.instance.StartBattle(24, new Result[0]{}, EnemiesType.Bandits, MissionType.KillEveryone);
        
        // One second passes after StartBattle before the reveal begins.
        yield return new WaitForSeconds(1f);
        
        InterfaceManager.instance.blackScreen.PlayReverse();

        // The final step, called once the reveal has begun. This sequence neither disables the
        // component nor shows the choice panel.
        ActivateBattle();
    }
    
    /// <summary>
    /// Continuation after a battle, with the same shape as MissionCompletedContinue: fade, destroy
    /// the battle object, AfterBattle, load a cutscene, three lines, then the choice panel. Unlike
    /// that method, no second fade comes before the dialog, and the panel opens with no pause after
    /// the last line.
    /// </summary>
    public IEnumerator ChasingTraitorContinue(List<int> deadIds, int addedExp)
    {
        enabled = true;

        questPartIs = 1;
        
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        InterfaceManager.instance.blackScreen.PlayReverse();

        // Removes whatever instantiatedObject holds at this point; after ChasingATraitor, that is
        // the battle map stored in slot 24.
        Destroy(instantiatedObject);
        currentLoadedObject = null;

        // Experience is passed before dead ids, the reverse of this method's parameter order.
        AfterBattle(addedExp, deadIds);
        
        currentLoadedObject = Resources.Load("StoryCutscenes/6TooMuchTroubleContinue");
        instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000f, 1000f, 1000f), Quaternion.identity) as GameObject;
        AssignCharacterModels();
        
        // The first line appears 6 seconds after the cutscene is created.
        yield return new WaitForSeconds(6f);
        
        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "He got away... I don't think we'll be able to catch him now.";
                break;
            case "Russian":
                dialogLabel.text = "Он ушел... Я не думаю что мы сможем теперь поймать его.";
                break;
            case "Chinese":
                dialogLabel.text = "他逃掉了......我觉得我们现在抓不到他。";
                break;
            case "French":
                dialogLabel.text = "Il s’est enfuit… Je ne pense pas que nous pourrons l’attraper désormais.";
                break;
            case "German":
                dialogLabel.text = "Er ist entkommen ... Ich glaube nicht, dass wir ihn jetzt noch einholen können.";
                break;
            case "Spanish":
                dialogLabel.text = "Escapó… no creo que podamos capturarlo ahora.";
                break;
        }
        for (var i = 0; i < fixedDialogModels.Length; i++)
        {
            fixedDialogModels[i].SetActive(i == -1);
        }
        dialogWindowModel.gameObject.SetActive(true);
        // Example: with three members, squad[1] says this line. With one member, squad[0] says it,
        // and also the next line, which always uses squad[0].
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
        dialogWindow.SetActive(false);
        
        yield return new WaitForSeconds(1f);

        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "There might be the way... We can get Crian to help us find him.";
                break;
            case "Russian":
                dialogLabel.text = "Может ещё есть выход... Мы можем попросить Крайана помочь нам";
                break;
            case "Chinese":
                dialogLabel.text = "可能有一个办法...我们可以让科瑞帮助我们找到他。";
                break;
            case "French":
                dialogLabel.text = "Il y a peut-être un moyen… nous pouvons demander à Crian de nous aider à le retrouver.";
                break;
            case "German":
                dialogLabel.text = "Es könnte einen Weg geben ... Wir könnten Crian bitten, uns zu helfen, um ihn zu finden.";
                break;
            case "Spanish":
                dialogLabel.text = "Puede que haya una forma… podemos hacer que Crian nos ayude a encontrarlo.";
                break;
        }
        for (var i = 0; i < fixedDialogModels.Length; i++)
        {
            fixedDialogModels[i].SetActive(i == -1);
        }
        dialogWindowModel.gameObject.SetActive(true);
        // No count check here, so this line, like the method as a whole, needs a non-empty squad.
        dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
        dialogName.text = GameManager.instance.squad[0].name;
        yield return new WaitForSeconds(6f);
        dialogWindow.SetActive(false);
        
        yield return new WaitForSeconds(1f);

        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "Crian would be furious... But he might not kill us instantly so that's a plus.";
                break;
            case "Russian":
                dialogLabel.text = "Крайан будет в ярости... Но возможно он не убьёт нас сразу так что это плюс.";
                break;
            case "Chinese":
                dialogLabel.text = "科瑞会很生气的......但他可能不会立即杀死我们，所以这是一个优势。";
                break;
            case "French":
                dialogLabel.text = "Crian serait furieux… mais il pourrait ne pas nous tuer instantanément, c’est un plus.";
                break;
            case "German":
                dialogLabel.text = "Crian wäre wütend ... Aber er konnte uns nicht sofort töten, weshalb dies ein Plus war.";
                break;
            case "Spanish":
                dialogLabel.text = "Crian se pondrá furioso… pero es posible que no nos mate de inmediato, asi que eso es bueno.";
                break;
        }
        for (var i = 0; i < fixedDialogModels.Length; i++)
        {
            fixedDialogModels[i].SetActive(i == -1);
        }
        dialogWindowModel.gameObject.SetActive(true);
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
        // The choice panel is shown right after this line's window closes, with no extra gap.
        yield return new WaitForSeconds(6f);
        dialogWindow.SetActive(false);
        
        Cursor.visible = true;
        storyChoiceDialog.SetActive(true);
        storyChoiceDialog.GetComponent<TweenAlpha>().PlayForward();
        yield return new WaitForSeconds(0.5f);
        
        choice1.GetComponent<TweenScale>().PlayForward();
        choice1.GetComponent<TweenPosition>().PlayForward();
        choice2.GetComponent<TweenScale>().PlayForward();
        choice2.GetComponent<TweenPosition>().PlayForward();
        
        switch (Localization.language)
        {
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
        // The last step: the choice buttons remain on screen for the player once the component is
        // disabled.
        enabled = false;
    }
}
