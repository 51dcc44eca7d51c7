using System;
using UnityEngine;

/// <summary>
/// An actor on the player's side: an ally character, or the hero (CHero) itself.
/// </summary>
public class CAlly : CActor
{
	private const string WEAPON_EFFECT = "WeaponEffect";
	// The weapon glows brighter at each of these reinforce steps: +3, +6, +9.
	private const int WEAPON_EFFECT_STEP = 3;
	private const int WEAPON_EFFECT_MAX = 3;

	// Ready as soon as the component is added: the creator sets it up right away.
	private CFeature m_Feature = new CFeature();

	// Reinforce level of the weapon shown, which WeaponEffect shows.
	public int WeaponLv;

	public CFeature Feature
	{
		get { return m_Feature; }
	}

	/// <summary>
	/// "_" and the gender's initial ("_M" for "Man", as in the "Base_M" model), for resources made
	/// per gender; empty for an actor with no gender.
	/// </summary>
	public override string GetGenderPostFix()
	{
		if (string.IsNullOrEmpty(Feature.Gender))
		{
			return string.Empty;
		}

		return "_" + char.ToUpper(Feature.Gender[0]);
	}

	/// <summary>
	/// The slot an armour of type (ArmorInfo.Type, an EquipSlot name) is worn in.
	/// </summary>
	public static EquipSlot GetArmorSlot(string type)
	{
		return type.ParseEnum<EquipSlot>();
	}

	/// <summary>
	/// The slot the item is worn in: a weapon in the hand, an armour where its Type says, an
	/// accessory in the accessory slot.
	/// </summary>
	public static EquipSlot GetEquipSlot(EquipInvenItem item)
	{
		if (item is WeaponItem)
		{
			return EquipSlot.Weapon;
		}
		if (item is AccessoryItem)
		{
			return EquipSlot.Accessory;
		}
		return GetArmorSlot(item.GetStaticInfo().Type);
	}

