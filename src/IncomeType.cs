/// <summary>
/// Sources of income passed along with each coin or diamond grant.
/// </summary>
public enum IncomeType
{
	None,
	Objective,
	Ads,
	IAP,
}
