/*
 * Plain data for one weapon: stats, names per language, ammo, model and the classes that may carry
 * it. BattleCharacter.SwitchWeapon reads id and animationType to decide which actions and
 * animations apply.
 */
using System.Collections.Generic;
using UnityEngine;

public class Weapon
{
    public string name;
    public string icon;
    public string rusName;
    public string frenchName;
    public string chinesename;
    public string germanName;
    public string spanishName;
    /// <summary>
    /// Melee removes Reload in SwitchWeapon; the value is also sent to the animator as the int
    /// weaponType.
    /// </summary>
    public WeaponAnimation animationType;
    public int basicDamage;
    public int turnsNeed;
    public int muzzleNumber;
    public int bulletNumber;
    public int projectilesAmount;
    /// <summary>
    /// A negative id marks an empty slot; ids 13, 24 and 26 change the action list in SwitchWeapon.
    /// </summary>
    public int id;
    public int maxAmmo;
    public int model;
    public int accuracyToRangeType;
    public float basicAccuracyKoefficent;
    public float projectilesCooldown;
    public int quality;
    public bool requireFullturns;
    public bool oneSound;

    public string mods;
    public List<PlayerClass> supportedClasses;

    /// <summary>
    /// Ids into Character.weaponsData that GameManager.GetRandomItem draws from.
    /// </summary>
    public const int Standard_Pistol = 0, Revolver = 1, AutoPistol = 2, Standard_Rifle = 3, AssaultRifle = 4, EmissionPistol = 5,
        Plazma_Buckler = 6, Plazma_Pistol = 6, SniperRifle = 10, ColMezh_ShockGun = 12, PlazmaSword = 13, AdvancedPistol = 14,
        Standard_Shotgun = 15, Railgun = 16, RotarPistol = 17, BlackHoleGenerator = 18, TriaDoomer = 19, LightningCannon = 20,
        RocketLauncher = 21, Machine_Gun = 22, RocketMinigun = 22, DoubleMinigun = 22, SkorpionAutomat = 23;
}
