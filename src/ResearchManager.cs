/*
 * A single-slot research system over a fixed table of eight entries. The window's buttons call
 * PickResearch to select an entry and StartResearch to begin it. RefreshResearches redraws
 * highlights, done icons, the progress bar and localized texts. UpdateResearches adds one progress
 * step per call. On completion it marks the entry researched, posts a localized message and frees
 * the slot. Every duration passes through GetResTime, so the bar, labels and completion check all
 * use the same adjusted time.
 */
using UnityEngine;

public class ResearchManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake; the most recently awakened instance wins.
	/// </summary>
	public static ResearchManager instance;
	public GameObject resWindow;
	public UISlider researchBar;
	public UILabel curREsProgress;
	public UILabel curResType;
	public UILabel chosenDesc;
	public UILabel chosenTimeTo;
	/// <summary>
	/// Index of the research in progress; -1 means none, and completion resets it to -1.
	/// </summary>
	public int currentReseacrhed;
	/// <summary>
	/// Number of UpdateResearches calls since the current research started.
	/// </summary>
	public int currentResProgress;
	public GameObject[] highlights;
	public GameObject[] doneIcons;
	/// <summary>
	/// Indexed like researches; RefreshResearches loops over a fixed 8, so highlights and doneIcons
	/// need at least 8 entries too.
	/// </summary>
	public bool[] researched = new bool[8];
	/// <summary>
	/// Index selected in the window, or -1 when nothing is picked.
	/// </summary>
	public int currentPicked = -1;
	public GameObject startButton;
	/// <summary>
	/// The timeToResearch values are base durations; every use goes through GetResTime first.
	/// </summary>
	public Research[] researches = new Research[] { 
		new Research{engName = "Trading improvement", rusName = "Улучшение торговли", descriptionEng = "Improves prices while trading with weapon merchants", descriptionRus = "Улучшает цены при торговле оружием", timeToResearch = 7, cnName = "交易改善。", descriptionCN = "在与武器商人交易时提高价格", frName = "Amélioration commerciale. ", descriptionFr = "Améliore les prix lors d’échanges avec les marchands d’armes", gerName = "Handelsverbesserung. ", descriptionGer = "Verbessert die Preise beim Handel mit Waffenhändlern", spName = "Intercambio mejorado. ", descriptionSp = "Reduce los precios de los comerciantes de armas."},
		new Research{engName = "Genetics", rusName = "Генетика", descriptionEng = "Soldiers get bonus health and accuracy with each level", descriptionRus = "Солдаты получают бонус здоровья и точности каждый уровень", timeToResearch = 9, cnName = "遗传学。", descriptionCN = "每个级别的士兵都会获得额外的健康和瞄准度", frName = "Génétique.  ", descriptionFr = "Les soldat obtiennent un bonus de santé et de précision pour chaque niveau", gerName = "Genetik. ", descriptionGer = "Soldaten erhalten mit jedem Level einen Bonus an Gesundheit und Genauigkeit", spName = "Genética. ", descriptionSp = "Los soldados adquieren salud y precisión extra con cada nivel."},
		new Research{engName = "Reload optimization", rusName = "Оптимизация перезарядки", descriptionEng = "All soldiers now reload weapons with 1 action point", descriptionRus = "Все солдаты перезаряжают оружие за 1 очко действия", timeToResearch = 6, cnName = "重新加载优化。", descriptionCN = "所有士兵现在可用1个动作点重新加载武器", frName = "Optimisation du rechargement. ", descriptionFr = "Tous les soldats rechargent désormais avec 1 point d’action", gerName = "Nachladeoptimierung. ", descriptionGer = "Alle Soldaten laden jetzt ihre Waffen mit 1 Aktionspunkt nach", spName = "Optimización de recarga. ", descriptionSp = "Todos los soldados ahora recargan las armas con solo 1 punto de acción."},
		new Research{engName = "Resources improvement", rusName = "Улучшение ресурсов", descriptionEng = "Soldiers restore focus/energy/rage quicker", descriptionRus = "Солдаты восстанавливают фокус/энергию/ярость быстрее", timeToResearch = 6, cnName = "资源改进。", descriptionCN = "士兵们可以更快地恢复焦点/能量/愤怒", frName = "Amélioration des ressources.  ", descriptionFr = "Les soldats restaurent leur concentration/énergie/rage plus rapidement", gerName = "Verbesserung der Ressourcen. ", descriptionGer = "Soldaten stellen Fokus / Energie / Wut schneller wieder her", spName = "Mejora de recursos. ", descriptionSp = "Los soldados restauran concentración/energía/furia más rápido."},
		new Research{engName = "Systemic upgrade", rusName = "Системный апгрейд", descriptionEng = "Generators have a 50% chance to generate +1 energy. Bank systems generate more money. Training station generate more experience. Improves radar range.", descriptionRus = "Улучшает эффективность всех базовых систем корабля", timeToResearch = 13, cnName = "系统升级。", descriptionCN = "发电机有50％的几率产生+1能量。 银行系统产生更多资金。培训站产生更多经验。 改善雷达范围", frName = "Amélioration systémique. ", descriptionFr = "Les générateurs ont 50% de chance de générer +1 énergie. Les systèmes bancaires génèrent plus d’argent. Les stations d’entraînement génère plus d’expérience. Améliore la portée du radar.", gerName = "Systemupgrades.", descriptionGer = "Generatoren haben eine 50% ige Chance, +1 Energie zu erzeugen. Bankensysteme generieren mehr Geld. Trainingsstation erzeugen mehr Erfahrung. Verbessert die Radarreichweite", spName = "Actualización del sistema. ", descriptionSp = "Los generadores tienen una posibilidad del 50% para generar +1 de energía. Los sistemas bancarios generan más dinero. Estaciones de entrenamiento generan más experiencia. Mejora el rango del radar."},
		new Research{engName = "Luck", rusName = "Удача", descriptionEng = "Improves dodge chance and crit chance of your soldiers and decreases accuracy of enemies", descriptionRus = "Улучшает уклонение и крит ваших солдат и ухудшает меткость врагов", timeToResearch = 9, cnName = "运气。", descriptionCN = "提高你的士兵的躲闪几率和暴击几率并降低敌人的准确性", frName = "Chance. ", descriptionFr = "Améliore les chances d’esquive et de critique de vos soldats et diminue la précision des ennemis", gerName = "Glück. ", descriptionGer = "Verbessert die Ausweichchance und die kritische Trefferquote Ihrer Soldaten und verringert die Genauigkeit der Gegner", spName = "Suerte. ", descriptionSp = "Aumenta las probabilidades de evasión y de daño crítico en tus soldados, al mismo tiempo disminuye la precisión de los enemigos."},
		new Research{engName = "Eyes upgrade", rusName = "Апгрейд глаз", descriptionEng = "Imrpoves view distance of your soldiers", descriptionRus = "Улучшает дальность обзора солдат", timeToResearch = 5, cnName = "眼睛升级。", descriptionCN = "提升查看士兵的距离", frName = "Amélioration occulaire.  ", descriptionFr = "Augmente la distance de vue de vos soldats", gerName = "Wahrnehmungsoptimierung.", descriptionGer = "Verbessere die Sichtweite deiner Soldaten", spName = "Mejora de visión.", descriptionSp = " Mejora la distancia de la vista de tus soldados."},
		new Research{engName = "Psi resistance", rusName = "Сопротивление пси", descriptionEng = "Increases psi resistance of your soldiers", descriptionRus = "Увеличивает пси сопротивляемость ваших солдат", timeToResearch = 5, cnName = "灵能阻力。", descriptionCN = "增加士兵的灵能抵抗力", frName = "Résistance psi.  ", descriptionFr = "Augmente la résistance psi de vos soldats.", gerName = "Psi-Widerstand. ", descriptionGer = "Erhöht den Psi-Widerstand deiner Soldaten.", spName = "Resistencia psiónica. ", descriptionSp = "Incrementa la resistencia psiónica de tus soldados."}
	};

	/// <summary>
	/// Without System.Serializable, Unity does not serialize this struct, so the researches table
	/// always comes from the field initializer above.
	/// </summary>
	public struct Research
	{
		public string engName;
		public string rusName;
		public string cnName;
		public string frName;
		public string gerName;
		public string spName;
		public string descriptionEng;
		public string descriptionRus;
		public string descriptionCN;
		public string descriptionFr;
		public string descriptionGer;
		public string descriptionSp;
		public int timeToResearch;
	}

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Rebuilds the whole window from currentPicked, currentReseacrhed, currentResProgress and
	/// researched.
	/// </summary>
	public void RefreshResearches()
	{
		for (int i = 0; i < 8; i++) {
			highlights [i].SetActive (i == currentPicked);
			doneIcons [i].SetActive (researched [i]);
		}
		if (currentReseacrhed >= 0) {
			// The bar shows progress over adjusted time. For example, base 7 with one built
			// research station gives 5, so progress 2 shows as 0.4 and "2/5".
			researchBar.value = (float)currentResProgress / (float)GetResTime (researches [currentReseacrhed].timeToResearch);
			curREsProgress.text = currentResProgress + "/" + GetResTime (researches [currentReseacrhed].timeToResearch);
			// A language without a case here leaves the previous name on the label.
			switch (Localization.language) {
			case "English":
				curResType.text = researches [currentReseacrhed].engName;
				break;
			case "Russian":
				curResType.text = researches [currentReseacrhed].rusName;
				break;
            case "Chinese":
                curResType.text = researches[currentReseacrhed].cnName;
                break;
            case "French":
                curResType.text = researches[currentReseacrhed].frName;
                break;
            case "German":
                curResType.text = researches[currentReseacrhed].gerName;
                break;
            case "Spanish":
                curResType.text = researches[currentReseacrhed].spName;
                break;
            }

		} else {
			researchBar.value = 0f;
			curREsProgress.text = string.Empty;
			curResType.text = "none";
		}
		if (currentPicked >= 0) {
			switch (Localization.language) {
			case "English":
				// The description label is the name, a newline, then the description. The time
				// line shows the adjusted duration.
				chosenDesc.text = researches [currentPicked].engName + "\n" + researches [currentPicked].descriptionEng;
				chosenTimeTo.text = "Time to research " + GetResTime (researches [currentPicked].timeToResearch);
				break;
			case "Russian":
				chosenDesc.text = researches [currentPicked].engName + "\n" + researches [currentPicked].descriptionEng;
				chosenTimeTo.text = "Time to research " + GetResTime (researches [currentPicked].timeToResearch);
				break;
            case "Chinese":
                chosenDesc.text = researches[currentPicked].cnName + "\n" + researches[currentPicked].descriptionCN;
                chosenTimeTo.text = "Time to research " + GetResTime(researches[currentPicked].timeToResearch);
                break;
            case "French":
                chosenDesc.text = researches[currentPicked].frName + "\n" + researches[currentPicked].descriptionFr;
                chosenTimeTo.text = "Temps de recherche " + GetResTime(researches[currentPicked].timeToResearch);
                break;
            case "German":
                chosenDesc.text = researches[currentPicked].gerName + "\n" + researches[currentPicked].descriptionGer;
                chosenTimeTo.text = "Zeit für Recherchen " + GetResTime(researches[currentPicked].timeToResearch);
                break;
            case "Spanish":
                chosenDesc.text = researches[currentPicked].spName + "\n" + researches[currentPicked].descriptionSp;
                chosenTimeTo.text = "Tiempo para investigar " + GetResTime(researches[currentPicked].timeToResearch);
                break;
            }

		} else {
			chosenDesc.text = string.Empty;
			chosenTimeTo.text = string.Empty;
		}
		// Start is offered only for a picked entry that is neither running nor finished. Picking
		// the running research hides the button.
		startButton.SetActive (currentPicked >= 0 && currentPicked != currentReseacrhed && researched [currentPicked] == false);
	}
	public void PickResearch(GameObject go)
	{
		// The button's GameObject name must be a decimal index into researches; Convert.ToInt32
		// throws on other text.
		int researchIndex = System.Convert.ToInt32 (go.name);
		currentPicked = researchIndex;
		RefreshResearches ();
	}
	public void StartResearch()
	{
		// Replaces any running research and restarts progress at 0, so earlier progress is lost.
		// Clearing the pick removes the highlight and the start button.
		currentReseacrhed = currentPicked;
		currentResProgress = 0;
		currentPicked = -1;
		RefreshResearches ();
	}
	public void OpenResWindow()
	{
		resWindow.SetActive (true);
		RefreshResearches ();
	}

	/// <summary>
	/// Duration is recomputed on every call, so a research station finished mid-way shortens it.
	/// For example, base 9 at progress 7 drops to 7, and the next call completes it.
	/// </summary>
	public void UpdateResearches()
	{
		if (currentReseacrhed >= 0) {
			int researchTime = GetResTime (researches [currentReseacrhed].timeToResearch);
			currentResProgress++;
			if (currentResProgress >= researchTime) {
				researched [currentReseacrhed] = true;
				switch (Localization.language) {
				case "English":
					GameManager.instance.shipServiceMessages.Add (researches [currentReseacrhed].engName + " research completed.", Color.green, 1f);
					break;
				case "Russian":
					GameManager.instance.shipServiceMessages.Add (researches [currentReseacrhed].rusName + " исследование завершено.", Color.green, 1f);
					break;
                case "Chinese":
                    GameManager.instance.shipServiceMessages.Add(researches[currentReseacrhed].cnName + " 完成.", Color.green, 1f);
                    break;
                case "French":
                    GameManager.instance.shipServiceMessages.Add(researches[currentReseacrhed].frName + " terminée.", Color.green, 1f);
                    break;
                case "German":
                    GameManager.instance.shipServiceMessages.Add(researches[currentReseacrhed].gerName + " abgeschlossen.", Color.green, 1f);
                    break;
                case "Spanish":
                    GameManager.instance.shipServiceMessages.Add(researches[currentReseacrhed].spName + " investigación completada.", Color.green, 1f);
                    break;
                }
				// Frees the slot; currentPicked is left as it is.
				currentReseacrhed = -1;
				currentResProgress = 0;
			}
		}
	}
	public void CloseResWindow()
	{
		resWindow.SetActive (false);
	}

	/// <summary>
	/// Subtracts 2 for each fully built research station, never going below 1. For example, base 5
	/// with two stations gives 5 → 3 → 1, and a third station keeps it at 1.
	/// </summary>
	int GetResTime(int time)
	{
		for (int i = 0; i < GameManager.instance.systems.Count; i++) {
			if (GameManager.instance.systems [i].type == GameManager.ShipSystemType.ResearchStation) {
				if (GameManager.instance.systems [i].turnsToBuild == GameManager.instance.systems [i].currentBuildTurn) {
					time = Mathf.Max (1, time - 2);
				}
			}

		}
		return time;
	}

}
