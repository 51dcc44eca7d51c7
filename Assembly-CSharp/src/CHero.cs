using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's own character, the leader of the party, or another player's hero: a body of its
/// gender (CHeroModel) with its face, hair, armour, weapon and costume put on.
/// </summary>
public class CHero : CAlly
{
	private const string FACE_SLOT = "Face";
	private const string HAIR_SLOT = "Hair";
	public const string COSTUME_SLOT = "Costume";

	private static readonly EquipSlot[] ms_ArmorSlots =
	{
		EquipSlot.Armor_Helmet, EquipSlot.Armor_Body, EquipSlot.Armor_Pants, EquipSlot.Armor_Hand, EquipSlot.Armor_Foot,
	};

	private const float WALK_SPEED = 5f;
	private const float TALK_RANGE = 2f;

	// What the player last walked to on a touch (an NPC); null when nothing.
	[NonSerialized]
	public CActor m_TouchTarget;

	private CHeroModel HeroModel
	{
		get
		{
			CHeroModel model = ActorModel as CHeroModel;
			if (model == null)
			{
				A2X.LogError("CHero without a hero model : " + name);
			}
			return model;
		}
	}

	/// <summary>
	/// The bare body of feature: its face, hair and colours, and no armour.
	/// </summary>
	public void DefaultBody(CFeature feature)
	{
		CHeroModel model = HeroModel;
		if (model == null)
		{
			return;
		}

		Feature.FaceType = feature.FaceType;
		Feature.HairStyle = feature.HairStyle;
		model.SetPart(FACE_SLOT, GetFaceModel(feature.FaceType), true);
		model.SetPart(HAIR_SLOT, GetHairModel(feature.HairStyle), false);
		ChangeBodyColor(feature.BodyColorId);
		ChangeHairColor(feature.HairColorId);

		foreach (EquipSlot slot in ms_ArmorSlots)
		{
			EquipBaseModel(slot);
		}
		RefreshArmorVisible();
	}

	public void ChangeFaceAsync(string faceType, Action onLoad)
	{
		CHeroModel model = HeroModel;
		if (model == null)
		{
			Done(onLoad);
			return;
		}

		Feature.FaceType = faceType;
		model.SetPartAsync(FACE_SLOT, GetFaceModel(faceType), true, onLoad);
	}

	public void ChangeHairStyleAsync(string hairStyle, Action onLoad)
	{
		CHeroModel model = HeroModel;
		if (model == null)
		{
			Done(onLoad);
			return;
		}

		Feature.HairStyle = hairStyle;
		model.SetPartAsync(HAIR_SLOT, GetHairModel(hairStyle), false, onLoad);
	}

	/// <summary>
	/// colorId names the skin's material ("body_01", ...).
	/// </summary>
	public void ChangeBodyColor(string colorId)
	{
		Feature.BodyColorId = colorId;
		CHeroModel model = HeroModel;
		if (model != null)
		{
			model.SetSkinMaterial(colorId);
		}
	}

	/// <summary>
	/// colorId names the hair's material ("hair_red", ...).
	/// </summary>
	public void ChangeHairColor(string colorId)
	{
		Feature.HairColorId = colorId;
		CHeroModel model = HeroModel;
		if (model != null)
		{
			model.SetPartMaterial(HAIR_SLOT, colorId);
		}
	}

	/// <summary>
	/// Puts on armour itemId in the slot its type names.
	/// </summary>
	public void ChangeArmor(string itemId)
	{
		PutOnArmor(itemId, false, null);
	}

	/// <summary>
	/// Dresses every slot of ids: its armour, or the bare body where the id is empty.
	/// </summary>
	public void ChangeArmor(Dictionary<EquipSlot, string> ids)
	{
		// A copy, as ids is often Feature.ArmorIds itself, which this changes.
		foreach (KeyValuePair<EquipSlot, string> pair in new List<KeyValuePair<EquipSlot, string>>(ids))
		{
			if (string.IsNullOrEmpty(pair.Value))
			{
				Feature.ArmorIds[pair.Key] = string.Empty;
				EquipBaseModel(pair.Key);
			}
			else
			{
				ChangeArmor(pair.Value);
			}
		}
	}

