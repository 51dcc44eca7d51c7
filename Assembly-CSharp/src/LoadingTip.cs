/*
 * Builds the loading-screen popup and fills it with one randomly picked tip that suits the scene
 * being loaded. Awake turns the pending additive level name into a tip category, draws a TipInfo
 * for it, and passes it to SetScene. SetScene picks one of five layouts: character, property,
 * material, helper or event image. Each layout turns on its own root object and turns off the
 * other four, so only one shows at a time. SetProgress is called separately while loading runs, to
 * update the percentage label and the bar.
 */
using System;
using UnityEngine;

/// <summary>
/// Tipwindow.
/// </summary>
public class LoadingTip : TELSAVAN_PopupBase
{
	/// <summary>
	/// Holds the most recent popup made by Pop. A later Pop replaces it.
	/// </summary>
	private static LoadingTip m_instance = null;

	public UISprite		m_sprTip;
	public UILabel		m_lblLoadingMsg;
	public UILabel		m_lblLoadingRate;
	public UIProgressBar m_progressBar;

	// Char Info
	public GameObject	m_CharInfoRoot;
	public UITexture	m_CharBG;
	public UITexture	m_CharIllust;
	public UISprite		m_sprJob;
	public UIGrid		m_gridStar;
	public UILabel		m_lblJob;
	public UILabel		m_lblDesc;

	// Property Info
	public GameObject	m_PropertyRoot;
	public UILabel		m_lblPropName;
	public UILabel		m_lblPropDesc;
	public EquipIcon	m_equipIcon;
	public SkillIcon	m_skillIcon;
	public TeamSkillIcon	m_teamSkillIcon;

	// MaterialProperty Info
	public GameObject	m_MatPropertyRoot;
	public UILabel		m_lblMatPropName;
	public UILabel		m_lblMatPropDesc;
	public UILabel		m_lblMatGetDesc;

	public MaterialIcon		m_MatIcon;
	public MaterialIconPiece	m_MatIconPiece;

	// Helper SelectHero
	public GameObject	m_HelperRoot;
	public UITexture	m_HelperIllust;
	public UILabel		m_lblHelperDesc;

	// Event
	public GameObject	m_EventRoot;
	public UITexture	m_EventTexture;

	public static LoadingTip Pop()
	{
		m_instance = TELSAVAN_UI_Base.AddUI<LoadingTip>("Prefabs/In_Asset/NGUI/Loading/LoadingTip");

		return m_instance;
	}

	void Awake()
	{
		// The tip sprite stays hidden until a layout asks for it. Only the character and event
		// layouts show it again.
		m_sprTip.gameObject.SetActive(false);
		string tipType = string.Empty;
		string prevScene = SceneHistoryManager.GetPrevScene();
		// With no additive level name, or a name that matches no case below, the category falls
		// back to "LobbyIn".
		if(string.IsNullOrEmpty(LoadingScene.ms_AdditiveLevelName) == false)
		{
			if(LoadingScene.ms_AdditiveLevelName == "Lobby")
			{
				tipType = "LobbyIn";
			}
			else if(LoadingScene.ms_AdditiveLevelName.Contains("Dungeon"))
			{
				// A dungeon load with no current quest also uses the lobby category. Otherwise the
				// quest's Type decides between the event and standard quest categories.
				if (QuestManager.m_curQuestInfo != null)
				{
					if (QuestManager.m_curQuestInfo.Type == "Event")
					{
						tipType = "EQuestIn";
					}
					else
					{
						tipType = "SQuestIn";
					}
				}
				else
				{
					tipType = "LobbyIn";
				}
			}
			else if(LoadingScene.ms_AdditiveLevelName == "Upgrade")
			{
				tipType = "UpgradeIn";
			}
			else if(LoadingScene.ms_AdditiveLevelName == "Gacha")
			{
				tipType = "GachaIn";
			}
			else if(LoadingScene.ms_AdditiveLevelName == "HelpBattleScene")
			{
				// "HelpIn" is chosen only while a help request exists. SetScene's TipType4 branch
				// reads the same request to draw the helper.
				if (HelpBattleScene.ms_HelpRequest != null) {
					tipType = "HelpIn";
				} else {
					tipType = "LobbyIn";
				}
			}
			else
			{
				tipType = "LobbyIn";
			}


		}
		else
		{
			tipType = "LobbyIn";
		}
		TipInfo tInfo = null;
		tInfo = GameTipData.GetRandom(tipType);
		// If the category has no tip, it retries once with the lobby category. If that also fails,
		// SetScene gets null, logs it and shows nothing.
		if(tInfo == null)
		{
			TELSAVAN.Log ("tInfo == null " + tipType);
			tInfo = GameTipData.GetRandom("LobbyIn");
		}
		
		if(tInfo == null)
		{
			TELSAVAN.LogError ("tInfo == null");
		}
		
		SetScene(tInfo);

	}

