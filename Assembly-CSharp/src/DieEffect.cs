/*
 * Fades out a character's rim-lit materials on death, then drops the object out of view. ToDie
 * collects the materials of child skinned meshes whose shader name contains A2XDiffuseRim, sizes
 * per-material colour buffers and starts Disappear. Disappear lowers the alpha of _Color and
 * _RimColor together over 0.9 seconds, calls the completion callback once, moves the object 10
 * units down and restores full alpha so the materials can be reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DieEffect : MonoBehaviour
{
    public Action On_Complete;


    SkinnedMeshRenderer[] smr;
    List<Material> mat = new List<Material>();
    Color[] color;
    Color[] outline;

    public void ToDie(Action On_Complete = null)
    {
        mat.Clear();
        this.On_Complete = On_Complete;

        smr = GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < smr.Length; i++)
        {
            // Renderer.material returns a per-renderer instance, so the fade touches only this
            // object's copies.
            if (smr[i].GetComponent<Renderer>().material.shader.name.Contains("A2XDiffuseRim"))
            {
                mat.Add(smr[i].GetComponent<Renderer>().material);
            }
        }
        color = new Color[mat.Count];
        outline = new Color[mat.Count];
        StartCoroutine(Disappear(0));
    }

    IEnumerator Disappear(float delay)
    {
        float timer = 0;
        float et = 0.9f;

        for (int i = 0; i < mat.Count; i++)
        {
            // Colours are captured before the delay, so the RGB values written during the fade are
            // those present when Disappear started.
            color[i] = mat[i].GetColor("_Color");
            outline[i] = mat[i].GetColor("_RimColor");
        }

        yield return new WaitForSeconds(delay);

        while (true)
        {
            timer += Time.deltaTime;
            for (int i = 0; i < mat.Count; i++)
            {
                // Alpha is 1 minus timer over 0.9, clamped; for example, at 0.45 seconds alpha is
                // 0.5. The original alpha is replaced, not scaled.
                color[i].a = Mathf.Lerp(1, 0, Mathf.Clamp01(timer / et));
                outline[i].a = color[i].a;
                mat[i].SetColor("_Color", new Color(color[i].r, color[i].g, color[i].b, color[i].a));
                mat[i].SetColor("_RimColor", new Color(outline[i].r, outline[i].g, outline[i].b, outline[i].a));
            }

            // Only the first material is tested; with no matching materials the fade ends at once.
            if (color.Length == 0 || color[0].a <= 0)
            {
                if (On_Complete != null)
                {
                    On_Complete();
                    // Cleared so the callback fires at most once per ToDie.
                    On_Complete = null;
                }
                // 보이지 않게 화면 밖으로 이동시키자...
                Vector3 pos = transform.position;
                transform.position = new Vector3(pos.x, pos.y - 10, pos.z);
                // 이 효과가 한번만 플레이되는 오브젝트라면 이렇게 처리해도 상관없음...
                // 다시 시작해야 한다면 원래대로 복귀 시켜줌.
                for (int i = 0; i < mat.Count; i++)
                {
                    // Alpha is restored to 1, not to the captured value.
                    color[i].a = 1;
                    outline[i].a = 1;
                    mat[i].SetColor("_Color", new Color(color[i].r, color[i].g, color[i].b, color[i].a));
                    mat[i].SetColor("_RimColor", new Color(outline[i].r, outline[i].g, outline[i].b, outline[i].a));
                }
                break;
            }
            yield return null;
        }
    }
}
