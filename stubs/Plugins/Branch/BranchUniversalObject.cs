// Stand-in for the Branch SDK's BranchUniversalObject: the content a deep link carries; there is no referral, so its metadata is empty.
using System.Collections.Generic;

public class BranchUniversalObject
{
	public Dictionary<string, string> metadata = new Dictionary<string, string>();
}
