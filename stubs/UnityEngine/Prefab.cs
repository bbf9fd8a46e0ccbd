// Stand-in for the Unity engine: prefab assets (stand-in only): objects outside the scene that Instantiate copies.
namespace UnityEngine
{
    public static class Prefab
    {
        /// A GameObject that is not in the scene: no messages run on it and Find does not see it.
        public static GameObject Create(string name)
        {
            var go = new GameObject(name);
            go._isPrefabAsset = true;
            return go;
        }
    }
}
