using UnityEngine;

/// <summary>
/// 몬스터 스폰 지역 ( 스폰 하는 스크립트에서 정보를 참조하게 됨 ).
/// </summary>
public class MonsterSpawnArea : MonoBehaviour
{
	/// <summary>
	/// Editor marker for a monster spawn.
	/// </summary>
	public enum SpawnTypes
	{
		SpawnArea,		///< Area형.
		SpawnPoint,		///< Point형.
	}

	public SpawnTypes m_Type;

	public Rect m_SpawnArea = new Rect(0, 0, 4, 4);	///< 스폰 범위.

	void OnDrawGizmos()
	{
		Color clr = Color.white;
		clr.a = 0.9f;
		DrawGizmo(clr);
	}

	void OnDrawGizmosSelected()
	{
		DrawGizmo(Color.red);
	}

	void DrawGizmo(Color clr)
	{
		Gizmos.color = clr;

		// The Rect width becomes the cube's X size and its height becomes the Z size, giving a
		// flat box 0.5 high. The Rect's x and y are not used.
		Vector3 scale = new Vector3(0, 0.5f, 0);
		scale.x = this.m_SpawnArea.width;
		scale.z = this.m_SpawnArea.height;

		if (SpawnTypes.SpawnArea == m_Type)
		{
			Gizmos.DrawWireCube(transform.position, scale);
		}
		else
		{
			// Point spawns ignore m_SpawnArea.
			Gizmos.DrawSphere(transform.position, 0.5f);
		}
	}
}
