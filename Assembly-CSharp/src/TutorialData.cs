using fastJSON;
using UnityEngine;

// The tutorials, from Resources/TutorialInfo.
public class TutorialData : GameData_EX<TutorialData, TutorialInfo>
{
	// Reads the tutorials from their file; keepLoaded keeps a table already read.
	public static void CreateFromFile(bool keepLoaded)
	{
		if (keepLoaded && InfoList != null)
			return;
		LoadData(JSON.Parse(Resources.Load<TextAsset>(ServerDataKey).text));
	}
}
