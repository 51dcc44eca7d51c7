using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Another player's hero in the lobby or the field: it walks where the server says, and shows
/// either the hero or the ally the player chose to be seen as.
/// </summary>
public class COtherHero : CHero
{
	// Other players walk at this speed, in units a second.
	private const float MOVE_SPEED = 5f;

	public AccountInfo Account;

	// The ally shown instead of the hero, with its item id (pk), weapon and costume.
	private CActorModel m_AllyModel;
	private string m_AllyId;
	private string m_AllyPK;
	private string m_AllyWeaponId;

	private List<Vector3> m_MovePath = new List<Vector3>();
	private int m_MoveCount;

	public float MoveSpeed
	{
		get { return MOVE_SPEED; }
	}

	/// <summary>
	/// The character shown: the ally's item id, or the hero's CHARID when the hero is shown.
	/// </summary>
	public string ViewCharID
	{
		get { return m_AllyModel != null ? m_AllyPK : Status.CHARID; }
	}

	public override CActorModel VisualModel
	{
		get { return m_AllyModel != null ? m_AllyModel : ActorModel; }
	}

	/// <summary>
	/// Walks from 'from', where it is put, to 'to' along the ground's paths, then stands. A newer move takes over
	/// from one under way.
	/// </summary>
	public void Move(Vector3 from, Vector3 to)
	{
		transform.position = from;
		m_MovePath = ActorMoveController.CalcNavMesh(from, to);
		++m_MoveCount;
		executeState = new StateDelegator(State_Move);
	}

	// NGUI's click on the hero's collider: a tap on another player opens the character menu over them.
	void OnClick()
	{
		CharMenu.Create(gameObject);
	}

	public void InstantAnimation(string clip)
	{
		AnimationPlay(clip);
	}

	/// <summary>
	/// Shows ally allyId (the player's ally pk) in place of the hero, holding weapon weaponId and
	/// wearing costume costumeId; an empty ally id shows the hero again.
	/// </summary>
	public void SetAllyModel(string pk, string allyId, string weaponId, string costumeId)
	{
		if (m_AllyModel != null)
		{
			m_AllyModel.transform.parent = null;
			Destroy(m_AllyModel.gameObject);
		}
		m_AllyModel = null;
		m_AllyId = null;

		AllyCharacterInfo allyInfo = string.IsNullOrEmpty(allyId) ? null : AllyCharacterData.GetData(allyId);
		if (allyInfo != null)
		{
			m_AllyModel = CActorModel.CreateActorModel(allyInfo.Model, gameObject);
		}

		ActorModel.gameObject.SetActive(m_AllyModel == null);
		if (m_AllyModel == null)
		{
			return;
		}

		m_AllyId = allyId;
		m_AllyPK = pk;
		m_AllyModel.name = "ally_model";
		UI_Utill.ChangeAllLayerMask(m_AllyModel.gameObject, ActorModel.gameObject.layer);
		SetAllyCostume(costumeId);
		SetAllyWeapon(weaponId);
	}

	/// <summary>
	/// The ally shown in costume costumeId; an empty id puts its own model back.
	/// </summary>
	public void SetAllyCostume(string costumeId)
	{
		if (m_AllyModel == null)
		{
			return;
		}

		string modelId = GetCostumeModel(costumeId);
		if (string.IsNullOrEmpty(modelId))
		{
			modelId = AllyCharacterData.GetData(m_AllyId).Model;
		}
		m_AllyModel.ChangeActorModel(modelId);
		// The weapon went with the old model.
		SetAllyWeapon(m_AllyWeaponId);
		ReplayAnimation();
	}

	/// <summary>
	/// The ally shown holds weapon weaponId; with an empty id it holds the weapon it was made with.
	/// </summary>
	public void SetAllyWeapon(string weaponId)
	{
		if (m_AllyModel == null)
		{
			return;
		}

		m_AllyWeaponId = weaponId;
		if (string.IsNullOrEmpty(weaponId))
		{
			weaponId = GetAllyBaseWeapon();
		}
		m_AllyModel.SetWeapon(GetWeaponModel(weaponId));
	}

	private string GetAllyBaseWeapon()
	{
		AllyCharacterInfo allyInfo = AllyCharacterData.GetData(m_AllyId);
		foreach (HeroBaseEquip equip in allyInfo.BaseEquipment)
		{
			if (equip.Type.ParseEnum<Dalsanex.Net.Constants.ItemTypes>() == Dalsanex.Net.Constants.ItemTypes.Weapon)
			{
				return equip.ItemId;
			}
		}
		return null;
	}

	private IEnumerator State_Move()
	{
		StateDelegator moveState = new StateDelegator(State_Move);
		int move = m_MoveCount;
		List<Vector3> path = m_MovePath;

		AnimationPlay("run_01");
		for (int i = 0; i < path.Count; ++i)
		{
			while (Position != path[i])
			{
				// Another state, or a newer move, takes over.
				if (executeState != moveState || move != m_MoveCount)
				{
					yield break;
				}

				Vector3 dir = path[i] - Position;
				dir.y = 0f;
				if (dir.sqrMagnitude > 0f)
				{
					transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
				}
				Position = Vector3.MoveTowards(Position, path[i], MoveSpeed * Time.deltaTime);
				yield return null;
			}
		}

		if (executeState == moveState && move == m_MoveCount)
		{
			FieldStand();
		}
	}
}
