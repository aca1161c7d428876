/*
 * Declares the state of a Unity MonoBehaviour: scene and UI references, audio clips, per-language
 * event sets, and run counters such as money, fuel, hull, energy and battle statistics. This part
 * of the partial class holds fields only, so nothing here reads or writes them. Unity serializes
 * the public fields, which lets their values be assigned in the Inspector. Fields marked
 * HideInInspector stay serialized but are hidden there. Private fields are neither shown nor
 * serialized, so they start at their type defaults on every load.
 */
using System.Collections.Generic;
using UnityEngine;

using System.Xml.Serialization;
using UnityEngine.SceneManagement;

public partial class GameManager : MonoBehaviour {

	/// <summary>
	/// Being static, one reference is shared by all instances of the class and can be reached
	/// without a scene lookup. No initializer is given, so it stays null until something assigns
	/// it.
	/// </summary>
	public static GameManager instance;

	public AudioClip[] interfaceSounds;
	public AudioClip[] eventStartSounds;

	public GameCameraMovement cameraScript;

	// debug stuff
	public bool skipCutscenes;
	public bool liveDebug;
	public UILabel errorLog;
	public GameObject errorWindow;


	// game mode
	public GameMode gameMode;

	/// <summary>
	/// These are private and have no initializer, so both are false after every load, whatever the
	/// scene holds.
	/// </summary>
	bool factions;
	bool blackHoles;

	public bool inTutorial;
	public GameObject[] origTtPan;
	public GameObject[] chineseTutPan;
	public GameObject[] frenchTutPanels;
	public GameObject[] gerTutPanels;
	public Transform draggedTransform;
	public Camera uiCamera;

	public List<Nod> currentNods;
	public List<NodeButton> nodsButtons;
	public GameObject[] factionsZonesPrefabs;
	public Material[] randomNebulas;

	public GameObject nodsParent;
	public GameObject NodePrefab;
	public GameObject pathPrefab;
	public GameObject travelPrefab;

	/// <summary>
	/// Events sets fall into six categories: main, ending, quest, follower, distress and black
	/// hole. This block pairs an eng and a rus set for each category.
	/// </summary>
	public Events engEvents, rusEvents;
	public Events engEndingEvent, rusEndingEvent;
	public Events questEvents, questEventsRus;
	public Events followerEvents, followerEventsRus;
	public Events waitDistressEvents, waitDistressEventsRus;
	public Events blackHoleEvents, blackHoleEventsRus;

	/// <summary>
	/// Each block from here down (cn, fr, ge, sp prefixes) holds one set per category and has no
	/// second-language partner.
	/// </summary>
	public Events cnEvents;
	public Events cnEndingEvent;
	public Events cnQuestEvents;
	public Events cnFollowerEvents;
	public Events cnDistressEvents;
	public Events cnBlackHoleEvents;

	public Events frEvents;
	public Events frEndingEvent;
	public Events frQuestEvents;
	public Events frFollowerEvents;
	public Events frDistressEvents;
	public Events frBlackHoleEvents;

	public Events geEvents;
	public Events geEndingEvent;
	public Events geQuestEvents;
	public Events geFollowerEvents;
	public Events geDistressEvents;
	public Events geBlackHoleEvents;

	public Events spEvents;
	public Events spEndingEvent;
	public Events spQuestEvents;
	public Events spFollowerEvents;
	public Events spDistressEvents;
	public Events spBlackHoleEvents;

	/// <summary>
	/// Unity serializes these public ints, so the values stored in the scene become their starting
	/// values when it loads.
	/// </summary>
	public int currentMoney;
	public int currentFuel;
	public int shipHealth;
	public GameObject[] stationRandomizationPrefabs;
	public int currentPosition;
	public bool inAction;
	public GameObject gameSpaceship;
	/// <summary>
	/// HideInInspector only hides this field from the Inspector. Unity still serializes it, so a
	/// value saved in the scene is still loaded.
	/// </summary>
	[HideInInspector]
	public bool inStation;
	/// <summary>
	/// Unlike the public inStation flag above, this one is private, so it cannot be set from the
	/// Inspector and starts false.
	/// </summary>
	bool inBlackHole;
	public Collider stationToCollider;

