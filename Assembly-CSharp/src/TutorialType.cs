// The tutorial kinds TutorialManager._curType holds: the PK of the running TutorialInfo, None when none runs.
public static class TutorialType
{
	public const int None = 0;
}
