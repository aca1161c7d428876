/*
 * Fills the battle HUD for the character held in BattleManager.instance.chosenCharacter: the
 * health and resource bars, the class icon and resource tooltip, the weapon and ammo display, a
 * row of enemy-in-sight buttons and a row of action buttons, plus a separate enemy info panel.
 * ActivateChosenPanel is the entry point; it shows the panel, fills the bars and weapon display,
 * and then calls RefreshEnemiesSightButtons, RefreshActionsPanel and RefreshEffects. Each refresh
 * method can also be called alone to redraw one part. Both refresh methods destroy every button in
 * their list field, clear it, rebuild the buttons from the character's current lists and lay them
 * out in a row. chosenCharacter must be set before any of these run.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class InterfaceManager : MonoBehaviour
{
	public void ActivateChosenPanel()
	{
		chosenPanelGo.SetActive(true);
		chosenActionGo.SetActive(false);
		RefreshEnemiesSightButtons();
		// The bars take a value from 0 to 1, so each ratio is computed in float; 30 of 120 health
		// gives 0.25, where integer division would give 0. A maximum of zero makes the float
		// division non-finite.
		healthBar.value = (float)BattleManager.instance.chosenCharacter.currentHealth / (float)BattleManager.instance.chosenCharacter.maxHealth;
		healthLabel.text = BattleManager.instance.chosenCharacter.currentHealth + "/" + BattleManager.instance.chosenCharacter.maxHealth;
		resourceBar.value = (float)BattleManager.instance.chosenCharacter.currentResource / (float)BattleManager.instance.chosenCharacter.maxResource;
		resourceLabel.text = BattleManager.instance.chosenCharacter.currentResource + "/" + BattleManager.instance.chosenCharacter.maxResource;
		// For a Custom class, find the mod whose name equals modNameForClass, then the class in it
		// whose name equals classNameForClass. The loops do not break, so the last match wins. If
		// nothing matches, both indices stay 0 and the Custom branch below reads the first class
		// of the first mod.
		int indexInMod = 0;
		int indexInClass = 0;
		if (BattleManager.instance.chosenCharacter.charact.playerClass == PlayerClass.Custom)
		{
			for (int i = 0; i < ModImplementationManager.instance.mods.Count; i++)
			{
				if (!(ModImplementationManager.instance.mods[i].name == BattleManager.instance.chosenCharacter.charact.modNameForClass))
				{
					continue;
				}
				for (int j = 0; j < ModImplementationManager.instance.mods[i].playerClasses.Count; j++)
				{
					if (ModImplementationManager.instance.mods[i].playerClasses[j].name == BattleManager.instance.chosenCharacter.charact.classNameForClass)
					{
						indexInMod = i;
						indexInClass = j;
					}
				}
			}
		}
		// Each built-in class sets the fill colour, the English and Russian resource tooltip and
		// the class sprite. Only the Custom branch assigns chosenSoldierClass.color, so the other
		// branches keep whatever colour was last set.
		switch (BattleManager.instance.chosenCharacter.charact.playerClass)
		{
		case PlayerClass.Assault:
			resourceFill.color = new Color(1f, 0.4f, 0f, 1f);
			resourceTypeTooltip.text = "Rage.\nAssault increases rage when he attacks enemies or receives damage";
			resourceTypeTooltip.russianText = "Ярость.\nШтурмовик увеличивает ярость когда атакует врагов или получает урон";
			chosenSoldierClass.spriteName = "BerserkerClass";
			break;
		case PlayerClass.Soldier:
			resourceFill.color = Color.yellow;
			resourceTypeTooltip.text = "Focus.\nRestores 20 focus every turn";
			resourceTypeTooltip.russianText = "Фокус.\nВосстанавливает 20 фокуса каждый ход";
			chosenSoldierClass.spriteName = "ShooterClass";
			break;
		case PlayerClass.Tinkerer:
			resourceFill.color = Color.yellow;
			resourceTypeTooltip.text = "Focus.\nRestores 20 focus every turn";
			resourceTypeTooltip.russianText = "Фокус.\nВосстанавливает 20 фокуса каждый ход";
			chosenSoldierClass.spriteName = "TinkererClass";
			break;
		case PlayerClass.Support:
			resourceFill.color = Color.blue;
			resourceTypeTooltip.text = "Energy.\n Restores 2 energy per turn.";
			resourceTypeTooltip.russianText = "Энергия.\n Восстанавливает 2 энергии за ход";
			chosenSoldierClass.spriteName = "SupportClass";
			break;
		case PlayerClass.Engineer:
			resourceFill.color = Color.blue;
			resourceTypeTooltip.text = "Energy.\n Restores 2 energy per turn.";
			resourceTypeTooltip.russianText = "Энергия.\n Восстанавливает 2 энергии за ход";
			chosenSoldierClass.spriteName = "EngineerClass";
			break;
		case PlayerClass.Psionic:
			resourceFill.color = Color.red;
			resourceTypeTooltip.text = "Energy.\nPsionic requires energy to use his abilities. Doesn't restore.";
			resourceTypeTooltip.russianText = "Энергия.\nПсионику требуется энергия для использования своих умений. Не восстанавливается";
			chosenSoldierClass.spriteName = "PsionicClass";
			break;
		case PlayerClass.Custom:
			// resourceType 0 is shown as energy, 1 as focus and 2 as rage. Any other value leaves
			// the fill colour and tooltip as they were.
			switch (ModImplementationManager.instance.mods[indexInMod].playerClasses[indexInClass].resourceType)
			{
			case 0:
				resourceFill.color = Color.blue;
				resourceTypeTooltip.text = "Energy.\nRestores 2 energy per turn.";
				resourceTypeTooltip.russianText = "Энергия.\n Восстанавливает 2 энергии за ход";
				break;
			case 1:
				resourceFill.color = Color.yellow;
				resourceTypeTooltip.text = "Focus.\nRestores 25 focus every turn";
				resourceTypeTooltip.russianText = "Фокус.\nВосстанавливает 20 фокуса каждый ход";
				break;
			case 2:
				resourceFill.color = new Color(1f, 0.4f, 0f, 1f);
				resourceTypeTooltip.text = "Rage.\nIncreases when soldier attacks enemies or receives damage";
				resourceTypeTooltip.russianText = "Ярость.\nУвеличивает ярость когда атакует врагов или получает урон";
				break;
			}
			// icon and iconColor are indices into the shared SteamWorkshopManager tables, so they
			// must be within those arrays' bounds.
			chosenSoldierClass.spriteName = SteamWorkshopManager.classPossibleIcons[ModImplementationManager.instance.mods[indexInMod].playerClasses[indexInClass].icon];
			chosenSoldierClass.color = SteamWorkshopManager.classPossibleColors[ModImplementationManager.instance.mods[indexInMod].playerClasses[indexInClass].iconColor];
			break;
		}
		// A negative weapon id marks an empty slot. The else branch then shows the cross icon, the
		// "Empty" label and blank tooltips, and sets the ammo bar to 0.
		if (BattleManager.instance.chosenCharacter.currentWeapon.id >= 0)
		{
			// Ammo comes from the first slot of currentAmmos over maxAmmo; 3 of 6 gives 0.5.
			ammoBar.value = (float)BattleManager.instance.chosenCharacter.currentAmmos[0] / (float)BattleManager.instance.chosenCharacter.currentWeapon.maxAmmo;
			ammoBar.gameObject.GetComponent<Tooltip>().text = "Current Ammo:" + BattleManager.instance.chosenCharacter.currentAmmos[0] + "/" + BattleManager.instance.chosenCharacter.currentWeapon.maxAmmo;
			ammoBar.gameObject.GetComponent<Tooltip>().russianText = "Патроны:" + BattleManager.instance.chosenCharacter.currentAmmos[0] + "/" + BattleManager.instance.chosenCharacter.currentWeapon.maxAmmo;
			ammoBar.gameObject.GetComponent<Tooltip>().chineseText = "弹药:" + BattleManager.instance.chosenCharacter.currentAmmos[0] + "/" + BattleManager.instance.chosenCharacter.currentWeapon.maxAmmo;
			ammoBar.gameObject.GetComponent<Tooltip>().frText = "Munitions:" + BattleManager.instance.chosenCharacter.currentAmmos[0] + "/" + BattleManager.instance.chosenCharacter.currentWeapon.maxAmmo;
			ammoBar.gameObject.GetComponent<Tooltip>().geText = "Munition:" + BattleManager.instance.chosenCharacter.currentAmmos[0] + "/" + BattleManager.instance.chosenCharacter.currentWeapon.maxAmmo;
			weaponIcon.spriteName = BattleManager.instance.chosenCharacter.currentWeapon.icon;
			weaponName.text = BattleManager.instance.chosenCharacter.currentWeapon.name;
			// Ids inside Character.weaponsData get a tooltip built by GameManager from the id and
			// the weapon's mods. The same string goes into every language field. Ids past the
			// table get blank tooltips.
			if (BattleManager.instance.chosenCharacter.currentWeapon.id < Character.weaponsData.Length)
			{
				weaponIcon.gameObject.GetComponent<Tooltip>().text = GameManager.instance.GetTooltip(GameManager.InvItemType.weapon, BattleManager.instance.chosenCharacter.currentWeapon.id, false, BattleManager.instance.chosenCharacter.currentWeapon.mods);
				weaponIcon.gameObject.GetComponent<Tooltip>().russianText = GameManager.instance.GetTooltip(GameManager.InvItemType.weapon, BattleManager.instance.chosenCharacter.currentWeapon.id, false, BattleManager.instance.chosenCharacter.currentWeapon.mods);
				weaponIcon.gameObject.GetComponent<Tooltip>().chineseText = GameManager.instance.GetTooltip(GameManager.InvItemType.weapon, BattleManager.instance.chosenCharacter.currentWeapon.id, false, BattleManager.instance.chosenCharacter.currentWeapon.mods);
				weaponIcon.gameObject.GetComponent<Tooltip>().frText = GameManager.instance.GetTooltip(GameManager.InvItemType.weapon, BattleManager.instance.chosenCharacter.currentWeapon.id, false, BattleManager.instance.chosenCharacter.currentWeapon.mods);
				weaponIcon.gameObject.GetComponent<Tooltip>().geText = GameManager.instance.GetTooltip(GameManager.InvItemType.weapon, BattleManager.instance.chosenCharacter.currentWeapon.id, false, BattleManager.instance.chosenCharacter.currentWeapon.mods);
			}
			else
			{
				weaponIcon.gameObject.GetComponent<Tooltip>().text = string.Empty;
				weaponIcon.gameObject.GetComponent<Tooltip>().russianText = string.Empty;
				weaponIcon.gameObject.GetComponent<Tooltip>().chineseText = string.Empty;
				weaponIcon.gameObject.GetComponent<Tooltip>().frText = string.Empty;
				weaponIcon.gameObject.GetComponent<Tooltip>().geText = string.Empty;
			}
			// The widths grow with magazine size; maxAmmo 6 gives 40 + 720 = 760 for child 0 and
			// 822 for child 1. Children are found by index, so the order of children in the ammo
			// bar must stay as it is.
			ammoBar.transform.GetChild(0).GetComponent<UISprite>().width = 40 + 120 * BattleManager.instance.chosenCharacter.currentWeapon.maxAmmo;
			ammoBar.transform.GetChild(1).GetComponent<UISprite>().width = 137 * BattleManager.instance.chosenCharacter.currentWeapon.maxAmmo;
			// The no-ammo marker appears only when the first ammo slot is 0 and the weapon is not
			// melee.
			noAmmoIndicator.SetActive(BattleManager.instance.chosenCharacter.currentAmmos[0] == 0 && BattleManager.instance.chosenCharacter.currentWeapon.animationType != WeaponAnimation.Melee);
		}
		else
		{
			ammoBar.value = 0f;
			weaponIcon.spriteName = "CrossIcon";
			weaponName.text = "Empty";
			weaponIcon.gameObject.GetComponent<Tooltip>().text = string.Empty;
			weaponIcon.gameObject.GetComponent<Tooltip>().russianText = string.Empty;
			weaponIcon.gameObject.GetComponent<Tooltip>().chineseText = string.Empty;
			weaponIcon.gameObject.GetComponent<Tooltip>().frText = string.Empty;
			weaponIcon.gameObject.GetComponent<Tooltip>().geText = string.Empty;
		}
		RefreshActionsPanel();
		RefreshEffects();
	}

	/// <summary>
	/// Passes the request to the character; nothing here redraws the panel afterwards.
	/// </summary>
	public void OnSwitchWeaponButton()
	{
		BattleManager.instance.chosenCharacter.SwitchWeapon();
	}

	public void HidePortrait()
	{
		portrait.gameObject.SetActive(false);
	}

	public void ShowPortrait()
	{
		portrait.gameObject.SetActive(true);
	}

	public void RefreshEnemiesSightButtons()
	{
		// Without player control the whole enemy row is hidden and the old buttons are left in
		// place until the next refresh with control.
		if (!BattleManager.instance.haveControl)
		{
			enemiesInSightGo.SetActive(false);
			return;
		}
		int count = BattleManager.instance.chosenCharacter.enemiesInSight.Count;
		enemiesInSightGo.SetActive(count > 0);
		for (int i = 0; i < createdEnemiesInSight.Count; i++)
		{
			Object.Destroy(createdEnemiesInSight[i]);
		}
		createdEnemiesInSight.Clear();
		List<float> hitChances = new List<float>();
		List<bool> neutralFlags = new List<bool>();
		for (int j = 0; j < count; j++)
		{
			// Buttons are spaced 48 apart and centred on the parent: with 3 enemies the x
			// positions are -48, 0 and 48.
			GameObject enemyButton = NGUITools.AddChild(enemiesInSightGo, enISPrefab);
			// The name holds the index j into enemiesInSight. The sort below does not change it,
			// so after reordering each button's name still points at its own enemy.
			enemyButton.name = j.ToString();
			enemyButton.transform.localPosition = new Vector3((-count + 1) * 24f + j * 48f, 12f, 0f);
			enemyButton.SetActive(true);
			if (BattleManager.instance.chosenCharacter.enemiesInSight[j].isNeutral)
			{
				enemyButton.GetComponentInChildren<UISprite>().color = Color.yellow;
				enemyButton.GetComponentInChildren<UILabel>().color = Color.yellow;
			}
			else
			{
				enemyButton.GetComponentInChildren<UISprite>().color = Color.red;
				enemyButton.GetComponentInChildren<UILabel>().color = Color.red;
			}
			createdEnemiesInSight.Add(enemyButton);
			// hitChances and neutralFlags are built in step with the buttons so the sort can swap
			// all three lists together and keep them aligned.
			hitChances.Add(BattleManager.instance.chosenCharacter.GetAccuracy(BattleManager.instance.chosenCharacter.enemiesInSight[j].currentCell));
			neutralFlags.Add(BattleManager.instance.chosenCharacter.enemiesInSight[j].isNeutral);
		}
		// With zero or one button there is nothing to order, and the positions set above are
		// already final.
		if (createdEnemiesInSight.Count <= 1)
		{
			return;
		}
		// Repeated adjacent passes swap a pair when the right entry has the higher hit chance and
		// is not neutral. Chances [40, 70] with a hostile second enemy become [70, 40]; if the
		// second enemy is neutral the pair stays as it is. A neutral button never moves left by
		// this rule, but a hostile one can pass it.
		for (int k = 0; k < createdEnemiesInSight.Count; k++)
		{
			for (int l = 0; l < createdEnemiesInSight.Count - 1; l++)
			{
				if (hitChances[l] < hitChances[l + 1] && !neutralFlags[l + 1])
				{
					float tempChance = hitChances[l];
					hitChances[l] = hitChances[l + 1];
					hitChances[l + 1] = tempChance;
					GameObject tempButton = createdEnemiesInSight[l];
					createdEnemiesInSight[l] = createdEnemiesInSight[l + 1];
					createdEnemiesInSight[l + 1] = tempButton;
					bool tempNeutral = neutralFlags[l];
					neutralFlags[l] = neutralFlags[l + 1];
					neutralFlags[l + 1] = tempNeutral;
				}
			}
		}
		// The same centring formula is applied again after sorting; count still equals the number
		// of buttons because none were added or removed.
		for (int m = 0; m < createdEnemiesInSight.Count; m++)
		{
			createdEnemiesInSight[m].transform.localPosition = new Vector3((-count + 1) * 24f + m * 48f, 12f, 0f);
		}
	}

	/// <summary>
	/// Built-in actions come first, then custom mod abilities. Their numbering and names run on
	/// from one list into the other, and all buttons share one row.
	/// </summary>
	public void RefreshActionsPanel()
	{
		for (int i = 0; i < createdActions.Count; i++)
		{
			Object.Destroy(createdActions[i]);
		}
		createdActions.Clear();
		for (int j = 0; j < BattleManager.instance.chosenCharacter.availableActions.Count; j++)
		{
			GameObject actionButton = NGUITools.AddChild(actionParent, actionPrefab);
			actionButton.SetActive(true);
			createdActions.Add(actionButton);
			// Child 1 of the action prefab holds the icon and child 4 holds the number label, so
			// the prefab's child order must stay as it is.
			UISprite iconSprite = actionButton.transform.GetChild(1).GetComponent<UISprite>();
			iconSprite.spriteName = BattleManager.instance.chosenCharacter.availableActions[j].ToString();
			// resourcePrices and every tooltip array are indexed by the ChosenAction enum value,
			// so each needs an entry for every value used. Actions the character can afford are
			// tinted cyan; the others are greyed.
			if (BattleManager.instance.chosenCharacter.currentResource >= resourcePrices[(int)BattleManager.instance.chosenCharacter.availableActions[j]])
			{
				iconSprite.color = new Color(0.5f, 1f, 1f);
			}
			else
			{
				iconSprite.color = new Color(0.3f, 0.3f, 0.3f);
			}
			Tooltip tooltip = actionButton.GetComponent<Tooltip>();
			tooltip.text = actionTooltipsEng[(int)BattleManager.instance.chosenCharacter.availableActions[j]];
			tooltip.russianText = actionTooltipsRus[(int)BattleManager.instance.chosenCharacter.availableActions[j]];
			tooltip.chineseText = actionTooltipsCN[(int)BattleManager.instance.chosenCharacter.availableActions[j]];
			tooltip.frText = actionTooltipsFr[(int)BattleManager.instance.chosenCharacter.availableActions[j]];
			tooltip.geText = actionTooltipsGer[(int)BattleManager.instance.chosenCharacter.availableActions[j]];
			tooltip.spText = actionTooltipsSp[(int)BattleManager.instance.chosenCharacter.availableActions[j]];
			UILabel numberLabel = actionButton.transform.GetChild(4).GetComponent<UILabel>();
			numberLabel.text = (j + 1).ToString();
			actionButton.name = j.ToString();
			// The Attack button shows the ammo left in the first slot, or stays blank for a melee
			// weapon.
			if (BattleManager.instance.chosenCharacter.availableActions[j] == ChosenAction.Attack)
			{
				UILabel chargesLabel = actionButton.transform.Find("charges").GetComponent<UILabel>();
				if (BattleManager.instance.chosenCharacter.currentWeapon.animationType == WeaponAnimation.Melee)
				{
					chargesLabel.text = string.Empty;
				}
				else
				{
					chargesLabel.text = BattleManager.instance.chosenCharacter.currentAmmos[0].ToString();
				}
			}
		}
		// Custom abilities read their icon and cost from the ability data, and their tooltip is
		// only the ability name in every language.
		for (int k = 0; k < BattleManager.instance.chosenCharacter.customModAbilities.Count; k++)
		{
			GameObject actionButton = NGUITools.AddChild(actionParent, actionPrefab);
			actionButton.SetActive(true);
			UISprite iconSprite = actionButton.transform.GetChild(1).GetComponent<UISprite>();
			iconSprite.spriteName = SteamWorkshopManager.classPossibleIcons[BattleManager.instance.chosenCharacter.customModAbilities[k].abilityData.icon];
			if (BattleManager.instance.chosenCharacter.currentResource >= BattleManager.instance.chosenCharacter.customModAbilities[k].abilityData.resourceCost)
			{
				iconSprite.color = new Color(0.5f, 1f, 1f);
			}
			else
			{
				iconSprite.color = new Color(0.3f, 0.3f, 0.3f);
			}
			Tooltip tooltip = actionButton.GetComponent<Tooltip>();
			tooltip.text = BattleManager.instance.chosenCharacter.customModAbilities[k].abilityData.name;
			tooltip.russianText = BattleManager.instance.chosenCharacter.customModAbilities[k].abilityData.name;
			tooltip.chineseText = BattleManager.instance.chosenCharacter.customModAbilities[k].abilityData.name;
			tooltip.frText = BattleManager.instance.chosenCharacter.customModAbilities[k].abilityData.name;
			tooltip.geText = BattleManager.instance.chosenCharacter.customModAbilities[k].abilityData.name;
			tooltip.spText = BattleManager.instance.chosenCharacter.customModAbilities[k].abilityData.name;
			UILabel numberLabel = actionButton.transform.GetChild(4).GetComponent<UILabel>();
			// createdActions.Count is read before the Add, so numbering continues after the
			// built-ins; with 3 built-in actions the first ability is labelled 4 and named "3".
			numberLabel.text = (createdActions.Count + 1).ToString();
			actionButton.name = createdActions.Count.ToString();
			createdActions.Add(actionButton);
		}
		// Buttons are 80 apart starting at -40 times the count; with 3 buttons x is -120, -40 and
		// 40.
		for (int l = 0; l < createdActions.Count; l++)
		{
			createdActions[l].transform.localPosition = new Vector3(80 * l - createdActions.Count * 40, -8f, 0f);
		}
	}

	/// <summary>
	/// Hides both the chosen-character panel and the chosen-action panel. Built buttons are not
	/// destroyed here; the next refresh clears them.
	/// </summary>
	public void DeactivateChosenPanel()
	{
		chosenPanelGo.SetActive(false);
		chosenActionGo.SetActive(false);
	}

	public void ShowEnemyInfo(EnemyAi enemyAi)
	{
		enemyInfoPanel.SetActive(true);
		// The text is picked by Localization.language. A language not listed here leaves the name
		// and description from the previous call.
		switch (Localization.language)
		{
		case "English":
			enemyNameLabel.text = enemyAi.enemyName;
			enemyDescriptionPanel.text = enemyAi.description + "\nDamage: " + enemyAi.basicWeaponDamage + "\nSpeed: " + enemyAi.movementSpeed;
			break;
		case "Russian":
			enemyNameLabel.text = enemyAi.enemyNameRus;
			enemyDescriptionPanel.text = enemyAi.enemyDescriptionRus + "\nУрон: " + enemyAi.basicWeaponDamage + "\nСкорость: " + enemyAi.movementSpeed;
			break;
		case "Chinese":
			enemyNameLabel.text = enemyAi.enemyNameCN;
			enemyDescriptionPanel.text = enemyAi.enemyDescCN + "\n损伤: " + enemyAi.basicWeaponDamage + "\n速度: " + enemyAi.movementSpeed;
			break;
		case "French":
			enemyNameLabel.text = enemyAi.enemyNameFr;
			enemyDescriptionPanel.text = enemyAi.description + "\ndommage: " + enemyAi.basicWeaponDamage + "\nvitesse: " + enemyAi.movementSpeed;
			break;
		case "German":
			enemyNameLabel.text = enemyAi.enemyNameGer;
			enemyDescriptionPanel.text = "\nBeschädigung: " + enemyAi.basicWeaponDamage + "\nGeschwindigkeit: " + enemyAi.movementSpeed;
			break;
		case "Spanish":
			enemyNameLabel.text = enemyAi.enemyName;
			enemyDescriptionPanel.text = enemyAi.description + "\nDamage: " + enemyAi.basicWeaponDamage + "\nSpeed: " + enemyAi.movementSpeed;
			break;
		}
		// The colour, health text and health bar are set for every language. A maxHealth of zero
		// makes the bar value non-finite.
		enemyNameLabel.color = new Color(1f, 0.4f, 0.4f, 1f);
		enemyDescriptionPanel.color = new Color(1f, 0.4f, 0.4f, 1f);
		enemyHealthLabel.text = enemyAi.currentHealth + "/" + enemyAi.maxHealth;
		enemyHealthBar.value = (float)enemyAi.currentHealth / (float)enemyAi.maxHealth;
	}
}
