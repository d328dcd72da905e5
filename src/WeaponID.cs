/// <summary>
/// Weapons; WeaponModel indexes its WeaponInfo array by these values, in order.
/// </summary>
public enum WeaponID
{
	AK47,
	Pistol,
	Grenade,
	Bat,
}
