/*
 * Serves as a test harness that copies every animation clip from a prefab onto this object and
 * pairs each clip with an EffectData entry. Keyboard input then cycles or replays clips and
 * changes the global time scale, while OnGUI shows help and the current clip. Playing a clip, or
 * receiving an animation event, spawns the entry's effect prefab at a named dummy transform found
 * under this object. The small components after it forward animation events to Action callbacks,
 * and ParticleScaleController makes particle start sizes follow the object's world scale.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

namespace Script
{
	public class CharacterAnimationScript : MonoBehaviour
	{
		public GameObject m_AnimationPrefab = null;
		[HideInInspector]
		public List<EffectData> m_EffectDatas = new List<EffectData>();

		private Animation m_Animation = null;
		private DummObjects m_Dummys = new DummObjects();
		private int m_ClipIndex = 0;

		[HideInInspector]
		public EffectData m_CurrentData = null;

		private void Start()
		{
			// With no prefab or no Animation on it, nothing is set up; m_CurrentData stays null,
			// so AnimationPlay and the clip line in OnGUI do nothing.
			if (m_AnimationPrefab == null)
				return;

			var anim = m_AnimationPrefab.GetComponent<Animation>();
			if (anim == null)
				return;

			var curAnim = gameObject.GetComponent<Animation>();
			if (curAnim == null)
				curAnim = gameObject.AddComponent<Animation>();
			foreach (AnimationState state in anim)
			{
				curAnim.AddClip(state.clip, state.clip.name);

				var effectData = new EffectData();
				effectData.m_AnimationName = state.clip.name;
				m_EffectDatas.Add(effectData);
				// The first clip becomes current, so Space can replay it before Enter is ever
				// pressed.
				if (m_CurrentData == null)
					m_CurrentData = effectData;
			}
			m_Animation = curAnim;
			// CreateEffect resolves dummy names only through this collection, so effects can find
			// their spawn points only once Start gets here.
			m_Dummys.FindDummysInObject(transform);
		}

		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.Return))
			{
				// Both calls step from the same old index, so m_CurrentData and m_ClipIndex stay
				// matched; for example, with 3 clips, index 2 wraps to 0 for both.
				m_CurrentData = GetNextData(m_ClipIndex);
				m_ClipIndex = GetNextIndex(m_ClipIndex);
				AnimationPlay();
			}
			else if (Input.GetKeyDown(KeyCode.Space))
				AnimationPlay();
			else if (Input.GetKeyDown(KeyCode.Q))
			{
				// Clamps at zero so the time scale never goes negative; for example, 0.05 minus
				// 0.1 gives 0 instead of -0.05. E has no matching upper limit.
				if (Time.timeScale - 0.1f <= 0)
					Time.timeScale = 0.0f;
				else
					Time.timeScale -= 0.1f;
			}
			else if (Input.GetKeyDown(KeyCode.W))
				Time.timeScale = 1.0f;
			else if (Input.GetKeyDown(KeyCode.E))
				Time.timeScale += 0.1f;
		}

		private int GetNextIndex(int currentIndex)
		{
			int maxCount = m_EffectDatas.Count;
			if (currentIndex + 1 >= maxCount)
				currentIndex = 0;
			else
				currentIndex++;
			return currentIndex;
		}

		private EffectData GetNextData(int currentIndex)
		{
			currentIndex = GetNextIndex(currentIndex);
			return m_EffectDatas[currentIndex];
		}

		private void AnimationPlay()
		{
			if (m_CurrentData == null)
				return;

			// Entries whose cast type is AnimEvent spawn their effect as playback starts; other
			// entries spawn only through On_EventKey.
			if (m_CurrentData.m_CastType == CastType.AnimEvent)
			{
				if (m_CurrentData.m_EffectPrefab != null)
				{
					CreateEffect(m_CurrentData.m_EffectPrefab, m_CurrentData.m_DummyType.ToString());
				}
			}
			m_Animation.Play(m_CurrentData.m_AnimationName);
		}

		private void OnGUI()
		{
			DrawHelp();
			GUILayout.TextArea("TimeScale : " + Time.timeScale.ToString());
			if (m_CurrentData != null)
				GUILayout.TextArea(string.Format("[{0}/{1}] {2}", m_ClipIndex + 1, m_EffectDatas.Count, m_CurrentData.m_AnimationName));			
		}

		private void DrawHelp()
		{
			StringBuilder help = new StringBuilder();
			help.AppendLine("Enter : NextPlay");
			help.AppendLine("Space : Replay");
			help.AppendLine("Q  : Speed Down (- 0.1)");
			help.AppendLine("W : Normal Speed ( = 1.0)");
			help.AppendLine("E : Speed Up (+ 0.1)");
			GUILayout.Label(help.ToString());
		}

		/// <summary>
		/// Receives Animation events. The cast type name is lowercased but the key is not, so only
		/// lowercase text in the key can match.
		/// </summary>
		public void On_EventKey(string key) 
		{
			A2X.Log(m_CurrentData.m_AnimationName + " : On_EventKey " + key);
			if (key.Contains(m_CurrentData.m_CastType.ToString().ToLower()))
			{
				if (m_CurrentData.m_EffectPrefab != null)
					CreateEffect(m_CurrentData.m_EffectPrefab, m_CurrentData.m_DummyType.ToString());
			}
		}
		
		public void On_EventKey_RUN(string key) 
		{
		}

		/// <summary>
		/// Takes the rotation and attach flags from the entry itself. The AnimationPlay and
		/// On_EventKey paths call the other overload, which leaves both flags false.
		/// </summary>
		private void CreateEffect(EffectData data, bool forceDestroy = true)
		{
			CreateEffect(data.m_EffectPrefab, data.m_DummyType.ToString(), data.m_IsRot, data.m_IsAttach, forceDestroy);
		}

		private void CreateEffect(GameObject effect, string dummyName, bool isRot = false, bool isAttach = false, bool forceDestroy = true)
		{
			var dummy = GetDummy(dummyName);
			if (dummy == null)
			{
				dummy = GetDummy(dummyName);
				if (dummy == null)
				{
					A2X.LogError("dummy is null(" + dummyName + ") :  " + name + "\n" + m_Dummys.ToString());
					return;
				}
			}

			if (isRot)
			{
				var go = Instantiate(effect, dummy.position, dummy.rotation) as GameObject;
				if (go != null)
				{
					// Parenting makes the effect follow the dummy's later movement instead of
					// staying where it spawned.
					if (isAttach)
						go.transform.parent = dummy;

					if (forceDestroy)
					{
						// forceDestroy defaults to true, so spawned effects get a DelayDestroy
						// with a 5 second delayTime unless a caller opts out.
						var delayDestroy = go.AddComponent<DelayDestroy>();
						delayDestroy.delayTime = 5.0f;
					}
				}
			}
			else
			{
				var go = Instantiate(effect, dummy.position, dummy.rotation) as GameObject;
				if (go != null)
				{
					go.transform.position = dummy.position;

					if (isAttach)
						go.transform.parent = dummy;

					if (forceDestroy)
					{
						var delayDestroy = go.AddComponent<DelayDestroy>();
						delayDestroy.delayTime = 5.0f;
					}
				}
			}
			A2X.Log("EffectOn - " + effect.name + " on " + dummyName);
		}

		public Transform GetDummy(string dummyName)
		{
			return m_Dummys.GetDummy(dummyName);
		}
	}
}

/// <summary>
/// Forwards an animation event to the Finish callback; it does nothing while no callback is
/// assigned.
/// </summary>
public class CustomAnimationEvent : MonoBehaviour
{
	public Action Finish;

	public void OnAnimationFinish()
	{
		if (Finish != null)
			Finish();
	}
}

public class FinishAnimation : MonoBehaviour
{
	public Action Finish;

	public void OnAnimationFinish()
	{
		if (Finish != null)
			Finish();
	}
}

/// <summary>
/// Forwards two gacha animation events to separate callbacks; each is skipped while its callback is
/// null.
/// </summary>
public class GachAniEvent : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}
	
	public Action onGachaStartEnd;
	
	public Action onGachaOneEnd;

	public void OnGachaStartEnd()
	{
		if(onGachaStartEnd != null)
		{
			onGachaStartEnd();
		}
	}

	public void OnGachaOneEnd()
	{
		if(onGachaOneEnd != null)
		{
			onGachaOneEnd();
		}
	}
}

public class ParticleScaleController : MonoBehaviour
{
	Vector3 m_Scale;
	Dictionary<ParticleSystem, float> m_Scales = new Dictionary<ParticleSystem, float>();
	// Use this for initialization
	void Start()
	{
		ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem ps in pss)
		{
			// Stores each system's original start size so later scaling multiplies that base
			// instead of compounding on an already scaled value.
			m_Scales.Add(ps, ps.startSize);
		}
		m_Scale = transform.localScale;
		// Uses the average world scale axis; for example, lossyScale (2, 2, 2) gives 2, which
		// doubles every start size.
		if(m_Scale != Vector3.one)
			SetScale((transform.lossyScale.x + transform.lossyScale.y + transform.lossyScale.z) / 3.0f);
	}

	// Update is called once per frame
	void Update()
	{
		// Compares localScale only, so a change in a parent's scale alone does not trigger a
		// rescale.
		if (m_Scale != transform.localScale)
			SetScale((transform.lossyScale.x + transform.lossyScale.y + transform.lossyScale.z) / 3.0f);
	}

	public void SetScale(float scale)
	{
		foreach(var kv in m_Scales)
		{
			ParticleSystem ps0 = kv.Key;
			ps0.startSize = kv.Value * scale;
		}
		// Records the scale just applied so Update rescales again only after the next local scale
		// change.
		m_Scale = transform.localScale;
	}
}
