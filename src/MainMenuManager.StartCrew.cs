/*
 * Builds the three-member starting crew on the main menu and keeps each member's gear, class icon,
 * tooltip, 3D model and equipment label in step with its class. RefreshStartCrew rebuilds all
 * three slots from the class already stored in startCrew. OnNextEquipmnet moves one slot to the
 * next class in a cycle: the built-in classes first, filtered by currentUnlocks, then every class
 * supplied by loaded mods. Both paths use the same per-class loadouts. Mod classes are found by
 * matching the stored mod name and class name against ModImplementationManager.instance.mods, so
 * those two strings must stay set while a slot holds PlayerClass.Custom.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class MainMenuManager : MonoBehaviour
{
    /// <summary>
    /// Class icons, one per crew slot and indexed like startCrew. Each icon's GameObject must carry
    /// a Tooltip component, because both methods fetch it with GetComponent and write to it
    /// directly.
    /// </summary>
    public UISprite[] classSprites;

    /// <summary>
    /// Preview models, one per crew slot. Each one is re-skinned from its Character after every
    /// class change.
    /// </summary>
    public CharacterModelRandomization[] models;

    /// <summary>
    /// The three starting characters. Their playerClass, modNameForClass and classNameForClass
    /// fields drive every loadout and UI choice in this file.
    /// </summary>
    private Character[] startCrew;

    /// <summary>
    /// Labels that show each slot's starting equipment name. For mod classes they show the class
    /// name instead.
    /// </summary>
    public UILabel[] equipLabels;

    /// <summary>
    /// Reapplies the loadout and UI for all three slots from each character's current playerClass,
    /// without changing any class. It repeats the same per-class switch as OnNextEquipmnet, so a
    /// loadout change made in one method must also be made in the other.
    /// </summary>
    private void RefreshStartCrew()
    {
        // The bound is fixed at 3. startCrew, classSprites, models and equipLabels must each hold
        // at least three entries, or this loop throws.
        for (int i = 0; i < 3; i++)
        {
            // Each case replaces every equipment field of the character, so gear left from an
            // earlier class never survives a class change.
            switch (this.startCrew[i].playerClass)
            {
                case PlayerClass.Soldier:
                    // The main weapon comes from Character.GetNewWeapon with a fixed id for this
                    // class.
                    this.startCrew[i].weaponMain = Character.GetNewWeapon(3);
                    // A Weapon with id -1 fills the backup slot, so the field holds an object
                    // rather than null. Every class except Support uses this pattern.
                    this.startCrew[i].weaponSecondary = new Weapon
                    {
                        id = -1
                    };
                    // A new list of four Equipment.Empty entries is built each time, so the
                    // character never shares a list with a previous loadout.
                    this.startCrew[i].secondaryEquipment = new List<Equipment>
                    {
                        Equipment.Empty,
                        Equipment.Empty,
                        Equipment.Empty,
                        Equipment.Empty
                    };
                    // Armor and helmet are both reset to ArmorItem objects with id -1, the same
                    // placeholder convention used for the backup weapon.
                    this.startCrew[i].armorItem = new Character.ArmorItem
                    {
                        id = -1
                    };
                    this.startCrew[i].helmetItem = new Character.ArmorItem
                    {
                        id = -1
                    };
                    // The sprite name picks the icon, and the six tooltip fields hold one
                    // description per supported language. The Custom case writes only text and
                    // russianText.
                    this.classSprites[i].spriteName = "ShooterClass";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().text = "Shooter class wields wide range of rifles, and focuses on dealing damage in long range";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().spText = "La clase Shooter maneja una amplia gama de rifles y se enfoca en infligir daño a larga distancia";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().russianText = "Стрелок использует широкий арсенал винтовок и специализируется на уроне на дальнем расстоянии";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().frText = "La classe des tireurs utilise une large gamme de fusils et se concentre sur les dégâts à longue portée";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().geText = "Die Shooter-Klasse verfügt über eine große Auswahl an Gewehren und konzentriert sich darauf, auf große Entfernung Schaden zu verursachen";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().chineseText = "射擊類使用各種各樣的步槍，並專注於遠距離造成傷害";
                    break;

                case PlayerClass.Assault:
                    // The Assault loadout differs from the Soldier one only in the main weapon id
                    // and the UI strings.
                    this.startCrew[i].weaponMain = Character.GetNewWeapon(15);
                    this.startCrew[i].weaponSecondary = new Weapon
                    {
                        id = -1
                    };
                    this.startCrew[i].secondaryEquipment = new List<Equipment>
                    {
                        Equipment.Empty,
                        Equipment.Empty,
                        Equipment.Empty,
                        Equipment.Empty
                    };
                    this.startCrew[i].armorItem = new Character.ArmorItem
                    {
                        id = -1
                    };
                    this.startCrew[i].helmetItem = new Character.ArmorItem
                    {
                        id = -1
                    };
                    this.classSprites[i].spriteName = "BerserkerClass";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().text = "Assault class wields shotguns, and focuses on quickly moving on the field, absorbing a lot of damage and dealing heavy damage in close range";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().spText = "La clase de asalto empuña escopetas y se enfoca en moverse rápidamente en el campo, absorbiendo mucho daño y causando mucho daño a corta distancia";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().russianText = "Штурмовик использует дробовики и специализируется на быстром перемещении по полю, нанесении урона в ближнем бою";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().frText = "La classe d'assaut utilise des fusils de chasse et se concentre sur les déplacements rapides sur le terrain, absorbe beaucoup de dégâts et inflige de lourds dégâts à courte distance.";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().geText = "Die Angriffsklasse führt Schrotflinten und konzentriert sich darauf, sich schnell auf dem Spielfeld zu bewegen, viel Schaden zu absorbieren und schweren Schaden aus nächster Nähe zu verursachen";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().chineseText = "突擊類使用霰彈槍，專注於快速移動戰場，吸收大量傷害並近距離造成重傷";
                    break;

                case PlayerClass.Support:
                    this.startCrew[i].weaponMain = Character.GetNewWeapon(14);
                    // Support is the only built-in class whose backup slot gets a real weapon from
                    // GetNewWeapon instead of an id -1 placeholder.
                    this.startCrew[i].weaponSecondary = Character.GetNewWeapon(0);
                    this.startCrew[i].secondaryEquipment = new List<Equipment>
                    {
                        Equipment.Empty,
                        Equipment.Empty,
                        Equipment.Empty,
                        Equipment.Empty
                    };
                    this.startCrew[i].armorItem = new Character.ArmorItem
                    {
                        id = -1
                    };
                    this.startCrew[i].helmetItem = new Character.ArmorItem
                    {
                        id = -1
                    };
                    this.classSprites[i].spriteName = "SupportClass";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().text = "Support class uses huge amount of abilities to heal and support allies, scout territory and control enemies";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().spText = "La clase de apoyo usa una gran cantidad de habilidades para sanar y apoyar a los aliados, explorar territorio y controlar enemigos";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().russianText = "Поддержка использует широкий арсенал умений чтобы лечить, поддерживать союзников и контролировать врагов";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().frText = "La classe de soutien utilise d'énormes capacités pour soigner et soutenir ses alliés, explorer le territoire et contrôler ses ennemis";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().geText = "Die Unterstützungsklasse nutzt eine Vielzahl von Fähigkeiten, um Verbündete zu heilen und zu unterstützen, Territorium zu erkunden und Feinde zu kontrollieren";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().chineseText = "支持類使用大量的能力來治療和支持盟友，偵察領土和控制敵人";
                    break;

                case PlayerClass.Psionic:
                    // The Psionic loadout follows the single-weapon pattern, with its own main
                    // weapon id.
                    this.startCrew[i].weaponMain = Character.GetNewWeapon(1);
                    this.startCrew[i].weaponSecondary = new Weapon
                    {
                        id = -1
                    };
                    this.startCrew[i].secondaryEquipment = new List<Equipment>
                    {
                        Equipment.Empty,
                        Equipment.Empty,
                        Equipment.Empty,
                        Equipment.Empty
                    };
                    this.startCrew[i].armorItem = new Character.ArmorItem
                    {
                        id = -1
                    };
                    this.startCrew[i].helmetItem = new Character.ArmorItem
                    {
                        id = -1
                    };
                    this.classSprites[i].spriteName = "PsionicClass";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().text = "Psionic class can buff allies and uses psionic abilities to control and destroy enemies";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().spText = "La clase psiónica puede mejorar a los aliados y usa habilidades psiónicas para controlar y destruir enemigos.";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().russianText = "Псионик может поддерживать союзников и использовать псионические умения чтобы контролировать и уничтожать врагов";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().frText = "La classe psionique peut améliorer ses alliés et utilise ses capacités pour contrôler et détruire ses ennemis.";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().geText = "Die psionische Klasse kann Verbündete stärken und nutzt psionische Fähigkeiten, um Feinde zu kontrollieren und zu zerstören";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().chineseText = "靈能級可以增強盟友並使用靈能技能來控制和摧毀敵人";
                    break;

                case PlayerClass.Engineer:
                    // The Engineer loadout follows the single-weapon pattern, with its own main
                    // weapon id.
                    this.startCrew[i].weaponMain = Character.GetNewWeapon(11);
                    this.startCrew[i].weaponSecondary = new Weapon
                    {
                        id = -1
                    };
                    this.startCrew[i].secondaryEquipment = new List<Equipment>
                    {
                        Equipment.Empty,
                        Equipment.Empty,
                        Equipment.Empty,
                        Equipment.Empty
                    };
                    this.startCrew[i].armorItem = new Character.ArmorItem
                    {
                        id = -1
                    };
                    this.startCrew[i].helmetItem = new Character.ArmorItem
                    {
                        id = -1
                    };
                    this.classSprites[i].spriteName = "EngineerClass";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().text = "Engineer class can construct different drones and assign them to your soldiers";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().spText = "La clase de ingeniero puede construir diferentes drones y asignarlos a tus soldados";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().russianText = "Инженер может коструировать различных дронов и назначать их вашим солдатам";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().frText = "La classe d'ingénieurs peut construire différents drones et les attribuer à vos soldats";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().geText = "Die Ingenieurklasse kann verschiedene Drohnen bauen und sie Ihren Soldaten zuweisen";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().chineseText = "工程師班可以構建不同的無人機並將它們分配給你的士兵";
                    break;

                case PlayerClass.Tinkerer:
                    // Tinkerer asks for the same main weapon id as Support (14) but gets no backup
                    // weapon.
                    this.startCrew[i].weaponMain = Character.GetNewWeapon(14);
                    this.startCrew[i].weaponSecondary = new Weapon
                    {
                        id = -1
                    };
                    this.startCrew[i].secondaryEquipment = new List<Equipment>
                    {
                        Equipment.Empty,
                        Equipment.Empty,
                        Equipment.Empty,
                        Equipment.Empty
                    };
                    this.startCrew[i].armorItem = new Character.ArmorItem
                    {
                        id = -1
                    };
                    this.startCrew[i].helmetItem = new Character.ArmorItem
                    {
                        id = -1
                    };
                    this.classSprites[i].spriteName = "TinkererClass";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().text = "Tinkerer class uses different grenades and gadgets to apply different area effects on the battlefield";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().spText = "La clase Tinkerer usa diferentes granadas y artilugios para aplicar diferentes efectos de área en el campo de batalla.";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().russianText = "Подрывник использует различные гранаты и гаджеты чтобы создавать различные эффекты на поле боя";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().frText = "La classe Tinkerer utilise différents grenades et gadgets pour appliquer différents effets de zone sur le champ de bataille.";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().geText = "Die Tüftlerklasse verwendet verschiedene Granaten und Geräte, um verschiedene Flächeneffekte auf dem Schlachtfeld anzuwenden";
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().chineseText = "Tinkerer類使用不同的手榴彈和小工具在戰場上應用不同的區域效果";
                    break;

                case PlayerClass.Custom:
                    // Both indices start at 0. If no mod and class match the stored names, the
                    // lookup below leaves them there, and the first mod's first class is used.
                    int indexInMod = 0;
                    int indexInClass = 0;
                    // The nested scan has no break, so if several mods or classes share the stored
                    // names, the last match wins.
                    for (int m = 0; m < ModImplementationManager.instance.mods.Count; m++)
                    {
                        if (ModImplementationManager.instance.mods[m].name == this.startCrew[i].modNameForClass)
                        {
                            for (int c = 0; c < ModImplementationManager.instance.mods[m].playerClasses.Count; c++)
                            {
                                if (ModImplementationManager.instance.mods[m].playerClasses[c].name == this.startCrew[i].classNameForClass)
                                {
                                    indexInMod = m;
                                    indexInClass = c;
                                }
                            }
                        }
                    }

                    // Main weapon
                    if (ModImplementationManager.instance.mods[indexInMod].playerClasses[indexInClass].startweapon < Character.weaponsData.Length)
                    {
                        // A startweapon value below Character.weaponsData.Length is treated as a
                        // built-in weapon id and passed to GetNewWeapon.
                        this.startCrew[i].weaponMain = Character.GetNewWeapon(ModImplementationManager.instance.mods[indexInMod].playerClasses[indexInClass].startweapon);
                    }
                    else
                    {
                        // Values at or above weaponsData.Length index the mod's own customWeapons
                        // list, offset by the built-in count. For example, with 20 built-in
                        // weapons a startweapon of 22 selects customWeapons[2].
                        this.startCrew[i].weaponMain = ModImplementationManager.instance.mods[indexInMod].customWeapons[ModImplementationManager.instance.mods[indexInMod].playerClasses[indexInClass].startweapon - Character.weaponsData.Length];
                    }

                    // Backup weapon
                    this.startCrew[i].weaponSecondary = new Weapon
                    {
                        id = -1
                    };

                    // Mod classes get the same four empty secondary equipment slots as the
                    // built-in classes.
                    this.startCrew[i].secondaryEquipment = new List<Equipment>
                {
                    Equipment.Empty,
                    Equipment.Empty,
                    Equipment.Empty,
                    Equipment.Empty
                };

                    // Armor and helmet use the id -1 placeholder here too.
                    this.startCrew[i].armorItem = new Character.ArmorItem
                    {
                        id = -1
                    };

                    this.startCrew[i].helmetItem = new Character.ArmorItem
                    {
                        id = -1
                    };

                    // The mod class stores its icon and iconColor as indices into
                    // SteamWorkshopManager's classPossibleIcons and classPossibleColors arrays,
                    // and those indices must lie within the array bounds.
                    this.classSprites[i].spriteName = SteamWorkshopManager.classPossibleIcons[ModImplementationManager.instance.mods[indexInMod].playerClasses[indexInClass].icon];
                    this.classSprites[i].color = SteamWorkshopManager.classPossibleColors[ModImplementationManager.instance.mods[indexInMod].playerClasses[indexInClass].iconColor];
                    // For mod classes the tooltip simply shows the class name, in the default and
                    // Russian fields only.
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().text = this.startCrew[i].classNameForClass;
                    this.classSprites[i].gameObject.GetComponent<Tooltip>().russianText = this.startCrew[i].classNameForClass;
                    break;
            }


            // This runs after the switch, so the model is skinned from the character's new class
            // and gear.
            this.models[i].ActivateSkin(this.startCrew[i]);
            // Mod classes take their label from the class name. The continue skips the language
            // switch, which indexes arrays by the built-in enum value.
            if (this.startCrew[i].playerClass == PlayerClass.Custom)
            {
                this.equipLabels[i].text = this.startCrew[i].classNameForClass;
                continue;
            }
            // Localization.language picks one of six name arrays. If it matches none of these
            // strings, the label keeps its previous text.
            switch (Localization.language)
            {
                case "English":
                    // Each array is indexed by the integer value of PlayerClass, so it needs an
                    // entry at the position of every built-in class.
                    this.equipLabels[i].text = this.startEquipNames[(int)this.startCrew[i].playerClass];
                    break;

                case "Russian":
                    this.equipLabels[i].text = this.startEquipNamesRus[(int)this.startCrew[i].playerClass];
                    break;

                case "Chinese":
                    this.equipLabels[i].text = this.startEquipNamesCN[(int)this.startCrew[i].playerClass];
                    break;

                case "French":
                    this.equipLabels[i].text = this.startEquipNamesFr[(int)this.startCrew[i].playerClass];
                    break;

                case "German":
                    this.equipLabels[i].text = this.startEquipNamesGer[(int)this.startCrew[i].playerClass];
                    break;

                case "Spanish":
                    this.equipLabels[i].text = this.startEquipNamesSP[(int)this.startCrew[i].playerClass];
                    break;

            }
        }
    }


    /// <summary>
    /// Advances one crew slot to its next class, then rebuilds that slot's gear, icon, tooltip,
    /// model and label. It is an event handler that receives the clicked GameObject, and that
    /// object's name identifies the slot.
    /// </summary>
    public void OnNextEquipmnet(GameObject go)
    {
        // The clicked object's name must be a slot number from 0 to 2. Convert.ToInt32 throws a
        // FormatException on a non-numeric name, and a value outside that range fails at the array
        // index below.
        int slot = Convert.ToInt32(go.name);
        List<PlayerClass> availableClasses;
        // The list order sets the cycle order. The three base classes are always offered, starting
        // with Assault.
        availableClasses = new List<PlayerClass>
        {
            PlayerClass.Assault,
            PlayerClass.Soldier,
            PlayerClass.Support
        };

        // Unlocked classes are appended after the base three, in the fixed order Psionic,
        // Engineer, Tinkerer. With all three unlocked, Support is followed by Psionic.
        if (this.currentUnlocks.Contains(Unlock.PsionicClass))
        {
            availableClasses.Add(PlayerClass.Psionic);
        }
        
        if (this.currentUnlocks.Contains(Unlock.EngineerClass))
        { 
            availableClasses.Add(PlayerClass.Engineer);
        }
        if (this.currentUnlocks.Contains(Unlock.TinkererClass))
        {
            availableClasses.Add(PlayerClass.Tinkerer);
        }

        // classmodnames and classnames are parallel lists: entry k of each names the mod and the
        // class of the k-th mod class, in mod order and then class order.
        List<string> classmodnames = new List<string>();
        List<string> classnames = new List<string>();
        for (int m = 0; m < ModImplementationManager.instance.mods.Count; m++)
        {
            // Custom joins the cycle, once and last, only when at least one mod defines a class.
            // This guarantees classnames is non-empty whenever Custom can be chosen.
            if (ModImplementationManager.instance.mods[m].playerClasses.Count > 0)
            {
                if (!availableClasses.Contains(PlayerClass.Custom))
                {
                    availableClasses.Add(PlayerClass.Custom);
                }
                for (int c = 0; c < ModImplementationManager.instance.mods[m].playerClasses.Count; c++)
                {
                    // Both lists are filled together, so their counts and indices always match.
                    classmodnames.Add(ModImplementationManager.instance.mods[m].name);
                    classnames.Add(ModImplementationManager.instance.mods[m].playerClasses[c].name);
                }
            }
        }

        // A built-in class steps through availableClasses. A custom class steps through the
        // flattened mod class list instead.
        if (this.startCrew[slot].playerClass != PlayerClass.Custom)
        {
            // Mathf.Repeat wraps the next index around the list length. With [Assault, Soldier,
            // Support], Support at index 2 gives Repeat(3, 3) = 0, which is Assault. If the
            // current class is not in the list, IndexOf returns -1, so the result is index 0.
            this.startCrew[slot].playerClass = availableClasses[(int)Mathf.Repeat((float)(availableClasses.IndexOf(this.startCrew[slot].playerClass) + 1), (float)availableClasses.Count)];
            if (this.startCrew[slot].playerClass == PlayerClass.Custom)
            {
                // On entering Custom, the slot starts at the first mod class. classnames[0] exists
                // because Custom is only offered when classnames has entries.
                this.startCrew[slot].classNameForClass = classnames[0];
                this.startCrew[slot].modNameForClass = classmodnames[0];
            }
        }
        else
        {
            // The position is looked up by class name only, so for two classes with the same name
            // the first one is found. A name that is not found gives -1, so the step below selects
            // entry 0.
            int indexOfClass = classnames.IndexOf(this.startCrew[slot].classNameForClass);
            // Example with three mod classes: indices 0 and 1 advance to the next class, and index
            // 2 wraps back to a built-in class.
            if (indexOfClass < classnames.Count-1)
            {
                //if this is not the last class in list then go to next one
                this.startCrew[slot].classNameForClass = classnames[indexOfClass+1];
                this.startCrew[slot].modNameForClass = classmodnames[indexOfClass + 1];
            }
            else
            {
                //else go back to the first class
                this.startCrew[slot].playerClass = PlayerClass.Assault;
                // The mod and class names are cleared because the slot no longer refers to a mod
                // class.
                this.startCrew[slot].classNameForClass = string.Empty;
                this.startCrew[slot].modNameForClass = string.Empty;
            }
        }
        
        // The tint is reset first so that a color applied by a mod class does not stay on a
        // built-in icon. The Custom case below sets its own color again.
        this.classSprites[slot].color = Color.white;
        // The cases match those in RefreshStartCrew line for line, except that the Custom case
        // here looks up the names for a single slot.
        switch (this.startCrew[slot].playerClass)
        {
            case PlayerClass.Soldier:
                // The Soldier main weapon uses the same fixed id as in RefreshStartCrew.
                this.startCrew[slot].weaponMain = Character.GetNewWeapon(3);
                this.startCrew[slot].weaponSecondary = new Weapon
                {
                    id = -1
                };

                // A new four-slot empty equipment list replaces any earlier one.
                this.startCrew[slot].secondaryEquipment = new List<Equipment>
                {
                    Equipment.Empty,
                    Equipment.Empty,
                    Equipment.Empty,
                    Equipment.Empty
                };

                this.startCrew[slot].armorItem = new Character.ArmorItem
                {
                    id = -1
                };

                this.startCrew[slot].helmetItem = new Character.ArmorItem
                {
                    id = -1
                };

                // The icon sprite and the six localized tooltip descriptions for this class.
                this.classSprites[slot].spriteName = "ShooterClass";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().text = "Shooter class wields wide range of rifles, and focuses on dealing damage in long range";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().spText = "La clase Shooter maneja una amplia gama de rifles y se enfoca en infligir daño a larga distancia";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().russianText = "Стрелок использует широкий арсенал винтовок и специализируется на уроне на дальнем расстоянии";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().frText = "La classe des tireurs utilise une large gamme de fusils et se concentre sur les dégâts à longue portée";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().geText = "Die Shooter-Klasse verfügt über eine große Auswahl an Gewehren und konzentriert sich darauf, auf große Entfernung Schaden zu verursachen";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().chineseText = "射擊類使用各種各樣的步槍，並專注於遠距離造成傷害";
                break;

            case PlayerClass.Assault:
                this.startCrew[slot].weaponMain = Character.GetNewWeapon(15);
                this.startCrew[slot].weaponSecondary = new Weapon
                {
                    id = -1
                };

                this.startCrew[slot].secondaryEquipment = new List<Equipment>
                {
                    Equipment.Empty,
                    Equipment.Empty,
                    Equipment.Empty,
                    Equipment.Empty
                };

                this.startCrew[slot].armorItem = new Character.ArmorItem
                {
                    id = -1
                };

                this.startCrew[slot].helmetItem = new Character.ArmorItem
                {
                    id = -1
                };

                this.classSprites[slot].spriteName = "BerserkerClass";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().text = "Assault class wields shotguns, and focuses on quickly moving on the field, absorbing a lot of damage and dealing heavy damage in close range";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().spText = "La clase de asalto empuña escopetas y se enfoca en moverse rápidamente en el campo, absorbiendo mucho daño y causando mucho daño a corta distancia";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().russianText = "Штурмовик использует дробовики и специализируется на быстром перемещении по полю, нанесении урона в ближнем бою";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().frText = "La classe d'assaut utilise des fusils de chasse et se concentre sur les déplacements rapides sur le terrain, absorbe beaucoup de dégâts et inflige de lourds dégâts à courte distance.";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().geText = "Die Angriffsklasse führt Schrotflinten und konzentriert sich darauf, sich schnell auf dem Spielfeld zu bewegen, viel Schaden zu absorbieren und schweren Schaden aus nächster Nähe zu verursachen";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().chineseText = "突擊類使用霰彈槍，專注於快速移動戰場，吸收大量傷害並近距離造成重傷";
                break;

            case PlayerClass.Support:
                this.startCrew[slot].weaponMain = Character.GetNewWeapon(14);
                // Support again receives a real backup weapon, the only built-in class that does.
                this.startCrew[slot].weaponSecondary = Character.GetNewWeapon(0);
                this.startCrew[slot].secondaryEquipment = new List<Equipment>
                {
                    Equipment.Empty,
                    Equipment.Empty,
                    Equipment.Empty,
                    Equipment.Empty
                };

                this.startCrew[slot].armorItem = new Character.ArmorItem
                {
                    id = -1
                };

                this.startCrew[slot].helmetItem = new Character.ArmorItem
                {
                    id = -1
                };

                this.classSprites[slot].spriteName = "SupportClass";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().text = "Support class uses huge amount of abilities to heal and support allies, scout territory and control enemies";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().spText = "La clase de apoyo usa una gran cantidad de habilidades para sanar y apoyar a los aliados, explorar territorio y controlar enemigos";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().russianText = "Поддержка использует широкий арсенал умений чтобы лечить, поддерживать союзников и контролировать врагов";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().frText = "La classe de soutien utilise d'énormes capacités pour soigner et soutenir ses alliés, explorer le territoire et contrôler ses ennemis";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().geText = "Die Unterstützungsklasse nutzt eine Vielzahl von Fähigkeiten, um Verbündete zu heilen und zu unterstützen, Territorium zu erkunden und Feinde zu kontrollieren";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().chineseText = "支持類使用大量的能力來治療和支持盟友，偵察領土和控制敵人";
                break;

            case PlayerClass.Psionic:
                this.startCrew[slot].weaponMain = Character.GetNewWeapon(1);
                this.startCrew[slot].weaponSecondary = new Weapon
                {
                    id = -1
                };

                this.startCrew[slot].secondaryEquipment = new List<Equipment>
                {
                    Equipment.Empty,
                    Equipment.Empty,
                    Equipment.Empty,
                    Equipment.Empty
                };

                this.startCrew[slot].armorItem = new Character.ArmorItem
                {
                    id = -1
                };

                this.startCrew[slot].helmetItem = new Character.ArmorItem
                {
                    id = -1
                };

                this.classSprites[slot].spriteName = "PsionicClass";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().text = "Psionic class can buff allies and uses psionic abilities to control and destroy enemies";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().spText = "La clase psiónica puede mejorar a los aliados y usa habilidades psiónicas para controlar y destruir enemigos.";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().russianText = "Псионик может поддерживать союзников и использовать псионические умения чтобы контролировать и уничтожать врагов";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().frText = "La classe psionique peut améliorer ses alliés et utilise ses capacités pour contrôler et détruire ses ennemis.";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().geText = "Die psionische Klasse kann Verbündete stärken und nutzt psionische Fähigkeiten, um Feinde zu kontrollieren und zu zerstören";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().chineseText = "靈能級可以增強盟友並使用靈能技能來控制和摧毀敵人";
                break;

            case PlayerClass.Engineer:
                this.startCrew[slot].weaponMain = Character.GetNewWeapon(11);
                this.startCrew[slot].weaponSecondary = new Weapon
                {
                    id = -1
                };

                this.startCrew[slot].secondaryEquipment = new List<Equipment>
                {
                    Equipment.Empty,
                    Equipment.Empty,
                    Equipment.Empty,
                    Equipment.Empty
                };

                this.startCrew[slot].armorItem = new Character.ArmorItem
                {
                    id = -1
                };

                this.startCrew[slot].helmetItem = new Character.ArmorItem
                {
                    id = -1
                };

                this.classSprites[slot].spriteName = "EngineerClass";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().text = "Engineer class can construct different drones and assign them to your soldiers";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().spText = "La clase de ingeniero puede construir diferentes drones y asignarlos a tus soldados";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().russianText = "Инженер может коструировать различных дронов и назначать их вашим солдатам";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().frText = "La classe d'ingénieurs peut construire différents drones et les attribuer à vos soldats";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().geText = "Die Ingenieurklasse kann verschiedene Drohnen bauen und sie Ihren Soldaten zuweisen";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().chineseText = "工程師班可以構建不同的無人機並將它們分配給你的士兵";
                break;

            case PlayerClass.Tinkerer:
                // Tinkerer shares main weapon id 14 with Support but keeps a placeholder backup
                // weapon.
                this.startCrew[slot].weaponMain = Character.GetNewWeapon(14);
                this.startCrew[slot].weaponSecondary = new Weapon
                {
                    id = -1
                };

                this.startCrew[slot].secondaryEquipment = new List<Equipment>
                {
                    Equipment.Empty,
                    Equipment.Empty,
                    Equipment.Empty,
                    Equipment.Empty
                };

                this.startCrew[slot].armorItem = new Character.ArmorItem
                {
                    id = -1
                };

                this.startCrew[slot].helmetItem = new Character.ArmorItem
                {
                    id = -1
                };

                this.classSprites[slot].spriteName = "TinkererClass";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().text = "Tinkerer class uses different grenades and gadgets to apply different area effects on the battlefield";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().spText = "La clase Tinkerer usa diferentes granadas y artilugios para aplicar diferentes efectos de área en el campo de batalla.";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().russianText = "Подрывник использует различные гранаты и гаджеты чтобы создавать различные эффекты на поле боя";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().frText = "La classe Tinkerer utilise différents grenades et gadgets pour appliquer différents effets de zone sur le champ de bataille.";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().geText = "Die Tüftlerklasse verwendet verschiedene Granaten und Geräte, um verschiedene Flächeneffekte auf dem Schlachtfeld anzuwenden";
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().chineseText = "Tinkerer類使用不同的手榴彈和小工具在戰場上應用不同的區域效果";
                break;

            case PlayerClass.Custom:
                // If the stored names match no loaded mod class, these 0 defaults select the first
                // mod's first class.
                int indexInMod = 0;
                int indexInClass = 0;
                // As in RefreshStartCrew, the scan continues after a match, so the last matching
                // mod and class are used.
                for (int m = 0; m < ModImplementationManager.instance.mods.Count; m++)
                {
                    if (ModImplementationManager.instance.mods[m].name == this.startCrew[slot].modNameForClass)
                    {
                        for (int c = 0; c < ModImplementationManager.instance.mods[m].playerClasses.Count; c++)
                        {
                            if (ModImplementationManager.instance.mods[m].playerClasses[c].name == this.startCrew[slot].classNameForClass)
                            {
                                indexInMod = m;
                                indexInClass = c;
                            }
                        }
                    }
                }

                // Main weapon
                if (ModImplementationManager.instance.mods[indexInMod].playerClasses[indexInClass].startweapon < Character.weaponsData.Length)
                {
                    // A startweapon below the built-in weapon count is created through
                    // GetNewWeapon.
                    this.startCrew[slot].weaponMain = Character.GetNewWeapon(ModImplementationManager.instance.mods[indexInMod].playerClasses[indexInClass].startweapon);
                }
                else
                {
                    // Larger values are offset into the mod's customWeapons. For example,
                    // startweapon 21 with 20 built-in weapons selects customWeapons[1].
                    this.startCrew[slot].weaponMain = ModImplementationManager.instance.mods[indexInMod].customWeapons[ModImplementationManager.instance.mods[indexInMod].playerClasses[indexInClass].startweapon - Character.weaponsData.Length];
                }

                // Backup weapon
                this.startCrew[slot].weaponSecondary = new Weapon
                {
                    id = -1
                };

                // Mod classes start with four empty secondary equipment slots.
                this.startCrew[slot].secondaryEquipment = new List<Equipment>
                {
                    Equipment.Empty,
                    Equipment.Empty,
                    Equipment.Empty,
                    Equipment.Empty
                };

                this.startCrew[slot].armorItem = new Character.ArmorItem
                {
                    id = -1
                };

                this.startCrew[slot].helmetItem = new Character.ArmorItem
                {
                    id = -1
                };

                // The icon and iconColor indices of the mod class select entries from
                // SteamWorkshopManager's arrays of possible icons and colors.
                this.classSprites[slot].spriteName = SteamWorkshopManager.classPossibleIcons[ModImplementationManager.instance.mods[indexInMod].playerClasses[indexInClass].icon];
                this.classSprites[slot].color = SteamWorkshopManager.classPossibleColors[ModImplementationManager.instance.mods[indexInMod].playerClasses[indexInClass].iconColor];
                // Only the default and Russian tooltip fields are set to the class name.
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().text = this.startCrew[slot].classNameForClass;
                this.classSprites[slot].gameObject.GetComponent<Tooltip>().russianText = this.startCrew[slot].classNameForClass;
                break;
        }


        // The model is re-skinned after the gear is assigned, so it reflects the new loadout.
        this.models[slot].ActivateSkin(this.startCrew[slot]);
        // Built-in classes use the localized name arrays indexed by the enum value. Custom classes
        // fall through to the class name.
        if (this.startCrew[slot].playerClass != PlayerClass.Custom)
        {
            switch (Localization.language)
            {
                case "English":
                    this.equipLabels[slot].text = this.startEquipNames[(int)this.startCrew[slot].playerClass];
                    break;

                case "Russian":
                    this.equipLabels[slot].text = this.startEquipNamesRus[(int)this.startCrew[slot].playerClass];
                    break;

                case "Chinese":
                    this.equipLabels[slot].text = this.startEquipNamesCN[(int)this.startCrew[slot].playerClass];
                    break;

                case "French":
                    this.equipLabels[slot].text = this.startEquipNamesFr[(int)this.startCrew[slot].playerClass];
                    break;

                case "German":
                    this.equipLabels[slot].text = this.startEquipNamesGer[(int)this.startCrew[slot].playerClass];
                    break;

                case "Spanish":
                    this.equipLabels[slot].text = this.startEquipNamesSP[(int)this.startCrew[slot].playerClass];
                    break;
            }
        }
        else
        {
            // A mod class shows its own name, because it has no entry in the localized name
            // arrays.
            this.equipLabels[slot].text = this.startCrew[slot].classNameForClass;
        }
    }
}
