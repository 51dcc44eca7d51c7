/*
 * Darkens and restores the battle scene by tinting the _Color of every shared material under the
 * battle field, with brightness moving between 250 and 50. One instance registers itself in Awake,
 * and the static BeginEffect, EndEffect and DarkEffect calls act on it, doing nothing when none
 * exists. Reset should run first to fetch the battle camera and the renderers. While dark, the
 * camera clears to a solid color and the object named Water is hidden; lightening restores skybox
 * and water. c_color keeps the current brightness, so a new fade starts wherever the last one
 * stopped.
 */
using System.Collections;
using UnityEngine;

public class BackgroundEffect : MonoBehaviour
{
	private Camera m_camera;
	private GameObject water;
	private Renderer[] renderers;

	// Background
    float c_from;
    float c_to;
    float c_color;

	private static BackgroundEffect instance;

	public void Awake()
	{
		instance = this;
	}

    public void Reset(Transform battle_field = null)
    {
        c_color = 250;
        c_from = 250;
        c_to = 50;

		if ( PlayerControlManager.BattleCamera != null )
		{
			m_camera = PlayerControlManager.BattleCamera.GetComponent<Camera>();
			if ( m_camera )
			{
				m_camera.backgroundColor = Color.black;
			}
		}

		FindEffectObjs( battle_field );
    }


    void FindEffectObjs( Transform battle_field )
    {
		if( battle_field != null )
		{
			// Inactive children are included. When battle_field is null, the renderers from an
			// earlier Reset are kept and repainted.
			renderers = battle_field.GetComponentsInChildren<Renderer>( true );
		}
		
		if (renderers != null && renderers.Length > 0)
		{
			BackgroundColor();
		}

		if (water == null)
		{
			water = GameObject.Find("Water");
		}
    }

    void BackgroundColor()
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            // sharedMaterials are edited, so the tint reaches every object that uses these
            // materials, not only this field.
            Material[] material = renderers[i].sharedMaterials;
            for (int j = 0; j < material.Length; j++)
            {
                if (material[j] != null)
                {
                    material[j].SetColor("_Color", Utils.ColorInt(c_color, c_color, c_color));
                }
            }
        }
    }

    IEnumerator BackgroundFade(float time)
    {
        if (renderers == null) yield break;

        float t = 0;
        while (true)
        {
            // Elapsed time over duration drives the blend; for example, a 2-second fade from 250
            // to 50 gives 150 after 1 second. The loop stops on the frame the ratio clamps to 1
            // and c_color equals c_to exactly.
            c_color = Mathf.Lerp(c_from, c_to, Mathf.Clamp01((t += Time.deltaTime) / time));
            BackgroundColor();
            if (c_color == c_to)
            {
                break;
            }
            yield return null;
        }
    }

    protected IEnumerator Effect( bool active, float time)
    {
        if (active)
        {
            c_from = c_color;
            c_to = 50;
			if( m_camera )
			{
				m_camera.clearFlags = CameraClearFlags.Color;
			}

			if( water )
			{
				water.SetActive( false );
			}
        }
        else
        {
            c_from = c_color;
            c_to = 250;
			if( m_camera )
			{
				m_camera.clearFlags = CameraClearFlags.Skybox;
			}

			if( water )
			{
				water.SetActive( true );
			}
        }

        yield return StartCoroutine( BackgroundFade( time ) );
    }

	public static void BeginEffect( float time )
	{
		if (instance == null)
			return;

		// 페이드 처리 전에 기존 것들 일단 종료시켜 준다.
		instance.StopAllCoroutines();
		instance.StartCoroutine(instance.Effect(true, time));
	}

	public static void EndEffect( float time )
	{
		if (instance == null)
			return;

		// Unlike BeginEffect, running coroutines are not stopped first, so an earlier fade may
		// still be writing c_color at the same time.
		instance.StartCoroutine( instance.Effect( false, time ) );
	}

	public static void DarkEffect( bool active )
	{
		if (instance == null)
			return;

		instance.EffectOnce(active);
	}

	/// <summary>
	/// Jumps straight to the end brightness with no fade and leaves any running fade coroutine
	/// alone.
	/// </summary>
	protected void EffectOnce(bool active)
	{
		if (active)
		{
			if (m_camera)
			{
				m_camera.clearFlags = CameraClearFlags.Color;
			}

			if (water)
			{
				water.SetActive(false);
			}
			c_color = 50;
		}
		else
		{
			if (m_camera)
			{
				m_camera.clearFlags = CameraClearFlags.Skybox;
			}

			if (water)
			{
				water.SetActive(true);
			}
			c_color = 250;
		}

		if (renderers != null)
		{
			BackgroundColor();
		}
	}
}
