/*
 * Lets the player pick a bag size before entering a free field, then pays the entry material.
 * SetData labels one toggle per bag type and attaches each bag's info to it. OnClickToggle clones
 * the chosen bag, works out the material cost with any RunDiscount event, and enables Start only
 * when the player owns enough. OnClickStart asks the server to start the field; on success it
 * stores the field record and a bag clone in static fields that other screens read, clears the
 * open-field inventory and loads the field's map.
 */
using UnityEngine;

public class PopOpenFieldCharge : A2X_PopupBase
{
    public UITexture m_txtrNPC;
    public UILabel m_lblDesc;
    public UIToggle[] m_btnBags;
    public UIButton m_btnStart;
    public UILabel m_lblCurMaterial;
    public UILabel m_lblNeedMaterial;
    public UILabel m_lblDiscountMaterial;

    public UISprite m_sprNeedMaterial;
    public UISprite m_sprLine;

    public RecvFreeFieldinfo m_recvInfo;
    public InvenBagInfo m_selectBag;
    public FreeFieldEventIcon m_runeEventIcon;

    public static RecvFreeFieldinfo recvOpenFieldInfo;
    public static InvenBagInfo selectBag;

    public static PopOpenFieldCharge Pop(MonoBehaviour under, RecvFreeFieldinfo recvInfo)
    {
        PopOpenFieldCharge popup = A2X_UI_Base.AddUI<PopOpenFieldCharge>(
            "Prefabs/In_Asset/NGUI/OpenField/PopOpenFieldCharge", false);
        popup.SetData(recvInfo);

        if (under != null)
            UI_Utill.SetPanelDepthUp(under.gameObject, popup.gameObject, 1);
        else
            UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, popup.gameObject, 1);

