/*
 * Holds one weapon's catalogue data and its changing progress: level, new flag, skin, assembly
 * timing and up to three required parts. The level goes to Assembling through StartAssembling,
 * then FinishAssembling calls CollectWeapon, which unlocks it, and UpgradeWeapon sets Maxed.
 * Unlocking and upgrading notify the level delegate, update player stats and flag the weapon model
 * for saving. The assembly countdown compares assembleTime minutes from assembleStartTime with
 * GameModel's current UTC time.
 */
using System;
using UnityEngine;

//********************************************************************************************//
public class WeaponInfo
{
	
	public WeaponInfo(WeaponID iWeaponID, WeaponCategory iWeaponCategory, float iCostCoin, bool iIsRatedR, float iCostUpgrade, WeaponLevel iWeaponLevel,
						float iAssembleTime, string[] iDisplayName, DateTime iAssembleStartTime, bool iIsNewWeapon, bool iIsCustomizable, SkinID iSkinID)
	{
		weaponID = iWeaponID;
		weaponCategory = iWeaponCategory;
		costCoin = iCostCoin;
		isRatedR = iIsRatedR;
		weaponLevel = iWeaponLevel;
		assembleTime = iAssembleTime;
		costUpgrade = iCostUpgrade;
		displayName = iDisplayName;
		assembleStartTime = iAssembleStartTime;
		isWeaponNew = iIsNewWeapon;
		isCustomizable = iIsCustomizable ;
		skinID = iSkinID;
	}
	
	public WeaponID weaponID {get; private set;}
	public WeaponCategory weaponCategory {get; private set;}
	public float costCoin {get; private set;}
	public bool isRatedR {get; private set;}
	public float costUpgrade {get; private set;}
	public WeaponLevel weaponLevel {get; private set;}
	public bool isWeaponNew {get; private set;}
	public bool isWeaponUnique {get; private set;}
	public bool requiresParts {get; private set;}
	public float assembleTime {get; private set;}
	public bool isCustomizable { get; private set; }
	public SkinID skinID { get; private set; }
	
	public DateTime assembleStartTime
	{
		get;
		set;
	}
	
	public void REMOVE_LATER_SetLevel(WeaponLevel iWeaponLevel)
	{
		weaponLevel = iWeaponLevel;
	}
	
	public void UnlockWeapon()
	{
		// A Maxed weapon keeps its level and new flag, but the unlock count and coin rate below
		// still update.
		if(weaponLevel != WeaponLevel.Maxed )
		{
			weaponLevel = WeaponLevel.Unlocked;
			isWeaponNew = true;
			
			if (updatedWeaponLevelDelegate != null)
			{
				updatedWeaponLevelDelegate(weaponLevel);
			}
			
			// Save changes
			GameModel.instance.saveModel.SetNeedToSaveWeaponModel();
		}
		
		
		// No matter if the weapon level is at Maxed or not... we still unlock the weapon
		GameModel.instance.playerModel.playerInfo.IncrementWeaponUnlock(weaponID);
                                  
        //Unlocking multipliers events
        GameModel.instance.playerModel.UpdateCoinsRate();

	}
	public void FinishAssembling()
	{
		// Note: there appear to be some situations where FinishAssembling should be called several times for a weapon; hence the if check here
		if(weaponLevel == WeaponLevel.None || weaponLevel == WeaponLevel.Assembling)
		{
			CollectWeapon();
		}
	}
	
	public void CollectWeapon()
	{
		UnlockWeapon();
	}
	
	public void StartAssembling()
	{
		weaponLevel = WeaponLevel.Assembling;
	}
	
	public void UpgradeWeapon()
	{
		
		// The upgrade cost is passed to player stats only when the weapon is not yet Maxed; the
		// level change, the delegate call and the save flag run on every call.
		if(weaponLevel != WeaponLevel.Maxed)
		{
		    GameModel.instance.playerModel.playerInfo.IncrementWeaponUpgrade(weaponID, costUpgrade);
		}
		weaponLevel = WeaponLevel.Maxed;
		if (updatedWeaponLevelDelegate != null)
		{
			updatedWeaponLevelDelegate(weaponLevel);
		}
		
		// Save changes
		GameModel.instance.saveModel.SetNeedToSaveWeaponModel();
	}
	
	public WeaponPartID[] GetWeaponPartsID()
	{
		return weaponParts;
	}
	
	public int[] GetWeaponPartCounts()
	{
		return weaponPartsCount;
	}
	
	public string GetWeaponName()
	{
		// The language enum is cast to an int index, so its value must be below the length of the
		// display name array the constructor received.
		return displayName[(int)GameModel.language];
	}
	
