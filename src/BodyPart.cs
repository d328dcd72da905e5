/// <summary>
/// Where a hit landed; BossScript.KillBoss always reports Body.
/// </summary>
public enum BodyPart
{
	Head,
	Body,
}
