/*
 * Shows the world map of free fields as a full-screen popup. Pop loads the field list first, then
 * opens the prefab, calls SetData to bind each world button to its field record, and raises the
 * panel depth. Awake hides the lobby camera and UI, and Close brings them back after the fade.
 * Dragging the scroll bar moves the map every frame. Clicking an open field's button slides the
 * map, moves a copy of the button to a dummy spot and opens the detail popup, whose close callback
 * undoes all of this.
 */
using UnityEngine;
using System.Collections.Generic;


public class PopOpenField : A2X_Full_Popup
{
    public UIScrollView m_scrollView;
    public GameObject m_Dimmed;
    public UIWidget m_ScrollArea;
    public GameObject m_WorldMap;
    public Transform m_SelectWorldButtonDummy;

    public UITexture m_WorldMapBG1;
    public UITexture m_WorldMapBG2;
    public UITexture m_WorldMapBG3;

    public List<WorldButton> m_WorldButtons = new List<WorldButton>();

    bool m_IsDrag;
    // 월드맵이 움직일 수 있는 최대 거리
    int m_ScrollMoveableX;

    public static void Pop(UnityEngine.MonoBehaviour under = null, 
                           bool isFade = true, System.Action onRecv = null, System.Action OnOpen = null)
    {
        // Nothing opens when the load fails, because Load calls back only on success.
        FreeFieldinfoMgr.Load(() =>  {

            string prefabName = "Prefabs/In_Asset/NGUI/OpenField/PopOpenField";

            System.Action<PopOpenField> addedPop = (pop) => {
                pop.SetData();

                GameObject under2 = under != null ? under.gameObject : NGUIScene.guiRoot;
                UI_Utill.SetPanelDepthUp(under2, pop.gameObject, 1);

                if (OnOpen != null) OnOpen();
            };

            // With fade, setup runs in the callback that AddFullUI receives; without fade, AddUI's
            // result is set up at once. onRecv is called after the open call returns.
            if (isFade) {
                AddFullUI<PopOpenField>(prefabName, 
                                        addedPop, true);
            } else {
                addedPop(AddUI<PopOpenField>(prefabName, true));
            }

            if (onRecv != null)
                onRecv();
        });
    }

    void Awake()
    {
        PlayerControlManager.SetMainCameraEnable(false);
        Label_Nickname.Show(false);
        LobbyUIPanel.SetVisible(false);

        m_WorldMapBG1.mainTexture = ResourceDB.GetTextureData("map_bg01");
        m_WorldMapBG2.mainTexture = ResourceDB.GetTextureData("map_bg02");
        m_WorldMapBG3.mainTexture = ResourceDB.GetTextureData("map_bg03");

        for (int i = 0; i < m_WorldButtons.Count; ++i) {
            // Texture names count from 1, so the third button gets map_land03 and map_select03.
            m_WorldButtons[i].m_Texture.mainTexture 
                = ResourceDB.GetTextureData("map_land0" + (i + 1).ToString());
            m_WorldButtons[i].m_Grow.mainTexture 
                = ResourceDB.GetTextureData("map_select0" + (i + 1).ToString());

            m_WorldButtons[i].On_Click = OnClickWorldBtn;
        }

        m_scrollView.onDragStarted = StartDrag;
        m_scrollView.onStoppedMoving = EndDrag;

        // Scrollable map width is the area width minus 1280; a 2560-wide area gives 1280.
        m_ScrollMoveableX = m_ScrollArea.width - 1280;
    }

    void Start()
    {
        EventManager.dispatchEvent("PopOpenField start", null);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // After the popup is destroyed, the player's touch target is cleared and the player is put
        // back in field stand.
        PlayerHeros.Player.m_TouchTarget = null;
        PlayerHeros.Player.FieldStand();
    }

    public override void OnClosePopup()
    {
        Close(true);
    }

    public void OnClickTown()
    {
        Close(false);
    }

    /// <summary>
    /// Called with true by the close button and false by the town button; only true reopens the
    /// field menu after teardown.
    /// </summary>
    void Close(bool isShowFieldMenu)
    {
        Fade_Close(() => {
            UI_Utill.UnloadUnusedAssetsGC();
            Label_Nickname.Show(PopGameOptionLobby.showNickName);
            LobbyUIPanel.SetVisible(true);
            PlayerControlManager.SetMainCameraEnable(true);

            GameObject.Destroy(gameObject);

            if (isShowFieldMenu) {
                PopFieldMenu.Pop();
            }
        });
    }

