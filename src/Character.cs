/*
 * Models one character: identity, appearance codes, combat stats, equipped weapons and armor,
 * skills, traits and level progress, together with static catalogs that the factory methods read.
 * weaponsData, armorData and helmetsData are indexed by position, and in each table every entry's
 * id equals its index, so GetNewWeapon and GetArmor take an id and return a fresh item built from
 * the matching entry. GenerateEmptyCharacter and GenerateRandomCharacter both roll appearance, id
 * and a name from lists chosen by body type. Only the random generator also picks a class from
 * those unlocked and hands out a starting loadout. AddExperience scales gained experience by
 * traits and spends it on level thresholds up to level 10, and an id of -1 marks an empty weapon,
 * armor or helmet slot throughout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain data class with public fields. A new instance starts at level 1 with critChance 5 and
/// empty skill and trait lists, while name, both weapons and secondaryEquipment stay null until a
/// generator or a caller fills them.
/// </summary>
public class Character
{

    /// <summary>
    /// Set by the generators from random first-name and surname lists; body type 2 gets a first
    /// name only.
    /// </summary>
    public string name;

    /// <summary>
    /// Holds progress within the current level, not a lifetime total, because AddExperience
    /// subtracts each threshold as it levels up. After AddExperience finishes with level below 10,
    /// this value is below levelThresholds[level].
    /// </summary>
    public int experience;

    /// <summary>
    /// Starts at 1; AddExperience raises it one step per threshold crossed and never past 10.
    /// </summary>
    public int level = 1;

    /// <summary>
    /// Built by GetNewWeapon from a weaponsData entry. GenerateRandomCharacter always sets it, and
    /// GenerateEmptyCharacter leaves it null.
    /// </summary>
    public Weapon weaponMain;

    /// <summary>
    /// A Weapon whose id is -1 stands for an empty slot, which is what GenerateRandomCharacter
    /// gives Soldier and Assault.
    /// </summary>
    public Weapon weaponSecondary;

    /// <summary>
    /// Zero until one of the generators sets it to 100.
    /// </summary>
    public int health;

    /// <summary>
    /// Only GenerateEmptyCharacter assigns it, and it assigns 0.
    /// </summary>
    public int startdodge;

    /// <summary>
    /// Neither generator sets it, so it keeps the int default of 0 unless a caller assigns it.
    /// </summary>
    public int accuracy;
    
    /// <summary>
    /// Both generators set it to 5.
    /// </summary>
    public int moveSpeed;

    /// <summary>
    /// Field default is 5, and both generators assign 5 again explicitly.
    /// </summary>
    public int critChance = 5;

    /// <summary>
    /// Drawn from 0 to 2. It also selects which name lists the generators use, so a new body type
    /// needs its own name case in both switches or the name stays null.
    /// </summary>
    public int bodyType;

    /// <summary>
    /// Int Random.Range excludes its upper bound, so the generators produce 0 to 5 here.
    /// </summary>
    public int skinColor;

    /// <summary>
    /// The generators produce 0 to 6.
    /// </summary>
    public int headVariation;

    /// <summary>
    /// The generators produce -1 to 3.
    /// </summary>
    public int glasses;

    /// <summary>
    /// The generators produce 0 to 4.
    /// </summary>
    public int clothes;

    /// <summary>
    /// The generators produce 0 to 9.
    /// </summary>
    public int voice;

    /// <summary>
    /// Skill ids stored as plain ints; both generators replace this with a new empty list.
    /// </summary>
    public List<int> currentSkills = new List<int>();

    /// <summary>
    /// Read by AddExperience, where Trait.Dumb and Trait.Smart each shift the experience multiplier
    /// by 0.2.
    /// </summary>
    public List<Trait> traits = new List<Trait>();

    /// <summary>
    /// Has no initializer, so it is null until GenerateRandomCharacter gives it four
    /// Equipment.Empty slots; GenerateEmptyCharacter leaves it null.
    /// </summary>
    public List<Equipment> secondaryEquipment;

    /// <summary>
    /// Random value from 0 to 99998 assigned by the generators, drawn independently of any other
    /// character's id.
    /// </summary>
    public int id;

	public string modNameForClass;
	public string classNameForClass;
    /// <summary>
    /// In GenerateRandomCharacter this decides the starting loadout. GenerateEmptyCharacter instead
    /// casts a random 0 to 2 to the enum and ignores unlocks.
    /// </summary>
    public PlayerClass playerClass;

    /// <summary>
    /// Value type shared by body armor and helmets. Assigning it copies every field, so editing a
    /// character's armorItem or helmetItem never changes the catalog entry it came from. An id of
    /// -1 marks an empty slot, as produced by GetArmor and the generators.
    /// </summary>
    [Serializable]
    public struct ArmorItem{
        public string name;
        public string icon;
        public int id;
        public int armorBase;

        public int quality;
        public int dodgeBonus;

        /// <summary>
        /// Tells which catalog the item belongs to. All helmetsData entries set it to true, and
        /// GetArmor sets it from its parameter.
        /// </summary>
        public bool isHelmet;
        public int model;

        public int critBonus;
        public int accuracyBonus;
        public int resourceBonus;

        /// <summary>
        /// Exo-suit (-2) and Mobility armor (+1) hold the only non-zero catalog values.
        /// </summary>
        public int speedBonus;

        /// <summary>
        /// No catalog entry sets this; only GetArmor fills it, from its archetype argument.
        /// </summary>
        public int archetype;
        
        /// <summary>
        /// armorData entries hold "-1" and helmetsData entries leave it null. GetArmor does not set
        /// it, so items it returns have a null value here.
        /// </summary>
        public string mods;
    }

    /// <summary>
    /// Empty when id is -1, which is how both generators start a character.
    /// </summary>
    public ArmorItem armorItem;
    /// <summary>
    /// Empty when id is -1, which is how both generators start a character.
    /// </summary>
    public ArmorItem helmetItem;

    /// <summary>
    /// Weapon catalog of 27 entries in which each id equals the entry's index, because
    /// GetNewWeapon(int) reads weaponsData[id]. Reordering or inserting entries without renumbering
    /// changes which weapon an id yields, including the fixed starting picks 0, 1, 3, 11, 14 and 15
    /// in GenerateRandomCharacter. Several names carry bracketed markup around the text, which is
    /// stored and copied as part of the name. The mods strings are slash-terminated runs of "-1":
    /// three for the pistols, SMG and lava cannon, four for the other guns, and two for the sword,
    /// fists and knife.
    /// </summary>
    public static Weapon[] weaponsData = new Weapon[] {
        new Weapon()
        {
            // accuracyToRangeType is 0 for most guns, 1 for the shotgun family and lava cannon, 2
            // for both sniper rifles, the railgun and the lightning cannon, and 3 for the melee
            // entries. requireFullturns is set only on the sniper rifles, railgun, lightning
            // cannon, minigun and flamethrower. oneSound is true only on the three shotgun-type
            // entries. Melee entries have maxAmmo and projectilesAmount of 0, and Fists uses model
            // -1. Hunting rifle, Freezing gun, Fists and Knife list no supported classes.
            animationType = WeaponAnimation.Pistol,
            name = "Pistol",
            quality = 0,
            basicAccuracyKoefficent = 0.7f,
            maxAmmo = 6,
            turnsNeed = 1,
            basicDamage = 10,
            model = 0,
            bulletNumber = 0,
            muzzleNumber = 0,
            accuracyToRangeType = 0,
            icon = "Pistol1",
            projectilesAmount = 1,
            projectilesCooldown = 0.1f,
            rusName = "Пистолет",
            id = 0,
            mods = "-1/-1/-1/",
            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Support
            },
            chinesename = "手枪",
            frenchName = "Pistolet",
            germanName = "Pistole",
            spanishName = "Pistola"
        },


        new Weapon()
        {
            animationType = WeaponAnimation.Pistol,
            name = "Revolver",
            quality = 1,
            basicAccuracyKoefficent = 1f,
            maxAmmo = 3,
            turnsNeed = 1,
            basicDamage = 24,
            model = 1,
            bulletNumber = 1,
            muzzleNumber = 1,
            accuracyToRangeType = 0,
            icon = "Pistol2",
            projectilesAmount = 1,
            projectilesCooldown = 0.1f,
            rusName = "Револьвер",
            id = 1,
            mods = "-1/-1/-1/",
            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Support
            },
            chinesename = "左轮手枪",
            frenchName = "Revolver",
            germanName = "Revolver",
            spanishName = "Revolver"
        },

        new Weapon()
        {
            animationType = WeaponAnimation.Pistol,
            name = "Automatic Pistol",
            quality = 2,
            basicAccuracyKoefficent = 0.9f,
            maxAmmo = 6,
            turnsNeed = 1,
            basicDamage = 8,
            model = 2,
            bulletNumber = 0,
            muzzleNumber = 2,
            accuracyToRangeType = 0,
            icon = "Pistol3",
            projectilesAmount = 3,
            projectilesCooldown = 0.1f,
            rusName = "Пистолет-автомат",
            id = 2,
            mods = "-1/-1/-1/",

            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Support
            },
            chinesename = "自动手枪",
            frenchName = "Pistolet Automatique",
            germanName = "Automatische Pistole",
            spanishName = "Pistola automática"
        },

        new Weapon()
        {
            animationType = WeaponAnimation.Rifle,
            name = "Bandit Rifle",
            quality = 0,
            basicAccuracyKoefficent = 0.8f,
            maxAmmo = 4,
            turnsNeed = 2,
            basicDamage = 8,
            model = 3,
            bulletNumber = 0,
            muzzleNumber = 3,
            accuracyToRangeType = 0,
            icon = "Rifle1",
            projectilesAmount = 3,
            projectilesCooldown = 0.1f,
            rusName = "Бандитская винтовка",
            id = 3,
            mods = "-1/-1/-1/-1/",

            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Soldier
            },
            chinesename = "强盗步枪",
            frenchName = "Fusil de Bandit",
            germanName = "Banditengewehr",
            spanishName = "Rifle de bandido"
        },

        new Weapon()
        {
            animationType = WeaponAnimation.Rifle,
            name = "Assault Rifle",
            quality = 2,
            basicAccuracyKoefficent = 1f,
            maxAmmo = 6,
            turnsNeed = 2,
            basicDamage = 10,
            model = 4,
            bulletNumber = 1,
            muzzleNumber = 4,
            accuracyToRangeType = 0,
            icon = "Rifle2",
            projectilesAmount = 4,
            projectilesCooldown = 0.1f,
            rusName = "Штурмовая винтовка",
            id = 4,
            mods = "-1/-1/-1/-1/",

            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Soldier
            },
            chinesename = "突击步枪",
            frenchName = "Fusil d’Assaut",
            germanName = "Sturmgewehr",
            spanishName = "Rifle de asalto"
        },


        new Weapon()
        {
            animationType = WeaponAnimation.Rifle,
            name = "Laser Rifle",
            quality = 1,
            basicAccuracyKoefficent = 1.1f,
            maxAmmo = 3,
            turnsNeed = 2,
            basicDamage = 34,
            model = 5,
            bulletNumber = 2,
            muzzleNumber = 5,
            accuracyToRangeType = 0,
            icon = "Rifle3",
            projectilesAmount = 1,
            projectilesCooldown = 0.1f,
            rusName = "Лазерная винтовка",

            id = 5,
            mods = "-1/-1/-1/-1/",

            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Soldier
            },
            chinesename = "激光步枪",
            frenchName = "Fusil Laser",
            germanName = "Laser-Gewehr",
            spanishName = "Rifle láser"
        },


        new Weapon()
        {
            animationType = WeaponAnimation.Rifle,
            name = "[00FF00]Plazma Rifle[-]",
            quality = 2,
            basicAccuracyKoefficent = 0.9f,
            maxAmmo = 4,
            turnsNeed = 2,
            basicDamage = 38,
            model = 6,
            bulletNumber = 3,
            muzzleNumber = 6,
            accuracyToRangeType = 0,
            icon = "Rifle4",
            projectilesAmount = 1,
            projectilesCooldown = 0.25f,
            rusName = "[00FF00]Плазменная винтовка[-]",

            id = 6,
            mods = "-1/-1/-1/-1/",

            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Soldier
            },
            chinesename = "[00FF00]等离子步枪[-]",
            frenchName = "Fusil Plazma",
            germanName = "Plasmagewehr",
            spanishName = "Rifle de plasma"
        },


        new Weapon()
        {
            animationType = WeaponAnimation.Rifle,
            name = "Shotgun",
            quality = 1,
            basicAccuracyKoefficent = 1.1f,
            maxAmmo = 3,
            turnsNeed = 2,
            basicDamage = 12,
            model = 7,
            bulletNumber = 4,
            muzzleNumber = 7,
            accuracyToRangeType = 1,
            icon = "Shotgun",
            projectilesAmount = 5,
            projectilesCooldown = 0f,
            oneSound = true,
            rusName = "Дробовик",
            id = 7,
            mods = "-1/-1/-1/-1/",

            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Assault
            },
            chinesename = "霰弹枪",
            frenchName = "Fusil à Pompe",
            germanName = "Schrotflinte",
            spanishName = "Escopeta"
        },

        new Weapon()
        {
            animationType = WeaponAnimation.Rifle,
            name = "Assault Shotgun",
            quality = 2,
            basicAccuracyKoefficent = 1.1f,
            maxAmmo = 4,
            turnsNeed = 2,
            basicDamage = 15,
            model = 7,
            bulletNumber = 4,
            muzzleNumber = 7,
            accuracyToRangeType = 1,
            icon = "Shotgun",
            projectilesAmount = 5,
            projectilesCooldown = 0f,
            oneSound = true,
            rusName = "Штурмовой дробовик",
            id = 8,
            mods = "-1/-1/-1/-1/",

            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Assault
            },
            chinesename = "突击霰弹枪",
            frenchName = "Fusil à Pompe d’Assaut",
            germanName = "Sturmschrotflinte",
            spanishName = "Escopeta de asalto"
        },


        new Weapon()
        {
            animationType = WeaponAnimation.Rifle,
            name = "Sniper Rifle",
            quality = 1,
            basicAccuracyKoefficent = 1f,
            maxAmmo = 2,
            turnsNeed = 2,
            basicDamage = 48,
            model = 8,
            bulletNumber = 4,
            muzzleNumber = 8,
            accuracyToRangeType = 2,
            icon = "Sniper Rifle",
            projectilesAmount = 1,
            projectilesCooldown = 0f,
            requireFullturns = true,
            rusName = "Снайперская винтовка",
            id = 9,
            mods = "-1/-1/-1/-1/",

            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Soldier
            },
            chinesename = "狙击步枪",
            frenchName = "Fusil de Précision",
            germanName = "Scharfschützengewehr",
            spanishName = "Francotirador"
        },

        new Weapon()
        {
            animationType = WeaponAnimation.Rifle,
            name = "Federation Sniper Rifle",
            quality = 2,
            basicAccuracyKoefficent = 1.1f,
            maxAmmo = 3,
            turnsNeed = 2,
            basicDamage = 63,
            model = 8,
            bulletNumber = 4,
            muzzleNumber = 8,
            accuracyToRangeType = 2,
            icon = "Sniper Rifle",
            projectilesAmount = 1,
            projectilesCooldown = 0f,
            requireFullturns = true,
            rusName = "Федеральная снайперская винтовка",
            id = 10,
            mods = "-1/-1/-1/-1/",

            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Soldier
            },
            chinesename = "联邦狙击步枪",
            frenchName = "Fusil de Précision de la Fédération",
            germanName = "Föderales Scharfschützengewehr",
            spanishName = "Francotirador de la federación"
        },


        new Weapon()
        {
            animationType = WeaponAnimation.Rifle,
            name = "Hunting rifle",
            quality = 0,
            basicAccuracyKoefficent = 1.2f,
            maxAmmo = 4,
            turnsNeed = 2,
            basicDamage = 20,
            model = 9,
            bulletNumber = 11,
            muzzleNumber = 14,
            accuracyToRangeType = 0,
            icon = "HuntingRifle",
            projectilesAmount = 1,
            projectilesCooldown = 0f,
            oneSound = false,
            rusName = "Охотничья винтовка",
            id = 11,
            mods = "-1/-1/-1/-1/",
            supportedClasses = new List<PlayerClass>(),
            chinesename = "狩猎步枪",
            frenchName = "Fusil de Chasse",
            germanName = "Jagdgewehr",
            spanishName = "Rifle de caza"
        },

        new Weapon()
        {
            animationType = WeaponAnimation.Rifle,
            name = "Freezing gun",
            quality = 1,
            basicAccuracyKoefficent = 0.9f,
            maxAmmo = 5,
            turnsNeed = 2,
            basicDamage = 6,
            model = 10,
            bulletNumber = 12,
            muzzleNumber = 15,
            accuracyToRangeType = 0,
            icon = "FreezingGun",
            projectilesAmount = 4,
            projectilesCooldown = 0.2f,
            oneSound = false,
            rusName = "Замораживающая винтовка",
            id = 12,
            mods = "-1/-1/-1/-1/",
            supportedClasses = new List<PlayerClass>(),
            chinesename = "冷冻枪",
            frenchName = "Pistolet Givrant",
            germanName = "Frostgewehr",
            spanishName = "Pistola de hielo"
        },


        new Weapon()
        {
            animationType = WeaponAnimation.Melee,
            name = "Plazma sword",
            quality = 2,
            basicAccuracyKoefficent = 1.4f,
            maxAmmo = 0,
            turnsNeed = 2,
            basicDamage = 100,
            model = 11,
            bulletNumber = 0,
            muzzleNumber = 1,
            accuracyToRangeType = 3,
            icon = "Sword",
            projectilesAmount = 0,
            projectilesCooldown = 0f,
            rusName = "Плазменный меч",
            id = 13,
            mods = "-1/-1/",

            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Assault
            },
            chinesename = "等离子剑",
            frenchName = "Épée Plazma",
            germanName = "Plasma-Schwert",
            spanishName = "Espada de plasma"
        },


        new Weapon()
        {
            animationType = WeaponAnimation.Rifle,
            name = "SMG",
            quality = 0,
            basicAccuracyKoefficent = 0.75f,
            maxAmmo = 5,
            turnsNeed = 2,
            basicDamage = 6,
            model = 12,
            bulletNumber = 0,
            muzzleNumber = 9,
            accuracyToRangeType = 0,
            icon = "SMG",
            projectilesAmount = 4,
            projectilesCooldown = 0.08f,
            rusName = "СМГ",
            id = 14,
            mods = "-1/-1/-1/",
            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Support
            },
            chinesename = "SMG",
            frenchName = "Mitraillette",
            germanName = "Schweres Maschinengewehr",
            spanishName = "SMG"
        },


        new Weapon()
        {
            animationType = WeaponAnimation.Rifle,
            name = "Scattergun",
            quality = 0,
            basicAccuracyKoefficent = 0.8f,
            maxAmmo = 3,
            turnsNeed = 2,
            basicDamage = 7,
            model = 13,
            bulletNumber = 4,
            muzzleNumber = 7,
            accuracyToRangeType = 1,
            icon = "Scattergun",
            projectilesAmount = 5,
            projectilesCooldown = 0f,
            oneSound = true,
            rusName = "Обрез",
            id = 15,
            mods = "-1/-1/-1/-1/",
            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Assault
            },
            chinesename = "霰弹枪",
            frenchName = "Fusil à Dispersion",
            germanName = "Streugewehr",
            spanishName = "Arma de dispersión "
        },

        new Weapon()
        {
            animationType = WeaponAnimation.Rifle,
            name = "[00FF00]Railgun[-]",
            quality = 3,
            basicAccuracyKoefficent = 1.2f,
            maxAmmo = 4,
            turnsNeed = 2,
            basicDamage = 45,
            model = 14,
            bulletNumber = 6,
            muzzleNumber = 10,
            accuracyToRangeType = 2,
            icon = "Railgun",
            projectilesAmount = 1,
            projectilesCooldown = 0f,
            requireFullturns = true,
            rusName = "[00FF00]Рейлган[-]",
            id = 16,
            mods = "-1/-1/-1/-1/",

            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Soldier
            },
            chinesename = "轨道炮",
            frenchName = "Canon électrique",
            germanName = "Railgun",
            spanishName = "Cañonera"
        },

        new Weapon()
        {
            animationType = WeaponAnimation.Pistol,
            name = "[00FF00]Absorber[-]",
            quality = 3,
            basicAccuracyKoefficent = 1f,
            maxAmmo = 3,
            turnsNeed = 1,
            basicDamage = 30,
            model = 15,
            bulletNumber = 7,
            muzzleNumber = 0,
            accuracyToRangeType = 0,
            icon = "Absorber",
            projectilesAmount = 1,
            projectilesCooldown = 0.1f,
            rusName = "[00FF00]Поглотитель[-]",
            id = 17,
            mods = "-1/-1/-1/",

            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Support
            },
            chinesename = "减震器",
            frenchName = "Absorbeur",
            germanName = "Absorbierer",
            spanishName = "Absorber"
        },

        new Weapon()
        {
            animationType = WeaponAnimation.Rifle,
            name = "[00FF00]Black hole generator[-]",
            quality = 3,
            basicAccuracyKoefficent = 1f,
            maxAmmo = 2,
            turnsNeed = 2,
            basicDamage = 20,
            model = 16,
            bulletNumber = 8,
            muzzleNumber = 11,
            accuracyToRangeType = 0,
            icon = "BlackHoleGenerator",
            projectilesAmount = 1,
            projectilesCooldown = 0.25f,
            rusName = "[00FF00]Генератор черных дыр[-]",
            id = 18,
            mods = "-1/-1/-1/-1/",

            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Soldier
            },
            chinesename = "黑洞发电机",
            frenchName = "Générateur de trous noirs",
            germanName = "Schwarzes Loch-Generator",
            spanishName = "Generador de hoyo negro"
        },


        new Weapon()
        {
            animationType = WeaponAnimation.Rifle,
            name = "[00FF00]Lava cannon[-]",
            quality = 3,
            basicAccuracyKoefficent = 1.2f,
            maxAmmo = 5,
            turnsNeed = 2,
            basicDamage = 80,
            model = 17,
            bulletNumber = 9,
            muzzleNumber = 12,
            accuracyToRangeType = 1,
            icon = "LavaCannon",
            projectilesAmount = 1,
            projectilesCooldown = 0.1f,
            rusName = "[00FF00]Лава пушка[-]",
            id = 19,
            mods = "-1/-1/-1/",

            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Assault
            },
            chinesename = "熔岩大炮",
            frenchName = "Canon à Lave",
            germanName = "Lavakanone",
            spanishName = "Cañón de lava"
        },


        new Weapon()
        {
            animationType = WeaponAnimation.Rifle,
            name = "[00FF00]Lightning cannon[-]",
            quality = 3,
            basicAccuracyKoefficent = 1.2f,
            maxAmmo = 3,
            turnsNeed = 2,
            basicDamage = 40,
            model = 18,
            bulletNumber = 10,
            muzzleNumber = 13,
            accuracyToRangeType = 2,
            icon = "LightningCannon",
            projectilesAmount = 1,
            projectilesCooldown = 0f,
            requireFullturns = true,
            rusName = "[00FF00]Шоковая пушка[-]",
            id = 20,
            mods = "-1/-1/-1/-1/",

            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Soldier
            },
            chinesename = "闪电大炮",
            frenchName = "Canon Foudre",
            germanName = "Blitzkanone",
            spanishName = "Cañón eléctrico"
        },

        new Weapon()
        {
            animationType = WeaponAnimation.Rifle,
            name = "Grenade Launcher",
            quality = 0,
            basicAccuracyKoefficent = 1f,
            maxAmmo = 1,
            turnsNeed = 2,
            basicDamage = 14,
            model = 19,
            bulletNumber = 13,
            muzzleNumber = 16,
            accuracyToRangeType = 0,
            icon = "GrenadeLauncher",
            projectilesAmount = 1,
            projectilesCooldown = 0f,
            oneSound = false,
            rusName = "Гранатомет",
            id = 21,
            mods = "-1/-1/-1/-1/",

            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Assault
            },
            chinesename = "榴弹发射器",
            frenchName = "Lance-grenades",
            germanName = "Granatenwerfer",
            spanishName = "Lanzagranadas"
        },
        new Weapon()
        {
            animationType = WeaponAnimation.Rifle,
            name = "Minigun",
            quality = 2,
            basicAccuracyKoefficent = 0.7f,
            maxAmmo = 4,
            turnsNeed = 2,
            basicDamage = 10,
            model = 20,
            bulletNumber = 0,
            muzzleNumber = 17,
            accuracyToRangeType = 0,
            icon = "Minigun",
            projectilesAmount = 8,
            projectilesCooldown = 0.07f,
            rusName = "Пулемет",
            id = 22,
            mods = "-1/-1/-1/-1/",
            requireFullturns = true,
            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Soldier
            },
            chinesename = "机枪",
            frenchName = "Minigun",
            germanName = "Kleines Gewehr",
            spanishName = "Ametralladora"
        },

        new Weapon()
        {
            animationType = WeaponAnimation.Rifle,
            name = "XMXG Rifle",
            quality = 1,
            basicAccuracyKoefficent = 0.9f,
            maxAmmo = 5,
            turnsNeed = 2,
            basicDamage = 7,
            model = 21,
            bulletNumber = 0,
            muzzleNumber = 18,
            accuracyToRangeType = 0,
            icon = "XMXG",
            projectilesAmount = 5,
            projectilesCooldown = 0.1f,
            rusName = "XMXG Винтовка",
            id = 23,
            mods = "-1/-1/-1/-1/",

            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Soldier
            },
            chinesename = "XMXG步枪",
            frenchName = "Fusil XMXG",
            germanName = "XMXG-Gewehr",
            spanishName = "Rifle XMXG"
        },

        new Weapon()
        {
            animationType = WeaponAnimation.Rifle,
            name = "Flamethrower",
            quality = 2,
            basicAccuracyKoefficent = 0.7f,
            maxAmmo = 2,
            turnsNeed = 2,
            basicDamage = 20,
            model = 22,
            bulletNumber = 14,
            muzzleNumber = 19,
            accuracyToRangeType = 0,
            icon = "Flamethrower",
            projectilesAmount = 1,
            projectilesCooldown = 0.07f,
            rusName = "Огнемет",
            id = 24,
            mods = "-1/-1/-1/-1/",
            requireFullturns = true,
            supportedClasses = new List<PlayerClass>()
            {
                PlayerClass.Soldier
            },
            chinesename = "喷火器",
            frenchName = "Lance-flammes",
            germanName = "Flammenwerfer",
            spanishName = "Lanzallamas"
        },



        new Weapon(){
            animationType = WeaponAnimation.Melee,
            name = "Fists",
            quality = 0,
            basicAccuracyKoefficent = 1f,
            maxAmmo = 0,
            turnsNeed = 2,
            basicDamage = 40,
            model = -1,
            bulletNumber = 0,
            muzzleNumber = 1,
            accuracyToRangeType = 3,
            icon = "",
            projectilesAmount = 0,
            projectilesCooldown = 0f,
            rusName = "Кулаки",
            id = 25,
            mods = "-1/-1/",
            supportedClasses = new List<PlayerClass>(),
            chinesename = "拳",
            frenchName = "Poings",
            germanName = "Fausthandschuhe",
            spanishName = "Puños"
        },
        new Weapon(){
            animationType = WeaponAnimation.Melee,
            name = "Knife",
            quality = 0,
            basicAccuracyKoefficent = 1f,
            maxAmmo = 0,
            turnsNeed = 2,
            basicDamage = 20,
            model = 23,
            bulletNumber = 0,
            muzzleNumber = 1,
            accuracyToRangeType = 3,
            icon = "Knife",
            projectilesAmount = 0,
            projectilesCooldown = 0f,
            rusName = "Нож",
            id = 26,
            mods = "-1/-1/",
            supportedClasses = new List<PlayerClass>(),
            chinesename = "刀",
            frenchName = "Couteau",
            germanName = "Messer",
            spanishName = "cuchillo"
        }






    };
    /// <summary>
    /// Body armor catalog of 9 entries, each with id equal to its index. GetArmor reads both this
    /// array and its per-language name arrays by that same index, so their order and length must
    /// stay in step. Only Exo-suit and Mobility armor carry speed or dodge bonuses; the other
    /// entries differ only in armorBase, quality, model and icon.
    /// </summary>
    [System.NonSerialized]
    public static ArmorItem[] armorData = {
        new ArmorItem(){name = "Light armor", armorBase = 3, quality = 0, id = 0, model = 1, icon = "Armor1", mods = "-1"},
        new ArmorItem(){name = "Medium armor", armorBase = 8, quality = 1, id = 1, model = 2, icon = "Armor2", mods = "-1"},
        new ArmorItem(){name = "Heavy armor", armorBase = 12, quality = 2, id = 2, model = 3, icon = "Armor4", mods = "-1"},
        new ArmorItem(){name = "[00FF00]Exo-suit[-]", armorBase = 24, quality = 3, id = 3, model = 5, icon = "Armor3", speedBonus = -2, mods = "-1"},
        new ArmorItem(){name = "[00FF00]Mobility armor[-]", armorBase = 9, quality = 2, id = 4, model = 4, icon = "Armor5", speedBonus = 1, dodgeBonus = 10, mods = "-1"},
        new ArmorItem(){name = "Energy shield", armorBase = 5, quality = 1, id = 5, model = 1, icon = "Armor6", mods = "-1"},
        new ArmorItem(){name = "Transporting armor", armorBase = 4, quality = 1, id = 6, model = 6, icon = "Armor7", mods = "-1"},
        new ArmorItem(){name = "Regenerating armor", armorBase = 4, quality = 1, id = 7, model = 7, icon = "Armor8", mods = "-1"},
        new ArmorItem(){name = "Accelerating armor", armorBase = 4, quality = 1, id = 8, model = 8, icon = "Armor9", mods = "-1"},};
    /// <summary>
    /// Helmet catalog of 5 entries, each with id equal to its index and isHelmet true. Most give
    /// bonuses instead of armor: Lucky hat gives crit and dodge 3 each, Vizor gives accuracy 5 and
    /// Stimulating vizor gives resource 20. The two helmets give armorBase 2 and 5.
    /// </summary>
    public static ArmorItem[] helmetsData = {
        new ArmorItem(){name = "Lucky hat", armorBase = 0, quality = 0, id = 0, model = 0, icon = "Hat", isHelmet = true, critBonus = 3, dodgeBonus = 3},
        new ArmorItem(){name = "Vizor", armorBase = 0, quality = 0, id = 1, model = 1, icon = "Vizor", isHelmet = true, accuracyBonus = 5},
        new ArmorItem(){name = "Light helmet", armorBase = 2, quality = 0, id = 2, model = 2, icon = "LightHelmet", isHelmet = true},
        new ArmorItem(){name = "Heavy helmet", armorBase = 5, quality = 0, id = 3, model = 3, icon = "HeavyHelmet", isHelmet = true},
        new ArmorItem(){name = "Stimulating vizor", armorBase = 0, quality = 0, id = 4, model = 1, icon = "Vizor", isHelmet = true, resourceBonus = 20},


    };

    /// <summary>
    /// Five float tables of 20 entries each, so any index outside 0 to 19 throws
    /// IndexOutOfRangeException. EnemyAccuracy and StandartAccuracy start above 1 and fall to 0.2
    /// at the last index.
    /// </summary>
    public static float[] EnemyAccuracy = new float[]{1.3f, 1.3f, 1.3f, 1f, 0.98f, 0.94f, 0.9f, 0.86f, 0.82f, 0.78f, 0.74f, 0.7f, 0.65f, 0.6f, 0.6f, 0.6f, 0.5f, 0.4f, 0.4f, 0.2f};
    public static float[] StandartAccuracy = new float[] { 1.25f, 1.25f, 1.1f, 0.95f, 0.93f, 0.9f, 0.87f, 0.85f, 0.83f, 0.8f, 0.77f, 0.74f, 0.71f, 0.66f, 0.63f, 0.6f, 0.56f, 0.53f, 0.5f, 0.2f };
    /// <summary>
    /// Starts at 2, drops below 1 at index 6, and stays at 0.1 from index 11 on.
    /// </summary>
    public static float[] ShotgunAccuracy = new float[] { 2f, 2f, 1.8f, 1.5f, 1.3f, 1f, 0.7f, 0.6f, 0.3f, 0.2f, 0.2f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f };
    /// <summary>
    /// Is 1 at indices 0 and 1 and 0 everywhere else.
    /// </summary>
    public static float[] MeleeAccuracy = new float[] { 1f, 1f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f };
    /// <summary>
    /// Has the reverse shape: 0.3 at the first two indices, rising to 1 at index 7 and holding
    /// there.
    /// </summary>
    public static float[] SniperRifle = new float[] { 0.3f, 0.3f, 0.4f, 0.5f, 0.7f, 0.8f, 0.9f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };

    /// <summary>
    /// Builds a character with random looks, id and name but no weapons, equipment or unlock
    /// checks. weaponMain, weaponSecondary and secondaryEquipment stay null, and armor and helmet
    /// get the id -1 empty marker.
    /// </summary>
    public static Character GenerateEmptyCharacter()
    {
        Character newCharacter = new Character();

        newCharacter.health = 100;

        newCharacter.moveSpeed = 5;

        newCharacter.startdodge = 0;
        newCharacter.armorItem = new ArmorItem()
        {
            id = -1
        };
        newCharacter.helmetItem = new ArmorItem()
        {
            id = -1
        };
        newCharacter.currentSkills = new List<int>();

        // Appearance rolls use the int overload of Random.Range, whose upper bound is excluded:
        // skinColor 0 to 5, headVariation 0 to 6, glasses -1 to 3.
        newCharacter.skinColor = UnityEngine.Random.Range(0, 6);
        newCharacter.headVariation = UnityEngine.Random.Range(0, 7);
        newCharacter.glasses = UnityEngine.Random.Range(-1, 4);
        // Random.Range(0, 3) yields 0, 1 or 2, so only the PlayerClass values numbered 0, 1 and 2
        // can come out. Unlike GenerateRandomCharacter, this ignores currentUnlocks.
        newCharacter.playerClass = (PlayerClass)UnityEngine.Random.Range(0, 3);


        // bodyType ranges over 0 to 2, clothes 0 to 4 and voice 0 to 9. bodyType must be rolled
        // before the name switch below reads it.
        newCharacter.bodyType = UnityEngine.Random.Range(0, 3);
        newCharacter.clothes = UnityEngine.Random.Range(0, 5);
        newCharacter.voice = UnityEngine.Random.Range(0, 10);
        newCharacter.critChance = 5;
        // Any value from 0 to 99998.
        newCharacter.id = UnityEngine.Random.Range(0, 99999);
        // Body types 0 and 1 join a first name and a surname with a space, while body type 2 gets
        // a single first name.
        switch (newCharacter.bodyType)
        {
            case 0:
                // The arrays are declared in case 0, but the whole switch block is one scope, so
                // cases 1 and 2 reassign the same locals instead of declaring new ones. Each case
                // assigns them before reading, as C# definite assignment requires.
                string[] firstNamesBodyType1 = new string[]{"Augun", "Brack", "Rodrock", "Leif", "Athan", "Keithua", "Emymo", "Alard", "Danio", "Thomas"};
                string[] surnamesBodyType1 = new string[]{"Smith", "Maru", "Jalo", "Jones", "Eeexzee", "Davis", "Miller", "Wilson", "Moore", "Taylor", " X", " Smack-O"};
                // Random.Range(0, Length) can pick every index and never Length itself, since the
                // int overload excludes its upper bound.
                newCharacter.name = firstNamesBodyType1[UnityEngine.Random.Range(0, firstNamesBodyType1.Length)] + " " + surnamesBodyType1[UnityEngine.Random.Range(0, surnamesBodyType1.Length)];
                break;
            case 1:
                firstNamesBodyType1 = new string[]{"Kathy ", "Nifer", "Debra", "Risty", "Joyce", "Paula", "Jn", "Alama", "Ferra", "Plakua"};
                surnamesBodyType1 = new string[]{"Hezal", "Wroday", "Ramitch", "Patte", "Eeexzee", "Guezal", "Miller", "Flery", "Moore", "Taylor", " X", " Smack-O"};
                newCharacter.name = firstNamesBodyType1[UnityEngine.Random.Range(0, firstNamesBodyType1.Length)] + " " + surnamesBodyType1[UnityEngine.Random.Range(0, surnamesBodyType1.Length)];
                break;
            case 2:
                firstNamesBodyType1 = new string[]{"H'Sheri", "Betai", "Mazo", "H'Baki", "K'Ceane", "Goszo", "Mautau", "Coni", "Khagi Andant", "Tr'Ilid"};

                newCharacter.name = firstNamesBodyType1[UnityEngine.Random.Range(0, firstNamesBodyType1.Length)];
                break;
        }
        return newCharacter;
    }

    /// <summary>
    /// Gives the same random appearance and naming as GenerateEmptyCharacter, plus a class picked
    /// from the unlocked set and a class-specific starting loadout. Every class gets four empty
    /// equipment slots and empty armor and helmet.
    /// </summary>
    public static Character GenerateRandomCharacter()
    {
        Character newCharacter = new Character();

        newCharacter.health = 100;

        newCharacter.moveSpeed = 5;
        // The three base classes are always available. With both unlocks present, each of the five
        // classes has a 1 in 5 chance.
        List<PlayerClass> classToChoose = new List<PlayerClass>() { PlayerClass.Assault, PlayerClass.Soldier, PlayerClass.Support};
        // GameManager.instance is tested first, so generating without a manager falls back to the
        // three base classes instead of reading its unlocks.
        if(GameManager.instance && GameManager.instance.currentUnlocks.Contains(Unlock.PsionicClass))
        {
            classToChoose.Add(PlayerClass.Psionic);
        }
        if(GameManager.instance && GameManager.instance.currentUnlocks.Contains(Unlock.EngineerClass))
        {
            classToChoose.Add(PlayerClass.Engineer);
        }
        // Random.Range(0, Count) picks any list index with equal weight.
        newCharacter.playerClass = classToChoose[UnityEngine.Random.Range(0, classToChoose.Count)];

        // Loadouts by catalog index: Soldier gets 3 (Bandit Rifle) and Assault gets 15
        // (Scattergun), neither with a secondary. Support and Tinkerer get 14 (SMG) and Psionic
        // gets 1 (Revolver), each with pistol 0 as secondary. Engineer gets 11 (Hunting rifle)
        // with pistol 0.
        switch (newCharacter.playerClass)
        {
            case PlayerClass.Soldier:
                newCharacter.weaponMain = GetNewWeapon(3);
                // A Weapon with id -1 is the empty secondary slot; its other fields keep their
                // defaults.
                newCharacter.weaponSecondary = new Weapon()
                {
                    id = -1
                };
                // Four Equipment.Empty entries give the character four equipment slots, the same
                // count in every branch.
                newCharacter.secondaryEquipment = new List<Equipment>() { Equipment.Empty, Equipment.Empty, Equipment.Empty, Equipment.Empty};
                newCharacter.armorItem = new ArmorItem()
                {
                    id = -1
                };
                newCharacter.helmetItem = new ArmorItem()
                {
                    id = -1
                };
                break;                 
            case PlayerClass.Assault:
                newCharacter.weaponMain = GetNewWeapon(15);
                newCharacter.weaponSecondary = new Weapon()
                {
                    id = -1
                };
                newCharacter.secondaryEquipment = new List<Equipment>() { Equipment.Empty, Equipment.Empty, Equipment.Empty, Equipment.Empty };
                newCharacter.armorItem = new ArmorItem()
                {
                    id = -1
                };
                newCharacter.helmetItem = new ArmorItem()
                {
                    id = -1
                };
                break;                 
            // The empty case label makes Support share the Tinkerer branch below.
            case PlayerClass.Support:                
            case PlayerClass.Tinkerer:
                newCharacter.weaponMain = GetNewWeapon(14);
                // Each GetNewWeapon call builds a separate Weapon, so main and secondary never
                // share an object with each other or with the catalog entry, apart from the
                // supportedClasses list.
                newCharacter.weaponSecondary = GetNewWeapon(0);
                newCharacter.secondaryEquipment = new List<Equipment>() { Equipment.Empty, Equipment.Empty, Equipment.Empty, Equipment.Empty };
                newCharacter.armorItem = new ArmorItem()
                {
                    id = -1
                };
                newCharacter.helmetItem = new ArmorItem()
                {
                    id = -1
                };
                break;
            case PlayerClass.Psionic:
                newCharacter.weaponMain = GetNewWeapon(1);
                newCharacter.weaponSecondary = GetNewWeapon(0);
                newCharacter.secondaryEquipment = new List<Equipment>() { Equipment.Empty, Equipment.Empty, Equipment.Empty, Equipment.Empty};
                newCharacter.armorItem = new ArmorItem()
                {
                    id = -1
                };
                newCharacter.helmetItem = new ArmorItem()
                {
                    id = -1
                };
                break;
            case PlayerClass.Engineer:
                newCharacter.weaponMain = GetNewWeapon(11);
                newCharacter.weaponSecondary = GetNewWeapon(0);
                newCharacter.secondaryEquipment = new List<Equipment>() { Equipment.Empty, Equipment.Empty, Equipment.Empty, Equipment.Empty};
                newCharacter.armorItem = new ArmorItem()
                {
                    id = -1
                };
                newCharacter.helmetItem = new ArmorItem()
                {
                    id = -1
                };
                break;
        }

        newCharacter.currentSkills = new List<int>();
        newCharacter.critChance = 5;
        newCharacter.id = UnityEngine.Random.Range(0, 99999);

        // Uses the same appearance ranges as GenerateEmptyCharacter; bodyType is rolled
        // independently of playerClass.
        newCharacter.skinColor = UnityEngine.Random.Range(0, 6);
        newCharacter.headVariation = UnityEngine.Random.Range(0, 7);
        newCharacter.glasses = UnityEngine.Random.Range(-1, 4);

        newCharacter.bodyType = UnityEngine.Random.Range(0, 3);
        newCharacter.clothes = UnityEngine.Random.Range(0, 5);
        newCharacter.voice = UnityEngine.Random.Range(0, 10);
        // Same name rules as GenerateEmptyCharacter: body types 0 and 1 get a first name plus a
        // surname, and body type 2 a single name.
        switch (newCharacter.bodyType)
        {
            case 0:
                string[] firstNamesBodyType1 = new string[]{"Augun", "Brack", "Rodrock", "Leif", "Athan", "Keithua", "Emymo", "Alard", "Danio", "Thomas"};
                string[] surnamesBodyType1 = new string[]{"Smith", "Maru", "Jalo", "Jones", "Eeexzee", "Davis", "Miller", "Wilson", "Moore", "Taylor", " X", " Smack-O"};
                newCharacter.name = firstNamesBodyType1[UnityEngine.Random.Range(0, firstNamesBodyType1.Length)] + " " + surnamesBodyType1[UnityEngine.Random.Range(0, surnamesBodyType1.Length)];
                break;
            case 1:
                firstNamesBodyType1 = new string[]{"Kathy ", "Nifer", "Debra", "Risty", "Joyce", "Paula", "Jn", "Alama", "Ferra", "Plakua"};
                surnamesBodyType1 = new string[]{"Hezal", "Wroday", "Ramitch", "Patte", "Eeexzee", "Guezal", "Miller", "Flery", "Moore", "Taylor", " X", " Smack-O"};
                newCharacter.name = firstNamesBodyType1[UnityEngine.Random.Range(0, firstNamesBodyType1.Length)] + " " + surnamesBodyType1[UnityEngine.Random.Range(0, surnamesBodyType1.Length)];
                break;
            case 2:
                firstNamesBodyType1 = new string[]{"H'Sheri", "Betai", "Mazo", "H'Baki", "K'Ceane", "Goszo", "Mautau", "Coni", "Khagi Andant", "Tr'Ilid"};

                newCharacter.name = firstNamesBodyType1[UnityEngine.Random.Range(0, firstNamesBodyType1.Length)];
                break;
        }
        return newCharacter;
    }

    /// <summary>
    /// Returns a new Weapon filled from weaponsData[id]; an id outside 0 to 26 makes the array
    /// access throw IndexOutOfRangeException. The listed fields are copied one by one.
    /// supportedClasses is a List, so the new weapon shares the catalog's list object: adding to it
    /// on one weapon changes the catalog entry and every weapon made from it.
    /// </summary>
    public static Weapon GetNewWeapon(int id)
    {
        return new Weapon()
        {
            id = weaponsData[id].id,
            animationType = weaponsData[id].animationType,
            name = weaponsData[id].name,
            quality = weaponsData[id].quality,
            basicAccuracyKoefficent = weaponsData[id].basicAccuracyKoefficent,
            maxAmmo = weaponsData[id].maxAmmo,
            turnsNeed = weaponsData[id].turnsNeed,
            basicDamage = weaponsData[id].basicDamage,
            model = weaponsData[id].model,
            bulletNumber = weaponsData[id].bulletNumber,
            muzzleNumber = weaponsData[id].muzzleNumber,
            accuracyToRangeType = weaponsData[id].accuracyToRangeType,
            icon = weaponsData[id].icon,
            projectilesAmount = weaponsData[id].projectilesAmount,
            projectilesCooldown = weaponsData[id].projectilesCooldown,
            rusName = weaponsData[id].rusName,
            mods = weaponsData[id].mods,
            frenchName = weaponsData[id].frenchName,
            chinesename = weaponsData[id].chinesename,
            oneSound = weaponsData[id].oneSound,
            requireFullturns = weaponsData[id].requireFullturns,
            supportedClasses = weaponsData[id].supportedClasses
        };
    }
    /// <summary>
    /// Copies the same field set from an existing Weapon instead of the catalog. The result is
    /// independent of the source except for supportedClasses, which stays the same list object. A
    /// null source throws NullReferenceException on the first field read.
    /// </summary>
    public static Weapon GetNewWeapon(Weapon source)
    {
        return new Weapon()
        {
            id = source.id,
            animationType = source.animationType,
            name = source.name,
            quality = source.quality,
            basicAccuracyKoefficent = source.basicAccuracyKoefficent,
            maxAmmo = source.maxAmmo,
            turnsNeed = source.turnsNeed,
            basicDamage = source.basicDamage,
            model = source.model,
            bulletNumber = source.bulletNumber,
            muzzleNumber = source.muzzleNumber,
            accuracyToRangeType = source.accuracyToRangeType,
            icon = source.icon,
            projectilesAmount = source.projectilesAmount,
            projectilesCooldown = source.projectilesCooldown,
            rusName = source.rusName,
            mods = source.mods,
            frenchName = source.frenchName,
            chinesename = source.chinesename,
            oneSound = source.oneSound,
            requireFullturns = source.requireFullturns,
            supportedClasses = source.supportedClasses
        };
    }

    public string GetStats()
    {
        return string.Empty;
    }
    public void SetStats()
    {
        
    }

    /// <summary>
    /// Adds trait-scaled experience and then turns it into levels, possibly several in one call. At
    /// the end it requests an achievement from SteamManager whenever the resulting level is 7.
    /// </summary>
    public void AddExperience(int expAdd)
    {
        // Level 10 is the top reachable level: the loop below never raises level past levelThresholds.Length
        // - 1. Experience gained at the cap is dropped, not banked.
        if(level == 10)
        {
            return;
        }
        // Dumb and Smart each move the multiplier by 0.2 and cancel out when both are present,
        // giving 0.8, 1.0 or 1.2.
        float expMultiplier = 1f;
        if(traits.Contains(Trait.Dumb))
        {
            expMultiplier -= 0.2f;
        }
        if(traits.Contains(Trait.Smart))
        {
            expMultiplier += 0.2f;
        }
        // The int cast truncates toward zero, so with Dumb a gain of 7 becomes 7 * 0.8 = 5.6 and
        // adds 5. A negative expAdd lowers experience, but the loop below never lowers level.
        experience += (int)((expAdd) * expMultiplier);
        // levelThresholds[level] is the cost of leaving that level: 150 from level 1 to 2, rising
        // to 2500 from level 9 to 10.
        int[] levelThresholds = new int[]{0,150,350,500,700,900,1200,1500,2000,2500,3500};

        // Each level's threshold is consumed from experience, so experience holds progress inside
        // the current level, not a lifetime total. Example: level 1 with 140 exp gaining 400 gives
        // 540; 540 >= 150 goes to level 2 with 390; 390 >= 350 goes to level 3 with 40; 40 < 500
        // stops. The length bound stops the loop at level 10, since levelThresholds has 11 entries.
        while(level < levelThresholds.Length - 1 && experience >= levelThresholds[level])
        {
            experience -= levelThresholds[level];
            level++;
        }
        // Runs on every call that ends at level 7, not only on the call that first reaches it. It
        // is skipped when a single call jumps from below 7 straight past it.
        if(level == 7)
        {
            SteamManager.Instance.GetAchievement(6);
        }
    }


    /// <summary>
    /// Builds an ArmorItem from armorData or helmetsData depending on isHelmet, tags it with the
    /// given archetype, and replaces its name with a translation when Localization.language matches
    /// one of five values. A negative id returns only the id -1 empty marker without touching any
    /// table. An id beyond the chosen table throws IndexOutOfRangeException.
    /// </summary>
    public static ArmorItem GetArmor(int id, bool isHelmet, int archetype)
    {
        ArmorItem armor;
        armor = new ArmorItem();
        // The item returned here holds default values apart from id, with a null name and
        // archetype 0.
        if(id < 0)
        {
            armor.id = -1;
            return armor;
        }
        // Catalog fields are copied one at a time. Because ArmorItem is a struct, the result is
        // independent of the catalog entry.
        if (isHelmet == false)
        {
            
            armor.name = armorData[id].name;
            armor.id = id;
            armor.quality = armorData[id].quality;
            armor.armorBase = armorData[id].armorBase;
            armor.model = armorData[id].model;
            armor.icon = armorData[id].icon;
            armor.speedBonus = armorData[id].speedBonus;
            armor.isHelmet = isHelmet;
            armor.critBonus = armorData[id].critBonus;
            armor.dodgeBonus = armorData[id].dodgeBonus;
            armor.accuracyBonus = armorData[id].accuracyBonus;
            armor.resourceBonus = armorData[id].resourceBonus;

            // archetype comes from the caller, not the catalog, so the same id can yield items
            // with different archetypes.
            armor.archetype = archetype;
            // A language not matched here keeps the catalog's English name. The translation arrays
            // are indexed by the same id, so their order must match armorData.
            switch (Localization.language)
            {
                case "Russian":
                    string[] rusNameArray = new string[]{ "Легкая броня", "Средняя броня", "Тяжелая костюм", "Экзокостюм", "Штурмовой костюм", "Энергощит", "Транспортная броня", "Регенерирующая броня", "Ускоряющая броня" };
                    armor.name = rusNameArray[id];
                    break;
                case "Chinese":
                    string[] chineseNameArray = new string[] { "轻甲", "中型装甲", "重装甲", "外切套装", "流动装甲", "能量盾", "快速装甲", "再生盔甲", "速度装甲" };
                    armor.name = chineseNameArray[id];
                    break;
                case "French":
                    string[] frenchNameArray = new string[]{ "Armure Légère", "Armure Moyenne", "Armure Lourde", "Exosquelette", "Armure de Mobilité", "Bouclier Énergétique", "Costume de puissance", "Costume de puissance", "Costume de puissance" };
                    armor.name = frenchNameArray[id];
                    break;
                case "German":
                    string[] germanNamesArray = new string[]{ "Leichte Rüstung", "Mittlere Rüstung", "Schwere Rüstung", "Exo-Anzug", "Mobilitätsrüstung", "Energieschild", "Poweranzug", "Poweranzug", "Poweranzug" };
                    armor.name = germanNamesArray[id];
                    break;
                case "Spanish":
                    string[] spanishNamesArray = new string[]{ "Armadura ligera", "Armadura media", "Armadura pesada", "Traje ", "Armadura ágil", "Escudo de energía", "armadura de poder", "armadura de poder", "armadura de poder" };
                    armor.name = spanishNamesArray[id];
                    break;
            }
        }
            
        else
        {
            // Mirrors the armor branch but reads helmetsData, whose entries hold the only non-zero
            // critBonus, accuracyBonus and resourceBonus values in either catalog.
            armor.name = helmetsData[id].name;
            armor.id = id;
            armor.quality = helmetsData[id].quality;
            armor.armorBase = helmetsData[id].armorBase;
            armor.model = helmetsData[id].model;
            armor.icon = helmetsData[id].icon;
            armor.speedBonus = helmetsData[id].speedBonus;
            armor.isHelmet = isHelmet;
            armor.critBonus = helmetsData[id].critBonus;
            armor.dodgeBonus = helmetsData[id].dodgeBonus;
            armor.accuracyBonus = helmetsData[id].accuracyBonus;
            armor.resourceBonus = helmetsData[id].resourceBonus;
            armor.archetype = archetype;
            // Helmet names are translated by the same id, so these arrays must follow helmetsData
            // order; unmatched languages keep the catalog name.
            switch (Localization.language)
            {
                case "Russian":
                    string[] rusNameArray = new string[]{ "Счастливая шляпа", "Визор", "Легкий шлем", "Тяжелый шлем", "Стимулирующий визор", "" };
                    armor.name = rusNameArray[id];
                    break;
                case "Chinese":
                    string[] chineseNameArray = new string[] { "幸运帽", "面颊", "轻型头盔", "重型头盔", "刺激帽舌", "" };
                    armor.name = chineseNameArray[id];
                    break;
                case "French":
                    string[] frenchNameArray = new string[]{ "Chapeau Chanceux", "Visière", "Casque Léger", "Casque Lourd", "Visière Stimulante", "" };
                    armor.name = frenchNameArray[id];
                    break;
                case "German":
                    string[] germanNamesArray = new string[]{ "Glückshut", "Visier", "Leichter Helm", "Schwerer Helm", "Stimulierendes Visier", "" };
                    armor.name = germanNamesArray[id];
                    break;
                case "Spanish":
                    string[] spanishNamesArray = new string[]{ "Sombrero de fortuna", "Visor", "Casco ligero", "Casco pesado", "Visor estimulante", "" };
                    armor.name = spanishNamesArray[id];
                    break;
            }
        }
        // Returned by value, so changes to the caller's copy never write back into armorData or
        // helmetsData.
        return armor;
    }
}
