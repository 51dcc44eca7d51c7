using UnityEngine;
using System;
using System.Collections.Generic;

public class PoolUI<T> where T : UIPoolParent {
	public int m_Idx;
	public T m_PoolUI;
}

/// <summary>
/// Scroll list that reuses Capacity pooled rows over a longer data list; m_ObjectList keeps rows in
/// visual order, top first.
/// </summary>
public class UIObjectPoolPanel<LIST_CLASS, LIST_UI> : MonoBehaviour where LIST_UI : UIPoolParent {
	public UIPanel m_Panel;

	public int m_ObjectPoolCapacity;
	public int m_ObjectPoolCutRange;

	protected List<LIST_CLASS> m_ObjectListTarget;

	protected UIObjectPool m_UIObjectPool = new UIObjectPool();
    protected List<PoolUI<LIST_UI>> m_ObjectList = new List<PoolUI<LIST_UI>>();
                
    float m_PanelSizeY;
    float m_PreviousY;

	protected virtual void Awake() {
		m_Panel.onClipMove						+= OnDragMove;
		// Half the clip height; the drag handler uses the live view size instead.
		m_PanelSizeY							= m_Panel.baseClipRegion.w / 2;

		m_UIObjectPool.Capacity					= m_ObjectPoolCapacity;
		m_UIObjectPool.CutRange					= m_ObjectPoolCutRange;
	}

	void OnDestroy() {
		m_ObjectListTarget						= null;
		m_ObjectList.Clear();
	}

	public void Clear() {
		m_UIObjectPool.Clear();
		m_ObjectList.Clear();
	}

	/// <summary>
	/// Takes the top row out of the visible order without deactivating it.
	/// </summary>
	protected GameObject RecycleObject() {
		GameObject uiObj = m_ObjectList[0].m_PoolUI.gameObject;
		m_ObjectList.Remove(m_ObjectList[0]);
		return uiObj;
	}

	// 스크롤 시 반응
	void OnDragMove(UIPanel panel) {

		// 리스트(데이터)를 갱신 하기 전 클래스인 경우 예외처리
		if(m_ObjectListTarget == null) {
			return;
		}

		// 반환돼서 돌아온 오브젝트 풀이 UIObjectPool 사이즈 구성되기전 이벤트 날라오는 경우 예외처리.
		if(m_ObjectList.Count < m_UIObjectPool.Capacity) {
			return;
		}

		float nPanelSizeY		= m_Panel.GetViewSize().y / 2;

		float scrollY			= m_Panel.clipOffset.y;

		// 메시지 이벤트 칸을 다운시킬지 체크											    
		if (scrollY > m_PreviousY) {
			// Scrolling down: when the view's lower edge passes the bottom of the first row, rows
			// are moved.
			float scrollEventY	= scrollY + m_Panel.baseClipRegion.y + nPanelSizeY;
			float colY			= (m_ObjectList[0].m_PoolUI.transform.localPosition.y - m_ObjectList[0].m_PoolUI.m_Height);
			if(scrollEventY > colY) {
				ForwardMessageSwap();
			}
		}
		// 메시지 이벤트 칸을 업시킬지 체크
		else if (scrollY < m_PreviousY) {
			float scrollEventY	= scrollY + m_Panel.baseClipRegion.y - nPanelSizeY;

			// Scrolling up: compares the view's upper edge with the last row's top.
			float colY			= m_ObjectList[m_UIObjectPool.Capacity - 1].m_PoolUI.transform.localPosition.y;
			if(scrollEventY < colY) {
                LastMessageSwap();
            }
        }
		m_PreviousY				= scrollY;
    }

    void LastMessageSwap() {

		// 리스트(데이터)의 개수가 UI리스트의 개수보다 적으면 스크롤을 동작하지 않음.
		// 아이템의 개수가 적어도 스크롤이 동작 될 수 있을때 예외처리.
		if(m_ObjectListTarget.Count < m_UIObjectPool.Capacity) {
			return;
		}

		// 가장끝이 리스트의 마지막 아이템이면 스크롤을 동작하지 않음
        if (m_ObjectList[m_UIObjectPool.Capacity - 1].m_Idx + 1 == m_ObjectListTarget.Count) {
            return;
        }

		// UI리스트의 개수가 오브젝트 리스트보다 적으면 오브젝트 리스트 개수만큼 UI리스트 개수를 스왑.
		int nUISwapRange			= GetRaiseUISwapRange();
		PoolUI<LIST_UI> beginUI		= m_ObjectList[m_UIObjectPool.Capacity - 1];

		// 새로운 오브젝트를 만들지 않고 가장위에 있는 오브젝트를 가장 아래로 이동
		List<PoolUI<LIST_UI>> refreshRangeUI	= m_ObjectList.GetRange(0, nUISwapRange);
		int nSwapIdx					= 0;
		int nMsgIdx						= beginUI.m_Idx + 1;

		// 이벤트 오브젝트 배치.(위치 지정)
		float nLastPos					= beginUI.m_PoolUI.transform.localPosition.y - beginUI.m_PoolUI.m_Height;
		for (int i = nMsgIdx; i < nMsgIdx + nUISwapRange; i++) {

			// 오브젝트 리스트의 가장 마지막에서 스크롤이 멈춤
			if (i >= m_ObjectListTarget.Count) {
				break;
			}
			LastMessageContentSwap(i, refreshRangeUI[nSwapIdx], ref nLastPos);
			nSwapIdx++;
		}

		// 최근 오브젝트 리스트의 순서 재배치.
		m_ObjectList.RemoveRange(0, nUISwapRange);
		for (int i = 0; i < refreshRangeUI.Count; i++) {
			m_ObjectList.Add(refreshRangeUI[i]);
		}
	}

