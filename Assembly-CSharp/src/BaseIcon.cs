/*
 * Base for item and skill icons. It toggles the optional new-mark, base and post-mark sprites, and
 * tracks a long-press flag so that a destroyed icon still runs its release handler. It also offers
 * static lookups from grade or item quality to frame and background sprite names. AddIconEffect
 * attaches a shared effect prefab above a panel's draw calls.
 */
using UnityEngine;


public class BaseIcon : MonoBehaviour
{
    public UISprite m_NewSprite;        // N 아이콘
    public UISprite m_BaseSprite;
    public UISprite m_sprPost;

    /// <summary>
    /// Set by onLongClick and cleared by onUnClick. OnDestroy uses it to send the missing release
    /// when an icon is destroyed mid-press.
    /// </summary>
    bool _isLongClick;
    /// <summary>
    /// Effect prefab shared by all icons; it is loaded on the first AddIconEffect call and reused
    /// afterwards.
    /// </summary>
    static GameObject efftPrefab = null;
    
    public BaseIcon()
    {
    }

    protected virtual void Awake()
    {
        // The post mark starts hidden. SetPostMark does nothing when m_sprPost is not assigned.
        SetPostMark( false );
    }

    public void SetPostMark( bool isShow )
    {
        if (m_sprPost == null)
        {
            return;
        }
        if (isShow == true)
        {
            m_sprPost.gameObject.SetActive( true );
        }
        else
        {
            m_sprPost.gameObject.SetActive( false );
        }
    }

    protected void NewItem( bool active )
    {
        if (m_NewSprite != null)
        {
            m_NewSprite.gameObject.SetActive( true );
            m_NewSprite.gameObject.SetActive( active );
        }
    }

    protected virtual void SetBaseSprite( string spriteName )
    {
        if (m_BaseSprite != null)
        {
            m_BaseSprite.gameObject.SetActive( true );
            m_BaseSprite.spriteName = spriteName;
        }
    }

    /// <summary>
    /// Hides the base and new sprites only; the post mark keeps its state.
    /// </summary>
    public virtual void SetEmpty()
    {
        if (m_BaseSprite != null)
        {
            m_BaseSprite.gameObject.SetActive( false );
        }
        if (m_NewSprite != null)
        {
            m_NewSprite.gameObject.SetActive( false );
        }
    }


    public virtual void onLongClick()
    {
        _isLongClick = true;
    }

    public virtual void onUnClick()
    {
        _isLongClick = false;
    }
    public virtual void onClick()
    {
    }

    protected virtual void OnDestroy()
    {
        if (_isLongClick)
        {
            onUnClick();
        }
    }

    public static string GetFrameSpriteNameByGrade( int grade )
    {
        string frameSangSung = string.Empty;
        // Grades at or above 7 share the top frame, so grade 9 gives icon_frame7_legend_rare.
        // Grades 1, 0 and negatives fall through to the normal frame.
        if (grade >= 7)
        {
            frameSangSung = "icon_frame7_legend_rare";
        }
        else if (grade == 6)
        {
            frameSangSung = "icon_frame6_premium_rare";
        }
        else if (grade == 5)
        {
            frameSangSung = "icon_frame5_ultra_rare";
        }
        else if (grade == 4)
        {
            frameSangSung = "icon_frame4_hyper_rare";
        }
        else if (grade == 3)
        {
            frameSangSung = "icon_frame3_super_rare";
        }
        else if (grade == 2)
        {
            frameSangSung = "icon_frame2_rare";
        }
        else
        {
            frameSangSung = "icon_frame_normal";
        }
        return frameSangSung;
    }

    public static string GetFrameSpriteNameByQuality( string qlt )
    {
        // The string is parsed to ItemQualitys with the ParseEnum extension, and the enum overload
        // then picks the name.
        return GetFrameSpriteNameByQuality( qlt.ParseEnum<Dalsanex.Net.Constants.ItemQualitys>() ); 
    }
    public static string GetFrameSpriteNameByQuality( Dalsanex.Net.Constants.ItemQualitys qlt )
    {
        string _frame = string.Empty;
        switch (qlt)
        {
            case Dalsanex.Net.Constants.ItemQualitys.U:
                _frame = "icon_frame_legend";
                break;
            case Dalsanex.Net.Constants.ItemQualitys.D:
                _frame = "icon_frame_rare";
                break;
            case Dalsanex.Net.Constants.ItemQualitys.R:
                _frame = "icon_frame_magic";
                break;
            // Any quality other than U, D or R gets the normal frame; the background lookup below
            // follows the same rule.
            default:
                _frame = "icon_frame_normal";
                break;
        }
        return _frame;
    }

    public static string GetBGSpriteNameByQuality(string qlt)
    {
        return GetBGSpriteNameByQuality(qlt.ParseEnum<Dalsanex.Net.Constants.ItemQualitys>());
    }
    public static string GetBGSpriteNameByQuality(Dalsanex.Net.Constants.ItemQualitys qlt )
    {
        string _frame = string.Empty;
        switch (qlt)
        {
            case Dalsanex.Net.Constants.ItemQualitys.U:
                _frame = "icon_bg_legend";
                break;
            case Dalsanex.Net.Constants.ItemQualitys.D:
                _frame = "icon_bg_rare";
                break;
            case Dalsanex.Net.Constants.ItemQualitys.R:
                _frame = "icon_bg_magic";
                break;
            default:
                _frame = "icon_bg_normal";
                break;
        }
        return _frame;
    }

    public static void AddIconEffect( GameObject icn, UIPanel depthPanel = null )
    {
        if (efftPrefab == null)
        {
            efftPrefab = ResourceDB.GetResource( "Prefabs/In_Asset/Effect/EF_Icon" );
        }
        // When no panel is given, the topmost depth panel around icn is looked up instead.
        if (depthPanel == null)
        {
            depthPanel = UI_Utill.GetTopDepthPanel( icn, true );
        }
        if (depthPanel != null)
        {
            // The render queue is set on the cached prefab before it is cloned under icn, placing
            // the effect after the panel's draw calls. For example, a panel starting at 3000 with
            // 4 draw calls gives 3004.
            UI_Utill.setRenderQ( efftPrefab, depthPanel.startingRenderQueue + depthPanel.drawCalls.Count );
        }
        NGUITools.AddChild( icn, efftPrefab );
    }
}
