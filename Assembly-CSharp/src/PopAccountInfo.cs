/*
 * Account-info popup showing the player's name, icon, rank, experience progress toward the next
 * level and an editable greeting. Pop keeps a single instance in _inst, and OnDestroy clears it.
 * Closing saves an edited greeting to the server before the popup is destroyed.
 */
using UnityEngine;

public class PopAccountInfo : TELSAVAN_PopupBase
{
	public UILabel m_lblID;
	public CharIcon m_charIcon;
	public UILabel m_lblRank;
	public UIProgressBar m_prgsBar;
	public UILabel m_lblExpPrgs;
	public UILabel m_lblCurMsg;
	public UILabel m_lblMsg;
	public GameObject m_gDimmed;

	static PopAccountInfo _inst = null;

	/// <summary>
	/// If the popup is already open it is only raised above `under` (or the GUI root) and null is
	/// returned. initTransform selects the centred prefab variant.
	/// </summary>
	public static PopAccountInfo Pop(MonoBehaviour under = null,bool initTransform = false)
	{
		if(_inst != null)
		{
			if(under != null)
				UI_Utill.SetPanelDepthUp(under.gameObject, _inst.gameObject, 1, true);
			else
				UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, _inst.gameObject, 1, true);

			return null;
		}

		if(initTransform){
			_inst = AddUI<PopAccountInfo>("Prefabs/In_Asset/NGUI/Lobby/PopAccountCenterInfo");
		}
		else{
			_inst = AddUI<PopAccountInfo>("Prefabs/In_Asset/NGUI/Lobby/PopAccountInfo");
		}

		if(under != null)
			UI_Utill.SetPanelDepthUp(under.gameObject, _inst.gameObject, 1, true);
		else
			UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, _inst.gameObject, 1, true);

		return _inst;
	}

	// Use this for initialization
	void Start()
	{
		SetData();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		_inst = null;
	}

	public override void OnClickDimmed(GameObject kBtn)
	{
		if(m_goDimmed)
			OnClosePopup();
	}

	public void SetData()
	{
		m_lblID.text = PlayerHeros.Player.Status.NAME;
		m_charIcon.SetActor( PlayerHeros.Player );
		m_lblRank.text = "User Rank "+PlayerHeros.Level;
		AccountLevelExpInfo levelExp = AccountLevelExpData.GetData( PlayerHeros.Level );
		// Progress is measured within the current level; for example MinExp 100, Exp 300 and EXP
		// 150 give 50/200 = 0.25 and the label "50/200".
		float exp_percent = (float)(PlayerHeros.EXP - levelExp.MinExp) / (levelExp.Exp - levelExp.MinExp);
		m_prgsBar.value = exp_percent;
		m_lblExpPrgs.text = (PlayerHeros.EXP - levelExp.MinExp).ToString() + "/" + (levelExp.Exp - levelExp.MinExp);
		m_lblMsg.text = PlayerHeros.Account.option.hello;
	}

	public override void OnClosePopup()
	{
		// When the greeting changed, the popup stays open until the option-update reply arrives
		// and is destroyed whatever rcode comes back.
		if(m_lblMsg.text != PlayerHeros.Account.option.hello)
		{
			PlayerHeros.Account.option.hello = m_lblMsg.text;
			ClientNet.webServer.REQ_OptionUpdate( (rcode, data) => 
				{
				Destroy(gameObject);
				});
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
