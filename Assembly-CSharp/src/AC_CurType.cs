/// <summary>
/// Where an achievement mission stands.
/// </summary>
public enum AC_CurType
{
	NOT_START,
	PROGRESS,
	COMPLETED,
	REWARDED,
}
