/// <summary>
/// Implant id: saved as an int and indexes the equipment name, description and price tables of
/// GameManager. Empty (0) is the free slot. The name is also the icon's sprite name.
/// </summary>
public enum Equipment {Empty,
	SmallHealthImplant, SmallAccuracyImplant, SmallDodgeImplant, SmallCritImplant, SmallArmorImplant, SmallResourceImplant,
	MediumHealthImplant, MediumAccuracyImplant, MediumDodgeImplant, MediumCritImplant, MediumArmorImplant, MediumResourceImplant,
	BigHealthImplant, BigAccuracyImplant, BigDodgeImplant, BigCritImplant, BigArmorImplant, BigResourceImplant,
	BigSpeedImplant, DamageImplant, LifeStone, LuckStone, FireStone, AgilityStone, EarthStone, SpiritStone}
