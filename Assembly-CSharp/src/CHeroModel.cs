using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hero's model: the base body of its gender ("Base_M", "Base_W") dressed in parts put on
/// one by one (face, hair, armour pieces, costume), each kept under the name of its slot.
/// </summary>
public class CHeroModel : CActorModel
{
	private Dictionary<string, GameObject> m_Parts = new Dictionary<string, GameObject>();
	// Slots whose part is bare skin (the face, the body where no armour is worn).
	private HashSet<string> m_SkinSlots = new HashSet<string>();
	private HashSet<string> m_HiddenSlots = new HashSet<string>();
	private Dictionary<string, string> m_PartMaterials = new Dictionary<string, string>();
	private string m_SkinMaterial;

	// A costume is worn: CHero keeps the armour under it out of sight.
	public bool IsCostume { get; set; }

	/// <summary>
	/// Builds the base body of gender ("Man", "Woman") as the child "model" of parent.
	/// </summary>
	public static CHeroModel CreateActorModel(string gender, GameObject parent)
	{
		string resId = "Base_" + char.ToUpper(gender[0]);
		GameObject go = ResourceDB.GetInstance(resId, Vector3.zero, Quaternion.identity, null);
		if (go == null)
		{
			A2X.Log("Can't find resoure : " + resId);
			return null;
		}

		return SetUpModel<CHeroModel>(go, parent);
	}

	/// <summary>
	/// Puts the part of model resId in slot in place of the one there; an empty id leaves the
	/// slot empty. isSkin: the part shows bare skin and takes the skin's colour.
	/// </summary>
	public void SetPart(string slot, string resId, bool isSkin)
	{
		Load(slot, resId, part => PutPart(slot, part, isSkin));
	}

	/// <summary>
	/// SetPart with the part loaded in the background; onLoad runs once it is on.
	/// </summary>
	public void SetPartAsync(string slot, string resId, bool isSkin, Action onLoad)
	{
		LoadAsync(slot, resId, part => PutPart(slot, part, isSkin), onLoad);
	}

	/// <summary>
	/// A hidden slot keeps its part, and parts put in it later, out of sight until shown again.
	/// </summary>
	public void ShowPart(string slot, bool show)
	{
		if (show)
		{
			m_HiddenSlots.Remove(slot);
		}
		else
		{
			m_HiddenSlots.Add(slot);
		}

		GameObject part;
		if (m_Parts.TryGetValue(slot, out part) && part != null)
		{
			part.SetActive(show);
		}
	}

	/// <summary>
	/// Colours the skin (the body itself, the face and the bare parts) with material materialId.
	/// </summary>
	public void SetSkinMaterial(string materialId)
	{
		m_SkinMaterial = materialId;
		Material material = LoadMaterial(materialId);
		if (material == null)
		{
			return;
		}

		foreach (Renderer rend in GetComponentsInChildren<Renderer>(true))
		{
			if (!IsInPart(rend.transform))
			{
				rend.material = material;
			}
		}
		foreach (string slot in m_SkinSlots)
		{
			GameObject part;
			if (m_Parts.TryGetValue(slot, out part))
			{
				SetMaterial(part, material);
			}
		}
	}

	/// <summary>
	/// Colours the part in slot, and parts put in it later, with material materialId.
	/// </summary>
	public void SetPartMaterial(string slot, string materialId)
	{
		m_PartMaterials[slot] = materialId;
		GameObject part;
		if (m_Parts.TryGetValue(slot, out part))
		{
			SetMaterial(part, LoadMaterial(materialId));
		}
	}

	/// <summary>
	/// Takes the costume off and shows the armour under it, the helmet as feature shows it
	/// (CHero.SetCostume puts the costume on again).
	/// </summary>
	public override void DetachCostume(CFeature feature = null)
	{
		IsCostume = false;
		PutPart(CHero.COSTUME_SLOT, null, false);
		foreach (string slot in new List<string>(m_HiddenSlots))
		{
			ShowPart(slot, slot != EquipSlot.Armor_Helmet.ToString() || feature == null || feature.IsHelmet);
		}
	}

	private void PutPart(string slot, GameObject part, bool isSkin)
	{
		GameObject old;
		if (m_Parts.TryGetValue(slot, out old))
		{
			m_Parts.Remove(slot);
			if (old != null)
			{
				old.transform.parent = null;
				Destroy(old);
			}
		}
		m_SkinSlots.Remove(slot);

		if (part == null)
		{
			return;
		}

		part.name = slot;
		part.transform.SetParent(transform, false);
		part.transform.localPosition = Vector3.zero;
		part.transform.localRotation = Quaternion.identity;
		UI_Utill.ChangeAllLayerMask(part, gameObject.layer);
		m_Parts[slot] = part;

		string materialId;
		if (isSkin)
		{
			m_SkinSlots.Add(slot);
			materialId = m_SkinMaterial;
		}
		else
		{
			m_PartMaterials.TryGetValue(slot, out materialId);
		}
		if (!string.IsNullOrEmpty(materialId))
		{
			SetMaterial(part, LoadMaterial(materialId));
		}

		part.SetActive(!m_HiddenSlots.Contains(slot));
	}

	// Whether t belongs to a part or to the weapon rather than to the body itself.
	private bool IsInPart(Transform t)
	{
		for (; t != null && t != transform; t = t.parent)
		{
			if (t.gameObject == Weapon || m_Parts.ContainsValue(t.gameObject))
			{
				return true;
			}
		}
		return false;
	}

	private static Material LoadMaterial(string materialId)
	{
		if (string.IsNullOrEmpty(materialId))
		{
			return null;
		}

		Material material = ResourceDB.GetResource<Material>(materialId, "material");
		if (material == null)
		{
			A2X.Log("Can't find material : " + materialId);
		}
		return material;
	}

	private static void SetMaterial(GameObject part, Material material)
	{
		if (part == null || material == null)
		{
			return;
		}

		foreach (Renderer rend in part.GetComponentsInChildren<Renderer>(true))
		{
			rend.material = material;
		}
	}
}