	/// <summary>
	/// ChangeArmor with the parts loaded in the background; onLoad runs once all are on.
	/// </summary>
	public void ChangeArmorAsync(Dictionary<EquipSlot, string> ids, Action onLoad)
	{
		List<KeyValuePair<EquipSlot, string>> list = new List<KeyValuePair<EquipSlot, string>>(ids);
		// One more than the loads, taken off at the end, so loads that end at once can't finish early.
		int pending = list.Count + 1;
		Action loaded = delegate ()
		{
			if (--pending == 0 && onLoad != null)
			{
				onLoad();
			}
		};

		foreach (KeyValuePair<EquipSlot, string> pair in list)
		{
			if (string.IsNullOrEmpty(pair.Value))
			{
				Feature.ArmorIds[pair.Key] = string.Empty;
				PutOnBaseModelAsync(pair.Key, loaded);
			}
			else
			{
				PutOnArmor(pair.Value, true, loaded);
			}
		}
		loaded();
	}

	/// <summary>
	/// Takes off what is worn in slot: the hand is left empty, an armour slot shows the bare body.
	/// </summary>
	public void UnEquipItem(EquipSlot slot)
	{
		if (slot == EquipSlot.Weapon)
		{
			ChangeWeapon(string.Empty);
			return;
		}

		Feature.ArmorIds[slot] = string.Empty;
		EquipBaseModel(slot);
	}

	public void UnEquipItemAsync(EquipSlot slot, Action onLoad)
	{
		if (slot == EquipSlot.Weapon)
		{
			ChangeWeaponAsync(string.Empty, onLoad);
			return;
		}

		Feature.ArmorIds[slot] = string.Empty;
		PutOnBaseModelAsync(slot, onLoad);
	}

	/// <summary>
	/// The body's own look in slot: empty hands, a bare head, the bare body elsewhere.
	/// </summary>
	public void EquipBaseModel(EquipSlot slot)
	{
		if (slot == EquipSlot.Weapon)
		{
			ActorModel.SetWeapon(null);
			return;
		}

		CHeroModel model = HeroModel;
		if (model != null)
		{
			model.SetPart(slot.ToString(), GetBaseModel(slot), true);
		}
	}

	/// <summary>
	/// A costume is worn over the armour, which stays on out of sight; an empty id takes it off. A
	/// preview shows the costume without wearing it.
	/// </summary>
	public override void SetCostume(string id, bool isPreview = false)
	{
		PutOnCostume(id, isPreview, false, null);
	}

	public void SetCostumeAsync(string id, bool isPreview, Action onLoad)
	{
		PutOnCostume(id, isPreview, true, onLoad);
	}

	/// <summary>
	/// Shows the message the player sent with a donation over the hero, who makes a gesture.
	/// </summary>
	public void ChatAction(string msg)
	{
		SpeechBubble.CreateSpeech(this, msg);
		if (isIdle)
		{
			AnimationPlay("idle_02", "idle_01", 0.2f);
		}
	}

	/// <summary>
	/// Shows or hides the hero's model (screens of their own, like the team view, hide it).
	/// </summary>
	public void ToggleVisualModel(bool isShow)
	{
		VisualModel.gameObject.SetActive(isShow);
	}

	/// <summary>
	/// Stands idle on the field; isControl gives the player's input the hero back, or keeps it away (while a
	/// screen over the field is up).
	/// </summary>
	public void FieldStand(bool isControl)
	{
		FieldStand();
		PlayerControlManager.IsControl = isControl;
	}

	/// <summary>
	/// The team view's pose: standing idle, facing the camera.
	/// </summary>
	public void SetMyInfoPose()
	{
		FieldStand();
		ModelObject.transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Walks up to the NPC; onArrive runs once the hero stands in talking range, facing it.
	/// </summary>
	public void MoveToNpc(string npcId, Action onArrive)
	{
		CActor npc = AllActorList.Find(actor => actor is CNPC && actor.Status.ID == npcId);
		if (npc == null)
		{
			A2X.LogError("MoveToNpc no npc : " + npcId);
			return;
		}
		m_TouchTarget = npc;
		StartCoroutine(WalkTo(npc, onArrive));
	}

	private IEnumerator WalkTo(CActor target, Action onArrive)
	{
		AnimationPlay("run_01");
		while (target != null && Vector3.Distance(Position, target.Position) > TALK_RANGE)
		{
			Position = Vector3.MoveTowards(Position, target.Position, WALK_SPEED * Time.deltaTime);
			yield return null;
		}
		FieldStand();
		if (target == null)
			yield break;
		LookAtTarget(target.gameObject);
		Done(onArrive);
	}

	/// <summary>
	/// The player's hero walking into a field object (a lever, a key, a door, a guide) uses it; a door whose
	/// conditions are not met tells how it opens. Walking into a field monster fights it.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		CFieldMonster monster = other.GetComponentInParent<CFieldMonster>();
		if (this == PlayerHeros.Player && monster != null && DungeonScene.Instance != null)
		{
			DungeonScene.Instance.FieldBattleStart(monster);
			return;
		}
		TriggerObject trigger = other.GetComponentInParent<TriggerObject>();
		if (this != PlayerHeros.Player || trigger == null || trigger.IsIgonreTrigger)
		{
			return;
		}
		if (trigger.IsOpenCondition())
		{
			trigger.OnTrigger();
		}
		else
		{
			trigger.ShowOpenMethodString();
		}
	}

