/*
 * Single reusable skill tooltip for the battle UI. ShowPopup reuses the live instance or creates
 * one under BattlePanel, fills it from the skill's level effect, optionally places it above an
 * icon, and fades and slides it in with its tweens. Hiding plays the tweens backward and
 * deactivates the object either at once or when the alpha tween ends.
 */
using UnityEngine;

public class SkillToolTip : MonoBehaviour
{
    public static SkillToolTip Instance = null;

    public UILabel m_NameLabel;
    public UILabel m_DescLabel;
    public UISprite m_Scope;
    public UILabel m_ManaLabel;


    public TweenAlpha m_TwAlpha;
    public TweenPosition m_TwPos;
    
    public static SkillToolTip ShowPopup(BattleSkillIcon ui)
    {
        return ShowPopup(ui.SkillInfo, ui.Level, ui);
    }
    public static SkillToolTip ShowPopup(BaseSkillInfo info, int level, BattleSkillIcon ui = null)
    {
        // A null skill shows nothing and returns null.
        if (info == null)
        {
            return null;
        }

        SkillToolTip tooltip = null;
        if (Instance == null)
        {
            tooltip = Create();            
        }
        else
        {
            tooltip = Instance;
        }
        tooltip.SetData(info, level);
        
        if (ui != null)
        {
            tooltip.SetPosition(ui);
        }

        tooltip.Show();
        
        return tooltip;
    }
    public static void HidePopup(bool isDirect = false)
    {
        if (Instance == null)
        {
            return;
        }

        Instance.Hide(isDirect);
    }

    public static SkillToolTip Create()
    {
        string path = "Prefabs/In_Asset/UI/Dungeon/SkillToolTip";
        GameObject go = NGUIScene.AddChild(path, BattlePanel.Instance.transform);

        return go.GetComponent<SkillToolTip>();
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void SetData(CSkill skill)
    {
        SetData(skill.SkillInfo, skill.Level);
    }

    public void SetData(BaseSkillInfo info, int level)
    {
        SkillLevelEffect skill = info.GetLevelEffect(level);

        m_NameLabel.text = skill.Name;
        m_DescLabel.text = skill.Desc;
        m_Scope.spriteName = ScopePatternData.GetScopeIcon(skill);
        m_Scope.flip = ScopePatternData.GetScopIconFilpState(skill);

        GameObject manaRoot = m_ManaLabel.transform.parent.gameObject;

        // Only SkillInfo skills show a gauge cost; for other types the whole mana row is hidden.
        if (info is SkillInfo)
        {
            m_ManaLabel.text = (info as SkillInfo).NeedGauge.ToString();
            manaRoot.SetActive(true);
        }
        else
        {
            manaRoot.SetActive(false);
        }
    }

    public void SetPosition(BattleSkillIcon ui)
    {
        UIWidget widget = ui.GetComponent<UIWidget>();
        Vector3 uiPos = widget.transform.position;
        transform.position = uiPos;

        UIWidget selfWidget = GetComponent<UIWidget>();

        Vector3 pos = transform.localPosition;
        Camera cam = NGUIScene.GetCamera();
        Vector3 vPos = cam.WorldToViewportPoint(uiPos);
        // Shifts horizontally by half the width difference, toward the screen centre when the
        // tooltip is wider; an icon 100 wide and a tooltip 300 wide give addedX of -100, so on the
        // left half pos.x grows by 100.
        float addedX = widget.width / 2f - selfWidget.width / 2f;
        if (vPos.x < 0.5)
        {
            pos.x -= addedX;
        }
        else
        {
            pos.x += addedX;
        }

        // Lifts it above the icon by both half heights plus a 20-unit gap; heights of 80 and 200
        // give 160.
        pos.y += widget.height / 2f + selfWidget.height / 2f + 20;

        transform.localPosition = pos;
    }

    public void Show()
    {
        Vector3 pos = transform.localPosition;
        // Slides 10 units up into the current position.
        m_TwPos.from = pos + (Vector3.down * 10);
        m_TwPos.to = pos;
        gameObject.SetActive(true);
        m_TwPos.PlayForward();
        m_TwAlpha.PlayForward();
        // Clears any pending onFinished left by a non-direct Hide so it cannot deactivate the
        // tooltip just shown.
        m_TwAlpha.onFinished.Clear();
    }

    public void Hide(bool isDirect = false)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        m_TwPos.PlayReverse();
        m_TwAlpha.PlayReverse();
        if (isDirect)
        {
            // Snapping the factors to zero leaves the tweens at their start state for the next
            // Show.
            m_TwPos.tweenFactor = 0.0f;
            m_TwAlpha.tweenFactor = 0.0f;

            gameObject.SetActive(false);
        }
        else
        {
            m_TwAlpha.SetOnFinished(() =>
            {
                gameObject.SetActive(false);
            });
        }
    }
}
