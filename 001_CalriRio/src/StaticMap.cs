using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A hand-built map prefab: its id, where its path starts, its size, number of path steps and
/// enemy route. Its blocks take no card taps (see UIClickDetection).
/// </summary>
public class StaticMap : MonoBehaviour {
    #region Variables
    public int mapId;
    public Vector3 startPos;
    public int width;
    public int length;
    public int totalStep;
    /// <summary>
    /// The route from startPos to beside the house, in world positions as startPos.
    /// </summary>
    public List<Vector3> waypoints = new List<Vector3>();

    private static List<StaticMap> _activeMaps = new List<StaticMap>();
    #endregion //Variables

    #region Events
    public static event UnityAction<Vector3> newStartingPathGeneratedEvent;
    #endregion //Events

    #region Constructors
    /// <summary>
    /// A built copy hands its route (it has no second one) to WaypointManager and announces its
    /// path start, so the enemy portal moves there.
    /// </summary>
    private void OnEnable() {
        _activeMaps.Add(this);
        WaypointManager.Init();
        WaypointManager.AddWaypoints(0, waypoints, false);
        if (newStartingPathGeneratedEvent != null) newStartingPathGeneratedEvent(startPos);
    }

    private void OnDisable() {
        _activeMaps.Remove(this);
    }
    #endregion //Constructors

    #region Methods
    public static bool Contains(Transform tf) {
        for (int i = 0, imax = _activeMaps.Count; i < imax; ++i) {
            if (tf.IsChildOf(_activeMaps[i].transform)) return true;
        }
        return false;
    }
    #endregion //Methods
} //StaticMap
