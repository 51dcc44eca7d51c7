/*
 * Global tuning values loaded as rows. Each row names its type in ValueType and carries its value
 * in the matching column. PrepareData gathers every row into one JSON object keyed by row Id and
 * hands it to FillObject<GameVarData>(), whose static fields below are named like those Ids.
 */
using System;
using UnityEngine;
using fastJSON;

public class GameVarInfo : GameInfo
{
	public string Desc;
	public string ValueType;
	public int	Int32;	
	public string String;
	public float Single;
	public bool	Boolean;
}

public class GameVarData : GameData_EX<GameVarData, GameVarInfo>
{
    /// <summary>
    /// These fields start at 0 or null and keep that value until PrepareData's fill runs.
    /// </summary>
    public static float ALLY_STAT_LEVEL_EVOLVE = 0f;
    public static int CRI_DAMAGE_ORIGIN = 0;
    public static float MONSTER_STAT_BIRTH = 0f;
    public static float MONSTER_STAT_EVOLVE = 0f;
    public static float DAMAGE_ATTACK = 0f;
    public static float DAMAGE_ELEMENT = 0f;
    public static float DAMAGE_ELEMENTAL_POWER = 0f;
    public static int DAMAGE_DEFENCE_DECREASE = 0;
    public static float DAMAGE_HEAL = 0f;
    public static float ITEM_STAT_MULTIPLE = 0f;
    public static int ITEM_STAT_REINFORCE_COUNTMIN = 0;
    public static int ITEM_STAT_REINFORCE_COUNTMAX = 0;
    public static int ITEM_COUNT_LIMIT = 0;
    public static int ALLY_COUNT_LIMIT = 0;
    public static int MATERIAL_COUNT_LIMIT = 0;
    public static float BASE_DAMAGE_RATE = 0f;
    public static float DAMAGE_FURY_RISE = 0;
    public static float TURN_MANA_RISE = 0f;
    public static float ITEM_UPGRADE_ULTRASUCCESSRATE = 0f;
    public static float ITEM_UPGRADE_BIGSUCCESSRATE = 0f;
    public static float ITEM_UPGRADE_SUCCESSRATE = 0f;
    public static float SHOP_QUALITY_NORMAL_PRICE = 0f;
    public static float SHOP_QUALITY_MAGIC_PRICE = 0f;
    public static float SHOP_QUALITY_RARE_PRICE = 0f;
    public static float SHOP_QUALITY_LEGEND_PRICE = 0f;
    public static float BATTLE_END_HEAL_RATE = 0f;
    public static float HUNT_EXP_CONST = 0f;
    public static float HUNT_GOLD_CONST = 0f;
    public static int EXP_GROW_CHARGE_CONST = 0;
    public static float ALLY_STAT_BEGIN_BIRTH = 0f;
    public static float ALLY_STAT_BEGIN_EVOLVE = 0f;
    public static float ALLY_STAT_LEVEL_BIRTH = 0f;
    public static float SALE_QUALITY_NORMAL_PRICE = 0f;
    public static float SALE_QUALITY_MAGIC_PRICE = 0f;
    public static float SALE_QUALITY_RARE_PRICE = 0f;
    public static float SALE_QUALITY_LEGEND_PRICE = 0f;
    public static string STORE_APPLE_URL = null;
    public static string STORE_GOOGLE_URL = null;
    public static int ALL_REVIVE_CRYSTAL_CHARGE = 0;
    public static int REVIVE_CRYSTAL_CHARGE = 0;
    public static int PARTY_OPEN_RANK_LEVEL = 0;
    public static int RECOMMEND_PRODUCT_LOSE = 0;
    public static int RECOMMEND_PRODUCT_NORMAL = 0;
    public static int MONSTER_SPAWN_INVINCIBLE_TIME = 0;
	
    protected override void PrepareData()
    {
        JsonData json = new JsonData();
        for (int disLoop = 0; disLoop < GameData<GameVarData, GameVarInfo>.InfoList.Count; disLoop++)
        {
            GameVarInfo varInfo = InfoList[disLoop];
            // ValueType must be exactly "Int32", "Single", "String" or "Boolean", including case;
            // any other value skips the row. For example, Id "ITEM_COUNT_LIMIT" with ValueType
            // "Int32" and Int32 300 adds the entry ITEM_COUNT_LIMIT: 300, and that row's Single,
            // String and Boolean columns are ignored.
            if (varInfo.ValueType == "Int32")
            {
                json.Add(varInfo.Id, varInfo.Int32);
            }
            else if (varInfo.ValueType == "Single")
            {
                json.Add(varInfo.Id, varInfo.Single);
            }
            else if (varInfo.ValueType == "String")
            {
                json.Add(varInfo.Id, varInfo.String);
            }
            else if (varInfo.ValueType == "Boolean")
            {
                json.Add(varInfo.Id, varInfo.Boolean);
            }
        }

        // Runs once per load, after every row is gathered, so the static fields change together
        // rather than row by row.
        json.FillObject<GameVarData>();
    }
}
