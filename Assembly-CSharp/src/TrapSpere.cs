/*
 * Holds an inspector-set object reference and a wait time that defaults to 2 seconds; no behavior
 * is defined.
 */
using UnityEngine;

public class TrapSpere : MonoBehaviour {

    public GameObject m_TriggerObject; // 소환물
    public float m_WaitTime = 2f;
}
