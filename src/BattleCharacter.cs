/*
 * Sets up and moves one player-controlled battle unit. Start runs once before the first Update and
 * builds the unit's stats from its Character record in a fixed order: weapons with their mod
 * bonuses, the class's skills and resource pool, armor and helmet, implants and stones, traits,
 * research, skill multipliers, and finally the HUD bar. Move hands the unit a cell path and takes
 * control away from BattleManager. Update then walks that path one cell at a time, moving cell
 * occupancy and running overwatch and area-effect checks. At the end of the path it settles into
 * cover and either ends the action or starts a queued melee attack. Every armor gain is capped at
 * 40, and most speed gains are capped at 8.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class BattleCharacter : BattleUnit
{
	#region Declarations
	/// <summary>
	/// Cached in the first line of Start. Update, the shield placement and the cover pose all read
	/// it, so nothing that uses it may run before Start.
	/// </summary>
	Transform tr;
	/// <summary>
	/// Start replaces both slots. A filled slot gets a fresh weapon with its mod bonuses added; an
	/// empty slot gets a weapon with id -1, which is the "no weapon" marker tested throughout
	/// Start.
	/// </summary>
	[HideInInspector]
	public Weapon currentWeapon,				//оружие в активной руке
	secondaryWeapon;				//оружие в неактивной руке
	[HideInInspector]
	public Character charact;					//сам персонаж
	/// <summary>
	/// Rebuilt in Start in this order: basic attack, Overwatch and Reload, class skills, weapon
	/// extras, Defense, then actions granted by armor.
	/// </summary>
	public List<ChosenAction> availableActions;	//список доступных действий
	public AudioClip[] weaponSounds,
		hurtSounds,
		footsteps;
	public AudioSource source,					//звуки оружия и действий
		voiceSource;							//звуки голоса
	/// <summary>
	/// Set in Start by one armor mod to 3% of maxHealth as it stands at that moment, so 120 gives
	/// (int)3.6 = 3. A LifeStone then adds 1 and one armor id adds 3.
	/// </summary>
	[HideInInspector]
	public int regenAmount;						//сколько здоровья восстанавливается
	[HideInInspector]
	public bool isPsiTranslating,				//идет ли передача пси-энергии
		isPsiImmune,							//иммунен ли к пси-атакам
		ArmorPiercingBullets;					//бронебойные пули
	/// <summary>
	/// The starting value depends on class. Assault and custom resource type 2 start at 40 of 100;
	/// the other classes start full at 100. Resource implants raise the current value too, except
	/// for Assault.
	/// </summary>
	[HideInInspector]
	public int currentResource,					//текущий ресурс (пси-энергия, энергия, ярость)
		maxResource;							//максимальный ресурс
	public GameObject cyborgDamageEffect;
	/// <summary>
	/// These chance fields start at zero and are only added to by the stone cases in Start, so
	/// duplicate stones stack, e.g. two LuckStones give a tripleDamageChance of 80.
	/// </summary>
	float damHealChance;						//шанс восстановить здоровье при нанесении урона
	float tripleDamageChance;					//шанс нанести утроенный урон
	float fireExplosionChance;					//шанс нанести взрывной урон
	float dodgeDamChance;
	float armorDamChance;
	float spiritIncrChance;
	[HideInInspector]
	public UISprite move1,						//индикаторы количества ходов
		move2;
	[HideInInspector]
	public GameObject bar;						//полоска HP над персонажем
	
	/// <summary>
	/// One entry per weapon slot: index 0 is the main weapon, index 1 the secondary. The array has
	/// two entries only when a secondary weapon exists; with only a secondary, slot 0 holds 0.
	/// </summary>
	public int[] currentAmmos;
	public AudioClip noAmmo;
	public AudioClip reload;
	public ChosenAction chosenAction;
	public Cell cellToAttack;
	BattleCharacter chosenToHeal;
	public AudioClip[] abilitiesSounds;
	public int bonusEqAcc;
	public GameObject hitEffect;
	[HideInInspector]
	public int damageBonus;
	public AudioClip whoosh;
	public GameObject[] effectsGos;
	public GameObject shieldEffect;
	/// <summary>
	/// Start sets this to 30 only for one armor id, the same one that spawns shieldEffect.
	/// </summary>
	public int damageAbsorbAmount;
	int lastDamageTurn;
	[HideInInspector]
	public int bleedAmount;
	public GameObject bleedBar;
	UILabel bleedLabel;
	public ParticleSystem[] muzzles;
	public GameObject[] bullets;
	public CharacterVoice[] voices;
	public CharacterVoice[] voicesFemale;
	public CharacterVoice[] voicesAlien;
	public CharacterVoice robotVoice;
	public GameObject radiusPreview;
	[HideInInspector]
	public List<int> currentShipBuffs = new List<int>();
	/// <summary>
	/// The armor mod case assigns 1.5 before Focused (+0.5) and research (+1) add to it, so the mod
	/// plus Focused gives 2.0.
	/// </summary>
	[HideInInspector]
	public float resourceRestoreKoef = 1f;
	public List<CustomModAbility> customModAbilities = new List<CustomModAbility>();
	public int customModAbPicked = -1;
	[HideInInspector]
	public float focusRequirementsKoef = 1f;
	public float speedModifier = 1f;
	public List<BattleUnit> enemiesInSight = new List<BattleUnit>();
	/// <summary>
	/// Four cover slots, replaced with an empty array each time Move starts.
	/// </summary>
	public Cover[] currentCovers = new Cover[4];
	public float accuracyKoefficent = 1f;
	[HideInInspector]
	public List<DroneDefender> assignedDefender = new List<DroneDefender>();
	[HideInInspector]
	public List<DroneShooter> assignedShooters = new List<DroneShooter>();
	[HideInInspector]
	public List<DroneCharger> assignedChargers = new List<DroneCharger>();
	
	#endregion
	
	/// <summary>
	/// Immunity from the armor mod flag or the Cyborg class shows a magenta "Immune" HUD message
	/// instead of passing the pressure to the base handling.
	/// </summary>
	public override void PsiPressure (int amount)
	{
		if (isPsiImmune || charact.playerClass == PlayerClass.Cyborg)
			hudMessage.Add("Immune", new Color(1,0,1), 0);
		else base.PsiPressure (amount);
	}
	
	/// <summary>
	/// Stat building is order-dependent. Additive bonuses come first and the skill multipliers come
	/// last so that they scale the gear; Cyborg carcass health is assigned rather than added, so it
	/// replaces any health the weapon mods gave.
	/// </summary>
	void Start()
	{
		tr = transform;
		
		currentHealth = 100;
		maxHealth = 100;
		critChance = charact.critChance;
		movementSpeed = 5;
		dodgeChance = charact.startdodge;
		accuracyKoefficent = 0.7f;
		// Ids inside the weaponsData table build the weapon from the table by id. Larger ids build
		// it from the stored weapon record itself.
		if(charact.weaponMain.id >= 0)
		{
			if(charact.weaponMain.id < Character.weaponsData.Length)
				currentWeapon = Character.GetNewWeapon(charact.weaponMain.id);
			else 
				currentWeapon = Character.GetNewWeapon(charact.weaponMain);
			
			// The mods string is parsed into a bonus array whose first eight entries are used, by
			// index: damage, accuracy in hundredths, projectiles, max ammo, turns reduction,
			// health, speed and dodge. For example, bons[1] = 15 adds 0.15 to the accuracy
			// coefficient.
			int[] bons =  WeaponsModManager.instance.GetModsBonuses(GameManager.instance.ModsFromString(charact.weaponMain.mods));
			currentWeapon.basicDamage += bons[0];
			currentWeapon.basicAccuracyKoefficent += ((float)bons[1])/100f;
			currentWeapon.projectilesAmount += bons[2];
			currentWeapon.projectilesAmount = Mathf.Max(currentWeapon.projectilesAmount, 1);
			currentWeapon.maxAmmo += bons[3];
			// turnsNeed is reduced by the bonus. Projectiles are floored at 1 above, so a negative
			// bonus cannot leave a weapon firing nothing.
			currentWeapon.turnsNeed -= bons[4];
			currentWeapon.mods = charact.weaponMain.mods;
			currentHealth += bons[5];
			maxHealth += bons[5];
			movementSpeed += bons[6];
			dodgeChance += bons[7];
		}
		else currentWeapon = new Weapon {id = -1};
		
		// This assignment is overwritten in both branches below.
		secondaryWeapon = charact.weaponSecondary;
		if(charact.weaponSecondary.id >= 0)
		{
			if(charact.weaponSecondary.id < Character.weaponsData.Length)
				secondaryWeapon = Character.GetNewWeapon(charact.weaponSecondary.id);
			else 
				secondaryWeapon = Character.GetNewWeapon(charact.weaponSecondary);

			int[] bons =  WeaponsModManager.instance.GetModsBonuses(GameManager.instance.ModsFromString(charact.weaponSecondary.mods));
			secondaryWeapon.basicDamage += bons[0];
			secondaryWeapon.basicAccuracyKoefficent += ((float)bons[1])/100f;
			secondaryWeapon.projectilesAmount += bons[2];
			secondaryWeapon.projectilesAmount = Mathf.Max(secondaryWeapon.projectilesAmount, 1);
			secondaryWeapon.maxAmmo += bons[3];
			secondaryWeapon.turnsNeed -= bons[4];
			secondaryWeapon.mods = charact.weaponSecondary.mods;
			currentHealth += bons[5];
			maxHealth += bons[5];
			movementSpeed += bons[6];
			dodgeChance += bons[7];
		}
		else secondaryWeapon = new Weapon{id = -1};
		
		// With only a secondary weapon the array is {0, secondaryAmmo}, which keeps the secondary
		// at index 1; with no weapons it is a single 0.
		if(secondaryWeapon.id >= 0)
		{
			if(currentWeapon.id >= 0)
				currentAmmos = new int[]{currentWeapon.maxAmmo, secondaryWeapon.maxAmmo};
			else currentAmmos = new int[]{0, secondaryWeapon.maxAmmo};
		}
		else
			if(currentWeapon.id >= 0)
				currentAmmos = new int[]{currentWeapon.maxAmmo};
		else currentAmmos = new int[1];
		
		//тут идет заполнение доступных действий
		availableActions = new List<ChosenAction>();
		//основной выстрел (если есть оружие)
		if(currentWeapon.id >= 0)
		{
			// Weapon id 24 gets FlamethrowerAttack in place of the regular Attack.
			if(currentWeapon.id != 24)
				availableActions.Add(ChosenAction.Attack);
			else availableActions.Add(ChosenAction.FlamethrowerAttack);
		}
		if(currentWeapon.id >= 0)
		{
			// Melee weapons get neither Overwatch nor Reload.
			if(currentWeapon.animationType != WeaponAnimation.Melee)
			{
				availableActions.Add(ChosenAction.Overwatch);//может ли юнит встать в overwatch
				availableActions.Add(ChosenAction.Reload);//и перезарядиться
			}

			// The animator weaponType comes from the weapon's animation enum; unarmed units use 2.
			anim.SetInteger("weaponType", (int)currentWeapon.animationType);
		}
		else anim.SetInteger("weaponType", 2);
		
		int modToSearch = 0;
		int cIndex = 0;
		
		// Looks up the custom class by mod name and then by class name. The last match wins, and
		// if nothing matches both indices stay 0, so the first mod's first class is used.
		if(charact.playerClass == PlayerClass.Custom)
			for(int i = 0; i < ModImplementationManager.instance.mods.Count; i++)
				if(ModImplementationManager.instance.mods[i].name == charact.modNameForClass)
					for(int j = 0; j < ModImplementationManager.instance.mods[i].playerClasses.Count; j++)
						if(ModImplementationManager.instance.mods[i].playerClasses[j].name == charact.classNameForClass)
					{
						modToSearch = i;
						cIndex = j;
					}
		// Each built-in class maps skill indices 0 to 6 to actions. Indices outside that range are
		// ignored here and are read again by the multiplier loop near the end of Start.
		switch(charact.playerClass)
		{
			case PlayerClass.Assault:
				currentResource = 40;
				maxResource = 100;
				for(int i = 0; i < charact.currentSkills.Count; i++)
				{
					switch(charact.currentSkills[i])
					{
						case 0:
							availableActions.Add(ChosenAction.TakingFire);
							break;
						case 1:
							// Assault skill 1 also raises speed by one, capped at 8.
							movementSpeed = Mathf.Min(movementSpeed + 1, 8);
							availableActions.Add(ChosenAction.ImprovedReflexes);
							break;
						case 2:
							availableActions.Add(ChosenAction.FuriousAttack);
							break;
						case 3:
							availableActions.Add(ChosenAction.MeleeMaster);
							break;
						case 4:
							availableActions.Add(ChosenAction.Lasso);
							break;
						case 5:
							availableActions.Add(ChosenAction.SurvivalReflexes);
							break;
						case 6:
							availableActions.Add(ChosenAction.Invincibility);
							break;
					}
				}
				break;
			case PlayerClass.Soldier:
				currentResource = 100;
				maxResource = 100;
				for(int i = 0; i < charact.currentSkills.Count; i++)
				{
					switch(charact.currentSkills[i])
					{
						case 0:
							availableActions.Add(ChosenAction.ThrowGrenade);
							break;
						case 1:
							availableActions.Add(ChosenAction.AimedShot);
							break;
						case 2:
							// This is a passive flag; it adds no action to the list.
							ArmorPiercingBullets = true;
							break;
						case 3:
							availableActions.Add(ChosenAction.CripplingAttack);
							break;
						case 4:
							availableActions.Add(ChosenAction.MobileCover);
							break;
						case 5:
							availableActions.Add(ChosenAction.Barrage);
							break;
						case 6:
							availableActions.Add(ChosenAction.ChargedBullets);
							break;
					}
				}
				break;
			case PlayerClass.Support:
				currentResource = 100;
				maxResource = 100;
				for(int i = 0; i < charact.currentSkills.Count; i++)
				{
					switch(charact.currentSkills[i])
					{
						case 0:
							availableActions.Add(ChosenAction.Medkit);
							break;
						case 1:
							availableActions.Add(ChosenAction.StunGrenade);
							break;
						case 2:
							availableActions.Add(ChosenAction.ThrowScanner);
							break;
						case 3:
							availableActions.Add(ChosenAction.Defibrilator);
							break;
						case 4:
							availableActions.Add(ChosenAction.ProtectiveField);
							break;
						case 5:
							availableActions.Add(ChosenAction.ChargeAlly);
							break;
						case 6:
							availableActions.Add(ChosenAction.SpareBattery);
							break;
					}
				}
				break;
			case PlayerClass.Psionic:
				currentResource = 100;
				maxResource = 100;
				for(int i = 0; i < charact.currentSkills.Count; i++)
				{
					switch(charact.currentSkills[i])
					{
						case 0:
							availableActions.Add(ChosenAction.PsionicCharge);
							break;
						case 1:
							availableActions.Add(ChosenAction.MentalAttack);
							break;
						case 2:
							availableActions.Add(ChosenAction.PsionicRegeneration);
							break;
						case 3:
							availableActions.Add(ChosenAction.DrainEnergy);
							break;
						case 4:
							availableActions.Add(ChosenAction.Knockout);
							break;
						case 5:
							availableActions.Add(ChosenAction.PsiStorm);
							break;
						case 6:
							availableActions.Add(ChosenAction.MindControl);
							break;
					}
				}
				break;
			case PlayerClass.Engineer:
				currentResource = 100;
				maxResource = 100;
				for(int i = 0; i < charact.currentSkills.Count; i++)
				{
					switch(charact.currentSkills[i])
					{
						case 0:
							availableActions.Add(ChosenAction.DroneProtector);
							break;
						case 1:
							availableActions.Add(ChosenAction.DroneShooter);
							break;
						case 2:
							availableActions.Add(ChosenAction.DroneShocker);
							break;
						case 3:
							break;
						case 4:
							availableActions.Add(ChosenAction.DroneSuicide);
							break;
						case 5:
							availableActions.Add(ChosenAction.DroneCharger);
							break;
						case 6:
							availableActions.Add(ChosenAction.HeavyDrone);
							break;
					}
				}
				break;
			case PlayerClass.Tinkerer:
				currentResource = 100;
				maxResource = 100;
				for(int i = 0; i < charact.currentSkills.Count; i++)
				{
					switch(charact.currentSkills[i])
					{
						case 0:
							availableActions.Add(ChosenAction.TrapZone);
							break;
						case 1:
							availableActions.Add(ChosenAction.Flashbang);
							break;
						case 2:
							availableActions.Add(ChosenAction.SmokeGrenade);
							break;
						case 3:
							availableActions.Add(ChosenAction.FlakGrenade);
							break;
						case 4:
							availableActions.Add(ChosenAction.GravitationalPull);
							break;
						case 5:
							availableActions.Add(ChosenAction.MolotovCocktail);
							break;
						case 6:
							availableActions.Add(ChosenAction.NuclearBomb);
							break;
					}
				}
				break;		
			case PlayerClass.Cyborg:
				currentResource = 100;
				maxResource = 100;
				for(int i = 0; i < charact.currentSkills.Count; i++)
				{
					switch(charact.currentSkills[i])
					{
						case 0:
							availableActions.Add(ChosenAction.RocketShot);
							break;
						case 1:
							availableActions.Add(ChosenAction.CalculatedShot);
							break;
						case 2:
							availableActions.Add(ChosenAction.MobileRepair);
							break;
					}
				}
				// Cyborgs use a different damage effect. A carcass value of 1, 2 or 3 sets health
				// outright, and any other value keeps the health built so far.
				bloodEffect = cyborgDamageEffect;
				switch (CyborgCreatorManager.instance.currentcarcass)
				{
				case 1:
					currentHealth = 180;
					maxHealth = 180;
						break;
				case 2:
					currentHealth = 240;
					maxHealth = 240;
					break;
				case 3:
					currentHealth = 300;
					maxHealth = 300;
					break;
				}
				break;
			case PlayerClass.Custom:
				// Resource types 0 and 1 both give 100 of 100; type 2 starts at 40.
				switch(ModImplementationManager.instance.mods[modToSearch].playerClasses[cIndex].resourceType)
				{
					case 0:
						currentResource = 100;
						maxResource = 100;
						break;
					case 1:
						currentResource = 100;
						maxResource = 100;
						break;
					case 2:
						currentResource = 40;
						maxResource = 100;
						break;
				}
				for(int i = 0; i < charact.currentSkills.Count; i++)
				{
					// Ability values below the ChosenAction name count are cast directly to
					// actions. Larger values become indices into the mod's playersAbilities.
					if(ModImplementationManager.instance.mods[modToSearch].playerClasses[cIndex].abilities[charact.currentSkills[i]] < Enum.GetNames(typeof(ChosenAction)).Length)
						availableActions.Add((ChosenAction)ModImplementationManager.instance.mods[modToSearch].playerClasses[cIndex].abilities[charact.currentSkills[i]]);
					else
					{
						// For example, with N enum names, the value N + 2 selects
						// playersAbilities[2]. It becomes a new CustomModAbility component that
						// registers itself through Add(this) and is tracked in customModAbilities.
						int index = ModImplementationManager.instance.mods[modToSearch].playerClasses[cIndex].abilities[charact.currentSkills[i]] - Enum.GetNames(typeof(ChosenAction)).Length;
						CustomModAbility cm = gameObject.AddComponent<CustomModAbility>();
						cm.abilityData = ModImplementationManager.instance.mods[modToSearch].playersAbilities[index];
						cm.Add(this);
						customModAbilities.Add(cm);
					}
				}
				break;
		}
		
		//добавление оружейных особенностей (бросить гранату, нажать на гашетку)
		if(currentWeapon.id >= 0)
		{
			// Weapon extras are checked separately for the main and the secondary slot.
			if(currentWeapon.id == 23)//граната
				availableActions.Add(ChosenAction.GrenadeSub);
			if(currentWeapon.id == 22)
				availableActions.Add(ChosenAction.SupressingFire);
		}
		
		if(secondaryWeapon.id >= 0)
		{
			if(secondaryWeapon.id == 23)
				availableActions.Add(ChosenAction.GrenadeSub);
			if(secondaryWeapon.id == 22)
				availableActions.Add(ChosenAction.SupressingFire);
		}
		
		//добавление данных с брони - статов, скиллов
		movementSpeed = Mathf.Min(movementSpeed + charact.armorItem.speedBonus, 8);
		// Armor speed, applied just above, is capped at 8; the dodge bonus here is not capped.
		dodgeChance += charact.armorItem.dodgeBonus;
		
		// The whole mods string is compared, so only a string exactly equal to one of these values
		// has an effect.
		switch(charact.armorItem.mods)
		{
			case "15":
				regenAmount = (int)(maxHealth * 0.03f);//3% от хп за ход
				break;
			case "16":
				isPsiImmune = true;
				break;
			case "17":
				armor = Mathf.Min(40, armor + 3);
				break;
			case "18":
				resourceRestoreKoef = 1.5f;
				break;
		}
		int additive = 0;
		// Archetype bonuses scale with quality + 1. For example, archetype 1 at quality 2 gives
		// +30 health, and archetype 3 at quality 1 gives +8 accuracy. This armor table applies
		// whatever the armor id.
		switch(charact.armorItem.archetype)
		{
			case 1:
				additive = 10 * (charact.armorItem.quality + 1);
				currentHealth += additive;
				maxHealth += additive;
				break;
			case 2:
				additive = (charact.armorItem.quality + 1);
				armor = Mathf.Min(40, armor + additive);
				break;
			case 3:
				additive = 4 * (charact.armorItem.quality + 1);
				bonusEqAcc += additive;
				break;
			case 4:
				additive = (charact.armorItem.quality + 1);
				damageBonus += additive;
				break;
			case 5:
				additive = 2 * (charact.armorItem.quality + 1);
				dodgeChance += additive;
				break;
			case 6:
				additive = 2 * (charact.armorItem.quality + 1);
				critChance += additive;
				break;
			case 7:
			additive = 10 * (charact.armorItem.quality + 1);
				maxResource += additive;
				break;
		}
		
		// The helmet uses the same archetype table, but only when a helmet is equipped (id >= 0).
		if(charact.helmetItem.id >= 0)
		{
			switch(charact.helmetItem.archetype)
			{
			case 1:
				additive = 10 * (charact.helmetItem.quality + 1);
				currentHealth += additive;
				maxHealth += additive;
				break;
			case 2:
				additive = (charact.helmetItem.quality + 1);
				armor = Mathf.Min(40, armor + additive);
				break;
			case 3:
				additive = 4 * (charact.helmetItem.quality + 1);
				bonusEqAcc += additive;
				break;
			case 4:
				additive = (charact.helmetItem.quality + 1);
				damageBonus += additive;
				break;
			case 5:
				additive = 2 * (charact.helmetItem.quality + 1);
				dodgeChance += additive;
				break;
			case 6:
				additive = 2 * (charact.helmetItem.quality + 1);
				critChance += additive;
				break;
			case 7:
				additive = 10 * (charact.helmetItem.quality + 1);
				maxResource += additive;
				break;
			}
		}
		
		// Each list entry is applied on its own, so duplicate implants or stones stack.
		for(int i = 0; i < charact.secondaryEquipment.Count; i++)
		{
			switch(charact.secondaryEquipment[i])
			{
				case Equipment.SmallHealthImplant:
					currentHealth += 10;
					maxHealth += 10;
					break;
				case Equipment.SmallAccuracyImplant:
					bonusEqAcc += 5;
					break;
				case Equipment.SmallDodgeImplant:
					dodgeChance += 5;
					break;
				case Equipment.SmallArmorImplant:
					armor = Mathf.Min(40, armor + 2);
					break;
				case Equipment.SmallResourceImplant:
					// Assault's current resource is not raised, so it keeps its low starting pool
					// while its maximum grows.
					if(charact.playerClass != PlayerClass.Assault) currentResource += 20;
					maxResource += 20;
					break;
				case Equipment.SmallCritImplant:
					critChance += 8;
					break;
				case Equipment.MediumHealthImplant:
					currentHealth += 20;
					maxHealth += 20;
					break;
				case Equipment.MediumAccuracyImplant:
					bonusEqAcc += 7;
					break;
				case Equipment.MediumDodgeImplant:
					dodgeChance += 7;
					break;
				case Equipment.MediumArmorImplant:
					armor = Mathf.Min(40, armor + 4);
					break;
				case Equipment.MediumResourceImplant:
					if(charact.playerClass != PlayerClass.Assault) currentResource += 35;
					maxResource += 35;
					break;
				case Equipment.MediumCritImplant:
					critChance += 12;
					break;
				case Equipment.BigHealthImplant:
					currentHealth += 30;
					maxHealth += 30;
					break;
				case Equipment.BigAccuracyImplant:
					bonusEqAcc += 12;
					break;
				case Equipment.BigDodgeImplant:
					dodgeChance += 12;
					break;
				case Equipment.BigArmorImplant:
					armor = Mathf.Min(40, armor + 6);
					break;
				case Equipment.BigResourceImplant:
					if(charact.playerClass != PlayerClass.Assault) currentResource += 50;
					maxResource += 50;
					break;
				case Equipment.BigCritImplant:
					critChance += 15;
					break;
				case Equipment.BigSpeedImplant:
					movementSpeed = Mathf.Min(movementSpeed+ 1, 8);
					break;
				case Equipment.DamageImplant:
					damageBonus += 2;
					break;
				case Equipment.LifeStone:
					regenAmount ++;
					damHealChance += 15;
					break;
				case Equipment.LuckStone:
					critChance += 3;
					tripleDamageChance += 40;
					break;
				case Equipment.FireStone:
					damageBonus += 1;
					fireExplosionChance += 10;
					break;
				case Equipment.AgilityStone:
					dodgeChance += 3;
					dodgeDamChance += 20;
					break;
				case Equipment.EarthStone:
					armor = Mathf.Min(40, armor + 2);
					armorDamChance += 20;
					break;
				case Equipment.SpiritStone:
					bonusEqAcc += 3;
					spiritIncrChance += 10;
					break;
			}
		}
		
		//бонус к точности
		if(currentWeapon.id >= 0)
			if(currentWeapon.supportedClasses.Contains(charact.playerClass))
				bonusEqAcc += 5;
		
		//добавление перманентые трейтов\умений
		availableActions.Add(ChosenAction.Defense);
		
		// Base armor is added after all the earlier armor bonuses and is still capped: 36 from
		// bonuses plus a base of 8 gives 40.
		armor = Mathf.Min(40, armor + charact.armorItem.armorBase);
		// Armor ids 5 to 8 have special effects. The shield is spawned one unit above the
		// character and parented to it so that it moves with the unit.
		if(charact.armorItem.id == 5)
		{
			shieldEffect = (GameObject)Instantiate(effectsGos[22], tr.position + new Vector3(0,1,0),Quaternion.identity);
			shieldEffect.transform.parent = tr;
			damageAbsorbAmount = 30;
		}
		if(charact.armorItem.id == 7)
			regenAmount += 3;
		if(charact.armorItem.id == 6)
			availableActions.Add(ChosenAction.Teleportation);
		if(charact.armorItem.id == 8)
			availableActions.Add(ChosenAction.Accelerate);
		if (charact.helmetItem.id >= 0)
		{
			armor = Mathf.Min(40,armor + charact.helmetItem.armorBase);
			critChance += charact.helmetItem.critBonus;
			dodgeChance += charact.helmetItem.dodgeBonus;
			currentResource += charact.helmetItem.resourceBonus;
			maxResource += charact.helmetItem.resourceBonus;
			bonusEqAcc += charact.helmetItem.accuracyBonus;
		}
		
		
		// Trait effects are mostly unclamped, so speed, crit, health and resource can fall below
		// their starting values.
		for (int i = 0; i < charact.traits.Count; i++)
		{
			switch (charact.traits[i])
			{
				case Trait.InjuredEye:
					bonusEqAcc -= 10;
					break;
				case Trait.Agile:
					dodgeChance += 10;
					break;
				case Trait.Clumsy:
					// Clumsy is the only trait that floors its stat at 0.
					dodgeChance = Mathf.Max(0, dodgeChance - 10);
					break;
				case Trait.InjuredLeg:
					movementSpeed--;
					break;
				case Trait.Perceptive:
					// SendMessage reaches components on this GameObject. If research 6 is also
					// done, its later call with 36 is sent after this one.
					SendMessage("AssignFoWRadius", 35f);
					break;
				case Trait.Quick:
					movementSpeed = Mathf.Min(movementSpeed + 1, 8);
					break;
				case Trait.Resilient:
					maxHealth += 20;
					currentHealth += 20;
					break;
				case Trait.SharpSight:
					bonusEqAcc += 10;
					break;
				case Trait.Sickly:
					maxHealth -= 20;
					currentHealth -= 20;
					break;
				case Trait.ThickSkin:
					armor = Mathf.Min(40, armor + 1);
					break;
				case Trait.Unlucky:
					critChance -= 10;
					break;
				case Trait.WeakInSpirit:
					maxResource -= 20;
					currentResource -= 20;
					break;
				case Trait.Focused:
					resourceRestoreKoef += 0.5f;
					break;
			}
		}
		
		// The research flags are read by index. This one scales with level: level 4 gives +20
		// health and +8 accuracy.
		if(ResearchManager.instance.researched[1])
		{
			currentHealth += 5 * charact.level;
			maxHealth += 5 * charact.level;
			bonusEqAcc += 2 * charact.level;
		}
		if(ResearchManager.instance.researched[5])
		{
			critChance += 5;
			dodgeChance += 5;
		}
		if(ResearchManager.instance.researched[3])
		{
			resourceRestoreKoef += 1f;
		}
		// Unlike the Perceptive call above, this one is sent whatever traits the character has.
		if(ResearchManager.instance.researched[6])
			SendMessage("AssignFoWRadius", 36f);
		if(ResearchManager.instance.researched[7])
		{
			// psiSumm is set to a flat -200, not added to.
			psiSumm = -200;
		}
		
		//проверка  скиллов на изменение шмотных статов
		for(int i = 0; i < charact.currentSkills.Count; i++)
		{
			// These run after every additive bonus, so they scale the totals, and the int cast
			// truncates: 150 max health becomes 180, and 133 becomes 159.
			switch(charact.currentSkills[i])
			{
				case 7:
					// Current health is scaled separately from max health, so they stay in the
					// same ratio.
					maxHealth = (int)(maxHealth * 1.2f);
					currentHealth = (int)(currentHealth * 1.2f);
					break;
				case 8:
					currentResource = (int)(currentResource * 1.2f);
					maxResource = (int)(maxResource * 1.2f);
					break;
				case 10:
					bonusEqAcc += 10;
					critChance += 3;
					break;
				case 11:
					movementSpeed = Mathf.Min(movementSpeed + 1, 8);
					break;
			}
		}
		
		// The skin is chosen from the character record.
		CharacterModelRandomization cmr = GetComponentInChildren<CharacterModelRandomization>();
		cmr.ActivateSkin(charact);
		
		// The spawn pose is stored as the cover pose, so the idle branch of Update has a valid
		// target before any move.
		coverRotation = tr.rotation;
		coverPosition = tr.position;
		
		CheckEnemiesInSight();
		
		// The HP bar is created under the NGUI HUD parent and follows followPos. The first slider
		// and the first label found under it become the health bar and the name label; the move
		// indicators are found by child name.
		bar = (GameObject)NGUITools.AddChild(InterfaceManager.instance.hudParent, InterfaceManager.instance.playerBarPrefab);
		bar.SetActive(true);
		
		bar.GetComponent<UIFollowTarget>().target = followPos;
		healthBar = bar.GetComponentInChildren<UISlider>();
		bar.GetComponentInChildren<UILabel>().text = charact.name;
		move1 = bar.transform.Find("move1").GetComponent<UISprite>();
		move2 = bar.transform.Find("move2").GetComponent<UISprite>();
		
		CreateHudText();
		
		// The animator runs at the game speed, matching the game-speed factor used in movement.
		anim.speed = GameManager.instance.gameSpeed;
	}
	#region moving
	
	/// <summary>
	/// Path state for Update. currentPath being non-null is what puts the unit into walking mode;
	/// currentPathPoint is the index of the cell being walked to.
	/// </summary>
	Cell[] currentPath;
	public float runSpeed;
	int currentPathPoint;
	float lastFootstep;
	Quaternion coverRotation;
	Vector3 coverPosition;
	bool rotateToCover;
	bool moveToCover;
	bool isJumping;
	
	
	/// <summary>
	/// Clearing the path makes Update switch to the cover branch on the next frame. None of the
	/// end-of-path steps run, so EndAction is not called from here.
	/// </summary>
	public void NullifyPath()
	{
		currentPath = null;
	}
	
	/// <summary>
	/// Takes player control away until the walk ends. It resets covers, the chosen action and the
	/// attack pose, and locks the camera onto this unit.
	/// </summary>
	public void Move(Cell[] path)
	{
		BattleManager.instance.haveControl = false;
		currentPath = path;
		currentPathPoint = 0;
		// The starting cell is freed at once; Update claims each following cell as it is reached.
		currentCell.content = CellContent.Walkable;
		currentCell.unit = null;
		anim.SetBool("isRunning", true);
		anim.SetBool("CoverSmall", false);
		anim.SetBool("CoverBig", false);
		currentCovers = new Cover[4];
		chosenAction = ChosenAction.None;
		anim.SetBool("AttackPrepare", false);
		BattleManager.instance.cameraScript.locked = true;
		BattleManager.instance.cameraScript.centerVector = tr;
	}
	/// <summary>
	/// While a path is set, each frame either steps toward the current waypoint or, on arrival,
	/// commits to it and picks the next one. Without a path, it finishes turning toward and sliding
	/// into the cover pose.
	/// </summary>
	void Update()
	{
		// While onOWBreak is set, the walk is frozen and the cover branch runs instead.
		if(currentPath != null && !onOWBreak)
		{
			// A waypoint counts as reached within 0.1 units.
			if(Vector3.Distance(tr.position, currentPath[currentPathPoint].worldPosition) > 0.1f)
			{
				Vector3 targetPos = new Vector3(currentPath[currentPathPoint].worldPosition.x, tr.position.y, currentPath[currentPathPoint].worldPosition.z);
				Quaternion dest = Quaternion.LookRotation(targetPos - tr.position);
				float tempAngle = Quaternion.Angle(dest, tr.rotation);
				// Forward motion happens only when facing within 45° of the target, so sharp turns
				// rotate in place first. The rotation target uses the unit's own height, while the
				// move uses the cell's full world position.
				if(tempAngle < 45f)
					tr.position = Vector3.MoveTowards(tr.position, currentPath[currentPathPoint].worldPosition, runSpeed * speedModifier * Time.deltaTime * GameManager.instance.gameSpeed);
				// Only yaw is kept, so the body never tilts toward a higher or lower cell.
				dest.eulerAngles = new Vector3(0,dest.eulerAngles.y, 0);
				tr.rotation = Quaternion.Lerp(tr.rotation, dest, 4f * Time.deltaTime);
				
				// At most one footstep every 0.25 seconds, with a random clip.
				if(Time.time > lastFootstep)
				{
					lastFootstep = Time.time + 0.25f;
					source.PlayOneShot(footsteps[UnityEngine.Random.Range(0,footsteps.Length)]);
				}
			}
			else
			{
				CellContent tempContent = currentPath[currentPathPoint].content;
				currentPath[currentPathPoint].content = CellContent.Character;
				currentPath[currentPathPoint].unit = this;
				currentPath[currentPathPoint].content = tempContent;
				currentPath[currentPathPoint].unit = null;
				
				// Occupancy moves from the old cell to the reached one before the checks below, so
				// overwatch and area effects see the unit on its new cell.
				currentCell.content = CellContent.Walkable;
				currentCell.unit = null;
				currentCell = currentPath[currentPathPoint];
				currentCell.content = CellContent.Character;
				currentCell.unit = this;
				// Overwatch is checked at every cell reached, not just at the end of the path.
				BattleManager.instance.CheckEnemiesOverwatch(this);
				
				// If entering an area effect returns true, the walk ends at this cell even in the
				// middle of the path.
				bool hit = BattleManager.instance.CheckAreaEffectEntering(currentCell, this);
				if(currentPathPoint < currentPath.Length - 1 && !hit)
				{
					currentPathPoint ++;
					
					if(isJumping)
					{
						isJumping = false;
						speedModifier = 1f;
					}
					
					// A climb of exactly one level triggers a jump, or a flip in about 10% of
					// cases. The speed drops to 0.4 until the next waypoint is reached.
					if(currentPath[currentPathPoint].level == currentPath[currentPathPoint - 1].level + 1)
					{
						if(UnityEngine.Random.Range(0f,100f) < 10)
							anim.SetTrigger("Flip");
						else
							anim.SetTrigger("Jump");
						speedModifier = 0.4f;
						isJumping = true;
					}
					// Any drop in level uses the same jump handling, whatever its size.
					if(currentPath[currentPathPoint].level < currentPath[currentPathPoint - 1].level)
					{
						if(UnityEngine.Random.Range(0f,100f) < 10)
							anim.SetTrigger("Flip");
						else
							anim.SetTrigger("Jump");
						speedModifier = 0.4f;
						isJumping = true;
					}
				}
				else
				{
					// At the end of the path, or after an area-effect stop, the unit releases the
					// camera, adjusts cover and rechecks enemies in sight.
					BattleManager.instance.SensesChange();
					BattleManager.instance.cameraScript.centerVector = null;
					BattleManager.instance.cameraScript.locked = false;
					currentPath = null;
					anim.SetBool("isRunning", false);
					AdjustCover();
					CheckEnemiesInSight();
					
					if(isJumping)
					{
						isJumping = false;
						speedModifier = 1f;
					}
					
					
					// A cell with a message forwards it to BattleManager via SendMessage; a
					// missing receiver is ignored.
					if(BattleManager.instance.cellsGos[currentCell.x, currentCell.y].haveMessage)
						BattleManager.instance.SendMessage(BattleManager.instance.cellsGos[currentCell.x, currentCell.y].message, BattleManager.instance.cellsGos[currentCell.x, currentCell.y].messageData, SendMessageOptions.DontRequireReceiver);

					// Without a queued melee attack, control goes back through EndAction. With
					// one, it attacks meleeTarget's current cell and clears the flag, so the
					// attack fires only once.
					if(!MoveWithMelee)
                        BattleManager.instance.EndAction();
                    else
					{
						cellToAttack = meleeTarget.currentCell;
						StartCoroutine(MeleeAttack());
						MoveWithMelee = false;
						BattleManager.instance.FocusCameraBetweenTwoObjects(currentCell, meleeTarget.currentCell);
					}

                }
			}
		}
		else
		{
			// The rotation and position settle independently, each flag clearing itself once it is
			// within 1° or 0.01 units.
			if(rotateToCover)
			{
				if(Quaternion.Angle(tr.rotation, coverRotation) > 1f)
					tr.rotation = Quaternion.Lerp(tr.rotation, coverRotation, 4f * Time.deltaTime);
				else rotateToCover = false;
			}
			if(moveToCover)
			{
				if(Vector3.Distance(tr.position, coverPosition) > 0.01f)
					tr.position = Vector3.MoveTowards(tr.position, coverPosition, runSpeed * Time.deltaTime);
				else moveToCover = false;
			}
		}
	}

	/// <summary>
	/// When set at the time the path ends, the unit attacks meleeTarget instead of ending the
	/// action.
	/// </summary>
	private bool MoveWithMelee;
	private BattleUnit meleeTarget;
	#endregion
}
