/// <summary>
/// A non-player character standing in the field.
/// </summary>
public class CNPC : CActor
{
}
