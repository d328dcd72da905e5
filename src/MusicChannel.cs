/// <summary>
/// Channel tag passed to SoundManager.PlayMusic; sound effects always pass None.
/// </summary>
public enum MusicChannel
{
	/// <summary>
	/// The only channel; SoundManager.PlaySound uses it for every sound effect.
	/// </summary>
	None,
}
