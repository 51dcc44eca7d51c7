using UnityEngine;

public class OtherPlayer
{
    public string usn;
    public COtherHero Actor;
    public Dalsanex.Net.Constants.MovingTypes MoveType;
    public Vector3 Pos1;                        // 움직일때 사용하는 좌표 (몬스터 처치후 멈추면 이 좌표를 고정으로 사용한다. 아바타 mesh의 인식범위 조절 필요)
    public Vector3 Pos2;
    public float last_move_time;                                // 마지막으로 이동한 시간 (같은 좌표를 지속적으로 보낼 경우)
}

// 로비 other player
public class LobbyOtherPlayer : OtherPlayer 
{
    public LobbyOtherPlayer() { }

    public LobbyOtherPlayer(string t_usn, Vector3 pos1, Vector3 pos2) 
    {
        usn = t_usn;
        Pos1 = pos1;
        Pos2 = pos2;
    }
}

// 필드 other player
public class FieldOtherPlayer : OtherPlayer
{
    public int ObjectId;
    public int battleMonsterObjectId;
    /// <summary>
    /// Any positive monster object id means this player is in battle; ReturnField resets it to 0.
    /// </summary>
    public bool IsBattle { get { return battleMonsterObjectId > 0; } }
    public bool IsWipeout = false;

    /// <summary>
    /// Restores field state after battle. A moving player's position is advanced from the saved
    /// path and last move time and the move resumes; otherwise the actor is put on the ground and
    /// stands.
    /// </summary>
    public void ReturnField()
    {
        battleMonsterObjectId = 0; 

        // 상태 복구

        if (MoveType == Dalsanex.Net.Constants.MovingTypes.MOVE)
        {
            Pos1 = ActorMoveController.CalcPlayerPosition(Pos1, Pos2, last_move_time, 5f);
            OtherPlayerManager.instance.On_MoveToTarget(usn, Pos1, Pos2, last_move_time);
        }
        else//stop
        {
            CActor.SetGroundY(Actor);
            Actor.FieldStand();
        }
    }
}
