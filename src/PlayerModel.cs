/*
 * Holds the player's coins, diamonds and hearts plus a PlayerInfo, and loads and saves them as one
 * flat JSON section. Every add or spend changes the total and then calls the matching GameModel
 * update delegate, if one is set, with the new total; SyncPlayerModel pushes all three at once.
 * InitializePlayerModel creates playerInfo, so it must run before anything that reads XP, the
 * multiplier or coinsRate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON2;

/// <summary>
/// The player's currencies and PlayerInfo. Every change of a currency fires its GameModel update delegate with the new total.
/// </summary>
public class PlayerModel : MonoBehaviour
{
	public float coins;
	public float diamonds;
	public int hearts;
	/// <summary>Coins earned per coin a weapon drops.</summary>
	public float coinsRate;
	public PlayerInfo playerInfo;

	public float XP
	{
		get { return playerInfo.XP; }
	}

	#region Coins
	public bool HasEnoughCoins(float iCoins)
	{
		return coins >= iCoins;
	}
	public void AddCoins(float iTotalCoins, IncomeType iIncomeType)
	{
		coins += iTotalCoins;
		UpdateCoins();
	}
	/// <summary>
	/// iCoinsOnGround is the part of iTotalCoins still on the ground; the whole total is added.
	/// </summary>
	public void AddCoins(float iTotalCoins, float iCoinsOnGround, IncomeType iIncomeType)
	{
		AddCoins(iTotalCoins, iIncomeType);
	}
	public void AddCoinsViaWeapon(float iTotalCoins)
	{
		// Weapon coins are scaled by the multiplier: with 2 unlocks and 1 upgrade it is 1 + 0.2 +
		// 0.05 = 1.25, so 100 coins add 125.
		AddCoins(iTotalCoins * playerInfo.multiplier, IncomeType.None);
	}
	public void SpendCoins(float iTotalCoins)
	{
		// No balance check here; callers such as StageModel and WeaponModel check HasEnoughCoins
		// before spending.
		coins -= iTotalCoins;
		UpdateCoins();
	}
	public void UpdateCoinsRate()
	{
		// Must be called again whenever the unlock or upgrade counts change, or coinsRate keeps
		// the old multiplier; WeaponModel.UpgradeWeapon does this.
		coinsRate = playerInfo.multiplier;
	}
	private void UpdateCoins()
	{
		if(GameModel.updateCoinsDelegate != null)
		{
			GameModel.updateCoinsDelegate(coins);
		}
	}
	#endregion

	#region Diamonds
	public bool HasEnoughDiamonds(float iDiamonds)
	{
		return diamonds >= iDiamonds;
	}
	public void AddDiamonds(float iTotalDiamonds, IncomeType iIncomeType)
	{
		diamonds += iTotalDiamonds;
		UpdateDiamonds();
	}
	public void AddDiamonds(float iTotalDiamonds, float iDiamondsOnGround, IncomeType iIncomeType)
	{
		AddDiamonds(iTotalDiamonds, iIncomeType);
	}
	public void SpendDiamonds(float iTotalDiamonds)
	{
		diamonds -= iTotalDiamonds;
		UpdateDiamonds();
	}
	private void UpdateDiamonds()
	{
		if(GameModel.updateDiamondsDelegate != null)
		{
			GameModel.updateDiamondsDelegate(diamonds);
		}
	}
	#endregion

	#region Hearts and XP
	public void AddHearts(int iAmount, IncomeType iIncomeType)
	{
		hearts += iAmount;
		UpdateHearts();
	}
	public void SpendHearts(int iAmount)
	{
		hearts -= iAmount;
		UpdateHearts();
	}
	private void UpdateHearts()
	{
		if(GameModel.updateHeartsDelegate != null)
		{
			GameModel.updateHeartsDelegate(hearts);
		}
	}
	public void AddXP(float iAmount)
	{
		// XP fires no delegate; the level is derived from it by PlayerInfo.GetLevel, e.g. 2500 XP
		// gives level 3.
		playerInfo.XP += iAmount;
	}
	#endregion

	/// <summary>
	/// Announces every currency again, and saves the game when asked.
	/// </summary>
	public void SyncPlayerModel(bool iNeedSave)
	{
		UpdateCoins();
		UpdateDiamonds();
		UpdateHearts();
		if(iNeedSave)
		{
			GameModel.instance.SaveGame();
		}
	}

	#region Save/Load
	public void InitializePlayerModel(SaveFile iSaveFile)
	{
		// For a new game the dict may be null; only the installedVersion and initialTimeOffset
		// reads below are guarded by the null check.
		Dictionary<string, object> dict = Json.Deserialize(iSaveFile.playerModelSaveString) as Dictionary<string, object>;
		coins = GHTool.GetFloatFromDict("coins", dict);
		diamonds = GHTool.GetFloatFromDict("diamonds", dict);
		hearts = GHTool.GetIntFromDict("hearts", dict);
		// A fresh PlayerInfo on each load, so initialTimeOffset starts as the machine's offset and
		// is replaced only when a saved section exists.
		playerInfo = new PlayerInfo();
		playerInfo.XP = GHTool.GetFloatFromDict("XP", dict);
		playerInfo.totalWeaponsUnlocked = GHTool.GetIntFromDict("totalWeaponsUnlocked", dict);
		playerInfo.totalWeaponsUpgraded = GHTool.GetIntFromDict("totalWeaponsUpgraded", dict);
		playerInfo.totalPurchases = GHTool.GetIntFromDict("totalPurchases", dict);
		playerInfo.installedDateTime = GHTool.GetDateTimeFromDict("installedDateTime", dict);
		// Time spans are stored as total seconds, matching what GetJSONString writes.
		playerInfo.deviceTimeOffset = TimeSpan.FromSeconds(GHTool.GetFloatFromDict("deviceTimeOffset", dict));
		playerInfo.totalGameTime = TimeSpan.FromSeconds(GHTool.GetFloatFromDict("totalGameTime", dict));
		if(dict != null)
		{
			playerInfo.installedVersion = dict["installedVersion"] as string;
			playerInfo.initialTimeOffset = GHTool.GetFloatFromDict("initialTimeOffset", dict);
		}
		// Recomputes the coin rate from the unlock and upgrade counts just loaded.
		UpdateCoinsRate();
	}

	public string GetJSONString()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["coins"] = coins;
		dict["diamonds"] = diamonds;
		dict["hearts"] = hearts;
		dict["XP"] = playerInfo.XP;
		dict["totalWeaponsUnlocked"] = playerInfo.totalWeaponsUnlocked;
		dict["totalWeaponsUpgraded"] = playerInfo.totalWeaponsUpgraded;
		dict["totalPurchases"] = playerInfo.totalPurchases;
		// The round-trip "o" format keeps the DateTime's kind and full precision so it can be read
		// back exactly.
		dict["installedDateTime"] = playerInfo.installedDateTime.ToString("o");
		dict["installedVersion"] = playerInfo.installedVersion;
		dict["deviceTimeOffset"] = playerInfo.deviceTimeOffset.TotalSeconds;
		dict["initialTimeOffset"] = playerInfo.initialTimeOffset;
		dict["totalGameTime"] = playerInfo.totalGameTime.TotalSeconds;
		return Json.Serialize(dict);
	}
	#endregion
}