	void ForwardMessageSwap() {

		// 리스트(데이터)의 개수가 UI리스트의 개수보다 적으면 스크롤을 동작하지 않음.
		// 아이템의 개수가 적어도 스크롤이 동작 될 수 있을때 예외처리.
		if(m_ObjectListTarget.Count < m_UIObjectPool.Capacity) {
			return;
		}

		// 리스트의 최상단 숫자가 0이면 스크롤을 동작하지 않음
		if (m_ObjectList[0].m_Idx == 0) {
            return;
		}

		// UI리스트의 개수가 오브젝트 리스트보다 적으면 오브젝트 리스트 개수만큼 UI리스트 개수를 스왑.
		PoolUI<LIST_UI> beginUI = m_ObjectList[0];
		int nUISwapRange		= GetFallUISwapRange();
		// Example: Capacity 10, range 3 takes rows 7..9 and reinserts them reversed at the front.
		int beginPoolIdx		= m_UIObjectPool.Capacity - nUISwapRange;							// UI리스트 배열의 마지막 인덱스에서 스왑할 개수만큼 뺀 숫자가 리스트의 시작 배열값.

		List<PoolUI<LIST_UI>> refreshUI = m_ObjectList.GetRange(beginPoolIdx, nUISwapRange);
		int nSwapIdx			= 0;
		int nMsgIdx				= beginUI.m_Idx - 1;

		// 이벤트 오브젝트 배치.(위치 지정)
		float nLastPos = beginUI.m_PoolUI.transform.localPosition.y;
		for (int i = nMsgIdx; i > nMsgIdx - nUISwapRange; i--) {
			// 오브젝트 리스트의 가장 마지막에서 스크롤이 멈춤
			if (i < 0) {
				break;
			}
			ForwardMessageContentSwap(i, refreshUI[nSwapIdx], ref nLastPos);
			nSwapIdx++;
		}

		// 최근 오브젝트 리스트의 순서 재배치
		m_ObjectList.RemoveRange(beginPoolIdx, nUISwapRange);
		int nRefreshUISwapIdx	= 0;

		for (int i = nUISwapRange - 1; i >= 0; i--) {
			m_ObjectList.Insert(nRefreshUISwapIdx++, refreshUI[i]);
		}
    }

	// UISwapRange 는 리스트(데이터)의 수에 따라 UI리스트와 변경할 개수를 정하는 값.
	int GetRaiseUISwapRange() {
		int nRefreshUISwapRange	= m_ObjectList.Count;		// UI리스트 개수는 고정.
		int nUISwapRange		= m_UIObjectPool.CutRange;	// Range로 잡은 범위.
		// Items left after the bottom row; e.g. 50 items, bottom index 45, CutRange 8 gives 4.
		int nCount				= m_ObjectListTarget.Count - m_ObjectList[nRefreshUISwapRange - 1].m_Idx - 1;
		if(nCount < m_UIObjectPool.CutRange) {
			nUISwapRange		= nCount;
		}

		return nUISwapRange;
	}

	int GetFallUISwapRange() {
		int nUISwapRange		= m_UIObjectPool.CutRange;
		// Never moves more rows than there are items above the top row.
		if (m_ObjectList[0].m_Idx < m_UIObjectPool.CutRange) {
			nUISwapRange		= m_ObjectList[0].m_Idx;
		}

		return nUISwapRange;
	}

	// 스크롤이 내려 갈때 가장 위에 있던 오브젝트를 가장 아래에있는 배열순서 관계없는 오브젝트로 옮겨준다.
	// 실제로 배열순서가 관계가 없음.
	virtual protected void LastMessageContentSwap(int idx, PoolUI<LIST_UI> refreshUI, ref float lastPos) {}

	// 스크롤이 올라갈 때 가장 아래에 있던 오브젝트를 가장 위쪽으로  옮겨준다.
	// 실제로 배열순서가 관계가 없음.
	virtual protected void ForwardMessageContentSwap(int idx, PoolUI<LIST_UI> refreshUI, ref float lastPos) {}
}
