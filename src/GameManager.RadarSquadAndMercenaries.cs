/*
 * Handles the GameManager's radar quest contacts, squad and reserve management, map node scanning
 * and the mercenary market, and declares the ship, inventory and mode types these parts use.
 * Button handlers read an index from the clicked GameObject's name. They then change shared state
 * (currentEnergy, currentQuests, squad, reserve, chosenSoldier with inSquad, techMercenaries) and
 * call the matching Refresh method to redraw portraits, labels or lists. Squad size is capped by
 * squadCapacity, which depends on whether the ship has a LivingRoom system, and every path that
 * adds to the reserve keeps it at 3 or fewer. Player-facing text is chosen by switching on
 * Localization.language, and a language with no case leaves that text unset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

///<summary>Главный скрипт игры - управляет текущим состоянием игры, содержит методы сохранения/загрузки данных</summary>
public partial class GameManager : MonoBehaviour {
	[HideInInspector]
	public enum GameMode {Campaign,FreeMode,Survival,Conquest}

	public enum ShipType {Bandit,Crafting,Drone,Explorer,Transport,Research}

	/// <summary>
	/// Build and activation state of one ship system; ScanNodsAround treats a system as finished
	/// when currentBuildTurn equals turnsToBuild.
	/// </summary>
	public struct ShipSystem {
		public ShipSystemType type;
		public int turnsToBuild;
		public int currentBuildTurn;
		public bool canBeActivated;
		public bool isActivated;
		public int addonsAmount;
		public bool addon1;
		public bool addon2;
		public int constructedPlace;
		public int requiredShipType; //0 - bandit, 1 - crafting, 2 - drone
	}

	public enum ShipSystemType {None, PhotonCannon, Teleport, PsiEmitterStation, EnergyShield, Generator, WeaponModStation, Bank, TrainingStation, DroneConstructionStation, Radar, ConstructionStation, AdvancedGenerator, ShockCannon, ImplantCraftSystem, CyborgConstructionStation, LivingRoom, PsychologyModule, InterstellarBridge, ResearchStation}

	///<summary>Класс, содержащий данные о предмете в инвентаре</summary>
	[System.Serializable]
	public struct InventoryItem {		
		public  InvItemType type;
		public  string Icon;
		public  string name;
		public  int dataId;			//номер в списке глобальной базы предметов
		public  int armorArchetype;	//номер цвета, если это броня
		public bool isHelmet;
		public string mods;
		public int modNumber; //сколько раз модифицирован предмет
		} 

	public enum InvItemType {secondaryEquip, armor, weapon, theoreticly}

	public struct StationData {
		public List<InventoryItem> weaponMerchantassortiment;
		} 

	//Получил квест
	public void OnContactQuest(GameObject go) {
		// The quest button's GameObject name holds its index into questsDatabase, so the name must
		// parse as an integer within the database's range.
		int  questIndex = Convert.ToInt32(go.name);

		// Each radar quest action costs 5 energy; with less, a warning is shown and the method
		// returns before any quest is touched, even for a language that has no message here.
		if (currentEnergy < 5) {
			switch (Localization.language) {
			case "English":
				shipServiceMessages.Add("Not enough energy",Color.red, 0f);
			
				break;
		
			case "Russian":
				shipServiceMessages.Add("Недостаточно энергии",Color.red, 0f);
				
				break;
		
			case "Chinese":
				shipServiceMessages.Add("没有足够的能量",Color.red, 0f);
				
				break;
		
			case "French":
				shipServiceMessages.Add("Pas assez d'énergie",Color.red, 0f);
				
				break;
		
			case "German":
				shipServiceMessages.Add("Nicht genug Energie",Color.red, 0f);
				
				break;
		
			case "Spanish":
				shipServiceMessages.Add("No suficiente energía",Color.red, 0f);
				
				break;
			}

			return;
		}

		// An available first dialogue entry marks a quest that can be taken; energy is spent only
		// if it is actually taken, and at most 8 quests can be active.
		if (questsDatabase[questIndex].npc.allDialogue[0].availableYet) {
		
			if (currentQuests.Count < 8) {
				TakeQuest(questIndex);
				currentEnergy -=5;
			} else {
				switch (Localization.language) {
				case "English":
				
					instance.statusMessage.Add("You can only take 8 quests!",Color.red, 1f);
					instance.statusMessage.transform.parent.GetComponent<AudioSource>().Play();
			
					break;
			
				case "Russian":
				
					instance.statusMessage.Add("Можно взять только 8 заданий!",Color.red, 1f);
					instance.statusMessage.transform.parent.GetComponent<AudioSource>().Play();
			
					break;
			
				case "Chinese":
				
					instance.statusMessage.Add("你只能接受8个任务!",Color.red, 1f);
					instance.statusMessage.transform.parent.GetComponent<AudioSource>().Play();
			
					break;
			
				case "French":
				
					instance.statusMessage.Add("vous ne pouvez prendre que 8 quêtes!",Color.red, 1f);
					instance.statusMessage.transform.parent.GetComponent<AudioSource>().Play();
			
					break;
			
				case "German":
				
					instance.statusMessage.Add("Sie können nur 8 Quests annehmen!",Color.red, 1f);
					instance.statusMessage.transform.parent.GetComponent<AudioSource>().Play();
			
					break;
			
				case "Spanish":
				
					instance.statusMessage.Add("¡Solo puedes tomar 8 misiones!",Color.red, 1f);
					instance.statusMessage.transform.parent.GetComponent<AudioSource>().Play();
			
					break;
				}

			}
			// The radar list is redrawn whether the quest was taken or refused by the cap.
			RefreshRadarQuests();
		}

		// An available fifth dialogue entry marks a quest ready to hand in; this check runs
		// independently of the one above and also costs 5 energy.
		if (questsDatabase[questIndex].npc.allDialogue[4].availableYet) {
			ReturnQuest(questIndex);
			RefreshRadarQuests();
			currentEnergy -= 5;
		}
	
		// The label is refreshed on every call that got past the energy check, in the form
		// current/max.
		energyLabel.text = currentEnergy + "/" + GetMaxEnergy(); 
	}

	///<summary>Эмуляция кнопки "Вверх" для выбора квеста в списке (Нужно для сенсорных экранов - смартфонов и планшетов)</summary> 
	public void UpListQuests() {
		// Shifts the whole quest list up by one 133-unit step; DownListQuests applies the same
		// step downward.
		radarQuestsParent.transform.localPosition += new Vector3(0,133,0);
	}

	///<summary>Эмуляция кнопки "Вниз" для выбора квеста в списке (Нужно для сенсорных экранов - смартфонов и планшетов)</summary> 
	public void DownListQuests() {
		radarQuestsParent.transform.localPosition += new Vector3(0,-133,0);
	}

	///<summary>Закрытие панели квестов на радаре (радар обнаруживает, какие квесты можно выполнить)</summary> 
	public void OnCloseRadarQuests () {
		ActivatePanel(2);
	}

	/// <summary>
	/// Redraws six squad slots and three reserve slots from the squad and reserve lists; slots
	/// without a character are hidden. The plus marker shows when a character's level is greater
	/// than the number of its current skills, e.g. level 3 with 2 skills. chosenSoldier is one
	/// index shared by both lists, so inSquad decides which list's highlight lights up.
	/// </summary>
	private void RefreshSquadManagent() {
		for (int  i = 0; i < 6; i++) {
		
			if (i < squad.Count) {
				squadPortraitsMan[i].ActivateSkin(squad[i]);
				squadPortraitsMan[i].gameObject.SetActive(true);
			
				plusAbSquad[i].SetActive((squad[i].level > squad[i].currentSkills.Count)); 
			}

			else {
				squadPortraitsMan[i].gameObject.SetActive(false);
				plusAbSquad[i].SetActive(false); 
			}
			
			squadManagerHighlights[i].enabled = ((chosenSoldier == i) && inSquad);
		}

		for (int j = 0; j < 3; j++) {
			if (j < reserve.Count) {
				reservePortraitsMan[j].ActivateSkin(reserve[j]);
				reservePortraitsMan[j].gameObject.SetActive(true);
				plusAbReserve[j].SetActive((reserve[j].level > reserve[j].currentSkills.Count)); 
			} else {
				reservePortraitsMan[j].gameObject.SetActive(false);
				plusAbReserve[j].SetActive(false); 
			}
			
			reserveManagerHighlights[j].enabled = ((chosenSoldier == j) && (inSquad == false));
		}

		// The sixth squad slot stays locked unless the ship has a LivingRoom, matching
		// squadCapacity's 5 or 6.
		locksixthSquadMemeber.SetActive(!ContainsShipSystem(ShipSystemType.LivingRoom));
	}

	///<summary>Выбрать члена отряда</summary> 
	public void OnPickSquadMember (GameObject go) {
		// The index comes from the portrait's name; clicks on slots beyond the squad's length are
		// ignored.
		int memberIndex = Convert.ToInt32(go.name);
		
		if (memberIndex < squad.Count) {
		
			inSquad = true;
			chosenSoldier = memberIndex;
			RefreshSquadManagent();
			RefreshCharacterWindow();
		
			// Picking a member cancels any drag in progress and clears its source and id.
			if (isDragging) {
				isDragging = false;
				draggedTransform.localPosition = new Vector3(1000,1000,1000);
				draggedFrom = -1;
				draggedId = -1;
			}
		}
	}

	///<summary>Выбор члена резерва</summary> 
	public void OnPickReservedMember (GameObject go) {
		// Mirrors OnPickSquadMember for the reserve; inSquad set to false tells the other methods
		// that chosenSoldier indexes the reserve.
		int memberIndex = Convert.ToInt32(go.name);

		if (memberIndex < reserve.Count) {
		
			inSquad = false;
			chosenSoldier = memberIndex;
			RefreshSquadManagent();
			RefreshCharacterWindow();
		
			if (isDragging) {
				isDragging = false;
				draggedTransform.localPosition = new Vector3(1000,1000,1000);
				draggedFrom = -1;
				draggedId = -1;
			}
		}
	}

	///<summary>Переместить выбранного члена отряда в резерв</summary> 
	public void ToReserve () {
		// Debounce: after a move, further calls are ignored until 0.25 seconds of Time.time have
		// passed, so one double click cannot move two characters.
		if (Time.time < lastPut)
			return;
		
		lastPut = Time.time + 0.25f;

		// A plain move needs a squad member selected, a free reserve slot and at least two squad
		// members, so the squad cannot be emptied this way.
		if ((squad.Count > 1) && (reserve.Count < 3) && inSquad) {
			reserve.Add(squad[chosenSoldier]);
			squad.RemoveAt(chosenSoldier);
			// The selection resets to 0 because the old index may now point past the end or at
			// another character.
			chosenSoldier = 0;
			RefreshSquadManagent();
			RefreshCharacterWindow();
		}
		
		else if ((reserve.Count == 3) && inSquad) {
			Character movedMember = reserve[0];
			reserve.RemoveAt(0);
			reserve.Add(squad[chosenSoldier]);
			squad.RemoveAt(chosenSoldier);
			chosenSoldier = 0;
			squad.Add(movedMember);
			RefreshSquadManagent();
			RefreshCharacterWindow();
		}
	}

	///<summary>Переместить выбранного члена резерва в отряд</summary>
	public void ToSquad () {
		if (Time.time < lastPut)
			return;
		
		lastPut = Time.time + 0.25f;

		// A plain move needs a reserve member selected and room in the squad.
		if ((squad.Count < squadCapacity()) && (inSquad == false)) {
			squad.Add(reserve[chosenSoldier]);
			reserve.RemoveAt(chosenSoldier);
			chosenSoldier = 0;
		
			// With the reserve empty, index 0 can only mean the squad, so the selection switches
			// there.
			if (reserve.Count == 0) {
				inSquad = true;
			}

			RefreshSquadManagent();
			RefreshCharacterWindow();
		}
		
		else if ((squad.Count == squadCapacity()) && (inSquad == false)) {
			Character movedMember = squad[0];
			squad.RemoveAt(0);
			squad.Add(reserve[chosenSoldier]);
			reserve.RemoveAt(chosenSoldier);
			reserve.Add(movedMember);
			chosenSoldier = 0;
		
			if (reserve.Count == 0) {
				inSquad = true;
			}

			RefreshSquadManagent();
			RefreshCharacterWindow();
		}
	}

	///<summary>Вернуть размер отряда (возвращает 5, если на корабле нет жилого модуля, иначе - 6)</summary> 
	public int squadCapacity() {
	
		if (ContainsShipSystem(ShipSystemType.LivingRoom))
			return 6;
		else
			return 5;
	}
	//Находит на карте места, которые могут быть обнаружены кораблем
	private void ScanNodsAround() {
		// Without a finished radar, nodes closer than 24 units are candidates and each is revealed
		// with a 17 percent chance per scan.
		float detectionRange = 24;
		float detectionChance = 17;

		for (int i = 0; i < systems.Count; i++) {

			// A Radar whose build is complete raises both values to 40; a radar still under
			// construction gives no bonus, and several radars give no more than one.
			if (systems[i].type == ShipSystemType.Radar) {
				if (systems[i].turnsToBuild == systems[i].currentBuildTurn) {
					detectionRange = 40; 
					detectionChance = 40;
				}
			}
		}

		//Проверяем все неисследованные места на карте в пределах detectionRange от корабля; при удачной проверке вероятности показываем превью события
		for (int j = 0; j < nodsButtons.Count; j++) {

			// Only unvisited Normal nodes within range of the node at currentPosition are
			// candidates, with distance measured between button transforms; currentNods and
			// nodsButtons are read with the same index. Example: a node 30 units away qualifies
			// with a finished radar (30 < 40) but not without one (30 is not below 24).
			if ((currentNods[j].type == NodType.Normal) && (currentNods[j].WasHere == false) && (Vector3.Distance(nodsButtons[j].transform.position, nodsButtons[currentPosition].transform.position) < detectionRange)) {
				bool isNodTargetedByQuest = false;

				// Nodes that an active quest targets are never given a preview by the scan.
				for (int k = 0; k < currentQuests.Count; k++) {

					if (currentQuests[k].nodNumber == j)
						isNodTargetedByQuest = true;
				}

				// The roll is a percentage: with chance 40, rolls from 0 up to but not including
				// 40 succeed. Every scan rolls again for each candidate, and this method never
				// hides an icon it turned on earlier.
				if ((UnityEngine.Random.Range(0f, 100f) < detectionChance) && (isNodTargetedByQuest == false)) {
					// The preview icon array is indexed by the PreviewType value, so its order
					// must follow that enum.
					nodsButtons[j].previewIcon[(int)currentNods[j].eventHere.previewType].SetActive(true);
					// The tooltip depends on language and preview type; the icon is still shown
					// for a language with no case.
					switch (Localization.language) {
					
					case "English":
						switch (currentNods[j].eventHere.previewType) {
						
							case BaseEvent.PreviewType.Empty:
								nodsButtons[j].tooltipText ="Nothing detected";
							break;
						
							case BaseEvent.PreviewType.Enemies:
								nodsButtons[j].tooltipText ="Hostiles detected";
							break;
						
							case BaseEvent.PreviewType.Ship:
								nodsButtons[j].tooltipText ="Spaceship detected";
							break;
						
							case BaseEvent.PreviewType.Loot:
								nodsButtons[j].tooltipText ="Useful loot detected";
							break;
						
							case BaseEvent.PreviewType.Planet:
								nodsButtons[j].tooltipText ="Planet detected";
							break;
						}
						break;
					
					case "Spanish":
						switch (currentNods[j].eventHere.previewType) {
						
							case BaseEvent.PreviewType.Empty:
								nodsButtons[j].tooltipText ="vacío";
							break;
						
							case BaseEvent.PreviewType.Enemies:
								nodsButtons[j].tooltipText ="hostiles";
							break;
						
							case BaseEvent.PreviewType.Ship:
								nodsButtons[j].tooltipText ="astronave";
							break;
						
							case BaseEvent.PreviewType.Loot:
								nodsButtons[j].tooltipText ="botín útil";
							break;
						
							case BaseEvent.PreviewType.Planet:
								nodsButtons[j].tooltipText ="planeta";
							break;
						}
						break;
					
					case "Russian":
						switch (currentNods[j].eventHere.previewType) {						
							case BaseEvent.PreviewType.Empty:
								nodsButtons[j].tooltipText = "Пусто";
							break;							
							case BaseEvent.PreviewType.Enemies:
								nodsButtons[j].tooltipText = "Обнаружены враги";
							break;							
							case BaseEvent.PreviewType.Ship:
								nodsButtons[j].tooltipText = "Обнаружен корабль";
							break;							
							case BaseEvent.PreviewType.Loot:
								nodsButtons[j].tooltipText = "Обнаружена полезная добыча";
							break;							
							case BaseEvent.PreviewType.Planet:
								nodsButtons[j].tooltipText = "Обнаружена планета";
							break;
						}
						break;
					
					case "Chinese":
						switch (currentNods[j].eventHere.previewType) {						
							case BaseEvent.PreviewType.Empty:
								nodsButtons[j].tooltipText = "没有检测到";
							break;							
							case BaseEvent.PreviewType.Enemies:
								nodsButtons[j].tooltipText = "检测到敌方";
							break;							
							case BaseEvent.PreviewType.Ship:
								nodsButtons[j].tooltipText = "测到宇宙飞船检";
							break;							
							case BaseEvent.PreviewType.Loot:
								nodsButtons[j].tooltipText = "检测到实用的战利品";
							break;							
							case BaseEvent.PreviewType.Planet:
								nodsButtons[j].tooltipText = "检测到行星";
							break;
						}
						break;
					
					case "French":
						switch (currentNods[j].eventHere.previewType) {						
							case BaseEvent.PreviewType.Empty:
								nodsButtons[j].tooltipText = "vide";
							break;							
							case BaseEvent.PreviewType.Enemies:
								nodsButtons[j].tooltipText = "hostiles";
							break;							
							case BaseEvent.PreviewType.Ship:
								nodsButtons[j].tooltipText = "vaisseau spatial";
							break;							
							case BaseEvent.PreviewType.Loot:
								nodsButtons[j].tooltipText = "butin utile";
							break;							
							case BaseEvent.PreviewType.Planet:
								nodsButtons[j].tooltipText = "planète";
							break;
						}
						break;
					
					case "German":
						switch (currentNods[j].eventHere.previewType) {						
							case BaseEvent.PreviewType.Empty:
								nodsButtons[j].tooltipText = "leeren";
							break;							
							case BaseEvent.PreviewType.Enemies:
								nodsButtons[j].tooltipText = "feindselig";
							break;							
							case BaseEvent.PreviewType.Ship:
								nodsButtons[j].tooltipText = "Raumschiff";
							break;							
							case BaseEvent.PreviewType.Loot:
								nodsButtons[j].tooltipText = "nützliche Beute";
							break;							
							case BaseEvent.PreviewType.Planet:
								nodsButtons[j].tooltipText = "Planet ";
							break;
						}
						break;
					}
				}
			}
		}
	}

	///<summary>Открывает окно найма наёмников</summary> 
	public void OpenMercenariesList() {
		// Offers are generated only when the list is empty, so the same candidates remain across
		// openings until RefreshTM runs again.
		mercWindow.SetActive(true);
		ActivatePanel(0); //закрываем диалоговое окно, что бы не мешалось
		if (techMercenaries.Count == 0) {
			RefreshTM();
		}
	}

	///<summary>Обновляем список наёмников</summary> 
	public void RefreshTM () {
		// Rebuilds the offers from scratch: old data and old button objects are discarded before
		// four new random characters are made.
		techMercenaries.Clear();

		for (int i = 0; i < techMercButtons.Count; i++) {
			Destroy(techMercButtons[i]);
		}

		techMercButtons.Clear();

		for (int j = 0; j < 4; j++) {
			Character mercenary = Character.GenerateRandomCharacter();
			// Integer Random.Range excludes its maximum, so levels are 1 to 3.
			mercenary.level = UnityEngine.Random.Range(1,4);
			techMercenaries.Add(mercenary);
			GameObject offerButton = NGUITools.AddChild(mercenariesParent,mercenaryPrefab);
			// Rows step down 133 units each: y is 133, 0, -133 and -266 for j from 0 to 3.
			offerButton.transform.localPosition = new Vector3(0,133 - 133*j,0);
			techMercButtons.Add(offerButton);
			offerButton.transform.Find("name").GetComponent<UILabel>().text = mercenary.name;

			// The description line is the level followed by the class name in the current
			// language.
			switch (Localization.language) {
			
			case "English":
				switch (mercenary.playerClass) {					
					case PlayerClass.Assault:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Level " + mercenary.level + " Assault";
					break;			
					case PlayerClass.Soldier:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Level " + mercenary.level + " Shooter";
					break;			
					case PlayerClass.Support:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Level " + mercenary.level + " Support";
					break;			
					case PlayerClass.Psionic:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Level " + mercenary.level + " Psionic";
					break;			
					case PlayerClass.Engineer:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Level " + mercenary.level + " Engineer";
					break;			
					case PlayerClass.Tinkerer:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Level " + mercenary.level + " Tinkerer";
					break;
				}
				break;
			
			case "Spanish":
				switch (mercenary.playerClass) {					
					case PlayerClass.Assault:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Nivel " + mercenary.level + " Asalto";
					break;			
					case PlayerClass.Soldier:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Nivel " + mercenary.level + " Tirador";
					break;			
					case PlayerClass.Support:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Nivel " + mercenary.level + " Soporte";
					break;			
					case PlayerClass.Psionic:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Nivel " + mercenary.level + " Psiónico";
					break;			
					case PlayerClass.Engineer:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Nivel " + mercenary.level + " Ingeniero";
					break;			
					case PlayerClass.Tinkerer:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Nivel " + mercenary.level + " Metalúrgico";
					break;
				}
				break;

			case "Chinese":
				switch (mercenary.playerClass) {					
					case PlayerClass.Assault:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "水平 " + mercenary.level + " 突击";
					break;			
					case PlayerClass.Soldier:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "水平 " + mercenary.level + " 射手";
					break;			
					case PlayerClass.Support:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "水平 " + mercenary.level + " 支持";
					break;			
					case PlayerClass.Psionic:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "水平 " + mercenary.level + " 心灵";
					break;			
					case PlayerClass.Engineer:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "水平 " + mercenary.level + " 工程师";
					break;			
					case PlayerClass.Tinkerer:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "水平 " + mercenary.level + " 修补匠";
					break;
				}
				break;

			case "Russian":
				switch (mercenary.playerClass) {					
					case PlayerClass.Assault:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Уровень " + mercenary.level + " Штурмовик";
					break;		
					case PlayerClass.Soldier:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Уровень " + mercenary.level + " Стрелок";
					break;		
					case PlayerClass.Support:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Уровень " + mercenary.level + " Поддержка";
					break;		
					case PlayerClass.Psionic:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Уровень " + mercenary.level + " Псионик";
					break;		
					case PlayerClass.Engineer:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Уровень " + mercenary.level + " Инженер";
					break;		
					case PlayerClass.Tinkerer:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Уровень " + mercenary.level + " Подрывник";
					break;
				}
				break;
			case "French":
				switch (mercenary.playerClass) {					
					case PlayerClass.Assault:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Niveau " + mercenary.level + " Assaut";
					break;			
					case PlayerClass.Soldier:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Niveau " + mercenary.level + " Tireur";
					break;			
					case PlayerClass.Support:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Niveau " + mercenary.level + " Support";
					break;			
					case PlayerClass.Psionic:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Niveau " + mercenary.level + " Psionique";
					break;			
					case PlayerClass.Engineer:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Niveau " + mercenary.level + " Ingénieur";
					break;			
					case PlayerClass.Tinkerer:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Niveau " + mercenary.level + " Bricoleur";
					break;
				}
				break;
			
			case "German":
				switch (mercenary.playerClass) {					
					case PlayerClass.Assault:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Level " + mercenary.level + " Ingenieur";
					break;			
					case PlayerClass.Soldier:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Level " + mercenary.level + " Schütze";
					break;			
					case PlayerClass.Support:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Level " + mercenary.level + " Unterstützer";
					break;			
					case PlayerClass.Psionic:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Level " + mercenary.level + " Psioniker";
					break;			
					case PlayerClass.Engineer:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Level " + mercenary.level + " Ingenieur";
					break;			
					case PlayerClass.Tinkerer:
						offerButton.transform.Find("description").GetComponent<UILabel>().text = "Level " + mercenary.level + " Bastler";
					break;
				}
				break;
			}

			offerButton.SetActive(true);
			// The button's name stores its index so HireMercTech can find the matching entry in
			// techMercenaries.
			offerButton.name = j.ToString();
			// The price is 10 plus 20 per level: level 1 costs 30 and level 3 costs 70.
			// HireMercTech computes it the same way, so the shown and charged prices match only
			// while both formulas agree.
			int price = 10 + mercenary.level*20;
			offerButton.transform.Find("reward").GetComponent<UILabel>().text = price.ToString();
		}
	}
	//Наём наёмника
	public void HireMercTech (GameObject go) {
		// Hiring needs enough money and a free place; the squad is filled first, and the reserve
		// takes the hire only if the squad is at capacity and the reserve holds fewer than 3.
		int mercIndex = Convert.ToInt32(go.name);
		int price = 10 + techMercenaries[mercIndex].level*20;
		
		if (currentMoney >= price) {
			if ((squad.Count < squadCapacity()) || (reserve.Count < 3)) {
				currentMoney -= price;
				creditsLabel.text = currentMoney.ToString();
				
				if (squad.Count < squadCapacity()) {
					squad.Add(techMercenaries[mercIndex]);
				} else if (reserve.Count < 3) {
					reserve.Add(techMercenaries[mercIndex]);
				}
			}
		}

		techMercButtons[mercIndex].SetActive(false);
	}

	public void CloseMercsWindow () {
		mercWindow.SetActive(false);
	}
}
