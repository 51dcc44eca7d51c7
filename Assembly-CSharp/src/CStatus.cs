using Dalsanex.Net.Constants;

/// <summary>
/// Who an actor is: ids, name, side, job, element and grade, and whether it is dead.
/// </summary>
public class CStatus
{
	public string ID;
	public string CHARID;
	public string USN;
	public string NAME;
	public string JOB;
	// Element as the tables write it: "Fire", "Water" or "Tree".
	public string ATTR;
	public string CLASS;
	public int GRADE;
	public int LV;
	public int EXP;
	// The account's rank (its level) shown beside the name.
	public int RANK;
	public IFFType IFF;
	public bool IsDie;

	public CStatus Clone()
	{
		return (CStatus)MemberwiseClone();
	}

	/// <summary>
	/// Takes the hero's id, job and element from the server's character.
	/// </summary>
	public void SetData(CharDefault cdf)
	{
		CHARID = cdf.CHARID;
		JOB = cdf.JOB;
		ATTR = cdf.ATTR;
	}
}
