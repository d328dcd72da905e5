using System.Collections.Generic;

/// <summary>
/// English texts only. String keys are English already and come back as they are.
/// </summary>
public static class Localization
{
	private static Dictionary<int, string> strings = new Dictionary<int, string>()
	{
		{ 46, "No Internet Connection" },
		{ 58, "No Enough Coins" },
		{ 60, "Just Enough" },
		{ 61, "Best Value" },
		{ 62, "No Enough Diamonds" },
		{ 126, "Watch a video for free!" },
		{ 131, "Quit" },
		{ 132, "Do you want to quit the game?" },
		{ 177, "Beat the Crown Boss to win (number) bonus (nouns)! " },
		{ 178, "The next one comes at (time)." },
		{ 192, "BUY" },
		{ 197, "Tap to Start" },
	};

	/// <summary>
	/// An unknown id gives an empty string.
	/// </summary>
	public static string GetLocalizedString(int iID)
	{
		string text;
		if(strings.TryGetValue(iID, out text))
		{
			return text;
		}
		return string.Empty;
	}

	public static string GetLocalizedString(string iKey)
	{
		return iKey;
	}

	public static string GetDiamondString(float iAmount)
	{
		return iAmount == 1f ? "diamond" : "diamonds";
	}
}
