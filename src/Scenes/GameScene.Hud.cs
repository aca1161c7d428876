// Scene 1, the map's interface: the panels GameManager.ActivatePanel switches, the resource
// labels and the ship's system buttons, the event windows, the distress beacon, the defeat
// window, and the pause menu with the options the InterfaceManager reads at load.
using UnityEngine;

public static partial class GameScene
{
	static void Hud()
	{
		// Hidden during battles, with everything on it.
		Transform hud = (gm.mainInterfacePanel = SceneKit.Make("mainInterfacePanel", gm.transform)).transform;
		// A new run's ship: full hull, energy at the base maximum of 40; the labels show the values.
		gm.currentMoney = 100;
		gm.currentFuel = 40;
		gm.currentEnergy = 40;
		gm.shipHealth = gm.shipMaxHealth = 100;
		gm.creditsLabel = Label("creditsLabel", hud, gm.currentMoney.ToString());
		gm.fuelLabel = Label("fuelLabel", hud, gm.currentFuel.ToString());
		gm.energyLabel = Label("energyLabel", hud, gm.currentEnergy + "/40");
		// Panels 0 (map) to 9; ActivatePanel shows one of them.
		gm.panels = new GameObject[10];
		for (int i = 0; i < 10; i++) gm.panels[i] = SceneKit.Make("panel" + i, hud);
		// Seven system places (constructedPlacesAvailability lists buttons 0..6), joined by six links.
		// They stay active on the map: RefreshShipSystems, run by any hull or energy change, finds
		// the activation marks with GetComponentInChildren, which skips inactive objects.
		Transform systems = SceneKit.Make("ShipSystems", hud).transform;
		gm.shipSystemButtons = new GameObject[7];
		gm.linksSprites = new UISprite[6];
		for (int i = 0; i < 7; i++) gm.shipSystemButtons[i] = SystemButton(i, systems);
		for (int i = 0; i < 6; i++) gm.linksSprites[i] = SceneKit.Make("link" + i, systems, typeof(UISprite)).GetComponent<UISprite>();
		EventWindows(hud);
		// The distress beacon's button, shown while the ship is stranded (CheckForShipStatus).
		gm.waitButton = Label("WaitButton", hud, "Wait for help").gameObject;
		gm.waitButton.SetActive(false);
		// The defeat window, for a destroyed ship and for a lost battle, with the run's record.
		Transform defeat = (gm.shipDestroyed = Window("ShipDestroyed", im.transform)).transform;
		im.defeatCause = Label("defeatCause", defeat, "");
		im.enKilledLabel = Label("enKilledLabel", defeat, "");
		im.soldLostLabel = Label("soldLostLabel", defeat, "");
		im.evCompletedLabel = Label("evCompletedLabel", defeat, "");
		im.bWonLabel = Label("bWonLabel", defeat, "");
		im.gloryLabel = Label("gloryLabel", defeat, "");
		// The run's victory window (GameVictory) slides in the same way, slower, with its sound.
		gm.gameVictoryWindow = Window("GameVictoryWindow", gm.transform);
		gm.gameVictoryWindow.duration = 1f;
		gm.gameVictoryWindow.gameObject.AddComponent<AudioSource>();
		// The pause menu holds the options; it is open while it rests at the origin (GameManager.Update,
		// and map clicks are refused then).
		TweenPosition pause = Window("PauseMenu", im.transform);
		bm.pauseTween = pause;
		Options(pause.transform);
		// The campaign's dialogue window (a first campaign run's tutorial opens it), and the
		// tutorial's panels 0..3.
		Transform dialog = (cm.dialogWindow = SceneKit.Make("DialogWindow", cm.transform)).transform;
		cm.dialogLabel = Label("dialogLabel", dialog, "");
		cm.dialogName = Label("dialogName", dialog, "");
		cm.dialogWindowModel = CharacterModel("dialogWindowModel", dialog);
		// Portraits of the story's speakers who are not in the squad: 0..8 (8 the vengeance pilot).
		cm.fixedDialogModels = Hidden("fixedDialogModel", 9, dialog);
		cm.dialogWindow.SetActive(false);
		im.tutorialPanels = Hidden("tutorialPanel", 4, im.transform);
	}

	/// <summary>
	/// The event window (the node's text and its choices) and the outcome window (the chosen
	/// choice's text and results, then the follow-up choices). Choice buttons are named by their
	/// index, which Action and SecondaryAction read; each choice shows its energy price and the
	/// system it needs.
	/// </summary>
	static void EventWindows(Transform hud)
	{
		const int choices = 4;
		Transform events = (gm.eventWindow = Window("EventWindow", hud)).transform;
		Transform outcome = (gm.actionEventWindow = Window("ActionWindow", hud)).transform;
		gm.mainTextLabel = Label("text", events, "");
		gm.mainActionText = Label("text", outcome, "");
		gm.actionsButtons = new GameObject[choices];
		gm.actActionButtons = new GameObject[choices];
		gm.minusEnergyGos = new GameObject[choices];
		gm.actionsLabels = new UILabel[choices];
		gm.actActionLabels = new UILabel[choices];
		gm.minusEnergyLabels = new UILabel[choices];
		gm.typeIcons = new UISprite[choices];
		for (int i = 0; i < choices; i++)
		{
			Transform b = (gm.actionsButtons[i] = SceneKit.Make(i.ToString(), events, typeof(BoxCollider))).transform;
			gm.actionsLabels[i] = Label("label", b, "");
			gm.minusEnergyGos[i] = SceneKit.Make("price", b);
			gm.minusEnergyLabels[i] = Label("label", gm.minusEnergyGos[i].transform, "");
			gm.typeIcons[i] = SceneKit.Make("system", b, typeof(UISprite)).GetComponent<UISprite>();
			gm.actActionButtons[i] = SceneKit.Make(i.ToString(), outcome, typeof(BoxCollider));
			gm.actActionLabels[i] = Label("label", gm.actActionButtons[i].transform, "");
		}
	}

