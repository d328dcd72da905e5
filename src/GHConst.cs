using UnityEngine;

/// <summary>
/// Game-wide constants. Each count must match the number of values in its enum.
/// </summary>
public static class GHConst
{
	public const int LANGUAGE_COUNT = 1;
	public const int WEAPON_ID_COUNT = 4;
	public const int WEAPON_PART_ID_COUNT = 12;
	public const int STAGE_ID_COUNT = 3;

	public const int LEVEL_TO_BE_SHOWN_EVERYPLAY = 5;

	public static readonly Vector3 LWF_SPRITE_SCALE = new Vector3(0.001f, 0.001f, 1f);
	public static readonly Vector3 POS_OFF_SCREEN = new Vector3(1000f, 1000f, 0f);
}
