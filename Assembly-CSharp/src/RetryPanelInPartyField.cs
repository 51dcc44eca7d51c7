/*
 * Party-mode revive panel built on RetryPanel and loaded from a boss or field prefab. It greys the
 * scene while open and limits revives to the party player's remaining revival count. It leaves the
 * party when its countdown ends or the player exits.
 */
using UnityEngine;

using Dalsanex.Net.Constants;

public class RetryPanelInPartyField : RetryPanel
{
    public GameObject m_ReviveButton;
    public UILabel m_RemainCount;
    
    /// <summary>
    /// Hides the base Create, so callers must name this class to get a party prefab.
    /// </summary>
    public static new RetryPanelInPartyField Create()
    {
        return Create(false);
    }
    public static new RetryPanelInPartyField Create(bool isBoss)
    {
        string path = string.Empty;
        if (isBoss)
        {
            path = "Prefabs/In_Asset/UI/Dungeon/RetryPanelInPartyBoss";
        }
        else
        {
            path = "Prefabs/In_Asset/UI/Dungeon/RetryPanelInPartyField";
        }
        GameObject go = NGUIScene.AddChild(path, true);
        UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, go, 1, true);
        return go.GetComponent<RetryPanelInPartyField>();
    }

    void Start()
    {
        PostEffectMgr.PostEffectGrayscaleOn();

        TELSAVAN_CountDown timer = GetComponentInChildren<TELSAVAN_CountDown>();
        if (timer != null)
        {
            // When the countdown ends, the player leaves the battle and the party through
            // ExitBattle.
            timer.On_EndCountDown = this.ExitBattle;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        PostEffectMgr.PostEffectGrayscaleOff();
    }

    protected override void SetData()
    {
        base.SetData();

        if (PartyGameManager.MyPartyRoomPlayer != null)
        {
            int remainCount = PartyGameManager.MyPartyRoomPlayer.battle_meta.revival_count;
            m_RemainCount.text = LocalizeManager.Translate("KEY_Revive2", remainCount);

            // At zero revives the button loses its collider and is greyed, so it cannot be
            // pressed.
            if (remainCount <= 0)
            {
                m_RemainCount.color = Color.red;
                
                BoxCollider col = m_ReviveButton.GetComponent<BoxCollider>();
                if(col != null)
                {
                    col.enabled = false;
                }

                UI_Utill.SetGrayScale(m_ReviveButton);
            }
        }
    }
    
    public override void ExitBattle()
    {
        // The duel leave is sent only while a battle is running and not ended; the party leave is
        // always sent.
        if (BattleManager.IsBattle && !BattleManager.IsBattleEnd)
        {
            ClientNet.webSocket.REQ_Duel_Leave(BattleLeaveTypes.Leave);
        }

        ClientNet.webSocket.REQ_LeaveParty(null);
        PartyGameRetire.Pop();

        Destroy(gameObject);
    }
}
