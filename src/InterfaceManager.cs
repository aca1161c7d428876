/*
 * Drives the battle HUD: it restores saved display, audio, speed and camera settings into the
 * options widgets at startup, maps the Action1 to Action10 hotkeys onto the chosen character's
 * action list, and handles skipping a turn and cycling between soldiers. Awake publishes the
 * static instance and applies the settings that only need this object and Unity, and Start then
 * reads the GameManager and GameCameraMovement singletons. The turn and soldier handlers call into
 * BattleManager.instance and do nothing while it reports no player control. The per-language
 * tooltip, price and camera-mode arrays are looked up by position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public partial class InterfaceManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so other code can reach the single live HUD manager after this object has
	/// woken.
	/// </summary>
	public static InterfaceManager instance;

	public GameObject enemyTurnLabel;

	public GameObject newTurnLabel;

	public UIToggle fscToggle;

	public UIToggle skipToggle;

	public UIToggle freeTiggle;

	public GameObject chosenPanelGo;

	public GameObject chosenActionGo;

	public UILabel pickedSoldierName;

	public GameObject enemiesInSightGo;

	public GameObject enISPrefab;

	/// <summary>
	/// Holds the instantiated enemy-in-sight entries, starting empty.
	/// </summary>
	private List<GameObject> createdEnemiesInSight = new List<GameObject>();

	public UILabel weaponName;

	public UISlider healthBar;

	public UISlider ammoBar;

	public UISlider resourceBar;

	public UILabel healthLabel;

	public UILabel resourceLabel;

	public UISprite weaponIcon;

	public UISprite resourceFill;

	public Tooltip resourceTypeTooltip;

	public UISprite chosenSoldierClass;

	public GameObject noAmmoIndicator;

	public GameObject actionPrefab;

	public GameObject actionParent;

	/// <summary>
	/// English tooltip text, looked up by action position: index 0 is "None", 1 "Attack", 2
	/// "Reload". Entries with a cost put it after "\n" so the cost sits on a second line.
	/// </summary>
	private string[] actionTooltipsEng = new string[]
	{
		"None",
		"Attack",
		"Reload",
		"Overwatch",
		"Throw Grenade \n 75 focus",
		"Medkit\n 40 energy",
		"Defense",
		"Improved Reflexes\n 60 energy",
		"OneRocket",
		"One Minigun",
		"Supressing fire",
		"Mobile Cover\n 20 focus",
		"Barrage\n 100 focus",
		"Invincibility\n 100 rage",
		"Defibrilator\n 50 energy",
		"Taking Fire",
		"Furious Attack\n 50 rage",
		"Melee Master\n 30 rage",
		"Lasso\n 50 rage",
		"Survival Reflexes\n 10 rage",
		"Steady Shot\n 50 focus",
		"Crippling Attack\n 90 focus",
		"Charged Bullets",
		" Stun Grenade\n 50 energy",
		"Throw Scanner\n 10 energy",
		"Protective Field\n 40 energy",
		"Charge Ally\n 30 energy",
		"Spare Battery",
		"Rocket shot\n50 energy",
		"Calculated shot\n25 energy",
		"Mobile repair\n 50 energy",
		"Psionic charge\n 60 energy",
		"Mental attack\n 20 energy",
		"Psionic Regeneration\n30 energy",
		"Drain Energy",
		"Knockout\n 40 energy",
		"Psi storm\n 80 energy",
		"Mind control\n40 energy",
		"Sub-barrel grenade launcher",
		"Shoot flamethrower",
		"Protection drone\n30 energy",
		"Assault drone\n25 energy",
		"Supressing drone\n25 energy",
		"Drone suicide\n40 energy",
		"Charging drone\n40 energy",
		"Heavy assault drone\n40 energy",
		"Trap zone\n50 focus",
		"Flashbang\n30 focus",
		"Smoke grenade\n30 focus",
		"Flak grenade\n70 focus",
		"Gravitational stabilizer\n50 focus",
		"Molotov cocktail\n50 focus",
		"Nuclear bomb\n100 focus",
		"Teleportation",
		"Acceleration"
	};

	/// <summary>
	/// Spanish tooltip text in the same positional order as the English array, with name and cost
	/// on one line.
	/// </summary>
	private string[] actionTooltipsSp = new string[]
	{
		"Ninguno",
		"Ataque",
		"Recargar",
		"Supervisión",
		"Lanzar granada  75 foco",
		"Medkit  40 energía",
		"Defensa",
		"Reflejos mejorados  60 energía",
		"OneRocket",
		"One Minigun",
		"Supressing fire",
		"Mobile Cover  20 focus",
		"Barrage  100 focus",
		"Invencibilidad  100 rage",
		"Desfibrilador  50 energy",
		"Taking Fire",
		"Furious Ataque  ira 50 ",
		" Maestro cuerpo a cuerpo  30 ira ",
		" Lazo  ira 50 ",
		" Reflejos de supervivencia  ira 10 ",
		" Disparo constante  50 enfoque ",
		" Ataque paralizante  90 enfoque ",
		"Balas cargadas",
		"Granada de aturdimiento  50 energía",
		"Lanzar escáner  10 energía",
		"Campo protector  40 energía",
		"Aliado de carga  30 energía",
		"Batería de repuesto",
		"Disparo de cohete 50 energía ",
		" Disparo calculado 25 energía ",
		" Reparación móvil  50 energía ",
		" Carga psiónica  60 energía ",
		"Ataque mental  20 energía",
		"Regeneración psiónica 30 energía",
		"Drenar energía",
		"Knockout  40 energía",
		"Psi tormenta  80 energía",
		"Control mental 40 energía",
		"Lanzagranadas Sub-barril",
		"Disparar lanzallamas",
		"Dron de protección 30 energía",
		"Dron de asalto 25 energía",
		"Dron de supresión 25 energía",
		"Dron suicida 40 energía",
		"Dron de carga 40 energía",
		"Dron de asalto pesado 40 energía",
		"Zona de trampa 50 foco",
		"Flashbang 30 foco",
		"Granada de humo 30 foco",
		"Granada antiaérea 70 foco",
		"Gravitacional estabilizador 50 foco ",
		"Cóctel molotov 50 focus",
		"Bomba nuclear 100 focus",
		"Teletransportación",
		"Aceleración"
	};

	/// <summary>
	/// French tooltip text in the same positional order as the English array.
	/// </summary>
	private string[] actionTooltipsFr = new string[]
	{
		"Aucun",
		"Attaque",
		"Rechargement",
		"Overwatch",
		"Focus de Throw Grenade 75",
		"Énergie Medkit 40",
		"Défense",
		"Réflexes améliorés d'énergie 60",
		"OneRocket",
		"Un minigun",
		"Suppression du feu",
		"Mise au point de la couverture mobile 20",
		"Mise au point du barrage 100",
		"Invincibilité 100 rage",
		"Énergie du défibrillateur 50",
		"Prise de feu",
		"Attaque furieuse 50 rage",
		"Maître de la mêlée 30 rage",
		"Lasso 50 rage ",
		" Survival Reflexes 10 rage ",
		" Steady Shot 50 focus ",
		" Crippling Attack 90 focus ",
		" Charged Bullets ",
		" Stun Grenade 50 energy ",
		" Lancer de scanner 10 énergies ",
		" Champ de protection 40 énergies ",
		"Charge Ally 30 energy",
		"Batterie de rechange",
		"Rocket shot 50 energy",
		"Calcul de 25 coups d'énergie",
		"Réparation mobile 50 energy",
		"Charge psionique 60 energy",
		"Attaque mentale 20 énergie",
		"Énergie psionique de régénération 30",
		"Énergie de drainage",
		"Énergie KO 40",
		"Énergie Psi Storm 80",
		"Contrôle mental 40 énergie",
		"Lanceur de grenade sous-canon",
		"Lance-flammes",
		"Protection du bourdon d'énergie 30",
		"Bourdonnement d'assaut d'énergie 25",
		"Drone supressant 25 d'énergie",
		"Drone suicide 40 énergie",
		"Charge drone 40 énergie",
		"Drone d'assaut puissant 40",
		" Mise au point Zone de piège 50 ",
		" Mise au point Flashbang 30 ",
		" Mise au point Smoke Grenade 30 ",
		" Mise au point Flak Grenade 70 ",
		" Stabilisateur gravitationnel 50 mise au point ",
		"Cocktail Molotov 50 focus",
		"Bombe nucléaire 100 focus",
		"Téléportation",
		"Accélération"
	};

	/// <summary>
	/// German tooltip text in the same positional order as the English array.
	/// </summary>
	private string[] actionTooltipsGer = new string[]
	{
		"Keine",
		"Angriff",
		"Nachladen",
		"Überwachen",
		"Wurfgranate 75",
		"Medkit 40 Energie",
		"Verteidigen",
		"Verbesserte Reflexe 60 Energie",
		"OneRocket",
		"One Minigun",
		" Feuer unterdrücken",
		"Fokus auf Mobile Cover 20",
		"Fokus auf Barrage 100",
		"Wut auf Invincibility 100",
		"Energie auf Defibrilator 50",
		"Feuer nehmen",
		"Wut auf Furious Attack 50",
		"Wut auf Nahkampfmeister 30",
		"Lasso 50 Wut ",
		" Survival Reflexes 10 Wut ",
		" Steady Shot 50 Fokus ",
		" Crippling Attack 90 Fokus ",
		" Charged Bullets ",
		" Stun Grenade 50 Energie ",
		" Throw Scanner 10 Energie ",
		" Protective Field 40 Energie ",
		"Charge Ally 30 energy",
		"Spare Battery",
		"Rocket Shot 50 energy",
		"Calculated Shot 25 energy",
		"Mobile Repair 50 energy",
		"Psionic Charge 60 energy",
		"Geistiger Angriff 20 Energie",
		"Psionische Regeneration 30 Energie",
		"Energie ablassen",
		"Knockout 40 Energie",
		"Psi-Sturm 80 Energie",
		"Gedankenkontrolle 40 Energie",
		"Sub-Barrel-Granatwerfer",
		"Flammenwerfer abschießen",
		"Schutzdrohne 30 Energie",
		"Sturmdrohne 25 Energie",
		"Drohne 25 Energie unterdrücken",
		"Drohnen-Selbstmord 40 Energie",
		"Lade Drohne 40 Energie",
		"Schwere Sturmdrohne 40 Energie",
		"Trap Zone 50 Fokus",
		"Flashbang 30 Fokus",
		"Rauchgranate 30 Fokus",
		"Flak Granate 70 Fokus",
		"Gravitationsstabilisator 50 Fokus",
		"Molotow Cocktail 50 Fokus",
		"Atombombe 100 Fokus",
		"Teleportation",
		"Beschleunigung"
	};

	/// <summary>
	/// Russian tooltip text in the same positional order; the early entries carry no cost and the
	/// later ones add it after "\n".
	/// </summary>
	private string[] actionTooltipsRus = new string[]
	{
		"None",
		"Атака",
		"Перезарядка",
		"Надзор",
		"Кинуть гранату",
		"Аптечка",
		"Защита",
		"Улучшенные рефлексы",
		"Ракета",
		"Миниган",
		"Подавляющий огонь",
		"Переносное укрытие",
		"Заградительный огонь",
		"Неуязвимость",
		"Дефибрилятор",
		"Взять огонь на себя",
		"Яростная атака",
		"Мастер ближнего боя",
		"Лассо",
		"Рефлексы выживания",
		"Прицельный выстрел",
		"Увечащая атака",
		"Зарядить пули",
		" Оглушающая граната",
		"Кинуть сканер",
		"Защитное поле",
		"Зарядить союзника",
		"Запасная батарея",
		"Ракетный выстрел\n50 энергии",
		"Рассчитанный выстрел\n25 энергии",
		"Мобильный ремонт\n 50 энергии",
		"Псионический рывок\n60 энергии",
		"Ментальная атака\n 20 энергии",
		"Псионная регенерация\n30 энергии",
		"Высосать энергию",
		"Нокаут\n40 энергии",
		"Пси шторм\n 80 энергии",
		"Контроль разума\n 80 energy",
		"Подствольный гранатомет",
		"Выстрелить огнеметом",
		"Защитный дрон\n30 энергии",
		"Атакующий дрон\n25 энергии",
		"Подавляющий дрон\n25 энергии",
		"Самоубийство\n40 энергии",
		"Заряжающий дрон\n40 энергии",
		"Тяжелый атакующий дрон\n40 энергии",
		"Ловушка\n50 фокуса",
		"Вспышка\n30 фокуса",
		"Дымовая завеса\n30 фокуса",
		"Фугасная граната\n70 фокуса",
		"Гравитационный толчок\n50 фокуса",
		"Зажигательная бомба\n50 фокуса",
		"Ядерная бомба\n100 фокуса",
		"Телепортация",
		"Ускорение"
	};

	/// <summary>
	/// Chinese tooltip text in the same positional order; costs follow "\n" as bare numbers without
	/// a resource name.
	/// </summary>
	private string[] actionTooltipsCN = new string[]
	{
		"None",
		"攻击",
		"重装",
		"侦查",
		"手榴弹 \n 75 ",
		"使用医疗箱\n 40 ",
		"防御",
		"改善反应。 \n 40 ",
		"射击火箭",
		"机枪",
		"压制",
		"移动防护罩。\n 20 ",
		"弹幕\n 50 ",
		"不可战胜\n 100 ",
		"使用除颤器\n 50 ",
		"接受工具",
		"猛烈的攻击\n 50 ",
		"近战大师\n 30 ",
		"能量套索\n 50 ",
		"生存反应\n 10 ",
		"稳稳射击\n 50 ",
		"致残攻击\n 90 ",
		"子弹上膛",
		" 眩晕手榴弹\n 50 ",
		"扔扫描器\n 10 ",
		"保护领域\n 40 ",
		"充电盟友\n 30 ",
		"储备能量",
		"火箭弹幕\n50 ",
		"计算射击\n25 ",
		"移动维修\n 50 ",
		"灵能提升\n 60 ",
		"心理攻击\n 20 ",
		"心肌再生\n30 ",
		"排出能量",
		"昏死\n 40 ",
		"灵能风暴\n 80 ",
		"精神控制\n40 ",
		"射击手榴弹",
		"喷火器",
		"无人机保护\n30 ",
		"无人机突击\n25 ",
		"无人机弹压\n25 ",
		"自毁\n20 ",
		"无人机蓄能\n40 ",
		"重型突击无人机\n40 ",
		"陷阱区\n50 ",
		"闪光弹\n30 ",
		"烟雾弹\n30 ",
		"高射炮手榴弹\n70",
		"重力不稳剂\n50 ",
		"莫洛托夫鸡尾酒\n50 ",
		"核弹。 种植一枚炸弹\n100 ",
		"隐形传输",
		"促进"
	};

	/// <summary>
	/// One resource cost per action position, zero where the action has no cost. For example, index
	/// 4 holds 75, the same figure the English tooltip at index 4 shows for a grenade throw, and
	/// index 12 holds 100.
	/// </summary>
	private int[] resourcePrices = new int[]
	{
		0,
		0,
		0,
		0,
		75,
		40,
		0,
		60,
		0,
		0,
		0,
		20,
		100,
		100,
		50,
		0,
		50,
		30,
		50,
		10,
		50,
		90,
		0,
		50,
		10,
		40,
		30,
		0,
		50,
		25,
		50,
		60,
		20,
		30,
		0,
		40,
		80,
		80,
		0,
		0,
		30,
		25,
		25,
		40,
		40,
		40,
		50,
		30,
		30,
		70,
		50,
		50,
		100,
		0,
		0,
		0
	};

	[HideInInspector]
	public List<GameObject> createdActions = new List<GameObject>();

	/// <summary>
	/// Starts at -1, an index no list element has.
	/// </summary>
	private int currentEnHighlighted = -1;

	public List<InterfaceManager.ShipAbility> shipAbilities = new List<InterfaceManager.ShipAbility>();

	private List<GameObject> createdButtons = new List<GameObject>();

	public UISprite enemyWeaponIcon;

	public GameObject enemyInfoPanel;

	public UILabel enemyNameLabel;

	public UILabel enemyDescriptionPanel;

	public UILabel enemyHealthLabel;

	public UISlider enemyHealthBar;

	public CharacterModelRandomization portrait;

	public GameObject testLabel;

	public UILabel actionNameLabel;

	public UILabel actionDescriptionLabel;

	public UILabel accuracyActionLabel;

	public GameObject enemyCoverInfo;

	public Texture2D[] coverInfosTextures;

	public UILabel apCostLabel;

	public UILabel accuracyCoverRedLabel;

	public GameObject confirmButton;

	private bool stillOnEn;

	public TweenAlpha blackScreen;

	public GameObject hudParent;

	public GameObject hudPrefab;

	public bool inButton;

	public TweenAlpha[] absTooltips;

	public GameObject[] shipAbilitiesGos;

	public UILabel bWonLabel;

	public UILabel enKilledLabel;

	public UILabel soldLostLabel;

	public UILabel evCompletedLabel;

	public UILabel gloryLabel;

	public UILabel defeatCause;

	public GameObject scoutDrone;

	public NPC currentNpcTalking;

	public GameObject dialogueParent;

	public GameObject dialogueButton;

	public UILabel answerLabel;

	public GameObject mercWindow;

	public UILabel mercName;

	public UILabel mercLevel;

	public UILabel mercPrice;

	public UISprite[] mercEquip;

	public GameObject hideQuestButton;

	private bool questsHidden;

	public GameObject questsParent;

	public GameObject questPrefab;

	private List<GameObject> createdQuestsGos = new List<GameObject>();

	public GameObject playerBarPrefab;

	public GameObject enemyBarPrefab;

	public HUDText effectAppliedPopup;

	public GameObject effectsParent;

	public GameObject effectsPrefab;

	private List<GameObject> effectsCreated = new List<GameObject>();

	public GameObject destroyableObjectHudPrefab;

	public GameObject bleedOutTimer;

	public UISlider musicSlider;

	public UISlider soundSlider;

	public UISlider speedSlider;

	public UILabel speedLabel;

	public AudioMixer mainAudio;

	private int currentResolution;

	public UILabel resolutionLabel;

	/// <summary>
	/// Default used only until Awake loads the "Quality" preference, which also falls back to 5.
	/// </summary>
	private int currentQuality = 5;

	public UILabel currentQualityLabel;

	/// <summary>
	/// Index into postProcProfNames, so 0 shows "Simple" and 1 shows "Complex". Awake replaces it
	/// with the "PostProcessing" preference, default 1.
	/// </summary>
	public int postProcessing = 1;

	public UILabel ppLabel;

	public string[] postProcProfNames = new string[]
	{
		"Simple",
		"Complex"
	};

	public GameObject[] optionsSubPanels;

	public UILabel cameraModeLabel;

	/// <summary>
	/// Assigned in the Inspector. Awake indexes it with the saved "CamMove" value and Start indexes
	/// it with the camera's movement type when the language is English.
	/// </summary>
	public string[] cameraModes;

	/// <summary>
	/// Localized camera-mode names with two entries each, so the camera movement type used to index
	/// them must be 0 or 1.
	/// </summary>
	private string[] cameraModesRus = new string[]
	{
		"Мышь",
		"Мышь, Клавиатура"
	};

	private string[] cameraModesCN = new string[]
	{
		"老鼠",
		"老鼠, 键盘"
	};

	private string[] cameraModesFr = new string[]
	{
		"Souris",
		"Souris, Clavier"
	};

	private string[] cameraModesGer = new string[]
	{
		"Maus",
		"Maus, Tastatur"
	};

	private string[] cameraModesSp = new string[]
	{
		"Ratón",
		"Ratón, Teclado"
	};

	public GameObject charVoicesToggle;

	/// <summary>
	/// Overwritten in Awake from the "CharVoices" preference, where 1 means on and the default is
	/// 1.
	/// </summary>
	public bool charVoices = true;

	public UISlider camSpeedSlider;

	public GameObject[] tutorialPanels;

	/// <summary>
	/// Publishes the instance first, then copies saved preferences into the options labels, sliders
	/// and toggles and applies the saved resolution.
	/// </summary>
	private void Awake()
	{
		InterfaceManager.instance = this;
		// Indexes QualitySettings.names directly, so the saved value must lie within the project's
		// quality levels.
		this.currentQuality = PlayerPrefs.GetInt("Quality", 5);
		this.currentQualityLabel.text = QualitySettings.names[this.currentQuality];
		this.musicSlider.value = PlayerPrefs.GetFloat("musicVol", 1f);
		this.soundSlider.value = PlayerPrefs.GetFloat("soundVol", 1f);
		// With no saved resolution, the last entry of Screen.resolutions is used. A saved index is
		// stored unclamped and only limited when it is read below.
		if (PlayerPrefs.HasKey("Resolution"))
		{
			this.currentResolution = PlayerPrefs.GetInt("Resolution");
		}
		else
		{
			this.currentResolution = Screen.resolutions.Length - 1;
		}
		this.postProcessing = PlayerPrefs.GetInt("PostProcessing", 1);
		// Mathf.Min caps the index at the last available mode. With 8 modes and a saved 12, entry
		// 7 is shown and applied.
		this.resolutionLabel.text = string.Concat(new object[]
		{
			Screen.resolutions[Mathf.Min(this.currentResolution, Screen.resolutions.Length - 1)].width,
			"x",
			Screen.resolutions[Mathf.Min(this.currentResolution, Screen.resolutions.Length - 1)].height
		});
		this.ppLabel.text = this.postProcProfNames[this.postProcessing];
		// This label text is provisional: Start replaces it for each language its switch
		// recognizes.
		int savedCameraMode = PlayerPrefs.GetInt("CamMove", 0);
		this.cameraModeLabel.text = this.cameraModes[savedCameraMode];
		this.charVoices = (PlayerPrefs.GetInt("CharVoices", 1) == 1);
		this.charVoicesToggle.GetComponent<UIToggle>().value = this.charVoices;
		// Applies the resolution with the saved full-screen flag, which defaults to 1 (full
		// screen). The toggle is then read back from Screen.fullScreen, not from the preference.
		Screen.SetResolution(Screen.resolutions[Mathf.Min(this.currentResolution, Screen.resolutions.Length - 1)].width, Screen.resolutions[Mathf.Min(this.currentResolution, Screen.resolutions.Length - 1)].height, PlayerPrefs.GetInt("fullScreen", 1) == 1);
		this.fscToggle.value = Screen.fullScreen;
	}

	/// <summary>
	/// Pushes saved camera speed, game speed, cutscene skipping and free-camera mode into
	/// GameCameraMovement and GameManager, then writes the localized camera-mode label.
	/// </summary>
	private void Start()
	{
		GameCameraMovement.instance.baseSpeed = PlayerPrefs.GetFloat("CamSpeed", 1f);
		// The slider runs 0 to 1 over speeds 1 to 2.5: a saved speed of 1.75 gives (1.75 - 1) /
		// 1.5 = 0.5.
		this.camSpeedSlider.value = (GameCameraMovement.instance.baseSpeed - 1f) / 1.5f;
		// The slider runs 0 to 1 over game speeds 1 to 3: a saved 2 gives (2 - 1) / 2 = 0.5. It
		// uses the raw saved value, while the next line floors the applied speed at 1.
		this.speedSlider.value = (PlayerPrefs.GetFloat("gameSpeed", 1f) - 1f) / 2f;
		GameManager.instance.gameSpeed = Mathf.Max(1f, PlayerPrefs.GetFloat("gameSpeed", 1f));
		// Shows the speed as a whole percentage: a speed of 1.5 gives 150, shown as "150%".
		this.speedLabel.text = (int)(GameManager.instance.gameSpeed * 100f) + "%";
		GameManager.instance.skipCutscenes = (PlayerPrefs.GetInt("SkipCutscenes", 0) == 1);
		this.skipToggle.value = GameManager.instance.skipCutscenes;
		GameCameraMovement.instance.freeCamera = (PlayerPrefs.GetInt("FreeCamera", 0) == 1);
		this.freeTiggle.value = GameCameraMovement.instance.freeCamera;
		// Chooses the camera-mode array for the current localization language. Any other language
		// falls through and keeps the label set in Awake.
		string language = Localization.language;
        switch (language)
		{
		case "English":
			// English uses the Inspector-assigned names. The other cases use the fixed two-entry
			// arrays, all indexed by the camera's current movement type rather than the saved
			// "CamMove" value.
			this.cameraModeLabel.text = this.cameraModes[GameCameraMovement.instance.cameraMovementType];
			break;
        case "Russian":
            cameraModeLabel.text = cameraModesRus[GameCameraMovement.instance.cameraMovementType];
            break;
        case "Chinese":
			this.cameraModeLabel.text = this.cameraModesCN[GameCameraMovement.instance.cameraMovementType];
			break;
		case "French":
			this.cameraModeLabel.text = this.cameraModesFr[GameCameraMovement.instance.cameraMovementType];
			break;
		case "German":
			this.cameraModeLabel.text = this.cameraModesGer[GameCameraMovement.instance.cameraMovementType];
			break;
		case "Spanish":
			this.cameraModeLabel.text = this.cameraModesSp[GameCameraMovement.instance.cameraMovementType];
			break;
		}
	}

	/// <summary>
	/// Checks ten hotkeys each frame. Action1 to Action10 select entries 0 to 9 of the chosen
	/// character's available actions, and no hotkey works once the battle has ended.
	/// </summary>
	private void Update()
	{
		if (BattleManager.instance.ended)
		{
			return;
		}
		// Each check needs a chosen character, an action at that position, and player control. For
		// example, pressing Action3 with only two actions fails "2 < Count" and does nothing. The
		// checks are independent, so several keys pressed in one frame each choose in turn.
		if (Input.GetButtonDown("Action1") && BattleManager.instance.chosenCharacter && 0 < BattleManager.instance.chosenCharacter.availableActions.Count && BattleManager.instance.haveControl)
		{
			BattleManager.instance.chosenCharacter.ChooseAction(BattleManager.instance.chosenCharacter.availableActions[0], null);
		}
		if (Input.GetButtonDown("Action2") && BattleManager.instance.chosenCharacter && 1 < BattleManager.instance.chosenCharacter.availableActions.Count && BattleManager.instance.haveControl)
		{
			BattleManager.instance.chosenCharacter.ChooseAction(BattleManager.instance.chosenCharacter.availableActions[1], null);
		}
		if (Input.GetButtonDown("Action3") && BattleManager.instance.chosenCharacter && 2 < BattleManager.instance.chosenCharacter.availableActions.Count && BattleManager.instance.haveControl)
		{
			BattleManager.instance.chosenCharacter.ChooseAction(BattleManager.instance.chosenCharacter.availableActions[2], null);
		}
		if (Input.GetButtonDown("Action4") && BattleManager.instance.chosenCharacter && 3 < BattleManager.instance.chosenCharacter.availableActions.Count && BattleManager.instance.haveControl)
		{
			BattleManager.instance.chosenCharacter.ChooseAction(BattleManager.instance.chosenCharacter.availableActions[3], null);
		}
		if (Input.GetButtonDown("Action5") && BattleManager.instance.chosenCharacter && 4 < BattleManager.instance.chosenCharacter.availableActions.Count && BattleManager.instance.haveControl)
		{
			BattleManager.instance.chosenCharacter.ChooseAction(BattleManager.instance.chosenCharacter.availableActions[4], null);
		}
		if (Input.GetButtonDown("Action6") && BattleManager.instance.chosenCharacter && 5 < BattleManager.instance.chosenCharacter.availableActions.Count && BattleManager.instance.haveControl)
		{
			BattleManager.instance.chosenCharacter.ChooseAction(BattleManager.instance.chosenCharacter.availableActions[5], null);
		}
		if (Input.GetButtonDown("Action7") && BattleManager.instance.chosenCharacter && 6 < BattleManager.instance.chosenCharacter.availableActions.Count && BattleManager.instance.haveControl)
		{
			BattleManager.instance.chosenCharacter.ChooseAction(BattleManager.instance.chosenCharacter.availableActions[6], null);
		}
		if (Input.GetButtonDown("Action8") && BattleManager.instance.chosenCharacter && 7 < BattleManager.instance.chosenCharacter.availableActions.Count && BattleManager.instance.haveControl)
		{
			BattleManager.instance.chosenCharacter.ChooseAction(BattleManager.instance.chosenCharacter.availableActions[7], null);
		}
		if (Input.GetButtonDown("Action9") && BattleManager.instance.chosenCharacter && 8 < BattleManager.instance.chosenCharacter.availableActions.Count && BattleManager.instance.haveControl)
		{
			BattleManager.instance.chosenCharacter.ChooseAction(BattleManager.instance.chosenCharacter.availableActions[8], null);
		}
		if (Input.GetButtonDown("Action10") && BattleManager.instance.chosenCharacter && 9 < BattleManager.instance.chosenCharacter.availableActions.Count && BattleManager.instance.haveControl)
		{
			BattleManager.instance.chosenCharacter.ChooseAction(BattleManager.instance.chosenCharacter.availableActions[9], null);
		}
	}

	/// <summary>
	/// Ends the player's turn at once, ignored while BattleManager withholds control.
	/// </summary>
	public void OnSkipTurn()
	{
		if (!BattleManager.instance.haveControl)
		{
			return;
		}
		// Closes the chosen-character panel before the turn changes.
		this.DeactivateChosenPanel();
		if (BattleManager.instance.chosenCharacter)
		{
			// Setting the chosen character's remaining turns to zero before EndTurn spends
			// whatever that character had left.
			BattleManager.instance.chosenCharacter.currentTurns = 0;
		}
		// Clears highlighted cells so the move and target overlay does not carry into the next
		// turn.
		BattleManager.instance.CLearHighlightedCElls();
		BattleManager.instance.EndTurn();
		// Hides the first inventory tooltip by moving it far off screen instead of disabling it.
		GameManager.instance.inventoryTooltips[0].body.localPosition = new Vector3(2000f, 2000f, 2000f);
	}

	/// <summary>
	/// Picks the next soldier in BattleManager's current character list, wrapping from the last
	/// back to the first.
	/// </summary>
	public void OnNextSoldier()
	{
		if (!BattleManager.instance.haveControl || BattleManager.instance.ended)
		{
			return;
		}
		// IndexOf returns -1 when the chosen character is not in the list, so the next pick starts
		// at index 0.
		int characterIndex = BattleManager.instance.currentCharacters.IndexOf(BattleManager.instance.chosenCharacter);
		// Mathf.Repeat wraps forward: with 4 characters and index 3, 3 + 1 = 4 becomes 0.
		characterIndex = (int)Mathf.Repeat((float)(characterIndex + 1), (float)BattleManager.instance.currentCharacters.Count);
		// Clears the old pick before choosing the new one, then drops any path preview left from
		// the previous soldier.
		BattleManager.instance.ClearPickedCharacter();
		BattleManager.instance.PickCharacter(BattleManager.instance.currentCharacters[characterIndex], true);
		BattleManager.instance.ClearPathPreview();
	}

	/// <summary>
	/// Picks the previous soldier, wrapping from the first to the last, under the same control and
	/// battle-ended checks as OnNextSoldier.
	/// </summary>
	public void OnPreviousSoldier()
	{
		if (!BattleManager.instance.haveControl || BattleManager.instance.ended)
		{
			return;
		}
		int characterIndex = BattleManager.instance.currentCharacters.IndexOf(BattleManager.instance.chosenCharacter);
		// Mathf.Repeat also wraps negatives: with 4 characters and index 0, 0 - 1 = -1 becomes 3.
		// If the chosen character is not in the list, -1 - 1 = -2 becomes 2.
		characterIndex = (int)Mathf.Repeat((float)(characterIndex - 1), (float)BattleManager.instance.currentCharacters.Count);
		BattleManager.instance.ClearPickedCharacter();
		BattleManager.instance.PickCharacter(BattleManager.instance.currentCharacters[characterIndex], true);
		BattleManager.instance.ClearPathPreview();
	}
}
