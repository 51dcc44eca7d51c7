using UnityEngine;

/// <summary>
/// 짧게 보여지고 사라지는 이펙트 출력 시스템.
/// 상 : 클라이언트 이벤트 발생시에 대부분 출력.
/// 하 : 게임 실행중 항상 출력(캐릭터들이 AI에 의하여 자동 이동중일 때 특정시점에 이펙트 출력)
/// </summary>
public class MovePointEffect : MonoBehaviour
{
    /// <summary>
    /// Shared persistent parent for all move-point effect instances, created on first use and kept
    /// across scene loads.
    /// </summary>
    private static GameObject ms_GameObject;

    /// <summary>
    /// prefab file name.
    /// </summary>
    private static string ms_prefabName = "common_movepoint";

	public static GameObject Show(Vector3 pos)
	{
        if (ms_GameObject == null)
        {
            ms_GameObject = new GameObject("MovePointEffect");
            DontDestroyOnLoad(ms_GameObject);
        }

	    // Raised 0.1 units so the effect is drawn just above the ground.
	    return ResourceDB.GetInstance(ms_prefabName, pos + Vector3.up * 0.1f, Quaternion.identity, ms_GameObject);
	}
}
