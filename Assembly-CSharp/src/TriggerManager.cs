/*
 * Keeps the dungeon's switchable trigger objects keyed by object index and applies server updates
 * to them. Initialize attaches the manager to the field's Function_Object child. For each JSON
 * line, it finds the TriggerObject with that index, applies its saved status and collects open
 * conditions. Req_Trigger sends a use request through the web socket; Res_Trigger and
 * Res_ReplcateTriggerObject switch the target and any related objects. While the table is still
 * empty, replies only rewrite statuses in RandomTile's map JSON. Static state is cleared in
 * OnDestroy.
 */
using fastJSON;
using System.Collections.Generic;
using UnityEngine;

public class TriggerManager : MonoBehaviour
{
	public static TriggerManager inst = null;
	/// <summary>
	/// An empty table is how the response handlers tell that Initialize has not yet run for this
	/// dungeon.
	/// </summary>
	public static Dictionary<int, TriggerObject> ms_Triggers = new Dictionary<int, TriggerObject>();
	public static List<int> ms_Keys= new List<int>();

	public static bool ms_IsGetKeyInBattle = false;
	public static int ms_LastKey = -1;

	void Awake()
	{
		if( inst == null )
		{
			inst = this;
		}
	}

	void OnDestroy()
	{
		inst = null;
		ms_Triggers.Clear();
		ms_Keys.Clear();
	}

	public static void Initialize( JsonData triggerData, GameObject dungeonField )
	{
		if(triggerData == null)
			return;

		// Without a Function_Object child, nothing is registered and no manager is created.
		Transform tr = dungeonField.transform.Find( "Function_Object" );

		if(tr == null)
			return;

		tr.gameObject.AddComponent<TriggerManager>();

		TriggerObject[] triggers = dungeonField.GetComponentsInChildren<TriggerObject>();

		foreach(JsonData dataLine in triggerData.m_ListData) {
			int objectIndex = dataLine.GetInt("object_id");
			string status = dataLine.GetString("status");

			TriggerObject trigger = null;
			foreach(var go in triggers) {
				if(go.m_Index == objectIndex)
				{
					trigger = go;
					break;
				}
			}

			if(trigger == null)
				continue;

			// NONE leaves the scene's default state. The true argument to SwitchOn is passed only
			// during this setup, while server replies pass false.
			if(status != "NONE")
			{
				bool on_off = status == "ON" ? true : false;
				trigger.SwitchOn(on_off, true);
			}

			if( dataLine.ContainsKey("child_objects") )
			{
				JsonData child_objects = dataLine.GetArray("child_objects");
				
				foreach(JsonData conditionLine in child_objects.m_ListData)
				{
					// Each child entry becomes an open condition pairing the child's index with
					// whether its trigger_status is ON.
					TriggerObject.Condition cond = new TriggerObject.Condition();
					cond.index = conditionLine.GetInt("index");
					cond.status = conditionLine.GetString("trigger_status") == "ON" ? true: false;
					trigger.m_OpenConditions.Add(cond);
				}
			}

			if( dataLine.ContainsKey("req_objects") )
			{
				JsonData req_objects = dataLine.GetArray("req_objects");
				
				// Required objects only give an index: they must be on.
				foreach(int index in req_objects.m_ListData)
				{
					TriggerObject.Condition cond = new TriggerObject.Condition();
					cond.index = index;
					cond.status = true;
					trigger.m_OpenConditions.Add(cond);
				}
			}

			// Dictionary.Add throws on a repeated object_id, and JSON lines with no matching
			// object are never added.
			ms_Triggers.Add(objectIndex, trigger);
		}
	}
	
	public static void Req_Trigger(int index)
	{
        ClientNet.webSocket.REQ_UseObject(index);
    }
	
