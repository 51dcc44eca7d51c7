/*
 * Holds crafting recipes loaded from JSON. Load empties both static stores, fills the recipe list,
 * and then PrepareData builds Id lookups at two levels: one for recipes and, inside each recipe,
 * one for its materials. Both lookups log and return null on a miss.
 */
using UnityEngine;
using System.Collections.Generic;
using fastJSON;

public class CreateItemInfo
{
	public string Id;
	public string Type;
	public int	Price;
	
	private Dictionary<string, CreateItemMaterial> InfoContents = new Dictionary<string, CreateItemMaterial>();
	public List<CreateItemMaterial> MaterialList = new List<CreateItemMaterial>();

	public CreateItemMaterial GetMaterial(string id)
	{
		CreateItemMaterial m = null;
		InfoContents.TryGetValue(id, out m);

		if(m == null)
		{
			A2X.Log("CreateItemMaterial not found!  = " + id);
		}
		return m;
	}		

	/// <summary>
	/// Indexes MaterialList by Id. Dictionary.Add throws on a repeated Id. InfoContents is not
	/// cleared here, so a second call on the same object throws at the first Id.
	/// </summary>
	public void PrepareData()
	{
		for(int i=0; i<MaterialList.Count; i++)
		{
			InfoContents.Add(MaterialList[i].Id, MaterialList[i]);
		}
	}

}

public class CreateItemData
{
	static Dictionary<string, CreateItemInfo> InfoContents = new Dictionary<string, CreateItemInfo>();
	public static List<CreateItemInfo> CreateItemInfoLists = new List<CreateItemInfo>();

	public static void AddData(CreateItemInfo info)
	{
		CreateItemInfoLists.Add(info);
	}


	public static CreateItemInfo GetData(string id)
	{
		CreateItemInfo info = null;
		if(InfoContents.ContainsKey(id)){
			info = InfoContents[id];
		}else{
			A2X.Log("CreateItemInfoLists not found!  = " + id);
		}
		
		return info;
	}

	public static void PrepareData()
	{
		for(int i=0; i<CreateItemInfoLists.Count; i++)
		{
			CreateItemInfoLists[i].PrepareData();
			InfoContents.Add(CreateItemInfoLists[i].Id, CreateItemInfoLists[i]);
		}
	}

	public static void Load(JsonData json)
	{
		// Both stores are emptied first because PrepareData adds every listed recipe with
		// Dictionary.Add, which would throw on Ids left from an earlier load.
		InfoContents.Clear();
		CreateItemInfoLists.Clear();
		json.FillObject<CreateItemData>();
		
		PrepareData();
		
		A2X.Log("[ CreateItemInfoLists ] Loaded!");
	}

}

public class CreateItemMaterial
{
	public string Id;
	public string Type;
	public int		Count;
}

public class MinMaxValue
{
	public int Min;
	public int Max;
	/// <summary>
	/// For example, Min 3 and Max 10 give 7. The result is negative when Max is below Min.
	/// </summary>
	public int Diff
	{
		get { return Max-Min; }
	}
}
