/// <summary>
/// How an ally or hero looks.
/// </summary>
public class CFeature
{
	// "Man" or "Woman"; allies have none.
	public string Gender;
}
