/// <summary>
/// Where a skill's caster stands to cast: beside the target, at the field's centre, or where it is.
/// </summary>
public enum CastPositions
{
	Near,
	Center,
	Far,
}
