/*
 * Builds the three stages with fixed coin and diamond prices, reading only ownership from the
 * save, and saves ownership keyed by the StageID name. Buying with coins and speeding up with
 * diamonds both return false without spending when the stage is already owned or the balance is
 * short.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON2;

/// <summary>
/// One StageInfo per StageID, in enum order. The Office is owned from the start.
/// </summary>
public class StageModel : MonoBehaviour
{
	private StageInfo[] stages;

	public void Initialize(string iJSONString)
	{
		Dictionary<string, object> dict = Json.Deserialize(iJSONString) as Dictionary<string, object>;
		// The Office is always owned; any saved Office flag is ignored.
		stages = new StageInfo[]
		{
			new StageInfo(StageID.Office, 0f, 0f, true),
			new StageInfo(StageID.Russia, 5000f, 50f, GHTool.GetBoolFromDict(StageID.Russia.ToString(), dict)),
			new StageInfo(StageID.Secret, 20000f, 150f, GHTool.GetBoolFromDict(StageID.Secret.ToString(), dict)),
		};
	}

	public string GetJSONString()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		foreach(StageInfo info in stages)
		{
			dict[info.stageID.ToString()] = info.isOwned;
		}
		return Json.Serialize(dict);
	}

	public StageInfo GetStageInfo(StageID iStageID)
	{
		// The lookup works because the array is built in StageID enum order.
		return stages[(int)iStageID];
	}

	public bool BuyStage(StageID iStageID)
	{
		StageInfo info = GetStageInfo(iStageID);
		if(info.isOwned || !GameModel.instance.HasEnoughCoins(info.costCoin))
		{
			return false;
		}
		GameModel.instance.SpendCoins(info.costCoin);
		info.isOwned = true;
		return true;
	}

	public bool SpeedUpStage(StageID iStageID)
	{
		StageInfo info = GetStageInfo(iStageID);
		if(info.isOwned || !GameModel.instance.playerModel.HasEnoughDiamonds(info.costDiamond))
		{
			return false;
		}
		GameModel.instance.SpendDiamonds(info.costDiamond);
		info.isOwned = true;
		return true;
	}
}
