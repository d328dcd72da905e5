/// <summary>
/// Weapon part kinds; INVALID comes first, so it is the enum's default value zero.
/// </summary>
public enum WeaponPartID
{
	INVALID,
	Water,
	GunPowder,
	Silver,
	Gold,
	JoeBadge,
	Platinum,
	Wood,
	Earth,
	Fire,
	Glue,
	Grain,
}
