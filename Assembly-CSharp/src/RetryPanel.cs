/*
 * Revive prompt with a crystal price. It shows the price and colours it red while the player has
 * too few crystals and white otherwise, keeping that colour current through
 * PlayerHeros.CrystalModifier until the panel is destroyed. Retrying either opens the crystal-shop
 * prompt or revives, directly through BattleManager in battle mode or through a server request
 * otherwise. The auto-battle button panel is hidden while the prompt is up and shown again after a
 * successful revive.
 */
using UnityEngine;

using Dalsanex.Net.Constants;

public class RetryPanel : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake to the panel most recently created.
    /// </summary>
    public static RetryPanel ms_Instace = null;

    public UILabel m_CrystalLabel;
    public int m_CrystalValue;

	public static RetryPanel Create()
    {
        GameObject go = NGUIScene.AddChild("Prefabs/In_Asset/UI/Dungeon/RetryPanel", true);
        UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, go, 1, true);
        return go.GetComponent<RetryPanel>();
    }

    void Awake()
    {
        ms_Instace = this;
        // SetData fills m_CrystalValue first, since the colour handler and the auto-retry check
        // below both compare against it.
        SetData();

        PlayerHeros.CrystalModifier += SetCrystalValueColor;

        // In test-script runs with enough crystals, the panel retries by itself after 0.4 seconds.
        if( PlayerHeros.Crystal >= m_CrystalValue && TutorialManager._isTestScript)
        {
            DelayedCall.delayCall(0.4f, () =>
            {
                this.OnRetry();
            });
        }

        if (AutoBtnPanel.instance != null)
        {
            AutoBtnPanel.instance.OnBtnAutoClose();
            AutoBtnPanel.instance.gameObject.SetActive(false);
        }
    }

    protected virtual void SetData()
    {
        m_CrystalValue = GameVarData.ALL_REVIVE_CRYSTAL_CHARGE;
        m_CrystalLabel.text = m_CrystalValue.ToString();

        this.SetCrystalValueColor(PlayerHeros.Crystal);
    }

    protected virtual void OnDestroy()
    {
        // Unsubscribes so the static event stops calling into a destroyed panel.
        PlayerHeros.CrystalModifier -= SetCrystalValueColor;        
    }
    void SetCrystalValueColor(int crystal)
    {
        if (crystal < m_CrystalValue)
        {
            m_CrystalLabel.color = Color.red;
        }
        else
        {
            m_CrystalLabel.color = Color.white;
        }
    }
	
    public virtual void OnRetry()
    {
        if(PlayerHeros.Crystal < m_CrystalValue)
        {
            // 크리스탈 부족.
            this.ShowCrystalShop();
            return;
        }
        else
        {
            if (BattleManager.IsBattleMode)
            {
                // In battle mode the panel closes right after sending the revive, without waiting
                // for a reply.
                BattleManager.instance.SendRevive();
                Destroy(gameObject);

                if (AutoBtnPanel.instance != null)
                {
                    AutoBtnPanel.instance.gameObject.SetActive(true);
                }
            }
            else
            {
                ClientNet.webSocket.REQ_Revive_All(delegate(int rcode, fastJSON.JsonData data)
                {
                    // On a non-zero result code the error is shown and the panel stays open.
                    if (rcode != 0)
                    {
                        ClientNet.popErrorMsgBox(rcode);
                        return;
                    }

                    AnalyticsTJ.TrackEvent("CyrtalUse", "Revival", null, GameVarData.ALL_REVIVE_CRYSTAL_CHARGE);

                    Destroy(gameObject);

                    if (AutoBtnPanel.instance != null)
                    {
                        AutoBtnPanel.instance.gameObject.SetActive(true);
                    }
                });
            }
        }
    }

    protected void ShowCrystalShop()
    {
        string msg_title = LocalizeManager.Translate("KEY_NotEnoughRevivePriceTitle");
        string msg = LocalizeManager.Translate("KEY_NotEnoughRevivePriceMsg");

        PopTitleMsgBox.Pop( msg_title, msg, PopTitleMsgBox.MT_OK_CANCEL, delegate(object obj)
        {
            PopSimpleCrystalShop.Create(gameObject);            
        });
    }

    public virtual void ExitBattle()
    {
        ClientNet.webSocket.REQ_Duel_Leave(BattleLeaveTypes.Leave);

        // Unity's overloaded comparison makes this true once the panel is destroyed, so the leave
        // request is still sent but Destroy is skipped.
        if (this == null || gameObject == null)
        {
            return;
        }

        Destroy(gameObject);
    }    
}
