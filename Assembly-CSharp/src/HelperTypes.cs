/// <summary>
/// The helper lists the server gives; the name is what REQ_HelperList sends.
/// </summary>
public enum HelperTypes
{
	Normal,
	Party,
}
