/*
 * Shows a button trigger as one of two child objects, "off" and "on". SwitchOn replaces the base
 * logic without calling it, so no key tracking or animation happens here. It records the state,
 * swaps which child is active, plays a stone on or off sound, and shows the "trigger_effect" child
 * only while the button is off.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 버튼 타입 트리거.
/// </summary>
public class ButtonTriggerObject : TriggerObject
{
    public List<ButtonTriggerObject> m_Group = new List<ButtonTriggerObject>();

    private GameObject m_Off;
    private GameObject m_On;

    private void Awake()
    {
        if (m_Off == null || m_On == null)
            Init();
    }

    private void Init()
    {
        m_Off = transform.Find("off").gameObject;
        m_On = transform.Find("on").gameObject;
    }

    public override void SwitchOn(bool isOn, bool isForce = false)
    {
        m_IsSwitchOn = isOn;

        // The children are also looked up here, so SwitchOn works if it is called before Awake has
        // filled them in.
        if (m_Off == null || m_On == null)
            Init();

        m_Off.SetActive(!isOn);
        m_On.SetActive(isOn);

        if (isOn)
            AudioLive.PlayClip("stone_on", true);
        else
            AudioLive.PlayClip("stone_off", true);

        SetTriggerEffect(!isOn);
    }
}
