/// <summary>
/// Languages; ENG is an alias that shares English's value.
/// </summary>
public enum Language
{
	English,
	ENG = English,
}
