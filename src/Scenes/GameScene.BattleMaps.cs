// Scene 1, battle maps: the DunGen flow of the generated maps (room tiles carrying RoomCellsInfo,
// joined at their doorways), the survival map (resource "SurvivalMap") and the story missions'
// fixed maps (resources "StoryMissions/..."), each with its grid of cells under "Cells".
using DunGen;
using DunGen.Graph;
using UnityEngine;

public static partial class GameScene
{
	static GeneratedBattleManager gen;

	/// <summary>
	/// One flow serves every generated map type and mission (GeneratedBattleManager picks flows by
	/// index: flowsList 0..23, objectives 0..15, the others 0..6): an open yard where the squad
	/// lands around the origin, a field where the enemies wait (EnemySpawn) behind two low covers,
	/// one of them destructible, and a walled storage room with the event and objective spawn
	/// points.
	/// </summary>
	static void Dungeons()
	{
		DungeonFlow flow = new DungeonFlow { name = "Outpost" };
		flow.Tiles.Add(Yard());
		flow.Tiles.Add(Field());
		flow.Tiles.Add(Storage());
		gen.flowsList = Flows(flow, 24);
		gen.flowsObjectives = Flows(flow, 16);
		gen.flowsDefense = Flows(flow, 4);
		gen.flowsKillBoss = Flows(flow, 7);
		gen.flowsDestroyObjective = Flows(flow, 7);
		gen.generator = new DungeonGenerator { Root = new GameObject("Root") };
		gen.borderEffect = SceneKit.Make("Border", gen.transform, typeof(LineRenderer)).GetComponent<LineRenderer>();
		SceneKit.Make("area", gen.borderEffect.transform).SetActive(false);
		// Ground under the open map types (1, 2, 4, 7, 9).
		gen.terrains = Hidden("terrain", 5, gen.transform);
	}

	static DungeonFlow[] Flows(DungeonFlow flow, int count)
	{
		DungeonFlow[] all = new DungeonFlow[count];
		for (int i = 0; i < count; i++) all[i] = flow;
		return all;
	}

	/// <summary>
	/// A room tile of 12 by 12 units (6 by 6 cells), centred on its origin, with doorways at the
	/// middle of the given sides (+x, -x).
	/// </summary>
	static Transform Tile(string name, bool walls, bool east, bool west)
	{
		GameObject t = SceneKit.Prefab(name, typeof(Tile), typeof(RoomCellsInfo));
		t.GetComponent<Tile>().Placement.Bounds = new Bounds(Vector3.zero, new Vector3(12f, 4f, 12f));
		t.GetComponent<RoomCellsInfo>().haveWalls = walls;
		if (east) SceneKit.Make("doorEast", t.transform, typeof(Doorway)).transform.localPosition = new Vector3(6f, 0f, 0f);
		if (west) SceneKit.Make("doorWest", t.transform, typeof(Doorway)).transform.localPosition = new Vector3(-6f, 0f, 0f);
		return t.transform;
	}

	/// <summary>A child of a tile at a cell centre, tagged as RoomCellsInfo or the spawns read it.</summary>
	static GameObject Mark(Transform tile, string name, string tag, float x, float z, params System.Type[] components)
	{
		GameObject m = SceneKit.Make(name, tile, components);
		m.tag = tag;
		m.transform.localPosition = new Vector3(x, 0f, z);
		return m;
	}

	/// <summary>
	/// The landing yard (no walls): a low cover left of the first soldier's spot (-1, 1), a high
	/// one left of the third's (-1, -1), a credit crate at (-3, -3) and two weapon caches at (3, -3)
	/// and (5, -3).
	/// </summary>
	static GameObject Yard()
	{
		Transform t = Tile("Yard", false, true, false);
		Mark(t, "lowCover", "Obstacle", -3f, 1f);
		Mark(t, "highCover", "ObstacleBig", -3f, -1f);
		GameObject crate = Mark(t, "crate", "Untagged", -3f, -3f, typeof(MoneyCrate), typeof(Animation), typeof(AudioSource));
		MoneyCrate mc = crate.GetComponent<MoneyCrate>();
		mc.objectName = mc.nameRus = mc.nameCN = mc.objectNameFr = mc.objectNameGer = "Supply crate";
		mc.icon = "crate";
		SceneKit.Fill(mc, 1);
		// Two one-shot weapons (a rocket or a minigun burst) to pick up.
		for (int i = 0; i < 2; i++)
		{
			OneTimeWeapon w = Mark(t, "weapon" + i, "Untagged", 3f + 2f * i, -3f, typeof(OneTimeWeapon)).GetComponent<OneTimeWeapon>();
			w.objectName = w.nameRus = w.nameCN = w.objectNameFr = w.objectNameGer = "Weapon cache";
			w.icon = "rocket";
			SceneKit.Fill(w, 1);
		}
		return t.gameObject;
	}

	/// <summary>
	/// The field the enemies hold (no walls): the spawn point at (1, 1) and two low covers at
	/// (-1, 1) and (-1, -1), the lower one destructible. Seen from the squad, the cells east of
	/// the covers are the only covered ones, so the first two enemies take them.
	/// </summary>
	static GameObject Field()
	{
		Transform t = Tile("Field", false, true, true);
		Mark(t, "enemySpawn", "EnemySpawn", 1f, 1f);
		Mark(t, "cover", "Obstacle", -1f, 1f);
		GameObject barricade = Mark(t, "barricade", "Obstacle", -1f, -1f, typeof(DestructibleCover));
		SceneKit.Fill(barricade.GetComponent<DestructibleCover>(), 1, "deltas", 0);
		return t.gameObject;
	}

