// Builds scene 3, the battle test (see SceneList): the game scene duplicated (its managers and
// battle parts, which the battle code reaches by instance) with the BattleTestingSCript object,
// which at once starts a battle on fixed map 0, a random squad against the chosen enemy kind; and
// the trailer helpers: a set whose objects switch on, a camera flying along a path, a wheel.
using UnityEngine;

public static class BattleTestScene
{
	public static void Build()
	{
		GameScene.Build();
		GameManager gm = Object.FindObjectOfType<GameManager>();
		FixedBattleManager bm = Object.FindObjectOfType<FixedBattleManager>();
		BattleTestingSCript test = SceneKit.Make("BattleTest", null, typeof(BattleTestingSCript)).GetComponent<BattleTestingSCript>();
		test.bm = bm;
		test.gameGui = gm.mainInterfacePanel;
		test.battleGui = gm.battleInterfacePanel;
		test.enemiesType = EnemiesType.Robots;
		test.difficulty = 1f;
		// Map 0 (the survival map's layout) lies in the scene, its two enemies of the chosen kind.
		GameObject map = (GameObject)Object.Instantiate(Resources.Load("SurvivalMap"));
		map.SetActive(false);
		GameObject enemy = bm.enemiesDatabase[(int)test.enemiesType].prefab;
		bm.fBattlePrefabs[0].model = map;
		bm.fBattlePrefabs[0].fixedCellsParent = map.transform.Find("Cells").gameObject;
		bm.fBattlePrefabs[0].enemiesPrefabs = new[] { enemy, enemy };
		Trailer();
	}

	/// <summary>
	/// Away from the map: the set (three objects switched off until it starts), the camera with
	/// its path of three points, flown at 10 units a second, and the wheel, its motion shown on
	/// the blur renderer's material.
	/// </summary>
	static void Trailer()
	{
		Transform root = SceneKit.Make("Trailer", null).transform;
		root.position = new Vector3(100f, 0f, 0f);
		TrailerBattles set = SceneKit.Fill(SceneKit.Make("TrailerSet", root, typeof(TrailerBattles)).GetComponent<TrailerBattles>(), 3);
		foreach (GameObject o in set.actObjects) o.SetActive(false);
		set.tr.enabled = false;
		CameraMovementTrailer flight = SceneKit.Make("TrailerCamera", root, typeof(Camera), typeof(CameraMovementTrailer)).GetComponent<CameraMovementTrailer>();
		flight.path = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			flight.path[i] = SceneKit.Make("point" + i, root).transform;
			flight.path[i].localPosition = new Vector3(10f * i, 10f, 10f * (i % 2));
		}
		flight.speed = 10f;
		flight.easeType = iTween.EaseType.linear;
		ExampleWheelController wheel = SceneKit.Make("Wheel", root, typeof(Rigidbody), typeof(ExampleWheelController)).GetComponent<ExampleWheelController>();
		wheel.acceleration = 200f;
		wheel.motionVectorRenderer = SceneKit.Make("blur", wheel.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
	}
}
