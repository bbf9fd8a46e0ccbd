using System.Collections.Generic;
using UnityEngine;
using CalriRio;

/// <summary>
/// The sea under the map: a plane 5 units wider and longer than the map, and the route its enemies
/// take from the sea edge onto the main path. The static calls do nothing without an instance.
/// </summary>
public class SeaEnemySpawner : Singleton<SeaEnemySpawner>
{
    private List<Vector3> _waypoints = new List<Vector3>();

    public static void SetPosition(float x, float y, float z)
    {
        if (s_InstanceExists)
        {
            s_Instance.transform.position = new Vector3(x, y, z);
        }
    }

    public static void SetScale(float x, float y, float z)
    {
        if (s_InstanceExists)
        {
            s_Instance.transform.localScale = new Vector3(x, y, z);
        }
    }

    /// <summary>
    /// The sea route starts on the sea edge straight out from the start of route 0, then follows
    /// route 0 to the house.
    /// </summary>
    public static void SetWaypoints()
    {
        if (!s_InstanceExists)
        {
            return;
        }
        List<Vector3> route = WaypointManager.GetWaypoints(0);
        List<Vector3> waypoints = s_Instance._waypoints;
        waypoints.Clear();
        if (route.Count > 0)
        {
            Vector3 center = s_Instance.transform.position;
            Vector3 halfScale = s_Instance.transform.localScale * 0.5f;
            Vector3 start = route[0];
            // Out along the axis on which the path start lies nearer the edge.
            if (Mathf.Abs(start.x - center.x) / halfScale.x > Mathf.Abs(start.z - center.z) / halfScale.z)
            {
                start.x = center.x + Mathf.Sign(start.x - center.x) * halfScale.x;
            }
            else
            {
                start.z = center.z + Mathf.Sign(start.z - center.z) * halfScale.z;
            }
            start.y = center.y + halfScale.y;
            waypoints.Add(start);
            waypoints.AddRange(route);
        }
    }

    public static void StopSpawning()
    {
        if (s_InstanceExists)
        {
            s_Instance.StopAllCoroutines();
            s_Instance.CancelInvoke();
        }
    }
}
