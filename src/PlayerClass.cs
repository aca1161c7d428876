/// <summary>
/// Saved as an int. The first six follow startEquipNames, classTalentsSubpanels, t2Abs and t3Abs.
/// </summary>
public enum PlayerClass {Assault, Soldier, Support, Psionic, Engineer, Tinkerer, Cyborg, Custom}
