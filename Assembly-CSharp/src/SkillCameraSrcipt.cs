/*
 * Plays a randomly chosen skill camera animation around a target. The static entry loads the
 * SkillCamera prefab, finds this component on a child, sets its target and picks a clip whose name
 * contains the requested type. While it exists it follows the target each frame by moving its
 * parent, and it keeps PlayerControlManager.CamDummy hidden. Destroying it restores the dummy,
 * zeroes A_Dummy's local position and returns the camera to centre.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillCameraSrcipt : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it refers to the skill camera currently alive.
    /// </summary>
    public static SkillCameraSrcipt Instance = null;
    public enum CameraTypes
    {
        Ally = 0,
        Center,
        Far,
        Near,
        Team,
    }

    public GameObject m_FollowObject;
    public Camera m_BattleCamera;
    public Camera m_SkillCamera;
    public Animation m_Animaiton;

    [HideInInspector]
    public bool m_IsFollow = true;

    public static void PlaySkillCameraAnimation(GameObject target, BaseSkillInfo skillInfo)
    {
        CameraTypes type = ConvertType(skillInfo);
        PlaySkillCameraAnimation(target, type);
    }

    public static void PlaySkillCameraAnimation(GameObject target, SkillCameraSrcipt.CameraTypes type)
    {
        string path = "Prefabs/In_Asset/_Camera/SkillCamera";
        GameObject camObj = (GameObject)Instantiate(ResourceDB.GetResource(path));

        SkillCameraSrcipt cam = camObj.GetComponentInChildren<SkillCameraSrcipt>();
        cam.m_FollowObject = target;
        cam.RandomPlayAnimation(type);

        AutoResolution.SetResolution(camObj, true);
    }
    /// <summary>
    /// Order matters: team skills come before ally targeting, which comes before cast position, so
    /// a team skill aimed at allies still gets Team. Any cast position other than the three listed
    /// falls back to Near.
    /// </summary>
    public static SkillCameraSrcipt.CameraTypes ConvertType(BaseSkillInfo skillInfo)
    {
        if (skillInfo is TeamSkillInfo)
        {
            return CameraTypes.Team;
        }

        SkillLevelEffect info = skillInfo.GetLevelEffect(1);
        if (info.GetMainEffect().IsAllyTarget)
        {
            return CameraTypes.Ally;
        }

        SkillVisualInfo visual = SkillVisualData.GetData(skillInfo.Id);

        switch (visual.eCastPosition)
        {
            case CastPositions.Center:
                return CameraTypes.Center;
            case CastPositions.Far:
                return CameraTypes.Far;
            case CastPositions.Near:
                return CameraTypes.Near;
        }

        return CameraTypes.Near;
    }

    void Awake()
    {
        Instance = this;
        m_Animaiton = GetComponent<Animation>();

        PlayerControlManager.CamDummy.SetActive(false);
    }

    void OnDestroy()
    {
        Instance = null;
        PlayerControlManager.CamDummy.SetActive(true);
        PlayerControlManager.A_Dummy.transform.localPosition = Vector3.zero;
        CActor.ReturnCameraToCenter();
    }

    void Update()
    {
        if (m_IsFollow && m_FollowObject != null)
        {
            // The parent is moved because this component sits on a child of the instantiated
            // prefab.
            transform.parent.position = m_FollowObject.transform.position;            
        }
    }

    public void RandomPlayAnimation(CastPositions pos, bool isBuffSkill = false)
    {
        string animId = string.Empty;
        List<string> animList = new List<string>();

        // Clips are matched by name substring; with CameraTypes.Far, every clip whose name
        // contains "Far" is a candidate, while buff skills use clips containing "Ally".
        foreach (AnimationState anim in m_Animaiton)
        {
            if (isBuffSkill)
            {
                if (anim.name.Contains("Ally"))
                {
                    animList.Add(anim.name);
                }
            }
            else
            {
                if (anim.name.Contains(pos.ToString()))
                {
                    animList.Add(anim.name);
                }
            }
        }

        animId = animList.Random() as string;
        PlayAnimation(animId);
    }

    public void RandomPlayAnimation(SkillCameraSrcipt.CameraTypes type)
    {
        string animId = string.Empty;
        List<string> animList = new List<string>();

        foreach (AnimationState anim in m_Animaiton)
        {
            if (anim.name.Contains(type.ToString()))
            {
                animList.Add(anim.name);
            }
        }

        animId = animList.Random() as string;
        PlayAnimation(animId);
    }

    public void PlayAnimation(string animId)
    {
        m_Animaiton.clip = m_Animaiton.GetClip(animId);
        m_Animaiton.Play();
    }
    public bool IsPlaying()
    {
        return m_Animaiton.isPlaying;
    }

    public void Destroy()
    {
        // Destroys the whole prefab root, not just this child.
        Destroy(transform.parent.gameObject);
    }
}