	private void PutOnArmor(string itemId, bool isAsync, Action onLoad)
	{
		ArmorInfo info = ArmorData.GetData(itemId);
		CHeroModel model = HeroModel;
		if (info == null || model == null)
		{
			Done(onLoad);
			return;
		}

		EquipSlot slot = GetArmorSlot(info.Type);
		Feature.ArmorIds[slot] = itemId;
		string resId = info.Model + GetGenderPostFix();
		if (isAsync)
		{
			model.SetPartAsync(slot.ToString(), resId, false, onLoad);
		}
		else
		{
			model.SetPart(slot.ToString(), resId, false);
		}
		RefreshArmorVisible();
	}

	private void PutOnBaseModelAsync(EquipSlot slot, Action onLoad)
	{
		CHeroModel model = HeroModel;
		if (model == null)
		{
			Done(onLoad);
			return;
		}

		model.SetPartAsync(slot.ToString(), GetBaseModel(slot), true, onLoad);
	}

	private void PutOnCostume(string id, bool isPreview, bool isAsync, Action onLoad)
	{
		if (!isPreview)
		{
			Feature.CostumeID = id;
		}

		CHeroModel model = HeroModel;
		if (model == null)
		{
			Done(onLoad);
			return;
		}

		string modelId = GetCostumeModel(id);
		string resId = string.IsNullOrEmpty(modelId) ? null : modelId + GetGenderPostFix();
		if (isAsync)
		{
			model.SetPartAsync(COSTUME_SLOT, resId, false, onLoad);
		}
		else
		{
			model.SetPart(COSTUME_SLOT, resId, false);
		}
		model.IsCostume = resId != null;
		RefreshArmorVisible();
	}

	// Armour is out of sight under a costume, and the helmet also when the player hides it.
	private void RefreshArmorVisible()
	{
		CHeroModel model = HeroModel;
		if (model == null)
		{
			return;
		}

		foreach (EquipSlot slot in ms_ArmorSlots)
		{
			bool show = !model.IsCostume && (slot != EquipSlot.Armor_Helmet || Feature.IsHelmet);
			model.ShowPart(slot.ToString(), show);
		}
	}

	private static void Done(Action onLoad)
	{
		if (onLoad != null)
		{
			onLoad();
		}
	}

	private string GetFaceModel(string faceType)
	{
		return string.IsNullOrEmpty(faceType) ? null : "Face" + GetGenderPostFix() + "_" + faceType;
	}

	private string GetHairModel(string hairStyle)
	{
		return string.IsNullOrEmpty(hairStyle) ? null : "Hair" + GetGenderPostFix() + "_" + hairStyle;
	}

	// The bare body of the slot, "Base_M_Armor_Body"; a bare head has nothing on it.
	private string GetBaseModel(EquipSlot slot)
	{
		if (slot == EquipSlot.Armor_Helmet)
		{
			return null;
		}
		return "Base" + GetGenderPostFix() + "_" + slot;
	}

	/// <summary>
	/// The CHARID of the player's ally shown in place of the hero; empty while the hero itself is
	/// shown.
	/// </summary>
	public string VisualAllyId = string.Empty;
	CActorModel m_VisualAllyModel;

	/// <summary>
	/// Shows the player's ally charId in place of the hero, holding the weapon it wears now; an id
	/// that is no ally of the player shows the hero again.
	/// </summary>
	public void SetAllyModel(string charId)
	{
		if (m_VisualAllyModel != null)
		{
			m_VisualAllyModel.transform.parent = null;
			Destroy(m_VisualAllyModel.gameObject);
		}
		m_VisualAllyModel = null;

		CAlly ally = PlayerAllyCharacterList.Find(charId);
		AllyCharacterInfo info = ally == null ? null : AllyCharacterData.GetData(ally.Status.ID);
		VisualAllyId = info == null ? string.Empty : charId;
		if (info != null)
		{
			m_VisualAllyModel = CActorModel.CreateActorModel(info.Model, gameObject);
			m_VisualAllyModel.name = "ally_model";
			EquipInvenItem weapon = ally.GetEquipedItem(EquipSlot.Weapon);
			if (weapon != null)
				m_VisualAllyModel.SetWeapon(GetWeaponModel(weapon.Id));
		}
		ActorModel.gameObject.SetActive(m_VisualAllyModel == null);
	}
}
