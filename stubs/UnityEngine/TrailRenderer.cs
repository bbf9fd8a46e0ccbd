// Stand-in for the Unity engine: TrailRenderer (a Renderer; its sorting settings are kept).
namespace UnityEngine
{
    public class TrailRenderer : Renderer { }
}
