/*
 * Runs a multi-panel editor for user mods made of soldier classes, abilities, weapons and armour,
 * and stores each mod as an XML file under Application.persistentDataPath, with an on/off flag per
 * mod in PlayerPrefs keyed by the mod's name. At start, LoadData reads every .xml file through
 * LoadMod into mods, and RefreshMods builds one button per mod. Editing uses one working copy at a
 * time: an Edit method takes the item out of its list and records savedSpot, and the matching
 * Return method reads the UI fields back and puts the item in that spot again, or appends it when
 * savedSpot is -1. Weapons and armour keep extra values in parallel lists on ModData, so every
 * add, insert and remove must touch the same index in each list. ReturnToAllMods saves the mod
 * through SaveMod, and LoadMod reads that '/'-joined field order back by position.
 */
using System;
using System.Collections.Generic;
using ApexSerialization;
using UnityEngine;

public class SteamWorkshopManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the most recently awoken component; nothing in this class clears it.
	/// </summary>
	public static SteamWorkshopManager instance;

	public GameObject modsParent;

	public GameObject modsPrefab;

	/// <summary>
	/// Index, within the list of the kind being edited (classes, abilities, weapons or armour),
	/// that the open item was taken from, or -1 for a new item. Every Return method reads it to
	/// decide between Insert and Add. All four kinds share this one field, so only one item can be
	/// open at a time.
	/// </summary>
	private int savedSpot;

	public UIInput modNameInput;

	/// <summary>
	/// The mod shown on panel 2. It is the same object that is held in mods, so edits made through
	/// it change the list entry directly, and SaveMod later writes that entry.
	/// </summary>
	private ModData currentMod;

	public GameObject modContentParent;

	public GameObject modContentPrefab;

	public GameObject[] panels;

	/// <summary>
	/// Class open on panel 3. While it is open it is not in currentMod.playerClasses;
	/// ReturnToModInfo puts it back.
	/// </summary>
	private ModData.PlayerClassData currentPclass;

	public UISprite pClassICon;

	public UISprite pclassColorSprite;

	public UIInput pCLassNameInput;

	public UILabel classweaponLabel;

	public UILabel classResourceLabel;

	public UILabel[] classabilitiesLabels;

	/// <summary>
	/// Ability open on panel 4. Like currentPclass, it stays out of playersAbilities until
	/// ReturnFromAbility inserts or appends it.
	/// </summary>
	public ModData.AbilityData currentAbility;

	public UIInput abilityNameInput;

	public UIInput resourceCost;

	public UISprite abilityIconSprite;

	public UILabel abilityApCostLabel;

	public UILabel abilityTypeLabel;

	public UILabel abAttackAmount;

	public UIToggle abAttackAddEffect;

	public UIInput abAccBonus;

	public UIInput abDamagebonus;

	public UIInput abCritChance;

	public UIInput abBuffHeal;

	public UIInput abBuffResrest;

	public UIToggle abABuffAddEffect;

	public UILabel abBuffSpecEffectLabel;

	public UIInput abDirectDamage;

	public UIInput abDirectPsi;

	public UIToggle abDirectAddEffect;

	public UILabel abDirectSpecEffectLabel;

	public UIInput abGrenadeDamage;

	public UIInput abGrenadeRadius;

	public UIInput abGrenadeThrowRange;

	public UIToggle abGreanadeAddEffect;

	public UIToggle abGrenadeAreaEffect;

	public UILabel abGrenadeSpecEffectLabel;

	public UIToggle abOneTimeUse;

	/// <summary>
	/// One input per abilitySpecData slot (eight in all), used only for Passive abilities.
	/// </summary>
	public UIInput[] abPassiveStats;

	/// <summary>
	/// Label texts picked by abilitySpecData[2] for Self and Ally abilities; the array needs at
	/// least as many entries as specEffectsBuff, because the pickers wrap on that array's length.
	/// </summary>
	public string[] buffSPecEffectsNames;

	/// <summary>
	/// Label texts picked by abilitySpecData[2] for DirectApply abilities; the array must be at
	/// least as long as SpecEffectsDirect.
	/// </summary>
	public string[] directSpecEffectNames;

	/// <summary>
	/// Label texts picked by abilitySpecData[4] for Grenade abilities; the array must be at least
	/// as long as SpecEffectsGrenade.
	/// </summary>
	public string[] grenadeSpecEffectNames;

	/// <summary>
	/// Sub-panels indexed by the integer value of the ability type; Self also turns on sub-panel 1
	/// in addition to its own.
	/// </summary>
	public GameObject[] abTypesSubPanels;

	public GameObject[] specEffectsBuff;

	public GameObject[] SpecEffectsDirect;

	public GameObject[] SpecEffectsGrenade;

	private Effect currentEffect;

	/// <summary>
	/// Tells ReturnFromEffect where the edited effect goes: 0 writes currentAbility.addedEffect and
	/// returns to panel 4, 1 writes weapEffect and returns to panel 6. Any other value makes it
	/// return without storing anything.
	/// </summary>
	private int addeffectTo;

	/// <summary>
	/// Nine inputs: 0 to 7 hold the numeric Effect fields in the order RefreshEffectWindow lists
	/// them, and 8 holds the effect name.
	/// </summary>
	public UIInput[] effectInputs;

	public UIToggle effectStun;

	public UIToggle effectInv;

	public UIToggle effectone;

	public UIToggle effectRemDam;

	private Weapon currentWeapon;

	/// <summary>
	/// Profile of the open weapon. Only this value is saved; LoadMod rebuilds accuracyToRangeType,
	/// animationType, oneSound and projectilesCooldown from it.
	/// </summary>
	private SteamWorkshopManager.WeaponProfile currentWeapProfile;

	public UIInput[] weapInputs;

	public UIToggle[] weapToggles;

	public UILabel[] weapLabels;

	public UISprite weaponIcon;

	/// <summary>
	/// The fields from here to weapEffect hold per-weapon values that Weapon itself does not hold.
	/// Each one is copied from, and written back to, a parallel list in currentMod at savedSpot.
	/// </summary>
	private int expRadius;

	private int credCostWeap;

	private int weaponSkin;

	private bool isExplosive;

	private bool weapAddEff;

	/// <summary>
	/// Starts as an empty Effect, so the first weapon created before any effect is edited is saved
	/// with default effect values.
	/// </summary>
	private Effect weapEffect = new Effect();

	public string[] weaponIconsNames;

	public GameObject[] weaponModels;

	private Character.ArmorItem currentArmor;

	public UIInput[] armorInputs;

	private int credCostArmor;

	/// <summary>
	/// Ability given by the open armour, in the same combined range as class ability slots: values
	/// below the ChosenAction name count are enum values, and higher values index
	/// currentMod.playersAbilities.
	/// </summary>
	private int addsAbility;

	public UIToggle isAHelmetToggle;

	public UILabel armorModelLabel;

	public UILabel armorAbilitylabel;

	public UISprite armorIcon;

	public GameObject[] armorModels;

	public GameObject[] helmetModels;

	public string[] armorIconsNames;

	/// <summary>
	/// All loaded and created mods. Mod buttons are named with their index in this list, so the
	/// order must stay the same between RefreshMods calls.
	/// </summary>
	public List<ModData> mods = new List<ModData>();

	/// <summary>
	/// Buttons built by RefreshModContent, kept so the next refresh can destroy them before it
	/// builds new ones.
	/// </summary>
	private List<GameObject> createdContentButtons = new List<GameObject>();

	/// <summary>
	/// Buttons built by RefreshMods, kept so the next refresh can destroy them.
	/// </summary>
	private List<GameObject> createdModButtons = new List<GameObject>();

	/// <summary>
	/// Names shown for PlayerClassData.resourceType, which is stored as an index 0 to 2 into this
	/// array.
	/// </summary>
	private string[] resTypes = new string[]
	{
		"Energy",
		"Focus",
		"Rage"
	};

	/// <summary>
	/// Model numbers the weapon model picker steps through; each one must be a valid index into
	/// weaponModels.
	/// </summary>
	public List<int> possibleModels = new List<int>();

	private void Start()
	{
		this.ActivatePanel(0);
		// LoadData switches straight to panel 1 and fills mods, so panel 0 is only the state
		// before loading.
		this.LoadData();
	}

	/// <summary>
	/// Shows only panel panelIndex and hides all the others. Panels used here: 0 start, 1 mod list, 2 mod
	/// content, 3 class, 4 ability, 5 effect, 6 weapon, 7 armour.
	/// </summary>
	private void ActivatePanel(int panelIndex)
	{
		// Every panel is set on each call, so a panel left active by an earlier step cannot stay
		// visible by mistake.
		for (int i = 0; i < this.panels.Length; i++)
		{
			this.panels[i].SetActive(i == panelIndex);
		}
	}

	public void ReturnToAllMods()
	{
		this.ActivatePanel(1);
		// The mod is renamed before it is saved. The file and PlayerPrefs key under the old name
		// are removed so that LoadData does not later load the same mod twice under two names.
		string oldName = this.currentMod.name;
		this.currentMod.name = this.modNameInput.value;
		if (oldName != this.currentMod.name)
		{
			string oldPath = Application.persistentDataPath + "/" + oldName + ".xml";
			if (System.IO.File.Exists(oldPath))
			{
				System.IO.File.Delete(oldPath);
			}
			PlayerPrefs.DeleteKey(oldName);
		}
		// SaveMod writes the file under the new name. RefreshMods then rebuilds the buttons, and
		// through RefreshActiveState it writes a PlayerPrefs flag for every mod, including the new
		// name's key.
		this.SaveMod(this.currentMod);
		this.RefreshMods();
	}

	private void RefreshMods()
	{
		for (int i = 0; i < this.createdModButtons.Count; i++)
		{
			UnityEngine.Object.Destroy(this.createdModButtons[i]);
		}
		this.createdModButtons.Clear();
		for (int i = 0; i < this.mods.Count; i++)
		{
			GameObject modButton = NGUITools.AddChild(this.modsParent, this.modsPrefab);
			modButton.SetActive(true);
			this.createdModButtons.Add(modButton);
			// Lays the buttons out in two columns. Repeat(i, 2) gives 0 or 1 for x, and integer i
			// / 2 gives the row. For example, i = 0 sits at (-450, 320), i = 1 at (400, 320), and
			// i = 3 at (400, 200).
			modButton.transform.localPosition = new Vector3((float)Mathf.RoundToInt(Mathf.Repeat((float)i, 2f)) * 850f - 450f, 320f - (float)(i / 2) * 120f, 0f);
			// The button name is the mod's index in mods; DeleteMod, EditMod and OnModActive turn
			// it back into an index with Convert.ToInt32.
			modButton.name = i.ToString();
			modButton.transform.Find("name").GetComponent<UILabel>().text = this.mods[i].name;
			UIToggle activeToggle = modButton.GetComponentInChildren<UIToggle>();
			activeToggle.value = this.mods[i].isActivated;
		}
		this.RefreshActiveState();
	}

	public void DeleteMod(GameObject go)
	{
		int index = Convert.ToInt32(go.name);
		// Searches the saved files for one whose name without extension equals the mod's name. If
		// several match, the last one found is deleted; if none match, no file is removed, and a
		// mod that was never saved is only dropped from the list.
		string[] files = System.IO.Directory.GetFiles(Application.persistentDataPath, "*.xml");
		int matchingFileIndex = -1;
		for (int i = 0; i < files.Length; i++)
		{
			if (System.IO.Path.GetFileNameWithoutExtension(files[i]) == this.mods[index].name)
			{
				matchingFileIndex = i;
			}
		}
		if (matchingFileIndex >= 0)
		{
			System.IO.File.Delete(files[matchingFileIndex]);
		}
		if (PlayerPrefs.HasKey(this.mods[index].name))
		{
			PlayerPrefs.DeleteKey(this.mods[index].name);
		}
		// The mod is removed before the refresh, so the rebuilt buttons get names that match the
		// new indices.
		this.mods.RemoveAt(index);
		this.RefreshMods();
	}

	public void EditMod(GameObject go)
	{
		int index = Convert.ToInt32(go.name);
		// The mod is used by reference, so everything changed on panel 2 goes straight into
		// mods[index].
		this.currentMod = this.mods[index];
		this.ActivatePanel(2);
		this.modNameInput.value = this.currentMod.name;
		this.RefreshModContent();
	}

	public void ReturnToMainMenu()
	{
	}

	public void OnModActive(GameObject go)
	{
		// The toggle sits on a child of the mod button, so the parent object's name gives the mod
		// index.
		int index = Convert.ToInt32(go.transform.parent.gameObject.name);
		this.mods[index].isActivated = go.GetComponent<UIToggle>().value;
		// The flag is written as soon as the toggle changes, so it holds even if the mod itself is
		// never saved again.
		PlayerPrefs.SetInt(this.mods[index].name, this.mods[index].isActivated ? 1 : 0);
	}

	private void RefreshActiveState()
	{
		for (int i = 0; i < this.mods.Count; i++)
		{
			// Flags are keyed by mod name alone, so two mods with the same name share one
			// PlayerPrefs entry and the later mod in the list sets its value.
			PlayerPrefs.SetInt(this.mods[i].name, this.mods[i].isActivated ? 1 : 0);
		}
	}

	public void CreateNewMod()
	{
		// No more than 12 mods can exist; once there are 12, the call does nothing and stays on
		// the current panel.
		if (this.mods.Count >= 12)
		{
			return;
		}
		this.currentMod = new ModData();
		this.ActivatePanel(2);
		// Random.Range with int bounds leaves out the upper bound, so the suffix runs from 0 to
		// 998.
		this.modNameInput.value = "Unnamed" + UnityEngine.Random.Range(0, 999);
		this.currentMod.name = this.modNameInput.value;
		// The new mod is in mods at once, but no file exists for it until ReturnToAllMods calls
		// SaveMod.
		this.mods.Add(this.currentMod);
		this.RefreshModContent();
	}

	private void RefreshModContent()
	{
		for (int i = 0; i < this.createdContentButtons.Count; i++)
		{
			UnityEngine.Object.Destroy(this.createdContentButtons[i]);
		}
		this.createdContentButtons.Clear();
		// Buttons are built in a fixed order: classes, then abilities, then weapons, then armour.
		// Each button name is its running position across all four groups, and DeleteContent and
		// EditPlayerClass map that position back by subtracting the sizes of the earlier groups.
		for (int i = 0; i < this.currentMod.playerClasses.Count; i++)
		{
			GameObject classButton = NGUITools.AddChild(this.modContentParent, this.modContentPrefab);
			classButton.SetActive(true);
			classButton.transform.Find("name").GetComponent<UILabel>().text = "Player class: " + this.currentMod.playerClasses[i].name;
			this.createdContentButtons.Add(classButton);
			// Since the count is read after the Add, the first button gets y = 273 - (65 - 1) =
			// 209 and the second gets 273 - 129 = 144, so buttons sit 65 units apart.
			classButton.transform.localPosition = new Vector3(0f, 273f - (65f * (float)this.createdContentButtons.Count - 1f), 0f);
			classButton.name = (this.createdContentButtons.Count - 1).ToString();
		}
		for (int i = 0; i < this.currentMod.playersAbilities.Count; i++)
		{
			GameObject abilityButton = NGUITools.AddChild(this.modContentParent, this.modContentPrefab);
			abilityButton.SetActive(true);
			abilityButton.transform.Find("name").GetComponent<UILabel>().text = "Player ability: " + this.currentMod.playersAbilities[i].name;
			this.createdContentButtons.Add(abilityButton);
			abilityButton.transform.localPosition = new Vector3(0f, 273f - (65f * (float)this.createdContentButtons.Count - 1f), 0f);
			abilityButton.name = (this.createdContentButtons.Count - 1).ToString();
		}
		for (int i = 0; i < this.currentMod.customWeapons.Count; i++)
		{
			GameObject weaponButton = NGUITools.AddChild(this.modContentParent, this.modContentPrefab);
			weaponButton.SetActive(true);
			weaponButton.transform.Find("name").GetComponent<UILabel>().text = "Weapon: " + this.currentMod.customWeapons[i].name;
			this.createdContentButtons.Add(weaponButton);
			weaponButton.transform.localPosition = new Vector3(0f, 273f - (65f * (float)this.createdContentButtons.Count - 1f), 0f);
			weaponButton.name = (this.createdContentButtons.Count - 1).ToString();
		}
		for (int i = 0; i < this.currentMod.customArmor.Count; i++)
		{
			GameObject armorButton = NGUITools.AddChild(this.modContentParent, this.modContentPrefab);
			armorButton.SetActive(true);
			armorButton.transform.Find("name").GetComponent<UILabel>().text = "Armor: " + this.currentMod.customArmor[i].name;
			this.createdContentButtons.Add(armorButton);
			armorButton.transform.localPosition = new Vector3(0f, 273f - (65f * (float)this.createdContentButtons.Count - 1f), 0f);
			armorButton.name = (this.createdContentButtons.Count - 1).ToString();
		}
	}

	public void DeleteContent(GameObject go)
	{
		// Example: with 2 classes, 3 abilities and 1 weapon, index 4 falls in the ability range
		// and becomes ability 2, and index 5 becomes weapon 0. An index beyond all four ranges
		// does nothing.
		int contentIndex = Convert.ToInt32(go.name);
		if (contentIndex < this.currentMod.playerClasses.Count)
		{
			this.currentMod.playerClasses.RemoveAt(contentIndex);
			this.RefreshModContent();
			return;
		}
		if (contentIndex >= this.currentMod.playerClasses.Count && contentIndex < this.currentMod.playerClasses.Count + this.currentMod.playersAbilities.Count)
		{
			contentIndex -= this.currentMod.playerClasses.Count;
			this.currentMod.playersAbilities.RemoveAt(contentIndex);
			this.RefreshModContent();
			return;
		}
		if (contentIndex >= this.currentMod.playerClasses.Count + this.currentMod.playersAbilities.Count && contentIndex < this.currentMod.playerClasses.Count + this.currentMod.playersAbilities.Count + this.currentMod.customWeapons.Count)
		{
			contentIndex -= this.currentMod.playerClasses.Count + this.currentMod.playersAbilities.Count;
			this.currentMod.customWeapons.RemoveAt(contentIndex);
			// The seven parallel weapon lists lose the same index as customWeapons, so every list
			// keeps lining up with its weapon.
			this.currentMod.weapCredCosts.RemoveAt(contentIndex);
			this.currentMod.weapEffects.RemoveAt(contentIndex);
			this.currentMod.weapExpRadiuses.RemoveAt(contentIndex);
			this.currentMod.weapsIsExp.RemoveAt(contentIndex);
			this.currentMod.weapSkins.RemoveAt(contentIndex);
			this.currentMod.weapIsAddEff.RemoveAt(contentIndex);
			this.currentMod.weapProfiles.RemoveAt(contentIndex);
			// Classes point at weapons through the combined index (built-in count + custom
			// position). A class that used the deleted weapon falls back to 0, and classes
			// pointing past it move down by one so they keep the same weapon. Example: with 10
			// built-ins, deleting custom 1 sends startweapon 11 to 0 and 12 to 11.
			for (int j = 0; j < this.currentMod.playerClasses.Count; j++)
			{
				ModData.PlayerClassData pclass = this.currentMod.playerClasses[j];
				if (pclass.startweapon == Character.weaponsData.Length + contentIndex)
				{
					pclass.startweapon = 0;
				}
				else if (pclass.startweapon > Character.weaponsData.Length + contentIndex)
				{
					pclass.startweapon--;
				}
				// The changed entry is stored back at j so the list holds the new startweapon.
				this.currentMod.playerClasses[j] = pclass;
			}
			this.RefreshModContent();
			return;
		}
		if (contentIndex >= this.currentMod.playerClasses.Count + this.currentMod.playersAbilities.Count + this.currentMod.customWeapons.Count && contentIndex < this.currentMod.playerClasses.Count + this.currentMod.playersAbilities.Count + this.currentMod.customWeapons.Count + this.currentMod.customArmor.Count)
		{
			contentIndex -= this.currentMod.playerClasses.Count + this.currentMod.playersAbilities.Count + this.currentMod.customWeapons.Count;
			// Armour keeps two parallel lists besides customArmor, and they lose the same index.
			this.currentMod.customArmor.RemoveAt(contentIndex);
			this.currentMod.armorCredCosts.RemoveAt(contentIndex);
			this.currentMod.armorAbilities.RemoveAt(contentIndex);
			this.RefreshModContent();
			return;
		}
	}

	public void EditPlayerClass(GameObject go)
	{
		// Opens the editor for whichever group the combined index falls in, using the same ranges
		// as DeleteContent.
		int contentIndex = Convert.ToInt32(go.name);
		if (contentIndex < this.currentMod.playerClasses.Count)
		{
			this.ActivatePanel(3);
			this.currentPclass = this.currentMod.playerClasses[contentIndex];
			this.savedSpot = contentIndex;
			// The class is taken out of the list while it is edited, and ReturnToModInfo inserts
			// it back at savedSpot. Weapon and ability indices do not depend on the class list, so
			// their pickers still resolve correctly.
			this.currentMod.playerClasses.RemoveAt(contentIndex);
			this.RefreshSoldierInfo();
			return;
		}
		if (contentIndex >= this.currentMod.playerClasses.Count && contentIndex < this.currentMod.playerClasses.Count + this.currentMod.playersAbilities.Count)
		{
			contentIndex -= this.currentMod.playerClasses.Count;
			this.savedSpot = contentIndex;
			this.ActivatePanel(4);
			this.currentAbility = this.currentMod.playersAbilities[contentIndex];
			this.currentMod.playersAbilities.RemoveAt(contentIndex);
			this.RefreshAbilityInfo();
			return;
		}
		if (contentIndex >= this.currentMod.playerClasses.Count + this.currentMod.playersAbilities.Count && contentIndex < this.currentMod.playerClasses.Count + this.currentMod.playersAbilities.Count + this.currentMod.customWeapons.Count)
		{
			this.ActivatePanel(6);
			contentIndex -= this.currentMod.playerClasses.Count + this.currentMod.playersAbilities.Count;
			this.savedSpot = contentIndex;
			this.currentWeapon = this.currentMod.customWeapons[contentIndex];
			this.credCostWeap = this.currentMod.weapCredCosts[contentIndex];
			// All eight weapon values are copied into the working fields before anything is
			// removed, because RemoveAt shifts the later entries.
			this.weapEffect = this.currentMod.weapEffects[contentIndex];
			this.expRadius = this.currentMod.weapExpRadiuses[contentIndex];
			this.isExplosive = this.currentMod.weapsIsExp[contentIndex];
			this.weaponSkin = this.currentMod.weapSkins[contentIndex];
			this.weapAddEff = this.currentMod.weapIsAddEff[contentIndex];
			this.currentWeapProfile = this.currentMod.weapProfiles[contentIndex];
			this.currentMod.customWeapons.RemoveAt(contentIndex);
			this.currentMod.weapCredCosts.RemoveAt(contentIndex);
			this.currentMod.weapEffects.RemoveAt(contentIndex);
			this.currentMod.weapExpRadiuses.RemoveAt(contentIndex);
			this.currentMod.weapsIsExp.RemoveAt(contentIndex);
			this.currentMod.weapSkins.RemoveAt(contentIndex);
			this.currentMod.weapIsAddEff.RemoveAt(contentIndex);
			this.currentMod.weapProfiles.RemoveAt(contentIndex);
			this.RefreshWeaponWindow();
			return;
		}
		if (contentIndex >= this.currentMod.playerClasses.Count + this.currentMod.playersAbilities.Count + this.currentMod.customWeapons.Count && contentIndex < this.currentMod.playerClasses.Count + this.currentMod.playersAbilities.Count + this.currentMod.customWeapons.Count + this.currentMod.customArmor.Count)
		{
			this.ActivatePanel(7);
			contentIndex -= this.currentMod.playerClasses.Count + this.currentMod.playersAbilities.Count + this.currentMod.customWeapons.Count;
			this.savedSpot = contentIndex;
			// The armour's cost and ability are copied out before the three parallel lists drop
			// this index.
			this.currentArmor = this.currentMod.customArmor[contentIndex];
			this.credCostArmor = this.currentMod.armorCredCosts[contentIndex];
			this.addsAbility = this.currentMod.armorAbilities[contentIndex];
			this.currentMod.customArmor.RemoveAt(contentIndex);
			this.currentMod.armorCredCosts.RemoveAt(contentIndex);
			this.currentMod.armorAbilities.RemoveAt(contentIndex);
			this.RefreshArmorWindow();
			return;
		}
	}

	public void ReturnToModInfo()
	{
		this.ActivatePanel(2);
		// Only the name is read from the UI here; icon, color, weapon, resource and abilities were
		// already written to currentPclass by their Next and Prev handlers.
		this.currentPclass.name = this.pCLassNameInput.value;
		if (this.savedSpot >= 0)
		{
			this.currentMod.playerClasses.Insert(this.savedSpot, this.currentPclass);
		}
		else
		{
			this.currentMod.playerClasses.Add(this.currentPclass);
		}
		this.RefreshModContent();
	}

	public void NewSoldierClass()
	{
		this.ActivatePanel(3);
		// Seven ability slots start at 0, the first ChosenAction value, and the start weapon is 0,
		// the first built-in weapon.
		this.currentPclass = new ModData.PlayerClassData
		{
			name = "Unnamed" + UnityEngine.Random.Range(0, 999),
			abilities = new int[7],
			icon = 0,
			iconColor = 0,
			resourceType = 0,
			startweapon = 0
		};
		this.savedSpot = -1;
		this.RefreshSoldierInfo();
	}

	private void RefreshSoldierInfo()
	{
		this.pCLassNameInput.value = this.currentPclass.name;
		// The start weapon uses the combined index: values below the built-in count name a
		// built-in weapon, and values above it name a custom weapon. For example, with 10
		// built-ins, 12 shows customWeapons[2].
		if (this.currentPclass.startweapon < Character.weaponsData.Length)
		{
			this.classweaponLabel.text = Character.weaponsData[this.currentPclass.startweapon].name;
		}
		else
		{
			this.classweaponLabel.text = this.currentMod.customWeapons[this.currentPclass.startweapon - Character.weaponsData.Length].name;
		}
		this.classResourceLabel.text = this.resTypes[this.currentPclass.resourceType];
		// Each of the seven slots uses the combined ability range: values below the ChosenAction
		// name count are cast to that enum, and the rest index playersAbilities after the enum
		// count is subtracted.
		for (int i = 0; i < 7; i++)
		{
			if (this.currentPclass.abilities[i] < Enum.GetNames(typeof(ChosenAction)).Length)
			{
				this.classabilitiesLabels[i].text = ((ChosenAction)this.currentPclass.abilities[i]).ToString();
			}
			else
			{
				this.classabilitiesLabels[i].text = this.currentMod.playersAbilities[this.currentPclass.abilities[i] - Enum.GetNames(typeof(ChosenAction)).Length].name;
			}
		}
		// icon and iconColor are stored as indices into the static arrays, so reordering either
		// array changes what every saved class shows.
		this.pClassICon.spriteName = SteamWorkshopManager.classPossibleIcons[this.currentPclass.icon];
		this.pclassColorSprite.color = SteamWorkshopManager.classPossibleColors[this.currentPclass.iconColor];
	}

	public void NextPClassIcon()
	{
		// Mathf.Repeat wraps the value into 0 to length-1. With the 56 icon names, 55 + 1 becomes
		// 0, and in PrevPClassIcon, 0 - 1 becomes 55.
		this.currentPclass.icon = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentPclass.icon + 1), (float)SteamWorkshopManager.classPossibleIcons.Length));
		this.pClassICon.spriteName = SteamWorkshopManager.classPossibleIcons[this.currentPclass.icon];
	}

	public void PrevPClassIcon()
	{
		this.currentPclass.icon = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentPclass.icon - 1), (float)SteamWorkshopManager.classPossibleIcons.Length));
		this.pClassICon.spriteName = SteamWorkshopManager.classPossibleIcons[this.currentPclass.icon];
	}

	public void NextPClassColor()
	{
		this.currentPclass.iconColor = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentPclass.iconColor + 1), (float)SteamWorkshopManager.classPossibleColors.Length));
		this.pclassColorSprite.color = SteamWorkshopManager.classPossibleColors[this.currentPclass.iconColor];
		// The color goes on both the swatch and the icon sprite, so the preview matches the chosen
		// color.
		this.pClassICon.color = SteamWorkshopManager.classPossibleColors[this.currentPclass.iconColor];
	}

	public void PrevPClassColor()
	{
		this.currentPclass.iconColor = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentPclass.iconColor - 1), (float)SteamWorkshopManager.classPossibleColors.Length));
		this.pclassColorSprite.color = SteamWorkshopManager.classPossibleColors[this.currentPclass.iconColor];
		this.pClassICon.color = SteamWorkshopManager.classPossibleColors[this.currentPclass.iconColor];
	}

	public void NextAbility(GameObject go)
	{
		// The button name is the slot number 0 to 6 and indexes both abilities and
		// classabilitiesLabels.
		int abilitySlot = Convert.ToInt32(go.name);
		// The range covers every ChosenAction value and then every ability in the mod. With, say,
		// 20 enum names and 3 mod abilities, values run from 0 to 22, and 22 + 1 wraps back to 0.
		int maxValue = Enum.GetNames(typeof(ChosenAction)).Length + this.currentMod.playersAbilities.Count;
		this.currentPclass.abilities[abilitySlot] = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentPclass.abilities[abilitySlot] + 1), (float)maxValue));
		if (this.currentPclass.abilities[abilitySlot] < Enum.GetNames(typeof(ChosenAction)).Length)
		{
			this.classabilitiesLabels[abilitySlot].text = ((ChosenAction)this.currentPclass.abilities[abilitySlot]).ToString();
		}
		else
		{
			this.classabilitiesLabels[abilitySlot].text = this.currentMod.playersAbilities[this.currentPclass.abilities[abilitySlot] - Enum.GetNames(typeof(ChosenAction)).Length].name;
		}
	}

	public void PrevAbility(GameObject go)
	{
		int abilitySlot = Convert.ToInt32(go.name);
		int maxValue = Enum.GetNames(typeof(ChosenAction)).Length + this.currentMod.playersAbilities.Count;
		// Mirrors NextAbility with a step of -1, so 0 wraps to the last mod ability, or to the
		// last enum value when the mod has none.
		this.currentPclass.abilities[abilitySlot] = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentPclass.abilities[abilitySlot] - 1), (float)maxValue));
		if (this.currentPclass.abilities[abilitySlot] < Enum.GetNames(typeof(ChosenAction)).Length)
		{
			this.classabilitiesLabels[abilitySlot].text = ((ChosenAction)this.currentPclass.abilities[abilitySlot]).ToString();
		}
		else
		{
			this.classabilitiesLabels[abilitySlot].text = this.currentMod.playersAbilities[this.currentPclass.abilities[abilitySlot] - Enum.GetNames(typeof(ChosenAction)).Length].name;
		}
	}

	public void NextPCLassWeapon()
	{
		// Steps through built-in weapons, then custom weapons, then back to 0. With 10 built-ins
		// and 2 customs: 8→9, 9→10 (custom 0), 10→11, 11→0. With no customs, 9 goes straight to 0.
		if (this.currentPclass.startweapon < Character.weaponsData.Length - 1)
		{
			this.currentPclass.startweapon++;
			this.classweaponLabel.text = Character.weaponsData[this.currentPclass.startweapon].name;
			return;
		}
		if (this.currentPclass.startweapon - Character.weaponsData.Length < this.currentMod.customWeapons.Count - 1)
		{
			this.currentPclass.startweapon++;
			this.classweaponLabel.text = this.currentMod.customWeapons[this.currentPclass.startweapon - Character.weaponsData.Length].name;
			return;
		}
		this.currentPclass.startweapon = 0;
		this.classweaponLabel.text = Character.weaponsData[this.currentPclass.startweapon].name;
	}

	public void PrevPClassWeapon()
	{
		if (this.currentPclass.startweapon > 0)
		{
			this.currentPclass.startweapon--;
			if (this.currentPclass.startweapon < Character.weaponsData.Length)
			{
				this.classweaponLabel.text = Character.weaponsData[this.currentPclass.startweapon].name;
				return;
			}
			this.classweaponLabel.text = this.currentMod.customWeapons[this.currentPclass.startweapon - Character.weaponsData.Length].name;
			return;
		}
		else
		{
			// From 0 the index wraps to the last combined weapon. That is the last custom weapon
			// when any exist, and otherwise the last built-in, which the check below then labels.
			this.currentPclass.startweapon = Character.weaponsData.Length + this.currentMod.customWeapons.Count - 1;
			if (this.currentPclass.startweapon < Character.weaponsData.Length)
			{
				this.classweaponLabel.text = Character.weaponsData[this.currentPclass.startweapon].name;
				return;
			}
			this.classweaponLabel.text = this.currentMod.customWeapons[this.currentPclass.startweapon - Character.weaponsData.Length].name;
		}
	}

	public void NextPCLassResource()
	{
		// Wraps over the three resource names, so 2 + 1 becomes 0 and, in PrevPClassResource, 0 -
		// 1 becomes 2.
		this.currentPclass.resourceType = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentPclass.resourceType + 1), (float)this.resTypes.Length));
		this.classResourceLabel.text = this.resTypes[this.currentPclass.resourceType];
	}

	public void PrevPClassResource()
	{
		this.currentPclass.resourceType = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentPclass.resourceType - 1), (float)this.resTypes.Length));
		this.classResourceLabel.text = this.resTypes[this.currentPclass.resourceType];
	}

	public void CreateNewAbility()
	{
		this.ActivatePanel(4);
		// A new ability starts as an Attack costing 2 AP, with eight zeroed abilitySpecData slots
		// and an empty Effect, so every type's fields can index the array safely.
		this.currentAbility = new ModData.AbilityData
		{
			apCost = 2,
			type = ModData.AbilityType.Attack,
			name = "Unnamed" + UnityEngine.Random.Range(0, 999),
			abilitySpecData = new int[8],
			addedEffect = new Effect(),
			resourceCost = 0
		};
		// RefreshAbilityInfo does not read savedSpot, so setting it after the refresh gives the
		// same result.
		this.RefreshAbilityInfo();
		this.savedSpot = -1;
	}

	private void RefreshAbilityInfo()
	{
		this.abilityNameInput.value = this.currentAbility.name;
		this.resourceCost.value = this.currentAbility.resourceCost.ToString();
		this.abilityIconSprite.spriteName = SteamWorkshopManager.classPossibleIcons[this.currentAbility.icon];
		this.abilityApCostLabel.text = this.currentAbility.apCost.ToString();
		this.abilityTypeLabel.text = this.currentAbility.type.ToString();
		this.abOneTimeUse.value = this.currentAbility.oneTimeUse;
		// abilitySpecData is read per type. Attack uses 0 amount, 1 accuracy, 2 damage, 3 crit.
		// Self and Ally use 0 heal, 1 the abBuffResrest value, 2 effect index. Grenade uses 0
		// damage, 1 radius, 2 throw range, 3 area flag (1 is on), 4 effect index. Passive uses all
		// 8. DirectApply uses 0 damage, 1 the abDirectPsi value, 2 effect index.
		switch (this.currentAbility.type)
		{
		case ModData.AbilityType.Attack:
			this.abAttackAmount.text = this.currentAbility.abilitySpecData[0].ToString();
			this.abAttackAddEffect.value = this.currentAbility.addEffect;
			this.abAccBonus.value = this.currentAbility.abilitySpecData[1].ToString();
			this.abDamagebonus.value = this.currentAbility.abilitySpecData[2].ToString();
			this.abCritChance.value = this.currentAbility.abilitySpecData[3].ToString();
			break;
		case ModData.AbilityType.Self:
		case ModData.AbilityType.Ally:
			this.abBuffHeal.value = this.currentAbility.abilitySpecData[0].ToString();
			this.abBuffResrest.value = this.currentAbility.abilitySpecData[1].ToString();
			this.abBuffSpecEffectLabel.text = this.buffSPecEffectsNames[this.currentAbility.abilitySpecData[2]];
			this.abABuffAddEffect.value = this.currentAbility.addEffect;
			break;
		case ModData.AbilityType.Grenade:
			this.abGrenadeDamage.value = this.currentAbility.abilitySpecData[0].ToString();
			this.abGrenadeRadius.value = this.currentAbility.abilitySpecData[1].ToString();
			this.abGrenadeThrowRange.value = this.currentAbility.abilitySpecData[2].ToString();
			this.abGreanadeAddEffect.value = this.currentAbility.addEffect;
			this.abGrenadeAreaEffect.value = (this.currentAbility.abilitySpecData[3] == 1);
			this.abGrenadeSpecEffectLabel.text = this.grenadeSpecEffectNames[this.currentAbility.abilitySpecData[4]];
			break;
		case ModData.AbilityType.Passive:
		{
			for (int i = 0; i < 8; i++)
			{
				this.abPassiveStats[i].value = this.currentAbility.abilitySpecData[i].ToString();
			}
			break;
		}
		case ModData.AbilityType.DirectApply:
			this.abDirectDamage.value = this.currentAbility.abilitySpecData[0].ToString();
			this.abDirectPsi.value = this.currentAbility.abilitySpecData[1].ToString();
			this.abDirectAddEffect.value = this.currentAbility.addEffect;
			this.abDirectSpecEffectLabel.text = this.directSpecEffectNames[this.currentAbility.abilitySpecData[2]];
			break;
		}
		// Shows only the sub-panel for the current type; Self gets sub-panel 1 as well, after this
		// loop has set the others.
		for (int i = 0; i < this.abTypesSubPanels.Length; i++)
		{
			this.abTypesSubPanels[i].SetActive((int)this.currentAbility.type == i);
		}
		if (this.currentAbility.type == ModData.AbilityType.Self)
		{
			this.abTypesSubPanels[1].SetActive(true);
		}
	}

	public void NextAbilityIcon()
	{
		this.currentAbility.icon = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentAbility.icon + 1), (float)SteamWorkshopManager.classPossibleIcons.Length));
		this.abilityIconSprite.spriteName = SteamWorkshopManager.classPossibleIcons[this.currentAbility.icon];
	}

	public void PrevAbilityIcon()
	{
		this.currentAbility.icon = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentAbility.icon - 1), (float)SteamWorkshopManager.classPossibleIcons.Length));
		this.abilityIconSprite.spriteName = SteamWorkshopManager.classPossibleIcons[this.currentAbility.icon];
	}

	public void NextAttackAmount()
	{
		// The attack amount wraps over 0 to 5: 5 + 1 becomes 0 and, in PrevAttackAmount, 0 - 1
		// becomes 5.
		this.currentAbility.abilitySpecData[0] = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentAbility.abilitySpecData[0] + 1), 6f));
		this.abAttackAmount.text = this.currentAbility.abilitySpecData[0].ToString();
	}

	public void PrevAttackAmount()
	{
		this.currentAbility.abilitySpecData[0] = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentAbility.abilitySpecData[0] - 1), 6f));
		this.abAttackAmount.text = this.currentAbility.abilitySpecData[0].ToString();
	}

	public void AddApCost()
	{
		// AP cost is kept between 0 and 2 by this cap and the floor in RemoveApCost; the label is
		// rewritten even when the value does not change.
		if (this.currentAbility.apCost < 2)
		{
			this.currentAbility.apCost++;
		}
		this.abilityApCostLabel.text = this.currentAbility.apCost.ToString();
	}

	public void RemoveApCost()
	{
		if (this.currentAbility.apCost > 0)
		{
			this.currentAbility.apCost--;
		}
		this.abilityApCostLabel.text = this.currentAbility.apCost.ToString();
	}

	public void NextAbType()
	{
		// Cycles through the five ability types. The input fields are reset to defaults below, but
		// abilitySpecData keeps its old values, except slot 2 for buff and direct types, until
		// ReturnFromAbility reads the fields back.
		this.currentAbility.type = (ModData.AbilityType)Mathf.RoundToInt(Mathf.Repeat((float)((int)(this.currentAbility.type + 1)), 5f));
		this.abilityTypeLabel.text = this.currentAbility.type.ToString();
		for (int i = 0; i < this.abTypesSubPanels.Length; i++)
		{
			this.abTypesSubPanels[i].SetActive((int)this.currentAbility.type == i);
		}
		if (this.currentAbility.type == ModData.AbilityType.Self)
		{
			this.abTypesSubPanels[1].SetActive(true);
		}
		switch (this.currentAbility.type)
		{
		case ModData.AbilityType.Attack:
			// Attack's amount lives in a label, not an input, so ReturnFromAbility reads this "1"
			// back into slot 0 while the other slots come from the inputs.
			this.abAttackAmount.text = "1";
			this.abAttackAddEffect.value = false;
			this.abAccBonus.value = "0";
			this.abDamagebonus.value = "0";
			this.abCritChance.value = "0";
			break;
		case ModData.AbilityType.Self:
		case ModData.AbilityType.Ally:
			this.abBuffHeal.value = "0";
			this.abBuffResrest.value = "0";
			this.abBuffSpecEffectLabel.text = this.buffSPecEffectsNames[0];
			this.abABuffAddEffect.value = false;
			this.currentAbility.abilitySpecData[2] = 0;
			// Effect previews of the other types are hidden and the buff preview at index 0 is
			// shown, to match slot 2 being reset to 0.
			for (int i = 0; i < this.SpecEffectsDirect.Length; i++)
			{
				this.SpecEffectsDirect[i].SetActive(false);
			}
			for (int i = 0; i < this.SpecEffectsGrenade.Length; i++)
			{
				this.SpecEffectsGrenade[i].SetActive(false);
			}
			this.specEffectsBuff[0].SetActive(true);
			break;
		case ModData.AbilityType.Grenade:
			this.abGrenadeDamage.value = "0";
			this.abGrenadeRadius.value = "0";
			this.abGrenadeThrowRange.value = "0";
			this.abGreanadeAddEffect.value = false;
			this.abGrenadeAreaEffect.value = false;
			for (int i = 0; i < this.specEffectsBuff.Length; i++)
			{
				this.specEffectsBuff[i].SetActive(false);
			}
			for (int i = 0; i < this.SpecEffectsDirect.Length; i++)
			{
				this.SpecEffectsDirect[i].SetActive(false);
			}
			// Grenade keeps its effect index in slot 4, which is not reset here, but the preview
			// shown is entry 0.
			this.SpecEffectsGrenade[0].SetActive(true);
			break;
		case ModData.AbilityType.Passive:
			for (int i = 0; i < 8; i++)
			{
				this.abPassiveStats[i].value = "0";
			}
			break;
		case ModData.AbilityType.DirectApply:
			this.abDirectDamage.value = "0";
			this.abDirectPsi.value = "0";
			this.abDirectAddEffect.value = false;
			for (int i = 0; i < this.specEffectsBuff.Length; i++)
			{
				this.specEffectsBuff[i].SetActive(false);
			}
			for (int i = 0; i < this.SpecEffectsGrenade.Length; i++)
			{
				this.SpecEffectsGrenade[i].SetActive(false);
			}
			// Slot 2 is reset so the direct effect index matches preview 0, which is shown next.
			this.currentAbility.abilitySpecData[2] = 0;
			this.SpecEffectsDirect[0].SetActive(true);
			break;
		}
	}

	public void PrevAbType()
	{
		// Same steps as NextAbType but going back one type; 0 - 1 wraps to 4 through Repeat over
		// 5. Any change to the per-type resets has to be made in both methods.
		this.currentAbility.type = (ModData.AbilityType)Mathf.RoundToInt(Mathf.Repeat((float)((int)(this.currentAbility.type - 1)), 5f));
		this.abilityTypeLabel.text = this.currentAbility.type.ToString();
		for (int i = 0; i < this.abTypesSubPanels.Length; i++)
		{
			this.abTypesSubPanels[i].SetActive((int)this.currentAbility.type == i);
		}
		if (this.currentAbility.type == ModData.AbilityType.Self)
		{
			this.abTypesSubPanels[1].SetActive(true);
		}
		switch (this.currentAbility.type)
		{
		case ModData.AbilityType.Attack:
			this.abAttackAmount.text = "1";
			this.abAttackAddEffect.value = false;
			this.abAccBonus.value = "0";
			this.abDamagebonus.value = "0";
			this.abCritChance.value = "0";
			break;
		case ModData.AbilityType.Self:
		case ModData.AbilityType.Ally:
			this.abBuffHeal.value = "0";
			this.abBuffResrest.value = "0";
			this.abBuffSpecEffectLabel.text = this.buffSPecEffectsNames[0];
			this.abABuffAddEffect.value = false;
			this.currentAbility.abilitySpecData[2] = 0;
			for (int i = 0; i < this.SpecEffectsDirect.Length; i++)
			{
				this.SpecEffectsDirect[i].SetActive(false);
			}
			for (int i = 0; i < this.SpecEffectsGrenade.Length; i++)
			{
				this.SpecEffectsGrenade[i].SetActive(false);
			}
			this.specEffectsBuff[0].SetActive(true);
			break;
		case ModData.AbilityType.Grenade:
			this.abGrenadeDamage.value = "0";
			this.abGrenadeRadius.value = "0";
			this.abGrenadeThrowRange.value = "0";
			this.abGreanadeAddEffect.value = false;
			this.abGrenadeAreaEffect.value = false;
			for (int i = 0; i < this.specEffectsBuff.Length; i++)
			{
				this.specEffectsBuff[i].SetActive(false);
			}
			for (int i = 0; i < this.SpecEffectsDirect.Length; i++)
			{
				this.SpecEffectsDirect[i].SetActive(false);
			}
			this.SpecEffectsGrenade[0].SetActive(true);
			break;
		case ModData.AbilityType.Passive:
			for (int i = 0; i < 8; i++)
			{
				this.abPassiveStats[i].value = "0";
			}
			break;
		case ModData.AbilityType.DirectApply:
			this.abDirectDamage.value = "0";
			this.abDirectPsi.value = "0";
			this.abDirectAddEffect.value = false;
			for (int i = 0; i < this.specEffectsBuff.Length; i++)
			{
				this.specEffectsBuff[i].SetActive(false);
			}
			for (int i = 0; i < this.SpecEffectsGrenade.Length; i++)
			{
				this.SpecEffectsGrenade[i].SetActive(false);
			}
			this.currentAbility.abilitySpecData[2] = 0;
			this.SpecEffectsDirect[0].SetActive(true);
			break;
		}
	}

	public void AddEffectAbility(GameObject go)
	{
		// Acts only when the toggle turns on. The effect panel then opens on a fresh Effect, which
		// replaces addedEffect once ReturnFromEffect runs. Turning the toggle off changes only the
		// addEffect flag, which is read on return.
		if (go.GetComponent<UIToggle>().value)
		{
			this.addeffectTo = 0;
			this.currentEffect = new Effect();
			this.ActivatePanel(5);
			this.RefreshEffectWindow();
		}
	}

	public void AddAreaEffectAbility()
	{
	}

	public void NextSpecEffectAbilityBuffType()
	{
		for (int i = 0; i < this.specEffectsBuff.Length; i++)
		{
			this.specEffectsBuff[i].SetActive(false);
		}
		// Wraps over specEffectsBuff.Length, so each index is a valid preview;
		// buffSPecEffectsNames must have an entry for every one.
		this.currentAbility.abilitySpecData[2] = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentAbility.abilitySpecData[2] + 1), (float)this.specEffectsBuff.Length));
		this.specEffectsBuff[this.currentAbility.abilitySpecData[2]].SetActive(true);
		this.abBuffSpecEffectLabel.text = this.buffSPecEffectsNames[this.currentAbility.abilitySpecData[2]];
	}

	public void PrevSpecEffectAbilityBuffType()
	{
		for (int i = 0; i < this.specEffectsBuff.Length; i++)
		{
			this.specEffectsBuff[i].SetActive(false);
		}
		this.currentAbility.abilitySpecData[2] = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentAbility.abilitySpecData[2] - 1), (float)this.specEffectsBuff.Length));
		this.specEffectsBuff[this.currentAbility.abilitySpecData[2]].SetActive(true);
		this.abBuffSpecEffectLabel.text = this.buffSPecEffectsNames[this.currentAbility.abilitySpecData[2]];
	}

	public void NextSpecEffectAbilityDirectType()
	{
		for (int i = 0; i < this.SpecEffectsDirect.Length; i++)
		{
			this.SpecEffectsDirect[i].SetActive(false);
		}
		// Slot 2 doubles as the direct effect index, the same slot the buff pickers use for their
		// type.
		this.currentAbility.abilitySpecData[2] = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentAbility.abilitySpecData[2] + 1), (float)this.SpecEffectsDirect.Length));
		this.SpecEffectsDirect[this.currentAbility.abilitySpecData[2]].SetActive(true);
		this.abDirectSpecEffectLabel.text = this.directSpecEffectNames[this.currentAbility.abilitySpecData[2]];
	}

	public void PrevSpecEffectAbilityDirectType()
	{
		for (int i = 0; i < this.SpecEffectsDirect.Length; i++)
		{
			this.SpecEffectsDirect[i].SetActive(false);
		}
		this.currentAbility.abilitySpecData[2] = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentAbility.abilitySpecData[2] - 1), (float)this.SpecEffectsDirect.Length));
		this.SpecEffectsDirect[this.currentAbility.abilitySpecData[2]].SetActive(true);
		this.abDirectSpecEffectLabel.text = this.directSpecEffectNames[this.currentAbility.abilitySpecData[2]];
	}

	public void NextSpecEffectAbilityGrenadeType()
	{
		for (int i = 0; i < this.SpecEffectsGrenade.Length; i++)
		{
			this.SpecEffectsGrenade[i].SetActive(false);
		}
		// Grenades keep their effect index in slot 4, because slot 2 holds the throw range.
		this.currentAbility.abilitySpecData[4] = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentAbility.abilitySpecData[4] + 1), (float)this.SpecEffectsGrenade.Length));
		this.SpecEffectsGrenade[this.currentAbility.abilitySpecData[4]].SetActive(true);
		this.abGrenadeSpecEffectLabel.text = this.grenadeSpecEffectNames[this.currentAbility.abilitySpecData[4]];
	}

	public void PrevSpecEffectAbilityGrenadeType()
	{
		for (int i = 0; i < this.SpecEffectsGrenade.Length; i++)
		{
			this.SpecEffectsGrenade[i].SetActive(false);
		}
		this.currentAbility.abilitySpecData[4] = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentAbility.abilitySpecData[4] - 1), (float)this.SpecEffectsGrenade.Length));
		this.SpecEffectsGrenade[this.currentAbility.abilitySpecData[4]].SetActive(true);
		this.abGrenadeSpecEffectLabel.text = this.grenadeSpecEffectNames[this.currentAbility.abilitySpecData[4]];
	}

	public void ReturnFromAbility()
	{
		this.currentAbility.name = this.abilityNameInput.value;
		// Convert.ToInt32 throws FormatException on text that is not a whole number. The method
		// then stops before the ability is stored back and before the panel changes.
		this.currentAbility.resourceCost = Convert.ToInt32(this.resourceCost.value);
		this.currentAbility.oneTimeUse = this.abOneTimeUse.value;
		// For Self, Ally and DirectApply, slot 2 is not read here because the effect pickers have
		// already written it; for Grenade, slot 4 is likewise left as set.
		switch (this.currentAbility.type)
		{
		case ModData.AbilityType.Attack:
			// The attack amount is parsed from the label text, which NextAttackAmount,
			// PrevAttackAmount or a type change has set.
			this.currentAbility.abilitySpecData[0] = Convert.ToInt32(this.abAttackAmount.text);
			this.currentAbility.addEffect = this.abAttackAddEffect.value;
			this.currentAbility.abilitySpecData[1] = Convert.ToInt32(this.abAccBonus.value);
			this.currentAbility.abilitySpecData[2] = Convert.ToInt32(this.abDamagebonus.value);
			this.currentAbility.abilitySpecData[3] = Convert.ToInt32(this.abCritChance.value);
			break;
		case ModData.AbilityType.Self:
		case ModData.AbilityType.Ally:
			this.currentAbility.abilitySpecData[0] = Convert.ToInt32(this.abBuffHeal.value);
			this.currentAbility.abilitySpecData[1] = Convert.ToInt32(this.abBuffResrest.value);
			this.currentAbility.addEffect = this.abABuffAddEffect.value;
			break;
		case ModData.AbilityType.Grenade:
			this.currentAbility.abilitySpecData[0] = Convert.ToInt32(this.abGrenadeDamage.value);
			this.currentAbility.abilitySpecData[1] = Convert.ToInt32(this.abGrenadeRadius.value);
			this.currentAbility.abilitySpecData[2] = Convert.ToInt32(this.abGrenadeThrowRange.value);
			this.currentAbility.addEffect = this.abGreanadeAddEffect.value;
			this.currentAbility.abilitySpecData[3] = (this.abGrenadeAreaEffect.value ? 1 : 0);
			break;
		case ModData.AbilityType.Passive:
		{
			for (int i = 0; i < 8; i++)
			{
				this.currentAbility.abilitySpecData[i] = Convert.ToInt32(this.abPassiveStats[i].value);
			}
			break;
		}
		case ModData.AbilityType.DirectApply:
			this.currentAbility.abilitySpecData[0] = Convert.ToInt32(this.abDirectDamage.value);
			this.currentAbility.abilitySpecData[1] = Convert.ToInt32(this.abDirectPsi.value);
			this.currentAbility.addEffect = this.abDirectAddEffect.value;
			break;
		}
		this.ActivatePanel(2);
		if (this.savedSpot >= 0)
		{
			// Inserting at savedSpot puts an edited ability back at its old index, so class slots
			// and armour that refer to it still resolve to the same ability.
			this.currentMod.playersAbilities.Insert(this.savedSpot, this.currentAbility);
		}
		else
		{
			this.currentMod.playersAbilities.Add(this.currentAbility);
		}
		this.RefreshModContent();
	}

	private void RefreshEffectWindow()
	{
		// Fills the nine inputs and four toggles from currentEffect; ReturnFromEffect reads them
		// back in the same order.
		this.effectInputs[0].value = this.currentEffect.duration.ToString();
		this.effectInputs[1].value = this.currentEffect.healOnTurn.ToString();
		this.effectInputs[2].value = this.currentEffect.damageOnTurn.ToString();
		this.effectInputs[3].value = this.currentEffect.armorAdd.ToString();
		this.effectInputs[4].value = this.currentEffect.speedAdd.ToString();
		this.effectInputs[5].value = this.currentEffect.damageAdd.ToString();
		this.effectInputs[6].value = this.currentEffect.accuracyAdd.ToString();
		this.effectInputs[7].value = this.currentEffect.dodgeAdd.ToString();
		this.effectInputs[8].value = this.currentEffect.name;
		this.effectStun.value = this.currentEffect.stun;
		this.effectInv.value = this.currentEffect.invincibility;
		this.effectone.value = this.currentEffect.oneAtATime;
		this.effectRemDam.value = this.currentEffect.removedWithDamage;
	}

	public void ReturnFromEffect()
	{
		this.currentEffect.duration = Convert.ToInt32(this.effectInputs[0].value);
		this.currentEffect.healOnTurn = Convert.ToInt32(this.effectInputs[1].value);
		this.currentEffect.damageOnTurn = Convert.ToInt32(this.effectInputs[2].value);
		this.currentEffect.armorAdd = Convert.ToInt32(this.effectInputs[3].value);
		this.currentEffect.speedAdd = Convert.ToInt32(this.effectInputs[4].value);
		this.currentEffect.damageAdd = Convert.ToInt32(this.effectInputs[5].value);
		this.currentEffect.accuracyAdd = Convert.ToInt32(this.effectInputs[6].value);
		this.currentEffect.dodgeAdd = Convert.ToInt32(this.effectInputs[7].value);
		this.currentEffect.name = this.effectInputs[8].value;
		this.currentEffect.stun = this.effectStun.value;
		this.currentEffect.invincibility = this.effectInv.value;
		this.currentEffect.oneAtATime = this.effectone.value;
		this.currentEffect.removedWithDamage = this.effectRemDam.value;
		// currentEffect is assigned as is, so the ability or weapon keeps the object just edited.
		if (this.addeffectTo == 0)
		{
			this.ActivatePanel(4);
			this.currentAbility.addedEffect = this.currentEffect;
			return;
		}
		if (this.addeffectTo != 1)
		{
			return;
		}
		this.ActivatePanel(6);
		this.weapEffect = this.currentEffect;
	}

	public void CreateNewWeapon()
	{
		// Defaults for a new weapon: rifle animation, one projectile, 5 damage, accuracy 1 (shown
		// as 100), one ammo and 2 turns. These stay inside the ranges the pickers keep.
		this.currentWeapon = new Weapon
		{
			name = "Unnamed" + UnityEngine.Random.Range(0, 999),
			animationType = WeaponAnimation.Rifle,
			projectilesAmount = 1,
			basicDamage = 5,
			basicAccuracyKoefficent = 1f,
			maxAmmo = 1,
			turnsNeed = 2,
			icon = "Pistol1"
		};
		// Rifle profile goes with the Rifle animation set above, so the profile label and weapon
		// data agree from the start.
		this.currentWeapProfile = SteamWorkshopManager.WeaponProfile.Rifle;
		this.ActivatePanel(6);
		this.isExplosive = false;
		this.expRadius = 0;
		this.weapAddEff = false;
		this.credCostWeap = 10;
		this.weaponSkin = 0;
		this.RefreshWeaponWindow();
		// savedSpot = -1 makes ReturnFromWeapon append to all eight lists instead of inserting.
		this.savedSpot = -1;
	}

	private void RefreshWeaponWindow()
	{
		this.weapInputs[0].value = this.currentWeapon.name;
		this.weapInputs[1].value = this.credCostWeap.ToString();
		this.weapInputs[2].value = this.currentWeapon.basicDamage.ToString();
		this.weapInputs[3].value = this.currentWeapon.projectilesAmount.ToString();
		// Accuracy is shown as a percent, so 1 appears as "100" and 0.85 as "85"; ReturnFromWeapon
		// divides by 100 again.
		this.weapInputs[4].value = (this.currentWeapon.basicAccuracyKoefficent * 100f).ToString();
		this.weapInputs[5].value = this.currentWeapon.maxAmmo.ToString();
		this.weapInputs[6].value = this.expRadius.ToString();
		this.weapToggles[0].value = this.currentWeapon.requireFullturns;
		this.weapToggles[1].value = this.isExplosive;
		this.weapToggles[2].value = this.weapAddEff;
		this.weapLabels[0].text = this.currentWeapProfile.ToString();
		this.weapLabels[1].text = this.currentWeapon.turnsNeed.ToString();
		this.weapLabels[2].text = this.currentWeapon.model.ToString();
		this.weapLabels[3].text = this.weaponSkin.ToString();
		string[] bulletNames = new string[]
		{
			"Bullet",
			"Blue laser",
			"Laser Beam",
			"Plazma",
			"Ray",
			"Sniper bullet",
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			"Ice ball",
			string.Empty,
			"Fireball",
			"Acid",
			"Lightning orb",
			"Mini rocket",
			"Rocket",
			"Magic ball"
		};
		// bulletNumber indexes this 20-entry table directly, so a number outside 0 to 19 throws
		// IndexOutOfRangeException.
		this.weapLabels[4].text = bulletNames[this.currentWeapon.bulletNumber];
		this.weaponIcon.spriteName = this.currentWeapon.icon;
		for (int i = 0; i < this.weaponModels.Length; i++)
		{
			this.weaponModels[i].SetActive(false);
		}
		// The model number indexes weaponModels directly, and the skin is applied to that model
		// right away.
		this.weaponModels[this.currentWeapon.model].SetActive(true);
		this.weaponModels[this.currentWeapon.model].GetComponent<WeaponSkin>().AssignSkin(this.weaponSkin);
	}

	public void NextWeaponIcon()
	{
		// Finds the current icon in weaponIconsNames. If it is not there, the index stays 0 and
		// the next step shows entry 1.
		int iconIndex = 0;
		for (int i = 0; i < this.weaponIconsNames.Length; i++)
		{
			if (this.weaponIconsNames[i] == this.currentWeapon.icon)
			{
				iconIndex = i;
				break;
			}
		}
		iconIndex = Mathf.RoundToInt(Mathf.Repeat((float)(iconIndex + 1), (float)this.weaponIconsNames.Length));
		this.currentWeapon.icon = this.weaponIconsNames[iconIndex];
		this.weaponIcon.spriteName = this.currentWeapon.icon;
	}

	public void PrevWeaponIcon()
	{
		// Same search as NextWeaponIcon; if the icon is not found, 0 - 1 wraps to the last entry.
		int iconIndex = 0;
		for (int i = 0; i < this.weaponIconsNames.Length; i++)
		{
			if (this.weaponIconsNames[i] == this.currentWeapon.icon)
			{
				iconIndex = i;
				break;
			}
		}
		iconIndex = Mathf.RoundToInt(Mathf.Repeat((float)(iconIndex - 1), (float)this.weaponIconsNames.Length));
		this.currentWeapon.icon = this.weaponIconsNames[iconIndex];
		this.weaponIcon.spriteName = this.currentWeapon.icon;
	}

	public void NextWeapType()
	{
		// Cycles the five profiles and sets range type and animation. Unlike PrevWeapType,
		// oneSound and projectilesCooldown are left as they were; LoadMod sets them from the saved
		// profile when the mod is read back.
		this.currentWeapProfile = (SteamWorkshopManager.WeaponProfile)Mathf.RoundToInt(Mathf.Repeat((float)((int)(this.currentWeapProfile + 1)), 5f));
		this.weapLabels[0].text = this.currentWeapProfile.ToString();
		switch (this.currentWeapProfile)
		{
		case SteamWorkshopManager.WeaponProfile.Rifle:
			this.currentWeapon.accuracyToRangeType = 0;
			this.currentWeapon.animationType = WeaponAnimation.Rifle;
			return;
		case SteamWorkshopManager.WeaponProfile.Pistol:
			this.currentWeapon.accuracyToRangeType = 0;
			this.currentWeapon.animationType = WeaponAnimation.Pistol;
			return;
		case SteamWorkshopManager.WeaponProfile.Melee:
			this.currentWeapon.accuracyToRangeType = 3;
			this.currentWeapon.animationType = WeaponAnimation.Melee;
			return;
		case SteamWorkshopManager.WeaponProfile.Shotgun:
			this.currentWeapon.accuracyToRangeType = 1;
			this.currentWeapon.animationType = WeaponAnimation.Rifle;
			return;
		case SteamWorkshopManager.WeaponProfile.SniperRifle:
			this.currentWeapon.accuracyToRangeType = 2;
			this.currentWeapon.animationType = WeaponAnimation.Rifle;
			return;
		default:
			return;
		}
	}

	public void PrevWeapType()
	{
		// Wraps backwards over the five profiles: 0 - 1 becomes 4 (SniperRifle).
		this.currentWeapProfile = (SteamWorkshopManager.WeaponProfile)Mathf.RoundToInt(Mathf.Repeat((float)((int)(this.currentWeapProfile - 1)), 5f));
		this.weapLabels[0].text = this.currentWeapProfile.ToString();
		switch (this.currentWeapProfile)
		{
		case SteamWorkshopManager.WeaponProfile.Rifle:
			this.currentWeapon.accuracyToRangeType = 0;
			this.currentWeapon.animationType = WeaponAnimation.Rifle;
			this.currentWeapon.oneSound = false;
			this.currentWeapon.projectilesCooldown = 0.15f;
			return;
		case SteamWorkshopManager.WeaponProfile.Pistol:
			this.currentWeapon.accuracyToRangeType = 0;
			this.currentWeapon.animationType = WeaponAnimation.Pistol;
			this.currentWeapon.oneSound = false;
			this.currentWeapon.projectilesCooldown = 0.15f;
			return;
		case SteamWorkshopManager.WeaponProfile.Melee:
			this.currentWeapon.accuracyToRangeType = 3;
			this.currentWeapon.animationType = WeaponAnimation.Melee;
			this.currentWeapon.oneSound = false;
			this.currentWeapon.projectilesCooldown = 0.15f;
			return;
		case SteamWorkshopManager.WeaponProfile.Shotgun:
			this.currentWeapon.accuracyToRangeType = 1;
			this.currentWeapon.animationType = WeaponAnimation.Rifle;
			this.currentWeapon.oneSound = true;
			this.currentWeapon.projectilesCooldown = 0f;
			return;
		case SteamWorkshopManager.WeaponProfile.SniperRifle:
			this.currentWeapon.accuracyToRangeType = 2;
			this.currentWeapon.animationType = WeaponAnimation.Rifle;
			this.currentWeapon.oneSound = false;
			this.currentWeapon.projectilesCooldown = 0.3f;
			return;
		default:
			return;
		}
	}

	public void AddApCostWeap()
	{
		// turnsNeed is kept at 1 or 2 by this cap and the floor in RemoveApCostWeap.
		if (this.currentWeapon.turnsNeed < 2)
		{
			this.currentWeapon.turnsNeed++;
		}
		this.weapLabels[1].text = this.currentWeapon.turnsNeed.ToString();
	}

	public void RemoveApCostWeap()
	{
		if (this.currentWeapon.turnsNeed > 1)
		{
			this.currentWeapon.turnsNeed--;
		}
		this.weapLabels[1].text = this.currentWeapon.turnsNeed.ToString();
	}

	public void NextWeaponModel()
	{
		// IndexOf returns -1 when the model is not in possibleModels, so +1 lands on the first
		// entry.
		int modelIndex = this.possibleModels.IndexOf(this.currentWeapon.model);
		modelIndex = Mathf.RoundToInt(Mathf.Repeat((float)(modelIndex + 1), (float)this.possibleModels.Count));
		this.currentWeapon.model = this.possibleModels[modelIndex];
		for (int i = 0; i < this.weaponModels.Length; i++)
		{
			this.weaponModels[i].SetActive(false);
		}
		this.weapLabels[2].text = this.currentWeapon.model.ToString();
		this.weaponModels[this.currentWeapon.model].SetActive(true);
		this.weaponModels[this.currentWeapon.model].GetComponent<WeaponSkin>().AssignSkin(this.weaponSkin);
	}

	public void PrevWeaponModel()
	{
		// A model not in the list gives -1, and -2 wraps to count-2; with five entries that is
		// index 3.
		int modelIndex = this.possibleModels.IndexOf(this.currentWeapon.model);
		modelIndex = Mathf.RoundToInt(Mathf.Repeat((float)(modelIndex - 1), (float)this.possibleModels.Count));
		this.currentWeapon.model = this.possibleModels[modelIndex];
		for (int i = 0; i < this.weaponModels.Length; i++)
		{
			this.weaponModels[i].SetActive(false);
		}
		this.weapLabels[2].text = this.currentWeapon.model.ToString();
		this.weaponModels[this.currentWeapon.model].SetActive(true);
		this.weaponModels[this.currentWeapon.model].GetComponent<WeaponSkin>().AssignSkin(this.weaponSkin);
	}

	public void NextWeapSkin()
	{
		// Skins wrap over 0 to 23; the new skin goes on the model shown at once.
		this.weaponSkin = Mathf.RoundToInt(Mathf.Repeat((float)(this.weaponSkin + 1), 24f));
		this.weaponModels[this.currentWeapon.model].GetComponent<WeaponSkin>().AssignSkin(this.weaponSkin);
		this.weapLabels[3].text = this.weaponSkin.ToString();
	}

	public void PrevWeapSkin()
	{
		this.weaponSkin = Mathf.RoundToInt(Mathf.Repeat((float)(this.weaponSkin - 1), 24f));
		this.weaponModels[this.currentWeapon.model].GetComponent<WeaponSkin>().AssignSkin(this.weaponSkin);
		this.weapLabels[3].text = this.weaponSkin.ToString();
	}

	public void NextBullet()
	{
		string[] bulletNames = new string[]
		{
			"Bullet",
			"Blue laser",
			"Laser Beam",
			"Plazma",
			"Ray",
			"Sniper bullet",
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			"Ice ball",
			string.Empty,
			"Fireball",
			"Acid",
			"Lightning orb",
			"Mini rocket",
			"Rocket",
			"Magic ball"
		};
		// Only these bullet numbers are offered, so the picker skips the numbers between them. A
		// number not in the list gives -1 here, so the next step lands on 0.
		List<int> offeredBulletNumbers = new List<int>
		{
			0,
			1,
			2,
			3,
			4,
			5,
			12,
			14,
			15,
			16,
			17,
			18,
			19
		};
		int offeredIndex = offeredBulletNumbers.IndexOf(this.currentWeapon.bulletNumber);
		// Wraps over the 13 offered numbers; 19, the last at index 12, steps to index 13, which
		// wraps to 0, so the number becomes 0.
		offeredIndex = Mathf.RoundToInt(Mathf.Repeat((float)(offeredIndex + 1), (float)offeredBulletNumbers.Count));
		this.currentWeapon.bulletNumber = offeredBulletNumbers[offeredIndex];
		this.weapLabels[4].text = bulletNames[this.currentWeapon.bulletNumber];
	}

	public void PrevBullet()
	{
		string[] bulletNames = new string[]
		{
			"Bullet",
			"Blue laser",
			"Laser Beam",
			"Plazma",
			"Ray",
			"Sniper bullet",
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			"Ice ball",
			string.Empty,
			"Fireball",
			"Acid",
			"Lightning orb",
			"Mini rocket",
			"Rocket",
			"Magic ball"
		};
		List<int> offeredBulletNumbers = new List<int>
		{
			0,
			1,
			2,
			3,
			4,
			5,
			12,
			14,
			15,
			16,
			17,
			18,
			19
		};
		int offeredIndex = offeredBulletNumbers.IndexOf(this.currentWeapon.bulletNumber);
		// Stepping back from index 0 wraps to index 12, number 19; from a number not in the list,
		// -2 wraps to index 11, number 18.
		offeredIndex = Mathf.RoundToInt(Mathf.Repeat((float)(offeredIndex - 1), (float)offeredBulletNumbers.Count));
		this.currentWeapon.bulletNumber = offeredBulletNumbers[offeredIndex];
		this.weapLabels[4].text = bulletNames[this.currentWeapon.bulletNumber];
	}

	public void AddEffectWeapon(GameObject go)
	{
		// Same as AddEffectAbility but routes the result to weapEffect by setting addeffectTo to
		// 1.
		if (go.GetComponent<UIToggle>().value)
		{
			this.addeffectTo = 1;
			this.currentEffect = new Effect();
			this.ActivatePanel(5);
			this.RefreshEffectWindow();
		}
	}

	public void ReturnFromWeapon()
	{
		this.currentWeapon.name = this.weapInputs[0].value;
		this.credCostWeap = Convert.ToInt32(this.weapInputs[1].value);
		this.currentWeapon.basicDamage = Convert.ToInt32(this.weapInputs[2].value);
		this.currentWeapon.projectilesAmount = Convert.ToInt32(this.weapInputs[3].value);
		this.currentWeapon.basicAccuracyKoefficent = (float)(Convert.ToDouble(this.weapInputs[4].value) / 100.0);
		this.currentWeapon.maxAmmo = Convert.ToInt32(this.weapInputs[5].value);
		this.expRadius = Convert.ToInt32(this.weapInputs[6].value);
		this.currentWeapon.requireFullturns = this.weapToggles[0].value;
		this.isExplosive = this.weapToggles[1].value;
		this.weapAddEff = this.weapToggles[2].value;
		// All eight lists get the value at the same index, which keeps every parallel list lined
		// up with customWeapons.
		if (this.savedSpot >= 0)
		{
			this.currentMod.customWeapons.Insert(this.savedSpot, this.currentWeapon);
			this.currentMod.weapCredCosts.Insert(this.savedSpot, this.credCostWeap);
			this.currentMod.weapsIsExp.Insert(this.savedSpot, this.isExplosive);
			this.currentMod.weapEffects.Insert(this.savedSpot, this.weapEffect);
			this.currentMod.weapSkins.Insert(this.savedSpot, this.weaponSkin);
			this.currentMod.weapExpRadiuses.Insert(this.savedSpot, this.expRadius);
			this.currentMod.weapIsAddEff.Insert(this.savedSpot, this.weapAddEff);
			this.currentMod.weapProfiles.Insert(this.savedSpot, this.currentWeapProfile);
		}
		else
		{
			this.currentMod.customWeapons.Add(this.currentWeapon);
			this.currentMod.weapCredCosts.Add(this.credCostWeap);
			this.currentMod.weapsIsExp.Add(this.isExplosive);
			this.currentMod.weapEffects.Add(this.weapEffect);
			this.currentMod.weapSkins.Add(this.weaponSkin);
			this.currentMod.weapExpRadiuses.Add(this.expRadius);
			this.currentMod.weapIsAddEff.Add(this.weapAddEff);
			this.currentMod.weapProfiles.Add(this.currentWeapProfile);
		}
		this.ActivatePanel(2);
		this.RefreshModContent();
		// Weapon previews are hidden after leaving, so none stay visible on the mod content panel.
		for (int i = 0; i < this.weaponModels.Length; i++)
		{
			this.weaponModels[i].SetActive(false);
		}
	}

	public void CreateNewArmor()
	{
		// id 9 and mods "-1" are the same values LoadMod gives every custom armour.
		this.currentArmor = new Character.ArmorItem
		{
			name = "Unnamed" + UnityEngine.Random.Range(0, 999),
			icon = "Armor1",
			id = 9,
			isHelmet = false,
			mods = "-1"
		};
		this.ActivatePanel(7);
		this.addsAbility = 0;
		this.credCostArmor = 10;
		this.RefreshArmorWindow();
		this.savedSpot = -1;
	}

	public void RefreshArmorWindow()
	{
		this.armorInputs[0].value = this.currentArmor.name;
		this.armorInputs[1].value = this.credCostArmor.ToString();
		this.armorInputs[2].value = this.currentArmor.armorBase.ToString();
		this.armorInputs[3].value = this.currentArmor.critBonus.ToString();
		this.armorInputs[4].value = this.currentArmor.speedBonus.ToString();
		this.armorInputs[5].value = this.currentArmor.resourceBonus.ToString();
		this.armorInputs[6].value = this.currentArmor.dodgeBonus.ToString();
		this.armorInputs[7].value = this.currentArmor.accuracyBonus.ToString();
		this.isAHelmetToggle.value = this.currentArmor.isHelmet;
		this.armorModelLabel.text = this.currentArmor.model.ToString();
		// addsAbility uses the combined range: values below the ChosenAction name count are cast
		// to the enum, and the rest index playersAbilities after the count is subtracted.
		if (this.addsAbility < Enum.GetNames(typeof(ChosenAction)).Length)
		{
			this.armorAbilitylabel.text = ((ChosenAction)this.addsAbility).ToString();
		}
		else
		{
			this.armorAbilitylabel.text = this.currentMod.playersAbilities[this.addsAbility - Enum.GetNames(typeof(ChosenAction)).Length].name;
		}
		// Helmets and body armour share one model field but index different arrays, so only the
		// array that matches isHelmet gets a visible model.
		if (!this.currentArmor.isHelmet)
		{
			for (int i = 0; i < this.helmetModels.Length; i++)
			{
				this.helmetModels[i].SetActive(false);
			}
			for (int i = 0; i < this.armorModels.Length; i++)
			{
				this.armorModels[i].SetActive(i == this.currentArmor.model);
			}
		}
		else
		{
			for (int i = 0; i < this.helmetModels.Length; i++)
			{
				this.helmetModels[i].SetActive(i == this.currentArmor.model);
			}
			for (int i = 0; i < this.armorModels.Length; i++)
			{
				this.armorModels[i].SetActive(false);
			}
		}
		this.armorIcon.spriteName = this.currentArmor.icon;
	}

	public void NextArmorModel()
	{
		if (!this.currentArmor.isHelmet)
		{
			// The model wraps within armorModels for body armour and within helmetModels for
			// helmets, so it always indexes the array being shown.
			this.currentArmor.model = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentArmor.model + 1), (float)this.armorModels.Length));
			for (int i = 0; i < this.helmetModels.Length; i++)
			{
				this.helmetModels[i].SetActive(false);
			}
			for (int i = 0; i < this.armorModels.Length; i++)
			{
				this.armorModels[i].SetActive(i == this.currentArmor.model);
			}
		}
		else
		{
			this.currentArmor.model = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentArmor.model + 1), (float)this.helmetModels.Length));
			for (int k = 0; k < this.helmetModels.Length; k++)
			{
				this.helmetModels[k].SetActive(k == this.currentArmor.model);
			}
			for (int i = 0; i < this.armorModels.Length; i++)
			{
				this.armorModels[i].SetActive(false);
			}
		}
		this.armorModelLabel.text = this.currentArmor.model.ToString();
	}

	public void PrevArmorModel()
	{
		if (!this.currentArmor.isHelmet)
		{
			this.currentArmor.model = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentArmor.model - 1), (float)this.armorModels.Length));
			for (int i = 0; i < this.helmetModels.Length; i++)
			{
				this.helmetModels[i].SetActive(false);
			}
			for (int i = 0; i < this.armorModels.Length; i++)
			{
				this.armorModels[i].SetActive(i == this.currentArmor.model);
			}
		}
		else
		{
			this.currentArmor.model = Mathf.RoundToInt(Mathf.Repeat((float)(this.currentArmor.model - 1), (float)this.helmetModels.Length));
			for (int k = 0; k < this.helmetModels.Length; k++)
			{
				this.helmetModels[k].SetActive(k == this.currentArmor.model);
			}
			for (int i = 0; i < this.armorModels.Length; i++)
			{
				this.armorModels[i].SetActive(false);
			}
		}
		this.armorModelLabel.text = this.currentArmor.model.ToString();
	}

	public void NextArmorIcon()
	{
		// Same search as NextWeaponIcon over armorIconsNames; an icon that is not found starts
		// from index 0.
		int iconIndex = 0;
		for (int i = 0; i < this.armorIconsNames.Length; i++)
		{
			if (this.armorIconsNames[i] == this.currentArmor.icon)
			{
				iconIndex = i;
				break;
			}
		}
		iconIndex = Mathf.RoundToInt(Mathf.Repeat((float)(iconIndex + 1), (float)this.armorIconsNames.Length));
		this.currentArmor.icon = this.armorIconsNames[iconIndex];
		this.armorIcon.spriteName = this.currentArmor.icon;
	}

	public void PrevArmorIcon()
	{
		int iconIndex = 0;
		for (int i = 0; i < this.armorIconsNames.Length; i++)
		{
			if (this.armorIconsNames[i] == this.currentArmor.icon)
			{
				iconIndex = i;
				break;
			}
		}
		iconIndex = Mathf.RoundToInt(Mathf.Repeat((float)(iconIndex - 1), (float)this.armorIconsNames.Length));
		this.currentArmor.icon = this.armorIconsNames[iconIndex];
		this.armorIcon.spriteName = this.currentArmor.icon;
	}

	public void NextArmorAbility()
	{
		// Same combined range as the class ability slots: every ChosenAction value and then every
		// mod ability, wrapping at the end.
		int maxValue = Enum.GetNames(typeof(ChosenAction)).Length + this.currentMod.playersAbilities.Count;
		this.addsAbility = Mathf.RoundToInt(Mathf.Repeat((float)(this.addsAbility + 1), (float)maxValue));
		if (this.addsAbility < Enum.GetNames(typeof(ChosenAction)).Length)
		{
			this.armorAbilitylabel.text = ((ChosenAction)this.addsAbility).ToString();
		}
		else
		{
			this.armorAbilitylabel.text = this.currentMod.playersAbilities[this.addsAbility - Enum.GetNames(typeof(ChosenAction)).Length].name;
		}
	}

	public void PrevArmorAbility()
	{
		int maxValue = Enum.GetNames(typeof(ChosenAction)).Length + this.currentMod.playersAbilities.Count;
		this.addsAbility = Mathf.RoundToInt(Mathf.Repeat((float)(this.addsAbility - 1), (float)maxValue));
		if (this.addsAbility < Enum.GetNames(typeof(ChosenAction)).Length)
		{
			this.armorAbilitylabel.text = ((ChosenAction)this.addsAbility).ToString();
		}
		else
		{
			this.armorAbilitylabel.text = this.currentMod.playersAbilities[this.addsAbility - Enum.GetNames(typeof(ChosenAction)).Length].name;
		}
	}

	public void ReturnFromArmor()
	{
		this.currentArmor.name = this.armorInputs[0].value;
		this.credCostArmor = Convert.ToInt32(this.armorInputs[1].value);
		this.currentArmor.armorBase = Convert.ToInt32(this.armorInputs[2].value);
		this.currentArmor.critBonus = Convert.ToInt32(this.armorInputs[3].value);
		this.currentArmor.speedBonus = Convert.ToInt32(this.armorInputs[4].value);
		this.currentArmor.resourceBonus = Convert.ToInt32(this.armorInputs[5].value);
		this.currentArmor.dodgeBonus = Convert.ToInt32(this.armorInputs[6].value);
		this.currentArmor.accuracyBonus = Convert.ToInt32(this.armorInputs[7].value);
		// isHelmet is read from the toggle again so the saved value matches the UI even if
		// HelmetToggle did not run.
		this.currentArmor.isHelmet = this.isAHelmetToggle.value;
		if (this.savedSpot >= 0)
		{
			// Three parallel armour lists get the value at the same index, matching the three
			// RemoveAt calls made when editing began.
			this.currentMod.customArmor.Insert(this.savedSpot, this.currentArmor);
			this.currentMod.armorCredCosts.Insert(this.savedSpot, this.credCostArmor);
			this.currentMod.armorAbilities.Insert(this.savedSpot, this.addsAbility);
		}
		else
		{
			this.currentMod.customArmor.Add(this.currentArmor);
			this.currentMod.armorCredCosts.Add(this.credCostArmor);
			this.currentMod.armorAbilities.Add(this.addsAbility);
		}
		this.ActivatePanel(2);
		this.RefreshModContent();
		for (int i = 0; i < this.helmetModels.Length; i++)
		{
			this.helmetModels[i].SetActive(false);
		}
		for (int i = 0; i < this.armorModels.Length; i++)
		{
			this.armorModels[i].SetActive(false);
		}
	}

	public void HelmetToggle()
	{
		this.currentArmor.isHelmet = this.isAHelmetToggle.value;
		if (!this.currentArmor.isHelmet)
		{
			// Repeat wraps the current model into the new array's range. For example, model 7 with
			// 5 helmet models becomes 2.
			this.currentArmor.model = Mathf.RoundToInt(Mathf.Repeat((float)this.currentArmor.model, (float)this.armorModels.Length));
			for (int i = 0; i < this.helmetModels.Length; i++)
			{
				this.helmetModels[i].SetActive(false);
			}
			for (int i = 0; i < this.armorModels.Length; i++)
			{
				this.armorModels[i].SetActive(i == this.currentArmor.model);
			}
		}
		else
		{
			this.currentArmor.model = Mathf.RoundToInt(Mathf.Repeat((float)this.currentArmor.model, (float)this.helmetModels.Length));
			for (int i = 0; i < this.helmetModels.Length; i++)
			{
				this.helmetModels[i].SetActive(i == this.currentArmor.model);
			}
			for (int i = 0; i < this.armorModels.Length; i++)
			{
				this.armorModels[i].SetActive(false);
			}
		}
		this.armorModelLabel.text = this.currentArmor.model.ToString();
	}

	private void Awake()
	{
		// Set in Awake so instance is ready before any Start runs.
		SteamWorkshopManager.instance = this;
	}

	private void LoadData()
	{
		this.ActivatePanel(1);
		// Every .xml file in persistentDataPath is treated as a mod; mods are added in the order
		// GetFiles returns them.
		string[] files = System.IO.Directory.GetFiles(Application.persistentDataPath, "*.xml");
		for (int i = 0; i < files.Length; i++)
		{
			this.LoadMod(files[i]);
		}
		this.RefreshMods();
	}

	private void LoadMod(string filePath)
	{
		List<ModContentData> entries = XmlParser.Read<ModContentData>(filePath, false, false);
		// The mod name comes from the path: the folder part is cut away, ".xml" is removed, then
		// the leading separator is dropped. So "<data>/Alpha.xml" gives "/Alpha", then "Alpha".
		string modName = filePath.Replace(Application.persistentDataPath, string.Empty);
		modName = modName.Replace(".xml", string.Empty);
		modName = modName.Remove(0, 1);
		ModData modData = new ModData
		{
			name = modName
		};
		// Without a stored key, isActivated keeps its default.
		if (PlayerPrefs.HasKey(modName))
		{
			modData.isActivated = (PlayerPrefs.GetInt(modName, 0) == 1);
		}
		for (int i = 0; i < entries.Count; i++)
		{
			// Fields are split on '/', so a name, effect name or icon that contains '/' moves
			// every later field out of place.
			string[] fields = entries[i].data.Split(new char[]
			{
				'/'
			});
			string contentType = entries[i].contentType;
			// Entries are sorted by contentType into the four lists; any other type is skipped.
			if (!(contentType == "soldierClass"))
			{
				if (!(contentType == "soldierAbility"))
				{
					if (!(contentType == "weapon"))
					{
						if (contentType == "armor")
						{
							// Armour fields in saved order: 0 cost, 1 ability, 2 armour, 3 crit, 4
							// speed, 5 resource, 6 dodge, 7 accuracy, 8 helmet, 9 model, 10 icon.
							modData.armorCredCosts.Add(Convert.ToInt32(fields[0]));
							modData.armorAbilities.Add(Convert.ToInt32(fields[1]));
							modData.customArmor.Add(new Character.ArmorItem
							{
								name = entries[i].name,
								id = 9,
								mods = "-1",
								armorBase = Convert.ToInt32(fields[2]),
								critBonus = Convert.ToInt32(fields[3]),
								speedBonus = Convert.ToInt32(fields[4]),
								resourceBonus = Convert.ToInt32(fields[5]),
								dodgeBonus = Convert.ToInt32(fields[6]),
								accuracyBonus = Convert.ToInt32(fields[7]),
								isHelmet = (fields[8] == "1"),
								model = Convert.ToInt32(fields[9]),
								icon = fields[10]
							});
						}
						continue;
					}
					Weapon weapon = new Weapon();
					weapon.name = entries[i].name;
					modData.weapCredCosts.Add(Convert.ToInt32(fields[0]));
					weapon.basicDamage = Convert.ToInt32(fields[1]);
					weapon.projectilesAmount = Convert.ToInt32(fields[2]);
					weapon.turnsNeed = Convert.ToInt32(fields[3]);
					// Only the profile number is stored; the switch rebuilds range type,
					// animation, sound and cooldown from it, the same values PrevWeapType sets.
					SteamWorkshopManager.WeaponProfile weaponProfile = (SteamWorkshopManager.WeaponProfile)Convert.ToInt32(fields[4]);
					switch (weaponProfile)
					{
					case SteamWorkshopManager.WeaponProfile.Rifle:
						weapon.accuracyToRangeType = 0;
						weapon.animationType = WeaponAnimation.Rifle;
						weapon.oneSound = false;
						weapon.projectilesCooldown = 0.15f;
						break;
					case SteamWorkshopManager.WeaponProfile.Pistol:
						weapon.accuracyToRangeType = 0;
						weapon.animationType = WeaponAnimation.Pistol;
						weapon.oneSound = false;
						weapon.projectilesCooldown = 0.15f;
						break;
					case SteamWorkshopManager.WeaponProfile.Melee:
						weapon.accuracyToRangeType = 3;
						weapon.animationType = WeaponAnimation.Melee;
						weapon.oneSound = false;
						weapon.projectilesCooldown = 0.15f;
						break;
					case SteamWorkshopManager.WeaponProfile.Shotgun:
						weapon.accuracyToRangeType = 1;
						weapon.animationType = WeaponAnimation.Rifle;
						weapon.oneSound = true;
						weapon.projectilesCooldown = 0f;
						break;
					case SteamWorkshopManager.WeaponProfile.SniperRifle:
						weapon.accuracyToRangeType = 2;
						weapon.animationType = WeaponAnimation.Rifle;
						weapon.oneSound = false;
						weapon.projectilesCooldown = 0.3f;
						break;
					}
					// Accuracy is saved as a percent, so "85" becomes 0.85. A saved value may have
					// a fraction part.
					weapon.basicAccuracyKoefficent = (float)(Convert.ToDouble(fields[5]) / 100.0);
					weapon.maxAmmo = Convert.ToInt32(fields[6]);
					modData.weapExpRadiuses.Add(Convert.ToInt32(fields[7]));
					modData.weapProfiles.Add(weaponProfile);
					modData.weapsIsExp.Add(fields[8] == "1");
					weapon.requireFullturns = (fields[9] == "1");
					weapon.model = Convert.ToInt32(fields[10]);
					modData.weapSkins.Add(Convert.ToInt32(fields[11]));
					weapon.bulletNumber = Convert.ToInt32(fields[12]);
					modData.weapIsAddEff.Add(fields[13] == "1");
					modData.weapEffects.Add(new Effect
					{
						duration = Convert.ToInt32(fields[14]),
						healOnTurn = Convert.ToInt32(fields[15]),
						damageOnTurn = Convert.ToInt32(fields[16]),
						armorAdd = Convert.ToInt32(fields[17]),
						speedAdd = Convert.ToInt32(fields[18]),
						damageAdd = Convert.ToInt32(fields[19]),
						accuracyAdd = Convert.ToInt32(fields[20]),
						dodgeAdd = Convert.ToInt32(fields[21]),
						name = fields[22],
						stun = (fields[23] == "1"),
						invincibility = (fields[24] == "1"),
						oneAtATime = (fields[25] == "1"),
						removedWithDamage = (fields[26] == "1")
					});
					weapon.mods = "-1/-1/-1/-1";
					weapon.supportedClasses = new List<PlayerClass>();
					weapon.icon = fields[27];
					// The id equals the weapon's combined index, the same index class startweapon
					// uses. For example, with 10 built-ins the third custom weapon gets id 12.
					weapon.id = Character.weaponsData.Length + modData.customWeapons.Count;
					modData.customWeapons.Add(weapon);
				}
				else
				{
					// Ability fields: 0 resource cost, 1 AP, 2 one-time flag, 3 type, 4 icon, 5 to
					// 12 the eight abilitySpecData slots, 13 addEffect, 14 to 26 the effect, in
					// the order SaveMod writes them.
					modData.playersAbilities.Add(new ModData.AbilityData
					{
						name = entries[i].name,
						resourceCost = Convert.ToInt32(fields[0]),
						apCost = Convert.ToInt32(fields[1]),
						oneTimeUse = (fields[2] == "1"),
						type = (ModData.AbilityType)Convert.ToInt32(fields[3]),
						icon = Convert.ToInt32(fields[4]),
						abilitySpecData = new int[]
						{
							Convert.ToInt32(fields[5]),
							Convert.ToInt32(fields[6]),
							Convert.ToInt32(fields[7]),
							Convert.ToInt32(fields[8]),
							Convert.ToInt32(fields[9]),
							Convert.ToInt32(fields[10]),
							Convert.ToInt32(fields[11]),
							Convert.ToInt32(fields[12])
						},
						addEffect = (fields[13] == "1"),
						addedEffect = new Effect
						{
							duration = Convert.ToInt32(fields[14]),
							healOnTurn = Convert.ToInt32(fields[15]),
							damageOnTurn = Convert.ToInt32(fields[16]),
							armorAdd = Convert.ToInt32(fields[17]),
							speedAdd = Convert.ToInt32(fields[18]),
							damageAdd = Convert.ToInt32(fields[19]),
							accuracyAdd = Convert.ToInt32(fields[20]),
							dodgeAdd = Convert.ToInt32(fields[21]),
							name = fields[22],
							stun = (fields[23] == "1"),
							invincibility = (fields[24] == "1"),
							oneAtATime = (fields[25] == "1"),
							removedWithDamage = (fields[26] == "1")
						}
					});
				}
			}
			else
			{
				// Class fields: 0 icon, 1 color, 2 start weapon (combined index), 3 resource type,
				// and 4 to 10 the seven ability slots.
				modData.playerClasses.Add(new ModData.PlayerClassData
				{
					name = entries[i].name,
					icon = Convert.ToInt32(fields[0]),
					iconColor = Convert.ToInt32(fields[1]),
					startweapon = Convert.ToInt32(fields[2]),
					resourceType = Convert.ToInt32(fields[3]),
					abilities = new int[]
					{
						Convert.ToInt32(fields[4]),
						Convert.ToInt32(fields[5]),
						Convert.ToInt32(fields[6]),
						Convert.ToInt32(fields[7]),
						Convert.ToInt32(fields[8]),
						Convert.ToInt32(fields[9]),
						Convert.ToInt32(fields[10])
					}
				});
			}
		}
		this.mods.Add(modData);
	}

	/// <summary>
	/// Writes classes, abilities, weapons and armour as ModContentData entries to
	/// "&lt;data&gt;/&lt;name&gt;.xml". Every value is joined with '/', and LoadMod reads these
	/// fields back by position.
	/// </summary>
	private void SaveMod(ModData mod)
	{
		List<ModContentData> entries = new List<ModContentData>();
		for (int i = 0; i < mod.playerClasses.Count; i++)
		{
			string data = string.Empty;
			// Field order must match LoadMod exactly, since the reader relies only on positions;
			// the last field has no trailing '/'.
			data = data + mod.playerClasses[i].icon + "/";
			data = data + mod.playerClasses[i].iconColor + "/";
			data = data + mod.playerClasses[i].startweapon + "/";
			data = data + mod.playerClasses[i].resourceType + "/";
			data = data + mod.playerClasses[i].abilities[0] + "/";
			data = data + mod.playerClasses[i].abilities[1] + "/";
			data = data + mod.playerClasses[i].abilities[2] + "/";
			data = data + mod.playerClasses[i].abilities[3] + "/";
			data = data + mod.playerClasses[i].abilities[4] + "/";
			data = data + mod.playerClasses[i].abilities[5] + "/";
			data += mod.playerClasses[i].abilities[6];
			ModContentData classItem = new ModContentData("soldierClass", mod.playerClasses[i].name, data);
			entries.Add(classItem);
		}
		for (int i = 0; i < mod.playersAbilities.Count; i++)
		{
			string data = string.Empty;
			data = data + mod.playersAbilities[i].resourceCost + "/";
			data = data + mod.playersAbilities[i].apCost + "/";
			data = data + (mod.playersAbilities[i].oneTimeUse ? "1" : "0") + "/";
			// The type is written as its integer value, and LoadMod casts it back, so the order of
			// AbilityType members is part of the file format.
			data = data + (int)mod.playersAbilities[i].type + "/";
			data = data + mod.playersAbilities[i].icon + "/";
			data = data + mod.playersAbilities[i].abilitySpecData[0] + "/";
			data = data + mod.playersAbilities[i].abilitySpecData[1] + "/";
			data = data + mod.playersAbilities[i].abilitySpecData[2] + "/";
			data = data + mod.playersAbilities[i].abilitySpecData[3] + "/";
			data = data + mod.playersAbilities[i].abilitySpecData[4] + "/";
			data = data + mod.playersAbilities[i].abilitySpecData[5] + "/";
			data = data + mod.playersAbilities[i].abilitySpecData[6] + "/";
			data = data + mod.playersAbilities[i].abilitySpecData[7] + "/";
			data = data + (mod.playersAbilities[i].addEffect ? "1" : "0") + "/";
			data = data + mod.playersAbilities[i].addedEffect.duration + "/";
			data = data + mod.playersAbilities[i].addedEffect.healOnTurn + "/";
			data = data + mod.playersAbilities[i].addedEffect.damageOnTurn + "/";
			data = data + mod.playersAbilities[i].addedEffect.armorAdd + "/";
			data = data + mod.playersAbilities[i].addedEffect.speedAdd + "/";
			data = data + mod.playersAbilities[i].addedEffect.damageAdd + "/";
			data = data + mod.playersAbilities[i].addedEffect.accuracyAdd + "/";
			data = data + mod.playersAbilities[i].addedEffect.dodgeAdd + "/";
			// The effect name sits among the numeric fields, so a '/' inside it would move every
			// later field when loading.
			data = data + mod.playersAbilities[i].addedEffect.name + "/";
			data = data + (mod.playersAbilities[i].addedEffect.stun ? "1" : "0") + "/";
			data = data + (mod.playersAbilities[i].addedEffect.invincibility ? "1" : "0") + "/";
			data = data + (mod.playersAbilities[i].addedEffect.oneAtATime ? "1" : "0") + "/";
			data = data + (mod.playersAbilities[i].addedEffect.removedWithDamage ? "1" : "0");
			ModContentData abilityItem = new ModContentData("soldierAbility", mod.playersAbilities[i].name, data);
			entries.Add(abilityItem);
		}
		for (int i = 0; i < mod.customWeapons.Count; i++)
		{
			string data = string.Empty;
			data = data + mod.weapCredCosts[i] + "/";
			data = data + mod.customWeapons[i].basicDamage + "/";
			data = data + mod.customWeapons[i].projectilesAmount + "/";
			data = data + mod.customWeapons[i].turnsNeed + "/";
			data = data + (int)mod.weapProfiles[i] + "/";
			// Stored as a percent to match the divide by 100 in LoadMod, so 0.85 is written as
			// "85" (7 digits at most, so 0.3 * 100 gives "30", not "30.000002").
			data = data + (mod.customWeapons[i].basicAccuracyKoefficent * 100f).ToString("G7") + "/";
			data = data + mod.customWeapons[i].maxAmmo + "/";
			data = data + mod.weapExpRadiuses[i] + "/";
			data = data + (mod.weapsIsExp[i] ? "1" : "0") + "/";
			data = data + (mod.customWeapons[i].requireFullturns ? "1" : "0") + "/";
			data = data + mod.customWeapons[i].model + "/";
			data = data + mod.weapSkins[i] + "/";
			data = data + mod.customWeapons[i].bulletNumber + "/";
			data = data + (mod.weapIsAddEff[i] ? "1" : "0") + "/";
			data = data + mod.weapEffects[i].duration + "/";
			data = data + mod.weapEffects[i].healOnTurn + "/";
			data = data + mod.weapEffects[i].damageOnTurn + "/";
			data = data + mod.weapEffects[i].armorAdd + "/";
			data = data + mod.weapEffects[i].speedAdd + "/";
			data = data + mod.weapEffects[i].damageAdd + "/";
			data = data + mod.weapEffects[i].accuracyAdd + "/";
			data = data + mod.weapEffects[i].dodgeAdd + "/";
			data = data + mod.weapEffects[i].name + "/";
			data = data + (mod.weapEffects[i].stun ? "1" : "0") + "/";
			data = data + (mod.weapEffects[i].invincibility ? "1" : "0") + "/";
			data = data + (mod.weapEffects[i].oneAtATime ? "1" : "0") + "/";
			data = data + (mod.weapEffects[i].removedWithDamage ? "1" : "0") + "/";
			data += mod.customWeapons[i].icon;
			ModContentData weaponItem = new ModContentData("weapon", mod.customWeapons[i].name, data);
			entries.Add(weaponItem);
		}
		for (int i = 0; i < mod.customArmor.Count; i++)
		{
			string data = string.Empty;
			data = data + mod.armorCredCosts[i] + "/";
			data = data + mod.armorAbilities[i] + "/";
			data = data + mod.customArmor[i].armorBase + "/";
			data = data + mod.customArmor[i].critBonus + "/";
			data = data + mod.customArmor[i].speedBonus + "/";
			data = data + mod.customArmor[i].resourceBonus + "/";
			data = data + mod.customArmor[i].dodgeBonus + "/";
			data = data + mod.customArmor[i].accuracyBonus + "/";
			data = data + (mod.customArmor[i].isHelmet ? "1" : "0") + "/";
			data = data + mod.customArmor[i].model + "/";
			data += mod.customArmor[i].icon;
			ModContentData armorItem = new ModContentData("armor", mod.customArmor[i].name, data);
			entries.Add(armorItem);
		}
		// The file is named after mod.name, so ReturnToAllMods deletes the file under the old name
		// when a mod is renamed.
		XmlParser.Write<ModContentData>(entries, Application.persistentDataPath + "/" + mod.name + ".xml", true, true, false);
	}

	/// <summary>
	/// Used for both class and ability icons; both store an index into this array, so reordering or
	/// removing entries changes the icons of saved mods. "Defense" appears twice, so two indices
	/// show the same sprite.
	/// </summary>
	public static string[] classPossibleIcons = new string[]
	{
		"addon",
		"AidStation",
		"armor1",
		"Attack",
		"auto-repair",
		"Bank",
		"Barrage",
		"black-hole-bolas",
		"bleeding-heart",
		"brainstorm",
		"bubble-field",
		"CalculatedShot",
		"Charge",
		"ChargeAlly",
		"ChargedBullets",
		"cross-flare",
		"Defense",
		"Defense",
		"Defibrilator",
		"dodging",
		"DrainEnergy",
		"DroneCharger",
		"DroneScout",
		"EyeInjury",
		"FastShot",
		"flame",
		"frontal-lobe",
		"FuriousAttack",
		"GravitationalPull",
		"heart-plus",
		"Invincibility",
		"Knockout",
		"Medkit",
		"MeleeMaster",
		"MentalAttack",
		"microchip",
		"microscope-lens",
		"MindControl",
		"minigun",
		"missile-pod",
		"MobileCover",
		"MobileRepair",
		"MolotovCocktail",
		"OneRocket",
		"open-chest",
		"Overwatch",
		"Poisoning",
		"power-generator",
		"ProtectiveField",
		"PsiStorm",
		"reactor",
		"strong",
		"StunGrenade",
		"TakingFire",
		"ThrowGrenade",
		"ThrowScanner"
	};

	public static string[] GrenadeEffectsResourceNames = new string[]
	{
		"DeathFire",
		"DeathAcid",
		"DeathSuperEvil",
		"FireballExplosionBlue",
		"FireballExplosionGreen",
		"FireballExplosionRed",
		"GrenadeExplosionBlue",
		"GrenadeExplosionGreen",
		"GrenadeExplosionRed",
		"NukeBlue(Lightning)",
		"NukeGreen(Acid)",
		"NukeRed",
		"PlasmaExplosionBlue",
		"PlasmaExplosionGreen",
		"PlasmaExplosionRed",
		"explosion_stylized_large_demonFire",
		"explosion_stylized_large_wildFire",
		"explosion_stylized_large_originalFire",
		"GroundSlamBlue",
		"GroundSlamGreen",
		"GroundSlamRed"
	};

	/// <summary>
	/// Indexed by PlayerClassData.iconColor, and the index is what gets saved; the class color
	/// pickers wrap over all ten entries.
	/// </summary>
	public static Color[] classPossibleColors = new Color[]
	{
		Color.white,
		new Color(0f, 1f, 1f, 1f),
		Color.red,
		Color.yellow,
		Color.green,
		new Color(1f, 0.75f, 0f, 1f),
		Color.blue,
		new Color(0.8f, 0f, 1f, 1f),
		new Color(1f, 0f, 0.8f, 1f),
		new Color(0.6f, 0.8f, 0.5f, 1f)
	};

	public static string[] DirectSpecEffectsNames = new string[]
	{
		"AntimatterExplosionBlue",
		"AntimatterExplosionGreen",
		"AntimatterExplosionRed",
		"BlackHoleExplosionBlue",
		"BlackHoleExplosionGreen",
		"BlackHoleExplosionRed",
		"IceExplosion",
		"LightningExplosionBlue",
		"LightningExplosionGreen",
		"LightningExplosionRed"
	};

	public static string[] BuffSpecEffectsNames = new string[]
	{
		"AuraChargeBlue",
		"AuraChargeGreen",
		"AuraChargeRed",
		"BuffBlue",
		"BuffGreen",
		"BuffRed",
		"SwirlAuraBlue",
		"SwirlAuraGreen",
		"SwirlAuraRed",
		"GroundSlamBlue",
		"GroundSlamGreen",
		"GroundSlamRed",
		"BeamupCloudBlue",
		"BeamupCloudGreen",
		"BeamupCloudRed",
		"HealOnce",
		"SpawnBlue",
		"SpawnGreen",
		"SpawnRed"
	};

	/// <summary>
	/// Saved as its integer value in weapon field 4, and the type pickers wrap over exactly five
	/// values, so members must not be reordered and a new member needs both wrap counts changed.
	/// </summary>
	public enum WeaponProfile
	{
		Rifle,
		Pistol,
		Melee,
		Shotgun,
		SniperRifle
	}
}
