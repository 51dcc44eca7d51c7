using UnityEngine;

using PostMsg = PopPost.PostMsg;

// A mail row of PopPost: what the mail holds (an item, or gold, crystals, friend or elite points),
// its text, how long it is kept and whether it is new. Its receive button hands the mail to
// PopPost.OnClickRecv.
public class PostSlot : MonoBehaviour
{
	public UILabel m_lblDesc;
	public UILabel m_lblTime;
	public UISprite m_sprNew;
	public MaterialIcon m_matIcon;
	public EquipIcon m_equipIcon;
	public UIButton m_btnRecv;

	[HideInInspector]
	public PostMsg m_noti;

	void Awake()
	{
		EventDelegate.Add(m_btnRecv.onClick, OnClickRecv);
	}

	public void setData(PostMsg noti)
	{
		m_noti = noti;

		m_lblDesc.text = noti.desc;
		m_lblTime.text = noti.limited_time;
		m_sprNew.gameObject.SetActive(noti.is_new);

		m_matIcon.gameObject.SetActive(false);
		m_equipIcon.gameObject.SetActive(false);

		if (noti.item != null && string.IsNullOrEmpty(noti.item.id) == false)
		{
			string itemType = noti.item.item_type;
			if (itemType == "Weapon" || itemType == "Armor" || itemType == "Accessory")
			{
				m_equipIcon.gameObject.SetActive(true);
				m_equipIcon.SetData(noti.item.id, itemType, noti.item.quality);
			}
			else
			{
				m_matIcon.gameObject.SetActive(true);
				m_matIcon.SetData(noti.item.id, noti.item.amount);
			}
		}
		else if (noti.gold > 0)
		{
			ShowGoods("Gold", noti.gold);
		}
		else if (noti.crystal > 0)
		{
			ShowGoods("Crystal", noti.crystal);
		}
		else if (noti.friend_point > 0)
		{
			ShowGoods("friend_point", noti.friend_point);
		}
		else if (noti.elite_point > 0)
		{
			ShowGoods("elite_point", noti.elite_point);
		}
	}

	void ShowGoods(string type, int amount)
	{
		m_matIcon.gameObject.SetActive(true);
		m_matIcon.SetData(type, amount);
	}

	// The popup finds this row from the button pressed (UIButton.current).
	void OnClickRecv()
	{
		PopPost pop = GetComponentInParent<PopPost>();
		if (pop != null)
		{
			pop.OnClickRecv();
		}
	}
}
