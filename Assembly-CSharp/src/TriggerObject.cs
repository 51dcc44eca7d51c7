/*
 * Base class for level triggers such as keys, gates, levers and similar devices, which register in
 * TriggerManager.ms_Triggers by m_Index. SwitchOn records whether a key is held in the shared
 * TriggerManager.ms_Keys, then plays the "open" clip forward or backward, or an idle clip when
 * forced. It also toggles a gate's collider and the effect child. OnTrigger sends
 * TriggerManager.Req_Trigger and starts a timed ignore window. IsOpenCondition checks
 * m_OpenConditions against the registry and ms_Keys, and ShowOpenMethodString explains in a speech
 * bubble what is needed.
 */
using System;
using System.Collections.Generic;
using Dalsanex.Net.Constants;
using UnityEngine;

public class TriggerObject : MonoBehaviour
{
	/// <summary>
	/// A Condition's index names another trigger in the registry. Its status is the on or off state
	/// required of a non-key trigger, while key triggers only need to be held.
	/// </summary>
	public class Condition
	{
		public int index;
		public bool status;
	}

    public int m_Index;                             ///< 트리거 인덱스.
    public TriggerObjectTypes m_TriggerType = TriggerObjectTypes.MONSTER_KEY;  ///< 트리거 타입.

    [HideInInspector]
    public List<Condition> m_OpenConditions = new List<Condition>();      ///< 여는 조건 인덱스.
    public List<TriggerObject> m_Conditions = new List<TriggerObject>();
    public List<TriggerObject> m_AutoFire = new List<TriggerObject>();

    protected bool m_IsSwitchOn = false;
    /// <summary>
    /// Set by SetIgnoreTrigger and cleared by its delayed callback. While it is set, OnTrigger and
    /// ShowOpenMethodString do nothing.
    /// </summary>
    protected bool m_IsIgonreTrigger = false;

    public bool IsSwitchOn
    {
        get { return m_IsSwitchOn; }
    }

    public bool IsIgonreTrigger
    {
        get { return m_IsIgonreTrigger; }
    }

    /// <summary>
    /// 트리거 작동 모션(Ex:문이 열리는 애니메이션) 플래그
    /// </summary>
    public bool IsPlayingActivateMotion { get; set; } // 트리거 작동 모션 플래그

    protected virtual void Start()
    {
        // AlwaysAnimate lets door animations run even when the object is off screen.
        if (gameObject.GetComponent<Animation>() != null)
            gameObject.GetComponent<Animation>().cullingType = AnimationCullingType.AlwaysAnimate;
    }

    /// <summary>
    /// Without an Animation component only a key's hold is kept, and the state is not stored.
    /// </summary>
    public virtual void SwitchOn(bool isOn, bool isForce = false)
    {
        // A key counts as held while it is on.
        if (m_TriggerType == TriggerObjectTypes.KEY || m_TriggerType == TriggerObjectTypes.MONSTER_KEY)
        {
            // Removing first means a repeated on call leaves one entry and an off call leaves
            // none.
            TriggerManager.ms_Keys.Remove(m_Index);
            if (isOn)
                TriggerManager.ms_Keys.Add(m_Index);
        }

        if (GetComponent<Animation>() == null)
            return;

        m_IsSwitchOn = isOn;

        // "open" is the only clip used for normal moves. Closing plays it backward.
        var anim = GetComponent<Animation>()["open"];
        if (isOn)
        {
            AnimationClip idle2Clip = GetComponent<Animation>().GetClip("idle2");
            // A forced on plays idle2 directly, with no open motion or sound, when that clip
            // exists. Otherwise it falls through to the normal open.
            if (isForce == true && idle2Clip != null)
            {
                GetComponent<Animation>().Play("idle2");
            }
            else
            {
                anim.normalizedSpeed = 1.0f;
                anim.speed = 1.0f;
                // Time 0 with speed 1 restarts the open clip from its first frame.
                anim.time = 0f;
                GetComponent<Animation>().Play("open");

                if (GetComponent<AudioSource>() != null)
                {
                    AudioLive.PlayClip(GetComponent<AudioSource>().clip);
                }
            }
        }
        else
        {
            // A forced off plays "idle", or "idle1" when there is no "idle" clip.
            if (isForce == true)
            {
                if (GetComponent<Animation>().GetClip("idle") != null)
                {
                    GetComponent<Animation>().Play("idle");
                }
                else
                {
                    GetComponent<Animation>().Play("idle1");
                }
            }
            else
            {
                anim.normalizedSpeed = 1.0f;
                // Negative speed, starting at the clip's length, plays "open" backward from its
                // last frame, which closes it.
                anim.speed = -1.0f;
                anim.time = anim.length;
                GetComponent<Animation>().Play("open");
            }
        }

        if (m_TriggerType == TriggerObjectTypes.GATE)
        {
            Collider collider = GetComponentInChildren<Collider>();
            if (collider)
            {
                // A gate's first child collider blocks passage only while the gate is closed.
                collider.enabled = !isOn;
            }
        }

        SetTriggerEffect(!isOn);
    }

