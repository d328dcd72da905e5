/*
 * Holds the weapon catalogue and the part stock, both rebuilt from fixed definitions. Only weapon
 * levels, assembly start times, new flags and part counts come from the save. Coin weapons are
 * bought and unlocked at once. Weapons that need parts are assembled: the parts are taken, a UTC
 * start time is stamped, and the weapon is collected once its time has run or finished early for
 * diamonds. Part count changes and new assemblies only flag a save, which SaveModel writes on its
 * next Update.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON2;

/// <summary>
/// The catalogue of weapons (one WeaponInfo per WeaponID, in enum order) and of weapon parts
/// (one WeaponPartInfo per WeaponPartID, INVALID left empty).
/// </summary>
public class WeaponModel : MonoBehaviour
{
	/// <summary>Minutes of assembling left that one diamond skips.</summary>
	public const float MINUTES_PER_DIAMOND = 10f;
	/// <summary>A part costs this many coins times its WeaponPartID value, and sells for half.</summary>
	public const float PART_PRICE_STEP = 100f;

	private WeaponInfo[] weapons;
	private WeaponPartInfo[] weaponParts;

	#region Save/Load
	public void InitializeWeaponModel(string iJSONString)
	{
		Dictionary<string, object> dict = Json.Deserialize(iJSONString) as Dictionary<string, object>;
		weapons = new WeaponInfo[]
		{
			CreateWeapon(WeaponID.AK47, WeaponCategory.Weapon, 0f, 5000f, WeaponLevel.None, 30f, dict),
			CreateWeapon(WeaponID.Pistol, WeaponCategory.Sidearm, 2000f, 3000f, WeaponLevel.None, 0f, dict),
			CreateWeapon(WeaponID.Grenade, WeaponCategory.Utility, 1500f, 2500f, WeaponLevel.None, 0f, dict),
			CreateWeapon(WeaponID.Bat, WeaponCategory.Weapon, 0f, 1000f, WeaponLevel.Unlocked, 0f, dict),
		};
		// Only the AK47 is given parts here: Water, GunPowder and Gold, with counts 2, 1 and 1.
		weapons[(int)WeaponID.AK47].SetWeaponParts(WeaponPartID.Water, WeaponPartID.GunPowder, WeaponPartID.Gold, 2, 1, 1);

		// Slot 0 is never filled and stays null; every loop over parts starts at 1 for that
		// reason.
		weaponParts = new WeaponPartInfo[GHConst.WEAPON_PART_ID_COUNT];
		for(int i = 1; i < weaponParts.Length; i++)
		{
			WeaponPartID partID = (WeaponPartID)i;
			// The price grows with the ID value: part 3 costs 300 coins and sells for 150. Only
			// the count comes from the save.
			weaponParts[i] = new WeaponPartInfo(partID, PART_PRICE_STEP * i, PART_PRICE_STEP * i / 2f, GHTool.GetIntFromDict(partID.ToString(), dict));
		}
	}

	/// <summary>
	/// iWeaponLevel is the level of a new game; a save overrides it.
	/// </summary>
	private WeaponInfo CreateWeapon(WeaponID iWeaponID, WeaponCategory iWeaponCategory, float iCostCoin, float iCostUpgrade, WeaponLevel iWeaponLevel,
									float iAssembleTime, Dictionary<string, object> iDict)
	{
		string key = iWeaponID.ToString();
		if(iDict != null)
		{
			// With any save present, the default level is not used and the level comes from the
			// saved key.
			iWeaponLevel = (WeaponLevel)GHTool.GetIntFromDict(key + "Level", iDict);
		}
		// Only the English display name is filled, with the enum name; other languages stay null.
		string[] displayName = new string[GHConst.LANGUAGE_COUNT];
		displayName[(int)Language.English] = key;
		return new WeaponInfo(iWeaponID, iWeaponCategory, iCostCoin, false, iCostUpgrade, iWeaponLevel, iAssembleTime, displayName,
								GHTool.GetDateTimeFromDict(key + "StartTime", iDict), GHTool.GetBoolFromDict(key + "New", iDict),
								iWeaponID == WeaponID.AK47, SkinID.Default);
	}

	public string GetJSONString()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		foreach(WeaponInfo info in weapons)
		{
			string key = info.weaponID.ToString();
			dict[key + "Level"] = (int)info.weaponLevel;
			// The round-trip "o" format is read back by GHTool.GetDateTimeFromDict on load.
			dict[key + "StartTime"] = info.assembleStartTime.ToString("o");
			dict[key + "New"] = info.isWeaponNew;
		}
		for(int i = 1; i < weaponParts.Length; i++)
		{
			// Parts are saved under WeaponPartInfo.name but loaded by the WeaponPartID name, so
			// the two must match or counts are lost on reload.
			dict[weaponParts[i].name] = weaponParts[i].count;
		}
		return Json.Serialize(dict);
	}
	#endregion

	#region Weapons
	public WeaponInfo[] GetAllWeapons()
	{
		return weapons;
	}
	public WeaponInfo[] GetWeaponList(WeaponCategory iWeaponCategory)
	{
		return Array.FindAll(weapons, info => info.weaponCategory == iWeaponCategory);
	}
	public WeaponInfo GetWeaponInfo(WeaponID iWeaponID)
	{
		// The index lookup relies on the array being built in WeaponID order.
		return weapons[(int)iWeaponID];
	}
	public WeaponLevel GetWeaponLevel(WeaponID iWeaponID)
	{
		return GetWeaponInfo(iWeaponID).weaponLevel;
	}
	public void REMOVE_LATER_SetWeaponLevel(WeaponID iWeaponID, WeaponLevel iWeaponLevel)
	{
		GetWeaponInfo(iWeaponID).REMOVE_LATER_SetLevel(iWeaponLevel);
	}

	/// <summary>
	/// Only a weapon sold for coins (no parts) that the player does not have yet.
	/// </summary>
	public bool BuyCoinWeapon(WeaponID iWeaponID)
	{
		WeaponInfo info = GetWeaponInfo(iWeaponID);
		// Coin weapons only: a weapon that requires parts must be assembled instead, and a weapon
		// that is assembling or owned is refused.
		if(info.requiresParts || info.weaponLevel != WeaponLevel.None || !GameModel.instance.HasEnoughCoins(info.costCoin))
		{
			return false;
		}
		GameModel.instance.SpendCoins(info.costCoin);
		info.UnlockWeapon();
		return true;
	}
	public bool UpgradeWeapon(WeaponID iWeaponID)
	{
		WeaponInfo info = GetWeaponInfo(iWeaponID);
		// Only an unlocked weapon can be upgraded, and coins are checked before anything is spent.
		if(info.weaponLevel != WeaponLevel.Unlocked || !GameModel.instance.HasEnoughCoins(info.costUpgrade))
		{
			return false;
		}
		GameModel.instance.SpendCoins(info.costUpgrade);
		info.UpgradeWeapon();
		// Refreshes PlayerModel's cached coinsRate after the upgrade.
		GameModel.instance.playerModel.UpdateCoinsRate();
		return true;
	}
	#endregion

	#region Assembling
	public WeaponPartID GetWeaponPartID(WeaponID iWeaponID, int iWeaponPartIndex)
	{
		return GetWeaponInfo(iWeaponID).GetWeaponPartsID()[iWeaponPartIndex];
	}
	public bool CanAssembleWeapon(WeaponID iWeaponID)
	{
		WeaponInfo info = GetWeaponInfo(iWeaponID);
		if(!info.requiresParts || info.weaponLevel != WeaponLevel.None)
		{
			return false;
		}
		WeaponPartID[] partIDs = info.GetWeaponPartsID();
		for(int i = 0; i < partIDs.Length; i++)
		{
			// INVALID slots need nothing. Each real slot needs stock at least equal to the count
			// at the same index; for example, the AK47 needs at least 2 Water.
			if(partIDs[i] != WeaponPartID.INVALID && GetWeaponPartInfo(partIDs[i]).count < info.GetWeaponPartCounts()[i])
			{
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Takes the parts and starts the clock; check CanAssembleWeapon first.
	/// </summary>
	public void AssembleWeapon(WeaponID iWeaponID)
	{
		// Assumes CanAssembleWeapon passed; each part count is lowered by its required amount with
		// no floor.
		WeaponInfo info = GetWeaponInfo(iWeaponID);
		WeaponPartID[] partIDs = info.GetWeaponPartsID();
		for(int i = 0; i < partIDs.Length; i++)
		{
			if(partIDs[i] != WeaponPartID.INVALID)
			{
				UpdateWeaponPartCountByOffset(partIDs[i], -info.GetWeaponPartCounts()[i]);
			}
		}
		StartAssemblingOneWeapon(info, false);
	}
	/// <summary>
	/// A resumed weapon (from a save) keeps its saved start time.
	/// </summary>
	public void StartAssemblingOneWeapon(WeaponInfo iWeaponInfo, bool iResumeAssembling)
	{
		if(!iResumeAssembling)
		{
			// A new assembly stamps the current UTC time and flags a save so the start time
			// survives a restart; a resumed one keeps its loaded time and skips the save.
			iWeaponInfo.assembleStartTime = GameModel.instance.GetCurrentUTCDateTime();
			GameModel.instance.saveModel.SetNeedToSaveWeaponModel();
		}
		iWeaponInfo.StartAssembling();
	}
	public bool CollectWeapon(WeaponID iWeaponID)
	{
		WeaponInfo info = GetWeaponInfo(iWeaponID);
		// Refused unless the weapon is assembling and its timer has run out.
		if(info.weaponLevel != WeaponLevel.Assembling || !info.IsAssemblingDone())
		{
			return false;
		}
		info.FinishAssembling();
		return true;
	}
	/// <summary>
	/// One diamond per MINUTES_PER_DIAMOND minutes left (rounded up); 0 when done.
	/// </summary>
	public float GetDiamondCostToSpeedUpAssemble(WeaponID iWeaponID)
	{
		// For example, 25 minutes left gives 25 / 10 = 2.5, rounded up to 3 diamonds.
		return Mathf.CeilToInt((float)GetWeaponInfo(iWeaponID).GetAssembleTimeLeft().TotalMinutes / MINUTES_PER_DIAMOND);
	}
	public void SpeedUpAssemblingWeapon(WeaponID iWeaponID)
	{
		WeaponInfo info = GetWeaponInfo(iWeaponID);
		// The cost follows the time left at this call, so the longer the player waits, the less it
		// costs.
		float cost = GetDiamondCostToSpeedUpAssemble(iWeaponID);
		if(info.weaponLevel != WeaponLevel.Assembling || !GameModel.instance.playerModel.HasEnoughDiamonds(cost))
		{
			return;
		}
		GameModel.instance.SpendDiamonds(cost);
		info.FinishAssembling();
	}
	#endregion

	#region Weapon Parts
	public WeaponPartInfo GetWeaponPartInfo(WeaponPartID iWeaponPartID)
	{
		return weaponParts[(int)iWeaponPartID];
	}
	public void UpdateWeaponPartCountByOffset(WeaponPartID iWeaponPartID, int iOffset)
	{
		GetWeaponPartInfo(iWeaponPartID).count += iOffset;
		// This only flags a save, so many part changes in one frame lead to one write.
		GameModel.instance.saveModel.SetNeedToSaveWeaponModel();
	}
	public void BuyWeaponPart(WeaponPartID iWeaponPartID)
	{
		WeaponPartInfo partInfo = GetWeaponPartInfo(iWeaponPartID);
		// Buys one part; with too few coins nothing happens and nothing is reported.
		if(GameModel.instance.HasEnoughCoins(partInfo.costCoin))
		{
			GameModel.instance.SpendCoins(partInfo.costCoin);
			UpdateWeaponPartCountByOffset(iWeaponPartID, 1);
		}
	}
	public void SellWeaponPart(WeaponPartID iWeaponPartID)
	{
		WeaponPartInfo partInfo = GetWeaponPartInfo(iWeaponPartID);
		// An empty stock sells nothing; otherwise one part goes for its sellPrice, half its coin
		// cost.
		if(partInfo.count > 0)
		{
			UpdateWeaponPartCountByOffset(iWeaponPartID, -1);
			GameModel.instance.AddCoins(partInfo.sellPrice, IncomeType.None);
		}
	}
	#endregion
}