   	protected override void OnEnable()
	{
		// While the popup is enabled, an empty handler is registered for the close-popup back-key
		// action, so that action runs nothing here. OnDisable removes the same delegate, which
		// keeps the pair balanced.
		BackKeyManager.Subscribe(BackKeyManager.BackKeyAction.ClosePopup, DoNothing);
	}
	
	protected override void OnDisable()
	{
		BackKeyManager.Unsubscribe(BackKeyManager.BackKeyAction.ClosePopup, DoNothing);
	}

    void DoNothing()
	{
	}


	public void SetScene(TipInfo tInfo)
	{
		if(tInfo == null)
		{
			TELSAVAN.LogError ("tInfo == null");
			return;
		}

		TELSAVAN.Log("tInfo Id : " + tInfo.Id);
		// A tip with an ItemID always gets an item layout and skips the random type pick. The sub
		// type "Material" selects the material layout, and any other sub type selects the property
		// layout.
		if(string.IsNullOrEmpty(tInfo.ItemID) == false)
		{
			if(tInfo.ItemSubType == "Material")
			{
				SetMaterialPropertyInfo(tInfo);
			}
			else
			{
				SetPropertyInfo(tInfo);
			}
			return;
		}

		// A tip with an empty Type list goes to the character layout.
		if(tInfo.Type.Count == 0)
		{
			SetCharInfo(tInfo);
			return;
		}

		string tipType = "TipType1";
		// One entry of tInfo.Type is chosen at random, and the string decides the layout. An entry
		// that matches none of the four names leaves every root as the prefab set it.
		tipType = tInfo.Type[Utils.RandomRange(0, tInfo.Type.Count - 1)];

		if(tipType == "TipType1")
		{
			SetCharInfo(tInfo);
		}
		else if(tipType == "TipType2")
		{
			if(tInfo.ItemSubType == "Material")
			{
				SetMaterialPropertyInfo(tInfo);
			}
			else
			{
				SetPropertyInfo(tInfo);
			}
		}
		else if(tipType == "TipType3")
		{
			// The event layout is filled in a callback once a texture arrives. If the texture is
			// null, a random property tip is drawn and SetScene runs again on it, which then takes
			// the ItemID path or another type pick.
			GameTipSubData.GetRandomEventTexture((Texture2D txtr)=>
                {
	                if(txtr != null)
					{
	                	SetEvent(tInfo, txtr);
	                }
					else
					{
	                	tInfo = GameTipData.GetRandomProperty();
	                	SetScene(tInfo);
	                }
                });
		}
		else if(tipType == "TipType4")
		{
			// Without a current help request, nothing is set for this type.
			if (HelpBattleScene.ms_HelpRequest != null) {
				SetHelper(tInfo, HelpBattleScene.ms_HelpRequest.help_gender, HelpBattleScene.ms_HelpRequest.help_jobid);
			}
		}
	}

