/*
 * Gacha product rows and their probability tables, loaded from JSON. The table has no Id
 * dictionary, because a product is identified by the pair of GachaId and Id, so GetData scans the
 * list for that pair. PrepareData only unescapes line breaks in names.
 */
using System;
using System.Collections.Generic;
using fastJSON;
using UnityEngine;

public class QualityProbability
{
	public string	Quality;
	public int		Probability;
}

public class GradeProbability
{
	public int		Grade;
	public int		Probability;
}

public class GachaGrade
{
    public class Item
    {
        public	string	ItemId;
        public	int		Probability;
    }

	public int Grade;
	public List<Item> Items = new List<Item>();	
}

public class GachaProductInfo
{
	public string	Id;
	public string	Name;
	public string	GachaId;
	public string	ItemType;
	public string	CostType;
	public int		Cost;
	public int		Count;
	public string	Tags;
	public string	EventId;
	public List<GachaGrade>	Grades = new List<GachaGrade>();
	public List<GradeProbability>		GradeProbabilitys = new List<GradeProbability>();
	public List<QualityProbability>		QualityProbabilitys = new List<QualityProbability>();	
	
	public void PrepareData()
	{
		// Turns the text backslash-n from the data into a real line break.
		Name = Name.Replace("\\n", "\n");
	}
}

public class GachaProductData : GameData<GachaProductData,GachaProductInfo>
{
    protected override void PrepareData()
    {
        for (int disLoop = 0; disLoop < GameData<GachaProductData, GachaProductInfo>.InfoList.Count; disLoop++)
        {
            GameData<GachaProductData, GachaProductInfo>.InfoList[disLoop].PrepareData();
        }
    }


    /// <summary>
    /// Returns null before the table loads or for an empty id; otherwise it returns the first row
    /// matching both ids. gachaID is compared as given, so null matches only rows whose GachaId is
    /// null. A miss is logged as an error.
    /// </summary>
    public static GachaProductInfo GetData(string gachaID, string id)
    {
        if (GameData<GachaProductData, GachaProductInfo>.ms_Instance == null)
        {
            return null;
        }

        if (string.IsNullOrEmpty(id))
        {
            return null;
        }

        GachaProductInfo info = null;

        info = GameData<GachaProductData, GachaProductInfo>.InfoList.Find( (GachaProductInfo im) => { return im.GachaId == gachaID && im.Id == id; } );

        if (info == null)
        {
            A2X.LogError(ServerDataKey + " not found!  = " + id);
        }

        return info;
    }
}
