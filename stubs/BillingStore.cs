// Stand-in for the app store's billing service: an in-process price table keyed by product ID, in the store's own
// format, and a purchase flow that answers unpaid. Only a test's own call may set paidForTest.
using System;
using System.Collections.Generic;

public static class BillingStore
{
	/// <summary>Set by tests only: purchases of listed products then answer paid.</summary>
	public static bool paidForTest = false;

	public static readonly Dictionary<string, string> prices = new Dictionary<string, string>
	{
		{ "coins1", "USD 0.99" }, { "coins2", "USD 1.99" }, { "coins3", "USD 4.99" },
		{ "coins4", "USD 9.99" }, { "coins5", "USD 19.99" }, { "coins6", "USD 49.99" },
		{ "diamonds1", "USD 0.99" }, { "diamonds2", "USD 1.99" }, { "diamonds3", "USD 4.99" },
		{ "diamonds4", "USD 9.99" }, { "diamonds5", "USD 19.99" }, { "diamonds6", "USD 49.99" },
	};

	/// <summary>Answers at once with the prices of the listed products the store sells.</summary>
	public static void RequestProducts(List<string> iProductIDs, Action<Dictionary<string, string>> iCallback)
	{
		Dictionary<string, string> result = new Dictionary<string, string>();
		foreach (string productID in iProductIDs)
		{
			if (prices.ContainsKey(productID))
			{
				result[productID] = prices[productID];
			}
		}
		iCallback(result);
	}

	public static void Purchase(string iProductID, Action<bool> iCallback)
	{
		iCallback(paidForTest && prices.ContainsKey(iProductID));
	}
}
