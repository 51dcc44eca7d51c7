/*
 * Reusable title-and-message popup with OK and Cancel callbacks. Pop and PopScroll load one of two
 * prefabs and call SetData, which lays out the buttons by type string. They then give the object a
 * numbered name, keep the transfer data and raise the panel depth. OK, Cancel, dimmed clicks and
 * close requests all go through OnOK, OnCancel or OnClose. These start the close animation first
 * and then pass the stored transfer data to the stored callback.
 */
using UnityEngine;

public class PopTitleMsgBox : A2X_PopupBase
{
	/// <summary>
	/// Types are compared as strings; any other value leaves the buttons as the prefab has them and
	/// makes OnClose only close.
	/// </summary>
	public static string MT_OK = "MT_OK";
	public static string MT_OK_CANCEL = "MT_OK_CANCEL";
	public static string MT_NO_BTN = "MT_NO_BTN";


	public static void DebugPop(string title, string text)
	{
		// With logging on, the message and call stack show in a popup above the GUI root;
		// otherwise only an error is logged.
		if(A2X.isLog())
		{
			string txt = text + "\n" + UI_Utill.GetCallStack();
			var popup = Pop(title, txt, MT_OK);
			UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, popup.gameObject, 1);
		}
		else
		{
			A2X.LogError(title + " " + text);
		}
	}

	/// <summary>
	/// Shared by Pop and PopScroll and appended to each instance's name, so the first popup gets
	/// "0" and the third gets "2".
	/// </summary>
	static int _nIndex = 0;

	private System.Action<object> _okFunc;
	private System.Action<object> _cancelFunc;

    public UILabel _title;
    public UILabel		_msg;

    public UIWidget _btnWidget;
    public UIButton _btnClose;
    public UIButton _btnOk;
    public UIButton _btnCancel;
    public GameObject _dimmed;

    /// <summary>
    /// Set only by ShowCloseButn(false) and never cleared here, so this instance then ignores
    /// dimmed clicks.
    /// </summary>
    private bool isDisableDimmedClick = false;

	private object _transferData;

    private string _type;

    public static PopTitleMsgBox Pop(string title, string text, string type = "MT_OK", System.Action<object> On_Ok = null, System.Action<object> On_Cancel = null, object transferdata = null)
	{
		return Pop(NGUIScene.guiRoot.GetComponent<UIRoot>(), title, text, type, On_Ok, On_Cancel, transferdata);
	}

    public static PopTitleMsgBox Pop(MonoBehaviour under, string title, string text, string type = "MT_OK", System.Action<object> On_Ok = null, System.Action<object> On_Cancel = null, object transferdata = null)
    {
        PopTitleMsgBox ui = AddUIFromResource<PopTitleMsgBox>("Prefabs/UI_Rsc/PopTitleMsgBox");
        ui.SetData(title, text, type, On_Ok, On_Cancel);

		ui.gameObject.name += _nIndex;
		ui._transferData = transferdata;
		++_nIndex;

        if (under != null)
			UI_Utill.SetPanelDepthUp(under.gameObject, ui.gameObject, 1);
		else
			UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, ui.gameObject, 1);

		return ui;
    }

	public static PopTitleMsgBox PopScroll(MonoBehaviour under, string title, string text, string type = "MT_OK", System.Action<object> On_Ok = null, System.Action<object> On_Cancel = null, object transferdata = null)
	{
		PopTitleMsgBox ui = AddUIFromResource<PopTitleMsgBox>("Prefabs/UI_Rsc/PopScrollMsgBox");
		ui.SetData(title, text, type, On_Ok, On_Cancel);
		
		ui.gameObject.name += _nIndex;
		ui._transferData = transferdata;
		++_nIndex;
		
		if (under != null)
			UI_Utill.SetPanelDepthUp(under.gameObject, ui.gameObject, 1);
		else
			UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, ui.gameObject, 1);
		
		return ui;
	}
	
	void Awake()
	{
		_btnWidget.gameObject.SetActive(true);
	}

	void Start()
	{
		EventManager.dispatchEvent("PopTitleMsgBox start", null);
	}

    public override void OnClickDimmed(GameObject kBtn)
    {
        if (isDisableDimmedClick) { return; }

        if (m_goDimmed != null)
        {
            OnClose();
        }
    }

    protected override void OnDestroy()
	{
		base.OnDestroy();
	}

    public void Close()
    {
        if (gameObject != null)
            PopupAnimation.ClosePopup(gameObject);
    }

    public void ShowCloseButn(bool isShow)
    {
        if (isShow == true)
        {
            _btnClose.gameObject.SetActive(true);
        }
        else
        {
            _btnClose.gameObject.SetActive(false);
            isDisableDimmedClick = true;
        }
    }

    public void SetData(string title, string text, string type = "MT_OK", 
						System.Action<object> On_Ok = null, System.Action<object> On_Cancel = null)
	{
		// Turns literal two-character "\n" sequences into real line breaks before the text is
		// shown.
		text = text.Replace("\\n", "\n");

		_type = type;
		_title.text = title;
		_msg.text = text;
		
		if(type == MT_OK)
		{
			// MT_OK centres the OK button horizontally and hides Cancel.
			Vector3 pos = _btnOk.gameObject.transform.localPosition;
			pos.x = 0;
			_btnOk.gameObject.transform.localPosition = pos;
			_btnCancel.gameObject.SetActive(false);
		}
		else if(type == MT_NO_BTN)
		{
			// MT_NO_BTN centres the message vertically, hides both buttons and the dim layer, and
			// plays an attached TweenAlpha forward if there is one.
			Vector3 pos = _msg.gameObject.transform.localPosition;
			pos.y = 0;
			_msg.gameObject.transform.localPosition = pos;

			_btnOk.gameObject.SetActive(false);
			_btnCancel.gameObject.SetActive(false);
			
			_dimmed.SetActive(false);

			TweenAlpha ta = this.GetComponent<TweenAlpha>();
			if (ta != null) 
			{
				ta.enabled = true;
				ta.PlayForward (false);
			}
		}

		// A null argument keeps any callback stored earlier, so a second SetData call cannot clear
		// one.
		if(On_Ok != null)
		{
			_okFunc = On_Ok;
		}

		if( On_Cancel != null )
		{
			_cancelFunc = On_Cancel;
		}
	}

	public GameObject AttachWidgetToMsg(GameObject go, bool clone)
	{
		GameObject retObj = null;

		if(clone)
		{
			// Cloning instantiates a copy under the label; otherwise the given object is
			// reparented, its transform is reset, and it takes the label's layer.
			retObj = NGUITools.AddChild(_msg.gameObject, go);
		}
		else
		{
			retObj = go;
			retObj.transform.parent = _msg.transform;
			retObj.transform.localPosition = Vector3.zero;
			retObj.transform.localRotation = Quaternion.identity;
			retObj.transform.localScale = Vector3.one;
			
			go.layer = _msg.gameObject.layer;
		}

		// The widget is anchored to the label's "bottom" with 10, and the three blank lines added
		// next lengthen the label text.
		UI_Utill.AttachWidgetToLabel(_msg, retObj.GetComponent<UIWidget>(), "bottom", 10);

		_msg.text += "\n\n\n";
		
		return retObj;
	}

	public void OnOK()
	{
		// Close starts before the callback runs, and the callback gets _transferData, which may be
		// null.
		Close();
		if(_okFunc != null)
		{
			_okFunc(_transferData);
		}
	}

	public void OnCancel()
	{
		Close();
		if(_cancelFunc != null)
		{
			_cancelFunc(_transferData);
		}
	}

    public void OnClose()
    {
        // MT_OK treats a close as OK and MT_OK_CANCEL treats it as Cancel; other types close
        // without calling back.
        if (_type == MT_OK)
            OnOK();
        else if (_type == MT_OK_CANCEL)
            OnCancel();
        else
        {
            Close();
        }
    }

    public void OnTweenEnd()
    {
		// Same order as OnOK: close first, then the OK callback with the transfer data.
		Close();
        if (_okFunc != null)
		{
			_okFunc(_transferData);
		}
    }

	public void SetOkButtonLabel(string text, int fontSize = 0)
	{
		SetButtonLabel(_btnOk.gameObject, text, fontSize);
	}
	
	public void SetCancelButtonLabel(string text, int fontSize = 0)
	{
		SetButtonLabel(_btnCancel.gameObject, text, fontSize);
	}
	
	void SetButtonLabel(GameObject btn, string text, int fontSize = 0)
	{
		// The first label found under the button is used; a fontSize of 0 keeps its current size.
		UILabel lbl = UI_Utill.GetComponentRecursively<UILabel>(btn);
		
		lbl.text = text;
		if(fontSize != 0)
		{
			lbl.fontSize = fontSize;
		}
	}

	public override void OnClosePopup()
	{
		// Ignored while the close button is hidden; only MT_OK and MT_OK_CANCEL popups react here.
		if(!_btnClose.gameObject.activeSelf)
			return;
		
		if(PopTitleMsgBox.MT_OK_CANCEL == _type || PopTitleMsgBox.MT_OK == _type)
			OnClose();
	}
}
