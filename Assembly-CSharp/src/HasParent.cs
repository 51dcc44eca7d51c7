using System.Collections.Generic;
using UnityEngine;

// A helper object that belongs to one parent (an actor's HP bar, name label or tomb): at most one
// per parent, found through it. Helpers put under their type's root show and hide as a group.
public class HasParent<TParent, TSelf> : MonoBehaviour
	where TParent : Component
	where TSelf : HasParent<TParent, TSelf>
{
	static Dictionary<TParent, TSelf> ms_Items = new Dictionary<TParent, TSelf>();
	static GameObject ms_Root;

	protected TParent m_Parent;

	public static TSelf Find(TParent parent)
	{
		TSelf item;
		if (ReferenceEquals(parent, null) || !ms_Items.TryGetValue(parent, out item))
		{
			return null;
		}
		return item;
	}

	public static void Remove(TParent parent)
	{
		TSelf item = Find(parent);
		if (ReferenceEquals(item, null))
		{
			return;
		}

		ms_Items.Remove(parent);
		if (item != null)
		{
			Destroy(item.gameObject);
		}
	}

	// Shows or hides every helper of this type at once. A helper hidden on its own stays hidden.
	public static void Show(bool isShow)
	{
		if (ms_Root != null)
		{
			ms_Root.SetActive(isShow);
		}
	}

	// The object that the helpers of this type are put under, made under the given parent the first
	// time (again after a scene change has destroyed it), named name or after the type.
	protected static Transform GetRoot(Transform under, string name = null)
	{
		if (ms_Root == null)
		{
			ms_Root = new GameObject(name ?? typeof(TSelf).Name);
			ms_Root.transform.SetParent(under, false);
			ms_Root.layer = under.gameObject.layer;
		}
		return ms_Root.transform;
	}

	// Makes this the parent's helper; one the parent had before is removed.
	protected void Attach(TParent parent)
	{
		TSelf old = Find(parent);
		if (!ReferenceEquals(old, null) && !ReferenceEquals(old, this))
		{
			Remove(parent);
		}

		m_Parent = parent;
		ms_Items[parent] = (TSelf)this;
	}

	// A helper does not outlive its parent.
	protected virtual void LateUpdate()
	{
		if (m_Parent == null)
		{
			Destroy(gameObject);
		}
	}

	protected virtual void OnDestroy()
	{
		TSelf item;
		if (!ReferenceEquals(m_Parent, null) && ms_Items.TryGetValue(m_Parent, out item) && ReferenceEquals(item, this))
		{
			ms_Items.Remove(m_Parent);
		}
	}
}
