/// <summary>
/// Saved as an int; indexes uncloksPrices, unlockIcons and unlockNames (25 entries).
/// </summary>
public enum Unlock {AutomaticPistol, PlazmaRifle, AssaultShotgun, FederalSniperRifle, Railgun, Absorber, BlackHoleGenerator,
	LavaCannon, LightningCannon, ExoSuit, MobilityArmor, EnergyShield, TransportShip, CyborgShip, SpeedImplant, ArmorImplant,
	DamageImplant, PlazmaSword, PsionicClass, EngineerClass, FreeMode, SurvivalMode, ConquerMode, ResearchShip, TinkererClass}
