/*
 * Keeps a static cache of the server's per-achievement progress and compares it with the local
 * achievement table to classify each achievement. ReqData replaces the cache from the list
 * request. Complete sends a reward request and, on success, refreshes the cache before calling
 * back, so callers see the updated state. CurState turns an achievement's step counts and current
 * count into NOT_START, PROGRESS, COMPLETED or REWARDED. The isHaveReward overloads scan the table
 * for any COMPLETED entry. Results depend on ReqData having filled the cache; with an empty cache
 * every achievement is NOT_START.
 */
using System;
using System.Collections.Generic;
using fastJSON;

public class AchievementRecvInfo 
{
	public string achievement_id;
	public int count = 0;
	public List<int> completed_steps = new List<int>();
	public void Prepare()
	{
	}
}

public class AchievementManager 
{
	/// <summary>
	/// Shared cache read by GetData; it is replaced wholesale on each successful ReqData reply.
	/// </summary>
	static List<AchievementRecvInfo> eventList = new List<AchievementRecvInfo>();

	/** url: /account/achievements
	* method: GET
	* parameters: 
	* response: 
	*/
	public static void ReqData(bool isBackGround, Action onRecv=null){
		ClientNet.webServer.REQ_AchievementList(isBackGround, (int rcode, JsonData data)=> {
			// A nonzero rcode returns without clearing the cache or calling onRecv, so the old
			// list stays and a waiting caller gets no signal.
			if (rcode != 0) {
				return;
			}
            
			eventList.Clear();
			for(int i=0; i<data.Count; ++i) {
				AchievementRecvInfo info = new AchievementRecvInfo();
				JsonData d = (JsonData)data[i];
				d.FillObject(info);
				info.Prepare();
				eventList.Add( info);
			}
			if (onRecv != null) {
				onRecv();
			}
		});
	}

	public static void Complete(string id, Action<int, JsonData> onRecv = null){
		ClientNet.webServer.REQ_AchievementReward(id, (int rcode, JsonData data)=> {
			if (rcode != 0) {
				return;
			}

			// 내용 업데이트후 팝업
			ReqData(false, ()=> {
				// onRecv gets the reward reply's rcode and data, not the refresh reply's, and runs
				// only after the cache has been rebuilt.
				if (onRecv != null) {
					onRecv(rcode, data);
				}
			});
		});
	}

	public static AchievementRecvInfo GetData( string aID){
		// Returns the first match, or null when the id is absent, which CurState reads as
		// NOT_START.
		return eventList.Find( a => a.achievement_id == aID);
	}

	
	public static AC_CurType CurState(string aID)
    {
		AchievementInfo info = GameData_EX<AchievementData,AchievementInfo>.GetData (aID);
		return CurState (info);
    }

	public static AC_CurType CurState(AchievementInfo info)
	{
		AchievementRecvInfo recv = GetData(info.Id);
		if( recv == null) {
			return AC_CurType.NOT_START;
		}
		
		//완료된데이터 중에서 제일 큰것의 인덱스(또는 완료된게 없으면-1), 참조하는 데이터는 완료 가능한 데이터여야함
		int index = recv.completed_steps.Count;
		if(info.Missions.Count == recv.completed_steps.Count) {
			index = recv.completed_steps.Count-1;
		}
		
		//모든 cnt를 완료했다
		if ( info.Missions.Count == recv.completed_steps.Count) {
			return AC_CurType.REWARDED;
		}
		
		//완료할것중에 하나보상받고나면 미션const값이 증가된다 그래서 체크하고 위에갔던거다.
		
		if ( recv.count >= info.Missions[ index].Objective) {
			return AC_CurType.COMPLETED;// 완료 가능한 상태다.
		}
		return AC_CurType.PROGRESS;
	}

	public static bool isHaveReward( string type)
	{
		// Only entries whose CategoryId matches are checked, and a null table yields false.
		if ( GameData<AchievementData,AchievementInfo>.InfoList != null) {
			for ( int i = 0; i < GameData<AchievementData,AchievementInfo>.InfoList.Count; i++) {
				AchievementInfo info = GameData<AchievementData,AchievementInfo>.InfoList[i];
				if ( info.CategoryId == type) {
					if ( CurState(info) == AC_CurType.COMPLETED) {
						return true;
					}
				}
			}
		}
		return false;
	}
	public static bool isHaveReward()
	{
		if ( GameData<AchievementData,AchievementInfo>.InfoList != null) {
			for ( int i = 0; i < GameData<AchievementData,AchievementInfo>.InfoList.Count; i++) {
				AchievementInfo info = GameData<AchievementData,AchievementInfo>.InfoList[i];
					if ( CurState(info) == AC_CurType.COMPLETED) {
						return true;
				}
			}
		}
		return false;
	}
}
