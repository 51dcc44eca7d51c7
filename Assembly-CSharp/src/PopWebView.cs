/*
 * Popup that hosts a UniWebView over an NGUI frame. Pop loads the prefab and calls Load, which
 * sets the title and converts the sizing widget's anchors into pixel insets. Load then creates the
 * web view component, subscribes to its events, loads the URL and shows it. OnLoadComplete keeps
 * the back and forward buttons in step with browser history. A "close" message from the page
 * closes the popup, and OnDestroy removes the component and dispatches an event.
 */
using UnityEngine;
using System;

public class PopWebView : A2X_PopupBase
{
	public		UILabel		m_lblTitle;
	public UIWidget 	m_webViewSizeWidget;
	public UIWidget 	m_screenSizeBG;
	public UIButton 	m_btnBack;
	public UIButton 	m_btnFoward;

	private UniWebView 	m_webView;


	public static PopWebView Pop(string url, string title, MonoBehaviour under)
	{
		PopWebView ui = AddUIFromResource<PopWebView>("Prefabs/UI_Rsc/PopWebView");
		A2X.Log(url);

		ui.Load(url, title);
		
		return ui;
	}

	[ContextMenu("Test")]
	public virtual void Test()
	{
		SetData();
	}

	// Use this for initialization
	void Start()
	{
		SetData();
	}

	private UniWebView CreateWebView()
	{
		// Reuses an existing scene object named "WebView", so several popups may add components to
		// one GameObject; each popup destroys only its own component.
		GameObject webviewContainer = GameObject.Find("WebView");
		if (webviewContainer == null)
			webviewContainer = new GameObject("WebView");

		UniWebView webView = webviewContainer.AddComponent<UniWebView>();

		webView.zoomEnable = true;
		webView.SetBackgroundColor(Color.black);
		return webView;
	}
	
	public void Load(string url, string title)
	{
		// Allows one web view per popup; later calls, even with another URL, do nothing.
		if(m_webView != null)
			return;
		
		m_lblTitle.text = title;
		
		// Reference resolution used to scale NGUI anchor offsets into screen pixels.
		float tWidth = 720;
		float tHeight = 1280;
		
		// Converts the widget's anchors to screen pixels and adds the vertical margin left by a
		// width-fitted layout. Example: 1080x2400 screen gives gameHeight 1920, surplus 240
		// and scale 1.5.
		float gameHeight = tHeight / tWidth * UniWebViewHelper.screenWidth;
		float surplusHeight = (UniWebViewHelper.screenHeight - gameHeight) / 2;
		float scale = UniWebViewHelper.screenWidth / tWidth;

		// NGUI top and right offsets point inward as negative values, so they are negated; with
		// the scale and surplus above, a top absolute of -100 gives 100*1.5+240 = 390.
		float topAns = -m_webViewSizeWidget.topAnchor.absolute * scale + surplusHeight;
		float leftAns = m_webViewSizeWidget.leftAnchor.absolute * scale;
		float bottomAns = m_webViewSizeWidget.bottomAnchor.absolute * scale + surplusHeight;
		float rightAns = -m_webViewSizeWidget.rightAnchor.absolute * scale;

		// The int casts drop fractions, e.g. 390.75 becomes 390.
		UniWebViewEdgeInsets webInsets = new UniWebViewEdgeInsets((int)topAns, (int)leftAns, (int)bottomAns, (int)rightAns);

		A2X.Log(string.Format("GameH {0}  suplusH {1}", gameHeight, surplusHeight));
		A2X.Log(string.Format("inset : left {0} right {1} top {2} bottom {3}", webInsets.left, webInsets.right, webInsets.top, webInsets.bottom));
		
		m_webView = CreateWebView();
		m_webView.insets = webInsets;
		m_webView.url = url;
		// Handlers are attached to this popup's component, which OnDestroy or the "close" message
		// destroys.
		m_webView.OnLoadComplete += OnLoadComplete;
		m_webView.OnReceivedMessage += OnReceivedMessage;
		m_webView.Load();
		m_webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
	}
	
	
	private bool OnWebViewClose(UniWebView webView) 
	{
        Destroy(gameObject);

        return true; 
    }
    
    void OnLoadComplete(UniWebView webView, bool success, string errorMessage) 
    {
			// Runs after every load, successful or not, so the buttons follow the current history.
			if(m_webView.CanGoBack())
				UI_Utill.ButtonEnable(m_btnBack, true);
			else
				UI_Utill.ButtonEnable(m_btnBack, false);
	
			if(m_webView.CanGoForward())
				UI_Utill.ButtonEnable(m_btnFoward, true);
			else
				UI_Utill.ButtonEnable(m_btnFoward, false);
    }
    
    void OnReceivedMessage(UniWebView webView, UniWebViewMessage message) 
    {
        if (message.path == "close") 
		{
				// The component is destroyed and the reference nulled right away, so navigation
				// clicks and OnDestroy skip it afterwards.
				OnClosePopup();
				if(m_webView != null)
					Destroy(m_webView);
				m_webView = null;
		}
        
        if (message.path == "add") 
		{
            int num1 = 0;
            int num2 = 0;
        
            if (Int32.TryParse(message.args["num1"], out num1) && Int32.TryParse(message.args["num2"], out num2)) 
			{
                int result = num1 + num2;
                A2X.Log(num1 + " + " + num2 + " = " + result);
            }
            else 
			{
                A2X.Log("Invalid Input");
            }
        }
    }

	protected override void OnDestroy() 
	{
		// Destroys only this popup's component, not the shared "WebView" GameObject.
		if(m_webView != null)
		{
			Destroy(m_webView);
		}
		m_webView = null;


		base.OnDestroy();
		
		EventManager.dispatchEvent("PopWebView_OnDestroy", null);
	}

	public void SetData()
	{
	}

	public void OnClickBack()
	{
		if(m_webView != null)
		{
			m_webView.GoBack();
		}
	}
	
	public void OnClickFoward()
	{
		if(m_webView != null)
		{
			m_webView.GoForward();
		}
	}
}
