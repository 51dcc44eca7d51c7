/*
 * Holds named float constants grouped by table row. GetValue picks a row by id and returns the
 * Value of the first Const whose Id equals subID.
 */
using System;
using System.Collections.Generic;

// 일단 방어구랑 무기 하나의 상수값으로만 통일하여(A2XIngameSetting에 넣음) 사용합니다.
// 만일, 무기 각각도 따로 하고싶다면, ItemOptionList구조를 건드려야합니다
public class ItemUpgradeConstInfo : GameInfo
{
    public List<Const> Consts = new List<Const>();

    public class Const
    {
        public String Id;
        public float Value;
        public Const() { }
    }
}

public class ItemUpgradeConstData : GameData_EX<ItemUpgradeConstData, ItemUpgradeConstInfo>
{
    protected override void PrepareData()
    {
    }

    public static float GetValue(string id, string subID)
    {
        var constInfo = GetData(id);
        if (null == constInfo)
        {
            return 0f;
        }

        for (int i = 0; i < constInfo.Consts.Count; ++i )
        {
            if(constInfo.Consts[i].Id == subID)
            {
                return constInfo.Consts[i].Value;
            }
        }

        // A missing row and a missing subID both return 0, which cannot be told apart from a
        // stored 0.
        return 0f;
    }
}
