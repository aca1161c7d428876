// Scene 1, battle units: the squad's soldier prefab and one enemy of each EnemiesType (plus a boss
// each), with an Apex AI that lets them idle: it only stands guard (Defend: overwatch at times,
// else the turn passes).
using Apex.AI;
using Apex.AI.Components;
using UnityEngine;
using E = EnemiesType;
using M = EnemyAi.EnemyMindType;

public static partial class GameScene
{
	static GameObject bolt;
	static GameObject[] enemyPrefabs;

	/// <summary>
	/// The soldier: the model the looks go on (CharacterModelRandomization), the fog unit that
	/// clears the fog around it, the selection marker (its tween plays on each pick), the radius
	/// preview line, muzzles by weapon (muzzleNumber 0..19), bolts (bulletNumber 0..14), weapon
	/// sounds by weapon id (a mod's weapons take the ids after the built-in ones: room for 10),
	/// voices (10 male, 4 female, 2 alien, robot), the ability effects.
	/// </summary>
	static GameObject SoldierPrefab()
	{
		bolt = BoltPrefab();
		GameObject s = SceneKit.Prefab("Soldier", typeof(BattleCharacter), typeof(FoW.FogOfWarUnit), typeof(BoxCollider));
		CharacterModel("model", s.transform);
		BattleCharacter bc = s.GetComponent<BattleCharacter>();
		bc.selectionEffect = SceneKit.Make("selection", s.transform, typeof(TweenScale));
		bc.selectionEffect.GetComponent<TweenScale>().enabled = false;
		bc.selectionEffect.SetActive(false);
		bc.radiusPreview = SceneKit.Make("radius", s.transform, typeof(LineRenderer));
		bc.radiusPreview.SetActive(false);
		bc.bullets = new GameObject[15];
		for (int i = 0; i < bc.bullets.Length; i++) bc.bullets[i] = bolt;
		bc.voices = Voices(10);
		bc.voicesFemale = Voices(4);
		bc.voicesAlien = Voices(2);
		bc.robotVoice = Voices(1)[0];
		bc.runSpeed = 8f;
		bc.effectsGos = AbilityEffects();
		SceneKit.Fill(bc, 1, "muzzles", 20, "weaponSounds", Character.weaponsData.Length + 10, "abilitiesSounds", 2);
		return s;
	}

	/// <summary>
	/// What the soldier's abilities place on the map (effectsGos 0..52): mostly marks, but 5 is the
	/// lasso's beam, 14 the scanner (it clears the fog around it), 41 the protection drone, 42 the
	/// assault drone, 43 the suppressing drone, 44 the charging drone, 45 the heavy assault drone
	/// and 51 the nuclear bomb.
	/// </summary>
	static GameObject[] AbilityEffects()
	{
		GameObject[] fx = new GameObject[53];
		for (int i = 0; i < fx.Length; i++) fx[i] = SceneKit.Prefab("effect" + i);
		fx[5].AddComponent<LineRenderer>();
		fx[14].AddComponent<FoW.FogOfWarUnit>().radius = 12f;
		// A drone starts switched off: it is switched on once it reaches its owner.
		SceneKit.Fill(fx[41].AddComponent<DroneDefender>(), 1).enabled = false;
		DroneShooter shooter = SceneKit.Fill(fx[42].AddComponent<DroneShooter>(), 1);
		shooter.bullet = bolt;
		shooter.minDamage = 5;
		shooter.maxDamage = 10;
		shooter.enabled = false;
		SceneKit.Fill(fx[43].AddComponent<DroneShocker>(), 1).enabled = false;
		fx[43].AddComponent<AudioSource>();
		SceneKit.Fill(fx[44].AddComponent<DroneCharger>(), 1).enabled = false;
		DroneShooter heavy = SceneKit.Fill(fx[45].AddComponent<DroneShooter>(), 1);
		heavy.bullet = bolt;
		heavy.minDamage = 10;
		heavy.maxDamage = 20;
		heavy.enabled = false;
		NuclearBomb bomb = SceneKit.Fill(fx[51].AddComponent<NuclearBomb>(), 1);
		bomb.objectName = bomb.nameRus = bomb.nameChinese = bomb.objectNameFr = bomb.objectNameGer = "Nuclear bomb";
		return fx;
	}

