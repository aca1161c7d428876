// Scene 1, battle objects: the mission objectives (cases to collect, survivors to save, the
// generator and the cannon to destroy), what the battle events bring (neutralEventObjects 0..7:
// turrets, beasts, mines, militia, the artifact, the poisonous cloud, the flare and the burning)
// and the depot, the generated map of type 3 (for each mission) whose yard holds one of each
// pickup and switch, with a barrel in its field and a mine in its storage.
using DunGen.Graph;
using UnityEngine;

public static partial class GameScene
{
	static void BattleObjects()
	{
		gen.crateObjectivePrefab = Pickup<ObjectiveObject>(null, "Supply case", "crate", 0f, 0f).gameObject;
		gen.survivorObjectivePrefab = Pickup<ObjectiveObject>(null, "Survivor", "survivor", 0f, 0f).gameObject;
		gen.generatorObjectivePrefab = Destroyable("Generator");
		gen.cannonObjectivePrefab = Destroyable("Cannon");
		bm.neutralEventObjects = new[] { Turret("Defense turret", false), SceneKit.Prefab("SolarFlare"), Creature("Wild beast", 15), Mine(null, 0f, 0f).gameObject,
			Creature("Militia", 10), Artifact("Ancient artifact", false), Artifact("Poisonous cloud", true), SceneKit.Prefab("Burning") };
		DungeonFlow depot = new DungeonFlow { name = "Depot" };
		depot.Tiles.Add(DepotYard());
		GameObject field = Field();
		Neutral<ExplodingBarrel>(field.transform, "Barrel", 3f, 3f);
		depot.Tiles.Add(field);
		// The mine lies in the storage, past the reach of every cell the enemies may be placed on
		// (the field, the yard's east column and the storage's doorway) and of the squad's landing spots.
		GameObject storage = Storage();
		Mine(storage.transform, 1f, 3f);
		depot.Tiles.Add(storage);
		for (int i = 9; i <= 11; i++) gen.flowsList[i] = depot;
		gen.flowsDefense[2] = gen.flowsObjectives[3] = gen.flowsDestroyObjective[3] = depot;
	}

	/// <summary>
	/// The depot's landing yard (no walls; the squad lands around the origin). Along its south
	/// side, from west to east: a loot crate, a healing capsule, a healing plant, a battery, a data
	/// terminal (it shuts down 3 turns after it is seen) and a training protocol; a cannon at (5, -1)
	/// used from the cells around it; on the north side a switch at (-5, 3) that extends a bridge
	/// over the gap at (-5, 5) and (-3, 5), and one at (-3, 3) that fires a laser over (-1, 5) and
	/// (1, 5).
	/// </summary>
	static GameObject DepotYard()
	{
		Transform t = Tile("DepotYard", false, true, false);
		Pickup<LootCrate>(t, "Loot crate", "crate", -5f, -5f);
		Pickup<HealingCapsule>(t, "Healing capsule", "health-capsule", -3f, -5f);
		Pickup<HealingPlant>(t, "Healing plant", "health-capsule", -1f, -5f);
		Pickup<BonusBattery>(t, "Battery", "battery", 1f, -5f);
		DataTerminal terminal = Pickup<DataTerminal>(t, "Data terminal", "terminal", 3f, -5f);
		terminal.isTimed = true;
		terminal.timeToLive = 3;
		Pickup<TrainingProtocol>(t, "Training protocol", "training", 5f, -5f);
		NeutralCannon cannon = Pickup<NeutralCannon>(t, "Cannon", "cannon", 5f, -1f);
		cannon.isUnwalkable = cannon.activatedInRadius = true;
		cannon.projectile = bolt;
		cannon.damageKoef = 20f;
		ActivatableBridge bridge = Pickup<ActivatableBridge>(t, "Bridge switch", "bridge", -5f, 3f);
		bridge.other = bridge;
		bridge.bridge.SetActive(false);
		Transform gap = SceneKit.Make("gap", t).transform;
		bridge.cellsCoords = new[] { Mark(gap, "gap0", "UnwalkableNoCover", -5f, 5f).transform, Mark(gap, "gap1", "UnwalkableNoCover", -3f, 5f).transform };
		ActivatableLaser laser = Pickup<ActivatableLaser>(t, "Laser switch", "laser", -3f, 3f);
		laser.effect.SetActive(false);
		laser.cellsCoords = new[] { Mark(t, "beam0", "Untagged", -1f, 5f).transform, Mark(t, "beam1", "Untagged", 1f, 5f).transform };
		return t.gameObject;
	}

