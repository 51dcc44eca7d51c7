/*
 * Shows the terms dialog. OK sets the static IsTermsAccept flag, then either opens
 * FirstLoginDialog in log mode or goes straight to guest login otherwise, and closes. Cancel only
 * closes.
 */
using UnityEngine;
using fastJSON;

public class LoginTermsDialog : MonoBehaviour 
{
    static public bool IsTermsAccept = false;

    public static void Create()
    {
        string prefab = "Prefabs/UI_Rsc/Login/LoginTermsDialog";
        NGUIScene.AddChildFromRsc(prefab);
    }

    void Awake()
    {
    
    }

    void OnDestroy()
    {
    }

    public void OnBtnTerms()
    {        
        PopWebView.Pop(GameSetting.ConnectWebLinkURL + "rules", LM.Tr("KEY_GameTerms"), this);
    }

    public void OnBtnOK()
    {
        IsTermsAccept = true;
        if (A2X.isLog())
        {
            FirstLoginDialog.Create();
        }
        else
        {
            FirstLoginDialog.GuestLogin();
        }
        
        Destroy(gameObject);
    }

    public void OnBtnCancel()
    {
        Destroy(gameObject);
    }
}
