/// <summary>
/// Weapon groups; WeaponModel.GetWeaponList filters the catalogue by one.
/// </summary>
public enum WeaponCategory
{
	Weapon,
	Sidearm,
	Utility,
}
