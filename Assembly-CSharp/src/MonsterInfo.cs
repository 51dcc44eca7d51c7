public class EnemySkillInfo
{
    public string SkillId;        //몬스터들 Skill ID
    public int SkillLevel;        //몬스터들 Skill 레벨
}

public class EnemyActiveSkillInfo : EnemySkillInfo
{
    public int RepeatTurn;
    public int Grade;
}

public class EnemyPassiveSkillInfo : EnemySkillInfo
{
    public int Grade;
}
