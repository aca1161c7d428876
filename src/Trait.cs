/// <summary>
/// Saved as an int; indexes traitsNames and the other trait tables. 0 to 5 are the negative ones.
/// </summary>
public enum Trait {InjuredEye, InjuredLeg, Clumsy, Sickly, Unlucky, WeakInSpirit, SharpSight, Agile, Resilient, Steady, Quick,
	ThickSkin, Focused, Tenacious, ExperiencedHealer, ExperiencedGrenadier, ShotgunMaster, RifleMaster, PistolMaster, HeavyMaster,
	Daredevil, Dumb, Smart, RobotKiller, SwarmKiller, Perceptive, Maniac, Masochist, Impulsive}
