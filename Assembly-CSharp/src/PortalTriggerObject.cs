/*
 * Treats a portal's on or off state as its GameObject's active flag. The base key and animation
 * handling is skipped.
 */
using UnityEngine;

/// <summary>
/// 차원 문 트리거.
/// </summary>
public class PortalTriggerObject : TriggerObject
{
    public Transform m_TargetPosition;

    public override void SwitchOn(bool isOn, bool isForce = false)
    {
        m_IsSwitchOn = isOn;
        gameObject.SetActive(isOn);
    }
}
