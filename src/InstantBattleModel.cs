using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON2;

/// <summary>
/// The daily Crown Boss battle: it comes back the next day at BATTLE_HOUR, player's local time.
/// </summary>
public class InstantBattleModel : MonoBehaviour
{
	private const int BATTLE_HOUR = 18;
	private const string NOTIFICATION_MESSAGE = "The Crown Boss is back! Beat him up for diamonds!";
	private DateTime nextBattleTime;

	public void LoadFromJSON(string iJSONString)
	{
		nextBattleTime = GHTool.GetDateTimeFromDict("nextBattleTime", Json.Deserialize(iJSONString) as Dictionary<string, object>);
	}

	public string GetJSONString()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["nextBattleTime"] = nextBattleTime.ToString("o");
		return Json.Serialize(dict);
	}

	/// <summary>
	/// Once the last battle time has passed, the next one is tomorrow. The device fires on its own clock, so the
	/// game clock's offset is taken off the fire time.
	/// </summary>
	public void SetLocalNotifications()
	{
		GameModel gameModel = GameModel.instance;
		DateTime now = gameModel.GetCurrentUTCDateTime();
		if(nextBattleTime <= now)
		{
			TimeSpan localOffset = TimeSpan.FromHours(gameModel.playerModel.playerInfo.initialTimeOffset);
			nextBattleTime = (now + localOffset).Date.AddDays(1).AddHours(BATTLE_HOUR) - localOffset;
		}
		LocalNotifications.Schedule(NOTIFICATION_MESSAGE, nextBattleTime - gameModel.GetDeviceTimeOffset());
	}
}
