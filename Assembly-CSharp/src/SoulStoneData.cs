/*
 * Finds soul stone rows by grade, and maps an ally to its soulstone material row and to the
 * matching item in the player's inventory. The player's leader uses the LeaderSoulstone row, while
 * any other ally uses the AllySoulstone row whose SubTypeTwo equals the ally ID.
 */
using UnityEngine;

public class SoulStoneData : GameData<SoulStoneData, SoulStoneInfo>
{
    public SoulStoneData()
    {
        
    }

    protected override void PrepareData()
    {
        
    }

    public static SoulStoneInfo GetData(int curGrade)
    {
        // Returns the first row with that grade, or null if none matches.
        var info = InfoList.Find(info1 => info1.Grade == curGrade);
        return info;
    }
    
    //리더 ,유 조각 가져오기.
    public static MaterialItem GetMaterial(CAlly actor)
    {

        MaterialItem matItem = null;
        var info = GetMaterialInfo(actor);
        if (info == null)
        {
            A2X.LogError("info.SubType == Soulstone" + actor.Status.ID);
            return null;
        }
        // The inventory item is looked up by the material row's Id.
        matItem = (MaterialItem)PlayerInventory.GetItemByID(info.Id);

        return matItem;
    }
    
    public static MaterialInfo GetMaterialInfo(CAlly actor)
    {
        // A match with the player's hero skips the ally ID check.
        if (PlayerHeros.Player == actor)
        {
            return MaterialData.InfoList.Find(info => info.SubType == "LeaderSoulstone");
        }
        return
            MaterialData.InfoList.Find(
                info => info.SubType == "AllySoulstone" && info.SubTypeTwo == actor.Status.ID);
    }
    public static MaterialInfo GetMaterialInfo(AllyCharacterInfo aInfo)
    {
        var info = MaterialData.InfoList.Find(info1 => info1.SubType == "AllySoulstone" && info1.SubTypeTwo == aInfo.Id);
        if (info == null)
        {
            A2X.LogError("info.SubType == AllySoulstone  " + aInfo.Id);
            return null;
        }
        return info;
    }
    
    //this can be null
    public static MaterialItem GetMaterial( AllyCharacterInfo aInfo)
    {
        
        MaterialItem matItem = null;

        var info = GetMaterialInfo(aInfo);
        
        // When no row exists, null is returned without an inventory lookup.
        if (info!=null)
        {
            matItem = (MaterialItem)PlayerInventory.GetItemByID(info.Id);
        }
        return matItem;
    }
}
