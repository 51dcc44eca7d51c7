/// <summary>
/// A monster's active skill: it comes round every RepeatTurn turns, and CurrentTurn counts the
/// turns left until it does.
/// </summary>
public class CMonActiveSkill : CSkill
{
	public int RepeatTurn;
	public int CurrentTurn;

	public CMonActiveSkill(string id, int level, int repeatTurn) : base(id, level, string.Empty)
	{
		RepeatTurn = repeatTurn;
		CurrentTurn = repeatTurn;
	}

	public void DecTurnCount()
	{
		if (CurrentTurn > 0)
		{
			--CurrentTurn;
		}
	}

	// The skill was used (or came round): the count starts again.
	public void ResetRepeatCount()
	{
		CurrentTurn = RepeatTurn;
	}
}
