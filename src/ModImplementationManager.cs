/*
 * Loads enabled mod definitions from XML files in the persistent data folder when the component
 * wakes, and keeps them in a list reachable through a static instance. LoadData picks each file
 * whose name, without folder and extension, is a PlayerPrefs key set to 1, and LoadMod turns that
 * file's entries into one ModData. Each entry has a content type, a name and a slash-separated
 * data string whose fields are read by position into soldier classes, abilities or weapons.
 * Weapons also fill several parallel lists on the mod, one value per weapon, so equal indices
 * across those lists describe the same weapon.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class ModImplementationManager : MonoBehaviour
{

	/// <summary>
	/// Set in Awake, so the last component to wake replaces any earlier one.
	/// </summary>
	public static ModImplementationManager instance;
	/// <summary>
	/// Holds one ModData per enabled file, in the order the files were listed.
	/// </summary>
	public List<ModData> mods = new List<ModData>();

	void Awake()
	{
		instance = this;
		LoadData();

	}
	void LoadData()
	{
		// Only .xml files directly in the folder are found; subfolders are not searched.
		string[] filenames = System.IO.Directory.GetFiles(Application.persistentDataPath, "*.xml");
        Debug.Log(filenames.Length);
		for (int i = 0; i < filenames.Length; i++)
		{
			// The PlayerPrefs key comes from the full path: ".../Mod.xml" loses the folder, then
			// ".xml", then the leading separator, leaving "Mod".
			string filename = filenames[i].Replace(Application.persistentDataPath, string.Empty);
			filename = filename.Replace(".xml", string.Empty);
			filename = filename.Remove(0, 1);
			// Files with no key, or with any value other than 1, are skipped.
			if (PlayerPrefs.HasKey(filename) && PlayerPrefs.GetInt(filename) == 1)
			{
				LoadMod(filenames[i]);
			}

		}
	}


	/// <summary>
	/// Builds one ModData from a file path, naming the mod the same way LoadData derives its key.
	/// </summary>
	void LoadMod(string mname)
	{
        List<ModContentData> entries = XmlParser.Read<ModContentData>(mname, false, false);

        string filename = mname.Replace(Application.persistentDataPath, string.Empty);
        filename = filename.Replace(".xml", string.Empty);
        filename = filename.Remove(0, 1);
        ModData mod = new ModData { name = filename };
        mod.isActivated = true;
        for (int i = 0; i < entries.Count; i++)
		{
			// Fields are read by position, so a short data string throws IndexOutOfRangeException
			// and a non-numeric field throws FormatException. Nothing here catches either one, so
			// that mod is not added and the loop in LoadData stops.
			string[] data = entries[i].data.Split('/');
			// Entries with any other content type are skipped.
			switch (entries[i].contentType)
			{
				case "soldierClass":
					ModData.PlayerClassData pc = new ModData.PlayerClassData();
					pc.name = entries[i].name;
					pc.icon = Convert.ToInt32(data[0]);
					pc.iconColor = Convert.ToInt32(data[1]);
					pc.startweapon = Convert.ToInt32(data[2]);
					pc.resourceType = Convert.ToInt32(data[3]);
					// Fields 4 to 10 fill the seven ability slots in order.
					pc.abilities = new int[7];
					pc.abilities[0] = Convert.ToInt32(data[4]);
					pc.abilities[1] = Convert.ToInt32(data[5]);
					pc.abilities[2] = Convert.ToInt32(data[6]);
					pc.abilities[3] = Convert.ToInt32(data[7]);
					pc.abilities[4] = Convert.ToInt32(data[8]);
					pc.abilities[5] = Convert.ToInt32(data[9]);
					pc.abilities[6] = Convert.ToInt32(data[10]);

					mod.playerClasses.Add(pc);
					break;

				case "soldierAbility":
					ModData.AbilityData ad = new ModData.AbilityData();
					ad.name = entries[i].name;
					ad.resourceCost = Convert.ToInt32(data[0]);
					ad.apCost = Convert.ToInt32(data[1]);
					// A flag is true only for the exact text "1"; any other text means false.
					ad.oneTimeUse = data[2] == "1";
					ad.type = (ModData.AbilityType)Convert.ToInt32(data[3]);
					ad.icon = Convert.ToInt32(data[4]);
					ad.abilitySpecData = new int[8];
					ad.abilitySpecData[0] = Convert.ToInt32(data[5]);
					ad.abilitySpecData[1] = Convert.ToInt32(data[6]);
					ad.abilitySpecData[2] = Convert.ToInt32(data[7]);
					ad.abilitySpecData[3] = Convert.ToInt32(data[8]);
					ad.abilitySpecData[4] = Convert.ToInt32(data[9]);
					ad.abilitySpecData[5] = Convert.ToInt32(data[10]);
					ad.abilitySpecData[6] = Convert.ToInt32(data[11]);
					ad.abilitySpecData[7] = Convert.ToInt32(data[12]);
					ad.addEffect = data[13] == "1";
					// Fields 14 to 26 describe the effect, and it is built even when field 13
					// leaves addEffect false.
					ad.addedEffect = new Effect
					{
						duration = Convert.ToInt32(data[14]),
						healOnTurn = Convert.ToInt32(data[15]),
						damageOnTurn = Convert.ToInt32(data[16]),
						armorAdd = Convert.ToInt32(data[17]),
						speedAdd = Convert.ToInt32(data[18]),
						damageAdd = Convert.ToInt32(data[19]),
						accuracyAdd = Convert.ToInt32(data[20]),
						dodgeAdd = Convert.ToInt32(data[21]),
						name = data[22],
						stun = data[23] == "1",
						invincibility = data[24] == "1",
						oneAtATime = data[25] == "1",
						removedWithDamage = data[26] == "1"
					};
					mod.playersAbilities.Add(ad);
					break;

				case "weapon":
					Weapon weapon = new Weapon();
                    weapon.name = entries[i].name;
					// The credit cost is kept on the mod rather than on the weapon, at the same
					// index the weapon gets in customWeapons.
					mod.weapCredCosts.Add(Convert.ToInt32(data[0]));
					weapon.basicDamage = Convert.ToInt32(data[1]);
					weapon.projectilesAmount = Convert.ToInt32(data[2]);
					weapon.turnsNeed = Convert.ToInt32(data[3]);

					SteamWorkshopManager.WeaponProfile wprofile = (SteamWorkshopManager.WeaponProfile)Convert.ToInt32(data[4]);
					// A profile value not listed here leaves range type, animation, sound and
					// cooldown at the Weapon defaults.
					switch (wprofile)
					{
						case SteamWorkshopManager.WeaponProfile.Melee:
							weapon.accuracyToRangeType = 3;
							weapon.animationType = WeaponAnimation.Melee;
							weapon.oneSound = false;
							weapon.projectilesCooldown = 0.15f;
                            break;
						case SteamWorkshopManager.WeaponProfile.Pistol:
							weapon.accuracyToRangeType = 0;
							weapon.animationType = WeaponAnimation.Pistol;
							weapon.oneSound = false;
							weapon.projectilesCooldown = 0.15f;
							break;
						case SteamWorkshopManager.WeaponProfile.Rifle:
							weapon.accuracyToRangeType = 0;
							weapon.animationType = WeaponAnimation.Rifle;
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

					// Accuracy is stored as a percentage, so 85 becomes 0.85. It may have a fraction
					// part.
					weapon.basicAccuracyKoefficent = (float)(Convert.ToDouble(data[5]) / 100);
					weapon.maxAmmo = Convert.ToInt32(data[6]);
					mod.weapExpRadiuses.Add(Convert.ToInt32(data[7]));
					mod.weapProfiles.Add(wprofile);
					mod.weapsIsExp.Add(data[8] == "1");
					weapon.requireFullturns = data[9] == "1";
					weapon.model = Convert.ToInt32(data[10]);
					mod.weapSkins.Add(Convert.ToInt32(data[11]));
					weapon.bulletNumber = Convert.ToInt32(data[12]);
					mod.weapIsAddEff.Add(data[13] == "1");
					mod.weapEffects.Add(new Effect
					{
						duration = Convert.ToInt32(data[14]),
						healOnTurn = Convert.ToInt32(data[15]),
						damageOnTurn = Convert.ToInt32(data[16]),
						armorAdd = Convert.ToInt32(data[17]),
						speedAdd = Convert.ToInt32(data[18]),
						damageAdd = Convert.ToInt32(data[19]),
						accuracyAdd = Convert.ToInt32(data[20]),
						dodgeAdd = Convert.ToInt32(data[21]),
						name = data[22],
						stun = data[23] == "1",
						invincibility = data[24] == "1",
						oneAtATime = data[25] == "1",
						removedWithDamage = data[26] == "1"
					});
					weapon.mods = "-1/-1/-1/-1";
					weapon.supportedClasses = new List<PlayerClass>();
					weapon.icon = data[27];
					// Ids continue after the built-in weapons: with 40 entries in weaponsData, a
					// mod's first weapon gets 40 and its second 41. The count is per mod, so every
					// mod starts again at weaponsData.Length.
					weapon.id = Character.weaponsData.Length + mod.customWeapons.Count;
					mod.customWeapons.Add(weapon);
					break;
			}


		}
		// The mod is added only after every entry has been parsed.
		mods.Add(mod);
	}

}
