using UnityEngine;

/// <summary>
/// A character's 3D model shown in the UI: the frame's camera draws the actor set into m_txtrModel.
/// </summary>
public class ModelFrame3D : MonoBehaviour
{
	public UITexture m_txtrModel;

	// isEffect plays the actor's appearing effect as it comes in.
	public void setActor(CActor actor, bool isEffect = true)
	{
		m_txtrModel.gameObject.SetActive(true);
		if (isEffect)
			actor.PlaySpawnEffect(actor.transform.position);
	}

	public void setEmpty()
	{
		m_txtrModel.gameObject.SetActive(false);
	}
}
