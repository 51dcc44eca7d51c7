/*
 * Lets a guest recover an account by entering a user ID and a guest code, which are sent to the
 * web server for authentication. On success the dialog closes itself and shows a success box. Only
 * after that box is confirmed does it hand the server response to LoginScene and remove any open
 * ContinueLoginDialog. On failure it picks a message from the result code, plays an error sound
 * and stays open so the user can try again.
 */
using UnityEngine;
using fastJSON;

public class GuestCodeInputDialog : MonoBehaviour 
{
    public static void Create()
    {
        string prefab = "Prefabs/UI_Rsc/Login/GuestCodeInputDialog";
        NGUIScene.AddChildFromRsc(prefab);
    }

	void Awake ()
    {
        
	}

    void OnDestroy()
    {
        
    }

    public UIInput m_UserIDInput;
    public UIInput m_GuestCodeInput;
    public void OnBtnGetGameData()
    {
        string id = m_UserIDInput.value;
        string code = m_GuestCodeInput.value;

        // Both fields are required. If either is empty, an error box is shown and no request is
        // sent.
        if (id.IsNullOrEmpty() || code.IsNullOrEmpty())
        {
            string title = LocalizeManager.Translate("KEY_GetGameDataFailed");
            PopTitleMsgBox.Pop(title, 
                LocalizeManager.Translate("KEY_ERROR_NoInputGuestCode"), 
                "MT_OK");
            return;
        }

        // The account is recorded as a Guest before the request, so LoginScene already holds this
        // ID when the auth reply arrives.
        LoginScene.SetAccountInfo(id, PLATFORM_ACCOUNT_TYPE.Guest.ToString());
        ClientNet.webServer.REQ_Auth_GuestCode(id, code, OnRecvAuth);    
    }

    void OnRecvAuth(int rcode, JsonData data)
    {
        if (rcode == 0)
        {
            // The dialog is closed before the success box opens. The box's callback uses only the
            // captured rcode and data, not this component's fields.
            Destroy(gameObject);

            string title = LocalizeManager.Translate("KEY_GetGameDataSuccess");
            string msg = LocalizeManager.Translate("KEY_GetGameDataSuccessMsg");
            PopTitleMsgBox.Pop(title, msg, "MT_OK", (obj) => {
                LoginScene.Instance.On_Auth(rcode, data);                

                var dialog = FindObjectOfType<ContinueLoginDialog>();
                if (dialog != null)
                {
                    Destroy(dialog.gameObject);
                }
            });
        }
        else
        {            
            string title = LocalizeManager.Translate("KEY_GetGameDataFailed");
            string msg = string.Empty;

            // Codes 1000 and 1100 both show the invalid-guest-ID text. Codes 1700 and 1701 take
            // their text from LocalizeManager.GetErrorString. Any other nonzero code gets the
            // generic failure message.
            if (rcode == 1000 || rcode == 1100)
            {
                msg = LocalizeManager.Translate("KEY_ERROR_InvalidGuestId");
            }
            else if (rcode == 1700 || rcode == 1701)
            {
                msg = LocalizeManager.GetErrorString(rcode);
            }
            else
            {
                msg = LocalizeManager.Translate("KEY_GetGameDataFailedMsg");
            }
            
            AudioLive.PlayClip("UI_Menu_Error_00", true);
            PopTitleMsgBox.Pop(title, msg, "MT_OK");
        }        
    }

    public void OnClose()
    {
        Destroy(gameObject);                      
    }
}
