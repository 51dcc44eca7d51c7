// Stand-in for the UniWebView SDK's UniWebView: it shows nothing and reports each page as loaded.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);

	public event LoadCompleteDelegate OnLoadComplete;
	public event ReceivedMessageDelegate OnReceivedMessage;

	public bool zoomEnable;
	public UniWebViewEdgeInsets insets;
	public string url;
	List<string> m_History = new List<string>();
	int m_Current = -1;

	public void SetBackgroundColor(Color color)
	{
	}

	public void Load()
	{
		m_History.RemoveRange(m_Current + 1, m_History.Count - m_Current - 1);
		m_History.Add(url);
		m_Current = m_History.Count - 1;
		if (OnLoadComplete != null)
			OnLoadComplete(this, true, null);
	}

	public void Show(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction)
	{
		// Runs finishAction at once, ignoring fade, direction and duration, where UniWebView calls
		// it when the transition animation ends.
		if (finishAction != null)
			finishAction();
	}

	public bool CanGoBack()
	{
		return m_Current > 0;
	}

	public bool CanGoForward()
	{
		return m_Current < m_History.Count - 1;
	}

	public void GoBack()
	{
		if (CanGoBack())
			Open(m_Current - 1);
	}

	public void GoForward()
	{
		if (CanGoForward())
			Open(m_Current + 1);
	}

	void Open(int index)
	{
		m_Current = index;
		url = m_History[index];
		if (OnLoadComplete != null)
			OnLoadComplete(this, true, null);
	}
}
