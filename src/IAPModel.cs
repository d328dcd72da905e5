using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Coin and diamond packs sold through the app store. Each pack's product ID is its IAPItem name.
/// </summary>
public class IAPModel : MonoBehaviour
{
	public delegate void IAPLoadedDelegate();
	public static IAPLoadedDelegate iAPLoadedDelegate;

	public static IAPModel instance { get; private set; }

	// Indexed by IAPItem: coins1..6, then diamonds1..6.
	private static readonly int[] IAP_AMOUNTS = { 1000, 2500, 6000, 15000, 40000, 100000, 10, 25, 60, 150, 400, 1000 };
	private static readonly float[] IAP_PRICES = { 0.99f, 1.99f, 4.99f, 9.99f, 19.99f, 49.99f, 0.99f, 1.99f, 4.99f, 9.99f, 19.99f, 49.99f };

	private Dictionary<string, string> storePrices;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		StartCoroutine(LoadStorePricesSoon());
	}

	/// <summary>
	/// Asked after every Start has run, so tiles that subscribed to iAPLoadedDelegate there get the prices.
	/// </summary>
	private IEnumerator LoadStorePricesSoon()
	{
		yield return null;
		List<string> productIDs = new List<string>();
		for(int i = 0; i < IAP_AMOUNTS.Length; i++)
		{
			productIDs.Add(((IAPItem)i).ToString());
		}
		BillingStore.RequestProducts(productIDs, delegate(Dictionary<string, string> iPrices)
		{
			storePrices = iPrices;
			if(iAPLoadedDelegate != null)
			{
				iAPLoadedDelegate();
			}
		});
	}

	public static int GetIAPAmount(IAPItem iIAPItem)
	{
		return IAP_AMOUNTS[(int)iIAPItem];
	}

	public static string GetDefaultFormattedPrice(IAPItem iIAPItem)
	{
		return "$" + IAP_PRICES[(int)iIAPItem].ToString("0.00", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The store's price once it has answered, else the default price.
	/// </summary>
	public string GetIAPFormattedPrice(IAPItem iIAPItem)
	{
		string price;
		if(storePrices != null && storePrices.TryGetValue(iIAPItem.ToString(), out price))
		{
			return price;
		}
		return GetDefaultFormattedPrice(iIAPItem);
	}

	/// <summary>
	/// A paid pack adds its amount, raised by the promotion multiplier, to the player's coins or diamonds.
	/// </summary>
	public void PurchaseIAP(IAPItem iIAPItem, IAPConvertType iIAPConvertType, string iIAPConvertNote)
	{
		BillingStore.Purchase(iIAPItem.ToString(), delegate(bool iPaid)
		{
			if(!iPaid)
			{
				Debug.Log("IAP not paid: " + iIAPItem);
				return;
			}
			Debug.Log("IAP paid: " + iIAPItem + " (" + iIAPConvertType + " " + iIAPConvertNote + ")");
			float amount = GetIAPAmount(iIAPItem) * GetIAPPromotionMultiplier();
			if(iIAPItem >= IAPItem.diamonds1)
			{
				GameModel.instance.AddDiamonds(amount, IncomeType.IAP);
			}
			else
			{
				GameModel.instance.AddCoins(amount, IncomeType.IAP);
			}
			GameModel.instance.playerModel.playerInfo.AddPurchase(IAP_PRICES[(int)iIAPItem]);
		});
	}

	public float GetIAPPromotionMultiplier()
	{
		return GameModel.instance.serverVars.iapPromotionMultiplier;
	}
}
