using UnityEngine;

/// <summary>
/// Holds only a private flag that nothing reads.
/// </summary>
public class TrapFlameWall : MonoBehaviour {
    private bool InFlame = false; // 몬스터가 움직일 때, 같이 움직일 때
}
