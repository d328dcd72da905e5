/*
 * Stores rateGameCount, which is saved and restored as one JSON key, and pays out rewarded videos.
 * Initialize sets the count to 0 when the JSON is not a dictionary or the key is missing. Each
 * DoNext method asks AdNetwork for a video, and only a callback that reports the video as watched
 * adds 100 coins or 1 diamond through GameModel, tagged as ad income.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON2;

/// <summary>
/// Rewarded video ads: a video watched to the end pays free coins or diamonds.
/// </summary>
public class AdsModel : MonoBehaviour
{
	private const float FREE_COINS = 100f;
	private const float FREE_DIAMONDS = 1f;

	public static AdsModel instance { get; private set; }

	public int rateGameCount;

	void Awake()
	{
		instance = this;
	}

	public void Initialize(string iJSONString)
	{
		rateGameCount = GHTool.GetIntFromDict("rateGameCount", Json.Deserialize(iJSONString) as Dictionary<string, object>);
	}

	public void ResetRateGameCount()
	{
		rateGameCount = 0;
	}

	public string GetJSONString()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["rateGameCount"] = rateGameCount;
		return Json.Serialize(dict);
	}

	public void DoNextFreeCoinAds()
	{
		AdNetwork.ShowRewardedVideo(delegate(bool iWatched)
		{
			if(iWatched)
			{
				GameModel.instance.AddCoins(FREE_COINS, IncomeType.Ads);
			}
		});
	}

	public void DoNextFreeDiamondAds()
	{
		AdNetwork.ShowRewardedVideo(delegate(bool iWatched)
		{
			if(iWatched)
			{
				GameModel.instance.AddDiamonds(FREE_DIAMONDS, IncomeType.Ads);
			}
		});
	}
}
