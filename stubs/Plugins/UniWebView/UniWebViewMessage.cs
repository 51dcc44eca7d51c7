// Stand-in for the UniWebView SDK's UniWebViewMessage: a message a page sends to the game, as path and arguments.
using System.Collections.Generic;

public class UniWebViewMessage
{
	public string path;
	public Dictionary<string, string> args = new Dictionary<string, string>();
}
