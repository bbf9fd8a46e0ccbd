using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The enemy routes of the current map, each from its spawn point to the house. Route 0 is the
/// main route and route 1 the secondary one.
/// </summary>
public static class WaypointManager {
    #region Properties
    private static readonly List<Vector3>[] _routes = { new List<Vector3>(), new List<Vector3>() };
    #endregion

    #region Methods
    public static void Init() {
        foreach(List<Vector3> route in _routes) {
            route.Clear();
        }
    }

    public static void AddWaypoint(int route, Vector3 position) {
        _routes[route].Add(position);
    }

    /// <summary>
    /// Lists built from the house outward are passed with reverse true.
    /// </summary>
    public static void AddWaypoints(int route, List<Vector3> positions, bool reverse) {
        for(int i = 0; i < positions.Count; i++) {
            _routes[route].Add(positions[reverse ? positions.Count - 1 - i : i]);
        }
    }

    /// <summary>
    /// The route's waypoints from the spawn point to the house; empty when it has none.
    /// </summary>
    public static List<Vector3> GetWaypoints(int route) {
        return _routes[route];
    }
    #endregion
}
