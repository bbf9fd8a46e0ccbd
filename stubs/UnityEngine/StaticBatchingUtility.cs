// Stand-in for the Unity engine: StaticBatchingUtility (no meshes are merged; the hierarchy is marked static).
namespace UnityEngine
{
    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot)
        {
            foreach (Transform t in staticBatchRoot.GetComponentsInChildren<Transform>(true)) t.gameObject.isStatic = true;
        }
    }
}
