/*
 * Runs one battle or field character in a Unity scene. It keeps a static registry of every
 * constructed actor, snaps positions to the C_Ground layer by raycast, tints renderers for hit and
 * dim effects, and plays clips through the visual model's Animation. Behaviour is a coroutine
 * state machine: OnEnable starts UpdateFSM, which keeps running whatever coroutine executeState
 * holds, and methods such as BattleEnter, TurnOnActionStart or HitReaction change state only by
 * assigning executeState. An action flows from BasicAttack or CastSkill, which store the server
 * target results and cells, into State_BattleAction. That state's clip events reach On_Event and
 * then the effect, hit and projectile handlers, and the final hit key calls HitEnd. HP and mana
 * changes pass through SetHP and SetMana, which clamp and notify, while queued server HP records
 * are replayed by AcceptHPUpdateCoroutine at named timings.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Dalsanex.Net.Protobuf;
using Dalsanex.Net.Constants;
using fastJSON;

#pragma warning disable 618


public class CActor : MonoBehaviour
{
	/// <summary>
	/// Default world speed in units per second for RunToTarget, used when entering battle and when
	/// moving to and back from the attack position.
	/// </summary>
	private const float RUN_SPEED = 25;

	public static bool useRaycastOnGround = true;

    #region Components
    protected GameObject    m_Shadow = null;
	
	public CStatus 			Status;
	public CStats 			Stats;
	
	protected CActorSkill			m_Skills;
	protected CStateEffect			m_StateEffect;
    #endregion
	
	// Color effect value
	public static Color ms_DarkColor = new Color( 35f/255f, 35f/255f, 35f/255f);
	/// <summary>
	/// Holds the original _Color of each renderer whose shader name contains A2XDiffuseRim,
	/// captured by InitColorEffect during BattleReady. SetColorEffect tints only these keys and
	/// ResetColorEffect restores from them, so a renderer added after BattleReady is not tinted
	/// until the next BattleReady.
	/// </summary>
	private Dictionary<Renderer, Color> m_ColorDefaultValue;
		
	protected Rigidbody m_RigidBody = null;
	[HideInInspector] public Collider m_Collider = null;

	// 살아있는 모든 액터리스트
	static private List<CActor> _currentCreateActor = new List<CActor>();

	/// <summary>
	/// Static scratch vectors reused by GetGroundY and SetGroundY so a ground probe does not
	/// allocate. They are shared by all actors and carry no meaning between calls.
	/// </summary>
	private static Vector3 dir;
	private static Vector3 opos;
	private static Vector3 tmpPos = Vector3.zero;

	/// <summary>
	/// The group this actor fights in. It receives OnActorTurnComplete, finds members for
	/// resurrection and cleanse handling, and is cast to PlayerGroup for player-side calls.
	/// </summary>
	public BattleGroup m_MyGroup;
	/// <summary>
	/// The cell chosen by SetTargetCells or MoveCell. It is read for the approach position, camera
	/// focus, hit-range display and single projectiles, and cleared by TurnOnActionEnd.
	/// </summary>
	protected BattleCell m_TargetCell;
	/// <summary>
	/// The cells covered by the skill's main scope, filled by SetTargetCells. A MultiProjectile
	/// cast fires one projectile at each of them.
	/// </summary>
	protected List<BattleCell> m_TargetCells;
	/// <summary>
	/// The skill being performed in the current action, with the server's Targets attached. It is
	/// null outside an action, which IsErrorKeyEvent checks before any clip event is handled.
	/// </summary>
	public CSkill m_CurrentAttack;

	/// <summary>
	/// Invoked from HitEnd and then set to null, so a listener has to subscribe again for every
	/// action.
	/// </summary>
	public System.Action<CActor> On_HitEnd;
	/// <summary>
	/// Invoked from TurnOnActionEnd and then set to null, in the same one-shot way as On_HitEnd.
	/// </summary>
	public System.Action<CActor> On_TurnActionEnd;
	/// <summary>
	/// Receives (current HP, max HP) after every SetHP and SetMaxHP call, including calls that
	/// leave the value unchanged.
	/// </summary>
	public System.Action<int, int> On_HPModified;
	/// <summary>
	/// Receives (current mana, max mana) after every SetMana and SetMaxMana call.
	/// </summary>
	public System.Action<int, int> On_ManaModified;
	/// <summary>
	/// Fires after AddStateEffect and RemoveStateEffect, including for Instant effects that are not
	/// stored.
	/// </summary>
	public System.Action On_StateEffectModified;
	/// <summary>
	/// Set by BattleDie. It is invoked with this actor when the DieEffect started in
	/// State_BattleToDie completes.
	/// </summary>
	protected System.Action<CActor> On_DieComplete;

	/// <summary>
	/// Cleared by TurnOnActionStart and set by HitEnd. After the attack clip ends,
	/// PlayAttackAnimation keeps waiting until this is true, which lets projectiles land after the
	/// animation has finished.
	/// </summary>
	private bool m_IsHitEnd;
	/// <summary>
	/// True while any of the local player's actors is running a skill presentation. Together with
	/// m_IsSkillAnimation it decides whether hits and heals from other actors show visuals or only
	/// change HP silently.
	/// </summary>
	public static bool ms_IsActorSkillAnimation;
	/// <summary>
	/// True on the actor that owns the running skill presentation, so its own hits still show full
	/// visuals while ms_IsActorSkillAnimation is set.
	/// </summary>
	public bool m_IsSkillAnimation;
	/// <summary>
	/// Chance in 0..1 that IsPlaySkillCamera picks the skill camera for a skill with no damage
	/// results; 0.1 gives about one cast in ten.
	/// </summary>
	public static float SKILL_CAMERA_PLAY_RATE = 0.1f;

	/// <summary>
	/// The constructor, which runs before Awake, creates the per-actor data objects and registers
	/// the actor in the static list. OnDestroy removes it again. FindCreated and FindCreatedUsn
	/// read Status on each registered actor, so Status must be assigned before they run.
	/// </summary>
	public CActor() 
	{
		Stats 			= new CStats();
		m_Skills 		= new CActorSkill();
		m_StateEffect 	= new CStateEffect();
		m_ColorDefaultValue = new Dictionary<Renderer, Color>();
		// Time.frameCount is never negative, so -1 forces the first isVisibleInCamera call to
		// compute visibility. Until then the actor counts as visible.
		checkFrameNum = -1;
		isVisibleCurrentFrame = true;

		_currentCreateActor.Add(this);
    }
	
	/// <summary>
	/// Depends on ActorModel having been set by InitActorModel; there is no null check.
	/// </summary>
	public GameObject ModelObject
	{
		get
		{
			return ActorModel.gameObject;
		}
	}

	public CActorModel ActorModel {get;set;}
	/// <summary>
	/// Virtual so a subclass can show a different model than ActorModel. Dummies, animation clips
	/// and the Animation component are all read through this property.
	/// </summary>
	public virtual CActorModel VisualModel
	{
		get { return ActorModel; }
	}
	
	public bool IsActive
	{
		get
		{
            return gameObject.activeSelf;
		}
	}
	
	public CActorSkill Skill
	{
		get
		{
			return m_Skills;
		}
	}
	
	public CStateEffect StateEffect
	{
		get
		{
			return m_StateEffect;
		}
	}
	
	public Vector3 Position
	{
		set
		{
			transform.position = value;
		}
		get
		{
			return transform.position;
		}
	}
	
	public Quaternion Rotation
	{
		set
		{
			transform.rotation = value;
		}
		get
		{
			return transform.rotation;
		}
	}
	
	public string ExecuteStateString
	{
		// The current state's method name, for logs; empty when no state is set, for example after
		// OnDisable.
		get { return executeState != null ? executeState.Method.ToString() : string.Empty; }
	}

	public static List<CActor> AllActorList
	{
		get
		{
			return _currentCreateActor;
		}
	}

	public static CActor FindCreated(string id)
	{
		// Linear scan that returns the first registered actor whose Status.CHARID matches, or
		// null.
		for (int i = 0; i < _currentCreateActor.Count; i++)
		{
			if (_currentCreateActor[i].Status.CHARID == id)
			{
				return _currentCreateActor[i];
			}
		}

		return null;
	}

	public static bool isRemain(CActor actor)
	{
		// True while the actor is still registered; OnDestroy takes it out of the list.
		for (int i = 0; i < _currentCreateActor.Count; i++)
		{
			if (_currentCreateActor[i] == actor)
			{
				return true;
			}
		}
		
		return false;
	}

	public static CActor FindCreatedUsn(string usn)
	{
		// Same linear scan as FindCreated, matching Status.USN instead.
		for (int i = 0; i < _currentCreateActor.Count; i++)
		{
			if (_currentCreateActor[i].Status.USN == usn)
			{
				return _currentCreateActor[i];
			}
		}
		
		return null;
	}


	/*
		fAdd 만큼 더해준 것을 return 한다.
	*/
	public static Vector3 GetGroundY(Vector3 cpos, float fAdd = 0.01f)
	{
		// Casts from height 100 down through cpos against the C_Ground layer only. For example,
		// cpos (3, 2, 5) with ground hit at y 1.5 returns (3, 1.51, 5). With no hit, cpos comes
		// back unchanged, and ground above height 100 is never found because the ray starts there.
		opos  = new Vector3( cpos.x, 100, cpos.z);
        dir   = cpos - opos;

        Ray ray = new Ray(opos, dir);
            
        RaycastHit hit;
		int nLayerGround = 1 << LayerMask.NameToLayer("C_Ground");
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, nLayerGround))
            {
				return new Vector3(cpos.x, hit.point.y + fAdd, cpos.z);
            }
        return cpos;
	}

	public static void SetGroundY(CActor actor, bool checkinCamera = true, float fAdd = 0.01f)
	{
		// Off-camera actors are skipped when checkinCamera is set, which keeps the raycast cost to
		// visible actors. With no collider, isVisibleInCamera reports true, so the probe still
		// runs.
		if(checkinCamera == true && actor.isVisibleInCamera() == false) return;
		
		Vector3 temppos = actor.Position;

		opos  = new Vector3( temppos.x, 100, temppos.z);
		dir   = temppos - opos;
		
		Ray ray = new Ray(opos, dir);
		
		RaycastHit hit;
		int nLayerGround = 1 << LayerMask.NameToLayer("C_Ground");
		// On a miss the actor keeps its position. On a hit only y changes, to the ground height
		// plus fAdd.
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, nLayerGround))
		{
			tmpPos.x = temppos.x;
			tmpPos.y = hit.point.y + fAdd;
			tmpPos.z = temppos.z;
			actor.Position = tmpPos;
		}
	}

	void OnDestroy()
	{
		// Drops this actor's nickname label and HP bar links and removes it from the registry, so
		// lookups stop returning a destroyed actor.
		HasParent<CActor, Label_Nickname>.Remove(this);
		HasParent<CActor, BattleHP>.Remove(this);

		_currentCreateActor.Remove(this);

		// A ui3D_Camera child is moved back under its stored cam_root before the actor's hierarchy
		// goes away, so the camera is not destroyed together with its parent.
		if(transform.FindChild("ui3D_Camera") != null)
		{
			GameObject cam = transform.FindChild("ui3D_Camera").gameObject;

			// The camera's existing MetaBase holds the cam_root it is moved back to.
			MetaBase metaBase = cam.GetComponent<MetaBase>();
			if(metaBase != null && metaBase.meta.ContainsKey("cam_root"))
			{
				cam.transform.parent = metaBase.meta["cam_root"] as Transform;
			}
		}
	}

	/// <summary>
	/// Compares the grade that opens the skill with Status.GRADE. For example, a hero active skill
	/// at ActiveSkills key 3 opens at grade 5, so grade 4 gives false and grade 5 gives true. A
	/// lookup result of -1 gives false.
	/// </summary>
	public bool IsSkillActive(BaseSkillInfo skillInfo)
	{
		int actorGrade = Status.GRADE;
		int openSkillActorGrade = GetSkillOpenActorGrade(skillInfo);

		if(openSkillActorGrade == -1)
			return false;
		
		return (openSkillActorGrade<=actorGrade);
	}

	/// <summary>
	/// Finds the dictionary key that holds this skill ID and maps that key to the grade that opens
	/// it. Hero active keys 1 to 4 map to 1, 3, 5 and 7; other actors' active keys 1 to 3 map to 1,
	/// 3 and 5. Passive keys map to 2, 4 and 6 for heroes (key 3 and above give 6), and only key 1
	/// maps to 7 for others. Any key outside the table returns -1 with an error log.
	/// </summary>
	public int GetSkillOpenActorGrade(BaseSkillInfo skillInfo)
	{
		if(skillInfo.eActivationType == Dalsanex.Net.Constants.ActivationTypes.Active)
		{
			int nIndex = -1;
			foreach (KeyValuePair<int, CSkill> pair in m_Skills.ActiveSkills) 
			{
				if(pair.Value.ID == skillInfo.Id)
				{
					nIndex = pair.Key;
					break;
				}
			}

			if(nIndex == -1)
			{
				A2X.LogError("nIndex == -1 " + skillInfo.Id);
				return -1;
			}
			// The this is CHero test picks the hero table; every other actor type uses the shorter
			// table below.
			if(this is CHero)
			{
				if(nIndex == 4)	//5개
					return 7;
				else if(nIndex == 3)	//4개
					return 5;
				else if(nIndex == 2)	//3개
					return 3;
				else if(nIndex == 1)	//2개
					return 1;
			}
			else 
			{
				if(nIndex == 3)	//4개
					return 5;
				else if(nIndex == 2)	//3개
					return 3;
				else if(nIndex == 1)	//2개
					return 1;
			}
			A2X.LogError("nIndex == -1 " + skillInfo.Id);
			return -1;
		}
		else
		{
			int nIndex = -1;
			foreach (KeyValuePair<int, CSkill> pair in m_Skills.PassiveSkills) 
			{
				if(pair.Value.ID == skillInfo.Id)
				{
					nIndex = pair.Key;
					break;
				}
			}

			if(nIndex == -1)
			{
				A2X.LogError("nIndex == -1 " + skillInfo.Id);
				return -1;
			}
			// Passive heroes use >= tests, so a key of 5 falls into the same grade-6 branch as key
			// 3.
			if(this is CHero)
			{
				if(nIndex >= 3)	//3개
					return 6;
				else if(nIndex >= 2)	//2개
					return 4;
				else if(nIndex >= 1)	//1개
					return 2;
			}
			else 
			{
				if(nIndex == 1)	//2개
					return 7;
			}
			A2X.LogError("nIndex == -1 " + skillInfo.Id);
			return -1;
		}
	}

	protected virtual void Awake()
	{
		// InitBaseObject is virtual, so subclasses can extend the setup that runs at Awake.
		InitBaseObject();
	}

	public virtual void InitActorModel()
	{
        // GetComponentInChildren also searches this GameObject itself. When nothing is found,
        // ActorModel keeps its previous value.
        CActorModel temp = gameObject.GetComponentInChildren<CActorModel> ();
        if (temp == null)
		{
			return;
		}
		ActorModel = temp;
	}

	public virtual void InitBaseObject()
	{
		InitActorModel();
		if(ActorModel != null)
		{
			// Puts the model on the Character layer. CreateEffect uses ModelObject.layer when no
			// layer is given, so effects follow it, and skill presentations later switch it to
			// Character2.
			ActorModel.gameObject.layer = LayerMask.NameToLayer( "Character" );
			
			//	"Indicate"는 Actor의 Model을 보여주기 위해 붙힌 것이므로 삭제
			Transform inticator = ActorModel.gameObject.transform.FindChild( "Indicate" );
			if (inticator != null)
			{
				inticator.gameObject.SetActive(false);
			}

			// BasedOnRenderers stops animating while no renderer is visible. UpdateWhenOffscreen
			// switches this to AlwaysAnimate when needed.
			if(m_Animation != null)
			{
				m_Animation.cullingType = AnimationCullingType.BasedOnRenderers;
			}
		}
	}

	void OnEnable()
	{
		// Deactivating the GameObject stops its coroutines, so every enable starts a fresh
		// UpdateFSM loop. Because OnDisable clears executeState, the loop normally begins at
		// State_Start, unless a state was assigned while the object was inactive.
		if(executeState == null)
			executeState = new StateDelegator(State_Start);
		
		StartCoroutine( UpdateFSM( executeState ));
	}
	
	void OnDisable()
	{
		// Clearing the state means a reactivated actor restarts from State_Start instead of
		// resuming the state it had when it was hidden.
		executeState = null;
	}
	
	public void UpdateWhenOffscreen(bool active)
	{
		// Skinned meshes keep their bounds updated off screen only while active is true; the
		// Animation culling type below is switched to match.
		SkinnedMeshRenderer[] skinnedMeshRenderers = GetComponentsInChildren< SkinnedMeshRenderer >( );
		for (int i = 0; i < skinnedMeshRenderers.Length; i++)
		{
			skinnedMeshRenderers[i].updateWhenOffscreen = active;			
		}
		
		if(m_Animation == null){
			A2X.LogError("UpdateWhenOffscreen m_Animation == null");
			return;
		}
		
		if( active == true ) {
			m_Animation.cullingType = AnimationCullingType.AlwaysAnimate;
		} else {
			m_Animation.cullingType = AnimationCullingType.BasedOnRenderers;
		}
	}
	
	public virtual void SetActive( bool active )
	{
		// Returns early when the active state already matches, so the idle replay and nickname
		// toggle happen only on a real change.
		if ( IsActive == active ) return;
			
        gameObject.SetActive( active );        
		
		if( active )
		{
			m_Animation.enabled = false;
			m_Animation.enabled = true;

			AnimationPlay("idle_01");
			ShowNickname(true);
			
			A2X.Log("Actor show : " + gameObject.name);
		}
		else
		{
			ShowNickname(false);
			A2X.Log("Actor hide : " + gameObject.name);
			
		}
		
	}
	
	// 특정 Position 에서 시작
	public virtual void StartSpawn(Vector3 pos)
	{
		Position = pos;
	}
	
    // 버이스만 재생
	public virtual void PlayVoice(string type, int index = -1)
	{
	}

	/// <summary>
	/// 모델의 특정 부분의 Vector 정보를 가져온다.
	/// </summary>
	public Vector3 GetDummyPosition(string dummyName)
	{
		// The names resolve as follows: "foot" is the root position; "head" is the head dummy,
		// falling back to the root; "body" is model/cameraTo on Hero-tagged objects and one unit
		// above the root otherwise. Any other name returns the root position.
		Vector3 pos = Position;
		
		switch (dummyName)
		{
		case "foot":
			pos = Position;
			break;
		case "head":
			Transform head = GetDummy("head");
			if (head)
				pos = head.position;
			break;
		case "body":
			
			// FindChild returns null when the path is missing, so a Hero-tagged actor needs a
			// model/cameraTo child.
			if(base.gameObject.CompareTag("Hero")){
				pos = base.transform.FindChild("model/cameraTo").position;
			}else{
				pos = new Vector3(Position.x, Position.y + 1f, Position.z);
			}
			break;
		}

		return pos;
	}

	public Transform GetDummy(string dummyName)
	{
		return VisualModel.GetDummy(dummyName);
	}
	
	/// <summary>
	/// 좌표를 스크린 좌표상의 좌표로 바꾸어준다.
	/// </summary>
	public Vector3 GetBodyPosToScreen(float offset = 0)
	{
		return GetPosToScreen("body", offset);
	}
	
	public Vector3 GetHeadPosToScreen(float offset = 0)
	{
		return GetPosToScreen("head", offset);
	}
	
	public Vector3 GetPosToScreen(string type, float offset = 0)
	{
		// Returns Vector3.zero when there is no main camera. Otherwise offset raises the world
		// point before conversion, and z is forced to 0 for flat UI placement.
		var v_pos = Vector3.zero;
		
		Camera activeCamera = null;
		activeCamera = Camera.main;
		
		if (activeCamera)
		{
			var pos = GetDummyPosition(type);
			pos.y = pos.y + offset;
			v_pos = UI_Utill.WorldToLocalPoint(pos, null);
			v_pos.z = 0;
		}
			
		return v_pos;
	}

	
	
	
	
	private void InitColorEffect() {

		// Cleared first because Dictionary.Add throws on a duplicate key, and BattleReady calls
		// this method for every battle.
		m_ColorDefaultValue.Clear();

		var rendererComponents = GetComponentsInChildren<Renderer>( );

		for( int i = 0; i < rendererComponents.Length; ++i ) {
			// Reading Renderer.material gives each renderer its own material instance, so tints
			// change only this actor.
			if (rendererComponents[i].material.shader.name.Contains("A2XDiffuseRim"))
				m_ColorDefaultValue.Add( rendererComponents[i], rendererComponents[i].material.GetColor( "_Color" ) );
		}

	}
		
	
	// 색상을 기존 색상으로 변경합니다.
	public void ResetColorEffect() {
		// Destroyed renderers compare equal to null in Unity and are skipped. The current alpha is
		// kept so only the RGB channels return to their defaults, leaving any alpha fade in place.
		foreach (KeyValuePair<Renderer, Color> pair in m_ColorDefaultValue)
		{
			Renderer key = pair.Key;
			Color color = pair.Value;
			
			if (key == null)
				continue;
			
			if (key.material != null)
			{
				color.a = key.material.color.a;
				key.material.SetColor("_Color", new Color(color.r, color.g, color.b, color.a));
			}
		}
	}
	
	// 색상을 변경합니다.
	public void SetColorEffect( Color color ) {
		
		// Like ResetColorEffect, this keeps each material's current alpha and replaces only the
		// RGB channels.
		foreach (Renderer key in m_ColorDefaultValue.Keys)
		{
			color.a = key.material.color.a;
			key.material.SetColor("_Color", new Color(color.r, color.g, color.b, color.a));
        }
    }
    
    public void SetDarkColorEffect() {
		SetColorEffect( ms_DarkColor );
	 }
	
	 public void SetHitColorEffect( bool isFlash = true ) {

		// The flash restores the defaults after 0.5 seconds. The non-flash path leaves red in
		// place until ResetColorEffect runs.
		if ( isFlash ) {
			StartCoroutine(SetColorFlashEffect( Color.red ));
		} else {
			SetColorEffect( Color.red );

		}

	 }
     
    public IEnumerator SetColorFlashEffect( Color color ) {
        
        // Resets before tinting so the red is applied from the default colours. The second reset
        // after the wait undoes it.
        ResetColorEffect();
        SetColorEffect( color );
   
        yield return new WaitForSeconds(0.5f);

        ResetColorEffect();
        
     }
     
    // 네임 레이블에 Active 적용.
    virtual public void ShowNickname(bool active)
    {
		Label_Nickname nicly = HasParent<CActor, Label_Nickname>.Find(this);
		if(nicly != null) nicly.SetActiveUI(active);
    }
	
	// 그림자 on/off
	public void ShowShadow(bool active)
	{
		// The shadow belongs to the model object, not to the m_Shadow field above.
		if(ActorModel != null)
		{
			ActorModel.m_Shadow.SetActive(active);
		}
	}

	// 실행 순서 제어 
	public void BattleEnter()
	{
		// Vector3.left * -10 is +10 on x. For example, x 0 becomes 10, and State_BattleEnter then
		// runs the actor back to MyBattlePosition.
		Position  += Vector3.left * (-10f);
		executeState = new StateDelegator(State_BattleEnter);
	}

	/// <summary>
	/// These switchers only replace executeState. The running state coroutine notices the change
	/// and exits, and UpdateFSM then starts the new state, normally on the next frame.
	/// </summary>
	public void NextBattle()
	{
		executeState = new StateDelegator(State_NextBattle);
	}

	public void BattleStand()
	{
		executeState = new StateDelegator(State_BattleStand);
	}

	public virtual void FieldStand()
	{
		executeState = new StateDelegator(State_StandIdle);
	}
	
	public void FieldBattle()
	{
		executeState = new StateDelegator(State_FieldBattle);
	}


	// PlayerChar에서 오버라이드 되어야 한다.
	public virtual string GetGenderPostFix()
	{
		A2X.LogError("GetGenderPostFix : use only CHero & CAlly");
		
		return string.Empty;
	}

	public virtual void UnequipCostume()
	{

	}

	public virtual void SetCostume(string id, bool isPreview = false)
	{

	}

	public virtual CStats CalcBaseStats()
	{
		return Stats.Clone();
	}

	public virtual CStats CalcItemStats()
	{
		return new CStats();
	}
	//////////////////////////////////////////////////////////////
	// CActor move fucntions.
	
	public void MoveBack(float fDist)
	{
		// The vector built here is (-right.z, right.y, right.x). For a rotation about y only, that
		// equals the model's forward; for example, identity gives right (1,0,0) and this (0,0,1).
		// The target is therefore one unit behind the model.
		Vector3 back;
		back = new Vector3();
		back.x = -ModelObject.transform.right.z;
		back.y = ModelObject.transform.right.y;
		back.z = ModelObject.transform.right.x;
		// Passing -fDist makes the other overload move by +fDist toward that point. MoveTowards
		// does not overshoot, so fDist 0.5 moves half a unit and any value above 1 stops at the
		// point one unit behind.
		this.MoveBack(this.Position - back, -fDist);
	}

	public void MoveBack(Vector3 target, float fDist)
	{
		Vector3 tpos;
		// MoveTowards with a negative distance moves away from target, so a positive fDist here
		// steps backwards from target by fDist.
		tpos = Vector3.MoveTowards(this.Position, target, -fDist);
		Position = tpos;	
	}

	
	/// <summary>
	/// 최초 세팅시 중력 정보를 넣어준다. (지형 Spawn Script에서 호출.) : PS : Position setting 하기 전에 호출해주어야 한다.
	/// </summary>
	public void PrepareGravity()
	{
		// Removes any Rigidbody on the model child so that only the root carries physics. Destroy
		// takes effect at the end of the frame.
		Rigidbody rgb = ModelObject.GetComponent<Rigidbody>();
		if(rgb != null){
			GameObject.Destroy(rgb);
		}
		
		m_RigidBody = null;
		// An existing root Rigidbody is kept with its current settings. Only a newly added one
		// gets gravity and frozen x/z movement and rotation, so it can only fall vertically.
		m_RigidBody = gameObject.GetComponent<Rigidbody>();
		
		if (m_RigidBody == null)
		{
			m_RigidBody = gameObject.AddComponent<Rigidbody>();
			
			m_RigidBody.isKinematic = false;
			m_RigidBody.useGravity = true;
			
			m_RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		}

		// Snaps to the ground right away so gravity starts from the surface. When no collider
		// exists yet, the camera check passes.
		SetGroundY (this);
	}
	
	public void PrepareCollider()
	{
		BoxCollider bc = null;
		bc = gameObject.GetComponent<BoxCollider>();
		
		if(bc == null)
		{
			// Moves the model's BoxCollider up to the root, copying trigger, centre and size, then
			// destroys the original so there are not two colliders.
			var modelbc = ModelObject.GetComponent<BoxCollider>();
			bc = gameObject.AddComponent<BoxCollider>();
				
			if(modelbc != null)
			{
				bc.isTrigger = modelbc.isTrigger;
				bc.center = modelbc.center;
				bc.size = modelbc.size;
				
				GameObject.Destroy(modelbc);
			}
			else
			{
				bc.isTrigger = false;
				// Default box: centre 0.8 up and height 1.6, so it spans from the foot at 0 up to
				// 1.6.
				bc.center = new Vector3(0,0.8f,0);
				bc.size = new Vector3(0.7f,1.6f,0.7f);
			}
		}
		
		m_Collider = bc;
	}
	
	/// <summary>
	/// Together with isVisibleCurrentFrame, caches the camera test so it runs at most once per
	/// frame, however many callers ask.
	/// </summary>
	int checkFrameNum;
	bool isVisibleCurrentFrame;
	/// <summary>
	/// Returns true when there is no collider. When no current camera exists, the last cached
	/// answer is returned.
	/// </summary>
	public bool isVisibleInCamera()
	{
		if(m_Collider == null) return true;
		if(checkFrameNum != Time.frameCount && m_Collider != null && PlayerControlManager.CurCamera != null){
			checkFrameNum = Time.frameCount;
			isVisibleCurrentFrame = UI_Utill.IsVisibleFrom(m_Collider.bounds, PlayerControlManager.CurCamera.GetComponent<Camera>());
		}
		return isVisibleCurrentFrame;
	}
	
	
	protected virtual void Update ()
	{
		// Physics is managed only when the actor has a body, a collider and an active current
		// camera.
		if(m_RigidBody != null && m_Collider != null && PlayerControlManager.CurCamera != null && PlayerControlManager.CurCamera.gameObject.activeSelf)
		{
			// During battle the body is held kinematic, so gravity cannot shift actors away from
			// their cells.
			if(BattleManager.IsBattle)
			{
				m_RigidBody.isKinematic = true;
			}
			else
			{
				// Outside battle the body is kinematic while off screen and dynamic while visible.
				// It is grounded again on each switch, so it resumes from the surface.
				bool isVisible = isVisibleInCamera();
				if(isVisible)
				{
					if(m_RigidBody.isKinematic)
					{
						m_RigidBody.isKinematic = false;
						SetGroundY(this);			
					}
				}
				else
				{
					if(!m_RigidBody.isKinematic)
					{
						m_RigidBody.isKinematic = true;
						SetGroundY(this);
					}
				}
					

				// Recovery for a dynamic body that drops below y -5: it is placed back on the
				// ground under its current x and z.
				if(m_RigidBody.isKinematic == false && m_RigidBody.useGravity == true)
				{
					if(transform.position.y < -5)
					{
						A2X.LogWarning(gameObject.name + " 떨어지나????");
						SetGroundY(this);
					}
				}
				
				
			}

		}
		
	}
	
	
	
	
	
	/// <summary>
	/// The arrow instance is created once and reused; later MakeBattleArrow calls only place and
	/// reparent it.
	/// </summary>
	GameObject battleArrowMark;
	public void MakeBattleArrow()
	{
		if(battleArrowMark == null)
		{
			battleArrowMark = ResourceDB.GetInstance("Enemy_Target");
		}
		
		battleArrowMark.name = "BattleArrow";
		
		Transform head = GetDummy("head");
		
		// Placed at the head dummy and then parented, so it follows the actor. There is no null
		// check on the dummy, so the model needs a "head" dummy.
		battleArrowMark.transform.position = new Vector3(head.position.x, head.position.y, head.position.z);
		battleArrowMark.transform.parent = transform;
		
		Renderer rend = battleArrowMark.GetComponentInChildren<Renderer>();
		
		// Gives the arrow its own material so SetBattleArrowColor does not change other users of
		// the shared material.
		rend.material = new Material(rend.material);
	}
	
	
	public void ShowBattleArrow(bool isShow)
	{
		if(battleArrowMark != null)
		{
			battleArrowMark.SetActive(isShow);
		}
	}
	
	
	public void SetBattleArrowColor(Color color)
	{
		if(battleArrowMark != null)
		{
			// Setting a colour also shows the arrow. The existing _TintColor alpha is kept and
			// only RGB is replaced.
			battleArrowMark.SetActive(true);
			Renderer rend = battleArrowMark.GetComponentInChildren<Renderer>();
			
			color.a = rend.material.GetColor("_TintColor").a;
			rend.material.SetColor("_TintColor", new Color(color.r, color.g, color.b, color.a));
		}
	}

	/// <summary>
	/// 애니메이션의 모든 작업을 VisualModel에게 위임함.
	/// </summary>
	protected Animation m_Animation
	{
		get
		{
			// Returns null, with an error log, when there is no visual model. AnimationPlay,
			// CheckEndAnimation and GetAnimationTime test for that.
			if( VisualModel != null )
				return VisualModel.Animation;
			
			A2X.LogError("VisualModel == null");
			return null;
		}
	}
	
	/// <summary>
	/// Records the requested clip name even when AnimationPlay later returns false because the clip
	/// is missing.
	/// </summary>
	protected string	playAnimation = string.Empty;
	public	string		PlayAnimation	{ get { return playAnimation; } }
	
	/// <summary>
	/// Set by CheckEndAnimation when a Once or Default clip stops. State_HitDamage waits on it.
	/// </summary>
	protected bool		IsEndAnimation { get; set; }
	/// <summary>
	/// A single callback slot, replaced by each AnimationPlay call and cleared after it fires.
	/// </summary>
	protected System.Action	On_EndAnimation;

	/// <summary>
	/// Returns false without playing when there is no Animation, the name is empty, or the clip is
	/// missing.
	/// </summary>
	protected bool AnimationPlay( string playAnim, string nextAnim = "", float fadeLength = 0f, System.Action onEndAnimation = null ) {
		if ( m_Animation == null ) return false;
		if ( playAnim == string.Empty ) return false;
        
		playAnimation = playAnim;
        IsEndAnimation = false;
		
		On_EndAnimation = onEndAnimation;
			
		var playAnimState = m_Animation.GetClip( playAnim );
		if ( playAnimState == null ) return false;
	
		// PlayMode.StopAll cuts other clips. The optional next clip is queued with CompleteOthers,
		// so it starts when the current clip finishes, for example an attack followed by the stand
		// clip.
		m_Animation.CrossFade( playAnim, fadeLength, PlayMode.StopAll );
		if (nextAnim != string.Empty && m_Animation.GetClip( nextAnim ) != null)
			m_Animation.CrossFadeQueued( nextAnim, fadeLength, QueueMode.CompleteOthers );

        // Only Once and Default wrap modes get an end watcher. A looping clip never sets
        // IsEndAnimation or fires On_EndAnimation.
        if (playAnimState.wrapMode == WrapMode.Once || playAnimState.wrapMode == WrapMode.Default) {
            StartCoroutine(CheckEndAnimation(playAnim));
        }

		return true;
	}
    
	/// <summary>
	/// Polls once per frame until the named clip is no longer playing, then sets IsEndAnimation and
	/// fires the stored callback once.
	/// </summary>
	protected IEnumerator CheckEndAnimation(string playAnim)
    {
        while (true) {
            
            if (m_Animation != null && m_Animation.IsPlaying(playAnim) == false)
            {
                IsEndAnimation = true;
                if (On_EndAnimation != null)
                {
                    On_EndAnimation();
					On_EndAnimation = null;
                }
                
                break;
            }

            yield return null;
        }
    }

	public bool IsPlayingAnimation(string clip)
	{
		return m_Animation.IsPlaying(clip);
	}

	public float GetAnimationTime(string animId)
	{
		// Returns 0 when there is no Animation or no such clip. Otherwise it returns the clip
		// length in seconds, which callers use as a wait time.
		if(m_Animation == null)
			return 0;
        
        if (m_Animation.GetClip(animId) == null)
			return 0;
		
		return m_Animation[animId].length;
	}
	
	protected virtual void SetAnimationClips(string animType)
	{
		// The clip set is swapped on the visual model and idle_01 is restarted from that set.
		VisualModel.SetAnimationClips(animType);
		AnimationPlay("idle_01");
	}
	
	// Animation Event
	public virtual void On_EventKey_RUN( string key )
	{
		// Footstep sounds play only for the local player's hero, matched by Status.NAME; both feet
		// use the same clip.
		if ( PlayerHeros.Player == null || PlayerHeros.Player.Status == null )
			return;

		if ( Status.NAME == PlayerHeros.Player.Status.NAME )
		{
			// Run일때 대쉬 발소리 Play
			if (key == "left")
			{
				AudioLive.PlayClip("pc_run04");
			}

			if (key == "right")
			{
				AudioLive.PlayClip("pc_run04");
			}
		}
	}

	/// <summary>
	/// Every event handler returns early when this is true: no current attack, or an empty key.
	/// </summary>
	private bool IsErrorKeyEvent(string key)
	{
		if (m_CurrentAttack == null)
		{
			A2X.LogError("m_CurrentAction is null " + Status.NAME + " " +executeState.Target.ToString());
			return true;
		}
		if (string.IsNullOrEmpty(key))
		{
			A2X.LogError("[ EventKey_HIT ] Key is NullOrEmpty : " + Status.NAME);
			return true;
		}
		return false;
	}

	public virtual void On_EventKey( string key )
	{
	}

	public virtual void On_Event(string key)
	{
		// The substring tests run in order, so a key containing both "attack" and "hit" goes to
		// On_EventKey_ATK. For example, "hit2" reaches On_EventKey_HIT and "attack1" reaches
		// On_EventKey_ATK.
		if (key.Contains("attack"))
		{
			On_EventKey_ATK(key);
		}
		else if (key.Contains("target"))
		{
			On_EventKey_Target(key);
		}
		else if (key.Contains("hit"))
		{
			On_EventKey_HIT(key);
		}
		else if (key.Contains("sound"))
		{
			// Sound events play the current skill's visual sound. They do nothing between actions.
			if (m_CurrentAttack == null)
			{
				return;
			}

			string sound = m_CurrentAttack.VisualInfo.Sound;
			AudioLive.PlayClip(sound);
		}
	}
	
	public virtual void On_EventKey_ATK( string key )
	{
		if (IsErrorKeyEvent(key))
		{
			return;
		}
		// Spawns the key's effect on the caster's own dummy. GetKey may return null, in which case
		// AttachEffect returns null and nothing spawns.
		AttachEffect(m_CurrentAttack.VisualInfo.GetKey(key)); 
	}

	public virtual void On_EventKey_Target( string key )
	{
		if (IsErrorKeyEvent(key))
		{
			return;
		}

		var effInfo = m_CurrentAttack.VisualInfo.GetKey(key);
		if (effInfo == null)
		{
			return;
		}

		// Spawns at the target cell with the cell's rotation, not on a character, and puts it on
		// the caster model's layer.
		GameObject obj = ResourceDB.GetInstance( effInfo.Effect, m_TargetCell.transform.position, m_TargetCell.transform.rotation );
		if ( obj != null ) 
		{
			UI_Utill.ChangeAllLayerMask(obj, ModelObject.layer);
			// Character2 is the skill-presentation layer, so the effect also gets a
			// SkillVisualLayerController.
			if(ModelObject.layer == LayerMask.NameToLayer("Character2"))
			{
				obj.AddComponent<SkillVisualLayerController>();
			}

			string sound = effInfo.Sound;
			AudioLive.PlayClip(sound);
			
			// Cell effects are removed after 5 seconds whatever their length.
			Destroy (obj, 5f);
		}else{
			A2X.LogError("ResourceDB.GetInstance " + effInfo.Effect);
		}
	}
	
	/// <summary>
	/// 본인이 타격 가해해자인 것만 분류하여 HitEvent를 돌도록 한다.
	/// </summary>
	/// <param name="targets">Targets.</param>
	protected virtual List<CActor> MakeMainTargetList(List<PB_TARGET_RESULT> targets)
	{
		// Uses the current skill's level effect to decide which result index is the main one.
		return MakeMainTargetList (targets, m_CurrentAttack.LevelEffect);
	}

	/// <summary>
	/// Keeps only results whose EffectIndex equals the main effect's index and maps their ObjectId
	/// to a battle member's actor, in the order the server sent them. Unknown IDs are logged and
	/// skipped, so the list can be shorter than the results.
	/// </summary>
	public static List<CActor> MakeMainTargetList(List<PB_TARGET_RESULT> targets, SkillLevelEffect levelEffect)
	{
		var effect = levelEffect.GetMainEffect();
		
		int mainIndex = effect.Index;
		var mainResultList = targets.GetEnumerator();
		
		var actors = new List<CActor>();
		
		while (mainResultList.MoveNext())
		{
			var mainResult = mainResultList.Current;
			
			// Effect Index 0이 메인 효과
			if (mainResult.EffectIndex != mainIndex)
				continue;
			
			var targetMember = BattleManager.instance.GetBattleMember( mainResult.ObjectId );
			
			if ( targetMember == null ) 
			{
				A2X.LogError("On_EventKey_HIT targetMember == null : " + mainResult.ObjectId);
				continue;
			}
			
			actors.Add( targetMember.Actor );
		}

		return actors;
	}

	public virtual void On_EventKey_HIT( string key )
	{
		if (IsErrorKeyEvent(key))
		{
			return;
		}

		// The hit number comes from the key, for example "hit2" gives 2, and must fall in
		// 1..VisualInfo.HitCount. Otherwise a diagnostic is logged and the event is dropped.
		int hitCount = GetHitCount(key);
		if (hitCount <= 0 || hitCount > m_CurrentAttack.VisualInfo.HitCount )
		{
			var str = new System.Text.StringBuilder();
			
			str.AppendLine("[ EventKey_HIT ] hitCount out of range");
			str.AppendLine("Name : " + name);
			str.AppendLine("Skill.ID : " + m_CurrentAttack.ID);
			str.AppendLine("Visual ID : " + m_CurrentAttack.VisualInfo.Id);
			str.AppendLine("AniClip : " + m_CurrentAttack.VisualInfo.AnimClip);
			str.AppendLine("HitCount : " + m_CurrentAttack.VisualInfo.HitCount);
			str.AppendLine("key : " + key);

			A2X.LogError(str.ToString());
			return;
		}
		
		LogTool<BattleStateTool>.Log("[{0}][On_EventKey_HIT] - {1}/{2}", BattleObjectId, hitCount, m_CurrentAttack.VisualInfo.HitCount);

		// For instant skills HitEnd runs on the final key here. For projectiles the final key is
		// passed on and HitEnd waits for the projectile callbacks.
		bool isEndKey = IsEndKey(key);

		// Single projectiles fly at m_TargetCell, multi projectiles fly at each cell in
		// m_TargetCells, and every other cast style applies hits immediately to the main targets.
		var castStyle = m_CurrentAttack.VisualInfo.eCastStyle;
		if(castStyle == CastStyles.SingleProjectile)
		{
			//	단일 발사체
			ProjectileSingleAttack(m_TargetCell, key);
		}
		else if(castStyle == CastStyles.MultiProjectile)
		{
			//	다중 발사체
			ProjectileMultiAttack(m_TargetCells, key);
		}
		else
		{
			//	즉발 스킬
			List<CActor> actors = MakeMainTargetList(m_CurrentAttack.Targets);
			
			for(int i = 0; i < actors.Count; i++)
			{
				CActor actor = actors[i];
				
				HitEvent(actor, key);
			}
			
			if(isEndKey == true)
			{
				HitEnd();
			}
		}
	}

	public GameObject AttachEffect(KeyEffectInfo keyEffectInfo, int layer = -1, bool forceDestroy = true)
	{
		// The sound plays even when the key has no effect name; CreateEffect then returns null.
		if(keyEffectInfo == null)
			return null;
		
		if (string.IsNullOrEmpty(keyEffectInfo.Sound) == false)
			AudioLive.PlayClip(keyEffectInfo.Sound);

		// With forceDestroy true, the default here, the spawned object gets a 5-second
		// DelayDestroy.
		return CreateEffect(keyEffectInfo, layer, forceDestroy);
	}
	
	public void AttachEffect_SE(SkillEffectVisualInfo effectVisualInfo, int layer = -1)
	{
		if(effectVisualInfo == null)
			return ;
				
		// Both the Start and Loop visuals are spawned without auto-destroy.
		StateEffectVisualInfo.PlayTypes[] states = { StateEffectVisualInfo.PlayTypes.Start, StateEffectVisualInfo.PlayTypes.Loop };

		foreach (var state in states)
		{
			var keyInfo = effectVisualInfo.GetEffectInfo(state);									
			if(keyInfo != null)
			{
				// Only Loop objects are stored, keyed by effect resource name, so
				// RemoveStateEffectObject and CleanStateEffectObject can destroy them. A name
				// already stored is not spawned again, so stacking the same state effect shows one
				// loop.
				if(m_StateEffectVisualObjects.ContainsKey(keyInfo.Effect) == false)
				{
					GameObject obj = AttachEffect(keyInfo, layer, false);
					if(state == StateEffectVisualInfo.PlayTypes.Loop)
					{
						m_StateEffectVisualObjects.Add(keyInfo.Effect, obj);
					}
				}
			}
		}
	}

	// 약점, 강점 속성 Return
	public static string CalcAttribute(string attr, string type)
	{
		// Returns the attribute this one is weak or strong against. For example, ("Fire", "weak")
		// gives "Tree" and ("Fire", "strong") gives "Water". Unknown attributes or types return
		// attr unchanged.
		if(type == "weak")
		{
			switch (attr) {
			case "Fire":
				return "Tree";
			case "Water":
				return "Fire";
			case "Tree":
				return "Water";
			}
		}
		else if(type == "strong")
		{
			switch (attr) {
			case "Fire":
				return "Water";
			case "Water":
				return "Tree";
			case "Tree":
				return "Fire";
			}
		}

		return attr;
	}
	
	/// <summary>
	/// 이펙트 생성
	/// </summary>
	/// <returns>The effect.</returns>
	/// <param name="eInfo">E info.</param>
	GameObject CreateEffect(KeyEffectInfo eInfo, int layer = -1, bool forceDestroy = false)
	{
		// A layer of -1 means the model's layer. The effect is scaled by this actor's localScale,
		// so it matches the actor's size.
		if (layer == -1)
        {
            layer = ModelObject.layer;
		}
        
        GameObject resultObj = null;
		if ( !string.IsNullOrEmpty( eInfo.Effect ) ) 
		{
			var target = GetDummy(eInfo.Dummy);
			
			if (target == null)
            {
                target = GetDummy(eInfo.Dummy);
                
                if (target == null)
                {
                    A2X.LogError("dummy is null(" + eInfo.Dummy + ") :  " + this.name+"\n");
					
					return null;
                }
            }

			// A missing dummy returns null with an error log; the static overload is only reached
			// with a valid dummy.
			resultObj = CreateEffect(target.gameObject, transform.localScale, eInfo, layer, forceDestroy);
		}

		return resultObj;
	}

	/// <summary>
	/// Spawns eInfo.Effect at the target's position, applies scale, optionally parents it and
	/// schedules destruction, then moves the whole hierarchy to the chosen layer. It returns null
	/// when the name is empty or the resource fails to load.
	/// </summary>
	public static GameObject CreateEffect(GameObject target, Vector3 scale, KeyEffectInfo eInfo, int layer = -1, bool forceDestroy = false)
	{
		if (layer == -1)
		{
			layer = target.layer;
		}
		
		GameObject resultObj = null;

		if ( !string.IsNullOrEmpty( eInfo.Effect ) ) 
		{
			// Rot true also copies the target's rotation; otherwise only the position is set.
			if(eInfo.Rot == true)
			{
				resultObj = ResourceDB.GetInstance(eInfo.Effect, target.transform.position, target.transform.rotation);
			}
			else
			{
				resultObj = ResourceDB.GetInstance(eInfo.Effect);
				if(resultObj != null)
				{
					resultObj.transform.position = target.transform.position;
				}
			}
			
			if(resultObj != null)
			{
                resultObj.transform.localScale = scale;
				
				// Attach parents the effect to the target so it follows the dummy as the character
				// moves.
				if(eInfo.Attach == true)
				{
					resultObj.transform.parent = target.transform;
				}
				
				if(forceDestroy == true)
				{
					resultObj.AddComponent<DelayDestroy>().delayTime = 5f;
				}
				
				// The layer is applied to all children so the effect renders with the camera that
				// shows this layer; Character2 also gets the layer controller.
				UI_Utill.ChangeAllLayerMask(resultObj, layer);
				if(layer == LayerMask.NameToLayer("Character2"))
				{
					resultObj.AddComponent<SkillVisualLayerController>();
				}
			}
		}

		return resultObj;
	}
	
	/// <summary>
	/// Shakes only when the main camera's parent is named CamDummy and carries a TweenPosition.
	/// Otherwise it returns silently.
	/// </summary>
	public static void ShakeEffect(bool isCritical)
	{
		if (Camera.main == null)
		{
			return;
		}

		if (Camera.main.transform.parent == null || Camera.main.transform.parent.name != "CamDummy")
		{
			return;
		}

		var camShaking = Camera.main.transform.parent.GetComponent<TweenPosition>();
		if (camShaking == null)
		{
			return;
		}

		// Critical hits use a smaller offset (0, 0.1, 0.1) over 0.15 s; normal hits use (0, 0.5,
		// 0.5) over 0.2 s.
		if (isCritical)
		{
			camShaking.to = new Vector3( 0, 0.1f, 0.1f );
			camShaking.duration = 0.15f;
			camShaking.PlayForward(true);
		}
		else
		{
			camShaking.to = new Vector3( 0, 0.5f, 0.5f );
			camShaking.duration = 0.2f;
			camShaking.PlayForward(true);
		}
	}
	
	public static int GetHitCount(string key)
	{
		// Removes every "hit" substring and parses the rest, for example "hit3" gives 3. int.Parse
		// throws FormatException when the remainder is not a number, including an empty remainder.
		return int.Parse( key.Replace( "hit", string.Empty ) );
	}

	public static bool IsEndKey(string key, int endHitcount)
	{
		// Uses >=, so any hit number at or above the total counts as last. With HitCount 3, "hit3"
		// gives true and "hit2" gives false.
		if (GetHitCount(key) >= endHitcount)
		{
			return true;
		}

		return false;
	}

	private bool IsEndKey(string key)
	{
		return IsEndKey(key, m_CurrentAttack.VisualInfo.HitCount);
	}

	/// <summary>
	/// 발사체 시스템  - 공격 1인형 스킬
	/// </summary>
	/// <param name="targets"></param>
	/// <param name="key"></param>
	private void ProjectileSingleAttack(BattleCell target, string key)
	{
		// isEndKey is computed now and captured, so the action's HitEnd runs when the last
		// projectile's callback fires, not when the clip event fires.
		bool isEndKey = IsEndKey(key);
		Projectile.Create(key, this, target, delegate(bool isHit)
		{
			// A single-target scope applies the hit only if the projectile reports a hit. An area
			// scope hits every main target once the projectile lands, whatever isHit says.
			var scopeInfo = GameData_EX<ScopePatternData, ScopePatternInfo>.GetData(m_CurrentAttack.MainScope);
			if( scopeInfo.IsSingleTarget == true )
			{
				//< 단일 대상 
				if (isHit)
				{
					HitEvent(target.Member.Actor, key);
				}
			}
			else
			{
				//< 광역
				var actors = MakeMainTargetList(m_CurrentAttack.Targets);
				foreach (var actor in actors)
				{
					HitEvent(actor, key);
				}
			}

			if (isEndKey)
			{
				HitEnd();
			}
		});
	}

	/// <summary>
	/// 발사체 시스템 - 다중 타격 스킬 
	/// </summary>
	/// <param name="targets"></param>
	/// <param name="key"></param>
	private void ProjectileMultiAttack(List<BattleCell> targets, string key)
	{
		// One projectile per target cell. hitTarget is declared inside the loop, so each callback
		// captures its own cell.
		bool isEndKey = IsEndKey(key);

		for (int i = 0; i < targets.Count; ++i)
		{
			var hitTarget = targets[i];
			Projectile.Create(key, this, hitTarget, delegate(bool isHit)
			{
				if (isHit) 
				{
					HitEvent(hitTarget.Member.Actor, key);
				}

				// HitEnd waits until Projectile.ProjectileList has no entry left under this
				// caster's BattleObjectId, so it runs once for the whole volley.
				bool isReallyEnd = !Projectile.ProjectileList.ContainsKey(this.BattleObjectId);

				if (isEndKey && isReallyEnd)
				{
					HitEnd();
				}
			});
		}
	}

	/// <summary>
	/// Applies every server result aimed at target on one hit key, not only the main-index results.
	/// </summary>
	private void HitEvent(CActor target, string key)
	{
		// Damage results apply on every hit key, each taking its share of the damage. Other effect
		// results apply only on the final key, so buffs and heals land once.
		var resultTarget = m_CurrentAttack.Targets.FindAll(t => { return t.ObjectId == target.BattleObjectId; } );  

		bool isEndKey = IsEndKey(key);

		for (int i = 0; i < resultTarget.Count; ++i)
		{
			var targetResult = resultTarget[i];

			var effect = m_CurrentAttack.LevelEffect.GetEffect(targetResult.EffectIndex);
			var effectInfo = GameData_EX<SkillEffectData, SkillEffectInfo>.GetData(effect.EffectId);
			
			if (effectInfo.IsDamageSkill == true)
			{
				HitEvent_Attack(target, targetResult, key);
			}
			else
			{
				if (isEndKey)
				{
					HitEvent_ETC(target, targetResult, key);
				}
			}
		}
	}

	public void HitEvent_Attack(CActor target, PB_TARGET_RESULT targetResult, string key)
	{
		var keyInfo = m_CurrentAttack.VisualInfo.GetKey(key);
		bool isEndKey = IsEndKey(key);
		var hitCount = GetHitCount(key);
		// The damage for this hit is this key's share of the total, computed by
		// _HitDamage.CalcDamage from the hit number.
		var hitDamage = MakeHitDamage(targetResult, hitCount);

		TurnOnAttackHit(target, hitDamage, isEndKey, keyInfo);
		ShakeEffect(hitDamage.IsCRI);
	}
	
	public void HitEvent_ETC(CActor target, PB_TARGET_RESULT targetResult, string key)
	{
		// Cleared for heal effects, which show their numbers through AcceptHPUpdate instead of
		// StateEffectValue.
		bool isAllyModel = true;

		if (targetResult == null)
        {
            return;
        }

        var effect = m_CurrentAttack.LevelEffect.GetEffect(targetResult.EffectIndex);
		var effectInfo = GameData_EX<SkillEffectData, SkillEffectInfo>.GetData(effect.EffectId);

		//
		// 메인일 경우 히트 이펙트 출력
		//
		if (effect.IsMain == true)
		{
			var keyInfo = m_CurrentAttack.VisualInfo.GetKey(key);

			// A dead target has its hit visual spawned on its tomb, if one exists.
			if(target.Status.IsDie)
			{
				var tomb = HasParent<CActor, Tomb>.Find(target);
				if(tomb != null)
				{
					CreateEffect(tomb.gameObject, Vector3.one, keyInfo);
				}
			}
			else
			{
				target.AttachEffect(keyInfo,target.ModelObject.layer);

				// Only enemy-aimed main effects make the target flinch. HitFinish with false
				// closes this attacker's hit on the target without an HP update request.
				if(!effect.IsAllyTarget)
				{
					target.HitReaction();
					
					target.HitFinish(BattleObjectId, false);
				} 
			}

			// State effect visuals that this caster's action removed are torn down now that its
			// main effect has landed.
			target.RemoveStateEffectObject(BattleObjectId);
		}
		
		if (targetResult.IsActualApply == true)
		{
			if (effectInfo.eEffectType == SkillEffectTypes.Vampiric ||
			    effectInfo.eEffectType == SkillEffectTypes.Regen)
			{
				// Heal numbers show unless another actor's skill presentation is running; the
				// presenting actor itself still shows them.
				bool isEffect = !ms_IsActorSkillAnimation || (m_IsSkillAnimation == true);
				
				target.AcceptHPUpdate("heal", isEffect);
				isAllyModel = false;
			}
			else if (effectInfo.eEffectType == SkillEffectTypes.Resurrection)
			{
				// Resurrection restores the member at full max HP and hides the actor. After 0.5 s
				// it is shown again with its HP bar and a notice.
				BattleMember member = m_MyGroup.GetMember(target.BattleObjectId);
				member.RetryBattle(member.Actor.Stats.MaxHP);
				member.Actor.AcceptHPUpdate("revive", false);
				member.Actor.SetActive(false);
				member.Actor.ShowBattleHP(false);
				
				// 너있잖아!? 하는 연출.
				DelayedCall.delayCall( 0.5f, ()=>{
					if(member != null){
						member.Actor.SetActive(true);
						member.Actor.ShowBattleHP(true);
						
						popSmallNotice.Pop(LocalizeManager.Translate("KEY_ReviveMember", member.Actor.Status.NAME), 2f, false);
					}
				});
			}
			else if (effectInfo.eEffectType == SkillEffectTypes.RemoveBuff)
			{
				// A removed buff on a player member whose turn has not started and whose cell is
				// hidden shows that cell as selectable. If the local user had already finished
				// attacking, attack input is opened again through AttackReady.
				var targetMember = BattleManager.instance.GetBattleMember( target.BattleObjectId );
				if (targetMember == null )
				{
					A2X.LogError("targetMember == null : " + target.BattleObjectId);
				}
				else if (targetMember != null && targetMember.IsPlayerMember)
				{
					var targetMemberCell = targetMember.GetBattleCell();
	                
	                A2X.LogWarning("effectInfo.eEffectType == SkillEffectTypes.RemoveBuff");
	                
	                if (targetMember.StartTurn == false && targetMemberCell.IsShow == false)
	                {
	                    targetMemberCell.Show(BattleCell.ShowTypes.Select);
						A2X.LogWarning("targetMemberCell.Show(BattleCell.ShowTypes.Select)");
						
						BattleUser localUser = BattleManager.instance.GetBattleUser(PlayerHeros.Player.BattleObjectId);
						
						if (localUser.IsAttackEnd)
						{
							A2X.LogWarning("localUser.IsAttackEnd = false");
							
							localUser.IsAttackEnd = false;
							BattleManager.instance.SetWaitOtherPlayerAttack(false);
							
							var playMemberGroup = m_MyGroup as PlayerGroup;
							playMemberGroup.AttackReady();
						}
	                }
				}
			}
			
			// isPostCleanEffect becomes true only when ExtJson has post_flags equal to NONE. A
			// missing key leaves it false and immuCause stays NONE.
			bool isPostCleanEffect = false;
			var extJson = JSON.Parse(targetResult.ExtJson);
			var immuCause = EffectPostFlags.NONE;
			if( extJson.ContainsKey("post_flags") ) {
				var post_flag = (int)extJson.GetInt("post_flags");
				immuCause = (EffectPostFlags)post_flag;
				if( immuCause == EffectPostFlags.NONE ) {
					// 면역 실패한 대상이 없다.
					isPostCleanEffect = true;
				}
			}
			bool isUsedEffect = target.StateEffect.IsUsedEffect(effectInfo.Id);
			// When the target already carries this effect and the result is clean, the previously
			// stored add-data from this caster is replayed as a visual object and then deleted.
			if (isUsedEffect && isPostCleanEffect)
			{
				//< 면역 취소 효과 
				// 예전에 걸려있는 효과에 대해서 해결을 한다.
				var prevEffectData = target.StateEffect.GetAddEffectData(BattleObjectId, effectInfo.Id);
				if (prevEffectData != null)
				{
					target.AddStateEffectObject(effectInfo.Id, prevEffectData);
				}
				
				target.StateEffect.DeleteAddEffectData(BattleObjectId, effectInfo.Id);
			}
			
			if( isAllyModel ) {
				StateEffectValue.Value(target, effectInfo.Id, isPostCleanEffect, immuCause);
			}
		}
		else
		{
			// A result that was not actually applied still shows its value popup, with no clean
			// flag.
			StateEffectValue.Value(target, effectInfo.Id, false, EffectPostFlags.NONE);
			
		}
	}
	
	/// <summary>
	/// 기본공격
	/// </summary>
	/// <param name="packet"></param>
	public void BasicAttack(ZSP_BASIC_ATTACK packet)
	{
		// A null packet leaves the actor unchanged and starts no action.
		if(packet == null)
			return;
		
		// The base attack object is reused for every basic attack. Its Targets are overwritten
		// with this packet's results and cleared again by HitEnd.
		m_CurrentAttack = Skill.BaseAttack;
		m_CurrentAttack.Targets = packet.Targets;
		
		SetTargetCells (packet.TargetObjectId, m_CurrentAttack.LevelEffect);
		
		TurnOnActionStart ();
		
	}
	
	/// <summary>
	/// 스킬 사용
	/// </summary>
	/// <param name="packet"></param>
	public void CastSkill(ZSP_CAST_SKILL packet)
	{
		if(packet == null)
			return;
		
		var skillID = packet.SkillId;
			
		// When the skill ID is not among this actor's active skills, a temporary CSkill is built
		// from the packet's ID and level and owned by this actor.
		m_CurrentAttack = Skill.GetActiveSkill(skillID);
		if (m_CurrentAttack == null)
		{
			m_CurrentAttack = new CSkill(skillID, packet.SkillLevel, string.Empty);
			m_CurrentAttack.Owner = this;
		}
		m_CurrentAttack.Targets = packet.Targets;
		
		SetTargetCells (packet.TargetObjectId, m_CurrentAttack.LevelEffect);
		
		TurnOnActionStart ();
	}

	/// <summary>
	/// cellID is the packet's TargetObjectId used as a cell index. The caster's IFF decides which
	/// side's conversion maps the level effect to a cell team.
	/// </summary>
	void SetTargetCells(int cellID, SkillLevelEffect skillLevelEffect){

		BattleCell.TeamTypes targetCellGroupType;
		
		if(Status.IFF == IFFType.Ally) // 아군이 공격
		{
			targetCellGroupType = PlayerGroup.ConvertCellType( skillLevelEffect );
		}
		else // 적이 공격
		{
			targetCellGroupType = MonsterGroup.ConvertCellType( skillLevelEffect );		
		}
		
		m_TargetCell = BattleManager.instance.GetCell (targetCellGroupType, cellID);
		m_TargetCells = BattleManager.instance.GetHitCells (targetCellGroupType, cellID, skillLevelEffect.MainScope);
	}
	
	_HitDamage MakeHitDamage(PB_TARGET_RESULT targetResult, int hitIndex = 1)
	{
		return MakeHitDamage(targetResult, m_CurrentAttack.VisualInfo, hitIndex);
	}

	/// <summary>
	/// Parses the result's ExtJson on every call and builds one hit's share of the damage.
	/// </summary>
	public static _HitDamage MakeHitDamage(PB_TARGET_RESULT targetResult, BasicSkillVisualInfo vInfo, int hitIndex = 1)
	{
		var json = JSON.Parse(targetResult.ExtJson);
		var hitDamage = new _HitDamage(json, vInfo.HitCount, hitIndex );
		
		return hitDamage;
	}

	/// <summary>
	/// Per-hit view of one target result. It splits the server total over the visual hit count and
	/// carries crit, reflected damage, final HP and death flags.
	/// </summary>
	public class _HitDamage
	{
		//이번 타격에 입힌 대미지
		public int Damage = 0;
		//크리티컬 여부
		public bool IsCRI = false;
		//반사에 의해 입은 피해
		public int RDamage = 0;
		//최종 체력
		public int Hp = 0;
		//사망 여부
		public bool IsDie = false;

		public JsonData ExtJson;

		public _HitDamage(JsonData json, int hitCount, int hitIndex)
		{
			ExtJson = json;

			// IsCRI reads bit 0x1 of options. TryValue supplies 0 or false when a key is missing.
			var options = JsonDataExtension.TryValue(json, "options", 0); 
			IsCRI = ( options & 0x1) > 0;

			RDamage = JsonDataExtension.TryValue(json, "r_dmg", 0);
			Hp = JsonDataExtension.TryValue(json, "hp", 0);

			int totalDamage = JsonDataExtension.TryValue(json, "damage", 0);
			Damage = CalcDamage(totalDamage, hitCount, hitIndex); // 나누어진 추타격 대미지 

			IsDie = JsonDataExtension.TryValue(json, "is_died", false);
		}

		/// <summary>
		/// Splits the total evenly and gives the remainder to the first hits. For example, total 10
		/// over 3 hits gives 3 per hit with remainder 1, so hit 1 takes 4 and hits 2 and 3 take 3
		/// each, summing to 10. hitCount must be above zero, since integer division by zero throws.
		/// </summary>
		private int CalcDamage(int totalDamage, int hitCount, int hitIndex)
		{
			int damgePerHit = totalDamage / hitCount; 
			int remainDamage = totalDamage - (damgePerHit * hitCount); 
			
			if (remainDamage >= hitIndex)
			{
				damgePerHit++;
			}

			return damgePerHit;
		}
	}

    /// <summary>
    /// 액션을 하기 시작할 때. 
    /// 이동후 애니메이션 플레이.
    /// </summary>
	public void MoveCell(BattleCell cell)
	{
		// The "Move" pseudo-skill keeps m_CurrentAttack set during a move, which TurnOnActionEnd
		// reads. The destination cell becomes the new home battle position.
		m_TargetCell = cell;
		m_CurrentAttack = new CSkill("Move", 1, string.Empty);
		m_CurrentAttack.Owner = this;

		MyBattlePosition = cell.transform.position;
		MyBattleRotation = cell.transform.rotation;
		
		TurnOnMoveStart();
	}

	public void TurnOnMoveStart()
	{
		executeState = new StateDelegator (State_MoveCell);
	}

	// 시전을 시작하는 초기 시점에 호출
	public void TurnOnActionStart()
	{
		// m_IsHitEnd is reset before the state switch, so PlayAttackAnimation waits for this
		// action's own HitEnd.
		m_IsHitEnd = false;
		
		executeState = new StateDelegator (State_BattleAction);
  				
        // The hit-range preview appears only for the local player's members and for enemies.
        if (PlayerHeros.IsMyMember(this) || Status.IFF == IFFType.Enemy)
        {
            BattleManager.instance.ShowHitRangeCell(m_TargetCell.m_TeamType, m_TargetCell.m_CellIndex, m_CurrentAttack.LevelEffect);
        }
	}
	
	// 타격을 가하고 피해를 입었을 때
	public void TurnOnAttackHit(CActor target, _HitDamage hitDamage, bool isEndKey, KeyInfo keyInfo)
	{	
		// Full hit visuals play unless another actor's skill presentation is running. In that case
		// the target's HP is only reduced.
		if (ms_IsActorSkillAnimation == false || m_IsSkillAnimation == true)
		{
			target.HitDamage(hitDamage);
			if(hitDamage.IsCRI)
			{
				AudioLive.PlayClip("Hit_Critical");
			}
			
			target.AttachEffect(keyInfo,ModelObject.layer);
		}
		else
		{
			target.ReduceHP(hitDamage.Damage);
		}
		
		// On the final key, the caster replays its "attack" HP records, such as absorbs. A true
		// result from HitFinish means the target's dead sign was set, so it enters the death
		// state; otherwise a damaging hit makes it flinch.
		if(isEndKey)
		{
			AcceptHPUpdate("attack");
			
			if(target.HitFinish(BattleObjectId, true))			// 여기서 True가 오면, 이미 죽어있다는 뜻임.(ReduceHP를 통해서 0이 됨)
			{
				target.Status.IsDie = true;
				target.TurnOnHitDie();
			}
			else if(hitDamage.Damage > 0)
			{
				target.HitReaction();
			}

			target.RemoveStateEffectObject(BattleObjectId);
		}
		else if (hitDamage.Damage > 0)
		{
			target.HitReaction();
		}
	}
	
	public void AcceptHPUpdate( string timing, bool isEffect = true )
	{
		// StartCoroutine cannot run on an inactive object, so the update is logged and skipped.
		// RemoveUpdateHpState is not reached in that case.
		if (gameObject.activeSelf == true) {
			StartCoroutine(AcceptHPUpdateCoroutine(timing, isEffect));
		} else {
			A2X.Log("AcceptHPUpdate gameObject deactivated!");
		}
	}

	public IEnumerator AcceptHPUpdateCoroutine(string timing, bool isEffect = true)
	{
		// Reads this actor's queued HP records from BattleManager; with none queued it stops
		// immediately.
		var datas = BattleManager.instance.GetUpdateHpState(BattleObjectId);
		if (datas == null)
		{
			yield break;
		}

		// HealEffect adds effect_hp for the popup and SetHP then applies the server's absolute hp.
		// For example, HP 50, effect_hp 20 and hp 70 end at exactly 70 even if the popup step
		// clamped.
		Action<JsonData> on_heal = delegate(JsonData json)
		{
			int hp = json.GetInt("hp");
			int effectHp = json.GetInt("effect_hp");

			if ( isEffect == true )
				HealEffect( effectHp );

			SetHP(hp);
		};
		
		// Same pattern for damage: the popup and HP reduction come first, then the server's
		// absolute hp overrides the result.
		Action<JsonData> on_hit = delegate(JsonData json)
		{
			int hp = json.GetInt("hp");
			var effectHP = json.GetInt("effect_hp");

			if ( isEffect )
				HitDamage(Mathf.Abs( effectHP ));

			SetHP(hp);
		};

		for (int i = 0; i < datas.Count; ++i)
		{
			var data = datas[i];
			


			bool isEffected = false;
			AttackLogTypes type = (AttackLogTypes)data.GetInt("type");
			
			// Each record's type is matched against the timing. Records that do not match the
			// timing are left as they are, and matched ones get an isEffected flag.
			switch (timing)
			{
			case "attack" :
				switch (type) {
				case AttackLogTypes.SkillCollect: // 공격, Absorb에 사용됨
					on_heal(data);
					isEffected = true;
					break;
				}
				break;
			case "heal" :
				switch (type) {
				case AttackLogTypes.RegenHealth :
				case AttackLogTypes.RecoverHealth :
				case AttackLogTypes.AbsorbHealth :
					on_heal(data);
					isEffected = true;
					break;
				}
				break;

			case "damage" :
				switch (type) {
				case AttackLogTypes.RegenHealth :
				case AttackLogTypes.RecoverHealth :
				case AttackLogTypes.AbsorbHealth :
					on_heal(data);
					isEffected = true;
					break;
				}
				break;
			
					
			// After an attack, physical and magical damage records play damage_01 with the stand
			// clip queued. The loop waits the clip length before the next record.
			case "after_attack" :
				switch (type) {
				case AttackLogTypes.PhysicalDamage :
				case AttackLogTypes.MagicalDamage :
					on_hit(data);
					isEffected = true;
					AnimationPlay("damage_01", GetBattleStandAnimation());
						
					yield return new WaitForSeconds(GetAnimationTime("damage_01"));

					break;
				}
				break;

			case "battle_end" :
				switch (type) {
				case AttackLogTypes.FinalHealth : // 전투 끝나고 힐
					on_heal(data);
					isEffected = true;
					break;
				}
				break;
				
			// At turn end, damage over time either plays the damage clip or, at hp 0 or below,
			// starts the death state and waits until it reaches State_DieTo.
			case "turn_end" :
				switch (type) {
				case AttackLogTypes.PostPhysicalDamage :
				case AttackLogTypes.PostMagicalDamage :
					on_hit(data);
					isEffected = true;

					int hp = data.GetInt("hp");
					if(hp > 0){
						AnimationPlay("damage_01", GetBattleStandAnimation());
						
						yield return new WaitForSeconds(GetAnimationTime("damage_01"));
					}else{
						Status.IsDie = true;
						TurnOnHitDie();
					
						while(IsDeadReactionEnd() == false)
						{
							yield return new WaitForSeconds(0.1f);
						}
					}
					
					break;
					
				case AttackLogTypes.RegenHealth :
				case AttackLogTypes.RecoverHealth :
				case AttackLogTypes.AbsorbHealth :
					on_heal(data);
					isEffected = true;
					break;
				}
				break;
			case "revive" :
				switch (type) {
				case AttackLogTypes.Revive: // 부활
					on_heal(data);
					isEffected = true;
					break;
				}
				break;
			}
			
			if (isEffected)
			{
				data.Add("isEffected", true); 
				LogTool<BattleStateTool>.Log(Color.yellow, "[{0}] HitStateEffectProcess[{1}] - {2} : {3}", BattleObjectId, timing, type, data.ToDecodeString());
			}
		}
		
		// Runs after all records have been processed, including the waits above.
		BattleManager.instance.RemoveUpdateHpState(BattleObjectId);
	}
	
	protected void HitEnd()
	{
		m_IsHitEnd = true;
		if (PlayerHeros.IsMyMember(this) || Status.IFF == IFFType.Enemy)
        {
            // The splash cells shown in TurnOnActionStart are resolved here, for the same actors:
            // the player's own members and enemies.
            BattleManager.instance.HitSplashCells(m_TargetCell.m_TeamType, m_TargetCell.m_CellIndex, m_CurrentAttack.LevelEffect);
        }

		if (On_HitEnd != null)
		{
			On_HitEnd( this );
			On_HitEnd = null;
		}

		// Clearing Targets stops later events from reusing this action's server results.
		if( m_CurrentAttack != null)
			m_CurrentAttack.Targets = null;

		LogTool<BattleStateTool>.Log("[{0}][HitEnd] - {1}", BattleObjectId, Status.NAME);
	}

	public void HitReaction()
	{
		// Stops all clips so damage_01 starts at once. State_HitDamage returns to the stand state
		// when that clip reports its end.
		m_Animation.Stop();
		AnimationPlay("damage_01", string.Empty, 0.2f);
		executeState = new StateDelegator (State_HitDamage);
	}
	
	public void TurnOnActionEnd()
	{
		// After a non-basic action by the player's own member, while the battle continues, the
		// party moves on to its next member.
		if ( PlayerHeros.IsMyMember(this) == true && m_CurrentAttack.IsBasicAttack() == false && BattleManager.IsBattleEnd == false )
		{
			(m_MyGroup as PlayerGroup).NextMemberProcess();
		}

		if (Status.IsDie == true)
		{
			Status.IsDie = true;
			TurnOnHitDie();
		}
		
		// Per-action fields are cleared before the group and the listener are notified.
		m_CurrentAttack = null;
		if (m_TargetCells != null)
			m_TargetCells.Clear();
		m_TargetCell = null;

		//각 그룹에게 행동이 종료됨을 알림.
		if (m_MyGroup != null)
		{
			m_MyGroup.OnActorTurnComplete(this);
		}
		
		if (On_TurnActionEnd != null)
		{
			On_TurnActionEnd(this);
			On_TurnActionEnd = null;
		}
	}

	public void TurnOnHitDie()
	{
		LogTool<BattleStateTool>.Log("[{0}][TurnOnHitDie] - {1}", BattleObjectId, Status.NAME);
		// HP drops to 0 and the bar hides before BattleManager is told about the death.
		SetHP(0);
		ShowBattleHP(false);

		if(BattleManager.IsBattle)
		{
			BattleManager.instance.OnDieActor(this);
		}

		executeState = new StateDelegator( State_DamageToDie );
	}
	
	public bool IsDeadReactionEnd()
	{
		// Delegate equality compares target and method, so a newly built delegate for the same
		// state method equals the stored one. All the state checks in this class rely on this.
		if(executeState == new StateDelegator( State_DieTo ))
			return true;
		
		return false;
	}
	
	public bool IsBattleStand()
	{
		return executeState == new StateDelegator( State_BattleStand );
	}
	
	public void SetDieState()
	{	
		Status.IsDie = true;
		// Jumps straight to the final death state without the death clip, then hides the actor.
		// OnDisable then clears executeState.
		executeState = new StateDelegator( State_DieTo );
		SetHP(0);
		ShowBattleHP(false);
		
		SetActive(false);
	}
	
	/// <summary>
	/// 광역 스킬로 힐
	/// </summary>
	/// <param name="heal">Heal.</param>
	public void HealEffect(int heal)
	{
		// Adds the heal to HP, clamped by SetHP, then shows the number popup.
		RecoveryHP(heal);
		HealValue.Heal(this, heal);
	}
	
	public void HealEffect_Rate(float hp_rate)
	{
		// hp_rate is a percentage of MaxHP, for example MaxHP 800 and 25 give a heal of 200.
		int heal = RecoveryHP_Rate(hp_rate);
		HealValue.Heal(this, heal);
	}
	
	/// <summary>
	/// Looping state-effect objects, keyed by effect resource name, owned by this actor until
	/// removed or cleaned.
	/// </summary>
	Dictionary<string, GameObject> m_StateEffectVisualObjects = new Dictionary<string, GameObject>();
	// 타격관련
	bool m_IsHitDeadDamage 				= false;		//	죽을 수 있는 타격인지 - 일단은 T.O 관련 (원킬)
	/// <summary>
	/// The HP to settle on once the last attacker finishes. 0 counts as not set unless a dead sign
	/// was registered.
	/// </summary>
	int m_LastHitHP						= 0;
	List<int> m_HitMeAttackers 			= new List<int>();	// 연속 타격에 의한 HP 변경 처리를 위해 저장. 나를 공격한 사람.

	public void SetHitMeAttacker( int attacker )
	{
		// Duplicate attacker IDs are ignored, so one HitFinish from an attacker clears it.
		if ( m_HitMeAttackers.Contains( attacker ) == false )
		{
			m_HitMeAttackers.Add( attacker );
		}
	}
	
	public void SetRegistHitDamage( int lastHp, bool isDeadAttack )
	{
		// The first registration that marks a dead sign wins. Later registrations after a dead
		// sign only log and change nothing.
		if ( m_IsHitDeadDamage == false )
		{
			m_IsHitDeadDamage = isDeadAttack;
			m_LastHitHP = lastHp;
		}
		else
		{
			LogTool<BattleStateTool>.Log(Color.red, "[{0}] DeadSign : 이미 죽었는데 왜 들어와??", BattleObjectId);
		}

		if ( m_IsHitDeadDamage )
		{
			LogTool<BattleStateTool>.Log(Color.red, "[{0}] DeadSign ", BattleObjectId);
		}
	}
	
	public bool IsDeadSign
	{
		get
		{
			return m_IsHitDeadDamage;
		}
	}
	
	public bool IsContainHitMeAttaker( int objectId )
	{
		return m_HitMeAttackers.Contains(objectId);
	}
	
	public void HitDamage( _HitDamage hitDamage )
	{
		// Zero-damage hits pick a miss label from the options bits: 0x20 gives Avoid, and 0x40,
		// 0x80 or 0x100 give Defence. Otherwise bit 0x1 of post_flags gives Avoid, and with none
		// of these no label is shown. All of them still flash red.
		if (hitDamage.Damage == 0)
		{
			int options = JsonDataExtension.TryValue(hitDamage.ExtJson, "options", 0); 
			if ((options & 0x20) != 0) 
			{
				AttackMissValue.Value(this, "Avoid");
			} 
			else if ((options & 0x80) != 0 ||
			         (options & 0x100) != 0 ||
					 (options & 0x40) != 0 )
			{
				AttackMissValue.Value(this, "Defence");
			}
			else
			{
				int post_flags = (int)hitDamage.ExtJson.GetInt("post_flags");
				if( (post_flags & 0x1) != 0 ) {
					// IMMUNITY로 인한 실패
					A2X.LogWarning("이뮨으로 막은거다");
					AttackMissValue.Value(this, "Avoid");
				}
			}

			SetHitColorEffect();
		}
		else
		{
			HitDamage(hitDamage.Damage, hitDamage.IsCRI);
		}
	}
	
	public void HitDamage( int damage, bool isCri = false )
	{
		SetHitColorEffect();

		// A zero damage value shows Avoid; otherwise non-ally actors play their monster damage
		// sound before HP drops and the crit or normal number shows.
		if (damage == 0)
		{
			AttackMissValue.Value(this, "Avoid");
		}
		else
		{
			if(this.Status.IFF != IFFType.Ally)
			{
				MonsterEnemyInfo enemyInfo = GameData_EX<MonsterEnemyData, MonsterEnemyInfo>.GetData( Status.ID );
				if(enemyInfo != null)
				{
					if (string.IsNullOrEmpty(enemyInfo.DmgSound) == false)
						AudioLive.PlayClip(enemyInfo.DmgSound);
				}
			}
			ReduceHP(damage);

			if (isCri)
			{
				CriticalValue.Damage(this, damage);
			}
			else
			{
				DamageValue.Damage(this, damage);
			}
		}
	}
	
	/// <summary>
	/// Removes the attacker from the pending list. While other attackers remain, it returns false
	/// and HP is not settled. When none remain, HP is set to m_LastHitHP, or kept at the current HP
	/// when unset and not dead, and the dead sign is returned.
	/// </summary>
	public bool HitFinish( int attacker, bool isDamageFinish ) // isAttacked : 최초 타격시 수행되도록 명시.
	{
        LogTool<BattleStateTool>.Log("{0} HitFinish - attaker : {1}", BattleObjectId, attacker);
		
		m_HitMeAttackers.Remove( attacker );
		
		if(isDamageFinish)
		{
			AcceptHPUpdate("damage");
		}

		if ( m_HitMeAttackers.Count <= 0 ) 
		{
			if ( m_LastHitHP == 0 && m_IsHitDeadDamage == false ) 
			{
				m_LastHitHP = Stats.HP;
			}
			
			SetHP(m_LastHitHP);
			return m_IsHitDeadDamage;
		}
		
		return false;
	}
	
	public virtual void BattleDie(System.Action<CActor> On_DieComplete = null)
	{
		Status.IsDie = true;
		// The parameter shadows the field, so this.On_DieComplete is the field, called after the
		// death effect.
		this.On_DieComplete = On_DieComplete;
		executeState = new StateDelegator( State_BattleToDie );
	}
	
	public virtual void Revival(int hp)
	{			
		// The actor is shown before HP is restored. Clearing IsDie makes State_DieTo switch back
		// to the stand state.
		SetActive(true);
		SetHP(hp);
		Status.IsDie = false;
	}
	
	
	// 이펙트 관련된 변수
	public Vector3	MyBattlePosition { get; set; }
	public Quaternion	MyBattleRotation { get; set; }

	// 전투해야하는곳의 좌표를 받아서
	public void LookAtTarget(Vector3 target)
	{	
		// Keeps the actor's own height so LookAt turns it only around y.
		Vector3 loot = target;
		loot.y = Position.y;
		transform.LookAt(loot);
	}

	public void LookAtTarget(GameObject obj)
	{	
		LookAtTarget( obj.transform.position );
	}

	public void PlaySpawnEffect(bool isScaleAni = true, bool isPlaySpawnSound = true)
	{
		PlaySpawnEffect(transform.position, isScaleAni, isPlaySpawnSound);
	}

	/// <summary>
	/// The warp effect is placed at pos. The optional scale tween runs from a thin, tall (0.01, 3,
	/// 1) to normal size in 0.1 s, and onScaleEnd fires only when that tween runs.
	/// </summary>
	public void PlaySpawnEffect(Vector3 pos, bool isScaleAni = true, bool isPlaySpawnSound = true, System.Action onScaleEnd = null)
	{
		GameObject warp = ResourceDB.GetInstance("Warp");
		if (isPlaySpawnSound)
		{
			AudioLive.PlayClip("respawn");
		}

		warp.transform.position = pos;

		if (isScaleAni)
		{
			TweenScale tween = UITweener.Begin<TweenScale>(gameObject, 0.1f);
			tween.from = new Vector3(0.01f, 3f, 1f);
			tween.to = Vector3.one;
			tween.SetOnFinished(() =>
			{
				if (onScaleEnd != null)
				{
					onScaleEnd();
				}
			});
			tween.PlayForward(false);
		}

		Position = pos;
	}

	public void DungeonPrepare()
	{
		// Revival already clears IsDie; the second clear has no further effect.
		Revival(Stats.MaxHP);
		Status.IsDie = false;
	}

	/// <summary>
	/// Clears every listener so callbacks from one run cannot fire in the next.
	/// </summary>
	public void DungeonFinish()
	{
		ResetColorEffect();
		Status.IsDie = false;
		On_TurnActionEnd = null;
		On_HitEnd = null;
		On_HPModified = null;
		On_ManaModified = null;
		On_StateEffectModified = null;
		On_DieComplete = null;
	}

	public void ShowBattleHP(bool isShow)
	{
		// The bar is created lazily and only when it is being shown; hiding a missing bar does
		// nothing.
		BattleHP hp = HasParent<CActor, BattleHP>.Find(this);
		if (hp == null && isShow)
		{
			hp = BattleHP.Create(this);
		}
		else if (hp != null)
		{
			hp.gameObject.SetActive(isShow);
		}
	}

	/// <summary>
	/// Clamps to 0..MaxHP, for example with MaxHP 100, 130 becomes 100 and -5 becomes 0. Listeners
	/// are notified even when the value does not change.
	/// </summary>
	public void SetHP(int hp)
	{
		if (hp < 0)
		{
			hp = 0;
		}
		else if (hp > Stats.MaxHP)
		{
			hp = Stats.MaxHP;
		}

		Stats.HP = hp;

		if (On_HPModified != null)
		{
			On_HPModified(Stats.HP, Stats.MaxHP);
		}
	}

	public void ReduceHP(int damage)
	{
		// A negative damage raises HP, still clamped by SetHP.
		int hp = Stats.HP - damage;
		SetHP(hp);
	}

	public void RecoveryHP(int heal)
	{
		int hp = Stats.HP + heal;
		SetHP(hp);
	}

	public int RecoveryHP_Rate(float hp_r)
	{
		// Truncates toward zero, for example MaxHP 333 and 10 percent give 33. The value returned
		// is the requested heal, not the amount gained after clamping.
		int heal = (int)(Stats.MaxHP * (hp_r / 100f));
		RecoveryHP(heal);
		return heal;
	}

	public void RecoveryMaxHP()
	{
		SetHP(Stats.MaxHP);
	}

	public void SetMaxHP(int maxHP)
	{
		Stats.MaxHP = maxHP;
		// Lowering the maximum pulls HP down to it; raising it leaves HP unchanged.
		if (Stats.HP > Stats.MaxHP)
		{
			Stats.HP = Stats.MaxHP;
		}

		if (On_HPModified != null)
		{
			On_HPModified(Stats.HP, Stats.MaxHP);
		}
	}

	public bool IsMaxHP
	{
		get
		{
			return Stats.HP == Stats.MaxHP;
		}
	}

	public void SetMana(int mana)
	{
		// Clamps to 0..MaxMana before storing and notifying, in the same way as SetHP.
		if (mana < 0)
		{
			mana = 0;
		}
		else if (mana > Stats.MaxMana)
		{
			mana = Stats.MaxMana;
		}

		Stats.Mana = mana;

		if (On_ManaModified != null)
		{
			On_ManaModified(Stats.Mana, Stats.MaxMana);
		}
	}

	public void ReduceMana(int mana)
	{
		SetMana(Stats.Mana - mana);
	}

	public void AddMana(int mana)
	{
		SetMana(Stats.Mana + mana);
	}

	public void RecoveryMaxMana()
	{
		SetMana(Stats.MaxMana);
	}

	public void SetMaxMana(int maxMana)
	{
		// Listeners get the new maximum with the current mana value.
		Stats.MaxMana = maxMana;

		if (On_ManaModified != null)
		{
			On_ManaModified(Stats.Mana, Stats.MaxMana);
		}
	}

	public bool IsMaxMana
	{
		get
		{
			return Stats.Mana == Stats.MaxMana;
		}
	}

	private void InitBattleValue()
	{
		// Resets the dead-sign, settle HP and pending attackers before a battle or retry, so old
		// hits cannot settle HP.
		m_IsHitDeadDamage = false;
		m_LastHitHP = 0;
		m_HitMeAttackers.Clear();
	}

	private void StandToBattlePosition(Vector3 pos, Quaternion rot)
	{
		Position = pos;
		Rotation = rot;
	}

	public void BattleReady(Vector3 pos, Quaternion rot)
	{
		MyBattlePosition = pos;
		MyBattleRotation = rot;

		// Default colours are captured before they are reset, then hit bookkeeping is cleared and
		// the actor is placed on its battle position.
		InitColorEffect();
		ResetColorEffect();
		InitBattleValue();

		StandToBattlePosition(MyBattlePosition, MyBattleRotation);
	}

	public void RetryBattle(int hp)
	{
		Status.IsDie = false;
		InitBattleValue();
		Revival(hp);
		// PlaySpawnEffect runs after Revival, so the actor is already active when the warp and
		// scale tween start.
		PlaySpawnEffect();
	}

	public void ReturnBattlePosition()
	{
		StandToBattlePosition(MyBattlePosition, MyBattleRotation);
	}

	public void AddStateEffect(JsonData data)
	{
		// Reads the flag bits from effect_abnormals and the effect ID from effect.id, then passes
		// the whole record along.
		int abnormals = data.GetInt("effect_abnormals");
		JsonData effect = data.GetObject("effect");
		string effectID = effect.GetString("id");
		AddStateEffect(effectID, (EffectFlags)abnormals, data);
	}

	public void AddStateEffect(string effectID, EffectFlags newFlags, JsonData data = null)
	{
		var effectInfo = GameData_EX<SkillEffectData, SkillEffectInfo>.GetData(effectID);
		// Instant effects are not stored in StateEffect, but listeners are still notified.
		if (effectInfo.eEndCondition != EndConditions.Instant)
		{
			StateEffect.AddStateEffect(effectID, newFlags, data);
		}

		if (On_StateEffectModified != null)
		{
			On_StateEffectModified();
		}
	}

	/// <summary>
	/// Applies the visible side of an effect: attached visuals, then a change by effect type.
	/// StatChange on Health raises max HP by effect.Health, Weakness shows the weak attribute icon,
	/// Stealth fades out, and Freeze stops the Animation component.
	/// </summary>
	public void AddStateEffectObject(string effectID, JsonData data)
	{
		JsonData effectData = null;
		if (data != null)
		{
			effectData = data.GetObject("effect");
		}

		var effectInfo = GameData_EX<SkillEffectData, SkillEffectInfo>.GetData(effectID);
		var effectType = effectInfo.eEffectType;

		SkillEffectVisualInfo visualInfo = null;
		if (!StringExtension.IsNullOrEmpty(effectInfo.AniId))
		{
			visualInfo = GameData_EX<SkillEffectVisualData, SkillEffectVisualInfo>.GetData(effectInfo.AniId);
			if (visualInfo.EffectInfo != null)
			{
				AttachEffect_SE(visualInfo, ModelObject.layer);
			}
		}

		if (effectType == SkillEffectTypes.StatChange && effectInfo.eRefStat == RefStats.Health)
		{
			if (effectData != null && effectData.ContainsKey("Health"))
			{
				float health = effectData.GetFloat("Health");
				SetMaxHP(Stats.MaxHP + (int)health);
			}
		}
		else if (effectType == SkillEffectTypes.Weakness)
		{
			BattleHP hp = HasParent<CActor, BattleHP>.Find(this);
			if (hp != null)
			{
				hp.SetAttrbuteIcon(CalcAttribute(Status.ATTR, "weak"));
			}
		}
		else if (effectType == SkillEffectTypes.Stealth)
		{
			float alpha = 1f;
			if (visualInfo != null)
			{
				KeyEffectInfo loopInfo = visualInfo.GetEffectInfo(StateEffectVisualInfo.PlayTypes.Loop);
				// Stealth alpha is the loop effect's Value as a percentage, for example 40 gives
				// 0.4. Without visuals it fades to 1, which leaves the actor fully visible.
				alpha = loopInfo.Value / 100f;
			}

			ActorAlphaController alphaController = gameObject.AddComponent<ActorAlphaController>();
			alphaController.PlayFadeOut(1f, alpha, null);
		}
		else if (effectType == SkillEffectTypes.Disable && effectInfo.eEffectSubType == SkillEffectSubTypes.Freeze)
		{
			m_Animation.enabled = false;
		}
	}

	public void RemoveStateEffect(JsonData data)
	{
		int abnormals = data.GetInt("effect_abnormals");
		JsonData effect = data.GetObject("effect");
		string effectID = effect.GetString("id");
		RemoveStateEffect(effectID, (EffectFlags)abnormals, data);
	}

	/// <summary>
	/// Canceled and Expired endings remove the effect without data. Any other ending is treated as
	/// removal by a skill, which checks whether stun or sleep was lifted.
	/// </summary>
	public void RemoveStateEffect(string effectID, EffectFlags newFlags, JsonData data = null)
	{
		JsonData effectData = data.GetObject("effect");
		var endType = (EffectEndTypes)effectData.GetInt("end_type");

		if (endType == EffectEndTypes.Canceled || endType == EffectEndTypes.Expired)
		{
			StateEffect.RemoveStateEffect(effectID, newFlags, null);
		}
		else
		{
			// If stun or sleep was active before removal and is gone afterwards, the member's
			// status is reinitialized with false.
			bool wasDisabled = StateEffect.IsUsedEffectFlag(EffectFlags.Stun | EffectFlags.Sleep);
			StateEffect.RemoveStateEffect(effectID, newFlags, data);

			if (wasDisabled && !StateEffect.IsUsedEffectFlag(EffectFlags.Stun | EffectFlags.Sleep))
			{
				A2X.LogWarning("스킬로 상태이상을 풀었습니다.");
				BattleMember member = m_MyGroup.GetMember(BattleObjectId);
				member.InitStatus(false);
			}
			else
			{
				A2X.LogWarning("스킬로 상태이상을 못 풀었습니다. " + newFlags);
			}
		}

		// Only expiry tears the visuals down here. Caster-driven removals are stored and handled
		// by RemoveStateEffectObject(int) when that caster's hit lands.
		if (endType == EffectEndTypes.Expired)
		{
			RemoveStateEffectObject(effectID, data);
		}

		if (On_StateEffectModified != null)
		{
			On_StateEffectModified();
		}
	}

	/// <summary>
	/// Replays the visual removals stored for this caster and then deletes them. It runs at the end
	/// of that caster's hit on this actor.
	/// </summary>
	public void RemoveStateEffectObject(int caster)
	{
		Dictionary<string, JsonData> removeDatas = StateEffect.GetRemoveEffectDatas(caster);
		if (removeDatas != null)
		{
			foreach (KeyValuePair<string, JsonData> pair in removeDatas)
			{
				RemoveStateEffectObject(pair.Key, pair.Value);
			}

			StateEffect.DeleteRemoveEffectData(caster);
		}
	}

	/// <summary>
	/// Reverses AddStateEffectObject. It replaces the effect's clip with the stand clip if it is
	/// playing, destroys the stored loop object, lowers max HP, restores the normal attribute icon,
	/// fades back in and re-enables animation.
	/// </summary>
	public void RemoveStateEffectObject(string effectID, JsonData data = null)
	{
		JsonData effectData = null;
		if (data != null)
		{
			effectData = data.GetObject("effect");
		}

		var effectInfo = GameData_EX<SkillEffectData, SkillEffectInfo>.GetData(effectID);
		var effectType = effectInfo.eEffectType;

		if (!StringExtension.IsNullOrEmpty(effectInfo.AniId))
		{
			var visualInfo = GameData_EX<SkillEffectVisualData, SkillEffectVisualInfo>.GetData(effectInfo.AniId);
			if (visualInfo != null)
			{
				// Only when the effect's own clip is the one playing is it replaced, with a 0.2 s
				// fade to the stand clip.
				if (!StringExtension.IsNullOrEmpty(visualInfo.AnimClip) && IsPlayingAnimation(visualInfo.AnimClip))
				{
					string standAnim = GetBattleStandAnimation();
					AnimationPlay(standAnim, string.Empty, 0.2f);
				}

				KeyEffectInfo loopInfo = visualInfo.GetEffectInfo(StateEffectVisualInfo.PlayTypes.Loop);
				if (loopInfo != null && !StringExtension.IsNullOrEmpty(loopInfo.Effect) && m_StateEffectVisualObjects.ContainsKey(loopInfo.Effect))
				{
					GameObject obj = m_StateEffectVisualObjects[loopInfo.Effect];
					if (obj != null)
					{
						Destroy(obj);
						m_StateEffectVisualObjects.Remove(loopInfo.Effect);
					}
				}
			}
		}

		if (effectType == SkillEffectTypes.StatChange && effectInfo.eRefStat == RefStats.Health)
		{
			if (effectData != null && effectData.ContainsKey("Health"))
			{
				float health = effectData.GetFloat("Health");
				SetMaxHP(Stats.MaxHP - (int)health);
			}
		}
		else if (effectType == SkillEffectTypes.Weakness)
		{
			BattleHP hp = HasParent<CActor, BattleHP>.Find(this);
			if (hp != null)
			{
				hp.SetAttrbuteIcon(Status.ATTR);
			}
		}
		else if (effectType == SkillEffectTypes.Stealth)
		{
			ActorAlphaController alphaController = gameObject.AddComponent<ActorAlphaController>();
			alphaController.PlayFadeIn(1f, 1f, false, null);
		}
		else if (effectType == SkillEffectTypes.Disable && effectInfo.eEffectSubType == SkillEffectSubTypes.Freeze)
		{
			m_Animation.enabled = true;
		}
	}

	public void CleanStateEffectObject()
	{
		// Destroys every tracked loop object, clears the stored effect data, restores full alpha
		// and re-enables animation, for a full reset of state visuals.
		foreach (GameObject obj in m_StateEffectVisualObjects.Values)
		{
			if (obj != null)
			{
				Destroy(obj);
			}
		}

		StateEffect.ClearStateEffectDatas();
		m_StateEffectVisualObjects.Clear();
		ActorAlphaController.SetAlpha(gameObject, 1f);
		m_Animation.enabled = true;
	}

	public string PlaySkillBeforeAction(string nextSkill = "")
	{
		List<string> sceneAnis = null;
		// Heroes and allies pick a random scene clip from their data, and other actors use
		// idle_02. nextSkill is queued after it, and the chosen clip name is returned.
		string animId = "idle_02";

		if (this is CHero)
		{
			HeroInfo heroInfo = HeroData.GetDataByJob(Status.JOB);
			sceneAnis = heroInfo.SceneAni;
		}
		else if (this is CAlly)
		{
			AllyCharacterInfo allyInfo = GameData_EX<AllyCharacterData, AllyCharacterInfo>.GetData(Status.ID);
			sceneAnis = allyInfo.SceneAni;
		}

		if (sceneAnis != null && sceneAnis.Count > 0)
		{
			animId = ListExtension.Random(sceneAnis) as string;
		}

		AnimationPlay(animId, nextSkill, 0.2f);
		return animId;
	}

	protected IEnumerator StartSkillAnimation(List<CActor> mainTargets, bool isPlayCutScene = true, bool isPlaySkillCamera = true)
	{
		// The cutscene waits 0.1 s after the start sound, then plays the skill's activation
		// animation and voice.
		if (isPlayCutScene)
		{
			AudioLive.PlayClip("B_Skillstart");
			yield return new WaitForSeconds(0.1f);

			SkillActiveAnimation ani = SkillActiveAnimation.ActiveSkill(m_CurrentAttack.LevelEffect.Name, Status.ATTR, this);
			PlayVoice("SkillScene", m_CurrentAttack.Index);

			while (ani != null)
			{
				yield return null;
			}
		}

		if (isPlaySkillCamera)
		{
			SkillCameraSrcipt.PlaySkillCameraAnimation(gameObject, m_CurrentAttack.SkillInfo);
			// Battle speed drops to 0.8 while the skill camera runs; EndSkillAnimtion restores it
			// to 1.
			BattleManager.BattleSpeedRate = 0.8f;
		}
		else
		{
			PlayerControlManager.ShowSkillLayerCamera(true);

			// The first matching condition wins: Near or self skills 0.8, Center or ally-target
			// skills 0.9, Far 1.1, otherwise 1. A Far-cast self skill therefore gets 0.8.
			float zoomValue = 1f;
			if (m_CurrentAttack.VisualInfo.eCastPosition == CastPositions.Near || m_CurrentAttack.IsSelfSkill())
			{
				zoomValue = 0.8f;
			}
			else if (m_CurrentAttack.VisualInfo.eCastPosition == CastPositions.Center || m_CurrentAttack.IsAllyTarget())
			{
				zoomValue = 0.9f;
			}
			else if (m_CurrentAttack.VisualInfo.eCastPosition == CastPositions.Far)
			{
				zoomValue = 1.1f;
			}

			PlayerControlManager.ChangeSkillZoom(true, zoomValue, false);
		}

		// Dimming starts without waiting. The caster and main targets move to Character2, and
		// tombs, HP bars and number popups are hidden or shadowed.
		StartCoroutine(DimmedBattleCamrea(true, true));

		ChangeTargetSkillLayer(ModelObject, "Character2");
		ChangeTargetSkillLayer(mainTargets, "Character2");

		HasParent<Tomb, TombTag>.Show(false);
		HasParent<CActor, BattleHP>.Show(false);
		BattleValueParent.ChangeAllValueToShadowStyle(true);
	}

	protected IEnumerator EndSkillAnimtion(List<CActor> mainTargets, bool isPlaySkillCamera = true)
	{
		bool isDirect = isPlaySkillCamera;
		// Waits for the undim to finish before restoring the camera. With the skill camera the
		// undim is instant.
		yield return StartCoroutine(DimmedBattleCamrea(false, isDirect));

		if (isPlaySkillCamera)
		{
			SkillCameraSrcipt.Instance.Destroy();
			BattleManager.BattleSpeedRate = 1f;
		}
		else
		{
			PlayerControlManager.ShowSkillLayerCamera(false);
			PlayerControlManager.ChangeSkillZoom(false, 1f, false);
			ReturnCameraToCenter();
		}

		HasParent<Tomb, TombTag>.Show(true);
		HasParent<CActor, BattleHP>.Show(true);
		BattleValueParent.ChangeAllValueToShadowStyle(false);
		PopSkillTitle.Close();
	}

	public static IEnumerator DimmedBattleCamrea(bool isDimmed, bool isDirect = false)
	{
		// Does nothing when the main camera has no Dimmed child.
		Transform dimmed = Camera.main.transform.Find("Dimmed");
		if (dimmed == null)
		{
			yield break;
		}

		if (isDimmed)
		{
			dimmed.gameObject.SetActive(true);
		}

		Renderer dimmedRenderer = dimmed.GetComponent<Renderer>();
		Color color = Color.black;
		color.a = 0f;

		// Fades alpha between 0 and 0.9 over 0.1 s. For example, a 0.033 s first frame gives 0.297
		// when dimming. isDirect sets time to 0.1, so the fade completes on its first pass.
		float time = 0f;
		while (true)
		{
			time += Time.deltaTime;
			if (isDirect)
			{
				time = 0.1f;
			}

			if (isDimmed)
			{
				color.a = Mathf.Lerp(0f, 0.9f, time / 0.1f);
			}
			else
			{
				color.a = Mathf.Lerp(0.9f, 0f, time / 0.1f);
			}

			dimmedRenderer.material.SetColor("_Color", new Color(color.r, color.g, color.b, color.a));

			if (time >= 0.1f)
			{
				break;
			}

			yield return null;
		}

		// After undimming, the overlay is hidden and FinishSkillDimmed is sent.
		if (!isDimmed)
		{
			dimmed.gameObject.SetActive(false);
			EventManager.dispatchEvent("FinishSkillDimmed", null);
		}
	}

	public static void MoveCameraToTarget(Vector3 target, BattleCameraArea.AreaType type)
	{
		// Needs both camera dummies, with the A dummy active. The tween runs from its current
		// local position to the area position at its current height.
		GameObject pDummy = PlayerControlManager.P_Dummy;
		if (pDummy == null)
		{
			return;
		}

		GameObject aDummy = PlayerControlManager.A_Dummy;
		if (aDummy == null || !aDummy.activeSelf)
		{
			return;
		}

		BattleCameraArea area = pDummy.GetComponent<BattleCameraArea>();
		Vector3 camPos = area.CalcCamPosition(target, type);
		camPos.y = aDummy.transform.localPosition.y;

		TweenPosition tween = aDummy.GetComponent<TweenPosition>();
		tween.from = aDummy.transform.localPosition;
		tween.to = camPos;
		tween.PlayForward(true);
	}

	public static void ReturnCameraToCenter()
	{
		GameObject pDummy = PlayerControlManager.P_Dummy;
		if (pDummy == null)
		{
			return;
		}

		// Returning to the centre is a move to the P dummy's own position using the Attack area
		// type.
		MoveCameraToTarget(pDummy.transform.position, BattleCameraArea.AreaType.Attack);
	}

	public static void ChangeTargetSkillLayer(List<CActor> mainTargets, string layerName)
	{
		// Null entries are skipped, and dead targets have their tomb moved to the layer instead of
		// the model.
		foreach (CActor target in mainTargets)
		{
			if (target == null)
			{
				continue;
			}

			if (target.Status.IsDie)
			{
				Tomb tomb = HasParent<CActor, Tomb>.Find(target);
				if (tomb != null)
				{
					ChangeTargetSkillLayer(tomb.gameObject, layerName);
				}
			}
			else
			{
				ChangeTargetSkillLayer(target.ModelObject, layerName);
			}
		}
	}

	public static void ChangeTargetSkillLayer(GameObject target, string layerName)
	{
		// Applies the layer to the whole hierarchy and adds a SkillVisualLayerController on every
		// call.
		int layer = LayerMask.NameToLayer(layerName);
		UI_Utill.ChangeAllLayerMask(target, layer);
		target.AddComponent<SkillVisualLayerController>();
	}

	/// <summary>
	/// The ID that server target results use in ObjectId, and that the group, projectile and
	/// HP-update tables are keyed by.
	/// </summary>
	[HideInInspector]
	public int BattleObjectId { get; set; }

	// FSM State
	protected StateDelegator executeState2;

	/// <summary>
	/// True while the state is State_StandIdle, using delegate equality.
	/// </summary>
	public bool isIdle {get{ return executeState2 == new StateDelegator(State_StandIdle);} }
	/// <summary>
	/// Every state change goes through this property; UpdateFSM reads it after each state coroutine
	/// ends.
	/// </summary>
	protected StateDelegator executeState
	{
		get
		{
			return executeState2;
		}
		
		set
		{
			executeState2 = value;
		}
	}
	
	
	// 상태를 변경할 때
	protected IEnumerator UpdateFSM( StateDelegator state )
	{
		// Runs the current state coroutine to completion, then reads executeState again. A state
		// that ends without changing executeState is simply started again, and a null state waits
		// one frame at a time until a state is assigned.
		executeState = state;
		yield return null;

		while (true)
		{
            if (executeState == null)
            {
                yield return null;
                continue;
            }

			yield return StartCoroutine(executeState());
		}
	}

	public void ResetExecuteState(StateDelegator state = null)
	{
		// StopAllCoroutines also stops every other coroutine on this component, such as flashes,
		// end watchers and HP updates, before a new loop starts from state.
		StopAllCoroutines();
		StartCoroutine(UpdateFSM(state));
	}
	
	// 최초 Start 제어
	protected IEnumerator State_Start()
	{
	    executeState = new StateDelegator( State_StandIdle );
		
		yield return null;
	}
	
	protected virtual IEnumerator State_StandIdle()
	{
		// Plays idle once and then waits until executeState changes, so UpdateFSM does not restart
		// the clip every frame.
		AnimationPlay("idle_01", string.Empty, 0.2f);
		
		while (true)
		{
			if (executeState != new StateDelegator(State_StandIdle) )
			{			
				break;
			}
			
			yield return null;
			
		}
	}

    /// <summary>
    /// 전투 시작하는 상태.
    /// </summary>
    /// <returns></returns>
    protected IEnumerator State_BattleEnter()
    {
		// The state passes its own delegate so RunToTarget stops if the state changes. The check
		// after the run keeps BattleStand from overriding a newer state.
		StateDelegator enterState = new StateDelegator (State_BattleEnter);
		yield return RunToTarget (MyBattlePosition, RUN_SPEED, enterState);

		if(executeState != new StateDelegator (State_BattleEnter))
			yield break;
        
        BattleStand();
    }

    protected IEnumerator State_NextBattle()
    {
        // Runs 10 units toward -x at speed 10, then stands, unless the state changed meanwhile.
        Vector3 pos = Position;
        Vector3 frontPos = pos + Vector3.left * 10f;

        yield return RunToTarget(frontPos, 10f, new StateDelegator(State_NextBattle));

		if(executeState != new StateDelegator (State_NextBattle))
			yield break;
		
		BattleStand();
    }


	protected IEnumerator State_BattleToDie()
	{
		float timer = 0;
		float tt = GetAnimationTime( "die_01" );
		
		while (true)
		{
			// Any other assignment made while dying is overwritten, so the actor stays in this
			// state until the death clip time has passed.
			if ( executeState != new StateDelegator(State_BattleToDie) ) 
					executeState = new StateDelegator(State_BattleToDie);
			
			timer += Time.fixedDeltaTime;
			if ( tt < timer )
			{
				var dieEffect = GetComponent<DieEffect>();
				if (dieEffect == null)
				{
					dieEffect = gameObject.AddComponent<DieEffect>();
				}
				// The DieEffect is reused if present. Its completion invokes On_DieComplete, and
				// the actor then rests in State_DieTo.
				dieEffect.ToDie(() =>
				{
					if (On_DieComplete != null)
					{
						On_DieComplete(this);
					}
				});

				executeState = new StateDelegator( State_DieTo );
				
				ResetColorEffect();
				break;
			}
			
			yield return null;
		}
	}
	
	public string GetBattleStandAnimation()
	{
		// Monsters stand with idle_01 and other actors with idle_03. The first active state effect
		// in StateList with a clip overrides this.
		string animId = "idle_01";
		if( this is CMonster )
		{
			animId = "idle_01";
		}
		else
		{
			animId = "idle_03";
		}
        
        for (int i = 0; i < StateEffect.StateList.Count; i++)
        {
            string seffId = StateEffect.StateList[i];
            SkillEffectInfo infoSE = GameData_EX<SkillEffectData, SkillEffectInfo>.GetData(seffId);
            if (string.IsNullOrEmpty(infoSE.AniId) == true)
			{
				continue;
			}

			SkillEffectVisualInfo infoSEAni = GameData_EX<SkillEffectVisualData, SkillEffectVisualInfo>.GetData(infoSE.AniId);
            if (string.IsNullOrEmpty(infoSEAni.AnimClip) == true)
			{
				continue;
			}

            animId = infoSEAni.AnimClip;
            break;
        }
		
		return animId;
	}
	
	protected virtual IEnumerator State_BattleStand()
	{
		string animId = GetBattleStandAnimation();
		// Plays once and then waits for the state to change, in the same pattern as
		// State_StandIdle.
		AnimationPlay(animId, string.Empty, 0.2f);
		
		while (true)
		{
			if ( executeState != new StateDelegator(State_BattleStand) ) {
				break;
			}

			yield return null;
		}
	}

	protected IEnumerator State_FieldBattle()
	{
		// Repeats attack_01 with idle_01 queued, then waits its length plus 0.8 s. The state is
		// checked only after that wait, so leaving can take up to one full cycle.
		m_CurrentAttack = null;
		float len = GetAnimationTime("attack_01");

		while (true)
		{
			AnimationPlay("attack_01", "idle_01", 0.2f);
			yield return new WaitForSeconds(len + 0.8f);

			if (executeState != new StateDelegator(State_FieldBattle))
			{
				break;
			}
		}
	}

	/// <summary>
	/// Speeds the run clip by speed/2, so the speed of 25 plays it at 12.5 times its frame rate.
	/// The clip asset itself is changed, so it goes back to its old rate when the run ends.
	/// </summary>
	public IEnumerator RunToTarget(Vector3 targetPos, float speed = RUN_SPEED, StateDelegator currentState = null)
	{
		// LookAt turns only the model child. The root keeps its rotation, and the model is reset
		// to identity on arrival.
		AnimationPlay("run_01");
		ModelObject.transform.LookAt(targetPos);
		AnimationClip clip = m_Animation.GetClip("run_01");
		float keepRate = clip.frameRate;

		// Example: speed 10 multiplies the clip's frame rate by 5, and it is restored before
		// returning.
		var multiply = speed / 2;

		clip.frameRate = keepRate * multiply;

		float t = 0.0f;
		// MoveTowards lands exactly on the target, so the loop ends on arrival. Callers pass their
		// own state delegate, and the move stops when executeState no longer equals it.
		while(Position != targetPos)
		{
			// Leaving early because the state changed puts back the frame rate but skips the
			// rotation.
			if(executeState != currentState)
			{
				clip.frameRate = keepRate;
				yield break;
			}

			Position = Vector3.MoveTowards (this.Position, targetPos, speed * Time.deltaTime);

			t += Time.deltaTime;
			yield return null;
		}

		clip.frameRate = keepRate;
		ModelObject.transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Distance in world units a Near cast stops short of the target cell.
	/// </summary>
	private const float RANGE_SINGLE = 2;

	/// <summary>
	/// 나와있는 위치로 타겟팅할 좌표를 구한다.
	/// </summary>
	/// <param name="castPosition"></param>
	/// <returns></returns>
	protected Vector3 GetAttackPosForTarget(CastPositions castPosition)
	{
		// With the caster at (0,0,0) and the cell at (10,0,0): Near gives (8,0,0), 2 units short;
		// Center gives the midpoint (5,0,0); Far stays at (0,0,0).
		Vector3 targetPos = Position;
		Vector3 targetCellPos = m_TargetCell.transform.position;

		switch (castPosition)
		{
        case CastPositions.Near:
			targetPos = targetCellPos - (targetCellPos - targetPos).normalized * RANGE_SINGLE;
            break;
		case CastPositions.Center:
			targetPos = Position + (targetCellPos - Position) / 2;
			break;
		case CastPositions.Far:
			targetPos = Position;
			break;
		}
		return targetPos;
	}

	/// <summary>
	/// Basic attacks and enemy casts return false. If any main target takes damage, it returns true
	/// only on a critical. Skills with no damage results use the random SKILL_CAMERA_PLAY_RATE
	/// roll.
	/// </summary>
	private bool IsPlaySkillCamera()
	{
		if (m_CurrentAttack.IsBasicAttack())
		{
			return false;
		}

		if (Status.IFF == IFFType.Enemy)
		{
			return false;
		}

		bool isCritical = false;
		bool hasDamage = false;

		List<CActor> mainTargets = MakeMainTargetList(m_CurrentAttack.Targets);
		foreach (CActor target in mainTargets)
		{
			var results = m_CurrentAttack.Targets.FindAll(t => { return t.ObjectId == target.BattleObjectId; });
			foreach (PB_TARGET_RESULT result in results)
			{
				var effect = m_CurrentAttack.LevelEffect.GetEffect(result.EffectIndex);
				var effectInfo = GameData_EX<SkillEffectData, SkillEffectInfo>.GetData(effect.EffectId);
				if (effectInfo.IsDamageSkill)
				{
					hasDamage = true;
					var hitDamage = MakeHitDamage(result, 1);
					if (hitDamage.IsCRI)
					{
						isCritical = true;
						break;
					}
				}
			}

			if (isCritical)
			{
				break;
			}
		}

		bool isPlay = false;
		if (hasDamage)
		{
			isPlay = isCritical;
		}
		else
		{
			float rate = UnityEngine.Random.Range(0f, 1f);
			isPlay = rate <= SKILL_CAMERA_PLAY_RATE;
		}

		return isPlay;
	}
	
	/// <summary>
	/// 데미지 가하는 스킬의 Visual 정보 추출
	/// </summary>
	/// <returns></returns>
	protected IEnumerator State_BattleAction()
	{
		// The action runs in this order: optional skill presentation, camera focus, approach,
		// facing, attack clip with hit events, after-attack HP records, end of presentation,
		// return home, stand, then TurnOnActionEnd.
		LogTool<BattleStateTool>.Log(Color.cyan, "[{0}][Attack] State_BattleAction", BattleObjectId);
		
		var mainTargets = MakeMainTargetList(m_CurrentAttack.Targets);

		bool isMyMember = PlayerHeros.IsMyMember(this);
		// A reference comparison: any skill object other than the base attack counts as a skill.
		bool isSkill = (m_CurrentAttack != Skill.BaseAttack);
		bool isPlaySkillCamera = false;
		//스킬 보이기
		m_IsSkillAnimation = false;
		if (isSkill == true)
		{
			if ( isMyMember == true )
			{
				isPlaySkillCamera = IsPlaySkillCamera();

				m_IsSkillAnimation = true;
				ms_IsActorSkillAnimation = true;

				// The full cutscene plays only when the setting is on and the battle is solo and
				// not a party battle.
				bool isPlaySkillCut = GameSetting.IsPlaySkillCut && BattleManager.instance.IsSoloBattle && BattleManager.instance.IsPartyBattle == false;

				if (m_CurrentAttack.LevelEffect != null)
				{
					PopSkillTitle.Pop( m_CurrentAttack.LevelEffect.Name, null );
				}
				yield return StartCoroutine( StartSkillAnimation(mainTargets, isPlaySkillCut, isPlaySkillCamera) );
			}
			else
			{
				var hp = HasParent<CActor, BattleHP>.Find(this);
				if (hp != null)
				{
					var levelEffect = m_CurrentAttack.LevelEffect;
					if (levelEffect != null)
					{
						hp.ShowSkillName(levelEffect.Name);
					}
				}
			}
		}
		
		var castPosition = m_CurrentAttack.VisualInfo.eCastPosition;
		Vector3 targetPos = GetAttackPosForTarget(castPosition);

		// For the player's own members the camera moves to the target cell for basic attacks. For
		// skills it moves to the midpoint between the attack position and the cell, using the
		// Skill area.
		if (isMyMember == true)
        {
            BattleCameraArea.AreaType type = BattleCameraArea.AreaType.Attack;
            Vector3 pos = Vector3.zero;
            if (isSkill == true)
            {
                pos = targetPos + (m_TargetCell.transform.position - targetPos) / 2f;
                type = BattleCameraArea.AreaType.Skill;
            }
            else
            {
                pos = m_TargetCell.transform.position;
                type = BattleCameraArea.AreaType.Attack;
            }
            MoveCameraToTarget(pos, type);
        }
		
		// Near and Center casts run to the attack position; Far casts attack from where the actor
		// stands.
		if(castPosition != CastPositions.Far)
		{	//근거리는 움직임으로 처리
			var moveState = new StateDelegator (State_BattleAction);
			yield return StartCoroutine(RunToTarget (targetPos, RUN_SPEED, moveState));
		}
		
		// 타겟을 바라보게 방향 전환
		var targetEffect = m_CurrentAttack.LevelEffect.GetMainEffect();
		if (targetEffect.IsAllyTarget == false)
		{
		    ModelObject.transform.LookAt(m_TargetCell.transform.position);
		}

		//애니메이션 및 발사체, 타격 정보 출력
		LogTool<BattleStateTool>.Log("[{0}][State_BattleAction] AnimClip : {1}", BattleObjectId, m_CurrentAttack.VisualInfo.AnimClip);
		// Finishes only after the clip and every pending HitEnd, so HP records and the return run
		// after all hits have landed.
		yield return StartCoroutine( PlayAttackAnimation() ); 

		//연속 타격에 의해 생긴 힐, 데미지 스텟 처리

		yield return StartCoroutine( AcceptHPUpdateCoroutine("after_attack") );

		// With the skill camera, a 0.3 s pause comes before the presentation is torn down. Both
		// skill flags are cleared afterwards so other actors' hits show visuals again.
		if (m_IsSkillAnimation == true)
		{
			if (isPlaySkillCamera == true)
			{
				yield return new WaitForSeconds(0.3f);
			}
			
			yield return StartCoroutine( EndSkillAnimtion(mainTargets, isPlaySkillCamera) );
			m_IsSkillAnimation = false;
			ms_IsActorSkillAnimation = false;
		}

		// 공격자 제 위치로 복귀
		if(castPosition != CastPositions.Far)
		{	//근거리는 움직임으로 처리	
			var moveState = new StateDelegator (State_BattleAction);
			yield return StartCoroutine( RunToTarget (MyBattlePosition, RUN_SPEED, moveState) );
		}

		// The model rotation, home position and stand clip are restored before the turn is
		// reported as ended.
		ModelObject.transform.localRotation = Quaternion.identity;
		ReturnBattlePosition ();
		AnimationPlay(GetBattleStandAnimation());
		executeState = new StateDelegator(State_BattleStand);
		
		LogTool<BattleStateTool>.Log("[{0}][State_BattleAction] End - {1}", BattleObjectId, Status.NAME);
		TurnOnActionEnd();
	}

	/// <summary>
	/// Clip events are fired by this loop from elapsed Time.deltaTime instead of by the Animation
	/// system. A fired entry in the local array is set to null so it runs once.
	/// </summary>
	protected IEnumerator PlayAttackAnimation()
	{
		var info = m_CurrentAttack.VisualInfo;

		AnimationPlay( info.AnimClip, GetBattleStandAnimation(), 0.1f );

		var animState = m_Animation[info.AnimClip];

		var evts = animState.clip.events;

		float time = 0.0f;

		// The loop ends once elapsed time passes the state's length, even if the clip was
		// stretched or interrupted.
		while (true)
		{
			time += Time.deltaTime;
			for (int i = 0; i < evts.Length; ++i)
			{
				AnimationEvent evt = evts[i];
				if (evt == null)
					continue;

				if (evt.time <= time)
				{
					On_Event(evt.stringParameter);
					evts[i] = null;
				}
			}

			if (time > animState.length)
				break;

			yield return null;
		}

		// Projectile hits can land after the clip ends, so this waits until HitEnd sets
		// m_IsHitEnd.
		if (m_IsHitEnd == false)
		{
			//발사체는 아직 마무리가 안 된 경우.
			A2X.Log("발사체 공격의 HitEnd를 기다리고 있습니다 SkillID : " + m_CurrentAttack.ID);
			
			while (m_IsHitEnd == false)
			{
				yield return null;
			}
		}
	}
	
	/// <summary>
	/// Moves more slowly, at 10, to the new home cell. It then hides the target cell, stands, and
	/// closes the action through HitEnd and TurnOnActionEnd.
	/// </summary>
	protected IEnumerator State_MoveCell()
	{
		var targetPos = MyBattlePosition;
		float moveSpeed = 10f;	//바뀐 cell엔 보다 천천히 움직임

		yield return StartCoroutine( RunToTarget(targetPos, moveSpeed, new StateDelegator (State_MoveCell)) );
		
		if(executeState != new StateDelegator (State_MoveCell))
			yield break;

        ReturnBattlePosition();

		m_TargetCell.Hide();
		
		executeState = new StateDelegator(State_BattleStand);

		HitEnd();
		TurnOnActionEnd();
	}

	/// <summary>
	/// Ends when the damage clip reports its end, moving to BattleStand, or earlier if another
	/// state is assigned.
	/// </summary>
	protected IEnumerator State_HitDamage()
	{
		while (true)
		{
			if (executeState != new StateDelegator(State_HitDamage) ) 
			{
				break;
			}
			
			if (IsEndAnimation == true)
			{
				executeState = new StateDelegator(State_BattleStand);
				break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Waits the die_01 length in real time before resetting colours and forcing HP to 0.
	/// </summary>
	protected IEnumerator State_DamageToDie()
	{
		float playTime = GetAnimationTime("die_01");
		
		AnimationPlay("die_01", string.Empty, 0.2f);

		if(this.Status.IFF != IFFType.Ally)
		{
			MonsterEnemyInfo enemyInfo = GameData_EX<MonsterEnemyData, MonsterEnemyInfo>.GetData( Status.ID );
			if(enemyInfo != null)
			{
				if (string.IsNullOrEmpty(enemyInfo.DeadSound) == false)
					AudioLive.PlayClip(enemyInfo.DeadSound);
			}
		}

		// Uses elapsed Time.time, so the wait covers the clip length at normal speed.
		float startTime = Time.time;
		while (playTime > Time.time - startTime)  
		{
			yield return null;
		}

		ResetColorEffect();
		SetHP(0);

        var dieEffect = gameObject.GetComponent<DieEffect>();
		if (dieEffect == null)
		{
			dieEffect = gameObject.AddComponent<DieEffect>();
		}

		// Enemies just play the death effect. Allies leave a tomb when the effect completes, which
		// later hit visuals and layer changes use.
		if (this.Status.IFF == IFFType.Enemy)
		{
			dieEffect.ToDie();
		}
		else
		{
			dieEffect.ToDie(() => Tomb.CreateTomb(this));
		}
		executeState = new StateDelegator(State_DieTo);
	}

	/// <summary>
	/// Jumps the die clip to its last frame, so the actor appears already fallen without playing
	/// the fall.
	/// </summary>
	public void PlayDieMotion()
	{
		AnimationPlay("die_01");
		AnimationState animState = m_Animation["die_01"];
		animState.time = animState.length;
	}

	/// <summary>
	/// Holds the actor in this state against other assignments until IsDie is cleared, for example
	/// by Revival, and then moves it to BattleStand.
	/// </summary>
	protected IEnumerator State_DieTo()
	{
		while (true)
		{
            if (executeState != new StateDelegator(State_DieTo))
            {
				executeState = new StateDelegator(State_DieTo);
            }

			if (Status.IsDie == false)
			{
				BattleStand();
				break;
			}

			yield return null;
		}
	}

    /// <summary>
    /// Plays team_01 with the stand clip queued and waits until another state is assigned; it does
    /// not end by itself.
    /// </summary>
    public void PlayTeamSkillAnimation()
    {
        executeState = new StateDelegator(State_TeamSkill);
    }

    protected IEnumerator State_TeamSkill()
    {
        AnimationPlay("team_01", GetBattleStandAnimation(), 0.1f);

        while (true)
        {
            if (executeState != new StateDelegator(State_TeamSkill))
            {
                break;
            }
            yield return null;
        }
    }
}