	public static void Res_Trigger(int rcode, JsonData data)
	{
		//error
		if(rcode != 0)
		{
			// Any nonzero code shows a speech bubble on the player and gives control back without
			// changing triggers.
			SpeechBubble.CreateSpeech(PlayerHeros.Player, "???? 왜 안열리지 ???", 5);
			PlayerControlManager.Resume();
			return;
		}
		
		string usn = data.GetString("usn");
		bool isPlayer = usn == UserAccount.USN;
		
		int targetIndex = data.GetInt("object_id");
		string status = data.GetString("status");
		JsonData relevants = data.GetObject("relevants");
		
		// Before Initialize, the target status and each relevant status are written into the map
		// JSON instead of the scene.
		if(ms_Triggers.Count <= 0)
		{
			RecvPacketInitializeBefore(targetIndex, status);
			
			if(relevants != null)
			{
				foreach(JsonData relevantd in relevants.m_ListData)
				{
					RecvPacketInitializeBefore(relevantd.GetInt("object_id"), relevantd.GetString("status"));
				}
			}
		}
		else
		{
			// Control is resumed before the index check, so a reply for an unknown object still
			// frees the player.
			PlayerControlManager.Resume();
			
			// In battle, relevants whose object_id is not in the table are skipped.
			if(BattleManager.IsBattle)
			{
				if(ms_Triggers.ContainsKey(targetIndex) == false)
					return;
				
				TriggerObject auto_trigger = ms_Triggers[targetIndex];
				auto_trigger.SwitchOn(status == "ON", false);
				
				if(relevants != null)
				{
					foreach(JsonData relevantd in relevants.m_ListData)
					{
						int relevantIndex = relevantd.GetInt("object_id");
						string relevantStatus = relevantd.GetString("status");
						
						TriggerObject trigger;
						if(ms_Triggers.TryGetValue(relevantIndex, out trigger) == false)
							continue;
						trigger.SwitchOn(relevantStatus == "ON", false);
					}
				}
			}
			else
			{
				if(ms_Triggers.ContainsKey(targetIndex) == false)
					return;
				
				TriggerObject target = ms_Triggers[targetIndex];
				CHero player = null;
				
				System.Action call_now= null;
				
				// Relevant updates are wrapped in call_now for either user.
				if(isPlayer) {
					player = PlayerHeros.Player;
					if(relevants != null && relevants.Count > 0)
					{
						call_now = () => {
							TriggerObject trigger = null;
							
							foreach(JsonData data3 in relevants.m_ListData)
							{
								int relevantIndex = data3.GetInt("object_id");
								trigger = ms_Triggers[relevantIndex];
								trigger.SwitchOn(data3.GetString("status") == "ON", false);
							}		
						};
					}
				}
				else
				{
					
					OtherPlayer opa = MonoSingleton<OtherPlayerManager>.instance.FindOtherPlayer(usn);
					if(opa != null && opa.Actor != null)
					{
						player = opa.Actor;
					}
					
					if(relevants != null && relevants.Count > 0)
					{
						call_now = () => {
							foreach(JsonData data3 in relevants.m_ListData)
							{
								int relevantIndex = data3.GetInt("object_id");
								TriggerObject relevant = ms_Triggers[relevantIndex];
								relevant.SwitchOn(data3.GetString("status") == "ON", false);
							}
						};
					}
				}
				
				if(player != null)
				{
				}

				// The target switches first, and the relevant objects are switched after it within
				// this same call.
				target.SwitchOn(status == "ON", false);
				if(call_now != null)
					call_now();
			}	
		}
	}
	
	public static void Res_ReplcateTriggerObject(int rcode, JsonData data)
	{
		int targetIndex = data.GetInt("object_id");
		string status = data.GetString("status");
		
		if(ms_Triggers.Count <= 0)	//최초 조작임
		{
			RecvPacketInitializeBefore(targetIndex, status);
		}
		else
		{
			if(ms_Triggers.ContainsKey(targetIndex) == false)
				return;
			
			// A NONE status leaves the registered trigger unchanged.
			if(status != "NONE")
			{
				TriggerObject target = ms_Triggers[targetIndex];
				bool on_off = (status == "ON");
				target.SwitchOn(on_off, false);
			}
		}
	}
	
	public static void RecvPacketInitializeBefore(int object_id, string status)
	{
		// Scans the map's objects array and overwrites the status of only the first line with that
		// object_id; an unknown id changes nothing.
		JsonData dataLines = RandomTile.ms_MapDataJson.GetArray( "objects" );
		foreach(JsonData dataLine in dataLines.m_ListData) {
			int objectIndex = dataLine.GetInt("object_id");
			if(objectIndex != object_id)
				continue;
			
			dataLine["status"] = status;
			break;
		}
	}
}
