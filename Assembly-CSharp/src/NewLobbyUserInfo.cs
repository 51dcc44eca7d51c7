/*
 * Shows the player's name, account level and an experience bar in the lobby. Initialize fills the
 * labels and draws the bar once, then subscribes ExpModifier to PlayerHeros.ExpModifier so the bar
 * redraws when experience changes. OnDestroy removes that subscription.
 */
using UnityEngine;

public class NewLobbyUserInfo : MonoBehaviour
{
    public UISprite m_sprPrgs;
    
    public UILabel  m_IDLabel;
    public UILabel  m_LevelLabel;
    
    #region Callback
    
    public void Initialize()
    {
        m_IDLabel.text = PlayerHeros.Player.Status.NAME.ToString();
        m_LevelLabel.text = PlayerHeros.Account.level.ToString();
        
        ExpModifier(PlayerHeros.EXP);
        
        // Removing before adding keeps one subscription even when Initialize runs more than once.
        PlayerHeros.ExpModifier -= ExpModifier;
        PlayerHeros.ExpModifier += ExpModifier; 
    }

    private void OnDestroy()
    {
        PlayerHeros.ExpModifier -= ExpModifier;
    }

    public void ExpModifier(int exp)
    {
        // The current level's entry gives the experience range that the bar spans.
        AccountLevelExpInfo l_expCeil = AccountLevelExpData.GetData(PlayerHeros.Level);
        
        // Computes progress within the level. With MinExp 100, Exp 200 and exp 150, the result is
        // 50/100 = 0.5.
        float l_percent = (float)(exp - l_expCeil.MinExp) / (float)(l_expCeil.Exp - l_expCeil.MinExp);
        
        m_sprPrgs.fillAmount = l_percent;
    }
    
    public void OnClick()
    {
        PopAccountInfo l_pop = PopAccountInfo.Pop(null, false);
        if (l_pop != null)
        {
            // Raises the account popup one depth above this widget's panel.
            UI_Utill.SetPanelDepthUp(gameObject, l_pop.gameObject, 1);
        }
    }
    
    #endregion
}
