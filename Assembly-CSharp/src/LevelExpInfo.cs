/// <summary>
/// 레벨 테이블
/// </summary>
public class LevelExpInfo
{
    public int Level;        //플레이어 레벨
    public int Exp;        //현재 레벨에 대한 경험치
    public int MinExp;        //게임 시작 시 최소 경험치
    public LevelExpInfo() { }
}
