/*
 * Static build settings: which server connection to use and a numeric build stamp.
 */
using UnityEngine;
using Dalsanex.Net.Constants;

public class EditedBuildOption
{
	public static ServerConnect ConnectServer = ServerConnect.Service_jp_live;
	public static int ApkBuildDate = 1703151133;
}
