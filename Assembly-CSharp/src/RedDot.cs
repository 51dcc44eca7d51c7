using UnityEngine;

/// <summary>
/// The "something new" mark on a button. m_EventType names what it marks.
/// </summary>
public class RedDot : MonoBehaviour
{
	public string m_EventType;

	/// <summary>
	/// Shows the mark when what it marks has news: for "Friend", a new follower or friend.
	/// </summary>
	public void UpdateData()
	{
		if (m_EventType == "Friend")
			gameObject.SetActive(FriendManager.NewFollowerUSN.Count > 0 || FriendManager.NewFriendUSN.Count > 0);
	}
}
