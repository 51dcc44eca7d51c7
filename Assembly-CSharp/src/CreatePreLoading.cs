using System.Collections;

/// <summary>
/// The loading step before character creation, which builds its choices from the data tables: it
/// holds the loading screen until every table is in.
/// </summary>
public class CreatePreLoading : LoadingInterface
{
	float m_Rate = 0f;

	public static CreatePreLoading Create()
	{
		return new CreatePreLoading();
	}

	public IEnumerator Loading()
	{
		while (!ResourceDB.IsLoadedFinish)
		{
			m_Rate = ResourceDB.DataPrgs;
			yield return null;
		}
		m_Rate = 1f;
	}

	public float GetRate()
	{
		return m_Rate;
	}
}
