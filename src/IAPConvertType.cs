/// <summary>
/// What a purchase converts into; IAPModel.PurchaseIAP only logs this value.
/// </summary>
public enum IAPConvertType
{
	None,
	Coins,
	Diamonds,
}
