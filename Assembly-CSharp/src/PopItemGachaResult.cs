/*
 * Shows the result popup for one item won from a gacha and calls a callback when the popup is
 * destroyed. Pop creates the popup, records it as the current instance, fills it through SetData
 * and, if asked, raises its panel depth above another object. SetData turns on headings by grade,
 * centers the heading row, sets the icon, name and star, and decides the "new" mark. The overload
 * with isNew applies the caller's flag last, so that flag wins.
 */
using System;
using UnityEngine;

public class PopItemGachaResult : TELSAVAN_PopupBase
{
	/// <summary>
	/// Points to the popup from the most recent Pop, whichever overload made it.
	/// </summary>
	public static PopItemGachaResult m_Instance = null;
    public EquipInvenIcon m_icon;
    public UILabel m_nameLabel;
    public UIWidget m_txtRoot;
    public GameObject m_txtrSuper;
    public GameObject m_txtrRare;
    public GameObject m_txtrGet;
    public GameObject m_txtrNew;
    public GameObject[] m_Stars;

	/// <summary>
	/// Set by SetData and invoked once from OnDestroy, after the base cleanup.
	/// </summary>
	private System.Action m_onEnd;

    public static PopItemGachaResult Pop(EquipInvenItem item, string subType, System.Action onEnd, GameObject goUnder = null)
    {
        PopItemGachaResult pop = TELSAVAN_UI_Base.AddUI<PopItemGachaResult>("Prefabs/In_Asset/NGUI/Gacha/PopItemGachaResult");
		m_Instance = pop;

		m_Instance.SetData(item, subType, onEnd);
        // The new panel is raised one step above goUnder so it draws over it. Without goUnder, the
        // prefab's own depth is kept.
        if (goUnder != null)
        {
            UI_Utill.SetPanelDepthUp(goUnder, pop.gameObject, 1);
        }
		return m_Instance;
	}

    public static PopItemGachaResult Pop(EquipInvenItem item, bool isNew, string subType,  System.Action onEnd, GameObject goUnder = null)
    {
        PopItemGachaResult pop = TELSAVAN_UI_Base.AddUI<PopItemGachaResult>("Prefabs/In_Asset/NGUI/Gacha/PopItemGachaResult");
		m_Instance = pop;
 
		m_Instance.SetData(item, subType, isNew, onEnd);
        if (goUnder != null)
        {
            UI_Utill.SetPanelDepthUp(goUnder, pop.gameObject, 1);
        }
		return m_Instance;
    }

	void Awake()
	{
	}

	void Start()
	{
        // The sound is delayed 0.7 seconds after the popup starts. The callback plays even if the
        // popup is closed before then.
        DelayedCall.delayCall(0.7f, () =>
        {
            AudioLive.PlayFxMusic("UI_Summon_Monster");
        });
    }

	protected override void OnDestroy()
	{
		base.OnDestroy ();

		if (m_onEnd != null)
		{
			m_onEnd();
		}
        
    }

	public void SetData(EquipInvenItem item, string subType, bool isNew, System.Action onEnd)
	{
		SetData (item, subType, onEnd);

		// This runs after the other SetData, so it overrides the "new" mark that method decided
		// from the inventory.
		if (isNew == true)
		{
			m_txtrNew.gameObject.SetActive(true);
		}
		else
		{
			m_txtrNew.gameObject.SetActive(false);
		}
	}

	//그냥 팝업표시
	public void SetData(EquipInvenItem item, string subType, System.Action onEnd)
	{
		m_onEnd = onEnd;

		EquipItemBase ei = item.GetStaticInfo();
		// Grades 1–2 show only the "get" heading. Grade 3 adds "rare", and grade 4 or above adds
		// "super" as well. A grade below 1 changes no heading.
		if (ei.Grade == 1 || ei.Grade == 2)
		{
			m_txtrSuper.gameObject.SetActive(false);
			m_txtrRare.gameObject.SetActive(false);
			m_txtrGet.gameObject.SetActive(true);

			if (PlayerInventory.IsOwnedItem(InvenItem.GetType(item), ei.Id))
			{
				m_txtrNew.gameObject.SetActive(false);
			}
			else
			{
				m_txtrNew.gameObject.SetActive(true);
			}
		}
		else if (ei.Grade == 3)
		{
			m_txtrSuper.gameObject.SetActive(false);
			m_txtrRare.gameObject.SetActive(true);
			m_txtrGet.gameObject.SetActive(true);

			if (PlayerInventory.IsOwnedItem(InvenItem.GetType(item), ei.Id))
			{
				m_txtrNew.gameObject.SetActive(false);
			}
			else
			{
				m_txtrNew.gameObject.SetActive(true);
			}
		}
		else if (ei.Grade >= 4)
		{
			m_txtrSuper.gameObject.SetActive(true);
			m_txtrRare.gameObject.SetActive(true);
			m_txtrGet.gameObject.SetActive(true);

			if (PlayerInventory.IsOwnedItem(InvenItem.GetType(item), ei.Id))
			{
				m_txtrNew.gameObject.SetActive(false);
			}
			else
			{
				m_txtrNew.gameObject.SetActive(true);
			}
		}

		// The heading row is shifted so the centre of its visible widgets sits on the parent's
		// origin. For example, a bounds center x of 40 moves it to x = -40.
		Bounds bb = NGUIMath.CalculateRelativeWidgetBounds(this.m_txtRoot.transform);
		Vector3 vv = m_txtRoot.transform.localPosition;
		vv.x = -bb.center.x;
		m_txtRoot.transform.localPosition = vv;

		this.m_icon.SetData(item);
		this.m_nameLabel.text = ei.Name;
		// The grade indexes the star array, so grade 1 turns on the first star. The grade must be
		// between 1 and the array length.
		m_Stars[ei.Grade - 1].SetActive(true);

		// The final "new" state depends on whether the inventory returns any item for this id.
		// This replaces the ownership check made in the grade branches.
		if (PlayerInventory.GetItemByID(ei.Id) == null)
		{
			m_txtrNew.gameObject.SetActive(true);
		}
		else
		{
			m_txtrNew.gameObject.SetActive(false);
		}
	}

	public void OnClick2D_3D()
	{
    }
}