	/// <summary>
	/// The bag item this actor wears in slot, or null when it wears none there.
	/// </summary>
	public EquipInvenItem GetEquipedItem(EquipSlot slot)
	{
		if (string.IsNullOrEmpty(Status.CHARID))
		{
			return null;
		}

		foreach (InvenItem one in PlayerInventory.InvenItemList)
		{
			EquipInvenItem item = one as EquipInvenItem;
			if (item != null && item.equip_char == Status.CHARID && GetEquipSlot(item) == slot)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Wears the item in its slot, taking off what was there, and shows it: the weapon in the hand,
	/// a hero's armour on the body. A costume worn stays over it.
	/// </summary>
	public void EquipItem(EquipInvenItem item)
	{
		EquipSlot slot = GetEquipSlot(item);
		EquipInvenItem worn = GetEquipedItem(slot);
		if (worn != null && worn != item)
		{
			worn.equip_char = string.Empty;
			worn.is_equip = false;
		}
		item.equip_char = Status.CHARID;
		item.is_equip = true;

		if (slot == EquipSlot.Weapon)
		{
			WeaponLv = item.ItemLv;
			ChangeWeapon(item.Id);
			WeaponEffect();
		}
		else if (slot != EquipSlot.Accessory && this is CHero)
		{
			((CHero)this).ChangeArmor(item.Id);
		}

		if (!string.IsNullOrEmpty(Feature.CostumeID))
		{
			SetCostume(Feature.CostumeID);
		}
	}

	/// <summary>
	/// Takes off what is worn in slot: the hand is left empty, a hero's armour slot shows the bare
	/// body.
	/// </summary>
	public void UnEquipItem(EquipSlot slot)
	{
		EquipInvenItem worn = GetEquipedItem(slot);
		if (worn != null)
		{
			worn.equip_char = string.Empty;
			worn.is_equip = false;
		}

		if (slot == EquipSlot.Weapon)
		{
			WeaponLv = 0;
			ChangeWeapon(string.Empty);
		}
		else if (slot != EquipSlot.Accessory && this is CHero)
		{
			// CHero's own UnEquipItem changes only the look.
			((CHero)this).UnEquipItem(slot);
		}
	}

	/// <summary>
	/// Puts weapon itemId in the actor's hand; an empty id takes the weapon away.
	/// </summary>
	public void ChangeWeapon(string itemId)
	{
		Feature.WeaponId = itemId;
		ActorModel.SetWeapon(GetWeaponModel(itemId));
	}

	public void ChangeWeapon(WeaponInfo info)
	{
		ChangeWeapon(info != null ? info.Id : string.Empty);
	}

	/// <summary>
	/// Whether the actor's grade has opened the slot its skill sits in.
	/// </summary>
	public bool IsSkillActive(CSkill skill)
	{
		return IsSkillActive(skill.SkillInfo);
	}

	public void ChangeWeaponAsync(string itemId, Action onLoad)
	{
		Feature.WeaponId = itemId;
		ActorModel.SetWeaponAsync(GetWeaponModel(itemId), onLoad);
	}

	/// <summary>
	/// An ally in a costume is the costume's model; an empty id puts its own model back. A preview
	/// shows the costume without wearing it.
	/// </summary>
	public override void SetCostume(string id, bool isPreview = false)
	{
		if (!isPreview)
		{
			Feature.CostumeID = id;
		}

		string modelId = GetCostumeModel(id);
		if (string.IsNullOrEmpty(modelId))
		{
			AllyCharacterInfo allyInfo = AllyCharacterData.GetData(Status.ID);
			if (allyInfo == null)
			{
				A2X.LogError("error AllyCharacterData : " + Status.ID);
				return;
			}
			modelId = allyInfo.Model;
		}

		ActorModel.ChangeActorModel(modelId);
		// The weapon went with the old model.
		ActorModel.SetWeapon(GetWeaponModel(Feature.WeaponId));
		WeaponEffect();
		ReplayAnimation();
	}

	/// <summary>
	/// Makes the weapon shown glow as its reinforce level (WeaponLv) has earned.
	/// </summary>
	public void WeaponEffect()
	{
		GameObject weapon = VisualModel != null ? VisualModel.Weapon : null;
		if (weapon == null)
		{
			return;
		}

		Transform old = weapon.transform.FindChild(WEAPON_EFFECT);
		if (old != null)
		{
			old.parent = null;
			Destroy(old.gameObject);
		}

		int step = Mathf.Min(WeaponLv / WEAPON_EFFECT_STEP, WEAPON_EFFECT_MAX);
		if (step <= 0)
		{
			return;
		}

		GameObject effect = ResourceDB.GetInstance("EF_Weapon_0" + step);
		if (effect == null)
		{
			return;
		}
		effect.name = WEAPON_EFFECT;
		effect.transform.SetParent(weapon.transform, false);
		effect.transform.localPosition = Vector3.zero;
		effect.transform.localRotation = Quaternion.identity;
		UI_Utill.ChangeAllLayerMask(effect, weapon.layer);
	}

	/// <summary>
	/// The model resource of weapon itemId; null for an empty or unknown id.
	/// </summary>
	protected static string GetWeaponModel(string itemId)
	{
		WeaponInfo info = WeaponData.GetData(itemId);
		return info != null ? info.Model : null;
	}

	protected static string GetCostumeModel(string costumeId)
	{
		CostumeInfo info = CostumeData.GetData(costumeId);
		return info != null ? info.Model : null;
	}

	/// <summary>
	/// Plays the clip in play again, on a model whose content was just replaced.
	/// </summary>
	protected void ReplayAnimation()
	{
		if (!string.IsNullOrEmpty(playAnimation) && m_Animation != null && m_Animation.GetClip(playAnimation) != null)
		{
			m_Animation.Play(playAnimation);
		}
	}
}
