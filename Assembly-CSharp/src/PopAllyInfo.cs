/*
 * Shows a hero's reference details as a popup: profile info, server stats, an element background,
 * an illustration and a 3D model with a random weapon. The model lives under a temporary root
 * object that OnDestroy removes, along with the model itself.
 */
using UnityEngine;
using fastJSON;


public class PopAllyInfo : A2X_PopupBase
{
	public static PopAllyInfo m_Instance = null;
 
	/// <summary>
	/// The popup opens only after the server returns the hero's book stats; a failed request opens
	/// nothing. If "stats" is missing, default CStats are shown.
	/// </summary>
	public static void Pop(AllyCharacterInfo allyInfo, MonoBehaviour goUnder = null)
	{
        ClientNet.webServer.REQ_BookAlly(allyInfo.Id, (int rcode, JsonData data)=>
        {
            if (rcode != 0)
                return;
            JsonData js = data.GetObject("stats");
            CStats stats = new CStats();
            if (js != null)
                PlayerHeros.UpdateCharStat(stats, js);

	        PopAllyInfo pop = AddUI<PopAllyInfo>( "Prefabs/In_Asset/NGUI/PartyManager/PopAllyInfo" );
	        m_Instance = pop;
            m_Instance.SetData(allyInfo, stats, null);
			if( goUnder != null )
				UI_Utill.SetPanelDepthUp(goUnder.gameObject, pop.gameObject, 1);
        });
        	}

    void Awake()
	{
	}

	void Start()
	{
        // HideAll(true) here pairs with HideAll(false) in OnDestroy.
        PlayerAllyCharacterList.HideAll(true);
	}

	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
        // The model is destroyed explicitly because it hangs off tempCharRoot, not under the
        // popup.
        Destroy(ally.gameObject);
        Destroy(tempCharRoot);
        PlayerAllyCharacterList.HideAll(false);
	}

    public void SetData(AllyCharacterInfo allyInfo, CStats stats, CStats itemStats)
    {
		// The root is created only once, so repeated SetData calls reuse it.
		if(tempCharRoot == null)
            tempCharRoot = new GameObject("tempFriendsRoot");

		m_SimpleInfo.SetActorInfo(allyInfo);

        m_statusInfo.SetAllyData(allyInfo, stats, itemStats);

        UI_Utill.SetElementalTexture(m_txtrBG, allyInfo.ElementId, "bg");

        UI_Utill.SetJobTexture(m_txtrIllust, allyInfo, "illust");

        ally = ActorManager.CreateAllyCharacter(allyInfo.Id, true);
        ally.transform.parent = tempCharRoot.transform;

        // The weapon is picked at random for the hero's grade and job, so it can differ each time
        // the popup opens.
        WeaponInfo weaponInfo = WeaponData.GetRandom(allyInfo.Grade, allyInfo.JobId);
        ally.ChangeWeapon(weaponInfo);

        m_3dFrame.setActor(ally);
        
        // The popup starts on the illustration. SetShowIllust always shows exactly one of the two
        // views.
        SetShowIllust(true);
    }

    private GameObject tempCharRoot;
    public UITexture m_txtrIllust;
    public UITexture m_txtrBG;

    public DetailInfo_StatusInfo m_statusInfo;
    public ModelFrame3D m_3dFrame;

	private CAlly  ally;


	public void OnClick2D_3D()
	{
		SetShowIllust(!m_txtrIllust.gameObject.activeSelf);
	}
	
	public void OnClickSound()
	{
		if(ally != null)
		{	
			ally.PlayVoice("VoiceButton");
		}	
	}
	
	public void OnClickScript()
	{
		PopStory.Pop(this, ally);
	}

    public void SetShowIllust(bool set)
    {
       if(!set){
			m_txtrIllust.gameObject.SetActive(false);
			m_3dFrame.gameObject.SetActive(true);
        }
        else
        {
			m_txtrIllust.gameObject.SetActive(true);
			m_3dFrame.gameObject.SetActive(false);
        }
    }


    public ActorSimpleInfo m_SimpleInfo;

}
