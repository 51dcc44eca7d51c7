/*
 * Builds walking routes over the Unity navigation mesh, then derives travel time and current
 * position along them. CalcNavMesh returns a list of points. When a path reaches the target, the
 * points are the mesh path corners snapped to the ground; otherwise they are just the start and
 * the target, a straight two-point line. GetMoveTime and CalcPlayerPosition both walk that list
 * segment by segment, summing straight-line lengths. The static hit field is shared scratch
 * storage that every SamplePosition call overwrites, so it holds a useful value only right after
 * the call that filled it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActorMoveController
{
    private static NavMeshHit hit;
	
    public static List<Vector3> CalcNavMesh(Vector3 startPos, Vector3 targetPos)
    {
        List<Vector3> list = new List<Vector3>();
        // Start is raised by 0.01 on y before any query, and this raised point is also what the
        // straight-line fallback lists begin with.
        Vector3 v = startPos + new Vector3(0f, 0.01f, 0f);
        // When the raw points do not link, each end is snapped to the nearest mesh point within 10
        // units and the link is tested again. A failed sample or a failed second test returns the
        // straight two-point list.
        if (!ActorMoveController.IsLinkedRotue(v, targetPos))
        {
            if (!NavMesh.SamplePosition(v, out ActorMoveController.hit, 10f, -1))
            {
                list.Add(v);
                list.Add(targetPos);
                return list;
            }
            v = ActorMoveController.hit.position;
            if (!NavMesh.SamplePosition(targetPos, out ActorMoveController.hit, 10f, -1))
            {
                list.Add(v);
                list.Add(targetPos);
                return list;
            }
            targetPos = ActorMoveController.hit.position;
            if (!ActorMoveController.IsLinkedRotue(v, targetPos))
            {
                list.Add(v);
                list.Add(targetPos);
                return list;
            }
        }
        NavMeshPath point = new NavMeshPath();
        if (!NavMesh.CalculatePath(v, targetPos, -1, point))
        {
            list.Add(v);
            list.Add(targetPos);
            return list;
        }
        // Fewer than two corners cannot form a segment, so the straight line is used instead.
        if (point.corners.Length < 2)
        {
            list.Add(v);
            list.Add(targetPos);
            return list;
        }
        for (int i = 0; i < point.corners.Length; i++)
        {
            list.Add(CActor.GetGroundY(point.corners[i], 0.01f));
        }
        return list;
    }
	
    /// <summary>
    /// A path counts as linked only if its last corner lies within 1 unit of end horizontally: y is
    /// zeroed and the squared distance is compared with 1. For example, end (3,0,4) and last corner
    /// (3,5,4.8) give 0.64, so they are linked. A path that CalculatePath accepts but that stops
    /// short of end gives false.
    /// </summary>
    public static bool IsLinkedRotue(Vector3 start, Vector3 end)
    {
        NavMeshPath path = new NavMeshPath();
        if (NavMesh.CalculatePath(start, end, -1, path))
        {
            Vector3 last = path.corners[path.corners.Length - 1];
            end.y = 0f;
            last.y = 0f;
            float sqrDistance = (end - last).sqrMagnitude;
            if (sqrDistance <= 1f)
            {
                return true;
            }
        }
        return false;
    }
	
    /// <summary>
    /// True when some mesh point exists within 10 units of pos; the call also overwrites the shared
    /// hit.
    /// </summary>
    public static bool IsNavMeshOver(Vector3 pos)
    {
        return NavMesh.SamplePosition(pos, out ActorMoveController.hit, 10f, -1);
    }
	
    /// <summary>
    /// Snaps pos to the nearest mesh point within 10 units when there is one, then in every case
    /// passes it through GetGroundY.
    /// </summary>
    public static Vector3 CalibratePositionOnNavMesh(Vector3 pos)
    {
        if (NavMesh.SamplePosition(pos, out ActorMoveController.hit, 10f, -1))
        {
            pos = ActorMoveController.hit.position;
        }
        pos = CActor.GetGroundY(pos, 0.01f);
        return pos;
    }
	
    public static float GetMoveTime(Vector3 start, Vector3 dest, float fMoveSpeed)
    {
        List<Vector3> navPositions;
        navPositions = ActorMoveController.CalcNavMesh(start, dest);
        return ActorMoveController.GetMoveTime(navPositions, fMoveSpeed);
    }
	
    /// <summary>
    /// Sums the segment lengths and divides by speed. For example, points (0,0,0), (3,0,0), (3,0,4)
    /// at speed 2 give 7 / 2 = 3.5. Fewer than two points give 0.
    /// </summary>
    public static float GetMoveTime(List<Vector3> navPositions, float fMoveSpeed)
    {
        float total;
        total = 0f;
        for (int i = 1; i < navPositions.Count; i++)
        {
            Vector3 from;
            Vector3 to;
            from = navPositions[i - 1];
            to = navPositions[i];
            float distance = Vector3.Distance(to, from);
            total += distance;
        }
        return total / fMoveSpeed;
    }
	
    /// <summary>
    /// Distance covered is speed times the absolute gap between the lobby clock and time. That
    /// distance is placed on a freshly computed route by finding the first segment that ends beyond
    /// it and interpolating inside it. For example, with segments of 3 and 4 and 5 moved, the
    /// second segment is chosen with fraction (5-3)/4 = 0.5. If the distance exceeds the whole
    /// route, dest is returned.
    /// </summary>
    public static Vector3 CalcPlayerPosition(Vector3 start, Vector3 dest, float time, float fMoveSpeed)
    {
        float f = Mathf.Abs(WebSocket.lobbyClient.GlobalTime - time);
        float moved = fMoveSpeed * f;
        List<Vector3> navPositions = ActorMoveController.CalcNavMesh(start, dest);
        float segmentStart = 0f;
        Vector3 result = dest;
        for (int i = 1; i < navPositions.Count; i++)
        {
            Vector3 from = navPositions[i - 1];
            Vector3 to = navPositions[i];
            float segment = Vector3.Distance(to, from);
            if (moved <= segmentStart + segment)
            {
                float intoSegment = moved - segmentStart;
                float fraction = intoSegment / segment;
                result = Vector3.Lerp(from, to, fraction);
                break;
            }
            segmentStart += segment;
        }
        return result;
    }
}
