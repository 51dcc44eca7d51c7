using UnityEngine;

// One place of a team's battle grid (X by Y, row-major: index = row * X + column). Holds the member
// standing there and shows its marks: a member waiting for input, a skill's range, a hit.
public class BattleCell : MonoBehaviour
{
	public enum TeamTypes
	{
		Ally,
		Enemy
	}

	public enum ShowTypes
	{
		Select,		// the member here can be given its action
		Range,		// inside the range of the skill being cast
		Hit			// hit by the skill; clears itself after HIT_SHOW_TIME
	}

	public const int X = 3;
	public const int Y = 3;

	private const float HIT_SHOW_TIME = 0.5f;

	public TeamTypes	m_TeamType;
	public int			m_CellIndex;

	// The member standing here, null for an empty cell.
	public BattleMember	Member;

	// Marks of the cell prefab, one per ShowTypes.
	public GameObject	m_SelectMark;
	public GameObject	m_RangeMark;
	public GameObject	m_HitMark;

	private bool m_IsShow = false;

	public bool IsShow
	{
		get { return m_IsShow; }
	}

	public void Show(ShowTypes type)
	{
		CancelInvoke("Hide");

		SetMark(m_SelectMark, type == ShowTypes.Select);
		SetMark(m_RangeMark, type == ShowTypes.Range);
		SetMark(m_HitMark, type == ShowTypes.Hit);
		m_IsShow = true;

		if (type == ShowTypes.Hit)
		{
			Invoke("Hide", HIT_SHOW_TIME);
		}
	}

	public void Hide()
	{
		CancelInvoke("Hide");

		SetMark(m_SelectMark, false);
		SetMark(m_RangeMark, false);
		SetMark(m_HitMark, false);
		m_IsShow = false;
	}

	// A tap on the cell picks it: the member there to act, or the target of the chosen action.
	void OnClick()
	{
		BattleManager.instance.OnClickCell(this);
	}

	void SetMark(GameObject mark, bool isShow)
	{
		if (mark != null)
		{
			mark.SetActive(isShow);
		}
	}

	// Index to grid coordinate: +X is right, +Y is down.
	public static AXIS2 Calc2DCoordinate(int index)
	{
		return new AXIS2(index % X, index / X);
	}

	public static int Convert2DCoordToIndex(AXIS2 coord)
	{
		return coord.Y * X + coord.X;
	}
}