        return popup;
    }

    void Awake()
    {
        // No bag is selected until a toggle turns on.
        m_selectBag = null;
    }

    void Start()
    {
        Texture tex = ResourceDB.GetResource<Texture>("npc_el_talk_tx", "textures");
        if (tex != null) {
            m_txtrNPC.mainTexture = tex;
        }
    }

    protected override void OnDestroy()
    {       
        base.OnDestroy();
    }

    public void SetData(RecvFreeFieldinfo recvInfo)
    {
        m_recvInfo = recvInfo;

        m_lblDesc.text = LM.Tr("KEY_OpenFieldBagDesc");
        // Start waits for a bag to be picked.
        UI_Utill.ButtonEnable(m_btnStart, false);

        // The RunDiscount icon shows only when the field has that event.
        var evt = m_recvInfo.GetEvent("RunDiscount");
        if (evt != null) {
            m_runeEventIcon.SetData(evt);
        } else {
            m_runeEventIcon.gameObject.SetActive(false);
        }
        
        FreeFieldInfo field_info = GameData_EX<FreeFieldData, FreeFieldInfo>.GetData(m_recvInfo.free_field_id);

        int count = GameData<InvenBagData, InvenBagInfo>.InfoList.Count;
        // Toggles are indexed in step with the bag list, so m_btnBags needs at least as many
        // entries as there are bag types.
        for (int i = 0; i < count; ++i) {
            InvenBagInfo info = GameData<InvenBagData, InvenBagInfo>.InfoList[i];

            UILabel lblDesc = m_btnBags[i].transform.FindChild("LabelDesc").GetComponent<UILabel>();
            lblDesc.text = LM.Tr("KEY_SlotCount") + " : " + info.SlotCount;
            lblDesc.text += "\n";

            // Cost per bag is the entry amount times the bag's rune value: amount 10 with rune
            // value 3 shows 30. This label ignores any discount.
            lblDesc.text = lblDesc.text + "Rune : " + (field_info.EntryItem.Amount * info.RuneValue);

            MetaBase meta = m_btnBags[i].gameObject.AddComponent<MetaBase>();
            meta.meta.Add("info", info);
        }
    }

    public void OnClickToggle()
    {
        // Toggles also fire when switched off; only the toggle that just turned on is handled.
        if (UIToggle.current.value == false)
            return ;

        A2X.Log("OnClickToggle");
        InvenBagInfo info = UIToggle.current.gameObject.GetComponent<MetaBase>().meta["info"] as InvenBagInfo;

        m_selectBag = info.Clone();

        FreeFieldInfo fieldInfo = GameData_EX<FreeFieldData, FreeFieldInfo>.GetData(m_recvInfo.free_field_id);

        MaterialInfo materialInfo = MaterialData.GetData(fieldInfo.EntryItem.Id);

        var material2 = PlayerInventory.GetItemByID(fieldInfo.EntryItem.Id);
        MaterialItem materialItem = material2 as MaterialItem;

        m_lblNeedMaterial.gameObject.SetActive(true);
        m_lblCurMaterial.gameObject.SetActive(true);

        m_sprNeedMaterial.spriteName = materialInfo.Icon;

        int needMaterialCount 
            = fieldInfo.EntryItem.Amount * m_selectBag.RuneValue;

        int adjustMaterialCount = needMaterialCount;

        var evt = m_recvInfo.GetEvent("RunDiscount");
        if (evt != null) {
            // percent is the share paid, not the amount taken off: 30 needed at percent 80 gives
            // 24. The cast truncates, so 25 at 50 percent gives 12.
            adjustMaterialCount = (int)((float)needMaterialCount * ((float)evt.percent / 100.0f));
        }

        int hasCount = 0;
        // A material the player lacks counts as zero owned.
        if (materialItem != null)
            hasCount = materialItem.Count;
        
        if (hasCount < adjustMaterialCount) {
            m_lblCurMaterial.color = Color.red;
            UI_Utill.ButtonEnable(m_btnStart, false);
        } else {
            m_lblCurMaterial.color = Color.white;
            UI_Utill.ButtonEnable(m_btnStart, true);
        }
        
        m_lblCurMaterial.text = hasCount.ToString();

        // When the cost is unchanged, only the full cost shows; otherwise the line sprite and the
        // discounted cost appear beside it.
        if (needMaterialCount == adjustMaterialCount) {
            m_lblNeedMaterial.text = needMaterialCount.ToString();
            m_lblDiscountMaterial.text = string.Empty;
            m_sprLine.gameObject.SetActive(false);
        } else {
            m_lblNeedMaterial.text = needMaterialCount.ToString();
            m_lblDiscountMaterial.text = adjustMaterialCount.ToString();
            m_sprLine.gameObject.SetActive(true);
        }

    }

    public void OnClickStart()
    {
        A2X.Log("OnClickStart");
        // Quest tracking is cleared before the start request is sent.
        QuestManager.m_curQuestInfo = null;
        QuestManager.m_progressQuestInfo = null;
        QuestManager.m_progressQuestInfoFromG = null;
		
        ClientNet.webServer.REQ_FreeFieldStart(m_recvInfo.free_field_id, 
                                                            m_selectBag.Id, (int rcode, fastJSON.JsonData data) => {
            // On failure nothing is stored and the scene does not change.
            if (rcode != 0)
                return ;

            QuestManager.SaveStat();
            recvOpenFieldInfo = m_recvInfo;
            // Stored as a clone; OpenFieldInvenItemList reads selectBag to get its slot count.
            selectBag = m_selectBag.Clone();

            PlayerOpenFieldInventory.Clear();
            UI_Utill.MakeDeleteItemList(data, true);

            FreeFieldInfo fieldInfo = GameData_EX<FreeFieldData, FreeFieldInfo>.GetData(m_recvInfo.free_field_id);

            LobbyScene.GoToDungeon(fieldInfo.MapId);            
            UI_Utill.SaveLobbyPlayerPlace(false);            
        }
        );
    }
}
