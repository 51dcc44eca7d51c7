/*
 * Fills one row of the friends list, either with a friend's icon, level, name, job, last-seen text
 * and follow-state badge, or, when given no friend, with a "more list" button that asks the parent
 * PopFriends to fetch followers. SetData is the entry point: it stores the FriendCharInfo that the
 * click handlers later read, then calls the overridable SetInfoLabel and SetFollowImage. Awake
 * caches the UIWidget whose height the pool reads through m_Height, so Awake must run before the
 * height is queried.
 */
using UnityEngine;

public class FriendSimpleInfo : UIPoolParent
{
	public GameObject m_infoRoot;
	public UIButton m_btnMoreList;

	public UISprite[] m_FollowSprite;

	public CharIcon m_charIcon;
	public UILabel m_NickNameLabel;
	public UILabel m_InfoLabel;

	/// <summary>
	/// Null marks this row as the trailing "more list" slot rather than a friend entry; OnClick,
	/// OnClickWhisper and SetFollowImage read it without a null check.
	/// </summary>
	FriendCharInfo m_FriendInfo = null;
	public FriendCharInfo GetFriendInfo
	{ get { return m_FriendInfo; } }

	private UIWidget m_MyWidget;
	public override int m_Height
	{	/// <summary>
		/// override 키워드로 자식에서 Height 값 정의 
		/// </summary>
		get{return m_MyWidget.height;}
	}

	void Awake()
	{
		m_MyWidget = GetComponent<UIWidget>();
	}

	/// <summary>
	/// Values double as indices into m_FollowSprite, so the array needs at least four entries for
	/// the states SetFollowImage shows.
	/// </summary>
	enum FollowState
	{
		NoFollow = 0,
		Follow = 1,
		Follower = 2,
		FollowingEachOther = 3,
		Search = 4,	//<<검색최적화
	}

	void FollowSpriteDeactive()
	{
		for(int i = 0; i < m_FollowSprite.Length; i++)
		{
			m_FollowSprite[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// A null info hides the info root and shows the more-list button instead; isAllRecv then greys
	/// that button out because every page has already been received.
	/// </summary>
	public virtual void SetData(FriendCharInfo info, FriendListType listType, bool isAllRecv = false)
	{
		m_FriendInfo = info;

		if(m_FriendInfo != null)
		{
			if(m_infoRoot)
				m_infoRoot.SetActive(true);

			if(m_btnMoreList)
				m_btnMoreList.gameObject.SetActive(false);

			m_charIcon.SetActor( info.Actor );
			m_charIcon.m_LevelLabel.text = info.account.level.ToString();
			m_NickNameLabel.text = info.Actor.Status.NAME;

			SetInfoLabel(info);
			SetFollowImage(info);
		}
		else
		{
			if(m_infoRoot)
				m_infoRoot.SetActive(false);

			if(m_btnMoreList)
			{
				m_btnMoreList.gameObject.SetActive(true);
				if(isAllRecv){
					UI_Utill.ButtonEnable(m_btnMoreList, false);
				}
				else{
					UI_Utill.ButtonEnable(m_btnMoreList, true);
				}
			}
		}
		RedDotMgr.UpdateRedDot(this);
	}

	/// <summary>
	/// Builds the job line, then appends how long ago the friend last logged in, using days, hours
	/// and minutes, or hours and minutes, or minutes alone.
	/// </summary>
	protected virtual void SetInfoLabel(FriendCharInfo info)
	{
		m_InfoLabel.text = UI_Utill.translateJob(info.Actor.Status.JOB);
		m_InfoLabel.text += "\n";

		if(info.account.is_online)
		{
			m_InfoLabel.text = LM.Tr("KEY_Connected");
			m_InfoLabel.color = Color.yellow;
		}
		else
		{
			// last_login is treated as seconds; for example 5000 gives day 0, hour 1 and minute
			// (83 % 60) = 23, so the HourMinute text is used, while 90000 gives day 1.
			float time = info.last_login;
			int day 	= (int)(time / 3600 / 24);
			if ( day > 0) {
				m_InfoLabel.text += LM.Tr("KEY_LastConnect_Day", day);
			} else {
				int hour 	= (int)(time / 3600);
				int minute 	= (int)((time / 60)%60);
				if(hour > 0) {
					m_InfoLabel.text += LM.Tr("KEY_LastConnect_HourMinute", hour, minute);
				} else {
					m_InfoLabel.text += LM.Tr("KEY_LastConnect_Minute", minute);
				}
			}
			m_InfoLabel.color = Color.white;
		}
	}

	protected virtual void SetFollowImage(FriendCharInfo info)
	{
		bool isFollow = FriendManager.isFollow(info.Actor);
		bool isFollower = FriendManager.isFollower(info.Actor);

		// Hides every badge first so that exactly one of the four chained branches below stays
		// visible.
		FollowSpriteDeactive();

		if(m_FriendInfo.friend.is_follow && m_FriendInfo.friend.is_follower)
		{			
			m_FollowSprite[(int)FollowState.FollowingEachOther].gameObject.SetActive(true);
		}
		else if(m_FriendInfo.friend.is_follow)
		{
			m_FollowSprite[(int)FollowState.Follow].gameObject.SetActive(true);
		}
		else if(m_FriendInfo.friend.is_follower)
		{
			m_FollowSprite[(int)FollowState.Follower].gameObject.SetActive(true);
		}
		else
		{
			m_FollowSprite[(int)FollowState.NoFollow].gameObject.SetActive(true);
		}
	}

	public void OnClick()
	{
		// The info root is active only for a real friend row, so clicks on the more-list slot do
		// nothing here.
		if( m_infoRoot.activeSelf )
		{
		    // PopFriends 클래스 OnOpenPopup() 에서 누적되는 팝업 하지말라고해서..
            // 상대 팝업에 원래 부모 오브젝트로 보내줌
			TELSAVAN_UI_Base parentPop = UI_Utill.GetComponentToParent<TELSAVAN_UI_Base>(this.gameObject);
			PopOtherInfo.Pop(m_FriendInfo.Actor.Status.USN,false, parentPop );	
		}
	}

	public void OnClickWhisper()
	{
		if(ChatDialog._instance == null) return;

		ChatDialog._instance.ChangeWisperMode( m_FriendInfo.Actor.Status.NAME );

		//친구 팝업 닫기
		PopFriends popFriends = GameObject.FindObjectOfType<PopFriends>();
		if(popFriends)
			popFriends.OnClosePopup();
	}

	/// <summary>
	/// Assumes this row sits under a PopFriends; GetFollowers loads the next batch, which refills
	/// the list.
	/// </summary>
	public void OnClickMoreList()
	{
		PopFriends popFriends = UI_Utill.GetComponentToParent<PopFriends>(gameObject);
		popFriends.GetFollowers();
	}
}
