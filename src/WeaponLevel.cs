/// <summary>
/// Weapon states, saved as their int values; only Unlocked weapons can be upgraded.
/// </summary>
public enum WeaponLevel
{
	None,
	Assembling,
	Unlocked,
	Maxed,
}
