/// <summary>
/// The animator's "weaponType" value; a character with no weapon uses 2 (Melee).
/// </summary>
public enum WeaponAnimation {Rifle, Pistol, Melee}
