/// <summary>
/// Stages; StageModel indexes its StageInfo array by these values, so order matters.
/// </summary>
public enum StageID
{
	Office,
	Russia,
	Secret,
}