	public string GetWeaponEnglishName()
	{
		return displayName[(int)Language.ENG];
	}
	
	public string GetWeaponHowToGet()
	{
		return "weapon how to get";
	}
	
	public void SetWeaponParts(WeaponPartID iWeaponPart0, WeaponPartID iWeaponPart1, WeaponPartID iWeaponPart2, int weaponPart0Count, int weaponPart1Count, int weaponPart2Count)
	{
		weaponParts[0] = iWeaponPart0;
		weaponParts[1] = iWeaponPart1;
		weaponParts[2] = iWeaponPart2;
		
		weaponPartsCount[0] = weaponPart0Count;
		weaponPartsCount[1] = weaponPart1Count;
		weaponPartsCount[2] = weaponPart2Count;
		
		// Any part that is not INVALID marks the weapon as needing parts and as unique; a later
		// call with all three INVALID does not clear these flags.
		if(iWeaponPart0 != WeaponPartID.INVALID || iWeaponPart1 != WeaponPartID.INVALID || iWeaponPart2 != WeaponPartID.INVALID )
		{
			requiresParts = true;
			isWeaponUnique = true;
		}
	}

	public WeaponPartID[] GetWeaponParts()
	{
		return weaponParts;
	}
	
	public void ClearNewWeaponStatus()
	{
		isWeaponNew = false;
	}
	
	public void SetSkinID( SkinID iSkinID )
	{
		skinID = iSkinID;

		if (updatedWeaponSkinDelegate != null)
		{
			updatedWeaponSkinDelegate(weaponID, skinID);
		}
	}

	public override string ToString()
	{
		string stringValue = weaponID + ": Level(" + weaponLevel + "), assembleTime(" +
							assembleTime + "), costUpgrade(" + costUpgrade + "), displayName(" +
							displayName + "), assembleStartTime(" + assembleStartTime + "), skinID(" + skinID + ")";
		if (weaponParts.Length > 0)
		{
			stringValue = stringValue + ", weaponParts(" +
							weaponParts[0] + ":" + weaponPartsCount[0] + "," +
							weaponParts[1] + ":" + weaponPartsCount[1] + "," +
							weaponParts[2] + ":" + weaponPartsCount[2];
		}

		return stringValue;

	}
	
	public TimeSpan GetAssembleTimeLeft()
	{
		TimeSpan remTime;
		// Remaining time is the assembly length minus the time elapsed since the start. For
		// example, assembleTime 30 with a start 10 minutes ago gives 30 − 10 = 20 minutes.
		remTime = (TimeSpan.FromMinutes(assembleTime)) - (GameModel.instance.GetCurrentUTCDateTime() - assembleStartTime);
		// Overdue assembly gives a negative span, which is clamped to zero.
		if (remTime < TimeSpan.FromSeconds(0))
		{
			remTime = TimeSpan.FromSeconds(0);
		}
		else if (remTime.TotalMinutes > assembleTime)
		{
			remTime = TimeSpan.FromMinutes(assembleTime);
		}
		
		return remTime;
	}
	
	public float GetAssembleTimeLeftInFloat()
	{
		return 0.5f;
	}
	
	
	public bool IsAssemblingDone()
	{
		bool retBool;
		retBool = false;
		// This is true once the clamped remaining time reaches zero.
		if(GetAssembleTimeLeft().TotalSeconds <= 0)
		{
			retBool = true;
		}
		return retBool;
	}
	public delegate void UpdatedWeaponLevelDelegate(WeaponLevel iWeaponLevel);
	/// <summary>
	/// Listeners receive the new level after an unlock or upgrade; a null delegate is skipped.
	/// </summary>
	public UpdatedWeaponLevelDelegate updatedWeaponLevelDelegate;
	
	public delegate void UpdatedWeaponSkinDelegate(WeaponID weaponID, SkinID newSkin);
	/// <summary>
	/// This delegate is called by SetSkinID with the weapon ID and its new skin.
	/// </summary>
	public UpdatedWeaponSkinDelegate updatedWeaponSkinDelegate;

	/// <summary>
	/// The constructor replaces this default array with its iDisplayName argument.
	/// </summary>
	private string[] displayName = new string[GHConst.LANGUAGE_COUNT];
	
	/// <summary>
	/// The three slots run parallel to weaponPartsCount, index for index.
	/// </summary>
	private WeaponPartID[] weaponParts = new WeaponPartID[3];		// 0 if no part required
	private int[] weaponPartsCount = new int[3];	// if the corresponding weaponParts is 0, then this is also 0
}
