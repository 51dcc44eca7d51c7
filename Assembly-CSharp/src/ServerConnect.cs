/// <summary>
/// The servers a build can connect to. A name is the "service" of an entry in the ConnectURL
/// server list.
/// </summary>
public enum ServerConnect
{
	Service_jp_live,
	Service_jp_biz,
	Service_jp_local_dev,
}
