using UnityEngine;

// The tomb left where an actor died, with its name tag. It goes when the actor is gone, and, when
// removeOnRevive, as soon as the actor is alive again. A tomb for a wipeout the server reported
// (the actor's status here is not dead) stays until it is removed.
public class Tomb : HasParent<CActor, Tomb>
{
	bool m_RemoveOnRevive = true;

	public static Tomb CreateTomb(CActor actor, bool removeOnRevive = true)
	{
		GameObject go = ResourceDB.GetInstance("Tomb", actor.Position, actor.transform.rotation, null);
		UI_Utill.ChangeAllLayerMask(go, actor.gameObject.layer);

		Tomb tomb = go.GetComponent<Tomb>();
		tomb.m_RemoveOnRevive = removeOnRevive;
		tomb.Attach(actor);
		TombTag.Create(tomb, actor.Status.NAME);
		return tomb;
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();
		if (m_RemoveOnRevive && m_Parent != null && !m_Parent.Status.IsDie)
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
