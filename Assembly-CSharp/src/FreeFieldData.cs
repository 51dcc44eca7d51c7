/*
 * Field map rows loaded from JSON. After loading, PrepareData sorts the rows by OpenRankLevel and
 * unescapes each description. GetNext relies on that order to step to the row after a given one.
 */
using UnityEngine;
using System.Collections.Generic;

public class FreeFieldEvent
{
	public string Status;			// 간단한 이름(이벤트에 나타나는) 
	public string Type;				// Battle, Stuff, Food
	public int Value;				// chance
	public string Hourly;
	public List<int> Weekly;			// day of week
}

public class FreeFieldEntryItem
{
	public string Id;
	public int	Amount;	
}

public class FreeFieldInfo : GameInfo
{
	public string	MapId;
	public string	Name;
	public string	Desc;
	
	public string	OpenChapterId;
	public int		OpenRankLevel;
	public int		RecommendLevelMin;
	public int		RecommendLevelMax;
	
	public List<FreeFieldEvent>	Events;
	
	public FreeFieldEntryItem EntryItem;
	
	/// <summary>
	/// Matches on Type, not Status, and returns the first such event or null.
	/// </summary>
	public FreeFieldEvent GetEvent (string id)
	{
		for(int i=0; i<Events.Count; i++)
		{
			if(Events[i].Type == id)
				return Events[i];
		}			
		return null;
	}
	
	public void PrepareData()
	{
		// Turns the two-character text backslash-n from the data into a real line break.
		Desc = Desc.Replace("\\n", "\n");	
	}
}	

public class FreeFieldData : GameData_EX<FreeFieldData,FreeFieldInfo>
{
    protected override void PrepareData()
    {
        // Sorts ascending by OpenRankLevel. List.Sort is not stable, so rows with equal levels may
        // end up in any order.
        GameData<FreeFieldData, FreeFieldInfo>.InfoList.Sort( (FreeFieldInfo c1, FreeFieldInfo c2) => { return c1.OpenRankLevel - c2.OpenRankLevel; } );

        for(int i=0; i<GameData<FreeFieldData, FreeFieldInfo>.InfoList.Count; i++)
        {
            GameData<FreeFieldData, FreeFieldInfo>.InfoList[i].PrepareData();
        }
    }

    static System.Comparison<FreeFieldInfo> aux = null;

	/// <summary>
	/// Finds the first row whose OpenRankLevel equals info's and returns the row after it. With
	/// levels 1, 5 and 10: info at 5 gives the row at 10, info at 10 gives that last row again, and
	/// a level not in the list also gives the last row.
	/// </summary>
	public static FreeFieldInfo GetNext(FreeFieldInfo info)
	{		
		for(int i=0; i<GameData<FreeFieldData, FreeFieldInfo>.InfoList.Count; i++)
		{
			if(GameData<FreeFieldData, FreeFieldInfo>.InfoList[i].OpenRankLevel == info.OpenRankLevel)
			{				
				if(GameData<FreeFieldData, FreeFieldInfo>.InfoList.Count-1 == i)
				{					
					return GameData<FreeFieldData, FreeFieldInfo>.InfoList[GameData<FreeFieldData, FreeFieldInfo>.InfoList.Count-1];
				}
				else
				{					
					return GameData<FreeFieldData, FreeFieldInfo>.InfoList[i+1];
				}
			}
		}
		return GameData<FreeFieldData, FreeFieldInfo>.InfoList[GameData<FreeFieldData, FreeFieldInfo>.InfoList.Count-1];
	}
}
