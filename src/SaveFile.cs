/// <summary>
/// The contents of the save file: one JSON section per model, and the app version that wrote it.
/// </summary>
public class SaveFile
{
	public string lastSavedVersion;
	public string gameModelSaveString;
	public string serverVarsSaveString;
	public string weaponModelSaveString;
	public string playerModelSaveString;
	public string objectiveModelSaveString;
	public string stageModelSaveString;
	public string bossModelSaveString;
	public string narratorModelSaveString;
	public string skinModelSaveString;
	public string instantBattleModelSaveString;
	public string adsModelSaveString;
}
