// Scene 1, the map's interface: the panels GameManager.ActivatePanel switches, the resource
// labels and the ship's system buttons, and the options the InterfaceManager reads at load.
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
		gm.shipSystemButtons = new GameObject[7];
		gm.linksSprites = new UISprite[6];
		for (int i = 0; i < 7; i++) gm.shipSystemButtons[i] = SystemButton(i, gm.panels[2].transform);
		for (int i = 0; i < 6; i++) gm.linksSprites[i] = SceneKit.Make("link" + i, gm.panels[2].transform, typeof(UISprite)).GetComponent<UISprite>();
		// The pause menu holds the options; it is open while it rests at the origin (GameManager.Update,
		// and map clicks are refused then).
		TweenPosition pause = SceneKit.Make("PauseMenu", im.transform, typeof(TweenPosition)).GetComponent<TweenPosition>();
		pause.from = pause.transform.localPosition = new Vector3(0f, 2000f, 0f);
		pause.to = Vector3.zero;
		pause.duration = 0.3f;
		bm.pauseTween = pause;
		im.optionsSubPanels = new GameObject[3];
		for (int i = 0; i < 3; i++) im.optionsSubPanels[i] = SceneKit.Make("options" + i, pause.transform);
		// The campaign's dialogue window (a first campaign run's tutorial opens it), and the
		// tutorial's panels 0..3.
		Transform dialog = (cm.dialogWindow = SceneKit.Make("DialogWindow", cm.transform)).transform;
		cm.dialogLabel = Label("dialogLabel", dialog, "");
		cm.dialogName = Label("dialogName", dialog, "");
		cm.dialogWindowModel = CharacterModel("dialogWindowModel", dialog);
		cm.fixedDialogModels = Hidden("fixedDialogModel", 8, dialog);
		cm.dialogWindow.SetActive(false);
		im.tutorialPanels = Hidden("tutorialPanel", 4, im.transform);
		im.charVoicesToggle = SceneKit.Make("charVoicesToggle", im.transform, typeof(UIToggle));
		im.cameraModes = new string[] { "Mouse", "Mouse, Keyboard" };
	}

	/// <summary>count objects named name0, name1... that start hidden.</summary>
	static GameObject[] Hidden(string name, int count, Transform parent, params System.Type[] components)
	{
		GameObject[] all = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			all[i] = SceneKit.Make(name + i, parent, components);
			all[i].SetActive(false);
		}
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
