/*
 * Rotating banner strip. Shop banner entries have their textures loaded through callbacks, and
 * once every callback has returned, the loaded entries become slides in SliderImageList and
 * matching toggle dots in the grid. A coroutine advances the slider every five seconds unless the
 * user is dragging. Slider clicks open the banner link, and page changes move the active dot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BannerBase : MonoBehaviour
{
    public UIGrid m_gridDot;
    public UIToggle m_dotTemplate;
    public GameObject m_imageTemplete;
    public SliderImageList m_SliderImageList;

    /// <summary>
    /// Holds only entries whose texture loaded, in the order their callbacks arrived. Slides and
    /// dots are both built from this list, so their indices line up.
    /// </summary>
    protected List<GameBannerBase> m_infoList = new List<GameBannerBase>();

    Coroutine m_timer;

    public BannerBase()
    {
    }

    void Start()
    {
        // An inactive object skips setup entirely, including wiring the slider callbacks and
        // loading data.
        if (gameObject.activeSelf == false)
        {
            return;
        }
        m_dotTemplate.transform.parent = this.transform;
        m_dotTemplate.gameObject.SetActive(false);
        m_imageTemplete.SetActive(false);
        m_SliderImageList.On_ClickEvent = OnClick;
        m_SliderImageList.On_Change = OnChange;
        SetData();
    }

    void OnEnable()
    {
        // Unity stops this coroutine when the object is disabled, so each enable starts a fresh
        // timer from zero.
        m_timer = StartCoroutine( onScrollTimer() );
    }
    IEnumerator onScrollTimer()
    {
        float time = 0f;
        while (true)
        {
            time = time + Time.deltaTime;

            // Dragging holds the counter at zero, so the slider only auto-advances after 5 seconds
            // with no drag.
            if (m_SliderImageList.IsDrag == true)
            {
                time = 0f;
            }

            if (time >= 5f)
            {
                time = 0f;
                m_SliderImageList.Next( 0f );
            }
            yield return null;
        }
    }

    public virtual void SetData()
    {
        List<GameBannerBase> lst = GameEventManager.GetBannerList("Shop");
        SetData(lst);
    }



    protected void SetData(List<GameBannerBase> lst)
    {
        if (lst.Count == 0)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        m_infoList.Clear();

        // Failed loads are counted too, so the finish step runs once, when the last request
        // returns. For example, 3 banners with 1 failed texture still reach loadCount 3 and build
        // 2 slides.
        int loadCount = 0;
        for (int i = 0; i < lst.Count; i++)
        {
            GameEventManager.GetEventTexture(i, lst[i].bg_img, (returnIndex, txtr) =>
            { 
                loadCount++;
                if (txtr != null)
                {
                    lst[returnIndex].txtr = txtr;
                    m_infoList.Add(lst[returnIndex]);
                }
                if (lst.Count == loadCount)
                {
                    OnLoadAllImage();
                    SetIndicator();
                }
            });
        }
    }



    public void OnLoadAllImage()
    {
        for (int i = 0; i < m_infoList.Count; i++)
        {
            GameBannerBase info = m_infoList[i];
            GameObject slideGo = NGUITools.AddChild(m_SliderImageList.gameObject, m_imageTemplete);
            slideGo.SetActive(true);

            BannerImage img = slideGo.GetComponent<BannerImage>();
            img.SetData(info);
            m_SliderImageList.AddSliderImage(img);
        }
        m_SliderImageList.SetCurrent(0);
    }


    public void SetIndicator()
    {
        m_gridDot.gameObject.SetActive(true);
        UI_Utill.DestroyAllChild(m_gridDot.gameObject);

        // New dots are added 0.2 s after the old ones are destroyed, and the grid lays them out
        // 0.1 s later, once they exist. The first dot starts switched on to match slide 0.
        DelayedCall.delayCall(0.2f, () =>
        {
            for (int i = 0; i < m_infoList.Count; i++)
            {
                GameObject go = NGUITools.AddChild(m_gridDot.gameObject, m_dotTemplate.gameObject);
                go.SetActive(true);
                if (i == 0)
                {
                    UIToggle toggle = go.GetComponent<UIToggle>();
                    toggle.startsActive = true;
                    toggle.value = true;
                }
            }
            DelayedCall.delayCall( 0.1f, () =>
            {
                m_gridDot.Reposition();
            } );
        });
    }

    public void SetIndicator(int nIndex)
    {
        Transform child = m_gridDot.GetChild(nIndex);
        // A null child is ignored, and a dot that is already on is left untouched.
        if (child != null)
        {
            UIToggle toggle = child.GetComponent<UIToggle>();
            if (toggle.value == false)
            {
                toggle.value = true;
            }
        }
    }


    public void OnClick(int index)
    {
        BannerImage img = m_SliderImageList.GetImage(index) as BannerImage;
        // Slides without info or with an empty link do nothing; otherwise the link opens in a web
        // view under the nearest A2X_UI_Base above this banner.
        if (img.m_info == null || StringExtension.IsNullOrEmpty(img.m_info.parent.link) == true)
        {
            return;
        }

        PopWebView.Pop(img.m_info.parent.link, "", UI_Utill.GetComponentToParent<A2X_UI_Base>(gameObject));
    }

    public void OnChange(int index)
    {
        SetIndicator(index);
    }

}
