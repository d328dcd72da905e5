/// <summary>
/// Sound effects; each value indexes SoundManager.soundClips, so the order must match.
/// </summary>
public enum SoundEnum
{
	soundButtonClick,
	soundFail,
	soundPunch1,
}
