using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using MiniJSON2;

/// <summary>
/// Reads and writes the save file, a JSON object holding each SaveFile field under its own name.
/// </summary>
public class SaveModel : MonoBehaviour
{
	public bool promptCopyRegularSaveFiles = true;
	private bool needToSaveWeaponModel = false;

	private string GetSaveFilePath()
	{
		return Path.Combine(Application.persistentDataPath, "savefile.json");
	}

	/// <summary>
	/// Null when there is no save file yet.
	/// </summary>
	public SaveFile GetLatestSaveFile()
	{
		Dictionary<string, object> dict = null;
		if(File.Exists(GetSaveFilePath()))
		{
			dict = Json.Deserialize(File.ReadAllText(GetSaveFilePath())) as Dictionary<string, object>;
		}
		if(dict == null)
		{
			return null;
		}

		SaveFile saveFile = new SaveFile();
		foreach(FieldInfo field in typeof(SaveFile).GetFields())
		{
			object value = null;
			dict.TryGetValue(field.Name, out value);
			field.SetValue(saveFile, value as string);
		}
		return saveFile;
	}

	public void SaveToSaveFile()
	{
		GameModel gameModel = GameModel.instance;
		SaveFile saveFile = new SaveFile();
		saveFile.lastSavedVersion = GameModel.appVersion;
		saveFile.gameModelSaveString = gameModel.GetJSONString();
		saveFile.serverVarsSaveString = gameModel.serverVars.GetJSONString();
		saveFile.weaponModelSaveString = gameModel.weaponModel.GetJSONString();
		saveFile.playerModelSaveString = gameModel.playerModel.GetJSONString();
		saveFile.objectiveModelSaveString = gameModel.objectiveModel.GetJSONString();
		saveFile.stageModelSaveString = gameModel.stageModel.GetJSONString();
		saveFile.bossModelSaveString = gameModel.bossModel.GetJSONString();
		saveFile.narratorModelSaveString = gameModel.narratorModel.GetJSONString();
		saveFile.skinModelSaveString = gameModel.skinModel.GetJSONString();
		saveFile.instantBattleModelSaveString = gameModel.instantBattleModel.GetJSONString();
		saveFile.adsModelSaveString = AdsModel.instance.GetJSONString();

		Dictionary<string, object> dict = new Dictionary<string, object>();
		foreach(FieldInfo field in typeof(SaveFile).GetFields())
		{
			dict[field.Name] = field.GetValue(saveFile);
		}
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(GetSaveFilePath(), Json.Serialize(dict));
	}

	/// <summary>
	/// Weapons that were assembling when the game was saved carry on assembling.
	/// </summary>
	public void LoadGame()
	{
		foreach(WeaponInfo weaponInfo in GameModel.instance.weaponModel.GetAllWeapons())
		{
			if(weaponInfo.weaponLevel == WeaponLevel.Assembling)
			{
				GameModel.instance.StartAssemblingOneWeapon(weaponInfo, true);
			}
		}
	}

	public string SaveAndPrintStats()
	{
		SaveToSaveFile();
		GameModel gameModel = GameModel.instance;
		PlayerModel playerModel = gameModel.playerModel;
		string stats = "Coins: " + playerModel.coins + "\nDiamonds: " + playerModel.diamonds + "\nHearts: " + playerModel.hearts +
			"\nLevel: " + playerModel.playerInfo.GetLevel() + " (XP " + playerModel.XP + ")\nBoss kills: " + gameModel.bossModel.totalBossKills +
			"\nSession kills: " + gameModel.sessionKillCount;
		Debug.Log(stats);
		return stats;
	}

	/// <summary>
	/// The system language is used when the game has a Language of the same name; any other gives English.
	/// </summary>
	public void LoadDefaultLanguage()
	{
		Language language;
		if(!Enum.TryParse(Application.systemLanguage.ToString(), out language))
		{
			language = Language.English;
		}
		GameModel.instance.ChangeLanguage(language);
	}

	/// <summary>
	/// Several changes in one frame lead to a single save, made by Update.
	/// </summary>
	public void SetNeedToSaveWeaponModel()
	{
		needToSaveWeaponModel = true;
	}

	void Update()
	{
		if(needToSaveWeaponModel)
		{
			needToSaveWeaponModel = false;
			SaveToSaveFile();
		}
	}
}
