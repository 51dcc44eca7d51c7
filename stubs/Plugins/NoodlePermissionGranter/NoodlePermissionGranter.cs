// Stand-in for the NoodlePermissionGranter plugin: asks for the app's Android permissions; here every permission is granted at once.
using System;

public static class NoodlePermissionGranter
{
	// onResult, when given, gets true at once.
	public static void GrantAll(Action<bool> onResult)
	{
		if (onResult != null)
			onResult(true);
	}
}
