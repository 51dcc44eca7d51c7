using System.Collections;

/// <summary>
/// A hero known only by its data (a friend in the lists): it has no model, so it stands without
/// animating.
/// </summary>
public class CHeroNoModel : CHero
{
	protected override IEnumerator State_StandIdle()
	{
		while (executeState == new StateDelegator(State_StandIdle))
		{
			yield return null;
		}
	}
}
