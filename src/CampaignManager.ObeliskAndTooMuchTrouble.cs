/*
 * Runs two story episodes as timed coroutines: the obelisk episode and the one with the mechanic.
 * Each opening hides the map camera and nodsParent, spawns a cutscene prefab far from the origin,
 * then shows localized dialog lines one by one, each held for a fixed wait and paired either with
 * the squad leader's portrait in dialogWindowModel or with one entry of fixedDialogModels. The
 * obelisk opening stops on a two-option panel, and ObeliskChoice1 and ObeliskChoice2 each swap the
 * cutscene for the mission prefab in battle slot 15 and start the fight, while the mechanic
 * episode goes straight to slot 16. After the obelisk battle, ObeliskContinue removes the battle
 * model, applies results through AfterBattle, replays the cutscene from its Continue trigger and
 * hands control back with ActivateGame. All of them share currentLoadedObject and
 * instantiatedObject, so each step destroys or overwrites what the step before left there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class CampaignManager : MonoBehaviour{

    //An Obelisk
    IEnumerator AnObeliskBegin()
    {
        // Resets questPartIs to 0, and ObeliskContinue sets it to 1 after the battle. The whole
        // opening below takes about 51.5 seconds of scaled time (1 + 5 + 4 + 10 + 5 + 1 + 6 + 1 +
        // 7 + 1 + 3 + 1 + 4 + 2 + 0.5), so a changed Time.timeScale stretches or shrinks every
        // pause the same way.
        questPartIs = 0;
        DeactivateGame();
        // The black screen tween is started and given one second before the cutscene is loaded and
        // spawned, and PlayReverse runs only once the new content is in place.
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        // Resources.Load returns null when nothing exists at this path, and Instantiate then
        // throws, ending the coroutine with the game already deactivated.
        currentLoadedObject = Resources.Load("StoryCutscenes/5ObeliskAnim");
        // The cutscene sits at (1000, 1000, 1000), away from the origin where the mission prefabs
        // are later spawned; the as cast yields null if the prefab is not a GameObject, and the
        // GetComponent call below would then throw.
        instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000, 1000, 1000), Quaternion.identity) as GameObject;
        // Called only after instantiatedObject holds the new cutscene; ObeliskContinue and
        // TooMuchTrouble1Start keep this same order.
        AssignCharacterModels();
        // The map camera and nodsParent are switched off here, and ObeliskContinue switches them
        // off again the same way after the battle.
        GameCameraMovement.instance.gameObject.SetActive(false);
        GameManager.instance.nodsParent.SetActive(false);
        // The Animator must define a trigger named Begin. The waits that follow are fixed seconds
        // and are never read from the animation, so retiming the clip means retiming these waits
        // by hand.
        instantiatedObject.GetComponent<Animator>().SetTrigger("Begin");
        InterfaceManager.instance.blackScreen.PlayReverse();
        yield return new WaitForSeconds(5f);
        dialogWindow.SetActive(true);
        // The text is set only for the six listed languages; for any other value the label keeps
        // whatever it last showed. No name is set in this switch because squad lines take the
        // speaker's name from squad[0] after the loop.
        switch(Localization.language)
        {
            case "English":
                dialogLabel.text = "This looks like that obelisk we were told about.";
                break;
            case "Russian":
                dialogLabel.text = "Похоже на тот самый обелиск";
                break;
            case "Chinese":
                dialogLabel.text = "这看起来像我们被告知的方尖碑。";
                break;
            case "French":
                dialogLabel.text = "Cela ressemble à l’obélisque dont on nous a parlé.";
                break;
            case "German":
                dialogLabel.text = "Dies sieht aus wie der Obelisk, von welchem uns erzählt wurde.";
                break;
            case "Spanish":
                dialogLabel.text = "Este se parece al obelisco que nos mencionaron.";
                break;
        }
        // No index equals -1, so this loop hides every entry of fixedDialogModels, leaving the
        // squad leader's portrait in dialogWindowModel as the only one shown for this line.
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            if (i == -1)
            {
                fixedDialogModels[i].SetActive(true);
            }
            else
            {
                fixedDialogModels[i].SetActive(false);
            }
        }
        // dialogWindowModel must be switched on for squad lines because each figure line below
        // switches it off.
        dialogWindowModel.gameObject.SetActive(true);
        // squad[0] is the speaker of every squad line in this file, so the squad must hold at
        // least one member or this throws; portrait skin and name come from that same entry.
        dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
        dialogName.text = GameManager.instance.squad[0].name;
        // The window is open four seconds, then closed for ten while the cutscene runs on before
        // the figure speaks.
        yield return new WaitForSeconds(4f);
        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(10f);
        dialogWindow.SetActive(true);
        // Figure lines set dialogName inside the switch, so with an unlisted language the name
        // shown is still the squad leader's from the line before.
        switch(Localization.language)
        {
            case "English":
                dialogLabel.text = "This is the first and most important step to initiation";
                dialogName.text = "Mysterious figure";
                break;
            case "Russian":
                dialogLabel.text = "Это первый и самый важный шаг к обряду очищения.";
                dialogName.text = "Таинственная фигура";
                break;
            case "Chinese":
                dialogLabel.text = "这是启动的第一步也是最重要的一步";
                dialogName.text = "神秘人物";
                break;
            case "French":
                dialogLabel.text = "Ceci est la première et plus importante étape de l’initiation";
                dialogName.text = "Figure mystérieuse";
                break;
            case "German":
                dialogLabel.text = "Dies ist der erste und wichtigste Schritt des Aufnahmerituals.";
                dialogName.text = "Geheimnisvolle Figur";
                break;
            case "Spanish":
                dialogLabel.text = "Este es el primer y más importante paso para la iniciación.";
                dialogName.text = "Mysterious figure";
                break;
        }
        // Shows only fixedDialogModels[1], the entry paired with every Mysterious figure line in
        // this file, and hides the rest; with fewer than two entries the loop simply shows no
        // model.
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            if (i == 1)
            {
                fixedDialogModels[i].SetActive(true);
            }
            else
            {
                fixedDialogModels[i].SetActive(false);
            }
        }
        // Hiding the squad portrait leaves the fixed model as the only picture beside this line.
        dialogWindowModel.gameObject.SetActive(false);
        yield return new WaitForSeconds(5f);
        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(1f);
        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "You must insert a container here and you will be granted a right to perform a ceremony";
                dialogName.text = "Mysterious figure";
                break;
            case "Russian":
                dialogLabel.text = "Вы должны вставить артефакт в это отверстие и вам будет дано разрешение на проведение обряда.";
                dialogName.text = "Таинственная фигура";
                break;
            case "Chinese":
                dialogLabel.text = "你必须在此处插入容器，你将被授予执行仪式的权利";
                dialogName.text = "神秘人物";
                break;
            case "French":
                dialogLabel.text = "Vous devez insérer ici un conteneur et il vous sera accordé le droit d’effectuer une cérémonie";
                dialogName.text = "Figure mystérieuse";
                break;
            case "German":
                dialogLabel.text = "Du musst hier einen Container einfügen, womit du die Möglichkeit erhältst eine Zeremonie durchzuführen.";
                dialogName.text = "Geheimnisvolle Figur";
                break;
            case "Spanish":
                dialogLabel.text = "Debes insertar un contenedor aquí. Luego, se te concederá el derecho para realizar una ceremonia.";
                dialogName.text = "Mysterious figure";
                break;
        }
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            if (i == 1)
            {
                fixedDialogModels[i].SetActive(true);
            }
            else
            {
                fixedDialogModels[i].SetActive(false);
            }
        }
        dialogWindowModel.gameObject.SetActive(false);
        // The figure's three lines stay open for 5, 6 and 7 seconds in turn, each followed by a
        // one-second gap with the window closed.
        yield return new WaitForSeconds(6f);
        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(1f);
        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "You will be filled with ancient energy of our people and you will get great power… if you survive a procedure.";
                dialogName.text = "Mysterious figure";
                break;
            case "Russian":
                dialogLabel.text = "В вас вольется древняя энергия нашего народа и вы обретете невиданную силу… если выдержите посвящение.";
                dialogName.text = "Таинственная фигура";
                break;
            case "Chinese":
                dialogLabel.text = "你将获得我们人民的古老能量，你将获得巨大的力量......如果你能在整个过程中存活下来。";
                dialogName.text = "神秘人物";
                break;
            case "French":
                dialogLabel.text = "Vous serez emplis de l’ancienne énergie de notre peuple et vous obtiendrez une grande puissance… si vous survivez à la procédure.";
                dialogName.text = "Figure mystérieuse";
                break;
            case "German":
                dialogLabel.text = "Du wirst mit uralter Energie unseres Volkes erfüllt sein und damit große Macht erhalten ... falls du die Prozedur überleben solltest.";
                dialogName.text = "Geheimnisvolle Figur";
                break;
            case "Spanish":
                dialogLabel.text = "Estarás repleto de la antigua energía de nuestra gente, y al mismo tiempo, recibirás un gran poder… Claro, sí sobrevives al procedimiento.";
                dialogName.text = "Mysterious figure";
                break;
        }
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            if (i == 1)
            {
                fixedDialogModels[i].SetActive(true);
            }
            else
            {
                fixedDialogModels[i].SetActive(false);
            }
        }
        dialogWindowModel.gameObject.SetActive(false);
        yield return new WaitForSeconds(7f);
        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(1f);
        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "Wait… is this dangerous?";
                break;
            case "Russian":
                dialogLabel.text = "Погоди… Это что опасно?";
                break;
            case "Chinese":
                dialogLabel.text = "等等......这很危险吗？";
                break;
            case "French":
                dialogLabel.text = "Attendez… est-ce dangereux ?";
                break;
            case "German":
                dialogLabel.text = "Warte ... ist das gefährlich?";
                break;
            case "Spanish":
                dialogLabel.text = "Espera… ¿Esto es peligroso?";
                break;
        }
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            if (i == -1)
            {
                fixedDialogModels[i].SetActive(true);
            }
            else
            {
                fixedDialogModels[i].SetActive(false);
            }
        }
        // Switched back on because the previous figure lines turned the squad portrait off; skin
        // and name are refreshed from squad[0] as in the first line.
        dialogWindowModel.gameObject.SetActive(true);
        dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
        dialogName.text = GameManager.instance.squad[0].name;
        // The squad line gets three seconds, shorter than the surrounding figure lines.
        yield return new WaitForSeconds(3f);
        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(1f);
        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "Only for those, whose spirit is weak.";
                dialogName.text = "Mysterious figure";
                break;
            case "Russian":
                dialogLabel.text = "Только для слабых духом. ";
                dialogName.text = "Таинственная фигура";
                break;
            case "Chinese":
                dialogLabel.text = "只是对于那些精神软弱的人。";
                dialogName.text = "神秘人物";
                break;
            case "French":
                dialogLabel.text = "Seulement pour ceux possédant un esprit faible.";
                dialogName.text = "Figure mystérieuse";
                break;
            case "German":
                dialogLabel.text = "Nur für jene, deren Geist zu schwach ist.";
                dialogName.text = "Geheimnisvolle Figur";
                break;
            case "Spanish":
                dialogLabel.text = "Solo para esos de espíritu débil.";
                dialogName.text = "Mysterious figure";
                break;
        }
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            if (i == 1)
            {
                fixedDialogModels[i].SetActive(true);
            }
            else
            {
                fixedDialogModels[i].SetActive(false);
            }
        }
        dialogWindowModel.gameObject.SetActive(false);
        yield return new WaitForSeconds(4f);
        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(2f);
        // The pointer is made visible only here, when input is needed for the two choices.
        Cursor.visible = true;
        storyChoiceDialog.SetActive(true);
        // storyChoiceDialog fades in through its TweenAlpha, and the half-second wait lets that
        // run before both buttons scale and slide in, so each button needs a TweenScale and a
        // TweenPosition component.
        storyChoiceDialog.GetComponent<TweenAlpha>().PlayForward();
        yield return new WaitForSeconds(0.5f);
        choice1.GetComponent<TweenScale>().PlayForward();
        choice1.GetComponent<TweenPosition>().PlayForward();
        choice2.GetComponent<TweenScale>().PlayForward();
        choice2.GetComponent<TweenPosition>().PlayForward();
        // Button labels are written after their tweens start; with an unlisted language they keep
        // their previous text.
        switch (Localization.language)
        {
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
        // The component is disabled with the choice panel still open, which stops Unity's
        // per-frame callbacks on it; ObeliskChoice1 and ObeliskChoice2 are not started from here,
        // and ObeliskContinue turns the component back on.
        this.enabled = false;
    }

    /// <summary>
    /// Continues after the first choice, labelled as accepting: fires the Animator's Choice1
    /// trigger on the cutscene still held in instantiatedObject, shows the figure's announcement,
    /// then fades to the obelisk battle. instantiatedObject is read without a check, so
    /// AnObeliskBegin must have spawned the cutscene first.
    /// </summary>
    IEnumerator ObeliskChoice1()
    {
        yield return new WaitForSeconds(2f);
        instantiatedObject.GetComponent<Animator>().SetTrigger("Choice1");
        yield return new WaitForSeconds(5f);
        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "Let the ritual of initiation begin!";
                dialogName.text = "Mysterious figure";
                break;
            case "Russian":
                dialogLabel.text = "Да начнется ритуал очищения!";
                dialogName.text = "Таинственная фигура";
                break;
            case "Chinese":
                dialogLabel.text = "让启蒙的仪式开始吧！";
                dialogName.text = "神秘人物";
                break;
            case "French":
                dialogLabel.text = "Que le rituel de l’initiation commence !";
                dialogName.text = "Figure mystérieuse";
                break;
            case "German":
                dialogLabel.text = "Lass das Aufnahmesritual beginnen!";
                dialogName.text = "Geheimnisvolle Figur";
                break;
            case "Spanish":
                dialogLabel.text = "¡Que empiece el ritual de iniciación!";
                dialogName.text = "Mysterious figure";
                break;
        }
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            if (i == 1)
            {
                fixedDialogModels[i].SetActive(true);
            }
            else
            {
                fixedDialogModels[i].SetActive(false);
            }
        }
        dialogWindowModel.gameObject.SetActive(false);
        // The line is held four seconds, then two more pass with the window closed before the
        // fade.
        yield return new WaitForSeconds(4f);
        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(2f);
        // The cutscene is destroyed only after the black screen tween and its one-second wait, and
        // only then is currentLoadedObject cleared and reloaded with the mission prefab.
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        InterfaceManager.instance.blackScreen.PlayReverse();
        Destroy(instantiatedObject);
        currentLoadedObject = null;
        currentLoadedObject = Resources.Load("StoryMissions/5ObeliskMission");
        // The chained assignment stores the same new object in slot 15 of fbm.fBattlePrefabs and
        // in instantiatedObject, which is how ObeliskContinue later reaches the battle model
        // through instantiatedObject.
        fbm.fBattlePrefabs[15].model = instantiatedObject = Instantiate(currentLoadedObject, Vector3.zero, Quaternion.identity) as GameObject;
        // The mission prefab needs a direct child named Cells: the name has no slash, so
        // transform.Find searches only direct children, and if none matches it returns null and
        // reading gameObject throws.
        fbm.fBattlePrefabs[15].fixedCellsParent = fbm.fBattlePrefabs[15].model.transform.Find("Cells").gameObject;
        // StartBattle gets the same index 15 that was just filled, so the slot used above and this
        // argument must change together.
        GameManager.instance.StartBattle(15, new Result[] { }, EnemiesType.PsiAnomaly, MissionType.KillEveryone);
        yield return new WaitForSeconds(1f);
        // ActivateBattle runs one second after StartBattle rather than in the same frame.
        ActivateBattle();
    }
    /// <summary>
    /// Continues after the second choice, labelled as refusing: fires the Choice2 trigger, plays a
    /// sound, has the squad decline and the figure threaten. It then loads the same mission prefab,
    /// slot 15 and battle settings as ObeliskChoice1, so both choices lead to the same fight and
    /// differ only in what is shown before it.
    /// </summary>
    IEnumerator ObeliskChoice2()
    {
        yield return new WaitForSeconds(2f);
        instantiatedObject.GetComponent<Animator>().SetTrigger("Choice2");
        // GetComponents returns the AudioSources in component order; the cutscene needs at least
        // two of them or indexing [1] throws.
        instantiatedObject.GetComponents<AudioSource>()[1].Play();
        // Only half a second passes after the trigger before the squad line opens, much shorter
        // than the five seconds in ObeliskChoice1.
        yield return new WaitForSeconds(0.5f);
        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "No, I think we are going to pass on this";
                break;
            case "Russian":
                dialogLabel.text = "Нет, я думаю мы не будем это делать";
                break;
            case "Chinese":
                dialogLabel.text = "不，我想我们要略过该仪式";
                break;
            case "French":
                dialogLabel.text = "Non, je pense que nous allons passer notre tour";
                break;
            case "German":
                dialogLabel.text = "Nein, ich denke ich werde darauf verzichten";
                break;
            case "Spanish":
                dialogLabel.text = "No, creo que mejor nos vamos. ";
                break;
        }
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            if (i == -1)
            {
                fixedDialogModels[i].SetActive(true);
            }
            else
            {
                fixedDialogModels[i].SetActive(false);
            }
        }
        dialogWindowModel.gameObject.SetActive(true);
        dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
        dialogName.text = GameManager.instance.squad[0].name;
        yield return new WaitForSeconds(3f);
        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(1f);
        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "How dare you?! You will pay for this insolence!";
                dialogName.text = "Mysterious figure";
                break;
            case "Russian":
                dialogLabel.text = "Да как вы смеете! Вы заплатите за эту наглость!";
                dialogName.text = "Таинственная фигура";
                break;
            case "Chinese":
                dialogLabel.text = "你怎么敢这么做？！你会为这种傲慢付出代价！";
                dialogName.text = "神秘人物";
                break;
            case "French":
                dialogLabel.text = "Comment osez-vous ?! Vous paierez pour cette insolence !";
                dialogName.text = "Figure mystérieuse";
                break;
            case "German":
                dialogLabel.text = "Wie kannst du es wagen?! Du wirst für diese Frechheit bezahlen!";
                dialogName.text = "Geheimnisvolle Figur";
                break;
            case "Spanish":
                dialogLabel.text = "¡¿Cómo te atreves!? ¡Pagarás por esta insolencia!";
                dialogName.text = "Mysterious figure";
                break;
        }
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            if (i == 1)
            {
                fixedDialogModels[i].SetActive(true);
            }
            else
            {
                fixedDialogModels[i].SetActive(false);
            }
        }
        dialogWindowModel.gameObject.SetActive(false);
        yield return new WaitForSeconds(4f);
        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(2f);
        // From here on the steps match ObeliskChoice1 line for line, so any change to the battle
        // setup has to be made in both coroutines.
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        InterfaceManager.instance.blackScreen.PlayReverse();
        Destroy(instantiatedObject);
        currentLoadedObject = null;
        currentLoadedObject = Resources.Load("StoryMissions/5ObeliskMission");
        fbm.fBattlePrefabs[15].model = instantiatedObject = Instantiate(currentLoadedObject, Vector3.zero, Quaternion.identity) as GameObject;
        fbm.fBattlePrefabs[15].fixedCellsParent = fbm.fBattlePrefabs[15].model.transform.Find("Cells").gameObject;
        GameManager.instance.StartBattle(15, new Result[] { }, EnemiesType.PsiAnomaly, MissionType.KillEveryone);
        yield return new WaitForSeconds(1f);
        ActivateBattle();
    }
    /// <summary>
    /// Public entry point for the obelisk episode after its battle, taking dead unit ids and the
    /// experience gained. It re-enables the component, sets questPartIs to 1, and under the black
    /// screen removes the battle model, applies the results through AfterBattle and spawns the
    /// cutscene again before the Continue animation plays.
    /// </summary>
    public IEnumerator ObeliskContinue(List<int> deadIds, int addedExp)
    {
        this.enabled = true;
        questPartIs = 1;
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        // instantiatedObject still holds the mission model spawned by ObeliskChoice1 or
        // ObeliskChoice2, so this removes the battlefield; slot 15's model field refers to the
        // same object and compares equal to null afterwards under Unity's object rules.
        Destroy(instantiatedObject);
        currentLoadedObject = null;
        // AfterBattle receives addedExp first and deadIds second, the reverse of this method's
        // parameter order, and runs while the screen is still covered and before the cutscene is
        // back.
        AfterBattle(addedExp, deadIds);
        // Reloads the same cutscene prefab at the same position as AnObeliskBegin, but the
        // Animator is started from its Continue trigger instead of Begin.
        currentLoadedObject = Resources.Load("StoryCutscenes/5ObeliskAnim");
        instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000, 1000, 1000), Quaternion.identity) as GameObject;
        AssignCharacterModels();
        GameCameraMovement.instance.gameObject.SetActive(false);
        GameManager.instance.nodsParent.SetActive(false);
        instantiatedObject.GetComponent<Animator>().SetTrigger("Continue");
        InterfaceManager.instance.blackScreen.PlayReverse();
        // After three seconds the black screen runs forward and back once within one second, then
        // four more seconds pass; the last tween call before ActivateGame is PlayForward, followed
        // by a one-second wait.
        yield return new WaitForSeconds(3f);
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        InterfaceManager.instance.blackScreen.PlayReverse();
        yield return new WaitForSeconds(4f);
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        // The cutscene spawned above is still held in instantiatedObject when control returns
        // through ActivateGame.
        ActivateGame();
    }

    //Too Much trouble
    IEnumerator TooMuchTrouble1Start()
    {
        // Same opening pattern as the obelisk episode, but the camera and nodsParent are switched
        // off before the cutscene is loaded rather than after, and the prefab is driven by a
        // legacy Animation component instead of an Animator trigger. This coroutine runs about 76
        // seconds from start to ActivateBattle.
        questPartIs = 0;
        DeactivateGame();
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        GameCameraMovement.instance.gameObject.SetActive(false);
        GameManager.instance.nodsParent.SetActive(false);
        currentLoadedObject = Resources.Load("StoryCutscenes/6ToomuchtroubleAnimStart");
        instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000, 1000, 1000), Quaternion.identity) as GameObject;
        AssignCharacterModels();
        InterfaceManager.instance.blackScreen.PlayReverse();
        // Animation.Play() with no argument plays the component's default clip, so the prefab
        // needs an Animation component with one assigned, or nothing plays.
        instantiatedObject.GetComponent<Animation>().Play();
        // Six seconds of the clip run, then a one-second black screen pass forward and back, then
        // one more second before the first line.
        yield return new WaitForSeconds(6f);
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        InterfaceManager.instance.blackScreen.PlayReverse();
        yield return new WaitForSeconds(1f);
        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "How much for the new combulator module guys?";
                break;
            case "Russian":
                dialogLabel.text = "Сколько стоит новый комбуляторный модуль парни?";
                break;
            case "Chinese":
                dialogLabel.text = "新组合模块要多少钱？";
                break;
            case "French":
                dialogLabel.text = "Combien pour le nouveau module combulateur les gars ?";
                break;
            case "German":
                dialogLabel.text = "Was wird das neue Combulator-Modul kosten?";
                break;
            case "Spanish":
                dialogLabel.text = "¿Cuánto cuesta el modulo comunicador muchachos?";
                break;
        }
        // No index is -1, so every fixed model is hidden and the squad leader's portrait below is
        // the only one shown.
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            if (i == -1)
            {
                fixedDialogModels[i].SetActive(true);
            }
            else
            {
                fixedDialogModels[i].SetActive(false);
            }
        }
        dialogWindowModel.gameObject.SetActive(true);
        dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
        dialogName.text = GameManager.instance.squad[0].name;
        // Squad lines here are held 4.5, 3.5 and 5 seconds, each timed by hand against the clip.
        yield return new WaitForSeconds(4.5f);
        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(1f);
        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "3000 credits";
                dialogName.text = "Mechanic";
                break;
            case "Russian":
                dialogLabel.text = "3000 кредитов";
                dialogName.text = "Механик";
                break;
            case "Chinese":
                dialogLabel.text = "3000个金币";
                dialogName.text = "机械";
                break;
            case "French":
                dialogLabel.text = "3000 crédits";
                dialogName.text = "Mechanic";
                break;
            case "German":
                dialogLabel.text = "3000 credits";
                dialogName.text = "Mechanic";
                break;
            case "Spanish":
                dialogLabel.text = "3,000 créditos. ";
                dialogName.text = "Mechanic";
                break;
        }
        // Index 2 is the fixed model paired with each Mechanic line, so fixedDialogModels needs at
        // least three entries for it to appear; otherwise the loop shows no model.
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            if (i == 2)
            {
                fixedDialogModels[i].SetActive(true);
            }
            else
            {
                fixedDialogModels[i].SetActive(false);
            }
        }
        // The squad portrait is hidden so that only the Mechanic's model stands beside this line.
        dialogWindowModel.gameObject.SetActive(false);
        yield return new WaitForSeconds(3f);
        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(1f);
        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "3000 credits?! This is a robbery!";
                break;
            case "Russian":
                dialogLabel.text = "3000 кредитов?! Да это грабеж!";
                break;
            case "Chinese":
                dialogLabel.text = "3000个金币？！这简直是抢劫！";
                break;
            case "French":
                dialogLabel.text = "3000 crédits ?! C’est du vol !";
                break;
            case "German":
                dialogLabel.text = "3000 Credits ?! Das ist Ausbeutung!";
                break;
            case "Spanish":
                dialogLabel.text = "¡¿3,000 créditos!? ¡Que robo! ";
                break;
        }
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            if (i == -1)
            {
                fixedDialogModels[i].SetActive(true);
            }
            else
            {
                fixedDialogModels[i].SetActive(false);
            }
        }
        dialogWindowModel.gameObject.SetActive(true);
        dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
        dialogName.text = GameManager.instance.squad[0].name;
        yield return new WaitForSeconds(3.5f);
        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(1.5f);
        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                // The Mechanic's name is set in every language case, so an unlisted language is
                // the only way the previous speaker's name stays on screen.
                dialogLabel.text = "We can install it for you for free though";
                dialogName.text = "Mechanic";
                break;
            case "Russian":
                dialogLabel.text = "Ну за это установка модуля бесплатно";
                dialogName.text = "Механик";
                break;
            case "Chinese":
                dialogLabel.text = "我们可以为你提供免费安装";
                dialogName.text = "机械";
                break;
            case "French":
                dialogLabel.text = "Nous pouvons vous l’installer gratuitement cependant";
                dialogName.text = "Mechanic";
                break;
            case "German":
                dialogLabel.text = "Wir können es jedoch kostenlos für dich installieren";
                dialogName.text = "Mechanic";
                break;
            case "Spanish":
                dialogLabel.text = "Cuenta con instalación gratuita.";
                dialogName.text = "Mechanic";
                break;
        }
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            if (i == 2)
            {
                fixedDialogModels[i].SetActive(true);
            }
            else
            {
                fixedDialogModels[i].SetActive(false);
            }
        }
        dialogWindowModel.gameObject.SetActive(false);
        yield return new WaitForSeconds(4f);
        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(1f);
        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "This is ridiculous. We are leaving.";
                break;
            case "Russian":
                dialogLabel.text = "Это чушь собачья. Мы уходим.";
                break;
            case "Chinese":
                dialogLabel.text = "太荒谬了。我们走了。";
                break;
            case "French":
                dialogLabel.text = "C’est ridicule. Nous partons.";
                break;
            case "German":
                dialogLabel.text = "Das ist lächerlich. Wir gehen.";
                break;
            case "Spanish":
                dialogLabel.text = "Esto es ridículo, nos vamos.";
                break;
        }
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            if (i == -1)
            {
                fixedDialogModels[i].SetActive(true);
            }
            else
            {
                fixedDialogModels[i].SetActive(false);
            }
        }
        dialogWindowModel.gameObject.SetActive(true);
        dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
        dialogName.text = GameManager.instance.squad[0].name;
        yield return new WaitForSeconds(5f);
        dialogWindow.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        // After the last squad line the window closes, the black screen runs forward for two
        // seconds and back, and fifteen seconds pass with no dialog while the clip continues, the
        // longest wait in this file.
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(2f);
        InterfaceManager.instance.blackScreen.PlayReverse();
        yield return new WaitForSeconds(15f);

        // The Mechanic's final line reuses fixed model 2 and leads straight into the battle.
        dialogWindow.SetActive(true);
        switch (Localization.language)
        {
            case "English":
                dialogLabel.text = "Just as we thought, these are the thieves! Get them, boys!";
                dialogName.text = "Mechanic";
                break;
            case "Russian":
                dialogLabel.text = "Как мы и думали, это воры! Хватайте их парни!";
                dialogName.text = "Механик";
                break;
            case "Chinese":
                dialogLabel.text = "就像我们想的那样，那是小偷！抓住他们！";
                dialogName.text = "机械";
                break;
            case "French":
                dialogLabel.text = "Comme nous le pensions, ce sont des voleurs ! Attrapez-les les gars !";
                dialogName.text = "Mechanic";
                break;
            case "German":
                dialogLabel.text = "Wir denken alle, dass dies Diebstahl ist! Holt es euch, Jungs!";
                dialogName.text = "Mechanic";
                break;
            case "Spanish":
                dialogLabel.text = "Justo como pensamos, ¡Estos son los ladrones! ¡Atrápenlos muchachos!";
                dialogName.text = "Mechanic";
                break;
        }
        for (int i = 0; i < fixedDialogModels.Length; i++)
        {
            if (i == 2)
            {
                fixedDialogModels[i].SetActive(true);
            }
            else
            {
                fixedDialogModels[i].SetActive(false);
            }
        }
        dialogWindowModel.gameObject.SetActive(false);
        yield return new WaitForSeconds(4f);
        dialogWindow.SetActive(false);
        // The black screen starts in the same frame the window closes, unlike the obelisk
        // branches, which wait two seconds first.
        InterfaceManager.instance.blackScreen.PlayForward();
        yield return new WaitForSeconds(1f);
        InterfaceManager.instance.blackScreen.PlayReverse();
        Destroy(instantiatedObject);
        currentLoadedObject = null;
        // Same load, spawn and battle start as the obelisk branches, but with the
        // 6TooMuchTroubleMission prefab, slot 16 of fbm.fBattlePrefabs and Bandits enemies.
        currentLoadedObject = Resources.Load("StoryMissions/6TooMuchTroubleMission");
        // The spawned model lands in both slot 16 and instantiatedObject, and it needs a direct
        // child named Cells or the next line throws.
        fbm.fBattlePrefabs[16].model = instantiatedObject = Instantiate(currentLoadedObject, Vector3.zero, Quaternion.identity) as GameObject;
        fbm.fBattlePrefabs[16].fixedCellsParent = fbm.fBattlePrefabs[16].model.transform.Find("Cells").gameObject;
        // Index 16 here must stay equal to the slot filled in the two lines above.
        GameManager.instance.StartBattle(16, new Result[] { }, EnemiesType.Bandits, MissionType.KillEveryone);
        yield return new WaitForSeconds(1f);
        // ActivateBattle runs one second after StartBattle, as in the obelisk branches.
        ActivateBattle();
    }
}
