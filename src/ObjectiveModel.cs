using UnityEngine;
using System.Collections.Generic;
using MiniJSON2;

/// <summary>
/// Objectives in order, each paying its coin reward once when collected.
/// </summary>
public class ObjectiveModel : MonoBehaviour
{
	public static readonly float[] OBJECTIVE_REWARDS = { 100f, 250f, 500f, 1000f, 2500f };

	/// <summary>The first objective not collected yet; OBJECTIVE_REWARDS.Length once all are.</summary>
	public int objectiveA;
	private bool[] collected;

	public void InitializeObjectiveModel(string iJSONString)
	{
		Dictionary<string, object> dict = Json.Deserialize(iJSONString) as Dictionary<string, object>;
		collected = new bool[OBJECTIVE_REWARDS.Length];
		for(int i = 0; i < collected.Length; i++)
		{
			collected[i] = GHTool.GetBoolFromDict("collected" + i, dict);
		}
		objectiveA = 0;
		MoveToNextObjective();
	}

	public string GetJSONString()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		for(int i = 0; i < collected.Length; i++)
		{
			dict["collected" + i] = collected[i];
		}
		return Json.Serialize(dict);
	}

	/// <summary>
	/// Pays the objective's reward unless it was collected before (or does not exist).
	/// </summary>
	public void CollectObjective(int iObjective)
	{
		if(iObjective >= collected.Length || collected[iObjective])
		{
			return;
		}
		collected[iObjective] = true;
		GameModel.instance.AddCoins(OBJECTIVE_REWARDS[iObjective], IncomeType.Objective);
		MoveToNextObjective();
	}

	private void MoveToNextObjective()
	{
		while(objectiveA < collected.Length && collected[objectiveA])
		{
			objectiveA++;
		}
	}
}
