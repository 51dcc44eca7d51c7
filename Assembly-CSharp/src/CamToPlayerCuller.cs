/*
 * Makes renderers between the camera and the player semi-transparent. Init gives each renderer
 * under a root that lacks a BoxCollider a disabled one. On every 20th call, counted across all
 * instances, CullUpdate enables those colliders and raycasts from the screen centre. It swaps each
 * newly hit renderer to a see-through shader at half alpha, restores the shader of those no longer
 * hit, and disables the colliders again.
 */
using System.Collections.Generic;
using UnityEngine;

public class CamToPlayerCuller : MonoBehaviour
{
    List<BoxCollider> _Colliders = new List<BoxCollider>();
    Dictionary<Renderer, Shader> _CullObjectShader = new Dictionary<Renderer, Shader>();
    List<Renderer> _CullObject = new List<Renderer>();
    List<Renderer> _CurrentFrameHitObject = new List<Renderer>();

    public void Init(GameObject goRoot)
    {
        // 카메라와 플레이어 사이 가리는 렌더러 검출을 위해 오브젝트 하위 렌더러에 BoxCollider 추가
        _Colliders.Clear();
        List<Renderer> renderers = new List<Renderer>();
         UI_Utill.GetComponentsRecursively<Renderer>(goRoot, renderers);
        for (int i = 0; i < renderers.Count; i++)
        {
            Renderer renderer = renderers[i];
            if (renderer.gameObject.GetComponent<BoxCollider>() == null)
            {
               BoxCollider collider = renderer.gameObject.AddComponent<BoxCollider>();
                collider.enabled = false;
                _Colliders.Add(collider);
            }
        }
    }
    /// <summary>
    /// Shared by every instance, so the one-in-20 throttle counts calls from all of them together.
    /// </summary>
    static int tmp = 0;
    public void CullUpdate()
    {
        if (_Colliders.Count == 0)
            return;

        tmp++;
        if (tmp % 20 != 0)
            return;

        // 카메라와 플레이어 사이 가리는 렌더러 검출을 위해 RayCast 대상이 될 Collider enable
        for (int i = 0; i < _Colliders.Count; i++)
        {
            BoxCollider boxCollider = _Colliders[i];
            boxCollider.enabled = true;
        }
        // 검출
        Vector3 dirCamToPlayer = PlayerHeros.Player.Position - Camera.main.transform.position;
        // Ray length is 80% of the camera-to-player distance, e.g. 10 → 8, so objects near or
        // behind the player are not hit; the ray itself goes through the screen centre.
        float colliderDist = dirCamToPlayer.magnitude * 0.8f;
        Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
        foreach (RaycastHit hit in Physics.RaycastAll(ray, colliderDist))//카메라에서 몇미터까지 쏠것인가의 역할
        {
            // Any collider on the ray with a Renderer on its object counts, not only the colliders
            // Init added.
            Renderer renderer = hit.collider.GetComponent<Renderer>();
            if (renderer)
            {
                _CurrentFrameHitObject.Add(renderer);
                if (_CullObject.Contains(renderer) == false)
                {
                    _CullObject.Add(renderer);
                    // Stores the original shader for restoring; reading renderer.material gives
                    // this renderer its own material instance, so others sharing the material stay
                    // opaque.
                    _CullObjectShader.Add(renderer, renderer.material.shader);
                    renderer.material.shader = Shader.Find("Custom/AdjustableAlpha");
                    Color oriColor = renderer.material.color;
                    oriColor.a = 0.5f;
                    renderer.material.color = oriColor;
                }
                A2X.Log("hit : " + hit.collider.gameObject.name);
            }
        }

        for (int i = 0; i < _CullObject.Count; i++)
        {
            if (_CurrentFrameHitObject.Contains(_CullObject[i]) == false)
            {
                _CullObject[i].material.shader = _CullObjectShader[_CullObject[i]];
                _CullObjectShader.Remove(_CullObject[i]);
                _CullObject.Remove(_CullObject[i]);
                // Steps back after the removal so the element moved into this slot is not skipped.
                --i;
            }
        }

        // 검출을 위해 RayCast 대상이 될 Collider disable
        for (int i = 0; i < _Colliders.Count; i++)
        {
            BoxCollider boxCollider = _Colliders[i];
            boxCollider.enabled = false;
        }
        _CurrentFrameHitObject.Clear();
    }
}
