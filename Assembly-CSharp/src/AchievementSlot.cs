/*
 * Fills one achievement row from its definition and the player's progress record, and claims its
 * reward. SetData picks the current mission step from AchievementManager's record and state. It
 * shows progress, the reward icon through SetIcon and an optional rank-exp icon, and sets the
 * reward button for one of four cases: no record, rewarded, completed or in progress.
 * OnClickReward asks AchievementManager to complete the achievement. Its callback applies any
 * returned rank exp, refreshes the parent PopAchievement and red dots, and plays an effect.
 */
using UnityEngine;
using System;

public class AchievementSlot : MonoBehaviour
{
    public UILabel		m_lblTitle;
    public UILabel		m_lblDesc;
    public UISprite		m_sprRewardIcon;
	public UILabel		m_lblCount;

	public UIButton		m_btnReward;
	public UISprite		m_sprDisable;

	public UILabel		m_lblPrgs;
	public UIProgressBar m_prgsBar;

	public UISprite		m_sprComplete;

	public MaterialIcon 	m_matIcon;
	public MaterialIconPiece 	m_matIconPiece;
	public EquipIcon 		m_equipIcon;
	public CharIcon			m_charIcon;
	public MaterialIcon 	m_expIcon;

	public GameObject m_effectTemplate;

	/// <summary>
	/// Set by SetData; OnClickReward sends its Id, so SetData must run before a claim.
	/// </summary>
	[HideInInspector]	// master
	public AchievementInfo	m_info;

    void Awake()
    {
    }

    void OnDestroy()
    {
    }
	
