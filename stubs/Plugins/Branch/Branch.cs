// Stand-in for the Branch SDK's Branch: deep links record the call and return. There is no referral: a session
// starts at once with no link, so the referring object and link properties are empty.
using UnityEngine;

public static class Branch
{
	public delegate void BranchCallbackWithBranchUniversalObject(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string error);

	public static void initSession(BranchCallbackWithBranchUniversalObject callback)
	{
		Record("initSession");
		if (callback != null)
			callback(new BranchUniversalObject(), new BranchLinkProperties(), null);
	}

	public static BranchUniversalObject getFirstReferringBranchUniversalObject()
	{
		Record("getFirstReferringBranchUniversalObject");
		return new BranchUniversalObject();
	}

	public static BranchLinkProperties getFirstReferringBranchLinkProperties()
	{
		Record("getFirstReferringBranchLinkProperties");
		return new BranchLinkProperties();
	}

	static void Record(string call)
	{
		Debug.Log("[Branch] " + call);
	}
}
