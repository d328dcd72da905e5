/// <summary>
/// Weapon skins; SkinModel saves each weapon's skin as its int value.
/// </summary>
public enum SkinID
{
	Default,
	Gold,
}
