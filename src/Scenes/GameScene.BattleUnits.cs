// Scene 1, battle units: the squad's soldier prefab and one enemy of each EnemiesType (plus a boss
// each, and the larvae and tentacles bosses raise), with their Enemy* abilities and an Apex AI put
// together from the project's qualifiers, scorers and actions: one for those who fight from cover,
// one for melee fighters, one for drones.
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
	/// preview line, muzzles by weapon (muzzleNumber 0..19), bolts (bulletNumber 0..14; 8 opens a
	/// black hole), weapon sounds by weapon id (a mod's weapons take the ids after the built-in ones:
	/// room for 10), voices (10 male, 4 female, 2 alien, robot), the ability effects.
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
		bc.bullets[8] = BlackHoleBolt();
		bc.voices = Voices(10);
		bc.voicesFemale = Voices(4);
		bc.voicesAlien = Voices(2);
		bc.robotVoice = Voices(1)[0];
		bc.runSpeed = 8f;
		bc.effectsGos = AbilityEffects();
		SceneKit.Fill(bc, 1, "muzzles", 20, "weaponSounds", Character.weaponsData.Length + 10, "abilitiesSounds", 2);
		return s;
	}

	/// <summary>The black hole generator's bolt (bullet 8): where it ends, a black hole opens.</summary>
	static GameObject BlackHoleBolt()
	{
		GameObject b = BoltPrefab();
		b.name = "BlackHoleBolt";
		b.GetComponent<Projectile>().explosion = SceneKit.Prefab("BlackHole", typeof(BlackHoleExplosion));
		return b;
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
	/// indexed by the kind), each with the abilities its kind's names imply. Stats: health, weapon
	/// damage, speed, armor, dodge, accuracy, melee. Bosses have 300 health, the level where rare
	/// rolls stop. Bandits throw grenades and patch themselves up; their leader marks the squad for
	/// a rocket salvo, rallies the gang with a war scream and rages when hurt. Federation troopers
	/// raise shields, fire tasers, throw gravity grenades and stun with a shock baton; their leader
	/// is a crusader who blocks blows and throws his sword. Crawlers spit acid, suck blood and leave
	/// an acid cloud when they die; their queen leaps on the squad and spawns larvae that burst.
	/// Psi wraiths fire chain lightning, suppress minds, shield and heal each other; their leader
	/// calls lightning down, bursts, teleports and raises tentacles that hurl psi rocks. Drones fire
	/// rocket salvos, repair each other and pull soldiers with a laser; their leader sets the
	/// ground on fire and hardens its armor.
	/// </summary>
	static void Enemies()
	{
		UtilityAI trooper = TrooperAi(), beast = BeastAi(), robot = RobotAi();
		enemyPrefabs = new[]
		{
			Enemy("Bandit", M.Standart, 60, 10, 5, 0, 0, 70, false, trooper),
			Enemy("Federation trooper", M.Standart, 70, 12, 5, 2, 0, 75, false, trooper),
			Enemy("Swarm crawler", M.Swarm, 40, 12, 7, 0, 10, 90, true, beast),
			Enemy("Psi wraith", M.PsiAnomaly, 60, 12, 5, 0, 10, 75, false, trooper),
			Enemy("Combat drone", M.Robot, 80, 12, 4, 5, 0, 75, false, robot),
		};
		bm.enemiesDatabase = new BattleManager.EnemyPrefabData[enemyPrefabs.Length];
		for (int i = 0; i < enemyPrefabs.Length; i++)
			bm.enemiesDatabase[i] = new BattleManager.EnemyPrefabData { name = enemyPrefabs[i].name, enemiesType = (E)i, prefab = enemyPrefabs[i], price = 1f, minDifficulty = 0f };
		gen.bossesForRandom = new[]
		{
			Enemy("Bandit leader", M.Standart, 300, 20, 5, 5, 0, 70, false, trooper),
			Enemy("Federation crusader", M.Standart, 300, 24, 5, 7, 0, 90, true, beast, typeof(EnemyCrusader)),
			Enemy("Swarm queen", M.Swarm, 300, 24, 5, 5, 10, 90, true, beast),
			Enemy("Psi wraith leader", M.PsiAnomaly, 300, 24, 5, 5, 10, 75, false, trooper),
			Enemy("Combat drone leader", M.Robot, 300, 24, 4, 10, 0, 75, false, robot),
		};

		// The queen, the psi leader and the drone leader carry the three boss achievements (7 to 9).
		for (int i = 2; i < 5; i++) gen.bossesForRandom[i].GetComponent<EnemyAi>().bossAchievement = i - 1;

		GameObject bandit = enemyPrefabs[0];
		EnemyGrenade grenade = Ability<EnemyGrenade>(bandit, 3, 2f);
		grenade.grenadesAmount = 1;
		Ability<EnemyFirstAid>(bandit, 3, 3f);
		GameObject leader = gen.bossesForRandom[0];
		Ability<EnemyCrianMinigunAttack>(leader, 3, 2f);
		Ability<EnemyWarscream>(leader, 4, 3f);
		Ability<EnemyRage>(leader, 5, 4f);

		GameObject trooperGo = enemyPrefabs[1];
		Ability<EnemyShield>(trooperGo, 4, 1f);
		Ability<EnemyShockImmobilize>(trooperGo, 2, 2f).shocksAmount = 2;
		Ability<EnemyGravityGrenade>(trooperGo, 4, 2f);
		Ability<EnemyShockStun>(trooperGo, 2, 3f);
		GameObject crusader = gen.bossesForRandom[1];
		Ability<EnemyBlock>(crusader, 2, 1f).crusader = crusader.GetComponent<EnemyCrusader>();
		EnemyThrowSword sword = Ability<EnemyThrowSword>(crusader, 3, 2f);
		sword.jumpArrow.SetActive(false);
		sword.swordProjectile.gameObject.SetActive(false);

		GameObject crawler = enemyPrefabs[2];
		Ability<EnemyAcidSpit>(crawler, 3, 2f);
		EnemyBloodSuckStart suck = Ability<EnemyBloodSuckStart>(crawler, 2, 3f);
		suck.suckLine.SetActive(false);
		Ability<EnemyBloodSuckEnd>(crawler, 0, 10f).startScript = suck;
		SceneKit.Fill(crawler.AddComponent<EnemyAfterDeathAcidCloud>(), 1);
		GameObject queen = gen.bossesForRandom[2];
		EnemyLarvaCreate larvae = Ability<EnemyLarvaCreate>(queen, 4, 2f);
		larvae.larvaPrefab = Enemy("Larva", M.Swarm, 15, 8, 6, 0, 20, 90, true, beast);
		Ability<EnemySuicideExplosion>(larvae.larvaPrefab, 0, 5f);
		EnemyJumpAttack jump = Ability<EnemyJumpAttack>(queen, 3, 3f);
		jump.jumpArrow.gameObject.SetActive(false);
		jump.area.gameObject.SetActive(false);
		jump.LandingEffect.gameObject.AddComponent<AudioSource>();

		GameObject wraith = enemyPrefabs[3];
		Ability<EnemyPsiLightning>(wraith, 0, 1f).LightningBeam = Beam("LightningBeam");
		Ability<EnemyPsiSupression>(wraith, 3, 2f);
		Ability<EnemyPsiShield>(wraith, 3, 3f).shieldBeam = Beam("ShieldBeam");
		Ability<EnemyPsiHealing>(wraith, 2, 4f);
		wraith.AddComponent<EnemyBecomeInvisible>();
		GameObject psiLeader = gen.bossesForRandom[3];
		Ability<EnemyLightningBlast>(psiLeader, 3, 2f);
		Ability<EnemyPsiExplosion>(psiLeader, 2, 4f);
		Ability<EnemyTeleport>(psiLeader, 3, 1f);
		psiLeader.AddComponent<EnemyUnstablePsiExplosion>();
		EnemySpawnTentacles tentacles = psiLeader.AddComponent<EnemySpawnTentacles>();
		tentacles.owner = psiLeader.GetComponent<EnemyAi>();
		tentacles.TentaclePrefab = Enemy("Tentacle", M.PsiAnomaly, 40, 15, 0, 0, 0, 75, true, beast);
		Ability<EnemyRockSuicide>(tentacles.TentaclePrefab, 0, 5f);

		GameObject drone = enemyPrefabs[4];
		EnemyRockets rockets = Ability<EnemyRockets>(drone, 3, 2f);
		rockets.rocketsAmount = 1;
		rockets.grenadePrefab = bolt;
		Ability<EnemyRepair>(drone, 0, 3f);
		Ability<EnemyLaserPull>(drone, 3, 1f).laserRendered = Beam("LaserBeam");
		GameObject droneLeader = gen.bossesForRandom[4];
		Ability<EnemyBurnGround>(droneLeader, 3, 2f);
		Ability<EnemyShield>(droneLeader, 4, 1f);
	}

	/// <summary>
	/// The AI of those who fight from cover (bandits, troopers, psionics and their leaders): a shot
	/// when the target is in sight, the more so the more exposed it is; an ability (the likeliest by
	/// its priority) when one is ready and the target hides behind cover; out of cover or hurt, a
	/// run for the best cover near the target; with no sight of the target, a move where one can
	/// shoot. Else it stands guard (overwatch at times).
	/// </summary>
	static UtilityAI TrooperAi()
	{
		MoveToCover toCover = new MoveToCover();
		toCover.scorers.Add(new CoverDefense { score = 10 });
		toCover.scorers.Add(new CoverReachableInOneTurn { score = 20 });
		toCover.scorers.Add(new CoverReachableTarget { score = 10 });
		toCover.scorers.Add(new CoverDistanceToTarget { score = 4 });
		toCover.scorers.Add(new CoverAlreadyHere { score = 3 });
		return Ai("Trooper", new Defend(),
			Q(UseAbilities(), new HaveAvailableAbilities { score = 28 }, new StateCoverReachability { not = true, score = 10 }),
			Q(new AttackTarget(), new StateHaveTargetAndReachable { score = 22 }, new StateCoverReachability { score = 2 }),
			Q(toCover, new StateCoverDefense { not = true, score = 30 }, new StateHaveCoverBetweenYouAndEnemy { score = 10 }, new StateCurrentHP { not = true, score = 5 }),
			Q(toCover, new StateHaveTargetAndReachable { not = true, score = 30 }));
	}

	/// <summary>
	/// The AI of those who fight in melee (crawlers, the crusader, the queen, larvae, tentacles): an
	/// ability when one is ready; while the prey is out of this turn's reach, a creep from cover to
	/// cover toward it (or a wait where it is); else the strike, walking up to the prey first.
	/// </summary>
	static UtilityAI BeastAi()
	{
		MoveToCover creep = new MoveToCover();
		creep.scorers.Add(new CoverDistanceToTarget { score = 20 });
		creep.scorers.Add(new CoverReachableInOneTurn { score = 10 });
		creep.scorers.Add(new CoverDefense { score = 5 });
		return Ai("Beast", new MeleeAttack(),
			Q(UseAbilities(), new HaveAvailableAbilities { score = 50 }),
			Q(creep, new StateHaveTargetInMeleeDistance { score = 20 }));
	}

	/// <summary>
	/// The AI of the drones: a shot when the target is in sight, an ability when one is ready and
	/// the target hides (they do not seek cover themselves); else a move toward where they can
	/// shoot, the sooner the farther the squad.
	/// </summary>
	static UtilityAI RobotAi()
	{
		MoveToCover advance = new MoveToCover();
		advance.scorers.Add(new CoverReachableTarget { score = 10 });
		advance.scorers.Add(new CoverRange { score = 5 });
		return Ai("Robot", new Defend(),
			Q(UseAbilities(), new HaveAvailableAbilities { score = 28 }, new StateCoverReachability { not = true, score = 10 }),
			Q(new AttackTarget(), new StateHaveTargetAndReachable { score = 22 }, new StateCoverReachability { score = 2 }),
			Q(advance, new StateHaveTargetAndReachable { not = true, score = 20 }, new StateEnemiesAround { score = 1 }));
	}

	static UseBestAbility UseAbilities()
	{
		UseBestAbility use = new UseBestAbility();
		use.scorers.Add(new AbilityPriorityScore { score = 10 });
		return use;
	}

	static UtilityAI Ai(string name, ActionBase defaultAction, params Qualifier[] qualifiers)
	{
		UtilityAI ai = new UtilityAI { name = name, defaultAction = defaultAction };
		ai.qualifiers.AddRange(qualifiers);
		return ai;
	}

	static Qualifier Q(ActionBase action, params ContextualScorerBase[] scorers)
	{
		Qualifier q = new Qualifier { action = action };
		q.scorers.AddRange(scorers);
		return q;
	}

	/// <summary>An enemy's ability: its owner, cooldown (turns) and priority, blank effects.</summary>
	static T Ability<T>(GameObject enemy, int cooldown, float priority) where T : EnemyAbility
	{
		T a = SceneKit.Fill(enemy.AddComponent<T>(), 1);
		a.owner = enemy.GetComponent<EnemyAi>();
		a.cooldown = cooldown;
		a.basePriority = priority;
		a.owner.abilities = enemy.GetComponents<EnemyAbility>();
		return a;
	}

	/// <summary>A beam drawn between two points (a line with its glow, a second line).</summary>
	static GameObject Beam(string name)
	{
		GameObject b = SceneKit.Prefab(name, typeof(LineRenderer));
		SceneKit.Make("glow", b.transform, typeof(LineRenderer));
		return b;
	}

	static GameObject Enemy(string name, M mind, int health, int damage, int speed, int armor, int dodge, float accuracy, bool melee, UtilityAI ai, System.Type kind = null)
	{
		GameObject go = SceneKit.Prefab(name, kind ?? typeof(EnemyAi), typeof(AudioSource), typeof(UtilityAIComponent), typeof(BoxCollider));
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
		e.abilities = new EnemyAbility[0];
		SceneKit.Fill(e, 1, "randomMaterials", 0);
		return go;
	}
}
