using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The child named "model" of an actor: the instanced model with its "*_dummy" points, its
/// Animation and its shadow.
/// </summary>
public class CActorModel : MonoBehaviour
{
	protected DummObjects m_Dummys = new DummObjects();
	public GameObject m_Shadow;

	private const string WEAPON_SLOT = "weapon";

	private Animation m_Animation;
	private GameObject m_Weapon;
	// The newest load asked for in each slot.
	private Dictionary<string, int> m_Loads = new Dictionary<string, int>();
	private int m_LoadCount;

	public Animation Animation
	{
		get
		{
			if (m_Animation == null)
			{
				m_Animation = GetComponent<Animation>();
			}
			return m_Animation;
		}
	}

	/// <summary>
	/// Builds the model of resource resId as the child "model" of parent, the same way as
	/// CViewerModel; null, and logged, when the resource cannot be instanced.
	/// </summary>
	public static CActorModel CreateActorModel(string resId, GameObject parent)
	{
		GameObject go = ResourceDB.GetInstance(resId, Vector3.zero, Quaternion.identity, null);
		if (go == null)
		{
			A2X.Log("Can't find resoure : " + resId);
			return null;
		}

		return SetUpModel<CActorModel>(go, parent);
	}

	/// <summary>
	/// The steps every model goes through: named "model", its "Indicate" hidden, put under parent
	/// facing the parent's way, then its component added, which collects the dummies.
	/// </summary>
	protected static T SetUpModel<T>(GameObject go, GameObject parent) where T : CActorModel
	{
		go.name = "model";
		Transform indicate = go.transform.FindChild("Indicate");
		if (indicate != null)
		{
			indicate.gameObject.SetActive(false);
		}
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		// A model made for an actor already standing somewhere stands where the actor does.
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;

		return go.AddComponent<T>();
	}

	protected virtual void Awake()
	{
		m_Dummys.FindDummysInObject(transform);
		if (m_Shadow == null)
		{
			m_Shadow = FindShadow(transform);
		}
	}

	/// <summary>
	/// The weapon in the model's hand; null when it holds none.
	/// </summary>
	public GameObject Weapon
	{
		get { return m_Weapon; }
	}

	/// <summary>
	/// Puts the weapon of model resId in the model's hand; an empty id leaves the hand empty.
	/// </summary>
	public void SetWeapon(string resId)
	{
		Load(WEAPON_SLOT, resId, AttachWeapon);
	}

	/// <summary>
	/// SetWeapon with the model loaded in the background; onLoad runs once it is in the hand.
	/// </summary>
	public void SetWeaponAsync(string resId, Action onLoad)
	{
		LoadAsync(WEAPON_SLOT, resId, AttachWeapon, onLoad);
	}

	/// <summary>
	/// Instances resId (null for an empty id) and hands it to put, as the newest load of slot.
	/// </summary>
	protected void Load(string slot, string resId, Action<GameObject> put)
	{
		m_Loads[slot] = ++m_LoadCount;
		put(Instance(resId));
	}

	/// <summary>
	/// Load in the background. A load that ends after a newer one of the same slot was asked for,
	/// or after the model is gone, is thrown away; onLoad runs in every case, so a waiting caller
	/// goes on.
	/// </summary>
	protected void LoadAsync(string slot, string resId, Action<GameObject> put, Action onLoad)
	{
		int load = ++m_LoadCount;
		m_Loads[slot] = load;

		if (string.IsNullOrEmpty(resId))
		{
			put(null);
			if (onLoad != null)
			{
				onLoad();
			}
			return;
		}

		ResourceDB.GetInstanceAsync(resId, delegate (GameObject go)
		{
			if (go == null)
			{
				A2X.Log("Can't find resoure : " + resId);
			}
			else if (this == null || m_Loads[slot] != load)
			{
				Destroy(go);
			}
			else
			{
				put(go);
			}

			if (onLoad != null)
			{
				onLoad();
			}
		}, Vector3.zero, Quaternion.identity, null);
	}

