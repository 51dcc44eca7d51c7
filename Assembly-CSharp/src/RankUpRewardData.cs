/// <summary>
/// Rank-up reward table: GetData returns the first entry whose RankLevel equals the rank, and null
/// for rank 1 or lower or when no entry matches.
/// </summary>
public class RankUpReward
{
    public string Type;
    public string SubType;
    public string Id;
    public string Quality;
    public int Amount;
}

public class RankUpRewardInfo
{
    public int RankLevel;
    public RankUpReward Reward;
}

public class RankUpRewardData : GameData<RankUpRewardData, RankUpRewardInfo>
{
    public static RankUpRewardInfo GetData(int rank)
    {
        if (rank <= 1)
            return null;

        for (int i = 0; i < InfoList.Count; ++i)
        {
            RankUpRewardInfo info = InfoList[i];
            if (info.RankLevel == rank)
                return info;
        }

        return null;
    }
}
