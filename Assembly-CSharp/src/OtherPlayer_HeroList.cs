/*
 * Lists the non-null members of another player's party as icons. The first icon bound becomes the
 * selection, and selecting an icon hides the previously selected actor and passes the new ally to
 * the enclosing PopOtherInfo.
 */
using System.Collections.Generic;
using UnityEngine;
using fastJSON;

public class OtherPlayer_HeroList : CUIListViewMultiSizeMono
{
    private OtherPlayerInfo friendInfo;

    void Awake()
	{
		Init();
	}

	protected override void UpdateList(int idx, GameObject listObj)
    {
        CharInvenIcon icon = listObj.GetComponent<CharInvenIcon>();

		CAlly ally = m_HeroList[idx];


        icon.SetActor(ally);
        // The list binds rows on demand. Whichever row is bound first while nothing is selected
        // becomes the selection.
        if(m_Select == null)
            SetSelectedItem(icon);
    }

    List<CAlly> m_HeroList = new List<CAlly>();

	public override int GetItemCount()
    {
        return m_HeroList.Count;
    }

    CharInvenIcon m_Select;

    public void SetData(OtherPlayerInfo friendInfo)
    {
        // Empty member slots are skipped, so list indices are not party slot numbers.
        m_HeroList.Clear();
        
        for (int i = 0; i < friendInfo.m_partyGroup.Members.Length; i++)
        {
            CAlly ally = friendInfo.m_partyGroup.Members[i];
            if(ally != null)
            {
                m_HeroList.Add(ally);
            }
        }
        Reset();
		RefreshInitPanelPos();
    }

    public void OnClickItem()
    {
		SetSelectedItem(UIButton.current.GetComponent<CharInvenIcon>());
    }
    public void SetSelectedItem(CharInvenIcon icon)
    {
        // Only the previous selection is hidden here. Making the new ally active is left to
        // PopOtherInfo.SetData.
        if(m_Select != null)
            m_Select.GetActor().SetActive(false);

        PopOtherInfo pop = UI_Utill.GetComponentToParent<PopOtherInfo>(this);
        pop.SetData((CAlly)icon.GetActor());
        m_Select = icon;
    }



}
