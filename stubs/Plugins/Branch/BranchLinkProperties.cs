// Stand-in for the Branch SDK's BranchLinkProperties: deep links record the call and return; there is no referral.
public class BranchLinkProperties
{
}
