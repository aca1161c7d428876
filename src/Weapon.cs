using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Weapon definition with localized names and combat stats; an id below 0 marks an empty slot.
/// </summary>
public class Weapon
{
    public string name;
    public string icon;
    public string rusName;
    public string frenchName;
    public string chinesename;
    public string germanName;
    public string spanishName;
    public WeaponAnimation animationType;
    public int basicDamage;
    public int turnsNeed;
    public int muzzleNumber;
    public int bulletNumber;
    public int projectilesAmount;
    public int id;
    public int maxAmmo;
    public int model;
    /// <summary>
    /// Chooses which accuracy-to-range profile the weapon uses.
    /// </summary>
    public int accuracyToRangeType;
    public float basicAccuracyKoefficent;
    public float projectilesCooldown;
    public int quality;
    public bool requireFullturns;
    public bool oneSound;

    public string mods;
    public List<PlayerClass> supportedClasses;
}
