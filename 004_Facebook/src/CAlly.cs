/// <summary>
/// An actor on the player's side: an ally character, or the hero (CHero) itself.
/// </summary>
public class CAlly : CActor
{
	// Ready as soon as the component is added: the creator sets it up right away.
	private CFeature m_Feature = new CFeature();

	public CFeature Feature
	{
		get { return m_Feature; }
	}

	/// <summary>
	/// "_" and the gender's initial ("_M" for "Man", as in the "Base_M" model), for resources made
	/// per gender; empty for an actor with no gender.
	/// </summary>
	public override string GetGenderPostFix()
	{
		if (string.IsNullOrEmpty(Feature.Gender))
		{
			return string.Empty;
		}

		return "_" + char.ToUpper(Feature.Gender[0]);
	}
}