	public void SetProgress(float value)
	{
		// Negative values are ignored, so they neither show the bar nor change it.
		if(value < 0)
		{
			return;
		}

		if(m_progressBar.gameObject.activeSelf == false)
		{
			m_progressBar.gameObject.SetActive(true);
		}
		// The percentage is truncated, not rounded. For example, 0.456 shows "45%" and sets the
		// bar to 0.456.
		m_lblLoadingRate.text = ((int)(value * 100)).ToString() + "%"; 
		m_progressBar.value = value;
	}

	private void SetCharInfo(TipInfo tInfo)
	{
		// CharInfo Display
		m_CharInfoRoot.SetActive(true);
		m_PropertyRoot.SetActive(false);
		m_MatPropertyRoot.SetActive(false);
		m_HelperRoot.SetActive(false);
		m_EventRoot.SetActive(false);

		// The character shown is chosen at random and does not come from the tip itself. If no
		// ally data is found, the method returns after switching roots, leaving the labels and the
		// tip sprite as they were.
		string charID = GameTipSubData.GetRandomCharID();
		AllyCharacterInfo allyInfo = AllyCharacterData.GetData(charID);
		if(allyInfo == null)
		{
			return;
		}

		// Set Texture
		UI_Utill.SetElementalTexture(m_CharBG, allyInfo.ElementId, "bg");
		UI_Utill.SetJobTexture(m_CharIllust, allyInfo, "illust");
		
		// Set Name
		UI_Utill.SetJobIcon(m_sprJob, allyInfo.JobId);
		m_lblJob.text = allyInfo.Name;

		// Set Character Explanation
		m_lblDesc.text = allyInfo.Desc;

		// Set Star
		for (int i = allyInfo.Grade; i < m_gridStar.GetChildList().Count; i++)
		{
			// This hides every star child from index Grade onward. For example, grade 3 with five
			// stars hides children 3 and 4, leaving three visible.
			m_gridStar.GetChild(i).gameObject.SetActive(false);
		}

		// Set Tips
		m_lblLoadingMsg.text = tInfo.Desc;
		m_sprTip.gameObject.SetActive(true);
	}

	private void SetPropertyInfo(TipInfo tInfo)
	{
		// PropertyInfo Display
		m_CharInfoRoot.SetActive(false);
		m_PropertyRoot.SetActive(true);
		m_MatPropertyRoot.SetActive(false);
		m_HelperRoot.SetActive(false);
		m_EventRoot.SetActive(false);

		string subType = tInfo.ItemSubType;
		// Each sub type shows exactly one of the three icons and fills the name and description
		// from that item's data. Skills and team skills use their level-1 effect text.
		if(subType == "Weapon")
		{
			m_equipIcon.gameObject.SetActive(true);
			m_skillIcon.gameObject.SetActive(false);
			m_teamSkillIcon.gameObject.SetActive(false);

			WeaponInfo wInfo = WeaponData.GetData(tInfo.ItemID);
			m_equipIcon.SetData(wInfo, "Normal");
			m_lblPropName.text = wInfo.Name;
			m_lblPropDesc.text = wInfo.Desc;
		}
		else if(subType == "Armor")
		{
			m_equipIcon.gameObject.SetActive(true);
			m_skillIcon.gameObject.SetActive(false);
			m_teamSkillIcon.gameObject.SetActive(false);

			ArmorInfo aInfo = ArmorData.GetData(tInfo.ItemID);
			m_equipIcon.SetData(aInfo, "Normal");
			m_lblPropName.text = aInfo.Name;
			m_lblPropDesc.text = aInfo.Desc;
		}
		else if(subType == "Skill")
		{
			m_equipIcon.gameObject.SetActive(false);
			m_skillIcon.gameObject.SetActive(true);
			m_teamSkillIcon.gameObject.SetActive(false);

			SkillInfo sInfo = SkillData.GetData(tInfo.ItemID);
			m_skillIcon.SetSkillByID(sInfo.Id, 1);
			m_lblPropName.text = sInfo.GetLevelEffect(1).Name;
			m_lblPropDesc.text = sInfo.GetLevelEffect(1).Desc;
		}
		else if(subType == "TeamSkill")
		{
			m_equipIcon.gameObject.SetActive(false);
			m_skillIcon.gameObject.SetActive(false);
			m_teamSkillIcon.gameObject.SetActive(true);

			TeamSkillInfo sInfo = TeamSkillData.GetData(tInfo.ItemID);
			m_teamSkillIcon.SetSkillByID(sInfo.Id, 1);
			m_lblPropName.text = sInfo.GetLevelEffect(1).Name;
			m_lblPropDesc.text = sInfo.GetLevelEffect(1).Desc;
		}
		else
		{
			TELSAVAN.LogError(subType);
		}

		// Item layouts replace the tip message with a fixed loading text and hide the tip sprite.
		// The tip's own Desc is not shown here.
		m_lblLoadingMsg.text = "Loading...";
		m_sprTip.gameObject.SetActive(false);
	}

