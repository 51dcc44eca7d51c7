/*
 * Tracks every other player by usn as an OtherPlayer record that holds movement state and, once
 * loaded, a COtherHero actor parented under one group object. In the lobby, On_EntryLobby,
 * On_ChannelInfo and On_AddLobbyUser first register placeholder entries without actors. Summaries
 * are then requested in small batches, and actors are built asynchronously through
 * CreatePlayerAsync before the stored movement is replayed onto them. In the field, Loading and
 * AddFieldUser build actors synchronously from battle-server data; players arriving before the map
 * exists wait in m_SpawnWaitOthers until Initilize places them. Movement packets pass through
 * On_MoveToTarget and On_MoveStop, which drop packets older than the stored move time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dalsanex.Net.Constants;
using fastJSON;
using UnityEngine;
using ProtoBuf;
using UnityEngine.SceneManagement;

public class OtherPlayerManager : MonoSingleton<OtherPlayerManager>, LoadingInterface
{
	/// <summary>
	/// Parent of actors created here, so ShowOtherPlayer can hide them all at once; it is replaced
	/// by CreateOtherPlayerParent on each clear.
	/// </summary>
	private GameObject m_OtherPlayerGroup;

	/// <summary>
	/// Keyed by usn; an entry can exist with a null Actor while its character is still loading.
	/// </summary>
	private Dictionary<string, OtherPlayer> m_OtherPlayers = new Dictionary<string, OtherPlayer>();

	/// <summary>
	/// Field players loaded before RandomTile has an instance; Initilize spawns and empties this
	/// list.
	/// </summary>
	private List<OtherPlayer> m_SpawnWaitOthers = new List<OtherPlayer>();

	public Dictionary<string, OtherPlayer> OtherPlayers
	{
		get
		{
			return m_OtherPlayers;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// The group must exist before any creator runs, since the static creators dereference
		// m_OtherPlayerGroup to parent new heroes.
		CreateOtherPlayerParent();
	}

	private void CreateOtherPlayerParent()
	{
		// Destroying the old group also destroys any actor still parented to it;
		// ClearOtherUsers_LobbyToDungeon detaches actors first for that reason.
		if (m_OtherPlayerGroup != null)
		{
			UnityEngine.Object.Destroy(m_OtherPlayerGroup);
		}
		m_OtherPlayerGroup = new GameObject("OtherPlayerGroup");
		m_OtherPlayerGroup.transform.parent = base.transform;
	}

	public void OnGroundAll(bool checkCam)
	{
		foreach (var pair in MonoSingleton<OtherPlayerManager>.instance.OtherPlayers)
		{
			OtherPlayer other = pair.Value;
			if (other.Actor != null)
			{
				// Snaps each loaded actor to the ground, passing checkCam through; entries without
				// an actor are skipped.
				CActor.SetGroundY(other.Actor, checkCam, 0.01f);
			}
		}
	}

	/// <summary>
	/// Stores a move toward pos2 and hands it to the actor if one is loaded. Without an actor, the
	/// stored Pos1, Pos2 and time are what later loading code replays. A packet is dropped only
	/// when strictly older: with last_move_time 12.5, a time of 12.0 is ignored and 12.5 is
	/// applied.
	/// </summary>
	public void On_MoveToTarget(string usn, Vector3 pos1, Vector3 pos2, float fMoveTime)
	{
		OtherPlayer op = null;

		m_OtherPlayers.TryGetValue(usn, out op);

		if (op != null)
		{
			// 디버깅 코드
			var fieldOp = op as FieldOtherPlayer;
			// This only logs; the move is still applied to a player in battle.
			if (fieldOp != null && fieldOp.IsBattle && BattleManager.IsBattle)
			{
				A2X.LogError("[귀신탐색] 이사람은 전투중인데 왜 이동 패킷이 왔냐  : " + op.Actor.Status.NAME);
			}

			if (op.last_move_time > fMoveTime)
			{
				A2X.Log(string.Format("plr={0} ignore last_move_time={1} moveTime={2}", op.Actor != null ? op.Actor.Status.NAME : op.usn, op.last_move_time, fMoveTime));
				return;
			}

			op.MoveType = MovingTypes.Target;
			op.Pos1 = pos1;
			op.Pos2 = pos2;
			op.last_move_time = fMoveTime;

			if (op.Actor != null)
			{
				op.Actor.Move(pos1, pos2);
			}
		}
	}

	/// <summary>
	/// Ignores unknown players, field players in battle and packets older than last_move_time. It
	/// stores a ground-snapped Pos1 and uses Pos2 for the facing direction rather than a target
	/// point.
	/// </summary>
	public void On_MoveStop(string usn, Vector3 pos, Vector3 dir, float fMoveTime, bool foreceStop = false)
	{
		OtherPlayer op = null;
		if (!m_OtherPlayers.TryGetValue(usn, out op))
		{
			return;
		}

		// 전투 중에 멈춤 패킷을 받지 않도록 추가 우선 봉인
		if (op is FieldOtherPlayer && (op as FieldOtherPlayer).IsBattle)
		{
			return;
		}

		if (op.last_move_time > fMoveTime)
		{
			return;
		}

		op.MoveType = MovingTypes.Stop;
		op.Pos1 = CActor.GetGroundY(pos);
		op.Pos2 = dir;
		op.last_move_time = fMoveTime;

		if (op.Actor != null)
		{
			// Only horizontal distance counts, because pos takes the actor's height. Squared
			// thresholds 9 and 1 mean 3 and 1 units. Farther than 3, or when foreceStop is set,
			// the actor teleports and turns; between 1 and 3 it walks there; closer it just
			// stands. Example: actor at (0,0,0), stop at (2,5,2) gives 8, so it walks.
			pos.y = op.Actor.transform.position.y;
			float sqrMagnitude = (op.Actor.transform.position - pos).sqrMagnitude;
			if (sqrMagnitude > 9f || foreceStop)
			{
				op.Actor.transform.position = CActor.GetGroundY(pos);
				op.Actor.transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
				op.Actor.FieldStand();
			}
			else if (sqrMagnitude > 1f)
			{
				op.Actor.Move(op.Actor.Position, CActor.GetGroundY(pos));
			}
			else
			{
				op.Actor.FieldStand();
			}
		}
	}

	/// <summary>
	/// Detaches actors before the group is recreated so they outlive it, then forgets them; this
	/// manager no longer tracks or destroys those actors afterwards.
	/// </summary>
	public void ClearOtherUsers_LobbyToDungeon()
	{
		foreach (KeyValuePair<string, OtherPlayer> pair in m_OtherPlayers)
		{
			if (pair.Value.Actor != null)
			{
				pair.Value.Actor.transform.parent = null;
			}
		}

		// Stops coroutines on this component, including batched info requests and asynchronous
		// appearance builds in progress.
		StopAllCoroutines();

		CreateOtherPlayerParent();

		m_OtherPlayers.Clear();
	}

	/// <summary>
	/// Unlike the lobby-to-dungeon variant, this destroys each actor before emptying the map and
	/// rebuilding the group.
	/// </summary>
	public void ClearOtherUsers()
	{
		foreach (KeyValuePair<string, OtherPlayer> pair in m_OtherPlayers)
		{
			if (pair.Value.Actor != null)
			{
				UnityEngine.Object.Destroy(pair.Value.Actor.gameObject);
			}
		}

		StopAllCoroutines();

		m_OtherPlayers.Clear();

		CreateOtherPlayerParent();
	}

	public void ShowOtherPlayer(bool show)
	{
		if (m_OtherPlayerGroup != null)
		{
			m_OtherPlayerGroup.SetActive(show);
		}
	}

	/// <summary>
	/// Returns null for an unknown usn.
	/// </summary>
	public OtherPlayer FindOtherPlayer(string usn)
	{
		OtherPlayer op = null;
		m_OtherPlayers.TryGetValue(usn, out op);
		return op;
	}

	public void SetGroundYAll()
	{
		foreach (KeyValuePair<string, OtherPlayer> pair in m_OtherPlayers)
		{
			if (pair.Value.Actor != null)
			{
				CActor.SetGroundY(pair.Value.Actor, false, 0.01f);
			}
		}
	}

	/// <summary>
	/// Linear scan; only FieldOtherPlayer entries can match, and the first match is returned.
	/// </summary>
	public FieldOtherPlayer FindFieldPlayer(int objectId)
	{
		foreach (KeyValuePair<string, OtherPlayer> opl in m_OtherPlayers)
		{
			var op = opl.Value as FieldOtherPlayer;
			if (op != null && op.ObjectId == objectId)
			{
				return op;
			}
		}
		return null;
	}

	/// <summary>
	/// Reads Actor.Status without a null check, so any field entry scanned before a match must have
	/// an actor.
	/// </summary>
	public FieldOtherPlayer FindFieldPlayer(string name)
	{
		foreach (KeyValuePair<string, OtherPlayer> opl in m_OtherPlayers)
		{
			var op = opl.Value as FieldOtherPlayer;
			if (op != null && op.Actor.Status.NAME == name)
			{
				return op;
			}
		}
		return null;
	}
	
	/// <summary>
	/// A null record or usn is rejected. A second record for the same usn deletes the first,
	/// destroying its actor, so the newest record wins.
	/// </summary>
	public void AddOtherPlayer(OtherPlayer op)
	{
		if (op == null || op.usn == null)
		{
			A2X.LogError("op == null || op.usn == null");
			return;
		}

        if (m_OtherPlayers.ContainsKey(op.usn))
        {
            A2X.Log("error : 이미 존재하는 유저!");
            DelOtherPlayer(op.usn);
        }

        m_OtherPlayers.Add(op.usn, op);
	}

	public void On_DelOtherPlayer_Lobby(JsonData data)
	{
		// Requests to delete the local user's own usn are logged and ignored.
		string usn = data.GetString("usn");
		if (UserAccount.USN == usn)
		{
			A2X.Log("[ DEL ERROR ] = 자기자신은 지우면 안되! (" + data + ")");
			return;
		}

		DelOtherPlayer(usn);
	}

	/// <summary>
	/// An unknown object id finds nothing, and the OtherPlayer overload returns on null.
	/// </summary>
	public void DelOtherPlayer(int object_id)
	{
		OtherPlayer op = FindFieldPlayer(object_id);
		DelOtherPlayer(op);
	}

	public void DelOtherPlayer(string usn)
	{
		if (StringExtension.IsNullOrEmpty(usn))
		{
			A2X.LogError("usn.IsNullOrEmpty()");
			return;
		}
		
		OtherPlayer op = null;
		if (m_OtherPlayers.ContainsKey(usn))
		{
			op = m_OtherPlayers[usn];
			DelOtherPlayer(op);
		}
	}

	/// <summary>
	/// Removes the entry, drops it as a CharMenu target, removes its tomb and nickname label, then
	/// destroys the actor. A record that is not in the map still gets the cleanup, with an error
	/// logged.
	/// </summary>
	public void DelOtherPlayer(OtherPlayer op)
	{
		if (op == null)
		{
			return;
		}

		if (m_OtherPlayers.ContainsKey(op.usn))
		{
			m_OtherPlayers.Remove(op.usn);
		}
		else
		{
			A2X.LogError("DelOtherPlayer m_OtherPlayers.ContainsKey(op.usn) : " + op.usn);
		}

		CharMenu.LostTarget(op.usn);

		if (op.Actor != null)
		{
			if (Tomb.Find(op.Actor) != null)
				Tomb.Remove(op.Actor);
			Label_Nickname.Remove(op.Actor);
			A2X.Log("[ DEL ] = " + op.usn);
			UnityEngine.Object.Destroy(op.Actor.gameObject);
		}
		else
		{
			A2X.LogError("DelOtherPlayer  op.Actor == null");
		}
	}

	/// <summary>
	/// Applies one equipment change only when the item belongs to the character the player is
	/// currently showing (ViewCharID). isAlly is true when that shown character is not the player's
	/// own CHARID, and the ally setters are used then. For costumes and weapons an unequip passes
	/// an empty id.
	/// </summary>
	public void UpdateOtherPlayer(JsonData data)
	{
		string usn = data.GetString("usn");
		OtherPlayer op = FindOtherPlayer(usn);
		if (op == null || op.Actor == null)
		{
			return;
		}
		
		var item = data.GetObject("item");
		string char_id = item.GetString("char_id");
		if (op.Actor.ViewCharID != char_id)
		{
			return;
		}
		
		string type_str = item.GetString("type");
		var type = StringExtension.ParseEnum<Dalsanex.Net.Constants.ItemTypes>(type_str);
		bool is_equip = item.GetBool("is_equip");
		string item_id = item.GetString("id");

		bool isAlly = op.Actor.ViewCharID != op.Actor.Status.CHARID;

		if (type == Dalsanex.Net.Constants.ItemTypes.Costume)
		{
			if (!is_equip && !StringExtension.IsNullOrEmpty(item_id))
			{
				item_id = string.Empty;
			}
			if (isAlly)
			{
				op.Actor.SetAllyCostume(item_id);
			}
			else
			{
				op.Actor.SetCostume(item_id);
			}
		}
		else if (type == Dalsanex.Net.Constants.ItemTypes.Weapon)
		{
			if (!is_equip && !StringExtension.IsNullOrEmpty(item_id))
			{
				item_id = string.Empty;
			}
			if (isAlly)
			{
				op.Actor.SetAllyWeapon(item_id);
			}
			else
			{
				op.Actor.ChangeWeapon(item_id);
			}
		}
		else if (type == Dalsanex.Net.Constants.ItemTypes.Armor)
		{
			if (!isAlly)
			{
				// The armor record is needed only for the unequip path, to map the armor type to
				// its slot.
				ArmorInfo armor = ArmorData.GetData(item_id);
				if (is_equip)
                {
                    op.Actor.ChangeArmor(item_id);
                }
				else
                {
                    op.Actor.UnEquipItem(CAlly.GetArmorSlot(armor.Type));
                }
			}
		}

		// 팩션 무기에 이펙트 붙이기
		op.Actor.WeaponEffect();
	}

	/// <summary>
	/// An empty ally id returns the actor to the player's own look. It clears the ally model, sets
	/// each armor slot from appearance or back to the base model, then applies costume, weapon and
	/// weapon level, and plays idle. Otherwise the ally model is shown with its weapon and costume.
	/// </summary>
	public void ChangeViewPlayer(JsonData data)
	{
		string usn = data.GetString("usn");
		OtherPlayer op = FindOtherPlayer(usn);
		if (op == null || op.Actor == null)
		{
			return;
		}
		
		string leader_id = data.GetString("leader_id");
		string id = data.GetString("id");//ally id
		var appearance = data.GetObject("appearance");

		if (id.IsNullOrEmpty())
		{
			op.Actor.SetAllyModel(string.Empty, string.Empty, string.Empty, string.Empty);
			
			// Each tag is parsed into an EquipSlot for the base-model fallback and also names the
			// appearance object to read, so tags must exist in both.
			string[] tags = new string[]{"armor_helmet","armor_body","armor_pants","armor_hand","armor_foot",};
			foreach (string tag in tags)
			{
				string itemID = appearance.GetObject(tag).GetString("id");
				
				if(itemID.IsNullOrEmpty())
				{
					op.Actor.EquipBaseModel(StringExtension.ParseEnum<EquipSlot>(tag, true));
				}
				else
				{
					op.Actor.ChangeArmor(itemID);
				}
			}

			string costumeId = appearance.GetObject("costume").GetString("id");
			if (costumeId.IsNullOrEmpty() == false)
			{
				op.Actor.SetCostume(costumeId);
			}

			string weapon_id = appearance.GetObject("weapon").GetString("id");
			op.Actor.ChangeWeapon(weapon_id);
			op.Actor.WeaponLv = appearance.GetObject("weapon").GetInt("level");
			op.Actor.InstantAnimation("idle_01");
		}
		else
		{
			string weapon_id = appearance.GetObject("weapon").GetString("id");
			string costumeId = appearance.GetObject("costume").GetString("id");
			op.Actor.SetAllyModel(leader_id, id, weapon_id, costumeId);
			op.Actor.WeaponLv = appearance.GetObject("weapon").GetInt("level");
			op.Actor.InstantAnimation("idle_01");
		}
	}

	/// <summary>
	/// Builds a fully equipped other-player hero synchronously and attaches it under the group. A
	/// name equal to the usn is shown as "???". When the account's leader is not the hero's own
	/// CHARID, the ally appearance is taken from "ally" if present, otherwise from the "allys"
	/// entry whose item_id equals the leader.
	/// </summary>
	public static COtherHero CreatePlayer(JsonData data)
	{
		COtherHero other = CreateOtherHero(data);
        other.gameObject.transform.parent = MonoSingleton<OtherPlayerManager>.instance.m_OtherPlayerGroup.transform;

		if (other.Status.NAME == other.Status.USN)
		{
			other.Status.NAME = "???";
		}

		JsonData ally_datas = null;
		JsonData ally_data = null;
		
		if (data.ContainsKey("allys"))
		{
			ally_datas = data.GetObject("allys");
		}

		if (data.ContainsKey("ally"))
		{
			ally_data = data.GetObject("ally");
		}
		
		MakeCharacter(other);
		
		string leader = other.Account.leader;
		if (other.Status.CHARID != leader)
		{
			if (ally_data != null)
			{
				string ally_id = ally_data.GetString("id");
				JsonData appearance = ally_data.GetObject("appearance");
				string weapon_id = appearance.GetObject("weapon").GetString("id");
				string costumeId = appearance.GetObject("costume").GetString("id");
				other.SetAllyModel(leader, ally_id, weapon_id, costumeId);
				other.WeaponLv = appearance.GetObject("weapon").GetInt("level");
			}
			else if (ally_datas != null)
			{
				JsonData ally = null;
				// The id is read from the matched entry below.
				string ally_id = null;
				for (int i = 0; i < ally_datas.Count; ++i)
				{
					ally = ally_datas[i] as JsonData;
					string item_id = ally.GetString("item_id");
					if (item_id == leader)
					{
						break;
					}
				}
				if (ally != null)
				{
					ally_id = ally.GetString("id");
					JsonData appearance = ally.GetObject("appearance");
					string weapon_id = appearance.GetObject("weapon").GetString("id");
					string costumeId = appearance.GetObject("costume").GetString("id");
					other.SetAllyModel(leader, ally_id, weapon_id, costumeId);
					other.WeaponLv = appearance.GetObject("weapon").GetInt("level");
				}
			}
		}

        other.UpdateWhenOffscreen(false);
        
		if (SceneManager.GetActiveScene().name.Contains("Loading") == false)
		{
		    Label_Nickname.Create(other);
		}
		other.WeaponEffect();

		A2X.Log("[ CREATE OTHER ] = " + other.Status.NAME);

		return other;
	}

    /// <summary>
    /// Creates the hero body for the gender in character.appearance and lets ActorManager fill it
    /// from data. Gravity is prepared only when raycast grounding is off; a collider is prepared
    /// either way.
    /// </summary>
    public static COtherHero CreateOtherHero(JsonData data)
    {
        JsonData character = data.GetObject("character");
        JsonData appearance = character.GetObject("appearance");
        string gender = appearance.GetString("gender");

        COtherHero other = ActorManager.CreateHero<COtherHero>(gender);
        ActorManager.SettingOtherHero(other, data);

        if (CActor.useRaycastOnGround)
        {
            other.PrepareCollider();
        }
        else
        {
            other.PrepareGravity();
            other.PrepareCollider();
        }
        
        if (appearance.ContainsKey("weapon"))
		{
			other.WeaponLv = appearance.GetObject("weapon").GetInt("level");
		}
        return other;
    }

	/// <summary>
	/// The asynchronous counterpart of CreatePlayer. The viewed character comes from "viewer"
	/// rather than the account's leader, and all appearance work runs after MakeCharacterAsync
	/// finishes. onAsyncLoad is called without a null check, so callers must supply one.
	/// </summary>
	public static void CreatePlayerAsync(JsonData data, Action<COtherHero> onAsyncLoad)
	{
		COtherHero other = CreateOtherHero(data);
		other.gameObject.transform.parent = MonoSingleton<OtherPlayerManager>.instance.m_OtherPlayerGroup.transform;
		
		JsonData ally_datas = null;
		JsonData ally_data = null;

		if (data.ContainsKey("allys"))
		{
			ally_datas = data.GetObject("allys");
		}

		if (data.ContainsKey("ally"))
		{
			ally_data = data.GetObject("ally");
		}

		if (other.Status.NAME == other.Status.USN)
		{
			other.Status.NAME = "???";
		}

		MakeCharacterAsync(other, () => {
			JsonData character = data.GetObject("character");
			JsonData appearance = character.GetObject("appearance");

			string leader = data.GetString("viewer");
			if (other.Status.CHARID != leader)
			{
				if (ally_data != null)
				{
					string ally_id = ally_data.GetString("id");
					JsonData ally_appearance = ally_data.GetObject("appearance");
					if (ally_appearance != null)
					{
						string weapon_id = ally_appearance.GetObject("weapon").GetString("id");
                        string costumeId = ally_appearance.GetObject("costume").GetString("id");
						other.SetAllyModel(leader, ally_id, weapon_id, costumeId);
						other.WeaponLv = ally_appearance.GetObject("weapon").GetInt("level");	// 무기 강화
					}
				}
				else if (ally_datas != null)
				{
					JsonData ally = null;
					string ally_id = null;
					for (int i = 0; i < ally_datas.Count; ++i)
					{
						ally = ally_datas[i] as JsonData;
						string item_id = ally.GetString("item_id");
						if (item_id == leader)
						{
							break;
						}
					}
					if (ally != null)
					{
						ally_id = ally.GetString("id");
						JsonData appearance_ = ally.GetObject("appearance");
						string weapon_id = appearance_.GetObject("weapon").GetString("id");
                        string costumeId = appearance_.GetObject("costume").GetString("id");
						other.SetAllyModel(leader, ally_id, weapon_id, costumeId);
						other.WeaponLv = appearance_.GetObject("weapon").GetInt("level");	// 무기 강화
					}
				}
			}
			else
			{
				// The hero is showing itself, so the weapon level comes from its own character
				// appearance.
				other.WeaponLv = appearance.GetObject("weapon").GetInt("level");	// 무기 강화
			}

            // 그림자
            other.UpdateWhenOffscreen(false);

			// 로딩 씬에선 Nickname보이지 않기
			if (SceneManager.GetActiveScene().name.Contains("Loading") == false)
			{
				Label_Nickname.Create(other);
			}
			other.WeaponEffect();

			A2X.Log("[ CREATE OTHER ] = " + other.Status.NAME);

            if (CActor.useRaycastOnGround)
            {
                other.PrepareCollider();
            }
            else
            {
                other.PrepareGravity();
                other.PrepareCollider();
            }
			
			onAsyncLoad(other);
		});
	}

	/// <summary>
	/// Applies body, then the weapon or the base weapon model, then either the armor set or, when a
	/// costume is set, the costume instead.
	/// </summary>
	public static void MakeCharacter(COtherHero other)
	{
		other.DefaultBody(other.Feature);

		if (other.Feature.WeaponId.IsNullOrEmpty() == false)
		{
			other.ChangeWeapon(other.Feature.WeaponId);
		}
		else
		{
			other.EquipBaseModel(EquipSlot.Weapon);
		}

		if (other.Feature.CostumeID.IsNullOrEmpty())
		{ 
		    other.ChangeArmor(other.Feature.ArmorIds);   
		}
		else
		{
		    other.SetCostume(other.Feature.CostumeID);
		}
	}

	public static void MakeCharacterAsync(COtherHero other, Action onAsyncLoad)
	{
		// Runs on the singleton, so ClearOtherUsers and ClearOtherUsers_LobbyToDungeon stop it and
		// onAsyncLoad then never fires.
		MonoSingleton<OtherPlayerManager>.instance.StartCoroutine(eMakeCharacterAsync(other, onAsyncLoad));
	}

	/// <summary>
	/// Applies appearance in three stages, each waiting one frame at a time for its callback flag.
	/// First face and body colour, then hair and hair colour; next the weapon or an empty weapon
	/// slot; last the armor set or the costume. The flag is reset between stages, and a callback
	/// that never fires leaves the coroutine waiting.
	/// </summary>
	public static IEnumerator eMakeCharacterAsync(COtherHero other, Action onAsyncLoad)
	{		
		CFeature cfeature = other.Feature;
		Dictionary<EquipSlot, string> ids = new Dictionary<EquipSlot, string>();
		ids.Add(EquipSlot.Weapon, other.Feature.WeaponId);
		ids.Add(EquipSlot.Armor_Body, other.Feature.ArmorIds[EquipSlot.Armor_Body]);
		ids.Add(EquipSlot.Armor_Helmet, other.Feature.ArmorIds[EquipSlot.Armor_Helmet]);
		ids.Add(EquipSlot.Armor_Pants, other.Feature.ArmorIds[EquipSlot.Armor_Pants]);
		ids.Add(EquipSlot.Armor_Foot, other.Feature.ArmorIds[EquipSlot.Armor_Foot]);
		ids.Add(EquipSlot.Armor_Hand, other.Feature.ArmorIds[EquipSlot.Armor_Hand]);

		bool isload = false;
		
		other.ChangeFaceAsync(cfeature.FaceType, () => {
			other.ChangeBodyColor(cfeature.BodyColorId);

			other.ChangeHairStyleAsync(cfeature.HairStyle, () => {
				other.ChangeHairColor(cfeature.HairColorId);
				isload = true;
			});
		});

		while (!isload)
		{
			yield return null;
		}

		isload = false;
		
		if (other.Feature.WeaponId.IsNullOrEmpty())
		{
			other.UnEquipItemAsync(EquipSlot.Weapon, () => {
				isload = true;
			});
		}
		else
		{
			other.ChangeWeaponAsync(other.Feature.WeaponId, () => {
				isload = true;
			});
		}

		while (!isload)
		{
			yield return null;
		}

		isload = false;
		
		if (other.Feature.CostumeID.IsNullOrEmpty())
		{
			other.ChangeArmorAsync(other.Feature.ArmorIds, () => {
				isload = true;
			});
		}
		else
		{
			other.SetCostumeAsync(other.Feature.CostumeID, false, () => {
				isload = true;
			});
		}

		while (!isload)
		{
			yield return null;
		}

		if (onAsyncLoad != null)
		{
		    onAsyncLoad();
		}

		yield return null;
	}

	public void On_EntryLobby(JsonData data)
	{
		// Starts from an empty map, so this replaces every lobby player.
		ClearOtherUsers();

		if (data == null)
		{
			return;
		}

		List<string> usn_list = new List<string>();
		int count = data.Count;
		for (int i = 0; i < count; ++i)
		{
			JsonData char_data = data[i] as JsonData;
			string usn = char_data.GetString("usn");
			// Skips usns already added from this list and the local user.
			if (m_OtherPlayers.ContainsKey(usn))
			{
				continue;
			}
			
			if (UserAccount.USN == usn)
			{
				continue;
			}
			
			string name = char_data.GetString("name");
			A2X.Log(string.Format("[{0}]Entry {1} {2}", i+1, usn, name));

			Vector3 pos = Utils.JsonToVector3(char_data.GetObject("pos"));
			Vector3 tpos = Utils.JsonToVector3(char_data.GetObject("tpos"));

			pos = CActor.GetGroundY(pos);

			OtherPlayer op = new LobbyOtherPlayer(usn, pos, tpos);
			// The server's move_type integer is narrowed to a byte and cast to MovingTypes.
			op.MoveType = (Dalsanex.Net.Constants.MovingTypes)((byte)(char_data.GetInt("move_type")));
			op.last_move_time = char_data.GetFloat("move_time");
			// Adds a placeholder without an actor; the batched request below fills it in.
			AddOtherPlayer(op);

			usn_list.Add(usn);
		}

		if (usn_list.Count > 0)
		{
			StartCoroutine(GetLobbyUserSequence(usn_list));
		}
	}

	/// <summary>
	/// Consumes usn_list, requesting summaries for up to three usns at a time. It waits for each
	/// response, then pauses 0.3 s before the next batch. Seven usns give batches of 3, 3 and 1.
	/// </summary>
	IEnumerator GetLobbyUserSequence(List<string> usn_list)
	{
		List<string> sequence = new List<string>();

		while (usn_list.Count != 0)
		{
			sequence.Clear();

			for (int i = 0; i < 3; i++)
			{
				sequence.Add(usn_list[0]);
				usn_list.RemoveAt(0);
				if(usn_list.Count == 0)
					break;
			}

			bool isRecv = false;
			ClientNet.webServer.REQ_CharacterInfo("Summary", sequence, false, false, (rcode, data) =>
			{
				isRecv = true;
				On_OtherCharInfo(rcode, data);
			});
			while (!isRecv)
				yield return null;

			yield return new WaitForSeconds(0.3f);
		}
		
		yield return null;
	}

	/// <summary>
	/// Reconciles the lobby with the channel's user list and is ignored while a DungeonScene
	/// exists. del_list starts as every known usn. Each listed user either updates an existing
	/// entry, which removes it from del_list, or becomes a new placeholder that is queued for a
	/// summary request. Whatever is left in del_list is deleted.
	/// </summary>
	public void On_ChannelInfo(JsonData data)
	{
		if (DungeonScene.Instance != null)
		{
			return;
		}

		JsonData channel = data.GetObject("channel");
		JsonData users = channel.GetArray("user_list");

		List<string> del_list = new List<string>();
		List<string> add_list = new List<string>();

		foreach (OtherPlayer op in m_OtherPlayers.Values)
		{
			del_list.Add(op.usn);
		}

		foreach (JsonData char_data in users.m_ListData as List<object>)
		{
			string usn = char_data.GetString("usn");
			if (UserAccount.USN == usn)
			{
				continue;
			}

			Vector3 pos = Utils.JsonToVector3(char_data.GetObject("pos"));
			Vector3 tpos = Utils.JsonToVector3(char_data.GetObject("tpos"));
			MovingTypes move_type = (Dalsanex.Net.Constants.MovingTypes)((byte)(char_data.GetInt("move_type")));
			float move_time = char_data.GetFloat("move_time");

			if (del_list.Contains(usn))
			{
				del_list.Remove(usn);
				OtherPlayer op = FindOtherPlayer(usn);
				if (op == null)
				{
					A2X.LogError("Can`t find OtherPlayer : " + usn);
				}
				else
				{
					op.Pos1 = pos;
					op.Pos2 = tpos;
					
					if (op.Actor != null)
					{
						if (move_type == MovingTypes.Target)
						{
							if (move_time > 0f)
							{
								// For a move already under way, the start point is advanced along
								// the path from move_time. 5 fills the parameter that
								// LobbyOtherLoading fills with the actor's MoveSpeed.
								pos = ActorMoveController.CalcPlayerPosition(pos, tpos, move_time, 5f);
								op.Pos1 = pos;
							}

							// On_MoveToTarget still drops this if move_time is older than the
							// stored time.
							On_MoveToTarget(op.usn, pos, tpos, move_time);
						}
						else
						{
							op.Actor.transform.localPosition = pos;
						}
					}
					else
					{
						// With no actor yet, type and time are stored so loading can replay the
						// movement.
						op.last_move_time = move_time;
						op.MoveType = move_type;
					}
				}
			}
			else
			{
				string name = char_data.GetString("name");
				if (m_OtherPlayers.ContainsKey(usn))
				{
					A2X.LogWarning("Duplicate usn");
				}
				else
				{
					OtherPlayer op = new LobbyOtherPlayer(usn, pos, tpos);
					op.MoveType = move_type;
					op.last_move_time = move_time;
					AddOtherPlayer(op);
					add_list.Add(usn);
				}
			}
		}

		if (add_list.Count > 0)
		{
			StartCoroutine(GetLobbyUserSequence(add_list));
		}

		foreach (string usn in del_list)
		{
			if (UserAccount.USN == usn)
			{
				return;
			}

			DelOtherPlayer(usn);
		}
	}

	/// <summary>
	/// Adds one lobby placeholder at pos with a zero second point and requests its summary; ignored
	/// inside a dungeon or for the local user.
	/// </summary>
	public void On_AddLobbyUser(JsonData data)
	{
		if (DungeonScene.Instance != null)
		{
			return;
		}

		string usn = data.GetString("usn");
		if (UserAccount.USN == usn)
		{
			return;
		}

		Vector3 pos = Utils.JsonToVector3(data.GetObject("pos"));
		OtherPlayer op = new LobbyOtherPlayer(usn, pos, Vector3.zero);
		AddOtherPlayer(op);
		
		ClientNet.webServer.REQ_CharacterInfo("Summary", usn, false, false, new Action<int, JsonData>(On_OtherCharInfo));
	}	

	public void On_OtherCharInfo(int rcode, JsonData data)
	{
		// A non-zero rcode is ignored and the placeholders keep no actor.
		if (rcode == 0)
		{
			StartCoroutine(LobbyOtherLoading(data));
		}
	}
	
	/// <summary>
	/// Loads returned users one after another. A user moving to a target is placed where the move
	/// should have reached by now, based on last_move_time and MoveSpeed. A spawning or stopped
	/// user spawns at Pos1 facing Pos2. Other move types get no placement.
	/// </summary>
	private IEnumerator LobbyOtherLoading(JsonData user_list)
	{
		int count = user_list.Count;
		for (int i = 0; i < count; ++i)
		{
			JsonData user = user_list[i] as JsonData;
			
			yield return StartCoroutine(LoadingOtherPlayer_Web<LobbyOtherPlayer>(user, (other) => {
				if(other == null)
				    return;
				// 도착했는지 체크.
				if (other.MoveType == MovingTypes.Target)
				{
					Vector3 npos = ActorMoveController.CalcPlayerPosition(other.Pos1, other.Pos2, other.last_move_time, other.Actor.MoveSpeed);
					npos = CActor.GetGroundY(npos);
					// Passing the stored last_move_time back passes the staleness check, which
					// only drops strictly older times.
					On_MoveToTarget(other.usn, npos, other.Pos2, other.last_move_time);
				}
				else if (other.MoveType == MovingTypes.Spawn || other.MoveType == MovingTypes.Stop)
				{
					other.Actor.StartSpawn(CActor.GetGroundY(other.Pos1));
					other.Actor.transform.rotation = Quaternion.LookRotation(other.Pos2, Vector3.up);
				}
			}));
		}
	}

	/// <summary>
	/// Attaches a freshly built hero to the placeholder with the hero's usn and shows it. When no
	/// entry of type T exists, a new one is added; AddOtherPlayer then deletes any entry of another
	/// type under that usn. A 0.6 s pause follows each load.
	/// </summary>
	IEnumerator LoadingOtherPlayer_Web<T>(JsonData data, Action<OtherPlayer> on_end = null)
		where T : OtherPlayer, new()
	{
		bool isAsyncEnd = false;
		OtherPlayerManager.CreatePlayerAsync(data, (hero) => {
			string usn = hero.Status.USN;

			T op = FindOtherPlayer(usn) as T;
			if (op == null)
			{
				op = new T();
				op.usn = usn;
				AddOtherPlayer(op);
			}

			op.Actor = hero;
			hero.SetActive(true);
            A2X.Log("Alpha연출 했다치고");

			if (on_end != null)
			{
				on_end(op);
			}

			isAsyncEnd = true;
		});

		while (!isAsyncEnd)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(0.6f);

		yield return null;
	}

	#region Loading interface
	/// <summary>
	/// Loads only those players in the map's "plrs" list who also appear in the dungeon's guild
	/// player list, skipping the local user. Each one is built synchronously and queued in
	/// m_SpawnWaitOthers with its object id, rank, wipeout flag and position, ready for Initilize.
	/// </summary>
	public IEnumerator Loading()
	{
		var guildMemberList = new List<JsonData>();
		
		var userLocList = RandomTile.ms_MapDataJson.GetArray("plrs");

		foreach (JsonData item in userLocList.m_ListData)
		{
			var user = item as JsonData;
			var usn = user.GetString("user");

			if (usn == UserAccount.USN)
			{
				continue;
			}

			foreach (JsonData g_user in DungeonData.guild_plrs.m_ListData)
			{
				var g_usn = g_user.GetString("user");

				if (g_usn == usn)
				{
					guildMemberList.Add(g_user);
				}
			}
		}

		foreach (JsonData item in guildMemberList)
		{
			yield return StartCoroutine(LoadingOtherPlayer<FieldOtherPlayer>(item, (other) => {
				m_SpawnWaitOthers.Add(other);
				var fieldPlr = other as FieldOtherPlayer;
				// The same object id identifies the player both in this map lookup and on the
				// actor in battle.
				fieldPlr.ObjectId = item.GetInt("object_id");
				other.Actor.BattleObjectId = item.GetInt("object_id");
				other.Actor.Status.RANK = item.GetInt("rank_level");
				fieldPlr.IsWipeout = item.GetBool("is_wipeout");
				other.Pos1 = Utils.JsonToVector3(item.GetArray("pos"));
			}));
		}
	}
	#endregion

	/// <summary>
	/// Reads the character under "data". It reuses an existing entry of type T or creates one, but
	/// always builds a new actor from the battle-server record. Only new entries are added to the
	/// map, and the single yield at the end means everything before on_end runs on the coroutine's
	/// first step.
	/// </summary>
	private IEnumerator LoadingOtherPlayer<T>(JsonData aUser, Action<OtherPlayer> on_end = null)
		where T : OtherPlayer, new()
	{
		JsonData char_data = aUser["data"] as JsonData;
		string usn = char_data.GetString("usn");
		T op = null;
		op = FindOtherPlayer(usn) as T;

		bool isNewOther = false;
		if (op == null)
		{
			isNewOther = true;
			op = new T();
		}

		int accountLv = aUser.GetInt("rank_level");
		op.Actor = CreatePlayer_battleServer(aUser);
		op.Actor.Status.RANK = aUser.GetInt("rank_level");

		op.usn = op.Actor.Status.USN;
		if (isNewOther)
		{
			AddOtherPlayer(op);
		}

		op.Actor.SetActive(true);

		if (on_end != null)
		{
			on_end(op);
		}

		yield return null;
	}

	/// <summary>
	/// Builds a hero from battle-server data with a fresh CStatus marked as an ally with ID
	/// "Others", copying identity and look from "data". Unless the user's own character is the
	/// viewer or isIgnoreViweCharacter is set, the viewed ally from "ally_mobs" is applied.
	/// HeroData must know the job_id, since its result is dereferenced to set the base attack.
	/// </summary>
	public static COtherHero CreatePlayer_battleServer(JsonData json_a_user, bool isIgnoreViweCharacter = false)
	{
		JsonData char_data = json_a_user.GetObject("data");
		JsonData appearance = char_data.GetObject("appearance");
		string gender = appearance.GetString("gender");

		COtherHero other = ActorManager.CreateHero<COtherHero>(gender);
		other.gameObject.transform.parent = MonoSingleton<OtherPlayerManager>.instance.m_OtherPlayerGroup.transform;
		other.Status = new CStatus();
		other.Status.IFF = IFFType.Ally;
		other.Status.ID = "Others";
		other.Status.USN = char_data.GetString("usn");
		string name = char_data.GetString("nick_name");
		other.Status.NAME = name;
		other.name = name;
		other.Status.LV = char_data.GetInt("level");
		other.Status.JOB = char_data.GetString("job_id");
		other.Status.ATTR = char_data.GetString("element_id");
		
		// Feature 설정
		other.Feature.Gender = gender;
		other.Feature.FaceType = appearance.GetString("face_type");
		other.Feature.BodyColorId = appearance.GetString("body_color");
		other.Feature.HairStyle = appearance.GetString("hair_style");
		other.Feature.HairColorId = appearance.GetString("hair_color");

		other.DefaultBody(other.Feature);

		bool is_leader = json_a_user.GetBool("is_viewer");
		if (false == is_leader && !isIgnoreViweCharacter)
		{
			// 대표 캐릭터가 아닐 때
			// 로비.
			JsonData ally_mobs = json_a_user.GetArray("ally_mobs");
			// Every entry flagged is_viewer is applied in turn, so with several the last one wins.
			foreach (JsonData ally_json in ally_mobs.ListData)
			{
				if (ally_json.GetBool("is_viewer") == false)
				{
					continue;
				}

				string id = ally_json.GetString("id");
				string pk = ally_json.GetString("item_id");
				string weapon_id = string.Empty;
                string costumeId = string.Empty;
				appearance = ally_json.GetObject("appearance");
				int weapon_pk = appearance.GetObject("weapon").GetInt("pk");
				// Weapon and costume ids are resolved from their pk values and stay empty when no
				// record is found.
				WeaponInfo weapon_info = WeaponData.GetData(weapon_pk);
				if (weapon_info != null)
				{
					weapon_id = weapon_info.Id;
				}
				CostumeInfo costumeInfo= CostumeData.GetData(appearance.GetObject("costume").GetInt("pk"));
				if (costumeInfo != null)
				{
					costumeId = costumeInfo.Id;
				}

				other.SetAllyModel(pk, id, weapon_id, costumeId);
				other.WeaponLv = appearance.GetObject("weapon").GetInt("level");	// 무기 강화
			}
		}
		else
		{
			PlayerHeros.JsonToOtherAppearance(other, appearance);
		}

        other.UpdateWhenOffscreen(false);

        if (SceneManager.GetActiveScene().name.Contains("Loading") == false)
		{
            Label_Nickname.Create(other);
		}

        HeroInfo job = HeroData.GetDataByJob(other.Status.JOB);
		other.Skill.SetBaseAttack(job.BasicSkillId, job.BasicSkillAni);
		
		other.WeaponEffect();
		
		return other;
	}

	/// <summary>
	/// Fraction of the map's player list that now has an entry: 3 tracked players out of 4 listed
	/// gives 0.75, and an empty list gives 1.
	/// </summary>
	public float GetRate()
	{
		JsonData ldata = RandomTile.ms_MapDataJson.GetObject("plrs");
		if (ldata.Count == 0)
		{
			return 1f;
		}

		int other_count = m_OtherPlayers.Count;
		return ((float)other_count) / ((float)ldata.Count);
	}

	/// <summary>
	/// Applies a server position to a known field player. A moving user is projected forward and
	/// sent on toward tpos; anyone else is force-stopped at pos facing tpos. "in_battle" defaults
	/// to false when absent.
	/// </summary>
	public void SetFieldPlayerPosition(JsonData userData)
	{
		string usn = userData.GetString("usn");

		OtherPlayer other = null;
		if (m_OtherPlayers.TryGetValue(usn, out other) == false)
		{
			return;
		}

		MovingTypes move_type = (Dalsanex.Net.Constants.MovingTypes)((byte)(userData.GetInt("move_type")));
		float move_time = userData.GetFloat("move_time");
		Vector3 pos = Utils.JsonToVector3(userData.GetArray("pos"));
		Vector3 tpos = Utils.JsonToVector3(userData.GetArray("tpos"));

		if (move_type == MovingTypes.Target)
		{
			if (move_time > 0f)
			{
				pos = ActorMoveController.CalcPlayerPosition(pos, tpos, move_time, 5f);
			}
			pos = CActor.GetGroundY(pos);
			On_MoveToTarget(usn, pos, tpos, move_time);
		}
		else
		{
			On_MoveStop(usn, pos, tpos, move_time, true);
		}

        bool in_battle = JsonDataExtension.TryValue(userData, "in_battle", false);
		if (in_battle)
		{
			other.Actor.FieldBattle();
		}
	}

	/// <summary>
	/// Loads a field user from the "plr" object, ignoring the local user. If the map already
	/// exists, the user is placed with a spawn effect, turned into a tomb when wiped out, and given
	/// a party arrow in party games. Otherwise the user waits in m_SpawnWaitOthers for Initilize.
	/// </summary>
	public void AddFieldUser(JsonData data)
	{
		JsonData char_data = data.GetObject("plr");
		string usn = char_data.GetString("usn");
		if (UserAccount.USN == usn)
		{
			return;
		}

		StartCoroutine(LoadingOtherPlayer<FieldOtherPlayer>(char_data, (other) => {
			(other as FieldOtherPlayer).ObjectId = char_data.GetInt("object_id");
			other.Actor.BattleObjectId = char_data.GetInt("object_id");
			other.Actor.Status.RANK = char_data.GetInt("rank_level");
			Label_Nickname.UpdateNickName(other.Actor);
			
			other.MoveType = (Dalsanex.Net.Constants.MovingTypes)((byte)(char_data.GetInt("move_type")));
			other.last_move_time = char_data.GetFloat("move_time");
			other.Pos1 = Utils.JsonToVector3(char_data.GetArray("pos"));
			other.Pos2 = Utils.JsonToVector3(char_data.GetArray("tpos"));
			
			(other as FieldOtherPlayer).IsWipeout = char_data.GetBool("is_wipeout");

			if (RandomTile.ms_Instance != null)
			{
				SpawnFieldUser(other);
				other.Actor.PlaySpawnEffect(true, true);

				if ((other as FieldOtherPlayer).IsWipeout)
				{
					other.Actor.SetActive(false);
					Tomb.CreateTomb(other.Actor, false);
				}
				
				if (PartyGameManager.IsPartyGame)
				{
					PartyMemberArrow.Create(other.Actor);					
				}
			}
			else
			{
				m_SpawnWaitOthers.Add(other);
			}
		}));
	}

	/// <summary>
	/// Replays a record's stored movement onto its actor. A Target move is projected forward from
	/// last_move_time and continued; anything else is force-stopped at Pos1 facing Pos2.
	/// </summary>
	private void SpawnFieldUser(OtherPlayer op)
	{
		MovingTypes move_type = op.MoveType;
		float move_time = op.last_move_time;
		Vector3 pos = op.Pos1;
		Vector3 tpos = op.Pos2;
		
		if (move_type == MovingTypes.Target)
		{
			if (move_time > 0f)
			{
				pos = ActorMoveController.CalcPlayerPosition(pos, tpos, move_time, 5f);
			}
			pos = CActor.GetGroundY(pos);
			On_MoveToTarget(op.usn, pos, tpos, move_time);
		}
		else
		{
			On_MoveStop(op.usn, pos, tpos, move_time, true);
		}
	}

	public void OtherPlayerBattleStart(int player_object_id, int monster_object_id)
	{
		FieldOtherPlayer op = FindFieldPlayer(player_object_id);
		if (op == null)
		{
			return;
		}

		// A non-zero monster id makes IsBattle true, so On_MoveStop ignores this player's stop
		// packets until OtherPlayerBattleEnd resets it.
		op.battleMonsterObjectId = monster_object_id;
		if (op.Actor != null)
		{
			DungeonScene.Instance.OtherUserBattleStart(op.Actor, monster_object_id);
		}
	}

	public void OtherPlayerBattleEnd(string usn)
	{
		if (!m_OtherPlayers.ContainsKey(usn) || m_OtherPlayers[usn] == null)
		{
			return;
		}

		// Assumes the entry is a field player with an actor, since both are used without checks.
		FieldOtherPlayer op = m_OtherPlayers[usn] as FieldOtherPlayer;
		op.battleMonsterObjectId = 0;
		op.Actor.FieldStand();
	}

	/// <summary>
	/// Places every queued field player. Party arrows and tombs for wiped-out players are added
	/// only in a party game with a DungeonScene. The queue is then emptied, and nickname labels are
	/// created over the following frames.
	/// </summary>
	public void Initilize()
	{
		for (int i = 0; i < m_SpawnWaitOthers.Count; ++i)
		{
			OtherPlayer op = m_SpawnWaitOthers[i];
			SpawnFieldUser(op);
			
			if (PartyGameManager.IsPartyGame && DungeonScene.Instance != null)
			{
				PartyMemberArrow.Create(op.Actor);
				
				var fieldPlr = (op as FieldOtherPlayer);
				if(fieldPlr.IsWipeout)
				{
					op.Actor.SetActive(false);
					Tomb.CreateTomb(op.Actor, false);
				}
			}
		}

		m_SpawnWaitOthers.Clear();
		StartCoroutine(CreateNameLabels());
	}

	private IEnumerator CreateNameLabels()
	{
		// Creates at most 10 labels per frame: 25 loaded actors take frames of 10, 10 and 5.
		// Entries without an actor are skipped and do not count.
		int oneTermCount = 10;
		int count = 0;
		var iter = OtherPlayers.Values.GetEnumerator();
		while (iter.MoveNext())
		{
			var op = iter.Current;
			if (op.Actor == null)
			{
				continue;
			}

			Label_Nickname.Create(op.Actor);

			count++;
			if (count >= oneTermCount)
			{
				yield return null;
				count = 0;
			}
		}
	}

    /// <summary>
    /// Rebuilds the dictionary from the server list, matched by object id. Old players missing from
    /// the list leave the field as a lobby user leaves (DelOtherPlayer).
    /// </summary>
    public void ReloadFieldPlayer(JsonData data)
    {
        List<FieldOtherPlayer> list = new List<FieldOtherPlayer>();
        foreach (OtherPlayer op in m_OtherPlayers.Values)
        {
            // Snapshot of the old records, matched below by ObjectId.
            list.Add(op as FieldOtherPlayer);
        }
        m_OtherPlayers.Clear();

        foreach (JsonData op_data in data.ListData)
        {
            int object_id = op_data.GetInt("object_id");
            int rank = op_data.GetInt("rank_level");

            FieldOtherPlayer op = list.Find((op2) => op2.ObjectId == object_id);
            if (op == null)
            {
                op = new FieldOtherPlayer();
                // A player not in the snapshot gets a new record and actor built from the
                // battle-server data.
                op.Actor = CreatePlayer_battleServer(op_data);
                op.usn = op.Actor.Status.USN;

                op.ObjectId = object_id;
                op.Actor.BattleObjectId = object_id;
                op.Actor.Status.RANK = rank;
                Label_Nickname.UpdateNickName(op.Actor);
            }
            else
            {
                // A matched record leaves the snapshot, so what remains afterwards are the players
                // absent from the new list.
                list.Remove(op);
            }
            
            m_OtherPlayers.Add(op.usn, op);
        }

        // Those no longer in the list leave; DelOtherPlayer takes them out of the dictionary too.
        foreach (FieldOtherPlayer op in list)
        {
            // Re-inserting first lets DelOtherPlayer find the key, so it removes the entry without
            // logging a missing-key error before destroying the actor.
            m_OtherPlayers[op.usn] = op;
            DelOtherPlayer(op);
        }
    }
}
