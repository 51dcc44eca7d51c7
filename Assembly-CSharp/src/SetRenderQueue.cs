/*
 * At Start, sets the render queue to 2900 on every shared material of all child renderers,
 * inactive ones included, and logs each one.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour {
	// Use this for initialization
	void Start () {

		A2X.Log("[ SetRenderQueue ]");

		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>(true);

		for ( int i=0; i<renderers.Length; i++)
		{
			for ( int j=0; j<renderers[i].sharedMaterials.Length; j++)
			{
				// Empty material slots are skipped. Because the materials are shared, other
				// objects that use them change too.
				if ( renderers[i].sharedMaterials[j] != null )
				{
					renderers[i].sharedMaterials[j].renderQueue = 2900;
					A2X.Log( renderers[i].gameObject.name + " - " + renderers[i].sharedMaterials[j].renderQueue );
				}
			}
		}
	}
}
