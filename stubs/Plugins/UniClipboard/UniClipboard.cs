// Stand-in for the UniClipboard plugin: the system clipboard, here a text held in the program.
public static class UniClipboard
{
	static string ms_Text = "";

	public static void SetText(string str)
	{
		ms_Text = str ?? "";
	}
}
