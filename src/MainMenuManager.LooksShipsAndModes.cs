/*
 * Runs the main-menu handlers that set up a new game: stepping a starting crew member back through
 * the classes, stepping or randomizing looks, picking the ship type and starting systems, saving
 * settings, and launching play. Handlers that take a GameObject parse its name as an integer, so
 * those buttons must be named with plain numbers. The methods share fields of MainMenuManager:
 * startCrew holds the three crew Characters, chosenSoldier says which one the customization panel
 * edits, shipChosen and startSystems hold the ship choices, and mode holds the game mode.
 * ChooSeCampaignMode and ChooseFreeMode rebuild startCrew, loading it from "PrefPlayer" strings
 * when present. StartGame writes those strings back and passes every choice to a persistent
 * GameStartData object before loading.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using ApexSerialization;

public partial class MainMenuManager : MonoBehaviour
{
    /// <summary>
    /// Moves the crew member in the slot named by the button one step back through the selectable
    /// classes. It then resets that member's gear to the class defaults and refreshes the class
    /// icon, tooltip, model skin and equipment label. Classes from mods are walked one by one
    /// inside the single Custom entry before leaving it.
    /// </summary>
    public void OnPrevEquipmnet(GameObject go)
    {
        int slot = System.Convert.ToInt32(go.name);
        // This order sets the cycle. The three base classes come first, unlocked built-in classes
        // follow in a fixed order, and Custom is added last, so stepping back from Assault wraps
        // to the final entry.
        List<PlayerClass> allclasses = new List<PlayerClass>{PlayerClass.Assault, PlayerClass.Soldier, PlayerClass.Support };
        if (currentUnlocks.Contains(Unlock.PsionicClass))
        {
            allclasses.Add(PlayerClass.Psionic);
        }
        if (currentUnlocks.Contains(Unlock.EngineerClass))
        {
            allclasses.Add(PlayerClass.Engineer);
        }
        if (currentUnlocks.Contains(Unlock.TinkererClass))
        {
            allclasses.Add(PlayerClass.Tinkerer);
        }
        // These two lists run in parallel: entry k of each describes the same mod class, in mod
        // order and then class order. For example, mod A with classes X and Y and mod B with class
        // Z give classnames [X, Y, Z] and modnames [A, A, B].
        List<string> modnames = new List<string>();
        List<string> classnames = new List<string>();
        for (int j = 0;j<ModImplementationManager.instance.mods.Count;j++)
        {
            if (ModImplementationManager.instance.mods[j].playerClasses.Count > 0)
            {
                // Custom goes into the cycle once, however many mods supply classes, and only when
                // at least one mod has a class.
                if (!allclasses.Contains(PlayerClass.Custom))
                {
                    allclasses.Add(PlayerClass.Custom);
                }
                for (int m = 0; m < ModImplementationManager.instance.mods[j].playerClasses.Count; m++)
                {
                    modnames.Add(ModImplementationManager.instance.mods[j].name);
                    classnames.Add(ModImplementationManager.instance.mods[j].playerClasses[m].name);
                }
            }
        }
        // Mathf.Repeat wraps the index into 0..Count-1. With only the three base classes, Assault
        // at index 0 gives Repeat(-1, 3) = 2, which is Support. A class missing from the list has
        // IndexOf -1, so it gives Repeat(-2, n) = n-2.
        if (startCrew[slot].playerClass != PlayerClass.Custom)
        {
            startCrew[slot].playerClass = allclasses[(int)(Mathf.Repeat((allclasses.IndexOf(startCrew[slot].playerClass) - 1), allclasses.Count))];
            // Custom is last, so it is reached only by wrapping back from index 0. It then starts
            // on the first mod class, classnames[0].
            if (startCrew[slot].playerClass == PlayerClass.Custom)
            {
                startCrew[slot].classNameForClass = classnames[0];
                startCrew[slot].modNameForClass = modnames[0];
            }
        }
        else
        {
            // The search uses the class name alone, so the first entry with that name is used.
            // Both a first entry (0) and a name not found (-1) fail the > 0 test and fall to the
            // else branch.
            int indexOfClass = classnames.IndexOf(startCrew[slot].classNameForClass);
            if (indexOfClass > 0)
            {
                startCrew[slot].classNameForClass = classnames[indexOfClass - 1];
                startCrew[slot].modNameForClass = modnames[indexOfClass - 1];
            }
            else
            {
                // Count-2 is the entry just before Custom. With [Assault, Soldier, Support,
                // Custom] that is index 2, Support. Clearing both names leaves no mod class
                // attached to a built-in class.
                startCrew[slot].playerClass = allclasses[allclasses.Count - 2];
                startCrew[slot].classNameForClass =string.Empty;
                startCrew[slot].modNameForClass =string.Empty;
            }
        }

        // The Custom branch below tints the icon with a mod colour, so the tint is reset first to
        // keep built-in icons untinted.
        classSprites[slot].color = Color.white;
        // Each built-in case replaces the main weapon through Character.GetNewWeapon with a fixed
        // id. It also sets four Equipment.Empty slots and a new armor and helmet item with id -1,
        // then sets the icon sprite and the tooltip text for six languages.
        switch (startCrew[slot].playerClass)
        {
            case PlayerClass.Soldier:
                startCrew[slot].weaponMain = Character.GetNewWeapon(3);
                startCrew[slot].weaponSecondary = new Weapon(){id = -1 };
                startCrew[slot].secondaryEquipment = new List<Equipment> { Equipment.Empty, Equipment.Empty, Equipment.Empty, Equipment.Empty };
                startCrew[slot].armorItem = new Character.ArmorItem(){ id = -1};
                startCrew[slot].helmetItem = new Character.ArmorItem(){ id = -1 };
                classSprites[slot].spriteName = "ShooterClass";
                classSprites[slot].gameObject.GetComponent<Tooltip>().text = "Shooter class wields wide range of rifles, and focuses on dealing damage in long range";
                classSprites[slot].gameObject.GetComponent<Tooltip>().spText = "La clase Shooter maneja una amplia gama de rifles y se enfoca en infligir daño a larga distancia";
                classSprites[slot].gameObject.GetComponent<Tooltip>().russianText = "Стрелок использует широкий арсенал винтовок и специализируется на уроне на дальнем расстоянии";
                classSprites[slot].gameObject.GetComponent<Tooltip>().frText = "La classe des tireurs utilise une large gamme de fusils et se concentre sur les dégâts à longue portée";
                classSprites[slot].gameObject.GetComponent<Tooltip>().geText = "Die Shooter-Klasse verfügt über eine große Auswahl an Gewehren und konzentriert sich darauf, auf große Entfernung Schaden zu verursachen";
                classSprites[slot].gameObject.GetComponent<Tooltip>().chineseText = "射擊類使用各種各樣的步槍，並專注於遠距離造成傷害";
                break;
            case PlayerClass.Assault:
                startCrew[slot].weaponMain = Character.GetNewWeapon(15);
                startCrew[slot].weaponSecondary = new Weapon() { id = -1 };
                startCrew[slot].secondaryEquipment = new List<Equipment> { Equipment.Empty, Equipment.Empty, Equipment.Empty, Equipment.Empty };
                startCrew[slot].armorItem = new Character.ArmorItem() { id = -1 };
                startCrew[slot].helmetItem = new Character.ArmorItem() { id = -1 };
                classSprites[slot].spriteName = "BerserkerClass";
                classSprites[slot].gameObject.GetComponent<Tooltip>().text = "Assault class wields shotguns, and focuses on quickly moving on the field, absorbing a lot of damage and dealing heavy damage in close range";
                classSprites[slot].gameObject.GetComponent<Tooltip>().spText = "La clase de asalto empuña escopetas y se enfoca en moverse rápidamente en el campo, absorbiendo mucho daño y causando mucho daño a corta distancia";
                classSprites[slot].gameObject.GetComponent<Tooltip>().russianText = "Штурмовик использует дробовики и специализируется на быстром перемещении по полю, нанесении урона в ближнем бою";
                classSprites[slot].gameObject.GetComponent<Tooltip>().frText = "La classe d'assaut utilise des fusils de chasse et se concentre sur les déplacements rapides sur le terrain, absorbe beaucoup de dégâts et inflige de lourds dégâts à courte distance.";
                classSprites[slot].gameObject.GetComponent<Tooltip>().geText = "Die Angriffsklasse führt Schrotflinten und konzentriert sich darauf, sich schnell auf dem Spielfeld zu bewegen, viel Schaden zu absorbieren und schweren Schaden aus nächster Nähe zu verursachen";
                classSprites[slot].gameObject.GetComponent<Tooltip>().chineseText = "突擊類使用霰彈槍，專注於快速移動戰場，吸收大量傷害並近距離造成重傷";
                break;
            case PlayerClass.Support:
                startCrew[slot].weaponMain = Character.GetNewWeapon(14);
                // Support is the only class in this switch whose secondary weapon comes from
                // GetNewWeapon; every other case builds a new Weapon with id -1.
                startCrew[slot].weaponSecondary = Character.GetNewWeapon(0);
                startCrew[slot].secondaryEquipment = new List<Equipment> { Equipment.Empty, Equipment.Empty, Equipment.Empty, Equipment.Empty };
                startCrew[slot].armorItem = new Character.ArmorItem() { id = -1 };
                startCrew[slot].helmetItem = new Character.ArmorItem() { id = -1 };
                classSprites[slot].spriteName = "SupportClass";
                classSprites[slot].gameObject.GetComponent<Tooltip>().text = "Support class uses huge amount of abilities to heal and support allies, scout territory and control enemies";
                classSprites[slot].gameObject.GetComponent<Tooltip>().spText = "La clase de apoyo usa una gran cantidad de habilidades para sanar y apoyar a los aliados, explorar territorio y controlar enemigos";
                classSprites[slot].gameObject.GetComponent<Tooltip>().russianText = "Поддержка использует широкий арсенал умений чтобы лечить, поддерживать союзников и контролировать врагов";
                classSprites[slot].gameObject.GetComponent<Tooltip>().frText = "La classe de soutien utilise d'énormes capacités pour soigner et soutenir ses alliés, explorer le territoire et contrôler ses ennemis";
                classSprites[slot].gameObject.GetComponent<Tooltip>().geText = "Die Unterstützungsklasse nutzt eine Vielzahl von Fähigkeiten, um Verbündete zu heilen und zu unterstützen, Territorium zu erkunden und Feinde zu kontrollieren";
                classSprites[slot].gameObject.GetComponent<Tooltip>().chineseText = "支持類使用大量的能力來治療和支持盟友，偵察領土和控制敵人";
                break;
            case PlayerClass.Psionic:
                startCrew[slot].weaponMain = Character.GetNewWeapon(1);
                startCrew[slot].weaponSecondary = new Weapon() { id = -1 };
                startCrew[slot].secondaryEquipment = new List<Equipment> {Equipment.Empty,Equipment.Empty,Equipment.Empty,Equipment.Empty };
                startCrew[slot].armorItem = new Character.ArmorItem() { id = -1 };
                startCrew[slot].helmetItem = new Character.ArmorItem() { id = -1 };
                classSprites[slot].spriteName = "PsionicClass";
                classSprites[slot].gameObject.GetComponent<Tooltip>().text = "Psionic class can buff allies and uses psionic abilities to control and destroy enemies";
                classSprites[slot].gameObject.GetComponent<Tooltip>().spText = "La clase psiónica puede mejorar a los aliados y usa habilidades psiónicas para controlar y destruir enemigos.";
                classSprites[slot].gameObject.GetComponent<Tooltip>().russianText = "Псионик может поддерживать союзников и использовать псионические умения чтобы контролировать и уничтожать врагов";
                classSprites[slot].gameObject.GetComponent<Tooltip>().frText = "La classe psionique peut améliorer ses alliés et utilise ses capacités pour contrôler et détruire ses ennemis.";
                classSprites[slot].gameObject.GetComponent<Tooltip>().geText = "Die psionische Klasse kann Verbündete stärken und nutzt psionische Fähigkeiten, um Feinde zu kontrollieren und zu zerstören";
                classSprites[slot].gameObject.GetComponent<Tooltip>().chineseText = "靈能級可以增強盟友並使用靈能技能來控制和摧毀敵人";
                break;
            case PlayerClass.Engineer:
                startCrew[slot].weaponMain = Character.GetNewWeapon(11);
                startCrew[slot].weaponSecondary = new Weapon() { id = -1 };
                startCrew[slot].secondaryEquipment = new List<Equipment> { Equipment.Empty, Equipment.Empty, Equipment.Empty, Equipment.Empty };
                startCrew[slot].armorItem = new Character.ArmorItem() { id = -1 };
                startCrew[slot].helmetItem = new Character.ArmorItem() { id = -1 };
                classSprites[slot].spriteName = "EngineerClass";
                classSprites[slot].gameObject.GetComponent<Tooltip>().text = "Engineer class can construct different drones and assign them to your soldiers";
                classSprites[slot].gameObject.GetComponent<Tooltip>().spText = "La clase de ingeniero puede construir diferentes drones y asignarlos a tus soldados";
                classSprites[slot].gameObject.GetComponent<Tooltip>().russianText = "Инженер может коструировать различных дронов и назначать их вашим солдатам";
                classSprites[slot].gameObject.GetComponent<Tooltip>().frText = "La classe d'ingénieurs peut construire différents drones et les attribuer à vos soldats";
                classSprites[slot].gameObject.GetComponent<Tooltip>().geText = "Die Ingenieurklasse kann verschiedene Drohnen bauen und sie Ihren Soldaten zuweisen";
                classSprites[slot].gameObject.GetComponent<Tooltip>().chineseText = "工程師班可以構建不同的無人機並將它們分配給你的士兵";
                break;
            case PlayerClass.Tinkerer:
                startCrew[slot].weaponMain = Character.GetNewWeapon(14);
                startCrew[slot].weaponSecondary = new Weapon() { id = -1 };
                startCrew[slot].secondaryEquipment = new List<Equipment> { Equipment.Empty, Equipment.Empty, Equipment.Empty, Equipment.Empty };
                startCrew[slot].armorItem = new Character.ArmorItem() { id = -1 };
                startCrew[slot].helmetItem = new Character.ArmorItem() { id = -1 };
                classSprites[slot].spriteName = "TinkererClass";
                classSprites[slot].gameObject.GetComponent<Tooltip>().text = "Tinkerer class uses different grenades and gadgets to apply different area effects on the battlefield";
                classSprites[slot].gameObject.GetComponent<Tooltip>().spText = "La clase Tinkerer usa diferentes granadas y artilugios para aplicar diferentes efectos de área en el campo de batalla.";
                classSprites[slot].gameObject.GetComponent<Tooltip>().russianText = "Подрывник использует различные гранаты и гаджеты чтобы создавать различные эффекты на поле боя";
                classSprites[slot].gameObject.GetComponent<Tooltip>().frText = "La classe Tinkerer utilise différents grenades et gadgets pour appliquer différents effets de zone sur le champ de bataille.";
                classSprites[slot].gameObject.GetComponent<Tooltip>().geText = "Die Tüftlerklasse verwendet verschiedene Granaten und Geräte, um verschiedene Flächeneffekte auf dem Schlachtfeld anzuwenden";
                classSprites[slot].gameObject.GetComponent<Tooltip>().chineseText = "Tinkerer類使用不同的手榴彈和小工具在戰場上應用不同的區域效果";
                break;
            // Finds the mod and class whose names match the ones stored on the crew member. If
            // nothing matches, both indexes stay 0, so the first class of the first mod is used.
            // If names repeat, the last match wins because later hits overwrite the indexes.
            case PlayerClass.Custom:
                int indexInMod = 0;
                int indexInClass =0;
                for (int m =0;m<ModImplementationManager.instance.mods.Count;m++)
                {
                    if (ModImplementationManager.instance.mods[m].name == startCrew[slot].modNameForClass)
                    {
                        for (int j = 0; j < ModImplementationManager.instance.mods[m].playerClasses.Count; j++)
                        {
                            if (ModImplementationManager.instance.mods[m].playerClasses[j].name == startCrew[slot].classNameForClass)
                            {
                                indexInMod = m;
                                indexInClass = j;
                            }
                        }
                    }
                }
                // startweapon is one shared id space. Values below weaponsData.Length pick a
                // built-in weapon, and higher values index the mod's customWeapons after
                // subtracting that length. For example, with 20 built-in weapons, startweapon 22
                // selects customWeapons[2].
                if (ModImplementationManager.instance.mods[indexInMod].playerClasses[indexInClass].startweapon < Character.weaponsData.Length)
                {
                    startCrew[slot].weaponMain = Character.GetNewWeapon(ModImplementationManager.instance.mods[indexInMod].playerClasses[indexInClass].startweapon);
                }
                else
                {
                    // The Weapon is taken straight from the mod's customWeapons list instead of
                    // being built by GetNewWeapon.
                    startCrew[slot].weaponMain = ModImplementationManager.instance.mods[indexInMod].customWeapons[ModImplementationManager.instance.mods[indexInMod].playerClasses[indexInClass].startweapon - Character.weaponsData.Length];
                }
                startCrew[slot].weaponSecondary = new Weapon() { id = -1 };
                startCrew[slot].secondaryEquipment = new List<Equipment> { Equipment.Empty, Equipment.Empty, Equipment.Empty, Equipment.Empty };
                startCrew[slot].armorItem = new Character.ArmorItem() { id = -1 };
                startCrew[slot].helmetItem = new Character.ArmorItem() { id = -1 };
                // icon and iconColor from the mod class are indexes into SteamWorkshopManager's
                // icon name and colour arrays, so they must be in range for those arrays.
                classSprites[slot].spriteName = SteamWorkshopManager.classPossibleIcons[ModImplementationManager.instance.mods[indexInMod].playerClasses[indexInClass].icon];
                classSprites[slot].color = SteamWorkshopManager.classPossibleColors[ModImplementationManager.instance.mods[indexInMod].playerClasses[indexInClass].iconColor];
                // Mod classes have no translated description here, so the tooltip shows the class
                // name in the text and russianText fields.
                classSprites[slot].gameObject.GetComponent<Tooltip>().text = startCrew[slot].classNameForClass;
                classSprites[slot].gameObject.GetComponent<Tooltip>().russianText = startCrew[slot].classNameForClass;
                break;
        }
        // The crew slot's model is refreshed after the class and gear change so it matches the new
        // startCrew entry.
        models[slot].ActivateSkin(startCrew[slot]);
        // Built-in classes index the per-language name arrays by the PlayerClass numeric value. If
        // Localization.language matches none of these six cases, the label keeps its old text.
        if (startCrew[slot].playerClass != PlayerClass.Custom)
        {
            switch (Localization.language)
            {
                case "English":
                    equipLabels[slot].text = startEquipNames[(int)startCrew[slot].playerClass];
                    break;
                case "Russian":
                    equipLabels[slot].text = startEquipNamesRus[(int)startCrew[slot].playerClass];
                    break;
                case "Chinese":
                    equipLabels[slot].text = startEquipNamesCN[(int)startCrew[slot].playerClass];
                    break;
                case "French":
                    equipLabels[slot].text = startEquipNamesFr[(int)startCrew[slot].playerClass];
                    break;
                case "German":
                    equipLabels[slot].text = startEquipNamesGer[(int)startCrew[slot].playerClass];
                    break;
                case "Spanish":
                    equipLabels[slot].text = startEquipNamesSP[(int)startCrew[slot].playerClass];
                    break;
            }
        }
        else
        {
            equipLabels[slot].text = startCrew[slot].classNameForClass;
        }
    }

    /// <summary>
    /// Steps one appearance feature of the soldier chosen in CustomizeLook. The button name gives
    /// the feature: 0 head, 1 skin colour, 2 glasses, 3 clothes, 4 voice, 5 body type. Head,
    /// clothes and voice wrap using counts that depend on the current body type.
    /// </summary>
    public void NextCustomization(GameObject go)
    {
        int feature = System.Convert.ToInt32(go.name);
        // These defaults equal body type 0's counts and stay in effect for any bodyType outside 0
        // to 2.
        int headVariations = 7;
        int clothesVariations = 5;
        int voiceVariations = 10;
        switch (startCrew[chosenSoldier].bodyType)
        {
            case 0:
                headVariations = 7;
                clothesVariations = 5;
                voiceVariations = 10;
                break;
            case 1:
                headVariations = 5;
                clothesVariations = 3;
                voiceVariations = 4;
                break;
            case 2:
                headVariations = 3;
                clothesVariations = 3;
                voiceVariations = 2;
                break;
        }

        switch (feature)
        {
            case 0:
                // Example: with body type 1 (5 heads), head 4 goes to Repeat(5, 5) = 0.
                startCrew[chosenSoldier].headVariation = (int)Mathf.Repeat(startCrew[chosenSoldier].headVariation + 1, headVariations);
                break;
            case 1:
                startCrew[chosenSoldier].skinColor = (int)Mathf.Repeat(startCrew[chosenSoldier].skinColor + 1, 6);
                break;
            case 2:
                // Glasses stop at 3 instead of wrapping; their range is -1 to 3, matching
                // RandomizeLook.
                if (startCrew[chosenSoldier].glasses < 3)
                {
                    startCrew[chosenSoldier].glasses++;
                }
                break;
            case 3:
                startCrew[chosenSoldier].clothes = (int)Mathf.Repeat(startCrew[chosenSoldier].clothes + 1, clothesVariations);
                break;
            case 4:
                startCrew[chosenSoldier].voice = (int)Mathf.Repeat(startCrew[chosenSoldier].voice + 1, voiceVariations);
                // The voice preview array is chosen by body type and indexed with the new voice
                // value. Each array needs at least as many clips as that body type's voice count.
                switch (startCrew[chosenSoldier].bodyType)
                {
                    case 0:
                        voicePrev.PlayOneShot(voicePreviewSounds[startCrew[chosenSoldier].voice]);
                        break;
                    case 1:
                        voicePrev.PlayOneShot(voicePreviewFemale[startCrew[chosenSoldier].voice]);
                        break;
                    case 2:
                        voicePrev.PlayOneShot(voicePreviewAlien[startCrew[chosenSoldier].voice]);
                        break;
                }
                break;
            case 5:
                // Changing body type leaves head, clothes and voice as they were. The next step on
                // one of them wraps with the new counts: head 6 on body type 1 stepped forward
                // gives Repeat(7, 5) = 2.
                startCrew[chosenSoldier].bodyType = (int)Mathf.Repeat(startCrew[chosenSoldier].bodyType + 1, 3);
                break;
        }
        // Both the large preview model and the crew slot model are refreshed, so the two stay in
        // step.
        modelPreview.ActivateSkin(startCrew[chosenSoldier]);
        models[chosenSoldier].ActivateSkin(startCrew[chosenSoldier]);
    }
    /// <summary>
    /// Mirror of NextCustomization that steps the same features back by one, with the same
    /// per-body-type counts. Example: head 0 on body type 2 gives Repeat(-1, 3) = 2.
    /// </summary>
    public void PrevCustomization(GameObject go)
    {
        int feature = System.Convert.ToInt32(go.name);
        int headVariations = 7;
        int clothesVariations = 5;
        int voiceVariations = 10;
        switch (startCrew[chosenSoldier].bodyType)
        {
            case 0:
                headVariations = 7;
                clothesVariations = 5;
                voiceVariations = 10;
                break;
            case 1:
                headVariations = 5;
                clothesVariations = 3;
                voiceVariations = 4;
                break;
            case 2:
                headVariations = 3;
                clothesVariations = 3;
                voiceVariations = 2;
                break;
        }
        switch (feature)
        {
            case 0:
                startCrew[chosenSoldier].headVariation = (int)Mathf.Repeat(startCrew[chosenSoldier].headVariation - 1, headVariations);
                break;
            case 1:
                startCrew[chosenSoldier].skinColor = (int)Mathf.Repeat(startCrew[chosenSoldier].skinColor - 1, 6);
                break;
            case 2:
                // Glasses stop at -1 instead of wrapping to 3.
                if (startCrew[chosenSoldier].glasses > -1)
                {
                    startCrew[chosenSoldier].glasses--;
                }
                break;
            case 3:
                startCrew[chosenSoldier].clothes = (int)Mathf.Repeat(startCrew[chosenSoldier].clothes - 1, clothesVariations);
                break;
            case 4:
                startCrew[chosenSoldier].voice = (int)Mathf.Repeat(startCrew[chosenSoldier].voice - 1, voiceVariations);
                switch (startCrew[chosenSoldier].bodyType)
                {
                    case 0:
                        voicePrev.PlayOneShot(voicePreviewSounds[startCrew[chosenSoldier].voice]);
                        break;
                    case 1:
                        voicePrev.PlayOneShot(voicePreviewFemale[startCrew[chosenSoldier].voice]);
                        break;
                    case 2:
                        voicePrev.PlayOneShot(voicePreviewAlien[startCrew[chosenSoldier].voice]);
                        break;
                }
                break;
            case 5:
                // Body type wraps from 0 back to 2, since Repeat(-1, 3) = 2.
                startCrew[chosenSoldier].bodyType = (int)Mathf.Repeat(startCrew[chosenSoldier].bodyType - 1, 3);
                break;
        }
        modelPreview.ActivateSkin(startCrew[chosenSoldier]);
        models[chosenSoldier].ActivateSkin(startCrew[chosenSoldier]);
    }

    /// <summary>
    /// Rolls a new look for the crew slot named by the button, then calls RefreshStartCrew instead
    /// of refreshing one model directly.
    /// </summary>
    public void RandomizeLook(GameObject go)
    {
        int soldier = System.Convert.ToInt32(go.name);
        // Random.Range with integers excludes the maximum. Body type is 0 to 2, clothes 0 to 4,
        // head 0 to 6, skin 0 to 5, glasses -1 to 3 and voice 0 to 9 for body type 0. Heads,
        // clothes and voices use the smaller counts of body types 1 and 2 when those are rolled.
        startCrew[soldier].bodyType = UnityEngine.Random.Range(0, 3);
        // bodyType is rolled first because the clothes, head and voice ranges depend on it. Body
        // types 1 and 2 share 3 clothes, as in NextCustomization.
        startCrew[soldier].clothes = UnityEngine.Random.Range(0, startCrew[soldier].bodyType == 0 ? 5 : 3);
        startCrew[soldier].headVariation = UnityEngine.Random.Range(0, startCrew[soldier].bodyType == 0 ? 7 : (startCrew[soldier].bodyType == 1 ? 5 : 3));
        startCrew[soldier].skinColor = UnityEngine.Random.Range(0, 6);
        startCrew[soldier].glasses = UnityEngine.Random.Range(-1, 4);
        startCrew[soldier].voice = UnityEngine.Random.Range(0, startCrew[soldier].bodyType == 0 ? 10 : (startCrew[soldier].bodyType == 1 ? 4 : 2));
        RefreshStartCrew();
    }
    /// <summary>
    /// chosenSoldier is set before the panel opens, so later NextCustomization and
    /// PrevCustomization calls edit this soldier and the preview shows it at once.
    /// </summary>
    public void CustomizeLook(GameObject go)
    {
            int soldier = System.Convert.ToInt32(go.name);
        chosenSoldier = soldier;
        ActivatePanel(7);
        modelPreview.gameObject.SetActive(true);
        modelPreview.ActivateSkin(startCrew[chosenSoldier]);
    }
    /// <summary>
    /// Hides the preview and sets chosenSoldier back to 0, so any later customization call edits
    /// slot 0 until CustomizeLook picks another.
    /// </summary>
    public void ReturnFromCustomize()
    {
        ActivatePanel(2);
        modelPreview.gameObject.SetActive(false);
        chosenSoldier = 0;
    }

    /// <summary>
    /// Writes the sound, music, quality, resolution, post-processing and fullscreen settings to
    /// PlayerPrefs when leaving for panel 1, then applies the chosen resolution.
    /// </summary>
    public void OnReturnToMainMenu()
    {
        ActivatePanel(1);
        PlayerPrefs.SetFloat("soundVol", soundSlider.value);
        PlayerPrefs.SetFloat("musicVol", musicSlider.value);
        PlayerPrefs.SetInt("Quality", this.currentQuality);
        PlayerPrefs.SetInt("Resolution", this.currentResolution);
        PlayerPrefs.SetInt("PostProcessing", this.postProcessing);
        PlayerPrefs.SetInt("fullScreen", Screen.fullScreen? 1: 0);
        // The clamp keeps the index inside Screen.resolutions. For example, a stored 12 with 8
        // available resolutions becomes 7. The clamped value is stored in the field after the
        // PlayerPrefs write above.
        currentResolution = Mathf.Clamp(currentResolution, 0, Screen.resolutions.Length - 1);
        // The resolution is applied when its width or height differs from the current screen size.
        if (Screen.width != Screen.resolutions[currentResolution].width || Screen.height != Screen.resolutions[currentResolution].height)
        {
            Screen.SetResolution(Screen.resolutions[currentResolution].width, Screen.resolutions[currentResolution].height,Screen.fullScreen);
        }
    }

    public void OnReturnToCrewScreen()
    {
        ActivatePanel(2);
        
    }

    
    /// <summary>
    /// Shows panel 3 and redraws both the system and the ship-type highlights, so they match
    /// startSystems and shipChosen.
    /// </summary>
    public void OnNextOpenShipSystems()
    {
        ActivatePanel(3);
        RefreshShipSystems();
        RefreshShipType();
    }

    /// <summary>
    /// System slots 0 to 3 are lit in a pale cyan when their index is in startSystems and greyed
    /// otherwise, so the display follows the list contents, not the click order.
    /// </summary>
    void RefreshShipSystems()
    {
        for (int i = 0 ; i < 4; i++)
        {
            if (startSystems.Contains(i))
            {
                systemBackgroundSprites[i].color = Color.white;
                systemIconSprites[i].color = new Color(0.6f, 0.9f, 1f, 1f);
                systemLabels[i].color = new Color(0.6f, 0.9f, 1f, 1f);
            }
            else
            {
                systemBackgroundSprites[i].color = Color.grey;
                systemIconSprites[i].color = Color.grey;
                systemLabels[i].color = Color.grey;
            }
        }
    }

    /// <summary>
    /// Lights only the button whose index equals shipChosen and activates its model. Every other
    /// ship is greyed, blacked out and hidden, then the lock overlays are set from the current
    /// unlocks.
    /// </summary>
    void RefreshShipType()
    {
        for (int i = 0; i < shipButtonsBackgrounds.Length; i++)
        {
            if (i == this.shipChosen)
            {
                shipButtonsBackgrounds[i].color = Color.white;
                shipTextures[i].color = shipTextureColors[i];
                shipLabels[i].color = new Color(0.6f, 0.9f, 1f, 1f);
                shipModels[i].SetActive(true);
            }
            else
            {
                shipButtonsBackgrounds[i].color = Color.grey;
                shipTextures[i].color = Color.black;
                shipLabels[i].color =  Color.grey;
                shipModels[i].SetActive(false);
            }
        }
        // These three overlays use the same unlocks that OnChooseShipType checks for ship types 2,
        // 4 and 5.
        shipLocks[0].SetActive(!currentUnlocks.Contains(Unlock.CyborgShip));
        shipLocks[1].SetActive(!currentUnlocks.Contains(Unlock.TransportShip));
        shipLocks[2].SetActive(!currentUnlocks.Contains(Unlock.ResearchShip));
    }

    /// <summary>
    /// Selects the ship type named by the button. A locked type returns early, leaving shipChosen
    /// and the display unchanged.
    /// </summary>
    public void OnChooseShipType(GameObject go)
    {
        int shipType = System.Convert.ToInt32(go.name);
        if (shipType == 2)
        {
            if (!currentUnlocks.Contains(Unlock.CyborgShip))
            {
                return;
            }
        }
        if (shipType == 4)
        {
            if (!currentUnlocks.Contains(Unlock.TransportShip))
            {
                return;
            }
        }
        if (shipType == 5)
        {
            if (!currentUnlocks.Contains(Unlock.ResearchShip))
            {
                return;
            }
        }
        // shipChosen is used as an index into the ship button arrays and is later cast to
        // GameManager.ShipType in StartGame, so button names must fit both.
        this.shipChosen = shipType;
        RefreshShipType();
    }

    /// <summary>
    /// When exactly one system is held, a click replaces it; otherwise the click adds to the list.
    /// Starting from an empty list, the first click adds one entry, and every later click replaces
    /// it: [1] then clicking 3 gives [3].
    /// </summary>
    public void OnChooseShipSystem(GameObject go)
    {
        int system = System.Convert.ToInt32(go.name);
        if (this.startSystems.Count == 1)
        {
            this.startSystems[0] = system;
        }
        else
        {
            this.startSystems.Add(system);
        }
        RefreshShipSystems();
    }


    /// <summary>
    /// Builds the GameStartData handed to the next scene, shows panel 0, starts LoadingGame, clears
    /// saves and stores the crew's looks under PrefPlayer0 to PrefPlayer2.
    /// </summary>
    public void StartGame()
    {
        // Names are copied from the input fields only in Campaign and FreeMode. Other modes keep
        // whatever names startCrew already has.
        if (mode == GameManager.GameMode.Campaign || mode == GameManager.GameMode.FreeMode)
        {
            for (int i = 0; i < startCrew.Length; i++)
            {
                startCrew[i].name = namesInputs[i].value;
            }
        }
        // DontDestroyOnLoad keeps this object alive through the scene change. startSquad and
        // startSystem receive references to the same array and list this menu holds.
        GameObject gameDataGameObject = new GameObject("Data");
        DontDestroyOnLoad(gameDataGameObject);
        GameStartData starterData = gameDataGameObject.AddComponent<GameStartData>();
        starterData.startSquad = startCrew;
        starterData.loading = false;
        starterData.startSystem = startSystems;
        starterData.isHardcore = this.isHardcore;
        starterData.mode = this.mode;
        starterData.savedShiptype = (GameManager.ShipType)this.shipChosen;
        starterData.permadeath = this.permadeath;
        starterData.galaxyMapWidth = this.galaxyMapWidth;
        starterData.pursuitSpeed = this.pursuitSpeed;
        starterData.factionTerritories = this.factionTerritories;
        starterData.blackHoles = this.blackHoles;
        starterData.lootAmount = this.lootAmount;
        ActivatePanel(0);//loading
        // LoadingGame is given 2 for Campaign and 1 for every other mode.
        if (mode == GameManager.GameMode.Campaign)
        {
            StartCoroutine(LoadingGame(2));
        }
        else
        {

            StartCoroutine(LoadingGame(1));
        }
        ClearSaves();
        //Save Chosen Crew
        for (int i = 0; i < 3; i++)
        {
            // Seven '/'-separated fields are written: name, class, body type, head, skin colour,
            // clothes, glasses. For example, "Name/1/0/3/2/4/-1". The field order must match what
            // SplitSaveString and the mode choosers read.
            string savestring = string.Empty;
            savestring += startCrew[i].name + "/";

            if (startCrew[i].playerClass != PlayerClass.Custom)
            {
                savestring += ((int)startCrew[i].playerClass) + "/";
            }
            else
            {
                // A Custom class is stored as 0, so a mod class comes back as PlayerClass value 0
                // when loaded.
                savestring += "0/";
            }
            savestring += startCrew[i].bodyType + "/";
            savestring += startCrew[i].headVariation + "/";
            savestring += startCrew[i].skinColor + "/";
            savestring += startCrew[i].clothes + "/";
            savestring += startCrew[i].glasses;

            // FileBasedPrefs keys are "PrefPlayer" plus the slot index, 0 to 2.
            FileBasedPrefs.SetString("PrefPlayer" + i, savestring);
        }
    }

    /// <summary>
    /// Sets Campaign mode and builds three empty characters. If saved looks exist, it reloads name,
    /// class and appearance for all three, then continues into OnStartNewGame.
    /// </summary>
    public void ChooSeCampaignMode()
    {
        this.mode = GameManager.GameMode.Campaign;
        startCrew = new Character[]{ Character.GenerateEmptyCharacter(), Character.GenerateEmptyCharacter(), Character.GenerateEmptyCharacter() };
        // Only PrefPlayer0 is checked. StartGame writes all three keys in the same loop, so one
        // key is taken to mean all three exist.
        if (FileBasedPrefs.HasKey("PrefPlayer0"))
        {
            for (int i = 0; i < 3; i++)
            {
                string savestring = FileBasedPrefs.GetString("PrefPlayer" + i, string.Empty);
                // The field order must match the order StartGame writes. A name containing '/'
                // is rejoined so the later fields keep their places.
                string[] fields = SplitSaveString(savestring);
                startCrew[i].name = fields[0];
                // The stored integer is cast straight back to PlayerClass; mod classes were saved
                // as 0.
                startCrew[i].playerClass = ((PlayerClass)(Convert.ToInt32(fields[1])));
                startCrew[i].bodyType = Convert.ToInt32(fields[2]);
                startCrew[i].headVariation = Convert.ToInt32(fields[3]);
                startCrew[i].skinColor = Convert.ToInt32(fields[4]);
                startCrew[i].clothes = Convert.ToInt32(fields[5]);
                startCrew[i].glasses = Convert.ToInt32(fields[6]);
            }
        }

        // The first class sprite's tooltip body is moved to local position (-2000, -2000, -2000)
        // before the new-game screen opens.
        classSprites[0].gameObject.GetComponent<Tooltip>().body.localPosition = new Vector3(-2000, -2000, -2000);
        OnStartNewGame();
    }

    /// <summary>
    /// Splits a saved crew string into seven fields. Any extra '/' is treated as part of the name,
    /// because the six numeric fields never contain one. Strings with seven or fewer parts are
    /// returned unchanged.
    /// </summary>
    private static string[] SplitSaveString(string savestring)
    {
        string[] parts = savestring.Split('/');
        if (parts.Length <= 7)
        {
            return parts;
        }
        string[] fields = new string[7];
        // Everything before the last six parts is rejoined as the name. For example,
        // "A/B/1/0/3/2/4/-1" has 8 parts, so fields[0] is "A/B" and the last six parts fill fields
        // 1 to 6.
        fields[0] = string.Join("/", parts, 0, parts.Length - 6);
        Array.Copy(parts, parts.Length - 6, fields, 1, 6);
        return fields;
    }

    /// <summary>
    /// Same as ChooSeCampaignMode but for FreeMode. Without the FreeMode unlock it returns before
    /// touching mode or startCrew.
    /// </summary>
    public void ChooseFreeMode()
    {
        if (!currentUnlocks.Contains(Unlock.FreeMode))
        {
            return;
        }
        this.mode = GameManager.GameMode.FreeMode;
        startCrew = new Character[] { Character.GenerateEmptyCharacter(), Character.GenerateEmptyCharacter(), Character.GenerateEmptyCharacter() };
        if (FileBasedPrefs.HasKey("PrefPlayer0"))
        {
            for (int i = 0; i < 3; i++)
            {
                string savestring = FileBasedPrefs.GetString("PrefPlayer" + i, string.Empty);
                string[] fields = SplitSaveString(savestring);
                startCrew[i].name = fields[0];
                startCrew[i].playerClass = ((PlayerClass)(Convert.ToInt32(fields[1])));
                startCrew[i].bodyType = Convert.ToInt32(fields[2]);
                startCrew[i].headVariation = Convert.ToInt32(fields[3]);
                startCrew[i].skinColor = Convert.ToInt32(fields[4]);
                startCrew[i].clothes = Convert.ToInt32(fields[5]);
                startCrew[i].glasses = Convert.ToInt32(fields[6]);
            }
        }

        classSprites[0].gameObject.GetComponent<Tooltip>().body.localPosition = new Vector3(-2000, -2000, -2000);
        OnStartNewGame();
    }
}
