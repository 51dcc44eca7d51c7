/*
 * Keeps this object under the character's bip bone horizontally while pinning its height to the
 * owner's root, every LateUpdate. Init must supply the owner and bone. BattlePosY records the
 * owner's position for the death check.
 */
using UnityEngine;

public class Footstepfix : MonoBehaviour
{
    private CActor owner;
    private Transform bip;
    private Transform dummy;
    private Vector3 opos;
    private float y;
	
    public Footstepfix()
    {
    }
	
    public void Init(CActor actor, Transform _bip)
    {
        this.owner = actor;
        this.bip = _bip;
    }
	
    public void BattlePosY(Vector3 pos)
    {
        this.y = pos.y;
        this.opos = this.owner.transform.position;
    }
	
    private void LateUpdate()
    {
        if (this.bip == null)
        {
            return;
        }
        Vector3 position = this.owner.transform.position;
        Vector3 position2 = this.bip.position;
        // In battle, once the owner is dead and its root has sunk below the recorded position,
        // this object follows the root fully instead of the bone.
        if (BattleManager.IsBattle && this.owner.Status.IsDie && position.y < this.opos.y)
        {
            base.transform.position = position;
            return;
        }
        base.transform.position = new Vector3(position2.x, position.y, position2.z);
    }
}
