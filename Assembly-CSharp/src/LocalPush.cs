using System;
using UnityEngine;

class LocalPush
{
	static string fullClassName = "com.a2xgames.localpush.UnityNotificationManager"; 
	static string mainActivityClassName = "com.unity3d.player.UnityPlayerActivity";

	public static void SendNotification(int id, System.TimeSpan delay, string title, string message)
	{
		SendNotification(id, (long)delay.TotalSeconds, title, message);
	}

	// delay : sec
	public static void SendNotification(int id, long delay, string title, string message)
	{
#if UNITY_ANDROID
		
		AndroidJavaClass ajc = new AndroidJavaClass(fullClassName);
        if (ajc != null)
        {
			UnityEngine.Debug.Log("Call Local push android");
            ajc.CallStatic("SetNotification", id, delay * 1000L, title, message);
        }
#endif
	}
	public static void ClearAllPush()
	{
#if UNITY_ANDROID
		AndroidJavaClass ajc = new AndroidJavaClass(fullClassName);
        if (ajc != null)
        {
			ajc.CallStatic("CancelAll");
        }
#endif
	}

	public static void SetPush( )
	{
		if( PopGameOptionLobby.enableEventPush == false )
		{
			A2X.Log("Local push 꺼짐!!!!ㅁ!#@#");
			return;
		}

		// Signed out (the login screen): no account, nothing to remind of.
		if (PlayerHeros.Account == null)
			return;

		string tittle 	= "エルクロ";
		string strMsg 	= string.Empty;

		for (int i = 0; i < PlayerHeros.Account.item_produces.Count; i++)
		{
			ItemProduceInfo produceInfo = GameData_EX<ItemProduceData, ItemProduceInfo>.GetData(PlayerHeros.Account.item_produces[i].produce_id);

			int curProCount = RedDotMgr.getProduceCount(produceInfo, PlayerHeros.Account.item_produces[i].last_at);
			int idx = -1;

			if (curProCount < produceInfo.AmountMax)
			{
				TimeSpan timeFromStart = DateTime.Now - DateTime.Parse(PlayerHeros.Account.item_produces[i].last_at);
				TimeSpan nextTimeSpan = TimeSpan.FromMinutes(produceInfo.AmountMax * produceInfo.GenMinute);
				TimeSpan remainTime = nextTimeSpan - timeFromStart;

				if (produceInfo.MaterialId == "rye_bread")
				{
					idx = 0;
					strMsg = LM.Tr("KEY_BreadPush");
				}
				else if (produceInfo.MaterialId == "event_rune")
				{
					idx = 1;
					strMsg = LM.Tr("KEY_RunePush");
				}
				else
					continue;

				// 최종 알람시간 체크 : 밤은 알림을 거른다.
				DateTime nextTime = DateTime.Now + remainTime;
				if( isNightPush( nextTime ) == true )
				{
					A2X.Log("밤 Local push 꺼짐!!!!ㅁ!#@#");
				}
				else
				{
					A2X.Log(idx + " : after minutes " + remainTime.TotalMinutes);
					SendNotification(idx, remainTime, tittle, strMsg);
				}
			}
		}

		//-----------------------------------------------------------

		int nMonthlyDayCount = 0;
		if( PlayerHeros.Account.month_card != null )
			nMonthlyDayCount = PlayerHeros.Account.month_card.daily_count;		// 일일 수령 보상 보유량

		if( nMonthlyDayCount > 0 )
		{
			DateTime now    	= DateTime.Now;									// 현재 시간
			DateTime nextTime 	= new DateTime(now.Year, now.Month, now.Day, 22, 0, 0);	// 오후 10시 : 다음 알림시간

			strMsg = LM.Tr("KEY_MothlyPush");

			for (int i = 0; i < nMonthlyDayCount; i++)
			{
				nextTime = nextTime.AddDays(1f);
				SendNotification( 100 + i, nextTime - now, tittle, strMsg );
			}
		}
		//-----------------------------------------------------------
		// 무료가차

		int nEndSec = 18000;
		AccountInfo.FreeGacha free = null;

		free = PlayerHeros.Account.GetFreeGachaInfo("Ally");
		if (free != null && free.next_free_sec > 0 && !isNightPush(free.next_free_sec))		// 밤이 아니면.. push 추가
			SendNotification( 201, free.next_free_sec + nEndSec, tittle, LM.Tr("KEY_FreeGachaMsgAlly"));

		free = PlayerHeros.Account.GetFreeGachaInfo("Weapon");
		if (free != null && free.next_free_sec > 0 && !isNightPush(free.next_free_sec))		// 밤이 아니면.. push 추가
			SendNotification( 202, free.next_free_sec + nEndSec, tittle, LM.Tr("KEY_FreeGachaMsgWeapon"));

		free = PlayerHeros.Account.GetFreeGachaInfo("Armor");
		if (free != null && free.next_free_sec > 0 && !isNightPush(free.next_free_sec))		// 밤이 아니면.. push 추가
			SendNotification( 203, free.next_free_sec + nEndSec, tittle, LM.Tr("KEY_FreeGachaMsgArmor"));
	}

	static bool isNightPush(int nSec)
	{
		if( PopGameOptionLobby.enableNightPush == true )
			return false;

		TimeSpan gap = new TimeSpan (0, 0, 0, nSec);
		DateTime nextTime	= DateTime.Now + gap;			// 다음 알림시간
		return isNightPush(nextTime);
	}

	static bool isNightPush(DateTime atTime)
	{
		if( PopGameOptionLobby.enableNightPush == false )
		{
			if( atTime.Hour > 0 && atTime.Hour <= 5 )
				return true;
		}

		return false;
	}
}
