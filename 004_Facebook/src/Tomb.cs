using UnityEngine;

// The tomb left where an actor died, with its name tag. It goes when the actor is alive again or
// gone.
public class Tomb : HasParent<CActor, Tomb>
{
	public static Tomb CreateTomb(CActor actor)
	{
		GameObject go = ResourceDB.GetInstance("Tomb", actor.Position, actor.transform.rotation, null);
		UI_Utill.ChangeAllLayerMask(go, actor.gameObject.layer);

		Tomb tomb = go.GetComponent<Tomb>();
		tomb.Attach(actor);
		TombTag.Create(tomb, actor.Status.NAME);
		return tomb;
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();
		if (m_Parent != null && !m_Parent.Status.IsDie)
		{
			Remove(m_Parent);
		}
	}

	protected override void OnDestroy()
	{
		HasParent<Tomb, TombTag>.Remove(this);
		base.OnDestroy();
	}
}
