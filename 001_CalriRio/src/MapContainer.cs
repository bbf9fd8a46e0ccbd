using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Scale and rotation of the map container. Outside AR the scale is 1; in AR the slider shrinks the
/// map onto the plane, and lengths measured on the map are scaled with it.
/// </summary>
public static class MapContainer {
    #region Properties
    private const float MIN_AR_SCALE = 0.02f;
    private const float MAX_AR_SCALE = 0.1f;

    private static float _scale = 1f;

    public static event UnityAction<float> planeScaleChangeEvent;
    #endregion

    #region Methods
    public static void SetToDefaultSetting() {
        _scale = 1f;
        if(MapGeneratorController.containerTF != null) {
            MapGeneratorController.containerTF.localScale = Vector3.one;
            MapGeneratorController.containerTF.localRotation = Quaternion.identity;
        }
    }

    public static float Scale(float value) {
        return value * _scale;
    }

    public static Vector3 Scale(Vector3 position) {
        return position * _scale;
    }

    /// <summary>
    /// amount 0..1 runs from the smallest to the largest AR scale.
    /// </summary>
    public static void SetScale(float amount) {
        _scale = Mathf.Lerp(MIN_AR_SCALE, MAX_AR_SCALE, amount);
        if(MapGeneratorController.containerTF != null) {
            MapGeneratorController.containerTF.localScale = Vector3.one * _scale;
        }
    }

    public static void Rotate(Vector3 eulerDelta) {
        if(MapGeneratorController.containerTF != null) {
            MapGeneratorController.containerTF.Rotate(eulerDelta);
        }
    }

    /// <summary>
    /// Width over length of the selected AR plane; 1 without one.
    /// </summary>
    public static float GetRatio() {
        if(ARKitManager.selectedPlane == null) {
            return 1f;
        }
        Vector3 extents = ARKitManager.selectedPlane.Extents();
        return extents.z > 0 ? extents.x / extents.z : 1f;
    }
    #endregion
}
