/// <summary>
/// Customization kinds; Skin is the only value.
/// </summary>
public enum CustomizationType
{
	Skin,
}
