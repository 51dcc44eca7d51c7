/*
 * Drives a moving platform whose TweenPosition and TweenRotation play alternately backward and
 * forward, with a Move every time the pending delay runs out. OnMoveDone queues the next Move
 * after 3.5 seconds. EnterPlayer parents the player to the platform and moves it on after 1.5
 * seconds, and leaving the trigger unparents the player half a second later. DockingLand makes a
 * landing collider passable and disables the sensor that fired, until the next Move undoes the
 * docking.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveLandTrigger : MonoBehaviour
{
    private bool bReverseMove;

    private Transform m_OrgParent;
    private TweenPosition m_TweenPos;
    private TweenRotation m_TweenRot;
    [HideInInspector]
    public bool CharacterIsIn = false;
    private Collider dockingLandSensor;

    private List<Collider> sensors = new List<Collider>();

    void Awake()
    {
        m_TweenPos = GetComponent<TweenPosition>();
        m_TweenRot = GetComponent<TweenRotation>();
        // Both tweens start disabled, so the platform stays still until the first Move plays them.
        m_TweenPos.enabled = false;
        m_TweenRot.enabled = false;
    }
    void Start()
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            if (child.name == "sensor")
            {
                sensors.Add(child.GetComponent<Collider>());
            }
        }

        // Start queues the first departure.
        OnMoveDone();
    }

    public void OnMoveDone()
    {
        // The check stops repeated calls from stacking several pending Moves.
        if (IsInvoking("Move") == false)
        {
            Invoke("Move", 3.5f);
        }
    }

    private void Move()
    {
        // Before leaving, the docked landing collider becomes solid again and is forgotten.
        if (dockingLandSensor != null)
        {
            dockingLandSensor.isTrigger = false;
            dockingLandSensor = null;
        }

        // The flag starts false, so the first Move plays the tweens in reverse, the next one
        // forward, and so on.
        bReverseMove = !bReverseMove;
        if (bReverseMove == true)
        {
            m_TweenPos.PlayReverse();
            m_TweenRot.PlayReverse();
        }
        else
        {
            m_TweenPos.PlayForward();
            m_TweenRot.PlayForward();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // The player is unparented half a second after leaving the trigger.
            Invoke("ExitPlayer", 0.5f);
        }
    }

    public void EnterPlayer()
    {
        // The player's previous parent is saved so that ExitPlayer can restore it.
        m_OrgParent = PlayerHeros.Player.transform.parent;
        PlayerHeros.Player.transform.parent = transform;
        CharacterIsIn = true;
        PlayerControlManager.Pause();

        CancelInvoke("Move");
        // Any pending Move is replaced, so the platform leaves 1.5 seconds after boarding instead
        // of waiting out the longer delay.
        Invoke("Move", 1.5f);
    }

    public void ExitPlayer()
    {
        PlayerHeros.Player.transform.parent = m_OrgParent;
        CharacterIsIn = false;
    }

    public void DockingLand(Collider sensorLand, Collider sensorTrigger)
    {
        dockingLandSensor = sensorLand;
        dockingLandSensor.isTrigger = true;

        foreach (var sensor in sensors)
        {
            // Only the sensor that caused the docking is disabled, and all the others are enabled
            // again.
            if (sensor == sensorTrigger)
            {
                sensor.enabled = false;
            }
            else
            {
                sensor.enabled = true;
            }
        }
    }
}