	public void SetData(AchievementInfo info) {

		m_info = info;
		// A null record means no progress yet, so the first branch shows mission 0 with zero
		// progress.
		AchievementRecvInfo recv = AchievementManager.GetData(m_info.Id);

		// achievement name
		m_lblTitle.text = m_info.Name;

		// not exist data
		if (recv == null) {
			m_prgsBar.value = 0;
			m_prgsBar.gameObject.SetActive(true);
			m_lblPrgs.text = "0" + "/" + m_info.Missions[0].Objective;
			m_lblCount.text = "×" + m_info.Missions[0].Reward.Amount.ToString();
			m_lblDesc.text = m_info.Missions[0].Title;
			SetIcon(m_info.Missions[0].Reward.Type, m_info.Missions[0].Reward.SubType, m_info.Missions[0].Reward.Id, m_info.Missions[0].Reward.Amount);
			if (m_info.Missions[0].RewardRankExp > 0) {
				m_expIcon.gameObject.SetActive(true);
				m_expIcon.m_lblCount.text = m_info.Missions[0].RewardRankExp.ToString();
			} else {
				m_expIcon.gameObject.SetActive(false);
			}
			m_sprComplete.gameObject.SetActive(false);
			m_btnReward.gameObject.SetActive(true);
			// The button stays visible but disabled and gray until a step is completed.
			UI_Utill.ButtonEnable(m_btnReward, false, Color.gray);
			m_sprDisable.gameObject.SetActive(false);
		}
		else {
			m_sprDisable.gameObject.SetActive(false);

			// The completed step count points at the next step: with 3 missions and 2 done, index
			// 2 shows the third mission. With all 3 done the index would be 3, past the end, so it
			// is clamped to 2, the last step.
			int mission_index = recv.completed_steps.Count;
			if (m_info.Missions.Count == recv.completed_steps.Count) {
				// 모든 업적 다 걸어뒀음.
				mission_index = recv.completed_steps.Count - 1;
			}

			m_lblDesc.text = m_info.Missions[mission_index].Title;
			m_lblCount.text = "×" + m_info.Missions[mission_index].Reward.Amount.ToString();

			// CurState picks the branch; the description and reward amount above are already set
			// for all three.
			AC_CurType curState = AchievementManager.CurState(info);			
			if (curState == AC_CurType.REWARDED)
			{
				// Rewarded: every reward icon, the progress bar and the button are hidden, and
				// only the complete mark shows.
				m_matIcon.gameObject.SetActive(false);
				m_matIconPiece.gameObject.SetActive(false);
				m_equipIcon.gameObject.SetActive(false);
				m_charIcon.gameObject.SetActive(false);
				m_expIcon.gameObject.SetActive(false);
				m_sprComplete.gameObject.SetActive(true);
				m_prgsBar.gameObject.SetActive(false);
				m_btnReward.gameObject.SetActive(false);
			}
			else if (curState == AC_CurType.COMPLETED)
			{
				// Completed but not claimed: reward icons show, the bar is hidden and the button
				// is enabled with a highlight color.
				SetIcon(m_info.Missions[mission_index].Reward.Type, m_info.Missions[mission_index].Reward.SubType, m_info.Missions[mission_index].Reward.Id, m_info.Missions[mission_index].Reward.Amount);

				if (m_info.Missions[mission_index].RewardRankExp > 0) {
					m_expIcon.gameObject.SetActive(true);
					m_expIcon.m_lblCount.text = m_info.Missions[mission_index].RewardRankExp.ToString();
				} else {
					m_expIcon.gameObject.SetActive(false);
				}

				m_sprComplete.gameObject.SetActive(false);
				m_prgsBar.gameObject.SetActive(false);
				m_btnReward.gameObject.SetActive(true);
				UI_Utill.ButtonEnable(m_btnReward, true, UI_Utill.HexToColor("E6D17EFF"));
			} 
			else
			{
				// In progress: the label shows the record's count against the step objective, and
				// the button stays disabled.
				SetIcon(m_info.Missions[mission_index].Reward.Type, m_info.Missions[mission_index].Reward.SubType, m_info.Missions[mission_index].Reward.Id, m_info.Missions[mission_index].Reward.Amount);
				if (m_info.Missions[mission_index].RewardRankExp > 0) {
					m_expIcon.gameObject.SetActive(true);
					m_expIcon.m_lblCount.text = m_info.Missions[mission_index].RewardRankExp.ToString();
				} else {
					m_expIcon.gameObject.SetActive(false);
				}

				m_sprComplete.gameObject.SetActive(false);
				m_prgsBar.gameObject.SetActive(true);
				m_lblPrgs.text = recv.count.ToString() + "/" + m_info.Missions[mission_index].Objective;
				m_btnReward.gameObject.SetActive(true);
                UI_Utill.ButtonEnable(m_btnReward, false, Color.gray);
				// Float division keeps the fraction, e.g. count 3 of objective 10 gives 0.3, where
				// integer division would give 0.
				m_prgsBar.value = (float)recv.count / (float)m_info.Missions[mission_index].Objective;
			}
		}

		RedDotMgr.UpdateRedDot(m_btnReward.gameObject);
	}

