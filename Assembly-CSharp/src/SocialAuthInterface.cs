using System;

// A sign-in service (guest, Twitter, Game Center): the SocialAuth_* classes.
public interface SocialAuthInterface
{
	void Init(Action onInitComplete = null, Action onHideUnity = null);
	string GetLoginID();
	// onResult gets a SocialRCode and the service's message.
	void Login(Action<int, object> onResult = null);
	// Drops the service and its host object.
	void Release();
}