    public virtual void OnTrigger()
    {
        if (m_IsIgonreTrigger == true)
            return;

        // A key is picked up by hiding it. Any other type stops the player and pauses control
        // before the request is sent.
        if (m_TriggerType == TriggerObjectTypes.KEY)
            gameObject.SetActive(false);
        else
        {
            PlayerHeros.Player.FieldStand();
            PlayerControlManager.Pause();
        }

        TriggerManager.Req_Trigger(m_Index);

        // The five-second window stops repeated requests while the player stays in contact.
        SetIgnoreTrigger(5f);
    }

    public void SetIgnoreTrigger(float ignoreTime)
    {
        m_IsIgonreTrigger = true;
        // Each call schedules its own reset. For example, a 5-second call followed one second
        // later by a 3-second call clears the flag at 4 seconds.
        DelayedCall.delayCall(ignoreTime, delegate ()
        {
            m_IsIgonreTrigger = false;
        });
    }

    protected void SetTriggerEffect(bool isOn)
    {
        Transform effectTarget = transform.Find("trigger_effect");
        if (effectTarget != null)
            effectTarget.gameObject.SetActive(isOn);
    }

    public bool IsOpenCondition()
    {
        // A trigger with no conditions is always open.
        if (m_OpenConditions.Count <= 0)
            return true;

        foreach (Condition cond in m_OpenConditions)
        {
            // Conditions that name an unregistered trigger are skipped, so they never block.
            if (!TriggerManager.ms_Triggers.ContainsKey(cond.index))
                continue;

            TriggerObject t = TriggerManager.ms_Triggers[cond.index];

            if (t.m_TriggerType == TriggerObjectTypes.KEY || t.m_TriggerType == TriggerObjectTypes.MONSTER_KEY)
            {
                // For key conditions the status is ignored, and only the key's presence in ms_Keys
                // counts.
                if (!TriggerManager.ms_Keys.Contains(cond.index))
                    return false;
            }
            else if (t.IsSwitchOn != cond.status)
                return false;
        }

        return true;
    }

    public void ShowOpenMethodString()
    {
        if (m_IsIgonreTrigger)
            return;

        // The message lists one line per registered condition, including conditions already met.
        string str = GetErrorString();
        SpeechBubble.CreateSpeech(transform, str, 5.0f);

        SetIgnoreTrigger(5f);
    }

    string GetErrorString()
    {
        string str = string.Empty;

        foreach (Condition cond in m_OpenConditions)
        {
            if (!TriggerManager.ms_Triggers.ContainsKey(cond.index))
                continue;

            TriggerObject tri = TriggerManager.ms_Triggers[cond.index];

            // Entries are joined with newlines. For example, lever then key conditions give the
            // lever line, a newline, then the key line.
            if (!str.IsNullOrEmpty())
                str += "\n";

            str += GetErrorString(tri.m_TriggerType);
        }

        return str;
    }

    string GetErrorString(TriggerObjectTypes type)
    {
        string str = string.Empty;

        // Types not listed, gates among them, give an empty string.
        switch (type)
        {
            case TriggerObjectTypes.KEY: 
            case TriggerObjectTypes.MONSTER_KEY:
                str = LocalizeManager.Translate("이 문에 맞는 열쇠가 필요해.");
                break;

            case TriggerObjectTypes.LEVER:
                str = LocalizeManager.Translate("이 문은 레버를 당겨야 열려.");
                break;

            case TriggerObjectTypes.OBELISK:
            case TriggerObjectTypes.DYNAMITE:
                str = LocalizeManager.Translate("문을 여는 장치를 찾아 작동시켜야돼.");
                break;
        }

        return str;
    }
}