	/// <summary>
	/// Hides the four item icons but not the exp icon, then shows the one matching the lowercased
	/// type; an unknown type or item subtype leaves all four hidden.
	/// </summary>
	public void SetIcon(string type, string SubType, string id, int nCount) {
		m_matIcon.gameObject.SetActive(false);
		m_matIconPiece.gameObject.SetActive(false);
		m_equipIcon.gameObject.SetActive(false);
		m_charIcon.gameObject.SetActive(false);

		if (type.ToLower() == "item") {
			if (SubType.ToLower() == "weapon") {
				WeaponInfo info = GameData_EX<WeaponData, WeaponInfo>.GetData(id);
				m_equipIcon.gameObject.SetActive(true);
				m_equipIcon.SetData(info, "Normal");
			}
			else if (SubType.ToLower() == "armor") {
				ArmorInfo info = GameData_EX<ArmorData, ArmorInfo>.GetData(id);
				m_equipIcon.gameObject.SetActive(true);
				m_equipIcon.SetData(info, "Normal");
			}
			else if (SubType.ToLower() == "ally") {
				m_charIcon.gameObject.SetActive(true);
				m_charIcon.SetAlly(id);
			}
		}
		else if (type.ToLower() == "material") {
			// Material rewards are looked up by SubType, not id; the two soulstone subtypes use
			// the piece icon, others the plain material icon.
			MaterialInfo info = GameData_EX<MaterialData, MaterialInfo>.GetData(SubType);
			if (info.SubType == "LeaderSoulstone" || info.SubType == "AllySoulstone") {
				m_matIconPiece.gameObject.SetActive (true);
				m_matIconPiece.SetData (info, nCount);
			}
			else {
				m_matIcon.gameObject.SetActive (true);
				m_matIcon.SetData (info, nCount);
			}
		}
		else if (type.ToLower() == "gold") {
				// Currency-like types pass the type string itself with the amount to
				// MaterialIcon.SetData.
				m_matIcon.gameObject.SetActive(true);
				m_matIcon.SetData(type, nCount);
		}
		else if (type.ToLower() == "crystal") {
				m_matIcon.gameObject.SetActive(true);
				m_matIcon.SetData(type, nCount);
		}
		else if (type.ToLower()== "friendpoint" || type.ToLower() == "friend_point") {
				m_matIcon.gameObject.SetActive(true);
				m_matIcon.SetData(type, nCount);
		}
		else if (type.ToLower()== "elite_point") {
				m_matIcon.gameObject.SetActive(true);
				m_matIcon.SetData(type, nCount);
		}
		else if (type.ToLower() == "accountexp") {
				m_matIcon.gameObject.SetActive(true);
				m_matIcon.SetData(type, nCount);
		}
	}
	
	// button
	public void OnClickReward() {
		// Captured before the asynchronous call so the callback can find the parent PopAchievement
		// from this slot.
		GameObject goThis = gameObject;

		AchievementManager.Complete(m_info.Id,
			delegate(int rcode, fastJSON.JsonData data) {
 				// update rankup
				if (data.ContainsKey("exp")) {
					int oldLevel = PlayerHeros.Level;			// check rank
					int recvlv = PlayerHeros.Level;
					if(data.ContainsKey("level")) {
						recvlv = data.GetInt("level");
					}
					PlayerHeros.EXP = data.GetInt("exp");
					
					
					// A mismatch is always logged, and also shown in a message box when logging is
					// on.
					if(recvlv != PlayerHeros.Level)
					{
						A2X.LogError("recvlv != PlayerHeros.Level");
						if(A2X.isLog())
						{
							PopTitleMsgBox.Pop("서버 문의", string.Format("rank exp 불일치 {0} {1}", recvlv, PlayerHeros.EXP), "MT_OK", null);
						}
					}
					// A higher level than before the claim opens the rank-up popup and refreshes
					// the player's nickname label if one is found.
					if (PlayerHeros.Level > oldLevel) {
						// rank up
						PopRankUp.Pop(PlayerHeros.Level - 1, PlayerHeros.Level);
						// h name
						Label_Nickname player = HasParent<CActor, Label_Nickname>.Find(PlayerHeros.Player);
						if (player != null) {
							player.UpdateName();
						}
					}
				}

				PopAchievement pop = UI_Utill.GetComponentToParent<PopAchievement>(goThis);
				pop.UpdateData();

				// effect
				popSmallNotice notice = popSmallNotice.Pop(LM.Tr("KEY_PostCheckMsg"), 2f);
				UI_Utill.SetPanelDepthUp(pop.gameObject, notice.gameObject, 1);
				
				// The pending-reward flag is cleared before the red dots of the achievement popup
				// and lobby panel are updated.
				PlayerHeros.is_achievement_reward = false;
				RedDotMgr.UpdateList<PopAchievement>();
				RedDotMgr.UpdateList<LobbyUIPanel>();

				// A new copy of the effect template is added under this slot on each claim.
				GameObject goEffect = NGUITools.AddChild(gameObject, m_effectTemplate);
				goEffect.SetActive(true);
			}
		);
	}
}
