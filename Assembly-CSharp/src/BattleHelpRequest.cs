// A friend's call for help: who asks (gender "Man"/"Woman" and job), shown on the loading tip.
public class BattleHelpRequest
{
	public string help_gender;
	public string help_jobid;
}