	public GameObject[] actionsButtons;
	public GameObject[] actActionButtons;
	public GameObject[] minusEnergyGos;
	public UILabel[] actionsLabels;
	public UILabel[] actActionLabels;
	public UILabel[] minusEnergyLabels;
	public UISprite[] typeIcons;

	public int currentEnergy;

	public UILabel energyLabel;
	public UILabel fuelLabel;
	public UILabel creditsLabel;
	public HUDText shipServiceMessages;

	public LineRenderer blackHoleLine;
	public Transform followerShip;

	/// <summary>
	/// This private counter starts at 0 on every load.
	/// </summary>
	private int deep;

	public UILabel mainTextLabel;
	public UILabel mainActionText;
	public TweenPosition eventWindow;
	public TweenPosition actionEventWindow;

	/// <summary>
	/// It starts at 0, which is also the first valid index of any array it might select from.
	/// </summary>
	private int currentChosenAction;

	public GameObject waitButton;
	public TweenPosition shipDestroyed;
	private bool isWaiting;
	private bool isSucceded;

	[HideInInspector]
	public int isHardcore;

	public GameObject stationQuickMenuGo;
	public GameObject mainButtonsPanel;
	public StationButton sharedReturnButton;
	public Collider tavernQuickButton;

	public StationButton[] weaponShopSButtons;
	public StationButton[] shipServiceSButtons;
	public StationButton[] tavernSButtons;
	public StationButton[] returnShipSButtons;

	/// <summary>
	/// This private counter starts at 0 on every load.
	/// </summary>
	int quickNumber;

	public FixedBattleManager fixedBattle;
	public GameObject mainInterfacePanel;
	public GameObject battleInterfacePanel;
	public GameObject[] lights;
	public Material[] skyboxes;
	/// <summary>
	/// This array has no initializer and Unity does not serialize private fields, so it is null
	/// until assigned.
	/// </summary>
	Result[] afterBattleResultsSaved;
	public GameObject restartBattleButton;
	public TweenPosition abMessageTween;
	public UILabel afterMessage;

	/// <summary>
	/// It starts at 0 until a value is stored, so reading it before then yields a height of 0.
	/// </summary>
	float savedCameraHeight;
	public bool inMenu;

	public GameObject[] premadeModels;
	public GameObject[] panels;

	public bool inTechShop;
	public Transform[] charCameraPos;
	public AudioClip[] voicePreviewSounds;
	public AudioClip[] voicePreviewFemale, voicePreviewAlien;
	public UIInput nameInput;

	/// <summary>
	/// The table's contents come entirely from the Inspector, and no length is enforced here.
	/// </summary>
	public int[] expTable;

	public CharacterModelRandomization modelPreview;

	public UILabel nameLabel, descriptionLabel;
	public UILabel[] statsLabel;
	public GameObject[] t2Abs;
	public GameObject[] t3Abs;

	public UISprite[] talentsBackgrounds;
	public GameObject t2Locked, t3Locked;
	public UILabel[] traits;

	public UISprite[] passivesBackgrounds;

	public Tooltip armorTooltip;
	public Tooltip rageTooltip;
	public UISprite[] customClassIcons;
	public Tooltip[] customClassTooltips;

	public GameObject[] classTalentsSubpanels;

	public GameObject abFlashing1, abFlashing2, shipFlashing;

	public UISprite weaponMainSprite;
	public UISprite weaponSecondarySprite;
	public UISprite armorSprite;
	public UISprite helmetSprite;

	public UISprite[] secondaryEquipmentSprites;

