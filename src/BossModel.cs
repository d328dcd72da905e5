using UnityEngine;
using System.Collections.Generic;
using MiniJSON2;

/// <summary>
/// Counts the bosses the player has killed, and how many of them wore a crown.
/// </summary>
public class BossModel : MonoBehaviour
{
	public int totalBossKills;
	public int crownKills;

	public void Initialize(string iJSONString)
	{
		Dictionary<string, object> dict = Json.Deserialize(iJSONString) as Dictionary<string, object>;
		totalBossKills = GHTool.GetIntFromDict("totalBossKills", dict);
		crownKills = GHTool.GetIntFromDict("crownKills", dict);
	}

	public string GetJSONString()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["totalBossKills"] = totalBossKills;
		dict["crownKills"] = crownKills;
		return Json.Serialize(dict);
	}

	public void AddBossKill(bool iHadCrown)
	{
		totalBossKills++;
		if(iHadCrown)
		{
			crownKills++;
		}
	}
}
