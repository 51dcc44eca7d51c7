/*
 * Summons a character in the alchemy scene as a full-screen popup. SetData shows the soul stone
 * requirement and enables the upgrade button only when both the stones and the gold are available.
 * OnClickUpgrade fades the popup out, runs the scene and shows a completion box whose OK button
 * rewinds the scene and closes the popup. While open, the popup hides the other UI and the
 * illustration book, and restores both on destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fastJSON;


public class PopAllySummon : A2X_Full_Popup
{
	public static void Pop(AllyCharacterInfo itm, GameObject goUnder = null, System.Action<PopAllySummon> onLoad = null)
	{
		AddFullUI<PopAllySummon>( "Prefabs/In_Asset/NGUI/PartyManager/PopAllySummon", (pop)=>
        {
            // SetData runs only after the alchemy scene exists. onLoad receives the popup once it
            // is filled.
            AlchemyScene.ExistCheckAndAction(()=>{
				AlchemyScene.Show(true);
	            pop.SetData(itm);
                if(goUnder != null)
                    UI_Utill.SetPanelDepthUp(goUnder, pop.gameObject, 1);
				if(onLoad != null)
					onLoad(pop);
			});
		});
	}

    public override void OnClosePopup()
    {
        FadeClose();
    }

    public UITexture m_txtrIllust;
    public UILabel m_lblTitle;

    public CharIcon  m_icon;

    public UIGrid m_GridMaterialList;

    public UILabel m_lblPrice;

    public UIButton m_btnUpgrade;

    List<A2X_UI_Base> m_hideList;

    public void OnClickHome()
    {
        MyInfo.ToLobby();
    }

    public void OnClickUpgrade()
    {
        if(m_icon.GetAllyInfo() == null)
        {
            // Fades the popup from alpha 1 to 0 over 0.8 seconds, so the scene animation is
            // visible.
            UI_Tweener.TweenAlpha(gameObject, 0.8f, 1f, 0f, null, UITweener.Method.EaseIn );
        
            GameObject efftAsset = ResourceDB.GetResource( "Prefabs/In_Asset/" + "Effect/" + "EF_Alchemy");
            GameObject efft = (GameObject)Instantiate(efftAsset);

            AlchemyScene.Instance.StartScene();

		    AlchemyScene.Instance.OnSetResult( delegate() 
   		    {
   			    // The OK button reverses the earlier steps: it rewinds the scene, fades the popup
   			    // back in, removes the effect and then closes.
   			    PopTitleMsgBox pop = PopTitleMsgBox.Pop( string.Empty, "SummonComplete!", PopTitleMsgBox.MT_OK, delegate(object o){
	   			    AlchemyScene.Instance.RewindScene();
			 	    UI_Tweener.TweenAlpha(gameObject, 0.8f, 0f, 1f, null, UITweener.Method.EaseIn );
		  		    Destroy(efft);
                    OnClosePopup();
		  	    });
		 	    UI_Tweener.TweenAlpha(pop.gameObject, 0.8f, 0f, 1f, null, UITweener.Method.EaseIn );
		 	    UI_Utill.SetPanelDepthUp(gameObject, pop.gameObject, 1);
			 

			 	// The book's character list is refreshed as soon as the summon result arrives, so
			 	// it can reflect the change.
			 	PopIllustBook popBook = UI_Utill.GetComponentFromRoot<PopIllustBook>();	
			 	if(popBook != null)
					popBook.m_bookChar.m_ListView.Refresh(true);
		    });
        }

    }

    void Awake()
	{
        A2X_UI_Base[] btns = new A2X_UI_Base[]{
			LobbyUIPanel.instance,this
		};

		m_hideList = UI_Utill.HideAll_A2X_UI(btns);

    }

    void Start()
	{	
        UI_Utill.SetActive<PopIllustBook>( false );

	}

	protected override void OnDestroy()
	{
        UI_Utill.Recover_A2X_UI(m_hideList);
        
        base.OnDestroy();
        
        UI_Utill.SetActive<PopIllustBook>( true );
        AlchemyScene.DestroyRoom();
        
		// The equip list of an open detail popup is refreshed after the room is gone.
		PopMyDetailInfo A2XComp = UI_Utill.GetComponentToParent<PopMyDetailInfo>(NGUIScene.guiRoot);	
		if(A2XComp != null)
            A2XComp.m_EquipInfo.m_ListView.Refresh(true);

	}

    public void SetData(AllyCharacterInfo itm)
    {
        m_icon.SetAlly(itm);
        m_lblTitle.text = itm.Name;

        bool isBuy = true;


        // Old material icons are cleared first, so repeated calls don't stack icons.
        UI_Utill.DestroyAllChild(m_GridMaterialList.gameObject);

		SoulStoneInfo soulInfo = SoulStoneData.GetData(itm.Grade);

        MaterialItem itmSoul = SoulStoneData.GetMaterial(itm);

		MaterialIcon icon = MaterialIcon.Create(SoulStoneData.GetMaterialInfo(itm), m_GridMaterialList.transform);
        icon.GetComponent<UIButton>().enabled = true;
        
        
        if(itmSoul != null)
        {
            icon.SetData(itmSoul);
            // The label reads owned/required. For example, 3 stones against a requirement of 10
            // shows "3/10".
            icon.m_lblCount.text = itmSoul.Count.ToString() + "/" + soulInfo.SummonSoulstone;
        }
        else
        {
            isBuy = false;

            MaterialInfo itemInfo = SoulStoneData.GetMaterialInfo(itm);
            if (itemInfo != null)
            {
				icon.SetData(itemInfo, 0);
			}
            icon.m_lblCount.text = "0/" + soulInfo.SummonSoulstone;

            // With no stones at all, the count shows "0/required", the price turns red and the
            // purchase is blocked.
            m_lblPrice.color = Color.red;
        }


        UIEventListener.Get(icon.gameObject).onClick += OnClickMaterial;

        // Repositioning waits one frame so the grid lays out the icon that was just created.
        DelayedCall.onFrameCountCall(1, ()=>{
            m_GridMaterialList.Reposition();
        } );
        

        m_lblPrice.text = soulInfo.EvolveGold.ToString();

		// For example, a cost of 5000 with 4000 gold blocks the purchase, even when there are
		// enough stones.
		if (PlayerHeros.Gold < soulInfo.EvolveGold)
		{
			isBuy = false;
            m_lblPrice.color = Color.red;
        }

        // The button is grayed and disabled if either check failed. Otherwise it is enabled with
        // the gold tint.
        if (!isBuy)
            UI_Utill.ButtonEnable(m_btnUpgrade, false, Color.gray);
        else
            UI_Utill.ButtonEnable(m_btnUpgrade, true, UI_Utill.HexToColor("dbc672"));
    }


    public void OnClickMaterial(GameObject kBtn)
    {
    }


}
