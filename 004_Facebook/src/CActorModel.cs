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

	private Animation m_Animation;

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

	protected virtual void Awake()
	{
		m_Dummys.FindDummysInObject(transform);
		if (m_Shadow == null)
		{
			m_Shadow = FindShadow(transform);
		}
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
