using UnityEngine;
using CalriRio;

/// <summary>
/// Marker where the secondary route joins the main one. The static calls do nothing without an
/// instance.
/// </summary>
public class IntersectionPoint : Singleton<IntersectionPoint>
{
    [SerializeField]
    private GameObject _markerGO;

    public static void ToggleInstance(bool show)
    {
        if (s_InstanceExists)
        {
            s_Instance._markerGO.SetActive(show);
        }
    }

    /// <summary>
    /// Moving the marker always shows it.
    /// </summary>
    public static void SetPosition(Vector3 pos)
    {
        if (s_InstanceExists)
        {
            s_Instance.transform.position = pos;
            s_Instance.transform.rotation = Quaternion.identity;
            ToggleInstance(true);
        }
    }
}
