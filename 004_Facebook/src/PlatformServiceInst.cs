using System;
using System.Reflection;

// The sign-in service the account uses: one SocialAuth_* instance at a time, made by its class's
// static InitInstance().
public static class PlatformServiceInst
{
	static SocialAuthInterface ms_Social;
	static PLATFORM_ACCOUNT_TYPE ms_SocialType = PLATFORM_ACCOUNT_TYPE.NONE;

	// Null until InitSocialInstance made one.
	public static SocialAuthInterface GetSocial()
	{
		return ms_Social;
	}

	public static PLATFORM_ACCOUNT_TYPE GetSocialType()
	{
		return ms_SocialType;
	}

	// Makes the service of that type and initialises it; onInit runs once it is ready. A type with
	// no service leaves the current one and only logs.
	public static void InitSocialInstance(PLATFORM_ACCOUNT_TYPE type, Action onInit)
	{
		SocialAuthInterface social = CreateSocial(type);
		if (social == null)
		{
			A2X.LogError("no social service : " + type);
			return;
		}

		ms_Social = social;
		ms_SocialType = type;
		ms_Social.Init(onInit);
	}

	static SocialAuthInterface CreateSocial(PLATFORM_ACCOUNT_TYPE type)
	{
		string className;
		switch (type)
		{
			case PLATFORM_ACCOUNT_TYPE.Guest:
				className = "SocialAuth_Guest";
				break;
			case PLATFORM_ACCOUNT_TYPE.Twitter:
				className = "SocialAuth_Twitter";
				break;
			case PLATFORM_ACCOUNT_TYPE.GameCenter:
				className = "SocialAuth_IOS_GameCenter";
				break;
			default:
				return null;
		}

		// The services are looked up by name, so a build without one of them still runs.
		Type socialClass = typeof(PlatformServiceInst).Assembly.GetType(className);
		if (socialClass == null)
			return null;

		MethodInfo initInstance = socialClass.GetMethod("InitInstance", BindingFlags.Public | BindingFlags.Static);
		return (SocialAuthInterface)initInstance.Invoke(null, null);
	}
}
