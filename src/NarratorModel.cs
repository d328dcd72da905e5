using UnityEngine;
using System.Collections.Generic;
using MiniJSON2;

/// <summary>
/// Remembers what the narrator has already told the player.
/// </summary>
public class NarratorModel : MonoBehaviour
{
	public bool introTutorialDone;

	public void Initialize(string iJSONString)
	{
		introTutorialDone = GHTool.GetBoolFromDict("introTutorialDone", Json.Deserialize(iJSONString) as Dictionary<string, object>);
	}

	public string GetJSONString()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["introTutorialDone"] = introTutorialDone;
		return Json.Serialize(dict);
	}
}
