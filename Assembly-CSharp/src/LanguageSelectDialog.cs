/*
 * Lets the player choose Korean or Japanese, marking the chosen button red and the previous one
 * white. On OK it stores the choice in LocalizeManager, clears ResourceDB flags and reloads the
 * Login scene with a fade.
 */
using UnityEngine;

public class LanguageSelectDialog : MonoBehaviour 
{
    public static void Create()
    {
        string prefab = "Prefabs/UI_Rsc/Login/LanguageSelectDialog";
        NGUIScene.AddChildFromRsc(prefab);
    }

    UISprite m_SelectButton;
    /// <summary>
    /// Initialized from LocalizeManager.CurrentLanguage when the component is created.
    /// </summary>
    string m_SelectLanguage = LocalizeManager.CurrentLanguage;

    public void OnSelectKorean(GameObject btn)
    {        
        SelectLanguage(btn.GetComponent<UISprite>(), "kor");
    }

    public void OnSelectJapanese(GameObject btn)
    {        
        SelectLanguage(btn.GetComponent<UISprite>(), "jpn");
    }

    public void OnBtnClose()
    {
        Destroy(gameObject);
    }

    public void OnBtnOK()
    {
        // If OK is pressed before any pick, the current language stays.
        LocalizeManager.CurrentLanguage = m_SelectLanguage;
        ResourceDB.ClearFlag();
        AutoFade.LoadLevel("Login", 0, 0.5f, 0.5f, Color.black);
    }

    void SelectLanguage(UISprite sprite, string lang)
    {
        // Pressing the already-selected button skips the recolor, but the language is still
        // assigned again.
        if (m_SelectButton != sprite)
        {
            if (m_SelectButton != null)
            {
                m_SelectButton.color = Color.white;
            }

            sprite.color = Color.red;
            m_SelectButton = sprite;
        }

        m_SelectLanguage = lang;
    }
}