	private void SetMaterialPropertyInfo(TipInfo tInfo)
	{
		// MaterialPropertyInfo Display
		m_CharInfoRoot.SetActive(false);
		m_PropertyRoot.SetActive(false);
		m_MatPropertyRoot.SetActive(true);
		m_HelperRoot.SetActive(false);
		m_EventRoot.SetActive(false);
		
		string subType = tInfo.ItemSubType;
		// The tip's ItemID is not used here. A random material is drawn instead.
		if(subType == "Material")
		{
			MaterialInfo mInfo = MaterialData.GetRandomData();
			// Soulstone sub types use the piece icon and all other materials use the plain icon.
			// Only one of the two is active.
			if(mInfo.SubType == "LeaderSoulstone" || mInfo.SubType == "AllySoulstone")
			{
				m_MatIcon.gameObject.SetActive(false);
				m_MatIconPiece.gameObject.SetActive(true);
				m_MatIconPiece.SetData(mInfo);
			}
			else
			{
				m_MatIconPiece.gameObject.SetActive(false);
				m_MatIcon.gameObject.SetActive(true);
				m_MatIcon.SetData(mInfo);
			}

			m_lblMatPropName.text = mInfo.Name;
			m_lblMatPropDesc.text = mInfo.Desc;
			m_lblMatGetDesc.text = mInfo.GetDesc;
		}
		else
		{
			TELSAVAN.LogError(subType);
		}
		
		m_lblLoadingMsg.text = "Loading...";
		m_sprTip.gameObject.SetActive(false);
	}

	private void SetHelper(TipInfo tInfo, string gender, string job)
	{
		// Helper Display
		m_CharInfoRoot.SetActive(false);
		m_PropertyRoot.SetActive(false);
		m_MatPropertyRoot.SetActive(false);
		m_HelperRoot.SetActive(true);
		m_EventRoot.SetActive(false);

		// The helper illustration is chosen from the help request's gender and job. The tip's Desc
		// goes under it, not into the loading message.
		string charID = UI_Utill.GetHeroJobBaseTxtrName(gender, job);
		UI_Utill.SetJobTexture(m_HelperIllust, charID, "illust");
		m_lblHelperDesc.text = tInfo.Desc;

		// Other Texts
		m_lblLoadingMsg.text = "Loading...";
		m_sprTip.gameObject.SetActive(false);
	}

	private void SetEvent(TipInfo tInfo, Texture2D txtr)
	{
		m_CharInfoRoot.SetActive(false);
		m_PropertyRoot.SetActive(false);
		m_MatPropertyRoot.SetActive(false);
		m_HelperRoot.SetActive(false);
		m_EventRoot.SetActive(true);

		// The event layout shows the downloaded texture and keeps the tip text in the loading
		// message.
		m_EventTexture.mainTexture = txtr;
		m_lblLoadingMsg.text = tInfo.Desc;
		m_sprTip.gameObject.SetActive(true);
	}
}
