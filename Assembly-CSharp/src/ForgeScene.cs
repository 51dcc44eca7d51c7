/*
 * Drives the additively loaded "Forge" scene through a single static Instance. On first use,
 * ExistCheckAndAction loads the scene and stores the callback, which Start runs once the scene's
 * object exists; later calls run the callback at once. StartScene and RewindScene cross-fade the
 * Animator between its start and idle states, and OnSetResult hands a finish callback to the
 * animator's CustomAnimationEvent. CameraAni plays a legacy Animation clip on the scene camera,
 * forward or reversed, and keeps a wait indicator up until the clip's length has passed before
 * calling the step callback. DestroyRoom and OnDestroy tear down the instance, the bake light and
 * the static reference.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SceneManagement;

public class ForgeScene : MonoBehaviour {

    public enum CAM_ANI_TYPE
    {
        CAT_NONE = 0,
        CAT_USER,
        CAT_ALLY,
        CAT_FRIEND
    }

    public GameObject   BakeLight;
    public Camera       m_Camera;
    public Animator     m_Animator;

    public static ForgeScene    Instance { get; set; }
    /// <summary>
    /// Only one pending callback is held, so a second ExistCheckAndAction before Start replaces the
    /// first.
    /// </summary>
    private static Action created = null;

    public static void ExistCheckAndAction(System.Action action)
    {
        if (Instance == null)
        {
            SceneManager.LoadScene("Forge", LoadSceneMode.Additive);
            // Stored rather than run, because the additively loaded scene's objects only exist on
            // a later frame; Start runs it and then clears it.
            created = action;
        }
        else
        {
            if (action != null)
            {
                action();
            }
        }
    }

    public static void DestroyRoom()
    {
        if (Instance != null)
        {
            Destroy(Instance.gameObject);
            SceneManager.UnloadScene("Forge");
        }
    }

    public static void Show(bool isShow)
    {
        if (Instance != null)
            Instance.gameObject.SetActive(isShow);
    }

    public void StartScene()
    {
        if (m_Animator != null)
        {
            m_Animator.CrossFade("Alchemy_Start", 0.2f);
        }
    }

    public void RewindScene()
    {
        if (m_Animator != null)
        {
            m_Animator.CrossFade("Alchemy_Idle", 0.2f);
        }
    }

    public static Camera GetCamera()
    {
        if (Instance == null)
        {
            return null;
        }

        return Instance.m_Camera;
    }

    #region MonoBehaviour function
    void    Awake()
    {
        AutoResolution.SetResolution(m_Camera);
        // Set in Awake so the callback run in Start and the static helpers can reach this
        // instance.
        Instance = this;
        if (m_Animator != null)
        {
            var clipInfos = m_Animator.GetCurrentAnimatorClipInfo(0);
            var nowState  = m_Animator.GetCurrentAnimatorStateInfo(0);

            var nextClipInfos = m_Animator.GetNextAnimatorClipInfo(0);
            var nextState = m_Animator.GetNextAnimatorStateInfo(0);
        }
    }

    private void Start()
    {
        if (created != null)
        {
            created();
            AssetBundleManager.RefreshShader(GameObject.Find("Forge"));
            created = null;
        }
    }

    void    OnDestroy()
    {
        if (BakeLight != null)
        {
            Destroy(BakeLight);
        }

        // Cleared so the next ExistCheckAndAction loads the scene again instead of calling into a
        // destroyed object.
        Instance = null;
    }
    #endregion

    public void OnSetResult(System.Action onResult)
    {
        CustomAnimationEvent Event = m_Animator.GetComponent<CustomAnimationEvent>();
        Event.Finish = onResult;
    }

    public static void CameraAni(CAM_ANI_TYPE sequence, bool isReverse, Action On_StepCompleted = null)
    {
        if (Instance == null)
        {
            return;
        }

        Instance.CameraSequence(sequence, isReverse, On_StepCompleted);
    }

    private static string GetAnimName( CAM_ANI_TYPE sequence )
    {
        switch( sequence )
        {
            case CAM_ANI_TYPE.CAT_USER : return "Hero_Camera";
            case CAM_ANI_TYPE.CAT_ALLY: return "Unit_Camera";
            case CAM_ANI_TYPE.CAT_FRIEND : return "Friend_Camera";
        }

        // CAT_NONE never reaches this method, because CameraSequence completes it at once.
        return string.Empty;
    }

    /// <summary>
    /// Holds a single pending step callback; a new CameraSequence overwrites any callback that has
    /// not fired yet.
    /// </summary>
    Action _OnStepCompleted = null;
    private void CameraSequence(CAM_ANI_TYPE sequence, bool isReverse, Action On_StepCompleted = null)
    {
        _OnStepCompleted = On_StepCompleted;
        if (sequence == CAM_ANI_TYPE.CAT_NONE)
        {
            // CAT_NONE still hides the wait indicator and fires the callback, so callers get the
            // same completion path with no animation.
            onAniComplete();
        }
        else
        {
            string aniName = GetAnimName(sequence);

            StartCoroutine( userFocusCamera( isReverse, aniName ) );
        }
    }

    private void onAniComplete()
    {
        WaitPrgs.hide();
        if (_OnStepCompleted != null)
        {
            _OnStepCompleted();
        }

        _OnStepCompleted = null;
    }

    IEnumerator userFocusCamera( bool isReverse, string aniName )
    {
        WaitPrgs.show(false,false);

        Camera pcamera = GetCamera();

        Animation pAnimation = pcamera.GetComponent<Animation>();

        AnimationState anim = pAnimation[aniName];

        if( isReverse ) {
            // A negative speed plays the clip backwards; its time is moved to the clip length
            // below so playback starts from the end.
            anim.speed = -1.0f;
        } else {
            anim.speed = 1.0f;
        }
        pAnimation.Play(aniName);

        float time = 0;
        float length = anim.length;
        if( isReverse ) {
            anim.time = length;
        }
        // Counts scaled frame time instead of polling the Animation. For example, a 1.5 s clip
        // completes on the first frame where the summed deltaTime reaches 1.5, in either
        // direction.
        while(true)
        {
            time += Time.deltaTime;

            if (time >= length)
            {
                onAniComplete();
                break;
            }

            yield return null;
        }
    }
}
