// SKELETON (to be replaced by the game's own files): names only.
using UnityEngine;
public enum CellContent { Walkable, Unwalkable, Character, Enemy }
public enum Cover { None, Small, Big }
public enum PlayerClass { Assault, Soldier, Support, Psionic, Engineer, Tinkerer, Cyborg, Custom }
public enum MissionType { KillEveryone, Defense, SavePeople, InteractWithCrates, KillBoss, DestroyObject, Survival }
public enum EnemiesType { Bandits, Police, Swarm, PsiAnomaly, Robots }
public enum ChosenAction { None, Attack, Reload, Overwatch, ThrowGrenade, Medkit, Defense, ImprovedReflexes, OneRocket, OneMinigun, SupressingFire, MobileCover, Barrage, Invincibility, Defibrilator, TakingFire, FuriousAttack, MeleeMaster, Lasso, SurvivalReflexes, AimedShot, CripplingAttack, ChargedBullets, StunGrenade, ThrowScanner, ProtectiveField, ChargeAlly, SpareBattery, RocketShot, CalculatedShot, MobileRepair, PsionicCharge, MentalAttack, PsionicRegeneration, DrainEnergy, Knockout, PsiStorm, MindControl, GrenadeSub, FlamethrowerAttack, DroneProtector, DroneShooter, DroneShocker, DroneSuicide, DroneCharger, HeavyDrone, TrapZone, Flashbang, SmokeGrenade, FlakGrenade, GravitationalPull, MolotovCocktail, NuclearBomb, Teleportation, Accelerate, Nothing }
public enum Equipment { Empty, SmallHealthImplant, SmallAccuracyImplant, SmallDodgeImplant, SmallCritImplant, SmallArmorImplant, SmallResourceImplant, MediumHealthImplant, MediumAccuracyImplant, MediumDodgeImplant, MediumCritImplant, MediumArmorImplant, MediumResourceImplant, BigHealthImplant, BigAccuracyImplant, BigDodgeImplant, BigCritImplant, BigArmorImplant, BigResourceImplant, BigSpeedImplant, DamageImplant, LifeStone, LuckStone, FireStone, AgilityStone, EarthStone, SpiritStone }
public enum Trait { InjuredEye, InjuredLeg, Clumsy, Sickly, Unlucky, WeakInSpirit, SharpSight, Agile, Resilient, Steady, Quick, ThickSkin, Focused, Tenacious, ExperiencedHealer, ExperiencedGrenadier, ShotgunMaster, RifleMaster, PistolMaster, HeavyMaster, Daredevil, Dumb, Smart, RobotKiller, SwarmKiller, Perceptive, Maniac, Masochist, Impulsive }
public enum WeaponAnimation { Rifle, Pistol, Melee }
public enum NodType { Normal, Exit, TradePost, Campaign, BlackHole }
public enum Unlock { AutomaticPistol, PlazmaRifle, AssaultShotgun, FederalSniperRifle, Railgun, Absorber, BlackHoleGenerator, LavaCannon, LightningCannon, ExoSuit, MobilityArmor, EnergyShield, TransportShip, CyborgShip, SpeedImplant, ArmorImplant, DamageImplant, PlazmaSword, PsionicClass, EngineerClass, FreeMode, SurvivalMode, ConquerMode, ResearchShip, TinkererClass }
public enum BattleEvent { None, ShipDefenseSystems, SolarFlare, SeismicActivity, WildFauna, TerroristAttack, Militia, SpaceAnomaly, AncientArtifact, PoisonousCloud }
public enum EnemyRotation { UpLeft, Up, UpRight, Right, DownRight, Down, DownLeft, Left }
public enum PossibleResears { A, B, C, D, ScientistOrganism }
public static class CharacterResource { public static class Resource { public const int ENERGY = 0, FOCUS = 1, RAGE = 2; } }
