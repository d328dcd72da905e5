/// <summary>
/// A weapon part: its prices in coins and how many the player owns.
/// </summary>
public class WeaponPartInfo
{
	public WeaponPartInfo(WeaponPartID iWeaponPartID, float iCostCoin, float iSellPrice, int iCount)
	{
		weaponPartID = iWeaponPartID;
		costCoin = iCostCoin;
		sellPrice = iSellPrice;
		count = iCount;
		name = iWeaponPartID.ToString();
	}

	public WeaponPartID weaponPartID { get; private set; }
	public float costCoin { get; private set; }
	public float sellPrice { get; private set; }
	public string name { get; private set; }
	public int count;
}
