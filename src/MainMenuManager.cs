/*
 * Drives the main menu. On startup it restores graphics, audio, cursor and post-processing
 * settings from PlayerPrefs and hooks the application log so that errors appear in a window. After
 * a short delay it reads the save and unlock data from FileBasedPrefs. Panels are switched through
 * ActivatePanel, which also resets the gridX/gridY navigation position that the gridRow arrays are
 * walked with. The language tables and the unlock tables are parallel arrays read by the same
 * index, so their entries must stay aligned. TransitionToFile copies the older PlayerPrefs save
 * keys into FileBasedPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class MainMenuManager : MonoBehaviour
{

    /// <summary>
    /// Shown by WaitBeforeLoad only when a saved position exists and its stored SaveVersion equals
    /// saveVersion.
    /// </summary>
    public GameObject loadingButton;
    /// <summary>
    /// Compared with the stored "SaveVersion". A save with no version key reads back as 0, so with
    /// the default of 1 it never enables the load button.
    /// </summary>
    public int saveVersion = 1;
    /// <summary>
    /// In the editor only, each Start adds 200 Glory to FileBasedPrefs while this is set.
    /// </summary>
    public bool testUnlocks;

    /// <summary>
    /// Gains the message and stack trace of every error that HandleLog lets through, appended one
    /// after another.
    /// </summary>
    public UILabel errorLog;
    public GameObject errorWindow;

    /// <summary>
    /// Filled in Start by index, so the array needs at least 24 entries. Indices 9 and 10 are not
    /// assigned there.
    /// </summary>
    public Tooltip[] advEqTooltips;

    public Texture2D cursorT;

    public UIToggle fscToggle;

    /// <summary>
    /// Holds the unlocks parsed from the "Unlocks" save string by WaitBeforeLoad. It starts empty
    /// and is appended to, never cleared, in this file.
    /// </summary>
    public List<Unlock> currentUnlocks = new List<Unlock>();

    /// <summary>
    /// Indexed by postProcessing, in the same order as postProcProfNames.
    /// </summary>
    public UnityEngine.PostProcessing.PostProcessingProfile[] postProfiles;

    public Transform[] statsWindows;

    public GameObject[] panels;

    /// <summary>
    /// Six starting class names per language. Each language array keeps the same order, so one
    /// index gives the same class in every language.
    /// </summary>
    string[] startEquipNames = new string[] {
        "Assault",
        "Shooter",
        "Support",
        "Psionic",
        "Engineer",
        "Tinkerer" };

    string[] startEquipNamesSP = new string[] {
        "Asalto",
        "Shooter",
        "Soporte",
        "Psionic",
        "Ingeniero",
        "Tinkerer" };

    string[] startEquipNamesRus = new string[] {
        "Штурмовик",
        "Стрелок",
        "Поддержка",
        "Псионик",
        "Инженер",
        "Подрывник" };

    string[] startEquipNamesCN = new string[] {
        "突击",
        "射手",
        "支持",
        "心灵",
        "工程师",
        "修补匠" };

    string[] startEquipNamesFr = new string[] {
        "Assaut",
        "Tireur",
        "Support",
        "Psionique",
        "Ingénieur",
        "Bricoleur" };

    string[] startEquipNamesGer = new string[] {
        "Eroberer",
        "Schütze",
        "Unterstützer",
        "Psionic",
        "Ingenieur",
        "Bastler" };

    public CharacterModelRandomization modelPreview;
    public AudioClip[] voicePreviewSounds;
    public AudioClip[] voicePreviewFemale;
    public AudioClip[] voicePreviewAlien;
    public AudioSource voicePrev;



    public UILabel[] statsLabels;

    public UISprite[] systemBackgroundSprites;
    public UISprite[] systemIconSprites;
    public UILabel[] systemLabels;

    public UISprite[] shipButtonsBackgrounds;
    public UITexture[] shipTextures;
    public UILabel[] shipLabels;
    public Color[] shipTextureColors;

    public GameObject[] shipModels;
    public int shipChosen = 0;

    /// <summary>
    /// Starts with the single entry 0.
    /// </summary>
    List<int> startSystems = new List<int> { 0 };

    public UIInput[] namesInputs;

    public GameManager.GameMode mode;

    public GameObject[] contentLocks;
    public GameObject[] modeLocks;
    public GameObject[] shipLocks;

    public UITexture[] modeColors;

    public UISlider loadingProgress;

    public UnityEngine.Audio.AudioMixer mainAudio;

    /// <summary>
    /// An index into Screen.resolutions. It is only loaded outside the editor; in the editor it
    /// stays 0, so the label shows the first listed resolution.
    /// </summary>
    int currentResolution;
    public UILabel resolutionLabel;

    /// <summary>
    /// Also the fallback when no "Quality" key is stored. It must be a valid index into
    /// QualitySettings.names.
    /// </summary>
    int currentQuality = 5;
    public UILabel currentQualityLabel;

    public UISlider musicSlider;
    public UISlider soundSlider;

    /// <summary>
    /// Only 0 and 1 are valid, matching the two entries in postProcProfNames. The default of 1
    /// selects "Complex".
    /// </summary>
    public int postProcessing = 1;
    public UILabel ppLabel;
    public string[] postProcProfNames = new string[] { "Simple", "Complex" };

    public GameObject pressWindow;

    int isHardcore;

    public UILabel nameLabel;
    public UILabel descriptionLabel;
    public UILabel[] statsLabel;
    public int chosenSoldier;

    public UISprite classSpriteSurv;
    public UILabel classLabelSurv;
    public UISprite[] talentsBackgrounds;

    public GameObject[] classTalentsSubpanels;
    public UILabel pointsLeft;

    public UISprite weaponMainSprite;
    public UISprite weaponSecondarySprite;
    public UISprite armorSprite;

    public UISprite[] secondaryEquipmentSprites;

    public UIToggle softCurs;

    /// <summary>
    /// Read by item id, so the 13 empty entries leave ids 0 to 12 without a name here and put the
    /// implant names at ids 13 to 20. The Russian array keeps the same layout.
    /// </summary>
    string[] equipmentNames = new string[] {
        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
        "Health implant","Accuracy implant","Dodge implant","Crit implant","Armor implant","Resource implant","Speed implant","Damage Implant"};


    string[] equipmentNamesRus = new string[] {
        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
        "Имплант здоровья","Имплантант точности","Имплантант уклонения","Имплантант крита","Имплантант брони","Имплантант ресурсов","Имплантант скорости","Имплантант урона"};

    /// <summary>
    /// Starts at -1, which lies outside the index range of the unlock tables.
    /// </summary>
    int chosenUnlock = -1;

    /// <summary>
    /// One price per unlock. Together with unlockIcons, every unlockNames* array and
    /// unlockDescriptions, it has 25 entries in the same order. Adding an unlock means adding a
    /// matching entry to each of these arrays.
    /// </summary>
    int[] uncloksPrices = new int[] {
        20,
        40,
        25,
        40,
        50,
        50,
        50,
        40,
        50,
        40,
        40,
        30,
        80,
        80,
        40,
        40,
        40,
        40,
        60,
        60,
        40,
        40,
        40,
        40,
        60
    };

    /// <summary>
    /// An empty string marks an unlock with no icon sprite name, such as the ship and mode entries.
    /// </summary>
    string[] unlockIcons = new string[]
    {
        "Pistol3",
        "Rifle4",
        "Shotgun",
        "Sniper Rifle",
        "Railgun",
        "Absorber",
        "BlackHoleGenerator",
        "LavaCannon",
        "LightningCannon",
        "Armor3",
        "Armor5",
        "Armor6",
        "",
        "",
        "BigSpeedImplant",
        "BigArmorImplant",
        "DamageImplant",
        "Sword",
        "PsionicClass",
        "EngineerClass",
        "",
        "",
        "",
        "",
        "TinkererClass"
    };

    string[] unlockNames = new string[]
    {
        "Automatic pistol",
        "Plazma rifle",
        "Assault shotgun",
        "Federal sniper rifle",
        "Railgun",
        "Absorber",
        "Black hole generator",
        "Lava cannon",
        "Lightning cannon",
        "Exo-suit",
        "Mobility armor",
        "Energy shield",
        "Transport ship",
        "Cyborg ship",
        "Speed implant",
        "Armor implants",
        "Damage implants",
        "Plazma sword",
        "Psionic class",
        "Engineer class",
        "Free mode",
        "Survival mode",
        "Conquest mode",
        "Tech-research ship",
        "Tinkerer class"
    };

    string[] unlockNamesSp = new string[]
    {
        "Pistola automática",
        "Rifle Plazma",
        "Escopeta de asalto",
        "Fusil de francotirador federal",
        "Railgun",
        "Absorbedor",
        "Generador de agujeros negros",
        "Cañón de lava",
        "Cañón de rayos",
        "Exo-traje",
        "Armadura de movilidad",
        "Escudo de energía",
        "Nave de transporte",
        "Nave de Cyborg",
        "Implante de velocidad",
        "Implantes de armadura",
        "Implantes de daños",
        "Espada Plazma",
        "Clase psiónica",
        "Clase ingeniero",
        "Modo libre",
        "Modo supervivencia",
        "Modo conquista",
        "Nave de investigación tecnológica",
        "Clase Tinkerer"
    };

    string[] unlockNamesFr = new string[]
    {
        "Pistolet automatique",
        "Fusil Plazma",
        "Fusil d'assaut",
        "Fusil de sniper fédéral",
        "Railgun",
        "Absorber",
        "Générateur de trous noirs",
        "Canon de lave",
        "Canon de foudre",
        "Exo-suit",
        "Mobility Armor",
        "Bouclier d'énergie",
        "Navire de transport",
        "Navire Cyborg",
        "Implant rapide",
        "Implants d'armure",
        "Dommages implants",
        "Épée Plazma",
        "Classe psionique",
        "Classe ingénieur",
        "Mode libre",
        "Mode survie",
        "Mode conquête",
        "Navire de recherche technique",
        "Classe bricoleur"
    };

    string[] unlockNamesGer = new string[]
    {
        "Automatische Pistole",
        "Plazma-Gewehr",
        "Sturmflinte",
        "Federal Sniper Rifle",
        "Railgun",
        "Absorber",
        "Black Hole Generator",
        "Lava Cannon",
        "Lightning Cannon",
        "Exo-Anzug",
        "Mobilitätsrüstung",
        "Energieschild",
        "Transportschiff",
        "Cyborg-Schiff",
        "Geschwindigkeitsimplantat",
        "Rüstungsimplantate",
        "Schadensimplantate",
        "Plazma-Schwert",
        "Psionic-Klasse",
        "Ingenieur-Klasse",
        "Freier Modus",
        "Überlebensmodus",
        "Eroberungsmodus",
        "Tech-Forschungsschiff",
        "Bastler-Klasse"
    };

    string[] unlockNamesCN = new string[]
    {
        "Automatic pistol",
        "等离子步枪",
        "Assault shotgun",
        "联邦狙击步枪",
        "轨道炮",
        "Absorber",
        "黑洞发电机",
        "Lava cannon",
        "Lightning cannon",
        "外切套装",
        "流动装甲",
        "Energy shield",
        "运输",
        "无人机装备飞船",
        "速度植入",
        "装甲植入物",
        "损伤植入",
        "等离子剑",
        "心灵",
        "工程师",
        "自由模式",
        "生存",
        "征服",
        "技术研究船",
        "修补匠"
    };

    string[] unlockNamesRus = new string[]
    {
        "Автоматический пистолет",
        "Плазменная винтовка",
        "Штурмовой дробовик",
        "Федеральная снайперская винтовка",
        "Рейлган",
        "Поглотитель",
        "Генератор черных дыр",
        "Лава пушка",
        "Шоковая пушка",
        "Экзокостюм",
        "Мобильная броня",
        "Энергощит",
        "Транспортный корабль",
        "Корабль с дронами",
        "Имплантант скорости",
        "Имплантанты брони",
        "Имплантант урона",
        "Плазменный меч",
        "Псионик",
        "Инженер",
        "Свободный режим",
        "Режим выживания",
        "Режим завоевания",
        "Научный корабль",
        "Подрывник"
    };

    string[] unlockDescriptions = new string[]
    {
        "You can now find or buy automatic pistol - a common pistol, which fires multiple bullets and requires 1 action point to fire",
        "You can now find or buy plazma rifle - a rare rifle which deals damage in the area near impact",
        "You can now find or buy assault shotgun - a common rifle, which is a more powerful version of the shotgun",
        "You can now find or buy federal sniper rifle - a more powerful and accurate version of the sniper rifle",
        "You can now find or buy railgun - a rare weapon that pierces through walls and multiple enemies",
        "You can now find or buy absorber - a rare pistol that restores energy of the character each time he attacks",
        "You can now find or buy black hole generator  -a rare rifle that pulls all enemies towards and deals area damage",
        "You can now find or buy lava cannon  -a rare shotgun that deals huge damage and can burn the ground underneath the target",
        "You can now find or buy lightning cannon -  a rare rifle that bounces between multiple targets and has a chance to stun them",
        "You can now find or buy exo-suit - a rare armor that has the highest amount of armor in the galaxy",
        "You can now find or buy mobility armor - a rare armor that increases movement speed of the soldier",
        "You can now find or buy energy shield - a common armor that creates energy shield around target, which is restoring each turn",
        "You can start the game with transport ship",
        "You can start the game with drone equipped ship",
        "You can now find, buy or craft speed implant that increases movement speed",
        "You can now find, buy or craft different armor implants",
        "You can now find, buy or craft damage implant",
        "You can now find or buy plazma sword - a rare and powerful melee weapon with huge damage",
        "You can now start the game with psionic character class",
        "You can now start the game with engineer character class",
        "You can now play the game in free mode",
        "You can now play the game in survival mode",
        "You can now play the game in conquest mode",
        "You can now start the game with tech-research ship",
        "You can now start the game with tinkerer character class"
    };

    string[] unlockDescriptionsRus = new string[] {};

    public GameObject buyUnlockWindow;
    public GameObject buyUnlockButton;
    public GameObject[] locks;
    public UISprite buyUnlockIcon;
    public UILabel buyUnlockName;
    public UILabel buyUnlockDescription;
    public UILabel buyUnlockPrice;
    public UILabel myGloryAmount;

    public UILabel[] gameSettingsLabels;
    /// <summary>
    /// Default values for the game settings panel, with gameSettingsLabels holding its labels.
    /// </summary>
    int galaxyMapWidth = 25;
    bool permadeath = false;
    float pursuitSpeed = 1f;
    bool factionTerritories = true;
    bool blackHoles = true;
    float lootAmount = 1;

    public Tooltip difficultyTooltip;

    public GameObject chosenButton;

    public GameObject[] mainMenuButtons;

    public int gridX = 0;
    public int gridY = 0;

    /// <summary>
    /// Set by ActivatePanel. Start opens panel 1.
    /// </summary>
    public int currentPanel = 1;

    public GameObject closeUnlockWButton;

    /// <summary>
    /// Button grids for the menu panels, navigated with gridX and gridY.
    /// </summary>
    public gridRow[] crewAssignButtons;
    public gridRow[] shipAssignButtons;
    public gridRow[] chooseModeButtons;
    public gridRow[] optionsButtons;
    public gridRow[] customizeButtons;
    public gridRow[] unlocksButtons;
    public gridRow[] gameSettingButtons;

    private void Start()
    {
        // Opens the main panel first, so that every other panel is hidden before the settings are
        // restored.
        ActivatePanel(1);
        // The stored quality index is used unchecked for both SetQualityLevel and the names
        // lookup.
        currentQuality = PlayerPrefs.GetInt("Quality", 5);
        QualitySettings.SetQualityLevel(currentQuality);
        currentQualityLabel.text = QualitySettings.names[currentQuality];
        // The stored resolution is only applied in a built player. It falls back to the last entry
        // of Screen.resolutions and is clamped in case the monitor's list has changed since the
        // value was saved.
        if (!UnityEngine.Application.isEditor)
        {
            if (PlayerPrefs.HasKey("Resolution"))
            {
                currentResolution = PlayerPrefs.GetInt("Resolution");
            }
            else
            {
                currentResolution = Screen.resolutions.Length - 1;
            }
            currentResolution = Mathf.Clamp(currentResolution, 0, Screen.resolutions.Length - 1);
            Screen.SetResolution(Screen.resolutions[currentResolution].width, Screen.resolutions[currentResolution].height, PlayerPrefs.GetInt("fullScreen", 1) == 1);

            // If the current resolution is taller than it is wide, the player is forced to
            // 1920x1080 full screen and the stored index is reset to 0.
            if (Screen.currentResolution.width < Screen.currentResolution.height)
            {
                Screen.SetResolution(1920, 1080, true);
                PlayerPrefs.SetInt("Resolution", 0);
            }
        }

        resolutionLabel.text = Screen.resolutions[currentResolution].width + "x" + Screen.resolutions[currentResolution].height;

        musicSlider.value = PlayerPrefs.GetFloat("musicVol", 1);
        soundSlider.value = PlayerPrefs.GetFloat("soundVol", 1);
        // Converts the linear slider value (0 to 1) to decibels for the mixer. A value of 1 gives
        // 0 dB and 0.5 gives about -6.02 dB. A value of 0 is raised to 0.0001 first, which gives
        // -80 dB instead of negative infinity from Log10(0).
        mainAudio.SetFloat("soundVol", Mathf.Log10(Mathf.Max(soundSlider.value, 0.0001f)) * 20);
        mainAudio.SetFloat("musicVol", Mathf.Log10(Mathf.Max(musicSlider.value, 0.0001f)) * 20);

        postProcessing = PlayerPrefs.GetInt("PostProcessing", 1);
        // Needs a main camera with a PostProcessingBehaviour. The stored index picks both the
        // profile and its label.
        Camera.main.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().profile = postProfiles[postProcessing];
        ppLabel.text = postProcProfNames[postProcessing];

        // The cursor hotspot is (12, 0) in both modes. ForceSoftware draws the cursor in software,
        // while Auto lets the platform choose.
        if (PlayerPrefs.GetInt("softCursor", 0) == 1)
        {
            Cursor.SetCursor(cursorT, new Vector2(12f, 0), CursorMode.ForceSoftware);
            softCurs.value = true;
        }
        else
        {
            Cursor.SetCursor(cursorT, new Vector2(12f, 0), CursorMode.Auto);
            softCurs.value = false;
        }

        fscToggle.value = Screen.fullScreen;

        // Each preview tooltip gets the same text in both its text and russianText fields. Every
        // call pairs a tooltip slot with an item type and an item id, and passes the same
        // "-1/-1/-1/-1" string, false and 0.
        advEqTooltips[0].text = advEqTooltips[0].russianText = GetTooltip(GameManager.InvItemType.weapon, 7, false, "-1/-1/-1/-1", 0);
        advEqTooltips[1].text = advEqTooltips[1].russianText = GetTooltip(GameManager.InvItemType.weapon, 13, false, "-1/-1/-1/-1", 0);
        advEqTooltips[2].text = advEqTooltips[2].russianText = GetTooltip(GameManager.InvItemType.weapon, 4, false, "-1/-1/-1/-1", 0);
        advEqTooltips[3].text = advEqTooltips[3].russianText = GetTooltip(GameManager.InvItemType.weapon, 24, false, "-1/-1/-1/-1", 0);
        advEqTooltips[4].text = advEqTooltips[4].russianText = GetTooltip(GameManager.InvItemType.weapon, 6, false, "-1/-1/-1/-1", 0);
        advEqTooltips[5].text = advEqTooltips[5].russianText = GetTooltip(GameManager.InvItemType.weapon, 19, false, "-1/-1/-1/-1", 0);
        advEqTooltips[6].text = advEqTooltips[6].russianText = GetTooltip(GameManager.InvItemType.weapon, 22, false, "-1/-1/-1/-1", 0);
        advEqTooltips[7].text = advEqTooltips[7].russianText = GetTooltip(GameManager.InvItemType.weapon, 9, false, "-1/-1/-1/-1", 0);
        advEqTooltips[8].text = advEqTooltips[8].russianText = GetTooltip(GameManager.InvItemType.weapon, 10, false, "-1/-1/-1/-1", 0);
        advEqTooltips[20].text = advEqTooltips[20].russianText = GetTooltip(GameManager.InvItemType.weapon, 16, false, "-1/-1/-1/-1", 0);
        advEqTooltips[21].text = advEqTooltips[21].russianText = GetTooltip(GameManager.InvItemType.weapon, 18, false, "-1/-1/-1/-1", 0);
        advEqTooltips[22].text = advEqTooltips[22].russianText = GetTooltip(GameManager.InvItemType.weapon, 20, false, "-1/-1/-1/-1", 0);
        advEqTooltips[11].text = advEqTooltips[11].russianText = GetTooltip(GameManager.InvItemType.armor, 2, false, "-1/-1/-1/-1", 0);
        advEqTooltips[12].text = advEqTooltips[12].russianText = GetTooltip(GameManager.InvItemType.armor, 3, false, "-1/-1/-1/-1", 0);
        advEqTooltips[13].text = advEqTooltips[13].russianText = GetTooltip(GameManager.InvItemType.armor, 4, false, "-1/-1/-1/-1", 0);
        advEqTooltips[14].text = advEqTooltips[14].russianText = GetTooltip(GameManager.InvItemType.secondaryEquip, 13, false, "-1/-1/-1/-1", 0);
        advEqTooltips[15].text = advEqTooltips[15].russianText = GetTooltip(GameManager.InvItemType.secondaryEquip, 14, false, "-1/-1/-1/-1", 0);
        advEqTooltips[16].text = advEqTooltips[16].russianText = GetTooltip(GameManager.InvItemType.secondaryEquip, 15, false, "-1/-1/-1/-1", 0);
        advEqTooltips[17].text = advEqTooltips[17].russianText = GetTooltip(GameManager.InvItemType.secondaryEquip, 16, false, "-1/-1/-1/-1", 0);
        advEqTooltips[18].text = advEqTooltips[18].russianText = GetTooltip(GameManager.InvItemType.secondaryEquip, 17, false, "-1/-1/-1/-1", 0);
        advEqTooltips[19].text = advEqTooltips[19].russianText = GetTooltip(GameManager.InvItemType.secondaryEquip, 18, false, "-1/-1/-1/-1", 0);
        advEqTooltips[23].text = advEqTooltips[23].russianText = GetTooltip(GameManager.InvItemType.secondaryEquip, 20, false, "-1/-1/-1/-1", 0);

        // Routes every log message through HandleLog, so errors raised after this point open the
        // error window.
        Application.logMessageReceived += HandleLog;

        // The save and unlock data is read 0.2 seconds later, in WaitBeforeLoad, not here.
        StartCoroutine(WaitBeforeLoad());

        if (testUnlocks && UnityEngine.Application.isEditor)
        {
            FileBasedPrefs.SetInt("Glory", FileBasedPrefs.GetInt("Glory", 0) + 200);
        }
    }

    /// <summary>
    /// Log and Warning messages are ignored. Errors, asserts and exceptions show the error window
    /// and append the message, a comma and the stack trace, so several errors pile up in one label.
    /// </summary>
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (type == LogType.Log || type == LogType.Warning)
        {
            return;
        }
        errorWindow.SetActive(true);
        errorLog.text += logString + ", ";
        errorLog.text += stackTrace;
    }

    /// <summary>
    /// Only hides the window. The label text is kept, so the next error is appended after the
    /// earlier ones.
    /// </summary>
    public void CloseErrorWindow()
    {
        errorWindow.SetActive(false);
    }

    /// <summary>
    /// Waits 0.2 seconds of scaled time, then decides whether the load button is shown and parses
    /// the unlock list.
    /// </summary>
    System.Collections.IEnumerator WaitBeforeLoad()
    {
        yield return new WaitForSeconds(0.2f);

        loadingButton.SetActive((FileBasedPrefs.HasKey("CurrentPosition") && FileBasedPrefs.GetInt("SaveVersion", 0) == saveVersion));

        string savedUnlocks = FileBasedPrefs.GetString("Unlocks", string.Empty);
        if (!string.IsNullOrEmpty(savedUnlocks))
        {
            // The unlock list is "/"-separated integers, and empty pieces are skipped. For
            // example, "3/7/" yields 3 and 7. Convert.ToInt32 throws on a piece that is not a
            // number. Duplicate ids are added again, and any integer is accepted by the cast to
            // Unlock.
            string[] unlockIds = savedUnlocks.Split('/');
            for (int i = 0; i < unlockIds.Length; i++)
            {
                if (!string.IsNullOrEmpty(unlockIds[i]))
                {
                    int unlockId = System.Convert.ToInt32(unlockIds[i]);
                    Unlock newUnlock = (Unlock)unlockId;
                    currentUnlocks.Add(newUnlock);
                }
            }
        }
    }

    /// <summary>
    /// Copies each save key from PlayerPrefs into FileBasedPrefs under the same name. Missing keys
    /// are written as 0, 0f or an empty string. Only "Unlocks" and "Glory" are then deleted from
    /// PlayerPrefs, and only after they have been copied.
    /// </summary>
    void TransitionToFile()
    {
        FileBasedPrefs.SetString("Unlocks", PlayerPrefs.GetString("Unlocks", string.Empty));
        FileBasedPrefs.SetInt("Glory", PlayerPrefs.GetInt("Glory"));
        FileBasedPrefs.SetFloat("Difficulty", PlayerPrefs.GetFloat("Difficulty"));
        FileBasedPrefs.SetInt("Hardcore", PlayerPrefs.GetInt("Hardcore"));
        FileBasedPrefs.SetInt("Credits", PlayerPrefs.GetInt("Credits"));
        FileBasedPrefs.SetInt("Fuel", PlayerPrefs.GetInt("Fuel"));
        FileBasedPrefs.SetInt("Energy", PlayerPrefs.GetInt("Energy"));
        FileBasedPrefs.SetInt("CurrentPosition", PlayerPrefs.GetInt("CurrentPosition"));
        FileBasedPrefs.SetString("Nods", PlayerPrefs.GetString("Nods"));
        FileBasedPrefs.SetString("TravelHistory", PlayerPrefs.GetString("TravelHistory"));
        FileBasedPrefs.SetString("Followers", PlayerPrefs.GetString("Followers"));
        FileBasedPrefs.SetString("Player0", PlayerPrefs.GetString("Player0"));
        FileBasedPrefs.SetString("Player1", PlayerPrefs.GetString("Player1"));
        FileBasedPrefs.SetString("Player2", PlayerPrefs.GetString("Player2"));
        FileBasedPrefs.SetString("Player3", PlayerPrefs.GetString("Player3"));
        FileBasedPrefs.SetString("Player4", PlayerPrefs.GetString("Player4"));
        FileBasedPrefs.SetString("Reserve0", PlayerPrefs.GetString("Reserve0"));
        FileBasedPrefs.SetString("Reserve1", PlayerPrefs.GetString("Reserve1"));
        FileBasedPrefs.SetString("Reserve2", PlayerPrefs.GetString("Reserve2"));
        FileBasedPrefs.SetInt("ShipHealth", PlayerPrefs.GetInt("ShipHealth"));
        FileBasedPrefs.SetInt("ShipMaxHealth", PlayerPrefs.GetInt("ShipMaxHealth"));
        FileBasedPrefs.SetString("ShipSystems2", PlayerPrefs.GetString("ShipSystems2"));
        FileBasedPrefs.SetInt("ShipType", PlayerPrefs.GetInt("ShipType"));
        FileBasedPrefs.SetInt("AddSysUnl", PlayerPrefs.GetInt("AddSysUnl"));
        FileBasedPrefs.SetString("Inventory", PlayerPrefs.GetString("Inventory"));
        FileBasedPrefs.SetString("Quests", PlayerPrefs.GetString("Quests"));
        FileBasedPrefs.SetString("QuestsCompleted", PlayerPrefs.GetString("QuestsCompleted"));
        FileBasedPrefs.SetString("Stations", PlayerPrefs.GetString("Stations"));
        FileBasedPrefs.SetString("Scores", PlayerPrefs.GetString("Scores"));
        FileBasedPrefs.SetInt("Mode", PlayerPrefs.GetInt("Mode"));
        FileBasedPrefs.SetString("Campaign", PlayerPrefs.GetString("Campaign"));
        FileBasedPrefs.SetInt("SaveVersion", PlayerPrefs.GetInt("SaveVersion"));
        FileBasedPrefs.SetString("ImpantCrafts", PlayerPrefs.GetString("ImpantCrafts"));
        FileBasedPrefs.SetString("CyborgData", PlayerPrefs.GetString("CyborgData"));
        PlayerPrefs.DeleteKey("Unlocks");
        PlayerPrefs.DeleteKey("Glory");
    }

    /// <summary>
    /// Enables only the panel at panelIndex and disables the rest. An index outside the array
    /// disables them all. The grid position is reset to 0,0 so that navigation restarts at the
    /// first button of the new panel.
    /// </summary>
    public void ActivatePanel(int panelIndex)
    {
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].SetActive(i == panelIndex);
        }
        currentPanel = panelIndex;
        gridX = 0;
        gridY = 0;
    }

    public void OnOptionsPanel()
    {
        ActivatePanel(4);
    }

    public void OnExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Opens the crew panel and regenerates the starting crew before copying their names into the
    /// inputs. namesInputs needs at least as many entries as startCrew.
    /// </summary>
    public void OnStartNewGame()
    {
        ActivatePanel(2);
        RefreshStartCrew();

        for (int i = 0; i < startCrew.Length; i++)
        {
            namesInputs[i].value = startCrew[i].name;
        }

        // Places the first and third preview models at 35% of the screen width to either side. On
        // a 1920-pixel-wide screen that gives x = -672 and x = 672, with y fixed at 54 and z fixed
        // at -40.
        models[0].transform.localPosition = new Vector3(-Screen.width * 0.35f, 54, -40);
        models[2].transform.localPosition = new Vector3(Screen.width * 0.35f, 54, -40);
    }
}
