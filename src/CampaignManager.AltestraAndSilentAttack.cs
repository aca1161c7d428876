/*
 * Runs two story chapters as coroutines, and each chapter has two halves. The Begin/Start half
 * hides the map, plays a cutscene prefab, then swaps it for a mission prefab and starts a fixed
 * battle. The Continue half runs after that battle: it passes the battle results to AfterBattle,
 * plays a dialogue cutscene and hands control back to the map with ActivateGame. Both halves share
 * currentLoadedObject and instantiatedObject, so the mission prefab made in one half is the object
 * the other half destroys. questPartIs is 0 in the first half and 1 in the second. Every scene
 * swap sits behind a blackScreen PlayForward plus a 1-second wait, and PlayReverse then fades back
 * in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CampaignManager : MonoBehaviour {
	
	/// <summary>
	/// Timeline from the call: 1 s fade, 3.5 s of the first animation, 1 s fade, 4.7 s under light
	/// 3, 1 s fade, and 2.2 s before the first line. That is 13.4 s, then 4.5 + 1.5 + 3.5 s of
	/// dialogue, a 1 s fade and 1 s before ActivateBattle, for about 24.9 s in total.
	/// </summary>
	IEnumerator Altestra3Begin () {
		// Marks the opening half of the chapter; Altestra3Continue sets this to 1.
		questPartIs = 0;
        DeactivateGame();
		// PlayForward darkens the screen. The 1-second wait lets it finish, so the camera, node
		// and prefab swaps below happen while the screen is black.
		InterfaceManager.instance.blackScreen.PlayForward(); yield return new WaitForSeconds(1.0f);
        // The map camera and node objects are switched off so that only the cutscene is visible.
        GameCameraMovement.instance.gameObject.SetActive(false);
        GameManager.instance.nodsParent.SetActive(false);
		currentLoadedObject = Resources.Load("StoryCutscenes/3AltestraAnimStart");
        // The cutscene is placed at (1000,1000,1000), away from the origin where the mission
        // prefab is spawned later. The `as` cast gives null if the loaded asset is not a
        // GameObject.
        instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000.0f, 1000.0f, 1000.0f), Quaternion.identity) as GameObject;
		InterfaceManager.instance.blackScreen.PlayReverse();
        // Plays the Animation component's default clip; the 3.5-second wait below is how long that
        // segment stays on screen.
        instantiatedObject.GetComponent<Animation>().Play();
        AssignCharacterModels();
		yield return new WaitForSeconds(3.5f);

		InterfaceManager.instance.blackScreen.PlayForward(); yield return new WaitForSeconds(1.0f);
		
		InterfaceManager.instance.blackScreen.PlayReverse();
		// Enables only light index 3 and disables every other one. With five lights, indices 0, 1,
		// 2 and 4 go dark; if the array has three or fewer entries, all of them end up off. Skybox
		// 3 is set to match.
		for (int i = 0; i < GameManager.instance.lights.Length; i++) GameManager.instance.lights[i].SetActive(i == 3);
		RenderSettings.skybox = GameManager.instance.skyboxes[3];
		
		yield return new WaitForSeconds(4.7f);
		
		InterfaceManager.instance.blackScreen.PlayForward(); yield return new WaitForSeconds(1.0f);
		
		InterfaceManager.instance.blackScreen.PlayReverse();
		
		yield return new WaitForSeconds(2.2f);
		
		dialogWindow.SetActive(true);
		// A language that matches no case leaves dialogLabel holding whatever text it already had.
		switch(Localization.language)
		{
		case "English": 	dialogLabel.text = "I have a bad feeling about this. " +
												"This place seems completely dead"; 	break;
		case "Russian":		dialogLabel.text = "У меня плохое предчуствие. " +
												"Это место выглядит абсолютно мертвым."; 	break;
		case "Chinese":		dialogLabel.text = "我对此这里感觉不好。 " +
												"这个地方似乎是个死亡之地"; 				break;
		case "French" : 	dialogLabel.text = "J’ai un mauvais pressentiment. " +
												"Cet endroit semble complètement mort"; 	break;
		case "German" : 	dialogLabel.text = "Ich habe da ein ganz mieses Gefühl. " +
												"Dieser Ort scheint völlig tot zu sein."; 	break;
		case "Spanish" : 	dialogLabel.text = "Tengo un mal presentimiento. " +
												"Este lugar parece estar muerto por completo."; break;
		}
		// `i == -1` is never true, so this loop turns off every fixed dialog model. The speaker is
		// then shown through dialogWindowModel instead.
		for (int i = 0; i < fixedDialogModels.Length; i++) 
			fixedDialogModels[i].SetActive(i == -1);
		
		dialogWindowModel.gameObject.SetActive(true);
		// The first squad member speaks here, so squad must hold at least one entry or the indexer
		// throws.
		dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad[0].name;
		
		// The line stays up for 4.5 s, then the window is hidden for a 1.5 s gap before the next
		// line.
		yield return new WaitForSeconds(4.5f);
		dialogWindow.SetActive(false);
		
		yield return new WaitForSeconds(1.5f);
		
		dialogWindow.SetActive(true);
		switch(Localization.language)
		{
		// The window is shown again with only the text changed. The speaker portrait and name set
		// for the previous line are still in place.
		case "English": 	dialogLabel.text = "Let's go further, see what's up"; 	break;
		case "Russian":		dialogLabel.text = "Пойдем дальше, посмотрим что в у нас тут есть"; 	break;
		case "Chinese":		dialogLabel.text = "让我们继续想前走，看看那边有什么"; 	break;
		case "French" : 	dialogLabel.text = "Allons plus loin, voyons ce qu’il se trame"; 	break;
		case "German" : 	dialogLabel.text = "Lass uns weiter machen und schauen worum es geht."; 	break;
		case "Spanish" : 	dialogLabel.text = "Sigamos avanzando, a ver que encontramos."; 	break;
		}
		
		yield return new WaitForSeconds(3.5f);
		
		dialogWindow.SetActive(false);
		
		InterfaceManager.instance.blackScreen.PlayForward(); yield return new WaitForSeconds(1.0f);
		
		InterfaceManager.instance.blackScreen.PlayReverse();
		
		// The cutscene object is destroyed in the same frame that the fade-in starts, and the
		// mission prefab replaces it at once.
		Destroy(instantiatedObject);
		currentLoadedObject = null;
		currentLoadedObject = Resources.Load("StoryMissions/3AltestraMission");
		// The mission prefab goes to the origin. It is stored both as the model of battle slot 13
		// and in instantiatedObject, which is the reference Altestra3Continue destroys.
		fbm.fBattlePrefabs[13].model = instantiatedObject = Instantiate(currentLoadedObject, Vector3.zero, Quaternion.identity) as GameObject;
        // Transform.Find with a plain name searches only direct children. The mission prefab
        // therefore needs a child named "Cells"; otherwise Find returns null and reading
        // .gameObject throws.
        fbm.fBattlePrefabs[13].fixedCellsParent = fbm.fBattlePrefabs[13].model.transform.Find("Cells").gameObject;
        // The index 13 passed here must match the fBattlePrefabs slot filled just above. The
        // battle starts with an empty Result array, PsiAnomaly enemies and the KillEveryone
        // objective.
        GameManager.instance.StartBattle(13, new Result[0], EnemiesType.PsiAnomaly, MissionType.KillEveryone);
		yield return new WaitForSeconds(1f);
		// ActivateBattle runs one second after StartBattle, and the coroutine ends there.
		ActivateBattle();
		
	}
	
	/// <summary>
	/// Takes the fallen unit ids and the experience earned. Note that AfterBattle receives them in
	/// the opposite order, experience first. It then plays the narrated story and returns to the
	/// map with lights off, skybox 0 and a reset camera angle.
	/// </summary>
	public IEnumerator Altestra3Continue (List<int> deadIds, int addedExp) {
		// Sets this component enabled again before the rest of the chapter runs.
		enabled = true;
		questPartIs = 1;
		InterfaceManager.instance.blackScreen.PlayForward(); yield return new WaitForSeconds(1.0f);
		
		// Light 3 and skybox 3 are applied while the screen is black, so the fade-in shows the
		// Altestra look straight away.
		for (int i = 0; i < GameManager.instance.lights.Length; i++) GameManager.instance.lights[i].SetActive(i == 3);
        RenderSettings.skybox = GameManager.instance.skyboxes[3];
		
		// Destroys the mission prefab left in instantiatedObject by Altestra3Begin, before the
		// battle results are processed and the new cutscene is loaded.
		Destroy(instantiatedObject);
		currentLoadedObject = null;
		// Argument order is experience then ids, the reverse of this method's own parameter order.
		AfterBattle(addedExp, deadIds);
		currentLoadedObject = Resources.Load("StoryCutscenes/3AltestraAnimContinue");
        instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000.0f, 1000.0f, 1000.0f), Quaternion.identity) as GameObject;
		
		// The same light and skybox setup is applied again after AfterBattle and the cutscene
		// instantiation. This way the scene shows light 3 and skybox 3 whatever those calls
		// changed.
		for (int i = 0; i < GameManager.instance.lights.Length; i++) GameManager.instance.lights[i].SetActive(i == 3);
		RenderSettings.skybox = GameManager.instance.skyboxes[3];
		
		AssignCharacterModels();
		
		// The screen stays dark, with no PlayReverse in this method, through the 5.5 s before the
		// first line. Each line after that follows the pattern of showing for 5–6 s, then hiding
		// for 1–2 s.
		yield return new WaitForSeconds(5.5f);
		
		dialogWindow.SetActive(true);
		switch(Localization.language)
		{
		// Each narrator case sets dialogName as well as the text, because the narrator is not a
		// squad member and has no model on dialogWindowModel.
		case "English": 	dialogLabel.text = "Welcome to Altestra - a home of my people. A long time ago it was a living and prospering world."; 	dialogName.text = "Mysterious figure"; 	break;
		case "Russian":		dialogLabel.text = "Добро пожаловать на Альтестру - родину моего народа. Когда то был живой и процветающий мир."; 	dialogName.text = "Таинственная фигура"; 	break;
		case "Chinese":		dialogLabel.text = "欢迎来到奥特斯塔  - 我的人民的家园。很久以前，这里是一个生机勃勃的世界。"; 	dialogName.text = "神秘人物"; 	break;
		case "French" : 	dialogLabel.text = "Bienvenue à Altestra – une maison de mon peuple. Il y a bien longtemps c’était un monde vivant et prospère."; 	dialogName.text = "Figure mystérieuse"; 	break;
		case "German" : 	dialogLabel.text = "Willkommen in Altestra - das Zuhause meiner Leute. Vor langer Zeit war es eine lebendige und sich entwickelnde Welt."; 	dialogName.text = "Geheimnisvolle Figur"; 	break;
		case "Spanish" : 	dialogLabel.text = "Bienvenidos a Altestra – hogar de mi gente. Hace mucho tiempo, era un mundo vivo y próspero. "; 	dialogName.text = "Mysterious figure"; 	break;
		}
		// Only fixed model index 1 is shown as the narrator's portrait, and dialogWindowModel is
		// hidden. If fixedDialogModels has fewer than two entries, no portrait appears.
		for (int i = 0; i < fixedDialogModels.Length; i++) 
			fixedDialogModels[i].SetActive(i == 1);
		
		dialogWindowModel.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(6.0f);
		
		dialogWindow.SetActive(false);
		
		yield return new WaitForSeconds(1.0f);
		
		// The narrator lines that follow change only the text and name. The fixed model 1 portrait
		// set above stays active.
		dialogWindow.SetActive(true);
		switch(Localization.language)
		{
		case "English": 	dialogLabel.text = "My civilization believed, that our purpose " +
												"was to bring our knowledge and culture to other, less developed worlds."; 	dialogName.text = "Mysterious figure"; 	break;
		case "Russian":		dialogLabel.text = "Мой народ считал главным своим предназначением нести свои знания и культуру " +
												"в другие, менее продвинутые миры."; 	dialogName.text = "Таинственная фигура"; 	break;
		case "Chinese":		dialogLabel.text = "我的人们相信，我们的目的是将我们的知识和文化带到其他欠发达的世界中。"; 	dialogName.text = "神秘人物"; 	break;
		case "French" : 	dialogLabel.text = "Ma civilisation pensait que notre objectif était d’amener notre savoir et culture aux autres mondes moins développés."; 	dialogName.text = "Figure mystérieuse"; 	break;
		case "German" : 	dialogLabel.text = "Meine Zivilisation glaubte, dass es unser Ziel sei, alles gesammelte Wissen und unsere Kultur " +
												"in andere, weniger entwickelte Welten zu bringen."; 	dialogName.text = "Geheimnisvolle Figur"; 	break;
		case "Spanish" : 	dialogLabel.text = "Mi civilización creía que su propósito era llevar nuestro conocimiento y cultura a otros planetas menos desarrollados."; 	dialogName.text = "Mysterious figure"; 	break;
		}
		
		yield return new WaitForSeconds(5.5f);
		
		dialogWindow.SetActive(false);
		
		yield return new WaitForSeconds(1.0f);
		
		dialogWindow.SetActive(true);
		switch(Localization.language)
		{
		case "English": 	dialogLabel.text = "Every time we encountered new species, we gave them these containers with all our knowledge."; 	dialogName.text = "Mysterious figure"; 	break;
		case "Russian":		dialogLabel.text = "Каждый раз когда мы встречали жителей других миров мы передавали им контейнер, хранящий все знания и достижения нашего народа. "; 	dialogName.text = "Таинственная фигура"; 	break;
		case "Chinese":		dialogLabel.text = "每当我们遇到新物种时，我们将会把装有我们所有知识的容器给他们。"; 	dialogName.text = "神秘人物"; 	break;
		case "French" : 	dialogLabel.text = "Chaque fois que nous rencontrions une nouvelle espèce, nous leur donnions ces conteneurs possédant tout notre savoir."; 	dialogName.text = "Figure mystérieuse"; 	break;
		case "German" : 	dialogLabel.text = "Jedes Mal, wenn wir auf neue Arten stießen, gaben wir ihnen diese Behälter mit all unserem Wissen mit."; 	dialogName.text = "Geheimnisvolle Figur"; 	break;
		case "Spanish" : 	dialogLabel.text = "Cada vez que nos encontrábamos con nuevas especies, les entregábamos estos contenedores con todo nuestro conocimiento."; 	dialogName.text = "Mysterious figure"; 	break;
		}
		
		yield return new WaitForSeconds(5.5f);
		
		dialogWindow.SetActive(false);
		
		yield return new WaitForSeconds(1.0f);
		
		dialogWindow.SetActive(true);
		switch(Localization.language)
		{
		case "English": 	dialogLabel.text = "Сontainer, that you are transporting, " +
												"was once given to your people, to someone called Federation Chancellor"; 	dialogName.text = "Mysterious figure"; 	break;
		case "Russian":		dialogLabel.text = "Контейнер, который вы везете на своем корабле, " +
												"был когда то передан людям, так называемому Главе федерации. "; 	dialogName.text = "Таинственная фигура"; 	break;
		case "Chinese":		dialogLabel.text = "就是你现在运送的容器，我们曾经也给过你的人，一个名为联邦总理的人"; 	dialogName.text = "神秘人物"; 	break;
		case "French" : 	dialogLabel.text = "Le conteneur que vous transportez fut autrefois donné à votre peuple, à quelqu’un nommé le Chancelier de la Fédération"; 	dialogName.text = "Figure mystérieuse"; 	break;
		case "German" : 	dialogLabel.text = "Der Container, welchen du transportiert hast, wurde einmal für dein Volk stellvertretend an jemandem übergeben, welcher sich Föderaler Kanzler nannte."; 	dialogName.text = "Geheimnisvolle Figur"; 	break;
		case "Spanish" : 	dialogLabel.text = "En una ocasión, el contenedor que transportas se le entregó a uno de los tuyos, alguien llamado el Canciller de la Federación."; 	dialogName.text = "Mysterious figure"; 	break;
		}
		
		yield return new WaitForSeconds(6.0f);
		
		dialogWindow.SetActive(false);
		
		yield return new WaitForSeconds(1.0f);
		
		dialogWindow.SetActive(true);
		switch(Localization.language)
		{
		case "English": 	dialogLabel.text = "However, we couldn't even imagine, " +
												"what would happen next."; 	dialogName.text = "Mysterious figure"; 	break;
		case "Russian":		dialogLabel.text = "Однако мы не могли даже подумать, " +
												"что произойдет после этого. "; 	dialogName.text = "Таинственная фигура"; 	break;
		case "Chinese":		dialogLabel.text = "然而，我们完全没有想到接下来发生的事情。"; 	dialogName.text = "神秘人物"; 	break;
		case "French" : 	dialogLabel.text = "Cependant, nous n’aurions jamais pu imaginer ce qui allait ensuite arriver."; 	dialogName.text = "Figure mystérieuse"; 	break;
		case "German" : 	dialogLabel.text = "Wir konnten uns jedoch nicht einmal vorstellen, was nun als nächstes passieren würde."; 	dialogName.text = "Geheimnisvolle Figur"; 	break;
		case "Spanish" : 	dialogLabel.text = "Sin embargo, nunca imaginamos lo que pasaría después."; 	dialogName.text = "Mysterious figure"; 	break;
		}
		
		yield return new WaitForSeconds(5.0f);
		
		dialogWindow.SetActive(false);
		
		yield return new WaitForSeconds(2.0f);
		
		dialogWindow.SetActive(true);
		switch(Localization.language)
		{
		case "English": 	dialogLabel.text = "Your people used our knowledge, " +
												"to cause a catastrophic magnetic storm, that destroyed the whole population of this planet."; 	dialogName.text = "Mysterious figure"; 	break;
		case "Russian":		dialogLabel.text = "Ваш народ воспользовался нашими знаниями, " +
												"чтобы вызвать ужаснейшую магнитную бурю, которая уничтожила все население этого мира."; 	dialogName.text = "Таинственная фигура"; 	break;
		case "Chinese":		dialogLabel.text = "你的人利用我们的知识，造成灾难性的磁暴，摧毁了这个星球上的所有人。"; 	dialogName.text = "神秘人物"; 	break;
		case "French" : 	dialogLabel.text = "Votre peuple utilisa notre savoir pour causer une catastrophique tempête magnétique qui détruisit l’entière population de cette planète."; 	dialogName.text = "Figure mystérieuse"; 	break;
		case "German" : 	dialogLabel.text = "Dein Volk nutzte unser Wissen, um einen katastrophalen Magnetsturm auszulösen, welcher die gesamte Bevölkerung dieses Planeten zerstörte."; 	dialogName.text = "Geheimnisvolle Figur"; 	break;
		case "Spanish" : 	dialogLabel.text = "Tu gente utilizó nuestro conocimiento para crear una tormenta magnética catastrófica, la cual acabó con toda la población de este planeta."; 	dialogName.text = "Mysterious figure"; 	break;
		}
		
		yield return new WaitForSeconds(5.0f);
		
		dialogWindow.SetActive(false);
		
		yield return new WaitForSeconds(2.0f);
		
		// The speaker switches to the first squad member for this line. Unlike the narrator cases,
		// these cases set only the text, and dialogName is filled from squad[0] after the switch.
		dialogWindow.SetActive(true);
		switch(Localization.language)
		{
		case "English": 	dialogLabel.text = "I know the Federation is controlled by scumbags, but that's too much even for them."; break;
		case "Russian":		dialogLabel.text = "Я знал что во главе федерации стоят негодяи, но это слишком даже для них."; 	break;
		case "Chinese":		dialogLabel.text = "我知道联邦是由一群卑鄙的家伙控制的，但即便对他们来说，这也是超过他们可接受的范围。"; 	break;
		case "French" : 	dialogLabel.text = "Je sais que la Fédération est contrôlée par des ordures, mais c’est trop même pour eux."; 	break;
		case "German" : 	dialogLabel.text = "Ich wusste, dass die Föderation von gewissenlosen Subjekten kontrolliert wird, aber das ist selbst für diese Tatsache zu viel."; 	break;
		case "Spanish" : 	dialogLabel.text = "Sé que la federación es controlada por inútiles, pero incluso para ellos, esto fue demasiado."; 	break;
		}
		// `i == -1` matches nothing, so every fixed model is hidden again while the squad portrait
		// is shown.
		for (int i = 0; i < fixedDialogModels.Length; i++) 
			fixedDialogModels[i].SetActive(i == -1);
		
		dialogWindowModel.gameObject.SetActive(true);
		dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad[0].name;
		
		yield return new WaitForSeconds(6.0f);
		
		dialogWindow.SetActive(false);
		
		yield return new WaitForSeconds(2.0f);
		
		// The narrator takes over again, so fixed model 1 comes back and dialogWindowModel is
		// hidden.
		dialogWindow.SetActive(true);
		switch(Localization.language)
		{
		case "English": 	dialogLabel.text = "You need to destroy this container and " +
												"bring the souls of my people to rest."; 	dialogName.text = "Mysterious figure"; break;
		case "Russian":		dialogLabel.text = "Вам нужно уничтожить этот контейнер."; 	dialogName.text = "Таинственная фигура"; break;
		case "Chinese":		dialogLabel.text = "你需要摧毁这个容器，让我的人民的灵魂得到安息。"; 	dialogName.text = "神秘人物"; break;
		case "French" : 	dialogLabel.text = "Vous devez détruire ce conteneur et ainsi apporter le repos aux âmes de mon peuple."; 	dialogName.text = "Figure mystérieuse"; break;
		case "German" : 	dialogLabel.text = "Du musst diesen Container zerstören und den Seele meines Volkes damit wieder Ruhe bringen."; 	dialogName.text = "Geheimnisvolle Figur"; break;
		case "Spanish" : 	dialogLabel.text = "Debes destruir este contenedor, para que así, las almas de mi gente puedan finalmente descansar."; 	dialogName.text = "Mysterious figure"; break;
		}
		for (int i = 0; i < fixedDialogModels.Length; i++) 
			fixedDialogModels[i].SetActive(i == 1);
		
		dialogWindowModel.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(6.0f);
		
		dialogWindow.SetActive(false);
		
		yield return new WaitForSeconds(2.0f);
		
		dialogWindow.SetActive(true);
		switch(Localization.language)
		{
		case "English": 	dialogLabel.text = "To do this, fly to these coordinates, and find an obelisk. " +
												"You will understand after you see it."; 	dialogName.text = "Mysterious figure"; break;
		case "Russian":		dialogLabel.text = "Для этого летите на эти координаты, " +
												"и найдите обелиск. Вы поймете что это, когда увидите."; 	dialogName.text = "Таинственная фигура"; break;
		case "Chinese":		dialogLabel.text = "为此，请前往这些坐标，找到一块方尖碑。看完后你就会明白的。"; 	dialogName.text = "神秘人物"; break;
		case "French" : 	dialogLabel.text = "Pour faire cela, volez jusqu’à ces coordonnées et trouvez un obélisque. Vous comprendrez après l’avoir vu."; 	dialogName.text = "Figure mystérieuse"; break;
		case "German" : 	dialogLabel.text = "Fliege zu diesen Koordinaten und suche einen Obelisken. Du wirst verstehen, wenn du ihn gesehen hast."; 	dialogName.text = "Geheimnisvolle Figur"; break;
		case "Spanish" : 	dialogLabel.text = "Para lograr esto, vuela a estas coordenadas, y busca un obelisco. Entenderás en cuanto lo veas."; 	dialogName.text = "Mysterious figure"; break;
		}
		
		yield return new WaitForSeconds(6.0f);
		
		dialogWindow.SetActive(false);
		
		// The screen fades to black and stays black, because this method calls no PlayReverse
		// after it. Whatever ActivateGame does takes over the display from here.
		InterfaceManager.instance.blackScreen.PlayForward(); yield return new WaitForSeconds(1.0f);
		
		// Turns every light off and restores skybox 0 before the map is reactivated.
		for (int i = 0; i < GameManager.instance.lights.Length; i++) GameManager.instance.lights[i].SetActive(false);
        RenderSettings.skybox = GameManager.instance.skyboxes[0];

        ActivateGame();
		yield return new WaitForSeconds(0.5f);
		// The camera is set to a fixed 60° pitch and 45° yaw half a second after ActivateGame, so
		// this rotation wins over anything ActivateGame sets on the camera.
		GameCameraMovement.instance.transform.rotation = Quaternion.Euler(60.0f, 45.0f, 0.0f);
	}

    /// <summary>
    /// Plays one 30.5-second cutscene with no dialogue, then starts battle 14. From the call to
    /// ActivateBattle this takes about 1 + 30.5 + 1 + 1 = 33.5 s.
    /// </summary>
    IEnumerator ASilentAttackStart() {
		
        // Same role as in Altestra3Begin: marks the first half of the chapter.
        questPartIs = 0;
        DeactivateGame();
		InterfaceManager.instance.blackScreen.PlayForward(); yield return new WaitForSeconds(1.0f);
		
		// Here the cutscene is created before the camera and nodes are turned off. Both steps
		// happen during the same black frame, so the order does not show on screen.
		currentLoadedObject = Resources.Load("StoryCutscenes/4SilentAttackStart");
        instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000.0f, 1000.0f, 1000.0f), Quaternion.identity) as GameObject;
        AssignCharacterModels();
		
        GameCameraMovement.instance.gameObject.SetActive(false);
        GameManager.instance.nodsParent.SetActive(false);
		
		InterfaceManager.instance.blackScreen.PlayReverse();
		
		// A single wait covers the whole animation; no Animation.Play call is made, and no lights
		// or skybox are changed in this chapter.
		yield return new WaitForSeconds(30.5f);

		InterfaceManager.instance.blackScreen.PlayForward(); yield return new WaitForSeconds(1.0f);
		
		InterfaceManager.instance.blackScreen.PlayReverse();
		
		Destroy(instantiatedObject);
		currentLoadedObject = null;
		currentLoadedObject = Resources.Load("StoryMissions/4SilentAttack");
        // Battle slot 14 gets the mission prefab. instantiatedObject again keeps the reference
        // that ASilentAttackContinue destroys.
        fbm.fBattlePrefabs[14].model = instantiatedObject = Instantiate(currentLoadedObject, Vector3.zero, Quaternion.identity) as GameObject;
        // The mission prefab needs a direct child named "Cells", as with the Altestra mission.
        fbm.fBattlePrefabs[14].fixedCellsParent = fbm.fBattlePrefabs[14].model.transform.Find("Cells").gameObject;
        // The index must equal the slot filled above; the enemy type and objective are the same as
        // in Altestra3Begin.
        GameManager.instance.StartBattle(14, new Result[0], EnemiesType.PsiAnomaly, MissionType.KillEveryone);
		yield return new WaitForSeconds(1f);
		ActivateBattle();

    }

    /// <summary>
    /// Shows three squad lines after the battle: the second member, then the first, then the second
    /// again. It returns to the map without touching the lights or the camera.
    /// </summary>
    public IEnumerator ASilentAttackContinue(List<int> deadIds, int addedExp)
    {
        enabled = true;
        // Marks the post-battle half. As in the other Continue method, the component is enabled
        // first.
        questPartIs = 1;
		InterfaceManager.instance.blackScreen.PlayForward(); yield return new WaitForSeconds(1.0f);
		
		// Removes the mission prefab made by ASilentAttackStart before AfterBattle runs.
		// AfterBattle again receives experience first and ids second.
		Destroy(instantiatedObject);
		currentLoadedObject = null;
		AfterBattle(addedExp, deadIds);
		currentLoadedObject = Resources.Load("StoryCutscenes/4SilentAttackContinue");
        instantiatedObject = Instantiate(currentLoadedObject, new Vector3(1000.0f, 1000.0f, 1000.0f), Quaternion.identity) as GameObject;

        AssignCharacterModels();
		
		// There is no PlayReverse in this method, so the 3 seconds before the first line pass with
		// the screen dark.
		yield return new WaitForSeconds(3.0f);
		
		dialogWindow.SetActive(true);
		switch(Localization.language)
		{
		case "English": 	dialogLabel.text = "That was a squad of assassins. Someone hired them " +
												"to attack us and pointed out our exact location."; 	break;
		case "Russian": 	dialogLabel.text = "Это был отряд ассасинов. Кто-то нанял их и указал наше точное местоположение"; 	break;
		case "Chinese":		dialogLabel.text = "那是一群刺客。 有人雇用他们攻击我们并指出我们的确切位置。"; 	break;
		case "French": 		dialogLabel.text = "C’était un groupe d’assassins. Quelqu’un les a engagé pour nous attaquer et leur a indiqué notre position exacte."; 	break;
		case "German": 		dialogLabel.text = "Das war eine Einheit voller Attentäter. Jemand hat sie angeheuert, " +
													"um uns anzugreifen und unseren genauen Standort auszukundschaften."; 	break;
		case "Spanish": 	dialogLabel.text = "Eso fue un escuadrón de asesinos. Alguien los contrató para atacarnos y delató nuestra ubicación exacta."; 	break;
		}
		for (int i = 0; i < fixedDialogModels.Length; i++) 
			fixedDialogModels[i].SetActive(i == -1);
		
		dialogWindowModel.gameObject.SetActive(true);
		// Falls back to the first member when the squad has only one unit. With Count 1, squad[0]
		// speaks; with Count 3, squad[1] speaks. An empty squad would throw in either branch.
		if(GameManager.instance.squad.Count > 1)
		{
			dialogWindowModel.ActivateSkin(GameManager.instance.squad[1]);
			dialogName.text = GameManager.instance.squad[1].name;
		}
		else
		{
			dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
			dialogName.text = GameManager.instance.squad[0].name;
		}
		
		yield return new WaitForSeconds(6.5f);
		
		dialogWindow.SetActive(false);
		
		yield return new WaitForSeconds(1.5f);
		
		dialogWindow.SetActive(true);
		
		switch(Localization.language)
		{
		case "English": 	dialogLabel.text = "They've damaged our combulator module, " +
												"without it we can't get to Crian. "; 	break;
		case "Russian": 	dialogLabel.text = "Они повредили наш  комбуляторный модуль, " +
												"без него мы не сможем добраться до крайана"; 	break;
		case "Chinese":		dialogLabel.text = "他们损坏了我们的复合器模块，没有它我们无法到达科瑞那里。 "; 	break;
		case "French": 		dialogLabel.text = "Ils ont endommagé notre module combulateur, sans lui nous ne pouvons atteindre Crian."; 	break;
		case "German": 		dialogLabel.text = "Sie haben unser Combulator-Modul beschädigt, ohne welches wir nicht zu Crian gelangen können."; 	break;
		case "Spanish": 	dialogLabel.text = "Dañaron nuestro módulo comunicador, sin él, no podremos llegar donde Crian."; 	break;
		}
		// Every fixed model is turned off again, and the first squad member speaks this line
		// whatever the squad size.
		for (int i = 0; i < fixedDialogModels.Length; i++) 
			fixedDialogModels[i].SetActive(i == -1);
		
		dialogWindowModel.gameObject.SetActive(true);
		dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
		dialogName.text = GameManager.instance.squad[0].name;
		
		yield return new WaitForSeconds(6.5f);
		
		dialogWindow.SetActive(false);
		
		yield return new WaitForSeconds(1.5f);
		
		dialogWindow.SetActive(true);
		switch(Localization.language)
		{
		case "English": 	dialogLabel.text = "We can fly to ship flea market nearby and find something cheap there."; 	break;
		case "Russian": 	dialogLabel.text = "Можно свернуть на корабельную барахолку неподалеку и поискать запчасть там."; 	break;
		case "Chinese":		dialogLabel.text = "我们可以飞到附近的飞船跳蚤市场，在那里找一些便宜的零件。"; 	break;
		case "French": 		dialogLabel.text = "Nous pouvons voler jusqu’au marché aux puces à proximité et y trouver quelque chose de pas cher."; 	break;
		case "German": 		dialogLabel.text = "Wir können zu einem Schiffsmarkt in der Nähe fliegen, um dort Ersatzteile zu finden."; 	break;
		case "Spanish": 	dialogLabel.text = "Podemos volar al mercado de baratijas más cercano y encontrar algo barato ahí."; 	break;
		}
		for (int i = 0; i < fixedDialogModels.Length; i++) 
			fixedDialogModels[i].SetActive(i == -1);
		
		dialogWindowModel.gameObject.SetActive(true);
		
		// Same fallback as for the first line: the second member speaks if there is one, otherwise
		// the first.
		if(GameManager.instance.squad.Count > 1)
		{
			dialogWindowModel.ActivateSkin(GameManager.instance.squad[1]);
			dialogName.text = GameManager.instance.squad[1].name;
		}
		else
		{
			dialogWindowModel.ActivateSkin(GameManager.instance.squad[0]);
			dialogName.text = GameManager.instance.squad[0].name;
		}
		
		yield return new WaitForSeconds(6.5f);
		
		dialogWindow.SetActive(false);
		
		yield return new WaitForSeconds(1.5f);
		
		dialogWindow.SetActive(false);
		
		// The final fade to black is left in place; ActivateGame runs right after the 1-second
		// wait, with no lights, skybox or camera reset in this chapter.
		InterfaceManager.instance.blackScreen.PlayForward(); yield return new WaitForSeconds(1.0f);
		
		ActivateGame();
		
    }
	
}