	/// <summary>
	/// The options' pages (OpenOptionsSubPanel shows one, CloseOptions goes back to the first):
	/// 0 game, 1 graphics, 2 sound and camera.
	/// </summary>
	static void Options(Transform pause)
	{
		im.optionsSubPanels = new GameObject[3];
		for (int i = 0; i < 3; i++) im.optionsSubPanels[i] = SceneKit.Make("options" + i, pause);
		Transform game = im.optionsSubPanels[0].transform, graphics = im.optionsSubPanels[1].transform, sound = im.optionsSubPanels[2].transform;
		im.speedSlider = SceneKit.Make("speedSlider", game, typeof(UISlider)).GetComponent<UISlider>();
		im.speedLabel = Label("speedLabel", game, "");
		im.skipToggle = SceneKit.Make("skipToggle", game, typeof(UIToggle)).GetComponent<UIToggle>();
		im.charVoicesToggle = SceneKit.Make("charVoicesToggle", game, typeof(UIToggle));
		im.resolutionLabel = Label("resolutionLabel", graphics, "");
		im.currentQualityLabel = Label("currentQualityLabel", graphics, "");
		im.ppLabel = Label("ppLabel", graphics, "");
		im.fscToggle = SceneKit.Make("fscToggle", graphics, typeof(UIToggle)).GetComponent<UIToggle>();
		im.musicSlider = SceneKit.Make("musicSlider", sound, typeof(UISlider)).GetComponent<UISlider>();
		im.soundSlider = SceneKit.Make("soundSlider", sound, typeof(UISlider)).GetComponent<UISlider>();
		im.camSpeedSlider = SceneKit.Make("camSpeedSlider", sound, typeof(UISlider)).GetComponent<UISlider>();
		im.cameraModeLabel = Label("cameraModeLabel", sound, "");
		im.freeTiggle = SceneKit.Make("freeTiggle", sound, typeof(UIToggle)).GetComponent<UIToggle>();
		im.cameraModes = new string[] { "Mouse", "Mouse, Keyboard" };
		SceneKit.OnChange(im, "OnSpeedSlider", im.speedSlider);
		SceneKit.OnChange(im, "OnSkipCutscenes", im.skipToggle);
		SceneKit.OnChange(im, "OnChangeCharVoices", im.charVoicesToggle.GetComponent<UIToggle>());
		SceneKit.OnChange(im, "OnFullScreen", im.fscToggle);
		SceneKit.OnChange(im, "OnMusicVolume", im.musicSlider);
		SceneKit.OnChange(im, "OnSoundVolume", im.soundSlider);
		SceneKit.OnChange(im, "OnCamSpeed", im.camSpeedSlider);
		SceneKit.OnChange(im, "OnFreeCamera", im.freeTiggle);
		im.optionsSubPanels[1].SetActive(false);
		im.optionsSubPanels[2].SetActive(false);
	}

	/// <summary>A window that slides in from off the screen to its place at the origin.</summary>
	static TweenPosition Window(string name, Transform parent)
	{
		TweenPosition t = SceneKit.Make(name, parent, typeof(TweenPosition)).GetComponent<TweenPosition>();
		t.from = t.transform.localPosition = new Vector3(0f, 2000f, 0f);
		t.to = Vector3.zero;
		t.duration = 0.3f;
		return t;
	}

	/// <summary>count objects named name0, name1... that start hidden.</summary>
	static GameObject[] Hidden(string name, int count, Transform parent, params System.Type[] components)
	{
		GameObject[] all = Objects(name, count, parent, components);
		foreach (GameObject go in all) go.SetActive(false);
		return all;
	}

	static UILabel Label(string name, Transform parent, string text)
	{
		UILabel label = SceneKit.Make(name, parent, typeof(UILabel)).GetComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// A system place: RefreshShipSystems reads its children by index: 0 background, 1 progress
	/// label, 2 icon, 3 progress fill, 5 activation toggle (its child 1 the indicator), 6 built
	/// marker, 7 and 8 the addon buttons (tooltip, child 1 the icon).
	/// </summary>
	static GameObject SystemButton(int n, Transform parent)
	{
		GameObject b = SceneKit.Make(n.ToString(), parent, typeof(BoxCollider), typeof(Tooltip));
		string[] names = { "background", "progress", "icon", "fill", "frame", "activate", "built", "addon1", "addon2" };
		for (int i = 0; i < names.Length; i++)
		{
			GameObject child = SceneKit.Make(names[i], b.transform, i == 1 ? typeof(UILabel) : typeof(UISprite));
			if (i == 5 || i >= 7)
			{
				SceneKit.Make("frame", child.transform, typeof(UISprite));
				SceneKit.Make("icon", child.transform, typeof(UISprite));
			}
			if (i >= 7) SceneKit.Fill(child.AddComponent<Tooltip>(), 1);
		}
		SceneKit.Fill(b.GetComponent<Tooltip>(), 1);
		return b;
	}
}
