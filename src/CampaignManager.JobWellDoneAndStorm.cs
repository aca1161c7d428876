/*
 * Plays two story sequences as coroutines on the shared CampaignManager. One is a reward cutscene
 * that pays an advance. The other is a storm sequence that runs cutscene, then battle, then
 * cutscene, then a two-way choice. currentLoadedObject and instantiatedObject hold whichever
 * cutscene or battle map is live, so each step destroys the previous object before loading the
 * next. dialogWindow, dialogLabel, dialogName, the fixed portraits and dialogWindowModel are
 * reused for every spoken line, with text picked by Localization.language. AMysteriousStormBegin
 * starts battle slot 12, AMysteriousStormContinue takes the battle's dead ids and experience and
 * removes the map, and each choice coroutine ends with one reply and ActivateGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ApexSerialization;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Xml.Serialization;

public partial class CampaignManager : MonoBehaviour {

	/// <summary>
	/// Runs about 57 s of scaled time in total (1 + 13 + 4.3 + 0.2 + 7.3 + 0.2 + 6 + 5 + 2 + 2 + 15
	/// + 1). These waits are all that keeps the dialog in step with the cutscene animation, so
	/// changing one shifts every later line against it.
	/// </summary>
	IEnumerator AJobWellDone1 () { // Квест А: Отлично справились. Первая серия диалогов.

		DeactivateGame();

		InterfaceManager.instance.blackScreen.PlayForward();

		// The one-second wait gives the black fade time to run before the camera and map nodes are
		// hidden and the cutscene is spawned.
		yield return new WaitForSeconds(1f);

		// The camera and map nodes are switched off while the cutscene runs, and nothing in this
		// coroutine switches them back on.
		GameCameraMovement.instance.gameObject.SetActive(false);
		GameManager.instance.nodsParent.SetActive(false);

		// The prefab is spawned at (1000, 1000, 1000), away from the origin where the battle map
		// below is placed. The cast with as yields null if the loaded asset is not a GameObject,
		// and the GetComponent call a few lines down would then throw.
		currentLoadedObject = Resources.Load("StoryCutscenes/1Ajobwelldone");
		instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000f, 1000f, 1000f), Quaternion.identity) as GameObject;

		InterfaceManager.instance.blackScreen.PlayReverse();
		// This prefab is driven by the legacy Animation component, while the storm cutscene uses
		// an Animator with triggers, so the two prefabs are not interchangeable.
		instantiatedObject.GetComponent<Animation>().Play();
		AssignCharacterModels();

		yield return new WaitForSeconds(13f);

		dialogWindow.SetActive(true);
		// Text is chosen by an exact match on Localization.language. A value outside these six
		// cases matches nothing, so the label and name keep whatever the previous line left.
		// string.Format gets no arguments, so the text passes through unchanged, but a literal
		// brace in a translation would make it throw a FormatException.
		switch (Localization.language) {
		case "English":
			dialogLabel.text = string.Format("Hey guys, it's Crian. How is it going? Did you get the package?");
			dialogName.text = "Crian"; break;
		case "Russian":
			dialogLabel.text = string.Format("Привет парни, это Крайан. Как идут дела? Вы достали груз?");
			dialogName.text = "Крайан"; break;
		case "Chinese":
			dialogLabel.text = string.Format("嘿伙计们，我是科瑞。最近好吗？你拿到包裹了吗？");
			dialogName.text = "Crian"; break;
		case "French":
			dialogLabel.text = string.Format("Hé les gars, c’est Crian. Comment ça se passe ? Avez-vous le paquet ?");
			dialogName.text = "Crian"; break;
		case "German":
			dialogLabel.text = string.Format("Hey Leute, es ist Crian. Wie gehts? Hast du das Paket bekommen?");
			dialogName.text = "Crian"; break;
		case "Spanish":
			dialogLabel.text = string.Format("Hey muchachos, es Crian. ¿Cómo están? ¿Recibieron el paquete?");
			dialogName.text = "Crian"; break;
		}

		// Shows only the fixed portrait at index 0, which is used for Crian's lines, and hides the
		// others. The squad-member model is switched off next, so only one speaker image is
		// visible.
		for (int i = 0; i < fixedDialogModels.Length; i++) {
			fixedDialogModels[i].SetActive(i == 0);
		}
		dialogWindowModel.gameObject.SetActive(false);

		yield return new WaitForSeconds(4.3f);

		dialogWindow.SetActive(false);

		yield return new WaitForSeconds(0.2f);
		dialogWindow.SetActive(true);

		switch (Localization.language) {
		case "English":
			dialogLabel.text = string.Format("Yes, we've got the package, but we've lost most of the team on the mission, only 3 survived. And now we got a whole federation fleet on our tails. What exactly did we manage to steal?"); break;
		case "Russian":
			dialogLabel.text = string.Format("Да, груз с нами, но большая часть отряда полегла, выжили только мы. И сейчас за нами в погоню выслали целый флот федерации. Что за груз такой мы ухитрились украсть?"); break;
		case "Chinese":
			dialogLabel.text = string.Format("是的，我们已经拿到包裹了，但是我们失去了大部分团队，只有3人幸免于难。现在我们的被整支联邦舰队盯上了。我们到底偷了什么？"); break;
		case "French":
			dialogLabel.text = string.Format("Oui, nous l’avons mais nous avons perdu la majeure partie de l’équipe pour ça, seul 3 ont survécu. De plus, une flotte de la fédération est maitenant à notre poursuite. Qu’avons-nous réussi à voler exactement ?"); break;
		case "German":
			dialogLabel.text = string.Format("Gut, wir haben das Paket, aber wir haben den größten Teil des Teams auf der Mission verloren, denn nur 3 haben überlebt. Und jetzt haben wir die ganze Föderationsflotte am Hals. Was genau haben wir gestohlen?"); break;
		case "Spanish":
			dialogLabel.text = string.Format("Si, lo recibimos, pero perdimos a la mayoría del equipo en la misión, solo 3 sobrevivieron. Ahora tenemos a toda la armada de la federación detrás nuestro. ¿Exactamente qué fue lo que robamos?"); break;
		}

		// No index equals -1, so this hides every fixed portrait. The squad-member model shown
		// next becomes the speaker image.
		for (int i = 0; i < fixedDialogModels.Length; i++) {
			fixedDialogModels[i].SetActive(i == -1);
		}
		dialogWindowModel.gameObject.SetActive(true);

		// Uses the second squad member as speaker when there is one, otherwise the first. For
		// example, a squad of 3 speaks as squad[1] and a squad of 1 as squad[0]. The squad must
		// hold at least one member or the index throws.
		if (GameManager.instance.squad.Count > 1) {
			dialogWindowModel.ActivateSkin(GameManager.instance.squad[1]);
			dialogName.text = GameManager.instance.squad[1].name;
		} else {
			dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
			dialogName.text = GameManager.instance.squad[0].name;
		}

		yield return new WaitForSeconds(7.3f);

		// Hiding the window for 0.2 s before reopening it gives a visible break between two
		// speakers.
		dialogWindow.SetActive(false);

		yield return new WaitForSeconds(0.2f);
		dialogWindow.SetActive(true);

		switch (Localization.language) {
		case "English":
			dialogLabel.text = string.Format("You don't need to worry about what's inside, or about a pursuit. You've got the fastest ship in the galaxy, they will never catch you.");
			dialogName.text = "Crian"; break;
		case "Russian":
			dialogLabel.text = string.Format("О содержании груза вам беспокоиться не стоит, как и о погоне. У вас самый быстрый корабль в галактике, и они ни за что не найдут вас. ");
			dialogName.text = "Крайан"; break;
		case "Chinese":
			dialogLabel.text = string.Format("不要担心里面的东西或被追捕。你有银河系中最快的船，他们永远不会抓住你的。");
			dialogName.text = "Crian"; break;
		case "French":
			dialogLabel.text = string.Format("Vous n’avez pas besoin de vous inquiéter sur son contenu, ou d’une poursuite. Vous avez le vaisseau le plus rapide de la galaxie, ils ne vous rattraperont jamais.");
			dialogName.text = "Crian"; break;
		case "German":
			dialogLabel.text = string.Format("Du brauchst dir keine Gedanken darüber zu machen, was darin steckt oder was sie genau verfolgen. Du hast das schnellste Schiff der Galaxis, damit werden sie dich niemals kriegen.");
			dialogName.text = "Crian"; break;
		case "Spanish":
			dialogLabel.text = string.Format("No tienen que preocuparse de lo que está dentro, o de alguna persecución. Tienen la nave más rápida de la galaxia, nunca los atraparán. ");
			dialogName.text = "Crian"; break;
		}

		for (int i = 0; i < fixedDialogModels.Length; i++) {
			fixedDialogModels[i].SetActive(i == 0);
		}
		dialogWindowModel.gameObject.SetActive(false);

		// The window is not hidden here because the same speaker continues, so after 6 s the text
		// is swapped in place.
		yield return new WaitForSeconds(6f);

		switch (Localization.language) {
		case "English":
			dialogLabel.text = string.Format("And after you arrive to me with the package, I will make you rich for the rest of your lives. Here is a small advance for now.");
			dialogName.text = "Crian"; break;
		case "Russian":
			dialogLabel.text = string.Format("Как только вы прибудете в точку назначения вместе с грузом, я сделаю вас богачами до конца вышей жизни. А пока что вот вам небольшой аванс.");
			dialogName.text = "Крайан"; break;
		case "Chinese":
			dialogLabel.text = string.Format("你带着包裹来我这里，我会让你拥有一生都花不完的钱。这是预付给你报酬。");
			dialogName.text = "Crian"; break;
		case "French":
			dialogLabel.text = string.Format("Et dès que vous m’aurez apporté le paquet, je vous rendrai riche pour le restant de vos jours. Voici une petite avance.");
			dialogName.text = "Crian"; break;
		case "German":
			dialogLabel.text = string.Format("Und nachdem du mit dem Paket zu mir gekommen bist, werde ich dich für den Rest deines Lebens reich machen. Hier ist ein kleiner Vorschuss fürs Erste.");
			dialogName.text = "Crian"; break;
		case "Spanish":
			dialogLabel.text = string.Format("Además, cuando me entreguen el paquete, los haré ricos por el resto de sus vidas. Aquí les envío un pequeño avance.");
			dialogName.text = "Crian"; break;
		}

		yield return new WaitForSeconds(5f);

		// The 100-credit advance is added to currentMoney, announced with a status message and a
		// sound, and then copied into the credits label from the new total.
		GameManager.instance.currentMoney += 100;
		GameManager.instance.statusMessage.Add("+100 credits", Color.green, 0f);
		// The AudioSource is taken from the status message's parent object, so that parent must
		// carry one.
		GameManager.instance.statusMessage.transform.parent.GetComponent<AudioSource>().Play();
		GameManager.instance.creditsLabel.text = GameManager.instance.currentMoney.ToString();
		// Raised in the same frame as the payment above, so once this point is passed the money
		// and the flag are set together.
		firstCutMoneyAdded = true;

		dialogWindow.SetActive(false);

		yield return new WaitForSeconds(2f);
		dialogWindow.SetActive(true);

		switch (Localization.language) {
		case "English":
			dialogLabel.text = string.Format("Ok Crian, we'll be there."); break;
		case "Russian":
			dialogLabel.text = string.Format("Хорошо Крайан, мы скоро будем."); break;
		case "Chinese":
			dialogLabel.text = string.Format("好的科瑞，我们会去你那里的。"); break;
		case "French":
			dialogLabel.text = string.Format("OK Crian, nous serons là.");  break;
		case "German":
			dialogLabel.text = string.Format("Ok Crian, wir werden da sein."); break;
		case "Spanish":
			dialogLabel.text = string.Format("De acuerdo Crian, ahí estaremos. "); break;
		}

		for (int i = 0; i < fixedDialogModels.Length; i++) {
			fixedDialogModels[i].SetActive(i == -1);
		}
		dialogWindowModel.gameObject.SetActive(true);

		// This reply always comes from squad[0], unlike the neighbouring lines that prefer
		// squad[1].
		dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad[0].name;

		yield return new WaitForSeconds(2f);

		dialogWindow.SetActive(false);

		// The window stays hidden for 15 s while the cutscene plays out, and then the fade starts
		// one second before ActivateGame.
		yield return new WaitForSeconds(15f);
		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1f);
		ActivateGame();

	}

	/// <summary>
	/// Runs about 16.5 s (1 + 5.5 + 4 + 4 + 1 + 1) and then hands over to a battle without waiting
	/// for it to end. The scene after the battle is AMysteriousStormContinue, which takes the dead
	/// ids and the experience gained.
	/// </summary>
	IEnumerator AMysteriousStormBegin () {
		// Marks part 0 of this quest; AMysteriousStormContinue sets it to 1.
		questPartIs = 0;
		DeactivateGame();

		InterfaceManager.instance.blackScreen.PlayForward();

		yield return new WaitForSeconds(1f);

		currentLoadedObject = Resources.Load("StoryCutscenes/2Amysteriousstorm");
		instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000f, 1000f, 1000f), Quaternion.identity) as GameObject;
		AssignCharacterModels();

		GameCameraMovement.instance.gameObject.SetActive(false);
		GameManager.instance.nodsParent.SetActive(false);

		// The storm prefab's Animator plays its opening on the Begin trigger, and the follow-up
		// scene reuses the same prefab with the Continue trigger.
		instantiatedObject.GetComponent<Animator>().SetTrigger("Begin");
		InterfaceManager.instance.blackScreen.PlayReverse();
		// Plays the second AudioSource, so the prefab needs at least two. The follow-up scene
		// plays index 0.
		instantiatedObject.GetComponents<AudioSource>()[1].Play();

		yield return new WaitForSeconds(5.5f);

		dialogWindow.SetActive(true);
		switch (Localization.language) {
		case "English":
			dialogLabel.text = string.Format("Sensors detected powerful psi-disturbance, the source is coming right to us. Prepare for a fight!"); break;
		case "Russian":
			dialogLabel.text = string.Format("Обнаружено мощное пси излучение, источник движется прямо на нас. Приготовиться к бою!"); break;
		case "Chinese":
			dialogLabel.text = string.Format("传感器检测到强大的灵能干扰，其来源正好冲向我们。准备战斗！"); break;
		case "French":
			dialogLabel.text = string.Format("Les senseurs ont détecté une puissante perturbation psi, la source nous arrive droit dessus. Préparez-vous à combattre !");  break;
		case "German":
			dialogLabel.text = string.Format("Sensoren haben starke Psi-Störungen festgestellt, die Quelle kommt direkt in unsere Richtung. Bereite dich auf einen Kampf vor!"); break;
		case "Spanish":
			dialogLabel.text = string.Format("Los sensores detectaron una psico-alteración muy poderosa, la fuente viene directo a nosotros. ¡prepárense para luchar!"); break;
		}

		for (int i = 0; i < fixedDialogModels.Length; i++) {
			fixedDialogModels[i].SetActive(i == -1);
		}
		dialogWindowModel.gameObject.SetActive(true);

		if (GameManager.instance.squad.Count > 1) {
			dialogWindowModel.ActivateSkin(GameManager.instance.squad[1]);
			dialogName.text = GameManager.instance.squad[1].name;
		} else {
			dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
			dialogName.text = GameManager.instance.squad[0].name;
		}

		yield return new WaitForSeconds(4f);

		dialogWindow.SetActive(false);

		yield return new WaitForSeconds(4f);
		// The screen fades out and straight back in. The cutscene is destroyed and the map spawned
		// in the same frame the reverse fade starts, while the screen is still black.
		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1f);
		InterfaceManager.instance.blackScreen.PlayReverse();

		// The cutscene is destroyed first so that instantiatedObject can take the battle map and
		// still be the single object the next scene cleans up.
		Destroy(instantiatedObject);
		currentLoadedObject = null;
		currentLoadedObject = Resources.Load("StoryMissions/1MysteriousStorm");
		// The map is spawned at the origin and written into slot 12 of fbm.fBattlePrefabs and into
		// instantiatedObject at once. AMysteriousStormContinue destroys it through
		// instantiatedObject. The index 12 here, on the next line and in StartBattle must stay the
		// same.
		fbm.fBattlePrefabs[12].model = instantiatedObject = Instantiate(currentLoadedObject, Vector3.zero, Quaternion.identity) as GameObject;
		// The map prefab must have a direct child named Cells; otherwise Transform.Find returns
		// null and reading .gameObject throws.
		fbm.fBattlePrefabs[12].fixedCellsParent = fbm.fBattlePrefabs[12].model.transform.Find("Cells").gameObject;
		// Starts battle 12 with an empty Result array, psi-anomaly enemies and a kill-everyone
		// goal.
		GameManager.instance.StartBattle(12, new Result[0], EnemiesType.PsiAnomaly, MissionType.KillEveryone);

		yield return new WaitForSeconds(1f);
		ActivateBattle();
	}

	/// <summary>
	/// Public entry after the storm battle; deadIds and addedExp go on to AfterBattle, which takes
	/// the experience first. About 60.2 s pass before the choices appear (1 + 12.5 + 7.2 + 1 + 8 +
	/// 2.5 + 6.5 + 1.5 + 5 + 1.5 + 5 + 1.5 + 5 + 1.5 + 0.5).
	/// </summary>
	public IEnumerator AMysteriousStormContinue (List<int> deadIds, int addedExp) {
		// The component is switched on for this scene and switched off again at the end, once the
		// choice panel is up.
		this.enabled = true;
		questPartIs = 1;

		InterfaceManager.instance.blackScreen.PlayForward();

		yield return new WaitForSeconds(1f);

		// instantiatedObject still holds the battle map from AMysteriousStormBegin at this point,
		// so the map is removed before the cutscene is spawned again.
		Destroy(instantiatedObject);
		currentLoadedObject = null;
		AfterBattle(addedExp, deadIds);

		currentLoadedObject = Resources.Load("StoryCutscenes/2Amysteriousstorm");
		instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000f, 1000f, 1000f), Quaternion.identity) as GameObject;
		// Same prefab as the opening scene, now set going with the Continue trigger and its first
		// AudioSource.
		instantiatedObject.GetComponent<Animator>().SetTrigger("Continue");
		AssignCharacterModels();
		instantiatedObject.GetComponents<AudioSource>()[0].Play();

		yield return new WaitForSeconds(12.5f);

		dialogWindow.SetActive(true);
		switch (Localization.language) {
		case "English":
			dialogLabel.text = string.Format("Whoever you are, you must listen to me. You don't know, what you are transporting. This artifact contains knowledge so powerful, that it can become the end of your civilization.");
			dialogName.text = "Mysterious figure"; break;
		case "Russian":
			dialogLabel.text = string.Format("Кто бы вы ни были, вы должны меня выслушать. Вы не знаете, что вы перевозите на самом деле. Эта вещь содержит в себе знания, настолько важные, что они могут стать концом вашей цивилизации.");
			dialogName.text = "Таинственная фигура"; break;
		case "Chinese":
			dialogLabel.text = string.Format("“不管你是谁，你必须听我说。你不了解你运送的东西。这件神器包含强大的知识，它会成为你文明的终结。");
			dialogName.text = "神秘人物"; break;
		case "French":
			dialogLabel.text = string.Format("Qui que vous soyez, vous devez m’écouter. Vous ne savez pas ce que vous transportez. Cet artéfact contient un savoir si puissant qu’il pourrait mettre fin à votre civilisation.");
			dialogName.text = "Figure mystérieuse"; break;
		case "German":
			dialogLabel.text = string.Format("Wer auch immer du bist, du musst auf mich hören. Du weißt nicht, was du transportierst. Dieses Artefakt enthält Wissen, welches so mächtig ist, dass es das Ende deiner Zivilisation bedeuten kann.");
			dialogName.text = "Geheimnisvolle Figur"; break;
		case "Spanish":
			dialogLabel.text = string.Format("“Quien quiera que seas, debes escucharme. No sabes lo que estás transportando. Este artefacto contiene conocimientos tan poderosos que pudieran hacer que tu civilización se extinga.”");
			dialogName.text = "Mysterious figure"; break;
		}

		// Index 1 is the fixed portrait paired with the mysterious figure's lines, as index 0 is
		// paired with Crian's.
		for (int i = 0; i < fixedDialogModels.Length; i++) {
			fixedDialogModels[i].SetActive(i == 1);
		}
		dialogWindowModel.gameObject.SetActive(false);

		yield return new WaitForSeconds(7.2f);

		dialogWindow.SetActive(false);

		yield return new WaitForSeconds(1f);
		dialogWindow.SetActive(true);

		switch (Localization.language) {
		case "English":
			dialogLabel.text = string.Format("If you don't want to destroy everything you care about, go to planet Altestra in system Alpha, and I will tell you everything you need to know");
			dialogName.text = "Mysterious figure"; break;
		case "Russian":
			dialogLabel.text = string.Format("Если вы не хотите уничтожить всё что вам дорого, летите на планету Альтестра в созвездии Альфа, и там я расскажу вам всё что вы хотите узнать.");
			dialogName.text = "Таинственная фигура"; break;
		case "Chinese":
			dialogLabel.text = string.Format("如果你不想失去你所在乎的一切，那么久去阿尔法星系的奥特斯塔星球，我会告诉你需要知道的一切");
			dialogName.text = "神秘人物"; break;
		case "French":
			dialogLabel.text = string.Format("Si vous ne voulez pas détruire tout ce à quoi vous tenez, rendez-vous sur la planète Altestra dans le système Alpha et je vous y dirai tout ce que vous devez savoir");
			dialogName.text = "Figure mystérieuse"; break;
		case "German":
			dialogLabel.text = string.Format("Wenn du nicht alles zerstören möchtest, welches dir wichtig ist, gehe zum Planeten Altestra im Alpha System, und ich werde dir dann alles erzählen, was du darüber wissen müsstest.");
			dialogName.text = "Geheimnisvolle Figur"; break;
		case "Spanish":
			dialogLabel.text = string.Format("Si no quieres destruir todo lo que te importa, ve al planeta Altestra en el sistema Alpha, te contaré todo lo que necesitas saber.");
			dialogName.text = "Mysterious figure"; break;
		}

		for (int i = 0; i < fixedDialogModels.Length; i++) {
			fixedDialogModels[i].SetActive(i == 1);
		}
		dialogWindowModel.gameObject.SetActive(false);

		yield return new WaitForSeconds(8f);

		dialogWindow.SetActive(false);

		yield return new WaitForSeconds(2.5f);
		dialogWindow.SetActive(true);

		switch (Localization.language) {
		case "English":
			dialogLabel.text = string.Format("Who the hell was that? And it looks like we are carrying some kind of data disk, only much bigger"); break;
		case "Russian":
			dialogLabel.text = string.Format("Это вообще кто такой был? Похоже что мы перевозим какой-то диск с данными, только гораздо крупнее"); break;
		case "Chinese":
			dialogLabel.text = string.Format("那到底是谁？ 看起来我们正在运送某种数据磁盘，但是是超级无敌大的数据磁盘"); break;
		case "French":
			dialogLabel.text = string.Format("Mais qui était-ce ? Il semblerait que nous transportons une sorte de disque de données, mais bien plus gros");  break;
		case "German":
			dialogLabel.text = string.Format("Was zum Teufel ist dass denn? Es sieht so aus als hätten wir eine Art Datendiskette dabei, welche nur viel größer ist."); break;
		case "Spanish":
			dialogLabel.text = string.Format("¿Quién demonios era ese? Parece que cargamos con algún tipo de disco de datos, solo que mucho más grande."); break;
		}

		for (int i = 0; i < fixedDialogModels.Length; i++) {
			fixedDialogModels[i].SetActive(i == -1);
		}
		dialogWindowModel.gameObject.SetActive(true);

		// Same speaker rule as above: squad[1] when the squad has two or more members, else
		// squad[0].
		if (GameManager.instance.squad.Count > 1) {
			dialogWindowModel.ActivateSkin(GameManager.instance.squad[1]);
			dialogName.text = GameManager.instance.squad[1].name;
		} else {
			dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
			dialogName.text = GameManager.instance.squad[0].name;
		}

		yield return new WaitForSeconds(6.5f);

		dialogWindow.SetActive(false);

		yield return new WaitForSeconds(1.5f);
		dialogWindow.SetActive(true);

		switch (Localization.language) {
		case "English":
			dialogLabel.text = string.Format("Do you think we can trust that thing? It warned us about some kind of danger"); break;
		case "Russian":
			dialogLabel.text = string.Format("Думаешь можно верить этой штуке? Она предупреждала о какой-то опасности"); break;
		case "Chinese":
			dialogLabel.text = string.Format("你认为我们可以相信那个东西吗？ 它正在向我们发出某种危险警告"); break;
		case "French":
			dialogLabel.text = string.Format("Tu penses que nous pouvons faire confiance à cette chose ? Il nous a alarmé sur une sorte de danger");  break;
		case "German":
			dialogLabel.text = string.Format("Glaubst du, wir können dem Ding vertrauen? Es warnte uns vor einer Art Gefahr."); break;
		case "Spanish":
			dialogLabel.text = string.Format("¿Crees que podemos confiar en esa cosa? Nos advirtió de algún tipo de peligro."); break;
		}

		for (int i = 0; i < fixedDialogModels.Length; i++) {
			fixedDialogModels[i].SetActive(i == -1);
		}
		dialogWindowModel.gameObject.SetActive(true);

		// This line is always spoken by squad[0]. The lines on either side prefer squad[1], so a
		// larger squad alternates speakers, and a squad of one has squad[0] speak every line.
		dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad[0].name;

		yield return new WaitForSeconds(5f);

		dialogWindow.SetActive(false);

		yield return new WaitForSeconds(1.5f);
		dialogWindow.SetActive(true);

		switch (Localization.language) {
		case "English":
			dialogLabel.text = string.Format("Crian hired us to deliver the package, he won't pay if we get there late"); break;
		case "Russian":
			dialogLabel.text = string.Format("Крайан нанял нас доставить груз, он не заплатит если мы опоздаем"); break;
		case "Chinese":
			dialogLabel.text = string.Format("科瑞聘我们运送包裹，如果我们迟到的话，他就不会付钱的"); break;
		case "French":
			dialogLabel.text = string.Format("Crian nous a engagé pour livrer le paquet, il ne paiera pas si nous arrivons en retard");  break;
		case "German":
			dialogLabel.text = string.Format("Crian hat uns beauftragt, das Paket abzuliefern, und er wird nicht bezahlen falls wir zu spät kommen würden."); break;
		case "Spanish":
			dialogLabel.text = string.Format("Crian nos contrató para entregarle el paquete, no obtendremos nuestro pago si llegamos tarde."); break;
		}

		for (int i = 0; i < fixedDialogModels.Length; i++) {
			fixedDialogModels[i].SetActive(i == -1);
		}
		dialogWindowModel.gameObject.SetActive(true);

		if (GameManager.instance.squad.Count > 1) {
			dialogWindowModel.ActivateSkin(GameManager.instance.squad[1]);
			dialogName.text = GameManager.instance.squad[1].name;
		} else {
			dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
			dialogName.text = GameManager.instance.squad[0].name;
		}

		yield return new WaitForSeconds(5f);

		dialogWindow.SetActive(false);

		yield return new WaitForSeconds(1.5f);
		dialogWindow.SetActive(true);

		switch (Localization.language) {
		case "English":
			dialogLabel.text = string.Format("He might not pay either way, especially when he sees that the crate is opened"); break;
		case "Russian":
			dialogLabel.text = string.Format("Он может не заплатить и так, особенно если увидит что сундук открыт"); break;
		case "Chinese":
			dialogLabel.text = string.Format("他可能不会支付任何费用，特别是当他看到箱子被打开了以后"); break;
		case "French":
			dialogLabel.text = string.Format("Il pourrait ne pas payer dans tous les cas, surtout lorsqu’il verra que la caisse est ouverte");  break;
		case "German":
			dialogLabel.text = string.Format("Er wird garantiert nicht bezahlen, besonders wenn er sieht, dass die Kiste geöffnet wurde."); break;
		case "Spanish":
			dialogLabel.text = string.Format("De cualquier manera es posible que no nos pague, especialmente cuando vea que la caja está abierta."); break;
		}

		for (int i = 0; i < fixedDialogModels.Length; i++) {
			fixedDialogModels[i].SetActive(i == -1);
		}
		dialogWindowModel.gameObject.SetActive(true);

		dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad[0].name;

		yield return new WaitForSeconds(5f);

		dialogWindow.SetActive(false);

		yield return new WaitForSeconds(1.5f);
		// Makes the cursor visible so the player can pick one of the two choices.
		UnityEngine.Cursor.visible = true;

		storyChoiceDialog.SetActive(true);
		// The panel fades in first, and the two choices scale and slide in half a second later.
		storyChoiceDialog.GetComponent<TweenAlpha>().PlayForward();

		yield return new WaitForSeconds(0.5f);

		choice1.GetComponent<TweenScale>().PlayForward();
		choice1.GetComponent<TweenPosition>().PlayForward();
		choice2.GetComponent<TweenScale>().PlayForward();
		choice2.GetComponent<TweenPosition>().PlayForward();

		// The choice labels follow the same six-language switch, so an unknown language leaves
		// both labels with their earlier text.
		switch (Localization.language) {
		case "English":
			choice1Text.text = "Listen to the warning and travel to Altestra";
			choice2Text.text = "Continue your path as planned"; break;
		case "Russian":
			choice1Text.text = "Послушать предупреждение и полететь на Альтестру";
			choice2Text.text = "Продолжить свой путь по плану"; break;
		case "Chinese":
			choice1Text.text = "听取警告并前往奥特斯塔";
			choice2Text.text = "按计划继续前进"; break;
		case "French":
			choice1Text.text = "Écouter l’avertissement et voyager vers Altestra";
			choice2Text.text = "Continuer comme prévu";  break;
		case "German":
			choice1Text.text = "Höre dir die Warnung an und fliege nach Altestra.";
			choice2Text.text = "Setze deinen Weg wie geplant fort."; break;
		case "Spanish":
			choice1Text.text = "Haz caso a la advertencia y viaja a Altestra.";
			choice2Text.text = "Sigue tú camino."; break;
		}

		// Disabling this component stops its Update-style callbacks while the choice is pending. A
		// disabled MonoBehaviour's running coroutine is not stopped, and this line is the last
		// step of this one anyway.
		this.enabled = false;

	}

	/// <summary>
	/// Reply for the first choice: one line from squad[0], then a fade and ActivateGame, after 8.5
	/// s of waits (1 + 5 + 1.5 + 1).
	/// </summary>
	IEnumerator AMysteriousStormChoice1 () {
		yield return new WaitForSeconds(1f);

		dialogWindow.SetActive(true);
		switch (Localization.language) {
		case "English":
			dialogLabel.text = string.Format("Let's go to the Altestra and check what's this all about"); break;
		case "Russian":
			dialogLabel.text = string.Format("Давайте слетаем на эту Альтестру и посмотрим что к чему"); break;
		case "Chinese":
			dialogLabel.text = string.Format("让我们去奥特斯塔星球吧，看看这里面就是什么"); break;
		case "French":
			dialogLabel.text = string.Format("Dirigeons-nous vers Altestra et vérifions de quoi il en retourne");  break;
		case "German":
			dialogLabel.text = string.Format("Lass uns nach Altestra fliegen und schauen, worum es geht."); break;
		case "Spanish":
			dialogLabel.text = string.Format("Vayamos a Altestra y averigüemos de que se trata todo esto."); break;
		}

		for (int i = 0; i < fixedDialogModels.Length; i++) {
			fixedDialogModels[i].SetActive(i == -1);
		}
		dialogWindowModel.gameObject.SetActive(true);

		dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad[0].name;

		yield return new WaitForSeconds(5f);

		dialogWindow.SetActive(false);

		yield return new WaitForSeconds(1.5f);
		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1f);
		ActivateGame();

	}

	/// <summary>
	/// Reply for the second choice, spoken by squad[1] when the squad has more than one member. It
	/// has the same 8.5 s of waits as the first reply.
	/// </summary>
	IEnumerator AMysteriousStormChoice2 () {
		yield return new WaitForSeconds(1f);

		dialogWindow.SetActive(true);
		switch (Localization.language) {
		case "English":
			dialogLabel.text = string.Format("We'll continue the path as planned. No diversions."); break;
		case "Russian":
			dialogLabel.text = string.Format("Мы продолжим путь как и планировали. Никаких отклонений."); break;
		case "Chinese":
			dialogLabel.text = string.Format("我们将按计划继续前进。 不转移。"); break;
		case "French":
			dialogLabel.text = string.Format("Nous continuerons comme prévu. Aucune diversion.");  break;
		case "German":
			dialogLabel.text = string.Format("Wir werden den Weg wie geplant fortsetzen. Ohne Umwege."); break;
		case "Spanish":
			dialogLabel.text = string.Format("Seguiremos nuestro camino como lo planeamos. Sin distracciones.");  break;
		}

		for (int i = 0; i < fixedDialogModels.Length; i++) {
			fixedDialogModels[i].SetActive(i == -1);
		}
		dialogWindowModel.gameObject.SetActive(true);

		if (GameManager.instance.squad.Count > 1) {
			dialogWindowModel.ActivateSkin(GameManager.instance.squad[1]);
			dialogName.text = GameManager.instance.squad[1].name;
		} else {
			dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
			dialogName.text = GameManager.instance.squad[0].name;
		}

		yield return new WaitForSeconds(5f);

		dialogWindow.SetActive(false);
		yield return new WaitForSeconds(1.5f);
		// ActivateGame runs one second after the fade starts, while the screen is black.
		InterfaceManager.instance.blackScreen.PlayForward();
		yield return new WaitForSeconds(1f);
		ActivateGame();

	}


}
