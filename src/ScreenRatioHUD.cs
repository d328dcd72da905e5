/// <summary>
/// The same two aspect ratios, 16:9 and 4:3, as a separate enum.
/// </summary>
public enum ScreenRatioHUD
{
	Ratio16x9,
	Ratio4x3,
}