	private static GameObject Instance(string resId)
	{
		if (string.IsNullOrEmpty(resId))
		{
			return null;
		}

		GameObject go = ResourceDB.GetInstance(resId, Vector3.zero, Quaternion.identity, null);
		if (go == null)
		{
			A2X.Log("Can't find resoure : " + resId);
		}
		return go;
	}

	// The hand is the "weapon" dummy, or the model itself when it has none.
	private void AttachWeapon(GameObject weapon)
	{
		if (m_Weapon != null)
		{
			// Detached at once, so nothing finds the old weapon in the hand before it is gone.
			m_Weapon.transform.parent = null;
			Destroy(m_Weapon);
		}
		m_Weapon = weapon;
		if (weapon == null)
		{
			return;
		}

		Transform hand = m_Dummys.GetDummy(WEAPON_SLOT);
		weapon.name = WEAPON_SLOT;
		weapon.transform.SetParent(hand != null ? hand : transform, false);
		weapon.transform.localPosition = Vector3.zero;
		weapon.transform.localRotation = Quaternion.identity;
		UI_Utill.ChangeAllLayerMask(weapon, gameObject.layer);
	}

	/// <summary>
	/// Null, and logged, when the model has no such dummy.
	/// </summary>
	public Transform GetDummy(string dummyName)
	{
		return m_Dummys.GetDummy(dummyName);
	}

	/// <summary>
	/// Puts the clips of the animation set animType, a resource whose Animation holds them, on this
	/// model; a clip of the same name is replaced.
	/// </summary>
	public void SetAnimationClips(string animType)
	{
		GameObject animSet = ResourceDB.GetResource(animType);
		Animation source = animSet != null ? animSet.GetComponent<Animation>() : null;
		if (source == null || Animation == null)
		{
			A2X.LogError("SetAnimationClips : no animation set " + animType);
			return;
		}

		CopyClips(source);
	}

	/// <summary>
	/// Rebuilds the model in place from resource id: this component, which the actor holds, and
	/// the shadow stay; the old content gives way to the new one's, with its dummies and clips.
	/// </summary>
	public void ChangeActorModel(string id)
	{
		GameObject source = ResourceDB.GetInstance(id, transform.position, transform.rotation, null);
		if (source == null)
		{
			A2X.Log("Can't find resoure : " + id);
			return;
		}

		// Children are listed first, as moving them changes the hierarchy being walked.
		List<Transform> oldChildren = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (m_Shadow == null || child != m_Shadow.transform)
			{
				oldChildren.Add(child);
			}
		}
		// Detached at once, so the dummy search below no longer sees them before they are gone.
		foreach (Transform child in oldChildren)
		{
			child.parent = null;
			Destroy(child.gameObject);
		}

		List<Transform> newChildren = new List<Transform>();
		foreach (Transform child in source.transform)
		{
			newChildren.Add(child);
		}
		foreach (Transform child in newChildren)
		{
			child.SetParent(transform, false);
		}

		// "Indicate" only marks the model in the editor, as on every new model.
		Transform indicate = transform.FindChild("Indicate");
		if (indicate != null)
		{
			indicate.gameObject.SetActive(false);
		}

		Animation sourceAnimation = source.GetComponent<Animation>();
		if (sourceAnimation != null && Animation != null)
		{
			CopyClips(sourceAnimation);
		}

		Destroy(source);
		m_Dummys.FindDummysInObject(transform);
	}

	/// <summary>
	/// A plain model wears no costume, so there is nothing to take off; models that dress
	/// override this.
	/// </summary>
	public virtual void DetachCostume(CFeature feature = null)
	{
	}

	private void CopyClips(Animation source)
	{
		foreach (AnimationState state in source)
		{
			Animation.AddClip(state.clip, state.name);
		}
	}

	private static GameObject FindShadow(Transform parent)
	{
		foreach (Transform child in parent)
		{
			if (child.name.ToLower().Contains("shadow"))
			{
				return child.gameObject;
			}

			GameObject found = FindShadow(child);
			if (found != null)
			{
				return found;
			}
		}

		return null;
	}
}
