/*
 * Holds the data side of the GameManager component: per-run state such as difficulty, squad and
 * reserve, inventory, quests, built ship systems, travel history and UI selection indices, plus
 * lookup tables for display text. The text comes in groups of per-language string arrays (English
 * plus some of Russian, Spanish, French, German and Chinese) whose entries line up by position, so
 * one integer picks the same trait, ship system or implant in every language. No methods are
 * declared here, so every value below is a field initializer. For public serialized fields, Unity
 * replaces that initializer with whatever the scene or prefab stored.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// Public and of a primitive type, so Unity serializes it. A value saved on the component in
	/// the scene wins over this 1, which only applies to a freshly added component.
	/// </summary>
	public int saveVersion = 1;
	/// <summary>
	/// Starts empty. Unity fills it from scene data only if Unlock is a serializable type;
	/// otherwise every session starts with no entries here.
	/// </summary>
	public List<Unlock> currentUnlocks = new List<Unlock>();
	/// <summary>
	/// HideInInspector only hides the field from the editor. Unity still serializes it, so a stored
	/// value can replace true without being visible on the component.
	/// </summary>
	[HideInInspector]
	public bool permadeath = true;
	/// <summary>
	/// Private and without SerializeField, so Unity never serializes it. Every instance starts at 1
	/// regardless of scene data.
	/// </summary>
	private float pursuitersSpeed = 1f;
	/// <summary>
	/// Private, so these map dimensions come only from these initializers (75 and 25), and nothing
	/// outside the class can set them.
	/// </summary>
	private float galaxyLength = 75f;
	private int galaxyMapWidth = 25;
	/// <summary>
	/// Public float, so an inspector value overrides the 1 here. Being a float, it can hold
	/// fractional amounts.
	/// </summary>
	public float lootAmount = 1f;
	/// <summary>
	/// Starts at -1, below any valid list or array index, so no real entry matches it until code in
	/// the class assigns one.
	/// </summary>
	private int hoveredAction = -1;
	/// <summary>
	/// Also starts at -1, but it is public and serialized, so a value saved in the scene would
	/// change where it starts.
	/// </summary>
	public int HoveredNode = -1;
	/// <summary>
	/// These two lists are declared separately. Nothing here keeps their lengths in step, so any
	/// pairing of an id with its coordinates by index relies on both being appended together.
	/// </summary>
	private List<int> createdFactions = new List<int>();
	private List<Vector3> createdFactionsCoords = new List<Vector3>();
	/// <summary>
	/// Hidden from the inspector but still serialized, like permadeath; 16 is only the default for
	/// a new component.
	/// </summary>
	[HideInInspector]
	public float travelDist = 16f;
	/// <summary>
	/// Public int, so the inspector can override this 100 per scene.
	/// </summary>
	public int shipMaxHealth = 100;
	/// <summary>
	/// Hidden list. Whether Unity stores its contents depends on StationContentRandomization being
	/// serializable.
	/// </summary>
	[HideInInspector]
	public List<StationContentRandomization> ranomizedStations = new List<StationContentRandomization>();

	/// <summary>
	/// Each entry is a reference to an int array, so changing an array after adding it also changes
	/// the stored entry. Unity's serializer does not handle a list of arrays, so this history
	/// starts empty in every session whatever the scene holds.
	/// </summary>
	public List<int[]> TravelHistory = new List<int[]>();

	/// <summary>
	/// currentDifficulty starts at 0.6, inside the span from difficultyMin 0.5 to maxDifficulty 4.
	/// None of these declarations clamps it to that span.
	/// </summary>
	public float difficultyMin = 0.5f;
	public float currentDifficulty = 0.6f;
	public float maxDifficulty = 4f;

	/// <summary>
	/// Private and unserialized, so it only holds LineRenderer references added while the game
	/// runs. It starts empty each session.
	/// </summary>
	List<LineRenderer> blackHolesLines = new List<LineRenderer>();

	/// <summary>
	/// Six prices indexed from 0 to 5. Index 0 costs 0, and index 2 is the cheapest paid entry at
	/// 10.
	/// </summary>
	int[] eventSourcePrices = new int[]{0, 15, 10, 15, 15, 20};

	/// <summary>
	/// Two separate lists of Character. A character object can sit in both unless code in the class
	/// moves it between them.
	/// </summary>
	public List<Character> squad = new List<Character>();
	public List<Character> reserve = new List<Character>();

	/// <summary>
	/// Starts at -1, below any valid index, so no panel position matches until one is assigned.
	/// </summary>
	private int openedPanel = -1;

	/// <summary>
	/// Trait names by index. Every trait name and description array in this file has 29 entries in
	/// one order, so one integer selects a trait in all of them. Indices 0 to 5 are the drawbacks
	/// and the rest are bonuses. For example, index 16 is Shotguns master here and "+15% damage to
	/// shotguns" in traitsDescriptions.
	/// </summary>
	private string[] traitsNames = new string[]{"Injured eye", "Injured leg", "Clumsy", "Sickly", "Unlucky", "Weak in spirit",
		"Sharp sight", "Agile", "Resilient", "Steady", "Quick", "Thick skin", "Focused", "Tenacious", "Experienced healer", "Experienced grenadier",
		"Shotguns master", "Rifles master", "Pistols master", "Heavy master", "Daredevil", "Dumb", 
		"Smart", "Robots Killer", "Swarm killer", "Perceptive", "Maniac", "Masochist", "Impulsive"};

	/// <summary>
	/// Russian trait names in the same 29-slot order as traitsNames; index 0 is the injured-eye
	/// trait in both.
	/// </summary>
	private string[] traitsNamesRus = new string[]{"Травма глаза", "Травма ноги", "Неуклюжий", "Больной", "Неудачник", "Слаб духом", "Острый взор",
		"Ловкий", "Выносливый", "Непоколебимый", "Быстрый", "Толстокожий", "Сфокусированный", "Живучий",
		"Опытный лекарь", "Опытный гранатометчик", "Мастер дробовиков", "Мастер винтовок", "Мастер пистолетов", "Мастер тяж. оружия", "Сорвиголова", "Глупый",
		"Умный", "Убийца роботов", "Убийца роя", "Чувствительный", "Маньяк", "Мазохист", "Импульсивный"
	};

	/// <summary>
	/// Chinese trait names in the traitsNames order. There is no Chinese description array in this
	/// file, so only the names have a Chinese version.
	/// </summary>
	private string[] traitsNamesCN = new string[]{ "受伤的眼睛", "受伤的腿", "笨拙", "病恹恹", "不幸的", "弱", "视线清晰","敏捷", "弹性", "稳定", "快", "厚脸皮", "重点", "顽强",
		"治愈者", "掷弹兵", "猎枪", "步枪", "手枪","重", "胆大妄为", "哑", "聪明", "机器人杀手", "群杀手", "感知的", "疯子", "受虐狂", "浮躁" };

	/// <summary>
	/// French trait names, positioned as in traitsNames; some entries carry surrounding spaces that
	/// are part of the stored string.
	/// </summary>
	private string[] traitsNamesFr = new string[]{ "Oeil blessé", "jambe blessée", "maladroit", "malade", "malchanceux", "d'esprit faible", "acuité visuelle", "agile", "résilient", "stable", "rapide", " Peau épaisse ", " Concentrée ", " Tenace ", " Guérisseur expérimenté ", " Grenadier expérimenté ", " Maître des fusils de chasse ", " Maître des fusils ", " Maître des pistolets ", " Maître lourd ", " Daredevil ", " Dumb ", "Smart", "Tueur de robots", "Tueur d'essaims", "Perceptif", "Maniaque", "Masochiste", "Impulsif" };

	/// <summary>
	/// German trait names in the traitsNames order; index 21 here matches Dumb in English.
	/// </summary>
	private string[] traitsNamesGer = new string[]{ "Verletztes Auge", "Verletztes Bein", "Unbeholfen", "Krank", "Pech", "Geistesschwach", "Scharfblick", "Beweglich", "Belastbar", "Stabil", "Schnell", "Dicke Haut ", " Konzentriert ", " Hartnäckig ", " Erfahrener Heiler ", " Erfahrener Grenadier ", " Schrotflintenmeister ", " Gewehrmeister ", " Pistolenmeister ", " Schwerer Meister ", " Draufgänger ", " Dumm ", "Clever", "Mörder von Robotern", "Mörder von Insekten", "scharfsinnig", "verrückt", "Masochist", "treibend" };

	/// <summary>
	/// Spanish trait names. Note the suffix SP here against Sp on traitsDescriptionsSp; the group
	/// uses both spellings.
	/// </summary>
	private string[] traitsNamesSP = new string[]{ "Ojo lesionado", "Pierna lesionada", "Torpe", "Enfermo", "Desafortunado", "Débil en espíritu", "Visión aguda", "Ágil", "Resistente", "Constante", "Rápido", " Piel gruesa ", " Enfocado ", " Tenaz ", " Sanador experimentado ", " Granadero experimentado ", " Maestro de escopetas ", " Maestro de rifles ", " Maestro de pistolas ", " Maestro pesado ", " Daredevil ", " Dumb ", "Inteligente", "Asesino de robots", "Asesino de enjambres", "Perceptivo", "Maniaco", "Masoquista", "Impulsivo" };

	/// <summary>
	/// English trait effects, one per traitsNames slot. The text only describes the effect; nothing
	/// in this file applies the numbers it quotes. For example, index 9 (Steady) reads "+25% chance
	/// to resist stun".
	/// </summary>
	private string[] traitsDescriptions = new string[]{"-10% accuracy", "-1 move speed" , "-10% dodge chance", "-20 health", "-10% crit chance", "-20 energy",
		"+10% accuracy", "+10% dodge chance", "+20 health", "+25% chance to resist stun", "+1 move speed", "+1 armor", "increased energy/rage/focus restoration",
		"increased healing with Taking Fire and Survival Instincts abilities", "medkit has a chance to use less energy and heal more health", 
		"Grenade has a chance to deal more damage", "+15% damage to shotguns", "+15% damage to rifles", "+15% damage to pistols and smgs", "+15% damage to heavy weaponry", 
		"When health is below 25% increses dodge chance", "-20% experience gained", "+20% experience gained", "+15% damage when attacking robots", "+15% damage when attacking swarm", 
		"Increases vision range", "After killing an enemy has a chance to heal himself", "When receiving damage has a chance to heal himself", "Has a chance to gain bonus action point after attacking"};

	/// <summary>
	/// Spanish trait effects, 29 entries in the traitsDescriptions order.
	/// </summary>
	private string[] traitsDescriptionsSp = new string[]{"-10% de precisión", "- 1 velocidad de movimiento" , "- 10% de probabilidad de esquivar", "- 20 salud", "- 10% de probabilidad de crítico", "- 20 energía",
		"+ 10% de precisión", " + 10% de probabilidad de esquivar ", " + 20 de salud ", " + 25% de probabilidad de resistir el aturdimiento ", " + 1 velocidad de movimiento ", " + 1 armadura ", " mayor energía / ira / restauración de enfoque ",
		" mayor curación con Tomando habilidades de fuego y instintos de supervivencia ", " medkit tiene la oportunidad de usar menos energía y curar más salud ", 
		" Granada tiene la oportunidad de causar más daño ", " + 15% de daño a las escopetas ", " + 15% de daño a los rifles ", " + 15% de daño a pistolas y smgs ", " + 15% de daño a armamento pesado ", 
		" Cuando la salud está por debajo del 25% aumenta la probabilidad de esquivar ", " - 20% de experiencia obtenida ", " + 20% de experiencia obtenida ", "+ 15% de daño al atacar robots", 
		"+ 15% de daño al atacar enjambre", "Aumenta el alcance de visión", "Después de matar a un enemigo tiene la oportunidad de curarse a sí mismo", 
		"Cuando recibe daño tiene la oportunidad de curarse a sí mismo", "Tiene la posibilidad de ganar puntos de acción adicionales después de atacar"};

	/// <summary>
	/// Russian trait effects in the same order; index 5 is the -20 energy drawback, as in English.
	/// </summary>
	private string[] traitsDescriptionsRus = new string[]{"-10% точность", "-1 скорость бега" , "-10% шанс уклонения", "-20 здоровья", "-10% шанс крита", "-20 энергии",
		"+10% точности", "+10% шанса уклонения", "+20 здоровья", "+25% шанс сопротивления оглушению", "+1 скорости", "+1 брони", "увеличенное восстановление энергии",
		"увеличено лечение от умений Взять огонь на себя и Инстинкты выживания", "Медпак имеет шанс вылечить больше здоровья и потратить меньше энергии", 
		"У гранаты есть шанс нанести увеличенный урон", "+15% урона дробовиков", "+15% урона винтовок", "+15% урона пистолетов и смг", "+15% урона тяжелого оружия", 
		"Когда здоровье ниже 25% увеличивает шанс уклонения", "-20% получаемого опыта", "+20% получаемого опыта", "+15% урона всем роботам", 
		"+15% урона рою", "Увеличивает радиус видимости", "После убийства врага может восстановить здоровье", "Получая урон может исцелить часть здоровья", "После атаки имеет шанс получить дополнительное очко действия"};

	/// <summary>
	/// French trait effects, aligned slot for slot with traitsDescriptions.
	/// </summary>
	private string[] traitsDescriptionsFr = new string[]{"Précision -10%", "- 1 vitesse de déplacement" , "- 10% de chances d'esquiver", "- 20 points de vie", "- 10% de chances de coup critique", "- 20 points d'énergie",
		"+ 10% de précision", " + 10% de chance d'esquive ", " + 20 de santé ", " + 25% de chance de résister à l'étourdissement ", " + 1 vitesse de déplacement ", " + 1 armure ", " restauration d'énergie / de rage / de focalisation accrue ",
		" soins améliorés avec Prendre des capacités de feu et d'instinct de survie ", " medkit a une chance d'utiliser moins d'énergie et de guérir plus de santé ", 
		" Grenade a une chance d'infliger plus de dégâts ", " + 15% de dégâts aux fusils de chasse ", " + 15% de dégâts de carabines ", " + 15% de dégâts aux armes à feu, armes à feu ", " + 15% de dégâts aux armes lourdes ", 
		" Lorsque l'état de santé est inférieur à 25% augmente les chances d'esquiver ", "- 20% d'expérience acquise", "+ 20% d'expérience acquise", "+ 15% de dégâts en attaquant des robots", 
		"+ 15% de dégâts en attaquant un essaim", "Augmente la plage de vision", "Après avoir tué un ennemi, il a une chance de se soigner", 
		"En cas de dégâts, il a une chance de se soigner", "A une chance de gagner un point d'action après avoir attaqué"};

	/// <summary>
	/// German trait effects in the traitsDescriptions order, 29 entries.
	/// </summary>
	private string[] traitsDescriptionsGer = new string[]{"-10% Genauigkeit", "- 1 Bewegungsgeschwindigkeit" , "- 10% Ausweichchance", "- 20 Gesundheit", "- 10% kritische Chance", "- 20 Energie",
		"+ 10% Genauigkeit", " + 10% Ausweichchance ", " + 20 Gesundheit ", " + 25% Chance, Betäubung zu widerstehen ", " + 1 Bewegungstempo ", " + 1 Rüstung ", " Wiederherstellung von Energie / Wut / Fokus ",
		" Heilung erhöht durch die Nutzung der Fähigkeiten Feuer- und Überlebensinstinkt ", 
		"Medkit hat eine Chance, weniger Energie zu verbrauchen und mehr Gesundheit zu heilen. ", 
		"Granate hat eine Chance, mehr Schaden zu verursachen. ", " + 15% Schaden an Schrotflinten ", " + 15% Schaden an Gewehren ", " + 15% Schaden an Pistolen und Smgs ", " + 15% Schaden an schweren Waffen ", 
		" Wenn die Gesundheit unter 25% liegt, besteht eine Ausweichchance ", " - 20% Erfahrungsgewinn ", " + 20% Erfahrungsgewinn ", "+ 15% Schaden beim Angriff auf Roboter", 
		"+ 15% Schaden beim Angriff auf Schwarm", "Erhöht die Sichtweite", "Nachdem ein Feind getötet wurde, hat er eine Chance, sich selbst zu heilen", 
		"Wenn der Schaden eine Chance hat, sich selbst zu heilen", "Hat eine Chance, nach einem Angriff einen Bonusaktionspunkt zu erhalten"};

	/// <summary>
	/// Private flag that starts true. It is not serialized, so every session begins with this
	/// value.
	/// </summary>
	private bool inSquad = true;
	/// <summary>
	/// Public inventory list, empty at start. Scene data can fill it only if InventoryItem is
	/// serializable.
	/// </summary>
	public List<InventoryItem> inventory = new List<InventoryItem>();

	/// <summary>
	/// Icon names for the ship-system groups. Every ship-system array in this file starts with an
	/// empty entry at index 0, and positions 1 to 19 name the same system across all of them, e.g.
	/// 7 is Bank here and Production system in shipSystemsNames.
	/// </summary>
	string[] shipSystemsIconsNames = { string.Empty, "minigun", "transportation-rings", "black-hole-bolas", "bubble-field", "power-generator", "auto-repair", "Bank", "TrainingFacility", "DroneConstructionStation", "radar",
		"crane", "reactor", "thunderstruck", "microchip", "robot", "team-upgrade", "frontal-lobe", "cross-flare", "addon"
	};

	/// <summary>
	/// English tooltips with a title, a line break and the effect text, indexed like
	/// shipSystemsNames. Slot 2 holds an empty string in this array.
	/// </summary>
	string[] shipSystemsTooltips = { string.Empty, "Photon cannons. \n Allows you to attack ships in events and use orbital laser in missions. Each systems adds 1 attack per mission", string.Empty,
		"Psi-station. \n Allows you to use psi influence in events or in missions", "Defense systems \n Absorbs damage dealt to the ship, allows to move on the map without a fuel, adds abilities protection shield, evacuation and remote defibrilator",
		"Additional generator\n Increases maximum energy capacity by 20 and energy restoration by 2", "Weapon Mod station \n Allows you to upgrade weapons and armor", "Production system\n While active, generates money and experience for the squad every turn",
		"Training station\n While active, gives experience to squad members every turn", "Drone construction system\n Allows to construct and spawn different robots on missions", "Radar system\n Allows to take and return quests remotely and slows down federation fleet, while activated. Also improves map scanning",
		"Construction system\nAllows to have 2 system constructions simultaneously, reduces energy cost for construction from 3 to 2 per turn",
		"Advanced generator\n Increases maximum energy capacity by 30 and energy restoration by 3. You can only build one",
		"Shock cannon\nAllows to attack and stun enemies in battles. Each systems adds 2 attacks per mission",
		"Implant crafting system\nAllows to create different implants, more systems allows for more production",
		"Cyborg construction system\n Allows you to create robot soldier for your squad", "Increased transporter\n Allows you to increase maximum size of the squad up to 6",
		"Psychology module\n Allows to give and remove personality traits for your soldiers",
		"Interstellar bridge \n Allows you to contact merchants, mercenaries and ship services without going to stations",
		"Research system\n Allows you to research different technologies, more systems reduce research time."
	};

	/// <summary>
	/// Spanish tooltips; positions 0 to 19 match the other ship arrays, and this array ends with
	/// one more empty entry at 20. Some slots are still in English.
	/// </summary>
	string[] shipSystemsTooltipsSp = new string[]{string.Empty, "Cañones de fotones. Te permite atacar naves en eventos y usar el láser orbital en misiones.",string.Empty, 
		"Psi-station. \n Allows you to use psi influence in events or in missions", "Tele-transportador. Permite evacuar misiones o eventos. Mientras esté activo, la nave viaja sin consumir combustible.",
		"Generador extra. Incrementa la capacidad de energía al máximo por 20 y la restauración de la misma por 2.", "Estación para modificar armas. Permite mejorar las armas y armaduras.",
		"Sistema de producción. Mientras esté activo, genera dinero cada turno.", 
		"Training station\n While active, gives experience to squad members every turn",
		"Sistema de construcción de Drones. Permite construir y enviar diferentes robots en las misiones.", 
		"Sistema del radar. Permite aceptar y reportar como completadas las misiones de manera remota. También vuelve mas lenta la armada de la federación mientras esté activo y mejora el escaneo del mapa.",
		"Sistema de construcción. Permite tener operando 2 sistemas de construcción al mismo tiempo.", 
		"Generador avanzado. Incrementa la capacidad de energía al máximo por 30 y la restauración de la misma por 3. Solo puedes construir una.",
		"Cañón eléctrico. Permite atacar y aturdir enemigos en los combates.", 
		"Implante de sistema de crafteo. Permite crear diferentes implantes, más sistemas hacen posible más producción.",
		"Sistema de construcción de cyborgs. Permite crear un soldado robot para tu escuadrón.", "Transportador mejorado. Permite incrementar al máximo el tamaño del escuadrón hasta 6. ",
		"Módulo psicológico. Permite dar y quitar atributos de personalidad a tus soldados.", 
		"Puente interestelar. Permite que te comuniques con comerciantes, mercenarios y servicios para la nave, sin tener que ir a una estación.", 
		"Sistema de investigación. Te permite investigar diferentes tecnologías. Mas sistemas reducen el tiempo de investigación. ", string.Empty
	};

	/// <summary>
	/// English display names. This array defines the 0-to-19 order the other ship-system text
	/// arrays follow, with index 0 left empty.
	/// </summary>
	string[] shipSystemsNames = { string.Empty, "Photon cannons", "Teleporter", "Psi-station", "Defense systems", "Additional generator", "Weapon mod station", "Production system", "Training station", "Drone construction system", "Radar system",
		"Construction system", "Advanced generator", "Shock cannon", "Implant crafting station", "Cyborg construction system", "Increased transporter", "Psychology module", "Interstellar bridge", "Research system"
	};

	/// <summary>
	/// German names in the shipSystemsNames order. Slot 8 is empty, so that system has no German
	/// name here.
	/// </summary>
	string[] shipSystemsNamesGer = new string[]{string.Empty, "Photonenkanonen.", "Teleporter.", "Psi-station", "Verteidigungssysteme", "Zusätzlicher Generator.", "Waffen Mod-Station.", "Bankensystem.",
		string.Empty, "Drohnenbausystem.", "Radar system", "Konstruktionssystem.", "Erweiterter Generator.", "Schockkanone.", 
		"Implantat-Konstruktiosssystem.", "Cyborg-Bausystem.", "Erweiterter Transporter.", "Psychologiemodul", "Interstellare Brücke.", "Forschungssystem."
	};

	/// <summary>
	/// French names in the shipSystemsNames order, 20 entries. Slots 7 and 8 hold the same text.
	/// </summary>
	string[] shipSystemsNamesFr = new string[]{string.Empty, "Canons à photons.", "Téléporteur.", "Station psi.", "Bouclier énergétique .", "Générateur additionnel.", "Station de Mod.", "Système bancaire.",
		"Système bancaire.", "Système de construction de drones.", "Système radar.", "Système de construction.", "Générateur avancé.", "Canon choc.", 
		"Système de fabrication d’implant.", "Système de construction cyborg.", "Transporteur amélioré.", "Psychologiemodul", "Pont interstellaire.", "Système de recherche."
	};

	/// <summary>
	/// Chinese names, 20 entries in the shipSystemsNames order.
	/// </summary>
	string[] shipSystemsNamesCN = new string[]{string.Empty, "光子炮", "传送点", "灵能-站", "能量盾", "附加发电机", "武器模式站", "银行系统", "训练台", "无人机施工系统", "雷达系统", "施工系统",
		"高级发电机", "冲击加农炮", "植入式制作系统","机器人施工系统", "增加运输车", "心理学。", "星际桥", "研究系统"
	};

	/// <summary>
	/// Chinese tooltips, 20 entries aligned with shipSystemsNames. Slot 16 is a single string that
	/// runs the transporter and psychology texts together.
	/// </summary>
	string[] shipSystemsTooltipsCN = new string[]{string.Empty, "光子炮。允许你在事件中攻击船只，并在任务中使用轨道激光", "传送点。允许你从任务或事件中撤离，同时激活在地图上移动船舶而不浪费燃料",
		"灵能-站。允许你在事件或任务中使用灵能影响", "能量盾。吸收对飞船造成的伤害并允许在战斗中使用防御能力", "附加发电机。最大能量容量增加20点，能量恢复增加2点",
		"武器模式站。允许你升级武器和装甲", "银行系统。激活后，可从每回合中赚钱", "训练台。激活后，每个回合都会给小队成员提供经验值",
		"无人机施工系统。允许在任务中构建并生成不同的机器人", "雷达系统。允许远程接收和返回任务，并在激活时减慢联盟队列的速度。还改进了地图扫描",
		"施工系统。允许同时具有2个系统结构", "高级发电机。最大能量容量增加30点，能量恢复增加3点。你只能建造一个", "冲击加农炮。允许在战斗中攻击并击晕敌人", 
		"植入式制作系统。可以创建不同的植入物，更多的系统允许更多的生产", "机器人施工系统。允许你为小队创建机器人士兵", "增加运输车。 允许你将小队的最大尺寸增加到6“，心理学模块。 允许为士兵提供和消除个性特征",
		"心理学。增加个性特征", "星际桥。 允许你无需前往车站即可联系商家，雇佣兵和船舶服务", "研究系统。 让你研究不同的技术，更多的系统减少研究时间。"
	};

	/// <summary>
	/// Russian tooltips with the same title-newline-body layout as the English array, 20 entries
	/// ending with the research system at 19.
	/// </summary>
	string[] shipSystemsTooltipsRus = { string.Empty, "Фотонные пушки. \n Позволяет атаковать корабли в ивентах и использовать орбитальный удар в миссиях. Каждая система добавляет 1 атаку за миссию", 
		"Tелепортер. \n Позволяет эвакуироваться из миссий, когда активен, позволяет телепортироваться по карте без траты топлива",
		"Пси-станция. \n Позволяет использовать пси-давление в миссиях и ивентах", 
		"Защитные системы \n Поглощает урон кораблю в миссиях, позволяет не использовать горючее и позволяет использовать защитные умения и эвакуироваться в миссиях",
		"Дополнительный генератор\n Увеличивает максимальную емкость энергии на 20 и восстановление энергии на 2",
		"Модификации оружия \n Позволяет улучшать оружие и экипировку", "Производственная система\n пока активна, генерирует деньги и опыт отряду каждый ход",
		"Тренировочная станция\n Пока активна, добавляет опыт отряду каждый ход",
		"Система конструирования дронов\n позволяет конструировать и призывать различных дронов в миссиях",
		"Радарная система\n Позволяет брать и возвращать квесты удаленно и замедляет флот преследователей, если активирована. Также улучшает сканирование карты",
		"Строительная станция\nПозволяет проводит 2 строительства систем одновременно, уменьшает цену энергии за строительство с 3 до 2",
		"Улучшенный генератор\n Увеличивает максимальную емкость энергии на 30 и восстановление энергии на 3. Можно построить только 1",
		"Шоковая пушка\nПозволяет атаковать и оглушать врагов в миссиях. Каждая система добавляет 2 атаки за миссию", 
		"Мастерская имплантантов\nПозволяет создавать различные имплантанты, чем больше систем тем больше продукция",
		"Система строительства киборгов\nПозволяет создавать киборга солдата для вашего отряда", "Увеличенный транспортер\n Позволяет увеличить число отряда до 6 человек",
		"Психологический модуль\n Позволяет добавлять и убирать черты характера ваших солдат", 
		"Трансгалактический мост\n Позволяет вам контактировать с торговцами, наемниками и корабельными сервисами без посещения станций",
		"Исследовательская система\n Позволяет изучать различные технологии. Больше систем сокращает время исследования"
	};

	/// <summary>
	/// French tooltips. Slot 8 is empty, and two extra empty entries follow slot 19, so this array
	/// is longer than the name arrays.
	/// </summary>
	string[] shipSystemsTooltipsFr = { string.Empty, "Canons à photons. Vous permet d’attaquer les vaisseaux au cours d’événements et d’utiliser le laser orbital en mission", 
		"Téléporteur.  Vous permet d’évacuer lors de missions ou d’événements, quand activé déplace le vaisseau sur la carte sans gaspiller de carburant", 
		"Station psi.  Vous permet d’utiliser l’influence psi lors d’événements ou missions", 
		"Bouclier énergétique . Absorbe les dégâts infligés au vaisseau et permet d’utiliser des capacités défensives au combat", "Générateur additionnel. Augmente la réserve d’énergie maximale de 20 et la restauration d’énergie de 2",
		"Station de Mod. d’Armes . Vous permet d’améliorer les armes et armures", "Système bancaire. Quand actif, génère de l’argent chaque tour, confère de l’expérience à l’équipe chaque tour",
		string.Empty, "Système de construction de drones. Permet de construire et d’utiliser différents robots en mission", 
		"Système radar. Permet de prendre et retourner les quêtes à distance et ralentit la flotte de la fédération quand actif. Améliore aussi le scan des cartes",
		"Système de construction. Permet d’avoir 2 constructions de système en même temps", "Générateur avancé. Augmente la réserve d’énergie maximale de 30 et la restauration d’énergie de 3. Vous ne pouvez en construire qu’un",
		"Canon choc. Permet d’attaquer et d’étourdir les ennemis en combat", "Système de fabrication d’implant. Permet de créer différents implants, plus de systèmes permet plus de production",
		"Système de construction cyborg. Permet de créer un soldat robot pour votre équipe", "Transporteur amélioré. Permet d’augmenter la taille de votre équipe à 6",
		"Module de psychologie \n Permet de donner et de supprimer des traits de personnalité à vos soldats", "Pont interstellaire. Vous permet de contacter des marchands, mercenaires et services de vaisseau sans vous rendre dans une station",
		"Système de recherche. Vous permet de rechercher différentes technologies, plus de systèmes réduit le temps de recherche.", string.Empty, string.Empty
	};

	/// <summary>
	/// German tooltips aligned with shipSystemsNames, with slot 8 empty and one trailing empty
	/// entry after 19.
	/// </summary>
	string[] shipSystemsTooltipsGe = new string[]{string.Empty, "Photonenkanonen. Ermöglicht dir Schiffe in Ereignissen anzugreifen und innerhalb von Missionen den Orbitallaser zu verwenden", 
		"Teleporter. Ermöglicht während der Aktivierung eine Evakuierung aus Missionen oder Ereignissen, um das Schiff auf der Karte zu bewegen, ohne Treibstoff zu verschwenden",
		"Psi-Station. Ermöglicht die Verwendung eines Psi-Einflusses in Ereignissen oder Missionen", "Verteidigungssysteme. Absorbiert den am Schiff verursachten Schaden und ermöglicht es Verteidigungsfähigkeiten in Schlachten einzusetzen", 
		"Zusätzlicher Generator. Erhöht die maximale Energiekapazität um 20 und die Energierückgewinnung um 2", "Waffen Mod-Station. Ermöglicht das Aufrüsten von Waffen und Rüstungen", 
		"Bankensystem. Erzeugt während der Aktivierung in jeder Runde Geld",	string.Empty, "Drohnenbausystem. Ermöglicht den Bau und die Verteilung verschiedener Roboter in Missionen",
		"Radarsystem. Ermöglicht bei Aktivierung die Annahme und Rückgabe von Aufgaben aus der Ferne und verlangsamt die Föderationsflotte. Verbessert auch das Scannen von Karten", 
		"Konstruktionssystem. Ermöglicht 2 Systemkonstruktionen gleichzeitig", "Erweiterter Generator. Erhöht die maximale Energiekapazität um 30 und die Energierückgewinnung um 3. Du kannst nur einen davon bauen",
		"Schockkanone. Ermöglicht es Gegner in Schlachten anzugreifen und zu betäuben", "Implantat-Konstruktiosssystem. Ermöglicht die Herstellung verschiedener Implantate, zudem gewährleisten mehrere Systeme eine erhöhte Produktion",
		"Cyborg-Bausystem. Ermöglicht es dir einen Robotersoldaten für deine Einheit zu erstellen", "Erweiterter Transporter. Ermöglicht es dir die maximale Größe des Teams auf 6 Psychologiemodule zu erhöhen.",
		"Psychologiemodul \n Ermöglicht das Zuweisen und Entfernen von Persönlichkeitsmerkmalen für Ihre Soldaten", "Interstellare Brücke. Ermöglicht es dir einen Händler, Söldner und Schiffsdienste zu kontaktieren, ohne auf Stationen angewiesen zu sein",
		"Forschungssystem. Ermöglicht die Erforschung verschiedener Technologien, zudem verkürzen mehrere Systeme die Forschungszeit.", string.Empty
	};

	/// <summary>
	/// Russian names, 20 entries in the shipSystemsNames order.
	/// </summary>
	string[] shipSystemsNamesRus = new string[]{string.Empty, "Фотонные пушки", "Телепортер", "Пси-станция", "Энергощит", "дополнительный генератор", 
		"Модификации оружия", "Банковская система", "Тренировочная станция", "Система конструирования дронов", "Радарная система",	"Строительная система", 
		"Улучшенный генератор", "Шоковая пушка", "Мастерская имплантантов", "Система строительства киборгов", "Увеличенный транспортер", "Психологический модуль",
		"Трансгалактический мост", "Исследовательская система"
	};

	/// <summary>
	/// Catalogue of 16 buildable systems, each with build time in turns, addon count, a required
	/// ship type and whether it can be switched on. Its order differs from the name tables, so a
	/// position here is not an index into them. requiredShipType is -1 for five entries (Generator,
	/// EnergyShield, Bank, ConstructionStation, Radar). canBeActivated is true for EnergyShield,
	/// Bank, Radar and ImplantCraftSystem. Build times range from 2 turns (ConstructionStation) to
	/// 12 (LivingRoom). Being public, the array is also subject to scene serialization if
	/// ShipSystem is serializable.
	/// </summary>
	public ShipSystem[] systemsDatabase = new ShipSystem[]{
		new ShipSystem{ type = ShipSystemType.Generator, turnsToBuild = 6, addonsAmount = 2, requiredShipType = -1, canBeActivated = false },
		new ShipSystem{ type = ShipSystemType.EnergyShield, turnsToBuild = 4, addonsAmount = 0, requiredShipType = -1, canBeActivated = true  },
		new ShipSystem{ type = ShipSystemType.AdvancedGenerator, turnsToBuild = 6, addonsAmount = 2, requiredShipType = 0, canBeActivated = false },
		new ShipSystem{ type = ShipSystemType.Bank, turnsToBuild = 6, addonsAmount = 0, requiredShipType = -1, canBeActivated = true  },
		new ShipSystem{ type = ShipSystemType.ConstructionStation, turnsToBuild = 2, addonsAmount = 0, requiredShipType = -1, canBeActivated = false },
		new ShipSystem{ type = ShipSystemType.Radar, turnsToBuild = 6, addonsAmount = 1, requiredShipType = -1, canBeActivated = true  },
		new ShipSystem{ type = ShipSystemType.PhotonCannon, turnsToBuild = 4, addonsAmount = 2, requiredShipType = 0, canBeActivated = false },
		new ShipSystem{ type = ShipSystemType.WeaponModStation, turnsToBuild = 4, addonsAmount = 0, requiredShipType = 1, canBeActivated = false },
		new ShipSystem{ type = ShipSystemType.DroneConstructionStation, turnsToBuild = 4, addonsAmount = 1, requiredShipType = 2, canBeActivated = false },
		new ShipSystem{ type = ShipSystemType.ShockCannon, turnsToBuild = 4, addonsAmount = 1, requiredShipType = 0, canBeActivated = false },
		new ShipSystem{ type = ShipSystemType.ImplantCraftSystem, turnsToBuild = 6, addonsAmount = 2, requiredShipType = 1, canBeActivated = true  },
		new ShipSystem{ type = ShipSystemType.CyborgConstructionStation, turnsToBuild = 6, addonsAmount = 2, requiredShipType = 2, canBeActivated = false },
		new ShipSystem{ type = ShipSystemType.LivingRoom, turnsToBuild = 12, addonsAmount = 0, requiredShipType = 4, canBeActivated = false },
		new ShipSystem{ type = ShipSystemType.PsychologyModule, turnsToBuild = 4, addonsAmount = 0, requiredShipType = 4, canBeActivated = false },
		new ShipSystem{ type = ShipSystemType.InterstellarBridge, turnsToBuild = 6, addonsAmount = 0, requiredShipType = 5, canBeActivated = false },
		new ShipSystem{ type = ShipSystemType.ResearchStation, turnsToBuild = 4, addonsAmount = 0, requiredShipType = 5, canBeActivated = false },
	};

	/// <summary>
	/// Systems the player owns, separate from the systemsDatabase catalogue above. It starts empty.
	/// </summary>
	public List<ShipSystem> systems = new List<ShipSystem>();
	/// <summary>
	/// Runtime-created button objects, kept so they can be found again. The list is private and not
	/// serialized, so it is empty at start.
	/// </summary>
	private List<GameObject> createdAvailableSystemsButtons = new List<GameObject>();

	/// <summary>
	/// Addon tooltips in one row per ship-system slot, 20 rows matching shipSystemsNames. Where a
	/// row's text identifies its system, its length equals that system's addonsAmount in
	/// systemsDatabase: row 1 (Photon cannons) has 2 for PhotonCannon's 2, row 10 (Radar) has 1,
	/// row 4 (Defense systems) is empty for EnergyShield's 0. Empty rows yield nothing when
	/// iterated.
	/// </summary>
	string[][] addonsTooltips = new string[][]{ 
		new string[0], 
		new string[]{ "Radius increase", "Damage increase" }, 
		new string[0], 
		new string[0], 
		new string[0], 
		new string[]{ "Increases max energy capacity by 5", "Increases energy generation by 1" }, 
		new string[0], 
		new string[0], 
		new string[0], 
		new string[]{ "Allows to spawn turret on battlefield" }, 
		new string[]{ "Increases range of quests contact" }, 
		new string[0], 
		new string[]{ "Increases max energy capacity by 5", "Increases energy generation by 1" }, 
		new string[]{ "Increases duration of the stun" }, 
		new string[]{ "Improves quality of implants crafted", "Improves quality of implants crafted" }, 
		new string[]{ "Allows to equip cyborg with advanced weapons" , "Allows to equip cyborg with advanced armor"}, 
		new string[0], 
		new string[0], 
		new string[0], 
		new string[0]
	};

	/// <summary>
	/// Russian addon tooltips with the same 20 rows and the same row lengths as addonsTooltips, so
	/// a row and addon index valid there is valid here.
	/// </summary>
	string[][] addonsTooltipsRus = new string[][]{	
		new string[0], 
		new string[]{ "Увеличение радиуса", "Увеличение урона"	},
		new string[0], 
		new string[0], 
		new string[0], 
		new string[]{ "Увеличение максимальной емкости на 5", "Увеличение генерации на 1" }, 
		new string[0], 
		new string[0], 
		new string[0], 
		new string[]{ "Позволяет вызывать турели на поле боя" }, 
		new string[]{ "Увеличивает радиус контакта" }, 
		new string[0], 
		new string[]{ "Увеличение максимальной емкости на 5", "Увеличение генерации на 1" }, 
		new string[]{ "Увеличивает длительность оглушения" }, 
		new string[]{ "Улучшает качество имплантантов", "Улучшает качество имплантантов" }, 
		new string[]{ "Позволяет экипировать киборга улучшенным оружием", "Позволяет экипировать киборга улучшенной броней" }, 
		new string[0], 
		new string[0],
		new string[0], 
		new string[0]
	};

	/// <summary>
	/// Seven rows of ints. Row 0 lists 1 to 4, rows 4 and 5 hold 5 and 6, and the other four rows
	/// are empty, so looping over those rows does nothing. As a jagged array it is not serialized
	/// by Unity.
	/// </summary>
	int[][] constructedPlacesAvailability = new int[][]{ new int[]{ 1,2,3,4 }, new int[0],new int[0],new int[0],new int[]{ 5 },new int[]{ 6 },new int[0] };

	/// <summary>
	/// Starts at -1, below any valid index, until a build spot is chosen. isBuying starts true, the
	/// buying side of that flag.
	/// </summary>
	int chosenSpotToBuild = -1;
	bool isBuying = true;

	/// <summary>
	/// Prices by equipment index, lining up with the name tables. The six Small implants (1 to 6)
	/// cost 20, Medium (7 to 12) cost 50, Big (13 to 18) cost 90. Index 19 (Big speed implant)
	/// costs 100, 20 (Damage implant) 90, and the artifacts from 21 cost 100. Index 0 is 0 for the
	/// empty slot.
	/// </summary>
	int[] equipmentPrices = new int[]{ 0, 20, 20, 20, 20, 20, 20, 50, 50, 50, 50, 50, 50, 90, 90, 90, 90, 90, 90, 100, 90, 100, 100, 100, 100, 100, 100, 100 };
	/// <summary>
	/// English effect text, 27 entries aligned with equipmentNames. Within each tier the stat order
	/// is health, accuracy, dodge, critical, armor, resources. For example, index 8 (Medium
	/// accuracy implant) reads "Increases accuracy by 7%".
	/// </summary>
	string[] equipmentDescriptions = new string[]{ string.Empty,"Increases health by 10", "Increases accuracy by 5%", "Increases dodge chance by 5%", "Increases critical chance by 8%", "Increases armor by 2", "Increases rage/focus/energy by 20", "Increases health by 20", "Increases accuracy by 7%", "Increases dodge chance by 7%", "Increases critical chance by 12%", "Increases armor by 4", "Increases rage/focus/energy by 35", "Increases health by 30", "Increases accuracy by 12%", "Increases dodge chance by 12%", "Increases critical chance by 16%", "Increases armor by 6", "Increases rage/focus/energy by 50", "Increases movement speed by 1", "Increases damage of each bullet by 2", "+2 health regeneration, has a chance to restore 10-15 health when hit", "+3% critical chance, has a chance to deal triple critical damage instead of a double", "Adds 1 damage to each bullet, has a chance to explode and burns enemies around target", "+3% dodge chance, has a chance to increase dodge by 15% for 3 turns when hit", "+2 armor, has a chance to increase armor by 7 for 3 turns when hit", "+5% accuracy, has a chance to increase accuracy and damage for 3 turns when attacks enemies" };
	/// <summary>
	/// Spanish effect text in the equipmentDescriptions order, index 0 empty.
	/// </summary>
	string[] equipmentDescriptionsSP = new string[]{ string.Empty, "Aumenta la salud en 10", "Aumenta la precisión en un 5%", "Aumenta la probabilidad de esquivar en un 5%", "Aumenta la probabilidad crítica en un 8%", "Aumenta la armadura en 2", "Aumenta la ira / enfoque / energía por 20 ", "Aumenta la salud en 20", "Aumenta la precisión en un 7%", "Aumenta la probabilidad de esquivar en un 7%", "Aumenta la probabilidad crítica en un 12%", "Aumenta la armadura en 4", "Aumenta la ira / enfoque / energía en 35", "Aumenta la salud en 30", "Aumenta la precisión en un 12%", "Aumenta la probabilidad de esquivar en un 12%", "Aumenta la probabilidad crítica en un 16%", "Aumenta la armadura en 6", "Aumenta la ira / enfoque / energía en 50", "Aumenta la velocidad de movimiento en 1", "Aumenta el daño de cada bala en 2", "+2 de regeneración de vida, tiene la posibilidad de restaurar 10-15 de salud cuando es golpeado", "+ 3% de probabilidad crítica, tiene la posibilidad de causar el triple daño crítico en lugar de un doble", "Agrega 1 daño a cada bala, tiene un posibilidad de explotar y quemar enemigos alrededor del objetivo ", "+ 3% de probabilidad de esquivar, tiene la posibilidad de aumentar la esquiva en un 15% por 3 turnos cuando es golpeado", "+ 2 de armadura, tiene la posibilidad de aumentar la armadura en 7 por 3 turnos cuando es golpeado", "+ 5% de precisión, tiene una posibilidad de aumentar la precisión y el daño durante 3 turnos cuando ataca a los enemigos " };
	/// <summary>
	/// German effect text in the same order, written in a shorter "+N to stat" form.
	/// </summary>
	string[] equipmentDescriptionsGer = new string[]{ string.Empty, "+10 zur Gesundheit", "+5% auf Genauigkeit", "+5% um der Chance auszuweichen", "+8% bis Chance auf kritischen Schaden", "+2 zur Rüstung", "+20 zu Energie", "+20 zur Gesundheit", "+7% auf Genauigkeit", "+7% um der Chance auszuweichen", "+12% bis Chance auf kritischen Schaden", "+4 zur Rüstung", "+35 zu Energie", "+ 30 zur Gesundheit", "+12% auf Genauigkeit", "+12% um der Chance auszuweichen", "+16% bis Chance auf kritischen Schaden", "+6 zur Rüstung", "+50 zu Energie", "+1 auf Bewegungsgeschwindigkeit", "+2 zu Schaden", "+2 Gesundheitsregeneration, hat eine Chance, 10-15 Gesundheit wiederherzustellen, wenn getroffen", "+ 3% kritische Chance, hat eine Chance, dreifachen kritischen Schaden anstatt eines doppelten zu verursachen", "Fügt jeder Kugel 1 Schaden zu, hat eine Chance zu explodieren und verbrennt Gegner um das Ziel", "+3% Ausweichchance, hat eine Chance, die Ausweichchance 3 Runden lang um 15% zu erhöhen, wenn sie getroffen wird", "+2 Rüstung, hat eine Chance, die Rüstung 3 Runden lang um 7 zu erhöhen, wenn sie getroffen wird", "+ 5% Genauigkeit, erhöht die Genauigkeit und den Schaden für 3 Runden, wenn Gegner angegriffen werden" };
	/// <summary>
	/// French effect text in the equipmentDescriptions order.
	/// </summary>
	string[] equipmentDescriptionsFr = new string[]{ string.Empty, "+10 à la santé", "+5% à la précision", "+5% à esquiver", "+8% chance critique", "+2 à l'armure", "+20 à l'énergie", "+20 à la santé", "+7% à la précision", "+7% à esquiver", "+12% chance critique", "+4 à l'armure", "+35 à l'énergie", "+ 30 à la santé", "+12% à la précision", "+12% à esquiver", "+16% chance critique", "+6 à l'armure", "+50 à l'énergie", "+1 à la vitesse de déplacement", "+2 aux dégâts", "+2 à la régénération de santé, a une chance de rétablir la santé quand il est touché", "+ 3% de chance critique, a une chance d'infliger trois dégâts critiques au lieu de double", "Ajoute 1 blessure à chaque balle, a une chance d'exploser et brûle les ennemis autour de la cible", "+ 3% de chance d'esquiver une chance d'augmenter l'esquive de 15% pendant 3 tours lorsque touché", "+2 armure, a une chance d'augmenter l'armure de 7 pendant 3 tours lorsqu'elle est touchée", "+ 5% de précision, a une chance d'augmenter la précision et les dégâts pendant 3 tours d'attaque des ennemis" };
	/// <summary>
	/// Russian effect text in the equipmentDescriptions order. Its critical-chance figures differ
	/// from the English ones.
	/// </summary>
	string[] equipmentDescriptionsRus = new string[]{ string.Empty, "Увеличивает здоровье на 10", "Увеличивает точность на 5%", "Увеличивает шанс уклонения 5%", "Увеличивает шанс критического урона 10%", "Увеличивает броню на 2", "Увеличивает ярость/фокус/энергию на 20", "Увеличивает здоровье на 20", "Увеличивает точность наn 7%", "Увеличивает шанс уклонения 7%", "Увеличивает шанс критического урона 15%", "Увеличивает броню на 4", "Увеличивает ярость/фокус/энергию на 35", "Увеличивает здоровье на 30", "Увеличивает точность на 12%", "Увеличивает шанс уклонения 12%", "Увеличивает шанс критического урона 20%", "Увеличивает броню на 6", "Увеличивает ярость/фокус/энергию на 50", "Увеличивает скорость на 1", "Увеличивает урон каждой пули на 2", "+2 регенерации здоровья, есть шанс восстановить 10-15 здоровья при получении урона", "+3% шанса крита, есть шанс нанести тройной критический урон вместо двойного", "Добавляет 1 урона каждой пуле, имеет шанс взорваться и поджечь врагов вокруг", "+3% шанса уклонения, имеет шанс увеличить уклонение на 15% на 3 хода при получении урона", "+2 брони, есть шанс увеличить броню на 7 на 3 хода при получении урона", "+5% меткости, есть шанс увеличить меткость и урон на 3 хода при атаке" };

	/// <summary>
	/// NonSerialized keeps Unity from storing this public array, so the initializer is always the
	/// value used and editor data cannot override it. The same holds for each equipment name array
	/// below. This one is Russian, 27 entries in the equipmentNames order.
	/// </summary>
	[NonSerialized]
	public string[] equipmentNamesRus = new string[]{ string.Empty, "Малый имплантант здоровья", "Малый имплантант точности", "Малый имплантант уклонения", "Малый имплантант крита", "Малый имплантант брони", "Малый имплантант ресурсов",
		"Средний имплантант здоровья", "Средний имплантант точности", "Средний имплантант уклонения", "Средний имплантант крита", "Средний имплантант брони", "Средний имплантант ресурсов",
		"Большой имплантант здоровья", "Большой имплантант точности", "Большой имплантант уклонения", "Большой имплантант крита", "Большой имплантант брони", "Большой имплантант ресурсов",
		"Большой имплантант скорости", "Имплантант урона", "Камень жизни", "Камень удачи", "Камень удачи", "Камень ловкости", "Камень земли",	"Камень духа" };
	/// <summary>
	/// English names: index 0 empty, 1 to 18 the Small, Medium and Big implants in the stat order
	/// of equipmentDescriptions, 19 and 20 the speed and damage implants, 21 to 26 the artifacts.
	/// </summary>
	[NonSerialized]
	public string[] equipmentNames = new string[]{ string.Empty, "Small health implant", "Small accuracy implant", "Small dodge implant", "Small critical implant", "Small armor implant", "Small resources implant",
		"Medium health implant", "Medium accuracy implant", "Medium dodge implant", "Medium critical implant", "Medium armor implant", "Medium resources implant",
		"Big health implant", "Big accuracy implant", "Big dodge implant", "Big critical implant", "Big armor implant", "Big resources implant",
		"Big speed implant", "Damage implant", "Life artifact", "Luck artifact", "Fire artifact", "Agility artifact", "Earth artifact", "Spirit artifact" };
	/// <summary>
	/// Spanish names in the equipmentNames order; several artifact names carry surrounding spaces
	/// as part of the string.
	/// </summary>
	[NonSerialized]
	public string[] equipmentNamesSP = new string[]{ string.Empty, "Pequeño implante de salud", "Pequeño implante de precisión", "Pequeño implante de esquiva", "Pequeño implante crítico", "Pequeño implante de armadura", "Pequeño implante de recursos",
		"Implante de salud medio", "Implante de precisión media", "Implante de esquiva medio", "Implante crítico medio", "Implante de armadura media", "Implante de recursos medios",
		"Implante de gran salud", "Implante de gran precisión", "Implante de gran esquiva", "Implante de gran crítica", "Implante de armadura grande", "Implante de grandes recursos",
		"Implante de gran velocidad", "Implante de daños", "Artefacto de vida ", " Artefacto de la suerte ", " Artefacto de fuego ", " Artefacto de agilidad ", " Artefacto de tierra ", " Artefacto espiritual " };
	/// <summary>
	/// French names, 27 entries aligned with equipmentNames.
	/// </summary>
	[NonSerialized]
	public string[] equipmentNamesFr = new string[]{ string.Empty, "Petit implant de santé", "Petit implant de précision", "Petit implant d'esquive", "Petit implant de dommages critiques", "Petit implant d'armure", "Petit implant d'énergie",
		"Moyen implant de santé", "Moyen implant de précision", "Moyen implant d'esquive", "Moyen implant de dommages critiques", "Moyen implant d'armure", "Moyen implant d'énergie",
		"Gros implant de santé", "Gros implant de précision", "Gros implant d'esquive", "Gros implant de dommages critiques", "Gros implant d'armure", "Gros implant d'énergie",
		"Gros implant de vitesse", "implant de dommage", "Artéfact de vie", "artefact de chance", "artefact de feu", "artefact d'agilité", "artefact de la terre", "artefact d'esprit" };
	/// <summary>
	/// German names, 27 entries aligned with equipmentNames.
	/// </summary>
	[NonSerialized]
	public string[] equipmentNamesGer = new string[]{ string.Empty, "Kleines Gesundheitsimplantat","Kleines Genausigkeitsimplantat", "Kleines Ausweichimplantat", "Kleines kritisches Trefferimplantat", "Kleines Rüstungsimplantat", "Kleines Energieimplantat",
		"Mittlerer Gesundheitsimplantat", "Mittlerer Genausigkeitsimplantat", "Mittlerer Ausweichimplantat", "Mittlerer kritisches Trefferimplantat", "Mittlerer Rüstungsimplantat", "Mittlerer Energieimplantat",
		"Großes Gesundheitsimplantat", "Großes Genausigkeitsimplantat", "Großes Ausweichimplantat", "Großes Critical-Chance-Implantat", "Großes Rüstungsimplantat", "Großes Energieimplantat",
		"Großes Geschwindigkeitsimplantat", "Implantat des Schadens", "Lebensartefakt", "Glück Artefakt", "Feuerartefakt", "Beweglichkeitsartefakt", "Erdartefakt", "Geist Artefakt" };
	/// <summary>
	/// Chinese names, 27 entries aligned with equipmentNames.
	/// </summary>
	[NonSerialized]
	public string[] equipmentNamesCN = new string[]{ string.Empty, "小型健康植入物", "小精度种植体", "小躲闪植入物", "小型临界种植体", "小护甲植入", "小资源植入", "中等健康植入物", "中等精度种植体", "中等躲闪植入物",
		"中等临界种植体", "中型装甲植入物", "中等资源植入", "大健康植入物", "大精度种植体", "大躲闪植入物", "大关键植入物", "大盔甲植入", "大资源植入", "大速度植入", "损伤植入", "生活神器",
		"运气神器", "火神器", "敏捷神器", "地球神器", "精神神器" };

	/// <summary>
	/// Active quests, empty at start. Completed ones are kept only as ints in completedQuestsSaved,
	/// not as Quest objects.
	/// </summary>
	public List<Quest> currentQuests = new List<Quest>();
	public List<int> completedQuestsSaved = new List<int>();
	/// <summary>
	/// Runtime-created objects for radar quests; private and unserialized, so they do not outlive
	/// the session.
	/// </summary>
	private List<GameObject> createdRadarQuests = new List<GameObject>();

	/// <summary>
	/// Public float starting at 1, overridable from the inspector.
	/// </summary>
	public float gameSpeed = 1f;

	/// <summary>
	/// Two separate private lists, one of characters and one of button objects. Nothing here ties
	/// their lengths or order together.
	/// </summary>
	List<Character> techMercenaries = new List<Character>();
	List<GameObject> techMercButtons = new List<GameObject>();
}
