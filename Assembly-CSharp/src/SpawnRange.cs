/*
 * Draws a wire sphere of radius Range at the object's position as an editor gizmo.
 */
using UnityEngine;

public class SpawnRange : MonoBehaviour {
    public float Range = 1;

    public void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(this.transform.position, this.Range);
    }
}
