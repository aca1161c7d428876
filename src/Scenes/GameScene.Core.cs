// Scene 1: the managers the scripts reach by instance, "Code" (GameManager, found by name by
// GameStartData) and the main camera (tag MainCamera).
using FoW;
using UnityEngine;

public static partial class GameScene
{
	static GameManager gm;
	static InterfaceManager im;
	static CampaignManager cm;
	static FixedBattleManager bm;
	static GameCameraMovement cam;
	static MonoBehaviour[] managers;

	static void Core()
	{
		// The camera comes first, so its Start reads the stored camera mode before InterfaceManager.Start shows it.
		GameObject camera = SceneKit.MainCamera(typeof(AudioSource), typeof(GameCameraMovement));
		// The map view AfterBattle sets (pitch 60, yaw 45), at its top height 40: every node in a jump's
		// reach of the centred ship is on screen, above the bottom strip NodeButton ignores.
		camera.transform.position = new Vector3(0f, 40f, 0f);
		camera.transform.rotation = Quaternion.Euler(60f, 45f, 0f);
		cam = camera.GetComponent<GameCameraMovement>();
		// The player pans and zooms the map (the tutorial holds the camera, then gives these back).
		cam.moving = cam.zoom = true;
		// The map's X bounds, as GenerateMap sets them (a loaded run sets only the Y bounds).
		cam.minX = -120f;
		cam.maxX = 120f;
		// The map's zoom bounds, as AfterBattle sets them: the wheel takes the camera from its top height down to 12.
		cam.minHeight = 12f;
		cam.maxHeight = 40f;
		gm = Manager<GameManager>("Code");
		SceneKit.sharedTooltip = SceneKit.TooltipWindow(gm.transform);
		im = Manager<InterfaceManager>();
		cm = Manager<CampaignManager>();
		// One battle manager serves as BattleManager.instance and as the fixed-map battles.
		bm = Manager<FixedBattleManager>("BattleManager");
		CyborgCreatorManager cyborg = Manager<CyborgCreatorManager>();
		MusicPlayer music = Manager<MusicPlayer>();
		music.gameObject.AddComponent<AudioSource>();
		managers = new MonoBehaviour[] { gm, im, cm, bm, cam, cyborg, music, Manager<ConquestManager>(), Manager<ResearchManager>(),
			Manager<ImplantCraftManager>(), Manager<WeaponsModManager>(), Manager<TraitsControlManager>(),
			Manager<GeneratedBattleManager>(), Manager<ModImplementationManager>(), Manager<Pathfinding>() };
		gm.cameraScript = bm.cameraScript = cam;
		bm.gameCamera = camera.GetComponent<Camera>();
		gm.fixedBattle = cm.fbm = bm;
		bm.fowScript = Manager<FogOfWar>();
		gm.modelPreview = CharacterModel("modelPreview", gm.transform);
		gm.squadPortraitsMan = new CharacterModelRandomization[6];
		gm.reservePortraitsMan = new CharacterModelRandomization[3];
		for (int i = 0; i < 6; i++) gm.squadPortraitsMan[i] = CharacterModel("squadPortrait" + i, gm.transform);
		for (int i = 0; i < 3; i++) gm.reservePortraitsMan[i] = CharacterModel("reservePortrait" + i, gm.transform);
		im.portrait = CharacterModel("portrait", im.transform);
		cyborg.modelPreview = CharacterModel("modelPreview", cyborg.transform);
	}

	static T Manager<T>(string name = null) where T : Component
	{
		return SceneKit.Make(name ?? typeof(T).Name, null, typeof(T)).GetComponent<T>();
	}

	/// <summary>
	/// A soldier's model: ActivateSkin indexes heads by headVariation (0..6), skinsMaterials by
	/// skinColor (0..5) and wraps the other looks; the looks' renderers take the skin.
	/// </summary>
	static CharacterModelRandomization CharacterModel(string name, Transform parent)
	{
		return SceneKit.SoldierModel(name, parent, "heads", 7, "clothes", 5, "womanHeads", 7, "womanClothes", 5, "alienHeads", 7, "alienClothes", 5,
			"skinsMaterials", 6, "headWear", 4, "helmetsGos", 4, "armorsGos", 6, "weaponsGos", 24);
	}

	static void Finish()
	{
		// Camera post profiles: 0 simple, 1 complex.
		SceneKit.Fill(cam, 2);
		// Arrays the code indexes past 9, by field name.
		foreach (MonoBehaviour m in managers)
			SceneKit.Fill(m, 10, "interfaceSounds", 18, "statsLabel", 11, "missionPreviews", 22, "interfaceEffects", 25, "flowsList", 24, "flowsObjectives", 16);
		// Any error log opens the error window (GameManager.HandleLog).
		gm.errorWindow.SetActive(false);
		// Windows come and go by their tweens: none plays at load.
		foreach (UITweener t in Object.FindObjectsOfType<UITweener>()) t.enabled = false;
	}
}
