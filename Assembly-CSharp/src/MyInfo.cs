/*
 * Shows the player's own team in a 3D unit room as a full-screen popup and switches between party
 * groups. Pop loads the prefab, stores the instance, hides other players and the main camera, and
 * calls Init once the room scene exists, because placing actors needs the room's spawn points.
 * OnEnable and OnDisable show and hide the room and the actors. Leaving the popup sends the
 * selected party group to the server if it changed. ToLobby tears down this popup and its related
 * popups in one pass.
 */
using UnityEngine;
using fastJSON;


public class MyInfo : A2X_Full_Popup
{
	public static MyInfo m_Instance = null;

    public static void Pop(System.Action OnOpen)
	{
		// OnOpen runs before the scene is set up and before Init, so the slots in m_MyActors are
		// still empty when it runs.
		AddFullUI<MyInfo>( "Prefabs/In_Asset/NGUI/PartyManager/MyInfo", (pop)=>
        {
            m_Instance = pop;
			if(OnOpen != null)
				OnOpen();
			UI_Utill.ChangeLayerMask( PlayerHeros.Player.gameObject, "Character");
			OtherPlayerManager.instance.ShowOtherPlayer(false );
			PlayerControlManager.SetMainCameraEnable( false );
			PlayerAllyCharacterList.HideAll( false );
			UI_Utill.CloseAllPopUp();
			UI_Utill.SetPanelDepthUp( LobbyUIPanel.instance.gameObject, pop.gameObject, 1
				, true);

			// Init waits for the room because RefreshTeam reads spawn points from
			// UnitRoomScene.GetPos.
			UnitRoomScene.ExistCheckAndAction(()=>{

				UnitRoomScene.Show(true);
				pop.Init();
				EventManager.dispatchEvent("MyInfoOpen");
			});
		
        });

	}
	
	public static void ToLobby(bool isFade = true, System.Action onFade = null)
	{
		// MyInfo is destroyed in the same pass, so its OnDestroy and OnDisable run here and the
		// room is destroyed with it.
		System.Action func = ()=>{
			UI_Utill.Destroy<PopSkillUpgrade>(false);
			UI_Utill.Destroy<PopMyDetailInfo>(false);
			UI_Utill.Destroy<PopMyInfoTeamSetting>(false);
			UI_Utill.Destroy<PopItemReinforce>(false);
			UI_Utill.Destroy<PopAllyEvolution>(false);
			UI_Utill.Destroy<PopShop>(false);
            UI_Utill.Destroy<MyInfo>(false);
            UI_Utill.Destroy<PopGacha>(false);
			UI_Utill.Destroy<PopAllySummon>(false);
			UI_Utill.Destroy<PopIllustBook>(false);
			UI_Utill.Destroy<PopQuest>(false);
            UI_Utill.Destroy<PopQuestDetail>(false);
			UI_Utill.Destroy<PopExchangeShop>(false);
			UI_Utill.Destroy<PopGetSkillMaterialItem>(false);
			UI_Utill.Destroy<PopOpenFieldDetail>(false);
			UI_Utill.Destroy<PopOpenField>(false);
		};
		// onFade is called only in the fading branch. With isFade false, only the teardown runs.
		if(isFade)
        {
			Fade_Close(()=>
            {
                func();
				if(onFade != null)
					onFade();
            });
        }
        else
        {
            func();
        }
    }

    public UIToggle m_togViewChar;

	/// <summary>
	/// There is one dot per team. ChangeTeamDot indexes this array with CurParty - 1, so CurParty
	/// must be between 1 and 4.
	/// </summary>
	public UISprite[] m_SetTeamOn = new UISprite[4];

	public UISprite m_sprTeam;
	public Transform m_ActorInfoParent;

	const int m_MaxTeamMember = 5;
	/// <summary>
	/// All slots are null until Init fills them. Several methods check m_MyActors[0] as their
	/// "ready" flag.
	/// </summary>
	ActorInfo[]  m_MyActors = new ActorInfo[m_MaxTeamMember];

	void Awake()
	{ 
		PlayerHeros.Player.ToggleVisualModel(false);
	}
	void Start()
    {
		LobbyUIPanel.ShowUserGoods("left");
		// The goods display is tied to the "MyInfo destroy" event, which OnDestroy dispatches.
		UserGoodsInfo.AdjustGoodsDepthOver( gameObject, "MyInfo destroy" );
        UI_Utill.SaveLobbyPlayerPlace(true);

        if( !TutorialManager.isMainTutorialInprogress() )
        {
		    TutorialManager.TutorialStart( "viewCharacter", false);
        }
    }
	protected override void OnEnable()
	{
		base.OnEnable();
		if(UnitRoomScene.Instance)
			UnitRoomScene.Instance.gameObject.SetActive(true);
		// Reopening always resets the viewer option to off. The team is redrawn without spawn
		// effects, and only after Init has run.
		ChangeViewerSet(false);
		if (m_MyActors[0] != null)
			RefreshTeam(false);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if(UnitRoomScene.Instance)
			UnitRoomScene.Instance.gameObject.SetActive(false);
		for (int i = 0; i < m_MaxTeamMember; ++i)
		{
			if (m_MyActors[i] != null && m_MyActors[i].m_Actor != null)
				m_MyActors[i].m_Actor.SetActive(false);
		}
		//check change
		if (PlayerHeros.partyGroup.Index != PlayerHeros.Account.group_num)
		{
			PopMyInfoTeamSetting.SendCurGroupInfo(PlayerHeros.partyGroup, delegate(int rcode)
			{
				if (rcode == 0)
				{
					SetCurrViewChar();
					// The model is shown again only if the popup is gone by the time the reply
					// arrives. Awake hid it.
					if(m_Instance == null)
						PlayerHeros.Player.ToggleVisualModel(true);
				}
			});
        }

	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		UnitRoomScene.DestroyRoom();
		EventManager.dispatchEvent("MyInfo destroy");
        m_Instance = null;
    }

