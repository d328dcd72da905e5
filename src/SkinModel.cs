using UnityEngine;
using System.Collections.Generic;
using MiniJSON2;

/// <summary>
/// Saves and restores each weapon's skin (the skin lives on its WeaponInfo), keyed by WeaponID name.
/// </summary>
public class SkinModel : MonoBehaviour
{
	public void Initialize(SaveFile iSaveFile)
	{
		Dictionary<string, object> dict = Json.Deserialize(iSaveFile.skinModelSaveString) as Dictionary<string, object>;
		foreach(WeaponInfo info in GameModel.instance.weaponModel.GetAllWeapons())
		{
			info.SetSkinID((SkinID)GHTool.GetIntFromDict(info.weaponID.ToString(), dict));
		}
	}

	public string GetJSONString()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		foreach(WeaponInfo info in GameModel.instance.weaponModel.GetAllWeapons())
		{
			dict[info.weaponID.ToString()] = (int)info.skinID;
		}
		return Json.Serialize(dict);
	}
}
