/*
 * Runs a turn-based battle as a scene-wide singleton. It holds the grid of cells with their scene
 * objects, the character, enemy and objective lists, and the mission and battle-event texts in six
 * languages. StartBattle resets per-battle counters and UI, spawns the squad and fills the mission
 * labels for the current language; a coroutine then calls StartBattleButton two seconds later to
 * hand over control. Each frame, Update reads input only while the battle is not ended: it
 * confirms or cancels actions, cycles soldiers and previews a melee approach cell from the mouse
 * direction. Most of that input is gated by haveControl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FoW;

public partial class BattleManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the most recently awakened instance, so other code reaches the battle
	/// through this static field.
	/// </summary>
	public static BattleManager instance;
	/// <summary>
	/// The grids share [x, y] indices: Update reads cells[a, b].content and then toggles the floor
	/// effect of cellsGos[a, b] for the same cell.
	/// </summary>
	public Cell[,] cells;
	public DistanceCell[,] distanceCells;
	public CellGo[,] cellsGos;
	public GameObject walkablePrefab, unwalkablePrefab;

	public Camera gameCamera;
	public int currentTurn;

	public List<BattleCharacter> currentCharacters = new List <BattleCharacter>();
	public List<NeutralTarget> neutralTargets = new List<NeutralTarget>();
	/// <summary>
	/// Gates Confirm, NextSoldier and Cancel handling in Update; StartBattleButton sets it back to
	/// true.
	/// </summary>
	public bool haveControl = true;

	List<Cell> high = new List<Cell>();
	List<GameObject> createdRays = new List<GameObject>();
	List <CellGo> highLighterCells = new List <CellGo>();
	List<CellGo> highLighterCells2 = new List<CellGo>();
	public List<TimedDungeonObject> levelObjects = new List<TimedDungeonObject>();
	public float reachDist = 1.25f;

	/// <summary>
	/// Next Time.time at which Update checks the new-turn label; it moves 10 seconds ahead after
	/// each check.
	/// </summary>
	float lastntcheck;

	public float deltaSmall = .5f, deltaBig = .7f;

	List <GameObject> createdSPheres = new List<GameObject>(), createdCubes = new List<GameObject>(), createdLines = new List<GameObject>();
	public List <EnemyAi> stageEnemies = new List<EnemyAi>();
	public List<AreaEffect> areaEffects = new List<AreaEffect>();
	public List<Cell> plannedCovers = new List<Cell>();

	/// <summary>
	/// While true, Update recomputes the melee approach cell every frame from the mouse position
	/// relative to meleeCenterPreview.
	/// </summary>
	private bool meleeAttackPreviewMode;
	public TweenPosition pauseTween;
	/// <summary>
	/// Helper transform created in Awake and used only in Update to turn the mouse offset into the
	/// camera's yaw frame.
	/// </summary>
	private Transform buffermeleePreview;

	public float difficulty;
	/// <summary>
	/// Starts true, so Update returns at once until StartBattle sets it to false.
	/// </summary>
	public bool ended = true;

	/// <summary>
	/// StartBattle indexes these arrays by (int)currentMission, so every mission type and objective
	/// array must keep seven entries in the same order as the MissionType values.
	/// </summary>
	string[] missionTypes = {"Kill everyone", "Defend", "Save people", "Get items", "Boss fight", "Destroy object", "Survive"};
	string[] missionObjectives = {"Kill all enemies on the map", "Defeat 2-3 waves of enemies", "Save all people on the map", "Get all items on the map", 
	"Defeat boss enemy", "Destroy mission object", "Survive as long as you can"};

	/// <summary>
	/// Same seven-slot order as the English arrays; the language chosen in StartBattle decides
	/// which pair of arrays is read.
	/// </summary>
	string[] missionTypesRus = {"Убить всех", "Защита", "Спасти людей", "Собрать предметы", 
	"Бой с боссом", "Уничтожить объект", "Выживание"};
	string[] missionObjectivesRus = {"Убить всех врагов на карте", "Победить 2-3 волны врагов", "Спасти всех людей на карте", "Собрать все предметы на карте", 
	"Победить босса", "Уничтожить объект", "Выживите сколько сможете"};


		string[] missionTypesCN = {"殺死所有人", "捍衛", "拯救人民", "獲取物品",
	"老闆戰鬥", "摧毀對象", "生存"};
	string[] missionTypesFr = {"Tuer tout le monde", "Défendre", "Sauver les gens", "Récupérer des objets",
	"Combat de boss", "Détruire l'objet", "Survivre"};
		string[] missionTypesGer = {"Töte alle", "Verteidige", "Rette Menschen", "Erhalte Gegenstände",
	"Bosskampf", "Zerstöre Objekte", "Überlebe"};
	string[] missionObjectivesCN = {"殺死地圖上的所有敵人", "擊敗2 - 3個敵人的波浪", "拯救地圖上的所有人", "獲取地圖上的所有物品", 
	"擊敗老闆的敵人", "摧毀任務對象", " 只要你能生存"};
		string[] missionObjectivesGer = {"Töte alle Feinde auf der Karte", "Besiege 2-3 Wellen von Feinden", "Rette alle Leute auf der Karte", "Hol dir alle Gegenstände auf der Karte", 
	"Besiege den Boss-Feind", "Zerstöre das Missionsobjekt", " Überlebe so lange du kannst "};
	string[] missionObjectivesFr = {"Tuer tous les ennemis sur la carte", "Vaincre 2 à 3 vagues d'ennemis", "Enregistrer toutes les personnes sur la carte", "Récupérer tous les objets sur la carte",
	 "Vaincre le boss ennemi", "Détruire l'objet de la mission", " Survivez aussi longtemps que vous le pouvez "};

	string[] missionTypesSp = {"Mata a todos", "Defiende", "Salva a la gente", "Consigue objetos", 
	"Pelea de jefes", "Destruye objetos", "Sobrevive"};
	string[] missionObjectivesSP = {"Mata a todos los enemigos en el mapa", "Derrota a 2-3 oleadas de enemigos", "Salva a todas las personas en el mapa", "Consigue todos los elementos en el mapa", 
	"Derrota al enemigo jefe", "Destruye el objeto de misión", " Sobrevive tanto como puedas"};

	public MissionType currentMission;
	public BattleEvent currentEvent;

	public TweenPosition battleStartWindow;
	public UILabel missionTypeLabel, missionObjectiveLabel, objectivesLabel;
	public BattleCharacter chosenCharacter;
	public GameObject playerPrefab;
	public Vector3[] playerSpawnPositions;

	public List <GameManager.InventoryItem> loot = new List<GameManager.InventoryItem>();

	public GameObject visibilityRay;
	public Transform cursor;
	public GameObject[] interfaceEffects;
	private int currentHighlightedAction;
	public Transform pathTransform;
	public LineRenderer pathEffect, pathEffectYellow;
	public GameObject[] lowShoelds, highShields;
	public GameObject testSphere, cube, yellowLinePrefab, blueLinePrefab;
	public InterfaceManager.ShipAbility chosenShipAbility;

	private CellGo hoveredCellGo;
	private Cell c, maxDistGrenade, meleeAttackPreview, meleeCenterPreview;

	public FogOfWar fowScript;
	public GameObject returnGo, fixGO;

	public EnemyPrefabData[] enemiesDatabase;
	public GameCameraMovement cameraScript;
	public TweenAlpha blackScreen;
	/// <summary>
	/// Starts as an empty array rather than null.
	/// </summary>
	Result[] afterBattleResult = new Result[0];

	public TweenPosition victoryWindow, battleEventWindow;
	public int addedExp;

	List<int> deadIds;

	public UILabel victoryLootLabel;
	public GameObject[] victoryActivationObjects;
	public UILabel victoryEnKilled, victoryObjAct, victoryDamRec;
	public GameObject[] victoryStars;
	public int enKilledThisBattle, objectsActivated, damageReceivedThisBattle;
	bool victoryActivated;

	public UITexture battleEventTexture;
	public Texture2D[] battleEventsPreviews;
	public UILabel battleEventName, battleEventDescription;
	public GameObject[] neutralEventObjects;
	public bool eventExecuted;
	/// <summary>
	/// Entry 0 is empty, so index 0 yields no name. The other nine slots line up across every name
	/// array and every description array in the same order.
	/// </summary>
	string[] battleEventsNames = {string.Empty, "Ship defense systems", "Solar flare", "Seismic activity", "Wild fauna", "Terrorist attack", "Militia", "Space anomaly", "Ancient artifact", "Poisonous cloud"};
	string[] battleEventsNamesCN = {string.Empty, "炮塔", "闪光", "地震", "兽类", "恐怖分子", "民兵", "不规则", "神器", "毒"};
	string[] battleEventsNamesRus = {string.Empty, "Защитные системы корабля", "Солнечная буря", "Сейсмическая активность", "Дикая фауна", "Террористическая атака", "Ополчение", "Космическая аномалия", "Древний артефакт", "Ядовитое облако"};
	string[] battleEventsNamesFr = {string.Empty, "Systèmes de défense navale", "éruption solaire", "Activité sismique", "Faune sauvage", "Attaque terroriste", "Milice", "Anomalie de l'espace", "Artéfact ancien", "Nuage toxique"};
	string[] battleEventsNamesGer = {string.Empty, "Schiffsabwehrsysteme", "Sonneneruption", "Seismische Aktivität", "Wilde Fauna", "Terroranschlag", "Miliz", "Weltraumanomalie", "Altes Artefakt", "Giftwolke"};
	string[] battleEventsNamesSp = {string.Empty, "Sistemas de defensa de barcos", "Llamarada solar", "Actividad sísmica", "Fauna salvaje", "Ataque terrorista", "Milicia", "Anomalía espacial", "Artefacto antiguo", "Nube venenosa"};

	/// <summary>
	/// Follows the ten-slot layout of battleEventsNames, with an empty entry 0.
	/// </summary>
	string[] battleEventsDescriptions = {string.Empty, 
	"This ship defense systems were activated and they are out of control! A random turrets appeared on the map, that will attack everyone, who they'll detect in the radius.",
	"A geomagnetic storm on the surface of the star nearby creates solar flares! Every turn each unit on the map has a 50% chance to get damage and burning effect applied to them.",
	"There is an earthquake near you! Every turn each unit on the map has a 50% chance to get dizzy, which slows his movement speed and reduces accuracy",
	"There is a couple of wild beasts near you! They will attack everyone who they see near them.",
	"It looks like a band of marauders planted mines all around this station, to conduct a terrorist attack. These mines will explode if you go near them!",
	"It looks like a population of this station doesn't want any invaders here, so they organized a squads of militia, that will attack you or your enemies.",
	"A weird space anomaly appeared near this ship. Each turn every unit on the map has 25% chance to randomly teleport somewhere on the map.",
	"An ancient alien artifact has appeared near you! It will randomly float on the map and assign random buffs and debuffs to everyone near it",
	"A cloud of poisionous gas appeared near you, and it will damage everyone who stands near it"};
	string[] battleEventsDescriptionsSp = {string.Empty, "¡Este sistema de defensa de la nave se activó y está fuera de control! Aparecieron torretas aleatorias en el mapa, que atacarán a todos, a quienes detectarán en el radio",
	"¡Una tormenta geomagnética en la superficie de la estrella cercana crea erupciones solares! Cada turno cada unidad en el mapa tiene un 50% de probabilidad de que se les aplique daño y efecto de quema",
	"¡Hay un terremoto cerca de ti! Cada turno de cada unidad en el mapa tiene un 50% de posibilidades de marearse, lo que reduce su velocidad de movimiento y reduce la precisión",
	"¡Hay un par de bestias salvajes cerca de ti! Atacarán a todos los que vean cerca de ellos",
	"Parece una banda de merodeadores plantando minas alrededor de esta estación, para llevar a cabo un ataque terrorista. ¡Estas minas explotarán si te acercas a ellas!",
	"Parece que una población de esta estación no quiere invasores aquí, por lo que organizaron un escuadrón de milicianos que te atacará a ti o a tus enemigos",
	"Una extraña anomalía espacial apareció cerca de esta nave. Cada turno cada unidad en el mapa tiene un 25% de posibilidades de teletransportarse al azar en algún lugar del mapa",
	"¡Ha aparecido un antiguo artefacto alienígena cerca de ti! Flotará aleatoriamente en el mapa y asignará ventajas y desventajas al azar a todos los que estén cerca",
	"Una nube de gas venenoso apareció cerca de ti, y dañará a todos los que estén cerca de él"};
	string[] battleEventsDescriptionsRus = {string.Empty, "Защитные системы этого корабля активировались и вышли из под контроля! Защитные турели появились в случайный точках карты и теперь будут атаковать всех, кого засекут в радиусе видимости",
	"Геомагнетический шторм на поверхности звезды неподалеку создает солнечные вспышки! Каждый ход любой юнит на карте имеет 50% шанс получить урон от ожога и загореться на несколько ходов",
	"Рядом с вами началось землетрясение! Каждый ход любой юнит на поле боя имеет шанс получить головокружение, которое замедляет скорость бега и снижает точность",
	"Возле вас несколько диких зверей! Они нападут на любого кто подойдет к ним слишком близко." ,
	"Судя по всему банда мародеров расставила мины по всей станции, чтобы провести террористическую атаку. Эти мины взорвутся если подойти к ним слишком близко!",
	"Судя по всему население этой станции не хочет никаких чужих здесь, поэтому они организовали отряды ополчения, которые могут напасть на вас или на ваших врагов.",
	"Странная космическая аномалия появилась возле корабля. Каждый ход любой юнит на карте иммет шанс телепортироваться в случайную точку на карте.",
	"Древний загадочный артефакт появился рядом с вами! Он будет случайным образом плавать по карте и назначать случайные баффы и дебаффы всем кто окажется рядом с ним",
	"Облако ядовитого газа появилось рядом с вами, которое будет наносить урон всем кто стоит внутри него"};
	string[] battleEventsDescriptionsCN = {string.Empty, "飞船舶防御系统已被激活,而且它们失控了！地图上出现了一个会攻击所有人的炮塔,炮塔可探测到半径内的移动。",
	"附近恒星表面的地磁风暴会产生太阳耀斑！每个回合中地图上的每个单位就会有50％几率受到伤害及烧毁。",
	"你的附近发生地震！每个回合中地图上的每个单位就会有50％几率受到晕眩,这会降低移动速度及准确性",
	"你附近有几只野兽！它们会攻击在附近看到的每个人。",
	"一群掠夺者在这个空间站附近埋设了地雷,准备进行恐怖袭击。如果你靠近,这些地雷就会爆炸！!" ,
	"这个空间站的人不希望任何入侵者进入,所以他们组织了一支民兵小队,攻击你或你的敌人。",
	"这艘飞船的附近出现了一个奇怪的太空异常。每个回合中地图上的每个单位就会有25％的几率被随机传送到地图上的某个地方。",
	"你身边出现了一个古老的外星神器！它将随机漂浮在地图上,并为其附近的每个人随机分配增益和减益效果",
	"你附近出现了一团有毒气体,它会伤害附近的每个人"};

	/// <summary>
	/// Registers the singleton and creates a scene object named "buffer". Its transform is used
	/// only as a rotation helper for the melee preview in Update.
	/// </summary>
	public virtual void Awake () 
	{
		instance = this;
		GameObject buffer = new GameObject ("buffer");
		buffermeleePreview = buffer.transform;
	}

	public virtual void Start ()
	{
	}

	/// <summary>
	/// Resets the battle to a fresh state and shows the start UI. savedType and savedEnType keep
	/// type and enType for later use, and currentEvent always restarts at BattleEvent.None. Control
	/// goes to the player through StartBattleButton two seconds after this returns.
	/// </summary>
	public virtual void StartBattle (Character[] squad, int type, bool fixedType, EnemiesType enType, MissionType mission)
	{
		shipAbilitiesCharges.Clear ();
		currentMission = mission;
		currentEvent = BattleEvent.None;

		currentTurn = 0;
		addedExp = 0;
		savedType = type;
		savedEnType = enType;

		// Must run before the free-camera step at the end of this method, which reads
		// currentCharacters[0].
		CreatePlayers (squad);

		// Clearing ended lets Update start handling input again.
		ended = false;
		victoryActivated = false;
		cameraScript.moving = true;
		cameraScript.rotate = true;

		// Keeps the camera's horizontal position and sets its height to 16.
		cameraScript.transform.position = new Vector3 (cameraScript.transform.position.x, 16f, cameraScript.transform.position.z);
		cameraScript.zoom = true;
		
		InterfaceManager.instance.RefreshShipAbilities ();

		InterfaceManager.instance.portrait.gameObject.SetActive (true);
		interfaceEffects [0].SetActive (true);
		interfaceEffects [4].SetActive (true);
		interfaceEffects [5].SetActive (true);
		interfaceEffects [3].GetComponent <LineRenderer> ().SetPosition (0, Vector3.zero);
		interfaceEffects [3].GetComponent <LineRenderer> ().SetPosition (1, Vector3.zero);
		// These markers stay active but are parked at (-100, -100, -100), away from the play area.
		interfaceEffects [1].transform.position = new Vector3 (-100f, -100f, -100f);
		interfaceEffects [2].transform.position = new Vector3 (-100f, -100f, -100f);
		interfaceEffects [5].transform.position = new Vector3 (-100f, -100f, -100f);
		interfaceEffects [6].transform.position = new Vector3 (-100f, -100f, -100f);

		GameManager.instance.followerShip.gameObject.SetActive (false);

		chosenShipAbility = InterfaceManager.ShipAbility.None;

		// A language not listed here leaves both labels with whatever text they already had.
		switch (Localization.language) {
		case "English":
			missionTypeLabel.text = missionTypes [(int)currentMission];
			missionObjectiveLabel.text = missionObjectives [(int)currentMission];
			break;
		case "Russian":
			missionTypeLabel.text = missionTypesRus [(int)currentMission];
			missionObjectiveLabel.text = missionObjectivesRus [(int)currentMission];
			break;
		case "French":
			missionTypeLabel.text = missionTypesFr [(int)currentMission];
			missionObjectiveLabel.text = missionObjectivesFr [(int)currentMission];
			break;
		case "German":
			missionTypeLabel.text = missionTypesGer [(int)currentMission];
			missionObjectiveLabel.text = missionObjectivesGer [(int)currentMission];
			break;

		case "Chinese":
			missionTypeLabel.text = missionTypesCN [(int)currentMission];
			missionObjectiveLabel.text = missionObjectivesCN [(int)currentMission];
			break;
		case "Spanish":
			missionTypeLabel.text = missionTypesSp [(int)currentMission];
			missionObjectiveLabel.text = missionObjectivesSP [(int)currentMission];
			break;
		}

		objectivesLabel.text = string.Empty;
		LineRenderer lR = interfaceEffects [5].GetComponent <LineRenderer> ();
		// Zero positions leaves the line renderer on effect 5 with nothing to draw.
		lR.positionCount = 0;

		GameManager.instance.inventoryTooltips [0].tooltipLabel.pivot = UIWidget.Pivot.BottomLeft;
		GameManager.instance.inventoryTooltips [0].tooltipLabel.text = string.Empty;
		GameManager.instance.inventoryTooltips [0].body.GetComponent <UIPanel> ().alpha = 0f;
		// The first tooltip is hidden by zero panel alpha and by moving it 2000 units away on
		// every axis.
		GameManager.instance.inventoryTooltips [0].body.localPosition = new Vector3 (2000f, 2000f, 2000f);

		loot.Clear ();

		enKilledThisBattle = 0;
		damageReceivedThisBattle = 0;
		objectsActivated = 0;
		// Snapshot of GameManager energy at battle start.
		savedenergy = GameManager.instance.currentEnergy;

		traitsAssignedChars.Clear ();
		isTraitsPositive.Clear ();

		// WaitForSeconds uses scaled time, so a changed Time.timeScale lengthens or shortens this
		// delay.
		StartCoroutine (WaitFot2Sec ());

		InterfaceManager.instance.enemyInfoPanel.SetActive (false);

		// Puts the free camera 16 units above the first character; this needs at least one entry
		// in currentCharacters.
		if (GameCameraMovement.instance.freeCamera) {
			GameCameraMovement.instance.transform.position = currentCharacters [0].transform.position + new Vector3 (0f, 16f, 0f);
		}
	}

	IEnumerator WaitFot2Sec ()
	{
		yield return new WaitForSeconds (2f);
		StartBattleButton ();
	}

	/// <summary>
	/// Gives input back to the player, refreshes the objectives text and unlocks the camera. In the
	/// tutorial it also shows panel 3, but only if that slot is set.
	/// </summary>
	public void StartBattleButton ()
	{
		haveControl = true;

		UpdateCurrentObjectives ();

		GameCameraMovement.instance.locked = false;

		InterfaceManager.instance.enemyTurnLabel.SetActive (false);

		if (GameManager.instance.inTutorial && InterfaceManager.instance.tutorialPanels [3] != null) {
			InterfaceManager.instance.tutorialPanels [3].SetActive (true);
		}
	}

	/// <summary>
	/// Input loop, skipped entirely once ended is true.
	/// </summary>
	void Update () 
	{
		if (ended == true) {
			return;
		}

		// Confirm only acts when a character is picked and already has an action chosen.
		if (Input.GetButtonDown ("Confirm") && haveControl && chosenCharacter != null && chosenCharacter.chosenAction != ChosenAction.None) {
			ConfirmAction ();
		}
		
		// NextSoldier cycles through characters with turns left when no action is chosen. If an
		// action is chosen, it calls ChooseAction again with the same action and null. With nobody
		// picked, it picks currentCharacters[0] whatever its turns.
		if (Input.GetButtonDown ("NextSoldier") && haveControl) {
			if (chosenCharacter != null) {
				if (chosenCharacter.chosenAction == ChosenAction.None) {
					List <BattleCharacter> readyCharacters = new List <BattleCharacter> ();
					for (int a = 0; a < currentCharacters.Count; a++) {
						if (currentCharacters [a].currentTurns > 0) {
							readyCharacters.Add (currentCharacters [a]);
						}
					}
					// IndexOf gives -1 when the picked character has no turns left. Mathf.Repeat
					// then wraps the index: with 3 ready characters, index 2 becomes Repeat(3, 3)
					// = 0 and index -1 becomes Repeat(0, 3) = 0, so both pick the first ready one.
					int chosenIndex = readyCharacters.IndexOf (chosenCharacter);
					ClearPickedCharacter ();
					PickCharacter (readyCharacters [(int)Mathf.Repeat (chosenIndex + 1, readyCharacters.Count)], true);
				} else {
					chosenCharacter.ChooseAction (chosenCharacter.chosenAction, null);
				}
			} else {
				PickCharacter (currentCharacters [0], true);
			}
		}

		if (Input.GetKeyDown (KeyCode.V) && haveControl == true && Application.isEditor) {
			for (int a = 0; a < stageEnemies.Count; a++) {
				stageEnemies [a].Death ();
				break;
			}
		}

		// Cancel and right mouse are handled in priority order: a chosen ship ability is dropped
		// first, then a chosen character action, and only the Cancel button (not right mouse)
		// opens the pause tween.
		if (Input.GetButtonDown ("Cancel") || Input.GetMouseButtonDown (1)) {
			if (haveControl) {
				if (chosenShipAbility != InterfaceManager.ShipAbility.None) {
					chosenShipAbility = InterfaceManager.ShipAbility.None;
					interfaceEffects [4].SetActive (false);
					// Hides interface effects 8 through 14 inclusive, seven objects.
					for (int b = 8; b < 15; b++) {
						interfaceEffects [b].SetActive (false);
					}
					// Turns off floor effect 0 on every cell not marked Unwalkable.
					for (int a = 0; a < cells.GetLength (0); a++) {
						for (int b = 0; b < cells.GetLength (1); b++) {
							if (cells [a, b].content != CellContent.Unwalkable) {
								cellsGos [a, b].ActivateFloorEffect (false, 0);
							}
						}
					}
				} else if (chosenCharacter != null && chosenCharacter.chosenAction != ChosenAction.None) {
					chosenCharacter.ClearChosenAction ();
					// Same floor reset as for ship abilities, after the character's chosen action
					// is cleared.
					for (int a = 0; a < cells.GetLength (0); a++) {
						for (int b = 0; b < cells.GetLength (1); b++) {
							if (cells [a, b].content != CellContent.Unwalkable) {
								cellsGos [a, b].ActivateFloorEffect (false, 0);
							}
						}
					}
				} else if (!Input.GetMouseButtonDown (1)) {
					pauseTween.PlayForward ();
				}
			}

		}

		if (meleeAttackPreviewMode == true) {
			// The mouse offset is measured in screen pixels from the target cell's projected
			// position. It is then rotated by the camera's yaw minus 90 degrees, so left/right and
			// up/down follow the camera's view of the grid.
			Vector3 targetScreenPos = gameCamera.WorldToScreenPoint (meleeCenterPreview.worldPosition);
			Vector3 dir = Input.mousePosition - targetScreenPos;
			buffermeleePreview.rotation = Quaternion.Euler (0f, gameCamera.transform.eulerAngles.y - 90f, 0f);
			// Screen y becomes the z component so the offset lies in the horizontal plane before
			// the inverse transform.
			dir = new Vector3 (dir.x, 0f, dir.y);
			dir = buffermeleePreview.InverseTransformDirection (dir);

			int xAdd = 0, yAdd = 0;
			// Offsets of 10 pixels or less on an axis count as centred. For example, dir = (25, 0,
			// -4) gives xAdd = 2 and yAdd = 0, and the candidate cell is 2 world units along +x
			// from the target.
			if (dir.x > 10) {
				xAdd = 2;
			} else if (dir.x < -10) {
				xAdd = -2;
			}
			if (dir.z > 10) {
				yAdd = 2;
			} else if (dir.z < -10) {
				yAdd = -2;
			}
			if (xAdd != 0 || yAdd != 0) {
				// xAdd moves along world x and yAdd along world z; when both are nonzero the
				// candidate is diagonal.
				Cell myTargetCell = GetCell (meleeCenterPreview.worldPosition + new Vector3 (xAdd, 0, yAdd)); 
				if (myTargetCell != null && myTargetCell.content == CellContent.Walkable) {
					// A path is computed only when the candidate differs from the current preview
					// cell, so holding the mouse still does not repeat pathfinding.
					if (meleeAttackPreview == null || meleeAttackPreview.x != myTargetCell.x || meleeAttackPreview.y != myTargetCell.y) {
						// The search is limited to cells within movementSpeed * currentTurns of
						// the character, the same reach used for the length check below.
						Cell[] path = Pathfinding.instance.PathFinding (
							chosenCharacter.currentCell.x, 
							chosenCharacter.currentCell.y, 
							myTargetCell.x, 
							myTargetCell.y, 
							GetLimitedCells (chosenCharacter.currentCell.x, chosenCharacter.currentCell.y, chosenCharacter.movementSpeed * chosenCharacter.currentTurns));

						// The path must fit the remaining movement. With movementSpeed 4 and
						// currentTurns 2, paths of up to 8 cells are shown and longer or missing
						// paths leave the old preview in place.
						if (path != null && path.Length <= chosenCharacter.movementSpeed * chosenCharacter.currentTurns) {
							if (meleeAttackPreview != null) {
								// Floor effect 1 marks the preview cell, so the old one is
								// switched off before the new one is switched on.
								cellsGos [meleeAttackPreview.x, meleeAttackPreview.y].ActivateFloorEffect (false, 1);
							}
							PathPreviewNoCalc (path);
							meleeAttackPreview = myTargetCell;
							cellsGos [myTargetCell.x, myTargetCell.y].ActivateFloorEffect (true, 1);
							interfaceEffects [15].SetActive (true);
							// Effect 15 is placed 0.1 above the target cell and turned to face the
							// approach cell, showing the direction of the melee approach.
							interfaceEffects [15].transform.position = meleeCenterPreview.worldPosition + new Vector3 (0f, .1f, 0f);
							interfaceEffects [15].transform.LookAt (myTargetCell.worldPosition + new Vector3 (0f, .1f, 0f));
						}
					}
				}
			}
		}

		// Checks only every 10 seconds, so a new-turn label stays up until the next check, at most
		// about 10 seconds later.
		if (Time.time > lastntcheck) {
			lastntcheck = Time.time + 10f;
			if (InterfaceManager.instance.newTurnLabel.activeSelf == true) {
				InterfaceManager.instance.newTurnLabel.SetActive (false);
			}
		}
	}


	/// <summary>
	/// Set from StartBattle's type argument.
	/// </summary>
	[HideInInspector]
	public int savedType;
	/// <summary>
	/// Set from StartBattle's enType argument.
	/// </summary>
	[HideInInspector]
	public EnemiesType savedEnType;
	/// <summary>
	/// Energy recorded at the start of the battle.
	/// </summary>
	public int savedenergy;

	public bool usedCripplingAttack;

	/// <summary>
	/// Cleared at each StartBattle together with isTraitsPositive.
	/// </summary>
	[HideInInspector]
	public List<int> traitsAssignedChars = new List<int>();
	public List<bool> isTraitsPositive = new List<bool>();
	/// <summary>
	/// Emptied at the start of every battle before the ship ability UI is refreshed.
	/// </summary>
	public List<int> shipAbilitiesCharges = new List<int>();
	[HideInInspector]
	public List<TimedDungeonObject> objectivesObjects = new List<TimedDungeonObject>();
}