	/// <summary>The walled storage room at the end, with the event and objective spawn points.</summary>
	static GameObject Storage()
	{
		Transform t = Tile("Storage", true, false, true);
		Mark(t, "eventSpawn", "EventSpawn", 1f, 1f);
		Mark(t, "objectiveSpawn", "ObjectiveSpawn", 3f, -3f);
		return t.gameObject;
	}

	/// <summary>
	/// The fixed maps: slot 0 the survival map (Resources "SurvivalMap", which GameManager clones
	/// into slot 0), slot 11 the free run's last battle (its map stays in the scene), slots 12..31
	/// the story battles, whose maps the campaign loads from "StoryMissions/..." into the slot it
	/// starts.
	/// Every map is 18 by 8 cells from the origin, with the squad's six places on the left, an
	/// enemy at (14, 4) and one at (32, 8), 15 cells out: beyond an enemy's range of fire (14) but
	/// in sight of the third place (30 units). Story slots 12..15 and 19 fight psionic anomalies,
	/// the others bandits, survival and the last battle the federation. In slot 25 (Settling a
	/// score, a KillBoss battle) the far enemy is the Bandit leader. The survival map starts 2
	/// units left of the origin: its waves score cover from the fixed cell at (-1, 1).
	/// </summary>
	static void FixedMaps()
	{
		GameObject story = FixedMap("StoryMap", false);
		string[] missions = { "1MysteriousStorm", "3AltestraMission", "4SilentAttack", "5ObeliskMission", "6TooMuchTroubleMission",
			"7RevengeOfTheDeadBattle", "8AnUnexpectedAttackMission", "9RedemptionBattle", "10AWarmWelcomeBattle", "11HidingInGarbageBattle",
			"12MissionCompletedBattle", "13ADealBattle", "15SettingAScoreBattle", "17RaidMission", "18DiscordBattle", "21ConsequencesBattle" };
		foreach (string m in missions) Engine.RegisterResource("StoryMissions/" + m, story);
		Engine.RegisterResource("SurvivalMap", FixedMap("SurvivalMap", true));
		bm.fBattlePrefabs = new FixedBattleManager.FixedBattlePrefab[32];
		for (int i = 0; i < bm.fBattlePrefabs.Length; i++)
		{
			EnemiesType enemies = i == 0 || i == 11 ? EnemiesType.Police : (i >= 12 && i <= 15) || i == 19 ? EnemiesType.PsiAnomaly : EnemiesType.Bandits;
			bm.fBattlePrefabs[i] = new FixedBattleManager.FixedBattlePrefab
			{
				name = i == 0 ? "Survival" : "Story" + i, width = 18, length = 8, fixedStartPosition = i == 0 ? SurvivalStart : Vector3.zero,
				playerStartPositions = new[] { new Vector3(2f, 0f, 4f), new Vector3(2f, 0f, 6f), new Vector3(2f, 0f, 8f), new Vector3(4f, 0f, 4f), new Vector3(4f, 0f, 6f), new Vector3(4f, 0f, 8f) },
				enemyPacksPoints = new[] { new Vector3(14f, 0f, 4f), new Vector3(32f, 0f, 8f) },
				enemiesPrefabs = new[] { enemyPrefabs[(int)enemies], i == 25 ? gen.bossesForRandom[0] : enemyPrefabs[(int)enemies] },
			};
		}
		GameObject last = Object.Instantiate(story);
		last.SetActive(false);
		bm.fBattlePrefabs[11].model = last;
		bm.fBattlePrefabs[11].fixedCellsParent = last.transform.Find("Cells").gameObject;
	}

	/// <summary>Where the survival map's first cell lies.</summary>
	static readonly Vector3 SurvivalStart = new Vector3(-2f, 0f, 0f);

	/// <summary>
	/// A fixed map's model: under "Cells", one cell object per cell (named "x,z" by grid place),
	/// each carrying its cell: a wall (high cover) at world x 12 for z 5..7, a low cover west of the
	/// first enemy place, at (12, 4). The survival map's low cover is destructible, and its waves
	/// come in at the EnemySpawn point in the far corner (their 6 by 6 window holds 4 by 4 cells
	/// there); its cells start a column further west (SurvivalStart), so that it holds the cell
	/// (-1, 1) the waves' spawning measures cover from.
	/// </summary>
	static GameObject FixedMap(string name, bool survival)
	{
		GameObject map = SceneKit.Prefab(name);
		Transform cells = SceneKit.Make("Cells", map.transform).transform;
		float x0 = survival ? SurvivalStart.x : 0f;
		for (int x = 0; x < 18; x++)
			for (int z = 0; z < 8; z++)
			{
				bool wall = x0 + 2f * x == 12f && z >= 5;
				bool low = x0 + 2f * x == 12f && z == 2;
				GameObject c = Object.Instantiate(wall || low ? bm.unwalkablePrefab : bm.walkablePrefab, cells);
				c.name = x + "," + z;
				c.transform.localPosition = new Vector3(x0 + 2f * x, 0f, 2f * z);
				c.GetComponent<CellGo>().cell = new Cell { content = wall || low ? CellContent.Unwalkable : CellContent.Walkable, cover = wall ? Cover.Big : low ? Cover.Small : Cover.None };
			}
		if (survival)
		{
			// The survival map is cloned as its battle starts, so its cover finds the grid.
			GameObject barricade = Mark(map.transform, "barricade", "Untagged", 12f, 4f, typeof(DestructibleCover));
			SceneKit.Fill(barricade.GetComponent<DestructibleCover>(), 1, "deltas", 0);
			Mark(map.transform, "enemySpawn", "EnemySpawn", 32f, 14f);
		}
		return map;
	}
}