    void Init()
	{
		for (int i = 0; i < m_MaxTeamMember; ++i)
		{
			ActorInfo actorInfo = ActorInfo.Create(m_ActorInfoParent);
			actorInfo.gameObject.SetActive(false);

			m_MyActors[i] = actorInfo;
		}
		RefreshTeam(false);
	}

	public void OnClickTeamSkill()
	{
		PopMyInfoTeamSetting.m_StartOpenSkill = true;
		PopMyInfoTeamSetting.Pop();
	}

    public override void OnClosePopup()
    {
        OnClickBackBtn();
    }

    public void OnClickBackBtn()
	{
		ToLobby(true, A2X_Full_Popup.SetReturnLobbyMode);
    }


	//======================================================
	//Team
	public void OnClickPrevGroup()
	{
		// The index wraps around. With CurParty at 1, index becomes 0 and then MaxPartyGroup.
		int index = PlayerPartyManager.CurParty - 1;
		if (index <= 0)
			index = PlayerPartyManager.MaxPartyGroup;
		SetTeam(index);
	}

	public void OnClickNextGroup()
	{
		int index = PlayerPartyManager.CurParty + 1;
		// With CurParty at MaxPartyGroup, index passes the maximum and wraps to 1.
		if (index > PlayerPartyManager.MaxPartyGroup)
			index = 1;
		SetTeam(index);
	}

	public void SetTeam(int nIndex)
	{
		//hide current team
		for (int i = 0; i < m_MaxTeamMember; ++i)
		{
			ActorInfo actorInfo = m_MyActors[i];
			actorInfo.gameObject.SetActive(false);
			actorInfo.SetActor(null);

			CAlly ally = PlayerHeros.PlayMember[i];
			if (ally != null)
				ally.SetActive(false);
		}
		PlayerHeros.ChangePartyGroup(nIndex);

		//hide changed team also
		for (int i = 0; i < m_MaxTeamMember; ++i)
		{
			CAlly ally = PlayerHeros.PlayMember[i];
			if (ally != null)
				ally.SetActive(false);
		}


		RefreshTeamUI();
		// Group nIndex is numbered from 1, while the rotation uses a 0-based index. For example,
		// group 2 rotates to view 1.
		UnitRoomScene.Instance.SetViewRotation(nIndex-1, ()=>{
			RefreshTeam();
		});
	}
	public void OnClickPopTeamSetting()
	{
		PopMyInfoTeamSetting.Pop();
	}
	public void OnClickCharacter()
	{
		// Opens detail info for the first slot that holds an actor and ignores the rest.
		for (int i = 0; i < m_MaxTeamMember; ++i)
		{
			if (m_MyActors[i].m_Actor != null)
			{
				PopMyDetailInfo.Pop(m_MyActors[i].m_Actor);
				break;
			}
		}
	}

	
	public void OnClickIllustBook()
	{
		PopIllustBook.Pop(this);
	}


	public void OnClickChangeViewer()
	{
		if (m_MyActors[0] == null)   //if not ready.
			return;

		ChangeViewerSet(m_togViewChar.value);
	}

	public void ChangeViewerSet(bool isShow)
	{
		if (m_MyActors[0] == null)   //if not ready.
			return;
 
		for (int i = 0; i < m_MaxTeamMember; ++i)
		{
			m_MyActors[i].CheckViewerSet(isShow);
		}
	}

	public void SetCurrViewChar()
	{
		m_togViewChar.value = false;
	}

	public void RefreshTeamUI()
	{
		// Values 1 to 3 map to A to C. Every other value shows the D sprite.
		if(PlayerPartyManager.CurParty == 1)
			m_sprTeam.spriteName = "img_Ateam";
        else if(PlayerPartyManager.CurParty == 2)
            m_sprTeam.spriteName = "img_Bteam";
        else if(PlayerPartyManager.CurParty == 3)
            m_sprTeam.spriteName = "img_Cteam";
        else
            m_sprTeam.spriteName = "img_Dteam";

		ChangeTeamDot();
	}
	public void RefreshTeam(bool isEffect = true)
	{
		RefreshTeamUI();
		for (int i = 0; i < m_MaxTeamMember; ++i)
		{
			ActorInfo actorInfo = m_MyActors[i];
			CAlly ally = PlayerHeros.PlayMember[i];

            if (ally == null)
			{
				actorInfo.gameObject.SetActive(false);
				actorInfo.SetActor(null);
			}
			else
			{
				actorInfo.gameObject.SetActive(true);
				actorInfo.SetActor(ally);

				// Each filled slot i moves its ally to spawn point i and takes that point's
				// rotation.
				Transform sp = UnitRoomScene.GetPos(i);
				ally.transform.position = sp.position;
				ally.transform.localRotation = sp.rotation;
				ally.SetActive(true);
				if(isEffect)
                    ally.PlaySpawnEffect(sp.position);
			}
		}
		// The sound plays once after the loop, however many allies spawned.
		if(isEffect)
            AudioLive.PlayFxMusic("respawn");
    }
#region TeamOption
	void ChangeTeamDot()
	{
		for (int i=0; i<4; i++) {
			m_SetTeamOn[i].gameObject.SetActive (false);
		}
		m_SetTeamOn [PlayerPartyManager.CurParty - 1].gameObject.SetActive (true);
	}
    #endregion
}
