using System.Collections.Generic;
using Dalsanex.Net.Constants;
using fastJSON;

/// <summary>
/// The state effects an actor is under and its abnormal flags, as the server reports them. The
/// server's events come before the hits that show them, so each event's data waits here, under
/// the object id of the actor whose skill caused it ("caster" in the event), until that actor's
/// hit lands.
/// </summary>
public class CStateEffect
{
	private List<string> m_StateList = new List<string>();
	private EffectFlags m_Flags;

	// caster -> effect id -> event data
	private Dictionary<int, Dictionary<string, JsonData>> m_AddEffectDatas = new Dictionary<int, Dictionary<string, JsonData>>();
	private Dictionary<int, Dictionary<string, JsonData>> m_RemoveEffectDatas = new Dictionary<int, Dictionary<string, JsonData>>();

	/// <summary>
	/// Ids of the effects in force, oldest first.
	/// </summary>
	public List<string> StateList
	{
		get { return m_StateList; }
	}

	/// <summary>
	/// newFlags is the actor's whole abnormal mask after the effect was added.
	/// </summary>
	public void AddStateEffect(string effectID, EffectFlags newFlags, JsonData data)
	{
		if (!m_StateList.Contains(effectID))
		{
			m_StateList.Add(effectID);
		}
		m_Flags = newFlags;

		int caster;
		if (TryGetCaster(data, out caster))
		{
			SetData(m_AddEffectDatas, caster, effectID, data);
		}
	}

	/// <summary>
	/// newFlags is the actor's whole abnormal mask after the removal. Data is kept for the
	/// removing caster's hit; without data the removal waits for nothing.
	/// </summary>
	public void RemoveStateEffect(string effectID, EffectFlags newFlags, JsonData data)
	{
		m_StateList.Remove(effectID);
		m_Flags = newFlags;

		// An addition not yet shown no longer applies.
		foreach (Dictionary<string, JsonData> datas in m_AddEffectDatas.Values)
		{
			datas.Remove(effectID);
		}

		int caster;
		if (TryGetCaster(data, out caster))
		{
			SetData(m_RemoveEffectDatas, caster, effectID, data);
		}
	}

	public bool IsUsedEffect(string effectID)
	{
		return m_StateList.Contains(effectID);
	}

	/// <summary>
	/// True when any of the flags is set.
	/// </summary>
	public bool IsUsedEffectFlag(EffectFlags flags)
	{
		return (m_Flags & flags) != 0;
	}

	public JsonData GetAddEffectData(int caster, string effectID)
	{
		Dictionary<string, JsonData> datas;
		JsonData data;
		if (m_AddEffectDatas.TryGetValue(caster, out datas) && datas.TryGetValue(effectID, out data))
		{
			return data;
		}
		return null;
	}

	public void DeleteAddEffectData(int caster, string effectID)
	{
		Dictionary<string, JsonData> datas;
		if (m_AddEffectDatas.TryGetValue(caster, out datas))
		{
			datas.Remove(effectID);
			if (datas.Count == 0)
			{
				m_AddEffectDatas.Remove(caster);
			}
		}
	}

	/// <summary>
	/// Effect id to event data of the removals that caster caused, or null when there are none.
	/// </summary>
	public Dictionary<string, JsonData> GetRemoveEffectDatas(int caster)
	{
		Dictionary<string, JsonData> datas;
		m_RemoveEffectDatas.TryGetValue(caster, out datas);
		return datas;
	}

	public void DeleteRemoveEffectData(int caster)
	{
		m_RemoveEffectDatas.Remove(caster);
	}

	/// <summary>
	/// Forgets every effect, flag and waiting data, as when a battle is cleaned up.
	/// </summary>
	public void ClearStateEffectDatas()
	{
		m_StateList.Clear();
		m_Flags = 0;
		m_AddEffectDatas.Clear();
		m_RemoveEffectDatas.Clear();
	}

	private static bool TryGetCaster(JsonData data, out int caster)
	{
		caster = 0;
		if (data == null || !data.ContainsKey("caster"))
		{
			return false;
		}
		caster = data.GetInt("caster");
		return true;
	}

	private static void SetData(Dictionary<int, Dictionary<string, JsonData>> table, int caster, string effectID, JsonData data)
	{
		Dictionary<string, JsonData> datas;
		if (!table.TryGetValue(caster, out datas))
		{
			datas = new Dictionary<string, JsonData>();
			table.Add(caster, datas);
		}
		datas[effectID] = data;
	}
}
