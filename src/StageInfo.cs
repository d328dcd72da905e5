/// <summary>
/// A stage: its price in coins, its price in diamonds to get it at once, and whether the player owns it.
/// </summary>
public class StageInfo
{
	public StageInfo(StageID iStageID, float iCostCoin, float iCostDiamond, bool iIsOwned)
	{
		stageID = iStageID;
		costCoin = iCostCoin;
		costDiamond = iCostDiamond;
		isOwned = iIsOwned;
	}

	public StageID stageID { get; private set; }
	public float costCoin { get; private set; }
	public float costDiamond { get; private set; }
	public bool isOwned;
}