	static BattleCharacter.CharacterVoice[] Voices(int count)
	{
		BattleCharacter.CharacterVoice[] v = new BattleCharacter.CharacterVoice[count];
		for (int i = 0; i < count; i++)
		{
			AudioClip[] clip = { new AudioClip { name = "voice" } };
			v[i] = new BattleCharacter.CharacterVoice { selectSounds = clip, moveSounds = clip, attackSounds = clip, hitsounds = clip, deathsounds = clip, missSounds = clip };
		}
		return v;
	}

	/// <summary>A shot drawn as a ray: it reaches its target (or flies past it) at once.</summary>
	static GameObject BoltPrefab()
	{
		GameObject b = SceneKit.Prefab("Bolt", typeof(Projectile), typeof(LineRenderer));
		Projectile p = b.GetComponent<Projectile>();
		p.isRay = true;
		p.speed = 40f;
		p.explosion = SceneKit.Prefab("Impact");
		return b;
	}

	/// <summary>
	/// One enemy of each kind, in EnemiesType order, and a boss of each (bossesForRandom is
	/// indexed by the kind). Stats: health, weapon damage, speed, armor, dodge, accuracy, melee.
	/// Bosses have 300 health, the level where rare rolls stop.
	/// </summary>
	static void Enemies()
	{
		UtilityAI idle = new UtilityAI { name = "Idle", defaultAction = new Defend() };
		enemyPrefabs = new[]
		{
			Enemy("Bandit", M.Standart, 60, 10, 5, 0, 0, 70, false, idle),
			Enemy("Federation trooper", M.Standart, 70, 12, 5, 2, 0, 75, false, idle),
			Enemy("Swarm crawler", M.Swarm, 40, 12, 7, 0, 10, 90, true, idle),
			Enemy("Psi wraith", M.PsiAnomaly, 60, 12, 5, 0, 10, 75, false, idle),
			Enemy("Combat drone", M.Robot, 80, 12, 4, 5, 0, 75, false, idle),
		};
		bm.enemiesDatabase = new BattleManager.EnemyPrefabData[enemyPrefabs.Length];
		gen.bossesForRandom = new GameObject[enemyPrefabs.Length];
		for (int i = 0; i < enemyPrefabs.Length; i++)
		{
			bm.enemiesDatabase[i] = new BattleManager.EnemyPrefabData { name = enemyPrefabs[i].name, enemiesType = (E)i, prefab = enemyPrefabs[i], price = 1f, minDifficulty = 0f };
			EnemyAi e = enemyPrefabs[i].GetComponent<EnemyAi>();
			gen.bossesForRandom[i] = Enemy(e.enemyName + " leader", e.enemyMindType, 300, e.basicWeaponDamage * 2, e.movementSpeed, e.armor + 5, e.dodgeChance, e.accuracyBasic, e.isMelee, idle);
		}
	}

	static GameObject Enemy(string name, M mind, int health, int damage, int speed, int armor, int dodge, float accuracy, bool melee, UtilityAI ai)
	{
		GameObject go = SceneKit.Prefab(name, typeof(EnemyAi), typeof(AudioSource), typeof(UtilityAIComponent), typeof(BoxCollider));
		EnemyAi e = go.GetComponent<EnemyAi>();
		e.tr = go.transform;
		e.enemyName = e.enemyNameRus = e.enemyNameCN = e.enemyNameFr = e.enemyNameGer = name;
		e.description = e.enemyDescriptionRus = e.enemyDescCN = name;
		e.enemyMindType = mind;
		e.currentHealth = e.maxHealth = health;
		e.basicWeaponDamage = damage;
		e.movementSpeed = speed;
		e.armor = armor;
		e.dodgeChance = dodge;
		e.accuracyBasic = accuracy;
		e.isMelee = e.canMeleeRush = melee;
		e.runSpeed = 8f;
		e.attackAnimationLength = 0.5f;
		e.currentBullet = bolt;
		e.aiCLient = go.GetComponent<UtilityAIComponent>();
		e.aiCLient.clients = new[] { new UtilityAIClient { ai = ai } };
		e.selectionEffect = SceneKit.Make("selection", go.transform);
		e.selectionEffect.SetActive(false);
		SceneKit.Fill(e, 1, "randomMaterials", 0);
		return go;
	}
}
