/// <summary>
/// The tutorial's script popup; instance is the open one, the popups it leads to open above it.
/// </summary>
public class PopTutorialScript : PopScriptBase
{
	public static PopTutorialScript instance = null;

	void Awake()
	{
		instance = this;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (instance == this)
			instance = null;
	}
}
