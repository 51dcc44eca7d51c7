using System.Collections.Generic;

// A tutorial: steps run in order. A main tutorial step (Type "Main") is known by its PK, 200, 300…,
// and leads to the Next one; an event tutorial (Type "Event") by the name in Id ("equipItem").
public class TutorialInfo : GameInfo
{
	public class Step
	{
		// "Message": Text in a message box, OK goes on. "Image": the picture Value with the caption
		// Text, a touch goes on. "WaitEvent": waits for the event Value. "LoadScene": loads the scene
		// Value through the loading screen.
		public string Action;
		public string Value;
		public string Text;
	}

	public string Type;
	// The main step after this one; 0 on the last.
	public int Next;
	public List<Step> Steps = new List<Step>();
}
