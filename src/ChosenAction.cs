/// <summary>
/// Indexes actionTooltips* and resourcePrices. The count of names is where mod ability ids start.
/// </summary>
public enum ChosenAction {None, Attack, Reload, Overwatch, ThrowGrenade, Medkit, Defense, ImprovedReflexes, OneRocket, OneMinigun,
	SupressingFire, MobileCover, Barrage, Invincibility, Defibrilator, TakingFire, FuriousAttack, MeleeMaster, Lasso, SurvivalReflexes,
	AimedShot, CripplingAttack, ChargedBullets, StunGrenade, ThrowScanner, ProtectiveField, ChargeAlly, SpareBattery, RocketShot, CalculatedShot,
	MobileRepair, PsionicCharge, MentalAttack, PsionicRegeneration, DrainEnergy, Knockout, PsiStorm, MindControl, GrenadeSub, FlamethrowerAttack,
	DroneProtector, DroneShooter, DroneShocker, DroneSuicide, DroneCharger, HeavyDrone, TrapZone, Flashbang, SmokeGrenade, FlakGrenade,
	GravitationalPull, MolotovCocktail, NuclearBomb, Teleportation, Accelerate}
