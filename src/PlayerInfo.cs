using UnityEngine;
using System;

/// <summary>
/// The player's progress and bookkeeping; saved within the player's section by PlayerModel.
/// </summary>
public class PlayerInfo
{
	public const float XP_PER_LEVEL = 1000f;

	public float XP;
	public int totalWeaponsUnlocked;
	public int totalWeaponsUpgraded;
	public int totalPurchases;
	public DateTime installedDateTime;
	public string installedVersion;
	public TimeSpan deviceTimeOffset;
	/// <summary>Hours from UTC to the player's local time; the machine's own offset for a new player.</summary>
	public float initialTimeOffset = (float)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalHours;
	public TimeSpan totalGameTime;

	/// <summary>
	/// Coin multiplier: +10% per weapon unlock and +5% per weapon upgrade.
	/// </summary>
	public float multiplier
	{
		get { return 1f + 0.1f * totalWeaponsUnlocked + 0.05f * totalWeaponsUpgraded; }
	}

	public int GetMultiplierAsInt()
	{
		return Mathf.RoundToInt(multiplier * 100f);
	}

	/// <summary>
	/// One level per XP_PER_LEVEL, starting at level 1.
	/// </summary>
	public int GetLevel()
	{
		return 1 + (int)(XP / XP_PER_LEVEL);
	}

	public void IncrementWeaponUnlock(WeaponID iWeaponID)
	{
		totalWeaponsUnlocked++;
	}

	public void IncrementWeaponUpgrade(WeaponID iWeaponID, float iCostUpgrade)
	{
		totalWeaponsUpgraded++;
	}

	/// <summary>
	/// A player who never paid real money for a purchase.
	/// </summary>
	public bool IsACheapPlayer()
	{
		return totalPurchases == 0;
	}

	public void AddPurchase(float iPrice)
	{
		totalPurchases++;
	}

	public void SetInstalledDateTime(DateTime iDateTime)
	{
		installedDateTime = iDateTime;
	}

	public void UpdateDeviceTimeOffset(TimeSpan iOffset)
	{
		deviceTimeOffset = iOffset;
	}

	public void IncrementTotalGameTime(TimeSpan iTime)
	{
		totalGameTime += iTime;
	}
}
