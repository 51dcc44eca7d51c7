// The sign-in an account uses; UserAccount.accountTYPE keeps its name.
public enum PLATFORM_ACCOUNT_TYPE
{
	NONE,
	Guest,
	Email,
	Twitter,
	GameCenter,
	Google,
}