    /// <summary>
    /// 월드맵의 버튼을 클릭했을 때
    /// </summary>
    public void OnClickWorldBtn(WorldButton button)
    {
        RecvFreeFieldinfo info = FreeFieldinfoMgr.Get(button.FieldId);

        // Clicks on unknown or closed fields are ignored.
        if (info == null || !info.is_open)
            return ;

        int xPos = 410 + (int)button.transform.localPosition.x;        // 410 은 월드맵이 이동할 수 있는 최소 X
        var twPos = TweenPosition.Begin(m_WorldMap, 0.15f, Vector3.left * xPos);
        twPos.method = UITweener.Method.EaseOut;

        // 스크롤바도 이동하여 움직이게 하는 기능을 제공
        float scrollBarValue = (float)xPos / m_ScrollMoveableX;        
        // A button at local x 300 gives xPos 710, and with 1280 moveable the bar goes to about
        // 0.55. Values above 1 can occur, and onClose uses this to tween the map back to the
        // limit.
        m_scrollView.horizontalScrollBar.value = scrollBarValue;

        // 더미객체를 만들어서 버튼이 이동하는 것처럼 보이게 이동
        GameObject cloneButton = GameObject.Instantiate(button.gameObject) as GameObject;
        button.gameObject.SetActive(false);
        cloneButton.transform.parent = m_SelectWorldButtonDummy;
        cloneButton.transform.localScale = Vector3.one;
        cloneButton.transform.position = button.transform.position;

        // 더미객체가 가운데서 고정하는 듯 보이게 처리함
        BoxCollider bc = cloneButton.GetComponent<BoxCollider>();
        // The copy's collider is removed so the copy takes no clicks, and it then tweens to the
        // dummy's origin.
        Destroy(bc);
        var twPos2 = TweenPosition.Begin(cloneButton, 0.15f, Vector3.zero);
        twPos2.method = UITweener.Method.EaseOut;


        m_Dimmed.SetActive(true);

        UIWidget w = m_Dimmed.GetComponent<UIWidget>();
        w.SortDepth();

        WorldButton clonedButton = cloneButton.GetComponent<WorldButton>();
        clonedButton.m_Grow.GetComponent<UIWidget>().depth -= 2;
        clonedButton.ShowGrow(true);

        twPos.SetOnFinished(() => {
            // The map tween component is destroyed when it finishes.
            GameObject.Destroy(twPos);
        });

        // Runs when the detail popup closes. It removes the copy, shows the real button and hides
        // the dimmer; the map is pulled back to m_ScrollMoveableX only when the click pushed the
        // bar value past 1.
        System.Action onClose = () => {
            Destroy(cloneButton);
            button.gameObject.SetActive(true);
            m_Dimmed.SetActive(false);
            if (scrollBarValue > 1.0f) {
                var twPos3 = TweenPosition.Begin(m_WorldMap, 0.15f, Vector3.left * m_ScrollMoveableX);
                twPos3.method = UITweener.Method.EaseOut;
            }
        };

        // 팝업으로 더미객체에 대한 정보를 보여줌
        var popup = PopOpenFieldDetail.Pop(this, info);
        popup.On_Close = onClose;
    }

    public void SelectField(string fieldId)
    {
        // A field with no button on the map is not picked.
        WorldButton btn = m_WorldButtons.Find (w => w.FieldId == fieldId);
        if (btn != null)
            OnClickWorldBtn(btn);
    }

    public void SetData()
    {
        // A count mismatch is only logged; each button still looks up its own field by id and can
        // receive null.
        if (FreeFieldinfoMgr.data.Count != m_WorldButtons.Count) {
            A2X.LogError("FreeFieldinfoMgr.infos.Count != m_btnList.Count");
        }

        foreach (WorldButton w in m_WorldButtons) {
            var info = FreeFieldinfoMgr.Get(w.FieldId);
            w.SetData(info);
            w.On_Click = OnClickWorldBtn;
        }
    }

    void Update()
    {
        // Runs only between the drag start and the moment the scroll view stops moving.
        if (m_IsDrag)
            UpdateDrag();
    }

    void StartDrag()
    {
        m_IsDrag = true;
    }

    void EndDrag()
    {
        m_IsDrag = false;
    }

    void UpdateDrag()
    {
        // 월드맵을 스크롤바로 이동할 수 있도록 처리함
        float ratio = m_scrollView.horizontalScrollBar.value;
        // The map follows the bar value: a ratio of 0.5 with 1280 moveable puts the map at x =
        // -640.
        float xPos = (float)m_ScrollMoveableX * ratio;
        m_WorldMap.transform.localPosition = Vector3.left * xPos;
    }
}
