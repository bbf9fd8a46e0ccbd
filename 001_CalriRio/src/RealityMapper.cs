using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Scans the selected AR plane into a grid of column heights (in blocks) that MapGeneratorAR
/// builds on: a ray down over each cell measures what stands on the plane.
/// </summary>
public static class RealityMapper {
    #region Properties
    private const float BLOCK_SIZE = 0.05f;
    private const int MAX_HEIGHT = 10;
    private const int MAX_SIZE = 20;

    public static int[,] terrain { get; private set; }
    public static bool isMapping { get; private set; }

    public static event UnityAction blockGenerationStartedEvent;
    public static event UnityAction cubeGenerationCompletedEvent;
    public static event UnityAction generationInterruptedEvent;
    #endregion

    #region Methods
    /// <summary>
    /// Scans the selected plane, or with reset drops the scan and goes back to scanning mode.
    /// </summary>
    public static void ToggleMap(bool reset = false) {
        if(reset) {
            ResetGeneratedMap();
            if(blockGenerationStartedEvent != null) blockGenerationStartedEvent();
            return;
        }

        ARPlane plane = ARKitManager.selectedPlane;
        if(plane == null) {
            if(generationInterruptedEvent != null) generationInterruptedEvent();
            return;
        }

        isMapping = true;
        if(blockGenerationStartedEvent != null) blockGenerationStartedEvent();

        Vector3 extents = plane.Extents();
        Vector3 origin = plane.transform.position - new Vector3(extents.x, 0, extents.z);
        int width = Mathf.Clamp((int)(extents.x * 2 / BLOCK_SIZE), 3, MAX_SIZE);
        int length = Mathf.Clamp((int)(extents.z * 2 / BLOCK_SIZE), 3, MAX_SIZE);
        int[,] scan = new int[width, length];
        for(int x = 0; x < width; x++) {
            for(int z = 0; z < length; z++) {
                Vector3 top = origin + new Vector3((x + 0.5f) * BLOCK_SIZE, MAX_HEIGHT * BLOCK_SIZE, (z + 0.5f) * BLOCK_SIZE);
                RaycastHit hit;
                scan[x, z] = 1;
                if(Physics.Raycast(top, Vector3.down, out hit, MAX_HEIGHT * BLOCK_SIZE)) {
                    scan[x, z] = Mathf.Clamp(1 + (int)((hit.point.y - origin.y) / BLOCK_SIZE), 1, MAX_HEIGHT);
                }
            }
        }
        terrain = scan;
        isMapping = false;
        if(cubeGenerationCompletedEvent != null) cubeGenerationCompletedEvent();
    }

    public static void ResetGeneratedMap() {
        terrain = null;
        isMapping = false;
    }
    #endregion
}
