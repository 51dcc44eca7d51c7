/*
 * Flies a skill projectile from an attacker's "body" dummy toward a battle cell and reports, when
 * it is destroyed, whether it counted as reaching a live target. Create registers the new
 * component under the attacker's BattleObjectId in the shared static ProjectileList. Init then
 * computes the start point, end point and speed and attaches the visual, and Go starts both the
 * flight coroutine and a two-second lifetime. Whichever ends first destroys the object, and
 * OnDestroy unregisters it and calls On_Finish, if set, with isTarget.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Projectile:MonoBehaviour
{
    private const float DEFALUT_SPEED = 30.0f;

    /// <summary>
    /// Keys are attacker BattleObjectIds; OnDestroy removes a key once its list empties.
    /// </summary>
    public static Dictionary<int, List<Projectile>> ProjectileList = new Dictionary<int,List<Projectile>>();
    bool isTarget = true;
    BattleCell targetCell;
    int shooter_objectID;
    Vector3 from;
    Vector3 to;
    float speed;
    public Action<bool> On_Finish;

    public static Projectile Create(string key, CActor attacker, BattleCell targetCell, Action<bool> onHitTarget = null)
    {
        GameObject go = new GameObject("Projectile");
        Projectile bullet = go.AddComponent<Projectile>();

        if (ProjectileList.ContainsKey(attacker.BattleObjectId))
        {
            ProjectileList[attacker.BattleObjectId].Add(bullet);
        }
        else
        {
            List<Projectile> list = new List<Projectile>();
            list.Add(bullet);
            ProjectileList.Add(attacker.BattleObjectId, list);
        }

        // Init runs before Go because the flight coroutine reads from, to and speed, and the
        // callback is set before the object can be destroyed.
        bullet.Init(key, attacker, targetCell);
        bullet.On_Finish = onHitTarget;
        bullet.Go();
        return bullet;
    }

    public void Init(string key, CActor attacker, BattleCell targetCell) 
    {
        this.targetCell = targetCell;
        shooter_objectID = attacker.BattleObjectId;

        SkillVisualInfo info = attacker.m_CurrentAttack.VisualInfo;

        // A missing key is only logged; the aim then falls back to the target's "body" dummy.
        KeyInfo keyInfo = info.GetKey(key);
        if (keyInfo == null)
        {
            TELSAVAN.Log("keyInfo is null = " + attacker.Status.NAME + " - " + attacker.m_CurrentAttack.ID + " - " + key);
        }

        // Set before CreateInstance, which reuses from.y when there is no live target.
        from = attacker.GetDummy("body").position;

        string aim_dummy = keyInfo != null ? keyInfo.Dummy : "body";
        CreateInstance(attacker, targetCell, aim_dummy);   

        // Example: a ProjectileSpeed of 0.5 is below 1 and becomes 30, a step of 0.5 units per
        // frame at 60 frames per second.
        speed = info.ProjectileSpeed;
        if (speed<1)
        {
            speed = DEFALUT_SPEED;
        }        
    }

    public void Go() 
    {
        // After two seconds the object is destroyed even mid-flight, and OnDestroy still reports
        // isTarget.
        Destroy(gameObject, 2.0f);
        StartCoroutine(UpdateShot());
    }

    protected GameObject CreateInstance(CActor attacker, BattleCell target, string dummy)
    {
        const bool is_target = true;

        SkillVisualInfo info = attacker.m_CurrentAttack.VisualInfo;

        GameObject prefab = ResourceDB.GetInstance(info.Projectile);
        if (prefab == null)
        {
            TELSAVAN.Log("shootPrefab is null!!! = " + info.Projectile);
            prefab = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            prefab.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        }

        UI_Utill.ChangeAllLayerMask(prefab, attacker.ModelObject.layer);
        if (attacker.ModelObject.layer == LayerMask.NameToLayer("Character2"))
        {
            prefab.AddComponent<SkillVisualLayerController>();
        }

        prefab.transform.parent = transform;
        prefab.transform.localPosition = Vector3.zero;

        {
            // A living member counts as hit, except one with the dead sign, which counts only if
            // this attacker is in its hit-me list; an empty cell or a dead member does not.
            if (target.Member != null && !target.Member.IsDied)
            {
                if (target.Member.Actor.IsDeadSign)
                {
                    this.isTarget = target.Member.Actor.IsContainHitMeAttaker(attacker.BattleObjectId) == is_target;
                }
                else
                {
                    this.isTarget = true;
                }
            }
            else
            {
                this.isTarget = false;
            }

            if(isTarget)
            {
                to = target.Member.Actor.GetDummy(dummy).position;
            }
            else
            {
                // A missed shot flies level to the cell, at the shooter's height.
                to = target.transform.position;
                to.y = from.y;

                Vector3 dir = (to - from).normalized;
            }
        }

        return prefab;
    }

    void OnDestroy()
    {
        if (ProjectileList.ContainsKey(shooter_objectID))
        {
            List<Projectile> list = ProjectileList[shooter_objectID];

            list.Remove(this);
            if(list.Count <= 0)
            {
                ProjectileList.Remove(shooter_objectID);
            }
        }

        // Cleared after the call so the callback runs at most once.
        if (On_Finish != null)
        {
            On_Finish(this.isTarget);
            On_Finish = null;
        }
    }

    IEnumerator UpdateShot()
    {
        base.transform.position = from;
        while(base.transform.position != to)
        {
            float _step = speed * Time.deltaTime;
            base.transform.position = Vector3.MoveTowards(base.transform.position, to, _step);
            base.transform.LookAt(to);
            
            yield return null;
        }
        
        Destroy(gameObject);        

        yield break;
    }
}
