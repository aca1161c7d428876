/*
 * Holds one mod's name, activation flag and content. That content is player class and ability
 * definitions, custom weapons and armor, and further per-item lists of flags, effects, skins,
 * radii, costs and profiles. The class has no logic: every list starts empty, and nothing here
 * fills the lists or keeps their lengths in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModData
{
    public string name;
    public bool isActivated;

    public List<PlayerClassData> playerClasses = new List<PlayerClassData>();
    public List<AbilityData> playersAbilities = new List<AbilityData>();

    public List<Weapon> customWeapons = new List<Weapon>();
    public List<Character.ArmorItem> customArmor = new List<Character.ArmorItem>();
    public List<bool> weapsIsExp = new List<bool>();
    public List<bool> weapIsAddEff = new List<bool>();
    public List<Effect> weapEffects = new List<Effect>();
    public List<int> weapSkins = new List<int>();
    public List<int> weapExpRadiuses = new List<int>();
    public List<int> weapCredCosts = new List<int>();
    public List<int> armorCredCosts = new List<int>();
    public List<int> armorAbilities = new List<int>();

    public List<SteamWorkshopManager.WeaponProfile> weapProfiles = new List<SteamWorkshopManager.WeaponProfile>();

    public struct AbilityData
    {
        public string name;
        public int resourceCost;
        public int apCost;
        public bool oneTimeUse;
        public AbilityType type;
        public int icon;

        /// <summary>
        /// Struct array fields default to null, so abilitySpecData here and abilities in
        /// PlayerClassData are null until assigned.
        /// </summary>
        public int[] abilitySpecData;
        public Effect addedEffect;
        public bool addEffect;
    }

    public enum AbilityType
    {
        Attack,
        Self,
        Ally,
        DirectApply,
        Grenade,
        Passive
    }

    public struct PlayerClassData
    {
        public string name;
        public int icon;
        public int iconColor;

        public int startweapon;
        public int resourceType;
        public int[] abilities;
    }
}
