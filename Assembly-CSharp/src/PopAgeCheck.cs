/*
 * Gates a purchase by the player's saved age group. When no age group is stored, Pop opens the
 * popup and keeps the callback and the amount to spend. The age buttons then save a group through
 * SaveAgeType and run the callback. When a group is stored, Pop checks the monthly cap for that
 * group and runs the callback at once if the spend fits.
 */
using UnityEngine;

public class PopAgeCheck : A2X_PopupBase
{
	[HideInInspector]
	public System.Action m_onConfirm;
	
	[HideInInspector]
	public int cache;
	
	public static void  Pop(MonoBehaviour under, int cache, System.Action onConfirm )
	{		
		// Stored groups "1" and "2" have caps of 5000 and 20000 on accrue_cash plus cache; "3" or
		// any other value skips the check. With "1", 4800 plus 300 is 5100 and is refused, while
		// 4800 plus 200 is exactly 5000 and passes.
		if( StringExtension.IsNullOrEmpty(PlayerHeros.Account.option.payment) )
		{
	     var inst = A2X_UI_Base.AddUI<PopAgeCheck>("Prefabs/In_Asset/NGUI/Lobby/PopAgeCheck");			
			
		 inst.m_onConfirm = onConfirm;
		 inst.cache = cache;
		 
		 if(under != null)
  		    UI_Utill.SetPanelDepthUp(under.gameObject, inst.gameObject,1);
	    }
	    else 
	    {
			if(PlayerHeros.Account.option.payment == "1")
			{ 
				if(PlayerHeros.Account.monthly_reset.accrue_cash + cache > 5000)
				{
	   					PopTitleMsgBox.Pop( string.Empty, LM.Tr("KEY_MinorAgeCacheOver"),"MT_OK",(System.Action<object>)null, (System.Action<object>)null, default(object));			
	   					return ;
				}
			}				
			else if(PlayerHeros.Account.option.payment == "2")
			{ 
				if(PlayerHeros.Account.monthly_reset.accrue_cash + cache > 20000)
				{
	   					PopTitleMsgBox.Pop( string.Empty, LM.Tr("KEY_MinorAgeCacheOver"),"MT_OK",(System.Action<object>)null, (System.Action<object>)null, default(object));			
	   					return ;
				}
			}
			
			onConfirm();			
			
		}	
	}
	
	void Awake() 
	{      
	}
	
	protected override void OnDestroy()
	{			
		base.OnDestroy();
	}
	
	public void OnClickUnderAge16()
	{		
		if(PlayerHeros.Account.monthly_reset.accrue_cash + cache > 5000)
		{
   			PopTitleMsgBox.Pop( string.Empty, LM.Tr("KEY_MinorAgeCacheOver"),"MT_OK",(System.Action<object>)null, (System.Action<object>)null, default(object));			
   			return ;
		}		
		
		// The group is saved and the callback run only on OK. The popup itself is destroyed right
		// after the box opens, whatever the answer.
		PopTitleMsgBox.Pop( string.Empty, LM.Tr("KEY_MinorAgeDesc"),PopTitleMsgBox.MT_OK_CANCEL, 
		                     	(object o) =>
						   		{
									SaveAgeType(1);
									
									m_onConfirm();
						   		},(System.Action<object>)null, default(object));			
		
		Destroy(gameObject);
	}
	
	public void OnClickMidAge16_19()
	{
		if(PlayerHeros.Account.monthly_reset.accrue_cash + cache > 20000)
		{
   			PopTitleMsgBox.Pop( string.Empty, LM.Tr("KEY_MinorAgeCacheOver"),"MT_OK",(System.Action<object>)null, (System.Action<object>)null, default(object));			
   			return ;
		}

		PopTitleMsgBox.Pop( string.Empty, LM.Tr("KEY_MinorAgeDesc"),PopTitleMsgBox.MT_OK_CANCEL, 
		                     	(object o) =>
						   		{
									SaveAgeType(2);
									
									m_onConfirm();
						   		},(System.Action<object>)null, default(object));			

		Destroy(gameObject);
	}
	
	public void OnClickOverAge20()
	{
		// No cap applies to this group, so it saves and confirms without a message box.
		SaveAgeType(3);
		
		Destroy(gameObject);
		m_onConfirm();
	}
	
	public void OnClickTip()
	{
		PopTitleMsgBox.PopScroll(this,
        			       	string.Empty,
			       			LM.Tr("KEY_AgeCheckDesc")
				            ,"MT_OK",null,null,null);
	}
	
	public void SaveAgeType(int ageType)
	{
		PlayerHeros.Account.option.payment = ageType.ToString();
		ClientNet.webServer.REQ_OptionUpdate(null);
	}	
}
