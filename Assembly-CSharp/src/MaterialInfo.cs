public class MaterialInfo : ItemBase
{
    public string Quality;
    public bool IsStackable;        //같은 ID 끼리 스택 가능 여부
    public int LimitStackCount;        //스테이지에서 줍는다던지 했을 때 들어가는 스택갯수
    public int MaxStackCount;        //스태 가능한 수      
    public int GrowExp;        //용이 먹이를 먹을 때 얻는 경험치
    public string SubType;
    public string SubTypeTwo;
    public string GetDesc;       //무엇을 할 때 얻을 수 있는지

    /// <summary>
    /// A positive LimitStackCount overrides MaxStackCount. For example, Max 99 with Limit 10 gives
    /// 10, and Max 99 with Limit 0 gives 99.
    /// </summary>
    public int StackCount()
    {
        int max = MaxStackCount;
        if (0 < LimitStackCount)
        {
            max = LimitStackCount;
        }
        return max;
    }
}
