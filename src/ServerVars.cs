using UnityEngine;
using System.Collections.Generic;
using MiniJSON2;

/// <summary>
/// Values the server can tune; the defaults hold until a saved or served copy overrides them.
/// </summary>
public class ServerVars : MonoBehaviour
{
	public bool enableEveryPlay = false;
	public int instantBattleDiamonds = 10;
	public int instantBattleBonusDiamonds = 5;
	public float iapPromotionMultiplier = 1f;

	/// <summary>
	/// Only the keys present override; iIsFromSave tells a saved copy from a served one, both read alike.
	/// </summary>
	public void LoadFromJSON(string iJSONString, bool iIsFromSave)
	{
		Dictionary<string, object> dict = Json.Deserialize(iJSONString) as Dictionary<string, object>;
		if(dict == null)
		{
			return;
		}
		if(dict.ContainsKey("enableEveryPlay"))
		{
			enableEveryPlay = GHTool.GetBoolFromDict("enableEveryPlay", dict);
		}
		if(dict.ContainsKey("instantBattleDiamonds"))
		{
			instantBattleDiamonds = GHTool.GetIntFromDict("instantBattleDiamonds", dict);
		}
		if(dict.ContainsKey("instantBattleBonusDiamonds"))
		{
			instantBattleBonusDiamonds = GHTool.GetIntFromDict("instantBattleBonusDiamonds", dict);
		}
		if(dict.ContainsKey("iapPromotionMultiplier"))
		{
			iapPromotionMultiplier = GHTool.GetFloatFromDict("iapPromotionMultiplier", dict);
		}
	}

	public string GetJSONString()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["enableEveryPlay"] = enableEveryPlay;
		dict["instantBattleDiamonds"] = instantBattleDiamonds;
		dict["instantBattleBonusDiamonds"] = instantBattleBonusDiamonds;
		dict["iapPromotionMultiplier"] = iapPromotionMultiplier;
		return Json.Serialize(dict);
	}
}