	public UILabel pointsLeft;
	/// <summary>
	/// As a private int it starts at 0, so until it is set it refers to index 0 rather than to no
	/// selection.
	/// </summary>
	int chosenSoldier;

	public GameObject confirmDialog;

	public GameObject[] charactersSubPanels;

	public UISprite[] inventoryIcons;
	public UISprite[] inventoryColors;
	public Tooltip[] inventoryTooltips;
	public Tooltip[] equipTooltips;

	public bool isDragging;
	/// <summary>
	/// Both drag fields start at 0 until set, and isDragging above is the only flag here that tells
	/// a real drag from that default.
	/// </summary>
	int draggedId;
	int draggedFrom;

	public GameObject availableSystemsWindow;
	public GameObject avSystemPrefab;
	public ShipType shipType;
	public GameObject[] shipSystemButtons;

	public UILabel powerBalanceLabel;
	public UILabel shipHullStatus;
	public UISlider shipHullBar;
	public GameObject weaponModButton;
	[HideInInspector]
	public bool AdditionalSystemUnlocked;
	public UILabel[] assignedShipSytemsNames;
	public UISprite[] linksSprites;

	public GameObject lockGameobject;
	public Tooltip powerBalanceInfo;
	public GameObject implantsCraftButton;
	public GameObject cyborgCraftButton;
	public GameObject traitsAddButton;
	public GameObject contactMerchantButton;
	public GameObject contactShipServicesButton;
	public GameObject mercContactsButton;
	public GameObject researchButton;


	public GameObject[] wItems;
	public UISprite[] wItemsIcons;
	public UISprite[] wItemsHighs;
	public UILabel[] wItemsNames;
	public GameObject wChosenItemWindow;
	public UISprite wChosenItemSprite;
	public UILabel wChosenItemName;
	public UILabel wChosenItemDesc;
	public UILabel wChosenItemPrice;
	public UILabel YourCreditsLabel1;
	public GameObject returnFromChars;

	/// <summary>
	/// This private field starts at 0.
	/// </summary>
	int currentlySelectedItem;

	public GameObject buyButton;
	public GameObject sellButton;

	public UISprite wBuySPanelSprite;
	public UISprite wSellSPanelSprite;

	public UITexture SSshipColor;
	public UILabel SSshipHealth;
	public UILabel SSshipRepairPriceLabel;
	public UILabel shipShopMoney;
	public UILabel shipShipFuel;

	public GameObject additonalSystemButton;

	public StationData station;

	/// <summary>
	/// The four statistics are hidden but still serialized. They hold 0 unless the scene stores
	/// other values.
	/// </summary>
	[HideInInspector]
	public int enemiesKilled;
	[HideInInspector]
	public int battlesWon;
	[HideInInspector]
	public int soldiersLost;
	[HideInInspector]
	public int eventsCompleted;

	public TweenPosition gameVictoryWindow;
	public UILabel bWonLabel;
	public UILabel enKilledLabel;
	public UILabel soldLostLabel;
	public UILabel evCompletedLabel;
	public UILabel gloryLabel;

	/// <summary>
	/// This private flag starts false and is not saved with the scene.
	/// </summary>
	bool isVoctory;

	public Quest[] questsDatabase;
	public HUDText statusMessage;

	public bool enteringStationButton;

	public GameObject radarQuestsParent;
	public GameObject radarQuestsPrefab;
	public GameObject radarQuestsButton;

	public CharacterModelRandomization[] squadPortraitsMan;
	public CharacterModelRandomization[] reservePortraitsMan;
	public UISprite[] squadManagerHighlights;
	public UISprite[] reserveManagerHighlights;
	public GameObject locksixthSquadMemeber;
	public GameObject[] plusAbSquad;
	public GameObject[] plusAbReserve;
	/// <summary>
	/// This float starts at 0 on every load.
	/// </summary>
	float lastPut;

	public GameObject mercWindow;
	public GameObject mercenariesParent;
	public GameObject mercenaryPrefab;
}
