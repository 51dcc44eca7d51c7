using System.Collections;

/// <summary>
/// A piece of work the loading screen runs before the next scene opens.
/// </summary>
public interface LoadingInterface
{
	IEnumerator Loading();

	float GetRate();
}
