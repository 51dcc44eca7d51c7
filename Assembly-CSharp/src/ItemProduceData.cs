public class ItemProduceInfo : GameInfo
{
    public string NpcId;        //NPC ID
    public string MaterialId;        //깨비석 ID    
    public int Amount;        //갯수
    public int AmountMax;        //Max 갯수
    public int GenMinute;        //분당 생성량(실질적으로는 1일(24*60) 생성량에 대한 퍼센트이기 때문에 계산해서 사용해야한다!)
    public string ClearQuestId;        //제조 해금 퀘스트
    public string Status;        //상태 replay , reclear만 존재    
}
public class ItemProduceData : GameData_EX<ItemProduceData, ItemProduceInfo>
{
    protected override void PrepareData()
    {
        for (int i = 0; i < InfoList.Count; ++i)
        {
        }
    }

    /// <summary>
    /// Returns the first production entry that quest qid unlocks. Returns null when the table is
    /// not loaded, qid is null or empty, or nothing matches.
    /// </summary>
    public static ItemProduceInfo GetDataQuestID(string qid)
    {
        if (null == ms_Instance) return null;
        if (string.IsNullOrEmpty(qid)) return null;

        ItemProduceInfo data = ItemProduceData.InfoList.Find((a) => { return (a.ClearQuestId == qid); });

        return data;
    }
}
