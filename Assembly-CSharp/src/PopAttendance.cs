/*
 * Shows the daily attendance event: its stamp cards and their rewards, with today's reward
 * stamped. Pop is a coroutine that asks the server for the player's attendance state, fills a
 * RecvEvData from the JSON reply and opens the popup. It keeps running until the popup is
 * destroyed. SetData loads the event's static EventAttendInfo and selects a card tab.
 * OnClickToggle then pairs that card's rewards with the server's per-day flags and builds one grid
 * entry per reward through addReward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using fastJSON;

/// <summary>
/// Shape of the server reply that data.FillObject fills. Each Card is matched to a static card by
/// step, and each Daily to a reward by its Daily value.
/// </summary>
public class RecvEvData {
	public string event_id;
	public string attend_id;
	
	public class Card{
		public int step;

		public class Daily{					
			public int daily;
			public bool is_reward;
			public bool is_today;
			
		}
		public List<Daily> dailys = new List<Daily>();
	}	
	
	public List<Card> cards = new List<Card>();
}


public class PopAttendance : A2X_PopupBase
{
	public UILabel m_lblCurState; 	
	public UILabel m_lblTitle; 
	public UILabel m_lblMsg;
	public UIGrid m_gridReward; 
	public GameObject m_rewardTemplate;
	public UITexture m_txtrIllust; 
	public UITexture m_txtrNPC;
	public UILabel m_lblNpcMsg;
	public UIToggle m_togFirst; 
	public UIToggle m_togSecond;
	public UIToggle m_togThird;
	public UIToggle m_togFourth;

	GameEventManager.DailyAttendMeta m_Info;
	RecvEvData m_recvData;
	EventAttendInfo m_sInfo;

	/// <summary>
	/// The open popup, set when it is created and cleared in OnDestroy; Pop polls it to know when
	/// the popup has closed.
	/// </summary>
	static PopAttendance inst = null;

	public static IEnumerator Pop(System.Action<PopAttendance> onLoad=null)
	{		
		var dInfo = GameEventManager.GetDailyAttendInfo();
		
		// onLoad gets null here and on a failed request, so callers can tell that no popup opened.
		if(dInfo == null)
		{
			A2X.LogError("출석 이벤트 없음.");

			if(onLoad != null)
				onLoad(null);
			
			yield break;			
		}
		
		bool isRecv = false;
		
        ClientNet.webServer.REQ_EventAttend(dInfo.parent.id, (int rcode, JsonData data) =>
        {			
            if (rcode != 0)
            {
				if(onLoad != null)
					onLoad(null);
				
				isRecv = true;
				
	            return;
	        }
			
			var recvData = new RecvEvData();
			data.FillObject(recvData);			

			inst = A2X_UI_Base.AddUI<PopAttendance>("Prefabs/In_Asset/NGUI/Lobby/PopAttendance");
			inst.SetData(dInfo, recvData);
			
		    UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, inst.gameObject, 1);			

			if(onLoad != null)
				onLoad(inst);
			
			isRecv = true;
        });			
		
		// The reply arrives through the callback, so the coroutine first waits for isRecv and then
		// waits until OnDestroy clears inst. A caller yielding on Pop therefore resumes only after
		// the popup closes.
		while(!isRecv)
			yield return null;
			
		
		while(inst != null)
			yield return null;		
	}
	
	void Start()
	{
		inst = this;
	}	

	protected override void OnDestroy()
	{			
		base.OnDestroy();
		
		inst = null;
	}		
	
	public void SetData(GameEventManager.DailyAttendMeta meta, RecvEvData recvData)
	{ 	
		// The template is only a clone source for addReward, so it stays hidden.
		m_rewardTemplate.SetActive(false);
		
		m_Info = meta;
		m_recvData = recvData;
		
		m_sInfo = GameData_EX<EventAttendData, EventAttendInfo>.GetData(m_Info.AttendId);
		
        m_lblTitle.text = m_sInfo.Title;
		
		UI_Utill.SetJobTexture(m_txtrIllust, PlayerHeros.Player, "illust");                         
		
		var npcKey = m_sInfo.NPCId;
		// This remaps the texture key only: npc_el loads the npc_el_basic texture, while the error
		// popup reports the raw NPCId.
		if(npcKey == "npc_el")
			npcKey = "npc_el_basic";			
				
		OnClickNPC();               
		
		var cTexture = ResourceDB.GetResource<Texture>(npcKey + "_tx", "textures");
		if(cTexture != null)
		{
			m_txtrNPC.mainTexture = cTexture;
		}
		else
		{
			PopTitleMsgBox.DebugPop("error", "Textures/NPC/" + m_sInfo.NPCId);
		}

        // The number of cards received picks the tab: 1 to 3 select that tab, and any other count
        // selects the fourth.
        if(m_recvData.cards.Count == 1)
            m_togFirst.value = true;
        else if(m_recvData.cards.Count == 2)
            m_togSecond.value = true;
        else if(m_recvData.cards.Count == 3)
            m_togThird.value = true;
        else
            m_togFourth.value = true;
	}

	void SetOneReward(GameObject inst)
	{
		var lblCount = inst.transform.Find("Label" ).GetComponent<UILabel>();		

		var sprIcon = inst.transform.Find("sprIcon" ).GetComponent<UISprite>();
		
		var selected = inst.transform.Find("sprSelected" ).gameObject;
		var get = inst.transform.Find("sprGet" ).gameObject;

	}	
	
	public void OnClickNPC()
	{
	}

	public void addReward(EventAttendInfo.Card.Reward reward, bool isReward, bool isToday)
	{
		// Each entry is an active clone of the hidden template under the grid; its parts are found
		// by child name.
		var inst = NGUITools.AddChild(m_gridReward.gameObject, m_rewardTemplate);
		inst.SetActive(true);
		
		var sprIcon = inst.transform.Find("sprIcon").GetComponent<UISprite>();
		var texName = inst.transform.Find("Label").GetComponent<UILabel>();
		var selected = inst.transform.Find( "sprSelected" ).GetComponent<UISprite>();
		var get = inst.transform.Find("sprGet" ).GetComponent<UISprite>();	
		var dimmed = inst.transform.Find("dimmed").GetComponent<UISprite>();
		
		sprIcon.enabled = true;
		
		UI_Utill.DestroyAllChild(sprIcon.gameObject);
		
		if(reward.Type == "Crystal")
		{
			UI_Utill.setTexture(sprIcon, "Common_Atlas", "icon_crystal", true);
			texName.text = reward.DisplayName;
		}
		else if(reward.Type == "Gold")
		{
			UI_Utill.setTexture(sprIcon, "Common_Atlas", "icon_gold", true);
			texName.text = reward.DisplayName;
		}
		else if(reward.Type == "Item")
		{
			EquipItemBase equip = null;
			
			if(reward.SubType == "Accessory")
			{
				equip = GameData_EX<AccessoryData, AccessoryInfo>.GetData(reward.Id);
				
				UI_Utill.setItemTexture(sprIcon, equip, true);
				texName.text = reward.DisplayName;
			}
			else if(reward.SubType == "Weapon")
			{
				equip = GameData_EX<WeaponData, WeaponInfo>.GetData(reward.Id);
				
				UI_Utill.setItemTexture(sprIcon, equip, true);
				texName.text = reward.DisplayName;
			}
			else if(reward.SubType == "Armor")
			{
				equip = GameData_EX<ArmorData, ArmorInfo>.GetData(reward.Id);
				
				UI_Utill.setItemTexture(sprIcon, equip, true);
				texName.text = reward.DisplayName;
			}				
			else if(reward.SubType == "Material")
			{					
				var mInfo = GameData_EX<MaterialData, MaterialInfo>.GetData(reward.Id);
				
				// Soulstone materials get a MaterialIcon built under the icon and scaled to 0.7,
				// with the plain sprite hidden. Other materials use their atlas icon.
				if(mInfo.SubType == "LeaderSoulstone" || mInfo.SubType == "AllySoulstone" )
				{
					sprIcon.enabled = false;
					
					var mIcon =									
						MaterialIcon.Create(mInfo, sprIcon.transform);
					mIcon.SetData(mInfo, 0);

					mIcon.transform.localScale = new Vector3(0.7f, 0.7f, 1);

					texName.text = reward.DisplayName;
				}
				else
				{						
					UI_Utill.setTexture(sprIcon, "iconMaterial", mInfo.Icon, true);
					texName.text = reward.DisplayName;
				}
			}
			else if(reward.SubType == "Ally")
			{	
				var cInfo = GameData_EX<AllyCharacterData, AllyCharacterInfo>.GetData(reward.Id);
				UI_Utill.setTexture(sprIcon, "iconJob", "icon_"+ cInfo.Icon, true);
				
				// A frame sprite the same size as the portrait is added on the icon's object.
				var frame = sprIcon.gameObject.AddComponent<UISprite>();
				
				frame.width = sprIcon.width;
				frame.height = sprIcon.height;				
				
				UI_Utill.setTexture(frame, "Common_Atlas", "icon_frame_normal", true);
				texName.text = reward.DisplayName;	
			}	
		}		
		
		// isToday wins over isReward. Today's entry gets the highlight and a stamp that shrinks
		// from 3x to normal size over 0.6 seconds; the stamp sound and dimming appear only when
		// the tween ends. Gold earned today is also sent to analytics with its amount.
		if(isToday == true)
		{
			selected.gameObject.SetActive(true);
			get.gameObject.SetActive(true);
			
			UI_Tweener.TweenScale(get.gameObject, .6f, new Vector3(3,3,3), Vector3.one,()=>{
				AudioLive.PlayClip("stamp", true);
				dimmed.gameObject.SetActive(true);
			},UITweener.Method.EaseIn);
			
			if(reward.Type == "Gold")
				AnalyticsTJ.TrackEvent("GoldEarn", "Attendance", null, reward.Amount);
		}
		else if(isReward == true)
		{
			// Earlier claimed days show the stamp and dimming with no highlight; unclaimed days
			// show neither.
			selected.gameObject.SetActive(false);
			get.gameObject.SetActive(true);
			dimmed.gameObject.SetActive(true);
		}
		else
		{
			get.gameObject.SetActive(false);
			selected.gameObject.SetActive(false);
			dimmed.gameObject.SetActive(false);
		}
	}

	void OnClickToggle(int nStep)
	{
		UI_Utill.DestroyAllChild(m_gridReward.gameObject);

		// nStep is 1-based. A step past the static card list leaves the grid empty and the labels
		// unchanged.
		if(m_sInfo.Cards.Count<nStep)
			return;
		
		m_lblCurState.text = string.Empty;
		m_lblMsg.text = m_sInfo.Desc;	

        var recvCard = m_recvData.cards.Find((RecvEvData.Card a)=>{ 
			        											return a.step == nStep;
				     									});

		var sInfoCard  = m_sInfo.Cards[nStep - 1];

		for(int i = 0;i < sInfoCard.Rewards.Count; i++)
		{
			if(recvCard != null)
			{
                // A reward with no matching card or day is drawn as unclaimed.
                var recvDaily = recvCard.dailys.Find((RecvEvData.Card.Daily a)=>{ 
			        											return a.daily == sInfoCard.Rewards[i].Daily;
				     									});
				
				if(recvDaily != null){
					addReward(sInfoCard.Rewards[i], recvDaily.is_reward, recvDaily.is_today);

					// The label gets the reward's 1-based position, so a third reward stamped
					// today passes "3". Clearing is_today means reopening this tab draws the entry
					// as claimed or unclaimed, without the stamp animation or the label.
					if(recvDaily.is_today == true)
					{
						m_lblCurState.text = LM.Tr("KEY_AttendanceRewardPostDesc", (i+1).ToString()); 
						recvDaily.is_today = false;
					}
				}
				else
					addReward(sInfoCard.Rewards[i], false, false);
			}
			else
				addReward(sInfoCard.Rewards[i], false, false);
		}
		
		// Destroyed children stay until the end of the frame, so the grid is repositioned a frame
		// later, once only the new entries remain.
		DelayedCall.onFrameCountCall(1, () => {
			m_gridReward.Reposition();
			});
	}
	
	public void OnClickToggle1()
	{
		if(UIToggle.current.value)
			OnClickToggle(1);
	}
	public void OnClickToggle2()
	{
		if(UIToggle.current.value)
			OnClickToggle(2);
	}
	public void OnClickToggle3()
	{
		if(UIToggle.current.value)
			OnClickToggle(3);
	}
	public void OnClickToggle4()
	{
		if(UIToggle.current.value)
			OnClickToggle(4);
	}
}
