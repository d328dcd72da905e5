/// <summary>
/// Device platforms: android and iOS.
/// </summary>
public enum DeviceType
{
	android,
	iOS,
}