	/// <summary>A map object (a TimedDungeonObject) with its names and icon, at (x, z) on a tile.</summary>
	static T Pickup<T>(Transform tile, string name, string icon, float x, float z) where T : TimedDungeonObject
	{
		GameObject go = tile == null ? SceneKit.Prefab(name) : Mark(tile, name, "Untagged", x, z);
		go.AddComponent<Animation>();
		go.AddComponent<AudioSource>();
		T o = go.AddComponent<T>();
		o.objectName = o.nameRus = o.nameCN = o.objectNameFr = o.objectNameGer = name;
		o.objectDescription = o.descriptionRus = o.descrCN = o.descriptionFr = o.descriptionGer = name;
		o.icon = icon;
		return SceneKit.Fill(o, 1);
	}

	/// <summary>A neutral unit (a NeutralTarget) with its names, at (x, z) on a tile, or a prefab.</summary>
	static T Neutral<T>(Transform tile, string name, float x, float z) where T : NeutralTarget
	{
		GameObject go = tile == null ? SceneKit.Prefab(name, typeof(AudioSource)) : Mark(tile, name, "Untagged", x, z, typeof(AudioSource));
		T n = go.AddComponent<T>();
		n.objectName = n.nameRus = n.nameChinese = n.objectNameFr = n.objectNameGer = name;
		n.objectDescription = n.descriptionRus = n.descriptionChinese = n.descriptionFr = n.descriptionGer = name;
		n.isNeutral = true;
		SceneKit.Fill(n, 1);
		n.selectionEffect.SetActive(false);
		return n;
	}

	/// <summary>A mine that goes off when anyone comes within 5 units (2.5 cells).</summary>
	static NeutralMine Mine(Transform tile, float x, float z)
	{
		NeutralMine m = Neutral<NeutralMine>(tile, "Mine", x, z);
		m.currentHealth = m.maxHealth = 1;
		return m;
	}

	/// <summary>The target of a destroy mission: it has its health bar; destroyed, it blows up.</summary>
	static GameObject Destroyable(string name)
	{
		ObjectiveDestroyable d = Neutral<ObjectiveDestroyable>(null, name, 0f, 0f);
		d.explosion.SetActive(false);
		return d.gameObject;
	}

	/// <summary>A turret of the ship's defense systems; gone mad (not friendly), it shoots whoever it sees.</summary>
	static GameObject Turret(string name, bool friendly)
	{
		FriendlyTurret t = Neutral<FriendlyTurret>(null, name, 0f, 0f);
		t.friendly = friendly;
		t.projectile = bolt;
		return t.gameObject;
	}

	/// <summary>
	/// A creature that wakes when anyone comes within 6 units and then attacks whoever is
	/// nearest, in melee.
	/// </summary>
	static GameObject Creature(string name, int damage)
	{
		NeutralAI c = Neutral<NeutralAI>(null, name, 0f, 0f);
		c.currentHealth = c.maxHealth = 50;
		c.aggroRadius = 6f;
		c.movementSpeed = 4;
		c.runSpeed = 8f;
		c.accuracyBasic = 80f;
		c.basicWeaponDamage = damage;
		return c.gameObject;
	}

	/// <summary>
	/// A drifting artifact: each turn it moves to a random cell and buffs or weakens those within 8
	/// units; the cloud poisons them instead.
	/// </summary>
	static GameObject Artifact(string name, bool cloud)
	{
		GameObject a = SceneKit.Prefab(name, typeof(NeutralArtifact));
		NeutralArtifact n = a.GetComponent<NeutralArtifact>();
		n.isCloud = cloud;
		n.speed = 8f;
		n.height = cloud ? 1f : 3f;
		return a;
	}
}
