/*
 * Plays a character evolution sequence in the gacha scene as a full-screen popup. Pop waits for
 * the scene, hides the detail popup and starts the animation through SetData. When the animation
 * ends, the result popup opens, and closing it closes this popup. Awake hides the other UI, and
 * OnDestroy restores it, reshows and refreshes the detail popup, destroys the scene room and calls
 * onEnd.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class PopAllyEvolution : A2X_Full_Popup
{
	public static void Pop(CAlly actor, MonoBehaviour goUnder = null, System.Action onEnd = null)
	{
		AddFullUI<PopAllyEvolution>("Prefabs/In_Asset/NGUI/PartyManager/PopAllyEvolution", (pop)=>
        {
            GachaScene.ExistCheckAndAction(()=>{
                // The wait indicator is hidden once the scene exists, and again when the evolution
                // ends.
                WaitPrgs.hide();
                GachaScene.Show(true);
                UI_Utill.SetActive<PopMyDetailInfo>( false );
                pop.SetData(actor, onEnd);
                if( goUnder != null )
                    UI_Utill.SetPanelDepthUp(goUnder.gameObject, pop.gameObject, 1);
			});
		});
        
	}

    private CAlly m_actor;
    private System.Action m_onEnd = null;
    List<A2X_UI_Base> m_hideList;

    [ContextMenu("Test")]
    virtual public void Test()
    {
        PopAllyEvolution pop = UI_Utill.GetA2XComponent<PopAllyEvolution>();
        if(pop == null)
            Pop(null);
        else
        {
            pop.SetData(null, null);
		}
    }

    void Awake()
	{
		HasParent<CActor, BattleHP>.Show(false);
        // Only the lobby panel and this popup stay visible. The hidden list is kept so OnDestroy
        // can restore exactly those UIs.
        A2X_UI_Base[] btns = new A2X_UI_Base[]{
			LobbyUIPanel.instance,this
		};

		m_hideList = UI_Utill.HideAll_A2X_UI(btns);
	}

	protected override void OnDestroy()
	{
		HasParent<CActor, BattleHP>.Show(true);
        UI_Utill.Recover_A2X_UI(m_hideList);
		base.OnDestroy();
		if( PopMyDetailInfo.m_Instance != null )
		{
			PopMyDetailInfo.m_Instance.gameObject.SetActive(true);
			PopMyDetailInfo.m_Instance.UpdateData();
		}
	 	GachaScene.DestroyRoom();
        // onEnd runs last, after the detail popup and the scene room are dealt with.
        if(m_onEnd != null)
            m_onEnd();
	 }


    public override void OnClosePopup()
    {
        FadeClose();
    }

    public void SetData(CAlly actor, System.Action onEnd)
    {
        m_onEnd = onEnd;
        m_actor = actor;
        actor.SetActive(true);
		// initial state;
        GachaScene.Instance.StopAnimation();
        GachaScene.Instance.SetCharacter(actor);
        GachaScene.Instance.EvolveResult();

		// Self Effect Object
		GameObject efftAsset = ResourceDB.GetResource( "Prefabs/In_Asset/" + "Effect/" + "EF_Evolve_01");
		GameObject efft = (GameObject)Instantiate(efftAsset);
		efft.transform.parent = NGUIScene.guiRoot.transform;
		efft.transform.localPosition = new Vector3(0,0,0);

		// The sound is delayed 1.3 seconds to sit inside the animation, not at its start.
		DelayedCall.delayCall(1.3f, delegate()
		{
			AudioLive.PlayFxMusic("B_Skillstart");
		});
			
			
        GachaScene.Instance.OnEvolveEnd( delegate()
	    {
			GachaScene.Instance.StopAnimation();
            WaitPrgs.hide();
			m_actor.PlayVoice("Evolution");
            RedDotMgr.UpdateAllList();
               
            Destroy (efft);
			// Closing the result popup calls OnClosePopup, which fades this popup out and so
			// triggers OnDestroy.
			PopCharEvolveResult.Pop(m_actor, ()=>{ OnClosePopup(); }, this);
			EventManager.dispatchEvent("CharEvolveFinish");
	    });


    }
}
