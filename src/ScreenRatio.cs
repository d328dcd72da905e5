/// <summary>
/// Screen aspect ratios the game distinguishes: 16:9 and 4:3.
/// </summary>
public enum ScreenRatio
{
	Ratio16x9,
	Ratio4x3,
}
