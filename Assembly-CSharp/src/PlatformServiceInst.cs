using System;
using UnityEngine;

// The sign-in service the account uses: one SocialAuth_* instance at a time, made by its class's
// static InitInstance(); and the billing back end of the platform.
public static class PlatformServiceInst
{
	static SocialAuthInterface ms_Social;
	static PLATFORM_ACCOUNT_TYPE ms_SocialType = PLATFORM_ACCOUNT_TYPE.NONE;
	static IAPInterface ms_IAP;

	// Null until InitIAPInstance made it.
	public static IAPInterface GetIAP()
	{
		return ms_IAP;
	}

	// The store's billing on Android (OpenIAB); elsewhere no store, so every payment fails (IAP_Dummy).
	public static void InitIAPInstance()
	{
		if (Application.platform == RuntimePlatform.Android)
			ms_IAP = IAP_OpenIAB.InitInstance();
		else
			ms_IAP = IAP_Dummy.InitInstance();
		ms_IAP.Init();
	}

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

	// Releases the current service, so the next sign-in starts from a new one.
	public static void ClearSocialInstance()
	{
		if (ms_Social != null)
			ms_Social.Release();
		ms_Social = null;
		ms_SocialType = PLATFORM_ACCOUNT_TYPE.NONE;
	}

	static SocialAuthInterface CreateSocial(PLATFORM_ACCOUNT_TYPE type)
	{
		switch (type)
		{
			case PLATFORM_ACCOUNT_TYPE.Guest:
				return SocialAuth_Guest.InitInstance();
			case PLATFORM_ACCOUNT_TYPE.Twitter:
				return SocialAuth_Twitter.InitInstance();
			case PLATFORM_ACCOUNT_TYPE.GameCenter:
				return SocialAuth_IOS_GameCenter.InitInstance();
			default:
				return null;
		}
	}
}
