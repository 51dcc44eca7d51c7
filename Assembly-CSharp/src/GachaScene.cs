/*
 * Runs the summon presentation in the additively loaded "Summon_02" scene through a static
 * Instance, loaded and reached the same way as the forge scene. Start snaps the Animator to idle,
 * runs the stored load callback, refreshes shaders on the listed objects and initialises the
 * scene. StartGacha turns each pulled ally, weapon, armor or accessory into its grade and spawns
 * one marble per result under m_dummyForBall, and a coroutine then plays the marbles' animations
 * one after another. GachaResult reveals results by index and destroys the previous marble. The
 * GachAniEvent on the Animator carries the end callbacks set by OnStartEnd, OnOneGachaEnd and
 * OnEvolveEnd. OnDestroy puts back a borrowed character, shows the hidden ally characters again
 * and clears the instance.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using fastJSON;
using UnityEngine.SceneManagement;

public class GachaScene : Scene {

    public enum CAM_ANI_TYPE
    {
        CAT_NONE = 0,
        CAT_USER,
        CAT_ALLY,
        CAT_FRIEND
    }

    public GameObject   BakeLight;
    public Camera       m_Camera;
	public Animator	    m_Animator;
    public Transform    m_dummyForBall;
    public Transform    m_dummyForChar;

    public List<GameObject> m_RefreshShaderObjects;

    /// <summary>
    /// Marbles in pull order: entry i belongs to the i-th Ids entry of StartGacha when gachaID is a
    /// handled kind. Entries become null as GachaResult destroys them.
    /// </summary>
    [HideInInspector] public List<GameObject> m_ballList = new List<GameObject>();

    public static GachaScene    Instance { get; set; }
    private static Action created = null;

    /// <summary>
    /// Character moved onto m_dummyForChar by SetCharacter, together with its original position,
    /// which OnDestroy restores.
    /// </summary>
    private CAlly m_attachAlly = null;
    private Vector3 m_saveCharPos;

    public static void ExistCheckAndAction(System.Action action)
    {
        if (Instance == null)
        {
            SceneManager.LoadScene("Summon_02", LoadSceneMode.Additive);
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
            SceneManager.UnloadScene("Summon_02");
        }
    }

    public static void Show(bool isShow)
    {
        if (Instance != null)
            Instance.gameObject.SetActive(isShow);
    }

    private void Start()
    {
        // A zero-length cross-fade snaps to idle before the waiting callback runs.
        m_Animator.CrossFade("Summon_Idle", 0.0f);

        if (created != null)
        {
            created();
            created = null;
        }

        foreach (var goEffect in m_RefreshShaderObjects)
        {
            AssetBundleManager.RefreshShader(goEffect);
        }

        Initialize();
    }

    public void StartGacha(List<object> Ids, string gachaID)
	{
        if (m_Animator != null)
        {
            m_Animator.CrossFade("Summon_Start", 0.06f);        
        }

        // 올인원 기본 캐릭터들의 표시를 지운다.
        PlayerAllyCharacterList.HideAll(true);
		
		// Removes marbles from any earlier pull, so marble indices start again at zero.
		Instance.ClearBall();
		for (int i = 0; i < Ids.Count; ++i) {
			// gachaID decides how each entry is read. Ally and Collabo entries are data ids cast
			// to string; the other kinds are item objects whose static info gives the grade. Any
			// other gachaID adds no marbles.
			if( gachaID == "Ally" || gachaID == "Collabo" ) {
				AllyCharacterInfo User = GameData_EX<AllyCharacterData, AllyCharacterInfo>.GetData( (string)Ids[i] );
				Instance.AddBall(User.Grade);
			}
			else if( gachaID == "Weapon" ) {
				WeaponItem item = (WeaponItem)Ids[i];
				WeaponInfo info = (item.GetStaticInfo() as WeaponInfo);
				Instance.AddBall(info.Grade);
			}
			else if( gachaID == "Armor" ) {
				// Armor pulls can also return accessories, so each entry's type is checked before
				// the cast.
				if( Ids[i] is AccessoryItem ) {
					AccessoryItem item = (AccessoryItem)Ids[i];
					AccessoryInfo info = (item.GetStaticInfo() as AccessoryInfo);
					Instance.AddBall(info.Grade);
				} else {
					ArmorItem item = (ArmorItem)Ids[i];
					ArmorInfo info = (item.GetStaticInfo() as ArmorInfo);
					Instance.AddBall(info.Grade);
				}
			}
		}
        StartCoroutine(StartMarbleAni());

	}

    /// <summary>
    /// Delay between the starts of successive marble animations; with 10 marbles, the last one
    /// starts 9 × 0.19 = 1.71 s after the first.
    /// </summary>
    public static float ballCreateGapSec = 0.19f;

    private IEnumerator StartMarbleAni()
    {
        for (int i = 0; i < m_ballList.Count; ++i)
        {
            m_ballList[i].GetComponent<Animation>().Play("Marble_Ani");
            yield return new WaitForSeconds(ballCreateGapSec);
        }
    }

    public void GachaResult(int index)
	{
        // Calls are expected in the order 0, 1, 2, and so on. Index 0 destroys nothing; index 3
        // destroys the marble at 2 and nulls its slot so ClearBall skips it.
        if (index >= 1)
        {
            Destroy(m_ballList[index - 1]);
            m_ballList[index-1] = null;
        }

        if (m_Animator != null)
        {
            m_Animator.CrossFade("Summon_Result", 0.1f); 
        }

        // index must be below m_ballList.Count, and its marble must not have been destroyed yet.
        m_ballList[index].GetComponent<Animation>().Play("Marble_Ani2");
    }

    public void SetCharacter(CAlly ally)
    {
        m_attachAlly = ally;
        // Saved before the move so OnDestroy can put the character back.
        m_saveCharPos = m_attachAlly.transform.position;
        m_attachAlly.transform.position = m_dummyForChar.position;
    }

    public void EvolveResult()
    {
        const float waitTimeForCloneOrigin = 0.02f;

        DelayedCall.delayCall(waitTimeForCloneOrigin, () =>
        {
            if (m_Animator != null)
            {
                m_Animator.CrossFade("Evolve_Result", 0.1f);
            }
        });
    }

    public void StopAnimation()
    {
        if (m_Animator != null)
        {
            m_Animator.CrossFade("Summon_Idle2", 0.001f);
        }
    }

    public void RewindScene()
	{
        if (m_Animator != null)
        {
            m_Animator.CrossFade("Summon_Idle", 0.01f);
        }
        
        // Also removes every marble, so the next StartGacha begins from an empty list.
        ClearBall();
	}

	public void ClearBall() {
		for( int i = 0; i < m_ballList.Count; ++i ) {
			if( m_ballList[i] != null ) Destroy( m_ballList[i] );
		}
		m_ballList.Clear();
	}
	public void AddBall(int type)
	{
		GameObject ball = null;
		// Grades 1 and 2 share the first marble prefab, and 3 and 4 each get their own. Any other
		// grade, for example 0 or 5, falls through to the fourth prefab.
		if( type == 1 || type == 2 ) {
			ball = (GameObject)Instantiate(ResourceDB.GetResource("Prefabs/In_Asset/Effect/Gacha/Marble_01"));
		} else if( type == 3 ) {
			ball = (GameObject)Instantiate(ResourceDB.GetResource("Prefabs/In_Asset/Effect/Gacha/Marble_02"));
		} else if( type == 4 ) {
			ball = (GameObject)Instantiate(ResourceDB.GetResource("Prefabs/In_Asset/Effect/Gacha/Marble_03"));	
		} else {
			ball = (GameObject)Instantiate(ResourceDB.GetResource("Prefabs/In_Asset/Effect/Gacha/Marble_04"));
		}
        // Parented to the ball anchor so every marble follows that transform.
        ball.transform.parent = m_dummyForBall;
        m_ballList.Add(ball);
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
        Instance = this;
        if (m_Animator != null)
        {
            var clipInfos = m_Animator.GetCurrentAnimatorClipInfo(0);
            var nowState  = m_Animator.GetCurrentAnimatorStateInfo(0);

            var nextClipInfos = m_Animator.GetNextAnimatorClipInfo(0);
            var nextState = m_Animator.GetNextAnimatorStateInfo(0);
        }
    }

    void    OnDestroy()
    {
        if (BakeLight != null)
        {
            Destroy(BakeLight);
        }

        if( m_attachAlly != null ) {
            m_attachAlly.transform.position = m_saveCharPos;
            m_attachAlly = null;
        }

        // Shows the ally characters that StartGacha hid; this runs even if no gacha was started.
        PlayerAllyCharacterList.HideAll(false);

        // Cleared so the next ExistCheckAndAction loads the scene again.
        Instance = null;
    }
    #endregion

    public void OnStartEnd(System.Action onResult)
    {
        GachAniEvent Event = m_Animator.GetComponent<GachAniEvent>();
        Event.onGachaStartEnd = onResult;
    }

    public void OnOneGachaEnd(System.Action onResult)
    {
        GachAniEvent Event = m_Animator.GetComponent<GachAniEvent>();
        Event.onGachaOneEnd = onResult;
    }

    public void OnEvolveEnd(System.Action onResult)
    {
        GachAniEvent Event = m_Animator.GetComponent<GachAniEvent>();
        // Shares the onGachaOneEnd slot with OnOneGachaEnd, so whichever was set last is used; the
        // wrapper skips a null onResult.
        Event.onGachaOneEnd = () =>
        {
            if (onResult != null)
            {
                onResult();
            }
        };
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
            case CAM_ANI_TYPE.CAT_USER : return "Hero_Camera"; // 용사 추카
            case CAM_ANI_TYPE.CAT_ALLY: return "Unit_Camera"; // 일반 추카
            case CAM_ANI_TYPE.CAT_FRIEND : return "Friend_Camera"; // 친구 추카
        }

        return string.Empty;
    }

    Action _OnStepCompleted = null;
    private void CameraSequence(CAM_ANI_TYPE sequence, bool isReverse, Action On_StepCompleted = null)
    {
        // Only one step callback is kept; CAT_NONE completes at once, and the other values play
        // their mapped camera clip.
        _OnStepCompleted = On_StepCompleted;
        if (sequence == CAM_ANI_TYPE.CAT_NONE)
        {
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
        
        // The scene camera needs a legacy Animation component that holds a clip with this name.
        Animation pAnimation = pcamera.GetComponent<Animation>();

        AnimationState anim = pAnimation[aniName];

        if( isReverse ) {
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
        // Ends once the summed deltaTime reaches the clip length, whatever the direction; a 2 s
        // clip played in reverse still completes after about 2 s.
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
