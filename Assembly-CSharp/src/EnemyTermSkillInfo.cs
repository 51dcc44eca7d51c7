/*
 * Extends the enemy skill record with a type string, two values and a count.
 */
using UnityEngine;

public class EnemyTermSkillInfo : EnemySkillInfo
{
    public string Type;
    public int ValueInt1;
    public string ValueStr1;
    public int Count;
}
