using UnityEngine;

/// <summary>
/// The illustrated book's ally list: every ally of AllyCharacterData, in table order, with the
/// ones the player does not have greyed out. A row opens the ally's info; its summon button
/// (btnSummon, on the allies not had) the summon from soulstones.
/// </summary>
public class IllustBookCharList : MonoBehaviour
{
	public CUIListView m_ListView;

	void Start()
	{
		m_ListView.OnGetItemCount += OnGetItemCount;
		m_ListView.OnUpdateItem += OnUpdateItem;
		m_ListView.Init();
	}

	int OnGetItemCount()
	{
		return AllyCharacterData.InfoList.Count;
	}

	// A row: the ally's face icon and name.
	void OnUpdateItem(int index, GameObject go)
	{
		AllyCharacterInfo info = AllyCharacterData.InfoList[index];
		bool isOwned = PlayerAllyCharacterList.AllyCharacterList.Exists(ally => ally != null && ally.Status.ID == info.Id);
		Color color = isOwned ? Color.white : Color.gray;

		UISprite icon = go.GetComponentInChildren<UISprite>();
		icon.spriteName = "icon_" + info.CharacterId;
		icon.color = color;

		UILabel label = go.GetComponentInChildren<UILabel>();
		label.text = info.Name;
		label.color = color;

		UIEventListener.Get(go).onClick = OnClickAlly;
		GameObject summon = go.transform.Find("btnSummon").gameObject;
		summon.SetActive(!isOwned);
		UIEventListener.Get(summon).onClick = OnClickSummon;
	}

	// Rows are named after the index they show.
	void OnClickAlly(GameObject row)
	{
		PopAllyInfo.Pop(AllyCharacterData.InfoList[int.Parse(row.name)], this);
	}

	void OnClickSummon(GameObject btn)
	{
		PopAllySummon.Pop(AllyCharacterData.InfoList[int.Parse(btn.transform.parent.name)], gameObject);
	}
}
