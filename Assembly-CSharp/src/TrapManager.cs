/*
 * Builds a table of timed traps for a dungeon from JSON and fires them on schedule. Initialize
 * creates a TrapManager object and matches each Trap under the field to the first JSON line with
 * its id. It keeps only TimingTrap matches in a static list. Update compares each entry's next
 * tick with the lobby client's global time and calls Excute. OnDestroy empties the static list.
 */
using fastJSON;
using System.Collections.Generic;
using UnityEngine;

public class TrapData
{
	public Trap m_Trap;
	public string m_Id;
	public string m_Type;

	public float m_TickTime;
	public float m_Value1;
	public float m_NextTick;
	public float m_LastTick;

	public void Init( JsonData data )
	{
		m_Id = data.GetString( "id" );
		m_Type = data.GetString( "type" );
		m_TickTime = data.GetFloat( "tick_time" );
		m_Value1 = data.GetFloat( "value1" );
		m_NextTick = data.GetFloat( "next_tick" );
		m_LastTick = data.GetFloat( "last_tick" );
	}
}

public class TrapManager : MonoBehaviour
{
	public static List<TrapData> ms_TimingTrpas = new List<TrapData>();
	public static TrapManager inst = null;

	void Awake()
	{
		if( inst == null )
		{
			inst = this;
		}
	}

	void OnDestroy()
	{
		ms_TimingTrpas.Clear();
	}

	public static void Initialize( JsonData trapData, GameObject dungeonField )
	{
		if( trapData == null )
			return;

		GameObject go = new GameObject( "TrapManager" );
		go.AddComponent<TrapManager>();

		Trap[] traps = dungeonField.GetComponentsInChildren<Trap>();

		foreach( var trap in traps )
		{
			foreach( JsonData dataLine in trapData.m_ListData )
			{
				string id = dataLine.GetString( "id" );

				if( id != trap.m_Trap_Id )
					continue;

				TrapData newData = new TrapData();
				newData.Init( dataLine );
				newData.m_Trap = trap;

				if( trap is TimingTrap )
				{
					ms_TimingTrpas.Add( newData );
				}

				break;
			}
		}
	}

	void Update()
	{
		float gTime = WebSocket.lobbyClient.GlobalTime;

		for( int i = 0; i < ms_TimingTrpas.Count; i++ )
		{
			TrapData obj = ms_TimingTrpas[i];

			if( obj.m_NextTick < gTime )
			{
				TimingTrap trap = obj.m_Trap as TimingTrap;

				if( trap == null )
					continue;

				trap.Excute();

				// Realigns to the tick grid instead of adding one period, so missed ticks fire
				// only once. For example, tick 2, next 10 and time 15.5 give diff 5.5, remainder
				// 1.5, last 14 and next 16.
				float diff = gTime - obj.m_NextTick;
				float last = gTime - ( diff % obj.m_TickTime );
				obj.m_NextTick = last + obj.m_TickTime;
			}
		}
	}

	public static void EnterTrapAttachDebuff( CHero player, string strTrap )
	{
		
	}
}
