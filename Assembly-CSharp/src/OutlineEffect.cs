/*
 * Pulses the _RimColor of rim-lit materials back and forth between their original colour and a
 * target colour. StartEffect gathers matching material instances from child renderers and takes
 * the start colour from the first one. Update then blends one way over ft seconds, flips direction
 * and repeats without end. EndEffect writes the start colour back but does not stop Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OutlineEffect : MonoBehaviour
{
    private int dir = 1;
    private float dt;
    private float t;
    private float ft = 0.5f;
    List<Material> mat = new List<Material>();
    Color color;
    Color s_color;
    Color t_color;

    private void Update()
    {
        // When one leg finishes, the timers reset and the direction flips, so a full pulse lasts
        // twice ft; for example, ft 0.5 gives one second.
        if(t >= 1)
        {
            dt = t = 0;
            if(dir == 1)
            {
                dir = -1;
            }
            else
            {
                dir = 1;
            }
        }

        dt += Time.deltaTime;
        t = Mathf.Clamp01(dt / ft);

        if(dir == 1)
        {
            color = Color.Lerp(s_color, t_color, t);
        }
        else
        {
            color = Color.Lerp(t_color, s_color, t);
        }

        if(mat != null)
        {
            for(int i = 0; i < mat.Count; i++)
            {
                mat[i].SetColor("_RimColor", new Color(color.r, color.g, color.b, color.a));
            }
        }
    }

    public void StartEffect(float t, Color color)
    {
        Renderer[] renderer = GetComponentsInChildren<Renderer>();

        if (renderer == null) return;

        for (int i = 0; i < renderer.Length; i++)
        {
            if (renderer[i].GetComponent<Renderer>().material.shader.name.Contains("A2XDiffuseRim"))
            {
                // The list is not cleared, so calling StartEffect again appends more entries, and
                // s_color is then read from a material that may already be mid-pulse.
                mat.Add(renderer[i].GetComponent<Renderer>().material);
            }
        }
        if (mat.Count > 0)
        {
            s_color = mat[0].GetColor("_RimColor");
            t_color = color;
            // The parameter t is the leg duration and hides the progress field t inside this
            // method.
            ft = t;
            dir = 1;
        }
    }

    public void EndEffect()
    {
        if (mat != null)
        {
            for (int i = 0; i < mat.Count; i++)
            {
                mat[i].SetColor("_RimColor", new Color(s_color.r, s_color.g, s_color.b, s_color.a));
            }
        }
    }
}
